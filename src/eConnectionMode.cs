public enum eConnectionMode
{
	/// <summary>
	/// Public is 0 and Private 1, the order of the match making toggle states.
	/// </summary>
	Public,
	Private,

	qty
}
