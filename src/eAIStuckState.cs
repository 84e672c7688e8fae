public enum eAIStuckState
{
	/// <summary>
	/// None means the AI car is not stuck.
	/// </summary>
	None,
	FindPath,	// looking for the way back onto the track

	qty
}
