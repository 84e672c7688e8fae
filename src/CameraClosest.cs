/*
 * Turns scene objects tagged "replayCam" into a ring of fixed viewpoints and each frame snaps
 * Camera.main to the one nearest the player car, then aims it just above the car. StartImpl sorts
 * the tagged objects by name, adds a ReplayCamera to each, links them cyclically and starts at the
 * first. The base collision pass is switched off, so the chosen viewpoint alone sets the camera
 * position. Lens flares and volumetric light are requested whenever it activates.
 */
using UnityEngine;
using System;

public class CameraClosest : CameraBase
{
	private GameObject[] m_cameras;
	private ReplayCamera[] m_replayCameras;
	
	private float			m_lockTime;
	private const float 	m_lockTotalTime = 1.33f;
	
	public float m_upOffset = 2;
	
	private Vector3 m_lockPosition = Vector3.zero;
	
	private float m_initNear = 0.3f;
	
	protected override void StartImpl()
	{
		m_cameras = GameObject.FindGameObjectsWithTag("replayCam");
		// Culture-sensitive name comparison fixes the ring order.
		Array.Sort(m_cameras, CompareObjNames);
		
		int idx = 0;
		m_replayCameras = new ReplayCamera[m_cameras.Length];
		foreach(GameObject obj in m_cameras)
		{
			m_replayCameras[idx++] = obj.AddComponent<ReplayCamera>();
		}
		idx = 0;
		foreach(ReplayCamera replayCamera in m_replayCameras)
		{
			// Links wrap around: with 3 cameras, index 0 gets previous 2 and next 1; a single
			// camera links to itself both ways.
			replayCamera.PreviousCamera = m_replayCameras[idx-1<0?m_replayCameras.Length-1:idx-1];
			replayCamera.NextCamera = (m_replayCameras[idx+1>=m_replayCameras.Length?0:idx+1]);
			idx++;
		}
		
		// Needs at least one replayCam-tagged object; the first by name gives the opening view.
		Camera.main.transform.position = m_replayCameras[0].transform.position;
		Camera.main.transform.rotation = m_replayCameras[0].transform.rotation;
	}

	protected override bool HasLensFlares()
	{
		return true;
	}

	protected override bool HasVolumetricLight()
	{
		return true;
	}
	
	protected override void UpdateImpl()
	{
		// In tutorial mode the camera keeps its current viewpoint and only re-aims.
		if (GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial)
			SetClosestCamera(GetClosestReplayCamera());
		
        // The look target is lifted along the car's own up axis by m_upOffset, 2 units by default.
        Camera.main.transform.LookAt(m_car.transform.position + m_car.transform.up * m_upOffset);
	}
	
	protected virtual void OnActivateImpl()
	{
		m_initNear = Camera.main.nearClipPlane;
	}
	
	protected override void OnDeactivateImpl()
	{
	}
	
	public bool IsCarTooClose()
	{
		// True when the car lies within 20 degrees of straight below the camera.
		return Vector3.Angle(Vector3.down, (m_car.transform.position - Camera.main.transform.position).normalized) < 20;
	}
	
	/// <summary>
	/// Left empty so the base offset never moves this camera away from its viewpoint.
	/// </summary>
	protected override void UpdateCollisionDetect(float speed)
	{
	}
	
	protected override Vector3 GetGoalPosition()
	{
		return GetClosestReplayCamera().transform.position;
	}
	
	private int CompareObjNames(GameObject x, GameObject y)
	{
		return x.name.CompareTo(y.name);
	}
	
	private void SetClosestCamera(ReplayCamera closestCamera)
	{
		Camera.main.transform.position = closestCamera.transform.position;
		Camera.main.transform.rotation = closestCamera.transform.rotation;
	}
	
	public void SetClosestTransform(Transform t)
	{
		Camera.main.transform.position = t.position;
		Camera.main.transform.rotation = t.rotation;
	}
	
	public ReplayCamera GetClosestReplayCamera()
	{
		float closestDist = 999999.0f;
		return GetClosestReplayCamera(ref closestDist);
	}
	
	/// <summary>
	/// Linear scan with strict less-than, so on a tie the earlier camera in name order wins; an
	/// empty ring returns null with closestDist left at 999999, and a null array returns null
	/// without touching it.
	/// </summary>
	public ReplayCamera GetClosestReplayCamera(ref float closestDist)
	{
		if (this.m_replayCameras == null)
		{
			return null;
		}

		closestDist = 999999.0f;
		ReplayCamera closestCamera = null;
		
		foreach(ReplayCamera cam in this.m_replayCameras)
		{
			float dist = Vector3.Distance(cam.transform.position, m_car.transform.position);
			if(dist < closestDist)
			{
				closestDist = dist;
				closestCamera = cam;
			}
		}
		
		return closestCamera;
	}
}
