/*
 * Gives player-following cameras a shared lifecycle. Awake fetches the player car from
 * GameController and calls AwakeImpl only if one was found, and Start forwards to StartImpl. Each
 * LateUpdate, and only while IsActive is true, the subclass moves the camera in UpdateImpl.
 * UpdateCollisionDetect then sphere-casts from the car toward the goal position and smooths an
 * offset that keeps Camera.main clear of layer-30 geometry, and the car's flare fade is updated
 * last. Turning IsActive on or off runs activation hooks for field of view and lights, and
 * deactivation clears the offset.
 */
using UnityEngine;

public abstract class CameraBase : MonoBehaviour {
	
	protected bool m_isActive;
	protected carBase m_car;
	
	public bool IsActive
	{
		get
		{
			return m_isActive;
		}
		set
		{
			// OnDeactivate runs only on a true-to-false change, before the flag flips; OnActivate
			// runs on every set to true, even when already active.
			if (!value && m_isActive)
				OnDeactivate();
			
			m_isActive = value;
			
			if (m_isActive)
				OnActivate();
		}
	}
		
	private void Awake()
	{
		m_car = GameController.GetInstance().GetPlayer();
		// Without a player car the log names this object and AwakeImpl is skipped.
		if (m_car == null)
		{
			Debug.LogError("Cannot find car in this game object!", gameObject);
			return;
		}
		
		AwakeImpl();
	}
	
	protected void Start()
	{
		StartImpl();
	}
	
	private void LateUpdate()
	{
		if (!IsActive)
			return;
		
		UpdateImpl();
		// Runs after UpdateImpl and overwrites Camera.main's position with goal position plus the
		// smoothed offset; 20 is the base smoothing speed.
		UpdateCollisionDetect(20.0f);
		m_car.UpdateFlareFade();
	}
	
	protected abstract void StartImpl();
	protected abstract void UpdateImpl();
	protected abstract bool HasLensFlares();
	protected abstract bool HasVolumetricLight();
	protected abstract Vector3 GetGoalPosition();
	
	protected Vector3 m_realPos = Vector3.zero;
	protected Vector3 m_lastGoalPos = Vector3.zero;
	protected Vector3 m_posOffset = Vector3.zero;
	protected Vector3 m_lastPosOffset = Vector3.zero;
	protected RaycastHit m_hitInfo;
	
	protected virtual void UpdateCollisionDetect(float speed)
	{
		const float radius = 1.5f;
		Vector3 camPos = GetGoalPosition();
		Vector3 d1 = m_car.transform.position - camPos;
		// d2 also subtracts the car's velocity from the look-back direction; the second cast runs
		// only if the first misses, and it reuses the length of d1.
		Vector3 d2 = m_car.transform.position - camPos + m_car.rigidbody.velocity;
		float distance = d1.magnitude;
		Vector3 dir = Vector3.zero;
		// Both casts start at the car and sweep a 1.5 radius sphere back toward the camera,
		// testing layer 30 only.
		if (Physics.SphereCast(m_car.transform.position, radius, -d1, out m_hitInfo, distance, 1 << 30)
			|| Physics.SphereCast(m_car.transform.position, radius, -d2, out m_hitInfo, distance, 1 << 30))
		{
			// A normal within 60 degrees of vertical counts as floor or ceiling; the camera is
			// pulled along the car line to the hit distance, e.g. distance 10 and hit at 4 gives
			// dir = 0.6 * d1, leaving it 4 units from the car.
			if (Mathf.Abs(Vector3.Dot(m_hitInfo.normal, Vector3.down)) > 0.5f)
			{
				dir = d1 - d1 / distance * m_hitInfo.distance;
			}
			else
			{
				// Against a wall the camera moves to the hit point, pushed out along the normal by
				// the unswept length, and smoothing slows to a fifth (20 becomes 4).
				dir = m_hitInfo.point - camPos + m_hitInfo.normal * Mathf.Abs(distance - m_hitInfo.distance);
				speed /= 5;
			}
		}
		
		// With no hit dir stays zero, so the offset decays back toward zero.
		m_posOffset = SmoothApproach(m_posOffset, m_lastPosOffset, dir, speed);
		m_lastPosOffset = m_posOffset;
		Camera.main.transform.position = GetGoalPosition() + m_posOffset;
	}
	
	private void OnActivate()
	{
		Camera.main.fieldOfView = 30;
		m_car.ActivateHeadLightLensFlares(HasLensFlares());
		m_car.ActivateVolumetricLight(HasVolumetricLight());
		// When this quality check returns false, the car's light system switches to the NoOffset
		// shader looked up by name.
		if (!QUALITY_SPECS.HasVolumetricConeLight(false))
			m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/NoOffset"));
		OnActivateImpl();
	}
	
	private void OnDeactivate()
	{
		// Clearing both values keeps SmoothApproach from resuming from a stale offset on the next
		// activation.
		m_posOffset = Vector3.zero;
		m_lastPosOffset = Vector3.zero;
		OnDeactivateImpl();
	}
	
	/// <summary>
	/// Exponential follow of a moving target: t = deltaTime * speed and gaps shrink by exp(-t); for
	/// a still target at deltaTime 0.02 and speed 20, t = 0.4 and about 67% of the gap remains.
	/// Zero deltaTime returns the target and avoids dividing by zero.
	/// </summary>
	protected static Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
	{
		if (Time.deltaTime == 0) return targetPosition;
		float t = Time.deltaTime * speed;
		Vector3 v = (targetPosition - pastTargetPosition) / t;
		Vector3 f = pastPosition - pastTargetPosition + v;
		return targetPosition - v + f * Mathf.Exp(-t);
	}

	protected virtual void AwakeImpl()
	{
	}

	protected virtual void OnActivateImpl()
	{
	}

	protected virtual void OnDeactivateImpl()
	{
	}
}
