using UnityEngine;

/// <summary>
/// Added to an in-game car body that has a driver: turns the steering wheel object of the body
/// (if it has one) with the car's steer. The hand movement on gear changes is the driver model's
/// animation and has no part in this script.
/// </summary>
public class DriverController : MonoBehaviour
{
	// Wheel angle at full steer, in degrees.
	private const float MAX_WHEEL_ANGLE = 90f;
	// How fast the wheel follows the steer.
	private const float WHEEL_SPEED = 10f;

	private static string STEERING_WHEEL_NAME = "steering_wheel";

	private carBase m_car;
	private Transform m_steeringWheel;
	private Quaternion m_wheelRestRotation = Quaternion.identity;
	private float m_wheelAngle;

	void Start()
	{
		// The body is a child of the car object that holds the carBase.
		Transform t = transform;
		while (t != null && m_car == null)
		{
			m_car = t.GetComponent<carBase>();
			t = t.parent;
		}

		GameObject wheel = GameUtil.FindChildByName(gameObject, STEERING_WHEEL_NAME);
		if (wheel != null)
		{
			m_steeringWheel = wheel.transform;
			m_wheelRestRotation = m_steeringWheel.localRotation;
		}
	}

	void Update()
	{
		if (m_car == null || m_steeringWheel == null || Time.timeScale == 0f)
		{
			return;
		}

		float target = Mathf.Clamp(m_car.Steer, -1f, 1f) * MAX_WHEEL_ANGLE;
		m_wheelAngle = Mathf.Lerp(m_wheelAngle, target, Mathf.Clamp01(Time.deltaTime * WHEEL_SPEED));

		m_steeringWheel.localRotation = m_wheelRestRotation * Quaternion.Euler(0f, 0f, -m_wheelAngle);
	}
}
