/*
 * Shared driving behavior for a Unity car. Start wires up the wheels, lights, particles, skid
 * marks, bumpers and sounds, and it stores the car's parts in fields. The protected per-frame
 * methods are meant for a subclass to call. UpdateWheels sets the grounded flags. UpdatePhysics
 * reads those flags, applies the drive, brake, turn and grip forces, and derives mySpeed, which
 * UpdateEffects and UpdateWheels then use. Trigger callbacks track the surface type, lap points
 * and checkpoints, and the current target checkpoint feeds the progress, reverse, road-offset and
 * out-of-track checks. Collision callbacks drive bumper reaction, damage and sparks, and leave
 * virtual hooks for subclasses.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Abstract base for cars. Subclasses supply GetDriver, which picks the player-or-opponent quality
/// settings used throughout, and they may override calcEngine and the empty collision, damage and
/// replay hooks.
/// </summary>
public abstract class carBase : MonoBehaviour
{
	/// <summary>
	/// Every check in this class treats eCarDriver.player as the player and any other value as an
	/// opponent (see IsOpponent).
	/// </summary>
	public abstract eCarDriver GetDriver ();

	public enum eTrackType
	{
		track_none = 0,
		track_dirt = 1,
		track_snow = 2,
		track_road = 3,
		/// <summary>
		/// Count of the real surface kinds; it comes after track_road, so it equals 4.
		/// </summary>
		track_qty,
		/// <summary>
		/// Alias sharing the value 0 with track_none.
		/// </summary>
		track_player_default = track_none
	}

	public const float REVERSE_SPEED = -0.5f;
	public const float BURNOUT_START_MIN_SPEED = 0.5f;
	/// <summary>
	/// Minimum gap in seconds, scaled by Time.timeScale, between two damage evaluations in
	/// OnCollisionBumper.
	/// </summary>
	const float damageTimeDelta = 1f;
	/// <summary>
	/// Height added to the smoke emitters above the rear-axle midpoint in SetupSmokeEmitters.
	/// </summary>
	const float smokeY = 0.5f;
	/// <summary>
	/// Height offset, negative and so downward, applied to each snow emitter below its rear wheel.
	/// </summary>
	const float snowY = -0.4f;
	/// <summary>
	/// Used twice: sparks stop this long (scaled) after the last spark collision, and UpdatePhysics
	/// passes it as the forward-speed threshold to IsCarReverse when flipping steering.
	/// </summary>
	const float maxSparksTime = 0.1f;
	/// <summary>
	/// Skid sampling interval at speed 20 or more; StartSkidMark blends it with maxSkidTimeDelta.
	/// </summary>
	const float minSkidTimeDelta = 0.005f;
	/// <summary>
	/// Skid sampling interval for a stationary car; slower cars lay marks less often.
	/// </summary>
	const float maxSkidTimeDelta = 0.03f;
	/// <summary>
	/// IsCheatingInReverse reports reverse driving once the target checkpoint is this many numbers
	/// behind the highest one reached.
	/// </summary>
	const int MINIMUM_CHECKPOINT_TO_REVERSE = 2;

	[HideInInspector]
	public Recorder recRef;
	[HideInInspector]
	public HUDController hudController;
	protected GameController m_gameController;

	// 차 타입
	protected eCarType carType;

	// Lap Check Point 정보
	protected int lastCheckIdx = -1;
	/// <summary>
	/// Net lap-point count: +1 for each forward step and -1 for each backward step, as computed in
	/// MarkLapCheckPoint.
	/// </summary>
	protected int lapCheckCount;
	/// <summary>
	/// True when the last new lap point entered was the one right after the previous one, with
	/// wraparound.
	/// </summary>
	[HideInInspector]
	public bool isGoingLapCheckForward = false;

	// Car Direction and Target Point 정보
	protected Vector3 targetTrackDirection = Vector3.zero;
	/// <summary>
	/// Checkpoint whose trigger was entered last. It stays null until the first checkpoint, and
	/// progress, road offset and out-of-track checks return 0 or do nothing while it is null.
	/// </summary>
	protected CheckPoint targetCheckpoint;
	/// <summary>
	/// Used only by the tutorial branch of GetTrackProgress, as the checkpoint number that counts
	/// as zero progress.
	/// </summary>
	public float m_progressOffset;
	/// <summary>
	/// Highest checkpoint number entered so far; it never decreases, so it serves as the reference
	/// for reverse detection.
	/// </summary>
	protected int maxTargetCheckpointIndex;
	[HideInInspector]
	public bool isGoingDirectionForward = true;
	/// <summary>
	/// Starts at -1 so that a first checkpoint with index 0 counts as forward.
	/// </summary>
	protected int LastDirectionIdx = -1;
	/// <summary>
	/// Net checkpoint step count, built the same way as lapCheckCount.
	/// </summary>
	[HideInInspector]
	public int DirectionCounter;
	/// <summary>
	/// Set and cleared only through LockProgress and UnLockProgress.
	/// </summary>
	protected bool m_dontUpdateProgress = false;

	// 차 정보
	protected Transform carBody;
	protected float myAngle; //angle calculated via Vector3.Angle
	protected float mySpeed; // speed of the car
	protected float slideSign; // determine if you are sliding left of right
	/// <summary>
	/// Velocity component along transform.right, from UpdatePhysics; positive means the car is
	/// moving toward its own right side.
	/// </summary>
	protected float slideSpeed;

	// 차 조작 관련
	protected float wheelGrip = 0.2f;
	/// <summary>
	/// Set by SetSteerSensitivity. It scales the Steer getter and is multiplied in again for the
	/// turn torque, so it enters the torque squared.
	/// </summary>
	protected float _steeringFactor = 1.0f;
	/// <summary>
	/// Base torque scale in UpdatePhysics, before mass, the constant 70 and the steering terms.
	/// </summary>
	protected float turnSpeed = 0.01f;
	/// <summary>
	/// Brake deceleration per unit of brake coefficient; UpdatePhysics multiplies it by mass so the
	/// result is a force.
	/// </summary>
	[HideInInspector]
	public float maxBrakeAccel = 10f;
	/// <summary>
	/// Multiplier shared by the turn torque and the visual front-wheel angle.
	/// </summary>
	protected float steeringOffset = 1f;
	protected float horizontal;
	/// <summary>
	/// Scales the extra smoke intensity during the first two seconds of an e-brake in
	/// UpdateEffects.
	/// </summary>
	protected float ebrakeRemainingTimeNorm;
	protected bool ebrake;
	/// <summary>
	/// Time.time at the moment EBrake switched from false to true.
	/// </summary>
	protected float startEbrakeTime;
	/// <summary>
	/// Counts half as much as brake when UpdatePhysics builds the braking coefficient.
	/// </summary>
	protected float handbrake;
	protected float brake;
	protected Vector3 brakeForce;
	protected float suspensionOffset;
	protected float weightDistributionOffset;

	// 차 엔진 관련
	protected int gearCount = 4;
	protected float gearChangeTimeCtr;
	protected int gearCurrent;
	/// <summary>
	/// Default value; Start does not change it.
	/// </summary>
	protected float speedMax = 7000f;
	protected float speedLast;
	/// <summary>
	/// A negative value makes IsCarReverse return true no matter what the rigidbody velocity is.
	/// </summary>
	protected float speedCurrent;
	protected float speedAccel = 0.1f;
	public eCarSoundType carSoundType = eCarSoundType.None;

	// 차 휠 정보 관련
	[HideInInspector]
	public float wheelRadius = 0.6f;
	/// <summary>
	/// Visual wheel transforms. Indices 0 and 1 are the front pair and 2 and 3 the rear pair,
	/// matching the axle-average properties and the skid and snow code.
	/// </summary>
	protected Transform[] wheelT = new Transform[4];
	/// <summary>
	/// Filled only when CONST.USE_WHEEL_COLLIDERS is set. GetPositionFromGround and StartSkidMark
	/// read from it, so they need it filled.
	/// </summary>
	protected WheelCollider[] wheelColliders = new WheelCollider[4];

	// 라이트 관련 차량
	Material brakeLightsMat;
	/// <summary>
	/// Found in Start and set inactive; the light methods below toggle it.
	/// </summary>
	GameObject groundLight;
	GameObject brakeLights;
	GameObject headBeams;
	GameObject headLights;
	GameObject headLightL;
	GameObject headLightR;
	GameObject reverseLights;
	GameObject m_headlightL;
	GameObject m_headlightR;
	GameObject m_volumetricLight;
	/// <summary>
	/// Frames left before UpdateBumpers snaps the bumpers back to their rest pose; ResetEffects
	/// sets it to 10.
	/// </summary>
	int doPostponedReset = 0;

	[HideInInspector]
	public carBumper frontBumper;
	[HideInInspector]
	public carBumper rearBumper;
	/// <summary>
	/// Time.time of the last damage evaluation; it throttles damage to one evaluation per
	/// damageTimeDelta.
	/// </summary>
	float damageTimer;
	/// <summary>
	/// Accumulated damage. It rises only in small steps from collisions while the game is running,
	/// and Start resets it to 0.
	/// </summary>
	protected float damage;
	/// <summary>
	/// Last indices returned by Skidmarks.AddSkidMark, fed back on the next call; ResetEffects sets
	/// them back to -1.
	/// </summary>
	protected int frontLeftLastIndex = -1;
	protected int frontRightLastIndex = -1;
	protected int backLeftLastIndex = -1;
	protected int backRightLastIndex = -1;
	[HideInInspector]
	public CarSoundController carSounds;
	protected GameObject frontLeftSteer;
	protected GameObject frontRightSteer;
	/// <summary>
	/// Recomputed on every UpdateWheels call, and read through HasWheelOnGround by
	/// UpdateOutOfTrack.
	/// </summary>
	bool isAnyWheelGrounded = false;
	/// <summary>
	/// Recomputed on every UpdateWheels call. UpdatePhysics applies drive, brake, turn and grip
	/// forces only while this is true.
	/// </summary>
	bool areRearWheelsGrounded = false;
	/// <summary>
	/// 0 means no burnout. Otherwise it holds an end time in Time.time*Time.timeScale units, set by
	/// DoBurnout.
	/// </summary>
	[HideInInspector]
	public float burnoutTimer = 0;
	/// <summary>
	/// Burnout duration, also used as the divisor that fades burnout effects from 1 to 0.
	/// </summary>
	[HideInInspector]
	public float burnoutLength = 5f;
	protected bool isBurnOut = false;
	/// <summary>
	/// While true, UpdateEffects, UpdateSparks and OnCollisionSparks do nothing.
	/// </summary>
	[HideInInspector]
	public bool isParticleLock = false;
	[HideInInspector]
	public BackfireController backfireController;
	protected ParticleSystem tireSmoke;
	protected ParticleSystem tireSmoke_offtrack;
	protected ParticleSystem tireSnow_offtrack;
	protected ParticleSystem tireSnow2_offtrack;
	ParticleSystem sparks_shuriken;
	protected bool isBonusZone = false;
	/// <summary>
	/// Set by entering an off-track trigger and cleared by leaving an off-track or terrain trigger.
	/// </summary>
	[HideInInspector]
	public bool isOfftrack = false;
	/// <summary>
	/// Surface under the car as reported by the last trigger event; track_none after leaving a
	/// surface trigger.
	/// </summary>
	protected eTrackType forcedTrackType = eTrackType.track_none;
	protected Skidmarks skid;
	/// <summary>
	/// Set in Start for all-wheel-drive specs; StartSkidMark itself only draws the rear marks,
	/// guarded by isBackSkidMark.
	/// </summary>
	[HideInInspector]
	public bool isFrontSkidMark = false;
	[HideInInspector]
	public bool isBackSkidMark = false;
	Transform skidMarkLocatorFrontLeft;
	Transform skidMarkLocatorFrontRight;
	Transform skidMarkLocatorBackLeft;
	Transform skidMarkLocatorBackRight;
	/// <summary>
	/// Time.time of the last accepted skid sample; StartSkidMark drops calls made within the
	/// current interval.
	/// </summary>
	float lastSkidTime = 0;
	/// <summary>
	/// Time.time of the last spark-producing collision; UpdateSparks stops the sparks maxSparksTime
	/// after it.
	/// </summary>
	float lastCollisionTime = 0f;
	/// <summary>
	/// Collider hit by the last successful ground raycast in GetPositionFromGround.
	/// </summary>
	public Collider lastCollider;
	protected RaycastHit lastGroundHitInfo;
	/// <summary>
	/// Kept only so OnDrawGizmos can mark the first contact point of the last spark collision.
	/// </summary>
	Collision m_lastSparkCollision = null;
	/// <summary>
	/// Car forward direction flattened to the XZ plane and normalized. UpdatePhysics refreshes it
	/// and pushes the drive force along it.
	/// </summary>
	public Vector3 flatDir = Vector3.zero;

	/// <summary>
	/// Transform of the "car_body" child, assigned in Start; null before Start runs.
	/// </summary>
	public Transform Body { get { return carBody; } }
	/// <summary>
	/// 양쪽 휠 포지션의 평균
	/// </summary>
	public Vector3 AllWheelAveragePosition { get { return (FrontWheelsAveragePosition + RearWheelsAveragePosition) / 2f; } }
	/// <summary>
	/// 앞쪽 휠 포지션의 중간점
	/// </summary>
	Vector3 FrontWheelsAveragePosition { get { return (this.wheelT[0].position + this.wheelT[1].position) / 2f; } }
	/// <summary>
	/// 뒤쪽 휠 포지션의 중간점
	/// </summary>
	Vector3 RearWheelsAveragePosition { get { return (this.wheelT[2].position + this.wheelT[3].position) / 2f; } }
	/// <summary>
	/// 앞쪽 휠 콜라이더의 중간점
	/// </summary>
	Vector3 FrontWheelCollidersAveragePosition { get { return (this.wheelColliders[0].transform.position + this.wheelColliders[1].transform.position) / 2f; } }
	/// <summary>
	/// 인자 해당의 뒷쪽 휠 콜라이더의 중간점
	/// </summary>
	Vector3 RearWheelCollidersAveragePosition { get { return (this.wheelColliders[2].transform.position + this.wheelColliders[3].transform.position) / 2f; } }

	/// <summary>
	/// 차량 타입
	/// </summary>
	public eCarType CarType
	{
		get { return carType; }
		set { carType = value; }
	}

	/// <summary>
	/// 서있는 Terrain Type
	/// </summary>
	public eTrackType TrackType
	{
		// Returns the surface set by trigger events, not a ground raycast.
		get { return forcedTrackType; }
	}

	/// <summary>
	/// ebrake 계수
	/// </summary>
	public float EBrakeRemainingTimeNorm
	{
		get { return ebrakeRemainingTimeNorm; } 
		set { ebrakeRemainingTimeNorm = value; }
	}

	/// <summary>
	/// ebrake 체크
	/// </summary>
	public bool EBrake
	{
		get { return ebrake; } 
		// The start time is recorded only on a false-to-true transition, so setting true again
		// while already true keeps the original time that UpdateEffects measures the two-second
		// window from.
		set { if(!ebrake && value) startEbrakeTime = Time.time;
			ebrake = value; }
	}

	/// <summary>
	/// ebrake 실행 시간
	/// </summary>
	public float StartEbrakeTime
	{
		get { return startEbrakeTime; }
	}

	/// <summary>
	/// 본드존 체크
	/// </summary>
	public bool IsBonusZone
	{
		get{return isBonusZone;}
	}

	/// <summary>
	/// 슬라이드 로직
	/// </summary>
	public float SlideSign
	{
		get { return slideSign; }
	}

	/// <summary>
	/// 슬라이드 스피드
	/// </summary>
	public virtual float SlideSpeed
	{
		get { return slideSpeed; }
		set { slideSpeed = value; }
	}

	/// <summary>
	/// 스핏어링 체크
	/// </summary>
	public virtual float Steer
	{
		// Raw input times the sensitivity factor. For example, horizontal 0.5 with factor 2 gives
		// 1.0.
		get { return horizontal * _steeringFactor; }
		set { horizontal = value; }
	}

	/// <summary>
	/// 스핏어링 팩터
	/// </summary>
	public float SteeringSensitivity
	{
		get { return _steeringFactor; }
		set { _steeringFactor = value; }
	}
	
	public float MyAngle
	{
		get { return myAngle; }
	}

	/// <summary>
	/// 스피드
	/// </summary>
	public virtual float MySpeed
	{
		get { return mySpeed; }
		set { mySpeed = value; }
	}

	/// <summary>
	/// 엔진 사운드 controll 상태
	/// </summary>
	public virtual float SpeedLast
	{
		get { return speedLast; }
		set { speedLast = value; }
	}

	/// <summary>
	/// 엔진 사운드 controll 상태
	/// </summary>
	public virtual float SpeedCurrent
	{
		get { return speedCurrent; }
		set { speedCurrent = value; }
	}

	/// <summary>
	/// 기어 체인지 타임
	/// </summary>
	public float GearChangeTime
	{
		// Each of these gear properties looks up the spec for carType on every access, so changing
		// CarType changes their results at once.
		get { return CAR_SPECS.GetCarSpecs(carType).GearChangeTime; }
	}

	/// <summary>
	/// 기어 체인지 구간
	/// </summary>
	public float[] GearLowTresholds
	{
		get { return CAR_SPECS.GetCarSpecs(carType).GearLowThresholds; }
	}

	/// <summary>
	/// 기어 체인지 구간
	/// </summary>
	public float[] GearHighTresholds
	{
		get { return CAR_SPECS.GetCarSpecs(carType).GearHighThresholds; }
	}

	public float[] GearAccelMult
	{
		get { return CAR_SPECS.GetCarSpecs (carType).GearAccelMult; }
	}


	/// <summary>
	/// 기어별 엔진사운드 구간
	/// </summary>
	public float GearTreshMult
	{
		// Reverse gear is -1, so Mathf.Max clamps it to index 0 and reverse uses the first gear's
		// audio multiplier.
		get { return CAR_SPECS.GetCarSpecs(carType).GearAudioMult[Mathf.Max(0, this.gearCurrent)];}
	}

	/// <summary>
	/// 기어 체크
	/// </summary>
	public int GearCurrent
	{
		get { return gearCurrent; }
		set { gearCurrent = value; }
	}

	/// <summary>
	/// 데미지 지수
	/// </summary>
	public float Damage
	{
		get { return damage; }
	}

	/// <summary>
	/// Swaps the shader on the ground light and on the two headbeam children, but only on objects
	/// that quality allows and that are currently active.
	/// </summary>
	public void SetLightSystemShader(Shader lightShader)
	{
		if(QUALITY_SPECS.HasGroundLight(GetDriver()))
		{
			if(groundLight.activeSelf)
				this.groundLight.renderer.material.shader = lightShader;
		}
		if(QUALITY_SPECS.HasLightBeams(GetDriver()))
			if(this.headBeams.activeSelf)
			{
				this.headBeams.transform.FindChild("light_headbeam_FL").renderer.material.shader = lightShader;
				this.headBeams.transform.FindChild("light_headbeam_FR").renderer.material.shader = lightShader;
			}
	}

	/// <summary>
	/// 라이트 시스템 활성
	/// </summary>
	/// <param name="value"></param>
	public virtual void ActiveLightSystem(bool value)
	{
		value = true;

		// Beams appear only if quality allows light beams and no volumetric cone is used for this
		// car; the ground light also depends on its own quality flag.
		ActiveBeamLight(value && QUALITY_SPECS.HasLightBeams(GetDriver()) && !QUALITY_SPECS.HasVolumetricConeLight(this.IsOpponent()));
		ActiveHeadLight(value);
		ActiveGroundLight(value && QUALITY_SPECS.HasGroundLight(GetDriver()));
	}

	public void ActiveGroundLight(bool value)
	{
		this.groundLight.SetActive(value);
	}

	/// <summary>
	/// 헤드 라이트 활성화.
	/// </summary>
	/// <param name="value"></param>
	public void ActiveHeadLight(bool value)
	{
		headLights.SetActive(value);
	}

	/// <summary>
	/// Toggles the two headlight objects found under the body in Start, which carry lens flares.
	/// </summary>
	public void ActivateHeadLightLensFlares(bool value)
	{
		this.m_headlightL.SetActive(value);
		this.m_headlightR.SetActive(value);
	}

	public void ActivateVolumetricLight(bool value)
	{
		// m_volumetricLight is only looked up in Start under the same quality check, so this guard
		// keeps the two in step.
		if(QUALITY_SPECS.HasVolumetricConeLight(this.IsOpponent()))
			this.m_volumetricLight.SetActive(value);
	}

	public void UpdateFlareFade()
	{
		// Each headlight may hold a "carLensflareReplay" child with a FlareFade component; the
		// child is updated only when both exist.
		if(this.m_headlightL.transform.FindChild("carLensflareReplay") != null && this.m_headlightL.transform.FindChild("carLensflareReplay").GetComponent<FlareFade>() != null)
			this.m_headlightL.transform.FindChild("carLensflareReplay").GetComponent<FlareFade>().UpdateFlareColor();
		if(this.m_headlightR.transform.FindChild("carLensflareReplay") != null && this.m_headlightR.transform.FindChild("carLensflareReplay").GetComponent<FlareFade>() != null)
			this.m_headlightR.transform.FindChild("carLensflareReplay").GetComponent<FlareFade>().UpdateFlareColor();
	}

	/// <summary>
	/// Sets the LensFlare color on each headlight object that has that component; headlights
	/// without one are skipped.
	/// </summary>
	public void SetLensFlareColor(Color color)
	{
		if(this.m_headlightL.GetComponent<LensFlare>() != null)
			this.m_headlightL.GetComponent<LensFlare>().color = color;
		if(this.m_headlightR.GetComponent<LensFlare>() != null)
			this.m_headlightR.GetComponent<LensFlare>().color = color;
	}

	/// <summary>
	/// 라이트 빔 활성화
	/// </summary>
	/// <param name="value"></param>
	public void ActiveBeamLight(bool value)
	{
		headBeams.SetActive(value);
	}

	/// <summary>
	/// 브레이크 라이트 불 활성화
	/// </summary>
	/// <param name="value"></param>
	public void ActiveBrakeLight(bool value)
	{
		// The brake light uses alpha 1 when lit and 0.55 when unlit, on the per-car material copy
		// made in Start, so other cars are unaffected.
		if (value) brakeLightsMat.SetColor("_Color", new Color(1, 1, 1, 1));
		else brakeLightsMat.SetColor("_Color", new Color(1, 1, 1, 0.55f));
	}

	/// <summary>
	/// 리버스 라이트 불 활성화
	/// </summary>
	/// <param name="value"></param>
	public void ActiveReverseLight(bool value)
	{
		reverseLights.SetActive(value);
	}

	/// <summary>
	/// Casts the enum straight to an array index, so eCarWheel values must stay within 0 to 3.
	/// </summary>
	public Transform GetWheelTransform(eCarWheel wheel)
	{
		return wheelT[(int)wheel];
	}
	#region UnityCallback
	/// <summary>
	/// Unity Callback Start
	/// </summary>
	public virtual void Start ()
	{
		// Runs first because later steps, such as SetupSmokeEmitters through
		// RearWheelsAveragePosition, read wheelT.
		SetupWheels ();
		
		// Must be found before the head, reverse and brake lights, which are searched only under
		// the body.
		carBody = GameUtil.FindChildByName (this.gameObject, "car_body").transform;

		// setup lights
		groundLight = GameUtil.FindChildByName (this.gameObject, "light_ground");
		// All light objects start inactive; ActiveLightSystem below turns on the ones the track
		// and quality allow.
		this.groundLight.SetActive(false);
		headBeams = GameUtil.FindChildByName (this.gameObject, "headbeams");
		headBeams.SetActive(false);

		headLights = GameUtil.FindChildByName (this.carBody.gameObject, "headlights");
		headLights.SetActive(false);

		this.m_headlightL = GameUtil.FindChildByName (this.carBody.gameObject, "headlight_L");
		this.m_headlightR = GameUtil.FindChildByName (this.carBody.gameObject, "headlight_R");

		// The cone is looked up only under this quality check, and ActivateVolumetricLight repeats
		// the check before using it.
		if(QUALITY_SPECS.HasVolumetricConeLight(this.IsOpponent()))
		{
			this.m_volumetricLight = GameUtil.FindChildByName (this.gameObject, "lightcone");
		}

		reverseLights = GameUtil.FindChildByName (this.carBody.gameObject, "reverselights");
		reverseLights.SetActive(false);
		brakeLights = GameUtil.FindChildByName (this.carBody.gameObject, "brakelights");
		// 차상별로 light 이름이 다른 경우가 있다..
		if(!brakeLights)
			brakeLights = GameUtil.FindChildByName (this.carBody.gameObject, "Brakelights");

		// Copies the shared material and assigns the copy back to both rear brake meshes, so
		// ActiveBrakeLight changes only this car's lights. The left mesh is optional.
		brakeLightsMat = new Material(this.brakeLights.transform.FindChild("light_brake_RR").GetComponentInChildren<MeshRenderer>().sharedMaterial);
		this.brakeLights.transform.FindChild("light_brake_RR").GetComponentInChildren<MeshRenderer>().sharedMaterial = brakeLightsMat;
		if(this.brakeLights.transform.FindChild("light_brake_RL") !=  null)
			this.brakeLights.transform.FindChild("light_brake_RL").GetComponentInChildren<MeshRenderer>().sharedMaterial = brakeLightsMat;
		// Starts unlit at alpha 0.55, then turns lights on according to the current track's spec.
		ActiveBrakeLight (false);
		ActiveLightSystem(TRACKS.GetTrackSpec(CONST.TRACK_TYPE).m_hasHeadLights);

		// A BackfireController is built only when quality allows and the body exists;
		// OnBackfireAudio checks for null before using it.
		if(QUALITY_SPECS.HasBackfire())
		{
			if(this.carBody)
			{
				backfireController = new BackfireController(this.carBody.gameObject);
			}
			else
			{
				Debug.LogError("Car body is null!", this.gameObject);
			}
		}

		hudController = HUDController.GetInstance();
		m_gameController = GameController.GetInstance();

		// Only the sound type comes from the spec here; damage and its timer start at zero.
		sCarSpec carSpec = CAR_SPECS.GetCarSpecs(carType);
		carSoundType = carSpec.CarSoundType;
		damage = 0f;
		damageTimer = 0f;

		// setup bumpers
		if(QUALITY_SPECS.HasDynamicBumpers())
		{
			// Bumpers are optional. A missing child leaves the field null, and OnCollisionBumper
			// checks for that.
			GameObject frontBumperObj = GameUtil.FindChildByName (this.gameObject, carBumper.FRONTBUMPERNAME);
			GameObject rearBumperObj = GameUtil.FindChildByName (this.gameObject, carBumper.REARBUMPERNAME);
			if(frontBumperObj)
				frontBumper = frontBumperObj.GetComponent(typeof(carBumper)) as carBumper;
			if(rearBumperObj)
				rearBumper = rearBumperObj.GetComponent(typeof(carBumper)) as carBumper;
		}

		// setup particles
		if(QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			// Start passes false as the first argument to the rate and lifetime lookups, while
			// ResetEffects and SetRoadParticleActive pass true.
			tireSmoke = GameUtil.FindChildByName (this.gameObject, "tireSmoke").GetComponent<ParticleSystem>();
			tireSmoke.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(false, this.IsOpponent());
			tireSmoke.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(false, this.IsOpponent());
		}

		if(QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			tireSmoke_offtrack = GameUtil.FindChildByName (this.gameObject, "tireSmoke_offtrack").GetComponent<ParticleSystem>();
			tireSmoke_offtrack.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(false, this.IsOpponent());
			tireSmoke_offtrack.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(false, this.IsOpponent());

			// The snow emitters are optional. The second is fetched only when the first exists,
			// and later code tests only tireSnow_offtrack before using both.
			if(GameUtil.FindChildByName (this.gameObject, "tireSnow_offtrack") != null)
			{
				tireSnow_offtrack = GameUtil.FindChildByName (this.gameObject, "tireSnow_offtrack").GetComponent<ParticleSystem>();
				tireSnow2_offtrack = GameUtil.FindChildByName (this.gameObject, "tireSnow2_offtrack").GetComponent<ParticleSystem>();
			}
		}

		if(QUALITY_SPECS.HasSparks())
		{
			// Sparks start stopped; OnCollisionSparks plays them and UpdateSparks stops them.
			sparks_shuriken = GameUtil.FindChildByName (this.gameObject, "sparks_shuriken").GetComponent<ParticleSystem>();
			sparks_shuriken.Stop();
		}

		// Needs both wheelT and the particle fields filled above.
		SetupSmokeEmitters();

		// setup skid marks
		if(QUALITY_SPECS.HasSkidMarks(IsOpponent()))
		{
			// Each car gets its own instantiated skid-mark object, named after the car, with a
			// mark limit from quality settings.
			GameObject skidObj = Instantiate(Resources.Load("Prefabs/InGame/Skidmarker")) as GameObject;
			skidObj.name = "Skidmarks_" + this.gameObject.name;
			skid = skidObj.GetComponent("Skidmarks") as Skidmarks;
			skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(false, this.IsOpponent());

			skidMarkLocatorFrontLeft = GameUtil.FindChildByName (this.gameObject, "skidMarkLocatorFrontLeft").transform;
			skidMarkLocatorFrontRight = GameUtil.FindChildByName (this.gameObject, "skidMarkLocatorFrontRight").transform;
			skidMarkLocatorBackLeft = GameUtil.FindChildByName (this.gameObject, "skidMarkLocatorBackLeft").transform;
			skidMarkLocatorBackRight = GameUtil.FindChildByName (this.gameObject, "skidMarkLocatorBackRight").transform;

			// Rear marks are always enabled when skid marks exist; front marks are flagged only
			// for all-wheel-drive cars.
			isBackSkidMark = true;
			isFrontSkidMark = (CAR_SPECS.GetCarSpecs(carType).WheelDrive == eWheelDrive.wheeldrive_all);
		}

		// setup sounds
		carSounds = this.gameObject.GetComponentInChildren<CarSoundController>();
		// The player car is audible over twice the distance range of other cars: 10 to 500 versus
		// 5 to 250.
		carSounds.Init();
		if(GetDriver() == eCarDriver.player)
		{
			carSounds.SetMinDistance(10f);
			carSounds.SetMaxDistance(500f);
		}
		else
		{
			carSounds.SetMinDistance(5f);
			carSounds.SetMaxDistance(250f);
		}

		// Tutorial mode mutes this car's sounds.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
			carSounds.ForceMute(true);

		// Computes _steeringFactor from the saved sensitivity setting; see SetSteerSensitivity.
		SetSteerSensitivity();
	}
	#endregion UnityCallback

	#region Moving Progression
	/// <summary>
	/// 체크포인트를 간 경우인지를 판별한다
	/// </summary>
	/// <param name="obj"></param>
	void MarkLapCheckPoint(GameObject obj)
	{
		// Takes the text from after the first underscore, with a length of the characters after
		// the last underscore, then subtracts 1 to get a zero-based index. For a name such as
		// "lap_3" that gives "3" and an index of 2.
		int Idx = int.Parse(obj.name.Substring(obj.name.IndexOf('_') + 1, obj.name.Length - obj.name.LastIndexOf('_') - 1)) - 1;
		
		if (lastCheckIdx != Idx)
		{
			// Forward means the next index in order with wraparound: with 4 lap points, going from
			// 3 to 0 counts as forward. Entering the same point again changes nothing.
			isGoingLapCheckForward = (Idx == (lastCheckIdx + 1) % m_gameController.LapPointList.Count);
			lapCheckCount += isGoingLapCheckForward ? 1 : -1;
		}
		lastCheckIdx = Idx;
	}

	/// <summary>
	/// lap이 끝났는지 체크
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	protected bool IsLapComplete(GameObject obj)
	{
		// For example, with 4 lap points and a start at lastCheckIdx -1, entering points 0, 1, 2
		// and 3 in order raises the count to 4, which completes the lap. Any backward step lowers
		// the count and delays completion.
		return ((this.lapCheckCount == m_gameController.LapPointList.Count) && (this.isGoingLapCheckForward));
	}

	/// <summary>
	/// update
	/// </summary>
	/// <returns></returns>
	protected virtual float calcEngine() { return 0; }

	/// <summary>
	/// 차량 스펙 정보에 따라 Physics 세팅
	/// </summary>
	protected void UpdatePhysics()
	{
		// A sleeping rigidbody ignores forces, so it is woken before forces are applied.
		if(this.rigidbody.IsSleeping())
			this.rigidbody.WakeUp();

		// If the car's up vector is tilted more than about 53 degrees from world up (cosine below
		// 0.6), it is treated as flipped and reset to the track instead of being driven.
		if(Vector3.Dot(this.transform.up, Vector3.up) < 0.6f)
		{
			ResetCarToTrack();
		}
		else
		{
			// Horizontal velocity only: jumping or falling does not count toward speed or slide.
			Vector3 v = this.rigidbody.velocity;
			Vector3 vNoY = new Vector3(v.x, 0, v.z);
			Vector3 vFlatLocal = this.transform.TransformDirection(Vector3.forward);
			flatDir = Vector3.Normalize(new Vector3(vFlatLocal.x, 0, vFlatLocal.z));
			slideSpeed = Vector3.Dot(this.transform.right, vNoY);
			
			this.mySpeed = vNoY.magnitude;
			
			// Speeds below this count as near-stationary for the drag boost below.
			float speedOffset = 0.8f;
			// calcEngine returns 0 in this class, so without an override no drive force is added.
			float speedTargetNorm = calcEngine();
			// Before the race runs, any engine demand is dropped so the car cannot move off the
			// grid.
			if(m_gameController.GameCurrentState < GameState.GameRunning)
				speedTargetNorm = 0;

			// Combined brake, capped at 1. For example, brake 0.8 plus handbrake 1 times 0.5 gives
			// 1.3, which becomes 1.
			float brakeCoef = brake + handbrake * 0.5f;
			if(brakeCoef > 1d)
				brakeCoef = 1.0f;

			if(HasRearWheelOnGround())
			{
				// When nearly stopped with little throttle, heavy drag holds the car still. At
				// speed 0.5 the angular drag is (1 - 0.5*0.8)*500 = 300 and the drag is 3; at rest
				// they are 500 and 5.
				if(this.mySpeed < speedOffset && speedTargetNorm < 0.2f)
				{
					this.rigidbody.angularDrag = (1f - Mathf.Clamp01(this.mySpeed) * speedOffset) * 500f;
					this.rigidbody.drag = (1f - Mathf.Clamp01(this.mySpeed) * speedOffset) * 5f;
				}
				else
				{
					// Normal drag once the car is moving or throttling.
					this.rigidbody.angularDrag = 1f;
					this.rigidbody.drag = 0.3f;
				}

				//ADD DRIVING FORCE BY SPEED
				Vector3 driveForce = this.flatDir * speedTargetNorm;

				//ADD BREAK FORCE
				brakeForce = -vNoY.normalized * brakeCoef * this.rigidbody.mass * maxBrakeAccel;
				// The brake force opposes horizontal velocity and scales with mass, so it gives
				// the same deceleration for any car mass.
				this.rigidbody.AddForce(driveForce + brakeForce);

				//ADD TURNING FORCE BY SPEED
				float directionFactor = this.Steer * this.steeringOffset * (this.mySpeed * 0.05f);
				// Steer demand grows with speed: Steer 1 with offset 1 reaches the clamp of 1 at
				// speed 20, and at 10 it is 0.5.
				directionFactor = Mathf.Clamp(directionFactor, -1.0f, 1.0f);
				// Steering torque is mirrored when forward velocity is at most maxSparksTime, so
				// steering works the other way in reverse.
				if(IsCarReverse(maxSparksTime))
					directionFactor = -directionFactor;
				// Torque about the car's up axis, scaled by mass so turn rate does not depend on
				// weight; _steeringFactor is applied again here on top of Steer.
				Vector3 turnForce = this.transform.up * turnSpeed * directionFactor * this.rigidbody.mass * 70f * this._steeringFactor;

				this.rigidbody.AddTorque(turnForce);
				
				//ADD WHEEL GIP BY SPEED
				float wheelGripValue = wheelGrip;
				// Low speed (below 11) takes precedence over the e-brake, so drift grip only
				// applies above that speed.
				if(this.mySpeed < 11)
				{
					wheelGripValue *= CAR_SPECS.WHEEL_GRIP_LOW_SPEED_MULT;
				}
				else if(ebrake)
				{
					wheelGripValue *= CAR_SPECS.WHEEL_GRIP_DRIFT_MULT;
				}
				else
				{
					wheelGripValue *= CAR_SPECS.WHEEL_GRIP_NORMAL_MULT;
				}
				// Pushes against sideways velocity; a higher grip value cancels sliding faster.
				Vector3 gripForce = this.transform.right * (-this.slideSpeed * this.rigidbody.mass * wheelGripValue);
				this.rigidbody.AddForce(gripForce);
			}
			else
			{
				// With the rear wheels airborne no forces are applied and drag is cleared, so the
				// car flies freely.
				this.rigidbody.angularDrag = 0f;
				this.rigidbody.drag = 0f;
			}

			// Speed magnitude becomes negative when forward velocity is at most 0, which
			// UpdateEffects uses to detect burnouts.
			mySpeed *= (IsCarReverse(0f))? -1 : 1;
		}
	}
	
	/// <summary>
	/// Car의 움직임을 연산한다.
	/// </summary>
	/// <param name="obj"></param>
	void UpdateDirectionForward(GameObject obj)
	{
		// Same name parsing and forward rule as MarkLapCheckPoint, applied to the checkpoint list
		// and DirectionCounter.
		int Idx = int.Parse(obj.name.Substring(obj.name.IndexOf('_') + 1, obj.name.Length - obj.name.LastIndexOf('_') - 1)) - 1;
		
		if (LastDirectionIdx != Idx)
		{
			isGoingDirectionForward = (Idx == (LastDirectionIdx + 1) % m_gameController.Checkpoints.Count);
			DirectionCounter += isGoingDirectionForward ? 1 : -1;
		}
		LastDirectionIdx = Idx;
	}

	/// <summary>
	/// Physics Trigger 진입 처리
	/// </summary>
	/// <param name="other"></param>
	public virtual void OnTriggerEnter(Collider other)
	{
		// Off-track triggers set isOfftrack and pick the surface by name suffix, falling back to
		// dirt for any other name.
		if (other.gameObject.layer == CONST.OFFTRACK_LAYER)
		{
			isOfftrack = true;
			if (other.name.EndsWith("snow") || other.name.EndsWith("snowdark"))
				forcedTrackType = eTrackType.track_snow;
			else if (other.name.EndsWith("road"))
				forcedTrackType = eTrackType.track_road;
			else
				forcedTrackType = eTrackType.track_dirt;
		}
		else if (other.gameObject.layer == CONST.TERRAIN_LAYER)
		{
			// Terrain triggers pick the surface by tag or name but leave isOfftrack alone; an
			// unmatched tag keeps the previous surface.
			if (other.gameObject.tag == "snow" || other.name.EndsWith("snowdark"))
				forcedTrackType = eTrackType.track_snow;
			else if (other.gameObject.tag == "road")
				forcedTrackType = eTrackType.track_road;
			else if (other.gameObject.tag == "dirt")
				forcedTrackType = eTrackType.track_dirt;
		}
		else if (other.gameObject.layer == CONST.LAP_CHECK_LAYER)
		{
			// Each lap trigger entry updates lapCheckCount and isGoingLapCheckForward.
			MarkLapCheckPoint(other.gameObject);
		}
		else if (other.gameObject.layer == CONST.CHECK_POINT_LAYER)
		{
			// A checkpoint becomes the target, its trackDirection is cached for resets, and the
			// highest number seen is raised if needed.
			UpdateDirectionForward(other.gameObject);
			targetCheckpoint = other.gameObject.GetComponent(typeof(CheckPoint)) as CheckPoint;
			targetTrackDirection = this.targetCheckpoint.trackDirection;
			maxTargetCheckpointIndex = Mathf.Max(this.targetCheckpoint.number, this.maxTargetCheckpointIndex);
		}
		else if(other.tag == "tutorial")
		{
			// Tutorial triggers are forwarded only when a TutorialController instance exists.
			if(TutorialController.INSTANCE != null)
				TutorialController.INSTANCE.OnTutorialCollisionEvent(other);
		}
	}

	/// <summary>
	/// Physics Trigger Exit 처리
	/// </summary>
	/// <param name="other"></param>
	public virtual void OnTriggerExit(Collider other)
	{
		// Leaving either layer resets both flags, even if the car still overlaps another surface
		// trigger.
		if (other.gameObject.layer == CONST.OFFTRACK_LAYER ||
			other.gameObject.layer == CONST.TERRAIN_LAYER)
		{
			isOfftrack = false;
			forcedTrackType = eTrackType.track_none;
		}
	}

	/// <summary>
	/// Track Progress을 리턴한다.
	/// </summary>
	/// <returns></returns>
	public float GetTrackProgress()
	{
		// Progress is the ratio of the target number to the last checkpoint's number. For example,
		// checkpoint 15 of a list ending at 60 gives 0.25.
		if (targetCheckpoint)
		{
			// The tutorial measures progress from m_progressOffset instead of zero, and takes the
			// absolute value.
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
				return Math.Abs((targetCheckpoint.number - this.m_progressOffset) / (m_gameController.Checkpoints[m_gameController.Checkpoints.Count - 1].number - this.m_progressOffset));
			return (float)targetCheckpoint.number / (float)m_gameController.Checkpoints[m_gameController.Checkpoints.Count - 1].number;
		}
		return 0;
	}

	/// <summary>
	/// Track Progress Percent을 Int로 리턴한다.
	/// </summary>
	/// <returns></returns>
	public int GetCurrentTrackPercent()
	{
		// Clamps to 0 to 1 before rounding. For example, 0.254 gives 25 and 1.1 gives 100.
		return Mathf.RoundToInt(Mathf.Clamp01(GetTrackProgress()) * 100f);
	}

	/// <summary>
	/// 치팅을 했는지 유무를 판단함
	/// </summary>
	public bool IsCheatingInReverse()
	{
		if( targetCheckpoint != null && CONST.TRACK_TYPE != eTrack.parking &&
		   GameManager.Instance.PlayMode != ePlayMode.playmode_practice &&
		   GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial)
		{
			// For example, with a highest number of 10 and a current target of 8, the gap of 2
			// reaches the threshold and this returns true. Parking tracks, practice and tutorial
			// always return false.
			return ((maxTargetCheckpointIndex - this.targetCheckpoint.number) >= MINIMUM_CHECKPOINT_TO_REVERSE);
		}
		
		return false;
	}
	
	public void LockProgress()
	{
		this.m_dontUpdateProgress = true;
	}
	
	public void UnLockProgress()
	{
		this.m_dontUpdateProgress = false;
	}
		
	/// <summary>
	/// 중앙선에서의 좌우 Offset을 반환한다.
	/// </summary>
	public float GetDistanceFromRoadCenter(Vector3 posOffset)
	{
		// The signed side distance is measured against the segment from the previous to the next
		// checkpoint, in the XZ plane only.
		if (targetCheckpoint)
		{
			// PrevCheckpoint가 정의되지 않았으면 targetCheckpoint의 위치로 대체
			Vector3 start = (targetCheckpoint.prevCheckpoint == null) ? targetCheckpoint.transform.position : targetCheckpoint.prevCheckpoint.transform.position;
			Vector3 end = (targetCheckpoint.nextCheckPoint == null) ? targetCheckpoint.transform.position : targetCheckpoint.nextCheckPoint.transform.position;
			
			Vector3 point = gameObject.transform.position + posOffset;
			// Segment length in XZ; it is the divisor below.
			float d = Mathf.Sqrt((end.x - start.x) * (end.x - start.x) + (end.z - start.z) * (end.z - start.z));
			// 2D cross product divided by length gives the perpendicular distance. For a segment
			// along +Z, a point 1 unit toward +X gives +1, so positive means the right side when
			// facing along the segment.
			return ((point.x - start.x) * (end.z - start.z) - (point.z - start.z) * (end.x - start.x)) / d;
		}
		return 0;
	}
	
	protected virtual void OnDrawGizmos ()
	{
		// Editor-only view of the same segment choice used for track resets, with a line from the
		// car to its closest point on it.
		if (targetCheckpoint)
		{
			float ua = 0f, ub = 0f;
			Vector3 v1 = Vector3.zero;
			Vector3 v2 = Vector3.zero;
			Vector3 closestPointOnLine = Vector3.zero;
			
			if (targetCheckpoint.prevCheckpoint == null)
			{
				v1 = targetCheckpoint.transform.position;
				v2 = targetCheckpoint.nextCheckPoint.transform.position;
			}
			else if (targetCheckpoint.nextCheckPoint == null)
			{
				v1 = targetCheckpoint.prevCheckpoint.transform.position;
				v2 = targetCheckpoint.transform.position;
			}
			else
			{
				// On the main branch (split 0), if either neighbor belongs to another split, both
				// ends collapse to the checkpoint itself.
				if (targetCheckpoint.splitId == 0)
				{
					if (targetCheckpoint.nextCheckPoint.splitId != targetCheckpoint.splitId || targetCheckpoint.prevCheckpoint.splitId != targetCheckpoint.splitId)
					{
						v1 = targetCheckpoint.transform.position;
						v2 = targetCheckpoint.transform.position;
					}
					else
					{
						v1 = targetCheckpoint.prevCheckpoint.transform.position;
						v2 = targetCheckpoint.nextCheckPoint.transform.position;
					}
				}
				else
				{
					v1 = targetCheckpoint.prevCheckpoint.transform.position;
					v2 = targetCheckpoint.nextCheckPoint.transform.position;					
				}
			}
			
			// The ua and ub values are filled by the call but not used for drawing.
			closestPointOnLine = GameUtil.ClosestPointOnLine(v1, v2, transform.position, ref ua, ref ub);
			
			// Green when this car's type equals CONST.CAR_TYPE, blue otherwise.
			Gizmos.color = (carType == CONST.CAR_TYPE) ? Color.green : Color.blue;
			Gizmos.DrawLine(v1, v2);
			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(new Vector3(closestPointOnLine.x, transform.position.y, closestPointOnLine.z), transform.position);
				
		}
		
		// A red cube marks the first contact of the last spark collision.
		if(m_lastSparkCollision != null && m_lastSparkCollision.contacts != null && m_lastSparkCollision.contacts.Length > 0)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawCube(m_lastSparkCollision.contacts[0].point, Vector3.one / 2);
		}
	}
	#endregion Moving Progression

	#region Car Action Effect
	/// <summary>
	/// 차량이 역주행 중인지 확인한다
	/// </summary>
	/// <returns>역주행 유무</returns>
	public bool IsCarReverse(float minSpeed = 1f)
	{
		// The engine state wins: a negative speedCurrent means reverse regardless of actual
		// motion.
		if (this.speedCurrent < 0)
			return true;
		
		if (this.rigidbody)
		{
			float checkSpeed = minSpeed;
			// Otherwise the car counts as reversing when its local forward velocity is at or below
			// minSpeed. With the default of 1, a slow forward roll also counts.
			return (this.transform.InverseTransformDirection(this.rigidbody.velocity).z <= checkSpeed);
		}
		
		return false;
	}

	/// <summary>
	/// 차량의 조향 감도를 셋팅함
	/// 1~10 의 값을 가지고 있으며 기본 5를 maximum으로 가지고 있음
	/// </summary>
	public void SetSteerSensitivity()
	{
		// Stays 5 if the setting matches none of the cases.
		float newMaxSpeed = 5f;
		switch(GAME_SETTINGS.SensitivitySettings)
		{
		case eSensitivitySettings.min:
			newMaxSpeed =  CONST.STEERING_MIN;
			break;
		case eSensitivitySettings.low:
			// The five settings step evenly from STEERING_MIN to STEERING_MAX: low is a quarter of
			// the way, medium half and high three quarters.
			newMaxSpeed =  ((CONST.STEERING_MAX + CONST.STEERING_MIN) / 2 + CONST.STEERING_MIN) / 2;
			break;
		case eSensitivitySettings.medium:
			newMaxSpeed =  (CONST.STEERING_MAX + CONST.STEERING_MIN) / 2;
			break;
		case eSensitivitySettings.high:
			newMaxSpeed =  ((CONST.STEERING_MAX + CONST.STEERING_MIN) / 2 + CONST.STEERING_MAX) / 2;
			break;
		case eSensitivitySettings.max:
			newMaxSpeed =  CONST.STEERING_MAX;
			break;
		}
		
		// The unclamped value is saved before the clamp below.
		PlayerPrefsExt.SetFloat(CONST.KEY_STEERING_SENSITIVITY, newMaxSpeed);
		newMaxSpeed = (newMaxSpeed < 1f)? 1f : newMaxSpeed;		
		// Values under 1 are raised to 1, and 5 maps to exactly CONST.STEERING_FACTOR. For
		// example, 10 would double it.
		_steeringFactor = (newMaxSpeed / 5f) * CONST.STEERING_FACTOR;
	}

	/// <summary>
	/// 모든 Effect
	/// </summary>
	public void ResetEffects()
	{
		// Returns all visual effects to rest after a reset: reverb, bumpers, sparks, smoke, snow
		// and skid-mark state.
		Debug.Log("GetComponent<ReverbController>()="+this.GetComponent<ReverbController>());
		if( this.GetComponent<ReverbController>() != null )
		{
			this.GetComponent<ReverbController>().Reset();
		}

		// Bumpers are re-parented under the body at once, but their pose is only zeroed 10
		// UpdateBumpers calls later through doPostponedReset.
		if(QUALITY_SPECS.HasDynamicBumpers())
		{
			this.rearBumper.transform.parent = carBody;
			this.frontBumper.transform.parent = carBody;
			this.rearBumper.State = eBumperState.None;
			this.frontBumper.State = eBumperState.None;
			this.doPostponedReset = 10;
		}
		if(QUALITY_SPECS.HasSparks())
		{
			sparks_shuriken.Clear();
			sparks_shuriken.Stop();
		}
		
		if(QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			Debug.Log("Stopping tire smoke: ");
			tireSmoke.Clear();
			tireSmoke.Stop();
			// Unlike Start, the rate and lifetime lookups pass true as the first argument here.
			tireSmoke.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(true, this.IsOpponent());
			tireSmoke.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(true, this.IsOpponent());			
		}
		
		if(QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			tireSmoke_offtrack.Clear();
			tireSmoke_offtrack.Stop();
			tireSmoke_offtrack.emissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(true, this.IsOpponent());
			tireSmoke_offtrack.startLifetime = QUALITY_SPECS.GetTireSmokeLifetime(true, this.IsOpponent());
			
			if(tireSnow_offtrack != null)
			{
				tireSnow_offtrack.Clear();
				tireSnow_offtrack.Stop();
				tireSnow2_offtrack.Clear();
				tireSnow2_offtrack.Stop();
			}
		}
		
		// Zeroing lastSkidTime lets the StartSkidMark(0) call pass its time throttle, so a
		// zero-intensity sample is laid right after the reset indices.
		if(QUALITY_SPECS.HasSkidMarks(IsOpponent()))
		{
			this.frontLeftLastIndex = -1;
			this.frontRightLastIndex = -1;
			this.backLeftLastIndex = -1;
			this.backRightLastIndex = -1;
			skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, this.IsOpponent());
			this.lastSkidTime = 0;
			StartSkidMark(0f);
		}
	}

	/// <summary>
	/// BurnOut Effect
	/// </summary>
	public void DoBurnout()
	{
		// A zero-intensity skid sample is laid only when a burnout starts from idle, not on every
		// renewal.
		if (burnoutTimer == 0)
		{
			StartSkidMark(0f);
		}
		// Each call pushes the end time burnoutLength past now. For example, at time 100 with
		// scale 1 and length 5 it ends at 105.
		burnoutTimer = Time.time*Time.timeScale + burnoutLength;
	}
	
	/// <summary>
	/// offTrack Track의 Particle 을 On Off 한다.
	/// </summary>
	/// <param name="isActive"></param>
	private void SetOfftrackParticleActive(bool isActive, float alpha = 1f)
	{
		// Does nothing when the car's quality has no dirt particles.
		if(QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			if (isActive)
			{
				if(!tireSmoke_offtrack.isPlaying) tireSmoke_offtrack.Play();
				tireSmoke_offtrack.enableEmission = true;
				// Alpha passes straight into the particle start color, so weaker effects give
				// fainter dust.
				tireSmoke_offtrack.startColor = new Color(1f, 1f, 1f, alpha);
			}
			else
			{
				tireSmoke_offtrack.Stop();
			}
		}
	}

	/// <summary>
	/// 눈 Track의 Particle 을 On Off 한다.
	/// </summary>
	/// <param name="isActive"></param>
	private void SetSnowParticleActive(bool isActive)
	{
		// 가끔 눈파티클이 없을 경우가 있음
		if(tireSnow_offtrack != null && QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			if (isActive)
			{
				if(!tireSnow_offtrack.isPlaying) tireSnow_offtrack.Play();
				// Snow start speed grows from 4 to 6 as speed rises toward 30. For example, at
				// speed 15 it is 5.
				tireSnow_offtrack.startSpeed = Mathf.Lerp(4f, 6f, Mathf.Clamp01(MySpeed/30f));
				tireSnow_offtrack.enableEmission = true;
				
				if(!tireSnow2_offtrack.isPlaying) tireSnow2_offtrack.Play();
				tireSnow2_offtrack.startSpeed = Mathf.Lerp(4f, 6f, Mathf.Clamp01(MySpeed/30f));
				tireSnow2_offtrack.enableEmission = true;
			}
			else
			{
				tireSnow_offtrack.Stop();
				tireSnow2_offtrack.Stop();
			}
		}
	}

	private void SetRoadParticleActive(bool isActive, float alpha = 1f)
	{
		if(QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			if (isActive)
			{
				if(!tireSmoke.isPlaying) tireSmoke.Play();
				tireSmoke.enableEmission = true;
				tireSmoke.startColor = new Color(1f, 1f, 1f, alpha);
				// Emission blends from the base rate at alpha 0 to twice the base rate at alpha 1.
				// For example, alpha 0.5 gives 1.5 times the base.
				float originalEmissionRate = QUALITY_SPECS.GetTireSmokeEmissionRate(true, this.IsOpponent());
				tireSmoke.emissionRate =  alpha*originalEmissionRate*2.0f + (1-alpha)*originalEmissionRate;
			}
			else
			{
				tireSmoke.Stop();
			}
 		}
	}

	/// <summary>
	/// Effect Update
	/// </summary>
	protected void UpdateEffects()
	{
		// Also blocks UpdateSparks, which runs at the end.
		if(isParticleLock)
			return;
		
		// A burnout is reversing faster than 1 while engine speed is above 0.4 in gear 0; it
		// renews the timer every frame it holds.
		isBurnOut = (this.MySpeed < -1f) && (this.SpeedCurrent > 0.4f) && (this.gearCurrent == 0);
		if (isBurnOut)
			DoBurnout();

		// During a burnout, regular slide effects are skipped and the remaining-time fraction
		// drives the particles and skid marks.
		if (burnoutTimer != 0)
		{
			if (burnoutTimer > Time.time*Time.timeScale)
			{
				// Fade from 1 to 0 over the burnout. For example, 3 seconds left of 5 gives 0.6.
				float alpha = Mathf.Clamp01((burnoutTimer - Time.time*Time.timeScale) / burnoutLength);
				// On snow or dirt the matching off-track effect runs and the other is switched
				// off; any other surface uses road smoke.
				if (forcedTrackType == eTrackType.track_snow || forcedTrackType == eTrackType.track_dirt)
				{
					SetSnowParticleActive(forcedTrackType == eTrackType.track_snow);
					SetOfftrackParticleActive(forcedTrackType == eTrackType.track_dirt, alpha);
				}
				else
				{
					SetRoadParticleActive(true, alpha);
				}
				if(QUALITY_SPECS.HasSkidMarks(IsOpponent()))
					StartSkidMark(alpha);
			}
			else
			{
				// When the burnout ends, one zero-intensity sample is laid and the timer is
				// cleared.
				StartSkidMark(0f);
				burnoutTimer = 0f;
			}
		}
		else
		{
			burnoutTimer = 0f;
			
			// speedPercentage reaches 1 at speed 25. slideIntensity starts above a slide of 5 and
			// reaches 1 at 20. For example, a slide of 11 gives 0.4.
			float slideOffset = Mathf.Abs(this.SlideSpeed);
			float speedPercentage = Mathf.Clamp01(MySpeed * 2f / 50f);
			float slideIntensity = Mathf.Clamp01((slideOffset - 5f) / 15f);

			if (ebrake)
			{
				// The first two scaled seconds of an e-brake add 0.8 to the smoke, scaled by
				// EBrakeRemainingTimeNorm. After that, while the brake is not held, it adds only
				// 0.1.
				if(Time.time - this.startEbrakeTime < 2f*Time.timeScale)
				{
					// 초기에 ebrake를 당길 때 Effect를 표시하고 차가 순식간에 변 방향으로 회전하게 함.
					// 그 회전 힘이 많이 작용하는 시간동안 홈철주를 발생.
					slideIntensity = Mathf.Clamp01(slideIntensity + 0.8f) * EBrakeRemainingTimeNorm;
				}
				else if(HandbrakeController.INSTANCE == null || !HandbrakeController.INSTANCE.IsEbrakeHeld())
				{
					// 초기에 회전한 이후에는 손을 떼기 전까지는 홈철주를 약하게 함
					// 손을 떼면 이 루틴 진입 안하니까 처리 해줄 필요 없다.
					slideIntensity = Mathf.Clamp01(slideIntensity + 0.1f);
				}
			}
			
			// Reverse gear faster than 5 gets a small smoke boost.
			if(GearCurrent == -1 && MySpeed > 5f)
			{
				slideIntensity += 0.1f;
			}
			
			// Smoke starts above a slide of 5, or on a fast e-brake, or in fast reverse, and stops
			// only at a slide of 2 or less. Between 2 and 5 the previous smoke state is kept.
			if (slideOffset > 5 || (ebrake && ((MySpeed * 2f) > 40f)) || (GearCurrent == -1 && MySpeed > 5f))
			{
				// 도로 속도가 5 이상이거나 브레이크 걸렸는데 속도가 40이상이거나
				// 기어가 -1이고 속도가 5 이상일 때 발동
				// 차도(도로/비포장도로)로 나와있거나 차도에 나와있는 상태인 경우 발동
				if((!isOfftrack && forcedTrackType == eTrackType.track_none) || forcedTrackType == eTrackType.track_road)
				{
					SetRoadParticleActive(true, Mathf.Clamp(slideIntensity, 0f, 1f));
				}
				else
				{
					SetRoadParticleActive(false);
				}
			}
			else if(slideOffset <= 2)
			{
				// 차도를 벗어나지 않은 상태에서 속도가 2 이하인 경우 발동 중지
				SetRoadParticleActive(false);
			}

			// Dirt or snow effects need off-track or a non-road surface and a speed above 3; road
			// or slow driving switches both off.
			if(QUALITY_SPECS.HasDirtParticles(IsOpponent()))
			{
				// 차도를 벗어난 상태이거나 차도가 없으면서 눈길인 상태이면
				// 최소 3 이상은 속도를 내야 발동
				if((isOfftrack || (forcedTrackType != eTrackType.track_road && forcedTrackType != eTrackType.track_none)) && MySpeed > 3f)
				{
					switch (forcedTrackType)
					{
					case eTrackType.track_snow:
						SetSnowParticleActive(true);
						break;
					case eTrackType.track_dirt:
						SetOfftrackParticleActive(true, Mathf.Clamp(speedPercentage, 0.2f, 1f));
						break;
					default:
						break;
					}
				}
				else
				{
					// 차도인 상태이거나 속도 3 이하인 경우 중지
					SetSnowParticleActive(false);
					SetOfftrackParticleActive(false);
				}
			}
			
			// Skid marks are laid above a slide of 2 on any surface, with intensity proportional
			// to the slide over CONST.CAR_MAX_POSSIBLE_SPEED.
			if(QUALITY_SPECS.HasSkidMarks(IsOpponent()))
			{
				if(slideOffset > 2f)
				{
					// 눈길, 비포장 도로, 도로 상관없이 발동
					// 2 이상인 경우 발동
					StartSkidMark( (slideOffset / CONST.CAR_MAX_POSSIBLE_SPEED * 2f) );
				}
			}
		}

		// Runs after both branches so sparks time out even during burnouts.
		UpdateSparks ();
	}

	protected void UpdateSparks ()
	{
		if(isParticleLock)
			return;
			
		if (QUALITY_SPECS.HasSparks())
		{
			// Sparks stop once maxSparksTime (scaled) has passed since the last spark collision.
			if (sparks_shuriken.isPlaying && Time.time >= lastCollisionTime + maxSparksTime*Time.timeScale)
			{
				sparks_shuriken.Stop();
			}
		}
	}
	#endregion Car Action Effect

	#region Wheels
	/// <summary>
	/// Both grounded getters report the flags from the latest UpdateWheels call.
	/// </summary>
	public bool HasRearWheelOnGround ()
	{
		return this.areRearWheelsGrounded;
	}

	public bool HasWheelOnGround ()
	{
		return this.isAnyWheelGrounded;
	}
	
	/// <summary>
	/// Skid Mark Skin을 시작한다.
	/// </summary>
	/// <param name="intensity"></param>
	protected void StartSkidMark(float intensity)
	{
		// The sampling interval blends from 0.03 at rest to 0.005 at speed 20. For example, speed
		// 10 gives 0.5*0.005 + 0.5*0.03 = 0.0175.
		float durationPercentage = Mathf.Clamp01(MySpeed / 20);
		float skidTimeDelta = minSkidTimeDelta * durationPercentage + ((1f - durationPercentage) * maxSkidTimeDelta);
		
		// Calls within the interval are dropped, so frame rate does not set skid-mark density.
		if (Time.time < (this.lastSkidTime + skidTimeDelta*Time.timeScale))
			return;
		this.lastSkidTime = Time.time;

		if(this.isBackSkidMark)
		{
			float curIntensity = intensity;
			// A rear wheel whose collider is airborne gets intensity 0 instead of being skipped,
			// so its index chain still advances.
			if(!wheelColliders[2].isGrounded)
				curIntensity = 0f;
			
			// The locator height follows the wheel's suspension height before sampling, so the
			// mark sits under the moving wheel.
			skidMarkLocatorBackLeft.localPosition = new Vector3(skidMarkLocatorBackLeft.localPosition.x, this.wheelT[2].localPosition.y,skidMarkLocatorBackLeft.localPosition.z);
			// The returned index is fed into the next call for the same wheel.
			this.backLeftLastIndex = skid.AddSkidMark(skidMarkLocatorBackLeft.position, Vector3.up, curIntensity, this.backLeftLastIndex);
			
			curIntensity = intensity;
			if(!wheelColliders[3].isGrounded)
				curIntensity = 0f;
			
			skidMarkLocatorBackRight.localPosition = new Vector3(skidMarkLocatorBackRight.localPosition.x, this.wheelT[3].localPosition.y,skidMarkLocatorBackRight.localPosition.z);			
			this.backRightLastIndex = skid.AddSkidMark(skidMarkLocatorBackRight.position, Vector3.up, curIntensity, this.backRightLastIndex);
		}
	}
	
	/// <summary>
	/// 이펙트 활성화 유무
	/// </summary>
	/// <param name="hasEmit"></param>
	protected void SetParticlesEmit(bool hasEmit)
	{
		// Unlike the Set*ParticleActive helpers, this toggles emission on playing systems instead
		// of stopping them, except for sparks, which are played or stopped.
		if(QUALITY_SPECS.HasTireSmoke(IsOpponent()))
		{
			if (hasEmit)
			{
				if(!tireSmoke.isPlaying) tireSmoke.Play();
				tireSmoke.enableEmission = true;
			}
			else
			{
				tireSmoke.enableEmission = false;
			}
		}
		
		if(QUALITY_SPECS.HasDirtParticles(IsOpponent()))
		{
			if (hasEmit)
			{
				// With emission on, snow replaces dirt smoke on snow surfaces; with emission off,
				// both are disabled.
				if (forcedTrackType == eTrackType.track_snow)
				{
					// 눈은 절대 null이면 안되지만 null을 리턴하는 경우가 가끔있음. 
					if(tireSnow_offtrack != null)
					{
						if(!tireSnow_offtrack.isPlaying)
						{
							tireSnow_offtrack.Play();
						}
						tireSnow_offtrack.enableEmission = true;
						if(!tireSnow2_offtrack.isPlaying)
						{
							tireSnow2_offtrack.Play();
						}
						tireSnow2_offtrack.enableEmission = true;
					}
				}
				else
				{
					if(!tireSmoke_offtrack.isPlaying)
					{
						tireSmoke_offtrack.Play();
					}
					tireSmoke_offtrack.enableEmission = true;
				}
			}
			else
			{
				if(tireSnow_offtrack != null)
				{
					tireSnow_offtrack.enableEmission = false;
					tireSnow2_offtrack.enableEmission = false;
				}
				tireSmoke_offtrack.enableEmission = false;
			}
		}
		
		if(QUALITY_SPECS.HasSparks())
		{
			if (hasEmit)
			{
				sparks_shuriken.Play();
			}
			else
			{
				sparks_shuriken.Stop();
			}
		}
	}

	/// <summary>
	/// 바퀴 셋팅
	/// </summary>
	protected void SetupWheels ()
	{
		// Each visual wheel is found by its spec name, and colliders only when
		// CONST.USE_WHEEL_COLLIDERS is set.
		for (int i = 0; i < 4; i++)
		{
			wheelT[i] = GameUtil.FindChildByName (this.gameObject, CAR_SPECS.GetWheelName ((eCarWheel) i)).transform;
			if (CONST.USE_WHEEL_COLLIDERS)
			{
				this.wheelColliders[i] = GameUtil.FindChildByName (this.gameObject, CAR_SPECS.GetWheelColliderName ((eCarWheel) i)).GetComponent<WheelCollider>();
			}
		}
		// All four wheels get a steer column parent, but the fields end up holding the columns of
		// wheels 0 and 1, which UpdateWheels rotates; the rear columns stay unsteered.
		this.frontLeftSteer = SetupSteerWheel(wheelT[2]);
		this.frontRightSteer = SetupSteerWheel(wheelT[3]);
		this.frontLeftSteer = SetupSteerWheel(wheelT[0]);
		this.frontRightSteer = SetupSteerWheel(wheelT[1]);
	}

	/// <summary>
	/// Skid mark, smoke 등을 포지션을 셋팅함
	/// </summary>
	protected void SetupSmokeEmitters()
	{
		// Smoke and dust emitters sit at the rear-axle midpoint, raised by smokeY.
		if(QUALITY_SPECS.HasTireSmoke(this.IsOpponent()))
		{
			this.tireSmoke.transform.position = this.RearWheelsAveragePosition;
			this.tireSmoke.transform.position = new Vector3(this.tireSmoke.transform.position.x,this.tireSmoke.transform.position.y + smokeY,this.tireSmoke.transform.position.z);
		}
		
		if(QUALITY_SPECS.HasDirtParticles(this.IsOpponent()))
		{
			this.tireSmoke_offtrack.transform.position = this.RearWheelsAveragePosition;
			this.tireSmoke_offtrack.transform.position = new Vector3(this.tireSmoke_offtrack.transform.position.x,this.tireSmoke_offtrack.transform.position.y + smokeY,this.tireSmoke_offtrack.transform.position.z);
			
			if(this.tireSnow_offtrack != null)
			{
				// Each snow emitter sits at its own rear wheel, lowered by snowY.
				this.tireSnow_offtrack.transform.position = this.wheelT[2].transform.position;
				this.tireSnow_offtrack.transform.position = new Vector3(this.tireSnow_offtrack.transform.position.x,this.tireSnow_offtrack.transform.position.y + snowY,this.tireSnow_offtrack.transform.position.z);
				
				this.tireSnow2_offtrack.transform.position = this.wheelT[3].transform.position;
				this.tireSnow2_offtrack.transform.position = new Vector3(this.tireSnow2_offtrack.transform.position.x,this.tireSnow2_offtrack.transform.position.y + snowY,this.tireSnow2_offtrack.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Inserts a new object between the wheel and its parent at the wheel's pose, so steering yaw
	/// on the column and spin on the wheel do not mix.
	/// </summary>
	private GameObject SetupSteerWheel(Transform wheelTransform)
	{
		GameObject go = new GameObject (wheelTransform.name + " Steer Column");
		go.transform.position = wheelTransform.position;
		go.transform.rotation = wheelTransform.rotation;
		go.transform.parent = wheelTransform.parent;
		wheelTransform.parent = go.transform;
		return go;
	}

	/// <summary>
	/// 바퀴 정보 현재화
	/// </summary>
	public virtual void UpdateWheels ()
	{
		// Visual steer angle is Steer times offset times 40 degrees. For example, Steer 0.5 turns
		// the columns 20 degrees.
		this.frontLeftSteer.transform.localEulerAngles = new Vector3(0, this.steeringOffset * this.Steer * 40f, 0);
		this.frontRightSteer.transform.localEulerAngles = new Vector3(0, this.steeringOffset * this.Steer * 40f, 0);
		
		float speedOffset = 0;
		// During a burnout the rear wheels spin up to 10 units faster, fading with the remaining
		// time.
		if(burnoutTimer != 0)
		{
			float alpha = Mathf.Clamp01(( burnoutTimer - (Time.time*Time.timeScale)) / burnoutLength);
			speedOffset += 10f * alpha;
		}
	
		// Cleared first, so a quality mode that finds no ground leaves both false.
		this.areRearWheelsGrounded = false;
		this.isAnyWheelGrounded = false;
		
		bool isGrounded = false;
		switch (QUALITY_SPECS.GetSuspensionQuality(this.GetDriver ()))
		{
		// Full mode raycasts under each wheel collider; any grounded wheel sets
		// isAnyWheelGrounded, and a grounded rear wheel sets the rear flag.
		case QUALITY_SPECS.eSuspensionQualityType.full:
			for (int i = 0; i < 4; i++)
			{
				this.wheelT[i].position = GetPositionFromGround (wheelColliders[i].transform.position, wheelColliders[i].transform.up, ref isGrounded);
				if (isGrounded)
				{
					this.isAnyWheelGrounded = true;
					if (i == 2 || i == 3)
						this.areRearWheelsGrounded = true;
				}
			}
			break;
		case QUALITY_SPECS.eSuspensionQualityType.front_rear:
			// Axle mode raycasts once per axle from the collider midpoint and shifts both wheels
			// by the same delta.
			Vector3 curPos = GetPositionFromGround (FrontWheelCollidersAveragePosition, this.transform.up, ref isGrounded);
			Vector3 posDelta = curPos - FrontWheelsAveragePosition;
			this.wheelT[0].position += posDelta;
			this.wheelT[1].position += posDelta;
			if (isGrounded)
			{
				this.isAnyWheelGrounded = true;
			}
			
			curPos = GetPositionFromGround (RearWheelCollidersAveragePosition, this.transform.up, ref isGrounded);
			posDelta = curPos - RearWheelsAveragePosition;
			this.wheelT[2].position += posDelta;
			this.wheelT[3].position += posDelta;
			if(isGrounded)
			{
				this.isAnyWheelGrounded = true;
				this.areRearWheelsGrounded = true;
			}
			break;
		// Without suspension the car always counts as grounded, so UpdatePhysics always applies
		// its forces.
		case QUALITY_SPECS.eSuspensionQualityType.none:
			// NO Suspension
			this.isAnyWheelGrounded = true;
			this.areRearWheelsGrounded = true;
			break;
		}
		
		// Spin angle is speed divided by radius over the frame, in degrees, about the local X
		// axis. For example, speed 12, radius 0.6 and dt 0.02 give about 22.9 degrees.
		Vector3 frontWheelNewRot = -Vector3.left * (this.MySpeed / this.wheelRadius) * Time.deltaTime * Mathf.Rad2Deg;
		Vector3 rearWheelNewRot = -Vector3.left * ((this.MySpeed + speedOffset) / this.wheelRadius) * Time.deltaTime * Mathf.Rad2Deg;
		
		for (int i = 0; i < 4; i++)
		{
			// Wheels are not spun when speed is within 0.1 of zero.
			if (Mathf.Abs(this.MySpeed)> 0.1f)
			{
				if (i == 0 || i == 1)
				{
					this.wheelT[i].Rotate(frontWheelNewRot);
				}
				else
				{
					this.wheelT[i].Rotate(rearWheelNewRot);
				}
			}
		}
	}

	/// <summary>
	/// 타이어의 Grounded된 지점을 리턴한다
	/// </summary>
	/// <param name="refPos">Ground 체크할 부모의 위치</param>
	/// <param name="refUp">Ground 체크할 부모의 Up</param>
	/// <param name="isGrounded">리턴 flag</param>
	/// <param name="suspensionMult">Suspension 높이</param>
	/// <returns>Grounded Position</returns>
	protected Vector3 GetPositionFromGround (Vector3 refPos, Vector3 refUp, ref bool isGrounded, float suspensionMult = 1f)
	{
		if( GameController.GetInstance().GameCurrentState == GameState.GameReplay )
		{
			// Replay probes 1.5 times further down than live play. All wheels use collider 3's
			// radius and suspension length.
			isGrounded = Physics.Raycast (refPos, -refUp, out lastGroundHitInfo,
			                              this.wheelColliders[3].radius + this.wheelColliders[3].suspensionDistance*1.5f * suspensionMult,
			                              CONST.NO_POWERUP_LAYERMASK);
		}
		else
		{
			isGrounded = Physics.Raycast (refPos, -refUp, out lastGroundHitInfo,
			                              this.wheelColliders[3].radius + this.wheelColliders[3].suspensionDistance * suspensionMult,
			                              CONST.NO_POWERUP_LAYERMASK);
		}
		
		if (isGrounded == true)
		{
			this.lastCollider = lastGroundHitInfo.collider;
			// On a hit the wheel center rests one radius above the ground point, and the hit
			// collider is kept in lastCollider.
			return lastGroundHitInfo.point + refUp * this.wheelColliders[3].radius;
		}
		else
		{
			// On a miss the wheel hangs at full suspension travel below the reference point.
			return refPos - refUp * this.wheelColliders[3].suspensionDistance * suspensionMult;
		}
	}	
	#endregion wheels

	#region Bumpers	
	/// <summary>
	/// bumper를 업데이트함
	/// </summary>
	protected void UpdateBumpers ()
	{
		// Does nothing without dynamic bumpers, matching the guard in ResetEffects.
		if (!QUALITY_SPECS.HasDynamicBumpers())
			return;
		
		// 범퍼가 이동하였다면 정위치 시킴
		if (this.doPostponedReset > 0)
		{
			// Counts down once per call. When it reaches 0, both bumpers snap to zero local
			// position and rotation.
			if ((-- this.doPostponedReset) <= 0)
			{
				this.doPostponedReset = 0;
				this.frontBumper.transform.localRotation = Quaternion.identity;
				this.frontBumper.transform.localPosition = Vector3.zero;
				this.rearBumper.transform.localRotation = Quaternion.identity;
				this.rearBumper.transform.localPosition = Vector3.zero;
			}
		}
	}
	#endregion Bumpers

	#region Over Checking
	/// <summary>
	/// 차랑 중심에서 가장 가까운 지점을 리턴함
	/// </summary>
	/// <returns>가까운 중심점</returns>
	protected Vector3 GetClosestPointOnTrackCenter(out bool isAtSplit)
	{
		// Needs targetCheckpoint to be non-null, because it is dereferenced directly. At a split
		// edge it returns the checkpoint itself and reports isAtSplit.
		Vector3 curClosestPoint = Vector3.zero;
		float ub, ua;
		ua = ub = 0f;
		isAtSplit = false;
		
		if (this.targetCheckpoint.prevCheckpoint == null)
		{
			curClosestPoint = GameUtil.ClosestPointOnLine (this.targetCheckpoint.transform.position, 
			                                               this.targetCheckpoint.nextCheckPoint.transform.position, 
			                                               this.transform.position, ref ua, ref ub);
		}
		else if (this.targetCheckpoint.nextCheckPoint == null)
		{
			curClosestPoint = GameUtil.ClosestPointOnLine (this.targetCheckpoint.prevCheckpoint.transform.position, 
			                                               this.targetCheckpoint.transform.position, 
			                                               this.transform.position, ref ua, ref ub);
		}
		else
		{
			// Outside split edges and track ends, the segment runs from the previous to the next
			// checkpoint.
			if (this.targetCheckpoint.IsAtSplitEdge())
			{
				isAtSplit = true;
				curClosestPoint = this.targetCheckpoint.transform.position;
			}
			else
			{
				curClosestPoint = GameUtil.ClosestPointOnLine (this.targetCheckpoint.prevCheckpoint.transform.position, 
				                                               this.targetCheckpoint.nextCheckPoint.transform.position, 
				                                               this.transform.position, ref ua, ref ub);				
			}
		}
		return curClosestPoint;
	}

	/// <summary>
	/// 차량의 Out Of Tracking를 체크하여 OutOfTracking이 되었으면 Reset car
	/// </summary>
	protected void UpdateOutOfTrack ()
	{
		// The tutorial never auto-resets, and parking tracks skip the distance check.
		if(GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial)
		{
			if (this.targetCheckpoint && CONST.TRACK_TYPE != eTrack.parking)
			{
				bool isAtSplit = false;
				Vector3 closestPoint = GetClosestPointOnTrackCenter(out isAtSplit);
				
				// Only horizontal distance counts, because the closest point takes the car's own
				// height.
				Vector3 diff = this.transform.position - new Vector3(closestPoint.x, this.transform.position.y, closestPoint.z);
				// The reset happens above about 122 units from the center line (squared 15000), or
				// 15000 units at a split (squared 225000000).
				if (diff.sqrMagnitude > ((isAtSplit == true) ? 225000000f : 15000f))
				{
					ResetCarToTrack();
				}
			}

			// An airborne car with no ground within 1000 units below is reset.
			if (!HasWheelOnGround())
			{
				RaycastHit hit = new RaycastHit();
				if(!Physics.Linecast(this.transform.position + Vector3.up * 4f, this.transform.position + Vector3.down * 1000f, out hit, CONST.NO_POWERUP_LAYERMASK))
					ResetCarToTrack();
			}
		}
	}

	/// <summary>
	/// 라인 중심으로 차를 이동
	/// </summary>
	public void ResetCarToTrack ()
	{
		// Disabled while a cheat spawn node is set or AI recording runs.
		if (CHEATS.s_carSpawnNode != null ||
			CHEATS.s_debugMode == eDebugMode.RecordingAI)
			return;		
		
		this.SpeedCurrent = 0;
		this.GearCurrent = 0;

		// The car faces the cached trackDirection with no roll or pitch.
		this.transform.rotation = Quaternion.identity;
		this.transform.forward = this.targetCheckpoint.trackDirection;

		Rigidbody r = this.transform.rigidbody;
		
		// A downward velocity of 10 settles the car onto the ground from the 5-unit drop below.
		r.velocity = new Vector3(0, -10f, 0);
		r.angularVelocity = Vector3.zero;

		bool isAtSplit = false;
		Vector3 closestPosition = this.GetClosestPointOnTrackCenter(out isAtSplit);
		
		RaycastHit	hit = new RaycastHit();
		// A vertical linecast through the center point finds the ground surface. If it finds none,
		// the car is placed 5 units above the raw center point.
		if(Physics.Linecast(closestPosition + Vector3.up * 10000f, closestPosition + Vector3.down * 10000f, out hit, CONST.NO_POWERUP_LAYERMASK))
		{
			Debug.Log("ResetCarToHit");
			this.transform.localPosition = hit.point + (Vector3.up * 5f);
		}
		else
		{
			Debug.Log("ResetCarToTrack");
			this.transform.localPosition = closestPosition + (Vector3.up * 5f);
		}
		
		// The camera follow is forced to update so it does not lag behind the jump.
		if (Camera.mainCamera.GetComponent<CameraFollow>() != null)
			Camera.mainCamera.GetComponent<CameraFollow>().ForceUpdate();
	}
	#endregion Over Checking

	#region Collision Check
	private void OnCollisionEnter (Collision collision)
	{
		// Only running or replay states react, and ground contacts are ignored, so landing is
		// never a collision.
		if (GameController.GetInstance().GameCurrentState == GameState.GameRunning || GameController.GetInstance().GameCurrentState == GameState.GameReplay)
		{
			switch (collision.gameObject.layer)
			{
			case CONST.GROUND_LAYER:
				break;
			default:
				this.OnCollisionBumper(collision);
				this.OnCollisionEnterImpl(collision);
				this.OnCollisionSparks(collision);
				break;
			}
		}
	}
	
	private void OnCollisionStay (Collision collision)
	{
		// Stay events also run during ending and finished states. Barrier contact plays a scrape
		// sound before the subclass hook.
		if (GameController.GetInstance().GameCurrentState == GameState.GameRunning || GameController.GetInstance().GameCurrentState == GameState.GameReplay || GameController.GetInstance().GameCurrentState == GameState.GameEnding || GameController.GetInstance().GameCurrentState == GameState.GameFinished)
		{
			switch (collision.gameObject.layer)
			{
			case CONST.BARRIER_LAYER:
				carSounds.PlayStaySound(eCarDamageSound.ScrapeBarrier);
				break;
				
			default:
				break;
			}
			this.OnCollisionStayImpl(collision);
		}
	}
	
	/// <summary>
	/// 범퍼 충돌 처리
	/// </summary>
	/// <param name="collision"></param>
	private void OnCollisionBumper (Collision collision)
	{
		// Bumper, damage and spark handling all read contacts[0], so they return early when there
		// are none.
		if (collision.contacts.Length == 0)
		{
			return;
		}
		
		// A strong enough impact is required, but replay accepts any impact.
		if (collision.relativeVelocity.magnitude > carBumper.MIN_BUMPER_COLLISION_MAGNITUDE || GameController.GetInstance().GameCurrentState == GameState.GameReplay)
		{
			if(GameController.GetInstance().GameCurrentState == GameState.GameRunning)	
			{
				// Front or rear bumper is chosen by the sign of the contact point's projection on
				// forward. Bumpers deform only while the game is running.
				if(Vector3.Dot(this.transform.forward, collision.contacts[0].point - this.transform.position) > 0)
				{
					if (this.frontBumper)
					{
						this.frontBumper.OnCollision(collision);
					}
				}
				else
				{
					if(this.rearBumper)
					{
						this.rearBumper.OnCollision(collision);
					}
				}
			}
			
			// 피해 측정
			if (Time.time > this.damageTimer + damageTimeDelta * Time.timeScale)
			{
				// At most one damage event per scaled second. For example, two barrier hits 0.5
				// seconds apart count only once.
				this.damageTimer = Time.time;
				
				float tempDamage = 0;
				
				switch(collision.gameObject.layer)
				{
				case CONST.OPPONENT_LAYER:
				case CONST.NPC_LAYER:
					// Only other cars of mass 2000 or more cause damage and a car sound; lighter
					// ones cause none.
					if(Mathf.RoundToInt(collision.gameObject.rigidbody.mass ) >= Mathf.RoundToInt(2000))
					{
						tempDamage = 0.05f;
						this.carSounds.PlayDamage(eCarDamageSound.Car);
					}
					else
					{
						tempDamage = 0f;
					}

					break;
				case CONST.BARRIER_LAYER:
					tempDamage = 0.05f;
					this.carSounds.PlayDamage(eCarDamageSound.Barrier);
					break;
				case CONST.TRAFFIC_OBJ2_LAYER:
					// A traffic object of mass 5 counts as a haystack with damage 0.025; any other
					// gives a cone sound and no damage.
					if(Mathf.RoundToInt(collision.gameObject.rigidbody.mass ) == Mathf.RoundToInt(5f))
					{
						this.carSounds.PlayDamage(eCarDamageSound.HayStack);
						tempDamage = 0.025f;
					}
					else
					{
						this.carSounds.PlayDamage(eCarDamageSound.Cone);
					}
					
					break;
				}
				
				// Damage grows only while running, not during replay, and OnDamage runs after the
				// increment.
				if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
				{
					this.damage += tempDamage;
					OnDamage();
				}
			}
		}
	}
	
	/// <summary>
	/// Collision Spark을 처리한다.(차상으로 부딪힐 때 스파크 발동)
	/// </summary>
	/// <param name="col"></param>
	protected void OnCollisionSparks (Collision col)
	{
		if (col.contacts.Length == 0)
		{
			return;
		}
		
		switch(col.gameObject.layer)
		{
		case CONST.BARRIER_LAYER:
		case CONST.OPPONENT_LAYER:
		case CONST.NPC_LAYER:
			// Sparks need speed above 5. The contact is stored for gizmos and its time for
			// UpdateSparks, and the system moves to the contact point.
			if (this.MySpeed > 5f && QUALITY_SPECS.HasSparks() && !isParticleLock)
			{
				m_lastSparkCollision = col;
				lastCollisionTime = Time.time;
				sparks_shuriken.Play();
				sparks_shuriken.transform.position = col.contacts[0].point;
			}
			break;
		}
	}
	
	/// <summary>
	/// 하이퍼 드라이브 후 Backfire 사운드 처리
	/// </summary>
	public virtual void OnBackfireAudio()
	{
		// Requires both the quality flag and the controller built in Start.
		if(QUALITY_SPECS.HasBackfire() && backfireController != null)
		{
			backfireController.DoBackfire();
		}
	}

	/// <summary>
	/// OpponentCar 판까지도 이 함수로 유무석 검사가 가능하다.
	/// </summary>
	/// <returns></returns>
	public bool IsOpponent()
	{
		// Any driver other than eCarDriver.player counts as an opponent.
		return !(this.GetDriver () == eCarDriver.player);
	}
	
	/// <summary>
	/// Empty replay hooks for subclasses.
	/// </summary>
	public virtual void OnReplayUpdate(long score)
	{
	}

	public virtual void OnReplayEnd()
	{
	}
	#endregion Collision Check
	
	/// <summary>
	/// 피해 처리
	/// </summary>
	protected virtual void OnDamage()
	{
	}

	/// <summary>
	/// 충돌 에 대한 구현체 처리
	/// </summary>
	/// <param name="collision"></param>
	protected virtual void OnCollisionEnterImpl (Collision collision)
	{
	}
	
	/// <summary>
	/// Called from OnCollisionStay after the barrier scrape sound, in the same game states.
	/// </summary>
	protected virtual void OnCollisionStayImpl (Collision collision)
	{
	}
}
