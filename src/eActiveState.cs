public enum eActiveState
{
	/// <summary>
	/// disabled is 0 and enabled 1, the order in which the option buttons add their states.
	/// </summary>
	disabled,
	enabled,

	qty
}
