/*
 * Keeps five achievement flags per track in persistent prefs, and checks a race's session stats
 * against per-track thresholds to set them. Each flag's key is the fixed prefix, then the track,
 * then an index from 0 to 4. A flag is marked only the first time its condition holds. Marking
 * logs an analytics event and, if the game network is authenticated, reports the matching
 * achievement id. UpdateAchievement checks all five flags at once, while CheckLongestDrift and
 * CheckBestCombo check indices 3 and 4 against a value the caller passes in. The easy-achievements
 * cheat satisfies every condition.
 */
using RRPlugin;
using System.Collections.Generic;
using UnityEngine;

public class ACHIEVEMENT
{
	/// <summary>
	/// Highest vehicle damage allowed for achievement 1, read by casting the track to int; it holds
	/// 13 entries.
	/// </summary>
	private static int[] DMG_TOLERANCE = new int[]
	{
		10,
		12,
		7,
		10,
		10,
		12,
		12,
		15,
		10,
		15,
		7,
		10,
		7
	};

	/// <summary>
	/// The track is concatenated as its enum name, so a full key reads as this prefix, the track
	/// name, then the index digit.
	/// </summary>
	private static readonly string KEY = "ACHIEVMENT_DM2_";

	public static void RemeveAllAchievement()
	{
		// Casts each loop count to eTrack and deletes all five keys for it, so IsDone then reads
		// false through its default of 0.
		for (int i = 0; i < TRACKS.GetNbTracks(); i++)
		{
			eTrack track = (eTrack)i;
			for (int j = 0; j < 5; j++)
			{
				PlayerPrefsExt.DeleteKey(ACHIEVEMENT.KEY + track + j);
			}
		}
	}

	public static void MarkAchievement(eTrack track, int index, string msg)
	{
		// IsDone accepts only exactly 1, so any other stored value counts as not done.
		PlayerPrefsExt.SetInt(ACHIEVEMENT.KEY + track + index, 1);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add(eLocalyticsKey.TrackAchievement.ToString(), msg);
		// The event is named after the track, and the achievement description goes in as the
		// single parameter.
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(TRACKS.GetTrackName(track, false), dictionary);
	}

	public static void UnMarkAchievement(eTrack track, int index)
	{
		// Writes 0 rather than deleting the key, which IsDone treats the same as a missing key.
		PlayerPrefsExt.SetInt(ACHIEVEMENT.KEY + track + index, 0);
	}

	public static bool IsDone(eTrack track, int index)
	{
		return PlayerPrefsExt.GetInt(ACHIEVEMENT.KEY + track + index, 0) == 1;
	}

	/// <summary>
	/// Result ranges from 0 to 5.
	/// </summary>
	public static int GetAchievementCount(eTrack track)
	{
		int num = 0;
		for (int i = 0; i < 5; i++)
		{
			if (ACHIEVEMENT.IsDone(track, i))
			{
				num++;
			}
		}
		return num;
	}

	public static void UpdateAchievement(eTrack track, sTrackAchievementData data)
	{
		// Achievement 0 requires a race with no off-track count at all.
		if (SESSION.STAT.OFF_TRACK == 0 || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 0))
			{
				ACHIEVEMENT.MarkAchievement(track, 0, UNLOCKING.TRACK_ACHIEVEMENT_DESC[0]);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][0]);
				}
			}
		}
		// The check is inclusive: with a tolerance of 10, damage of 10 passes and 11 fails.
		if (SESSION.STAT.VEHCLE_DMG <= ACHIEVEMENT.DMG_TOLERANCE[(int)track] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 1))
			{
				ACHIEVEMENT.MarkAchievement(track, 1, UNLOCKING.TRACK_ACHIEVEMENT_DESC[1]);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][1]);
				}
			}
		}
		// Times at or under the target pass; the formatted target time is put into the description
		// text.
		if (SESSION.STAT.RACE_TIME <= data.m_dataList[0] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 2))
			{
				string msg = string.Format(UNLOCKING.TRACK_ACHIEVEMENT_DESC[2], GameUtil.GetFormatedTimeForAchievement(data.m_dataList[0]));
				ACHIEVEMENT.MarkAchievement(track, 2, msg);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][2]);
				}
			}
		}
		// Drift and combo use at-least comparisons against the second and third entries of
		// m_dataList.
		if (SESSION.STAT.LONGEST_DRIFT >= data.m_dataList[1] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 3))
			{
				string msg2 = string.Format(UNLOCKING.TRACK_ACHIEVEMENT_DESC[3], data.m_dataList[1]);
				ACHIEVEMENT.MarkAchievement(track, 3, msg2);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][3]);
				}
			}
		}
		if (SESSION.STAT.BEST_COMBO >= data.m_dataList[2] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 4))
			{
				string msg3 = string.Format(UNLOCKING.TRACK_ACHIEVEMENT_DESC[4], data.m_dataList[2]);
				ACHIEVEMENT.MarkAchievement(track, 4, msg3);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][4]);
				}
			}
		}
	}

	/// <summary>
	/// Same test as the index 3 block in UpdateAchievement, using the caller's value in place of
	/// the session stat.
	/// </summary>
	public static void CheckLongestDrift(int value, eTrack track, sTrackAchievementData data)
	{
		if (value >= data.m_dataList[1] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 3))
			{
				string msg = string.Format(UNLOCKING.TRACK_ACHIEVEMENT_DESC[3], data.m_dataList[1]);
				ACHIEVEMENT.MarkAchievement(track, 3, msg);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][3]);
				}
			}
		}
	}

	/// <summary>
	/// Same test as the index 4 block in UpdateAchievement; the value is a long, which is compared
	/// directly against the threshold.
	/// </summary>
	public static void CheckBestCombo(long value, eTrack track, sTrackAchievementData data)
	{
		if (value >= data.m_dataList[2] || CHEATS.s_easyAchievements)
		{
			if (!ACHIEVEMENT.IsDone(track, 4))
			{
				string msg = string.Format(UNLOCKING.TRACK_ACHIEVEMENT_DESC[4], data.m_dataList[2]);
				ACHIEVEMENT.MarkAchievement(track, 4, msg);
				if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
				{
					RRPlugins.GetInstance().GameNetwork.ReportAchievements(UNLOCKING.GC_ACHIEVEMENTS[track][4]);
				}
			}
		}
	}
}
