using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunReachesMainMenuAndLaterRunRestoresProfile()
	{
		string data = PlayProcess.NewDataFolder();

		// RRIntroController takes this device to the main menu, which offers the tutorial on the first run only;
		// the game's own Exit and its confirm end this run.
		var first = PlayProcess.Run(data, "show", "key Escape", "tap UIExitBtn", "tap UIRightBtn");
		Assert.Contains("scene main_menu", first.output);
		Assert.Contains("Run 1,", first.log);
		Assert.Contains("DO YOU WANT TO PLAY THE TUTORIAL?", first.output);

		// The later run keeps the fresh profile: its money and the first car.
		var second = PlayProcess.Run(data, "tap UICareerBtn", "show");
		Assert.Contains("Run 2,", second.log);
		Assert.Contains("UITextCashValue = \"1,000\"", second.output);
		Assert.Contains("UICarInfoText = \"Available\"", second.output);

		// A yes goes to the tutorial.
		var yes = PlayProcess.Run(PlayProcess.NewDataFolder(), "tap UIRightBtn");
		Assert.Contains("UIRightBtn; scene tutorial", yes.output);
	}
}
