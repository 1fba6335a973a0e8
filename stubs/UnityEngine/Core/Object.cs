// Stands in for UnityEngine.Object: names, fake null, Destroy, Instantiate, Find.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// Unity's equality: a destroyed object equals null, but not another destroyed object.
		static bool Same(Object i_A, Object i_B)
		{
			bool l_ANull = i_A is null || i_A.m_Destroyed;
			bool l_BNull = i_B is null || i_B.m_Destroyed;
			if (l_ANull && l_BNull)
			{
				return i_A is null || i_B is null || ReferenceEquals(i_A, i_B);
			}
			return ReferenceEquals(i_A, i_B);
		}

		public static bool operator ==(Object i_A, Object i_B) => Same(i_A, i_B);
		public static bool operator !=(Object i_A, Object i_B) => !Same(i_A, i_B);
		public static implicit operator bool(Object i_Object) => !(i_Object is null) && !i_Object.m_Destroyed;

		public override bool Equals(object i_Other)
		{
			if (i_Other != null && !(i_Other is Object))
			{
				return false;
			}
			return Same(this, i_Other as Object);
		}

		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => $"{name} ({GetType().FullName})";

		public static void Destroy(Object i_Object) => Destroy(i_Object, 0f);

		public static void Destroy(Object i_Object, float i_Time)
		{
			if (i_Object)
			{
				Player.s_Destroys.Add((i_Object, Time.time + i_Time));
			}
		}

		public static void DontDestroyOnLoad(Object i_Target)
		{
			GameObject l_Object = i_Target as GameObject ?? (i_Target as Component)?.gameObject;
			if (l_Object)
			{
				l_Object.transform.root.gameObject.m_Keep = true;
			}
		}

		public static T Instantiate<T>(T i_Original) where T : Object => Loader.Instantiate(i_Original, null, null);
		public static T Instantiate<T>(T i_Original, Transform i_Parent) where T : Object => Loader.Instantiate(i_Original, i_Parent, null);
		public static T Instantiate<T>(T i_Original, Vector3 i_Position, Quaternion i_Rotation) where T : Object => Loader.Instantiate(i_Original, null, (i_Position, i_Rotation));

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] l_Found = FindObjectsOfType<T>();
			return l_Found.Length > 0 ? l_Found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Player.Find<T>(false);
	}
}
