/*
 * Scores drift combos for a car and drives the HUD that shows them. On each Update where the car's
 * slide speed is above a cutoff, points accrue as distance travelled times a multiplier built from
 * angle, speed and bonus-zone terms. Once the car has stopped drifting long enough, the running
 * sum is banked into the total. Collisions, leaving the track and driving the wrong way discard
 * the running combo, and the first two start a penalty timer that suspends scoring until it runs
 * out. Left and right ComboSlider pairs animate the multiplier and the leading bonus. The Car
 * property must be set before Update does anything.
 */
using System;

using UnityEngine;

public class ComboController
{
	/// <summary>
	/// Each value is both a bit index in the bonus masks and the column of m_arBonusTexts and
	/// m_arComboSliders; qty (3) is the loop bound everywhere.
	/// </summary>
	public enum eBonusType: int
	{
		Speed = 0,
		Style,
		Zone,
		qty
	}

	/// <summary>
	/// Stages of the drift label in ShowCurrentCombo: nothing shown, a single drift, then a combo
	/// once the slide direction has flipped.
	/// </summary>
	enum eComboState: int
	{
		None = 0,
		Drift,
		DriftCombo,
		qty
	}


	/// <summary>
	/// Single-bit masks per bonus (Speed 1, Style 2, Zone 4), matching the shifts done in
	/// SetBonusActive and IsBonusActive.
	/// </summary>
	enum eBonusTypeBit: int
	{
		Speed = 1 << (int)eBonusType.Speed,
		Style = 1 << (int)eBonusType.Style,
		Zone = 1 << (int)eBonusType.Zone,
	}

	/// <summary>
	/// Raised by CalcBonuses with the new total each time a combo is banked.
	/// </summary>
	public static event Action<long> onPointUpdate;

    private eComboState m_comboState = eComboState.None;
    /// <summary>
    /// Seconds, scaled by Time.timeScale, between refreshes of the on-screen combo score; the
    /// constructor replaces it from the quality settings.
    /// </summary>
    private float m_comboRefreshTime = 0.25f;
    private float m_lastComboRefreshTime;
    private int m_lastMultiplicator;

	/// <summary>
	/// Column of the bonus slider last slid in; only that slider gets the grace delay before
	/// fading.
	/// </summary>
	private int m_lastActiveBonusIdx;
	/// <summary>
	/// Time the shown bonus slider first lost its bonus; 0 means no grace period is running.
	/// </summary>
	private float m_lastNoBonusTimeBonus;
	/// <summary>
	/// Same grace timer as above, but for the multiplier sliders.
	/// </summary>
	private float m_lastNoBonusTimeMult;
    
    /// <summary>
    /// Absolute Time.time until which scoring is suspended; 0 means no penalty is pending.
    /// </summary>
    private float m_penaltyTimer;

	private GameObject m_imgTireMark;
    /// <summary>
    /// Index 0 is the left HUD group and 1 the right, the same as (int)ComboSlider.eSide in
    /// InitComboSliders.
    /// </summary>
    private SpriteText[] m_txtMultiplier = new SpriteText[2];
	private SpriteText[] m_txtMultiplierString = new SpriteText[2];

	/// <summary>
	/// Indexed [side, bonus]: one row per HUD side, one column per eBonusType.
	/// </summary>
	private SpriteText[,] m_arBonusTexts = new SpriteText[2,3];

    private SpriteText m_txtDrift;
    private SpriteText m_txtPenalty;

    private SpriteText m_txtCurrentScore;
    private SpriteText m_txtCurrentScoreText;
    private SpriteText m_txtTotalScore;


    private long m_totalPoints = 0;

    private carController m_car;
    
    private int m_currentBonuses = 0; // Active bonus flags for the current update
	private int m_lastBonuses = 0; // Active bonus flags for last update
    private int m_currentMult = 0; // Current multiplier for all bonus awarded for this update
    private float m_realCurrentMult = 0; // Current multiplier for all bonus awarded for this update
    private float m_currentComboSum = 0; // Current points made without the points kept.
    private float m_driftStartTime; // Time of the start of the current drift in the current combo.
    private float m_driftStopTime; // Time of the end of the current drift in the current combo.
    private float m_zoneStartTime; // Time of the start of the current zone in the current combo.
    /// <summary>
    /// Slide sign seen at the start of the drift, or 0 after Reset; a change of sign during a drift
    /// turns it into a combo.
    /// </summary>
    private float m_lastSlideSign;

    private bool m_isDriftCombo;
    private bool m_isWrongWay;
    private long m_bestCombo;
    private float m_longestDrift;
    private float m_totalDrift;
    /// <summary>
    /// Car position at the end of the previous processed Update; drift points are paid on the
    /// distance from here to the current position.
    /// </summary>
    private Vector3 m_lastPostion = Vector3.zero;

    private GameObject m_leftBonusMsgRoot;
	private ComboSlider[] m_csMultiplier = new ComboSlider[2];
	private ComboSlider[] m_csMultiplierString = new ComboSlider[2];
    private Vector3 m_initLeftPosition = Vector3.zero;

