// Stands in for UnityEngine.MonoBehaviour, its coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_OnEnabled;
		internal bool m_Started;

		public void Invoke(string methodName, float time) => Player.s_Invokes.Add((this, methodName, Time.time + time));
		public void CancelInvoke(string methodName) => Player.s_Invokes.RemoveAll(i_Invoke => ReferenceEquals(i_Invoke.Owner, this) && i_Invoke.Name == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			Coroutine l_Coroutine = new Coroutine { m_Owner = this, m_Routine = routine };
			Player.Step(l_Coroutine);
			if (!l_Coroutine.m_Done)
			{
				Player.s_Coroutines.Add(l_Coroutine);
			}
			return l_Coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal float m_Until;
		internal int m_Frame;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Carries no isDone or progress here, unlike Unity's, and a coroutine that yields one resumes
	/// on the next frame instead of when the operation finishes.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
	}
}
