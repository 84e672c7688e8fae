/*
 * Records a car's transform, rigidbody motion and drive values into a fixed-size snapshot array,
 * and plays such a replay back onto the same GameObject. While recording, FixedUpdate stores one
 * snapshot every c_updateSkip physics steps. During playback, Update advances a clock, maps it to
 * a fractional snapshot index and blends neighbouring snapshots with slerp, lerp and a four-point
 * Hermite spline. The state field gates both loops: recording needs startRecording, and playback
 * needs a replay loaded by ReadReplay or ReplayTutorial followed by startPlayback. Bumper damage
 * changes are kept as four index-stamped events next to the snapshots and are re-applied once
 * playback reaches them. Replays are written to disk as XML and cleared from memory when playback
 * ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One bumper damage change: the snapshot count at which it was first seen while recording, and the
/// state to restore. A snapIdx of -1 marks a slot that is empty or already replayed.
/// </summary>
public class bumperBreakEvent
{
    public int      snapIdx;        /*Snap idx in replay, at which bumper state was played*/
    public eBumperState bumperState;    /*What was current bumper state*/ 
}

/// <summary>
/// Fixed-capacity replay buffer. Only the first m_nbSnaps entries are valid; the remaining MAXSNAP
/// slots stay unused or null.
/// </summary>
[System.Serializable]
public class Replay
{
    public int          m_nbSnaps = 0;                          /*How many snaps were recorded*/
    public snapShot[]   m_arSnapshots = new snapShot[Recorder.MAXSNAP];     /*Snapshots with car position, velocity, speed, etc..*/
}

public class Recorder : MonoBehaviour
{

    public const int c_updateSkip = 20;                                         //update every 20 fixedUpdate 


    /// <summary>
    /// Capacity used whenever a Replay is constructed. Because it is static rather than const,
    /// changing it affects only Replays created afterwards. At a 0.02 s physics step and one
    /// snapshot per 20 steps, 4096 snapshots cover about 1638 seconds.
    /// </summary>
    public static int MAXSNAP = 4096;                                           //max snaps number 

    public eRecorderState   State { get { return m_state; } }                   //Recorder state
    public Replay           CurrentReplay { get { return m_currentReplay; } }   //Current replay (playback or AI)
    /// <summary>
    /// Each snapshot stands for c_updateSkip fixed steps, so 100 snapshots at a 0.02 s step give
    /// 100 * 20 * 0.02 = 40 seconds. Playback ends when the playback clock reaches this value.
    /// </summary>
    public float            TotalRecordTime     //Get total record time
    {
        get { return m_currentReplay.m_nbSnaps * c_updateSkip * Time.fixedDeltaTime; }
    }
    public bool UseFixedUpdateMultiplier { set { m_useFixedUpdateMultiplier = value; } }    //Use multiplier for fixed updated (that runs at 50 f/s)

    public bool CanApplyVelocity {set { m_canApplyVelocity = value;}}

    //variables
    private Replay m_currentReplay = new Replay();      //The whole recorded replet

    private eRecorderState    m_state = eRecorderState.state_none;      //State of recorder

    private carBase     m_carRef;               //Reference to car
    /// <summary>
    /// Reset by startPlayback, and set from a snapshot index by startPlayAtIndex and
    /// AdjustSnapshotIndexToPosition.
    /// </summary>
    private float       m_playbackTimeSum = 0;      //summed dT time for replay interpolation, in playback

    /// <summary>
    /// Counts FixedUpdate calls while recording; a snapshot is stored each time the count reaches a
    /// multiple of c_updateSkip.
    /// </summary>
    private int             m_nbUpdate = 0;

    /// <summary>
    /// Scales how fast the playback clock advances, and also the replayed velocities and speeds.
    /// Values of zero or below cannot move the clock under zero, because Update clamps it.
    /// </summary>
    public  float           m_timeMult = 1f;        //Time multiplier in playback (2x, 0.5x, etc...)
    private int             m_snapIdx = 0;      //Current time snapshot

    /*Bumper events playback*/
    private bumperBreakEvent[] m_arBumperEvents = new bumperBreakEvent[4];
    

    /// <summary>
    /// Ensures EndOfReplay sends the Skip message only once per playback; startPlayback clears it.
    /// </summary>
    private bool            m_isSkiped = false;     //Is this replay skipped? i.e. OK/Apply button pressed

    /// <summary>
    /// When set, Update multiplies elapsed frame time by CONST.FIXED_UPDATE_RATIO in addition to
    /// m_timeMult.
    /// </summary>
    private bool            m_useFixedUpdateMultiplier = false;     //Should approximately times 2 to match real time
    /// <summary>
    /// Motor speed written during the previous playback frame. It is fed to SpeedLast and compared
    /// with the new speed to decide whether to play the turbo sound.
    /// </summary>
    private float           m_lastMotorSpeed = 0f;
    /// <summary>
    /// When false, playback zeroes the rigidbody velocities instead of applying the recorded ones.
    /// </summary>
    private bool            m_canApplyVelocity = true;

