public enum eControlType
{
	/// <summary>
	/// throttle is 0 and pedal 1, the order of the pause menu control states.
	/// </summary>
	throttle,
	pedal,

	qty
}
