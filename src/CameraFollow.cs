/*
 * Follow camera that eases toward a goal point placed behind and above the parent of the
 * "cameraNode" target, then writes position, rotation and field of view to the transform. Each
 * LateUpdate smooths the position, pulls it in horizontally when it is beyond maxCamDist, eases
 * the rotation with an optional steer-driven roll, and widens the FOV with speed outside replays.
 * It then runs sphere casts whose offsets feed back into the next frame's goal. InitializeCamera
 * loads tuning from CONST and decides whether stabilization is on, and ForceUpdate snaps all eased
 * state to the goal. A negative distance selects hood mode, which copies the parent's forward and
 * skips collision handling.
 */
using UnityEngine;

public class CameraFollow : CameraBase
{
	/// <summary>
	/// Largest FOV change in degrees per UpdateFOV call; at 0.05 a 20-degree swing takes 400
	/// frames.
	/// </summary>
	private const float maxFOVDelta = 0.05f;
	/// <summary>
	/// UpdateCollisionDetect scales the sphere-cast radius between these two bounds by car speed.
	/// </summary>
	private const float minCapsuleRad = 0.5f;
	private const float maxCapsuleRad = 4.0f;

	// Target we're following.
	Transform target;

	/// <summary>
	/// FOV written to the camera by ApplyRealTransform; it is reset to initFOV on activation and on
	/// ForceUpdate.
	/// </summary>
	private float realFOV;

	float initFOV;

	// Smooth lag factor.
	private float realSmooth = 20.0f;
	Vector3 vel;
	/// <summary>
	/// Roll (z) target built from the stabilizer tilt plus the look rotation's z angle.
	/// </summary>
	float wantedAngle;
	float prevSteer;
	/// <summary>
	/// Previous target angles, passed with lastEasedRotation to SmoothApproach as the easing
	/// history.
	/// </summary>
	Vector3 lastRotation = Vector3.zero;
	Vector3 lastEasedRotation = Vector3.zero;
	Vector3 lastGoalPos = Vector3.zero;
	/// <summary>
	/// Added both to the goal in UpdatePosition and to the cast direction; eased each frame toward
	/// the offset chosen in UpdateCollisionDetect.
	/// </summary>
	Vector3 m_predictPosOffset = Vector3.zero;
	Vector3 m_lastPredictPosOffset = Vector3.zero;

	/// <summary>
	/// Horizontal pull toward the car from UpdatePositionAdjustment; it is added only when the
	/// transform is applied and never stored in m_realPos.
	/// </summary>
	Vector3 adjOffset = Vector3.zero;

    carController playerRef = null;
    bool isReplay = false;

    GameController m_gameController = null;
    bool m_isReplayMode = false;
    GameObject HeadTrackReference = null;

    public eCameraMode m_curCamMode = eCameraMode.None;
    bool oldStabization = false;

	// Use for lateupdate
    Vector3 realForward = Vector3.forward;
	Quaternion realRot = Quaternion.identity;

    bool isStablizerOn = true;
    bool hasStabilizationSetting = false;
	
	// Fov offset by speed
	float maxFOVOffset = 20.0f;

    /// <summary>
    /// These public values are overwritten from CONST on every InitializeCamera call.
    /// </summary>
    public float height = -1.0f;
    public float distance = 10;
	public float maxCamDist = 9;
	public float smooth = 20;

    public float xFactor = 0;

    /// <summary>
    /// Set in AwakeImpl, so the last instance to wake is the one referenced.
    /// </summary>
    public static CameraFollow INSTANCE = null;

    private float c_minNearClip = 0.3f;
    private float c_maxNearClip = 1.0f;

    /// <summary>
    /// m_nearClipObjective is the target chosen by collision results, and m_realClip eases toward
    /// it.
    /// </summary>
    private float m_nearClipObjective = 0.3f;
    private float m_realClip = 0.3f;

    /// <summary>
    /// Recomputed on each collision pass and also drawn by the gizmos.
    /// </summary>
    float capsuleRad = 0.5f;

    // Use this for initialization
    protected override void AwakeImpl()
    {
        INSTANCE = this;

        c_minNearClip = 0.3f;
        c_maxNearClip = 1;
    }

