public enum eScoreKey
{
	/// <summary>
	/// Values index the score keys; qty counts them.
	/// </summary>
	medal		= 0,		// earned medal - m_currentLap in MiniGameManager
	highscore	= 1,		// speedPoints - m_stat.speed_points in MiniGameManager
	bestcombo	= 2,		// consecutiveCorners - m_comboScore in MiniGameManager
	careertotal	= 3,		// addMyCarCareerPointsTemp
	eventwon	= 4,		// number of events won - m_referPlayerPosition in MiniGameManager
	careertime	= 5,		// time taken to finish career
	/// <summary>
	/// Appended after the earlier keys, so existing values stay unchanged.
	/// </summary>
	upgrade_unlock = 6,		// number of custom vehicle unlocked
	
	qty
}
