// Stand-in for UnityEngine.Rigidbody: holds the body's state; no simulation moves it.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		// Only impulses are applied (they change velocity at once, unit mass); continuous forces need a simulation.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic && mode == ForceMode.Impulse)
				velocity += force;
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic && mode == ForceMode.Impulse)
				angularVelocity += torque;
		}

		// A body at rest sleeps; with no simulation, one that was pushed never comes back to rest.
		public bool IsSleeping() => velocity == Vector3.zero && angularVelocity == Vector3.zero;
	}
}
