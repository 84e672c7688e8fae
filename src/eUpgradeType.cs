/// <summary>
/// Four upgrade stats, 0 to 3; qty and Count both equal 4.
/// </summary>
public enum eUpgradeType {
	Acceleration = 0,
	TopSpeed,
	Handling,
	Braking,

	qty,

	Count = qty
}
