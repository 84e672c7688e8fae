/// <summary>
/// Four tuning slots numbered 0 to 3, with qty equal to 4.
/// </summary>
public enum eTunningUpgrade
{
	steering_senesitivity		= 0,
	acceleeration				= 1,
	suspension_adjustment		= 2,
	weigth_distribution			= 3,
	
	qty
}
