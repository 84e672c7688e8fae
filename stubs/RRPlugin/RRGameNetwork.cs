// Stand-in for the maker's game-network plug-in (RRPlugin.RRGameNetwork: sign-in, achievements, leaderboards of
// the platform's game service). There is no game service here: sign-in never succeeds, so the player is never
// authenticated and the game skips its reports; reports and screens asked for anyway are only logged.
using System;
using UnityEngine;

namespace RRPlugin
{
	public class RRGameNetwork
	{
		public static event Action OnLoggedInEvent;
		public static event Action OnReportScoreSuccessful;

		public void Login()
		{
			Debug.Log("RRGameNetwork: sign-in is not available");
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void ReportAchievements(string achievementId)
		{
			Debug.Log("RRGameNetwork: not signed in, achievement " + achievementId + " not reported");
		}

		public void ReportLeaderboardScore(long score, string leaderboardId)
		{
			Debug.Log("RRGameNetwork: not signed in, score " + score + " for " + leaderboardId + " not reported");
		}

		public void ShowLeaderboard(string leaderboardId)
		{
			Debug.Log("RRGameNetwork: not signed in, leaderboard " + leaderboardId + " not shown");
		}

		public void ShowAchievements()
		{
			Debug.Log("RRGameNetwork: not signed in, achievements not shown");
		}

		public void ResetAchievements()
		{
			Debug.Log("RRGameNetwork: not signed in, achievements not reset");
		}
	}
}
