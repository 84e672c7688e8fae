public enum eQuality
{
	/// <summary>
	/// Track quality levels; the values line up with QUALITY_SPECS.GetTrackQuality.
	/// </summary>
	low,
	medium,
	high,

	qty
}
