/*
 * Runs the character-select carousel. Awake reduces the manager's menu order to dragons included
 * in the build, RegisterCam lays out one slot per dragon in front of the scroll camera, and Start
 * spawns a hatched model or an egg into each slot. The camera reports its x through
 * UpdateSelection, and Update turns each index change into Selected/Unselected calls and a
 * character-button refresh. RegisterCam must run before Start, since InitDragons only fills the
 * slots that SetupScreen created. Buttons lead to the shop, bio, daily board and quit flows, and
 * m_NextScreen picks the window that opens once this one closes.
 */
using System.Collections.Generic;
using UnityEngine;
using static DragonDatas;
using DRAVATRO_Audio;
using TMPro;

public class ChooseCharacterWindow : DRAVATRO_LayerWindow.Window
{
	public delegate void Callback();
	
	[Header("Choose Character Window")]
	public CharacterButton m_CharacterButton = null;
	public GameObject m_EULAButton = null;
	public GameObject m_MovieButton = null;
	public TextMeshProUGUI m_LegalLabel = null;
	public TextMeshProUGUI m_MoreAppsLabel = null;
	public GameObject m_DailyBoardButton = null;
	public GameObject m_SettingsButton = null;
	public GameObject m_ShopButton = null;
	public GameObject m_ShopButton_Special = null;
	public GameObject m_LegalButton = null;
	public GameObject m_SettingsMenu = null;
	public GameObject m_MoreAppsButton = null;
	public MenuOption m_MenuOption;
	public GameObject m_Lock = null;

	
	[Header("Dragons")]
	public float m_YOffset = 0.0f;
	public float m_ZOffset = 0.0f;
	public float m_Spacing = 0.0f;
	/// <summary>
	/// Egg spawned only for the unhatched Brushfire dragon; CreateDragonAt sets its fill and colour
	/// from daily-reward progress.
	/// </summary>
	public ResourcesAsset m_BrusheFireEggPrefab = null;
	static ChooseCharacterWindow m_Instance = null;
	
	// Dragon Reference
	[HideInInspector]
	public ScrollCamera m_ScrollCam = null;
	/// <summary>
	/// Static, so a subscriber set before this window starts is called once from Start.
	/// </summary>
	public static Callback m_OnInitialized = null;

	/// <summary>
	/// One carousel slot: the fixed world position from SetupScreen, plus the spawned transform and
	/// the dragon data that CreateDragonAt fills in.
	/// </summary>
	class CarouselInfo
	{
		public Transform m_Transform = null;
		public Vector3 m_Position;
		public Data m_Dragon;

		public CarouselInfo(Vector3 i_Position)
		{
			m_Position = i_Position;
		}

		public CarouselInfo(Transform i_Trans, Data i_Dragon)
		{
			m_Transform = i_Trans;
			m_Position = i_Trans.position;
			m_Dragon = i_Dragon;
		}
	}

	List<CarouselInfo> m_CarouselInfos = new List<CarouselInfo>();
	private List<DragonDatas.Data> m_AvailableDragons = new List<DragonDatas.Data>();
	/// <summary>
	/// Indexes both m_AvailableDragons and m_CarouselInfos, which share the same order.
	/// </summary>
	int m_CurrentSelected;
	/// <summary>
	/// -1 means nothing has been selected yet, so Update skips the Unselected call on the first
	/// selection.
	/// </summary>
	int m_PreviousSelected = -1;
	/// <summary>
	/// Seconds left before the character-selection voice line plays; -1 once it has played.
	/// </summary>
	float m_NextVOTime;

	// Positions Buffer
	Vector3 m_NewPos;
	GameObject m_GO;
	/// <summary>
	/// Window that WindowClosed opens; OpenShop and CloseWindow set it.
	/// </summary>
	DRAVATRO_LayerWindow.WindowID.ID m_NextScreen;

	public static ChooseCharacterWindow Instance 
	{ 
		get { return m_Instance; } 
	}
	
	public int CurrentSelected
	{
		get {return m_CurrentSelected;}
	}

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;

