/// <summary>
/// Removed (-1) sits below the counted range, so Small to Lowres give qty 5.
/// </summary>
public enum eTextureQuality
{
	Removed = -1,
	Small = 0,
	Medium = 1,
	Large = 2,
	XLarge = 3,
	Lowres = 4,
	qty
}
