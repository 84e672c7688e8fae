/*
 * Drives the player's car, building on carBase with input, an engine state machine, scoring hooks,
 * HUD updates, collision reactions and race-end handling. FixedUpdate reads steering (except
 * during replay) and then runs physics, bumpers, score and off-track checks according to the game
 * state. LateUpdate works out the car's angle to the track direction for the wrong-way warning,
 * progress and body roll. The engine works like a small state machine: the MotorState setter
 * installs init and update delegates and runs the init, and calcEngine, run on each physics tick,
 * smooths speedCurrent toward speedGoal before calling the update delegate, which may switch
 * state. UpdateMotor sets speedUserGoal, which the update delegates copy into speedGoal for the
 * next tick.
 */
using System;
using UnityEngine;

public class carController : carBase
{ 
	/// <summary>
	/// While set, nonzero throttle calls to UpdateMotor are ignored, but a zero goal still gets
	/// through.
	/// </summary>
	public bool m_isMotorBlocked = false;
	
	private eMotorState motorState = eMotorState.ConstantSpeed;
	
	private InitDel m_InitDel = null;
    private UpdateDel m_UpdateDel = null;
	
	/// <summary>
	/// Highest integer speed shown by UpdateSpeedo, before any km/h conversion.
	/// </summary>
	public int topSpeed = 0;
	public int offtrackCount = 0;
	private int m_lastSpeedoText = -1;
	/// <summary>
	/// The speedo refreshes at most once per 0.25 × timeScale seconds of Time.time.
	/// </summary>
	private float m_lastSpeedoUpdateTime = 0.0f;
	private float m_speedoUpdateTimeDelta = 0.25f;
	/// <summary>
	/// Once set by the finish or Cleanup, UpdateScore stops feeding the combo controller.
	/// </summary>
	private bool scoringLock = false;
	private bool isWrongWay = false; // is wrong way flag
	
	/// <summary>
	/// speedUserGoal is the requested throttle; speedGoal is what calcEngine smooths toward, copied
	/// from it by the motor states and set to 0 during a gear change.
	/// </summary>
	private float speedUserGoal = 0;
	private float speedGoal = 0;

	// current track direction
	private Vector3 currentTrackDirection = Vector3.zero;
	
	private ComboSoundPlayer comboSoundPlayer;
	
	// Controle type booleans
	bool SteeringWheelEnable;
	bool GyroEnabled;
	
	public carSteering m_carSteering;
	
	// used for steering the car
	float curWantedAngle; 

	private float deadZone = 0.05f;
		
	// inspecor settings
    public float angleSmoothTime = 0.04f; //how long to smoothdamp
    public float maxAngleSpeed = 5f;//maximum angle speed
    public float SpeedUserGoal
    {
        get { return speedUserGoal; }
    }
	
    public override void Start()
    {
        // Runs before the CONST values below are read into the car fields.
        GameManager.Instance.Player.ApplyCarUpgrades(CONST.CAR_TYPE);

        scoringLock = false;
        speedMax = CONST.TOP_SPEED;
        speedAccel = CONST.ACCELERATION;
        turnSpeed = CONST.TURN_SPEED;
        wheelGrip = CONST.WHEEL_GRIP;
        handbrake = CONST.HAND_BRAKE;
		// steering, suspension & weight distribution
        steeringOffset = 1.0f + (CAR_SPECS.GetSteeringSensitivity(carType) * 2.0f - 1.0f) * UPGRADES.SLIDER_STEERING_OFFSET;
		// Each offset is 1 + (2s − 1) × slider offset: s = 0.5 gives 1.0, s = 1 gives 1 plus the
		// offset, and s = 0 gives 1 minus it. suspensionOffset later scales the body roll.
		suspensionOffset = 1.0f + (CAR_SPECS.GetSuspensionAdjustment(carType) * 2.0f - 1.0f) * UPGRADES.SLIDER_SUSPENSION_OFFSET;
		// Same form as the two lines above.
		weightDistributionOffset = 1.0f + (CAR_SPECS.GetWeigthDistribution(carType) * 2.0f - 1.0f) * UPGRADES.SLIDER_WEIGHT_OFFSET;
		
		UpdateSteering();
        UpdateSpeedo();

        currentTrackDirection = transform.TransformDirection(Vector3.forward);
        
		// Crowd sound defaults to on; the player component is added only when it is on, and
		// OnDriftPoints checks the same flag before using it.
		_playCrowdSound = PlayerPrefsExt.GetInt(CONST.KEY_CROWD_SOUND_STATE, 1) == 1;        

		if (_playCrowdSound)
			comboSoundPlayer = gameObject.AddComponent<ComboSoundPlayer>();
		        
		ResetLapCheck();

		// Running iniConstantSpeed here replaces the speedAccel value loaded from CONST above with
		// 0.3.
		MotorState = eMotorState.ConstantSpeed;
        GyroEnabled = SystemInfo.supportsGyroscope;
        // Turns the gyro on if needed and checks it again; if it still reads off, the gyro is
        // treated as unsupported.
        if(GyroEnabled && !Input.gyro.enabled)
        {
            Input.gyro.enabled = true;
            if(!Input.gyro.enabled)
                 GyroEnabled = false; 
        }
        
        // checkInput calls this steering object's Update and reads its SteerValue.
        m_carSteering = new carAndroidSteer(this);
        
		base.Start();
	}
	
