public enum eCarSound
{
	/// <summary>
	/// Position of a clip inside each engine's 21-entry block of CarSoundController.c_arCarSounds,
	/// so the order must follow that table. Rumble1 to Rumble4 must stay adjacent.
	/// </summary>
	OnIdle				= 0,
	OnVeryLow			= 1,
	OnLow				= 2,
	OnMid				= 3,
	OnHigh				= 4,
	OffIdle				= 5,
	OffIdleOffIdle		= 6,
	OffVeryLow			= 7,
	OffLow				= 8,
	OffMid				= 9,
	OffHigh				= 10,
	OffLimiter			= 11,
	OnLimiter			= 12,
	TurboDumpLow		= 13,
	TurboDumpMed		= 14,
	TurboDumpHigh		= 15,
	Rumble1				= 16,
	Rumble2				= 17,
	Rumble3				= 18,
	Rumble4				= 19,
	ExhaustResonation	= 20,

	qty
}
