using System;
using UnityEngine;

[Serializable]
public struct sStat {
	// basic result
	public bool		PLAYER_WON;				//m_playerResult;
	public long		OPPONENT_SCORE;			//m_opponentScore
	/// <summary>
	/// A float time left in the race, not an integer count.
	/// </summary>
	public float	TIME_LEFT;				// Tensec
	public int		VEHCLE_DMG;				// wallHit
	public long		BEST_COMBO;				// consecutiveCorners
	// Detail result
	public int		TOP_SPEED;				// speedPoints
	public int		LONGEST_DRIFT;			// longestDrift
	public int		OFF_TRACK;				// offTrackTime
	public float	TOTAL_DRIFT_LEN;		// driftLength
	public float	PLAY_TIME;				// timeInLevel
	/// <summary>
	/// RACE_TIME has no source comment, unlike PLAY_TIME.
	/// </summary>
	public float	RACE_TIME;
	// Temp
	public int		TIMES_LOST;	//timesLost
}
