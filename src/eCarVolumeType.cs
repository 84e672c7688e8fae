public enum eCarVolumeType
{
	/// <summary>
	/// One column per engine sound channel in GAME_SETTINGS.GetCarVolume.
	/// </summary>
	MotorOn,
	MotorOff,
	Rumble,
	Exhaust,
	Turbo,

	qty
}
