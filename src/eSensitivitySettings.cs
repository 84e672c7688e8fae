public enum eSensitivitySettings
{
	/// <summary>
	/// Values 0 to 4 are ordered, so qty is 5 levels.
	/// </summary>
	min = 0,
	low = 1,
	medium = 2,
	high = 3,
	max = 4,
	
	qty	// this needs to be always last!

}
