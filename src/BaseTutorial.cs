using UnityEngine;
using DRAVATRO_LayerWindow;
using DRAVATRO_StateMachine;

/// <summary>
/// Base of the tutorials. TutorialManager adds the tutorial as a component on its own object and
/// calls Begin; Proceed gets every action reported while it runs. Common states: 0 idle, 1 paused
/// (PauseTutorialTemp); a tutorial's own states start at 2.
/// </summary>
public class BaseTutorial : MonoBehaviour
{
	protected const int STATE_IDLE = 0;
	protected const int STATE_PAUSED = 1;

	protected StateMachine m_SM;
	private int m_StateAfterPause;

	public void Begin()
	{
		InitStateMachine();
	}

	protected virtual void InitStateMachine()
	{
		m_SM = new StateMachine();
		m_SM.AddState(STATE_IDLE);
		m_SM.AddState(STATE_PAUSED);
		m_SM.SetState(STATE_IDLE);
	}

	public virtual void Proceed(TutorialAction i_Action)
	{
	}

	protected void FinishTutorial()
	{
		if (IsRunning())
		{
			Singleton<TutorialManager>.Instance.StopTutorial(true);
		}
	}

	/// <summary>
	/// Waits i_Seconds in the paused state, then enters i_NextState; a new call restarts the wait.
	/// </summary>
	protected void PauseTutorialTemp(float i_Seconds, int i_NextState)
	{
		m_StateAfterPause = i_NextState;
		m_SM.SetState(STATE_PAUSED);
		Singleton<TutorialManager>.Instance.m_CurrentAction = TutorialAction.None;
		CancelInvoke("EndPause");
		Invoke("EndPause", i_Seconds);
	}

	protected void EndPause()
	{
		if (IsRunning())
		{
			m_SM.SetState(m_StateAfterPause);
		}
	}

	protected bool IsPaused()
	{
		return m_SM.CurrentState == STATE_PAUSED;
	}

	/// <summary>
	/// Shows the text in the tutorial popup; with i_ShowNext the popup's next button is the only
	/// button the tutorial lets through (TutorialNext).
	/// </summary>
	protected void ShowText(LocID i_Text, bool i_ShowNext)
	{
		GetPopup().SetText(Singleton<LocalizationManager>.Instance.GetString(i_Text), i_ShowNext);
		Singleton<TutorialManager>.Instance.m_CurrentAction = i_ShowNext ? TutorialAction.TutorialNext : TutorialAction.None;
	}

	protected void RemovePopup()
	{
		if (WindowManager.Exists())
		{
			WindowManager.Instance.RemoveWindow(WindowID.ID.TutorialPopup);
		}
		Singleton<TutorialManager>.Instance.m_CurrentAction = TutorialAction.None;
	}

	protected void ShowHand(Vector3 i_WorldPos, TutorialPopup.HandAnim i_Anim)
	{
		GetPopup().ShowHand(i_WorldPos, i_Anim);
	}

	protected void RemoveHand()
	{
		TutorialPopup l_Popup = WindowManager.Instance.GetWindow(WindowID.ID.TutorialPopup) as TutorialPopup;
		if (l_Popup != null)
		{
			l_Popup.HideHand();
		}
	}

	/// <summary>
	/// False once stopped: the component lingers until the end of the frame.
	/// </summary>
	private bool IsRunning()
	{
		return Singleton<TutorialManager>.Instance.GetTutorial() == this;
	}

	/// <summary>
	/// The open popup, or a new one when there is none or it is closing.
	/// </summary>
	private TutorialPopup GetPopup()
	{
		Window l_Popup = WindowManager.Instance.GetWindow(WindowID.ID.TutorialPopup);
		if (l_Popup == null || l_Popup.m_WindowState >= Window.WindowState.Closing)
		{
			WindowManager.Instance.AddWindow(WindowID.ID.TutorialPopup);
		}
		return WindowManager.Instance.GetWindow(WindowID.ID.TutorialPopup) as TutorialPopup;
	}
}
