public enum eCarDamageSound
{
	/// <summary>
	/// Values index CarSoundController.c_arCarDamageSounds, so the order must follow that table.
	/// </summary>
	Barrier,
	Car,
	Cone,
	HayStack,
	ScrapeBarrier,

	qty
}
