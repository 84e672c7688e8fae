/* NOTES:
 * - this provides the units in which the speeds are being shown to user
 */
public enum eSpeedUnit {
	/// <summary>
	/// mph is 0, so it is the default value of the enum.
	/// </summary>
	mph,
	kph,
	
	qty
}
