/*
 * Defines the value types that TRACKS fills for each track: physical and visual specs, cup point
 * thresholds per difficulty, achievement thresholds, and a bundle that combines them under a
 * localization name key.
 */
using UnityEngine;

public struct sTrackAchievementData
{
    public int[] m_dataList;

    public sTrackAchievementData(int underXmin, int dirftLen, int minCombo)
    {
        // The length is MIN_COMBO's value plus one, so the three writes stay in bounds only while
        // MIN_COMBO is the highest of the three enum values. Copies of this struct share one
        // array, so changing an entry through a copy changes the table stored in TRACKS.
        m_dataList = new int[(int)eAchievementUnlockBy.MIN_COMBO + 1];

        m_dataList[(int)eAchievementUnlockBy.TIME_LESS_THAN_X_MINS] = underXmin;
        m_dataList[(int)eAchievementUnlockBy.DRIFT_LENGTH] = dirftLen;
        m_dataList[(int)eAchievementUnlockBy.MIN_COMBO] = minCombo;
    }
}

public struct sTrackSpec
{
    public eCountry m_country;
    public float m_length;
    public int m_curveCount;
    public eRoadDifficulty m_difficulty;
    public eDayTime m_dayTime;
    /// <summary>
    /// Altitude is stored in both units rather than converted, so each entry must keep the two
    /// values in agreement, as with 1113 m and 3651 ft.
    /// </summary>
    public int m_altitudeMETER;
    public int m_altitudeFEET;
    /// <summary>
    /// Copied into CONST.RACE_TIME by TRACKS.InitTrackProperties and used as the play time limit in
    /// SCORE.IsValidScore.
    /// </summary>
    public float m_raceTime;
    public bool m_hasHeadLights;
    public float m_shadowAlpha;
    public Color m_ambiantColor;
    public eOffroadSoundType m_soundType;
    public float m_moneyGain;

    public sTrackSpec(eCountry country,
                    float length,
                    int curveCount,
                    eRoadDifficulty difficulty,
                    eDayTime dayTime,
                    int altitudeMETER,
                    int altitudeFEET,
                    float raceTime,
                    bool hasHeadLights,
                    float shadowAlpha,
                    Color ambiantColor,
                    eOffroadSoundType soundType,
                    float moneyGain
                    )
    {
        this.m_country = country;
        this.m_length = length;
        this.m_curveCount = curveCount;
        this.m_difficulty = difficulty;
        this.m_dayTime = dayTime;
        this.m_altitudeMETER = altitudeMETER;
        this.m_altitudeFEET = altitudeFEET;
        this.m_raceTime = raceTime;
        this.m_hasHeadLights = hasHeadLights;
        this.m_shadowAlpha = shadowAlpha;
        this.m_ambiantColor = ambiantColor;
        this.m_soundType = soundType;
        this.m_moneyGain = moneyGain;
    }
}

public struct sTrackDiffSpec
{
    /// <summary>
    /// The table in TRACKS lists these three thresholds in rising order, and InitTrackProperties
    /// copies them into the CONST cup points.
    /// </summary>
    public int m_bronzeCupPts;
    public int m_silverCupPts;
    public int m_goldCupPts;

    public sTrackDiffSpec(
                int bronzeCupPts,
                int silverCupPts,
                int goldCupPts)
    {
        this.m_bronzeCupPts = bronzeCupPts;
        this.m_silverCupPts = silverCupPts;
        this.m_goldCupPts = goldCupPts;
    }
}


public struct sTrackDifficulties
{
    public string m_nameKey;
    public sTrackSpec m_trackSpec;
    /// <summary>
    /// Read by TRACKS.GetTrackDiffSpec, which uses (int)eGameDifficulty as the index.
    /// </summary>
    public sTrackDiffSpec[] arDifficultySpecs;
    public sTrackAchievementData m_achievementData;

    public sTrackDifficulties(string nameKey,
                            sTrackSpec trackSpec,
                            sTrackDiffSpec easy,
                            sTrackDiffSpec medium,
                            sTrackDiffSpec hard,
                            sTrackAchievementData achieveData)
    {
        this.m_nameKey = nameKey;
        this.m_trackSpec = trackSpec;
        this.m_achievementData = achieveData;

        // Indexed by eGameDifficulty, so the arguments must come in easy, medium, hard order. If
        // qty is not 3, the array initializer does not compile.
        arDifficultySpecs = new sTrackDiffSpec[(int)eGameDifficulty.qty]
        {
            easy,
            medium,
            hard
        };
    }
}