    protected override void StartImpl()
    {
        // Given the same mode before InitializeCamera reads the CONST camera values.
        CONST.InitCameraProperty(GAME_SETTINGS.CameraMode);
        InitializeCamera(GAME_SETTINGS.CameraMode);

        if (QUALITY_SPECS.HasVolumetricConeLight(false))
        {
            Camera.main.depthTextureMode = DepthTextureMode.Depth;
        }

        else
        {
            Debug.LogWarning("NO VOLUMETRIC LIGHTS FOR THIS QUALITY SETTING.");
        }
    }

	/// <summary>
	/// Resets tuning from CONST, caches the game controller, finds the target once, and decides
	/// stabilization; isReplay both sets m_isReplayMode and turns the stabilizer off.
	/// </summary>
	public void InitializeCamera(eCameraMode camMode, bool isReplay = false, bool forceUpdate = true)
	{
		m_curCamMode = camMode;

		m_isReplayMode = isReplay;
		m_gameController = GameController.GetInstance();

		height = CONST.CAMERA_HEIGHT;
		smooth = realSmooth = CONST.CAMERA_SMOOTH;
		distance = CONST.CAMERA_DIST;
		xFactor = CONST.CAMERA_X_FACTOR; //Camera X rotation factor
        maxCamDist = CONST.CAMERA_MAX_DISTANCE;
        maxFOVOffset = CONST.CAMERA_MAX_FOV_OFFSET;
        initFOV = CONST.CAMERA_INIT_FOV;
		adjOffset = Vector3.zero;

        UpdateLightsShader();

        // The target is only looked up while unset, so later reinitializations keep the first one
        // found.
        if(target == null && GameObject.FindGameObjectWithTag("cameraNode"))
		    target = GameObject.FindGameObjectWithTag("cameraNode").transform;
        hasStabilizationSetting = GAME_SETTINGS.StabilityState == eActiveState.enabled;
        // Stabilization is off when the setting is disabled, steering is the virtual wheel, input
        // is available, touch is blocked, or this is a replay.
        if (!hasStabilizationSetting || GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel || RRInput.Instance.IsInputAvailable()
            || RRInput.Instance.TouchBlocked || isReplay)
        {
            isStablizerOn = false;
        }
        else
        {
            isStablizerOn = true;
        }

		// Editor platforms and the OSX player never run with the stabilizer, whatever the setting.
		if(Application.platform == RuntimePlatform.WindowsEditor ||
		                          Application.platform == RuntimePlatform.OSXEditor ||
		                          Application.platform == RuntimePlatform.OSXPlayer)
		{
			isStablizerOn = false;
		}

		if(forceUpdate)
		{
			ForceUpdate();
		}
	}

    bool didPauseUpdate = false;

    /// <summary>
    /// While time is paused the full update still runs once, and later paused frames return early
    /// until time moves again.
    /// </summary>
    void LateUpdate ()
    {
        if ((Time.deltaTime == 0) || (Time.timeScale == 0.0f))
        {
            if (didPauseUpdate)
            {
                return;
            }

            else
            {
                didPauseUpdate = true;
            }
        }

        else
        {
            didPauseUpdate = false;
        }

        // Order matters: the adjustment measures from the freshly smoothed m_realPos, rotation
        // uses adjOffset, and collision offsets computed last take effect next frame.
        UpdatePosition();
		UpdatePositionAdjustment ();
		UpdateRotation();

        // The FOV is left untouched during replay or when no controller was found.
        if (m_gameController != null && m_gameController.GameCurrentState != GameState.GameReplay)
        {
		    UpdateFOV();
        }

		UpdateCollisionDetect (8);


        ApplyRealTransform();

        UpdateNearClipPlane();
    }

    void UpdateNearClipPlane()
    {
        float vel = 0.0f;

        // The velocity is local and starts at zero on each call, so each frame moves m_realClip a
        // step toward m_nearClipObjective with a 0.2 s smooth time.
        m_realClip = Mathf.SmoothDamp(m_realClip, m_nearClipObjective, ref vel, 0.2f);
    }

