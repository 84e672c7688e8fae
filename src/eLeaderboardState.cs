/// <summary>
/// Three leaderboard views: local (0), world (1), and None (2), counted last.
/// </summary>
public enum eLeaderboardState
{
	LocalLB,
	WorldLB,
	None
}
