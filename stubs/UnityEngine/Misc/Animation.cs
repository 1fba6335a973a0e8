// Stands in for UnityEngine's legacy Animation, AnimationClip and AnimationState: nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;

		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Any name creates a state here, whereas Unity gives null for a clip the component does
		/// not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!m_States.TryGetValue(name, out AnimationState l_State))
				{
					m_States[name] = l_State = new AnimationState { name = name };
				}
				return l_State;
			}
		}

		public bool Play(string animation)
		{
			return true;
		}

		public AnimationState PlayQueued(string animation)
		{
			return this[animation];
		}

		public void CrossFade(string animation, float fadeLength)
		{
		}
	}
}
