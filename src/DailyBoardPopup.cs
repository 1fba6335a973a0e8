/*
 * Shows the daily reward board as a window opened through the static LoadPopup, which stores a
 * one-shot callback and asks the window manager to add the window. Start hands the popup to that
 * callback, which may switch it to view-only mode with ShowOnly. Start then fills the grids and
 * picks the page from the current cell index. In rewarding mode, fade-in completion stamps the
 * current cell after 0.5 s and unlocks navigation 1 s later, and closing grants the reward mapped
 * from m_Content. In view-only mode, Start unlocks navigation at once and no reward is given.
 * Destroying the popup fires callbackEnd.
 */
using System.Collections.Generic;
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyBoardPopup : DRAVATRO_LayerWindow.Window
{
	[Header("Daily Board Popup")]
	public TextMeshProUGUI m_TitleLabel;
	public TextMeshProUGUI m_MessageLabel;
	public TextMeshProUGUI m_PageLabel;
	public List<DailyBoardGrid> m_Grid;
	public GameObject m_Button;
	public EventButton m_NextButton;
	public EventButton m_PrevButton;
	public ScrollRectHelper m_Scroll;

    [Header("Daily Board Icons")]
	public ResourcesAsset m_DailySpinIcon;
	public ResourcesAsset m_SuperDailySpinIcon;
	public ResourcesAsset m_FashionIcon;
	public ResourcesAsset m_LandscapingIcon;
	public ResourcesAsset m_HalfEggIcon;
	public ResourcesAsset m_FullEggIcon;

	[Header("Daily Board FX")]
	public GameObject m_fxSuperDailySpin;
	public GameObject m_fxEgg;
	public GameObject m_fxNew;

    [Header("Daily Board Content")]
	public List<DailyRewardType> m_Content;

	public delegate void LoadedCallback(DailyBoardPopup ao_Popup);

	public delegate void m_CallbackEnd();

	public m_CallbackEnd callbackEnd;

	public m_CallbackEnd callback_Accept;

	private static LoadedCallback m_LoadedCallback;

	/// <summary>
	/// Set by DelayButton. Until then, Start keeps the arrows disabled and horizontal scrolling
	/// off, and OnPageChanged ignores panel changes.
	/// </summary>
	private bool m_Stamped;
	/// <summary>
	/// Defaults to true. ShowOnly must run before Start, or in the load callback that Start runs,
	/// for the view mode to change anything in Start.
	/// </summary>
	private bool m_Rewarding = true;
	/// <summary>
	/// GoToPage overwrites this with the zero-based board index shown.
	/// </summary>
	private int m_PageNumber = 1;

	public int PageNumber
	{
		get { return m_PageNumber; }
	}

	protected override void Awake()
	{
		base.Awake();
		// Hides the HUD while the popup exists.
		if (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) != null) (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(false);
		m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Title);
		m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Text);
	}

	private void Start()
	{
		// Removed again in OnDestroy, so a destroyed popup is not called back by the scroll
		// helper.
		m_Scroll.m_OnPanelChanged += OnPageChanged;

		Singleton<TutorialManager>.Instance.StopTutorial();

		// init
		m_Button.GetComponent<EventButton>().disabled = true;

		// callback
		if (m_LoadedCallback != null)
		{
			// Clearing the static callback after use lets LoadPopup accept the next request.
			m_LoadedCallback(this);
			m_LoadedCallback = null;
		}

		// In view-only mode the tutorial hook and button unlock run here. In rewarding mode they
		// wait for the stamp.
		if (!m_Rewarding) Singleton<TutorialManager>.Instance.EnterDailyBoard();

		// delay button
		if (!m_Rewarding) DelayButton();
		// fill grid

		int l_CellIndex = Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex();
		// Each board holds 15 cells: cell 17 gives board 1, and cell 14 gives board 0.
		int l_BoardIndex = l_CellIndex / 15;
		int l_LastBoardIndex = Singleton<DailyRewardManager>.Instance.GetLastBoardIndex();
		// A cell past the last board means there is nothing to show, so the window closes right
		// away.
		if (l_BoardIndex <= l_LastBoardIndex)
		{
			m_Scroll.Setup();

			Init();
			GoToPage(l_BoardIndex);
			// The scroll view is moved one panel forward, to match page 1 as already set by
			// GoToPage.
			if (l_BoardIndex == 1)
				m_Scroll.GoToNext(true);

            Singleton<VOManager>.Instance.PlayGeneric(AudioID_Global.id_Surprise);

			// Only true here in view-only mode, because DelayButton has already run.
			if (!m_Stamped)
			{
				m_NextButton.GetComponent<EventButton>().disabled = true;
				m_PrevButton.GetComponent<EventButton>().disabled = true;
				m_Scroll.GetComponent<ScrollRect>().horizontal = false;
			}
		}
		else
		{
			Close(true);
		}
	}

	#region Window

	/// <summary>
	/// Declared with new rather than override, so it runs only when called through a
	/// DailyBoardPopup reference.
	/// </summary>
	public new void OnFadeInComplete()
	{
		base.OnFadeInComplete();

		if (m_Rewarding) Invoke("DelayStamp", 0.5f);
	}

	private void OnDestroy()
	{
		if (m_Scroll != null)
			m_Scroll.m_OnPanelChanged -= OnPageChanged;
		if (callbackEnd != null)
		{
			callbackEnd();
		}
	}

	#endregion

	/// <summary>
	/// Runs 0.5 s after fade-in. It stamps the current cell on every grid, then unlocks the buttons
	/// one second later, 1.5 s after fade-in in all.
	/// </summary>
	private void DelayStamp()
	{
		foreach (DailyBoardGrid grid in m_Grid)
		{
			grid.LoadCurrentCellStamp();
		}
		Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_stamp_in);
		Invoke("DelayButton", 1f);
	}

	private void DelayButton()
	{
		if (m_Rewarding) Singleton<TutorialManager>.Instance.EnterDailyBoard();
		
		m_Button.GetComponent<EventButton>().disabled = false;
		m_NextButton.GetComponent<EventButton>().disabled = false;
		m_PrevButton.GetComponent<EventButton>().disabled = false;
		// In view-only mode Start never turned scrolling off, so it needs no re-enabling.
		if (m_Rewarding) m_Scroll.GetComponent<ScrollRect>().horizontal = true;
		m_Stamped = true;
	}

	public int GetCurrentPage()
	{
		return m_PageNumber;
	}

	/// <summary>
	/// Every grid is rebuilt: first reset, then icons, then stamps.
	/// </summary>
	public void Init()
	{
		foreach (DailyBoardGrid grid in m_Grid)
		{
			grid.Reset();
			grid.LoadIcons();
			grid.LoadStamps();
		}
	}

	/// <summary>
	/// Pages outside 0 to the last board index are ignored. Both arrows are hidden and then only
	/// those with a neighbour are shown: with last index 1, page 0 shows Next and page 1 shows
	/// Prev.
	/// </summary>
	public void GoToPage(int i_Page)
	{
		int l_LastBoardIndex = Singleton<DailyRewardManager>.Instance.GetLastBoardIndex();
		if (i_Page >= 0 && i_Page <= l_LastBoardIndex)
		{
			m_PrevButton.gameObject.SetActive(false);
			m_NextButton.gameObject.SetActive(false);

			m_PageNumber = i_Page;
			// Shows the one-based page over a fixed total, so page 0 reads "1/2".
			m_PageLabel.text = (i_Page + 1).ToString() + "/2";

			if (m_PageNumber > 0) m_PrevButton.gameObject.SetActive(true);
			if (m_PageNumber < l_LastBoardIndex) m_NextButton.gameObject.SetActive(true);
		}
	}

	private void OnPageChanged(int i_OldPage, int i_NewPage)
	{
		if (m_Stamped) GoToPage(i_NewPage);
	}

	/// <summary>
	/// Returns null for any type without a mapped icon.
	/// </summary>
	public ResourcesAsset GetAssetForType(DailyRewardType i_Type)
	{
		switch (i_Type)
		{
			case DailyRewardType.DailySpin: return m_DailySpinIcon;
			case DailyRewardType.SuperDailySpin: return m_SuperDailySpinIcon;
			case DailyRewardType.Fashion: return m_FashionIcon;
			case DailyRewardType.Landscaping: return m_LandscapingIcon;
			case DailyRewardType.HalfEgg: return m_HalfEggIcon;
			case DailyRewardType.FullEgg: return m_FullEggIcon;
		}
		return null;
	}

    #region OnClick

	/// <summary>
	/// Appending means callback_Accept runs after any existing callbackEnd handlers when the popup
	/// is destroyed.
	/// </summary>
	public void OnClick_Accept()
	{
		callbackEnd += callback_Accept;
		Close(false);
	}

	public void OnClick_Next()
	{
		GoToPage(1);
		m_Scroll.GoToNext(false);
	}

	public void OnClick_Prev()
	{
		GoToPage(0);
		m_Scroll.GoToPrevious(false);
	}

	#endregion

	/// <summary>
	/// Returns false while an earlier request's callback has not yet been consumed by Start, or
	/// when the window manager is gone.
	/// </summary>
	public static bool LoadPopup(LoadedCallback ao_Callback)
	{
		if (m_LoadedCallback != null || Singleton<WindowManager>.IsDestroyed()) return false;

		m_LoadedCallback = ao_Callback;
		Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.DailyBoardPopup);
		return true;
	}

	public void ShowOnly()
	{
		m_Rewarding = false;
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();
		// Any close in rewarding mode grants the reward, including the back button and the early
		// close in Start.
		if (m_Rewarding) OnReward();
	}

	private void OnReward()
	{
		int l_CurrentCellIndex = Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex();
		// A cell outside m_Content, or an unlisted type, falls back to a daily spin.
		if (l_CurrentCellIndex < m_Content.Count && l_CurrentCellIndex >= 0)
		{
			DailyRewardType l_DailyRewardType = m_Content[l_CurrentCellIndex];
			switch (l_DailyRewardType)
			{
				case DailyRewardType.DailySpin: Singleton<DailyRewardManager>.Instance.OnDailySpin(); break;
				case DailyRewardType.SuperDailySpin: Singleton<DailyRewardManager>.Instance.OnSuperDailySpin(); break;
				case DailyRewardType.Fashion: Singleton<DailyRewardManager>.Instance.OnFashionCollect(); break;
				case DailyRewardType.Landscaping: Singleton<DailyRewardManager>.Instance.OnLandscapingCollect(); break;
				case DailyRewardType.HalfEgg: Singleton<DailyRewardManager>.Instance.OnHalfEgg(); break;
				case DailyRewardType.FullEgg: Singleton<DailyRewardManager>.Instance.OnFullEgg(); break;
				default: Singleton<DailyRewardManager>.Instance.OnDailySpin(); break;
			}
		}
		else Singleton<DailyRewardManager>.Instance.OnDailySpin();
	}

	/// <summary>
	/// Returns true when the popup was active and handled the back press. Any running tutorial is
	/// quit before closing.
	/// </summary>
	public override bool OnBackButton()
	{
		if (gameObject.activeSelf)
		{
			// daily board tutorial
			if (Singleton<TutorialManager>.Instance.InTutorial())
				(Singleton<TutorialManager>.Instance.GetTutorial() as DailyBoardTutorial).Quit();

			Close(false);
			return true;
		}
		return false;
	}
}
