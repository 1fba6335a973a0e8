using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part, as the device would do it: loads the first scene, runs the frame loop at
/// 30 frames a second and turns typed commands into the touches, messages and keys the game gets.
/// </summary>
public class Host
{
	public const float FRAME = 1f / 30f;

	public bool m_RealTime;
	TextWriter m_Out;
	PointerEventData m_Pointer;
	GameObject m_Pressed;

	public Host(TextWriter i_Out)
	{
		m_Out = i_Out;
	}

	public void Boot()
	{
		SceneManager.LoadScene("Boot");
	}

	/// <summary>
	/// Quits the game: every object goes.
	/// </summary>
	public static void Clear()
	{
		foreach(Transform l_Transform in Resources.FindObjectsOfTypeAll<Transform>())
		{
			if(l_Transform.parent == null)
			{
				Object.Destroy(l_Transform.gameObject);
			}
		}
		Player.Frame(0f);
	}

	/// <summary>
	/// Quits the game and starts it again on the same save.
	/// </summary>
	public void Restart()
	{
		Clear();
		Boot();
	}

	/// <summary>
	/// Runs the frames of that time; in real time when m_RealTime is set (the program: the game's
	/// clock-based timers, such as an adventure's end, then pass as on a device), as fast as it can
	/// otherwise (the tests).
	/// </summary>
	public void Wait(float i_Seconds)
	{
		int l_Frames = Math.Max(1, (int)Math.Round(i_Seconds / FRAME));
		Stopwatch l_Clock = Stopwatch.StartNew();
		for(int l_I = 0; l_I < l_Frames; ++l_I)
		{
			Player.Frame(FRAME);
			int l_Ahead = (int)((l_I + 1) * FRAME * 1000f - l_Clock.ElapsedMilliseconds);
			if(m_RealTime && l_Ahead > 0)
			{
				Thread.Sleep(l_Ahead);
			}
		}
	}

