/// <summary>
/// Four difficulty levels from easy (0) to extreme (3); qty is 4.
/// </summary>
public enum eRoadDifficulty
{
	detail_difficulty_easy	= 0,
	detail_difficulty_medium,
	detail_difficulty_hard,
	detail_difficulty_extreme,

	qty
}
