// Stand-in for UnityEngine.Physics: no simulation; raycasts test the enabled colliders on active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] l_Hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = l_Hits.Length > 0 ? l_Hits[0] : default;
			return l_Hits.Length > 0;
		}

		// Nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> l_Hits = new List<RaycastHit>();
			foreach (Collider l_Collider in Resources.FindObjectsOfTypeAll<Collider>())
			{
				if (l_Collider == null || !l_Collider.enabled || !l_Collider.gameObject.activeInHierarchy || (layerMask & (1 << l_Collider.gameObject.layer)) == 0)
					continue;
				if (l_Collider.Hit(ray, out float l_Distance) && l_Distance <= maxDistance)
					l_Hits.Add(new RaycastHit { collider = l_Collider, distance = l_Distance, point = ray.GetPoint(l_Distance) });
			}
			// Unity returns RaycastAll hits in no set order, so this sorting is particular to the
			// stub.
			l_Hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l_Hits.ToArray();
		}
	}
}
