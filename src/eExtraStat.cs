public enum eExtraStat
{
	/// <summary>
	/// Tabs of the extra screen.
	/// </summary>
	partner,
	credit,
	sound,

	qty
}
