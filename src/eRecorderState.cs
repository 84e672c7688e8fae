public enum eRecorderState
{
	/// <summary>
	/// Values are implicit from 0; state_qty must stay last.
	/// </summary>
	state_none				= 0,
	state_recording,			// capture game state every frame
	state_playing,				// replay recorded frames
	state_paused,				// replay paused

	state_qty 					// keep this one always last
}
