/// <summary>
/// Holds six integers that describe a car's body kit, wheels, spoiler and colours; ToString prints
/// each one after a text label.
/// </summary>
public struct CarCostume
{
	public int bodyKit;

	public int bodyColor;

	public int wheel;

	public int wheelColor;

	public int windowColor;

	public int spoiler;

	public override string ToString()
	{
		return string.Concat(new object[]
		{
			"BodyKit: ",
			this.bodyKit,
			"BodyColor: ",
			this.bodyColor,
			" Wheel: ",
			this.wheel,
			" WheelColor: ",
			this.wheelColor,
			" WindowTint: ",
			this.windowColor,
			" Spoiler: ",
			this.spoiler
		});
	}
}
