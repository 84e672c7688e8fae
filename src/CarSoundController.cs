/*
 * Drives all audio for one car: engine loops cross-faded by a simulated RPM, plus turbo, gear,
 * backfire, tire skid, off-road, damage and scrape sounds. One of the Init overloads must run
 * first; it loads clips from Resources for the chosen engine type, whose integer value indexes
 * every per-type static table, and then builds child AudioSources that all start silent and
 * stopped. Each Update, while the game is unpaused and in a sound-playing state, derives RPM and a
 * signed load from the car's speed and passes them through UpdateMotor, UpdateTireSkid and
 * UpdateOfftrack, which set volume and pitch on those sources. The base volumes m_volumeSFX and
 * m_volumeEngine stay zero until SetMute, the volume-change callback or a fade writes them, and a
 * two-frame countdown after every pause calls SetMute(false). The public Play methods trigger
 * event sounds on demand.
 */
using UnityEngine;

public class CarSoundController : MonoBehaviour
{
    /// <summary>
    /// Each count pairs with the format string below it: InitAudioClips formats i + 1, so a count
    /// of 3 loads names ending in _1, _2 and _3. The count also bounds Random.Range when a clip is
    /// picked, so it must not exceed the matching array size of 3.
    /// </summary>
    private const int c_nbBackFires = 3;
    private const string c_szBackfireFormat = "backfires/backfire_long_{0:0}";
    private const int c_nbGearClips = 3;
    private const string c_szGearClipFormat = "gears/gearshift_{0:0}";
    private const int c_nbTireSkidClips = 3;
    private const string c_szTireSkidClipFormat = "tires/tires_skid_{0:0}";

    /// <summary>
    /// Seconds from PlayDelayedTurbo to the forced turbo in Update; UpdateOfftrack also uses it as
    /// the upper pitch bound for transition clips.
    /// </summary>
    private const float c_turboDelay = 1.5f;
    /// <summary>
    /// Cooldown checked in PlayTurbo; only non-forced calls respect it.
    /// </summary>
    private const float c_turboMinTime = 3f; //Minimum time between two turbo sounds
    /// <summary>
    /// Seconds a scrape loop survives without a fresh PlayStaySound call; Update also uses it as
    /// the per-second step of a fade-out.
    /// </summary>
    private const float c_scrapeTimeDelay = 0.2f;
    /// <summary>
    /// Below this absolute MySpeed a scrape loop is not started, and a running one is stopped.
    /// </summary>
    private const float c_minScrapeSpeed = 5;
    /// <summary>
    /// Amplitude per unit of MySpeed of the RPM wobble in GetRPMOffset.
    /// </summary>
    private const float rpmOffsetSpeedMult = 16f;
    /// <summary>
    /// Scales slide speed into the wobble rate; it also serves as the medium turbo clip speed
    /// threshold and the lower pitch bound for off-road transitions.
    /// </summary>
    private const float rpmOffsetSlideMult = 0.8f;

    /// <summary>
    /// Frames waited after unpausing before SetMute(false); Update resets the counter to this value
    /// on every paused frame.
    /// </summary>
    private const int m_nbUnmuteDelayFrames = 2;

	/// <summary>
	/// Stays None until Init, which replaces None with FourCylTurbo.
	/// </summary>
	eCarSoundType m_soundType = eCarSoundType.None;
    /// <summary>
    /// Phase of the sine wobble in GetRPMOffset, kept below 10.
    /// </summary>
    float timeCnt;
	/// <summary>
	/// Applied only to motor on/off, rumble and exhaust volumes, not to turbo or effect sounds.
	/// </summary>
	float m_volumeEngineMult = 1.0f;

	/// <summary>
	/// Set only at the end of Init(eCarSoundType, bool); Update does nothing before then.
	/// </summary>
	bool m_isInit = false;
	/// <summary>
	/// When set, Update returns early, so per-frame engine, skid and off-road updates never run for
	/// this car.
	/// </summary>
	bool m_isNPCCar = false;
    
	eFadeState m_fadeState = eFadeState.None;
	/// <summary>
	/// Row index into every per-type table; it is -1 until Init, so table lookups before Init
	/// throw.
	/// </summary>
	int m_soundTypeIdx = -1;
	/// <summary>
	/// Both base volumes default to 0, so the car is silent until SetMute, OnExternalVolumeChange
	/// or a fade-in writes them.
	/// </summary>
	float m_volumeSFX;
	float m_volumeEngine;
	carBase m_car;

	/// <summary>
	/// Starts primed, so a freshly initialized car unmutes after two unpaused updates.
	/// </summary>
	int m_unmuteDelay = m_nbUnmuteDelayFrames;

    /// <summary>
    /// Taken from the current track's spec in Init; InitAudioClips uses it to choose which off-road
    /// loops to load.
    /// </summary>
    eOffroadSoundType m_offtrackType = eOffroadSoundType.None;

	/// <summary>
	/// 21 slots, the same stride as one engine type's block in c_arCarSounds; GetAudioClip indexes
	/// it by eCarSound value, and slots with an empty name stay null.
	/// </summary>
	AudioClip[] m_arAudioClips = new AudioClip[21];
    /// <summary>
    /// Same order as c_arCarDamageSounds, and PlayDamage indexes it by eCarDamageSound; slot 4
    /// holds the scrape loop.
    /// </summary>
    AudioClip[] m_arDamageAudioClips = new AudioClip[5];
    AudioClip[] m_arBackfireClips = new AudioClip[3];
    AudioClip[] m_arGearClips = new AudioClip[3];
    AudioClip[] m_arTireSkidClips = new AudioClip[3];
    /// <summary>
    /// Slot 0 is the drive loop and slot 1 the drift loop. Snow clips load only for DirtAndSnow
    /// tracks; on Sand tracks the gravel array holds sand loops.
    /// </summary>
    AudioClip[] m_arOfftrackSnowClips = new AudioClip[2];
    AudioClip[] m_arOfftrackGravelClips = new AudioClip[2];
    /// <summary>
    /// Scheduled time for a forced turbo; zero means nothing is pending.
    /// </summary>
    private float m_turboNextTime;
    /// <summary>
    /// Time of the last accepted PlayTurbo call, used for the cooldown.
    /// </summary>
    private float m_turboLastTime;
    /// <summary>
    /// SlideSign seen on the last skidding frame; a change triggers a new random skid clip.
    /// </summary>
    private float m_lastTireSkidSign;
    /// <summary>
    /// Time.time of the last scrape contact report from PlayStaySound.
    /// </summary>
    private float m_lastScrapeTime;
    /// <summary>
    /// Surface for which the drive and drift clips were last assigned.
    /// </summary>
    private carBase.eTrackType m_lastTrackType;
    /// <summary>
    /// True while the car is treated as being on a non-road surface; each flip plays a transition
    /// clip.
    /// </summary>
    private bool m_offtrackSoundPlayed = false;
	/// <summary>
	/// While set, Update's unmute countdown is frozen.
	/// </summary>
	private bool m_forceMute					= false;
	
	/// <summary>
	/// Built in InitAudioSources with one source per entry of the type's on/off clip list, at the
	/// same index as the position, length and pitch tables.
	/// </summary>
	AudioSource[] m_arMotorOn;
	AudioSource[] m_arMotorOff;
	/// <summary>
	/// The rumble, exhaust and turbo sources stay null when their clip or setting is missing, so
	/// every use checks them first.
	/// </summary>
	AudioSource   m_srcMotorOffRumble;
	AudioSource   m_srcExhaustResonation;
	AudioSource   m_srcTurbo;
    AudioSource m_srcGear;
    AudioSource m_srcDamage;
    AudioSource m_srcScrape;
    AudioSource m_srcBackfire;
    AudioSource m_srcTireStart;
    AudioSource m_srcTireSkid;
    AudioSource m_offroadTransition;
    AudioSource m_offroadDrive;
    AudioSource m_offroadDrift;
    /// <summary>
    /// Clips assigned to m_offroadTransition when the surface changes.
    /// </summary>
    AudioClip m_srcOfftrackGravelToRoad;
    AudioClip m_srcOfftrackRoadToGravel;
    /// <summary>
    /// Last value passed to SetMute; OnExternalVolumeChange keeps volumes at zero while it is set.
    /// </summary>
    bool m_isMute = false;    

    /// <summary>
    /// Signed load estimate. It rises when speed increases and falls when speed drops, and decays
    /// each frame toward 0, or toward 1 in reverse. Positive values feed motor-on and exhaust-on
    /// volume; negative values feed rumble and exhaust-off volume.
    /// </summary>
    public float m_load =  0f;
    /// <summary>
    /// Multiplies the per-frame speed change before it is added to m_load.
    /// </summary>
    public float m_loadScale = 7;
    /// <summary>
    /// SmoothDamp time for the decay of m_load; reverse uses one twentieth of it.
    /// </summary>
    public float m_loadSmooth = 0.2f;

    #region Static
    
    //Audio data (clips, rpm's)
    static string c_carSoundRoot = "Audio/InGame/";
    /// <summary>
    /// Every clip path is prefixed with one of these roots, chosen by GetCarSoundRoot from the
    /// sound quality, so the low folder must hold the same file names as the high one.
    /// </summary>
    static string c_carSoundRootLow = "Audio/InGameLow/";

    //Damage sounds
    static string[] c_arCarDamageSounds =
    {
        "hit_barrier", //Barrier
        "hit_car", //Car
        "hit_cone", //Cone
        "hit_haystack", //Hay stack
        "scrape_barrier", //Scrape
    };

