public enum UIType
{
	/// <summary>
	/// Screen layout families; CONST.GetResolutionText gives the prefab name part of each.
	/// UIInvalid asks CONST for the layout of the current screen (CONST.GAME_UI).
	/// </summary>
	UIInvalid = -1,
	UIIphone,
	UIRetina,
	UIIphone5,
	UIIphone5Retina,
	UIIpad,
	UIIpadRetina,
	UIAndroidClassic,
	UIAndroidTablet,
	UIMetro,

	qty
}
