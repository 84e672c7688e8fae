/*
 * Computes end-of-race scores from session stats, keeps medals, best scores and career totals in
 * PlayerPrefsExt, maintains local leaderboards and builds the '#'-separated strings sent to the
 * score server. SESSION holds the shared static state: stats gathered during a race go into STAT,
 * CompileRecordsFromStats turns them into RECORD and adds the total to SCORE.CareerTotal, and
 * Reset clears both before the next race. SCORE reads RECORD and STAT when it saves local rows,
 * checks IsValidScore and formats server requests, so those calls come after
 * CompileRecordsFromStats. Each local leaderboard is a counter key plus numbered rows of five
 * fields, read back into RecordTemplate lists sorted by RecordListSorter.
 */
using System;
using System.Text;
using System.Collections;

using UnityEngine;

// all class members are public to
// allow easier access from other classes.

public class RecordTemplate
{
    /// <summary>
    /// One leaderboard row as read back from PlayerPrefsExt; in combo rows, score holds the best
    /// combo and time holds the longest drift.
    /// </summary>
    public string name;
    public string car_model;
    public long score;
    public int time;
    public string date;
}

public class RecordListSorter : IComparer
{
    int IComparer.Compare(System.Object x, System.Object y)
    {
        // Both arguments must be RecordTemplate or the casts throw InvalidCastException.
        RecordTemplate record1 = (RecordTemplate)x;
        RecordTemplate record2 = (RecordTemplate)y;

        // Sorts in descending score order: the higher score returns -1 so it comes first, and
        // equal scores return 0. ArrayList.Sort is not stable, so rows with equal scores may come
        // out in any order.
        if (record1.score > record2.score)
            return -1;
        if (record1.score < record2.score)
            return 1;

        return 0;
    }
}

public class SESSION
{
    public const int MIN_GAIN = 100;
    /// <summary>
    /// Upper bound that IsValidScore allows for total score per second of play.
    /// </summary>
    public const int MAX_SCORE_PER_SEC = 6000;
	public const int TIME_PTS_PER_SECOND = 45;
    public const float DAMAGE_PENALTY_TOTAL_PERCENT = 0.05f;
    public const int PTS_PER_GAIN = 1000;

    public static bool VALID = false;
    public static bool IS_TIME_UP = false;

    public static sRecords RECORD;
    public static sStat STAT;

    public static float START_TIME = 0f;
    public static float END_TIME = 0f;

    public static float KAMCORD_BEGIN_TIME = 0f;
    public static float KAMCORD_END_TIME = 0f;

    public static void CompileRecordsFromStats(long raceResult, float moneyGain)
    {
        // Practice races keep only the raw race result; bonus, penalty, total, gain and career
        // total are left as they were.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            RECORD.RACE_RESULT = raceResult;
            return;
        }
        RECORD.RACE_RESULT = raceResult;
        // Example: TIME_LEFT 12.6 rounds to 13 seconds, giving 13 * 45 = 585 points.
        RECORD.TIME_BONUS = (int)(Mathf.RoundToInt(STAT.TIME_LEFT) * TIME_PTS_PER_SECOND);
        // The penalty grows with damage percent, up to 5 percent of the race result, and is stored
        // as a negative number. Example: damage 40 on a race result of 100000 gives -(0.4 * 0.05 *
        // 100000) = -2000, so the total below is 100000 + 585 - 2000 = 98585.
        RECORD.DMG_PENALTY = (int)-(STAT.VEHCLE_DMG / 100f * DAMAGE_PENALTY_TOTAL_PERCENT * RECORD.RACE_RESULT);
        RECORD.TOTAL_SCORE = RECORD.RACE_RESULT + RECORD.TIME_BONUS + RECORD.DMG_PENALTY;

        // Mathf.Sign returns 1 for zero, so only a total below zero counts as negative.
        bool isSignNegative = Mathf.Approximately(Mathf.Sign(RECORD.TOTAL_SCORE), -1f);

        // TOTAL_SCORE is a long, so dividing by PTS_PER_GAIN truncates before the multiply: 98585
        // gives 98, and a moneyGain of 6 makes a gain of 588.
        RECORD.GAIN = (int)(isSignNegative ? 0f : ((RECORD.TOTAL_SCORE / PTS_PER_GAIN) * moneyGain));

