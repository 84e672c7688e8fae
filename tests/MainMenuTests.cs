using Xunit;

public class MainMenuTests
{
	[Fact]
	public void EachButtonDoesWhatItsHandlerSays()
	{
		string data = PlayProcess.NewDataFolder();

		// The lite build labels multiplayer as the upgrade; the back key asks to exit and cancel stays.
		var first = PlayProcess.Run(data, "tap UILeftBtn", "show", "key Escape", "show", "tap UILeftBtn", "show");
		Assert.Contains("UIButtonLayer/UIMultiplayerBtn/NORMAL = \"Upgrade\"", first.output);
		Assert.Contains("UITextBody = \"DO YOU WANT TO QUIT THE GAME?\"", first.output);
		string afterCancel = first.output.Substring(first.output.LastIndexOf("tapped"));
		Assert.DoesNotContain("QUIT THE GAME", afterCancel);
		Assert.Contains("UIButtonLayer/UICareerBtn", afterCancel);

		foreach (var (button, scene) in new[]
		{
			("UICareerBtn", "select_vehicle"), ("UIPracticeBtn", "select_vehicle"), ("UITournamentBtn", "select_vehicle"),
			("UIMultiplayerBtn", "upgrade"), ("UIOptionsBtn", "game_options"), ("UILeaderboardsBtn", "leaderboards"),
			("UIGetCashBtn", "shop"), ("UIBonusBtn", "extra"), ("UIGameCenterBtn", "main_menu"),
		})
		{
			Assert.Contains(button + "; scene " + scene, PlayProcess.Run(data, "tap " + button).output);
		}

		// More asks before it leaves for the web page.
		var more = PlayProcess.Run(data, "tap UIMoreRRBtn", "tap UIRightBtn");
		Assert.Contains("OpenURL: http://", more.log);

		// Confirming the exit ends the program at once: the confirm tap never reports back.
		var exit = PlayProcess.Run(data, "tap UIExitBtn", "tap UIRightBtn", "show");
		Assert.Contains("UIExitBtn; scene main_menu", exit.output);
		Assert.DoesNotContain("UIRightBtn", exit.output);
	}
}
