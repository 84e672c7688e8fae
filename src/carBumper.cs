/*
 * Simulates a bumper that collects collision damage on its left or right side, hangs and swings on
 * a damped spring from the opposite end, and finally falls off as a loose physics body. The State
 * setter installs a matching pair of init and update delegates and runs the init at once; Update
 * then calls the update delegate every frame while time is running and m_car is assigned.
 * OnCollision only adds to the damage counters, and the update delegates read those counters to
 * pick the next state. BumperMesh must be assigned before State is set, because the setter
 * installs no delegates without a mesh. The static m_lastBrokenTime is shared by every bumper, so
 * breaks are spaced out across the whole scene.
 */
using System;
using UnityEngine;

public class carBumper : MonoBehaviour
{
	public static string FRONTBUMPERNAME = "FrontBumper";
	public static string REARBUMPERNAME = "RearBumper";

	/// <summary>
	/// Front thresholds: one side's damage must pass DAMAGED_MIN to start hanging; total damage
	/// must pass DAMAGED_MAX, together with the spring, slide and speed limits, before the bumper
	/// can fall.
	/// </summary>
	private const float FRONT_DAMAGED_MIN = 30.0f;
	private const float FRONT_DAMAGED_MAX = 90.0f;
	private const float FRONT_SLIDE_FALLING = 20.0f;
	private const float FRONT_SPEED_FALLING = 30.0f;
	private const float FRONT_SPRING_FALLING = 30.0f;
	
	/// <summary>
	/// Rear counterparts of the front thresholds, chosen when m_isBackBumper is true.
	/// </summary>
	private const float REAR_DAMAGED_MIN = 25.0f;
	private const float REAR_DAMAGED_MAX = 55.0f;
	private const float REAR_SLIDE_FALLING = 20.0f;
	private const float REAR_SPEED_FALLING = 30.0f;
	private const float REAR_SPRING_FALLING = 30.0f;
	
	/// <summary>
	/// Extra spring push when both the speed rate and the slide rate in UpdateSpring reach 1.
	/// </summary>
	private const float MAXIMUM_SPRING_FORCE = 10.26f;

	private const float restLength = 0.0f;
	/// <summary>
	/// Spring velocity is multiplied by damping on every step, and k is the stiffness acting on
	/// curPos.
	/// </summary>
	private const float damping = 0.99f;
	private const float k = 2.0f;

	/// <summary>
	/// Delays in seconds, scaled by Time.timeScale when compared with Time.time; the global delay
	/// applies across all bumpers.
	/// </summary>
	private const float m_brokenDelay = 1.0f;
	private const float m_globalBrokenDelay = 4.0f;

	/// <summary>
	/// Constant push magnitude; the damaged inits set gravitySpring to its negative, so the force
	/// term -gravitySpring adds +6.5.
	/// </summary>
	private const float gravSpring = 6.5f;
	/// <summary>
	/// Bounds for each hit's damage in OnCollision; the maximum is also the car-to-bumper distance
	/// UpdateBroken checks.
	/// </summary>
	public static float MIN_BUMPER_COLLISION_MAGNITUDE = 7.5f;
	public static float MAX_BUMPER_COLLISION_MAGNITUDE = 15.0f;
	
	private float gravitySpring = -0.05f;
	private float mass = 1.0f;
	
	public bool m_isBackBumper = false;
	/// <summary>
	/// Chooses the spin direction in UpdateSpring and records which side was hit first.
	/// </summary>
	public bool m_isLeftDamaged = false;

	private float m_brokenDelayTime;
	
	/// <summary>
	/// Static, so one bumper breaking delays every other bumper's break by m_globalBrokenDelay.
	/// </summary>
	private static float m_lastBrokenTime = 0.0f;

	public carBase m_car = null;	// For Collider Destroy

	private eBumperState m_state = eBumperState.None;

	private float m_leftDamage = 0.0f;
	private float m_rightDamage = 0.0f;
	/// <summary>
	/// Running total fed by every hit; it is seeded from the first damaged side's counter when the
	/// bumper starts hanging.
	/// </summary>
	private float m_damageToMax = 0.0f;

	/// <summary>
	/// Spring state: curPos is kept in -3..8, and a hundredth of it is applied as the hanging
	/// rotation.
	/// </summary>
	private float curPos = 0.0f;
	private float vel = 0.0f;

	private Transform m_leftNode = null;
	private Transform m_rightNode = null;
	private Transform m_bumperMesh = null;
	/// <summary>
	/// The node on the undamaged side that the mesh is reparented to and that pivots while the
	/// bumper hangs.
	/// </summary>
	private Transform m_damagedNodePtr = null;

	private bool m_didFlagSwitch = false;
	private Vector3 m_originalPosition = Vector3.zero;
	/// <summary>
	/// Saved by InitBroken so InitNone can put the detached bumper back under the car.
	/// </summary>
	private Transform m_originalParent = null;

	private InitDel m_InitDel = null;
	private UpdateDel m_UpdateDel = null;
	
	//
	// ACCESSORS
	//

