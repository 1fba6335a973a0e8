/*
 * Animates a transform by repeatedly picking random position, rotation or scale targets and easing
 * toward them. Each serialized Manipulation is bound to the transform in Awake and again in
 * PoolOnStart, and Init applies a first random value at once. Update then advances only the
 * looping entries, each of which picks a new target every m_Time seconds. The entries share one
 * transform, so several entries of the same type overwrite each other's work.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectManipulation : MonoBehaviour {

	[System.Serializable]
	public class Manipulation
	{
		public enum Type { None = -1, Position, Rotation, Scale };
		/// <summary>
		/// Flag values, so combined axes are bit sums, for example XZ_Axis is 1 + 4 = 5, and
		/// RandomVector tests each bit.
		/// </summary>
		public enum Axis { X_Axis = 1, Y_Axis = 2, Z_Axis = 4, XY_Axis = X_Axis + Y_Axis, XZ_Axis = X_Axis + Z_Axis, YZ_Axis = Y_Axis + Z_Axis, XYZ_Axis = X_Axis + Y_Axis + Z_Axis }
		public Type m_Type;
		public bool m_Loop;
		/// <summary>
		/// When set, successive picks alternate between m_Range1 and m_Range2; otherwise
		/// m_FirstRange stays true and only m_Range1 is used.
		/// </summary>
		public bool m_Sway;
		public Axis m_Axis = Axis.XYZ_Axis;
		public Vector2 m_Range1;
		public Vector2 m_Range2;
		public float m_Time;
		public float m_Speed;
		bool m_FirstRange = true;

		float m_Timer;
		Vector2 m_TempRange;
		Vector3 m_RandomVector;
		Vector3 m_InitialPosition;
		Quaternion m_InitialRotation;
		Transform m_Object;
		public void Init(Transform i_Object)
		{
			m_Object = i_Object;
			m_InitialPosition = m_Object.localPosition;
			m_InitialRotation = m_Object.localRotation;
			// Only looping entries start a timer, because only they are updated afterwards.
			if (m_Loop)
				m_Timer = Time.time;
			RandomVector();
			switch (m_Type)
			{
				case Type.Position:
					m_Object.localPosition = m_InitialPosition + m_RandomVector;
					break;
				case Type.Rotation:
					// Init applies the raw random Euler angles, while Update targets
					// m_InitialRotation applied to the random vector.
					m_Object.localRotation = Quaternion.Euler(m_RandomVector);
					break;
				case Type.Scale:
					// Scale is set absolutely, not relative to the starting scale.
					m_Object.localScale = m_RandomVector;
					break;
			}
		}

		public void Update()
		{
			// With m_Time at 0 a new target is drawn every frame.
			if (Time.time - m_Timer >= m_Time)
			{
				RandomVector();
				m_Timer = Time.time;
			}
			switch (m_Type)
			{
				case Type.Position:
					// Lerp with a factor of m_Speed * deltaTime eases toward the target each
					// frame; a factor of 1 or more snaps straight to it, because Lerp clamps it.
					m_Object.localPosition = Vector3.Lerp(m_Object.localPosition, m_InitialPosition + m_RandomVector, m_Speed * Time.deltaTime);
					break;
				case Type.Rotation:
					m_Object.localRotation = Quaternion.Lerp(m_Object.localRotation, Quaternion.Euler(m_InitialRotation * m_RandomVector), m_Speed * Time.deltaTime);
					break;
				case Type.Scale:
					m_Object.localScale = Vector3.Lerp(m_Object.localScale, m_RandomVector, m_Speed * Time.deltaTime);
					break;
			}
		}

		void RandomVector()
		{
			if (m_Type == Type.Position || m_Type == Type.Rotation)
			{
				if (m_FirstRange)
					m_TempRange = m_Range1;
				else
					m_TempRange = m_Range2;
				if (m_Sway)
					m_FirstRange = !m_FirstRange;
					
				// Position and rotation draw each selected axis independently, and unselected axes
				// stay 0.
				float x = 0, y = 0, z = 0;
				if ((m_Axis & Axis.X_Axis) == Axis.X_Axis)
					x = Random.Range(m_TempRange.x, m_TempRange.y);
				if ((m_Axis & Axis.Y_Axis) == Axis.Y_Axis)
					y = Random.Range(m_TempRange.x, m_TempRange.y);
				if ((m_Axis & Axis.Z_Axis) == Axis.Z_Axis)
					z = Random.Range(m_TempRange.x, m_TempRange.y);

				m_RandomVector.x = x;
				m_RandomVector.y = y;
				m_RandomVector.z = z;
			}
			else
			{
				if (m_FirstRange)
					m_TempRange = m_Range1;
				else
					m_TempRange = m_Range2;
				if (m_Sway)
					m_FirstRange = !m_FirstRange;

				// Scale draws one value shared by all selected axes so they scale uniformly, and
				// unselected axes stay at 1.
				m_RandomVector = Vector3.one;
				float random = Random.Range(m_TempRange.x, m_TempRange.y);
				if ((m_Axis & Axis.X_Axis) == Axis.X_Axis)
					m_RandomVector.x = random;
				if ((m_Axis & Axis.Y_Axis) == Axis.Y_Axis)
					m_RandomVector.y = random;
				if ((m_Axis & Axis.Z_Axis) == Axis.Z_Axis)
					m_RandomVector.z = random;
			}
		}
	}
	
	Transform m_Transform;
	public List<Manipulation> m_Manipulations = new List<Manipulation>();

	void Awake()
	{
		m_Transform = transform;
        foreach (Manipulation manipulation in m_Manipulations)
			manipulation.Init(m_Transform);
    }

	void PoolOnStart()
	{
		foreach (Manipulation manipulation in m_Manipulations)
			manipulation.Init(m_Transform);
	}

	void Update()
	{
		foreach (Manipulation manipulation in m_Manipulations)
		{
			if (manipulation.m_Loop)
				manipulation.Update();
		}
	}
	
}
