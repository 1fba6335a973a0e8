/*
 * Holds a dragon's per-activity behaviour components, keyed by State, and switches which one is
 * enabled as the game flow enters and leaves its states. Awake collects every BaseDragon component
 * whose type name is a state name plus "Dragon" and disables it, and Setup then hands each one its
 * controller asset and re-equips saved fashion. SendToActivity records a pending target state and
 * locks gameplay input. Update fires the matching animator trigger once the nurture behaviour
 * allows a change. ChangeState, registered with Gameflow in Start, clears locks and the transition
 * flag, then enters the mapped behaviour, or disables it and saves.
 */
using UnityEngine;
using System.Collections.Generic;

using DRAVATRO_Audio;
using DRAVATRO_LayerWindow;

public class Dragon : Singleton<Dragon>
{
	/// <summary>
	/// Values 0 to Count-1 drive the Awake scan; None (-1) marks "no active behaviour" and is never
	/// added as a key.
	/// </summary>
	public enum State
	{
		None = -1,
		Nurture = 0,
		Fashion,
		Flight,
		Breath,
		Adventure,
		Raft,
		Count
	}

	public delegate void Callback();

	/// <summary>
	/// Set by SendToActivity and invoked either by Update's default case or by TransitionAnim.
	/// </summary>
	public Callback m_TransitionCallback;

	private State m_CurrentState = State.None;

	/// <summary>
	/// Copied from !m_Hatched in Setup; on the next Nurture enter it keeps the dragon off-screen
	/// instead of entering Nurture, and is then cleared.
	/// </summary>
	private bool m_SpawnEgg = false;

	[HeaderAttribute("Animator")]
	[AnimatorParameter]
	public string m_FlightTransition;

	[AnimatorParameter]
	public string m_BreathTransition;

	[AnimatorParameter]
	public string m_RaftTransition;

	[AnimatorParameter]
	public string m_Win;

	[AnimatorParameter]
	public string m_ExitEgg;

	public Transform m_HeadTransform;

	/// <summary>
	/// Pending target for Update; None means nothing is pending.
	/// </summary>
	private Gameflow.GameState m_TransitionState = Gameflow.GameState.None;

	private CollectableSpawner m_Spawner;

	private bool m_InTransition = false;

	private bool m_PlayingWin = false;

	private Dictionary<State, BaseDragon> m_States = new Dictionary<State, BaseDragon>();

	private Animator m_Animator;

