public enum eReplayType
{
	/// <summary>
	/// None is -1, so qty counts only Leader and Follower.
	/// </summary>
	None 		= -1,
	Leader 		= 0,
	Follower	= 1,
	
	qty 		// this needs to be always last!
}
