/*
 * Component that only exposes a RawImage reference set in the Inspector.
 */
using UnityEngine;

public class CanvasCadre : MonoBehaviour
{
  public UnityEngine.UI.RawImage m_RawImage;
}