    public void UpdateSteering()
    {
        SteeringWheelEnable = GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel ? true : false;
    }
    
	private void OnGameStart(DMEvent evt)
	{
		// A car already moving at the start gets a burnout.
		if (SpeedCurrent > 0.5f)
			DoBurnout();
		
        // Aligning the target with the car's heading makes the wrong-way angle start near 0.
        targetTrackDirection = gameObject.transform.forward;
		
        if (GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial)
		{
		    recRef.startRecording();
        }
        // set first checkpoint as the target when the race starts!
        // this is so that the next checkpoint doesn't become the target 
        // when the cars are near and its first spawned.
        if(m_gameController.Checkpoints.Count > 0)
            targetCheckpoint = m_gameController.Checkpoints[0];
	}

	private void OnGamePause(DMEvent evt)
	{
        SetParticlesEmit(false);
        carSounds.SetMute(true);
		// A zero time scale makes FixedUpdate, LateUpdate effects, the speedo and bumper updates
		// skip their work.
		Time.timeScale = 0.0f;
	}

	private void OnGameResume(DMEvent evt)
	{
		// Play resumes at a time scale of 2, which the timing code elsewhere multiplies into its
		// delays.
		Time.timeScale = 2.0f;
	}
	
	private void OnGameEnd(DMEvent evt)
	{
        recRef.stopRecording();

		LastDirectionIdx  = 0;
		isGoingDirectionForward = true;
	}

    private void Cleanup()
    {
        // prevent who's finished and keep scoring
        scoringLock = true;
	}
	
    //
    // Physics Update
    //
    private void FixedUpdate()
    {
		// Input is read before the pause check, so steering still updates while paused.
		if (m_gameController.GameCurrentState != GameState.GameReplay)
		{
			checkInput();
		}
		
        if(Time.timeScale == 0.0f)
            return;
        
		switch(m_gameController.GameCurrentState)
		{
		    // Before the race starts the car only runs physics; there is no bumper, score or
		    // off-track work.
		    case GameState.GameInactive: 
		    case GameState.GameIntro: 
		    case GameState.GameIntroFade:
		    case GameState.GameCountDownFade:
		    case GameState.GameCountDownStart:
		    case GameState.GameCountDown:
		    {
		        UpdatePhysics();
		    }
		    break;
			
		    case GameState.GameRunning: 
		    {
		        UpdatePhysics();
		        UpdateBumpers(); // returns a peak hit size for anticipations
		        UpdateScore(); // combo,score,...
		        UpdateOutOfTrack();
		    }
		    break;

		    case GameState.GameFinished:
		    {
				// fake brake
				if (MySpeed > 2.0f)
				{
					BrakeNoReverse();
				}
				else
				{
					UpdateReverseMotor(0.0f,true);
				}
				UpdatePhysics();
		        UpdateBumpers(); // returns a peak hit size for anticipations
		        hudController.ComboController.UpdateEnd();
		    }
		    break;

		    // In replay, physics and wheels are not stepped here; only the lights are cleared and
		    // the bumpers updated.
		    case GameState.GameReplay: 
		    {
		        ActiveBrakeLight(false);
		        ActiveReverseLight(false);
		        UpdateBumpers();
		    }
		    break;
		}

		if (m_gameController.GameCurrentState != GameState.GameReplay)
		{
			UpdateWheels();
		}

        UpdateSpeedo();
	}

