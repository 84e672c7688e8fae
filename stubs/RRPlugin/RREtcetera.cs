// Stand-in for the maker's device plug-in (RREtcetera): what kind of device the game runs on. The engine
// stand-in's device (stubs/UnityEngine Application/Screen: Android, 960x640) is a phone: not a TV box (Google TV,
// Android TV, Amazon Fire TV) and not a tablet.
public static class RREtcetera
{
	public static bool IsGoogleTV()
	{
		return false;
	}

	public static bool IsAndroidTV()
	{
		return false;
	}

	public static bool IsAmazonTV()
	{
		return false;
	}

	public static bool isTablet()
	{
		return false;
	}
}
