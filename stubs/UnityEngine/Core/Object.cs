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

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj)
			{
				Player.s_Destroys.Add((obj, Time.time + t));
			}
		}

		/// <summary>
		/// Given a child object or its component, this keeps the root of its hierarchy, whereas
		/// Unity honours only root objects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject l_Object = target as GameObject ?? (target as Component)?.gameObject;
			if (l_Object)
			{
				l_Object.transform.root.gameObject.m_Keep = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object => Loader.Instantiate(original);

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] l_Found = FindObjectsOfType<T>();
			return l_Found.Length > 0 ? l_Found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Player.Find<T>(false);
	}
}
