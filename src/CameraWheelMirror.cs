/*
 * Companion wheel camera using the same front-right wheel transform, with a negative right offset
 * that puts it 3.33 units to the car's left of that wheel. The rotation is the car's rotation
 * turned about world up by m_rotateAngle.
 */
using UnityEngine;

public class CameraWheelMirror : CameraBase
{
	public eCarWheel m_wheel;
	Transform m_wheelTransform = null;
	
	public float m_rightOffset = -3.33f;
	public float m_forwardOffset = -7.26f;
	public float m_upOffset = 0.23f;
	public float m_rotateAngle = 12.63f;
	
	// Use this for initialization
	protected override void StartImpl()
	{
		m_wheelTransform = m_car.GetWheelTransform(eCarWheel.wheel_fr);
	}
	
	protected override void UpdateImpl()
	{	
		Camera.main.transform.rotation = m_car.transform.rotation;
		Camera.main.transform.RotateAround(Vector3.up, m_rotateAngle);
	}
	
	protected override Vector3 GetGoalPosition()
	{
		// The offsets are taken along the car's axes, not the wheel's, so wheel spin does not
		// rotate the view.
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