        RECORD.DMG_PENALTY = (raceResult == 0) ? Mathf.Abs(RECORD.DMG_PENALTY) : RECORD.DMG_PENALTY;
        // Clamping happens after the gain and before the career update, so a negative race never
        // lowers SCORE.CareerTotal.
        RECORD.TOTAL_SCORE = isSignNegative ? 0 : RECORD.TOTAL_SCORE;

        SCORE.CareerTotal = SCORE.CareerTotal + RECORD.TOTAL_SCORE;
    }

    public static void Reset()
    {
        // Clears the flags, the recording times and every RECORD and STAT field listed below;
        // START_TIME and END_TIME are not touched here.
        SESSION.VALID = false;
        SESSION.IS_TIME_UP = false;

        SESSION.KAMCORD_BEGIN_TIME = 0f;
        SESSION.KAMCORD_END_TIME = 0f;

        RECORD.DMG_PENALTY = 0;
        RECORD.GAIN = 0;
        RECORD.RACE_RESULT = 0;
        RECORD.TIME_BONUS = 0;
        RECORD.TOTAL_SCORE = 0;

        STAT.BEST_COMBO = 0;
        STAT.LONGEST_DRIFT = 0;
        STAT.OFF_TRACK = 0;
        STAT.OPPONENT_SCORE = 0;
        STAT.PLAY_TIME = 0f;
        STAT.TIME_LEFT = 0f;
        STAT.TOP_SPEED = 0;
        STAT.TOTAL_DRIFT_LEN = 0f;
        STAT.VEHCLE_DMG = 0;
    }
}

public class SCORE
{
    /// <summary>
    /// Prefix of the persistent keys; enum values join by name, so the medal key for a track named
    /// japan1 is SCORE_japan1medal.
    /// </summary>
    private static readonly string KEY = "SCORE_";

    public static int GenerteRewardAmount(int max = 101)
    {
        // Seeded with the frame count, so calls made within the same frame return the same amount.
        var rnd = new System.Random(UnityEngine.Time.frameCount);
        // Next(max) gives 0 to max - 1. With the default 101, only 100 pays 10000, 98 and 99 pay
        // 5000, 95 to 97 pay 2000, 86 to 94 pay 1000, 71 to 85 pay 500, 51 to 70 pay 350, and 0 to
        // 50 pay 200. A max of 100 or less never reaches the top tier.
        int percentage = rnd.Next(max);

        Debug.Log("percentage=" + percentage);

        if (percentage > 99)
            return 10000;
        else if (percentage > 97)
            return 5000;
        else if (percentage > 94)
            return 2000;
        else if (percentage > 85)
            return 1000;
        else if (percentage > 70)
            return 500;
        else if (percentage > 50)
            return 350;
        else
            return 200;
    }

    public static void SetMedalByTrack(eTrack track, eMedal medal)
    {
        // Stores a medal only when it ranks above the saved one by enum value, so a worse result
        // never downgrades it; tracks with no saved medal read as value 0.
        if (SCORE.GetMedalByTrack(track) < medal)
            PlayerPrefsExt.SetInt(SCORE.KEY + track + eScoreKey.medal, (int)medal);
    }

    public static eMedal GetMedalByTrack(eTrack track)
    {
        return (eMedal) PlayerPrefsExt.GetInt(SCORE.KEY + track + eScoreKey.medal, 0);
    }

    public static void SetUpgradeUnlockByTrack(eTrack track, eMedal medal)
    {
        // One flag per track and medal, with the medal name in the key; only 1 is ever written,
        // and unset flags read as 0.
        PlayerPrefsExt.SetInt(SCORE.KEY + track + eScoreKey.upgrade_unlock + medal, 1);
    }

    public static int GetUpgradeUnlockByTrack(eTrack track, eMedal medal)
    {
        return PlayerPrefsExt.GetInt(SCORE.KEY + track + eScoreKey.upgrade_unlock + medal, 0);
    }

    public static void SetBestScoreByTrack(eTrack track, long score)
    {
        // Keeps the stored best unless the new score is strictly higher.
        if (SCORE.GetBestScoreByTrack(track) < score)
            PlayerPrefsExt.SetLong(SCORE.KEY + track + eScoreKey.highscore, score);
    }

    public static long GetBestScoreByTrack(eTrack track)
    {
        return PlayerPrefsExt.GetLong(SCORE.KEY + track + eScoreKey.highscore, 0);
    }

