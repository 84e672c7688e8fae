/// <summary>
/// Twelve upgrade parts numbered 0 to 11; qty and Count are both 12.
/// </summary>
public enum eUpgrade {
	AirFilter	= 0,
	Exhaust,
	ECU,
	EngineOil,
	Clutch,
	Lubricants,
	Transmission,
	Flywheel,
	Tires,
	Suspension,
	Handbrake,
	WeightReduction,	
	
	qty,
	Count = qty
}
