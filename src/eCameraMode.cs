public enum eCameraMode
{
	/// <summary>
	/// None is -1, outside the four real modes 0 to 3 that the option buttons step through.
	/// </summary>
	None			= -1,
	Low				= 0,
	High			= 1,
	Hood			= 2,	// camera on the bonnet
	third_person	= 3,	// default chase camera

	qty
}
