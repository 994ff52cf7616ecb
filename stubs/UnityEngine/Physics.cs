// Stand-in for the Unity engine's physics: colliders hold their shape; a ray cast hits nothing
// (there is no pointer: the host hands taps to the game's input elements).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit (); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask) { hit = new RaycastHit (); return false; }
		public static RaycastHit[] RaycastAll (Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
	}
}