	private void LateUpdate()
	{   
		//
		// EFFECTS
		//
		if (Time.timeScale != 0.0f)
			UpdateEffects();

		// for some reasons, the update is better in LateUpdate that in Update?????
		if (m_gameController.GameCurrentState == GameState.GameRunning)
		{
			// The track direction catches up at a rate of Time.deltaTime per frame rather than
			// snapping to the target.
			currentTrackDirection = Vector3.Slerp(currentTrackDirection, targetTrackDirection, Time.deltaTime);
			
			// Gives the track direction's bearing in the car's own frame: straight ahead is 0, and
			// straight behind, dl about (0,0,-1), gives 180.
			Vector3 dl = transform.InverseTransformDirection(currentTrackDirection);
			float angle = Mathf.Atan2(dl.x, dl.z) * Mathf.Rad2Deg;
			
			myAngle = GameUtil.ClampAngle(angle,-360.0f,360.0f);

			hudController.UpdateAngleMeter(myAngle);
			
			const float WRONG_WAY = 130.0f;
			
			// Beyond ±130 degrees the car counts as going the wrong way; the HUD is told only when
			// the flag changes.
			if (myAngle > WRONG_WAY || myAngle < -WRONG_WAY)
			{
				if (!isWrongWay)
				{
					isWrongWay = true;
					hudController.OnWrongWay(isWrongWay);
				}
			}
			else
			{
				if (isWrongWay)
				{
					isWrongWay = false;
					hudController.OnWrongWay(isWrongWay);
				}
			}
			
			int percent = GetCurrentTrackPercent();
			// The HUD is updated only when the percentage changes.
			if (m_lastTrackProgressText != percent)
			{
				hudController.ProgressPercent = Mathf.RoundToInt(percent);
			}
			m_lastTrackProgressText = percent;
		}

		//
		// CAR BODY EFFECT
		//
		
		float dampingSpeed = Mathf.Clamp01(mySpeed * 2.0f / CONST.CAR_MAX_POSSIBLE_SPEED);
		
		float max_suspension_side = CONST.MAX_SUSPENSION_SIDE * dampingSpeed;
		float wantedAngle = max_suspension_side * horizontal;
		
		wantedAngle = Mathf.Lerp(wantedAngle, 0, CONST.STIFFNESS_SIDE * dampingSpeed);

		// This is reset to 0 every frame, so SmoothDampAngle carries no velocity from one frame to
		// the next.
		float angularVelocity = 0.0f;
		curWantedAngle = Mathf.SmoothDampAngle(curWantedAngle, wantedAngle, ref angularVelocity, angleSmoothTime, maxAngleSpeed);
				
		// Resetting to the car's rotation first makes the roll an absolute tilt capped at ±1.5,
		// not an accumulating spin.
		carBody.eulerAngles = gameObject.transform.eulerAngles;
		carBody.RotateAround(gameObject.transform.forward, Mathf.Clamp((curWantedAngle / 8) * suspensionOffset, -1.5f,1.5f));
	}
	
	//
	// Utility
	//
	
	private void UpdateSpeedo()
	{
		// Skips the update without a HUD, while paused, or within the refresh interval.
		if ((hudController == null) || (Time.timeScale == 0.0f) || (Time.time < m_lastSpeedoUpdateTime + m_speedoUpdateTimeDelta * Time.timeScale))
		{
			return;
		}
		m_lastSpeedoUpdateTime = Time.time;
		
		// The displayed value is mySpeed × 2 truncated; the km/h setting converts it as miles.
		int speed = (int)Mathf.Abs(mySpeed * 2);

		if (speed != m_lastSpeedoText)
		{
			if (GAME_SETTINGS.UnitType == eSpeedUnit.kph)
			{
				hudController.SetSpeedo(GameUtil.MileToKm(speed));
			}
			else
			{
				hudController.SetSpeedo(speed);
			}
		}
		m_lastSpeedoText = speed;
		
		if (topSpeed < speed)
		{
			topSpeed = speed;
		}
	}
	//  MOTOR CONTROL
	public void UpdateMotor(float dm, bool touchEnd)
	{
		// Blocking applies only to nonzero goals, so the throttle can still be released.
		if (m_isMotorBlocked && dm != 0.0f)
		{
			return;
		}
        speedUserGoal = dm;

		// reset from reverse to drive
		if (gearCurrent == -1)
		{
			gearCurrent = 0;
		}
	}