    private GameObject m_rightBonusMsgRoot;
    private ComboSlider[,] m_arComboSliders = new ComboSlider[2,3];
    private Vector3 m_initRightPosition = Vector3.zero;
    /// <summary>
    /// The m_hasDone flags outlive combos and are cleared only by ClearRecord; the m_isDoing flags
    /// last one combo and are promoted by CalcBonuses.
    /// </summary>
    private bool m_hasDoneDrift;
    private bool m_hasDoneZone;
    private bool m_hasDoneStyle;
    private bool m_hasDoneSpeed;
    private bool m_isDoingZone;
    private bool m_isDoingStyle;
    private bool m_isDoingSpeed;

	/// <summary>
	/// The doubled car speed maps linearly from 60 to 90 onto 0 to 12 extra points per distance
	/// unit; see GetSpeedBonus.
	/// </summary>
	private const float SPEED_BONUS_MINSPEED = 60.0f;
	private const float SPEED_BONUS_MINBONUS = 0.0f;
	private const float SPEED_BONUS_MAXSPEED = 90.0f;
	private const float SPEED_BONUS_MAXBONUS = 12.0F;

	private const long MAX_TOTAL_POINTS = 99999999999L;
	private const float MAX_DRIFT_POINTS = 9999999.0F;

	/// <summary>
	/// Speed multiplier starts above 65, adds one step per 5 units up to 10, and contributes a
	/// quarter of that to the real multiplier.
	/// </summary>
	public const float SPEED_MIN = 65.0f;
	private const float SPEED_DIVIDER = 5.0f;
	private const int SPEED_MAX_MULT = 10;
	private const float SPEED_MULT_DIVIDER = 4.0f;

	/// <summary>
	/// Zone multiplier grows by one every half second inside a zone, up to 4, and contributes an
	/// eighth of that to the real multiplier.
	/// </summary>
	private const float ZONE_TIME_PER_MULT = 0.5f;
	private const int ZONE_MAX_MULT = 4;
	private const float ZONE_MULT_DIVIDER = 8.0f;

	/// <summary>
	/// Angle multiplier starts above 17 degrees, grows by one per 15 degrees up to 5, and
	/// contributes an eighth of that to the real multiplier.
	/// </summary>
	private const int ANGLE_MIN = 17;
	private const int ANGLE_DIVIDER = 15;
	private const int ANGLE_MAX_MULT = 5;
	private const float ANGLE_MULT_DIVIDER = 8.0f;

	/// <summary>
	/// Parallel arrays indexed by eBonusType: HUD child names and language keys for the bonus
	/// labels.
	/// </summary>
	private static string[] c_arBonusTextNames = {"HUD_SPEEDBONUS", "HUD_STYLEBONUS", "HUD_ZONEBONUS" };
	private static string[] c_arBonusKeyNames = { "SpeedBonus", "AngleBonus", "ZoneBonus" };

    /// <summary>
    /// prefabGO must contain LEFT_TEXT_GROUP, RIGHT_TEXT_GROUP and the text children InitUIElements
    /// looks up, or the lookups here fail.
    /// </summary>
    public ComboController(GameObject prefabGO)
    {
        m_totalPoints = 0;
        m_currentBonuses = 0;
		m_lastBonuses = 0;
        m_currentMult = 0;
        m_realCurrentMult = 0;
		m_comboRefreshTime = QUALITY_SPECS.GetCurrentComboRefreshTime();

        m_leftBonusMsgRoot = GameUtil.FindChildByName(prefabGO, "LEFT_TEXT_GROUP");
        m_initLeftPosition = m_leftBonusMsgRoot.transform.position;

        m_rightBonusMsgRoot = GameUtil.FindChildByName(prefabGO, "RIGHT_TEXT_GROUP");
        m_initRightPosition = m_rightBonusMsgRoot.transform.position;

		InitUIElements(prefabGO);
    }

    public long TotalPoints
    {
        get { return m_totalPoints; }
        // The setter clamps the value to MAX_TOTAL_POINTS.
        set { m_totalPoints = (long)(Mathf.Min(value, MAX_TOTAL_POINTS)); }
    }

    public long BestCombo { get { return m_bestCombo; } }

    public float LongestDrift { get { return m_longestDrift; } }

    public float TotalDrift { get { return m_totalDrift; } }

    public carController Car { set { m_car = value; } }

	public SpriteText TxtDrift    { get { return m_txtDrift;    } }
	public GameObject ImgTireMark { get { return m_imgTireMark; } }

	/// <summary>
	/// Advances only the multiplier and bonus slider displays; the score is not touched.
	/// </summary>
	public void UpdateEnd()
	{
		UpdateMultiplicators();
		UpdateComboSliders();
	}

