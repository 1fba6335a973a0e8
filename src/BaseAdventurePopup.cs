using UnityEngine.UI;
using TMPro;
using DRAVATRO_LayerWindow;

/// <summary>
/// Base of the popups about one adventure. Setup comes right after AddWindow, so m_Adventure is
/// set before Start; the callback runs once the popup has closed.
/// </summary>
public class BaseAdventurePopup : Window
{
	public delegate void Callback();

	protected Adventure m_Adventure;
	private Callback m_Callback;

	public void Setup(Adventure i_Adventure, Callback i_Callback = null)
	{
		m_Adventure = i_Adventure;
		m_Callback = i_Callback;
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();

		if (m_Callback != null)
		{
			m_Callback();
		}
	}

	/// <summary>
	/// Fills the location name, the action text and the reward icon, as OngoingAdventurePopup does.
	/// </summary>
	protected void ShowInfo(TextMeshProUGUI i_Location, TextMeshProUGUI i_Info, Image i_Reward)
	{
		LocalizationManager l_Loc = Singleton<LocalizationManager>.Instance;
		AdventureDatas.AdventureLocationData l_Data = Singleton<AdventureManager>.Instance.Data.GetLocationData(m_Adventure.m_Location);

		i_Location.text = l_Loc.GetString(l_Data.m_LocationLoc);
		switch (m_Adventure.m_Type)
		{
			case AdventureType.Collect:
				i_Info.text = l_Loc.GetString(LocID.id_Adv_Action_Collect) + " " + l_Loc.GetString(l_Data.m_CollectLoc);
				break;
			case AdventureType.Explore:
				i_Info.text = l_Loc.GetString(LocID.id_Adv_Action_Explore);
				break;
			case AdventureType.Meet:
				i_Info.text = l_Loc.GetString(LocID.id_Adv_Action_Meet) + " " + l_Loc.GetString(l_Data.m_MeetLoc);
				break;
			case AdventureType.Rescue:
				DragonID l_ID = Singleton<AdventureManager>.Instance.GetDragonID(m_Adventure.m_Princess);
				i_Info.text = l_Loc.GetString(LocID.id_Adv_Action_Rescue) + " " + Singleton<DragonManager>.Instance.DragonData.GetData(l_ID).TrainerText;
				break;
		}
		i_Reward.sprite = Singleton<AssetRefs>.Instance.GetOrbIcon(m_Adventure.m_Data.m_XPReward, false);
	}

	/// <summary>
	/// The map's markers take taps again, unless another adventure popup took over from this one.
	/// </summary>
	protected void ReleaseMap()
	{
		AdventureWindow l_Window = Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.AdventureWindow) as AdventureWindow;
		if (l_Window != null)
		{
			l_Window.ButtonClicked = false;
		}
	}
}
