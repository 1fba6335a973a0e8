/*
 * Sizes this RectTransform once at Awake: height fixed at 768 and width scaled by screen aspect,
 * so 1024 at 4:3.
 */
using UnityEngine;

public class CanvasScalerWorld : MonoBehaviour
{
	private float m_Height = 768f; //Default for a 1024x768 screen

	private void Awake()
	{
		RectTransform rt = GetComponent<RectTransform>();
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_Height * ((float)Screen.width / Screen.height) );
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_Height);
	}
}
