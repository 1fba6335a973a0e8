// Stands in for UnityEngine.Events: UnityAction<T0> and UnityEvent<T0> (runtime listeners only).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			m_Calls.Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> l_Call in m_Calls.ToArray())
			{
				l_Call(arg0);
			}
		}
	}
}
