public enum ePedalState
{
	/// <summary>
	/// qty counts the three pedal states and must stay last.
	/// </summary>
	None	= 0,
	Accel	= 1,
	Reverse	= 2,
	
	qty	// this needs to be always last!

}
