public enum eCarSoundType
{
	/// <summary>
	/// Values are the engine block index in CarSoundController.c_arCarSounds and its per-engine
	/// tables; None is -1 and falls back to FourCylTurbo.
	/// </summary>
	None			= -1,
	FourCylTurbo	= 0,
	V8Muscle		= 1,
	V6TwinTurbo		= 2,
	EuroSport		= 3,
	V12Supercar		= 4,

	qty
}
