using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial: the main menu's first-run offer opens play's tutorial scene (TutorialController), whose steps advance
/// on the player's actions, on the task places and demo recording that ship.
/// </summary>
public class TutorialTests
{
	// The player drifts 20 units at 45 degrees off the track, moved as the physics would move the car.
	static void Drift(carController car)
	{
		car.transform.rotation = Quaternion.Euler(0f, -45f, 0f);
		EngineHost.Frame();
		car.rigidbody.velocity = new Vector3(0f, 0f, 20f);
		for (int i = 0; i < 30; i++)
		{
			car.transform.position += car.rigidbody.velocity * EngineHost.FrameStep;
			EngineHost.Frame();
		}
		car.rigidbody.velocity = Vector3.zero;
		EngineHost.RunSeconds(1.5f);
	}

	[Fact]
	public void StepsAdvanceOnThePlayersActions()
	{
		InProcess.Start();

		// The first run's offer: yes; the tutorial's welcome is closed; the control page goes on to the drift demo.
		Assert.Contains("scene tutorial", InProcess.Run("tap UIRightBtn"));
		Assert.Contains("\"Basic controls\"", InProcess.Run("wait 10", "tap UICloseBtn", "show"));
		// Leave the tutorial? Return takes the popup's No, and only the popup: the page stays.
		Assert.Contains("LEAVE THE TUTORIAL?", InProcess.Run("key Escape", "show"));
		string page = InProcess.Run("key Return", "show");
		Assert.Contains("\"Basic controls\"", page);
		Assert.DoesNotContain("LEAVE THE TUTORIAL?", page);
		Assert.Contains("\"How to drift\"", InProcess.Run("tap UIRightArrowBtn", "show"));
		carController car = GameController.GetInstance().GetPlayer();
		Assert.True(car.transform.position.z > 1f); // the demo drives the car along its recording

		// The drift task; a drift without the handbrake scores but fails the task when the time is up.
		InProcess.Run("tap UIRightArrowBtn");
		Drift(car);
		Assert.Equal(550L, car.hudController.ComboController.TotalPoints);
		Assert.Contains("\"FAILED!\"", InProcess.Run("wait 75", "show"));
		Assert.Contains("\"How to drift\"", InProcess.Run("tap UIRightBtn", "show")); // try again: the demo first

		// With the handbrake held the drift passes the task, and the next page comes.
		InProcess.Run("tap UIRightArrowBtn", "hold Space");
		Drift(car);
		Assert.Contains("\"Drift completed!\"", InProcess.Run("release Space", "wait 5", "show"));
		Assert.Contains("\"Drift scoring\"", InProcess.Run("tap UICloseBtn", "show"));
		Assert.Contains("\"Losing points\"", InProcess.Run("tap UIRightArrowBtn", "show"));
	}
}
