public enum eLBType
{
	//Note: This enum is comparable to the enum "LeaderboardType" on the server.
	local	= 0,
	online	= 1,
	
	/// <summary>
	/// Count of leaderboard types; it must stay after the real entries.
	/// </summary>
	qty				// always last!
}
