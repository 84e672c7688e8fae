/// <summary>
/// All-wheel (0) and rear-wheel (1) drive; wheeldrive_qty is 2.
/// </summary>
public enum eWheelDrive
{
	wheeldrive_all		= 0,
	wheeldrive_rear,
	wheeldrive_qty
}
