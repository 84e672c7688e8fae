// Stand-in for the Unity engine: Rigidbody, RigidbodyInterpolation, ForceMode (no physics is simulated: a body
// keeps the values set on it; forces change nothing; position and rotation are its transform's).
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public class Rigidbody : Component
	{
		bool m_sleeping;

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7f;
		public float sleepVelocity = 0.14f;
		public float sleepAngularVelocity = 0.14f;
		public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// Forces act only through a physics step, and there is none here.
		public void AddForce(Vector3 force) { m_sleeping = false; }
		public void AddForce(Vector3 force, ForceMode mode) { m_sleeping = false; }
		public void AddTorque(Vector3 torque) { m_sleeping = false; }
		public void AddTorque(Vector3 torque, ForceMode mode) { m_sleeping = false; }

		// A sleeping body is at rest.
		public void Sleep() { m_sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; }
		public bool IsSleeping() { return m_sleeping; }
	}
}
