public enum eButtonState
{
	/// <summary>
	/// None is the state before the button was first shown as normal or hover.
	/// </summary>
	None,
	Normal,
	Hover,

	qty
}
