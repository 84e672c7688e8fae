using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Race results (RRRaceResultController with SESSION, SCORE, ACHIEVEMENT and UNLOCKING): what a career race's
/// figures pay and unlock, and the results screen reached from a race through play.
/// </summary>
public class RaceResultsTests
{
	[Fact]
	public void GoldCareerRacePaysUnlocksAndSavesTheScore()
	{
		InProcess.Start();
		PlayerProfile player = GameManager.Instance.Player;
		GameManager.Instance.PlayMode = ePlayMode.playmode_career;
		int index = TRACKS.GetCurrentTrackIndex();
		eTrack track = TRACKS.GetCurrentTrack();
		CONST.TRACK_TYPE = track;
		TRACKS.InitTrackProperties(track, GAME_SETTINGS.GameDifficulty);
		sTrackAchievementData goals = TRACKS.GetTrackAchievement(track);

		// The figures GameController.UpdateScore leaves at a finish: a gold score, every goal of the track met but the
		// damage one.
		SESSION.Reset();
		SESSION.VALID = true;
		SESSION.STAT.TIME_LEFT = 20f;
		SESSION.STAT.RACE_TIME = (int)goals.m_dataList[0];
		SESSION.STAT.LONGEST_DRIFT = (int)goals.m_dataList[1];
		SESSION.STAT.BEST_COMBO = (long)goals.m_dataList[2];
		SESSION.STAT.VEHCLE_DMG = 40;
		SESSION.STAT.PLAY_TIME = CONST.RACE_TIME - SESSION.STAT.TIME_LEFT;
		long raceResult = 2L * CONST.GOLDEN_CUP_PTS;
		SESSION.CompileRecordsFromStats(raceResult, TRACKS.GetTrackSpec(eTrack.current).m_moneyGain);
		long total = SESSION.RECORD.TOTAL_SCORE;
		Assert.Equal(raceResult + 20 * SESSION.TIME_PTS_PER_SECOND - (long)(0.4f * 0.05f * raceResult), total);
		int money = player.Money;

		Application.LoadLevel("race_results");
		EngineHost.RunSeconds(4f);

		// Paid once the count-up is over; the gold medal, the best score and four achievements are kept.
		Assert.Equal(money + Mathf.Clamp(SESSION.RECORD.GAIN, 0, 6000 * GAME_SETTINGS.MONEY_FACTOR), player.Money);
		Assert.Equal(eMedal.gold, SCORE.GetMedalByTrack(track));
		Assert.Equal(total, SCORE.GetBestScoreByTrack(track));
		Assert.Equal(4, ACHIEVEMENT.GetAchievementCount(track));
		Assert.False(ACHIEVEMENT.IsDone(track, 1));

		// Closing the medal popup unlocks the gold, silver and bronze upgrades of the track and the next track.
		InProcess.Tap("UIPopupLayer/UICloseBtn");
		foreach (eUpgrade upgrade in UNLOCKING.UPGRADE_UNLOCK[index])
		{
			Assert.False(UNLOCKING.IsLocked(upgrade, eUpgradeStage.Stage2));
		}
		Assert.False(TRACKS.IsTrackLocked(index + 1));

		// The unlock popups, then the leaderboard question, then the name entry; the score goes to the local list.
		while (PopUpController.INSTANCE.currentPopUp == PopupType.PopupInfo && PopUpController.INSTANCE.IsPopupActive(false))
		{
			InProcess.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		}
		InProcess.Tap("UIRoot/UIButtonLayer/UIRightBtn");
		InProcess.Run("type ACE");
		InProcess.Tap("UIButtonLayer/UIConfirmBtn");
		Assert.Equal("ACE", player.Name);
		RecordTemplate best = (RecordTemplate)SCORE.GetLocalTrackScore(index)[0];
		Assert.Equal("ACE", best.name);
		Assert.Equal(total, best.score);
	}

	[Fact]
	public void CareerRaceEndsInResultsAndTheScoreGoesToTheLeaderboard()
	{
		string data = PlayProcess.NewDataFolder();
		var run = PlayProcess.Run(data,
			"tap UIButtonLayer/UICareerBtn", "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
			"tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
			// The race clock counts down a second a second; the time runs out, the replay plays, then the lite
			// game's offer comes before the results.
			"wait 5", "show", "wait 20", "show", "wait 420", "tap UILeftArrowBtn", "show",
			// Submitting to the leaderboard asks for a name; an empty one is refused.
			"tap UIRightBtn", "type ", "tap UIConfirmBtn", "show", "tap UICloseBtn", "type ACE", "tap UIConfirmBtn",
			"show", "tap UIBotBar/UIRightArrowBtn");

		Assert.Contains("TEXT_TIMER = \"03:13\"", run.output);
		Assert.Contains("TEXT_TIMER = \"02:53\"", run.output);
		string results = run.output.Substring(run.output.IndexOf("scene race_results"));
		Assert.Contains("UITitleText = \"Race result\"", results);
		Assert.Contains("1_TIME_LEFT/VALUE = \"00:00:00\"", results);
		Assert.Contains("4_TOTAL_SCORE/VALUE = \"0\"", results);
		Assert.Contains("UITextBody = \"DO YOU WANT YOUR SCORES TO BE SUBMITTED AUTOMATICALLY?\"", results);
		Assert.Contains("UITextBody = \"This name is not valid.\"", results);
		Assert.Contains("UITextNameValue = \"ACE\"", results);
		Assert.Contains("scene select_course", results);
		Assert.Contains("\"name\":\"ACE\"", File.ReadAllText(Path.Combine(data, "leaderboard.json")));
		Assert.DoesNotContain("Exception", run.log);
	}
}