	void UpdatePositionAdjustment()
	{
		// Example: with the car 12 units away and maxCamDist 9, distPassed is 3, so adjOffset is 3
		// units along the direction to the car with y zeroed. The Epsilon check keeps the division
		// by distFromPlayer from being by zero.
		float distFromPlayer = (target.parent.transform.position - m_realPos).magnitude;
		float distPassed = distFromPlayer - maxCamDist;
		if((distPassed) > 0 && (distFromPlayer > Mathf.Epsilon))
		{
			adjOffset = (target.parent.transform.position - m_realPos) / distFromPlayer * distPassed;
			adjOffset.y = 0; // disable adj offset on y-axis
		}
		else
		{
			adjOffset = Vector3.zero;
		}
	}

    //with timeScale == 0
    protected override void UpdateImpl()
    {

    }

    protected override bool HasLensFlares()
    {
        return false;
    }

    protected override bool HasVolumetricLight()
    {
        return true;
    }

    /// <summary>
    /// Swaps the car's light shader only when volumetric cone lights are unavailable: a hood
    /// shader, a far shader for High mode, and the normal follow shader otherwise.
    /// </summary>
    void UpdateLightsShader()
    {
        //volumetric lights
        if (!QUALITY_SPECS.HasVolumetricConeLight(false ) )
        {
            if (IsHoodCam())
            {
                m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/Hood"));
            }

            else if (m_curCamMode == eCameraMode.High)
            {
                m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/FollowFar"));
            }

            else
            {
                m_car.SetLightSystemShader(Shader.Find("Ratrod/Lights/Follow"));
            }
        }
    }

	/// <summary>
	/// Raises the activate event.
	/// </summary>
	protected override void OnActivateImpl()
	{
		// Activation starts with the far near clip and the initial FOV, and applies the transform
		// at once so the first frame is not stale.
		m_nearClipObjective = 1.0f;
        m_realClip = 1.0f;

		realFOV = initFOV;

		ApplyRealTransform();

        UpdateLightsShader();
	}

	/// <summary>
	/// Raises the deactivate event.
	/// </summary>
	protected override void OnDeactivateImpl()
	{
        // Integer Random.Range excludes its upper bound, so modes 0 to 3 are possible; the
        // tutorial always uses Low.
        eCameraMode m_newCameraMode = (eCameraMode)Random.Range(0, 4);

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
        {
            m_newCameraMode = eCameraMode.Low;
        }

        CONST.InitCameraProperty(m_newCameraMode);
		// Reinitialized as a replay, so the stabilizer is off and the predictive cast in
		// UpdateCollisionDetect is skipped.
		InitializeCamera(m_newCameraMode, true);
	}

	/// <summary>
	/// Snaps position to the goal and rotation to the wanted angles; the speed of 100000 makes
	/// SmoothApproach land essentially on the target, and yaw is copied directly.
	/// </summary>
	public void ForceUpdate()
	{
		lastGoalPos = GetGoalPosition();
		m_realPos = lastGoalPos;

        if (distance < 0.0f)
        {
            realForward = target.parent.forward;
        }

        else
        {
            lastRotation = realRot.eulerAngles;
            Quaternion rotation = Quaternion.LookRotation(target.parent.position - GetGoalPosition());

            wantedAngle += rotation.eulerAngles.z;

            Vector3 wantedAngles = new Vector3(rotation.eulerAngles.x + xFactor, rotation.eulerAngles.y, wantedAngle);
            lastEasedRotation = SmoothApproach(realRot.eulerAngles, lastRotation, wantedAngles, 100000f);
            lastEasedRotation.y = wantedAngles.y;

            realRot = Quaternion.Euler(lastEasedRotation);
            lastRotation = wantedAngles;
        }

		// Recomputes the pull-in from the snapped position before it is applied.
		UpdatePositionAdjustment();

		realFOV = initFOV;

		ApplyRealTransform();
	}

    public void setPlayerRef(carController newRef)
    {
        playerRef = newRef;
    }

	void ApplyRealTransform()
	{
		// An inactive camera keeps updating its state but does not move the transform.
		if (!IsActive)
		{
			return;
		}
		
		transform.position = m_realPos + adjOffset;

        if (distance < 0.0f)
        {
            transform.forward = realForward;
        }

        else
        {
		    transform.rotation = realRot;
        }
		
		camera.fieldOfView = realFOV;
	}

	void UpdatePosition()
	{
		// The goal includes the collision push-back and predictive offsets; smoothing runs only on
		// frames where this goal changed.
		Vector3 newGoalPos = GetGoalPosition() + m_posOffset + m_predictPosOffset;
        if (lastGoalPos != newGoalPos)
        {
            m_realPos = SmoothApproach(m_realPos, lastGoalPos, newGoalPos, realSmooth);
        }
        lastGoalPos = newGoalPos;
	}