	public void BrakeNoReverse()
	{
		UpdateMotor(-0.5f,false);
		// Set after UpdateMotor, because UpdateMotor turns -1 back into 0.
		gearCurrent = -1; // no gear shift
	}

	public void UpdateReverseMotor(float dm, bool touchEnd)
	{
		UpdateMotor(dm,false);
		gearCurrent = -1; // no gear shift

		// When moving backward, the reverse light shows while the touch is held and the brake
		// light on release; otherwise the brake light shows while held. A touch end then clears
		// both lights.
		if (IsCarReverse(1.0f)) // don't take hi/low shift
		{
			ActiveReverseLight(!touchEnd);
			ActiveBrakeLight(touchEnd);
		}
		else
		{
			ActiveBrakeLight(!touchEnd);
		}

		if (touchEnd)
		{
			ActiveReverseLight(false);
			ActiveBrakeLight(false);
		}
	}

	private int GetCurrentGear()
	{
		// Searches from the top gear down, so where speed ranges overlap the higher gear wins; a
		// speed outside every range gives gear 0.
		for(int idx = gearCount - 1 ; idx >= 0 ; idx--)
		{
			if (GearLowTresholds[idx] <= speedCurrent && GearHighTresholds[idx] >= speedCurrent)
			{
				return idx;
			}
		}
		return 0;
	}

	// MOTOR STATE

	/**
	* Useful for lerping down the turbo sound during accelerate/deccelerate 
	*/
	public eMotorState MotorState
	{
		get { return motorState; }
		set 
		{ 
			// Same pattern as the bumper state: each assignment swaps the delegates and reruns the
			// init.
			motorState = value;
			switch (motorState)
			{
			    case eMotorState.ConstantSpeed:
			    {
                    m_InitDel = iniConstantSpeed;
                    m_UpdateDel = updConstantSpeed;
			    }
			    break;
			    case eMotorState.Accel:
			    {
                    m_InitDel = iniAccel;
                    m_UpdateDel = updAccel;
			    }
			    break;
			    case eMotorState.Decel:
			    {
                    m_InitDel = iniDecel;
                    m_UpdateDel = updDecel;
			    }
			    break;
			    case eMotorState.GearUp:
			    {
                    m_InitDel = iniGearUp;
                    m_UpdateDel = updGearUp;
			    }
			    break;
		    }

            if (m_InitDel != null)
            {
				m_InitDel();
            }			
		}
	}
	
	// MOTOR - CONSTANT SPEED

    private void iniConstantSpeed()
    {
		speedAccel = 0.3f;
    }

    private float updConstantSpeed()
    {
        // is accelerating
        if (speedCurrent > speedLast)
        {
            int idx = GetCurrentGear();
            if (gearCurrent != idx)
            {
                gearCurrent = idx;
				carSounds.PlayGearUp();
            }
            MotorState = eMotorState.Accel;
        }
        // is deccelerating
        else if (speedCurrent < speedLast)
        {
            MotorState = eMotorState.Decel;
        }
		
		speedGoal = speedUserGoal;

        // In this state and in Accel the returned value is the smoothed speed times speedMax.
        return speedCurrent * speedMax;

    }
	
	// MOTOR - ACCELERATE

    private void iniAccel()
    {
		speedAccel = CONST.ACCELERATION;

        // fix for going backward
        if (gearCurrent == 0)
        {
            gearCurrent = GetCurrentGear();
        }       
    }

    private float updAccel()
    {
		// Above the current gear's high threshold while racing, the speed drops to the next gear's
		// low threshold and the shift begins; gearCurrent -1 is read as gear 0.
		if (speedCurrent > GearHighTresholds[UnityEngine.Mathf.Max(0,gearCurrent)]) // when we pass the treshold, just passed the treshold + an offset to start "circular" motion once more
        {
		    if (m_gameController.GameCurrentState == GameState.GameRunning)
            {
				speedCurrent = CAR_SPECS.GetCarSpecs(carType).GearLowThresholds[UnityEngine.Mathf.Max(0,gearCurrent) + 1];
                MotorState = eMotorState.GearUp;
            }
		}
		else if (speedUserGoal < speedCurrent)
        {
		    if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished)
            {
				MotorState = eMotorState.Decel;
            }
        }
		else if (speedUserGoal == speedCurrent)
		{
		    if (m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished)
            {
			    MotorState = eMotorState.ConstantSpeed;
            }
		}
		
