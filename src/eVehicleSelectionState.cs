/// <summary>
/// Six selection screens numbered 0 to 5; None is 6, with no qty.
/// </summary>
public enum eVehicleSelectionState{
	VehicleSelection =0,  
	StageSelection,
	WheelSelection,
	WindowTintSelection,
	SpoilerSelection,
	CameraShots,
	
	None,
}
