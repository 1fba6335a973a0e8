using System.Collections.Generic;

namespace DRAVATRO_StateMachine
{
	/// <summary>
	/// Int-keyed states with LOAD, UPDATE, UNLOAD and FIXED_UPDATE callbacks. No state is current
	/// at first (-1); a state never added has no callbacks.
	/// </summary>
	public class StateMachine
	{
		public enum CallbackType
		{
			LOAD,
			UPDATE,
			UNLOAD,
			FIXED_UPDATE,
		}

		public delegate void StateMachineCallback();

		private Dictionary<int, StateMachineCallback[]> m_States = new Dictionary<int, StateMachineCallback[]>();
		private int m_CurrentState = -1;

		public int CurrentState
		{
			get { return m_CurrentState; }
		}

		public void AddState(int i_State)
		{
			if(!m_States.ContainsKey(i_State))
			{
				m_States[i_State] = new StateMachineCallback[4];
			}
		}

		public void AddCallback(int i_State, CallbackType i_Type, StateMachineCallback i_Callback)
		{
			AddState(i_State);
			m_States[i_State][(int)i_Type] += i_Callback;
		}

		/// <summary>
		/// Nothing happens if i_State is already current.
		/// </summary>
		public void SetState(int i_State)
		{
			if(i_State != m_CurrentState)
			{
				ForceSetState(i_State);
			}
		}

		/// <summary>
		/// Leaves and enters again even when i_State is current.
		/// </summary>
		public void ForceSetState(int i_State)
		{
			Call(m_CurrentState, CallbackType.UNLOAD);
			m_CurrentState = i_State;
			Call(i_State, CallbackType.LOAD);
		}

		public void OnUpdate()
		{
			Call(m_CurrentState, CallbackType.UPDATE);
		}

		public void OnFixedUpdate()
		{
			Call(m_CurrentState, CallbackType.FIXED_UPDATE);
		}

		private void Call(int i_State, CallbackType i_Type)
		{
			StateMachineCallback[] l_Callbacks;
			if(m_States.TryGetValue(i_State, out l_Callbacks) && l_Callbacks[(int)i_Type] != null)
			{
				l_Callbacks[(int)i_Type]();
			}
		}
	}
}