    public void Update()
    {
        // Paused (timeScale 0), no car yet, or locked by LockIt: nothing is scored, animated or
        // tracked.
        if (Time.timeScale == 0f || !m_car || m_comboLocked)
            return;

        
        // OnOffTrack resets the combo and restarts the penalty timer on every off-track frame, so
        // the penalty lasts until the delay passes after the car returns.
        if (m_car.isOfftrack) 
            OnOffTrack();

        // During a penalty or while wrong-way, only the sliders animate and the position is
        // tracked, so distance covered then earns nothing.
        if ((m_penaltyTimer != 0f && Time.time < m_penaltyTimer) || m_isWrongWay)
        {
            UpdateMultiplicators();
            UpdateComboSliders();
            m_lastPostion = m_car.transform.position;
            return;
        }
        else if (m_penaltyTimer > 0f)
        {
            m_txtCurrentScore.gameObject.SetActive(false);
            m_txtCurrentScoreText.gameObject.SetActive(false);
            HidePenalty();            
        }


        // Both multipliers are rebuilt from scratch each frame: 1 for drifting plus whatever
        // UpdateStyle, UpdateSpeed and UpdateZone add.
        m_currentMult = 0;
        m_realCurrentMult = 0;
        if (IsDrifting() && !m_car.IsCheatingInReverse()) // We are drifting.
        {
            // The first drifting frame after Reset records the direction; a later flip marks the
            // drift as a combo for ShowCurrentCombo.
            if (m_lastSlideSign == 0)
            {
                m_isDriftCombo = false;
                m_lastSlideSign = m_car.SlideSign;
            }
            else if (m_car.SlideSign != m_lastSlideSign)
            {
                m_isDriftCombo = true;
                m_lastSlideSign = m_car.SlideSign;
            }

            m_currentMult += 1;
            m_realCurrentMult += 1.0f;
            // 0 is the "no drift yet" sentinel. Clearing the stop time means that resuming within
            // the end window continues the same combo.
            if (m_driftStartTime == 0.0f) // We are starting the combo.
                m_driftStartTime = Time.time; // We store the start time of the combo.
            m_driftStopTime = 0.0f;
			// Snapshot taken before the Update* calls rebuild the mask, so WasBonusActive reports
			// last frame's bonuses to UpdateComboSliders.
			m_lastBonuses = m_currentBonuses;

            UpdateStyle(); // We check if style bonus should be active or not and init m_currentMult if needed.
            UpdateSpeed(); // We check if speed bonus should be active or not and init m_currentMult if needed.
            UpdateZone(); // We check if area bonus should be active or not and init m_currentMult if needed.                                                
            // Worked example with angle 40 and doubled speed 80, no zone. Real multiplier is 1 +
            // 2/8 + 4/4 = 2.25 and the speed bonus is 8. A 2-unit move then earns 2.25 * (22 + 8)
            // * 2 = 135 points, and the HUD shows X7.
            float speedBonus = GetSpeedBonus(); // We add a variable bonus if the car is really fast.
			if (CHEATS.s_superPoints)
			{
				m_currentComboSum += (1000.0f + speedBonus) * Vector3.Distance(m_lastPostion, m_car.transform.position);
			}
			else
			{
				m_currentComboSum += m_realCurrentMult * (POINTS_PER_DISTANCE + speedBonus) * Vector3.Distance(m_lastPostion, m_car.transform.position);
			}
			// The running sum is capped at MAX_DRIFT_POINTS.
			m_currentComboSum = Mathf.Min(m_currentComboSum, MAX_DRIFT_POINTS);

            // Sums at or below 200 are never shown or banked here; they stay in the running sum
            // and carry into the next drift.
            if (m_currentComboSum > MIN_COMBO_POINT)
            {
                ShowCurrentCombo(false);
            }

        }
        else if (m_currentComboSum > MIN_COMBO_POINT && m_driftStopTime == 0.0f) // We store the time we've stopped the drift.
        {
            m_driftStopTime = Time.time;
            ShowCurrentCombo(true);
        }
        else if (m_currentComboSum > MIN_COMBO_POINT && Time.time - m_driftStopTime > MAX_NO_DRIFT_TIME * Time.timeScale) // The combo is finished, we store and reset.
        {            
            HideCurrentCombo();
            HideCurrentScore();
            CalcBonuses(false);
            OnDriftPoints();
            Reset();
        }

        UpdateMultiplicators();
        UpdateComboSliders();
        
        m_lastPostion = m_car.transform.position;
    }

    public void OnDriftPoints()
    {
        // Sends the rounded combo sum to the car, then displays the already-updated total.
        m_car.OnDriftPoints(Mathf.RoundToInt(m_currentComboSum));
        m_txtTotalScore.Text = m_totalPoints.ToString("N0");
    }

    private float GetSpeedBonus()
    {
        // Speed is doubled before comparing thresholds, as in UpdateSpeed. Example: doubled 75
        // gives t = 0.5, so the bonus is 6.
        float forwardSpeed = m_car.MySpeed * 2.0f;
        if (forwardSpeed < SPEED_BONUS_MINSPEED)
            return 0.0f;

        float t = Mathf.Clamp01((forwardSpeed - SPEED_BONUS_MINSPEED) / (SPEED_BONUS_MAXSPEED - SPEED_BONUS_MINSPEED));

        // Linear blend from MINBONUS to MAXBONUS; with MINBONUS at 0 only t * 12 remains.
        return (1.0f - t) * SPEED_BONUS_MINBONUS + t * SPEED_BONUS_MAXBONUS;
    }

