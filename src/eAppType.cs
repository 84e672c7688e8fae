public enum eAppType
{
	/// <summary>
	/// lite is 0, so a profile that never stored a type reads as the lite app; only a completed
	/// purchase of the full version switches it to full.
	/// </summary>
	lite,
	full,

	qty
}
