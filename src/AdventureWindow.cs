/*
 * Drives the adventure map screen. On start it fills one indicator per location with the generated
 * adventures and shows the current dragon's level and XP. After short delays it turns on the map
 * effects and allows the dragon to be placed. On every idle tick it matches the nurture button and
 * the map dragon to whether the current dragon is away on an adventure or holding a finished one.
 * Button handlers store a destination code in m_ActionEnd and close the window, and WindowClosed
 * then reads that code to queue the matching transition.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DRAVATRO_LayerWindow;

public class AdventureWindow : Window {

	[Header("AdventureWindow")]
	public RectTransform m_ReturnButton;
	public TextMeshProUGUI m_LevelLabel;
	public Image m_LevelProgression;

	/// <summary>
	/// Indexed by casting an AdventureLocation to int, so the array order must follow that enum.
	/// </summary>
	[FollowEnum(typeof(AdventureLocation))]
	public AdventureIndicator[] m_Indicators;

	public EventButton m_BtnNurture;

	public Transform m_DragonParent;
	AdventureDragon m_Dragon;
	/// <summary>
	/// Stays false until CanNowAddDragon runs one second after Start, which stops WindowIdle from
	/// placing the dragon straight away.
	/// </summary>
	bool m_CanAddDragon;
	/// <summary>
	/// Set by the first handled button press and never cleared inside this class, so later presses
	/// of back, choose-character or shop do nothing unless other code resets it through
	/// ButtonClicked.
	/// </summary>
	bool m_ButtonClicked = false;
	public bool ButtonClicked
	{
		get
		{
			return m_ButtonClicked;
		}
		set
		{
			m_ButtonClicked = value;
		}
	}

	/// <summary>
	/// Destination chosen by the button handlers and read in WindowClosed: 0 goes to nurture
	/// gameplay, 1 to character choice and 2 to the gem shop, while -1 queues no transition.
	/// </summary>
	int m_ActionEnd = -1;

	//--------------------------------

	void Start () {
		AdventureRefs.Instance.OpenAdventure();
		AdventureManager.Instance.GenerateAdventures();

		// A location keeps its adventure unless it is empty or its adventure is Completed;
		// tutorial adventures are skipped here and placed only by ResetLocationsForTuto.
		foreach (Adventure adv in AdventureManager.Instance.m_CurrentAdventures)
		{
			if (m_Indicators[(int)adv.m_Location].CurrentAdventure == null || m_Indicators[(int)adv.m_Location].CurrentAdventure.m_State == Adventure.State.Completed)
			{
				if (!adv.m_TutorialAdv)
				{
					m_Indicators[(int)adv.m_Location].Setup(adv);
				}
			}
		}

		UpdateXP(DragonManager.Instance.CurrentDragon.CurrentLevel, DragonManager.Instance.CurrentPercXP);

		// Effects start at 1.3 s, after dragon placement is allowed at 1.0 s, so ShowFX can also
		// move an already placed dragon onto the UI layer.
		Invoke("ShowFX", 1.3f);
		Invoke("CanNowAddDragon", 1.0f);
	}

	protected override void WindowIdle()
	{
		base.WindowIdle();

		// The dragon counts as free when it is neither on an adventure nor holding a finished one,
		// and only then is nurturing allowed and the dragon shown on the map.
		if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false && AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false)
		{
			if (m_BtnNurture.disabled)
			{
				m_BtnNurture.disabled = false;
			}
		}
		else if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) || AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID))
		{
			if (!m_BtnNurture.disabled)
			{
				m_BtnNurture.disabled = true;
			}
		}

		if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) || AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID))
		{
			if (m_Dragon != null)
			{
				RemoveDragon();
			}
		}

		// Placement also waits for m_CanAddDragon and a parent transform, so the first idle ticks
		// after Start leave the map empty.
		if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false && AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false)
		{
			if (m_Dragon == null)
			{
				if (m_CanAddDragon)
				{
					if (m_DragonParent != null)
					{
						AddDragon();
					}
				}
			}
		}

		foreach (AdventureIndicator obj in m_Indicators)
		{
			obj.ManualUpdate();
		}
	}

	void OnDestroy()
	{
		if (AdventureRefs.Exists())
		{
			AdventureRefs.Instance.CloseAdventure();
		}
	}

	public override bool OnBackButton()
	{
		// A free dragon leads back to nurture gameplay, and a busy one sends the player to
		// character choice instead.
		if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false && AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false)
		{
			OnClick_Back();
		}
		else
		{
			OnClick_ChooseCharacter();
		}

		return true;
	}

	/// <summary>
	/// Clears every location first, then places only tutorial adventures, the reverse of the filter
	/// used in Start.
	/// </summary>
	public void ResetLocationsForTuto()
	{
		foreach (AdventureIndicator obj in m_Indicators)
		{
			obj.Setup(null);
		}

		foreach (Adventure adv in AdventureManager.Instance.m_CurrentAdventures)
		{
			if (adv.m_TutorialAdv)
			{
				m_Indicators[(int)adv.m_Location].Setup(adv);
			}
		}
	}

	void CanNowAddDragon()
	{
		m_CanAddDragon = true;
	}

	void OnEnable()
	{
		if (m_Dragon != null)
		{
			m_Dragon.AddInMapIdle();
		}
	}

	void AddDragon()
	{
		// UnityEngine.Object overrides Equals so that this is true once the component has been
		// destroyed.
		if (Equals(this, null))
		{
			return;
		}

		if (Dragon.Exists() && !Dragon.IsDestroyed())
		{
			m_Dragon = Dragon.Instance.GetComponent<AdventureDragon>();
			if (m_Dragon != null && m_DragonParent != null)
			{
				m_Dragon.AddInMap(m_DragonParent, DragonManager.Instance.CurrentDragon.m_DragonID);
			}
		}
	}

	public void RemoveDragon()
	{
		if (m_Dragon != null)
		{
			m_Dragon.RemoveFromMap();
			m_Dragon = null;
		}
	}

	public void ShowFX()
	{
		if (Equals(this, null))
		{
			return;
		}

		if (m_Indicators != null)
		{
			foreach (AdventureIndicator obj in m_Indicators)
			{
				obj.ShowHideFx(true);
			}

			if (m_Dragon != null)
			{
				// With effects on, the dragon is put on the UI layer; HideFX moves it back to the
				// Player layer.
				m_Dragon.SetLayer(LayerMask.NameToLayer("UI"));
			}
		}
	}

	public void HideFX()
	{
		foreach (AdventureIndicator obj in m_Indicators)
		{
			obj.ShowHideFx(false);
		}

		if (m_Dragon != null)
		{
			m_Dragon.SetLayer(LayerMask.NameToLayer("Player"));
		}
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();

		// m_AddWindowBefore is set for character choice and the shop but left as it is for
		// nurture.
		if (m_ActionEnd == 0)
		{
			LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
			LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
			LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
			WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow, null);
		}
		else if (m_ActionEnd == 1)
		{
			LoadingWindow.m_NextScene = SceneID.ID.ChooseCharacter;
			LoadingWindow.m_NextWindow = WindowID.ID.ChooseCharacterWindow;
			LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
			LoadingWindow.m_AddWindowBefore = true;
			WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow, null);
		}
		else if (m_ActionEnd == 2)
		{
			LoadingWindow.m_NextScene = SceneID.ID.Shop;
			LoadingWindow.m_NextWindow = WindowID.ID.ShopWindow;
			LoadingWindow.m_NextState = Gameflow.GameState.Shop;
			LoadingWindow.m_AddWindowBefore = true;
			WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow, null);

			// Tells the shop where it was opened from and that it should open on the gems
			// category.
			ShopWindow.m_LastState = Gameflow.GameState.Adventure;
			ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Gems;
		}
	}

	public void UpdateXP(int i_Level, float i_CurrentXP)
	{
		// Levels are zero-based here, so level 0 shows as 1; fillAmount works in 0 to 1, so an
		// i_CurrentXP of 0.25 fills a quarter of the bar.
		m_LevelLabel.text = (i_Level + 1).ToString();
		m_LevelProgression.fillAmount = i_CurrentXP;
	}

	public void OnClickShop()
	{
		if (!m_ButtonClicked)
		{
			m_ButtonClicked = true;
			HideFX();
			OnGrownUpSuccess();
		}
	}

	public void OnGrownUpSuccess()
	{
		Close(false);
		// WindowClosed reads this value to open the shop.
		m_ActionEnd = 2;
	}

	public void OnClick_Back()
	{
		if (!m_ButtonClicked)
		{
			m_ButtonClicked = true;

			TutorialManager.Instance.ActionCompleted(TutorialAction.ValidatePressed, 0f);

			// If the dragon is busy, the click flag is still set and the window stays open.
			if (AdventureManager.Instance.DragonInAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false && AdventureManager.Instance.DragonCompleteAdventure(DragonManager.Instance.CurrentDragon.m_DragonID) == false)
			{
				HideFX();
				Close(false);

				// Reports the adventure activity as not completed before the transition.
				RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Adventure, false);

				m_ActionEnd = 0;
			}
		}
	}

	public void OnClick_ChooseCharacter()
	{
		if (!m_ButtonClicked)
		{
			m_ButtonClicked = true;
			HideFX();
			Close(false);
			m_ActionEnd = 1;
		}
	}
}