    /// <summary>
    /// Banks the running combo into the records and the total. At game finish the drift may still
    /// be going, so its stop time is taken as now.
    /// </summary>
    public void CalcBonuses(bool isGameFinish)
    {
        if (isGameFinish)
        {
            m_driftStopTime = Time.time;
        }
        
        // Drift lengths are the stop-start interval divided by Time.timeScale.
        m_longestDrift = Mathf.Max(m_longestDrift, (m_driftStopTime - m_driftStartTime) / Time.timeScale);
        m_bestCombo = (long)Mathf.Max(m_bestCombo, (long)Mathf.RoundToInt(m_currentComboSum));
        
		m_totalDrift += (m_driftStopTime - m_driftStartTime) / Time.timeScale;

        m_totalPoints += Mathf.RoundToInt((float)m_currentComboSum);
        m_totalPoints = (long)Mathf.Min((int)m_totalPoints, MAX_TOTAL_POINTS);
        
        // Promotes this combo's bonuses to the persistent flags reported by HasCompleted*.
        if (m_isDoingSpeed)
            m_hasDoneSpeed = true;
        
        if (m_isDoingStyle)
            m_hasDoneStyle = true;
        
        if (m_isDoingZone)
            m_hasDoneZone = true;
        
        if (onPointUpdate != null)
            onPointUpdate(m_totalPoints);

        // No sound is played for the final bank at game finish.
        if (UISoundController.GetInstance() != null && !isGameFinish)
            UISoundController.GetInstance().PlaySoundById(UISound.POINT_ADDED);
    }

    /// <summary>
    /// Clears only the current combo: total, records, m_hasDone flags, penalty timer and HUD are
    /// kept. Zone start time needs no reset because the cleared zone bit makes UpdateZone restamp
    /// it.
    /// </summary>
    public void Reset()
    {
		m_lastNoBonusTimeBonus = 0f;
		m_lastNoBonusTimeMult = 0f;

        m_lastSlideSign = 0;
        m_isDriftCombo = false;
        m_comboState = eComboState.None;
        m_lastComboRefreshTime = 0;
        m_lastMultiplicator = 0;

        m_currentBonuses = 0;
		m_lastBonuses = 0;
        m_currentMult = 0;
        m_realCurrentMult = 0;
        m_currentComboSum = 0;        
        m_driftStartTime = 0;
        m_driftStopTime = 0;
        m_isDoingSpeed = false;
        m_isDoingStyle = false;
        m_isDoingZone = false;        
    }

	/// <summary>
	/// Full restart of scoring. It also zeroes the total and the m_hasDone flags and hides the HUD,
	/// while best combo and drift records are kept. OnDriftPoints calls into the car, so Car must
	/// be set first.
	/// </summary>
	public void ClearRecord()
	{
		m_hasDoneSpeed = false;
		m_hasDoneStyle = false;
		m_hasDoneZone = false;

		m_totalPoints = 0L;
		Reset();
		HideCurrentScore();
		HideCurrentCombo();
		HidePenalty();
		OnDriftPoints();
	}

	/// <summary>
	/// While locked, Update returns at once; the event handlers below still run.
	/// </summary>
	private bool m_comboLocked = false;
	public void LockIt()
	{
		m_comboLocked = true;
	}

	public void UnlockIt()
	{
		m_comboLocked = false;
	}

	public bool HasCompletedZone()
	{
		return m_hasDoneZone;
	}

	public bool HasCompletedStyle()
	{
		return m_hasDoneStyle;
	}
	
	public bool HasCompletedSpeed()
	{
		return m_hasDoneSpeed;
	}

	/// <summary>
	/// Reads the mask snapshot taken before this frame's bonuses were recomputed.
	/// </summary>
	public bool WasBonusActive(eBonusType bonus)
	{
		return (m_lastBonuses & (1 << (int) bonus)) != 0;
	}

	public bool IsBonusActive(eBonusType bonus)
	{
		return (m_currentBonuses & (1 << (int) bonus)) != 0;
	}

    /// <summary>
    /// Discards the running combo without banking it. Combos over 200 show the points-lost message;
    /// smaller ones just hide the score. Both start a penalty timer with their own delay.
    /// </summary>
    public void OnCollision()
    {
        if (m_currentComboSum > 0f)
        {
            if (m_currentComboSum > MIN_COMBO_POINT)
            {
                m_penaltyTimer = Time.time + CONST.POINTLOST_DELAY * Time.timeScale;
                m_txtPenalty.Text = Language.Get("points_lost");
                m_txtPenalty.gameObject.SetActive(true);
                m_txtDrift.gameObject.SetActive(false);
                m_imgTireMark.SetActive(false);
            }
            else
            {
                m_penaltyTimer = Time.time + CONST.LOWPOINTLOST_DELAY * Time.timeScale;
                m_txtCurrentScore.gameObject.SetActive(false);
                m_txtCurrentScoreText.gameObject.SetActive(false);
                m_txtDrift.gameObject.SetActive(false);
                m_imgTireMark.SetActive(false);
            }

            Reset();
            HideCurrentCombo();
        }
    }

