/*
 * Rear-view camera placed ahead of the car by fixed offsets along the car's own axes, aimed back
 * at a point just above the car. UpdateImpl rebuilds it on each call, and collision detection does
 * nothing.
 */
using UnityEngine;

public class CameraLookBack : CameraBase
{
	public float m_rightOffset = 0.0f;
	public float m_forwardOffset = 11.36f;
	public float m_upOffset = 3.8f;
	public float m_rotateAngleY = 3.1416f;
	public float m_rotateAngleX = 0.19f;
	public float m_YOffset = 0.5f;

	// Use this for initialization
	protected override void StartImpl() 
	{
		// iPhone 5 layouts aim a full unit above the car, while every other layout uses 0.5.
		if(CONST.GAME_UI == UIType.UIIphone5
		   || CONST.GAME_UI == UIType.UIIphone5Retina)
			m_YOffset = 1;
		else if(CONST.GAME_UI == UIType.UIIpad
		        || CONST.GAME_UI == UIType.UIIpadRetina)
			m_YOffset = 0.5f;
		else 
			m_YOffset = 0.5f;
	}

	protected override void UpdateImpl()
	{	
		Camera.main.transform.rotation = m_car.transform.rotation;
		
		Camera.main.transform.RotateAround( m_car.transform.right, m_rotateAngleX);
		Camera.main.transform.RotateAround( m_car.transform.up, m_rotateAngleY);
		Camera.main.transform.position = GetGoalPosition();
		// The final LookAt sets the view direction from the goal position to the raised aim point.
		Camera.main.transform.LookAt(m_car.transform.position + m_car.transform.up * m_YOffset);
	}
	
	protected override Vector3 GetGoalPosition()
	{
		// With the defaults, this is 11.36 units along the car's forward and 3.8 units up.
		return m_car.transform.position
			+ m_car.transform.right * m_rightOffset
				+ m_car.transform.forward * m_forwardOffset
				+ m_car.transform.up * m_upOffset;
	}
	
	protected override void UpdateCollisionDetect(float speed)
	{
	}

    protected override bool HasLensFlares()
    {
        return true;
    }

    protected override bool HasVolumetricLight()
    {
        return false;
    }
}
