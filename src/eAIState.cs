public enum eAIState
{
	/// <summary>
	/// state_none is 0, the state of an AI car before its replay starts.
	/// </summary>
	state_none,
	state_replaying,		// following the recorded replay
	state_morphreplay,		// blending back onto the replay path
	state_replaying_evade,	// replaying while steering around the player
	state_replaystuck,		// replay paused while the car gets unstuck
	state_end,				// race over, no more driving

	qty
}