    /// <summary>
    /// Ignored on parking tracks. Both entering and leaving wrong-way reset the combo, so its
    /// points are lost; leaving also clears the texts.
    /// </summary>
    public void OnWrongWay(bool isActive)
    {
        if (CONST.TRACK_TYPE == eTrack.parking)
            return;

        m_isWrongWay = isActive;
        if (m_isWrongWay)
        {
            m_txtPenalty.Text = Language.Get("wrong_way");
            m_txtPenalty.gameObject.SetActive(true);
            if (m_currentComboSum > MIN_COMBO_POINT)
            {
                m_txtDrift.gameObject.SetActive(false);
                m_imgTireMark.SetActive(false);
            }
            else
            {
                HideCurrentScore();
            }
            HideCurrentCombo();

            if (UISoundController.GetInstance() != null && m_currentComboSum > MIN_COMBO_POINT)
                UISoundController.GetInstance().PlaySoundById(UISound.POINT_LOST);
        }
        else
        {
            HideCurrentScore();
            HidePenalty();
        }

        Reset();
    }

    /// <summary>
    /// Skipped while wrong-way so that message stays up; otherwise the combo is lost and the
    /// off-track penalty shown.
    /// </summary>
    public void OnOffTrack()
    {
        if (m_isWrongWay)
            return;

        Reset();
        m_penaltyTimer = Time.time + CONST.OFFTRACK_DELAY * Time.timeScale;
        m_txtPenalty.Text = Language.Get("off_track");
        m_txtPenalty.gameObject.SetActive(true);
        m_txtDrift.gameObject.SetActive(false);
        m_imgTireMark.SetActive(false);
    }

    /// <summary>
    /// Only plays the loss sound for a showable combo; the reset itself happens through Update
    /// calling OnOffTrack.
    /// </summary>
    public void OnOffTrackStart()
    {
        if (m_currentComboSum > MIN_COMBO_POINT)
        {
            if (UISoundController.GetInstance() != null)
                UISoundController.GetInstance().PlaySoundById(UISound.POINT_LOST);
            Debug.Log("OffTrack");
        }
    }

    /// <summary>
    /// Discards the running combo without banking it and shows the time-up message.
    /// </summary>
    public void OnTimeUp()
    {
        Reset();
        HideCurrentScore();
        HideCurrentCombo();
        HidePenalty();
        m_txtDrift.Text = Language.Get("TIME_UP");
        m_txtDrift.gameObject.SetActive(true);
    }

    /// <summary>
    /// Banks any non-zero combo, even one below the 200 threshold that Update requires.
    /// </summary>
    public void OnGameFinished()
    {
        if (m_currentComboSum != 0f)
        {
            CalcBonuses(true);
            OnDriftPoints();
        }

        if (CHEATS.s_superPoints)
            m_totalPoints = 10000000L;

        Reset();
        HideCurrentScore();
        HideCurrentCombo();
        HidePenalty();
        m_txtDrift.Text = Language.Get("GAME_FINISHED");
        m_txtDrift.gameObject.SetActive(true);
    }

    private bool HasActiveBonus()
    {
        return m_currentBonuses != 0;
    }

    private void SetBonusActive(eBonusType bonus, bool isActive = true)
    {
		if (isActive)
		{
			// Masking the shift count to 0..31 keeps it within an int's bits.
			m_currentBonuses |= (1 << ((int)bonus & 0x1F));
		}
		else
		{
			m_currentBonuses &= ~(1 << ((int)bonus & 0x1F));
		}
    }
    
    /// <summary>
    /// The car counts as drifting only when its slide speed is above 9.
    /// </summary>
    private bool IsDrifting() { return m_car.SlideSpeed > DRIFT_CUTOFF; }

    private void UpdateSpeed()
    {
		SetBonusActive(eBonusType.Speed, (m_car.MySpeed * 2.0f > SPEED_MIN));
		if (IsBonusActive(eBonusType.Speed))
		{
			// Example: doubled speed 80 gives (80 - 65) / 5 = 3, then 4 after the +1, so the
			// integer multiplier gains 4 and the real one gains 1.0.
			int speedBonus = Mathf.Min(((int)((m_car.MySpeed * 2.0f - SPEED_MIN) / SPEED_DIVIDER)) + 1, SPEED_MAX_MULT);
			m_currentMult += speedBonus;
            m_realCurrentMult += speedBonus / SPEED_MULT_DIVIDER;
            m_isDoingSpeed = true;
		}
	}

	private void UpdateStyle()
    {
		// Angles above 90 are folded modulo 90 (130 becomes 40, 100 becomes 10); others are
		// truncated to int.
		int currentAngle = (int)(m_car.MyAngle > SPEED_BONUS_MAXSPEED ? ((int)m_car.MyAngle) % 90 : m_car.MyAngle);
		SetBonusActive(eBonusType.Style, (currentAngle > ANGLE_MIN));
        if (IsBonusActive(eBonusType.Style))
        {
			// Example: 40 degrees gives 23 / 15 = 1, then 2, adding 0.25 to the real multiplier;
			// 90 degrees gives 73 / 15 = 4, then 5, which is the cap.
			int angleBonus = Mathf.Min((currentAngle - ANGLE_MIN) / ANGLE_DIVIDER + 1, ANGLE_MAX_MULT);
			m_currentMult += angleBonus;
            m_realCurrentMult += angleBonus / ANGLE_MULT_DIVIDER;
            m_isDoingStyle = true;
        }
    }

