// Stand-in for the Unity engine: Physics and RaycastHit. No physics is simulated. Casts test the enabled box colliders
// of the scene's active objects on the layers of the mask (the only shapes with geometry here); a cast that starts
// inside a box does not hit it, as in the engine. A sphere cast tests its centre line.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public sealed class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length <= 0f)
			{
				return false;
			}
			Vector3 dir = direction / length;
			bool found = false;
			foreach (BoxCollider box in EngineHost.FindComponents<BoxCollider>())
			{
				if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				float enter;
				Vector3 normal;
				if (HitBox(box, origin, dir, out enter, out normal) && enter <= distance && (!found || enter < hitInfo.distance))
				{
					found = true;
					hitInfo.distance = enter;
					hitInfo.point = origin + dir * enter;
					hitInfo.normal = normal;
					hitInfo.collider = box;
				}
			}
			return found;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(origin, direction, out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		// The ray against the box in the box's own space (slabs); enter is the world distance to the face it enters.
		static bool HitBox(BoxCollider box, Vector3 origin, Vector3 dir, out float enter, out Vector3 normal)
		{
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(origin);
			Vector3 d = t.InverseTransformPoint(origin + dir) - o;
			Vector3 min = box.center - box.size * 0.5f;
			Vector3 max = box.center + box.size * 0.5f;
			enter = 0f;
			normal = Vector3.zero;
			float exit = float.MaxValue;
			int axis = -1;
			float side = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i];
				float t2 = (max[i] - o[i]) / d[i];
				float near = Mathf.Min(t1, t2);
				if (near > enter)
				{
					enter = near;
					axis = i;
					side = t1 < t2 ? -1f : 1f;
				}
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
				if (enter > exit)
				{
					return false;
				}
			}
			if (axis < 0)
			{
				return false;
			}
			Vector3 local = Vector3.zero;
			local[axis] = side;
			normal = t.TransformDirection(local);
			return true;
		}
	}
}
