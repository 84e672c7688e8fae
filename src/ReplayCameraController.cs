/*
 * Directs replay viewing by enabling exactly one of five camera behaviours at a time, starting in
 * ClosestToTarget. Every second, LateUpdate measures the distance to the nearest replay camera. It
 * drops out of closest mode beyond 100 units, and returns to it under 100 units unless that camera
 * is the one marked broken. Outside closest mode, a timer also forces a random switch every 2.5 to
 * 3.5 seconds. RandomReplayCamType picks the next mode under rules about the current mode, hood
 * view and MySpace availability. UpdateDelegates then sets the IsActive flags.
 */
using System;
using UnityEngine;

public class ReplayCameraController : MonoBehaviour
{
	public enum eReplayCamType
	{
		/// <summary>
		/// RandomReplayCamType draws only values 0 to 3 (Follow through LookBack); ClosestToTarget
		/// is set only from LateUpdate and Start.
		/// </summary>
		None = -1,
		Follow,
		Node,
		MySpace,
		LookBack,
		qty,
		ClosestToTarget
	}

	private carController m_player;

	private CameraFollow m_camFollow;

	private CameraClosest m_camClosest;

	private CameraNode m_camNode;

	private CameraMyspace m_camMyspace;

	private CameraLookBack m_camLookBack;

	/// <summary>
	/// The replay camera that was nearest when the car came too close; closest mode is not
	/// re-entered while that same camera is the nearest.
	/// </summary>
	private ReplayCamera m_brokenReplayCam;

	private float m_nextSwitchTime;

	private float m_closestCameraCheckTime;

	/// <summary>
	/// Average and half-range of the random switch interval in seconds, giving 2.5 to 3.5.
	/// </summary>
	private float REPLAY_SWITCH_AVG = 3f;

	private float REPLAY_SWITCH_DELTA = 0.5f;

	/// <summary>
	/// Seconds between nearest-camera distance checks.
	/// </summary>
	private float REPLAY_CLOSEST_DELTA = 1f;

	private ReplayCameraController.eReplayCamType m_replayType = ReplayCameraController.eReplayCamType.ClosestToTarget;

	/// <summary>
	/// Static, so the previous mode is shared across controller instances.
	/// </summary>
	public static ReplayCameraController.eReplayCamType m_lastReplayType = ReplayCameraController.eReplayCamType.None;

	private void Start()
	{
		this.m_player = GameController.GetInstance().GetPlayer();
		// These four behaviours are added to the player's object, while Follow is taken from the
		// main camera, so Start must run before LateUpdate uses them.
		this.m_camClosest = this.m_player.gameObject.AddComponent<CameraClosest>();
		this.m_camNode = this.m_player.gameObject.AddComponent<CameraNode>();
		this.m_camMyspace = this.m_player.gameObject.AddComponent<CameraMyspace>();
		this.m_camLookBack = this.m_player.gameObject.AddComponent<CameraLookBack>();
		this.m_camFollow = (Camera.main.GetComponent("CameraFollow") as CameraFollow);
		this.m_replayType = ReplayCameraController.eReplayCamType.ClosestToTarget;
		this.UpdateDelegates(this.m_replayType);
	}

	private void LateUpdate()
	{
		// Marks the nearest camera as broken before switching, which keeps the one-second check
		// below from switching straight back to it.
		if (this.m_replayType == ReplayCameraController.eReplayCamType.ClosestToTarget && this.m_camClosest.IsCarTooClose())
		{
			float num = 0f;
			this.m_brokenReplayCam = this.m_camClosest.GetClosestReplayCamera(ref num);
			this.RandomReplayCamType();
		}
		if (Time.time > this.m_closestCameraCheckTime + this.REPLAY_CLOSEST_DELTA)
		{
			this.m_closestCameraCheckTime = Time.time;
			float num2 = 0f;
			ReplayCamera closestReplayCamera = this.m_camClosest.GetClosestReplayCamera(ref num2);
			if (this.m_replayType == ReplayCameraController.eReplayCamType.ClosestToTarget)
			{
				if (num2 > 100f)
				{
					this.RandomReplayCamType();
				}
			}
			else if (num2 < 100f && closestReplayCamera != this.m_brokenReplayCam)
			{
				ReplayCameraController.m_lastReplayType = this.m_replayType;
				this.m_replayType = ReplayCameraController.eReplayCamType.ClosestToTarget;
				this.UpdateDelegates(this.m_replayType);
			}
			else if (this.m_replayType == ReplayCameraController.eReplayCamType.MySpace && !this.m_camMyspace.CanBeActive())
			{
				this.RandomReplayCamType();
			}
		}
		// Resets the distance-check clock too, so the new mode gets at least a second before the
		// nearest-camera check runs again.
		if (Time.time >= this.m_nextSwitchTime && this.m_replayType != ReplayCameraController.eReplayCamType.ClosestToTarget)
		{
			this.m_closestCameraCheckTime = Time.time;
			this.RandomReplayCamType();
		}
	}

