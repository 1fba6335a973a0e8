// Stands in for Unity's player loop (the stand-in's own entry: Player.Frame), with Time, Input and KeyCode.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal const BindingFlags c_Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// Scene objects and behaviours in creation order; destroyed ones are dropped at the start of each frame.
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour Owner, string Name, float Due)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object Target, float Due)> s_Destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<KeyCode, (int Down, float Until)> s_Keys = new Dictionary<KeyCode, (int, float)>();
		internal static readonly HashSet<int> s_Buttons = new HashSet<int>();
		internal static int s_Frame;
		static float s_Clock;

		/// <summary>
		/// FixedUpdate is sent once per call here, whereas Unity sends it on its own fixed
		/// timestep, zero or more times per frame.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			s_Frame++;
			s_Clock += deltaTime;
			// deltaTime is the host's step scaled by timeScale with no upper cap, whereas Unity
			// limits it by Time.maximumDeltaTime.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			s_Objects.RemoveAll(i_Object => i_Object.m_Destroyed);
			s_Behaviours.RemoveAll(i_Behaviour => i_Behaviour.m_Destroyed);
			foreach (MonoBehaviour l_Behaviour in s_Behaviours.ToArray())
			{
				if (!l_Behaviour.m_Started && Live(l_Behaviour))
				{
					l_Behaviour.m_Started = true;
					Send(l_Behaviour, "Start");
				}
			}
			Pass("FixedUpdate");
			Pass("Update");
			RunInvokes();
			RunCoroutines(false);
			Pass("LateUpdate");
			RunCoroutines(true);
			for (int i = 0; i < s_Destroys.Count; i++)
			{
				if (s_Destroys[i].Due <= Time.time)
				{
					Object l_Target = s_Destroys[i].Target;
					s_Destroys.RemoveAt(i--);
					DestroyNow(l_Target);
				}
			}
			foreach (KeyCode l_Key in s_Keys.Keys.ToArray())
			{
				if (s_Keys[l_Key].Down <= s_Frame && s_Keys[l_Key].Until <= s_Clock)
				{
					s_Keys.Remove(l_Key);
				}
			}
		}

		// Holds a key from the next frame on; GetKeyDown is true on that first frame only.
		public static void HoldKey(KeyCode key, float seconds) => s_Keys[key] = (s_Frame + 1, s_Clock + seconds);

		public static void SetMouseButton(int button, bool down)
		{
			if (down)
			{
				s_Buttons.Add(button);
			}
			else
			{
				s_Buttons.Remove(button);
			}
		}

		internal static bool Key(KeyCode i_Key, bool i_Down) => s_Keys.TryGetValue(i_Key, out var l_Hold) && (i_Down ? l_Hold.Down == s_Frame : l_Hold.Down <= s_Frame);

		static bool Live(MonoBehaviour i_Behaviour) => !i_Behaviour.m_Destroyed && i_Behaviour.m_Awoken && i_Behaviour.m_Enabled && i_Behaviour.gameObject.activeInHierarchy;

		static void Pass(string i_Message)
		{
			foreach (MonoBehaviour l_Behaviour in s_Behaviours.ToArray())
			{
				if (l_Behaviour.m_Started && Live(l_Behaviour))
				{
					Send(l_Behaviour, i_Message);
				}
			}
		}

		static void RunInvokes()
		{
			foreach (var l_Invoke in s_Invokes.Where(i_Invoke => i_Invoke.Due <= Time.time).OrderBy(i_Invoke => i_Invoke.Due).ToArray())
			{
				if (Time.timeScale == 0f || !s_Invokes.Remove(l_Invoke) || l_Invoke.Owner.m_Destroyed)
				{
					continue;
				}
				MethodInfo l_Method = Method(l_Invoke.Owner.GetType(), l_Invoke.Name);
				if (l_Method == null)
				{
					Debug.LogError($"Trying to Invoke method: {l_Invoke.Owner.GetType().Name}.{l_Invoke.Name} couldn't be called.");
					continue;
				}
				Call(l_Invoke.Owner, l_Method, null);
			}
			s_Invokes.RemoveAll(i_Invoke => i_Invoke.Owner.m_Destroyed);
		}

		static void RunCoroutines(bool i_EndOfFrame)
		{
			foreach (Coroutine l_Coroutine in s_Coroutines.ToArray())
			{
				if (l_Coroutine.m_Done)
				{
					continue;
				}
				if (l_Coroutine.m_Owner.m_Destroyed || !l_Coroutine.m_Owner.gameObject.activeInHierarchy)
				{
					l_Coroutine.m_Done = true;
					continue;
				}
				object l_Wait = l_Coroutine.m_Wait;
				bool l_Due = l_Wait is WaitForEndOfFrame ? i_EndOfFrame
					: !i_EndOfFrame && s_Frame > l_Coroutine.m_Frame && (l_Wait is WaitForSeconds ? Time.time >= l_Coroutine.m_Until : !(l_Wait is Coroutine l_Other) || l_Other.m_Done);
				if (l_Due)
				{
					Step(l_Coroutine);
				}
			}
			s_Coroutines.RemoveAll(i_Coroutine => i_Coroutine.m_Done);
		}

		internal static void Step(Coroutine i_Coroutine)
		{
			try
			{
				if (!i_Coroutine.m_Routine.MoveNext())
				{
					i_Coroutine.m_Done = true;
					return;
				}
			}
			catch (Exception l_Exception)
			{
				i_Coroutine.m_Done = true;
				Debug.LogException(l_Exception);
				return;
			}
			i_Coroutine.m_Wait = i_Coroutine.m_Routine.Current;
			i_Coroutine.m_Frame = s_Frame;
			if (i_Coroutine.m_Wait is WaitForSeconds l_Seconds)
			{
				i_Coroutine.m_Until = Time.time + l_Seconds.m_Seconds;
			}
		}

		// The parameterless method of that name, the most derived declaration first (overrides dispatch virtually).
		internal static MethodInfo Method(Type i_Type, string i_Name)
		{
			if (!s_Methods.TryGetValue((i_Type, i_Name), out MethodInfo l_Method))
			{
				for (Type l_Type = i_Type; l_Method == null && l_Type != null && l_Type != typeof(Behaviour); l_Type = l_Type.BaseType)
				{
					l_Method = l_Type.GetMethod(i_Name, c_Declared, Type.EmptyTypes);
				}
				s_Methods[(i_Type, i_Name)] = l_Method;
			}
			return l_Method;
		}

		/// <summary>
		/// A message method that returns IEnumerator, such as a coroutine Start, is only called
		/// here and its result dropped, so none of its body runs; Unity starts such a method as a
		/// coroutine.
		/// </summary>
		internal static void Send(MonoBehaviour i_Behaviour, string i_Message)
		{
			MethodInfo l_Method = Method(i_Behaviour.GetType(), i_Message);
			if (l_Method != null)
			{
				Call(i_Behaviour, l_Method, null);
			}
		}

		internal static void Call(object i_Target, MethodInfo i_Method, object[] i_Arguments)
		{
			try
			{
				i_Method.Invoke(i_Target, i_Arguments);
			}
			catch (TargetInvocationException l_Exception)
			{
				Debug.LogException(l_Exception.InnerException);
			}
			catch (Exception l_Exception)
			{
				Debug.LogException(l_Exception);
			}
		}

		// Pending Awake, then OnEnable, for a behaviour that is now enabled on an active scene object.
		internal static void Wake(MonoBehaviour i_Behaviour)
		{
			if (i_Behaviour.m_Destroyed || i_Behaviour.gameObject.m_Asset || !i_Behaviour.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!i_Behaviour.m_Awoken)
			{
				i_Behaviour.m_Awoken = true;
				Send(i_Behaviour, "Awake");
			}
			if (i_Behaviour.m_Enabled && !i_Behaviour.m_OnEnabled && !i_Behaviour.m_Destroyed && i_Behaviour.gameObject.activeInHierarchy)
			{
				i_Behaviour.m_OnEnabled = true;
				Send(i_Behaviour, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour i_Behaviour)
		{
			if (i_Behaviour.m_OnEnabled)
			{
				i_Behaviour.m_OnEnabled = false;
				Send(i_Behaviour, "OnDisable");
			}
		}

		internal static void Enabled(MonoBehaviour i_Behaviour)
		{
			if (i_Behaviour.m_Enabled)
			{
				Wake(i_Behaviour);
			}
			else
			{
				Sleep(i_Behaviour);
			}
		}

		// The object's activeInHierarchy may have changed: wake or put to sleep its hierarchy; deactivation ends its coroutines.
		internal static void Changed(GameObject i_Object, bool i_Was)
		{
			if (i_Object.m_Asset || i_Was == i_Object.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour l_Behaviour in i_Object.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (i_Was)
				{
					Sleep(l_Behaviour);
				}
				else
				{
					Wake(l_Behaviour);
				}
			}
			if (i_Was)
			{
				s_Coroutines.ForEach(i_Coroutine => i_Coroutine.m_Done |= !i_Coroutine.m_Owner.gameObject.activeInHierarchy);
			}
		}

		// Brings dormant hierarchies (built from a file or cloned) into the scene: all are registered before any Awake.
		internal static void Enter(params GameObject[] i_Roots)
		{
			foreach (GameObject l_Root in i_Roots)
			{
				foreach (Transform l_Transform in l_Root.GetComponentsInChildren<Transform>(true))
				{
					l_Transform.gameObject.m_Asset = false;
					s_Objects.Add(l_Transform.gameObject);
					s_Behaviours.AddRange(l_Transform.gameObject.m_Components.OfType<MonoBehaviour>());
				}
			}
			foreach (GameObject l_Root in i_Roots)
			{
				Changed(l_Root, false);
			}
		}

		internal static void DestroyNow(Object i_Target)
		{
			if (i_Target is null || i_Target.m_Destroyed)
			{
				return;
			}
			if (i_Target is GameObject l_Object)
			{
				Component[] l_Components = l_Object.GetComponentsInChildren<Component>(true);
				foreach (MonoBehaviour l_Behaviour in l_Components.OfType<MonoBehaviour>())
				{
					Sleep(l_Behaviour);
				}
				foreach (MonoBehaviour l_Behaviour in l_Components.OfType<MonoBehaviour>())
				{
					if (l_Behaviour.m_Awoken)
					{
						Send(l_Behaviour, "OnDestroy");
					}
				}
				l_Object.transform.m_Parent?.m_Children.Remove(l_Object.transform);
				foreach (Component l_Component in l_Components)
				{
					l_Component.m_Destroyed = true;
					l_Component.m_GameObject.m_Destroyed = true;
				}
			}
			else if (i_Target is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (i_Target is Component l_Component)
			{
				if (l_Component is MonoBehaviour l_Behaviour)
				{
					Sleep(l_Behaviour);
					if (l_Behaviour.m_Awoken)
					{
						Send(l_Behaviour, "OnDestroy");
					}
				}
				l_Component.gameObject.m_Components.Remove(l_Component);
				l_Component.m_Destroyed = true;
			}
			else
			{
				i_Target.m_Destroyed = true;
			}
		}

		// Live scene objects of type T (a GameObject or component type), in creation order.
		internal static T[] Find<T>(bool i_Inactive) where T : Object
		{
			List<T> l_Found = new List<T>();
			foreach (GameObject l_Object in s_Objects)
			{
				if (!l_Object.m_Destroyed && (i_Inactive || l_Object.activeInHierarchy))
				{
					if (l_Object is T l_Match)
					{
						l_Found.Add(l_Match);
					}
					l_Found.AddRange(l_Object.m_Components.OfType<T>());
				}
			}
			return l_Found.ToArray();
		}

		internal static void Unload()
		{
			foreach (GameObject l_Object in s_Objects.ToArray())
			{
				if (!l_Object.m_Destroyed && l_Object.transform.m_Parent is null && !l_Object.m_Keep)
				{
					DestroyNow(l_Object);
				}
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Input
	{
		/// <summary>
		/// Keys and mouse buttons are only those set through Player.HoldKey and
		/// Player.SetMouseButton; no device is read, unlike Unity.
		/// </summary>
		public static bool GetKey(KeyCode key) => Player.Key(key, false);
		public static bool GetKeyDown(KeyCode key) => Player.Key(key, true);
		public static bool GetMouseButton(int button) => Player.s_Buttons.Contains(button);
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}
}
