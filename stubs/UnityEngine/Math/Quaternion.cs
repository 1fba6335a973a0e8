// Stand-in for UnityEngine.Quaternion (Unity's Euler order: z, then x, then y).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float l_Half = angle * Mathf.Deg2Rad * 0.5f;
			float l_Sin = MathF.Sin(l_Half);
			return new Quaternion(axis.x * l_Sin, axis.y * l_Sin, axis.z * l_Sin, MathF.Cos(l_Half));
		}

		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public Vector3 eulerAngles
		{
			get
			{
				// From the rotation matrix R = Ry * Rx * Rz.
				float l_M12 = 2f * (y * z - w * x);
				float l_X, l_Y, l_Z;
				if (MathF.Abs(l_M12) < 0.99999f)
				{
					l_X = MathF.Asin(-l_M12);
					l_Y = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					l_Z = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					l_X = MathF.CopySign(MathF.PI / 2f, -l_M12);
					l_Y = MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					l_Z = 0f;
				}
				return new Vector3(Wrap(l_X * Mathf.Rad2Deg), Wrap(l_Y * Mathf.Rad2Deg), Wrap(l_Z * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float i_Deg)
		{
			i_Deg %= 360f;
			return i_Deg < 0f ? i_Deg + 360f : i_Deg + 0f;
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f)
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			Quaternion l_Q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float l_Len = MathF.Sqrt(Dot(l_Q, l_Q));
			return l_Len < Mathf.Epsilon ? identity : new Quaternion(l_Q.x / l_Len, l_Q.y / l_Len, l_Q.z / l_Len, l_Q.w / l_Len);
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 l_Z = forward.normalized;
			// A zero forward quietly gives identity here, while Unity also logs that the look
			// rotation viewing vector is zero.
			if (l_Z == Vector3.zero)
				return identity;
			Vector3 l_X = Vector3.Cross(upwards, l_Z).normalized;
			if (l_X == Vector3.zero)
				l_X = Vector3.Cross(MathF.Abs(l_Z.x) < 0.9f ? Vector3.right : Vector3.up, l_Z).normalized;
			Vector3 l_Y = Vector3.Cross(l_Z, l_X);
			return FromBasis(l_X, l_Y, l_Z);
		}

		// Rotation whose matrix has columns x, y, z (orthonormal).
		internal static Quaternion FromBasis(Vector3 i_X, Vector3 i_Y, Vector3 i_Z)
		{
			float l_Trace = i_X.x + i_Y.y + i_Z.z;
			if (l_Trace > 0f)
			{
				float s = MathF.Sqrt(l_Trace + 1f) * 2f;
				return new Quaternion((i_Y.z - i_Z.y) / s, (i_Z.x - i_X.z) / s, (i_X.y - i_Y.x) / s, 0.25f * s);
			}
			if (i_X.x > i_Y.y && i_X.x > i_Z.z)
			{
				float s = MathF.Sqrt(1f + i_X.x - i_Y.y - i_Z.z) * 2f;
				return new Quaternion(0.25f * s, (i_Y.x + i_X.y) / s, (i_Z.x + i_X.z) / s, (i_Y.z - i_Z.y) / s);
			}
			if (i_Y.y > i_Z.z)
			{
				float s = MathF.Sqrt(1f + i_Y.y - i_X.x - i_Z.z) * 2f;
				return new Quaternion((i_Y.x + i_X.y) / s, 0.25f * s, (i_Z.y + i_Y.z) / s, (i_Z.x - i_X.z) / s);
			}
			float l_S = MathF.Sqrt(1f + i_Z.z - i_X.x - i_Y.y) * 2f;
			return new Quaternion((i_Z.x + i_X.z) / l_S, (i_Z.y + i_Y.z) / l_S, 0.25f * l_S, (i_X.y - i_Y.x) / l_S);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 l_U = new Vector3(q.x, q.y, q.z);
			Vector3 l_T = Vector3.Cross(l_U, v) * 2f;
			return v + l_T * q.w + Vector3.Cross(l_U, l_T);
		}

		/// <summary>
		/// Exact comparison, as in Unity's Equals, but this stub has no == operator, which in Unity
		/// compares by dot product.
		/// </summary>
		public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}
