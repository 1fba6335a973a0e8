// Stand-in for UnityEngine.Collision (made by the host or a test to send OnCollisionEnter).
namespace UnityEngine
{
	public class Collision
	{
		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; }
	}
}