		speedGoal = speedUserGoal;
		
        return speedCurrent * speedMax;
    }
	
	// MOTOR - DECELERATE

    private void iniDecel()
    {
		speedAccel = 0.3f;
    }

    private float updDecel()
    {
		if (speedUserGoal == speedCurrent)
		{
		    MotorState = eMotorState.ConstantSpeed;
		}
		else if (speedUserGoal > speedCurrent)
		{
			int idx = GetCurrentGear();
			if (gearCurrent != idx)
			{
				gearCurrent = idx;
			}
		    MotorState = eMotorState.Accel;
		}
		
		speedGoal = speedUserGoal;

        // Unlike the other states, this returns the user's goal times speedMax rather than the
        // smoothed speed.
        return speedGoal * speedMax;
    }

	// MOTOR - GearUp

    private void iniGearUp()
    {
		// Slightly quicker smoothing than the other states, with the shift timer restarted and the
		// shift and turbo sounds played.
		speedAccel = 0.2f;
		gearChangeTimeCtr = 0.0f;
		carSounds.PlayGearUp();
		carSounds.PlayDelayedTurbo();
    }

    private float updGearUp()
    {
        // this is so that the gear up won't be insta

		gearChangeTimeCtr += Time.deltaTime * Time.timeScale;
		
		if (gearChangeTimeCtr >= GearChangeTime)
		{
		    if (speedUserGoal > speedCurrent)
            {
				if (gearCurrent < gearCount)
				{
					gearCurrent ++;
				}
		        MotorState = eMotorState.Accel;
            }
			else if (speedUserGoal < speedCurrent)
			{
				gearCurrent = 0;
				MotorState = eMotorState.Decel;
			}
			else
			{
		        MotorState = eMotorState.ConstantSpeed;
	        }
		}

		// With speedGoal at 0 during the shift, calcEngine pulls speedCurrent toward 0, so the car
		// dips in speed until the shift ends.
		speedGoal = 0.0f;
		
        return 0.0f;
    }

	//
	// Call each update tick by Physics.Update
	//
	protected override float calcEngine()
	{
		// A zero velocity on each call means SmoothDamp carries no momentum between ticks; the
		// smoothing time is speedAccel (times the gear multiplier in Accel) times
		// FIXED_UPDATE_RATIO.
		float speedVelocity = 0;
		speedLast = speedCurrent;
		
		if (motorState == eMotorState.Accel)
		{
			speedCurrent = UnityEngine.Mathf.SmoothDamp(speedCurrent, 
				speedGoal, 
				ref speedVelocity, 
				speedAccel * GearAccelMult[UnityEngine.Mathf.Max(0,gearCurrent)] * CONST.FIXED_UPDATE_RATIO);
		}
		else
		{
			speedCurrent = UnityEngine.Mathf.SmoothDamp(speedCurrent, speedGoal, ref speedVelocity, speedAccel * CONST.FIXED_UPDATE_RATIO);
		}

		// The delegate runs after smoothing, so a state change made here only changes the goal
		// used on the next tick.
		if (m_UpdateDel != null)
		{
			return m_UpdateDel();
		}
		
		return 0.0f;
	}
	
	private void checkInput()
    {
     // In virtual-wheel mode with no active controller, this method leaves horizontal untouched.
     if (!SteeringWheelEnable || RRInput.AnyActiveController())
     {
		horizontal = 0.0f;
		
        // Do Steering
		m_carSteering.Update();
		SetHorizontal(m_carSteering.SteerValue);
     }
    }

    private float m_minSteering = 0.0f;

    public void SetHorizontal(float value)
    {
        horizontal = value;
        // Remembers the last steer stronger than 0.5; nothing in this class clears it, so
        // HadAnySteering stays true once set.
        if(horizontal != 0.0f && Mathf.Abs(horizontal) > 0.5f)
        {
            m_minSteering = horizontal;
        }
    }

    public bool HadAnySteering
    {
        get
        {   
            return Mathf.Abs(m_minSteering) > 0.5f;
        }
    }
	
	//
	// SCORING METHOD
	//
    private void UpdateScore()
    {
        if (scoringLock || m_gameController.GameCurrentState == GameState.GameReplay)
        {
            return;
        }
		
		// The sign is stored before slideSpeed is made positive for the combo controller.
		slideSign = Mathf.Sign(slideSpeed);
		slideSpeed = Mathf.Abs(slideSpeed);
	
		hudController.ComboController.Update();
	}

    public void OnDriftPoints(long driftPoints)
    {
        if (driftPoints > CONST.COMBO_SOUND_THES)
		{
			if (_playCrowdSound)
				comboSoundPlayer.PlayComboSound();				
		}
    }
    
    private bool _playCrowdSound = true;
    
	private void OnOffTrack()
	{
		offtrackCount ++;
	}

	private void ResetLapCheck()
	{
		isGoingLapCheckForward = true;
		lapCheckCount = 0;
	}
	
	protected override void OnDamage()
	{
		hudController.Damage.OnCollision(damage);
	}
	
	protected override void OnCollisionEnterImpl(Collision collision)
	{
		// Contacts are routed by layer: walls push the car back and alert the HUD, layers 28 and
		// 11 go to the opponent handler, layers 10 and 20 are ignored, and every other layer only
		// alerts the HUD.
		switch(collision.gameObject.layer)
		{
		    case 25: // wall
		    {
				OnWallCollisionEnter(collision);
				hudController.OnCollision();
		    }
		    break;

		    case 28:
			case 11: // vehicle
		    {
		        OnOpponentCollisionEnter(collision);
		    }
		    break;

		    case 10:
		    case 20: // terrain
		    break;

		    default:
		    {
		        hudController.OnCollision();
		    }
		    break;
		}
	}

	protected override void OnCollisionStayImpl(Collision collision)
	{
		// Same routing as on enter, so the wall push repeats on every tick the contact lasts.
		switch(collision.gameObject.layer)
		{
		    case 25: // wall
		    {
				OnWallCollisionEnter(collision);
				hudController.OnCollision();
		    }
		    break;

		    case 28:
			case 11: // vehicle
		    {
		        OnOpponentCollisionEnter(collision);
		    }
		    break;

		    case 10:
		    case 20: // terrain
		    break;

		    default:
		    {
		        hudController.OnCollision();
		    }
		    break;
		}
	}

	private void OnWallCollisionEnter(Collision collision)
	{
		if (collision.contacts.Length == 0)	return;
		
		// The side of the wall relative to the car's right axis, +1 or -1, sets the direction of
		// the turning torque.
		float dir = Mathf.Sign(Vector3.Dot(transform.right,collision.contacts[0].normal));
		
		// The push along the wall normal grows with speed and is capped at speed 30: at MySpeed 15
		// it is 10000 × 0.5 = 5000.
		rigidbody.AddForce(collision.contacts[0].normal * 10000.0f * Mathf.Clamp01(MySpeed / 30),ForceMode.Impulse);
		rigidbody.angularVelocity = Vector3.zero;
		
		// Hits above speed 15 take 20% off the engine speed and reselect the gear to match.
		if (MySpeed > 15.0f)
		{
			speedCurrent *= 0.8f;
			gearCurrent = GetCurrentGear();
		}
		
		// When the normal points against the car's heading, a yaw torque is added in proportion to
		// the throttle, so with zero throttle there is no torque.
		if (Vector3.Dot(transform.forward, collision.contacts[0].normal) < 0.0f)
		{
			rigidbody.AddTorque(transform.up * dir * 10000.0f * speedUserGoal,ForceMode.Impulse);
		}
	}
	
	private void OnOpponentCollisionEnter(Collision collision)
	{
		if (collision.contacts.Length == 0)	return;
		
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			// MULTIPLAYER MODE
			Vector3 impact = collision.contacts[0].normal * 1000.0f * Mathf.Clamp01((MySpeed + GameController.GetInstance().GetRemoteCar().MySpeed) / 30);
			DoImpact(impact);
			// Keeps the strongest impact seen so far; it is not reset in this class.
			if (impact.sqrMagnitude > v3ImpactVelocity.sqrMagnitude)
			{
				v3ImpactVelocity = impact;
			}
		}
		else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			// VS AI
			Vector3 impact = collision.contacts[0].normal * 500.0f * Mathf.Clamp01((MySpeed + GameController.GetInstance().GetAI().MySpeed) / 30);
			DoImpact(impact);
		}
		
		// Spin is cleared in every mode once there is a contact, including modes that add no
		// impulse.
		rigidbody.angularVelocity = Vector3.zero;
		
	}
	
    [HideInInspector]
    public Vector3 v3ImpactVelocity = Vector3.zero;

    private void DoImpact(Vector3 v3Impact)
	{
		rigidbody.AddForce(v3Impact,ForceMode.Impulse);
	}
	
	private int m_lastTrackProgressText = -1;

	public override void OnTriggerEnter(Collider other)
	{	
        base.OnTriggerEnter(other);
		
		// Bonus, off-track and checkpoint triggers count only while the race is running.
		if (m_gameController.GameCurrentState == GameState.GameRunning)
		{
		    if (other.gameObject.layer == 13) // bonus
		    {
				isBonusZone = true;
		    }
		    else if (other.gameObject.layer == 18) // offtrack
		    {
				OnOffTrack();
				hudController.ComboController.OnOffTrackStart();
		    }
		    else if (other.gameObject.layer == 21) // checkpoints
		    {
				// A lap cheat finishes the race like a real lap, except on the parking track.
				if (IsLapComplete(other.gameObject) || CHEATS.s_cheatLap)
				{
					if (CONST.TRACK_TYPE != eTrack.parking)
					{
						OnFinishRace();
					}
					else
					{
						Debug.Log("Cannot finish tutorial or parking level.");						
					}
				}
                else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) 
                {
			        if (other.gameObject.name.Contains("lap_0004_mesh"))
                    {
                        if(TutorialController.INSTANCE.CurrentStep == TutorialController.eTutorialSteps.OutlawsTipsPlay)
                        {
                            OnFinishRace();
                        }
                        else {
                            TutorialController.INSTANCE.OnTimesUp();
                        }
                    }
                }
			}
		}
	}

	public void OnFinishRace()
	{
	    // m_dontUpdateProgress stops the HUD from being forced to 100%.
	    if (!m_dontUpdateProgress) { hudController.ProgressPercent = 100; }

		scoringLock = true;
		// Once the state is GameFinished, FixedUpdate switches to the braking branch.
		m_gameController.GameCurrentState = GameState.GameFinished;
		m_gameController.SendMessage("OnGameEnd", new GameEvent(GameEvent.GAME_FINISHED));
	}

    public void ResetTutorialProgress()
    {
		scoringLock = false;
		// Aligns both directions with the car so the wrong-way angle restarts at 0.
		currentTrackDirection = transform.TransformDirection(Vector3.forward);
		targetTrackDirection = currentTrackDirection;
        ResetLapCheck();
    }

	public override void OnTriggerExit(Collider other)
	{
        base.OnTriggerExit(other);
		
		// Leaving a bonus zone clears the flag in any game state.
		if (other.gameObject.layer == 13) // bonus
		{
			isBonusZone = false;
		}
	}

	//
	// Base Methods
	//
	
	public override void OnReplayEnd() 
	{
        if(gameObject.rigidbody)
            gameObject.rigidbody.isKinematic = true;
    }

	public override eCarDriver GetDriver()
	{
		return eCarDriver.player;
	}
	
	//
	// Delegates
	// 
	
	private delegate void InitDel();
    private delegate float UpdateDel();

    private void OnEnable()
    {
        // Unsubscribing in OnDisable keeps the static event from calling this component after it
        // is disabled.
        ComboController.onPointUpdate += OnPointBanked;
    }

    private void OnDisable()
    {
        ComboController.onPointUpdate -= OnPointBanked;

    }

    private void OnPointBanked(long totalPoint)
    {
        // Achievement checks run only in tournament mode.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
        {
            ACHIEVEMENT.CheckBestCombo(hudController.ComboController.BestCombo, TRACKS.GetCurrentTrack(), TRACKS.GetTrackAchievement(TRACKS.GetCurrentTrack()));
            ACHIEVEMENT.CheckLongestDrift(Mathf.RoundToInt(hudController.ComboController.LongestDrift), TRACKS.GetCurrentTrack(), TRACKS.GetTrackAchievement(TRACKS.GetCurrentTrack()));
        }
    }
}