    /// <summary>
    /// Flat table of 21 names per engine type, with rows in eCarSoundType order. A name's position
    /// inside its block must equal the matching eCarSound integer, because GetAudioClip indexes by
    /// it; for example, type index 2 reads entries 42 to 62. An empty name means no clip.
    /// </summary>
    static string[] c_arCarSounds =
    {
        //Four cylinger turbo 
        "4_Cyl_Turbo/4cylt_onidle",
        "",
        "4_Cyl_Turbo/4cylt_onlow",
        "4_Cyl_Turbo/4cylt_onmid",
        "4_Cyl_Turbo/4cylt_onhigh",
        "4_Cyl_Turbo/4cylt_idle",
        "",
        "",
        "4_Cyl_Turbo/4cylt_offlow",
        "4_Cyl_Turbo/4cylt_offmid",
        "4_Cyl_Turbo/4cylt_offhigh",
        "4_Cyl_Turbo/4cylt_limiter",
        "",
        "4_Cyl_Turbo/turbo_dump_low_5",
        "4_Cyl_Turbo/turbo_dump_med_5",
        "4_Cyl_Turbo/turbo_dump_high_5",
        "",
        "",
        "",
        "",
        "",
        //V8 muscle
        "v8_muscle/v8muscle_onidle",
        "v8_muscle/v8muscle_onverylow",
        "v8_muscle/v8muscle_onlow",
        "v8_muscle/v8muscle_onmid",
        "v8_muscle/v8muscle_onhigh",
        "v8_muscle/v8muscle_idle",
        "",
        "v8_muscle/v8muscle_offverylow",
        "v8_muscle/v8muscle_offlow",
        "v8_muscle/v8muscle_offmid",
        "v8_muscle/v8muscle_offhigh",
        "v8_muscle/v8muscle_limiter",
        "",
        "",
        "",
        "",

        "v8_muscle/v8muscle_offrumble",
        "",
        "",
        "",
        "",
        //V6 TT
        "v6tt/v6tt_onidle",
        "",
        "v6tt/v6tt_onlow",
        "v6tt/v6tt_onmid",
        "v6tt/v6tt_onhigh",
        "v6tt/v6tt_idle",
        "v6tt/v6tt_offidle",
        "v6tt/v6tt_offverylow",
        "v6tt/v6tt_offlow",
        "v6tt/v6tt_offmid",
        "v6tt/v6tt_offhigh",
        "v6tt/v6tt_offlimiter",
        "v6tt/v6tt_onlimiter",
        "v6tt/turbo_dump_low_1",
        "v6tt/turbo_dump_med_1",
        "v6tt/turbo_dump_high_1",

        "v6tt/v6tt_offrumble",
        "",
        "",
        "",
        "v6tt/exhaust_resonation_3",

        //Euro Sport
        "eurosport/eurosport_onidle",
        "eurosport/eurosport_onverylow",
        "eurosport/eurosport_onlow",
        "eurosport/eurosport_onmid",
        "eurosport/eurosport_onhigh",
        "eurosport/eurosport_idle",
        "",
        "eurosport/eurosport_offverylow",
        "eurosport/eurosport_offlow",
        "eurosport/eurosport_offmid",
        "eurosport/eurosport_offhigh",
        "eurosport/eurosport_limiter",
        "",
        "",
        "",
        "",

        "eurosport/eurosport_rumbles_1",
        "eurosport/eurosport_rumbles_2",
        "eurosport/eurosport_rumbles_3",
        "eurosport/eurosport_rumbles_4",

        "eurosport/exhaust_resonation_3",


        //V12 Supercar
        "v12/supercar_onidle",
        "v12/supercar_onverylow",
        "v12/supercar_onlow",
        "v12/supercar_onmid",
        "v12/supercar_onhigh",
        "v12/supercar_idle",
        "",
        "v12/supercar_offverylow",
        "v12/supercar_offlow",
        "v12/supercar_offmid",
        "v12/supercar_offhigh",
        "v12/supercar_limiter",
        "",
        "",
        "",
        "",

        "v12/supercar_exhaustrumbles",
        "",
        "",
        "",

        "v12/exhaust_resonation_12"
    };

    /// <summary>
    /// Per-type RPM bounds: the minimum floors forward RPM, and the maximum scales speed into RPM
    /// in Update.
    /// </summary>
    static float[] c_motorMinRPM = 
    {
        800f,
        1000f,
        1000f,
        684f,
        1100f
    };

    /// <summary>
    /// Indexed by m_soundTypeIdx, so this table needs one entry per sound type in the same order.
    /// </summary>
    static float[] c_motorMaxRPM = 
    {
        7300,
        7500,
        7300,
        7500,
        8000,
    };

    //Audio Clip Lookup Table
    static eCarSound[][] c_arMotorOnSounds =
    {
        //FourCylTurbo
        new eCarSound[] 
        {
            eCarSound.OnIdle,
            eCarSound.OnLow,
            eCarSound.OnMid,
            eCarSound.OnHigh,
            eCarSound.OffLimiter
        },
        new eCarSound[] 
        {
            eCarSound.OnIdle,
            eCarSound.OnVeryLow,
            eCarSound.OnLow,
            eCarSound.OnMid,
            eCarSound.OnHigh,
            eCarSound.OffLimiter,
        },
        new eCarSound[] 
        {
            eCarSound.OnIdle,
            eCarSound.OnLow,
            eCarSound.OnMid,
            eCarSound.OnHigh,
            eCarSound.OnLimiter
        },
        new eCarSound[] 
        {
            eCarSound.OnIdle,
            eCarSound.OnVeryLow,
            eCarSound.OnLow,
            eCarSound.OnMid,
            eCarSound.OnHigh,
            eCarSound.OffLimiter,
        },
        new eCarSound[]{
            eCarSound.OnIdle,
            eCarSound.OnVeryLow,
            eCarSound.OnLow,
            eCarSound.OnMid,
            eCarSound.OnHigh,
            eCarSound.OffLimiter,
        }

    };

    /// <summary>
    /// Each motor-on clip plays while RPM lies strictly between its start and start plus length,
    /// and neighbouring windows overlap to form the cross-fade band. For example, FourCylTurbo slot
    /// 0 spans 0 to 2598.9 and slot 1 spans 1879.4 to 4435.7. Each row must have as many entries as
    /// that type's motor-on list.
    /// </summary>
    static float[][] c_arMotorOnStartingPositions =
    {
        // FourCylTurbo
        new float[]{
            0,
            1879.4f,
            3566.7f,
            5453.4f,
            7200f,
        },
        // V8
        new float[]{
            0,
            1829.6f,
            3390.1f,
            4394.6f,
            5587.4f,
            7497.8f,
        },
        // V6
        new float[]{
            0,
            2026.9f,
            3399.1f,
            5013.5f,
            7273.5f,
        },
        // Euro
        new float[]{
            0,
            1237.7f,
            2233.2f,
            4035.9f,
            5040.4f,
            7443.9f,
        },
        // V12
         new float[]{
            0,
            2109.1f,
            3200f,
            4463.6f,
            5835.6f,
            7982.1f,
        },
    };

    /// <summary>
    /// Window lengths parallel to the starting positions; start plus length is where a clip's
    /// volume has fallen to zero in the cross-fade.
    /// </summary>
    static float[][] c_arMotorOnLength =
    {
        // FourCylTurbo
        new float[]{
            2598.9f,
            2556.3f,
            2592.8f,
            1819.8f,
            2800f,
        },
        // V8
        new float[]{
            2690.6f,
            2595.9f,
            1721.9f,
            1946.2f,
            1973.1f,
            2502.2f,
        },
        // V6
        new float[]{
            2791.5f,
            2278f,
            2394.6f,
            2349.8f,
            2726.5f,
        },
        // Euro
        new float[]{
            1946.2f,
            2125.6f,
            2582.9f,
            2269.1f,
            2556.1f,
            2556.1f,
        },
        // V12
         new float[]{
            2700f,
            2000f,
            2036.4f,
            2263.6f,
            2224.2f,
            2017.9f,
        },
    };

    //Unity auto pitch rpm
    static float[][] c_arMotorOnAutoPitch =
    {
        // FourCylTurbo
        new float[]{
            2000,
            3500,
            5500,
            6500,
            7200,
        },
        // V8
        new float[]{
            2268,
            3976,
            4972,
            5976,
            7732,
            7892,
        },
        //V6
        new float[]{
            2484,
            3756,
            5104,
            7896,
            6850,
        },
        // Euro
        new float[]{
            1488,
            2664,
            4092,
            4824,
            6612,
            7500,
        },
        //V12
        new float[]{
            1723,
            3574,
            4013,
            5196,
            7026,
            7522,
        }
    };

    /// <summary>
    /// Motor-off lists per type. The V6 row has seven entries, including OffIdleOffIdle, so its off
    /// position, length and pitch rows also have seven.
    /// </summary>
    static eCarSound[][] c_arMotorOffSounds =
    {
        new eCarSound[] 
        {
            eCarSound.OffIdle,
            eCarSound.OffLow,
            eCarSound.OffMid,
            eCarSound.OffHigh,
            eCarSound.OffLimiter
        },

        new eCarSound[] 
        {
            eCarSound.OffIdle,
            eCarSound.OffVeryLow,
            eCarSound.OffLow,
            eCarSound.OffMid,
            eCarSound.OffHigh,
            eCarSound.OffLimiter
        },

        new eCarSound[] 
        {
            eCarSound.OffIdle,
            eCarSound.OffIdleOffIdle,
            eCarSound.OffVeryLow,
            eCarSound.OffLow,
            eCarSound.OffMid,
            eCarSound.OffHigh,
            eCarSound.OffLimiter
        },

        new eCarSound[] 
        {
            eCarSound.OffIdle,
            eCarSound.OffVeryLow,
            eCarSound.OffLow,
            eCarSound.OffMid,
            eCarSound.OffHigh,
            eCarSound.OffLimiter
        },

        new eCarSound[] 
        {
            eCarSound.OffIdle,
            eCarSound.OffVeryLow,
            eCarSound.OffLow,
            eCarSound.OffMid,
            eCarSound.OffHigh,
            eCarSound.OffLimiter
        }

    };

    /// <summary>
    /// Motor-off windows, used the same way as the motor-on windows.
    /// </summary>
    static float[][] c_arMotorOffStartingPositions =
    {
        // FourCylTurbo
        new float[]{
            0,
            1300,
            3025f,
            4747.4f,
            7072.4f,
        },
        // V8
        new float[]{
            0,
            1040.4f,
            2089.7f,
            3596.4f,
            5695.1f,
            7291.5f,
        },
        //V6
        new float[]{
            0,
            995.5f,
            1688.1f,
            2726.5f,
            3856.5f,
            5662.5f,
            7246.6f,
        },
        // Euro
        new float[]{
            0,
            780.3f,
            1856.5f,
            3085.2f,
            4269.1f,
            7336.3f,
        },
        //V12
        new float[]{
            0,
            1223.4f,
            2653.7f,
            4510f,
            5897.4f,
            7766.8f,
        }
    };