    private void UpdateZone()
    {
        bool bonusZone = m_car.IsBonusZone;

        if (bonusZone)
        {
            // The zone bit is still last frame's value here because SetBonusActive runs after, so
            // the start is stamped only on entering a zone.
            if (!IsBonusActive(eBonusType.Zone))
            {
                m_zoneStartTime = Time.time; // We store the start time of the zone.
            }

            // Example at timeScale 1: after 1.2 s in a zone, floor(2.4) + 1 = 3, adding 0.375 to
            // the real multiplier; from 1.5 s it stays at 4.
            int zoneBonusTime = Mathf.Min(Mathf.FloorToInt((Time.time - m_zoneStartTime) / (ZONE_TIME_PER_MULT * Time.timeScale)) + 1, ZONE_MAX_MULT);
            m_currentMult += zoneBonusTime;
            m_realCurrentMult += zoneBonusTime / ZONE_MULT_DIVIDER;
            m_isDoingZone = true;
        }

        SetBonusActive(eBonusType.Zone, bonusZone);
    }

    /// <summary>
    /// Also zeroes the penalty timer, which ends any pending penalty.
    /// </summary>
    private void HidePenalty()
    {
        m_txtPenalty.gameObject.SetActive(false);
        m_penaltyTimer = 0f;
    }

    /// <summary>
    /// Clears every slider on both sides at once and stops both grace timers.
    /// </summary>
    private void HideCurrentCombo()
    {
		m_lastNoBonusTimeMult = 0.0f;
		m_lastNoBonusTimeBonus = 0.0f;

		m_csMultiplier[0].ForceClear();
		m_csMultiplier[1].ForceClear();
		
		m_csMultiplierString[0].ForceClear();
		m_csMultiplierString[1].ForceClear();

		for (int i = 0; i < (int)eBonusType.qty; ++i)
		{
			m_arComboSliders[0, i].ForceClear();
			m_arComboSliders[1, i].ForceClear();
		}
    }