    /*
     * Write replay: the recorded snapshots as a replay file named after the final score, read back later by REPLAYS
     */
    public void WriteReplay()
    {
        // Only the first m_nbSnaps entries are copied, so unused slots of the fixed array never
        // reach the file.
        ReplayXML writeReplay = new ReplayXML();
        for (int i = 0; i < m_currentReplay.m_nbSnaps; i++)
        {
            writeReplay.m_arSnapshots.Add(m_currentReplay.m_arSnapshots[i]);
        }

        // The file name uses the score of the final snapshot, or 0 when nothing was recorded.
        long score = m_currentReplay.m_nbSnaps > 0 ? GetLastPlaybackSnapshot().score : 0;
        string path = REPLAYS.GetWriteReplayName(eReplayType.Leader, score);
        // Creates the target folder if needed; FileMode.Create then replaces any existing file
        // with the same name.
        Directory.CreateDirectory(Path.GetDirectoryName(path));

        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            new XmlSerializer(typeof(ReplayXML)).Serialize(stream, writeReplay);
        }
        Debug.Log("Replay written: " + path);
    }

    /*
     * Read replay from local file/VX/server 
     */
    public void ReadReplay()
    {
        // REPLAYS fills m_currentReplay through the ref argument. Only on success does the
        // recorder switch to playing, so Update begins interpolating on the next frame.
        if (REPLAYS.ReadReplay(ref m_currentReplay, GAME_SETTINGS.GameDifficulty, eReplayType.Leader, CONST.TRACK_TYPE))
        {
            m_state = eRecorderState.state_playing;
        }
        else
        {
         
            Debug.LogError("Replay not found! Check in REPLAYS for errors!", gameObject);
            // On failure the recorder stays idle, so Update does not try to play the replay.
            m_state = eRecorderState.state_none;
        }
    }

    public void ReplayTutorial()
    {
        // Same flow as ReadReplay, but loads the tutorial replay into the same buffer.
        if (REPLAYS.ReplayTutorialReplay(ref m_currentReplay))
        {
            m_state = eRecorderState.state_playing;
        } else
        {
            Debug.LogError("Replay not found! Check in REPLAYS for errors!", gameObject);
            m_state = eRecorderState.state_none;
        }
    }

    /*
     * Skip idle frames
     */
    public void SkipIdleFrames()
    {
        
    }

    /*
     * Start to record car positions
     */
    public void startRecording()
    {
        // Recording starts over: the snapshot count and step counter are reset, so earlier
        // snapshots are overwritten from index 0.
        m_snapIdx = 0;
        m_currentReplay.m_nbSnaps = 0;
        m_nbUpdate = 0;

        m_state = eRecorderState.state_recording;
    }

    /*
     * Record can be also when paused
     */
    public void resumeRecording()
    {
        // Unlike startRecording, this keeps m_nbSnaps, so new snapshots are appended after those
        // already stored.
        m_snapIdx = 0;
        m_nbUpdate = 0;

        m_state = eRecorderState.state_recording;
    }

    /*
     * Stops recording player car
     */
    public void stopRecording()
    {

        //if debuging, write the replay
        if (CHEATS.s_debugMode == eDebugMode.RecordingAI)
        {
            // Only in the AI recording debug mode is the take saved to disk; otherwise it stays in
            // memory.
            WriteReplay();
        }

        m_state = eRecorderState.state_none;

    }


    public void pause()
    {
        // While paused, neither FixedUpdate nor Update touches the car, since each acts only on
        // the recording or playing state.
        m_state = eRecorderState.state_paused;
    }

    /*
     * Resume replay
     */
    public void resumePause()
    {
        // Returns only to playback; a paused recording has to be continued with resumeRecording
        // instead.
        if (m_state == eRecorderState.state_paused)
        {
            m_state = eRecorderState.state_playing;
        }
    }

    /*
     * Play replay at index
     */
    public void startPlayAtIndex(int index)
    {
        m_snapIdx = index;
        // Moves the playback clock to the start of that snapshot: index 50 at a 0.02 s step gives
        // 50 * 0.02 * 20 = 20 seconds.
        m_playbackTimeSum = m_snapIdx * Time.fixedDeltaTime*20;
        m_state = eRecorderState.state_playing;
    }

    /*
     * Start replay playback
     */
    public void startPlayback()
    {

        // Clearing the skip flag lets EndOfReplay notify the end-of-replay controller again for
        // this playback.
        m_isSkiped      = false;
        m_snapIdx       = 0;
        m_nbUpdate      = 0;
        m_playbackTimeSum = 0;
        m_state         = eRecorderState.state_playing;

    }


    /*
     * Stops replay playback
     */
    public void stopPlayBack()
    {
        m_state = eRecorderState.state_none;
        // Drops the snapshots, so a replay must be loaded again before it can be played.
        ClearSnapshots();
    }

    /*
     * On start get carBase
     */
    void Start()
    {
        // The car component must sit on the same GameObject; playback and GetSnapshot read and
        // write it throughout.
        m_carRef = gameObject.GetComponent<carBase>();

        /*Init bumper events array*/
        for (int i = 0;i < 4;i++)
        {
            // Each slot starts empty with index -1, so playback ignores it until recording stores
            // a change.
            m_arBumperEvents[i] = new bumperBreakEvent();
            m_arBumperEvents[i].bumperState = eBumperState.None;
            m_arBumperEvents[i].snapIdx = -1;
        }

    }

    /*
     * Creates snapshots of player/AI card
     */
    void FixedUpdate()
    {
        //no update if game is paused!
        if (Time.timeScale == 0)
        {
            return;
        }

        switch (m_state)
        {
            case eRecorderState.state_recording:

                //update every fixedUpdate call (+20x)
                if ((++m_nbUpdate % c_updateSkip) == 0 && m_currentReplay.m_nbSnaps < MAXSNAP)
                {

                    // The pre-increment runs on every recording step, so snapshots are taken on
                    // steps 20, 40, 60 and so on; once MAXSNAP snapshots exist, no more are added.
                    // Bumper slots are fixed by position and damage kind: 0 is front damaged, 1
                    // front broken, 2 rear damaged and 3 rear broken.
                    if (QUALITY_SPECS.HasDynamicBumpers())
                    {
                        /*Check bumper state? If changed store the snapshot index of recording - the Hermite spline interpolat thru time, 
                         * so the timing for breaking events is not 100% accurate. For original game was this enough, so no worries.
                         */

                        switch (m_carRef.frontBumper.State)
                        {

                            case eBumperState.DamagedLeft:
                            case eBumperState.DamagedRight:
                                // A slot is stamped only when its stored state differs from the
                                // current one, so it keeps the index of the first snapshot showing
                                // that damage. That index equals the position of the snapshot
                                // about to be stored below.
                                if (m_arBumperEvents[0].bumperState != m_carRef.frontBumper.State)
                                {
                                    m_arBumperEvents[0].bumperState = m_carRef.frontBumper.State;
                                    m_arBumperEvents[0].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            break;


                            case eBumperState.Broken:
                                if (m_arBumperEvents[1].bumperState != m_carRef.frontBumper.State)
                                {
                                    m_arBumperEvents[1].bumperState = m_carRef.frontBumper.State;
                                    m_arBumperEvents[1].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            break;


                        }

                        // The rear bumper uses slots 2 and 3 under the same rule.
                        switch (m_carRef.rearBumper.State)
                        {
                            case eBumperState.DamagedLeft:
                            case eBumperState.DamagedRight:
                                if (m_arBumperEvents[2].bumperState != m_carRef.rearBumper.State)
                                {
                                    m_arBumperEvents[2].bumperState = m_carRef.rearBumper.State;
                                    m_arBumperEvents[2].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                            break;

                            case eBumperState.Broken:
                                if (m_arBumperEvents[3].bumperState != m_carRef.rearBumper.State)
                                {
                                    m_arBumperEvents[3].bumperState = m_carRef.rearBumper.State;
                                    m_arBumperEvents[3].snapIdx = m_currentReplay.m_nbSnaps;
                                }
                                break;
                        }
                        
                    }

                    // GetSnapshot returns null when no car component was found; in that case a
                    // null entry is stored and still counted.
                    m_currentReplay.m_arSnapshots[m_currentReplay.m_nbSnaps] = GetSnapshot();
                    m_currentReplay.m_nbSnaps++;
                }

                //notification that counter is too small
                if(CHEATS.s_debugMode == eDebugMode.RecordingAI)
                {
                    // Reached only in the AI recording debug mode. Once the buffer is full, this
                    // logs on every fixed step.
                    if (m_currentReplay.m_nbSnaps >= MAXSNAP)
                    {
                        Debug.LogError("Maximum amount if replay snapshots has been reached. Please allocate more memory for MAXSNAP constant!", this.gameObject);
                    }
                }


            break;

        }
    }

    /*
     * Get playback time
     */
    public float GetReplayPlaybackTime()
    {
        // Seconds of replay elapsed, already scaled by m_timeMult and, when enabled, the
        // fixed-update ratio.
        return m_playbackTimeSum;
    }

    /*
     * Get all leader replay scores...so value can be entered and replay can be started where leader subtotal is displayed.
     */
    public List<ScoreTime> GetAllPlaybackScores()
    {
        //allocate list
        List<ScoreTime> list = new List<ScoreTime>();
        
        // Starting from -1 means the first snapshot always produces an entry unless its own score
        // is -1.
        long lastScoreValue = -1;
        for (int i=0;i<m_currentReplay.m_nbSnaps;i++)
        {

            if (m_currentReplay.m_arSnapshots[i].score != lastScoreValue)
            {
                ScoreTime s = new ScoreTime();
                s.score = m_currentReplay.m_arSnapshots[i].score;
                // Entry time is the snapshot's start in recorded time. With scores 0, 0, 50, 50,
                // 120 and a 0.02 s step, the list is 0 at 0 s, 50 at 0.8 s and 120 at 1.6 s.
                s.time = i*c_updateSkip * Time.fixedDeltaTime;
                lastScoreValue = s.score;
                list.Add(s);
            }

        }


        return list;
    }

    /*
     * Is close to replay playback end
     */
    public bool IsCloseToEnd()
    {
        // True for the last three snapshot indices: with 100 snapshots, indices 97 to 99.
        return (m_snapIdx > (m_currentReplay.m_nbSnaps - 4));
    }

    /*
     * Get current snap index
     */
    public int GetCurrentSnapIndex()
    {
        return m_snapIdx;
    }

    /*
     * Get total record time
     */
    float GetTotalPlaybackRecordTime()
    {
        // Same value as TotalRecordTime.
        return m_currentReplay.m_nbSnaps * c_updateSkip * Time.fixedDeltaTime;
    }

    /*
     * Get current playback norm. total snap interpolation value
     */
    float GetPlaybackSnapInterpolation()
    {
        float playbackRecordTime = GetTotalPlaybackRecordTime();                                            //total playback record time
        // Dividing by the total and multiplying by the count reduces to m_playbackTimeSum /
        // (c_updateSkip * Time.fixedDeltaTime). For example, 1.3 s at a 0.02 s step gives 3.25, a
        // quarter of the way from snapshot 3 to snapshot 4.
        float playbackTimeNorm = m_playbackTimeSum / playbackRecordTime;                                //normalized current playback time
        float currentSnapInterpolate = playbackTimeNorm * m_currentReplay.m_nbSnaps;                    //interpolated value between snapshots
        return currentSnapInterpolate;
    }


    /*
     * Gets vector3 extrapolated from all snapshot positions, based on current playback time
     */
    public Vector3 GetPositionAtCurrentPlaytime()
    {
        // The integer part picks the segment's first snapshot and the fraction is the spline
        // parameter, so the result lies between those two snapshots. m_snapIdx is left unchanged.
        float currentSnapInterpolate    = GetPlaybackSnapInterpolation();                                  
        int index                       = (int)currentSnapInterpolate;                  
        float tNorm                     = currentSnapInterpolate - index;          
        return GetCubicHermiteSpline(index, tNorm, eHermiteType.position);
        
    }

    /*
     * Apply snapshot to car
     */
    public void ApplySnap(int snapIdx)
    {
        // Places the car exactly on one snapshot with no interpolation, unlike Update.
        gameObject.transform.rotation = m_currentReplay.m_arSnapshots[snapIdx].rot();
        gameObject.transform.position = m_currentReplay.m_arSnapshots[snapIdx].pos();

        if (gameObject.rigidbody != null)
        {
            if (m_canApplyVelocity)
            {
                // Recorded velocities are applied unscaled here, whereas Update multiplies them by
                // m_timeMult.
                gameObject.rigidbody.velocity = m_currentReplay.m_arSnapshots[snapIdx].vel();
                gameObject.rigidbody.angularVelocity = m_currentReplay.m_arSnapshots[snapIdx].avel();
            }else
            {
                gameObject.rigidbody.velocity = Vector3.zero;
                gameObject.rigidbody.angularVelocity = Vector3.zero;
            }
        }

        

        // Setting SpeedLast equal to SpeedCurrent leaves no difference between the previous and
        // current motor speed after the jump.
        m_carRef.SpeedLast = m_currentReplay.m_arSnapshots[snapIdx].motorSpeed;

        m_carRef.SpeedCurrent = m_currentReplay.m_arSnapshots[snapIdx].motorSpeed;
        m_carRef.MySpeed = m_currentReplay.m_arSnapshots[snapIdx].carSpeed;
        m_carRef.SlideSpeed = m_currentReplay.m_arSnapshots[snapIdx].slideSpeed;
        m_carRef.Steer = m_currentReplay.m_arSnapshots[snapIdx].steer;
        m_carRef.GearCurrent = m_currentReplay.m_arSnapshots[snapIdx].gear;

        // The HUD point total is overwritten with the snapshot's score.
        m_carRef.hudController.ComboController.TotalPoints = m_currentReplay.m_arSnapshots[snapIdx].score;
        
    }

    /*
     * Get car data from snapshots array
     */
    public void Update()
    {
        //no update if game is paused!
        if (Time.timeScale == 0)
        {
            return;
        }

        switch (m_state)
        {
            case eRecorderState.state_playing:

                // Read before the clock advances, and used as this frame's end limit.
                float totalPlaybackRecordTime = TotalRecordTime;                                            //total playback record time

                if(m_useFixedUpdateMultiplier)
                {
                    // Elapsed frame time is scaled by the playback multiplier and, when enabled,
                    // by the fixed-update ratio before being added to the clock.
                    m_playbackTimeSum += Time.deltaTime * m_timeMult  * CONST.FIXED_UPDATE_RATIO;
                } else
                {
                    m_playbackTimeSum += Time.deltaTime * m_timeMult;                                  //time adding, for x2 and other timings
                }
                
                m_playbackTimeSum = Mathf.Max(0, m_playbackTimeSum);                                        //no negative playback time

                //time out of recorded range, end of replay
                if (m_playbackTimeSum >= totalPlaybackRecordTime)
                {
                    // Returns right after EndOfReplay because the snapshots have been cleared and
                    // must not be indexed.
                    EndOfReplay();
                    return;
                }

                float playbackTimeNorm = m_playbackTimeSum / totalPlaybackRecordTime;                                //normalized current playback time
                float currentSnapInterpolate = playbackTimeNorm * m_currentReplay.m_nbSnaps;                    //interpolated value between snapshots
                m_snapIdx = (int)(currentSnapInterpolate);                  //lower time index, used for interpolation - Hermite doesn't need higher index
                currentSnapInterpolate -= m_snapIdx;                        //norm. value between t0 and t1

                // Everything below reads snapshot m_snapIdx + 1. The last snapshot therefore has
                // no segment to interpolate and ends the replay instead.
                if (m_snapIdx < m_currentReplay.m_nbSnaps-1)                //at the end of recording do not use interpolated car values
                {

                    //spherical interpolation of rotation 
                    gameObject.transform.rotation = Quaternion.Slerp(m_currentReplay.m_arSnapshots[m_snapIdx].rot(), m_currentReplay.m_arSnapshots[m_snapIdx + 1].rot(), currentSnapInterpolate);
                    // Rotation is slerped between two snapshots, while position uses the
                    // four-point spline, which also reads the snapshots before and after the
                    // segment, clamped at the ends.
                    gameObject.transform.position = GetCubicHermiteSpline(m_snapIdx, currentSnapInterpolate, eHermiteType.position);

                    // Velocities are written only for non-kinematic bodies and are multiplied by
                    // m_timeMult, so at 2x playback the body carries twice the recorded velocity.
                    if (gameObject.rigidbody != null && !gameObject.rigidbody.isKinematic)
                    {
                        if (m_canApplyVelocity)
                        {
                            gameObject.rigidbody.velocity = GetCubicHermiteSpline(m_snapIdx, currentSnapInterpolate, eHermiteType.velocity) * m_timeMult;
                            gameObject.rigidbody.angularVelocity = GetCubicHermiteSpline(m_snapIdx, currentSnapInterpolate, eHermiteType.angular_velocity) * m_timeMult;
                        }else
                        {
                            gameObject.rigidbody.velocity = Vector3.zero;
                            gameObject.rigidbody.angularVelocity = Vector3.zero;
                        }
                    }

                    // -- Motor State
                    m_carRef.SpeedLast = m_lastMotorSpeed;
                    // Speeds are interpolated linearly and scaled by m_timeMult; steering below is
                    // interpolated but not scaled.
                    m_carRef.SpeedCurrent = Mathf.Lerp(m_currentReplay.m_arSnapshots[m_snapIdx].motorSpeed, m_currentReplay.m_arSnapshots[m_snapIdx + 1].motorSpeed, currentSnapInterpolate)*m_timeMult;
                    m_carRef.MySpeed = Mathf.Lerp(m_currentReplay.m_arSnapshots[m_snapIdx].carSpeed, m_currentReplay.m_arSnapshots[m_snapIdx + 1].carSpeed, currentSnapInterpolate) * m_timeMult;
                    m_carRef.SlideSpeed = Mathf.Lerp(m_currentReplay.m_arSnapshots[m_snapIdx].slideSpeed, m_currentReplay.m_arSnapshots[m_snapIdx + 1].slideSpeed, currentSnapInterpolate) * m_timeMult;
                    m_carRef.Steer = Mathf.Lerp(m_currentReplay.m_arSnapshots[m_snapIdx].steer, m_currentReplay.m_arSnapshots[m_snapIdx + 1].steer, currentSnapInterpolate);


                    // Score comes from the lower snapshot without interpolation.
                    m_carRef.OnReplayUpdate(m_currentReplay.m_arSnapshots[m_snapIdx].score);

                    //sound
                    {
                        // Gear also comes from the lower snapshot. Any gear change plays the shift
                        // sound; an upshift while motor speed is higher than last frame's also
                        // plays the turbo sound.
                        int oldGear = m_carRef.GearCurrent;
                        m_carRef.GearCurrent = m_currentReplay.m_arSnapshots[m_snapIdx].gear;

                        if (oldGear != m_carRef.GearCurrent)
                        {
                            
                            m_carRef.carSounds.PlayGearUp();

                            if (m_carRef.SpeedCurrent > m_lastMotorSpeed)
                            {
                                if (oldGear < m_carRef.GearCurrent)
                                {
                                    m_carRef.carSounds.PlayDelayedTurbo();
                                }

                            }
                        }
                        // Stored after the comparison, so the next frame compares against this
                        // frame's speed.
                        m_lastMotorSpeed = m_carRef.SpeedCurrent;

                        //brake/reverse lights
                        if (m_carRef.GearCurrent == -1)
                        {
                            // Gear -1 turns on the brake light; the reverse light additionally
                            // requires IsCarReverse(-0.5f) to hold.
                            m_carRef.ActiveBrakeLight(true);
                            if( m_carRef.IsCarReverse(-0.5f))
                            {
                                m_carRef.ActiveReverseLight(true);
                            }

                        } else {
                            // Any other gear turns both lights off.
                            m_carRef.ActiveBrakeLight(false);
                            m_carRef.ActiveReverseLight(false);
                        }

                    }



                    //bumper Checks
                    if(QUALITY_SPECS.HasDynamicBumpers())
                    {
                        // Slots 0 and 1 target the front bumper and slots 2 and 3 the rear. An
                        // event fires once the playback index reaches its stamped snapshot.
                        for(int i=0;i<4; i++)
                        {
                            if(m_arBumperEvents[i].snapIdx != -1)
                            {
                                if(m_arBumperEvents[i].snapIdx <= m_snapIdx)
                                {
                                    if(i < 2)
                                    {
                                        if(m_carRef.frontBumper.State != m_arBumperEvents[i].bumperState)
                                        {
                                            m_carRef.frontBumper.State = m_arBumperEvents[i].bumperState; //concurrency issue. Must be atomic set, do not use function calls to set bumpers.
                                        }
                                    }else
                                    {
                                        if (m_carRef.rearBumper.State != m_arBumperEvents[i].bumperState)
                                        {
                                            m_carRef.rearBumper.State = m_arBumperEvents[i].bumperState; //concurrency issue. Must be atomic set, do not use function calls to set bumpers.
                                        }
                                    }

                                    // Marking the slot -1 keeps the event from being applied again
                                    // on later frames.
                                    m_arBumperEvents[i].snapIdx = -1;
                                }
                            }
                        }
                    }

                    // Wheels are refreshed after all of this frame's car values are set.
                    m_carRef.UpdateWheels();
                    
                }else
                {

                    // Reached when the index sits on the last snapshot.
                    EndOfReplay();
                }

            break;

        }
    }

    /*
     * End of replay. Restart? Skip?
     */
    public void EndOfReplay()
    {

            //skip replay
            EndOfReplay replayController = (EndOfReplay)FindObjectOfType(typeof(EndOfReplay));
            

            // State is cleared first, so neither loop acts on this recorder afterwards, even when
            // no end-of-replay controller exists.
            m_state = eRecorderState.state_none;


            if(replayController != null)
            {
                // The flag keeps Skip from being sent twice in one playback. SendMessage invokes
                // any method named Skip on scripts of the controller's GameObject.
                if (m_isSkiped == false)
                {
                    m_isSkiped = true;
                    replayController.SendMessage("Skip");
                }


            }


        // The car is told the replay ended before the snapshot data is discarded.
        m_carRef.OnReplayEnd();
        ClearSnapshots();

    }

    /*
     * Return first player snapshot
     */
    public snapShot GetFirstPlaybackSnapshot()
    {
        // Reads slot 0 regardless of m_nbSnaps, so the result is only meaningful after a replay is
        // loaded or recorded.
        return m_currentReplay.m_arSnapshots[0];
    }

    /*
     * Return last player snapshot
     */
    public snapShot GetLastPlaybackSnapshot()
    {
        // Index m_nbSnaps-1 requires at least one snapshot; WriteReplay checks the count before
        // calling this.
        return m_currentReplay.m_arSnapshots[m_currentReplay.m_nbSnaps-1];
    }

    /*
     * Get current snapshot rotation
     */
    public Quaternion GetCurrentPlaybackSnapshotRotation(bool isInterpolated)
    {
        if(m_currentReplay != null)
        {
            if(m_currentReplay.m_nbSnaps > 0)
            {
                if (isInterpolated)
                {
                    // Interpolated mode follows the playback clock, like
                    // GetPositionAtCurrentPlaytime. The other mode returns the rotation at the
                    // current integer snapshot index.
                    float currentSnapInterpolate = GetPlaybackSnapInterpolation();
                    int index = (int)currentSnapInterpolate;
                    currentSnapInterpolate -= index;
                    return Quaternion.Slerp(m_currentReplay.m_arSnapshots[index].rot(), m_currentReplay.m_arSnapshots[index+1].rot(),currentSnapInterpolate);
                }else
                {
                    return m_currentReplay.m_arSnapshots[m_snapIdx].rot();
                }
                
                
            }
        }

        return Quaternion.identity;
    }

  
    /*
     * Get position of snapshot at index
     */
    public Vector3 GetPlaybackSnapshotPosition(int index)
    {
        // Returns Vector3.zero only when no replay exists or it holds no snapshots.
        if (m_currentReplay != null)
        {
            if(m_currentReplay.m_nbSnaps > 0)
            {
                return m_currentReplay.m_arSnapshots[index].pos();
            }
        }

        return Vector3.zero;
    }

    /*
     * Get snapshot position w/ offset from current one
     */
    public Vector3 GetOffsetPlaybackSnapshotPosition(int offset)
    {
        if(m_currentReplay != null)
        {
            if(m_currentReplay.m_nbSnaps > 0)
            {
                // The offset index is clamped into the stored range, so asking for +2 on the last
                // snapshot returns the last position.
                int idx = Mathf.Clamp(m_snapIdx + offset, 0, m_currentReplay.m_nbSnaps-1);
                return GetPlaybackSnapshotPosition(idx);
            }
        }

        return Vector3.zero;
    }

    /*
     * Get playback speed 
     */
    public float GetPlaybackSpeed()
    {
        // Reports the recorded car speed of the current snapshot, not scaled by m_timeMult, and 0
        // on the last snapshot.
        if (m_snapIdx < m_currentReplay.m_nbSnaps-1)
        {
           return m_currentReplay.m_arSnapshots[m_snapIdx].carSpeed;
        }
        return 0;
    }

    /*
     * Get current playback vector
     */
    public Vector3 GetPlaybackDirection()
    {
        // Unit vector from the current snapshot toward the next; zero within the last two
        // snapshots.
        if(m_snapIdx < (m_currentReplay.m_nbSnaps-2))
        {
            return (GetOffsetPlaybackSnapshotPosition(1) - GetOffsetPlaybackSnapshotPosition(0)).normalized;
        }

        return Vector3.zero;
    }


    /*
     * Adjust snapshot index, set when collision with AI car is detected, to fit playback with 2-cars
     */
    public void AdjustSnapshotIndexToPosition(Vector3 pos, float timeDeltaNorm)
    {
        // Compares the given position with the recorded positions two snapshots back, at the
        // current index and two ahead. The index then steps one snapshot toward whichever of those
        // is closer.
        Vector3 offset0 = GetOffsetPlaybackSnapshotPosition(0);
        Vector3 offset2 = GetOffsetPlaybackSnapshotPosition(2);
        Vector3 offsetm2 = GetOffsetPlaybackSnapshotPosition(-2);

        float distoffsetm2 = Vector3.Distance(offsetm2, pos);
        float distOffset0 = Vector3.Distance(offset0, pos);
        float distOffset2 = Vector3.Distance(offset2, pos);

        // A forward match wins over a backward one; if the current snapshot is closest, the index
        // is unchanged.
        if (distOffset2 < distOffset0)
        {
            m_snapIdx++;
        } else if(distoffsetm2 < distOffset0)
        {
            m_snapIdx--;
        }
        
        // Fractions above 0.5 lose 0.5 and the result is doubled below, so 0.7 becomes 0.4. With
        // index 10 at a 0.02 s step, the clock becomes 10.4 * 20 * 0.02 = 4.16 seconds.
        if(timeDeltaNorm > 0.5f)
        {
            timeDeltaNorm -= 0.5f;
        }

        m_playbackTimeSum = ((float)m_snapIdx + timeDeltaNorm*2.0f) *20.0f* Time.fixedDeltaTime;
    }

    /*
     * Get actual snapshot
     */
    public snapShot GetSnapshot()
    {
        // Without the car component no snapshot can be built.
        if (m_carRef == null)
        {
            return null;
        }

        snapShot snap = new snapShot();
        snap.pos(transform.position);
        snap.rot(transform.rotation);

        Rigidbody body = transform.rigidbody;
        if(body != null)
        {
            // Velocities keep the snapshot's defaults when the object has no rigidbody.
            snap.vel(body.velocity);
            snap.avel(body.angularVelocity);
        }
        
        snap.motorSpeed = m_carRef.SpeedCurrent;
        snap.carSpeed = m_carRef.MySpeed;
        snap.slideSpeed = m_carRef.SlideSpeed;
        // Steering is stored divided by the car's steering sensitivity: Steer 0.6 with sensitivity
        // 2 stores 0.3.
        snap.steer = m_carRef.Steer / m_carRef.SteeringSensitivity;
        snap.score = m_carRef.hudController.ComboController.TotalPoints;
        snap.gear = m_carRef.GearCurrent;


        return snap;
    }

    /*
     * Clear all snapshots
     */
    void ClearSnapshots()
    {
        // Nulls the used slots so the snapshot objects are no longer referenced, and resets the
        // count so every reader sees an empty replay.
        for(int i=0;i < m_currentReplay.m_nbSnaps; i++)
        {
            m_currentReplay.m_arSnapshots[i] = null;
        }
        m_currentReplay.m_nbSnaps = 0;
    }


    // Helpers

    enum eHermiteType
    {
        /// <summary>
        /// Selects which snapshot vector GetCubicHermiteSpline reads.
        /// </summary>
        position,
        velocity,
        angular_velocity,
    };

    /*
     * Get Hermit spline coordinates
     */
    Vector3 GetCubicHermiteSpline(int index, float tNorm, eHermiteType type) 
    {

        // Negative indices are treated as 0.
        if (index < 0)
        {
            index = 0;
        }

        int[] indexes = new int[4];

        // Neighbours are clamped to the stored range by repeating edge snapshots: index 5 with 6
        // snapshots uses 4, 5, 5, 5, and index 0 uses 0, 0, 1, 2.
        indexes[0] = (index - 1) < 0 ? 0 : (index - 1);
        indexes[1] = index;
        indexes[2] = (index + 1) >= m_currentReplay.m_nbSnaps ? (index) : (index + 1);
        indexes[3] = (index + 2) >= m_currentReplay.m_nbSnaps ? indexes[2] : (index + 2);
        
        Vector3 p0 = Vector3.zero;
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = Vector3.zero;
        Vector3 p3 = Vector3.zero;

        switch (type)
        {
            case eHermiteType.position:
                {
                    p0 = m_currentReplay.m_arSnapshots[indexes[0]].pos();
                    p1 = m_currentReplay.m_arSnapshots[indexes[1]].pos();
                    p2 = m_currentReplay.m_arSnapshots[indexes[2]].pos();
                    p3 = m_currentReplay.m_arSnapshots[indexes[3]].pos();
                }
                break;

            case eHermiteType.velocity:
                {
                    p0 = m_currentReplay.m_arSnapshots[indexes[0]].vel();
                    p1 = m_currentReplay.m_arSnapshots[indexes[1]].vel();
                    p2 = m_currentReplay.m_arSnapshots[indexes[2]].vel();
                    p3 = m_currentReplay.m_arSnapshots[indexes[3]].vel();
                }
                break;

            case eHermiteType.angular_velocity:
                {
                    p0 = m_currentReplay.m_arSnapshots[indexes[0]].avel();
                    p1 = m_currentReplay.m_arSnapshots[indexes[1]].avel();
                    p2 = m_currentReplay.m_arSnapshots[indexes[2]].avel();
                    p3 = m_currentReplay.m_arSnapshots[indexes[3]].avel();
                }
                break;
        }
        

        //t^2
        float t2 = tNorm * tNorm;

        //t^3
        float t3 = t2 * tNorm;


        // Catmull-Rom weights for p0 to p3. After the 0.5 factor below, t = 0 returns p1 and t = 1
        // returns p2, so the curve passes through each snapshot and blends the neighbours between
        // them.
        Vector4 spline = new Vector4(
            (-t3 + 2.0f * t2 - tNorm),
            (3.0f * t3 - 5.0f * t2 + 2.0f),
            (-3.0f * t3 + 4.0f * t2 + tNorm),
            (t3 - t2)
            );


        Vector3 res = new Vector3();

        // Each axis is weighted separately with the same four weights.
        res.x = 0.5f * ( spline.x * p0.x + spline.y * p1.x + spline.z * p2.x + spline.w * p3.x );
        res.y = 0.5f * ( spline.x * p0.y + spline.y * p1.y + spline.z * p2.y + spline.w * p3.y );
        res.z = 0.5f * ( spline.x * p0.z + spline.y * p1.z + spline.z * p2.z + spline.w * p3.z );


        return res;
    }


}
