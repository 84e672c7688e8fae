/// <summary>
/// Two steering inputs, accelerometer (0) and virtual wheel (1); qty is 2.
/// </summary>
public enum eSteeringType
{
	accelerometer=0,
	virtual_wheel=1,
	qty
}
