using Xunit;

/// <summary>
/// A race (GameController, HUDController, carController) from the start: practice on the first track, its
/// countdown and the running race with the keyboard's throttle and pause (the pause menu's way out is PauseMenuTests').
/// The track's content is not written (play gives it a flat ground, a checkpoint loop and the start places).
/// </summary>
public class RaceTests
{
	[Fact]
	public void PracticeRaceCountsDownAndRuns()
	{
		var run = PlayProcess.Run(PlayProcess.NewDataFolder(),
			"tap UIButtonLayer/UIPracticeBtn", "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
			"tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn",
			"show", "wait 1", "show", "wait 1", "show", "wait 1", "show",
			// Throttle held with the keyboard; Escape (the device's back) pauses and resumes.
			"hold W", "frames 30", "release W", "key Escape", "show", "key Escape");

		string output = run.output;
		Assert.Contains("scene track_13", output);
		foreach (string step in new[] { "3", "2", "1", "Go!" })
		{
			Assert.Contains("HUD_MESSAGESDRIFT = \"" + step + "\"", output);
		}
		// Running: the first checkpoint of the loop is the car's target.
		Assert.Contains("TEXT_PROGRESS = \"25%\"", output);
		Assert.Contains("UIGameOptionsPanel/UI5ResumeGameBtn", output);
		Assert.DoesNotContain("Exception", run.log);
	}
}