    /// <summary>
    /// Any key press suspends the stabilizer and clears the tilt state while remembering that it
    /// was on; once keys are released, it is restored.
    /// </summary>
    private void UpdateRotation_ANDROID()
    {
        if (RRInput.Instance.AnyKey())
        {
            if (isStablizerOn)
            {
                oldStabization = true;
            }
            isStablizerOn = false;

            wantedAngle = 0;
            prevSteer = 0;
        }
        else
        {
            if (oldStabization)
            {
                isStablizerOn = true;
                oldStabization = false;
            } 
        }
    }

    public bool IsHoodCam()
    {
        return distance < 0.0f;
    }

	void UpdateRotation()
	{
        if (IsHoodCam())
        {
            realForward = target.parent.forward;
        }

        else
        {
            UpdateRotation_ANDROID();
            wantedAngle = 0;
            if (isStablizerOn)
            {
                // prevSteer follows the negated steering at a rate of deltaTime times
                // CAMERA_STEER_SMOOTH, and the roll is MAX_CAMERA_TILT times that value.
                prevSteer = Mathf.Lerp(prevSteer, -playerRef.Steer, Time.deltaTime * CONST.CAMERA_STEER_SMOOTH);
                wantedAngle = CONST.MAX_CAMERA_TILT * prevSteer;
            }

            // LookRotation needs a non-zero direction, so rotation is left as is when the camera
            // sits on the car.
            if (target.parent.position != m_realPos)
            {
                // Yaw comes from the actual applied position, while pitch and roll come from the
                // ideal goal position.
                Quaternion realRotation = Quaternion.LookRotation(target.parent.position - (m_realPos + adjOffset));

                Quaternion rotation = Quaternion.LookRotation(target.parent.position - GetGoalPosition());

                wantedAngle += rotation.eulerAngles.z;

                Vector3 wantedAngles = new Vector3(rotation.eulerAngles.x + xFactor, realRotation.eulerAngles.y, wantedAngle);
                // Pitch and roll ease at speed 4, but yaw is taken unsmoothed so the camera never
                // drifts sideways off the car.
                lastEasedRotation = SmoothApproach(lastEasedRotation, lastRotation, wantedAngles, 4);
                lastEasedRotation.y = wantedAngles.y;

                Vector3 easedAnglesWithStabilizerOnly = lastEasedRotation;
                if (wantedAngle < 0)
                {
                    easedAnglesWithStabilizerOnly.z += 360;
                }

                realRot = Quaternion.Euler(easedAnglesWithStabilizerOnly);
                lastRotation = wantedAngles;
            }
        }

	}
	
	/// <summary>
	/// Example: initFOV 60, maxFOVOffset 20 and half of the maximum speed give a wanted FOV of 70.
	/// Negative speed counts as zero, and each call moves at most maxFOVDelta from the camera's
	/// current FOV.
	/// </summary>
	void UpdateFOV()
	{
		//your maximum fov is your initial fov + fov offset
		//dependent on car speed
		float wantedFov = initFOV+ maxFOVOffset * (Mathf.Max(0.0f, playerRef.MySpeed) / CONST.CAR_MAX_POSSIBLE_SPEED);
		wantedFov = Mathf.Clamp(wantedFov, 1, 179);
		float dif = wantedFov - transform.camera.fieldOfView;
		realFOV = transform.camera.fieldOfView + Mathf.Clamp(dif, -maxFOVDelta, maxFOVDelta);
	}

