using UnityEngine.UI;
using TMPro;

/// <summary>
/// A finished adventure. Collecting it (or Back) ends it: the XP goes to its dragon, as orbs when
/// that dragon is in Nurture, else banked, and the adventure is removed.
/// </summary>
public class CompletedAdventurePopup : BaseAdventurePopup
{
	[UnityEngine.Header("Completed Adventure Popup")]
	public TextMeshProUGUI m_LocationLabel;
	public TextMeshProUGUI m_InfoLabel;
	public Image m_IconReward;

	bool m_Collected = false;

	void Start()
	{
		m_Adventure.m_CompletePopupOpen = true;
		ShowInfo(m_LocationLabel, m_InfoLabel, m_IconReward);
	}

	public void OnClick_Collect()
	{
		if (!m_Collected)
		{
			m_Collected = true;
			m_Adventure.EndAdventure();
			Close(false);
		}
	}

	protected override void WindowClosed()
	{
		m_Adventure.m_CompletePopupOpen = false;
		base.WindowClosed();
		ReleaseMap();
	}

	public override bool OnBackButton()
	{
		OnClick_Collect();
		return true;
	}
}
