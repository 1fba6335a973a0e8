// Stands in for Unity's serialization: builds prefabs, scenes and ScriptableObjects from Resources/*.json (the agreed formats) and deep-copies for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Loader
	{
		sealed class Build
		{
			internal readonly List<GameObject> m_Roots = new List<GameObject>();
			internal readonly List<(Component Component, JsonElement Json)> m_Components = new List<(Component, JsonElement)>();
			internal bool m_Scene;
		}

		static readonly Type[] s_Core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };
		// Field types too vague for a placeholder.
		static readonly Type[] s_Bare = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly JsonDocumentOptions s_Json = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		static Dictionary<string, Type> s_Types;

		// Through a constructor callable without arguments (optional or params ones included, as AnimationCurve's), else zeroed.
		internal static object New(Type i_Type)
		{
			ConstructorInfo l_Constructor = i_Type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(i_Constructor => i_Constructor.GetParameters().Length)
				.FirstOrDefault(i_Constructor => i_Constructor.GetParameters().All(i_Parameter => i_Parameter.IsOptional || i_Parameter.IsDefined(typeof(ParamArrayAttribute))));
			return l_Constructor == null ? RuntimeHelpers.GetUninitializedObject(i_Type)
				: l_Constructor.Invoke(l_Constructor.GetParameters().Select(i_Parameter => i_Parameter.IsOptional ? i_Parameter.DefaultValue : Array.CreateInstance(i_Parameter.ParameterType.GetElementType(), 0)).ToArray());
		}

		static bool Stub(Type i_Type) => i_Type.Assembly == typeof(Object).Assembly;

		static Type Element(Type i_Type) => i_Type.IsArray ? i_Type.GetElementType() : i_Type.IsGenericType && i_Type.GetGenericTypeDefinition() == typeof(List<>) ? i_Type.GetGenericArguments()[0] : null;

		// Component and asset types by simple name (null when two share it) or full name, over the game and the stand-in.
		static Type FindType(string i_Name)
		{
			if (s_Types == null)
			{
				try
				{
					Assembly.Load("Game");
				}
				catch (Exception)
				{
				}
				s_Types = new Dictionary<string, Type>();
				foreach (Assembly l_Assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] l_Types;
					try
					{
						l_Types = l_Assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException l_Exception)
					{
						l_Types = l_Exception.Types.Where(i_Type => i_Type != null).ToArray();
					}
					foreach (Type l_Type in l_Types.Where(typeof(Object).IsAssignableFrom))
					{
						s_Types[l_Type.FullName] = l_Type;
						s_Types[l_Type.Name] = s_Types.TryGetValue(l_Type.Name, out Type l_Other) && l_Other != l_Type ? null : l_Type;
					}
				}
			}
			return s_Types.GetValueOrDefault(i_Name);
		}

		static bool Serializable(Type i_Type)
		{
			Type l_Element = Element(i_Type);
			if (l_Element != null)
			{
				return (!i_Type.IsArray || i_Type.GetArrayRank() == 1) && Element(l_Element) == null && Serializable(l_Element);
			}
			return i_Type.IsPrimitive || i_Type.IsEnum || i_Type == typeof(string) || typeof(Object).IsAssignableFrom(i_Type)
				|| i_Type.Assembly != typeof(object).Assembly && !i_Type.IsInterface && !i_Type.IsAbstract && !i_Type.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(i_Type)
				&& (Stub(i_Type) || i_Type.IsValueType || i_Type.IsDefined(typeof(SerializableAttribute), false));
		}

		// The serialized fields: public or [SerializeField] (any field of a stand-in type), of a serializable type.
		internal static FieldInfo[] Fields(Type i_Type)
		{
			if (!s_Fields.TryGetValue(i_Type, out FieldInfo[] l_Fields))
			{
				List<FieldInfo> l_Found = new List<FieldInfo>();
				for (Type l_Type = i_Type; l_Type != null && l_Type != typeof(object) && l_Type != typeof(ValueType) && Array.IndexOf(s_Core, l_Type) < 0; l_Type = l_Type.BaseType)
				{
					l_Found.AddRange(l_Type.GetFields(Player.c_Declared).Where(i_Field => !i_Field.IsInitOnly && !i_Field.IsNotSerialized
						&& (i_Field.IsPublic || Stub(l_Type) || i_Field.IsDefined(typeof(SerializeField))) && Serializable(i_Field.FieldType)));
				}
				s_Fields[i_Type] = l_Fields = l_Found.ToArray();
			}
			return l_Fields;
		}

		internal static GameObject Prefab(string i_File)
		{
			using JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(i_File), s_Json);
			Build l_Build = new Build();
			l_Build.m_Roots.Add(Node(l_Build, l_Document.RootElement, null));
			Finish(l_Build);
			return l_Build.m_Roots[0];
		}

		internal static void Scene(string i_Name)
		{
			string l_File = Path.Combine(Resources.Folder, "Scenes", i_Name + ".json");
			if (!File.Exists(l_File))
			{
				Debug.LogError($"Scene '{i_Name}' couldn't be loaded: {l_File} is missing.");
				return;
			}
			using JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(l_File), s_Json);
			Build l_Build = new Build { m_Scene = true };
			foreach (JsonElement l_Node in l_Document.RootElement.EnumerateArray())
			{
				l_Build.m_Roots.Add(Node(l_Build, l_Node, null));
			}
			Finish(l_Build);
			Player.Enter(l_Build.m_Roots.ToArray());
		}

		internal static Object Asset(string i_File, Type i_Type)
		{
			using JsonDocument l_Document = JsonDocument.Parse(File.ReadAllText(i_File), s_Json);
			Object l_Asset = (Object)New(i_Type);
			Fill(l_Asset, l_Document.RootElement, new Build());
			Defaults(l_Asset, null, 0, 0);
			return l_Asset;
		}

		static GameObject Node(Build i_Build, JsonElement i_Node, Transform i_Parent)
		{
			GameObject l_Object;
			if (i_Node.TryGetProperty("prefab", out JsonElement l_Prefab))
			{
				GameObject l_Asset = (GameObject)Resources.Load(l_Prefab.GetString(), typeof(GameObject));
				l_Object = Clone(l_Asset, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
			}
			else
			{
				l_Object = new GameObject(i_Node.GetProperty("name").GetString(), true);
				foreach (JsonElement l_Json in Items(i_Node, "components"))
				{
					string l_Name = l_Json.GetProperty("type").GetString();
					Type l_Type = FindType(l_Name);
					if (l_Type == null || !typeof(Component).IsAssignableFrom(l_Type))
					{
						Debug.LogError($"{l_Object.name}: no component type '{l_Name}' (or the name is ambiguous: use the full name).");
						continue;
					}
					i_Build.m_Components.Add((l_Type == typeof(Transform) ? l_Object.transform : l_Object.AddComponent(l_Type), l_Json));
				}
				foreach (JsonElement l_Child in Items(i_Node, "children"))
				{
					Node(i_Build, l_Child, l_Object.transform);
				}
			}
			Transform l_Transform = l_Object.transform;
			foreach (JsonProperty l_Property in i_Node.EnumerateObject())
			{
				JsonElement l_Value = l_Property.Value;
				switch (l_Property.Name)
				{
					case "name": l_Object.name = l_Value.GetString(); break;
					case "active": l_Object.m_ActiveSelf = l_Value.GetBoolean(); break;
					case "tag": l_Object.tag = l_Value.GetString(); break;
					case "layer": l_Object.layer = l_Value.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(l_Value.GetString()) : l_Value.GetInt32(); break;
					case "position": l_Transform.m_LocalPosition = (Vector3)Convert(l_Value, typeof(Vector3), i_Build); break;
					case "rotation": l_Transform.m_LocalRotation = (Quaternion)Convert(l_Value, typeof(Quaternion), i_Build); break;
					case "scale": l_Transform.m_LocalScale = (Vector3)Convert(l_Value, typeof(Vector3), i_Build); break;
				}
			}
			if (i_Parent is not null)
			{
				l_Transform.m_Parent = i_Parent;
				i_Parent.m_Children.Add(l_Transform);
			}
			return l_Object;
		}

		static IEnumerable<JsonElement> Items(JsonElement i_Node, string i_Key) => i_Node.TryGetProperty(i_Key, out JsonElement l_Items) ? l_Items.EnumerateArray() : Enumerable.Empty<JsonElement>();

		// Values once every object of the file exists (paths may point forward), then Unity's defaults.
		static void Finish(Build i_Build)
		{
			foreach (var l_Entry in i_Build.m_Components)
			{
				Fill(l_Entry.Component, l_Entry.Json, i_Build);
			}
			foreach (var l_Entry in i_Build.m_Components)
			{
				Defaults(l_Entry.Component, l_Entry.Component.gameObject, 0, 0);
			}
		}

		static void Fill(object i_Target, JsonElement i_Json, Build i_Build)
		{
			foreach (JsonProperty l_Property in i_Json.EnumerateObject())
			{
				if (l_Property.Name == "type")
				{
					continue;
				}
				if (l_Property.Name == "enabled" && i_Target is Behaviour l_Behaviour)
				{
					l_Behaviour.m_Enabled = l_Property.Value.GetBoolean();
					continue;
				}
				MemberInfo l_Member = null;
				for (Type l_Type = i_Target.GetType(); l_Member == null && l_Type != null; l_Type = l_Type.BaseType)
				{
					l_Member = (MemberInfo)l_Type.GetField(l_Property.Name, Player.c_Declared) ?? l_Type.GetProperty(l_Property.Name, Player.c_Declared);
				}
				if (l_Member is FieldInfo l_Field)
				{
					l_Field.SetValue(i_Target, Convert(l_Property.Value, l_Field.FieldType, i_Build));
				}
				else if (l_Member is PropertyInfo l_Accessor && l_Accessor.CanWrite)
				{
					// Writable properties are filled here as well, though Unity's serializer
					// stores fields only.
					l_Accessor.SetValue(i_Target, Convert(l_Property.Value, l_Accessor.PropertyType, i_Build));
				}
				else
				{
					Debug.LogError($"{i_Target.GetType().Name} has no field '{l_Property.Name}' to load.");
				}
			}
		}

		static object Convert(JsonElement i_Value, Type i_Type, Build i_Build)
		{
			if (i_Value.ValueKind == JsonValueKind.Null)
			{
				return null;
			}
			if (i_Type == typeof(string))
			{
				return i_Value.ValueKind == JsonValueKind.String ? i_Value.GetString() : i_Value.GetRawText();
			}
			if (i_Type.IsEnum)
			{
				return i_Value.ValueKind == JsonValueKind.String ? Enum.Parse(i_Type, i_Value.GetString()) : Enum.ToObject(i_Type, i_Value.GetInt64());
			}
			if (i_Type == typeof(bool))
			{
				return i_Value.GetBoolean();
			}
			if (i_Type.IsPrimitive)
			{
				return System.Convert.ChangeType(i_Value.GetDouble(), i_Type);
			}
			if (typeof(Object).IsAssignableFrom(i_Type))
			{
				return Reference(i_Value, i_Type, i_Build);
			}
			if (i_Type == typeof(LayerMask))
			{
				return (LayerMask)(i_Value.ValueKind == JsonValueKind.String ? 1 << LayerMask.NameToLayer(i_Value.GetString()) : i_Value.GetInt32());
			}
			if (i_Type == typeof(Bounds))
			{
				return new Bounds((Vector3)Convert(i_Value.GetProperty("center"), typeof(Vector3), i_Build), (Vector3)Convert(i_Value.GetProperty("size"), typeof(Vector3), i_Build));
			}
			if (i_Value.ValueKind == JsonValueKind.Array)
			{
				Type l_Element = Element(i_Type);
				if (l_Element != null)
				{
					IList l_List = i_Type.IsArray ? Array.CreateInstance(l_Element, i_Value.GetArrayLength()) : (IList)New(i_Type);
					int l_Index = 0;
					foreach (JsonElement l_Item in i_Value.EnumerateArray())
					{
						object l_Value = Convert(l_Item, l_Element, i_Build);
						if (i_Type.IsArray)
						{
							l_List[l_Index++] = l_Value;
						}
						else
						{
							l_List.Add(l_Value);
						}
					}
					return l_List;
				}
				if (i_Type == typeof(AnimationCurve))
				{
					return new AnimationCurve(i_Value.EnumerateArray().Select(i_Key => Floats(i_Key)).Select(i_Key => new Keyframe(i_Key[0], i_Key[1], i_Key.ElementAtOrDefault(2), i_Key.ElementAtOrDefault(3))).ToArray());
				}
				float[] l_Floats = Floats(i_Value);
				float At(int i_Index) => i_Index < l_Floats.Length ? l_Floats[i_Index] : 0f;
				if (i_Type == typeof(Vector2))
				{
					return new Vector2(At(0), At(1));
				}
				if (i_Type == typeof(Vector3))
				{
					return new Vector3(At(0), At(1), At(2));
				}
				if (i_Type == typeof(Color))
				{
					return new Color(At(0), At(1), At(2), l_Floats.Length > 3 ? l_Floats[3] : 1f);
				}
				if (i_Type == typeof(Quaternion))
				{
					return Quaternion.Euler(At(0), At(1), At(2));
				}
				if (i_Type == typeof(Rect))
				{
					return new Rect(At(0), At(1), At(2), At(3));
				}
			}
			object l_Object = New(i_Type);
			Fill(l_Object, i_Value, i_Build);
			return l_Object;
		}

		static float[] Floats(JsonElement i_Value) => i_Value.EnumerateArray().Select(i_Item => i_Item.GetSingle()).ToArray();

		// A path to an object of the same file ("" = the prefab's root; in a scene the first segment names a root), or {"asset": path}.
		static object Reference(JsonElement i_Value, Type i_Type, Build i_Build)
		{
			if (i_Value.ValueKind == JsonValueKind.Object)
			{
				return Resources.Load(i_Value.GetProperty("asset").GetString(), i_Type);
			}
			string l_Path = i_Value.GetString();
			Transform l_Found;
			if (i_Build.m_Scene)
			{
				string[] l_Parts = l_Path.Split('/', 2);
				l_Found = i_Build.m_Roots.Find(i_Root => i_Root.name == l_Parts[0])?.transform;
				l_Found = l_Parts.Length > 1 ? l_Found?.Find(l_Parts[1]) : l_Found;
			}
			else
			{
				l_Found = l_Path == "" ? i_Build.m_Roots[0].transform : i_Build.m_Roots[0].transform.Find(l_Path);
			}
			object l_Result = l_Found is null ? null : i_Type == typeof(GameObject) ? l_Found.gameObject : i_Type.IsInstanceOfType(l_Found) ? l_Found : l_Found.gameObject.GetComponent(i_Type);
			if (l_Result == null)
			{
				Debug.LogError($"No {i_Type.Name} at path '{l_Path}' in {i_Build.m_Roots[0].name}.");
			}
			return l_Result;
		}

		// Unity's defaults for serialized fields a file left null (game types only): "", empty lists, new instances, blank placeholders.
		static void Defaults(object i_Target, GameObject i_Holder, int i_Level, int i_Nesting)
		{
			foreach (FieldInfo l_Field in Fields(i_Target.GetType()))
			{
				if (Stub(l_Field.DeclaringType) || l_Field.IsDefined(typeof(HideInInspector)))
				{
					continue;
				}
				object l_Value = l_Field.GetValue(i_Target) ?? Blank(l_Field.FieldType, l_Field.Name, i_Holder, i_Level);
				if (l_Value is IList l_List && i_Nesting < 8)
				{
					for (int i = 0; i < l_List.Count; i++)
					{
						l_List[i] = Nested(l_List[i], i_Holder, i_Level, i_Nesting);
					}
				}
				else if (i_Nesting < 8)
				{
					l_Value = Nested(l_Value, i_Holder, i_Level, i_Nesting);
				}
				l_Field.SetValue(i_Target, l_Value);
			}
		}

		static object Nested(object i_Value, GameObject i_Holder, int i_Level, int i_Nesting)
		{
			if (i_Value != null && !(i_Value is Object) && !(i_Value is string) && !i_Value.GetType().IsPrimitive && !i_Value.GetType().IsEnum && !Stub(i_Value.GetType()))
			{
				Defaults(i_Value, i_Holder, i_Level, i_Nesting + 1);
			}
			return i_Value;
		}

		// For an engine-object type: a child of the holder named after the field, with that component (its own fields filled, two levels deep at most), or a blank asset.
		internal static object Blank(Type i_Type, string i_Name, GameObject i_Holder, int i_Level)
		{
			Type l_Element = Element(i_Type);
			if (i_Type == typeof(string))
			{
				return "";
			}
			if (l_Element != null)
			{
				return i_Type.IsArray ? Array.CreateInstance(l_Element, 0) : New(i_Type);
			}
			if (i_Type.IsAbstract || i_Type.IsInterface)
			{
				return null;
			}
			if (!typeof(Object).IsAssignableFrom(i_Type))
			{
				return New(i_Type);
			}
			if (i_Level >= 2 || Array.IndexOf(s_Bare, i_Type) >= 0)
			{
				return null;
			}
			if (typeof(Component).IsAssignableFrom(i_Type) || i_Type == typeof(GameObject))
			{
				GameObject l_Object = new GameObject(i_Name, true);
				if (i_Holder is not null)
				{
					l_Object.transform.m_Parent = i_Holder.transform;
					i_Holder.transform.m_Children.Add(l_Object.transform);
				}
				if (i_Type == typeof(GameObject))
				{
					return l_Object;
				}
				Component l_Component = i_Type == typeof(Transform) ? l_Object.transform : l_Object.AddComponent(i_Type);
				Defaults(l_Component, l_Object, i_Level + 1, 0);
				return l_Component;
			}
			Object l_Asset = (Object)New(i_Type);
			l_Asset.name = i_Name;
			if (l_Asset is ScriptableObject)
			{
				Defaults(l_Asset, null, i_Level + 1, 0);
			}
			return l_Asset;
		}

		internal static T Instantiate<T>(T i_Original) where T : Object
		{
			Dictionary<Object, Object> l_Map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject l_Source = i_Original as GameObject ?? (i_Original as Component)?.gameObject;
			if (l_Source is null)
			{
				T l_Copy = (T)Copy(i_Original, l_Map, true);
				l_Copy.name = i_Original.name + "(Clone)";
				return l_Copy;
			}
			GameObject l_Clone = Clone(l_Source, l_Map);
			Transform l_Transform = l_Clone.transform;
			l_Clone.name = l_Source.name + "(Clone)";
			if (l_Source.transform.m_Parent is not null)
			{
				l_Transform.m_LocalPosition = l_Source.transform.position;
				l_Transform.m_LocalRotation = l_Source.transform.rotation;
			}
			Player.Enter(l_Clone);
			return (T)l_Map[i_Original];
		}

		// A dormant copy of the hierarchy; references to objects inside it are remapped to their copies.
		internal static GameObject Clone(GameObject i_Source, Dictionary<Object, Object> i_Map)
		{
			GameObject l_Clone = CopyTree(i_Source, null, i_Map);
			foreach (var l_Pair in i_Map.ToArray())
			{
				if (l_Pair.Key is Component l_Component && !(l_Component is Transform))
				{
					if (l_Component is Behaviour l_Behaviour)
					{
						((Behaviour)l_Pair.Value).m_Enabled = l_Behaviour.m_Enabled;
					}
					foreach (FieldInfo l_Field in Fields(l_Component.GetType()))
					{
						l_Field.SetValue(l_Pair.Value, Copy(l_Field.GetValue(l_Component), i_Map, false));
					}
				}
			}
			return l_Clone;
		}

		static GameObject CopyTree(GameObject i_Source, Transform i_Parent, Dictionary<Object, Object> i_Map)
		{
			GameObject l_Copy = new GameObject(i_Source.name, true) { m_ActiveSelf = i_Source.m_ActiveSelf, layer = i_Source.layer, tag = i_Source.tag };
			i_Map[i_Source] = l_Copy;
			foreach (Component l_Component in i_Source.m_Components)
			{
				i_Map[l_Component] = l_Component.GetType() == typeof(Transform) ? l_Copy.transform : l_Copy.AddComponent(l_Component.GetType());
			}
			Transform l_Source = i_Source.transform;
			Transform l_Transform = l_Copy.transform;
			l_Transform.m_LocalPosition = l_Source.m_LocalPosition;
			l_Transform.m_LocalRotation = l_Source.m_LocalRotation;
			l_Transform.m_LocalScale = l_Source.m_LocalScale;
			if (l_Source is RectTransform l_Rect)
			{
				((RectTransform)l_Transform).sizeDelta = l_Rect.sizeDelta;
			}
			if (i_Parent is not null)
			{
				l_Transform.m_Parent = i_Parent;
				i_Parent.m_Children.Add(l_Transform);
			}
			foreach (Transform l_Child in l_Source.m_Children)
			{
				CopyTree(l_Child.gameObject, l_Transform, i_Map);
			}
			return l_Copy;
		}

		static object Copy(object i_Value, Dictionary<Object, Object> i_Map, bool i_Deep)
		{
			if (i_Value is Object l_Object && !i_Deep)
			{
				return i_Map.TryGetValue(l_Object, out Object l_Copy) ? l_Copy : l_Object;
			}
			Type l_Type = i_Value?.GetType();
			if (i_Value is null || i_Value is string || l_Type.IsPrimitive || l_Type.IsEnum || l_Type.IsValueType && Stub(l_Type))
			{
				return i_Value;
			}
			if (i_Value is IList l_List)
			{
				IList l_New = i_Value is Array ? Array.CreateInstance(l_Type.GetElementType(), l_List.Count) : (IList)New(l_Type);
				for (int i = 0; i < l_List.Count; i++)
				{
					object l_Item = Copy(l_List[i], i_Map, false);
					if (i_Value is Array)
					{
						l_New[i] = l_Item;
					}
					else
					{
						l_New.Add(l_Item);
					}
				}
				return l_New;
			}
			object l_Result = New(l_Type);
			foreach (FieldInfo l_Field in Fields(l_Type))
			{
				l_Field.SetValue(l_Result, Copy(l_Field.GetValue(i_Value), i_Map, false));
			}
			return l_Result;
		}
	}
}
