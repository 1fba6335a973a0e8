// Stands in for UnityEngine.Object: names, fake null, Destroy, Instantiate, Find.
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

		static bool Same(Object i_A, Object i_B)
		{
			bool l_ANull = i_A is null || i_A.m_Destroyed;
			bool l_BNull = i_B is null || i_B.m_Destroyed;
			if (l_ANull || l_BNull)
			{
				return l_ANull && l_BNull && (i_A is null || i_B is null || ReferenceEquals(i_A, i_B));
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
		public override string ToString() => name;
	}
}
