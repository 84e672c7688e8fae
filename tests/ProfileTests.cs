/*
 * Sets steering, name and e-mail in a first play process. A second run on the same folder checks
 * that they came back, then confirms a profile reset. A third run checks that the reset left a
 * fresh profile.
 */
using Xunit;

public class ProfileTests
{
	[Fact]
	public void ProfileSurvivesRestartAndResetStartsAFreshOne()
	{
		string data = PlayProcess.NewDataFolder();

		PlayProcess.Run(data, "tap UILeftBtn", "tap UIOptionsBtn", "tap UICloseBtn", "tap UISteeringMid/UIRightButton",
			"tap UIGameProfilesBtn", "tap UINameBtn", "type Drifter", "tap UIInputBar", "tap UIConfirmBtn",
			"tap UIEmailBtn", "type me@example.com", "tap UIConfirmBtn");

		var restarted = PlayProcess.Run(data, "tap UIOptionsBtn", "show", "tap UIGameProfilesBtn", "show",
			"tap UIResetBtn", "tap UIRightBtn");
		// "Run 2," in the log marks the second start on this folder. The name and e-mail show in
		// capitals, though they were typed in mixed or lower case.
		Assert.Contains("Run 2,", restarted.log);
		Assert.Contains("UISteeringMid/VIRTUAL_WHEEL/NORMAL", restarted.output);
		Assert.Contains("UINameText = \"DRIFTER\"", restarted.output);
		Assert.Contains("UIEmailAddText = \"ME@EXAMPLE.COM\"", restarted.output);
		Assert.Contains("2_CASH/VALUE = \"$1,000\"", restarted.output);

		// The reset is saved: the next start has a fresh profile with its starting cash.
		var afterReset = PlayProcess.Run(data, "tap UIOptionsBtn", "show", "tap UIGameProfilesBtn", "show");
		// The run count keeps rising after the reset, while steering, name and e-mail are back to
		// their defaults.
		Assert.Contains("Run 3,", afterReset.log);
		Assert.Contains("UISteeringMid/ACCELEROMETER/NORMAL", afterReset.output);
		Assert.Contains("UINameText = \"PLAYER\"", afterReset.output);
		Assert.Contains("UIEmailAddText = \"Enter your e-mail address\"", afterReset.output);
		Assert.Contains("2_CASH/VALUE = \"$1,000\"", afterReset.output);
	}
}