	public eBumperState State
	{
		get { return m_state; }
		set 
		{ 
			// Each assignment reruns the init, even if the state is unchanged.
			m_state = value;
			if (!m_bumperMesh) return;	// No Mesh ?  No initialization :{
			switch (m_state)
			{
				case eBumperState.None:
				{
					m_InitDel = InitNone;
					m_UpdateDel = UpdateNone;
				}
				break;
				case eBumperState.DamagedLeft:
				{
					m_InitDel = InitDamagedLeft;
					m_UpdateDel = UpdateDamaged;
				}
				break;
				case eBumperState.DamagedRight:
				{
					m_InitDel = InitDamagedRight;
					m_UpdateDel = UpdateDamaged;
				}
				break;
				case eBumperState.BrokenDelay:
				{
					m_InitDel = InitBrokenDelay;
					m_UpdateDel = UpdateBrokenDelay;
				}
				break;
				case eBumperState.Broken:
				{
					m_InitDel = InitBroken;
					m_UpdateDel = UpdateBroken;
				}
				break;
			}
			
			if (m_InitDel != null)
			{
				m_InitDel();
			}
		}
	}
	
	public Transform LeftNode
	{
		get { return m_leftNode; }
		set { m_leftNode = value; }
	}

	public Transform RightNode
	{
		get { return m_rightNode; }
		set { m_rightNode = value; }
	}

	public Transform DamagedNode
	{
		get { return m_damagedNodePtr; }
	}

	public Transform BumperMesh
	{
		get { return m_bumperMesh; }
		set 
		{ 
			m_bumperMesh = value;
			if (m_bumperMesh != null)
			{
				// Captured so InitNone can restore the mesh's resting position after it has been
				// moved to a node.
				m_originalPosition = m_bumperMesh.transform.localPosition;
			}
		}
	}

	//
	// Normal STATES
	//

	public void InitNone()
	{
		// A rigidbody exists only after InitBroken, so this branch undoes the broken state by
		// removing the added collider and body and reattaching to the saved parent.
		if (gameObject.rigidbody != null)
		{	
			UnityEngine.Object.Destroy(m_bumperMesh.gameObject.GetComponent(typeof(BoxCollider)));
			UnityEngine.Object.Destroy(gameObject.rigidbody);
			transform.parent = m_originalParent;
		}

		m_bumperMesh.transform.parent = transform;
		m_bumperMesh.transform.localRotation = Quaternion.identity;
		m_bumperMesh.transform.localPosition = m_originalPosition;
		if (m_damagedNodePtr)
		{
			m_damagedNodePtr.localRotation = Quaternion.identity;
			m_damagedNodePtr = null;
		}
		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		
		m_leftDamage = 0.0f;
		m_rightDamage = 0.0f;
		m_damageToMax = 0.0f;
	}

	public void UpdateNone()
	{
		// Left is tested first, so left wins when both sides pass the limit. Example for a front
		// bumper: two 15-point hits give 30, which is not above 30; a third hit gives 45 and
		// switches to DamagedLeft.
		if (m_leftDamage > (m_isBackBumper ? REAR_DAMAGED_MIN : FRONT_DAMAGED_MIN))
		{
			State = eBumperState.DamagedLeft;
		}
		else if (m_rightDamage > (m_isBackBumper ? REAR_DAMAGED_MIN : FRONT_DAMAGED_MIN))
		{
			State = eBumperState.DamagedRight;
		}
	}

	//
	// DAMAGED LEFT/RIGHT STATES
	//
	
	public void InitDamagedLeft()
	{
		m_isLeftDamaged = true;
		// Left side damaged, so the mesh hangs from the right node and swings about it.
		m_bumperMesh.transform.parent = m_rightNode.transform;
		m_damagedNodePtr = m_rightNode;
		m_damageToMax = m_leftDamage;
		gravitySpring = -gravSpring;
		vel = 0.0f;
	}

	public void InitDamagedRight()
	{
		m_isLeftDamaged = false;
		m_bumperMesh.transform.parent = m_leftNode.transform;
		m_damagedNodePtr = m_leftNode;
		m_damageToMax = m_rightDamage;
		gravitySpring = -gravSpring;
		vel = 0.0f;
	}

	public void UpdateDamaged()
	{
		UpdateSpring();
		// All four limits must hold at once: total damage, spring speed above 30, slide above 20,
		// and MySpeed above 15 (twice MySpeed above 30).
		if (m_damageToMax > (m_isBackBumper ? REAR_DAMAGED_MAX : FRONT_DAMAGED_MAX))
		{
			if (Mathf.Abs(vel) > (m_isBackBumper ? REAR_SPRING_FALLING : FRONT_SPRING_FALLING))
			{
				if (m_car.SlideSpeed > (m_isBackBumper ? REAR_SLIDE_FALLING : FRONT_SLIDE_FALLING))
				{
					if (m_car.MySpeed * 2.0f > (m_isBackBumper ? REAR_SPEED_FALLING : FRONT_SPEED_FALLING))
					{
						State = eBumperState.BrokenDelay;
					}
				}
			}
		}
	}

	//
	//  SPRING MANAGMENT
	// 
	
