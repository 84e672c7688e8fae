using UnityEngine;
using System;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// The purpose of this script is to be attached to a prefab with the neccessary components that
/// enables it to be controlled by another player in a multiplayer game
/// </summary>
public class carRemote : carBase
{
	public enum InterpolationMode
	{
		INTERPOLATION,
		EXTRAPOLATION,
	}

	/// <summary>
	/// Shared across all instances: the last received snapshot and the most recently woken remote
	/// car belong to the class, not to one car.
	/// </summary>
	private static snapShot currentSnap = null;
	private static carRemote instance = null;

	private Transform m_tras;
	private float m_lastMotorSpeed;
	private long m_lastScoreUpdate;
	
	void Awake()
	{
		instance = this;
		m_lastScoreUpdate = 0;
		m_tras = transform;
		gameObject.name = GetType().ToString();
	}
	
	public override void Start()
	{
		base.Start();

		running = true;
	}

	private void OnGameStart(DMEvent evt)
	{
		recRef.startRecording();
	}

	private void OnGameEnd(DMEvent evt)
	{
		recRef.stopRecording();

		if (QUALITY_SPECS.HasSkidMarks(true))
		{
			skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, true);
		}
	}
	
	/// <summary>
	/// Wheels and bumpers are skipped while time is paused, so a zero timeScale leaves them as they
	/// were.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (Time.timeScale == 0.0f) 
		{
			return;
		}
		
		UpdateWheels();
		UpdateBumpers();
	}
	
	void Update()
	{
		// Position smoothing only runs before the race ends and outside replays; the cheat
		// override below can still drive it in any state.
		if (m_gameController.GameCurrentState != GameState.GameEnding && m_gameController.GameCurrentState != GameState.GameReplay)
		{
			if (USE_INTERPOLATION && CONST.MM_TYPE == eMMType.online)
			{
				CustomInterpolation();
			}
			else
			{
				NonInterpolation();
			}
		}

		// With the forced multiplayer cheat, NonInterpolation may run a second time in the same
		// frame after the branch above.
		if (CHEATS.s_forcePlayMode == ePlayMode.playmode_multiplayer)
		{
			NonInterpolation();
		}
    }

	#region Interpolation
	
	public InterpolationMode mode = InterpolationMode.INTERPOLATION;

	private bool running = false;
	private int statesCount = 0;
	private double currentTime = 0;
	private double interpolationBackTime = 200;
	private static bool USE_INTERPOLATION = false;
	
	private float extrapolationForwardTime = 1000.0f;
	
	private NetworkTransform[] bufferedStates = new NetworkTransform[20];

	/// <summary>
	/// Places the car at a point interpolationBackTime milliseconds behind the newest received
	/// timestamp, blending between the two buffered states that straddle it.
	/// </summary>
	private void CustomInterpolation()
	{
		if (!running)
		{
			return;
		}
		
		// We can't interpolate without at least two transform states
		if (statesCount < 2)
		{
			return;
		}
		
		// Example: currentTime 5000 with a back time of 200 targets the state at 4800.
		double interpolationTime = currentTime - interpolationBackTime;

		UpdateValues();
		// currentSnap is static and only set in SyncRemotePlayer, so this reads whatever snapshot
		// arrived last.
		AdjustMotorValues(currentSnap);
		
		// We have more than two states, and our interpolation time is between the two most recent ones
		if (mode == InterpolationMode.INTERPOLATION && bufferedStates[0].TimeStamp > interpolationTime)
		{
			for (int i = 0; i < statesCount; i++)
			{
				// Find the state which matches interpolation time (time is between this one and the previous)
				// or use the last state
				if (bufferedStates[i].TimeStamp <= interpolationTime || i == statesCount - 1)
				{
					// Interpolation is going from the state before the state that matches our time, to that fitting state
					NetworkTransform rhs = bufferedStates[Mathf.Max(i-1, 0)];
					NetworkTransform lhs = bufferedStates[i];
					
					// Because the buffer is newest-first, rhs is the newer state and length is
					// positive when timestamps increase.
					double length = rhs.TimeStamp - lhs.TimeStamp;
					double t = 0.0F;

					// Near-equal timestamps leave t at 0 so the division cannot blow up.
					if (length > 0.0001)
					{
						t = (interpolationTime - lhs.TimeStamp) / length;
					}

					m_tras.position = Vector3.Lerp(lhs.Position,rhs.Position, (float)t);
					m_tras.rotation = Quaternion.Slerp(lhs.Rotation,rhs.Rotation, (float)t);
					break;
				}
			}
		} 
		else 
		{
			// Interpolation time is past the newest state: extrapolate or use latest pos/rot
			float extraTime = (System.Convert.ToSingle(currentTime - bufferedStates[0].TimeStamp) / 1000.0f);
			if (mode == InterpolationMode.EXTRAPOLATION
			    && extraTime < extrapolationForwardTime
			    && statesCount > 1)
			{
				//Extrapolation line
				Vector3 dir = bufferedStates[0].Position - bufferedStates[1].Position;
				float dist = Vector3.Distance(bufferedStates[0].Position, bufferedStates[1].Position);
				float timedist = (System.Convert.ToSingle(bufferedStates[0].TimeStamp - bufferedStates[1].TimeStamp) / 1000.0f);

				// Two identical positions or timestamps give no usable direction or speed, so the
				// newest state is used as is.
				if (Mathf.Approximately(dist, 0f) || Mathf.Approximately(timedist, 0f))
				{
					m_tras.position = bufferedStates[0].Position;
					m_tras.rotation = bufferedStates[0].Rotation;
					return;
				}

				float velMag = dist / timedist;
				dir=dir.normalized;

				// velocity is the average velocity from the two last states - constant from last
				Vector3 newPos = bufferedStates[0].Position + dir * extraTime * velMag;

				// Lerp soothes out the move, as the velocity will start to get off after a short period of time.
				m_tras.position = Vector3.Lerp(m_tras.position, newPos, Time.deltaTime * velMag);
			}
			else
			{
				m_tras.position = bufferedStates[0].Position;
			}
			m_tras.rotation = bufferedStates[0].Rotation;
		}
	}
	
	#endregion

	#region client non interpolation mode

	private double lastSyncTime = 0;
	private double transmitTime = 0;
	private int stateCount = 0;
	
	/// <summary>
	/// Applies the latest snapshot directly, blending toward it only while the race runs or
	/// replays, then snaps the car onto the ground.
	/// </summary>
	void NonInterpolation()
	{
		if (stateCount >= 2 && currentSnap != null)
		{
			if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameReplay)
			{
				// Calculate extrapolation value
				float extrapolation = (float)(transmitTime / 1000.0d);
				// The gap between snapshots, in seconds, is used as the blend factor; 20 ms gives
				// 0.02, and anything over 100 ms caps at 0.1.
				extrapolation = Mathf.Clamp(extrapolation, 0.02f, 0.1f);

				m_tras.rotation = Quaternion.Slerp(m_tras.rotation, currentSnap.rot(), extrapolation);
				m_tras.position = Vector3.Lerp(m_tras.position, currentSnap.pos(), extrapolation);
			}
			else
			{
				m_tras.rotation = currentSnap.rot();
				m_tras.position = currentSnap.pos();
			}

            AdjustMotorValues(currentSnap);
		}


        bool found = false;

        // Casts from 10 units above down for 20 units against layer mask 1024, so only colliders
        // on that layer can lift or drop the car.
        found = Physics.Raycast(m_tras.position + transform.up * 10, -transform.up, out lastGroundHitInfo, 20, 1024);
        if (found)
        {
            m_tras.position = lastGroundHitInfo.point;
        }
    }

	/// <summary>
	/// Copies engine, speed, steer and gear from the snapshot; a gear change plays the shift sound,
	/// and an upshift with rising motor speed also plays the turbo.
	/// </summary>
	private void AdjustMotorValues(snapShot snap)
	{
		float currentSpeed = m_lastMotorSpeed;

		SpeedLast = currentSpeed;
		SpeedCurrent = snap.motorSpeed;

		MySpeed = snap.carSpeed;
		SlideSpeed = snap.slideSpeed;
		
		Steer = snap.steer;

		int oldGear = GearCurrent;
		GearCurrent = snap.gear;
		
		if (oldGear != GearCurrent) 
		{
			carSounds.PlayGearUp();

			if(SpeedCurrent > m_lastMotorSpeed)
			{
				if(oldGear < GearCurrent)
				{
					carSounds.PlayDelayedTurbo();
				}
			}
		}

		m_lastMotorSpeed = SpeedCurrent;
	}

	#endregion
	
	public virtual void LateUpdate()
	{
		UpdateEffects();
	}

	public void ReceiveMessage(string str)
	{
        try
        {
            SyncRemotePlayer(str);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
	}

	public void ReceiveNetworkTransform(string str, double timeStamp)
	{
		if(timeStamp > currentTime)
		{
			currentTime = timeStamp;
		}
		
		SyncRemotePlayer(str);
	}
	
	/// <summary>
	/// Shifts the buffer so index 0 is always the newest state; the oldest of the 20 is dropped.
	/// </summary>
	private void ReceivedTransform(NetworkTransform ntransform)
	{
		// Save old states
		for (int i = bufferedStates.Length - 1; i >= 1; i--)
		{
			bufferedStates[i] = bufferedStates[i-1];
		}
		
		bufferedStates[0] = ntransform;
		statesCount = Mathf.Min(statesCount + 1, bufferedStates.Length);
		
		// check that the times are consistent
		for (int i = 0; i < statesCount - 1; i++)
		{
			if (bufferedStates[i].TimeStamp < bufferedStates[i + 1].TimeStamp)
			{
				Debug.Log("State inconsistent");
			}
		}
	}
	
	private void SyncRemotePlayer(string str)
	{
        try
        {
            snapShot snap = new snapShot();
            Hashtable ht = snap.DeserializedJSON(str);

            double timeStamp = 0;
            double.TryParse(ht["timestamp"] as string, out timeStamp);

            // Every received message switches interpolation off, so Update uses NonInterpolation
            // whenever the game is online.
            USE_INTERPOLATION = false;

            currentSnap = snap;
            // transmitTime is the time between this message and the previous one; for the first
            // message it is the raw timestamp.
            transmitTime = timeStamp - lastSyncTime;

            lastSyncTime = timeStamp;

            if (m_lastScoreUpdate != currentSnap.score)
            {
                hudController.OpponentScoreText.Text = currentSnap.score.ToString("N0");
            }

            m_lastScoreUpdate = currentSnap.score;

            // Capped at 2, so this only records whether at least two snapshots have arrived.
            stateCount++;
            stateCount = Mathf.Clamp(stateCount, 0, 2);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
	
	private void UpdateValues()
	{
		double avgPing = TimeManager.Instance.AveragePing;

        // Dynamically change interpolation back, based upon average player ping
        if (avgPing < 50)
        {
            interpolationBackTime = 50;
        }
        else if(avgPing < 100)
        {
            interpolationBackTime = 100;
        }
        else if (avgPing < 200)
        {
            interpolationBackTime = 200;
        }
        else if (avgPing < 400)
        {
            interpolationBackTime = 400;
        }
        else if (avgPing < 600)
        {
            interpolationBackTime = 600;
        }
        else
        {
            interpolationBackTime = 1000;
        }
	}

    public override eCarDriver GetDriver()
    {
        return eCarDriver.remote;
    }
}
