using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunReachesMainMenuAndLaterRunRestoresProfile()
	{
		string data = PlayProcess.NewDataFolder();

		// RRIntroController takes this device to the main menu, which offers the tutorial on the first run only.
		var first = PlayProcess.Run(data, "show");
		Assert.Contains("scene main_menu", first.output);
		Assert.Contains("Run 1,", first.log);
		Assert.Contains("DO YOU WANT TO PLAY THE TUTORIAL?", first.output);

		var second = PlayProcess.Run(data, "show");
		Assert.Contains("scene main_menu", second.output);
		Assert.Contains("Run 2,", second.log);
		Assert.DoesNotContain("TUTORIAL", second.output);

		// A yes goes to the tutorial.
		var yes = PlayProcess.Run(PlayProcess.NewDataFolder(), "tap UIRightBtn");
		Assert.Contains("UIRightBtn; scene tutorial", yes.output);
	}
}
