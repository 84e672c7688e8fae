/*
 * Replay shots taken from camera nodes in a per-car-type prefab that is parented to the car body.
 * Activation picks one named child node from the tutorial mode, the slide direction and a random
 * roll. UpdateImpl then copies the node's rotation, and UpdateCollisionDetect copies its position
 * to the main camera.
 */
using UnityEngine;

public class CameraNode : CameraBase
{
	GameObject m_replayNodes = null;
	Transform m_currentTransform = null;
	// Use this for initialization
	protected override void StartImpl() 
	{
        // The prefab name comes from the car type; it is placed at zero local offset so its nodes
        // move with the body.
        m_replayNodes = Instantiate(Resources.Load(CAR_SPECS.GetCarCameraName(this.m_car.CarType))) as GameObject;
        m_replayNodes.transform.parent = m_car.Body;
        m_replayNodes.transform.localPosition = Vector3.zero;
        m_replayNodes.transform.localRotation = Quaternion.identity;
	}
	
	protected override void UpdateImpl()
	{
		// m_currentTransform is only set in OnActivateImpl, so activation must come before
		// updates.
		Camera.main.transform.rotation = m_currentTransform.rotation;
	}
	
	protected override Vector3 GetGoalPosition()
	{
		return m_currentTransform.position;
	}
	
	protected override void UpdateCollisionDetect(float speed)
	{
		Camera.main.transform.position = GetGoalPosition();
	}

    protected override void OnActivateImpl()
    {
        if (!QUALITY_SPECS.HasVolumetricConeLight(false))
        {
            m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/Follow"));
        }

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
        {
            // The tutorial always uses the same shot.
            m_currentTransform = m_replayNodes.transform.Find("camera4");
        }
        else
        {
            // Integer Random.Range gives 0 to 99: below 33, 33 to 65, and 66 to 99 split the three
            // shots roughly evenly. A negative slide sign chooses among camera5, camera3 and
            // camera2.
            int shotRandom = Random.Range(0, 100);
            if (m_car.SlideSign < 0)
            {
                if (shotRandom < 33)
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera5");
                }
                else if (shotRandom < 66)
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera3");
                }
                else
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera2");
                }
            }
            else
            {
                if (shotRandom < 33)
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera4");
                }
                else if (shotRandom < 66)
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera6");
                }
                else
                {
                    m_currentTransform = m_replayNodes.transform.Find("camera1");
                }
            }
        }

        // Every node shot uses a fixed 60-degree field of view.
        Camera.main.fieldOfView = 60;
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