    /// <summary>
    /// Motor-off window lengths, parallel to the starting positions.
    /// </summary>
    static float[][] c_arMotorOffLength =
    {
        // FourCylTurbo
        new float[]{
            2000,
            2200,
            2702.4f,
            2452.8f,
            2927.6f,
        },
        // V8
        new float[]{
            1713f,
            1838.6f,
            2538.1f,
            2914.8f,
            1820.6f,
            2708.5f,
        },
        //V6
        new float[]{
            1372.2f,
            1417f,
            1541.3f,
            2044.8f,
            2313.9f,
            1731.5f,
            2753.4f,
        },
        // Euro
        new float[]{
            1282.5f,
            1775.8f,
            2008.9f,
            2322.9f,
            3237.7f,
            2663.7f,
        },
        //V12
        new float[]{
            1679.9f,
            2093.7f,
            2343.3f,
            2020.7f,
            2090.7f,
            2233.2f,
        }
    };

    //Unity auto pitch rpm
    static float[][] c_arMotorOffAutoPitch =
    {
        // FourCylTurbo
        new float[]{
            800,
            3000,
            4000,
            6500,
            7200,
        },
        // V8
        new float[]{
            1000,
            2500,
            3200,
            4600,
            7000,
            7892,
        },
        //V6
        new float[]{
            1000,
            1390,
            2912,
            4704,
            5848,
            6580,
            6400,
        },
        // Euro
        new float[]{
            684,
            1800,
            3372,
            4284,
            6264,
            7500,
        },
        //V12
        new float[]{
            1100,
            2016,
            4465,
            5555,
            6525,
            7522,
        }
    };

    /// <summary>
    /// Exhaust volume factor under positive load; the Off table below applies under negative load.
    /// </summary>
    static float[] c_arResonanceOnVolume = 
    {
        1.0f,
        1.0f,
        1.0f,
        0.5f,
        1.0f,
    };

    static float[] c_arResonanceOffVolume = 
    {
        1.0f,
        1.0f,
        0.5f,
        0.1f,
        1.0f,
    };

    /// <summary>
    /// Rumble windows: RPM must be strictly above a start and at most start plus length. A row's
    /// length is also the number of rumble clips picked from, beginning at Rumble1, and the empty
    /// FourCylTurbo row never rumbles.
    /// </summary>
    static float[][] c_arRumbleStarts =
    {
        //FourCylTurbo
        new float[]{},
        //V8
        new float[]{2265.8f},
        //V6
        new float[]{2466.4f},
        //Euro
        new float[]{
	        3004.5f,
	        5291.5f,
	        6412.6f,
        },
        //V12
        new float[]{5399.1f},
    };

    /// <summary>
    /// Lengths parallel to c_arRumbleStarts, one per rumble window.
    /// </summary>
    static float[][] c_arRumbleLengths =
    {
        //FourCylTurbo
        new float[]{},
        //V8
        new float[]{4409.1f},
        //V6
        new float[]{5533.6f},
        //Euro
        new float[]{
	        1000f,
	        1000f,
	        1000f,
        },
        //V12
        new float[]{2529.2f},

    };

	#endregion Static

    /// <summary>
    /// Leaves the controller inactive until Init and primes the unmute countdown.
    /// </summary>
    void Awake()
    {
		m_isInit = false;
		m_unmuteDelay = m_nbUnmuteDelayFrames;
    }

    void Update()
    {
		//Mute car sounds on pause. There is a delay of a few frames to release because
		//of possible gear up and similar sounds not been done playing - even if we pause immediately
		if(Time.timeScale == 0f)
		{
			// Reset on every paused frame, so the countdown starts only on the first unpaused
			// frame.
			m_unmuteDelay = m_nbUnmuteDelayFrames;
			return;
		}

		//Only initialized car sound controller should update the sounds
		if(m_isInit == false || m_isNPCCar)
		{
			return;
		}

		//Check for unmuting delay and release the mute if needed
		if(m_unmuteDelay > 0 && m_forceMute == false)
		{
			// With m_forceMute set the counter freezes; ForceMute(false) calls SetMute(false)
			// itself.
			m_unmuteDelay--;
			if(m_unmuteDelay == 0)
			{
				SetMute(false);
			}
		}

		//Fade in - out
		if(m_fadeState != eFadeState.None)
		{
			switch(m_fadeState)
			{
				case eFadeState.In:
					// Fade-in raises both volumes by 0.1 per second up to the settings values, so
					// going from 0 to a setting of 1 takes 10 seconds. Mathf.Min lands exactly on
					// the target, so the equality test ends the fade.
					m_volumeSFX = Mathf.Min(m_volumeSFX + 0.1f * Time.deltaTime, GAME_SETTINGS.SoundFxVolume);
					m_volumeEngine = Mathf.Min(m_volumeEngine + 0.1f * Time.deltaTime, GAME_SETTINGS.EngineFxValue);
					if(m_volumeSFX == GAME_SETTINGS.SoundFxVolume && m_volumeEngine == GAME_SETTINGS.EngineFxValue)
					{
						m_fadeState = eFadeState.None;
					}
					break;

				case eFadeState.Out:
					// Fade-out lowers both volumes by 0.2 per second, so going from 1 to 0 takes 5
					// seconds; sources pick up the new base volumes when the update methods next
					// write them.
					m_volumeSFX = Mathf.Max(m_volumeSFX - c_scrapeTimeDelay * Time.deltaTime, 0f);
					m_volumeEngine = Mathf.Max(m_volumeEngine - c_scrapeTimeDelay * Time.deltaTime, 0f);
					if(m_volumeSFX == 0f && m_volumeEngine == 0f)
					{
						m_fadeState = eFadeState.None;
					}
					break;
			}
		}

		//DO sounds
        if (GameManager.Instance.IsInMenu ||
            GameController.GetInstance().GameCurrentState == GameState.GameRunning ||
            GameController.GetInstance().GameCurrentState == GameState.GameCountDownFade ||
            GameController.GetInstance().GameCurrentState == GameState.GameCountDownStart ||
            GameController.GetInstance().GameCurrentState == GameState.GameCountDown ||
            GameController.GetInstance().GameCurrentState == GameState.GameFinished ||
            GameController.GetInstance().GameCurrentState == GameState.GameReplay ||
            GameController.GetInstance().GameCurrentState == GameState.GameCountDownFade ||
            GameController.GetInstance().GameCurrentState == GameState.GameEnding)
        {
            // Sounds are driven in the menu and in the listed race states; in any other state the
            // sources keep their last volume and pitch.
            float curRPM = 0f;
            // velo is recreated at zero every frame, so SmoothDamp carries no velocity between
            // frames.
            float velo = 0;
            // Speed change times m_loadScale: with scale 7, a rise from 0.40 to 0.41 adds 0.07,
            // and braking subtracts, which drives m_load negative.
            m_load += (m_car.SpeedCurrent - m_car.SpeedLast) * m_loadScale;

		if (m_car.IsCarReverse(-1.5f) && m_car.SpeedCurrent < 0.1f)
		{
			// In reverse near standstill, load is pulled toward 1 twenty times faster, and RPM is
			// speed × max RPM × -1.75, so a negative speed gives a positive RPM. For example, V8
			// at speed -0.2 gives -0.2 × 7500 × -1.75 = 2625, floored at 800.
			m_load = Mathf.SmoothDamp (m_load, 1f, ref velo, m_loadSmooth / 20f);
			curRPM = Mathf.Max(800f, m_car.SpeedCurrent * c_motorMaxRPM[m_soundTypeIdx] * -1.75f);
		}
		else
		{
			m_load = Mathf.SmoothDamp (m_load, 0f, ref velo, m_loadSmooth);
			// While moving above 0.5 and slowing, a load below -1 requests a turbo dump; without
			// force, PlayTurbo's 3-second cooldown keeps later frames from retriggering it.
			if (m_car.SpeedCurrent > 0.5f && m_car.SpeedCurrent < m_car.SpeedLast)
			{
				if (m_load < -1.0f)
				{
					PlayTurbo (false);
				}
			}
			// Forward RPM is speed × max RPM × GearTreshMult, floored at the type's minimum. For
			// example, FourCylTurbo at speed 0.5 with a multiplier of 1 gives 3650, and at speed 0
			// it gives 800.
			curRPM = Mathf.Max(c_motorMinRPM[m_soundTypeIdx], m_car.SpeedCurrent * c_motorMaxRPM[m_soundTypeIdx] * m_car.GearTreshMult);
		}

		// m_load is updated above before UpdateMotor reads it; the wobble and load offsets are
		// recomputed every frame.
		UpdateMotor(curRPM, GetRPMOffset(), GetLoadOffset());
		
			UpdateTireSkid();
		
			UpdateOfftrack();
		
		if (Time.timeScale != 0)
		{
			// A turbo scheduled by PlayDelayedTurbo fires once its time passes, bypassing the
			// cooldown, and resetting the field to zero marks that nothing is pending.
			if (m_turboNextTime != 0 && m_turboNextTime < Time.time * Time.timeScale)
			{
				PlayTurbo(true);
				m_turboNextTime = 0;
			}
		}
		
		if (m_srcScrape.isPlaying)
		{
			// The scrape loop stops when PlayStaySound has not refreshed m_lastScrapeTime within
			// 0.2 seconds (scaled by timeScale), or when the car drops below speed 5.
			if (Time.time > m_lastScrapeTime + c_scrapeTimeDelay * Time.timeScale || Mathf.Abs(m_car.MySpeed) < c_minScrapeSpeed)
			{
				m_srcScrape.Stop();
			}
		}
		}
    }

