using UnityEngine;
using DRAVATRO_LayerWindow;
using TMPro;

/// <summary>
/// The tutorial's text, next button and pointing hand. Its "Top" child holds effects shown above
/// it (HUDWindow's max-level effect).
/// </summary>
public class TutorialPopup : Window
{
	public enum HandAnim
	{
		Tap,
	}

	public TextMeshProUGUI m_Text;
	public GameObject m_NextButton;
	public Animator m_Hand;

	public void SetText(string i_Text, bool i_ShowNext)
	{
		m_Text.text = i_Text;
		m_NextButton.SetActive(i_ShowNext);
	}

	/// <summary>
	/// Puts the hand over a point of the world, as the main camera sees it.
	/// </summary>
	public void ShowHand(Vector3 i_WorldPos, HandAnim i_Anim)
	{
		m_Hand.gameObject.SetActive(true);
		m_Hand.transform.position = (Camera.main != null) ? Camera.main.WorldToScreenPoint(i_WorldPos) : i_WorldPos;
		m_Hand.SetTrigger(i_Anim.ToString());
	}

	public void HideHand()
	{
		m_Hand.gameObject.SetActive(false);
	}

	public void OnClick_Next()
	{
		Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.TutorialNext);
	}
}