    public static long CareerTotal
    {
        set { PlayerPrefsExt.SetLong(SCORE.KEY + eScoreKey.careertotal, value); }
        get { return PlayerPrefsExt.GetLong(SCORE.KEY + eScoreKey.careertotal, 0); }
    }

    public static long PlayerIndCareerTotal
    {
        // Keyed by the current player's name, so each name has its own total, and a new name
        // starts from 0.
        set { PlayerPrefsExt.SetLong(SCORE.KEY + GameManager.Instance.Player.Name + eScoreKey.careertotal, value); }
        get { return PlayerPrefsExt.GetLong(SCORE.KEY + GameManager.Instance.Player.Name + eScoreKey.careertotal, 0); }
    }

    public static int PlayerIndCareerTime
    {
        set { PlayerPrefsExt.SetInt(SCORE.KEY + GameManager.Instance.Player.Name + eScoreKey.careertime, value); }
        get { return PlayerPrefsExt.GetInt(SCORE.KEY + GameManager.Instance.Player.Name + eScoreKey.careertime, 0); }
    }

    public static int EventWon
    {
        set { PlayerPrefsExt.SetInt(SCORE.KEY + eScoreKey.eventwon, value); }
        get { return PlayerPrefsExt.GetInt(SCORE.KEY + eScoreKey.eventwon, 0); }
    }

