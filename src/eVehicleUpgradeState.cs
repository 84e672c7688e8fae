/// <summary>
/// Four upgrade screens numbered 0 to 3; None follows as 4.
/// </summary>
public enum eVehicleUpgradeState{
	TuningUpgrade=0,  
	EngineUpgrade,
	DriveTrainUpgrade,
	HandlingUpgrade,
	
	None,
}
