// Stands in for UnityEngine.Component and UnityEngine.Behaviour.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public override string name
		{
			get { return m_GameObject?.name; }
			set { m_GameObject.name = value; }
		}
		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}
		public bool CompareTag(string i_Tag) => m_GameObject.CompareTag(i_Tag);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public void SendMessage(string i_Name) => m_GameObject.SendMessage(i_Name);
		public void SendMessage(string i_Name, object i_Value) => m_GameObject.SendMessage(i_Name, i_Value);
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
	}
}
