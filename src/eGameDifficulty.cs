public enum eGameDifficulty
{
	/// <summary>
	/// Values 0 to 2 index the easy, medium and hard rows of each track and the difficulty option
	/// states, so the order must stay easy, medium, hard.
	/// </summary>
	easy,
	medium,
	hard,

	qty
}
