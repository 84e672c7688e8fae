using System;
using UnityEngine;

// NOTE: Make sure the server knows the respective structure to process data seemlessly
[Serializable]
public struct sRecords {
	/// <summary>
	/// Serializable; field layout must match the server's record structure.
	/// </summary>
	public long	RACE_RESULT;
	public int TIME_BONUS;
	public int DMG_PENALTY;
	public long	TOTAL_SCORE;
	public int GAIN;
}
