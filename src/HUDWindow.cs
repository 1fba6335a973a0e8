/*
 * Runs the main in-game HUD: a bar of activity buttons that sends the dragon to an activity and
 * then hands off to the loading screen. Awake hides the window and, after half a second,
 * DelayActivate shows it with the activate animation, unless a blocking popup is open. Pressing an
 * activity button checks HUDAvailable, disables every tracked button and asks the dragon to go to
 * the activity. It then plays the deactivate animation, while the dragon's callback fills the
 * LoadingWindow statics and calls CloseHUD. The window closes when both CloseHUD and
 * DeactivateFinished have run, in either order, and a double-width menu slides between the normal
 * and minigame sections.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DRAVATRO_LayerWindow;
using DRAVATRO_Audio;

public class HUDWindow : Window 
{
	[Header("HUD Window")]
	[AnimatorParameter]
	public string m_AnimActivate;
	/// <summary>
	/// Trigger names set on m_Animator by Activate; m_AnimDeactivated is not used in this class.
	/// </summary>
	[AnimatorParameter]
	public string m_AnimDeactivate;
	[AnimatorParameter]
	public string m_AnimDeactivated;
	/// <summary>
	/// Parent of both sections; Start resizes it to twice the window width so the two sections sit
	/// side by side and OnClick_Minigames/OnClick_Back can slide between them.
	/// </summary>
	public GameObject m_BaseMenu;
	public GameObject m_NormalSection;
	public GameObject m_MinigameSection;

	[Header("Buttons")]
	public RectTransform m_FlightBtn;
	public RectTransform m_BreathBtn;
	public RectTransform m_FashionBtn;
	public RectTransform m_LandscapingBtn;
	public RectTransform m_AdventureBtn;
	public RectTransform m_PictureBtn;
	public RectTransform m_SelectorBtn;
	public RectTransform m_RaftBtn;
	public RectTransform m_MinigameBtn;
	public RectTransform m_BackBtn;

	/// <summary>
	/// Filled in Start and toggled together by ButtonClicked; the back button is in neither list,
	/// so it is never disabled here.
	/// </summary>
	private List<EventButton> m_EventButtons = new List<EventButton>();
	private List<LockableButton> m_LockableButtons = new List<LockableButton>();

	[Header("Display")]
	public RectTransform m_LevelCenter;
	public RectTransform m_GemCenter;

	[Header("Arrows")]
	public MovingArrow m_ArrowLeft;
	public MovingArrow m_ArrowRight;

	[Header("New Item")]
	public GameObject m_NewItemFX;

	[Header("Level Display")]
	public LevelDisplay m_LevelDisplay;
	public GameObject m_MaxLevelFX;

	/// <summary>
	/// True from an accepted click until Activate(true) or ActivateInstant(true) clears it; while
	/// true, HUDAvailable refuses further clicks.
	/// </summary>
	private bool m_ButtonClicked = false;
	/// <summary>
	/// Set when DeactivateFinished runs before CloseHUD, so CloseHUD may close at once.
	/// </summary>
	private bool m_CloseDirectly = false;
	/// <summary>
	/// Set when CloseHUD runs before DeactivateFinished, so the window closes once the animation
	/// ends.
	/// </summary>
	private bool m_CloseWithDeactivate = false;

	/// <summary>
	/// Badge instances made lazily from m_NewItemFX by ActivateNewItemFX and reused on later
	/// activations instead of being created again.
	/// </summary>
	private GameObject m_NewFashionItemFX;
	private GameObject m_NewLandscapingItemFX;
	private GameObject m_NewRaftFX;
	private GameObject m_NewGameFX;
	private GameObject m_MaxLevelFXObject;

	private bool m_MinigamesShowing = false;
	/// <summary>
	/// Becomes true only in ActivateFinish and false in DeactivateFinished or OnClick_Picture;
	/// HUDAvailable requires it, so clicks are ignored during the in animation.
	/// </summary>
	private bool m_IsActivated = false;

	static private HUDWindow m_Instance = null;
	public bool IsMinigameSectionOpened { get { return m_MinigamesShowing; } }
	static public HUDWindow Instance { get { return m_Instance; } }

	protected override void Awake()
	{
		base.Awake ();

		// Static access point; a later HUDWindow overwrites it, and OnDestroy resets it to null.
		m_Instance = this;

		// Starts hidden; the delayed DelayActivate decides whether to show it with the animation.
		ActivateInstant (false);
		Invoke ("DelayActivate", 0.5f);
	}

	protected void Start()
	{
		RequestManager.Instance.m_RequestAskedCallbacks += OnRequestAsked;
		RequestManager.Instance.m_RequestStoppedCallbacks += new RequestManager.OnRequestStopped (OnRequestStopped);

		if (m_BaseMenu != null) 
		{
			// Example: window width 1000 gives a menu 2000 wide at local x -500, two sections 1000
			// wide, normal at +500 and minigame at -500, so the normal section's centre lands at
			// the menu parent's origin. OnClick_Minigames moves the menu to +500, which brings the
			// minigame section there instead.
			m_BaseMenu.GetComponent<MenuSlider> ().m_MoveEndCallbacks += new MenuSlider.OnMoveEnd (OnMenuMoveEnd);

			RectTransform menu = m_BaseMenu.GetComponent<RectTransform> ();
			RectTransform normal = m_NormalSection.GetComponent<RectTransform> ();
			RectTransform minigame = m_MinigameSection.GetComponent<RectTransform> ();

			menu.sizeDelta = new Vector2 (GetComponent<RectTransform> ().rect.width * 2.0f, menu.rect.height);
			menu.localPosition = new Vector3 (-menu.rect.width / 4.0f, m_BaseMenu.transform.localPosition.y, 0.0f);

			normal.sizeDelta = new Vector2 (menu.rect.width / 2.0f, menu.rect.height);
			minigame.sizeDelta = new Vector2 (menu.rect.width / 2.0f, menu.rect.height);

			normal.localPosition = new Vector3 (normal.rect.width / 2.0f, normal.localPosition.y, normal.localPosition.z);
			minigame.localPosition = new Vector3 (-minigame.rect.width / 2.0f, minigame.localPosition.y, minigame.localPosition.z);
		}

		// Order matches nothing else; the list only serves for bulk enabling and disabling in
		// ButtonClicked.
		m_EventButtons.Add (m_FlightBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_BreathBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_FashionBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_LandscapingBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_AdventureBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_PictureBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_SelectorBtn.GetComponent<EventButton> ());
		m_EventButtons.Add (m_MinigameBtn.GetComponent<EventButton> ());

		// Raft uses a LockableButton, not an EventButton, so it is kept in a separate list.
		m_LockableButtons.Add (m_RaftBtn.GetComponent<LockableButton> ());
	}

	protected override void Update()
	{
		base.Update ();
	}

	private void OnDestroy()
	{
		// Only the fashion and landscaping badges are destroyed explicitly here.
		if (m_NewFashionItemFX != null) 
		{
			Destroy (m_NewFashionItemFX);
		}

		if (m_NewLandscapingItemFX != null) 
		{
			Destroy (m_NewLandscapingItemFX);
		}

		if (RequestManager.Exists ()) 
		{
			RequestManager.Instance.m_RequestAskedCallbacks -= OnRequestAsked;
			// Removing a newly created delegate works because delegate equality compares target
			// and method, so this detaches the handler added in Start.
			RequestManager.Instance.m_RequestStoppedCallbacks -= new RequestManager.OnRequestStopped (OnRequestStopped);
		}

		m_Instance = null;
	}

	protected void DelayActivate()
	{
		// Does nothing until the current dragon has hatched, so the HUD stays hidden.
		if (DragonManager.Instance.CurrentDragon.m_Hatched)
		{
			//only activates the hud in case of no other screens opened
			bool dailyPopupNotOpened = WindowManager.Instance.GetWindow (WindowID.ID.DailyBoardPopup) == null || !WindowManager.Instance.GetWindow (WindowID.ID.DailyBoardPopup).gameObject.activeSelf;
			bool messagePopupNotOpened = WindowManager.Instance.GetWindow (WindowID.ID.MessagePopup) == null;
			bool dailyRewardPopupNotOpened = WindowManager.Instance.GetWindow (WindowID.ID.DailyRewardPopup) == null;
			if (dailyPopupNotOpened && messagePopupNotOpened && dailyRewardPopupNotOpened)
			{
				Activate (true);
			}
		}
	}

	protected override void WindowClosed()
	{
		// Leaving the HUD always ends with a transition window; an existing one is reused rather
		// than duplicated.
		if (WindowManager.Instance.GetWindow (WindowID.ID.TransitionWindow) == null) 
		{
			WindowManager.Instance.AddWindow (WindowID.ID.TransitionWindow);
		}
	}

	/// <summary>
	/// Activates the hud.
	/// </summary>
	/// <param name="i_Activate">If set to <c>true</c> i_ activate.</param>
	public void Activate(bool i_Activate)
	{
		// Activating re-enables buttons first, since the previous click left them disabled.
		if (i_Activate) 
		{
			ButtonClicked (false);
			AudioManager.Instance.Play (AudioID_Global.ui_HUD_in);

			gameObject.SetActive (i_Activate);
			m_Animator.SetTrigger (m_AnimActivate);

			// Badges appear half a second after the HUD starts animating in.
			Invoke ("ActivateNewItemFX", 0.5f);
		} 
		else 
		{
			// All four badges are hidden before the out animation; m_IsActivated is not cleared
			// here but when DeactivateFinished runs.
			if (m_NewFashionItemFX != null) 
			{
				m_NewFashionItemFX.SetActive (false);
			}
			if (m_NewLandscapingItemFX != null) 
			{
				m_NewLandscapingItemFX.SetActive (false);
			}
			if (m_NewRaftFX != null) 
			{
				m_NewRaftFX.SetActive (false);
			}
			if (m_NewGameFX != null) 
			{
				m_NewGameFX.SetActive (false);
			}

			AudioManager.Instance.Play (AudioID_Global.ui_HUD_out);
			m_Animator.SetTrigger (m_AnimDeactivate);
		}
	}

	/// <summary>
	/// Activates the hud without animation.
	/// </summary>
	/// <param name="i_Activate">If set to <c>true</c> i_ activate.</param>
	public void ActivateInstant(bool i_Activate)
	{
		// Unlike Activate, no sound or animation plays and m_IsActivated is untouched; only the
		// fashion and landscaping badges are hidden.
		if (i_Activate) 
		{
			ButtonClicked (false);
		}

		gameObject.SetActive (i_Activate);

		if (m_NewFashionItemFX != null) 
		{
			m_NewFashionItemFX.SetActive (false);
		}

		if (m_NewLandscapingItemFX != null) 
		{
			m_NewLandscapingItemFX.SetActive (false);
		}
	}

	public void ActiveArrowLeft(bool i_Activate)
	{
		if (i_Activate)
		{
			m_ArrowLeft.AnimIN ();
		}
		else
		{
			m_ArrowLeft.AnimOUT ();
		}
	}

	public void ActiveArrowRight(bool i_Activate)
	{
		if (i_Activate)
		{
			m_ArrowRight.AnimIN ();
		}
		else
		{
			m_ArrowRight.AnimOUT ();
		}
	}

	/// <summary>
	/// Each badge is shown only while its condition holds; the first time, it is instantiated under
	/// its button at local origin with unit scale, and later calls just reactivate it.
	/// </summary>
	public void ActivateNewItemFX()
	{
		if (DragonManager.Instance.m_NewFashionItems.Count > 0) 
		{
			if (m_NewFashionItemFX != null) 
			{
				m_NewFashionItemFX.SetActive (true);
			}
			else if(m_NewItemFX != null)
			{
				m_NewFashionItemFX = Instantiate (m_NewItemFX);
				m_NewFashionItemFX.transform.SetParent (m_FashionBtn);
				m_NewFashionItemFX.transform.localPosition = Vector3.zero;
				m_NewFashionItemFX.transform.localScale = Vector3.one;
			}
		}

		if (DragonManager.Instance.m_NewLandscapingItems.Count > 0) 
		{
			if (m_NewLandscapingItemFX != null) 
			{
				m_NewLandscapingItemFX.SetActive (true);
			}
			else if(m_NewItemFX != null)
			{
				m_NewLandscapingItemFX = Instantiate (m_NewItemFX);
				m_NewLandscapingItemFX.transform.SetParent (m_LandscapingBtn);
				m_NewLandscapingItemFX.transform.localPosition = Vector3.zero;
				m_NewLandscapingItemFX.transform.localScale = Vector3.one;
			}
		}

		// A new raft flags both the raft button and the minigame button, which leads to the
		// minigame section.
		if (DragonManager.Instance.CurrentDragon.m_RaftIsNew) 
		{
			if (m_NewRaftFX != null)
			{
				m_NewRaftFX.SetActive (true);
			}
			else if(m_NewItemFX != null)
			{
				m_NewRaftFX = Instantiate (m_NewItemFX);
				m_NewRaftFX.transform.SetParent (m_RaftBtn);
				m_NewRaftFX.transform.localPosition = Vector3.zero;
				m_NewRaftFX.transform.localScale = Vector3.one;
			}

			if (m_NewGameFX != null) 
			{
				m_NewGameFX.SetActive (true);
			}
			else if(m_NewItemFX != null)
			{
				m_NewGameFX = Instantiate (m_NewItemFX);
				m_NewGameFX.transform.SetParent (m_MinigameBtn);
				m_NewGameFX.transform.localPosition = Vector3.zero;
				m_NewGameFX.transform.localScale = Vector3.one;
			}
		}
	}

	public void ActivateMaxLevelFX()
	{
		// GetWindow returns a Window, so this cast throws if the window under that ID is not a
		// TutorialPopup.
		TutorialPopup tutorial = (TutorialPopup)WindowManager.Instance.GetWindow (WindowID.ID.TutorialPopup);

		// Every call creates a new instance, and m_MaxLevelFXObject keeps only the latest; with no
		// tutorial open, the instance gets no parent set here.
		m_MaxLevelFXObject = Instantiate (m_MaxLevelFX);
		if (tutorial != null) 
		{
			m_MaxLevelFXObject.transform.SetParent(tutorial.transform.FindChild("Top"));
		} 
		m_MaxLevelFXObject.transform.localScale = Vector3.one;
		m_MaxLevelFXObject.transform.localPosition = Vector3.zero;
	}

	public void DeactivateMaxLevelFX()
	{
		Destroy (m_MaxLevelFXObject);
	}

	/// <summary>
	/// Called from activity callbacks; it closes immediately only if the deactivate animation has
	/// already finished, otherwise it leaves the close to DeactivateFinished.
	/// </summary>
	private void CloseHUD()
	{
		if (m_CloseDirectly) 
		{
			Close (false);
		}
		else
		{
			m_CloseWithDeactivate = true;
		}
	}

	/// <summary>
	/// Pairs with CloseHUD: whichever of the two runs second calls Close. Without a pending close
	/// it only records that the animation is done.
	/// </summary>
	private void DeactivateFinished()
	{
		m_IsActivated = false;

		//close at the end of the animation
		if (m_CloseWithDeactivate) 
		{
			Close (false);
			return;
		}

		m_CloseDirectly = true;
	}

	private bool HUDAvailable()
	{
		// False while a click is being processed, while the dragon is waiting for a level-up, or
		// before the activate animation has finished.
		return !m_ButtonClicked && !DragonManager.Instance.CurrentDragon.WaitingForLevelUp () && m_IsActivated;
	}

	/// <summary>
	/// Default true disables every tracked button after a click; passing false re-enables them.
	/// Null entries, from buttons lacking the component, are skipped.
	/// </summary>
	private void ButtonClicked(bool i_Clicked = true)
	{
		m_ButtonClicked = i_Clicked;

		foreach (EventButton eventBtn in m_EventButtons) 
		{
			if(eventBtn != null)
				eventBtn.disabled = i_Clicked;
		}

		foreach (LockableButton lockableBtn in m_LockableButtons) 
		{
			if(lockableBtn != null)
				lockableBtn.disabled = i_Clicked;
		}
	}

	/// <summary>
	/// Public and called by OnBackButton, so the hardware back button follows the same gated path
	/// as the selector button.
	/// </summary>
	public void OnClick_ChangeCharacter()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.MainMenu, ChangeCharacterCallback);
			TutorialManager.Instance.ActionCompleted (TutorialAction.SelectorPressed, 0.0f);
			Activate (false);
		}
	}

	private void ChangeCharacterCallback()
	{
		LoadingWindow.m_NextState = Gameflow.GameState.MainMenu;
		LoadingWindow.m_NextScene = SceneID.ID.ChooseCharacter;
		LoadingWindow.m_NextWindow = WindowID.ID.ChooseCharacterWindow;
		LoadingWindow.m_AddWindowBefore = true;

		CloseHUD ();
	}

	/// <summary>
	/// Unlike the other buttons, this skips the HUDAvailable check and the button disabling.
	/// </summary>
	public void OnClick_Shop()
	{
		Dragon.Instance.SendToActivity (Gameflow.GameState.Shop, ShopCallback);
	}

	private void ShopCallback ()
	{
		OnGrownUpSuccess ();
	}

	/// <summary>
	/// Closes right away with Close(false) instead of going through CloseHUD, so it does not wait
	/// for a deactivate animation.
	/// </summary>
	public void OnGrownUpSuccess()
	{
		LoadingWindow.m_NextState = Gameflow.GameState.Shop;
		LoadingWindow.m_NextScene = SceneID.ID.Shop;
		LoadingWindow.m_NextWindow = WindowID.ID.ShopWindow;
		LoadingWindow.m_AddWindowBefore = true;

		// The shop is told to return to Nurture and to open on the Gems category.
		ShopWindow.m_LastState = Gameflow.GameState.Nurture;
		ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Gems;

		Close (false);
	}

	/// <summary>
	/// Order matters: buttons are disabled before SendToActivity so that a second tap cannot start
	/// another activity while the dragon moves.
	/// </summary>
	private void OnClick_Flight()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Flight, FlightCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Flight);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			Activate (false);
		}
	}

	private void FlightCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_Flight01);

		LoadingWindow.m_NextState = Gameflow.GameState.Flight;
		LoadingWindow.m_NextScene = SceneID.ID.FlightTraining;

		CloseHUD ();
	}

	private void OnClick_Breath()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Breath, BreathCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Breath);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			Activate (false);
		}
	}

	private void BreathCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_Breath);

		LoadingWindow.m_NextState = Gameflow.GameState.Breath;
		LoadingWindow.m_NextScene = SceneID.ID.BreathTraining;

		CloseHUD ();
	}

	private void OnClick_Fashion()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Fashion, FashionCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Fashion);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			Activate (false);
		}
	}

	private void FashionCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_CharCustom);

		LoadingWindow.m_NextState = Gameflow.GameState.Fashion;
		LoadingWindow.m_NextScene = SceneID.ID.Fashion;

		CloseHUD ();
	}

	private void OnClick_Landscaping()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Landscaping, LandscapingCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Landscaping);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			Activate (false);
		}
	}

	/// <summary>
	/// Sets no scene; instead it adds OpenLandscaping to the loading window's step action when
	/// LandscapingRefs exists.
	/// </summary>
	private void LandscapingCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_EnvCustom01);

		LoadingWindow.m_NextState = Gameflow.GameState.Landscaping;
		LoadingWindow.m_NextWindow = WindowID.ID.LandscapingWindow;

		if(LandscapingRefs.Exists())
			LoadingWindow.m_StepAction += LandscapingRefs.Instance.OpenLandscaping;		

		CloseHUD ();
	}

	private void OnClick_Adventure()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Adventure, AdventureCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Adventure);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			Activate (false);
		}
	}

	private void AdventureCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_Adventure01);

		LoadingWindow.m_NextState = Gameflow.GameState.Adventure;
		LoadingWindow.m_NextScene = SceneID.ID.Adventure;
		LoadingWindow.m_NextWindow = WindowID.ID.AdventureWindow;
		LoadingWindow.m_AddWindowBefore = true;

		CloseHUD ();
	}

	private void OnClick_Raft()
	{
		if (HUDAvailable ()) 
		{
			ButtonClicked ();
			Dragon.Instance.SendToActivity (Gameflow.GameState.Raft, RaftCallback);
			RequestManager.Instance.ActivityStarted (RequestManager.RequestType.Raft);
			TutorialManager.Instance.ActionCompleted (TutorialAction.HUDBtnPressed);
			// Opening the raft clears the new flag, so the raft and minigame badges are no longer
			// reactivated next time.
			DragonManager.Instance.CurrentDragon.m_RaftIsNew = false;
			Activate (false);
		}
	}

	private void RaftCallback()
	{
		VOManager.Instance.Play (AudioID_Global.id_Rafting);

		LoadingWindow.m_NextState = Gameflow.GameState.Raft;
		LoadingWindow.m_NextScene = SceneID.ID.RaftTraining;

		CloseHUD ();
	}

	public void ActivateFinish()
	{
		m_IsActivated = true;
	}

	/// <summary>
	/// The photo window opens over the HUD, so the HUD hides instantly and marks itself inactive
	/// here rather than waiting for DeactivateFinished.
	/// </summary>
	public void OnClick_Picture()
	{
		if (HUDAvailable ()) 
		{
			m_IsActivated = false;
			ButtonClicked ();
			VOManager.Instance.Play (AudioID_Global.id_Photo);

			// Pressing picture during the picture tutorial step advances it; at any other time it
			// stops the running tutorial.
			if(TutorialManager.Instance.m_CurrentState == TutorialState.Picture)
				TutorialManager.Instance.ActionCompleted (TutorialAction.PicturePressed);
			else
				TutorialManager.Instance.StopTutorial (true);

			WindowManager.Instance.AddWindow (WindowID.ID.PictureWindow);
			ActivateInstant (false);
		}
	}

	public void OnClick_Minigames()
	{
		Rect menuRect = m_BaseMenu.GetComponent<RectTransform>().rect;
		float yPos = m_BaseMenu.transform.localPosition.y;
		// Moves to +width/4, the opposite of the -width/4 set in Start, showing the minigame half;
		// for a 2000-wide menu that is +500.
		m_BaseMenu.GetComponent<MenuSlider> ().MoveTo (new Vector3 (menuRect.width / 4.0f, yPos, 0.0f));
		m_MinigamesShowing = true;

		TutorialManager.Instance.ActionCompleted (TutorialAction.MinigameBtnPressed);
	}

	public void OnClick_Back()
	{
		Rect menuRect = m_BaseMenu.GetComponent<RectTransform>().rect;
		float yPos = m_BaseMenu.transform.localPosition.y;
		m_BaseMenu.GetComponent<MenuSlider> ().MoveTo (new Vector3 (-menuRect.width / 4.0f, yPos, 0.0f));
		m_MinigamesShowing = false;

		TutorialManager.Instance.ActionCompleted (TutorialAction.MinigameBtnPressed);
	}

	/// <summary>
	/// Always reports the back press as handled, even when the HUD is inactive and nothing happens.
	/// </summary>
	public override bool OnBackButton()
	{
		if (gameObject.activeInHierarchy) 
		{
			OnClick_ChangeCharacter ();
		}

		return true;
	}

	#region AUX
	public void OnMenuMoveEnd()
	{
		TutorialManager.Instance.ActionCompleted (TutorialAction.SectionChanged);
	}

	/// <summary>
	/// ve o tipo de request e muda o botao do minigame
	/// </summary>
	/// <param name="type">Type.</param>
	private void OnRequestAsked(RequestManager.RequestType type)
	{
		// Only when VERSION3 is set: a flight, breath or raft request switches the minigame
		// button's animator from idle to its in state; other request types leave it unchanged.
		if(ApplicationManager.Instance.VERSION3)
		{
			if (type == RequestManager.RequestType.Flight || 
			    type == RequestManager.RequestType.Breath ||
			    type == RequestManager.RequestType.Raft)
			{
				m_MinigameBtn.GetComponent<Animator>().SetBool("IDLE", false);
				m_MinigameBtn.GetComponent<Animator>().SetBool("IN", true);
			}
		}
	}
	private void OnRequestStopped()
	{
		// Restores the idle state regardless of which request stopped.
		if(ApplicationManager.Instance.VERSION3)
		{
			m_MinigameBtn.GetComponent<Animator>().SetBool("IDLE", true);
			m_MinigameBtn.GetComponent<Animator>().SetBool("IN", false);
		}
	}
	#endregion
}
