/// <summary>
/// Holds message key strings as static fields. MessageKey and HUDMessages are separate key sets,
/// and the fields are not readonly, so any code can reassign them.
/// </summary>
public struct MessageKey
{
	public static string MSGKEY_TIME_UP = "Time_Up";
	public static string MSGKEY_GAME_FINISH = "Game_Finished";
	public static string MSGKEY_WRONG_WAY = "Wrong_Way";
	public static string MSGKEY_OFF_TRACK = "Off_Track";
	public static string MSGKEY_POINT_LOST = "Point_Lost";
	public static string MSGKEY_COMBO = "Combo";
	public static string MSGKEY_BONUS = "Bonus";
    public static string MSGKEY_DRIFT_ONLY = "Drift_Only";
}

/// <summary>
/// Lowercase HUD message keys, including a countdown key for each step from 3 down to 0.
/// </summary>
public struct HUDMessages
{
    public static string Combo = "combo";
    public static string TimesUp = "times_up";
    public static string FinalLap = "final_lap";
    public static string RaceFinished = "race_finished";
    public static string OffTrack = "off_track";
    public static string PointsLost = "points_lost";
    public static string WrongWay = "wrong_way";
    public static string CountDown3 = "count_down3";
    public static string CountDown2 = "count_down2";
    public static string CountDown1 = "count_down1";
    public static string CountDown0 = "count_down0";
}
