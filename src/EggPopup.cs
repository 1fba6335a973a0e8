/*
 * Plays the magic egg filling animation for a daily reward. The popup is opened through the static
 * LoadPopup, whose one-shot callback Start runs. 0.1 s later LoadEggIcon starts a half fill at
 * cell 14 or a full fill at cell 29, and OnFillEnd enters the matching tutorial step. LateUpdate
 * pins the egg to its starting position every frame. Accept swaps callbackEnd for callback_Accept,
 * which runs on destroy, and closing restores the HUD.
 */
using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EggPopup : DRAVATRO_LayerWindow.Window
{
	[Header("Egg Popup")]
	public TextMeshProUGUI m_TitleLabel;
	public TextMeshProUGUI m_MessageLabel;
	public GameObject m_Button;
	
	public GameObject m_Egg;
	public enum ItemType
	{
		Fashion = 0,
		Landscaping = 1
	}

	public delegate void LoadedCallback(EggPopup ao_Popup);

	public delegate void m_CallbackEnd();
	
	public m_CallbackEnd callbackEnd;
	public m_CallbackEnd callback_Accept;
	
	private static LoadedCallback m_LoadedCallback;
	
	private Vector3 m_StartPosition;

	protected override void Awake()
	{
		base.Awake();
		if(Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) != null) (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(false);
		// Captured so LateUpdate can undo any movement of the egg.
		if(m_Egg != null) m_StartPosition = m_Egg.transform.localPosition;
	}

	private void Start()
	{
		if (m_LoadedCallback != null)
		{
			m_LoadedCallback(this);
			m_LoadedCallback = null;
		}

		// The fill is delayed 0.1 s after Start.
		Invoke("LoadEggIcon", 0.1f);

        m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString(LocID.id_NewDaily_Egg_Title);

        m_Button.GetComponent<EventButton>().disabled = true;
	}

	protected override void Update()
	{
		base.Update();
	}

	protected void LateUpdate()
	{
		// Runs after the frame's animation updates, so the egg keeps its Awake position.
		if(m_Egg != null) m_Egg.transform.localPosition = m_StartPosition;
	}

	#region EventHandling
	private void OnDestroy()
	{
		if (callbackEnd != null)
		{
			callbackEnd();
		}
	}

	#endregion

	/// <summary>
	/// The instance is parented to the popup at its local origin with unit scale.
	/// </summary>
	private GameObject LoadFX(GameObject prefab)
	{
		GameObject l_FX = Instantiate(prefab);
		l_FX.transform.SetParent(transform);
		l_FX.transform.localPosition = Vector3.zero;
		l_FX.transform.localScale = Vector3.one;
		return l_FX;
	}

	private void LoadEggIcon()
	{
		MagicEgg l_MagicEgg =  m_Egg.GetComponent<MagicEgg>();
		l_MagicEgg.m_endCallbacks += OnFillEnd;
		// At any other cell no fill starts, but the filling sound still plays.
		if (Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() == 14) 
		{
			l_MagicEgg.StartFill(l_MagicEgg.m_HalfCurve);
		}
		else if (Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() == 29) 
		{
			l_MagicEgg.StartFill(l_MagicEgg.m_FullCurve);
		}

		Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_egg_filling);
	}
	private void DelayButton()
	{
		m_Button.GetComponent<Image>().enabled = true;
	}

	public void OnClick_Accept()
	{
		// Plain assignment drops any other callbackEnd handlers, unlike DailyBoardPopup's +=.
		callbackEnd = callback_Accept;
		Close(false);
		Singleton<DailyRewardManager>.Instance.SetRewardShown(false);
	}

	public void OnFillEnd()
	{
		if (Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() == 14) 
		{
			Singleton<TutorialManager>.Instance.EnterHalfMagicEgg();
		}
		else if (Singleton<DailyRewardManager>.Instance.GetCurrentCellIndex() == 29) 
		{
			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_egg_filled);
			Singleton<AudioManager>.Instance.Play(AudioID_Global.ui_powpow);
			Singleton<TutorialManager>.Instance.EnterFullMagicEgg();
		}
	}

	public static bool LoadPopup(LoadedCallback ao_Callback)
	{
		if (m_LoadedCallback != null || Singleton<WindowManager>.IsDestroyed()) return false;

		m_LoadedCallback = ao_Callback;
		Singleton<WindowManager>.Instance.AddWindow(WindowID.ID.EggPopup);
		return true;
	}
	
	protected override void WindowClosed()
	{
		base.WindowClosed();
		
		// Stops the sound started by a full fill, in case it is still playing.
		Singleton<AudioManager>.Instance.Stop(AudioID_Global.ui_powpow);
		if(Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) != null) (Singleton<WindowManager>.Instance.GetWindow(WindowID.ID.HUDWindow) as HUDWindow).Activate(true);
	}
}
