public enum eAchievementUnlockBy
{
	/// <summary>
	/// Values index sTrackAchievementData.m_dataList: slot 0 is the target time, 1 the drift length
	/// and 2 the combo. MIN_COMBO must stay the highest value.
	/// </summary>
	TIME_LESS_THAN_X_MINS	= 0,
	DRIFT_LENGTH			= 1,
	MIN_COMBO				= 2
}
