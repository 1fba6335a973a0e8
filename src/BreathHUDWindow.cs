/*
 * Heads-up display for the breath minigame. Each frame it copies the timer, progress and gem count
 * from BreathGame. It reacts to broadcast messages, which are registered in Awake and removed in
 * OnDestroy. Pausing comes from the button, the back key, or the app losing focus or being paused.
 * Quitting reports the activity to RequestManager and closes the window, after which WindowClosed
 * queues a transition back to nurture gameplay.
 */
using UnityEngine;
using UnityEngine.UI;
using DRAVATRO_LayerWindow;
using TMPro;

public class BreathHUDWindow : Window {

	[Header("BreathHUDWindow")]
	public TextMeshProUGUI m_GemsLabel;
	public TextMeshProUGUI m_TimerLabel;
	public Image m_ProgressBar;
	public GameObject[] m_Objs;
	public GameObject m_ButtonPause;
	
	protected override void Awake()
	{
		base.Awake();

		MessageManager.AddListener("QuitMinigame", QuitMinigame);
		MessageManager.AddListener("DisableHUD", DisableHUD);
		MessageManager.AddListener("ResultClose", ResultClose);
		MessageManager.AddListener("GamePaused", GamePaused);
		MessageManager.AddListener("GameUnpaused", GameUnpaused);
	}

	void OnDestroy()
	{
		MessageManager.RemoveListener("QuitMinigame", QuitMinigame);
		MessageManager.RemoveListener("DisableHUD", DisableHUD);
		MessageManager.RemoveListener("ResultClose", ResultClose);
		MessageManager.RemoveListener("GamePaused", GamePaused);
		MessageManager.RemoveListener("GameUnpaused", GameUnpaused);
	}
	
	protected override void Update()
	{
		base.Update();

		// When BreathGame does not exist, the labels keep their last values.
		if (BreathGame.Exists())
		{
			m_TimerLabel.text = BreathGame.Instance.GetTimeString();
			m_ProgressBar.fillAmount = BreathGame.Instance.GetProgress();
			m_GemsLabel.text = "+" + BreathGame.Instance.GetGems();
		}

		// Holding W opens the result popup; the null check stops a new one from being added every
		// frame.
		if (Input.GetKey(KeyCode.W))
		{
			if (WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
			{
				WindowManager.Instance.AddWindow(WindowID.ID.ResultPopup, null);
			}
		}
	}

	void OnApplicationPause(bool i_Paused)
	{
		if (i_Paused)
		{
			OnClick_Pause();
		}
	}

	void OnApplicationFocus(bool i_Focus)
	{
		if (!i_Focus)
		{
			OnClick_Pause();
		}
	}

	public void PlayIn()
	{
		m_Animator.SetTrigger("In");
	}

	public void GamePaused()
	{
		m_ButtonPause.SetActive(false);
	}

	public void GameUnpaused()
	{
		m_ButtonPause.SetActive(true);
	}

	public void DisableHUD()
	{
		foreach(GameObject obj in m_Objs)
		{
			obj.SetActive(false);
		}
	}

	public void OnClick_Pause()
	{
		// No pause popup is opened over an existing pause or result popup.
		if (WindowManager.Instance.GetWindow(WindowID.ID.PausePopup) == null && WindowManager.Instance.GetWindow(WindowID.ID.ResultPopup) == null)
		{
			WindowManager.Instance.AddWindow(WindowID.ID.PausePopup, null);
		}
	}

	public void QuitMinigame()
	{
		// GameEnded is broadcast before the pause popup is removed and the activity is reported as
		// not completed.
		MessageManager.Broadcast("GameEnded");
		WindowManager.Instance.RemoveWindow(WindowID.ID.PausePopup);
		Quit(false);
	}

	public void ResultClose()
	{
		// Closing the result popup counts the minigame as completed.
		Quit(true);
	}

	protected override void WindowClosed()
	{
		base.WindowClosed();

		// Skips queuing a transition if a transition window is already present.
		if (WindowManager.Instance.GetWindow(WindowID.ID.TransitionWindow) == null)
		{
			LoadingWindow.m_NextState = Gameflow.GameState.Nurture;
			LoadingWindow.m_NextScene = SceneID.ID.Gameplay;
			LoadingWindow.m_NextWindow = WindowID.ID.HUDWindow;
			WindowManager.Instance.AddWindow(WindowID.ID.TransitionWindow, null);
		}
	}

	private void Quit(bool i_Completed)
	{
		RequestManager.Instance.ActivityFinished(RequestManager.RequestType.Breath, i_Completed);

		Close(false);
	}

	public override bool OnBackButton()
	{
		OnClick_Pause();

		return true;
	}
}
