// Stand-in for the Unity engine's physics (UnityEngine.Collider, Collision, Rigidbody, Physics): every
// collider is a sphere around its object; the engine stand-in moves bodies and sends the contacts.
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		public bool isTrigger;

		internal bool Touches (Vector3 center, float otherRadius) => Vector3.Distance (transform.position, center) <= radius + otherRadius;
	}

	public class Collision
	{
		public readonly Collider collider;

		internal Collision (Collider collider) { this.collider = collider; }

		public GameObject gameObject => collider.gameObject;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		public void MoveRotation (Quaternion rotation) => transform.rotation = rotation;

		// The push of one fixed step on a unit mass, falling off to nothing at the radius.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			if (isKinematic || away == Vector3.zero || away.magnitude > explosionRadius)
				return;
			velocity += away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius) * Engine.FrameTime);
		}
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			Engine.Components<Collider> ().Where (c => c.enabled && c.Touches (position, radius)).ToArray ();
	}
}
