// Stand-in for UnityEngine.Camera: a perspective projection from the camera's transform onto the Screen.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float k_NearClipPlane = 0.3f;

		// Vertical, in degrees.
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Camera l_Camera in Resources.FindObjectsOfTypeAll<Camera>())
				{
					if (l_Camera != null && l_Camera.isActiveAndEnabled && l_Camera.CompareTag("MainCamera"))
						return l_Camera;
				}
				return null;
			}
		}

		float HalfHeight => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		static float Aspect => (float)Screen.width / Screen.height;

		// z of the result is the depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l_Local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float l_H = l_Local.z * HalfHeight;
			return new Vector3((l_Local.x / (l_H * Aspect) + 1f) * 0.5f * Screen.width, (l_Local.y / l_H + 1f) * 0.5f * Screen.height, l_Local.z);
		}

		// position.z is the depth along the camera's forward.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float l_H = position.z * HalfHeight;
			Vector3 l_Local = new Vector3((position.x / Screen.width * 2f - 1f) * l_H * Aspect, (position.y / Screen.height * 2f - 1f) * l_H, position.z);
			return transform.position + transform.rotation * l_Local;
		}

		// From the near clip plane through the screen point.
		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 l_Origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, k_NearClipPlane));
			return new Ray(l_Origin, l_Origin - transform.position);
		}
	}
}
