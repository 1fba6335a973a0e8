// Stands in for UnityEngine.Transform and UnityEngine.RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}
		public int childCount => m_Children.Count;
		public Transform GetChild(int i_Index) => m_Children[i_Index];
		public IEnumerator GetEnumerator() => m_Children.GetEnumerator();
		public void SetParent(Transform i_Parent) => SetParent(i_Parent, true);
		public void SetParent(Transform i_Parent, bool i_WorldPositionStays) => throw new System.NotImplementedException();
	}

	public class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}
	}
}
