using UnityEngine.UI;
using TMPro;

/// <summary>
/// An offered adventure: where, what, how long and the reward. Accept sends the current dragon on
/// it, unless that dragon is already away.
/// </summary>
public class AvailableAdventurePopup : BaseAdventurePopup
{
	[UnityEngine.Header("Available Adventure Popup")]
	public TextMeshProUGUI m_LocationLabel;
	public TextMeshProUGUI m_InfoLabel;
	public TextMeshProUGUI m_Time;
	public Image m_IconReward;
	public EventButton m_BtnAccept;

	void Start()
	{
		ShowInfo(m_LocationLabel, m_InfoLabel, m_IconReward);
		m_Time.text = m_Adventure.TotalTime();
		m_BtnAccept.disabled = DragonAway();
	}

	bool DragonAway()
	{
		DragonID l_ID = Singleton<DragonManager>.Instance.CurrentDragon.m_DragonID;
		return Singleton<AdventureManager>.Instance.DragonInAdventure(l_ID) || Singleton<AdventureManager>.Instance.DragonCompleteAdventure(l_ID);
	}

	public void OnClick_Accept()
	{
		if (!DragonAway() && m_Adventure.m_State == Adventure.State.Available)
		{
			m_Adventure.StartAdventure();
			Singleton<SaveGameManager>.Instance.SaveAllData();
			Close(false);
		}
	}

	public void OnClick_Close()
	{
		Close(false);
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();
		ReleaseMap();
	}

	public override bool OnBackButton()
	{
		OnClick_Close();
		return true;
	}
}
