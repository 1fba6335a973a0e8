// Stand-in for UnityEngine.Collider, SphereCollider and BoxCollider: shapes for the raycasts, no simulation.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// World axis-aligned bounds; a plain Collider counts as a sphere of radius 0.5 at the transform.
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.one);

		internal virtual bool Hit(Ray i_Ray, out float o_Distance) => HitSphere(i_Ray, transform.position, 0.5f, out o_Distance);

		// Like Unity, a ray that starts inside a collider does not hit it.
		internal static bool HitSphere(Ray i_Ray, Vector3 i_Center, float i_Radius, out float o_Distance)
		{
			o_Distance = 0f;
			Vector3 l_M = i_Ray.origin - i_Center;
			float l_B = Vector3.Dot(l_M, i_Ray.direction);
			float l_C = l_M.sqrMagnitude - i_Radius * i_Radius;
			float l_Disc = l_B * l_B - l_C;
			if (l_C <= 0f || l_B > 0f || l_Disc < 0f)
				return false;
			o_Distance = -l_B - MathF.Sqrt(l_Disc);
			return true;
		}

		internal static bool HitBox(Ray i_Ray, Bounds i_Box, out float o_Distance)
		{
			Vector3 l_O = i_Ray.origin, l_D = i_Ray.direction, l_Min = i_Box.min, l_Max = i_Box.max;
			float l_Near = float.NegativeInfinity, l_Far = float.PositiveInfinity;
			o_Distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? l_O.x : i == 1 ? l_O.y : l_O.z;
				float d = i == 0 ? l_D.x : i == 1 ? l_D.y : l_D.z;
				float l_Lo = i == 0 ? l_Min.x : i == 1 ? l_Min.y : l_Min.z;
				float l_Hi = i == 0 ? l_Max.x : i == 1 ? l_Max.y : l_Max.z;
				if (MathF.Abs(d) < 1e-8f)
				{
					if (o < l_Lo || o > l_Hi)
						return false;
					continue;
				}
				float l_T1 = (l_Lo - o) / d, l_T2 = (l_Hi - o) / d;
				l_Near = MathF.Max(l_Near, MathF.Min(l_T1, l_T2));
				l_Far = MathF.Min(l_Far, MathF.Max(l_T1, l_T2));
			}
			if (l_Near > l_Far || l_Near <= 0f)
				return false;
			o_Distance = l_Near;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 WorldCenter => transform.localToWorldMatrix.MultiplyPoint3x4(center);

		float WorldRadius
		{
			get
			{
				Matrix4x4 l_M = transform.localToWorldMatrix;
				float l_Scale = MathF.Max(l_M.MultiplyVector(Vector3.right).magnitude, MathF.Max(l_M.MultiplyVector(Vector3.up).magnitude, l_M.MultiplyVector(Vector3.forward).magnitude));
				return radius * l_Scale;
			}
		}

		public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));

		internal override bool Hit(Ray i_Ray, out float o_Distance) => HitSphere(i_Ray, WorldCenter, WorldRadius, out o_Distance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Matrix4x4 l_M = transform.localToWorldMatrix;
				Vector3 l_Center = l_M.MultiplyPoint3x4(center);
				Vector3 l_X = l_M.MultiplyVector(new Vector3(size.x * 0.5f, 0f, 0f));
				Vector3 l_Y = l_M.MultiplyVector(new Vector3(0f, size.y * 0.5f, 0f));
				Vector3 l_Z = l_M.MultiplyVector(new Vector3(0f, 0f, size.z * 0.5f));
				Vector3 l_Ext = new Vector3(MathF.Abs(l_X.x) + MathF.Abs(l_Y.x) + MathF.Abs(l_Z.x), MathF.Abs(l_X.y) + MathF.Abs(l_Y.y) + MathF.Abs(l_Z.y), MathF.Abs(l_X.z) + MathF.Abs(l_Y.z) + MathF.Abs(l_Z.z));
				return new Bounds(l_Center, l_Ext * 2f);
			}
		}

		/// <summary>
		/// Tests the world axis-aligned bounds, so a rotated box is hit across a larger volume than
		/// in Unity, which tests the oriented box itself.
		/// </summary>
		internal override bool Hit(Ray i_Ray, out float o_Distance) => HitBox(i_Ray, bounds, out o_Distance);
	}
}
