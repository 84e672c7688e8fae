/*
 * Camera held near the car's front-right wheel: the goal is the wheel position plus offsets along
 * the car's axes, and the rotation is the car's rotation turned about world up by m_rotateAngle.
 */
using UnityEngine;

public class CameraWheel : CameraBase
{
	public eCarWheel m_wheel = eCarWheel.wheel_fr;

	Transform m_wheelTransform = null;

	public float m_rightOffset = 1.79f;
	public float m_forwardOffset = -8.2f;
	public float m_upOffset = 0.23f;
	public float m_rotateAngle = 12.33f;

	// Use this for initialization
	protected override void StartImpl() 
	{
		// The wheel transform is looked up once at start.
		m_wheelTransform = m_car.GetWheelTransform(eCarWheel.wheel_fr);
	}

	protected override void UpdateImpl()
	{	
		Camera.main.transform.rotation = m_car.transform.rotation;

		Camera.main.transform.RotateAround(Vector3.up, m_rotateAngle);
	}

	protected override Vector3 GetGoalPosition()
	{
		// With the defaults, this is 1.79 units right, 8.2 behind and 0.23 up from the wheel.
		return m_wheelTransform.position
			+ m_car.transform.right * m_rightOffset
				+ m_car.transform.forward * m_forwardOffset
				+ m_car.transform.up * m_upOffset;
	}

    protected override bool HasLensFlares()
    {
        return false;
    }

    protected override bool HasVolumetricLight()
    {
        return true;
    }
}
