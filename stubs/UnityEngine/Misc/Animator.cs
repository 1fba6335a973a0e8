// Stands in for UnityEngine's Animator and its state machine types: a parameter store that plays nothing and fires no events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; set; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		// Triggers are bools that stay set until ResetTrigger, since no transition consumes them; GetBool reads them, as in Unity.
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, int> m_Integers = new Dictionary<string, int>();

		public void SetTrigger(string name)
		{
			m_Bools[name] = true;
		}

		public void ResetTrigger(string name)
		{
			m_Bools[name] = false;
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			m_Integers[name] = value;
		}

		public bool GetBool(string name)
		{
			return m_Bools.TryGetValue(name, out bool l_Value) && l_Value;
		}

		public float GetFloat(string name)
		{
			return m_Floats.TryGetValue(name, out float l_Value) ? l_Value : 0f;
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
		}
	}
}
