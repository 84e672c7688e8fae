public enum eCountry
{
	/// <summary>
	/// The upper-cased name is the flag toggle state shown for a track.
	/// </summary>
	usa,
	japan,
	swiss,

	qty
}
