public enum eServerResuestFor {
	/// <summary>
	/// The order matches eScoreType's score, combo and career.
	/// </summary>
	score,		// high score
	combo,
	career,		// career result - mania
	// helper
	qty
}
