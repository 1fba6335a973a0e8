// Stands in for UnityEngine.GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;

		public GameObject(string i_Name)
		{
			name = i_Name;
			m_Components.Add(new Transform { m_GameObject = this });
		}

		public GameObject() : this("New Game Object") { }

		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string i_Tag) => tag == i_Tag;
		public void SetActive(bool i_Value) => m_ActiveSelf = i_Value;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(System.Type i_Type)
		{
			Component l_Component = (Component)System.Activator.CreateInstance(i_Type, true);
			l_Component.m_GameObject = this;
			m_Components.Add(l_Component);
			return l_Component;
		}

		public T GetComponent<T>()
		{
			foreach (Component l_Component in m_Components)
			{
				if (l_Component is T l_T)
				{
					return l_T;
				}
			}
			return default;
		}

		public T[] GetComponents<T>() => throw new System.NotImplementedException();
		public T GetComponentInChildren<T>() => throw new System.NotImplementedException();
		public T[] GetComponentsInChildren<T>() => throw new System.NotImplementedException();
		public T GetComponentInParent<T>() => throw new System.NotImplementedException();
		public void SendMessage(string i_Name) => throw new System.NotImplementedException();
		public void SendMessage(string i_Name, object i_Value) => throw new System.NotImplementedException();
		public void SendMessage(string i_Name, object i_Value, SendMessageOptions i_Options) => throw new System.NotImplementedException();
		public static GameObject Find(string i_Name) => throw new System.NotImplementedException();
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
