public enum eDayTime
{
	/// <summary>
	/// The name is the language key of the time of day shown for a track.
	/// </summary>
	race_time_dawn,
	race_time_morning,
	race_time_dusk,
	race_time_night,

	qty
}
