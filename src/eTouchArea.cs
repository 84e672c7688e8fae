/// <summary>
/// Touch zones: pause (0) and gas pedal (1), counted by toucharea_qty (2).
/// </summary>
public enum eTouchArea
{
	toucharea_pause		= 0,
	toucharea_gaspedal,
	toucharea_qty
}
