using System.Collections.Generic;

/// <summary>
/// The app's state. Only LoadingWindow changes it, through ExitState and EnterState.
/// </summary>
public class Gameflow : Singleton<Gameflow>
{
	public enum GameState
	{
		None,
		Loading,
		MainMenu,
		Nurture,
		// Other names of Nurture.
		Garden = Nurture,
		Main = Nurture,
		Fashion,
		Landscaping,
		Flight,
		Breath,
		Raft,
		Adventure,
		Shop,
		Credits,
		Video,
	}

	public enum CallbackType
	{
		Enter,
		Exit,
		Start,
		END,
	}

	public delegate void StateCallback();
	public delegate void AnyStateCallback(GameState i_State, CallbackType i_Type);

	private Dictionary<(GameState, CallbackType), List<StateCallback>> m_Callbacks = new Dictionary<(GameState, CallbackType), List<StateCallback>>();
	private List<AnyStateCallback> m_AnyStateCallbacks = new List<AnyStateCallback>();

	private GameState m_CurrentState = GameState.Loading;
	public GameState CurrentState
	{
		get { return m_CurrentState; }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	public void RegisterCallback(GameState i_State, CallbackType i_Type, StateCallback i_Callback)
	{
		GetCallbacks(i_State, i_Type).Add(i_Callback);
	}

	public void UnregisterCallback(GameState i_State, CallbackType i_Type, StateCallback i_Callback)
	{
		GetCallbacks(i_State, i_Type).Remove(i_Callback);
	}

	/// <summary>
	/// Not replayed for the current state: a late listener checks CurrentState itself.
	/// </summary>
	public void RegisterCallbackAnyState(AnyStateCallback i_Callback)
	{
		m_AnyStateCallbacks.Add(i_Callback);
	}

	public void UnregisterCallbackAnyState(AnyStateCallback i_Callback)
	{
		m_AnyStateCallbacks.Remove(i_Callback);
	}

	// The order of a state change, driven by LoadingWindow:
	//   Exit(old); the scene loads; a frame later, once the new scene's Start has run:
	//   Start(new), END(new), Enter(new) last.
	// Enter comes last because Dragon.ChangeState and BrushefireAura treat every other type as
	// leaving the state. FashionItemAura shows its children on Start and hides them again on the
	// Enter that follows; that is accepted.
	// Within one type the any-state callbacks run first, so Dragon.ChangeState has cleared the
	// input locks before a state's own Enter (DragonManager.EnterNurture) adds the level-up lock.
	public void ExitState()
	{
		Fire(m_CurrentState, CallbackType.Exit);
	}

	public void EnterState(GameState i_State)
	{
		m_CurrentState = i_State;
		Fire(i_State, CallbackType.Start);
		Fire(i_State, CallbackType.END);
		Fire(i_State, CallbackType.Enter);
	}

	private void Fire(GameState i_State, CallbackType i_Type)
	{
		// Copies: callbacks register and unregister while these run.
		foreach(AnyStateCallback l_Callback in m_AnyStateCallbacks.ToArray())
		{
			l_Callback(i_State, i_Type);
		}
		foreach(StateCallback l_Callback in GetCallbacks(i_State, i_Type).ToArray())
		{
			l_Callback();
		}
	}

	private List<StateCallback> GetCallbacks(GameState i_State, CallbackType i_Type)
	{
		List<StateCallback> l_List;
		if(!m_Callbacks.TryGetValue((i_State, i_Type), out l_List))
		{
			l_List = new List<StateCallback>();
			m_Callbacks[(i_State, i_Type)] = l_List;
		}
		return l_List;
	}
}