	/// <summary>
	/// Gets or sets the engine volume multiplier.
	/// </summary>
	/// <value>The engine volume mult.</value>
	public float VolumeEngineMult
	{
		// First factor in motor on/off, rumble and exhaust volume, so 0 silences only the engine
		// loops.
		get { return m_volumeEngineMult; }
		set { m_volumeEngineMult = value; }
	}

	/// <summary>
	/// Pick proper audio clip based on rpm.
	/// </summary>
	/// <param name="curRPM">Current PRM of the simulated engine.</param>
	/// <param name="rpmOffset">Simulated engine vibrations.</param>
	/// <param name="loadOffset">Engine load.</param>
	public void UpdateMotor(float curRPM, float rpmOffset, float loadOffset)
	{
		//Min and max audioclips
		curRPM = Mathf.Clamp(curRPM, 800f, 9000f);

		//Foreach motor on and motor off audiosource, check current rpm range.
		//If we are between two clips - blend in the appropriate volume.
		UpdateMotorOn(curRPM + rpmOffset, loadOffset);
		// The wobble offset is added after the clamp and only for the on/off scans, so those can
		// see RPM outside 800–9000; rumble and exhaust use the clamped value.
		UpdateMotorOff(curRPM + rpmOffset, loadOffset);
		UpdateMotorOffRumble(curRPM);
		UpdateMotorExhaustResonation(curRPM);
	}

	/// <summary>
	/// Fetches audioclips for the car from Resources.
	/// Creates AudioSource for each car.
	/// Starts the looped audio sources.
	/// </summary>
	/// <param name="soundType">Sound type the car must initialize.</param>
	/// <param name="isNPC">Init npc car. It will not update.</param>
	public void Init(eCarSoundType soundType, bool isNPC = false)
	{
		// The NPC flag only stops Update from driving sounds; clips and sources are still created.
		m_isNPCCar = isNPC;
        m_soundType = soundType;
        // Must be read before InitAudioClips, which picks the off-road loops by it.
        m_offtrackType = TRACKS.GetTrackSpec(eTrack.current).m_soundType;
        if (m_soundType == eCarSoundType.None)
        {
            Debug.LogError("Invalid sound type for car... Overwriting with 4cyl.", m_car);
            m_soundType = eCarSoundType.FourCylTurbo;
        }
		// This integer selects the row of every per-type table and the block of c_arCarSounds, so
		// eCarSoundType values must follow the table order.
		m_soundTypeIdx = (int)m_soundType;
		// Clips load first because InitAudioSources reads them: tire skid slot 0, damage slot 4,
		// and the optional turbo, rumble and exhaust clips that decide which sources exist.
		InitAudioClips();
		InitAudioSources();
		// Set only after the sources exist, because Update dereferences them.
		m_isInit = true;

		// OnDisable removes this handler.
		RRCore.Instance.onVolumeChanged += OnExternalVolumeChange;
	}

	public void Init ()
	{
		// The car is looked up on the parent transform, so this object must be a child of the car.
		m_car = transform.parent.GetComponent<carBase>();
        if (!m_car)
        {
            Debug.LogError("CarSoundController cannot find car in GameObject.", gameObject);
        }
		// By C# precedence this reads: a non-player car on a Medium device class, or any car on
		// the listed Android or WP8 classes. In those cases the player's sound type replaces the
		// car's own.
		if (m_car.GetDriver() != eCarDriver.player &&
            (CONST.DEVICE_CLASS == eDeviceClass.MediumDevice ||
	        CONST.DEVICE_CLASS == eDeviceClass.MediumDevice_Large) ||
            (CONST.DEVICE_CLASS == eDeviceClass.AndroidMediDevice || 
            CONST.DEVICE_CLASS == eDeviceClass.AndroidMediLargeDevice || 
            CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice || 
            CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowLargeDevice ||
            CONST.DEVICE_CLASS == eDeviceClass.WP8LowDevice
            ))
		{
			Init(GameController.GetInstance().GetPlayer().carSoundType);		
		}
		else
		{
			Init(m_car.carSoundType);		
		}
	}
	
	public void OnDisable()
	{
		// Pairs with the subscription added in Init.
		RRCore.Instance.onVolumeChanged -= OnExternalVolumeChange;

		SetNull(m_arAudioClips);
		SetNull(m_arDamageAudioClips);
		SetNull(m_arBackfireClips);
		SetNull(m_arGearClips);
		SetNull(m_arTireSkidClips);
		SetNull(m_arOfftrackSnowClips);
		SetNull(m_arOfftrackGravelClips);
		m_srcOfftrackGravelToRoad = null;
		m_srcOfftrackRoadToGravel = null;
	}

	void SetNull(AudioClip[] src)
	{
		if (src != null)
		{
			src = null;
		}
	}

	/// <summary>
	/// Sets the fade state.
	/// </summary>
	/// <param name="fadeState">Fade state.</param>
	public void SetFadeState(eFadeState fadeState)
	{
		// Only In does extra work here, zeroing every source volume; Out and None just set the
		// state for Update. SetMute resets the state to None, so an unmute countdown that ends
		// after this call cancels the fade.
		m_fadeState = fadeState;
		if(m_fadeState == eFadeState.In)
		{
			foreach (AudioSource source in m_arMotorOn)
			{
                source.volume = 0;
			}
			foreach (AudioSource source in m_arMotorOff)
			{
                source.volume = 0;
			}
			// Optional sources are null-checked, while the rest are assumed created by Init, so
			// calling this before Init throws.
			if(m_srcMotorOffRumble)
            {
                m_srcMotorOffRumble.volume = 0;
			}
			if(m_srcExhaustResonation)
            {
                m_srcExhaustResonation.volume = 0;
			}
			if(m_srcTurbo)
            {
                m_srcTurbo.volume = 0;
			}
            m_srcGear.volume = 0;
            m_srcDamage.volume = 0;
            m_srcScrape.volume = 0;
            m_srcBackfire.volume = 0;
            m_offroadTransition.volume = 0;
            m_offroadDrift.volume = 0;
            m_offroadDrive.volume = 0;
            m_srcTireStart.volume = 0;
            m_srcTireSkid.volume = 0;
		}
	}

	/// <summary>
	/// Sets the doppler effect.
	/// </summary>
	/// <param name="dopplerEffect">Doppler effect intensity.</param>
	public void SetDopplerEffect(float dopplerEffect)
	{
		// Only the motor loops get this doppler level; InitAudioSourceSettings leaves every other
		// source at 0.
		foreach(AudioSource source in m_arMotorOn)
		{
			source.dopplerLevel = dopplerEffect;
		}
		foreach(AudioSource source in m_arMotorOff)
		{
			source.dopplerLevel = dopplerEffect;
		}
	}

	public void DoTireStart()
	{
		// Play restarts the clip from the start if it is already playing.
		m_srcTireStart.Play ();
	}

	public void ForceMute(bool isMute)
	{
		// The flag freezes Update's unmute countdown, so the mute holds through pauses until
		// ForceMute(false).
		m_forceMute = isMute;
		SetMute(isMute);
	}

    void OnExternalVolumeChange()
    {
        // Recomputes the base volumes from the settings, keeping zero while muted; sources follow
        // when volumes are next written.
        m_volumeSFX = m_isMute ? 0f : GAME_SETTINGS.SoundFxVolume;
        m_volumeEngine = m_isMute ? 0f : GAME_SETTINGS.EngineFxValue;
    }