	private void UpdateSpring()
	{
		// Resetting the node to the bumper's rotation each frame makes the rotation below an
		// absolute offset rather than one that builds up.
		m_damagedNodePtr.eulerAngles = transform.eulerAngles;

		// Both rates are normalised by the front speed limit of 30: MySpeed 15 gives 0.5, and with
		// slide 30 the drive term is 0.5 × 1 × 10.26 = 5.13.
		float speedRate = Mathf.Clamp(m_car.MySpeed,0.0f,FRONT_SPEED_FALLING) / FRONT_SPEED_FALLING;
		float slideRate = Mathf.Clamp(m_car.SlideSpeed,0.0f,FRONT_SPEED_FALLING) / FRONT_SPEED_FALLING;
		
		// With no drive the push is +6.5, so the spring settles where -2·curPos + 6.5 = 0, which
		// is curPos 3.25.
		float force = -curPos * k - gravitySpring + speedRate * Mathf.Abs(slideRate) * MAXIMUM_SPRING_FORCE;	// F = -kX - B dX/dT
		
		vel = Mathf.Clamp(damping * (vel + force / mass),-100.0f,100.0f);
		// Dividing by timeScale turns the scaled delta back into real time, so the swing keeps the
		// same speed at any time scale.
		curPos = curPos + vel * Time.deltaTime / Time.timeScale;
		curPos = Mathf.Clamp(curPos,-3.0f,8.0f);

		// Rotate
		m_damagedNodePtr.RotateAround(m_isLeftDamaged ? m_damagedNodePtr.forward : - m_damagedNodePtr.forward, curPos / 100.0f);
	}

	//
	//  BROKEN DELAY BEFORE BROKEN STATE
	//

	public void InitBrokenDelay()
	{
		// With timeScale 2 the deadline is 2 game seconds ahead, which is one real second.
		m_brokenDelayTime = Time.time + m_brokenDelay * Time.timeScale;
	}

	public void UpdateBrokenDelay()
	{
		UpdateSpring();
		// Both the bumper's own delay and the shared gap since the last break must pass; the
		// spring keeps swinging while this waits.
		if (Time.time > m_brokenDelayTime && Time.time > m_lastBrokenTime + m_globalBrokenDelay * Time.timeScale)
		{
			State = eBumperState.Broken;
			// Stamped after the state change, so this bumper's break starts the next global wait.
			m_lastBrokenTime = Time.time;
		}
	}

	//
	// BROKEN STATE
	//
	
	public void InitBroken()
	{

		// A brisé le pare-choc
		m_originalParent = transform.parent;
		// Moving under the car root's parent stops the bumper from following the car.
		transform.parent = transform.root.parent;
		
		m_didFlagSwitch = false;
		// Layer 27 is set here and replaced by layer 20 in UpdateBroken.
		m_bumperMesh.gameObject.layer = 27;
		
		m_bumperMesh.gameObject.AddComponent(typeof(BoxCollider));
		

		gameObject.AddComponent(typeof(Rigidbody));
		
		gameObject.rigidbody.mass = 4.0f;
		
		gameObject.rigidbody.drag = 1.0f;
		gameObject.rigidbody.angularDrag = 1.0f;
		gameObject.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		gameObject.rigidbody.useGravity = true;
		
		
	}
	
	public void UpdateBroken()
	{
		if (!m_didFlagSwitch)
		{
			// The maximum collision magnitude (15) doubles as the distance at which the loose
			// bumper's layer is switched.
			if ((m_car.transform.position - transform.position).magnitude > MAX_BUMPER_COLLISION_MAGNITUDE)
			{
				m_bumperMesh.gameObject.layer = 20;
			}
		}
	}
	
	//
	// Utility
	//
	
	private void Start()
	{
		// Installs the None delegates and clears damage; this does nothing if BumperMesh is still
		// unset.
		State = eBumperState.None;
	}
	
	private void Update()
	{
		// The update delegates dereference m_car, so nothing runs without it.
		if ((Time.timeScale == 0) || (m_car == null)) return;

		if ((m_UpdateDel != null) && (m_bumperMesh != null))
		{
			m_UpdateDel();
		}
	}
	
	/// <summary>
	/// This is not a Unity message name, so it runs only when another component calls it.
	/// </summary>
	public void OnCollision(Collision collision)
	{
		if ((m_bumperMesh == null) || (collision.contacts.Length == 0)) return;

		// Example: a relative speed of 3 counts as 7.5, and a relative speed of 40 counts as 15.
		float magn = Mathf.Clamp(collision.relativeVelocity.magnitude,MIN_BUMPER_COLLISION_MAGNITUDE,MAX_BUMPER_COLLISION_MAGNITUDE);

		// Uses only the first contact point; a negative projection on the car's right axis means
		// the hit is on the left.
		if (Vector3.Dot(m_car.transform.right,collision.contacts[0].point - m_car.transform.position) < 0)
		{
			// LEFT
			m_leftDamage += magn;
		}
		else
		{
			// RIGHT
			m_rightDamage += magn;
		}

		m_damageToMax += magn;
	}
	
	//
	// Delegates
	//
	
	private delegate void InitDel();
	private delegate void UpdateDel();
}
