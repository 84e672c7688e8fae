/*
 * An AI opponent that drives mostly by playing back a recorded run through a Recorder, and
 * switches to steering by physics when it has left that recording. Update runs the replay state
 * machine and keeps the HUD opponent score moving between recorded score events. FixedUpdate runs
 * physics only while a stuck state is set, and before the race it pins the car to the first
 * snapshot. LateUpdate tracks the travel direction, paces the replay against the player and
 * applies posOffset. AIPath holds a checkpoint list, and AIPathController keeps one shared
 * instance that hands out the first registered path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The speed properties report values scaled by the replay time multiplier, so anything that reads
/// MySpeed sees the replay pace rather than the raw stored value.
/// </summary>
public class AICar : carBase {
    /// <summary>
    /// Seconds without a new recorded score before Update starts interpolating one; Update
    /// multiplies it by Time.timeScale.
    /// </summary>
    private const float MAX_TIME_NO_SCORE_UPDATE = 8f;
    public Recorder m_replayer;
    public eGameDifficulty m_difficulty;
    /// <summary>
    /// Position along the segment between playback snapshots at offsets 0 and 2. ClosestPointOnLine
    /// writes it, and it then feeds the spline and realigns the snapshot index.
    /// </summary>
    private float tNorm = 0f;
    /// <summary>
    /// Projection of the car onto that replay segment. UpdateFindPath treats Vector3.zero as not
    /// yet computed.
    /// </summary>
    private Vector3 closestPoint = Vector3.zero;
    /// <summary>
    /// Target value for calcEnginePath; UpdateFindPath sets it negative to reverse.
    /// </summary>
    public float m_speedGoal = 1f;
    /// <summary>
    /// Velocity measured from how far the transform moved between fixed steps while replaying,
    /// capped at 30 units per second.
    /// </summary>
    public Vector3 m_fakeVel = Vector3.zero;
    protected bool automaticGearbox = true;
    protected float handbrakeFactor;
    /// <summary>
    /// World offset that UpdateReplayingOffsets adds to the position each LateUpdate; its sideways
    /// part is also added to Steer.
    /// </summary>
    private Vector3 posOffset = Vector3.zero;
    /// <summary>
    /// Set by the lap trigger; it freezes the interpolated score and turns off stuck detection.
    /// </summary>
    private bool crossedFinish = false;
    private bool doUpdateOnSlowDrift;
    private float lastScoreUpdateTime;
    /// <summary>
    /// Last raw score shown on the HUD, before the difficulty multiplier; the HUD only takes larger
    /// values.
    /// </summary>
    private long lastScoreUpdate;
    /// <summary>
    /// Recorded score and time pairs. GetFakeInterpScore scans them expecting times in rising
    /// order.
    /// </summary>
    private List<ScoreTime> arScoreTimes;
    private eAIState m_state;
    private eAIStuckState m_stuckState;
    private Vector3 lastFixedPosition;
    private Vector3 lastPosition;
    /// <summary>
    /// Normalized travel direction. It is updated only after moving more than about 0.22 units
    /// (square magnitude 0.05), so jitter cannot flip it.
    /// </summary>
    private Vector3 direction;
    private Vector3 dirPerp;
    /// <summary>
    /// Time spent within m_stuckResetDist of m_stuckPosition; IsStuck compares it against
    /// m_stuckCounterMax.
    /// </summary>
    protected float m_stuckCounter = 0f;
    protected float m_stuckCounterMax = 1f;
    protected float m_fixCounterMax = 4f;
    protected float m_stuckResetDist = 1f;
    protected Vector3 m_stuckPosition;
    protected float deadZone = 0.05f;
    protected int minRPM = 700;
    protected int maxRPM = 6000;
    protected int maxTorque = 70;
    protected int shiftDownRPM = 2500;
    protected int shiftUpRPM = 5500;
    protected int numberOfGears = 5;
    protected float[] gearRatios = { 2.66f, 1.78f, 1.30f, 1.00f, 0.50f };
    protected float finalDriveRatio = 3.4f;
    protected float engineRPM;
    protected float motor;
    protected float wheelRPM;
    protected float rev;
    public float turnSpeedFactor = 20;
    public float ondriftSpeedFactor = 0.25f;
    public float wheelGripFactor = 70;
    public float edgeSteeringValue = 0.1f;
    /// <summary>
    /// Upper clamp on the motor index in NavigateTowardsWaypoint; multiplied by 1/7 it gives motor
    /// input.
    /// </summary>
    public float maxMotorIndex = 17;
    /// <summary>
    /// Distance to the steering point below which the next checkpoint is chosen.
    /// </summary>
    public float checkPointChangeOver = 25f;
    private float inputSteer;
    private float inputTorque;
    private AIPath aiPath;
    private int pathIndex;
    private CheckPoint currentCP;
    private Vector3 interpolatedPoint;
    private bool isBreakLightActive = false;
    /// <summary>
    /// Progress of the morph back onto the replay, from 0 to 1; lerpAngle and lerpOffset hold the
    /// pose at the start of the morph.
    /// </summary>
    private float lerpTime;
    private Quaternion lerpAngle;
    private Vector3 lerpOffset;
    private Vector3 v3Target;
    private Vector3 relativeWaypointPosition;
    /// <summary>
    /// Last interpolated score, returned unchanged once the finish has been crossed.
    /// </summary>
    private long lastFakeScore;

    public AICar() {
    }

    /// <summary>
    /// Base tuning is replaced with AI values before base.Start runs. GetNearestPoint must set
    /// currentCP before SetupCar and NavigateTowardsWaypoint read it.
    /// </summary>
    public override void Start() {
        lastScoreUpdateTime = 0f;
        lastScoreUpdate = 0L;
        speedMax = 40000f;
        speedAccel = 0.23f;
        turnSpeed = 0.25f;
        wheelGrip = 0.1f;
        finalDriveRatio = CONST.DRIVE_RATIO;
        maxTorque = CONST.MAX_TORQUE;
        shiftUpRPM = CONST.SHIFT_UP_RPM;
        shiftDownRPM = CONST.SHIFT_DOWN_RPM;
        handbrake = CONST.HAND_BRAKE;
        // Needs the AIPathController Awake to have run; otherwise GetInstance returns null.
        aiPath = AIPathController.GetInstance().GetAIPath(transform);
        GetNearestPoint();
        SetupCar(transform);
        NavigateTowardsWaypoint();
        // Keeps wall impulses from spinning the car faster than 2 rad/s.
        rigidbody.maxAngularVelocity = 2f;
        // Both reference positions start at the spawn point, so the first direction and velocity
        // samples are not measured from the origin.
        lastFixedPosition = (this.lastPosition = transform.position);
        base.Start();
    }

    /// <summary>
    /// While replaying normally, the returned steer is horizontal plus the sideways part of
    /// posOffset, clamped to [-1,1] and faded out below speed 10. Example: 0.4 plus 0.3 at speed 5
    /// gives 0.7*0.5 = 0.35. In replaystuck the sign flips, matching UpdateReplayStuck driving the
    /// time multiplier negative.
    /// </summary>
    public override float Steer{
        get
        {
            if (m_state != eAIState.state_end)
            {
                if (m_stuckState == eAIStuckState.None)
                {
                    if (m_state == eAIState.state_replaystuck)
                    {
                        return -Mathf.Clamp(horizontal + Vector3.Dot(transform.right, posOffset), -1f, 1f) * Mathf.Clamp01(MySpeed / 10f);
                    }
                    else
                    {
                        return Mathf.Clamp(horizontal + Vector3.Dot(transform.right, posOffset), -1f, 1f) * Mathf.Clamp01(MySpeed / 10f);
                    }
                }
            }

            return horizontal;
        }
        set
        {
            horizontal = value;
        }
    }
    /// <summary>
    /// This getter and the MySpeed, SpeedLast and SpeedCurrent getters scale the stored value by
    /// timeMult capped at 1. A slowed replay therefore reports lower speeds, a sped-up one never
    /// reports more than recorded, and a negative multiplier gives negative values. After the end,
    /// or in a stuck state, the raw value is returned.
    /// </summary>
    public override float SlideSpeed{
        get
        {
            if (m_state != eAIState.state_end)
            {
                if (m_stuckState == eAIStuckState.None)
                {
                    return slideSpeed * Mathf.Min(1f, m_replayer.m_timeMult);
                }
            }
            return slideSpeed;
        }
        set
        {
            slideSpeed = value;
        }
    }
    public override float MySpeed{
        get
        {
            if (m_state != eAIState.state_end)
            {
                if (m_stuckState == eAIStuckState.None)
                {
                    return mySpeed * Mathf.Min(1f, m_replayer.m_timeMult);
                }
            }
            return mySpeed;
        }
        set
        {
            mySpeed = value;
        }
    }
    public override float SpeedLast{
        get
        {
            if (m_state != eAIState.state_end)
            {
                if (m_stuckState == eAIStuckState.None)
                {
                    return speedLast * Mathf.Min(1f, m_replayer.m_timeMult);
                }
            }
            return speedLast;
        }
        set
        {
            speedLast = value;
        }
    }
    public override float SpeedCurrent{
        get
        {
            if (m_state != eAIState.state_end)
            {
                if (m_stuckState == eAIStuckState.None)
                {
                    return speedCurrent * Mathf.Min(1f, m_replayer.m_timeMult);
                }
            }
            return speedCurrent;
        }
        set
        {
            speedCurrent = value;
        }
    }

    /// <summary>
    /// Called with the car's own transform in Start, so the pose stays the same. The real work is
    /// resetting interpolatedPoint, which needs currentCP to be non-null.
    /// </summary>
    public void SetupCar(Transform refTrans) {
        transform.position = refTrans.position;
        transform.rotation = refTrans.rotation;
        interpolatedPoint = currentCP.transform.position;
    }

    /// <summary>
    /// Turns on physics, starts recording this car, resumes the replay and caches its score list.
    /// If the first recorded snapshot already had throttle above 0.5, it also triggers a burnout.
    /// </summary>
    void OnGameStart(DMEvent evt) {
        m_difficulty = GAME_SETTINGS.GameDifficulty;
        rigidbody.isKinematic = false;
        recRef.startRecording();

        m_replayer.resumePause();
        arScoreTimes = m_replayer.GetAllPlaybackScores();

        if (m_replayer.GetFirstPlaybackSnapshot().motorSpeed>0.5f)
        {
            DoBurnout();
        }
    }

    /// <summary>
    /// FixedUpdate and LateUpdate return early while timeScale is 0, so this freezes the AI.
    /// </summary>
    void OnGamePause(DMEvent evt) {
        SetParticlesEmit(false);
        carSounds.SetMute(true);
        Time.timeScale = 0f;
    }

    void OnGameResume(DMEvent evt) {
        carSounds.SetMute(false);
        Time.timeScale = 2f;
    }

    /// <summary>
    /// Clearing posOffset lets the car settle onto the replayed position after the race ends.
    /// </summary>
    void OnGameEnd(DMEvent evt) {
        posOffset = Vector3.zero;
        recRef.stopRecording();
        m_replayer.EndOfReplay();

        if (QUALITY_SPECS.HasSkidMarks(true))
        {
            skid.MaxMarks = QUALITY_SPECS.GetSkidMarkQuantity(true, true);
        }
    }

    void Cleanup() { }

    /// <summary>
    /// Each light also needs the quality settings to allow it for the AI driver.
    /// </summary>
    public override void ActiveLightSystem(bool value) {
        ActiveBeamLight(value && QUALITY_SPECS.HasLightBeams(GetDriver()));
        ActiveHeadLight(value && QUALITY_SPECS.HasLightBeams(GetDriver()));
        ActiveGroundLight(value && QUALITY_SPECS.HasGroundLight(GetDriver()));
    }

    /// <summary>
    /// GameFinished counts as running, so replay pacing and scoring continue after the race ends.
    /// </summary>
    bool IsRunningGameState() {
        return m_gameController.GameCurrentState == GameState.GameRunning || m_gameController.GameCurrentState == GameState.GameFinished;
    }


    public virtual void FixedUpdate() {
        if (Time.timeScale==0f){
           return;
        }
        // Physics runs only for a set stuck state; before GameRunning the car is kinematic and
        // held at the first snapshot pose.
        if (m_state != eAIState.state_end && m_stuckState != eAIStuckState.None && IsRunningGameState()) {
            UpdatePhysics();
        } else if (m_gameController.GameCurrentState < GameState.GameRunning) {
            this.rigidbody.isKinematic = true;
            gameObject.transform.rotation = m_replayer.GetFirstPlaybackSnapshot().rot();
            gameObject.transform.position = m_replayer.GetFirstPlaybackSnapshot().pos();
        }

        if (m_stuckState == eAIStuckState.None) {
            if (m_state == eAIState.state_replaying || m_state == eAIState.state_morphreplay) {
                // Example: 0.5 units moved in a 0.02 s step gives 25 units/s, which is kept; 0.8
                // units gives 40, which is clamped to 30.
                m_fakeVel = ( transform.position - lastFixedPosition ) / Time.fixedDeltaTime;
                if (m_fakeVel.magnitude > 30f) {
                    m_fakeVel = m_fakeVel.normalized * 30f;
                }

                lastFixedPosition = transform.position;
            }
        }

        // clamp the vehicle back into a semi acceptable state
        float tv = 0f;
        // tv starts at zero every step, so each step eases drag toward 5 afresh with 0.5 s
        // smoothing.
        rigidbody.drag = Mathf.SmoothDamp(rigidbody.drag, 5f, ref tv, 0.5f);

        // always need to update the wheels, lets just let things be free
        UpdateWheels();

        // allow bumpers to push car back to road
        UpdateBumpers();
    }


    /// <summary>
    /// After the end only effects update. Otherwise the direction is sampled from the position
    /// including posOffset, and the replay offsets are applied.
    /// </summary>
    public virtual void LateUpdate() {
        if (Time.timeScale==0f) {
            return;
        }
        if (m_state == eAIState.state_end) {
            UpdateEffects();
            return;
        }
        Vector3 curPos = transform.position + posOffset;
        if ((curPos - lastPosition).sqrMagnitude > 0.05f) {
            direction = curPos - lastPosition;
            direction.Normalize();
            // (z, y, -x) turns the flat part of the direction 90 degrees about the up axis; for
            // example (1,0,0) becomes (0,0,-1).
            dirPerp = new Vector3(direction.z, direction.y, -direction.x);

            lastPosition = curPos;
        }

        if (m_stuckState == eAIStuckState.None) {
            UpdateReplayingOffsets();
        }

        // While reversing out of a stuck state or evading, only sparks are drawn, not the full
        // effects.
        if (m_state != eAIState.state_replaystuck && m_state != eAIState.state_replaying_evade) {
            UpdateEffects();
        } else {
            UpdateSparks();
        }
    }



    private void InitStuckState() {
    }

    /// <summary>
    /// A Catmull-Rom blend of snapshots at offsets 0, 2, 4 and 6 with a 0.5 factor. At tNorm 0 the
    /// weights are (0,2,0,0), giving snapshot 2. At tNorm 1 they are (0,0,2,0), giving snapshot 4.
    /// Snapshots 0 and 6 only shape the curve.
    /// </summary>
    private Vector3 GetCubicHermiteSpline(float tNorm) {
        Vector3 posPlus2 = m_replayer.GetOffsetPlaybackSnapshotPosition(0);
        Vector3 posPlus10 = m_replayer.GetOffsetPlaybackSnapshotPosition(2);
        Vector3 posPlusm10 = m_replayer.GetOffsetPlaybackSnapshotPosition(4);
        Vector3 posPlusm30 = m_replayer.GetOffsetPlaybackSnapshotPosition(6);//start,start,end,end
        float t = tNorm * tNorm;
        float t2 = t * tNorm;
        Vector4 calc = new Vector4(-t2 + 2f * t - tNorm, 3f * t2 - 5f * t + 2f, -3f * t2 + 4f * t + tNorm, t2 - t);
        return new Vector3{
            x=0.5f * (calc.x * posPlus2.x + calc.y * posPlus10.x + calc.z * posPlusm10.x + calc.w * posPlusm30.x),
            y=0.5f * (calc.x * posPlus2.y + calc.y * posPlus10.y + calc.z * posPlusm10.y + calc.w * posPlusm30.y),
            z=0.5f * (calc.x * posPlus2.z + calc.y * posPlus10.z + calc.z * posPlusm10.z + calc.w * posPlusm30.z)
        };
    }
    /// <summary>
    /// Each call adds fixedDeltaTime/3. At 0.02 s it takes 150 calls to reach 1 and return to plain
    /// replaying.
    /// </summary>
    private void UpdateMorphToReplay() {
        lerpTime += Time.fixedDeltaTime / 3f;
        if (lerpTime >= 1f) {
            m_state = eAIState.state_replaying;
        }
    }
    /// <summary>
    /// Has three outcomes. Near the end of the replay it ends. When close enough to the recorded
    /// line it morphs back into the replay. Otherwise it steers toward a spline target on its own.
    /// </summary>
    private void UpdateFindPath() {
        if ( m_replayer.IsCloseToEnd() ) {
            m_stuckState = eAIStuckState.None;
            m_state = eAIState.state_end;
            m_replayer.EndOfReplay();
        } else if ( closestPoint != Vector3.zero && MySpeed > 15f && Vector3.Distance(transform.position, closestPoint) < 0.65f && Vector3.Angle(m_replayer.GetPlaybackDirection(), direction) < 7.5f ) {
            lerpTime = 0f;
            lerpAngle = transform.rotation;
            lerpOffset = m_replayer.GetPositionAtCurrentPlaytime() - transform.position;
            m_replayer.resumePause();
            // Matches the replay to the car's current pace; for example, a car speed of 20 against
            // a playback speed of 25 gives 0.8.
            m_replayer.m_timeMult = (mySpeed / m_replayer.GetPlaybackSpeed());
            m_stuckState = eAIStuckState.None;
            m_state = eAIState.state_morphreplay;
        } else {
            float d = 0f;
            closestPoint = GameUtil.ClosestPointOnLine(m_replayer.GetOffsetPlaybackSnapshotPosition(0), m_replayer.GetOffsetPlaybackSnapshotPosition(2), transform.position, ref d, ref tNorm);
            Vector3 tangent = GetCubicHermiteSpline(tNorm);
            float t = 0f;
            float tNorm2 = 0f;
            Vector3 dirToPlayer = m_gameController.GetPlayer().transform.position - transform.position;
            Vector3 nDirToPlayer = dirToPlayer.normalized;
            float tangentAngle = Vector3.Angle(transform.forward, dirToPlayer);
            Vector3 closestTanPoint = GameUtil.ClosestPointOnLine(tangent, transform.position, m_gameController.GetPlayer().transform.position, ref t, ref tNorm2);
            float num = Vector3.Distance(closestTanPoint, m_gameController.GetPlayer().transform.position);
            bool isAheadOfPlayer = Vector3.Dot(transform.forward, nDirToPlayer) > 0f;
            // When the player is close to the line from the spline point and within a narrow angle
            // ahead, the target drops back to snapshot -2.
            if ((tangentAngle < 15f && num < 4.8f) || (tangentAngle < 60f && num < 2.1f)) {
                v3Target = m_replayer.GetOffsetPlaybackSnapshotPosition(-2);
            } else {
                v3Target = tangent;
            }
            Vector3 vExtra = tangent - m_gameController.GetPlayer().transform.position;
            float magExtra = vExtra.magnitude;
            float dirCounter = m_gameController.GetPlayer().GetDistanceFromRoadCenter(Vector3.zero);
            // When this car is ahead and the player is within 17 units of that line, the target is
            // pushed sideways by 17 - magExtra/2. For example, magExtra 10 gives 12 units, away
            // from the side given by the player's road-center offset.
            if (num < 17f && isAheadOfPlayer) {
                Vector3 dirPur = new Vector3(nDirToPlayer.z, nDirToPlayer.y, -nDirToPlayer.x);
                v3Target += Mathf.Sign(-dirCounter) * dirPur * (17f - magExtra / 2f);
            }
            Vector3 targetDirection = (v3Target - base.transform.position).normalized;
            Vector3 normalized5 = targetDirection.normalized;
            float ang3 = Vector3.Angle(normalized5, base.transform.forward);
            float tvel = Mathf.Clamp01(MySpeed / 10f);
            // If the target is more than 115 degrees off the nose, the car reverses: speed goal
            // about -0.75 and steering eased toward the opposite side. Otherwise steering follows
            // the target's sideways component, and the speed goal is 0.5 + (1 - Steer)*0.07, for
            // example 0.57 at Steer 0.
            if (ang3 > 115f && tangentAngle < 115f) {
                float tSteer = -(1f - Vector3.Dot(base.transform.right, normalized5)) * 0.6f * (1f - tvel);
                m_speedGoal = -(0.75f + (1f - Steer) * 0.05f);
                float vS = 0f;
                Steer = Mathf.SmoothDamp(Steer, tSteer, ref vS, 0.3f);
            } else {
                Steer = Mathf.Clamp(Vector3.Dot(transform.right, normalized5) * 1f, -1f, 1f) * tvel;
                m_speedGoal = 0.5f + (1f - Steer) * 0.07f;
            }
            // Moves the replay's snapshot index to match where the car actually is.
            if (tNorm != 0f) {
                m_replayer.AdjustSnapshotIndexToPosition(transform.position, tNorm);
            }
        }
    }
    /// <summary>
    /// Only FindPath has behaviour; any other stuck state does nothing here.
    /// </summary>
    private void UpdateStuck() {
        switch(m_stuckState) {
            case eAIStuckState.FindPath: {
                UpdateFindPath();
                break;
            }
        }
    }
    /// <summary>
    /// Runs only after 3 s of replay time. It picks a target time multiplier and smoothing time
    /// from where the player is, then applies posOffset.
    /// </summary>
    private void UpdateReplayingOffsets() {
        Vector3 curPos2 = transform.position + posOffset;
        if (IsRunningGameState() && (m_state == eAIState.state_replaying || m_state == eAIState.state_replaying_evade) && m_replayer.GetReplayPlaybackTime() > 3f) {

            Vector3 nDir = m_gameController.GetPlayer().transform.position - transform.position;
            Vector3 vExtra = m_gameController.GetPlayer().transform.position - curPos2;
            float magExtra = vExtra.magnitude;
            // Default pace: 0.9 if this car's DirectionCounter is higher than the player's,
            // otherwise 1.1.
            float tTargetDist = this.DirectionCounter > this.m_gameController.GetPlayer().DirectionCounter ? 0.9f : 1.1f;
            float tSmoothTime = 0.2f;
            float tExtra = 0.5f;
            const float DIST_TARGET_PACE = 40f;
            if (magExtra < DIST_TARGET_PACE) {
                // A negative dot product means the player is behind this car's travel direction.
                // The replay then speeds up by distance: 1.5 under 13 units, 1.3 under 25, and 0.9
                // otherwise.
                if (Vector3.Dot(nDir, direction) < 0f) {
                    if (magExtra < 13f) {
                        tTargetDist = 1.5f;
                        tSmoothTime = 0.8f;
                    } else if (magExtra < 25f) {
                        tTargetDist = 1.3f;
                        tSmoothTime = 0.7f;
                    } else {
                        tTargetDist = 0.9f;
                        tSmoothTime = 0.5f;
                    }
                } else {
                    float dirCounter = GetDistanceFromRoadCenter(posOffset);
                    if (dirCounter != 0f) {
                        // While evading, the smoothing time doubles. Later distance branches may
                        // still replace it.
                        if (m_state == eAIState.state_replaying_evade) {
                            tExtra /= 2f;
                            tSmoothTime *= 2f;
                        }
                        float idealNeg = 10f;
                        float tMagExtra = Mathf.Clamp01(magExtra / DIST_TARGET_PACE);
                        tMagExtra = Mathf.Pow(tMagExtra, 2f);
                        float idealIdeal = idealNeg * (1f - tMagExtra);
                        if (MySpeed < 3f) {
                            idealIdeal *= Mathf.Clamp01(MySpeed / 3f);
                            tExtra = 0.4f;
                        }
                    }
                    float tAngleSide = Vector3.Angle(direction, vExtra);

                    // A player close ahead inside a narrowing cone makes the replay slow down
                    // hard: 0.2 within 8 units and 45 degrees, 0.4 within 10 units and 35 degrees.
                    if (magExtra < 8f) {
                        if (tAngleSide < 45f) {
                            tTargetDist = 0.2f;
                            tSmoothTime = 0.1f;
                        }
                    } else if(magExtra < 10f) {
                        if (tAngleSide < 35f) {
                            tTargetDist = 0.4f;
                            tSmoothTime = 0.3f;
                            tExtra = 0.3f;
                        }
                    } else if (tAngleSide < 30f) {
                        // Beyond 10 units and within 30 degrees ahead, a player slower than 40
                        // lets this car catch up at 1.5; otherwise it eases to 0.6.
                        if (m_gameController.GetPlayer().MySpeed < 40f) {
                            tTargetDist = 1.5f;
                            tSmoothTime = 1f;
                        } else {
                            tTargetDist = 0.6f;
                            tSmoothTime = 0.5f;
                        }
                    }
                }
            }

            // Update the replay speed towards the target pace
            float sVelocity = 0f;
            // sVelocity starts at zero each call, so the easing does not carry momentum between
            // frames.
            m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, tTargetDist, ref sVelocity, tSmoothTime);

            // Update evade
            if (m_state == eAIState.state_replaying_evade) {
                UpdateReplayingEvade();
            }
        }

        // Actually move the car now - applies posOffset to position
        gameObject.transform.position = gameObject.transform.position + posOffset;
    }

    /// <summary>
    /// Debug drawing: the offset, direction and perpendicular rays, the steer target and
    /// projection, the replay segment, and snapshots -10 to 9.
    /// </summary>
    protected override void OnDrawGizmos() {
        base.OnDrawGizmos();

        // things that we draw for debug
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, -posOffset);

        Gizmos.color = Color.cyan;
        Gizmos.DrawRay(transform.position, dirPerp * 5f);
        Gizmos.DrawRay(transform.position, direction * 5f);

        Gizmos.color = Color.gray;
        Gizmos.DrawSphere(v3Target, 1.6f);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(closestPoint, 0.6f);

        Gizmos.color = new Color(0.1f, 0.33f, 0.7f, 1.0f);
        Gizmos.DrawLine(m_replayer.GetOffsetPlaybackSnapshotPosition(0), m_replayer.GetOffsetPlaybackSnapshotPosition(2));
        for (int i = -10; i < 10; i++) {
            Gizmos.color = Color.white;
            Gizmos.DrawSphere(m_replayer.GetOffsetPlaybackSnapshotPosition(i), 0.6f);
        }
        Gizmos.color = Color.green;
        Gizmos.DrawRay(transform.position, (transform.right) * this.Steer*10f);
    }

    /// <summary>
    /// While running, a stalled score gets replaced by an interpolated one, and the replay state
    /// machine advances.
    /// </summary>
    public virtual void Update() {
        if (IsRunningGameState()) {
            // Scaling by timeScale means that at timeScale 2 the wait is 16 s of Time.time.
            if(Time.time > lastScoreUpdateTime + MAX_TIME_NO_SCORE_UPDATE*Time.timeScale && !doUpdateOnSlowDrift) {
                doUpdateOnSlowDrift = true;
            }
            // The interpolated score is only shown while the slide speed is under 4, and only if
            // it is higher than the last shown value.
            if(doUpdateOnSlowDrift && Mathf.Abs(SlideSpeed) < 4f) {
                long tFakeScore = GetFakeInterpScore();
                if(tFakeScore > lastScoreUpdate) {
                    // The HUD shows the raw score times the track and difficulty multiplier, with
                    // thousands separators.
                    hudController.OpponentScoreText.Text = ( (long)( tFakeScore * GAME_SETTINGS.GetAiCarScoreMultiplier( CONST.TRACK_TYPE, m_difficulty) ) ).ToString("N0");
                    lastScoreUpdate = tFakeScore;
                }
                lastScoreUpdateTime = Time.time;
                doUpdateOnSlowDrift = false;
            }

            if (m_stuckState == eAIStuckState.None) {
                switch (m_state) {
                case eAIState.state_none:
                    m_state = eAIState.state_replaying;
                    break;
                case eAIState.state_replaying:
                        UpdateReplaying();
                        break;
                    case eAIState.state_replaystuck:
                        UpdateReplayStuck();
                        break;
                    case eAIState.state_morphreplay:
                        UpdateMorphToReplay();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Once playback has stopped while the race still runs, all motion values are zeroed so effects
    /// and steering go quiet.
    /// </summary>
    private void UpdateReplaying() {
        if (m_replayer.State == RecordingState.RecordingStateStopped && m_gameController.GameCurrentState == GameState.GameRunning) {
            this.MySpeed = 0f;
            this.speedCurrent = 0f;
            this.SpeedLast = 0f;
            this.SlideSpeed = 0f;
            this.Steer = 0f;
        }
    }
    /// <summary>
    /// Shrinks posOffset by 10% per call and eases timeMult back to 1. It returns to replaying when
    /// the multiplier is above 0.8 and the player is at least 20 units away, where distanceNormal
    /// reaches 1.
    /// </summary>
    private void UpdateReplayingEvade() {
        float playerDistance = Vector3.Distance(gameObject.transform.position, m_gameController.GetPlayer().transform.position);
        float distanceNormal = Mathf.Clamp01(playerDistance / 20f);
        posOffset *= 0.9f;
        float tVel = 0f;
        m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, 1f, ref tVel, 0.1f);
        if (m_replayer.m_timeMult > 0.8f && distanceNormal == 1f) {
            m_state = eAIState.state_replaying;
        }
    }
    /// <summary>
    /// Runs the replay backwards toward -0.5 while steering toward the waypoint. Beyond 20 units
    /// from the player it bursts out into evade.
    /// </summary>
    private void UpdateReplayStuck() {
        // Determine if we should shift right back to routeplaying or evade
        float tVel = 0f;
        m_replayer.m_timeMult = Mathf.SmoothDamp(m_replayer.m_timeMult, -0.5f, ref tVel, 0.1f);
        NavigateTowardsWaypoint();

        if (Vector3.Distance(transform.position, m_gameController.GetPlayer().transform.position) > 20f) {
            DoBurnout();
            this.m_state = eAIState.state_replaying_evade;
        }
    }
    protected override void OnDamage() {
    }
    /// <summary>
    /// Layer 25 is walls and layers 28 and 11 are opponents. The stay handler calls the same code,
    /// so the push repeats for every frame of contact.
    /// </summary>
    protected override void OnCollisionEnterImpl(Collision collision) {
        switch (collision.gameObject.layer) {
            case 25: {//wall
                OnWallCollisionEnter(collision);
                break;
            }
            case 28: // AI
            case 11: // Player
            {
                OnOpponentCollisionEnter(collision);
                break;
            }
            case 20: {//other
                break;
            }
            default: {
                break;
            }
        }
    }
    protected override void OnCollisionStayImpl(Collision collision) {
        switch (collision.gameObject.layer) {
            case 25: { // wall
                OnWallCollisionEnter(collision);
                break;
            }
            case 28: // AI
            case 11: // Player
            {
                OnOpponentCollisionEnter(collision);
                break;
            }
            case 20: {//other
                break;
            }
            default: {
                break;
            }
        }
    }
    private void OnWallCollisionEnter(Collision collision) {
        if (collision.contacts.Length == 0) {
            return;
        }
        // Tells which side of the car the first contact is on, which sets the turn direction of
        // the torque below.
        float sI = Mathf.Sign(Vector3.Dot(transform.right, collision.contacts[0].normal));
        // The impulse scales with speed up to 30. For example, speed 15 gives 10000*0.5 = 5000
        // along the wall normal.
        base.transform.rigidbody.AddForce(collision.contacts[0].normal * 10000f * Mathf.Clamp01(MySpeed / 30f), ForceMode.Impulse);
        base.transform.rigidbody.angularVelocity = Vector3.zero;
        if (MySpeed > 15f) {
            speedCurrent *= 0.8f;
        }
        // Torque is added only when the car faces into the wall, scaled by m_speedGoal, so
        // reversing flips it.
        if (Vector3.Dot(transform.forward, collision.contacts[0].normal) < 0f) {
            base.transform.rigidbody.AddTorque(transform.up * sI * 10000f * m_speedGoal, ForceMode.Impulse);
        }
    }
    private void OnOpponentCollisionEnter(Collision collision) {
        base.transform.rigidbody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Calls ActiveBrakeLight only when the requested brake state differs from isBreakLightActive.
    /// </summary>
    public void updateBreak(bool db) {
        this.ebrake = db;
        if (this.isBreakLightActive != this.ebrake) {
            ActiveBrakeLight(this.ebrake);
        }
    }
    public void updateMotor(float dm) {
        this.motor = dm*1.5f;
    }
    /// <summary>
    /// Returns the sideways share of the smoothed steering point, leveled to the car's height, in
    /// [-1,1]. A point 3 units right and 4 ahead gives 0.6. interpolatedPoint slerps toward the
    /// next checkpoint at deltaTime*5 per frame.
    /// </summary>
    private float CalculateInputSteer() {
        if (currentCP.nextCheckPoint == null) {
            return 0f;
        }
        interpolatedPoint = Vector3.Slerp(interpolatedPoint, currentCP.nextCheckPoint.transform.position, Time.deltaTime * 5f);
        relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(interpolatedPoint.x, transform.position.y, interpolatedPoint.z));
        float num = relativeWaypointPosition.x / relativeWaypointPosition.magnitude;
        return num;
    }
    public void NavigateTowardsWaypoint() {
        inputSteer = CalculateInputSteer();
        // The forward share minus the steer share. For example, 0.8 - 0.6 = 0.2, so tMotor is 2
        // and the motor is 2/7*1.5, about 0.43.
        float num = relativeWaypointPosition.z / relativeWaypointPosition.magnitude - Mathf.Abs(inputSteer);
        inputTorque = (float)num;
        float tMotor = inputTorque * 10f;
        tMotor = Mathf.Clamp(tMotor, 1f, maxMotorIndex);
        if (m_state != eAIState.state_replaying) {
            updateMotor(0.142857149f * tMotor);
        }
        // Outside the replay-driven states: small steer gives normal grip with no brake; below
        // speed 5 the motor scales with steer; otherwise it brakes and gives drift grip and a
        // reduced motor.
        if (m_state != eAIState.state_replaying && m_state != eAIState.state_replaystuck && m_state != eAIState.state_replaying_evade ) {
            if (Mathf.Abs(inputSteer) < edgeSteeringValue) {
                wheelGrip = CONST.WHEEL_GRIP;
                updateBreak(false);
            } else if (mySpeed < 5f) {
                updateBreak(false);
                updateMotor(0.142857149f * maxMotorIndex * Mathf.Abs(inputSteer));
            } else {
                updateBreak(true);
                updateMotor(0.142857149f * tMotor * Mathf.Abs(inputSteer) * ondriftSpeedFactor);
                wheelGrip = CONST.WHEEL_GRIP * wheelGripFactor * Mathf.Abs(inputSteer);
            }
        }
        // Checkpoints wrap back to index 0 after the last one.
        if (relativeWaypointPosition.magnitude < checkPointChangeOver) {
            pathIndex++;
            if (pathIndex >= aiPath.checkPoints.Count) {
                pathIndex = 0;
            }
            currentCP = aiPath.checkPoints[pathIndex];
            interpolatedPoint = currentCP.transform.position;
        }
    }
    /// <summary>
    /// Linear scan for the closest checkpoint; on a tie the first one wins. With no path it returns
    /// the car's own transform and leaves currentCP unchanged.
    /// </summary>
    public Transform GetNearestPoint() {
        Transform result = transform;
        if (aiPath != null) {
            int num = 0;
            float num2 = float.PositiveInfinity;
            foreach (CheckPoint current in aiPath.checkPoints) {
                num++;
                float num3 = Vector3.Distance(transform.position, current.transform.position);
                if (num2 > num3) {
                    pathIndex = num;
                    num2 = num3;
                    result = current.transform;
                    currentCP = current;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Linearly interpolates between the score events around the playback time. Events at 10 s and
    /// 14 s with scores 100 and 300 give 150 at 11 s. It returns 0 past the last event or with
    /// fewer than two events.
    /// </summary>
    private long GetFakeInterpScore() {
        if (!crossedFinish) {
            for (int i = 1; i < arScoreTimes.Count; i++) {
                if (arScoreTimes[i].time > m_replayer.GetReplayPlaybackTime()) {
                    float localNorm = (m_replayer.GetReplayPlaybackTime() - arScoreTimes[i-1].time)/(arScoreTimes[i].time - arScoreTimes[i - 1].time);
                    lastFakeScore = (long)(localNorm * arScoreTimes[i].score + (1 - localNorm) * arScoreTimes[i - 1].score);
                    return lastFakeScore;
                }
            }
        } else {
            return lastFakeScore;
        }
        return 0;
    }
    /// <summary>
    /// Last recorded snapshot score times the difficulty multiplier; 0 when the replayer reference
    /// is missing or destroyed.
    /// </summary>
    public long GetFinalReplayerTotalScore()
    {
        if (m_replayer)
        {
            return (long)(m_replayer.GetLastPlaybackSnapshot().score * GAME_SETTINGS.GetAiCarScoreMultiplier(CONST.TRACK_TYPE, m_difficulty));
        }else{
            return 0;
        }
    }
    /// <summary>
    /// Moving more than m_stuckResetDist from the anchor resets the anchor and the counter. Staying
    /// within it for more than m_stuckCounterMax seconds returns true once and resets the counter.
    /// </summary>
    private bool IsStuck() {
        if (crossedFinish) {
            return false;
        }
        if (Vector3.Distance(this.m_stuckPosition, transform.position) > m_stuckResetDist) {
            this.m_stuckCounter = 0f;
            this.m_stuckPosition = transform.position;
        } else {
            this.m_stuckCounter += Time.deltaTime;
            if (this.m_stuckCounter > this.m_stuckCounterMax) {
                this.m_stuckCounter = 0f;
                return true;
            }
        }
        return false;
    }
    // Calculates the throttle value from the speed goal
    private float calcEnginePath() {
        float val = 0f;
        speedCurrent = Mathf.SmoothDamp(this.speedCurrent, m_speedGoal, ref val, speedAccel);
        return speedCurrent * speedMax;
    }
    protected override float calcEngine() {
        // speedLast is saved first. Only FindPath makes throttle; every other state returns 0.
        speedLast = speedCurrent;
        switch (this.m_stuckState) {
            case eAIStuckState.FindPath: {
                return calcEnginePath();
            }
        }
        return 0f;
    }
    /// <summary>
    /// A higher recorded score updates the HUD and resets the stall timer. During the morph the
    /// rotation blends from the captured start toward the recorded one. Subtracting the shrinking
    /// lerpOffset moves the car from the start-of-morph position toward the recorded path, when the
    /// transform sits on the recorded position.
    /// </summary>
    public override void OnReplayUpdate(long score) {
        if (score > lastScoreUpdate) {
            hudController.OpponentScoreText.Text = ( (long)( score * GAME_SETTINGS.GetAiCarScoreMultiplier( CONST.TRACK_TYPE, m_difficulty ) ) ).ToString("N0");
            lastScoreUpdate = score;
            lastScoreUpdateTime = Time.time;
            doUpdateOnSlowDrift = false;
        }
        // Apply the flying replay mode
        if (m_state == eAIState.state_morphreplay) {
            base.transform.rotation = Quaternion.Lerp(lerpAngle, m_replayer.GetCurrentPlaybackSnapshotRotation(true), Mathf.Clamp01(lerpTime));
            // Lerping by the growing lerpTime on every call makes the offset shrink faster as the
            // morph goes on.
            lerpOffset = Vector3.Lerp(lerpOffset, Vector3.zero, lerpTime);
            base.transform.position -= lerpOffset;
        }
    }

    /// <summary>
    /// Zeroes all motion values and locks the end state, which LateUpdate then limits to effects.
    /// </summary>
    public override void OnReplayEnd() {
        this.MySpeed = 0f;
        this.speedCurrent = 0f;
        this.speedLast = 0f;
        this.Steer = 0f;
        this.slideSpeed = 0f;

        m_state = eAIState.state_end;
        m_stuckState = eAIStuckState.None;
    }
    public override void OnBackfireAudio() {
        // No backfire while reversing or evading, or when quality settings turn it off.
        if (m_state != eAIState.state_replaying_evade && m_state != eAIState.state_replaystuck && QUALITY_SPECS.HasBackfire() && backfireController != null) {
            backfireController.DoBackfire();
        }
    }
    public override void OnTriggerEnter(Collider other) {
        base.OnTriggerEnter(other);
        // Layer 21 is checkpoints. A completed lap gives heavy angular drag and light drag, stops
        // playback, and freezes the score through crossedFinish.
        if (m_gameController.GameCurrentState == GameState.GameRunning && other.gameObject.layer == 21/*checkpoint*/) {
            if (IsLapComplete(other.gameObject)) {
                Debug.Log("AI Ended race!");
                rigidbody.drag = 0.5f;
                rigidbody.angularDrag = 500f;
                m_replayer.stopPlayBack();
                crossedFinish = true;
            }
        }
    }
    public override eCarDriver GetDriver() {
        return eCarDriver.ai;
    }
}
/// <summary>
/// Holds a checkpoint list. BuildAIPath stores the given list object itself, so later changes to
/// that list show up here.
/// </summary>
public class AIPath : MonoBehaviour {
    public List<CheckPoint> checkPoints;
    public AIPath() {
    }
    public void BuildAIPath(List<CheckPoint> source) {
        this.checkPoints = source;
    }
}
/// <summary>
/// Keeps one shared instance: Awake destroys the GameObject of any later copy. AddNewAIPath adds an
/// AIPath component per list. GetAIPath ignores the car and returns the first path, so it throws if
/// no path was added.
/// </summary>
public class AIPathController : MonoBehaviour {
    private ArrayList aiPathList = new ArrayList();
    private static AIPathController instance = null;
    public AIPathController() {
    }
    public static AIPathController GetInstance() {
        return AIPathController.instance;
    }
    private void Awake() {
        if (AIPathController.instance == null) {
            AIPathController.instance = this;
        } else {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    public void AddNewAIPath(List<CheckPoint> sources) {
        AIPath aIPath = (AIPath)base.gameObject.AddComponent("AIPath");
        aIPath.BuildAIPath(sources);
        this.aiPathList.Add(aIPath);
    }
    public AIPath GetAIPath(Transform aiCar) {
        return this.aiPathList[0] as AIPath;
    }
}
