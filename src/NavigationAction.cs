public enum NavigationAction
{
	/// <summary>
	/// What gamepad navigation does on reaching a button: only highlight it, or select it at once.
	/// </summary>
	HighLightItem,
	SelectItem
}
