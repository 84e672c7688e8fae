public enum eOffroadSoundType
{
	/// <summary>
	/// None is -1, so qty counts only Dirt, DirtAndSnow and Sand.
	/// </summary>
	None			 = -1,
	Dirt			 = 0,
	DirtAndSnow		 = 1,
	Sand			 = 2,
	
	qty	// this needs to be always last!

}
