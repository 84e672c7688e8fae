public enum eBumperState
{
	/// <summary>
	/// None is 0, an intact bumper.
	/// </summary>
	None,
	DamagedLeft,
	DamagedRight,
	BrokenDelay,	// about to break off
	Broken,

	qty
}
