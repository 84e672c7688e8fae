public enum eHUDLayout
{
	/// <summary>
	/// layout_right is 0 and layout_left 1, the order of the pause menu layout states.
	/// </summary>
	layout_right,
	layout_left,

	qty
}