	private void RandomReplayCamType()
	{
		// From ClosestToTarget this is 5, which no draw can equal and no case below matches, so
		// only the MySpace check applies.
		int num = (int)this.m_replayType;
		int num2 = UnityEngine.Random.Range(0, 4);
		// A draw equal to the current mode steps to the next one; from LookBack (3) it wraps to
		// Follow (0).
		if (num2 == num)
		{
			num2 = (num + 1) % 4;
		}
		// Skipped MySpace becomes LookBack.
		if (num2 == 2 && !this.m_camMyspace.CanBeActive())
		{
			num2 = (num2 + 1) % 4;
		}
		// For example, from Node a draw of 1 steps to 2. If MySpace is unavailable it becomes 3,
		// the Node rule maps that to 0, and in hood view 0 becomes 3 again. The result is
		// LookBack.
		switch ((ReplayCameraController.eReplayCamType)num)
		{
		case ReplayCameraController.eReplayCamType.Node:
			if (num2 == 3)
			{
				num2 = 0;
			}
			if (num2 == 0 && this.m_camFollow.m_curCamMode == eCameraMode.Hood)
			{
				num2 = 3;
			}
			break;
		case ReplayCameraController.eReplayCamType.LookBack:
			if (num2 == 1)
			{
				num2 = 0;
			}
			break;
		case ReplayCameraController.eReplayCamType.Follow:
			if (num2 == 1 && this.m_camFollow.m_curCamMode == eCameraMode.Hood)
			{
				if (this.m_camMyspace.CanBeActive())
				{
					num2 = 2;
				}
				else
				{
					num2 = 3;
				}
			}
			break;
		}
		ReplayCameraController.m_lastReplayType = this.m_replayType;
		this.m_replayType = (ReplayCameraController.eReplayCamType)num2;
		this.UpdateDelegates(this.m_replayType);
		// Multiplying by Time.timeScale keeps the gap at 2.5 to 3.5 real seconds. At timeScale
		// 0.5, for example, it spans 1.25 to 1.75 seconds of Time.time.
		this.m_nextSwitchTime = Time.time + UnityEngine.Random.Range(this.REPLAY_SWITCH_AVG - this.REPLAY_SWITCH_DELTA, this.REPLAY_SWITCH_AVG + this.REPLAY_SWITCH_DELTA) * Time.timeScale;
	}

	/// <summary>
	/// Turns off the other four behaviours and turns on the chosen one; None and qty match no case
	/// and leave every flag as it was.
	/// </summary>
	private void UpdateDelegates(ReplayCameraController.eReplayCamType replayType)
	{
		switch (replayType)
		{
		case ReplayCameraController.eReplayCamType.ClosestToTarget:
			this.m_camNode.IsActive = false;
			this.m_camMyspace.IsActive = false;
			this.m_camLookBack.IsActive = false;
			this.m_camFollow.IsActive = false;
			this.m_camClosest.IsActive = true;
			break;
		case ReplayCameraController.eReplayCamType.Node:
			this.m_camClosest.IsActive = false;
			this.m_camMyspace.IsActive = false;
			this.m_camLookBack.IsActive = false;
			this.m_camFollow.IsActive = false;
			this.m_camNode.IsActive = true;
			break;
		case ReplayCameraController.eReplayCamType.MySpace:
			this.m_camClosest.IsActive = false;
			this.m_camNode.IsActive = false;
			this.m_camLookBack.IsActive = false;
			this.m_camFollow.IsActive = false;
			this.m_camMyspace.IsActive = true;
			break;
		case ReplayCameraController.eReplayCamType.LookBack:
			this.m_camClosest.IsActive = false;
			this.m_camNode.IsActive = false;
			this.m_camMyspace.IsActive = false;
			this.m_camFollow.IsActive = false;
			this.m_camLookBack.IsActive = true;
			break;
		case ReplayCameraController.eReplayCamType.Follow:
			this.m_camClosest.IsActive = false;
			this.m_camNode.IsActive = false;
			this.m_camMyspace.IsActive = false;
			this.m_camLookBack.IsActive = false;
			this.m_camFollow.IsActive = true;
			break;
		}
	}
}
