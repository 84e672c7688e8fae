public enum eUIResourceLoader
{
	/// <summary>
	/// None is -1; the real sources index from 0 to 2.
	/// </summary>
	None = -1,
	ResourcesDirectory	= 0,
	StreamingDirectory	= 1,
	LocalAssetBundleDirectory = 2,
	
	qty,

	// Names the screens use for the Resources folder loader.
	ResLoader_BuildInfo = ResourcesDirectory,
	RESOURCES = ResourcesDirectory
}