    private void HideCurrentScore()
    {
        m_imgTireMark.SetActive(false);
        m_txtDrift.gameObject.SetActive(false);        
        m_txtCurrentScore.gameObject.SetActive(false);
        m_txtCurrentScoreText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the label state forward at most one step per call. The score text refresh is throttled
    /// by m_comboRefreshTime unless isForced.
    /// </summary>
    private void ShowCurrentCombo(bool isForced)
    {
        switch (m_comboState)
        {
        case eComboState.None:
            m_txtDrift.gameObject.SetActive(true);
            m_imgTireMark.SetActive(true);
            m_txtDrift.Text = Language.Get("current_drift");                            
            m_comboState = eComboState.Drift;                            
            break;
        case eComboState.Drift:
            if (m_isDriftCombo)
            {
                m_imgTireMark.SetActive(false);
                m_txtDrift.Text = Language.Get("current_combo");
                m_comboState = eComboState.DriftCombo;
            }
            break;
        case eComboState.DriftCombo:
        default:
            break;
        }
            
        // Example: refresh time 0.25 at timeScale 1 allows at most four text updates per second.
        if (Time.time > m_lastComboRefreshTime + m_comboRefreshTime * Time.timeScale || isForced)
        {
            m_txtCurrentScoreText.gameObject.SetActive(true);
            m_txtCurrentScore.gameObject.SetActive(true);
            m_txtCurrentScore.Text = Mathf.Round(m_currentComboSum).ToString("N0");
            m_lastComboRefreshTime = Time.time;
        }
    }

	/// <summary>
	/// Combos must exceed MIN_COMBO_POINT to be shown or banked by Update. The grace delay, the
	/// end-of-combo wait and the drift cutoff are in seconds or slide-speed units.
	/// </summary>
	private const float MIN_COMBO_POINT = 200f ;
	private const float POINTS_PER_DISTANCE = 22f ;
	private const float LAST_NO_BONUS_TIME_DELAY = 1.0f;
	private const float MAX_NO_DRIFT_TIME = 0.9f;
	private const float DRIFT_CUTOFF = 9.0f;

    /// <summary>
    /// The multiplier sliders slide in while drifting with any bonus. Otherwise they fade after a
    /// one-second scaled grace period. Only slider [0]'s state is checked, on behalf of all four.
    /// </summary>
    private void UpdateMultiplicators()
    {
		if (HasActiveBonus() && IsDrifting()) // Something is onscreen
        {
            // The text is rewritten only when the value changes.
            if (m_currentMult != m_lastMultiplicator)
            {
                m_txtMultiplier[0].Text = "X" + m_currentMult.ToString();
                m_txtMultiplier[1].Text = "X" + m_currentMult.ToString();
            }

            m_lastMultiplicator = m_currentMult;

			if (m_csMultiplier[0].State == ComboSlider.eState.None)
            {				
				m_csMultiplier[0].State = ComboSlider.eState.SlidingIn;
				m_csMultiplier[1].State = ComboSlider.eState.SlidingIn;
				m_csMultiplierString[0].State = ComboSlider.eState.SlidingIn;
				m_csMultiplierString[1].State = ComboSlider.eState.SlidingIn;
            }

			m_lastNoBonusTimeMult = 0.0f;
        }
		else // Nothing is onscreen
        {
			if (m_csMultiplier[0].State == ComboSlider.eState.Active)
			{
				// 0 starts the grace timer. Example: bonuses lost at t = 10 fade on the first call
				// after t = 11.
				if (m_lastNoBonusTimeMult == 0.0f)
				{
					m_lastNoBonusTimeMult = Time.time;
				}
				else
				{
					if (m_lastNoBonusTimeMult + LAST_NO_BONUS_TIME_DELAY * Time.timeScale < Time.time)
					{
						m_lastNoBonusTimeMult = 0.0f;
						
						m_csMultiplier[0].State = ComboSlider.eState.Fade;
						m_csMultiplier[1].State = ComboSlider.eState.Fade;
						m_csMultiplierString[0].State = ComboSlider.eState.Fade;
						m_csMultiplierString[1].State = ComboSlider.eState.Fade;
					}
				}
			}
        }

		// The sliders animate on every call, whatever branch ran above.
		m_csMultiplier[0].Update();
		m_csMultiplier[1].Update();
		
		m_csMultiplierString[0].Update();
		m_csMultiplierString[1].Update();
    }

    /// <summary>
    /// Shows one bonus slider at a time: the bonus most recently active. Among bonuses active now,
    /// all share Time.time, so the one activated latest wins.
    /// </summary>
    void UpdateComboSliders()
    {
		int activeBonusIdx = 0;
        // First pass: stamp the active bonuses and pick the one to show. Example: speed active
        // since t = 3 and style since t = 5 both stamp now, and style wins on its later
        // LastActiveInit.
        for (int i = 0; i < (int)eBonusType.qty; ++i)
        {
            if (IsBonusActive((eBonusType)i) && IsDrifting())
            {
                m_arComboSliders[0, i].LastActiveTime = Time.time;
				m_arComboSliders[1, i].LastActiveTime = Time.time;
                if (!WasBonusActive((eBonusType)i))
                {
					m_arComboSliders[0, i].LastActiveInit = Time.time;
					m_arComboSliders[1, i].LastActiveInit = Time.time;
                }

				if (m_arComboSliders[0, activeBonusIdx].LastActiveTime < m_arComboSliders[0, i].LastActiveTime)
                {
					activeBonusIdx = i;
                }
				else if (m_arComboSliders[0, activeBonusIdx].LastActiveTime == m_arComboSliders[0, i].LastActiveTime)
                {
					activeBonusIdx = m_arComboSliders[0, activeBonusIdx].LastActiveInit < m_arComboSliders[0, i].LastActiveInit ? i : activeBonusIdx;
                }
            }
        }

        // Second pass: slide in the chosen bonus and fade other active ones at once.
        for (int i = 0; i < (int)eBonusType.qty; ++i)
        {
            if (IsBonusActive((eBonusType)i) && IsDrifting()) // Bonus is up and we're driving
            {
				m_lastNoBonusTimeBonus = 0.0f;

                if (activeBonusIdx == i) // If this is the one we're gonna show...
                {
					// Sliding in starts only from None, so a slider already animating is left
					// alone.
					if (m_arComboSliders[0, i].State == ComboSlider.eState.None)
                    {
						m_arComboSliders[0, i].State = ComboSlider.eState.SlidingIn;
						m_arComboSliders[1, i].State = ComboSlider.eState.SlidingIn;
						m_lastActiveBonusIdx = i;
                    }
                }
				else if (m_arComboSliders[0, i].State == ComboSlider.eState.Active) // If this is not, just hide it.
				{
					m_arComboSliders[0, i].State = ComboSlider.eState.Fade;
					m_arComboSliders[1, i].State = ComboSlider.eState.Fade;
				}
            }
			else // Either we're not driving or there is nothing to show
			{
				// An inactive slider fades at once unless it is the last one shown, which gets the
				// one-second grace period.
				if (m_arComboSliders[0, i].State == ComboSlider.eState.Active)
				{
					if (m_lastActiveBonusIdx == i)
					{
						if (m_lastNoBonusTimeBonus == 0.0f)
						{
							m_lastNoBonusTimeBonus = Time.time;
						}
						else
						{
							if (m_lastNoBonusTimeBonus + LAST_NO_BONUS_TIME_DELAY * Time.timeScale < Time.time)
							{
								m_lastNoBonusTimeBonus = 0.0f;
								
								m_arComboSliders[0, i].State = ComboSlider.eState.Fade;
								m_arComboSliders[1, i].State = ComboSlider.eState.Fade;
							}
						}
					}
					else
					{
						m_arComboSliders[0, i].State = ComboSlider.eState.Fade;
						m_arComboSliders[1, i].State = ComboSlider.eState.Fade;
					}
				}
			}

        }

		// All six bonus sliders animate on every call.
		for (int i = 0; i < (int)eBonusType.qty; ++i)
        {
			m_arComboSliders[0, i].Update();
            m_arComboSliders[1, i].Update();
        }
    }



	/// <summary>
	/// Row 0 sliders keep offset 0 under layout_right and are shifted by -2000 otherwise; row 1
	/// keeps 0 under layout_left and is shifted by +2000 otherwise. Every state resets to None.
	/// </summary>
	public void SyncHandChange()
	{
		eHUDLayout hand = GAME_SETTINGS.HUDLayout;
		float offpos = hand == eHUDLayout.layout_right ? 0f : -2000f;

		m_csMultiplier[0].ForcedOffset = new Vector3(offpos, 0f, 0f);
		m_csMultiplier[0].State = ComboSlider.eState.None;
		m_csMultiplierString[0].ForcedOffset = new Vector3(offpos, 0f, 0f);
		m_csMultiplierString[0].State = ComboSlider.eState.None;
		for (int i = 0; i < (int) eBonusType.qty; ++i)
		{
			m_arComboSliders[0, i].ForcedOffset = new Vector3(offpos, 0f, 0f);
			m_arComboSliders[0, i].State = ComboSlider.eState.None;
		}
		
		offpos = hand == eHUDLayout.layout_left ? 0f : 2000f;
		
		m_csMultiplier[1].ForcedOffset = new Vector3(offpos, 0f, 0f);
		m_csMultiplier[1].State = ComboSlider.eState.None;
		m_csMultiplierString[1].ForcedOffset = new Vector3(offpos, 0f, 0f);
		m_csMultiplierString[1].State = ComboSlider.eState.None;
		for (int i = 0; i < (int) eBonusType.qty; ++i)
		{
			m_arComboSliders[1, i].ForcedOffset = new Vector3(offpos, 0f, 0f);
			m_arComboSliders[1, i].State = ComboSlider.eState.None;
		}
	}
	
	
	private void ForceUpdateMultiplierPosition()
    {
    }

    /// <summary>
    /// The sliders must exist before SyncHandChange writes to them, and the multiplier-label arrays
    /// are filled by InitComboSliders before their text is set.
    /// </summary>
    void InitUIElements(GameObject hudTextsGO)
    {
        InitComboSliders(m_leftBonusMsgRoot, ComboSlider.eSide.Left);
        InitComboSliders(m_rightBonusMsgRoot, ComboSlider.eSide.Right);
		SyncHandChange();
		
        m_txtDrift = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "HUD_MESSAGESDRIFT").GetComponent("SpriteText");
        m_txtPenalty = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "HUD_MESSAGESRED").GetComponent("SpriteText");                
        m_txtCurrentScore = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_CURRENT_SCORE").GetComponent("SpriteText");
        m_txtCurrentScoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_CURRENT_SCORE_PTS").GetComponent("SpriteText");
        m_txtTotalScore = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TOTAL_SCORE").GetComponent("SpriteText");
        m_txtTotalScore.Text = "0";

