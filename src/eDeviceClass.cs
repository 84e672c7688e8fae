public enum eDeviceClass
{
	/// <summary>
	/// NONE (also None) is -1, no device class forced. The real classes 0 to 13 are the columns of
	/// the TRACKS_QUALITY tables, which hold 18 columns so that later classes fit without resizing
	/// them; GameManager also multiplies the value into its play mode offset. A slow/medi/fast
	/// speed grade comes with a normal and a large (tablet) screen variant.
	/// </summary>
	NONE					= -1,
	None					= NONE,

	AndroidSlowDevice		= 0,
	AndroidSlowLargeDevice	= 1,
	AndroidMediDevice		= 2,
	AndroidMedianDevice		= AndroidMediDevice,
	AndroidMediLargeDevice	= 3,
	AndroidFastDevice		= 4,
	WP8LowDevice			= 5,
	AndroidFastLargeDevice	= 6,
	LowDevice				= 7,
	MediumDevice			= 8,
	MediumDevice_Large		= 9,
	MetroDevice				= 10,
	MetroRTDevice			= 11,
	FastDevice				= 12,
	FastDevice_Large		= 13
}
