public enum eCarWheel
{
	/// <summary>
	/// Values index CAR_SPECS.arWheelNames: front left, front right, rear left, rear right.
	/// </summary>
	wheel_fl,
	wheel_fr,
	wheel_rl,
	wheel_rr,

	Count
}
