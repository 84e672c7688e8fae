// Stand-in for the Unity engine: Collider, BoxCollider, MeshCollider, PhysicMaterial, Collision, ContactPoint
// (no physics is simulated: colliders keep their settings).
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { name = ""; }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	// Made only by the physics engine, so never here; it keeps what it is given.
	public class Collision
	{
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody;
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];

		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
