using Xunit;

/// <summary>
/// The pause menu of a race (PauseMenuController): settings changed while paused stay in the profile, the race goes
/// on after resume, and leaving asks first.
/// </summary>
public class PauseMenuTests
{
	const string MAIN_SETTINGS = "UIMainSettingsPanel/UIButtonLayer/";
	const string ADJUST_CONTROLS = "UIAdjustControlsPanel/UIButtonLayer/";

	static readonly string[] PRACTICE_RACE =
	{
		"tap UIButtonLayer/UIPracticeBtn", "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
		"tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn", "wait 12", "tap HUD_PAUSE_BG",
	};

	[Fact]
	public void SettingsStayAndExitAsksFirst()
	{
		string data = PlayProcess.NewDataFolder();
		var first = PlayProcess.Run(data, Concat(PRACTICE_RACE,
			"tap UI3MainSettingsBtn", "tap UI2CameraBtn", "tap UI3SteeringBtn", "tap UI4SteerSensitivityBtn",
			"tap UI5MSConfirmBtn", "tap UI4AdjustControlsBtn", "tap UI2ThrottleStyleBtn", "tap UI4LayoutBtn",
			"tap UI1ChangePositionBtn", "tap UI1ResetToDefaultBtn", "tap UI2CPConfirmBtn", "tap UI5ACConfirmBtn",
			"tap UI5ResumeGameBtn", "wait 2", "show",
			// Exit asks; "No" stays in the paused race, "Yes" leaves it.
			"tap HUD_PAUSE_BG", "tap UI2ExitRaceBtn", "show", "tap UILeftBtn", "show",
			"tap UI2ExitRaceBtn", "tap UIRightBtn", "tap UILeftArrowBtn", "show"));

		string afterResume = Between(first.output, "tapped HUD_PAUSE_MENU_1280(Clone)/UIPauseRoot/UIGameOptionsPanel/UI5ResumeGameBtn", "tapped");
		Assert.Contains("scene track_13", afterResume);
		Assert.DoesNotContain("UIPauseRoot", afterResume);
		Assert.Contains("UITextBody = \"DO YOU WANT TO EXIT?\"", first.output);
		string afterNo = Between(first.output, "UIButtonLayer/UILeftBtn; scene", "tapped");
		Assert.Contains("UIGameOptionsPanel/UI2ExitRaceBtn", afterNo);
		Assert.DoesNotContain("UITextBody", afterNo);
		Assert.Contains("UITitleText = \"Summary\"", first.output);
		Assert.DoesNotContain("Exception", first.log);

		// A later run: the next race's pause menu shows the settings chosen.
		var second = PlayProcess.Run(data, Concat(PRACTICE_RACE,
			"tap UI3MainSettingsBtn", "show", "tap UI5MSConfirmBtn", "tap UI4AdjustControlsBtn", "show"));
		Assert.Contains(MAIN_SETTINGS + "UI2CameraBtn/LOW/NORMAL = \"LOW\"", second.output);
		Assert.Contains(MAIN_SETTINGS + "UI3SteeringBtn/VIRTUAL_WHEEL/NORMAL = \"VIRTUAL WHEEL\"", second.output);
		Assert.Contains(MAIN_SETTINGS + "UI4SteerSensitivityBtn/HIGH/NORMAL = \"HIGH\"", second.output);
		Assert.Contains(ADJUST_CONTROLS + "UI2ThrottleStyleBtn/STYLE_B/NORMAL = \"STYLE B\"", second.output);
		Assert.Contains(ADJUST_CONTROLS + "UI4LayoutBtn/LAYOUT_LEFT/NORMAL = \"LAYOUT LEFT\"", second.output);
	}

	static string[] Concat(string[] first, params string[] rest)
	{
		string[] all = new string[first.Length + rest.Length];
		first.CopyTo(all, 0);
		rest.CopyTo(all, first.Length);
		return all;
	}

	/// <summary>The output from the end of a line that contains start up to the next line that contains end.</summary>
	static string Between(string output, string start, string end)
	{
		int from = output.IndexOf('\n', output.IndexOf(start)) + 1;
		int to = output.IndexOf(end, from);
		return output.Substring(from, (to < 0 ? output.Length : to) - from);
	}
}
