// Stands in for UnityEngine's ParticleSystem, Canvas, CanvasGroup and Gizmos: nothing is simulated or drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration;

		// Nothing plays, so a system is never alive.
		public bool IsAlive()
		{
			return false;
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
