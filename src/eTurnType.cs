/// <summary>
/// Turn inputs tilt, steering and keyboard are 0 to 2; turntype_qty is 3.
/// </summary>
public enum eTurnType
{
	turntype_tilt		= 0,
	turntype_steering,
	turntype_keyboard,
	
	turntype_qty
}