		// Keeps m_OrderMenu's order and drops dragons not included in the build, so carousel
		// indices follow the menu order.
		foreach(var t_KeyValue in Singleton<DragonManager>.Instance.m_OrderMenu)
		{
			DragonDatas.Data t_Data = Singleton<DragonManager>.Instance.DragonData.GetData(t_KeyValue);
			if(t_Data.m_IncludeInBuild)
			{
				m_AvailableDragons.Add(t_Data);
			}
		}

		m_LegalLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_PrivacyPolicyBtn);
		Singleton<TutorialManager>.Instance.EnterSelector();
		// The movie button appears only when the current language is English.
		m_MovieButton.SetActive(Singleton<LocalizationManager>.Instance.CurrentLang == LanguageCode.EN);
		Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Video, Gameflow.CallbackType.Enter, OnStateChangeToVideo);
		Singleton<Gameflow>.Instance.RegisterCallback(Gameflow.GameState.Credits, Gameflow.CallbackType.Enter, OnStateChangeToCredits);

		// During Halloween only one of the two shop buttons stays visible: the special one while
		// the pack is inactive, the regular one once it is active. At any other time the special
		// button is hidden.
		switch(Singleton<DragonManager>.Instance.m_SpecialOccasion)
		{
			case SpecialOccasion.Halloween:
			{
				if(!Singleton<DragonManager>.Instance.PackActive(FashionPack.Halloween.ToString()))
				{
					m_ShopButton.SetActive(false);
				}
				else
				{
					m_ShopButton_Special.SetActive(false);
				}
			} break;

			default:
			{
				m_ShopButton_Special.SetActive(false);
			} break;
		}
	}

	void Start()
	{
		if(m_OnInitialized != null)
			m_OnInitialized();

		// Invoked by method name, so renaming SelectorOpen silently drops the greeting and the
		// tutorial step.
		Invoke("SelectorOpen", 0.5f);
		// Update counts this down, so the selection voice line plays 8.5 s after Start.
		m_NextVOTime = 8.5f;

		InitDragons();

		// DailyReward hide button when completed
		if(Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() >= 30)
		{
			// Cell index 30 is the same threshold at which CreateDragonAt unlocks the Brushfire
			// egg.
			m_DailyBoardButton.SetActive(false);
		}

		m_MoreAppsLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_MoreApps);
	}

	/// <summary>
	/// Spawns one model per slot built by SetupScreen; if no slots exist yet, it does nothing.
	/// </summary>
	void InitDragons()
	{
		for(int i=0;i< m_CarouselInfos.Count; i++)
		{
			CreateDragonAt(i);
		}
	}

	void SelectorOpen()
	{
		Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.SelectorOpen, 0);
		Singleton<VOManager>.Instance.Play(AudioID_Global.id_Greeting);
	}

	protected override void Update ()
	{
		base.Update();

		// Compares against last frame's index, so Selected/Unselected and the button refresh run
		// once per change rather than every frame.
		if(m_PreviousSelected != m_CurrentSelected)
		{
			OnSelectionChange();
			if(m_PreviousSelected != -1)
			{
				m_CarouselInfos[m_PreviousSelected].m_Transform.GetComponent<DragonSelector>().Unselected();
			}
			m_CarouselInfos[m_CurrentSelected].m_Transform.GetComponent<DragonSelector>().Selected();
		}
		m_PreviousSelected = m_CurrentSelected;

		if(m_NextVOTime != -1)
		{
			// Subtracts the frame time in place and fires once the countdown reaches zero; setting
			// -1 stops any further checks.
			if((m_NextVOTime -= Time.deltaTime) <= 0)
			{
				Singleton<VOManager>.Instance.Play(AudioID_Global.id_CharacterSelection);
				m_NextVOTime = -1;
			}
		}
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();

		// Opens the follow-up window chosen by OpenShop or CloseWindow after this one has closed.
		if(m_NextScreen != DRAVATRO_LayerWindow.WindowID.ID.INVALID)
		{
			Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(m_NextScreen);
		}

		// Removes the callbacks registered in Awake. Exists is checked first so no Gameflow
		// instance is touched when none exists.
		if(Singleton<Gameflow>.Exists())
		{
			Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Video, Gameflow.CallbackType.Enter, OnStateChangeToVideo);
			Singleton<Gameflow>.Instance.UnregisterCallback(Gameflow.GameState.Credits, Gameflow.CallbackType.Enter, OnStateChangeToCredits);
		}
	}

	void OnSelectionChange()
	{
		m_CharacterButton.Setup(m_AvailableDragons[m_CurrentSelected], this);
	}
	
	/// <summary>
	/// Places the slots along +x from the camera position: with camera x 0 and spacing 3, slots sit
	/// at 0, 3 and 6. The scroll limit is (Count-1)*spacing, which is 6 for three dragons.
	/// </summary>
	void SetupScreen()
	{
		int i;
		Vector3 t_InitialPos = m_ScrollCam.transform.position;
		for(i=0; i < m_AvailableDragons.Count; i++)
		{
			m_NewPos.x = t_InitialPos.x + (i * m_Spacing);
			m_NewPos.y = t_InitialPos.y + m_YOffset;
			m_NewPos.z = t_InitialPos.z + m_ZOffset;

			m_CarouselInfos.Add(new CarouselInfo(m_NewPos));
		}
		
		m_ScrollCam.m_Limit = (m_AvailableDragons.Count - 1) * m_Spacing;

		// Until the selector tutorial is completed the carousel starts on Braebyrn, and afterwards
		// on the manager's stored selector dragon. GetPetIndex falls back to 0 if the id is
		// absent.
		if(Singleton<TutorialManager>.Instance.IsTutorialCompleted(TutorialState.Selector))
		{
			m_CurrentSelected = GetPetIndex(Singleton<DragonManager>.Instance.m_SelectorDragonID);
		}
		else
		{
			m_CurrentSelected = GetPetIndex(DragonID.Braebyrn);
		}

		m_ScrollCam.SetInitial(m_CurrentSelected);
		// Reset to -1 once the camera is placed, matching m_PreviousSelected's -1, so Update does
		// nothing until UpdateSelection sets a real index.
		m_CurrentSelected = -1;
	}

	public void ShowHUD(bool i_Show = true)
	{
		// Unity's Object equality treats a destroyed object as null, so this returns early if the
		// window has already been destroyed.
		if (object.Equals(this, null))
			return;
		if (m_MenuOption.IsOpen())
			m_MenuOption.OnClick_Menu();

		m_SettingsButton.SetActive(i_Show);
		m_MoreAppsButton.SetActive(i_Show);

		// Mirrors Awake's shop-button choice, so the button Awake hid stays hidden.
		switch(Singleton<DragonManager>.Instance.m_SpecialOccasion)
		{
			case SpecialOccasion.Halloween:
			{
				if(!Singleton<DragonManager>.Instance.PackActive(FashionPack.Halloween.ToString()))
				{
					m_ShopButton_Special.SetActive(i_Show);
				}
				else
				{
					m_ShopButton.SetActive(i_Show);
				}
			} break;

			default:
			{
				m_ShopButton_Special.SetActive(false);
				m_ShopButton.SetActive(i_Show);
			} break;
		}

		m_CharacterButton.gameObject.SetActive(i_Show);
		// The daily board button comes back only while Brushfire is still locked.
		if (!Singleton<DragonManager>.Instance.IsDragonUnlocked(DragonID.Brushfire))
		{
			m_DailyBoardButton.SetActive(i_Show);
		}
		m_LegalButton.SetActive(i_Show);
	}

	/// <summary>
	/// A hatched dragon gets its selector prefab at 0.95 scale with all its fashion items equipped;
	/// an unhatched one gets an egg at 0.75 scale. In both cases the object is turned 180° about Y,
	/// moved to the slot position and parented under the camera's character container, and the slot
	/// then records it.
	/// </summary>
	void CreateDragonAt(int i_Index)
	{
		Transform t_Trans = null;
		
		if(Singleton<DragonManager>.Instance.HasDragonHatched(m_AvailableDragons[i_Index].m_ID))
		{
			m_GO = m_AvailableDragons[i_Index].m_PrefabSelector.Instantiate();
			t_Trans = m_GO.transform;
			t_Trans.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			DragonID t_ID = m_AvailableDragons[i_Index].m_ID;
			var t_FashInfo = Singleton<DragonManager>.Instance.GetDragonInfo(t_ID);
			m_GO.GetComponent<FashionControl>().EquipAllItems(t_FashInfo);
		}
		else
		{
			switch(m_AvailableDragons[i_Index].m_ID)
			{
				case DragonID.Brushfire: 
				{
					m_GO = m_BrusheFireEggPrefab.Instantiate();
					MagicEgg t_BrushfireEgg = m_GO.GetComponent<MagicEgg>();
					t_BrushfireEgg.SetLock(true);
					// The daily-reward cell index drives the egg. At 30 or more it is full,
					// final-coloured and unlocked. 25-29 and 20-24 blend half to final colour at
					// 0.5 and 0.25. 15-19 takes the half colour. 10-14 and 5-9 blend initial to
					// half colour. Below 5 it keeps zero fill and the initial colour. For example,
					// index 22 takes the 20 branch.
					int t_Score = Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex();
					float t_EggFill = 0.0f;
					Color t_EggColor = t_BrushfireEgg.m_InitialColor;
					if(t_Score >= 30)
					{
						t_EggFill = 1.0f;
						t_EggColor = t_BrushfireEgg.m_FinalColor;
						t_BrushfireEgg.SetLock(false);
					}
					// Transition FinalColor
					else if(t_Score >= 25)
					{
						t_EggFill = t_BrushfireEgg.ConvertFull(0.5f);
						t_EggColor = t_BrushfireEgg.ConvertColor(t_BrushfireEgg.m_HalfColor, t_BrushfireEgg.m_FinalColor, 0.5f);
					}
					// Transition FinalColor
					else if(t_Score >= 20)
					{
						t_EggFill = t_BrushfireEgg.ConvertFull(0.25f);
						t_EggColor = t_BrushfireEgg.ConvertColor(t_BrushfireEgg.m_HalfColor, t_BrushfireEgg.m_FinalColor, 0.25f);
					}
					// HalfColor
					else if(t_Score >= 15)
					{
						t_EggFill = 0.724f;
						t_EggColor = t_BrushfireEgg.m_HalfColor;
					}
					// Transition HalfColor
					else if(t_Score >= 10)
					{
						t_EggFill = t_BrushfireEgg.ConvertHalf(0.75f);
						t_EggColor = t_BrushfireEgg.ConvertColor(t_BrushfireEgg.m_InitialColor, t_BrushfireEgg.m_HalfColor, 0.5f);
					}
					// Transition HalfColor
					else if(t_Score >= 5)
					{
						t_EggFill = t_BrushfireEgg.ConvertHalf(0.6f);
						t_EggColor = t_BrushfireEgg.ConvertColor(t_BrushfireEgg.m_InitialColor, t_BrushfireEgg.m_HalfColor, 0.25f);
					}

					t_BrushfireEgg.SetFill(t_EggFill);
					t_BrushfireEgg.SetColor(t_EggColor);
				} break;

				default:
					m_GO = m_AvailableDragons[i_Index].m_PrefabEggSelector.Instantiate();
					break;
			}
			t_Trans = m_GO.transform;
			t_Trans.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		}

		t_Trans.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		t_Trans.position = m_CarouselInfos[i_Index].m_Position;
		t_Trans.SetParent(m_ScrollCam.m_CharacterContainer);
		m_CarouselInfos[i_Index].m_Transform = t_Trans;
		m_CarouselInfos[i_Index].m_Dragon = m_AvailableDragons[i_Index];
	}

	/// <summary>
	/// Destroys the spawned object and clears the dragon, but leaves the slot and its position in
	/// the list for CreateDragonAt to reuse.
	/// </summary>
	void DestroyDragonAt(int i_Index)
	{
		Destroy(m_CarouselInfos[i_Index].m_Transform.gameObject);
		m_CarouselInfos[i_Index].m_Dragon = null;
	}

	public Transform GetDragonAt(int i_Index)
	{
		return m_CarouselInfos[i_Index].m_Transform;
	}

	/// <summary>
	/// Returns the camera's initial position with x set to index × spacing, where the loop leaves i
	/// at the matching index.
	/// </summary>
	Vector3 GetPosFromID(DragonID i_ID)
	{
		int i;
		for(i=0; i < m_AvailableDragons.Count; i++)
		{
			if(i_ID == m_AvailableDragons[i].m_ID)
			{
				break;
			}
		}
		m_NewPos = m_ScrollCam.InitialPosition;
		m_NewPos.x = i * m_Spacing;
		return m_NewPos;
	}

	public Vector3 GetPosFromIndex(int i_Index)
	{
		Vector3 t_Position = m_ScrollCam.InitialPosition;
		t_Position.x = i_Index * m_Spacing;
		return t_Position;
	}

	public int GetPetIndex(DragonID i_ID)
	{
		for(int i=0; i < m_AvailableDragons.Count; i++)
		{
			if(i_ID == m_AvailableDragons[i].m_ID)
			{
				return i;
			}
		}
		return 0;
	}

	public int GetTotalPets()
	{
		return m_CarouselInfos.Count;
	}
	
	/// <summary>
	/// Each slot owns the half-open band of width m_Spacing centred on its x. With spacing 4 and
	/// slots at 0, 4 and 8, x 5.9 selects 1 and x 6.0 selects 2. An x outside every band leaves the
	/// selection unchanged.
	/// </summary>
	public void UpdateSelection(float i_SourceX)
	{
		for(int i=0; i < m_CarouselInfos.Count; i++)
		{
			if(i_SourceX >= m_CarouselInfos[i].m_Position.x - (m_Spacing * 0.5f) && i_SourceX < m_CarouselInfos[i].m_Position.x + (m_Spacing * 0.5f))
				m_CurrentSelected = i;
		}
	}

	/// <summary>
	/// Must be called before Start: it stores the camera and builds the slots that InitDragons
	/// fills.
	/// </summary>
	public void RegisterCam(ScrollCamera i_Cam)
	{
		m_ScrollCam = i_Cam;
		SetupScreen();
	}

	/// <summary>
	/// Camera target for the current index, using the same index × spacing x as GetPosFromIndex.
	/// </summary>
	public Vector3 GetClosest()
	{
		m_NewPos = m_ScrollCam.InitialPosition;
		m_NewPos.x = m_CurrentSelected * m_Spacing;
		return m_NewPos;
	}

	public float GetTotalWidth()
	{
		// With 4 slots, spacing 3 and camera x 1, this gives 3×3−1 = 8.
		return (m_Spacing * (m_CarouselInfos.Count-1) - m_ScrollCam.InitialPosition.x);
	}

	/// <summary>
	/// Tapping a different dragon swipes the camera to it; tapping the current one presses the play
	/// button unless it is disabled.
	/// </summary>
	public void OnDragonSelect(DragonID i_ID)
	{
		int t_CharacterSelectedIndex = GetPetIndex(i_ID);
		if(t_CharacterSelectedIndex != m_CurrentSelected)
			m_ScrollCam.Swipe(GetPosFromID(i_ID), 5.0f);
		else if(!m_CharacterButton.m_ButtonPlay.disabled)
			m_CharacterButton.OnClick();
	}

	public void OnClickPrincess()
	{
		// Stored in a static field before the bio popup opens.
		BioPopup.DRAGON_ID = m_AvailableDragons[m_CurrentSelected].m_ID;
		Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.BioPopup);
		m_CharacterButton.gameObject.SetActive(false);

		Singleton<TutorialManager>.Instance.ActionCompleted(TutorialAction.OpenBio, 0);
		Singleton<VOManager>.Instance.PlayPrincessName(BioPopup.DRAGON_ID);

		ShowHUD(false);

		BioPopup t_BioPopup = (BioPopup) Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.BioPopup);
		// OnClose_Popup restores the HUD when the popup ends.
		t_BioPopup.callbackEnd += OnClose_Popup;
		EnableButtons(false);
		// Buttons are re-enabled after 1.5 s through a by-name Invoke.
		Invoke("EnableWindowButtons", 1.5f);
	}

	void EnableWindowButtons()
	{
		EnableButtons(true);
	}
	
	void OnClickShop()
	{
		OpenShop(false);
	}

	/// <summary>
	/// Closes this window and sets LoadingWindow's static fields for the Shop scene; m_NextScreen
	/// makes WindowClosed open the transition window. The shop starts on Dragons when opened from a
	/// dragon. Otherwise it starts on Items during Halloween while the pack is inactive, and on
	/// Dragons in every other case.
	/// </summary>
	public void OpenShop(bool i_FromDragon)
	{
		Close(false);
		LoadingWindow.m_NextScene = DRAVATRO_LayerWindow.SceneID.ID.Shop;
		LoadingWindow.m_NextState = Gameflow.GameState.Shop;
		LoadingWindow.m_NextWindow = DRAVATRO_LayerWindow.WindowID.ID.ShopWindow;
		LoadingWindow.m_AddWindowBefore = true;
		m_NextScreen = DRAVATRO_LayerWindow.WindowID.ID.TransitionWindow;
		ShopWindow.m_LastState = Gameflow.GameState.MainMenu;

		if(i_FromDragon)
		{
			ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Dragons;
		}
		else
		{
			switch(Singleton<DragonManager>.Instance.m_SpecialOccasion)
			{
				case SpecialOccasion.Halloween:
				{
					if(!Singleton<DragonManager>.Instance.PackActive(FashionPack.Halloween.ToString()))
					{
						ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Items;
					}
					else
					{
						ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Dragons;
					}
				} break;

				default:
				{
					ShopWindow.m_CategoryToShow = ShopWindow.ShopCategory.Dragons;
				} break;
			}
		}
	}

	public void CloseWindow(DRAVATRO_LayerWindow.WindowID.ID i_Next)
	{
		Close(false);
		m_NextScreen = i_Next;
	}

	public void OnClick_PrivacyPolicy()
	{
		// Mutes all audio and disables this window's buttons before opening the privacy window.
		Singleton<AudioManager>.Instance.MuteAll(true);
		EnableButtons(false);
		Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.AddWindow(DRAVATRO_LayerWindow.WindowID.ID.PrivacyWindow);
	}

	public void OnClick_DailyBoard()
	{
		ShowHUD(false);
		Singleton<DailyRewardManager>.Instance.OpenDailyBoardOnly();
		DailyBoardPopup t_DBPopup = (DailyBoardPopup) Singleton<DRAVATRO_LayerWindow.WindowManager>.Instance.GetWindow(DRAVATRO_LayerWindow.WindowID.ID.DailyBoardPopup);
		// Hooks OnClose_Popup so the HUD hidden above comes back when the board closes.
		t_DBPopup.callbackEnd += OnClose_Popup;
	}

	public void OnClick_MoreApps()
	{
		Singleton<ChartBoostManager>.Instance.ShowMoreApps("Default");
	}

	void OnClose_Popup()
	{
		ShowHUD();
	}

	/// <summary>
	/// Entering the Video or Credits state closes this window; Awake registers this handler and
	/// WindowClosed removes it.
	/// </summary>
	public void OnStateChangeToVideo()
	{
		Close(true);
	}

	public void OnStateChangeToCredits()
	{
		Close(true);
	}

	public override bool OnBackButton()
	{
		// Back opens a quit confirmation instead of leaving. OnConfirmQuitLoad fills in the loaded
		// popup's text and wires acceptance to Application.Quit.
		ConfirmationPopup.LoadQuitPopup(OnConfirmQuitLoad);
		return true;
	}

	void OnConfirmQuitLoad(ConfirmationPopup i_Popup)
	{
		i_Popup.SetInfoPopup(Singleton<LocalizationManager>.Instance.GetString(LocID.id_QuitActivity_Title), Singleton<LocalizationManager>.Instance.GetString(LocID.id_QuitActivity_Message));
		i_Popup.callback_Accept = OnAcceptQuit;
	}

	void OnAcceptQuit()
	{
		Application.Quit();
	}
}
