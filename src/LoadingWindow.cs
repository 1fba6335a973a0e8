using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DRAVATRO_LayerWindow;

/// <summary>
/// The transition screen, opened as WindowID.ID.TransitionWindow once the statics below are set.
/// It runs one state change (see Gameflow for the callback order), then resets them and closes.
/// It lives under the WindowManager, so it outlives the scene it loads.
/// </summary>
public class LoadingWindow : Window
{
	public delegate void StepAction();

	public static Gameflow.GameState m_NextState = Gameflow.GameState.None;
	public static SceneID.ID m_NextScene = SceneID.ID.None;
	public static WindowID.ID m_NextWindow = WindowID.ID.INVALID;
	public static bool m_AddWindowBefore = false;
	public static StepAction m_StepAction;

	void Start()
	{
		StartCoroutine(Transition());
	}

	private IEnumerator Transition()
	{
		Gameflow.GameState l_Current = Gameflow.Instance.CurrentState;
		if(m_NextState != Gameflow.GameState.None)
		{
			Gameflow.Instance.ExitState();
		}

		// The ad's callback may never come, so nothing waits on it.
		if(ChartboostController.Exists())
		{
			ChartboostController.Instance.ShowAd(m_NextState, l_Current, null);
		}

		if(m_NextScene != SceneID.ID.None)
		{
			SceneManager.LoadScene(m_NextScene.ToString());
		}

		// Two frames: the new scene's Start runs, then the Start of what those spawned (NurtureRefs
		// spawns the Dragon, which listens from its Start).
		yield return null;
		yield return null;

		if(m_NextState != Gameflow.GameState.None)
		{
			Gameflow.Instance.EnterState(m_NextState);
		}

		// Reset only after the Enter callbacks, which read m_NextState (DragonManager).
		StepAction l_StepAction = m_StepAction;
		WindowID.ID l_NextWindow = m_NextWindow;
		bool l_AddWindowBefore = m_AddWindowBefore;
		m_NextState = Gameflow.GameState.None;
		m_NextScene = SceneID.ID.None;
		m_NextWindow = WindowID.ID.INVALID;
		m_AddWindowBefore = false;
		m_StepAction = null;

		if(l_StepAction != null)
		{
			l_StepAction();
		}

		// With no uncover animation, "before" and "after" differ only in order.
		if(l_AddWindowBefore && l_NextWindow != WindowID.ID.INVALID)
		{
			Singleton<WindowManager>.Instance.AddWindow(l_NextWindow);
		}
		Close(false);
		if(!l_AddWindowBefore && l_NextWindow != WindowID.ID.INVALID)
		{
			Singleton<WindowManager>.Instance.AddWindow(l_NextWindow);
		}
	}

	/// <summary>
	/// The back key does nothing during a transition.
	/// </summary>
	public override bool OnBackButton()
	{
		return true;
	}
}
