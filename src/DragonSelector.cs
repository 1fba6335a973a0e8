using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the root of each selector dragon or egg: shows whether it is the carousel's selection and
/// hands a tap to the window (scroll to it, or play when it is already selected).
/// </summary>
public class DragonSelector : MonoBehaviour
{
	public DragonID m_DragonID;
	public FingerInput m_Input;
	public Animator m_Animator;
	[AnimatorParameter("m_Animator")]
	public string m_SelectedBool;

	void Awake()
	{
		m_Input.Tap_Evt = OnTap;
	}

	public void Selected()
	{
		m_Animator.SetBool(m_SelectedBool, true);
	}

	public void Unselected()
	{
		m_Animator.SetBool(m_SelectedBool, false);
	}

	void OnTap(PointerEventData i_Data)
	{
		if (ChooseCharacterWindow.Instance != null)
		{
			ChooseCharacterWindow.Instance.OnDragonSelect(m_DragonID);
		}
	}
}
