using UnityEngine;
using Xunit;

/// <summary>
/// The race rules on a track's content that the test writes: LevelParser's route (checkpoints in name order,
/// progress) and lap counting to the finish; ComboController's drift scoring with its multiplier.
/// </summary>
public class RaceRulesTests
{
	// Four lap points, as the track's lap meshes hold them; play's track scene has the four checkpoints.
	const string LAPS = "LAPS\n" +
		"\tlap_0001_mesh\n\t\tstatus_trigger\n\tlap_0002_mesh\n\t\tstatus_trigger\n" +
		"\tlap_0003_mesh\n\t\tstatus_trigger\n\tlap_0004_mesh\n\t\tstatus_trigger\n";

	static carController Race()
	{
		InProcess.Start();
		InProcess.Tap("UILeftBtn"); // the first run's tutorial offer: no
		return InProcess.Race("UIButtonLayer/UICareerBtn", LAPS); // career: practice's parking track has no finish
	}

	[Fact]
	public void RouteGivesProgressAndLapsInOrderFinishTheRace()
	{
		carController car = Race();
		GameController game = GameController.GetInstance();

		// The route: checkpoints linked in name order, each pointing at the next.
		CheckPoint first = game.Checkpoints[0];
		Assert.Equal("checkpoint_02", first.nextCheckPoint.name);
		Assert.Equal((first.nextCheckPoint.transform.position - first.transform.position).normalized, first.trackDirection);
		InProcess.DriveInto(car, "checkpoint_02");
		Assert.Equal("50%", GameObject.Find("TEXT_PROGRESS").GetComponent<SpriteText>().Text);

		// Laps: a step back takes one off, so the race ends only when all four are passed forward.
		foreach (string lap in new[] { "lap_0001_mesh", "lap_0002_mesh", "lap_0001_mesh", "lap_0002_mesh", "lap_0003_mesh" })
		{
			InProcess.DriveInto(car, lap);
		}
		Assert.Equal(GameState.GameRunning, game.GameCurrentState);
		InProcess.DriveInto(car, "lap_0004_mesh");
		Assert.Equal(GameState.GameFinished, game.GameCurrentState);
	}

	[Fact]
	public void DriftScoresWithItsMultiplierAndIsBankedWhenItEnds()
	{
		carController car = Race();

		// The car turns 45 degrees off the track's direction, then slides along the track at 20 a second, moved as
		// the physics would move it: drift (1) plus style (angle 45: 2) gives X3, and 1 + 2/8 = 1.25 times 22 points
		// a unit.
		car.transform.rotation = Quaternion.Euler(0f, -45f, 0f);
		EngineHost.Frame();
		car.rigidbody.velocity = new Vector3(0f, 0f, 20f);
		for (int i = 0; i < 30; i++)
		{
			car.transform.position += car.rigidbody.velocity * EngineHost.FrameStep;
			EngineHost.Frame();
		}
		Assert.Equal("X3", GameObject.Find("TEXT_MULTIPLIER").GetComponent<SpriteText>().Text);
		Assert.Equal(0L, car.hudController.ComboController.TotalPoints);

		// The drift ends; the combo is banked once no drift has followed for 0.9 seconds: 20 units, 550 points.
		car.rigidbody.velocity = Vector3.zero;
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(550L, car.hudController.ComboController.TotalPoints);
		Assert.Equal("550", GameObject.Find("TEXT_TOTAL_SCORE").GetComponent<SpriteText>().Text);
	}
}