	public override void Awake()
	{
		base.Awake();

		m_Spawner = GetComponent<CollectableSpawner>();
		m_Animator = GetComponent<Animator>();

		BaseDragon[] l_Dragons = GetComponents<BaseDragon>();

		for(int i = 0 ; i < (int)State.Count ; ++i)
		{
			State l_State = (State)i;
			foreach(BaseDragon l_Dragon in l_Dragons)
			{
				// For example, State.Flight pairs with a component whose type prints as
				// "FlightDragon". Two components of the same type would hit Dictionary.Add twice,
				// which throws on the duplicate key.
				if(l_Dragon.GetType().ToString() == l_State.ToString()+"Dragon")
				{
					// Disabled at once so that no behaviour runs until EnterState enables it.
					l_Dragon.Disable();

					m_States.Add(l_State, l_Dragon);
				}
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// OnDestroy removes this registration only while Gameflow still exists.
		Gameflow.Instance.RegisterCallbackAnyState(ChangeState);

	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if(Gameflow.Exists())
		{
			Gameflow.Instance.UnregisterCallbackAnyState(ChangeState);
		}
	}

	public void Enable(bool i_Enable)
	{
		if(!i_Enable)
		{
			// Moved to x = -1000 before deactivating; enabling re-centres in the nurture bounds
			// first.
			transform.position = Vector3.left*1000;
		}
		else
		{
			CenterInScene();
		}

		gameObject.SetActive(i_Enable);
	}

	public bool Available()
	{
		// Unlike IsMoving, this indexes Nurture directly, so a dragon without that component
		// throws KeyNotFoundException.
		return !m_InTransition && !m_PlayingWin && ((NurtureDragon)m_States[State.Nurture]).CanChangeState();
	}


	public bool InTransition()
	{
		return m_InTransition ;
	}

	public bool IsMoving()
	{
		if(m_States.ContainsKey(State.Nurture))
		{
			return ((NurtureDragon)m_States[State.Nurture]).IsMoving();
		}

		return false;
	}

	public void ActivateNurtureCollider(bool i_Enabled)
	{
		((NurtureDragon)m_States[State.Nurture]).ActivateCollider(i_Enabled);
	}

	// Update is called once per frame
	void Update ()
	{
		// The static Equals falls through to UnityEngine.Object.Equals, which counts a destroyed
		// object as null. The trigger waits frame by frame until the nurture behaviour allows a
		// change and no win is playing.
		if(! object.Equals(this,null) &&
		   m_States.ContainsKey(State.Nurture) && ((NurtureDragon)m_States[State.Nurture]).CanChangeState() && !m_PlayingWin &&
		   m_InTransition && m_TransitionState != Gameflow.GameState.None)
		{
			// Adventure reuses the flight trigger, and Breath gets no delayed woosh. Any other
			// target, such as Fashion, skips animation and runs the callback this same frame.
			switch(m_TransitionState)
			{
			case Gameflow.GameState.Flight:
				StartCoroutine(SoundDelay(AudioID_Global.dr_woosh, 1f));
				m_Animator.SetTrigger(m_FlightTransition);
				break;
			case Gameflow.GameState.Breath:
				m_Animator.SetTrigger(m_BreathTransition);
				break;
			case Gameflow.GameState.Adventure:
				StartCoroutine(SoundDelay(AudioID_Global.dr_woosh, 1f));
				m_Animator.SetTrigger(m_FlightTransition);
				break;
			case Gameflow.GameState.Raft:
				StartCoroutine(SoundDelay(AudioID_Global.dr_woosh, 1f));
				m_Animator.SetTrigger(m_RaftTransition);
				break;
			default:
				if(m_TransitionCallback != null)
				{
					m_TransitionCallback();
				}
				break;
			}
			// Cleared so the trigger fires once. m_InTransition stays true until ChangeState,
			// which keeps further SendToActivity calls from taking effect.
			m_TransitionState = Gameflow.GameState.None ;
		}
	}

	/// <summary>
	/// Plays the sound after i_Time seconds of scaled game time (1 s from Update).
	/// </summary>
	private System.Collections.IEnumerator SoundDelay(AudioID_Global i_ID, float i_Time)
	{
		yield return new WaitForSeconds(i_Time);

		AudioManager.Instance.Play(i_ID);
	}

	public void Setup(DragonDatas.Data i_Datas, DragonManager.DragonInfo i_Info)
	{
		// Indexes all six states directly, so each matching BaseDragon subclass must be present on
		// the object.
		m_States[State.Nurture].Setup(i_Datas.m_NurtureController);

		m_States[State.Fashion].Setup(i_Datas.m_FashionController);

		m_States[State.Flight].Setup(i_Datas.m_FlightController);

		m_States[State.Breath].Setup(i_Datas.m_BreathController);

		m_States[State.Adventure].Setup(i_Datas.m_AdventureController);

		m_States[State.Raft].Setup(i_Datas.m_RaftingController);

		FashionControl l_FashionControl = GetComponent<FashionControl>();
		l_FashionControl.EquipAllItems(i_Info);

		m_SpawnEgg = !i_Info.m_Hatched;
	}

	public void SendToActivity(Gameflow.GameState i_NextState, Callback i_Callback)
	{
		// While a transition is pending, repeat calls are ignored and do not replace the callback.
		if(!m_InTransition)
		{
			m_InTransition = true;

			m_TransitionState = i_NextState;
			m_TransitionCallback = i_Callback;

			// Released by LockInput.ClearAll in ChangeState or FinishLevelUp.
			LockInput.AddLock(LockInput.LockType.Gameplay);

			if(Fruit.m_CurrentFruit != null)
			{
				// Exit fruit eat
				((NurtureDragon)m_States[State.Nurture]).EagerExit();

				// Return fruit to tray
				Fruit.m_CurrentFruit.ReturnFruit(true);
				Fruit.m_CurrentFruit = null;
			}

			if(((NurtureDragon)m_States[State.Nurture]).CurrentState == NurtureDragon.State.Rub)
			{
				((NurtureDragon)m_States[State.Nurture]).QuitRub(false);
			}
		}
	}

	public void StartLevelUp()
	{
		if(!TutorialManager.Instance.InTutorial())
		{
			LockInput.AddLock(LockInput.LockType.Gameplay);
		}
	}

	public void FinishLevelUp()
	{
		LockInput.ClearAll();

		PlayWin();
	}

	private void TransitionAnim()
	{
		if(m_TransitionCallback != null)
		{
			m_TransitionCallback();
		}
	}

	private void ChangeState(Gameflow.GameState i_State, Gameflow.CallbackType i_Type)
	{
		// Every callback, enter or otherwise, clears all input locks and ends the transition.
		LockInput.ClearAll();

		m_InTransition = false;

		if(i_Type == Gameflow.CallbackType.Enter)
		{
			RequestManager.Instance.ContinueRequests();

			switch(i_State)
			{
			case Gameflow.GameState.Nurture:
				// An unhatched dragon goes to x = +1000 through EnterState(None), with the nurture
				// camera disabled and requests stopped. Since the flag is cleared below, this
				// happens only once.
				if(m_SpawnEgg)
				{
					EnterState(State.None);
					RequestManager.Instance.StopRequests();
				}
				else
				{
					CenterInScene();

					EnterState(State.Nurture);
				}

				m_SpawnEgg = false;
				break;
			case Gameflow.GameState.Fashion:
				EnterState(State.Fashion);
				break;
			case Gameflow.GameState.Flight:
				EnterState(State.Flight);
				break;
			case Gameflow.GameState.Breath:
				EnterState(State.Breath);
				break;
			case Gameflow.GameState.Adventure:
				EnterState(State.Adventure);
				break;
			case Gameflow.GameState.Raft:
				EnterState(State.Raft);
				break;
			case Gameflow.GameState.MainMenu:
				// Destroying the object triggers OnDestroy, which unregisters this callback.
				Destroy(gameObject);
				break;
			}
		}
		else
		{
			// Any non-Enter callback disables the current behaviour and then saves all data.
			ExitState();

			SaveGameManager.Instance.SaveAllData();
		}
	}

	private void ExitState()
	{
		if(m_CurrentState != State.None)
		{
			m_States[m_CurrentState].Disable();
		}

		m_CurrentState = State.None;
	}

	private void EnterState(State i_NewState)
	{
		// A missing key other than None does nothing and leaves m_CurrentState unchanged.
		if(m_States.ContainsKey(i_NewState))
		{
			m_CurrentState = i_NewState;
			m_States[m_CurrentState].Enable();
		}
		else if(i_NewState ==  State.None)
		{
			transform.position = Vector3.right*1000;
			NurtureCamera.Instance.Disable();
		}
	}

	public void CenterInScene()
	{
		if(! object.Equals(this,null) && NurtureCamera.Exists())
		{
			transform.position = NurtureCamera.Instance.m_DragonBounds.center;
		}
	}

	/// <summary>
	/// These forwarders cast the stored component to its concrete class and throw if that state was
	/// not found in Awake.
	/// </summary>
	public void MoveDragon(Vector3 i_Target)
	{
		((NurtureDragon)m_States[Dragon.State.Nurture]).Move(i_Target);
	}

	public bool FeedDragon(Fruit i_Fruit)
	{
		return ((NurtureDragon)m_States[Dragon.State.Nurture]).Eat(i_Fruit);
	}

	public void FruitTaken()
	{
		((NurtureDragon)m_States[Dragon.State.Nurture]).FruitTaken();
	}

	public void FruitRelease()
	{
		((NurtureDragon)m_States[Dragon.State.Nurture]).FruitRelease();
	}

	public void EquipAll()
	{

	}

	public void EquipItem(FashionDatas.Data i_Data)
	{
		((FashionDragon)m_States[Dragon.State.Fashion]).EquipItem(i_Data);
	}

	public void UnequipItem(FashionDatas.Data i_Data)
	{
		((FashionDragon)m_States[Dragon.State.Fashion]).UnequipItem(i_Data);
	}

	public void PlayWin()
	{
		m_States[Dragon.State.Nurture].Enable();

		m_Animator.SetTrigger(m_Win);
		// Leaves m_CurrentState at None. m_PlayingWin then blocks Available and Update's triggers
		// until WinFinished re-enters Nurture.
		ExitState();

		m_PlayingWin = true;

		AudioManager.Instance.Play(AudioID_Global.dr_win);
	}

	private void WinFinished()
	{
		m_PlayingWin = false;

		EnterState(State.Nurture);

		TutorialManager.Instance.ActionCompleted(TutorialAction.LevelUpFinished, 0.0f);
	}

	public void ExitEgg()
	{
		CenterInScene();
		m_Animator.SetTrigger(m_ExitEgg);
	}

	/// <summary>
	/// m_SpawnEgg is already false after the egg's Nurture enter, so this ChangeState call centres
	/// the dragon, enters Nurture and clears input locks. The daily reward takes priority over
	/// re-activating the HUD.
	/// </summary>
	private void ExitEggFinished()
	{
		RequestManager.Instance.ContinueRequests();
		ChangeState(Gameflow.GameState.Nurture, Gameflow.CallbackType.Enter);

		DRAVATRO_LayerWindow.Window l_HUDWindow = WindowManager.Instance.GetWindow(WindowID.ID.HUDWindow);

		if(DailyRewardManager.Instance.CanShowDailyReward())
		{
			DailyRewardManager.Instance.CheckDailyReward();
		}
		else if(l_HUDWindow != null)
		{
			(l_HUDWindow as HUDWindow).Activate(true);
		}

	}

	private void BreathActiveFX()
	{
		((BreathDragon)m_States[State.Breath]).EnableFx(true);
	}

	public void SpawnCollectables(Collectable.Type i_Type, int i_Qty)
	{
		// Uses the CollectableSpawner fetched from the same object in Awake.
		m_Spawner.Spawn(i_Type, i_Qty);
	}
}
