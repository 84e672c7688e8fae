public enum eCostumePart
{
	/// <summary>
	/// Part names form the CAR_CUSTOMIZATION save keys, so renaming one loses saved costumes.
	/// </summary>
	BodyKit,
	BodyColor,
	Wheel,
	WheelColor,
	WindowTint,
	SpoilerKit,

	qty
}
