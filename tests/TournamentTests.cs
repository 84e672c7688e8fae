using UnityEngine;
using Xunit;

/// <summary>
/// The tournament (RRDriftBattleController, the results in tournament mode, RRCongratsController): a won round
/// moves on to the next stage, quitting a later stage asks, a lost round is tried again, and winning the final
/// ends in the congratulations with the prize.
/// </summary>
public class TournamentTests
{
	[Fact]
	public void WonRoundMovesOnAndQuittingAsks()
	{
		var run = PlayProcess.Run(PlayProcess.NewDataFolder(),
			"tap UIButtonLayer/UITournamentBtn", "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn", "show",
			// The opponent's recording stands at the start and scores nothing, so a race that runs out of time is
			// a won round.
			"tap UIBotBar/UIRightArrowBtn", "wait 15", "show", "wait 500",
			"tap UILeftArrowBtn", "show", "tap UICloseBtn", "tap UILeftBtn", "tap UIBotBar/UIRightArrowBtn", "show",
			"tap UIBotBar/UILeftArrowBtn", "show", "tap UIRightBtn");

		string output = run.output;
		string round1 = output.Substring(output.IndexOf("scene drift_battle"));
		Assert.Contains("UIPanelTitle = \"Round 1\"", round1);
		Assert.Contains("UIStageLayer/QUARTER_FINAL [ON]", round1);
		Assert.Contains("HUD_TEXTS/TEXT_OPPONENT = \"OPPONENT\"", output);
		Assert.Contains("UITextBody = \"YOU WON ROUND 1 OF THE TOURNAMENT!\"", output);
		Assert.Contains("OPPT_ROOT/1_OPT_RESULT/VALUE = \"0\"", output);
		string round2 = output.Substring(output.IndexOf("UIPanelTitle = \"Round 2\""));
		Assert.Contains("UIStageLayer/SEMI_FINAL [ON]", round2);
		Assert.Contains("UITextBody = \"QUITTING NOW LOSES YOUR TOURNAMENT PROGRESS. QUIT ANYWAY?\"", round2);
		Assert.EndsWith("scene main_menu", output.TrimEnd());
		Assert.DoesNotContain("Exception", run.log);
	}

	/// <summary>The figures a tournament race leaves in SESSION: the player's score and the opponent's.</summary>
	static void Results(long score, long opponentScore)
	{
		SESSION.Reset();
		SESSION.VALID = true;
		SESSION.STAT.OPPONENT_SCORE = opponentScore;
		SESSION.STAT.PLAY_TIME = CONST.RACE_TIME;
		SESSION.CompileRecordsFromStats(score, TRACKS.GetTrackSpec(eTrack.current).m_moneyGain);
		Application.LoadLevel("race_results");
		EngineHost.RunSeconds(4f);
	}

	[Fact]
	public void LostFinalIsTriedAgainAndWonFinalEndsInCongratulations()
	{
		InProcess.Start();
		GameManager.Instance.PlayMode = ePlayMode.playmode_tournament;
		GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.final;
		CONST.TRACK_TYPE = eTrack.alps1;
		TRACKS.InitTrackProperties(CONST.TRACK_TYPE, GAME_SETTINGS.GameDifficulty);

		// Lost: the stage stays, and continue goes back to the same stage's battle.
		Results(1000, 5000);
		Assert.Equal("You lost", Commands.Find("UIRoot/UITextLayer/UITextTitle").GetComponent<SpriteText>().Text);
		InProcess.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		InProcess.Tap("UIRoot/UIButtonLayer/UILeftBtn");
		InProcess.Tap("UIBotBar/UIRightArrowBtn");
		Assert.Equal("drift_battle", EngineHost.CurrentScene);
		Assert.Equal(eTournamentStage.final, GAME_SETTINGS.TOURNAMENT_STAGE);

		// Won: the final's medal popup, then continue ends the tournament with its prize.
		Results(9000, 5000);
		Assert.False(Commands.Find("UIPopupLayer/UIMedals/WON").GetComponent<UIButton>().IsHidden());
		InProcess.Tap("UIPopupLayer/UICloseBtn");
		InProcess.Tap("UIRoot/UIButtonLayer/UILeftBtn");
		int money = GameManager.Instance.Player.Money;
		InProcess.Tap("UIBotBar/UIRightArrowBtn");
		Assert.Equal("congratulations", EngineHost.CurrentScene);
		Assert.Equal("YOU ARE THE TOURNAMENT CHAMPION!", Commands.Find("PROFILE_INFO/UIResultInfo").GetComponent<SpriteText>().Text);
		Assert.Equal(money + GAME_SETTINGS.TOURNAMENT_REWARD_DIFF[(int)GAME_SETTINGS.GameDifficulty], GameManager.Instance.Player.Money);
		Assert.Equal(eTournamentStage.quater_final, GAME_SETTINGS.TOURNAMENT_STAGE);
		InProcess.Tap("UIRoot/UIButtonLayer/UICloseBtn");
		InProcess.Tap("UIBotBar/UIRightArrowBtn");
		Assert.Equal("main_menu", EngineHost.CurrentScene);
	}
}