        m_imgTireMark = GameUtil.FindChildByName(hudTextsGO, "HUD_DRIFT_COMBO");
        m_imgTireMark.SetActive(false);

		m_txtMultiplierString[0].Text = Language.Get("hud_multiplier"); // MULTIPLIER
		m_txtMultiplierString[1].Text = Language.Get("hud_multiplier"); // MULTIPLIER

        m_txtDrift.gameObject.SetActive(false);
        m_txtPenalty.gameObject.SetActive(false);
        m_txtCurrentScore.gameObject.SetActive(false);
        m_txtCurrentScoreText.gameObject.SetActive(false);
    }

    /// <summary>
    /// (int)side is the row index in every per-side array. Each text found by child name is wrapped
    /// in a new ComboSlider that starts in state None.
    /// </summary>
    private void InitComboSliders(GameObject hudTextsGO, ComboSlider.eSide side)
    {
		for (int i = 0; i < (int)eBonusType.qty; ++i)
        {
			GameObject sliderGO = GameUtil.FindChildByName(hudTextsGO, c_arBonusTextNames[i]);
			m_arBonusTexts[(int)side, i] = (SpriteText)sliderGO.GetComponent("SpriteText");
			m_arBonusTexts[(int)side, i].Text = Language.Get(c_arBonusKeyNames[i]);
			m_arComboSliders[(int)side, i] = new ComboSlider(m_arBonusTexts[(int)side, i], side, true);
			m_arComboSliders[(int)side, i].State = ComboSlider.eState.None;
        }

		m_txtMultiplier[(int)side] = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_MULTIPLIER").GetComponent("SpriteText");
		m_txtMultiplierString[(int)side] = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_MULTIPLIERTEXT").GetComponent("SpriteText");
		m_csMultiplier[(int)side] = new ComboSlider(m_txtMultiplier[(int)side], side, false);
		m_csMultiplier[(int)side].State = ComboSlider.eState.None;
		m_csMultiplierString[(int)side] = new ComboSlider(m_txtMultiplierString[(int)side], side, true);
		m_csMultiplierString[(int)side].State = ComboSlider.eState.None;
    }
}
