// Stands in for UnityEngine.MonoBehaviour and its coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string i_Name, float i_Time) => throw new System.NotImplementedException();
		public void CancelInvoke(string i_Name) => throw new System.NotImplementedException();
		public Coroutine StartCoroutine(IEnumerator i_Routine) => throw new System.NotImplementedException();
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float i_Seconds) => m_Seconds = i_Seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
