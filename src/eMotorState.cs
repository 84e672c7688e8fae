public enum eMotorState
{
	/// <summary>
	/// qty counts the four motor states and must remain last.
	/// </summary>
	ConstantSpeed = 0,
	Accel = 1,
	Decel = 2,
	GearUp = 3,
	
	qty	// this needs to be always last!

}
