// Stands in for UnityEngine.GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// Prefab assets, and objects the loader is still building, are dormant: not in the scene, no messages.
		internal bool m_Asset;
		internal bool m_Keep;

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject() : this("New Game Object", false)
		{
		}

		internal GameObject(string i_Name, bool i_Asset)
		{
			name = i_Name;
			m_Asset = i_Asset;
			m_Components.Add(new Transform { m_GameObject = this });
			if (!i_Asset)
			{
				Player.s_Objects.Add(this);
			}
		}

		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && (transform.m_Parent is null || transform.m_Parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Any int is kept, where Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is kept and compared as is, unlike Unity, where setting or comparing a tag
		/// that is not defined in the project gives an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool l_Was = activeInHierarchy;
			m_ActiveSelf = value;
			Player.Changed(this, l_Was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			Component l_Component = (Component)Loader.New(componentType);
			l_Component.m_GameObject = this;
			if (l_Component is Transform l_Transform)
			{
				// A RectTransform takes the place of the plain Transform, keeping its pose and hierarchy.
				Transform l_Old = transform;
				l_Transform.m_LocalPosition = l_Old.m_LocalPosition;
				l_Transform.m_LocalRotation = l_Old.m_LocalRotation;
				l_Transform.m_LocalScale = l_Old.m_LocalScale;
				l_Transform.m_Parent = l_Old.m_Parent;
				l_Transform.m_Children = l_Old.m_Children;
				l_Old.m_Parent?.m_Children.Insert(l_Old.m_Parent.m_Children.IndexOf(l_Old), l_Transform);
				l_Old.m_Parent?.m_Children.Remove(l_Old);
				l_Transform.m_Children.ForEach(i_Child => i_Child.m_Parent = l_Transform);
				l_Old.m_Destroyed = true;
				m_Components[0] = l_Transform;
				return l_Transform;
			}
			m_Components.Add(l_Component);
			if (!m_Asset && l_Component is MonoBehaviour l_Behaviour)
			{
				Player.s_Behaviours.Add(l_Behaviour);
				Player.Wake(l_Behaviour);
			}
			return l_Component;
		}

		public T GetComponent<T>()
		{
			foreach (Component l_Component in m_Components)
			{
				if (l_Component is T l_Found)
				{
					return l_Found;
				}
			}
			return default;
		}

		public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);

		public T[] GetComponents<T>()
		{
			List<T> l_Found = new List<T>();
			Collect(l_Found, false, true);
			return l_Found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l_Found = new List<T>();
			Collect(l_Found, true, includeInactive);
			return l_Found.ToArray();
		}

		void Collect<T>(List<T> i_Found, bool i_Children, bool i_Inactive)
		{
			if (!i_Inactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component l_Component in m_Components)
			{
				if (l_Component is T l_Found)
				{
					i_Found.Add(l_Found);
				}
			}
			if (i_Children)
			{
				foreach (Transform l_Child in transform.m_Children)
				{
					l_Child.gameObject.Collect(i_Found, true, i_Inactive);
				}
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform l_Transform = transform; l_Transform != null; l_Transform = l_Transform.m_Parent)
			{
				T l_Found = l_Transform.gameObject.activeInHierarchy ? l_Transform.gameObject.GetComponent<T>() : default;
				if (l_Found != null)
				{
					return l_Found;
				}
			}
			return default;
		}

		public void SendMessage(string methodName) => Send(methodName, false, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Send(methodName, true, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, true, value, options);

		// Every MonoBehaviour on the object gets the call; the most derived declaration of the name wins, as in Unity.
		void Send(string i_Name, bool i_HasValue, object i_Value, SendMessageOptions i_Options)
		{
			bool l_Received = false;
			foreach (Component l_Component in activeInHierarchy ? m_Components.ToArray() : Array.Empty<Component>())
			{
				MethodInfo l_Method = l_Component is MonoBehaviour && !l_Component.m_Destroyed ? Receiver(l_Component.GetType(), i_Name, i_HasValue, i_Value) : null;
				if (l_Method != null)
				{
					l_Received = true;
					Player.Call(l_Component, l_Method, l_Method.GetParameters().Length == 0 ? null : new[] { i_Value });
				}
			}
			if (!l_Received && i_Options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError($"SendMessage {i_Name} has no receiver!");
			}
		}

		static MethodInfo Receiver(Type i_Type, string i_Name, bool i_HasValue, object i_Value)
		{
			for (Type l_Type = i_Type; l_Type != typeof(MonoBehaviour); l_Type = l_Type.BaseType)
			{
				MethodInfo l_None = null;
				foreach (MethodInfo l_Method in l_Type.GetMember(i_Name, MemberTypes.Method, Player.c_Declared))
				{
					ParameterInfo[] l_Parameters = l_Method.GetParameters();
					if (l_Parameters.Length == 0)
					{
						l_None = l_Method;
					}
					else if (i_HasValue && l_Parameters.Length == 1 && (i_Value == null ? !l_Parameters[0].ParameterType.IsValueType : l_Parameters[0].ParameterType.IsInstanceOfType(i_Value)))
					{
						return l_Method;
					}
				}
				if (l_None != null)
				{
					return l_None;
				}
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			string[] l_Path = name.TrimStart('/').Split('/', 2);
			foreach (GameObject l_Object in Player.s_Objects)
			{
				if (!l_Object.m_Destroyed && l_Object.name == l_Path[0] && (name[0] != '/' || l_Object.transform.m_Parent is null))
				{
					Transform l_Found = l_Path.Length > 1 ? l_Object.transform.Find(l_Path[1]) : l_Object.transform;
					if (l_Found != null && l_Found.gameObject.activeInHierarchy)
					{
						return l_Found.gameObject;
					}
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
