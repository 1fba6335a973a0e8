// Stands in for UnityEngine.Transform and UnityEngine.RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}
		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}
		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}
		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}
		public Vector3 position
		{
			get { return m_Parent is null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent is null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 l_Local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent is null ? l_Local : m_Parent.localToWorldMatrix * l_Local;
			}
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}
		public Transform root => m_Parent is null ? this : m_Parent.root;
		public int childCount => m_Children.Count;

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 l_Position = position;
			Quaternion l_Rotation = rotation;
			Vector3 l_Scale = lossyScale;
			bool l_Was = gameObject.activeInHierarchy;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent == null ? null : parent;
			m_Parent?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = l_Position;
				rotation = l_Rotation;
				Vector3 l_Parent = m_Parent is null ? Vector3.one : m_Parent.lossyScale;
				m_LocalScale = new Vector3(l_Scale.x / l_Parent.x, l_Scale.y / l_Parent.y, l_Scale.z / l_Parent.z);
			}
			Player.Changed(gameObject, l_Was);
		}

		public Transform Find(string n)
		{
			Transform l_Found = this;
			foreach (string l_Name in n.Split('/'))
			{
				l_Found = l_Found?.m_Children.Find(i_Child => i_Child.name == l_Name);
			}
			return l_Found;
		}

		public Transform FindChild(string n) => Find(n);
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, whereas
		/// Unity throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) => m_Children[index];
		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetSiblingIndex(int index)
		{
			if (m_Parent is not null)
			{
				m_Parent.m_Children.Remove(this);
				m_Parent.m_Children.Insert(System.Math.Clamp(index, 0, m_Parent.m_Children.Count), this);
			}
		}

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
		public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

		// Live by index, as Unity's: children moved away while enumerating are skipped.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++)
			{
				yield return m_Children[i];
			}
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public Vector2 sizeDelta { get; set; }
		public Vector2 anchoredPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		/// <summary>
		/// Assumes a centred pivot with anchors at one point, so this is sizeDelta centred on the
		/// origin and anchoredPosition is just localPosition; Unity's values also depend on the
		/// pivot and the spread of the anchors.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

		public void SetSizeWithCurrentAnchors(Axis axis, float size) => sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
	}
}
