/*
 * Changes camera, difficulty, units, auto-submit, music volume, crowd sound and the player name in
 * the options. A second play process on the same data folder then reads all of them back.
 */
using Xunit;

public class OptionsTests
{
	[Fact]
	public void SettingsAndNameAreSavedAndAWrongNameIsRefused()
	{
		string data = PlayProcess.NewDataFolder();

		// Typing "player" is refused with "This name is not valid." Closing that popup lets
		// "Drifter" be typed and confirmed.
		var first = PlayProcess.Run(data, "tap UILeftBtn", "tap UIOptionsBtn", "tap UICloseBtn",
			"tap UICameraMid/UIRightButton", "tap UIDifficultyMid/UIRightButton", "tap UIUnitsMid/UILeftButton",
			"tap UIAutoSubmitMid/UIRightButton", "show",
			"tap UIAudioBtn", "slider UIMusicSlider 0.4", "tap UICrowdOpt/UIRightButton",
			"tap UIGameProfilesBtn", "tap UINameBtn", "type player", "tap UIConfirmBtn", "show",
			"tap UICloseBtn", "tap UINameBtn", "type Drifter", "tap UIConfirmBtn");
		Assert.Contains("UICameraMid/LOW/NORMAL = \"LOW\"", first.output);
		Assert.Contains("UITextBody = \"This name is not valid.\"", first.output);

		// The second run has no UILeftBtn tap before options, because the first run already
		// answered the first run's tutorial offer.
		var second = PlayProcess.Run(data, "tap UIOptionsBtn", "show", "tap UIAudioBtn", "show");
		Assert.Contains("UICameraMid/LOW/NORMAL = \"LOW\"", second.output);
		Assert.Contains("UIDifficultyMid/MEDIUM/NORMAL = \"MEDIUM\"", second.output);
		Assert.Contains("UIUnitsMid/KPH/NORMAL = \"KPH\"", second.output);
		Assert.Contains("UIAutoSubmitMid/ENABLED/NORMAL = \"ENABLED\"", second.output);
		Assert.Contains("UIMusicSlider [0.4]", second.output);
		Assert.Contains("UICrowdOpt/DISABLED/NORMAL = \"DISABLED\"", second.output);
		Assert.Contains("UITextNameValue = \"Drifter\"", second.output);
	}
}
