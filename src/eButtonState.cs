public enum eButtonState
{
	/// <summary>
	/// None is the state before the button was first shown. It is the normal look too: the
	/// buttons take hover on a press only from None, so a button shown as normal must still
	/// take it.
	/// </summary>
	None,
	Normal = None,
	Hover,

	qty
}
