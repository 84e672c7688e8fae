public enum eThrottleState
{
	/// <summary>
	/// qty counts the three throttle states and must stay last.
	/// </summary>
	None				= 0,
	Acceleration		= 1,
	Reverse				= 2,
	
	qty			// keep this always last!
}