    public static bool IsValidScore
    {
        get
        {
            // A play time longer than CONST.RACE_TIME, set per track by
            // TRACKS.InitTrackProperties, rejects the score outright.
            if (SESSION.STAT.PLAY_TIME <= CONST.RACE_TIME)
            {
                // Example: 98585 points over 200 seconds is 492.9, rounded to 493, well under the
                // limit of 6000 per second.
                int score = Mathf.RoundToInt(SESSION.RECORD.TOTAL_SCORE / SESSION.STAT.PLAY_TIME);

                if (score <= SESSION.MAX_SCORE_PER_SEC)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }

    public static string FormattedPostDataForTrack(string name, int trackIndex)
    {
        // The five wrappers differ only in flags. Track posts send the session score and ask for a
        // high-score submit. Career posts send the score without that flag. Get requests send
        // score 0 and play time 0.
        return FormatScore(name, trackIndex, 1, 1, eServerResuestType.postdata, eServerResuestFor.score);
    }

    public static string FormattedPostDataForCareer(string name)
    {
        return FormatScore(name, 0, 1, 0, eServerResuestType.postdata, eServerResuestFor.career);
    }

    public static string FormattedGetDataForTrack(string name, int trackIndex)
    {
        return FormatScore(name, trackIndex, 0, 0, eServerResuestType.getdata, eServerResuestFor.score);
    }

    public static string FormattedGetDataForCareer(string name)
    {
        return FormatScore(name, 0, 0, 0, eServerResuestType.getdata, eServerResuestFor.career);
    }

    public static string FormattedGetDataForCombo(string name)
    {
        return FormatScore(name, 0, 0, 0, eServerResuestType.getdata, eServerResuestFor.combo);
    }

    public static void SaveLocalScore(string name, int trackIndex, bool submitHighScore)
    {
        // Career totals are updated first, so the career row written below already includes this
        // session.
        PlayerIndCareerTotal += SESSION.RECORD.TOTAL_SCORE;
        PlayerIndCareerTime += Mathf.RoundToInt(SESSION.STAT.PLAY_TIME);

        string car_model = CAR_SPECS.GetCarNameByIndex(CAR_SPECS.GetCurrentCar());
        long score = SESSION.RECORD.TOTAL_SCORE;
        int time = Mathf.RoundToInt(SESSION.STAT.PLAY_TIME);
        long combo = SESSION.STAT.BEST_COMBO;
        int drift = SESSION.STAT.LONGEST_DRIFT;

        long career_score = PlayerIndCareerTotal;
        int career_time = PlayerIndCareerTime;
        System.DateTime ctime = System.DateTime.Now;

        string KEY;
        int index;
        // submit highscore

        if (submitHighScore)
        {
            // The track and combo lists only grow: each save writes a new row at the current
            // counter and then increments the counter, so earlier rows are never replaced.
            KEY = "LOCAL_SCORE_TRACK_" + trackIndex;
            index = PlayerPrefsExt.GetInt(KEY, 0);
            string FullKEY = KEY + "_" + index;

            PlayerPrefsExt.SetString(FullKEY + "NAME", name);
            PlayerPrefsExt.SetString(FullKEY + "CARMODEL", car_model);
            PlayerPrefsExt.SetLong(FullKEY + "SCORE", score);
            PlayerPrefsExt.SetInt(FullKEY + "TIME", time);
            // In the yy/MM/dd format, each slash becomes the current culture's date separator.
            PlayerPrefsExt.SetString(FullKEY + "DATE", ctime.ToString("yy/MM/dd"));

            PlayerPrefsExt.SetInt(KEY, index + 1);
            Debug.Log("Index: " + index + " name: " + name + " level: " + trackIndex + " score: " + score);

            KEY = "LOCAL_SCORE_COMBO";
            index = PlayerPrefsExt.GetInt(KEY, 0);
            string FullKEY2 = KEY + "_" + index;

            PlayerPrefsExt.SetString(FullKEY2 + "NAME", name);
            PlayerPrefsExt.SetString(FullKEY2 + "CARMODEL", car_model);
            // The combo list reuses the row layout, putting the best combo in SCORE and the
            // longest drift in TIME.
            PlayerPrefsExt.SetLong(FullKEY2 + "SCORE", combo);
            PlayerPrefsExt.SetInt(FullKEY2 + "TIME", drift);
            PlayerPrefsExt.SetString(FullKEY2 + "DATE", ctime.ToString("yy/MM/dd"));

            PlayerPrefsExt.SetInt(KEY, index + 1);
        }

        KEY = "LOCAL_SCORE_CAREER";
        index = PlayerPrefsExt.GetInt(KEY, 0);
        string FullKEY3 = KEY + "_" + index;

        // An unwritten slot returns the default and is claimed by this name. The same name
        // overwrites its row. A different name increments the counter and starts a new row.
        // Example: a first save on empty prefs writes row 0, and a later save under another name
        // writes row 1.
        string registeredUserName = PlayerPrefsExt.GetString(FullKEY3 + "NAME", "F1R5TPL@Y3R");
        if (registeredUserName != name && registeredUserName != "F1R5TPL@Y3R")
        {
            PlayerPrefsExt.SetInt(KEY, ++index);
            FullKEY3 = KEY + "_" + index;
        }

        PlayerPrefsExt.SetString(FullKEY3 + "NAME", name);
        PlayerPrefsExt.SetString(FullKEY3 + "CARMODEL", car_model);
        PlayerPrefsExt.SetLong(FullKEY3 + "SCORE", career_score);
        PlayerPrefsExt.SetInt(FullKEY3 + "TIME", career_time);
        PlayerPrefsExt.SetString(FullKEY3 + "DATE", ctime.ToString("yy/MM/dd"));
    }

    public static ArrayList GetLocalTrackScore(int trackIndex)
    {
        string KEY = "LOCAL_SCORE_TRACK_" + trackIndex;
        // Rows missing from prefs are filled with the EMPTY, 0 and 00/00/00 defaults rather than
        // skipped.
        int counter = PlayerPrefsExt.GetInt(KEY, 0);

        ArrayList arRecord = new ArrayList();

        for (int index = 0; index < counter; index++)
        {
            RecordTemplate tempRecord = new RecordTemplate();

            tempRecord.name = PlayerPrefsExt.GetString(KEY + "_" + index + "NAME", "EMPTY");
            tempRecord.car_model = PlayerPrefsExt.GetString(KEY + "_" + index + "CARMODEL", "EMPTY");
            tempRecord.score = PlayerPrefsExt.GetLong(KEY + "_" + index + "SCORE", 0);
            tempRecord.time = PlayerPrefsExt.GetInt(KEY + "_" + index + "TIME", 0);
            tempRecord.date = PlayerPrefsExt.GetString(KEY + "_" + index + "DATE", "00/00/00");

            arRecord.Add(tempRecord);
        }

        // Sorted in place, highest score first.
        arRecord.Sort(new RecordListSorter());

        return arRecord;
    }

    public static ArrayList GetLocalTrackCombo()
    {
        string KEY = "LOCAL_SCORE_COMBO";
        int counter = PlayerPrefsExt.GetInt(KEY, 0);

        ArrayList arRecord = new ArrayList();

        for (int index = 0; index < counter; index++)
        {
            RecordTemplate tempRecord = new RecordTemplate();

            tempRecord.name = PlayerPrefsExt.GetString(KEY + "_" + index + "NAME", "EMPTY");
            tempRecord.car_model = PlayerPrefsExt.GetString(KEY + "_" + index + "CARMODEL", "EMPTY");
            tempRecord.score = PlayerPrefsExt.GetLong(KEY + "_" + index + "SCORE", 0);
            tempRecord.time = PlayerPrefsExt.GetInt(KEY + "_" + index + "TIME", 0);
            tempRecord.date = PlayerPrefsExt.GetString(KEY + "_" + index + "DATE", "00/00/00");

            arRecord.Add(tempRecord);
        }

        arRecord.Sort(new RecordListSorter());

        return arRecord;
    }

    public static ArrayList GetLocalTrackCareer()
    {
        string KEY = "LOCAL_SCORE_CAREER";
        int counter = PlayerPrefsExt.GetInt(KEY, 0);

        ArrayList arRecord = new ArrayList();

        // Reads exactly rows 0 and 1, whatever the counter holds, so the list always has two
        // entries.
        for (int index = 0; index <= 1; index++)
        {
            RecordTemplate tempRecord = new RecordTemplate();

            tempRecord.name = PlayerPrefsExt.GetString(KEY + "_" + index + "NAME", "EMPTY");
            tempRecord.car_model = PlayerPrefsExt.GetString(KEY + "_" + index + "CARMODEL", "EMPTY");
            tempRecord.score = PlayerPrefsExt.GetLong(KEY + "_" + index + "SCORE", 0);
            tempRecord.time = PlayerPrefsExt.GetInt(KEY + "_" + index + "TIME", 0);
            tempRecord.date = PlayerPrefsExt.GetString(KEY + "_" + index + "DATE", "00/00/00");

            arRecord.Add(tempRecord);
        }

        arRecord.Sort(new RecordListSorter());

        if (arRecord.Count > 0)
        {
            // After sorting, the top row takes the current player's name and career total; its car
            // model, time and date stay as read.
            RecordTemplate rendom = (RecordTemplate)arRecord[0];

            rendom.name = GameManager.Instance.Player.Name;
            rendom.score = GameManager.Instance.Player.CareerTotal;

            arRecord[0] = rendom;
        }

        return arRecord;
    }

    private static string FormatScore(string name, int trackIndex, long submitScore, int submitHighScore,
        eServerResuestType type, eServerResuestFor reqfor)
    {
        string uuid = GameUtil.GetUUID();
        string make_model = SystemInfo.deviceModel;
        string username = name;
        // '#' separates the fields below, so it is removed from the name to keep the field count
        // fixed.
        username = username.Replace("#", string.Empty);
        string car_model = CAR_SPECS.GetCarNameByIndex(CAR_SPECS.GetCurrentCar());
        string map_level = trackIndex.ToString();
        // A submitScore of 0 sends 0 for both score and play time; best combo and longest drift
        // come from the session in every request.
        long score = submitScore == 0 ? 0 : SESSION.RECORD.TOTAL_SCORE;
        string play_time = submitScore == 0 ? "0" : SESSION.STAT.PLAY_TIME.ToString();
        long max_combo = SESSION.STAT.BEST_COMBO;
        string max_drift = SESSION.STAT.LONGEST_DRIFT.ToString();
        // The hash covers only the cleaned name, the UUID from GameUtil and a key from KEYS; the
        // score and the other fields are not part of it.
        string md5_hash = Encription.Md5Sum(username + uuid + KEYS.SERVER_HASH_KEY);
        System.DateTime ctime = System.DateTime.Now;
        string rtype = reqfor.ToString();
        string post = type.ToString();
        string platform = "phone";
        // Seventeen fields in fixed order: UUID, device model, name, car, track index, play time,
        // score, longest drift, best combo, request target, request type, platform, two KEYS
        // values, hash, high-score flag and short date. Play time and date use culture-dependent
        // formatting.
        string data = uuid + "#" + make_model + "#" + username + "#" + car_model + "#" + map_level
            + "#" + play_time + "#" + score + "#" + max_drift + "#" + max_combo
            + "#" + rtype + "#" + post + "#" + platform
            + "#" + KEYS.FLASH_KEY + "#" + KEYS.RESET_DB + "#" + md5_hash + "#" + submitHighScore + "#" + ctime.ToShortDateString();

        return data;
    }
}

public class TEMP_TEXT
{
    public static string LOCKED = "LOCKED!";
    public static string LOCKED_ITEM = "\nTHIS ITEM IS LOCKED\nPLEASE CHANGE YOUR SELCETION.";
}