	/// <summary>
	/// Mute or unmute the car sounds.
	/// </summary>
	/// <param name="isMute">If set to <c>true</c> is mute.</param>
	public void SetMute(bool isMute)
	{
        m_isMute = isMute;

		// Cancels any fade, since the volumes below are set directly.
		m_fadeState = eFadeState.None;

		//The sound settings are read on Awake. This might change after the settings menu is opened
		//so we need to get the values right before playing.
		m_volumeSFX = isMute ? 0f : GAME_SETTINGS.SoundFxVolume;
		m_volumeEngine = isMute ? 0f : GAME_SETTINGS.EngineFxValue;
		// Engine sources use engine volume times a per-type factor from GAME_SETTINGS. Effects use
		// SFX volume times fixed factors that match those applied when each sound plays: gear 0.3,
		// damage and scrape 0.5, backfire 0.4, tires 0.55.
		foreach (AudioSource source in m_arMotorOn)
		{
            source.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
			// Setting mute as well keeps a source silent even when update code later writes a
			// nonzero volume.
			source.mute = isMute;
		}
		foreach (AudioSource source in m_arMotorOff)
		{
			source.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
			source.mute = isMute;
		}
		if(m_srcMotorOffRumble)
			{
			m_srcMotorOffRumble.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Rumble);
			m_srcMotorOffRumble.mute = isMute;
		}
		if(m_srcExhaustResonation)
			{
            m_srcExhaustResonation.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
			m_srcExhaustResonation.mute = isMute;
		}
		if(m_srcTurbo)
			{
			m_srcTurbo.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Turbo);
			m_srcTurbo.mute = isMute;
		}
		m_srcGear.volume = m_volumeSFX * 0.3f;
		m_srcGear.mute = isMute;
		m_srcDamage.volume = m_volumeSFX * 0.5f;
		m_srcDamage.mute = isMute;
		m_srcScrape.volume = m_volumeSFX * 0.5f;
		m_srcScrape.mute = isMute;
        m_srcBackfire.volume = m_volumeSFX * 0.4f;
		m_srcBackfire.mute = isMute;
        m_offroadTransition.volume = m_volumeSFX * 0.4f;
		m_offroadTransition.mute = isMute;
        m_offroadDrift.volume = m_volumeSFX * 0.9f;
		m_offroadDrift.mute = isMute;
        m_offroadDrive.volume = m_volumeSFX * 0.65f;
		m_offroadDrive.mute = isMute;
        m_srcTireStart.volume = m_volumeSFX * 0.55f;
		m_srcTireStart.mute = isMute;
        m_srcTireSkid.volume = m_volumeSFX * 0.55f;
		m_srcTireSkid.mute = isMute;
	}

    /// <summary>
    /// Init all audiosources in motor, turbo, etc.
    /// </summary>
	void InitAudioSources()
	{
        //Init motor on sounds
        GameObject goMotor = new GameObject("Motor");
		// One looping source per entry of the type's motor-on list, sized from the same table that
		// UpdateMotorOn and SetMinDistance iterate.
		m_arMotorOn = new AudioSource[c_arMotorOnSounds[m_soundTypeIdx].Length];
		for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; i++)
		{
            GameObject goMotorOn = new GameObject("MotorOn" + i);
			m_arMotorOn[i] = goMotorOn.AddComponent<AudioSource>();
			m_arMotorOn[i].loop = true;
			m_arMotorOn[i].clip = GetAudioClip(c_arMotorOnSounds[m_soundTypeIdx][i]);
			// Continuous loops get linear rolloff, while one-shots keep Unity's default.
			m_arMotorOn[i].rolloffMode = AudioRolloffMode.Linear;
			InitAudioSourceSettings(ref m_arMotorOn[i]);
			goMotorOn.transform.parent = goMotor.transform;
		}

        //Init motor off sounds
		m_arMotorOff = new AudioSource[c_arMotorOffSounds[m_soundTypeIdx].Length];
		for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; i++)
		{
			GameObject goMotorOff = new GameObject("MotorOff" + i);
			m_arMotorOff[i] = goMotorOff.AddComponent<AudioSource>();
			m_arMotorOff[i].loop = true;
            m_arMotorOff[i].clip = GetAudioClip(c_arMotorOffSounds[m_soundTypeIdx][i]);
			m_arMotorOff[i].rolloffMode = AudioRolloffMode.Linear;
			InitAudioSourceSettings(ref m_arMotorOff[i]);
			goMotorOff.transform.parent = goMotor.transform;
		}
        // All motor sources hang under one "Motor" child at the car's origin.
        goMotor.transform.parent = this.transform;
		goMotor.transform.localPosition = Vector3.zero;

        //Init turbo dump sounds
		if(GetAudioClip(eCarSound.TurboDumpLow) != null && GAME_SETTINGS.BOVSound == eActiveState.enabled)
		{
			GameObject goTurbo = new GameObject("Turbo");
			m_srcTurbo = goTurbo.AddComponent<AudioSource>();
			m_srcTurbo.loop = false;
			InitAudioSourceSettings(ref m_srcTurbo);
			goTurbo.transform.parent = this.transform;
			goTurbo.transform.localPosition = Vector3.zero;
		}

		//Init rumble sounds
		if(GetAudioClip(eCarSound.Rumble1) != null)
		{
            GameObject goRumble = new GameObject("Rumble");
			m_srcMotorOffRumble = goRumble.AddComponent<AudioSource>();
			m_srcMotorOffRumble.loop = true;
            m_srcMotorOffRumble.clip = GetAudioClip(eCarSound.Rumble1);
			InitAudioSourceSettings(ref m_srcMotorOffRumble);
            goRumble.transform.parent = this.transform;
			goRumble.transform.localPosition = Vector3.zero;
		}

        //Init exhaust resonation sounds
		if (GetAudioClip(eCarSound.ExhaustResonation) != null)
        {
			GameObject goExhaust = new GameObject("Exhaust");
			m_srcExhaustResonation = goExhaust.AddComponent<AudioSource>();
			m_srcExhaustResonation.loop = true;
			m_srcExhaustResonation.clip = GetAudioClip(eCarSound.ExhaustResonation);
			InitAudioSourceSettings(ref m_srcExhaustResonation);
			goExhaust.transform.parent = this.transform;
			goExhaust.transform.localPosition = Vector3.zero;
		}

        //Init gear sounds
        GameObject goGear = new GameObject("Gear");
        m_srcGear = goGear.AddComponent<AudioSource>();
        m_srcGear.loop = false;
        InitAudioSourceSettings(ref m_srcGear);
        goGear.transform.parent = this.transform;
        goGear.transform.localPosition = Vector3.zero;

        //Init backfire sounds
        GameObject goBackfire = new GameObject("Backfire");
        m_srcBackfire = goBackfire.AddComponent<AudioSource>();
        m_srcBackfire.loop = false;
        InitAudioSourceSettings(ref m_srcBackfire);
        goBackfire.transform.parent = this.transform;
        goBackfire.transform.localPosition = Vector3.zero;

        //Init transition sounds
        GameObject goOfftrack = new GameObject("OffroadTransition");
        m_offroadTransition = goOfftrack.AddComponent<AudioSource>();
        m_offroadTransition.loop = false;
        InitAudioSourceSettings(ref m_offroadTransition);
        goOfftrack.transform.parent = this.transform;
        goOfftrack.transform.localPosition = Vector3.zero;

        //Init drive transition sounds
        GameObject goOfftrackDrive = new GameObject("OffroadDrive");
        m_offroadDrive = goOfftrackDrive.AddComponent<AudioSource>();
        m_offroadDrive.loop = true;
        m_offroadDrive.rolloffMode = AudioRolloffMode.Linear;
        InitAudioSourceSettings(ref m_offroadDrive);
        goOfftrackDrive.transform.parent = this.transform;
        goOfftrackDrive.transform.localPosition = Vector3.zero;

        //Init drag transition sounds
        GameObject goOfftrackDrift = new GameObject("OffroadDrift");
        m_offroadDrift = goOfftrackDrift.AddComponent<AudioSource>();
        m_offroadDrift.loop = true;
        m_offroadDrift.rolloffMode = AudioRolloffMode.Linear;
        InitAudioSourceSettings(ref m_offroadDrift);
        goOfftrackDrift.transform.parent = this.transform;
        goOfftrackDrift.transform.localPosition = Vector3.zero;

        //Init tire start
        GameObject goTireStart = new GameObject("TireStart");
        m_srcTireStart = goTireStart.AddComponent<AudioSource>();
        m_srcTireStart.loop = false;
        // Loaded directly from the sound root rather than from the per-type table.
        m_srcTireStart.clip = (Resources.Load(GetCarSoundRoot() + "tire_start", typeof(AudioClip)) as AudioClip);
        InitAudioSourceSettings(ref m_srcTireStart);
        goTireStart.transform.parent = this.transform;
        goTireStart.transform.localPosition = Vector3.zero;

        //Init tire skid
        GameObject goTireSkid = new GameObject("TireSkid");
        m_srcTireSkid = goTireSkid.AddComponent<AudioSource>();
        m_srcTireSkid.loop = true;
        // Starts with the first skid clip; ChangeTireSkid swaps it when the slide direction flips.
        m_srcTireSkid.clip = m_arTireSkidClips[0];
        m_srcTireSkid.rolloffMode = AudioRolloffMode.Linear;
        InitAudioSourceSettings(ref m_srcTireSkid);
        goTireSkid.transform.parent = this.transform;
        goTireSkid.transform.localPosition = Vector3.zero;

        //Init crash sounds
        GameObject goDamage = new GameObject("Damage");
        m_srcDamage = goDamage.AddComponent<AudioSource>();
        m_srcDamage.loop = false;
        InitAudioSourceSettings(ref m_srcDamage);
        goDamage.transform.parent = this.transform;
        goDamage.transform.localPosition = Vector3.zero;

        //Init scrape sounds
        GameObject goScrape = new GameObject("BarrierScrape");
        m_srcScrape = goScrape.AddComponent<AudioSource>();
        m_srcScrape.loop = true;
        // Slot 4 is the scrape_barrier entry of c_arCarDamageSounds.
        m_srcScrape.clip = m_arDamageAudioClips[4];
        InitAudioSourceSettings(ref m_srcScrape);
        goScrape.transform.parent = this.transform;
        goScrape.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Initialize min distance and disable the sound.
    /// </summary>
    /// <param name="audiosource">Source to init.</param>
	void InitAudioSourceSettings(ref AudioSource audiosource)
	{
		// Every source starts stopped, at volume 0 and without doppler, so nothing is heard until
		// update or play code sets a volume.
		audiosource.minDistance = 10f;
		audiosource.volume = 0f;
		audiosource.dopplerLevel = 0f;
		audiosource.playOnAwake = false;
		audiosource.Stop();
	}

    /// <summary>
    /// Set min distance for all car audio sources.
    /// </summary>
    /// <param name="minDist">Distance to set.</param>
	public void SetMinDistance(float minDist)
	{
		// Loops by table length, which equals the array length because InitAudioSources sized the
		// arrays from it; must run after Init.
		for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; i++)
		{
			m_arMotorOn[i].minDistance = minDist;
		}

		for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; i++)
		{
			m_arMotorOff[i].minDistance = minDist;
		}
		if(m_srcMotorOffRumble)
			m_srcMotorOffRumble.minDistance = minDist;
		
		if(m_srcExhaustResonation)
			m_srcExhaustResonation.minDistance = minDist;

		if(m_srcTurbo)
			m_srcTurbo.minDistance = minDist;

		if(m_srcGear)
			m_srcGear.minDistance = minDist;
		
		if(m_srcDamage)
			m_srcDamage.minDistance = minDist;

		if(m_srcScrape)
			m_srcScrape.minDistance = minDist;
		
		if(m_srcBackfire)
			m_srcBackfire.minDistance = minDist;

		if(m_offroadTransition)
			m_offroadTransition.minDistance = minDist;
		
		if(m_offroadDrift)
			m_offroadDrift.minDistance = minDist;

		if(m_offroadDrive)
			m_offroadDrive.minDistance = minDist;

		if(m_srcTireStart)
			m_srcTireStart.minDistance = minDist;

		if(m_srcTireSkid)
			m_srcTireSkid.minDistance = minDist;
	}

    /// <summary>
    /// Set max distance for all car audio sources.
    /// </summary>
    /// <param name="maxDist">Distance to set.</param>
	public void SetMaxDistance(float maxDist)
	{
		// Same bounds and null checks as SetMinDistance, so it also requires Init first.
		for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; i++)
		{
			m_arMotorOn[i].maxDistance = maxDist;
		}

		for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; i++)
		{
			m_arMotorOff[i].maxDistance = maxDist;
		}
		if(m_srcMotorOffRumble)
			m_srcMotorOffRumble.maxDistance = maxDist;
		
		if(m_srcExhaustResonation)
			m_srcExhaustResonation.maxDistance = maxDist;
		
		if(m_srcTurbo)
			m_srcTurbo.maxDistance = maxDist;
		
		if(m_srcGear)
			m_srcGear.maxDistance = maxDist;
		
		if(m_srcDamage)
			m_srcDamage.maxDistance = maxDist;
		
		if(m_srcScrape)
			m_srcScrape.maxDistance = maxDist;
		
		if(m_srcBackfire)
			m_srcBackfire.maxDistance = maxDist;
		
		if(m_offroadTransition)
			m_offroadTransition.maxDistance = maxDist;
		
		if(m_offroadDrift)
			m_offroadDrift.maxDistance = maxDist;
		
		if(m_offroadDrive)
			m_offroadDrive.maxDistance = maxDist;
		
		if(m_srcTireStart)
			m_srcTireStart.maxDistance = maxDist;
		
		if(m_srcTireSkid)
			m_srcTireSkid.maxDistance = maxDist;
	}

	string GetCarSoundRoot()
	{
		// Evaluated at every load call, so each clip path is built from the quality setting
		// current at that moment.
		if(QUALITY_SPECS.IsSoundHighQuality() == true)
		{
			return c_carSoundRoot;
		}
		else
		{
			return c_carSoundRootLow;
		}
	}


    /// <summary>
    /// Get all audioclips.
    /// </summary>
	void InitAudioClips()
	{
        // Copies this type's 21-slot block: slot i reads c_arCarSounds[i + type index × 21], so
        // type index 1, slot 0 reads entry 21. An empty name stores null without logging, and a
        // name that fails to load logs an error and leaves null.
        for (int i = 0; i < m_arAudioClips.Length; i++)
        {
            if (c_arCarSounds[i + m_soundTypeIdx * m_arAudioClips.Length] != "")
            {
				string szPath = GetCarSoundRoot() + c_arCarSounds[i + m_soundTypeIdx * m_arAudioClips.Length];
				m_arAudioClips[i] = Resources.Load(szPath, typeof(AudioClip)) as AudioClip;
                if (!m_arAudioClips[i])
                {
                    Debug.LogError("Cannot find audioclip : " + szPath, gameObject);
                }
            }
            else
            {
                m_arAudioClips[i] = null;
            }
        }

		// Damage clips do not depend on the engine type and load in c_arCarDamageSounds order.
		for (int i = 0; i < m_arDamageAudioClips.Length; i++)
		{
			m_arDamageAudioClips[i] = Resources.Load(GetCarSoundRoot() + c_arCarDamageSounds[i], typeof(AudioClip)) as AudioClip;
            if (!m_arDamageAudioClips[i])
            {
                Debug.LogError("Cannot find audioclip : " + GetCarSoundRoot() + c_arCarDamageSounds[i], gameObject);
            }
		}

        // Formats i + 1, giving suffixes 1 to 3.
        for (int i = 0; i < c_nbBackFires; i++)
        {
            m_arBackfireClips[i] = Resources.Load(GetCarSoundRoot() + string.Format(c_szBackfireFormat, i + 1), typeof(AudioClip)) as AudioClip;
            if (!m_arBackfireClips[i])
            {
                Debug.LogError("Cannot find audioclip : " + GetCarSoundRoot() + string.Format(c_szBackfireFormat, i + 1), gameObject);
            }
        }

        for (int i = 0; i < c_nbGearClips; i++)
        {
            m_arGearClips[i] = Resources.Load(GetCarSoundRoot() + string.Format(c_szGearClipFormat, i + 1), typeof(AudioClip)) as AudioClip;
            if (!m_arGearClips[i])
            {
                Debug.LogError("Cannot find audioclip : " + GetCarSoundRoot() + string.Format(c_szGearClipFormat, i + 1), gameObject);
            }
        }

        for (int i = 0; i < c_nbTireSkidClips; i++)
        {
            m_arTireSkidClips[i] = Resources.Load(GetCarSoundRoot() + string.Format(c_szTireSkidClipFormat, i + 1), typeof(AudioClip)) as AudioClip;
            if (!m_arTireSkidClips[i])
            {
                Debug.LogError("Cannot find audioclip : " + GetCarSoundRoot() + string.Format(c_szTireSkidClipFormat, i + 1), gameObject);
            }
        }

        // Transition clips load for every track type.
        m_srcOfftrackGravelToRoad = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/gravel_to_road", typeof(AudioClip)) as AudioClip;
        m_srcOfftrackRoadToGravel = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/road_to_gravel", typeof(AudioClip)) as AudioClip;

        // Sand tracks load their loops into the gravel slots, so UpdateOfftrack's track_dirt case
        // plays sand there. Snow slots are filled only for DirtAndSnow, and any other type logs an
        // error and leaves both arrays empty.
        if (m_offtrackType == eOffroadSoundType.Dirt)
        {
            m_arOfftrackGravelClips[0] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/gravel_drive_loop", typeof(AudioClip)) as AudioClip;
            m_arOfftrackGravelClips[1] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/gravel_drift_loop", typeof(AudioClip)) as AudioClip;
        }
        else if (m_offtrackType == eOffroadSoundType.DirtAndSnow)
        {
            m_arOfftrackGravelClips[0] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/gravel_drive_loop", typeof(AudioClip)) as AudioClip;
            m_arOfftrackGravelClips[1] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/gravel_drift_loop", typeof(AudioClip)) as AudioClip;

            m_arOfftrackSnowClips[0] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/snow_drive_loop", typeof(AudioClip)) as AudioClip;
            m_arOfftrackSnowClips[1] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/snow_drift_loop", typeof(AudioClip)) as AudioClip;
        }
        else if (m_offtrackType == eOffroadSoundType.Sand)
        {
            m_arOfftrackGravelClips[0] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/sand_drive_loop", typeof(AudioClip)) as AudioClip;
            m_arOfftrackGravelClips[1] = Resources.Load(GetCarSoundRoot() + "Offroad_sounds/sand_drive_skid", typeof(AudioClip)) as AudioClip;
        }
        else
        {
            Debug.LogError("Invalid track sound type!");
        }
    }

    /// <summary>
    /// Return the loaded audio clip.
    /// </summary>
    /// <param name="sound">Clip type to get.</param>
    /// <returns></returns>
    AudioClip GetAudioClip(eCarSound sound)
    {
        // The enum's integer is the slot index, so Rumble1 + n relies on consecutive rumble
        // values; slots whose name was empty return null.
        return m_arAudioClips[(int)sound];
    }

    /// <summary>
    /// Calc an offset from rpm, speed, skid, etc.
    /// </summary>
    /// <returns></returns>
    float GetRPMOffset(){

        // The phase advances faster the harder the car slides, capped at 20 per second; for
        // example, SlideSpeed 10 gives 8 per second.
        timeCnt += Time.deltaTime * Mathf.Min(m_car.SlideSpeed * rpmOffsetSlideMult, 20f);
        // Keeps the phase between 0 and 10.
        if (timeCnt > 10)
        {
            timeCnt -= 10;
        }

        // The amplitude grows with speed: at MySpeed 50 the offset swings up to ±800 RPM. With no
        // slide the phase stops, so the offset holds a fixed fraction of that amplitude.
        return Mathf.Sin(timeCnt) * m_car.MySpeed * rpmOffsetSpeedMult;
    }

    /// <summary>
    /// Get an offset from current car speed.
    /// </summary>
    /// <returns></returns>
    float GetLoadOffset()
    {
        // Reaches 1 at MySpeed 50, and 25 gives 0.5; added to m_load, it keeps motor-on loud and
        // motor-off quiet at speed.
        return Mathf.Clamp(m_car.MySpeed * 0.02f, 0f, 1f);
    }

    /// <summary>
    /// Check if curRPM is between two adjacent startPos and endPos.
    /// Blend in-between and play all the engine audiosources.
    /// </summary>
    /// <param name="curRPM">Current rpm.</param>
    /// <param name="loadOffset"></param>
    void UpdateMotorOn(float curRPM, float loadOffset)
    {
        //Looking for the two clips that are fading in one out.
        int nbFound = 0; //1 = fading in, 2 = fading out
        // Scans the windows in table order: the first match becomes startIndex, a second match is
        // started as well, and any further match is muted. The cross-fade below assumes the second
        // match is startIndex + 1, so windows must be ordered and only neighbours may overlap.
        int startIndex = 0;
        for (int i = 0; i < c_arMotorOnSounds[m_soundTypeIdx].Length; i++)
        {
            if (c_arMotorOnStartingPositions[m_soundTypeIdx][i] < curRPM && curRPM < c_arMotorOnStartingPositions[m_soundTypeIdx][i] + c_arMotorOnLength[m_soundTypeIdx][i])
            {
                if (nbFound == 0)
                {
					// Matching sources start once and keep looping; non-matching ones are muted,
					// not stopped.
					if(!m_arMotorOn[i].isPlaying)
                    	m_arMotorOn[i].Play();
                    startIndex = i;
                    nbFound++;
                }
                else if (nbFound == 1)
                {
					if(!m_arMotorOn[i].isPlaying)
						m_arMotorOn[i].Play();
                    nbFound++;
                }
                else
                {
                    m_arMotorOn[i].volume = 0f;
                }
            }
            else
            {
                m_arMotorOn[i].volume = 0f;
            }
        }

        // Warns only inside the 800–9000 range, since the wobble can push RPM outside it.
        if (nbFound == 0 && curRPM > 800f && curRPM < 9000f)
        {
            Debug.LogWarning("Missing MotorOn sound for RPM :" + curRPM);
        }

        //Audio levels and pitch
        float load = Mathf.Clamp01(m_load + loadOffset);

        // Pitch is RPM divided by the clip's recorded RPM from c_arMotorOnAutoPitch, so the clip
        // plays at normal speed at that RPM; FourCylTurbo slot 0 at 2000 RPM gets pitch 1.0.
        float pureRpmPitch = curRPM / c_arMotorOnAutoPitch[m_soundTypeIdx][startIndex];
        // With a single match, that clip takes the full load-scaled volume.
        if (nbFound == 1)
        {
            m_arMotorOn[startIndex].volume = m_volumeEngineMult * m_volumeEngine * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
            m_arMotorOn[startIndex].pitch = pureRpmPitch;
        }
        else
        {
            float endPosition = c_arMotorOnStartingPositions[m_soundTypeIdx][startIndex] + c_arMotorOnLength[m_soundTypeIdx][startIndex];
            float startPosition = c_arMotorOnStartingPositions[m_soundTypeIdx][startIndex + 1];
            // ratio runs from 0 where the next window starts to 1 where the current one ends. At
            // 2000 RPM on FourCylTurbo, ratio = (2000 − 1879.4) / (2598.9 − 1879.4) ≈ 0.168, so
            // slot 0 gets 0.832 of the volume and slot 1 gets 0.168, with pitch 2000 / 3500 ≈
            // 0.571.
            float ratio = (curRPM - startPosition) / (endPosition - startPosition);

            float nextPureRpmPitch = curRPM / c_arMotorOnAutoPitch[m_soundTypeIdx][startIndex + 1];

            m_arMotorOn[startIndex].volume = m_volumeEngineMult * m_volumeEngine * (1 - ratio) * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
            m_arMotorOn[startIndex].pitch = pureRpmPitch;

            m_arMotorOn[startIndex + 1].volume = m_volumeEngineMult * m_volumeEngine * (ratio) * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOn);
            m_arMotorOn[startIndex + 1].pitch = nextPureRpmPitch;
        }
    }


    /// <summary>
    /// Same as MotorOn, but in case of breaking and clutch drops.
    /// </summary>
    /// <param name="curRPM">Current rpm</param>
    /// <param name="loadOffset"></param>
    void UpdateMotorOff(float curRPM, float loadOffset)
    {
        //Looking for the two clips that are fading in one out.
        int nbFound = 0; //1 = fading in, 2 = fading out
        int startIndex = 0;
        // Same scan as UpdateMotorOn, over the motor-off tables.
        for (int i = 0; i < c_arMotorOffSounds[m_soundTypeIdx].Length; i++)
        {
            if (c_arMotorOffStartingPositions[m_soundTypeIdx][i] < curRPM && curRPM < c_arMotorOffStartingPositions[m_soundTypeIdx][i] + c_arMotorOffLength[m_soundTypeIdx][i])
            {
                if (nbFound == 0)
                {
					if(!m_arMotorOff[i].isPlaying)
                    	m_arMotorOff[i].Play();
                    startIndex = i;
                    nbFound++;
                }
                else if (nbFound == 1)
                {
					if(!m_arMotorOff[i].isPlaying)
						m_arMotorOff[i].Play();
                    nbFound++;
                }
                else
                {
                    m_arMotorOff[i].volume = 0f;
                }
            }
            else
            {
                m_arMotorOff[i].volume = 0f;
            }
        }

        // Warns whenever nothing matches, without the RPM bounds that the motor-on warning uses.
        if (nbFound == 0)
        {
            Debug.LogWarning("Missing MotorOff sound for RPM :" + curRPM);
        }

        //Audio levels and pitch
        float load = Mathf.Clamp01(m_load + loadOffset);
        // Off volume uses the complement of the on load, so the two sets cross-fade with throttle:
        // a clamped load of 0.3 gives on 0.3 and off 0.7.
        load = Mathf.Clamp01(1f - load);

        float pureRpmPitch = curRPM / c_arMotorOffAutoPitch[m_soundTypeIdx][startIndex];
        if (nbFound == 1)
        {
            m_arMotorOff[startIndex].volume = m_volumeEngineMult * m_volumeEngine * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
            m_arMotorOff[startIndex].pitch = pureRpmPitch;
        }
        else
        {
            float endPosition = c_arMotorOffStartingPositions[m_soundTypeIdx][startIndex] + c_arMotorOffLength[m_soundTypeIdx][startIndex];
            float startPosition = c_arMotorOffStartingPositions[m_soundTypeIdx][startIndex + 1];
            // For V8 at 1500 RPM, windows 0 (0–1713) and 1 (1040.4–2879) match, so ratio = (1500 −
            // 1040.4) / (1713 − 1040.4) ≈ 0.683.
            float ratio = (curRPM - startPosition) / (endPosition - startPosition);

            float nextPureRpmPitch = curRPM / c_arMotorOffAutoPitch[m_soundTypeIdx][startIndex + 1];

            m_arMotorOff[startIndex].volume = m_volumeEngineMult * m_volumeEngine * (1 - ratio) * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
            m_arMotorOff[startIndex].pitch = pureRpmPitch;

            m_arMotorOff[startIndex + 1].volume = m_volumeEngineMult * m_volumeEngine * (ratio) * load * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.MotorOff);
            m_arMotorOff[startIndex + 1].pitch = nextPureRpmPitch;
        }
    }

    /// <summary>
    /// Play the random rumbling audioclip if curRPM falls in any of the offRumble ranges.
    /// </summary>
    /// <param name="curRPM">Current rpm.</param>
    void UpdateMotorOffRumble(float curRPM)
    {
		//Update only if rumble exists
		if(!m_srcMotorOffRumble) return;

        bool doRumble = false;
        // Stops at the first window that contains curRPM.
        for (int i = 0; i < c_arRumbleStarts[m_soundTypeIdx].Length; i++)
        {
            if (curRPM > c_arRumbleStarts[m_soundTypeIdx][i] && curRPM <= c_arRumbleStarts[m_soundTypeIdx][i] + c_arRumbleLengths[m_soundTypeIdx][i])
            {
                doRumble = true;
                break;
            }
        }
        if (doRumble)
        {
            if (!m_srcMotorOffRumble.isPlaying)
            {
                // A new random clip is chosen only when the loop restarts; the int Random.Range
                // excludes its upper bound, so Euro picks among the three clips starting at
                // Rumble1.
                int nRandom = Random.Range(0, c_arRumbleStarts[m_soundTypeIdx].Length);
                m_srcMotorOffRumble.clip = GetAudioClip(eCarSound.Rumble1 + nRandom);
                m_srcMotorOffRumble.Play();
            }
            // Only negative load, meaning falling speed, gives rumble volume; with positive load
            // the loop keeps playing silently.
            float load = Mathf.Clamp(m_load, -1f, 0f);
            load = Mathf.Abs(load);

            //Balancing the volume so that we don't have volume jumps between low-idle and high band
            curRPM = Mathf.Clamp(curRPM, 2200, 4000) - 2200f;
            curRPM = curRPM / (4000f - 2200f);

            m_srcMotorOffRumble.volume = m_volumeEngineMult * m_volumeEngine * load * curRPM * 
                GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Rumble);
        }
        else if (m_srcMotorOffRumble.isPlaying)
        {
            m_srcMotorOffRumble.Stop();
        }
    }

    void UpdateMotorExhaustResonation(float curRPM)
    {
		//Update only if exhaust exists
		if(!m_srcExhaustResonation) return;

        if(!m_srcExhaustResonation.isPlaying)
        {
            // Once started the loop keeps playing, and only its volume and pitch change.
            m_srcExhaustResonation.Play();
        }

        const float resonationPitchDived = 1800f;

        // Pitch is 1 at 1800 RPM; 3600 gives 2.
        float pitch = curRPM/resonationPitchDived;
        m_srcExhaustResonation.pitch = pitch;

        // Positive load uses the on factor; negative load is multiplied by the negated off factor,
        // so the volume stays positive. m_load −1.5 with a factor of 1 gives 0.5 of full volume.
        float load = Mathf.Clamp(m_load / 3f, -1f, 1f);
        if(load > 0.0f)
        {
            m_srcExhaustResonation.volume = m_volumeEngineMult * m_volumeEngine * (load * c_arResonanceOnVolume[m_soundTypeIdx]) * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
        } else
        {
            m_srcExhaustResonation.volume = m_volumeEngineMult * m_volumeEngine * (load * -c_arResonanceOffVolume[m_soundTypeIdx]) * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Exhaust);
        }
    }

    /// <summary>
    /// Change to random tire skid clip.
    /// </summary>
    void ChangeTireSkid()
    {
        // The int range excludes 3, so the index is 0 to 2, and the current clip may be picked
        // again.
        m_srcTireSkid.clip = m_arTireSkidClips[Random.Range(0, c_nbTireSkidClips)];
    }

    /// <summary>
    /// Update skid and slide volume by speed.
    /// </summary>
    void UpdateTireSkid()
    {
        // The loop is started when it is not playing; the volume below decides whether it is
        // heard.
        if(!m_srcTireSkid.isPlaying)
        {
            m_srcTireSkid.Play();
        }

        float speed = Mathf.Abs(m_car.MySpeed);
        float slide = Mathf.Abs(m_car.SlideSpeed);

        float handBrake = 0f;

        //Burnout
        if (m_car.burnoutTimer != 0)
        {
            // fNormTime is the fraction of the burnout remaining; with half remaining, slide gains
            // 15 and speed gains 60.
            float fNormTime = Mathf.Clamp01((m_car.burnoutTimer - Time.time * Time.timeScale) / m_car.burnoutLength);
            slide += 30 * fNormTime;
            speed += 80 * fNormTime + 20;
            m_lastTireSkidSign = m_car.SlideSign;
        }

        if (m_car.EBrake)
        {
            // The handbrake boost applies only above MySpeed 20, and only while
            // HandbrakeController is absent or its brake is not held. It fades as real slide
            // grows: slide 5 with full remaining time gives 17 × 1 × 0.5 = 8.5.
            if (m_car.MySpeed * 2 > 40)
            {
				if ((HandbrakeController.INSTANCE == null) || !HandbrakeController.INSTANCE.IsEbrakeHeld()) {
					handBrake = 17f*m_car.EBrakeRemainingTimeNorm * (1 - Mathf.Clamp01(slide / 10));
				}
			}
        }

        if (m_car.GearCurrent == -1)
        {
            // In reverse gear, a third of the speed counts as slide, so fast reversing can skid.
            slide = slide + m_car.MySpeed / 3;
        }

        // A skid needs slide plus handbrake above 2 and a rear wheel on the ground.
        if ((slide + handBrake > 2) && m_car.HasRearWheelOnGround())
        {
            // A flip in slide direction swaps to a random skid clip, except while the handbrake
            // boost is active.
            if (m_lastTireSkidSign != m_car.SlideSign && handBrake == 0)
            {
                ChangeTireSkid();
            }

            // Speed 6, slide 10 and no handbrake give 0.5 × 0.5 × SFX × 0.55, with pitch 0.7 + 0.1
            // = 0.8.
            m_srcTireSkid.volume = Mathf.Clamp01(speed / 12) *
                Mathf.Clamp01((slide + handBrake)/ 20) * m_volumeSFX * 0.55f;
            m_srcTireSkid.pitch = 0.7f + 0.01f * slide;
            m_lastTireSkidSign = m_car.SlideSign;
        }
        else
        {
            m_srcTireSkid.volume = 0f;
            m_srcTireSkid.Stop();
        }
        // Applied after the volume is set, this quarters skid volume on any non-road surface.
        if (m_car.TrackType != carBase.eTrackType.track_road && m_car.TrackType != carBase.eTrackType.track_player_default)
        {
            m_srcTireSkid.volume *= 0.25f;
        }
    }

    /// <summary>
    /// Update offroad volume, played in mid-road, gravel, dirt, etc.
    /// </summary>
    void UpdateOfftrack()
    {
        //Played when we transition from one type of road to another.
        float speed = Mathf.Abs(m_car.MySpeed);
        float slide = Mathf.Abs(m_car.SlideSpeed);

        // The flag tracks the last surface: returning to road clears it, and entering a non-road
        // surface while not isOfftrack sets it. Each flip plays a transition clip only above speed
        // 15, but the flag changes at any speed.
        if (m_offtrackSoundPlayed && (m_car.TrackType == carBase.eTrackType.track_road || m_car.TrackType == carBase.eTrackType.track_player_default))
        {
            if (speed > 15.0f)
            {
                m_offroadTransition.clip = m_srcOfftrackGravelToRoad;
                // Pitch is speed / 20, clamped to 0.8–1.5: speed 20 gives 1.0 and 40 gives 1.5.
                m_offroadTransition.pitch = Mathf.Clamp(speed / 20f, rpmOffsetSlideMult, c_turboDelay);
                m_offroadTransition.Play();
            }
            m_offtrackSoundPlayed = false;
        }
        else if (!m_car.isOfftrack && !m_offtrackSoundPlayed && m_car.TrackType != carBase.eTrackType.track_road && m_car.TrackType != carBase.eTrackType.track_player_default)
        {
            if (speed > 15.0f)
            {
                m_offroadTransition.clip = m_srcOfftrackRoadToGravel;
                m_offroadTransition.pitch = Mathf.Clamp(speed / 20f, rpmOffsetSlideMult, c_turboDelay);
                m_offroadTransition.Play();
            }
            m_offtrackSoundPlayed = true;
        }

        if (m_offroadTransition.isPlaying)
        {
            // While the transition plays, its volume follows speed and is full at 30 and above.
            m_offroadTransition.volume = Mathf.Clamp01(speed / 30) * m_volumeSFX * 0.4f;
        }

		if (m_car.TrackType != carBase.eTrackType.track_road && m_car.TrackType != carBase.eTrackType.track_player_default)
        {
            // Clips swap only when the surface changes, and only dirt and snow have cases here, so
            // other non-road types keep the previous clips, which may be none.
            if (m_car.TrackType != m_lastTrackType)
            {
                if (m_car.TrackType != carBase.eTrackType.track_road)
                {
                    switch (m_car.TrackType)
                    {
                        case carBase.eTrackType.track_dirt:
                            m_offroadDrive.clip = m_arOfftrackGravelClips[0];
                            m_offroadDrift.clip = m_arOfftrackGravelClips[1];
                            break;
                        case carBase.eTrackType.track_snow:
                            m_offroadDrive.clip = m_arOfftrackSnowClips[0];
                            m_offroadDrift.clip = m_arOfftrackSnowClips[1];
                            break;
                    }
                }
                m_lastTrackType = m_car.TrackType;
            }

            //Burnout
            if (m_car.burnoutTimer != 0)
            {
                float fNormTime = Mathf.Clamp01((m_car.burnoutTimer - Time.time * Time.timeScale) / m_car.burnoutLength);
                slide = slide + 30 * fNormTime;
                speed += 80 * fNormTime + 20;
            }

            // driftToDriveRatio moves volume from the drive loop to the drift loop as slide grows.
            // Speed 24 and slide 10 give 1 × 0.5 = 0.5, so each loop gets half, scaled by
            // clamp01(48 / 50) = 0.96, and both get pitch 0.6.
            float driftToDriveRatio = Mathf.Clamp01(speed / 12) *
                Mathf.Clamp01(slide / 20);
            float driftPitch = 0.5f + 0.01f * slide;
            float speedClamped = Mathf.Clamp01((speed * 2)/ 50);

            if(!m_offroadDrive.isPlaying)
            {
                m_offroadDrive.Play();
            }

            m_offroadDrive.volume = (1f - driftToDriveRatio) * m_volumeSFX * 0.65f * speedClamped;
            m_offroadDrive.pitch = driftPitch;

            if(!m_offroadDrift.isPlaying)
            {
                m_offroadDrift.Play();
            }
            m_offroadDrift.volume = driftToDriveRatio * m_volumeSFX * 0.65f * speedClamped;
            m_offroadDrift.pitch = driftPitch;
        }
        else
        {
            // On road both loops are silenced and stopped.
            m_offroadDrift.volume = 0f;
            m_offroadDrift.Stop();
            m_offroadDrive.volume = 0f;
            m_offroadDrive.Stop();
        }
    }

    /// <summary>
    /// Play turbo in c_turboDelay seconds.
    /// </summary>
    public void PlayDelayedTurbo()
    {
        // Skipped while paused; the scheduled time uses the same Time.time × timeScale base as the
        // check in Update.
        if (Time.timeScale != 0)
        {
            m_turboNextTime = Time.time * Time.timeScale + c_turboDelay;
        }
    }

	/// <summary>
	/// Plays the turbo sound.
	/// </summary>
	/// <param name="force">If set to <c>true</c>, skips the minimum time since the last turbo.</param>
    public void PlayTurbo(bool force = false)
    {
        // Returns when there is no turbo source or the game is paused.
        if (!m_srcTurbo || Time.timeScale == 0)
            return;

        //Do not play if:
        //- Playing quite early since the last turbo
        if (!force && Time.time/Time.timeScale - m_turboLastTime < c_turboMinTime)
        {
            return;
        }

        // Recorded even when a dump is still playing, so the cooldown restarts on every accepted
        // call.
        m_turboLastTime = Time.time/Time.timeScale;
        
        if (!m_srcTurbo.isPlaying)
        {
            // Clip by SpeedCurrent: below 0.6 low, below 0.8 (rpmOffsetSlideMult) medium,
            // otherwise high.
            if (m_car.SpeedCurrent < 0.6f)
			{
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpLow);
			}
            else if (m_car.SpeedCurrent < rpmOffsetSlideMult)
			{
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpMed);
			}
            else
			{
				m_srcTurbo.clip = GetAudioClip(eCarSound.TurboDumpHigh);
			}
            m_srcTurbo.volume = m_volumeEngine * GAME_SETTINGS.GetCarVolume(m_soundType, eCarVolumeType.Turbo);
            m_srcTurbo.Play();
        }
    }

    public void PlayGearUp()
    {
        // Ignored while a gear sound plays, which also skips the tire chirp and the backfire.
        if (m_srcGear.isPlaying)
        {
            return;
        }

        m_srcGear.clip = m_arGearClips[Random.Range(0, c_nbGearClips)];
        m_srcGear.volume = m_volumeSFX * 0.3f;
        m_srcGear.Play();

        // The int range is 0 to 5, so the tire chirp has a one-in-six chance.
        if (Random.Range(0, 6) == 0)
        {
            m_srcTireStart.Play();
        }

        // The backfire plays only if the backfire source is free.
        PlayBackfire();
    }

    /// <summary>
    /// Collisions with barrier/cone/haystack/etc.
    /// </summary>
    /// <param name="carDamageSound"></param>
    public void PlayDamage(eCarDamageSound carDamageSound)
    {
        // Hits are ignored while one is playing. The eCarDamageSound value indexes the clips in
        // c_arCarDamageSounds order, and volume scales with |SpeedCurrent|.
        if (!m_srcDamage.isPlaying)
        {
            m_srcDamage.clip = m_arDamageAudioClips[(int)carDamageSound];
            m_srcDamage.volume = Mathf.Abs(m_car.SpeedCurrent) * m_volumeSFX * 0.5f;
            m_srcDamage.Play();
        }
    }

    /// <summary>
    /// Play a loop while staing in contact with the barrier/cone/etc.
    /// </summary>
    /// <param name="carDamageSound"></param>
    public void PlayStaySound(eCarDamageSound carDamageSound)
    {
        switch (carDamageSound)
        {
            case eCarDamageSound.ScrapeBarrier:
                // Every call refreshes the timestamp that Update uses to stop the loop 0.2 seconds
                // after contact ends.
                m_lastScrapeTime = Time.time;
                if (!m_srcScrape.isPlaying && Mathf.Abs(m_car.MySpeed) > c_minScrapeSpeed)
                {
                    m_srcScrape.Play();
                }
                // Volume rises with speed and is full at 20; speed 10 gives 0.5 × SFX × 0.5.
                m_srcScrape.volume = Mathf.Clamp01(m_car.MySpeed/20) * m_volumeSFX * 0.5f;
                break;
        }
    }

    void PlayBackfire()
    {
        if(m_srcBackfire.isPlaying)
        {
            return;
        }

        m_srcBackfire.clip = m_arBackfireClips[Random.Range(0, c_nbBackFires)];
        m_srcBackfire.volume = m_volumeSFX * 0.4f;
        m_srcBackfire.Play();
        // The car is notified only when a backfire actually starts.
        m_car.OnBackfireAudio();
    }
}
