// Stand-in for UnityEngine.AnimationCurve and Keyframe: Hermite between keys, clamped outside them.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get => (Keyframe[])m_Keys.Clone();
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length => m_Keys.Length;

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			int l_Last = m_Keys.Length - 1;
			if (time >= m_Keys[l_Last].time)
				return m_Keys[l_Last].value;
			int i = 1;
			while (m_Keys[i].time < time)
				i++;
			Keyframe l_A = m_Keys[i - 1], l_B = m_Keys[i];
			// An infinite tangent is a step: hold the first key's value.
			if (float.IsInfinity(l_A.outTangent) || float.IsInfinity(l_B.inTangent))
				return l_A.value;
			float l_Dt = l_B.time - l_A.time;
			float s = (time - l_A.time) / l_Dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * l_A.value + (s3 - 2f * s2 + s) * l_Dt * l_A.outTangent
				+ (-2f * s3 + 3f * s2) * l_B.value + (s3 - s2) * l_Dt * l_B.inTangent;
		}
	}
}
