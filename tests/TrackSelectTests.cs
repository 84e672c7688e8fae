/*
 * Walks the career's track selection with a fresh profile: it steps right to a locked track and
 * tries to buy it, steps back, opens the medal requirements and achievements, then continues. The
 * checks read the shown texts and the scene that the last tap loads.
 */
using Xunit;

public class TrackSelectTests
{
	[Fact]
	public void LockedTrackShowsItsRequirementAndContinueLoadsTheTrackScene()
	{
		var run = PlayProcess.Run(PlayProcess.NewDataFolder(),
			"tap UIButtonLayer/UICareerBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIBotBar/UIRightArrowBtn",
			"tap UIRoot/UIButtonLayer/UICloseBtn",
			"tap UIMainRightArrowBtn",
			"tap UIBotBar/UIPurchaseBtn",
			"show",
			"tap UIRoot/UIButtonLayer/UILeftBtn",
			"tap UIMainLeftArrowBtn",
			"tap UIMedalsBtn",
			"show",
			"tap UIPointReqLayer/UICloseBtn",
			"tap UIAchievementsBtn",
			"show",
			"tap UIAchievementLayer/UICloseBtn",
			"tap UIBotBar/UIRightArrowBtn");
		// The step right shows JAPAN II, which is locked until the track before it gets a medal.
		Assert.Contains("UICourseName = \"JAPAN II\"", run.output);
		Assert.Contains("LOCKED/UIInfoText = \"WIN A MEDAL ON THE PREVIOUS TRACK TO UNLOCK THIS TRACK\"", run.output);
		Assert.Contains("UITextPrice = \" $5,000\"", run.output);
		Assert.Contains("1_GOLD/VALUE = \"100000 PTS\"", run.output);
		Assert.Contains("3/DESC = \"Finish in 2:15 mins\"", run.output);
		Assert.Contains("UICourseName = \"JAPAN III\"", run.output);
		Assert.Contains("scene track_3", run.output);
	}
}