    //debug only
    private void OnDrawGizmos()
    {
        if (IsActive)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawRay(m_hitInfo.point, m_hitInfo.normal);
            Gizmos.DrawSphere(GetGoalPosition(), capsuleRad);

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireCube(m_hitInfo.point, Vector3.one);
            Gizmos.DrawRay(m_hitInfo.point, (m_hitInfo.normal * (Mathf.Clamp01(Mathf.Abs(m_car.MyAngle) / 30)) * capsuleRad));
        }
    }
	
    /// <summary>
    /// Both sphere casts use layer 30 only. The first runs backward from the car toward the goal
    /// and pushes the camera toward the car when blocked; the second probes ahead along the
    /// velocity and slows position smoothing near walls.
    /// </summary>
    protected override void UpdateCollisionDetect(float speed)
    {
        // The parameter is replaced, so easing always runs at 8 and the predictive offset at 2.
        speed = 8;

        if (IsHoodCam())
        {
            m_realClip = c_minNearClip;
            m_nearClipObjective = c_minNearClip;
            return;
        }

        bool hasHit = false;
        Vector3 goalPos = GetGoalPosition();
        Vector3 dir = ((target.parent.position - goalPos) + m_predictPosOffset);
        float mag = dir.magnitude;

        // Example: at speed 40 the radius is 0.5 + 3.5 * 0.5 = 2.25, and from speed 80 up it is 4.
        capsuleRad = minCapsuleRad + (maxCapsuleRad - minCapsuleRad) * Mathf.Clamp01(this.m_car.MySpeed / 80);

        Vector3 offset = Vector3.zero;
        if (m_car.SlideSpeed < 9 && Physics.SphereCast(target.parent.position, capsuleRad, -dir,  out m_hitInfo, mag, 1 << 30))
        {
            // Example: mag 10, hit at 4 and radius 0.5 give realDist 10 and camPosDist 6, so the
            // offset is 4.25 units toward the car with its vertical part halved. Both distances
            // are floored at 6.
            float camPosDist = Mathf.Max(6.0f, (m_hitInfo.distance));
            float realDist = Mathf.Max(6.0f, mag);

            offset = (dir / mag) * Mathf.Abs(realDist - camPosDist + capsuleRad / 2);
            offset.y /= 2;

            hasHit = true;
        }
        
        m_posOffset = CameraBase.SmoothApproach(m_posOffset, m_lastPosOffset, offset, speed);
        m_lastPosOffset = m_posOffset;


       offset = Vector3.zero;
        float smoothObjective = smooth;
        float smoothSpeed = 0.5f;
        // The probe starts ahead along the velocity by 0.75 times speed, up to 15 units. A hit
        // whose normal is within about 60 degrees of horizontal (|dot| ≤ 0.5 with up) lowers the
        // smoothing target to 3 with a faster 0.05 damping.
        if (!m_isReplayMode && m_car.MySpeed > 10 && m_car.SlideSpeed < 9)
        {
            Vector3 inversedVelocity = m_car.rigidbody.velocity.normalized;
            if (Physics.SphereCast(target.parent.position + inversedVelocity * Mathf.Min(m_car.MySpeed * 0.75f, 15), capsuleRad, -dir, out m_hitInfo, mag, 1 << 30))
            {
                if (Mathf.Abs(Vector3.Dot(m_hitInfo.normal, transform.up)) > 0.5f)
                {

                }
                else
                {
                    smoothSpeed = 0.05f;
                    smoothObjective =  3;
                }

                hasHit = true;
            }
        }

        float smoothvel = 0.0f;

        realSmooth = Mathf.SmoothDamp(realSmooth, smoothObjective, ref smoothvel, smoothSpeed);

        m_predictPosOffset = CameraBase.SmoothApproach(m_predictPosOffset, m_lastPredictPosOffset, offset, speed / 4);
        m_lastPredictPosOffset =  m_predictPosOffset;

        // Any hit pulls the near clip target to the minimum so close geometry is not clipped;
        // otherwise it uses the maximum.
        if (hasHit)
        {
            m_nearClipObjective = c_minNearClip;       
        }

        else
        {
            m_nearClipObjective = c_maxNearClip;
        }
    }

	protected override Vector3 GetGoalPosition()
	{
		// Without a parented target the goal falls back to the world origin.
		if (target == null || target.parent == null)
			return Vector3.zero;
		
		// Example: a target 1 unit behind and 0.5 above its parent, with distance 10 and height
		// -1, yields a point 10 behind and 4 above the car.
		return (target.parent.position + 									//build above us, but then
			(target.position - target.parent.position) *distance +			//barely move ALONG vector of us to target
			new Vector3(0, height, 0)								//build above us, but then 
			);
	}

    private enum HeadTrackDirection
    {
        None = 0,
        Left,
        Right,
    }

    private float finalAngle = 0f;
    private HeadTrackDirection headTrackDirection = HeadTrackDirection.None;
}