	/// <summary>
	/// Runs one command line; false once the host should stop.
	/// </summary>
	public bool Execute(string i_Line)
	{
		string[] l_Args = i_Line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if(l_Args.Length == 0 || l_Args[0].StartsWith("#"))
		{
			return true;
		}

		switch(l_Args[0])
		{
		case "quit":
			return false;
		case "restart":
			Restart();
			break;
		case "wait":
			Wait(Number(l_Args, 1, FRAME));
			break;
		case "send":
			Send(Find(l_Args[1]), l_Args[2], l_Args.Length > 3 ? string.Join(" ", l_Args.Skip(3)) : null);
			break;
		case "set":
			Set(Find(l_Args[1]), l_Args[2], l_Args[3]);
			break;
		case "touch":
			Touch(Find(l_Args[1]), l_Args[2], Number(l_Args, 3, 0f), Number(l_Args, 4, 0f));
			break;
		case "trigger":
			Find(l_Args[1]).SendMessage("OnTriggerEnter", Find(l_Args[2]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			break;
		case "pause":
			Broadcast("OnApplicationFocus", false);
			Broadcast("OnApplicationPause", true);
			break;
		case "resume":
			Broadcast("OnApplicationPause", false);
			Broadcast("OnApplicationFocus", true);
			break;
		case "back":
			Player.HoldKey(KeyCode.Escape, 0f);
			Wait(FRAME);
			break;
		case "key":
			float l_Seconds = Number(l_Args, 2, FRAME);
			Player.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), l_Args[1], true), l_Seconds);
			Wait(l_Seconds);
			break;
		case "objects":
			foreach(GameObject l_Object in Object.FindObjectsOfType<GameObject>())
			{
				m_Out.WriteLine(Path(l_Object.transform) + " [" + string.Join(", ", l_Object.GetComponents<Component>().Select(c => c.GetType().Name)) + "]");
			}
			break;
		case "inspect":
			Inspect(Find(l_Args[1]), l_Args.Length > 2 ? l_Args[2] : null);
			break;
		default:
			m_Out.WriteLine("unknown command: " + l_Args[0]);
			break;
		}
		return true;
	}

	static float Number(string[] i_Args, int i_Index, float i_Default)
	{
		return i_Args.Length > i_Index ? float.Parse(i_Args[i_Index], CultureInfo.InvariantCulture) : i_Default;
	}

	/// <summary>
	/// An object by name or path, as GameObject.Find takes it; inactive objects are looked up too,
	/// and an instance by its prefab's name (without "(Clone)").
	/// </summary>
	public static GameObject Find(string i_Name)
	{
		GameObject l_Object = GameObject.Find(i_Name);
		if(l_Object != null)
		{
			return l_Object;
		}
		foreach(Transform l_Transform in Resources.FindObjectsOfTypeAll<Transform>())
		{
			string l_Path = Path(l_Transform);
			if(l_Transform.name == i_Name || l_Transform.name == i_Name + "(Clone)" || l_Path.EndsWith("/" + i_Name))
			{
				return l_Transform.gameObject;
			}
		}
		throw new ArgumentException("no object " + i_Name);
	}

	static string Path(Transform i_Transform)
	{
		return i_Transform.parent == null ? i_Transform.name : Path(i_Transform.parent) + "/" + i_Transform.name;
	}

	/// <summary>
	/// A persistent call or an Animation Event: the argument takes the type of the receiver's
	/// parameter.
	/// </summary>
	public static void Send(GameObject i_Object, string i_Method, string i_Arg)
	{
		if(i_Arg == null)
		{
			i_Object.SendMessage(i_Method);
			return;
		}
		foreach(MonoBehaviour l_Behaviour in i_Object.GetComponents<MonoBehaviour>())
		{
			for(Type l_Type = l_Behaviour.GetType(); l_Type != null; l_Type = l_Type.BaseType)
			{
				MethodInfo l_Method = l_Type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == i_Method && m.GetParameters().Length >= 1 && m.GetParameters().Skip(1).All(p => p.IsOptional));
				if(l_Method != null)
				{
					ParameterInfo[] l_Params = l_Method.GetParameters();
					object l_Value = Value(l_Params[0].ParameterType, i_Arg);
					if(l_Params.Length > 1)
					{
						// The optional rest at its defaults: what game code would call (WindowManager AddWindow <id>).
						l_Method.Invoke(l_Behaviour, new object[] { l_Value }.Concat(l_Params.Skip(1).Select(p => p.DefaultValue)).ToArray());
						return;
					}
					i_Object.SendMessage(i_Method, l_Value);
					return;
				}
			}
		}
		i_Object.SendMessage(i_Method, i_Arg);
	}

	static object Value(Type i_Type, string i_Arg)
	{
		return i_Type.IsEnum ? Enum.Parse(i_Type, i_Arg) : i_Type == typeof(string) ? i_Arg : Convert.ChangeType(i_Arg, i_Type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An inspector value: the public field of that name on the object's components (a boot-scene
	/// value such as DragonManager's m_SpecialOccasion, set before the first frame).
	/// </summary>
	static void Set(GameObject i_Object, string i_Field, string i_Value)
	{
		foreach(Component l_Component in i_Object.GetComponents<Component>())
		{
			FieldInfo l_Field = l_Component.GetType().GetField(i_Field);
			if(l_Field != null)
			{
				l_Field.SetValue(l_Component, Value(l_Field.FieldType, i_Value));
				return;
			}
		}
		throw new ArgumentException("no field " + i_Field + " on " + i_Object.name);
	}

	static void Broadcast(string i_Message, bool i_Value)
	{
		foreach(GameObject l_Object in Object.FindObjectsOfType<GameObject>())
		{
			l_Object.SendMessage(i_Message, i_Value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Pointer events to the object's EventSystems handlers (or its nearest parent's), in the order
	/// the EventSystem sends them: down; begin drag and drag; up, then click or end drag.
	/// </summary>
	public void Touch(GameObject i_Object, string i_Kind, float i_DX, float i_DY)
	{
		switch(i_Kind)
		{
		case "down":
			m_Pressed = i_Object;
			m_Pointer = new PointerEventData(EventSystem.current);
			m_Pointer.position = ScreenPoint(i_Object);
			m_Pointer.pressPosition = m_Pointer.position;
			Aim(i_Object);
			Player.SetMouseButton(0, true);
			Handle<IPointerDownHandler>(i_Object, h => h.OnPointerDown(m_Pointer));
			break;
		case "drag":
			if(m_Pointer == null)
			{
				Touch(i_Object, "down", 0f, 0f);
			}
			m_Pointer.delta = new Vector2(i_DX, i_DY);
			m_Pointer.position += m_Pointer.delta;
			Aim(m_Pressed);
			if(!m_Pointer.dragging)
			{
				m_Pointer.dragging = true;
				Handle<IBeginDragHandler>(m_Pressed, h => h.OnBeginDrag(m_Pointer));
			}
			Handle<IDragHandler>(m_Pressed, h => h.OnDrag(m_Pointer));
			break;
		case "up":
			if(m_Pointer == null)
			{
				return;
			}
			Player.SetMouseButton(0, false);
			Handle<IPointerUpHandler>(m_Pressed, h => h.OnPointerUp(m_Pointer));
			if(m_Pointer.dragging)
			{
				Handle<IEndDragHandler>(m_Pressed, h => h.OnEndDrag(m_Pointer));
			}
			else
			{
				Handle<IPointerClickHandler>(m_Pressed, h => h.OnPointerClick(m_Pointer));
			}
			m_Pointer = null;
			m_Pressed = null;
			break;
		case "tap":
			Touch(i_Object, "down", 0f, 0f);
			Touch(i_Object, "up", 0f, 0f);
			break;
		default:
			throw new ArgumentException("touch takes down, up, tap or drag");
		}
	}

	static Vector2 ScreenPoint(GameObject i_Object)
	{
		Camera l_Camera = Camera.main;
		if(l_Camera == null || i_Object.GetComponent<RectTransform>() != null)
		{
			return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		}
		return l_Camera.WorldToScreenPoint(i_Object.transform.position);
	}

	/// <summary>
	/// What a physics raycaster reports under the pointer: the collider hit, else the object.
	/// </summary>
	void Aim(GameObject i_Object)
	{
		RaycastResult l_Result = new RaycastResult();
		l_Result.gameObject = i_Object;
		l_Result.screenPosition = m_Pointer.position;
		l_Result.worldPosition = i_Object.transform.position;
		RaycastHit l_Hit;
		if(Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(m_Pointer.position), out l_Hit, 1000f, -1))
		{
			l_Result.worldPosition = l_Hit.point;
		}
		m_Pointer.pointerCurrentRaycast = l_Result;
	}

	static void Handle<T>(GameObject i_Object, Action<T> i_Call) where T : class
	{
		for(Transform l_Transform = i_Object.transform; l_Transform != null; l_Transform = l_Transform.parent)
		{
			T[] l_Handlers = l_Transform.GetComponents<T>();
			if(l_Handlers.Length > 0)
			{
				foreach(T l_Handler in l_Handlers)
				{
					i_Call(l_Handler);
				}
				return;
			}
		}
	}

	/// <summary>
	/// Public fields and properties of the object's game components (or of the one named), like the
	/// inspector shows them.
	/// </summary>
	void Inspect(GameObject i_Object, string i_Component)
	{
		m_Out.WriteLine(Path(i_Object.transform) + (i_Object.activeInHierarchy ? "" : " (inactive)") + " at " + i_Object.transform.position);
		foreach(Component l_Component in i_Object.GetComponents<Component>())
		{
			Type l_Type = l_Component.GetType();
			if(i_Component != null ? l_Type.Name != i_Component : l_Type.Assembly == typeof(Component).Assembly && !(l_Component is Animator))
			{
				continue;
			}
			m_Out.WriteLine("  " + l_Type.Name + (l_Component is Behaviour && !((Behaviour)l_Component).enabled ? " (disabled)" : ""));
			if(l_Component is Animator)
			{
				foreach(FieldInfo l_Field in l_Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(IDictionary).IsAssignableFrom(f.FieldType)))
				{
					m_Out.WriteLine("    " + l_Field.Name + " = " + Format(l_Field.GetValue(l_Component), 0));
				}
			}
			foreach(MemberInfo l_Member in l_Type.GetMembers(BindingFlags.Instance | BindingFlags.Public))
			{
				if(l_Member.DeclaringType.Assembly == typeof(Component).Assembly && i_Component == null)
				{
					continue;
				}
				object l_Value;
				try
				{
					if(l_Member is FieldInfo)
					{
						l_Value = ((FieldInfo)l_Member).GetValue(l_Component);
					}
					else if(l_Member is PropertyInfo && ((PropertyInfo)l_Member).GetIndexParameters().Length == 0 && ((PropertyInfo)l_Member).CanRead)
					{
						l_Value = ((PropertyInfo)l_Member).GetValue(l_Component);
					}
					else
					{
						continue;
					}
				}
				catch(Exception l_Exception)
				{
					l_Value = "<" + (l_Exception.InnerException ?? l_Exception).GetType().Name + ">";
				}
				Type l_MemberType = l_Member is FieldInfo ? ((FieldInfo)l_Member).FieldType : ((PropertyInfo)l_Member).PropertyType;
				if(!typeof(Delegate).IsAssignableFrom(l_MemberType))
				{
					m_Out.WriteLine("    " + l_Member.Name + " = " + Format(l_Value, 0));
				}
			}
		}
	}

	static string Format(object i_Value, int i_Depth)
	{
		if(i_Value == null || (i_Value is Object && (Object)i_Value == null))
		{
			return "null";
		}
		if(i_Value is Object)
		{
			return ((Object)i_Value).name + " (" + i_Value.GetType().Name + ")";
		}
		if(i_Value is string || i_Value.GetType().IsPrimitive || i_Value.GetType().IsEnum || i_Value.GetType().Namespace == "UnityEngine" || i_Depth > 1)
		{
			return Convert.ToString(i_Value, CultureInfo.InvariantCulture);
		}
		if(i_Value is IDictionary)
		{
			return "{" + string.Join(", ", ((IDictionary)i_Value).Keys.Cast<object>().Select(k => Format(k, i_Depth + 1) + ": " + Format(((IDictionary)i_Value)[k], i_Depth + 1))) + "}";
		}
		if(i_Value is IEnumerable)
		{
			return "[" + string.Join(", ", ((IEnumerable)i_Value).Cast<object>().Select(v => Format(v, i_Depth + 1))) + "]";
		}
		StringBuilder l_Text = new StringBuilder("{");
		foreach(FieldInfo l_Field in i_Value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			l_Text.Append(l_Field.Name).Append(": ").Append(Format(l_Field.GetValue(i_Value), i_Depth + 1)).Append("; ");
		}
		return l_Text.Append("}").ToString();
	}
}
