using System.Collections;
using UnityEngine;
using DRAVATRO_LayerWindow;

/// <summary>
/// Runs one tutorial at a time and tells the game which action it waits for. The Enter methods
/// start a tutorial once: its completion is kept in PlayerPrefs. States without a tutorial class
/// (Selector, LevelUp, Flight, Picture) are only noted in m_CurrentState.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	public TutorialAction m_CurrentAction = TutorialAction.None;

	private TutorialState m_State = TutorialState.None;
	private BaseTutorial m_Tutorial = null;

	/// <summary>
	/// Setting it enters that tutorial, as the Enter methods do (RaftGame sets Raft).
	/// </summary>
	public TutorialState m_CurrentState
	{
		get { return m_State; }
		set { Enter(value); }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	public void EnterSelector() { Enter(TutorialState.Selector); }
	public void EnterDailyBoard() { Enter(TutorialState.DailyBoard); }
	public void EnterDailyReward() { Enter(TutorialState.DailyRewards); }
	public void EnterLevelUp() { Enter(TutorialState.LevelUp); }
	public void EnterLevelMax() { Enter(TutorialState.LevelMax); }
	public void EnterHalfMagicEgg() { Enter(TutorialState.HalfMagicEgg); }
	public void EnterFullMagicEgg() { Enter(TutorialState.FullMagicEgg); }

	public bool InTutorial()
	{
		return m_Tutorial != null;
	}

	public BaseTutorial GetTutorial()
	{
		return m_Tutorial;
	}

	/// <summary>
	/// Outside a tutorial every action is allowed; inside, only the one it waits for.
	/// </summary>
	public bool IsCurrentAction(TutorialAction i_Action)
	{
		return !InTutorial() || i_Action == m_CurrentAction;
	}

	public bool IsTutorialCompleted(TutorialState i_State)
	{
		return PlayerPrefs.GetInt(CompletedKey(i_State), 0) == 1;
	}

	public void ActionCompleted(TutorialAction i_Action, float i_Delay = 0f)
	{
		if (m_Tutorial == null)
		{
			return;
		}
		if (i_Delay > 0f)
		{
			StartCoroutine(ProceedLater(i_Action, i_Delay));
		}
		else
		{
			m_Tutorial.Proceed(i_Action);
		}
	}

	/// <summary>
	/// Ends the running tutorial (and the noted state); i_Completed marks it done for good.
	/// </summary>
	public void StopTutorial(bool i_Completed = false)
	{
		if (i_Completed && m_State != TutorialState.None)
		{
			PlayerPrefs.SetInt(CompletedKey(m_State), 1);
			PlayerPrefs.Save();
		}
		if (m_Tutorial != null)
		{
			Debuger.Log("[tutorial] " + m_State + (i_Completed ? " completed" : " stopped"));
			Destroy(m_Tutorial);
			m_Tutorial = null;
			if (WindowManager.Exists())
			{
				WindowManager.Instance.RemoveWindow(WindowID.ID.TutorialPopup);
			}
		}
		m_State = TutorialState.None;
		m_CurrentAction = TutorialAction.None;
	}

	public void ReturnToSelector()
	{
		StopTutorial();
		EnterSelector();
	}

	/// <summary>
	/// The breath game waits for this before it spawns freely.
	/// </summary>
	public bool StartBreath()
	{
		return !(m_Tutorial is BreathTutorial);
	}

	public bool CanShowDailyReward()
	{
		return !InTutorial();
	}

	// No tutorial in src waits on the dragon's requests.
	public void RequestAsked(RequestManager.RequestType i_Type)
	{
	}

	public void RequestFinished()
	{
	}

	/// <summary>
	/// Ignored while a tutorial runs or when that one is completed.
	/// </summary>
	private void Enter(TutorialState i_State)
	{
		if (InTutorial() || i_State == TutorialState.None || IsTutorialCompleted(i_State))
		{
			return;
		}
		m_State = i_State;
		m_CurrentAction = TutorialAction.None;
		switch (i_State)
		{
			case TutorialState.Raft: m_Tutorial = gameObject.AddComponent<RaftTutorial>(); break;
			case TutorialState.LevelMax: m_Tutorial = gameObject.AddComponent<LevelMaxTutorial>(); break;
			case TutorialState.DailyBoard: m_Tutorial = gameObject.AddComponent<DailyBoardTutorial>(); break;
			case TutorialState.DailyRewards: m_Tutorial = gameObject.AddComponent<DailyRewardsTutorial>(); break;
			case TutorialState.HalfMagicEgg: m_Tutorial = gameObject.AddComponent<HalfMagicEggTutorial>(); break;
			case TutorialState.FullMagicEgg: m_Tutorial = gameObject.AddComponent<FullMagicEggTutorial>(); break;
			case TutorialState.Breath: m_Tutorial = gameObject.AddComponent<BreathTutorial>(); break;
		}
		Debuger.Log("[tutorial] " + i_State + (m_Tutorial != null ? " started" : " noted"));
		if (m_Tutorial != null)
		{
			m_Tutorial.Begin();
		}
	}

	private IEnumerator ProceedLater(TutorialAction i_Action, float i_Delay)
	{
		yield return new WaitForSeconds(i_Delay);
		if (m_Tutorial != null)
		{
			m_Tutorial.Proceed(i_Action);
		}
	}

	private static string CompletedKey(TutorialState i_State)
	{
		return "Tutorial_" + i_State;
	}
}
