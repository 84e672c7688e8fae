public enum eUpgradeStage {
	/// <summary>
	/// None is 0, so Stage1 to Stage4 equal 1 to 4.
	/// </summary>
	None = 0,
	Stage1,
	Stage2,
	Stage3,
	Stage4,	// Needed for the sake of the CarDB.
	
	qty,
	
	Count = qty
}
