using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial: the main menu's first-run offer opens the tutorial scene (TutorialController), whose steps advance
/// on the player's actions, on tutorial content that the test writes (four task places and a demo recording);
/// RRTutorialController's slides go back and on and end in the parking run.
/// </summary>
public class TutorialTests
{
	// The tutorial track's task places, as LevelParser reads them.
	static readonly string TASKS = "TUTORIAL_CONTENT\n" + string.Concat(Enumerable.Range(1, 4).Select(i =>
		"\ttask_0" + i + "\n\t\tstart\n\t\tcamera1\n\t\tcamera2\n\t\tcamera3\n\t\tfinish\n\t\treplay\n"));

	static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
		{
			Commands.Run(command, output);
		}
		return output.ToString();
	}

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
		ReplayXML demo = new ReplayXML();
		for (int i = 0; i < 30; i++)
		{
			snapShot snap = new snapShot();
			snap.pos(new Vector3(0f, 0.5f, i));
			demo.m_arSnapshots.Add(snap);
		}
		MemoryStream recording = new MemoryStream();
		new XmlSerializer(typeof(ReplayXML)).Serialize(recording, demo);
		InProcess.AddResource("_SHARED/Replays/tutorial/tutorial.xml", recording.ToArray());
		InProcess.WithContent("tutorial", TASKS);

		// The first run's offer: yes; the tutorial's welcome is closed; the control page goes on to the drift demo.
		Assert.Contains("scene tutorial", Run("tap UIRightBtn"));
		Assert.Contains("\"Basic controls\"", Run("wait 10", "tap UICloseBtn", "show"));
		Assert.Contains("\"How to drift\"", Run("tap UIRightArrowBtn", "show"));
		carController car = GameController.GetInstance().GetPlayer();
		Assert.True(car.transform.position.z > 1f); // the demo drives the car along its recording

		// The drift task; a drift without the handbrake scores but fails the task when the time is up.
		Run("tap UIRightArrowBtn");
		Drift(car);
		Assert.Equal(550L, car.hudController.ComboController.TotalPoints);
		Assert.Contains("\"FAILED!\"", Run("wait 75", "show"));
		Assert.Contains("\"How to drift\"", Run("tap UIRightBtn", "show")); // try again: the demo first

		// With the handbrake held the drift passes the task, and the next page comes.
		Run("tap UIRightArrowBtn", "hold Space");
		Drift(car);
		Assert.Contains("\"Drift completed!\"", Run("release Space", "wait 5", "show"));
		Assert.Contains("\"Drift scoring\"", Run("tap UICloseBtn", "show"));
		Assert.Contains("\"Losing points\"", Run("tap UIRightArrowBtn", "show"));
	}

	[Fact]
	public void SlidesGoBackAndOnAndEndInTheParkingRun()
	{
		InProcess.Start();
		Run("tap UILeftBtn"); // the first run's offer: no
		// No scene of the code holds this screen; it is put on an object as a scene would hold it.
		new GameObject("RRTutorialController").AddComponent<RRTutorialController>();
		Assert.Contains("\"WELCOME\"", Run("frames 2", "show"));
		Assert.Contains("\"THROTTLE\"", Run("tap UIRightArrowBtn", "tap UIRightArrowBtn", "show"));
		Assert.Contains("\"STEERING\"", Run("tap UILeftArrowBtn", "show"));
		string last = Run("tap UIRightArrowBtn", "tap UIRightArrowBtn", "tap UIRightArrowBtn", "tap UIRightArrowBtn",
			"tap UIRightArrowBtn", "tap UIRightArrowBtn", "show");
		Assert.Contains("\"READY TO RACE\"", last);
		Assert.Contains("scene track_13", Run("tap UIRightArrowBtn", "wait 5"));
		Assert.Equal(ePlayMode.playmode_tutorial, GameManager.Instance.PlayMode);
		Assert.Equal(eTrack.parking, CONST.TRACK_TYPE);
	}
}
