using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Replays: a race is recorded as snapshots and played back at its end with the replay cameras; a recording run
/// (the track's CHEATS object in AI recording mode) saves it, and read back as the track's recording it drives the
/// tournament's opponent.
/// </summary>
public class ReplayTests
{
	const string LAP = "\tlap_0001_mesh\n\t\tstatus_trigger\n";

	static void RunUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 60 * 30 && !done(); i++)
		{
			EngineHost.Frame();
		}
	}

	[Fact]
	public void RaceIsRecordedReplayedSavedAndReadBack()
	{
		InProcess.Start();
		InProcess.Tap("UILeftBtn"); // the first run's tutorial offer: no
		string scene;
		try
		{
			// 8 seconds of race at 10 a second, moved as the physics would move the car: a snapshot each 0.4 seconds of
			// game time, which runs at the game's double pace.
			carController car = InProcess.Race("UIButtonLayer/UICareerBtn", "CONTENT\n\tCHEATS : CHEATS(m_debugMode=RecordingAI)\n" + LAP);
			scene = EngineHost.CurrentScene;
			Vector3 start = car.transform.position;
			car.rigidbody.velocity = new Vector3(0f, 0f, 10f);
			for (int i = 0; i < 8 * 30; i++)
			{
				car.transform.position += car.rigidbody.velocity * EngineHost.FrameStep;
				EngineHost.Frame();
			}
			Assert.Equal(40, car.recRef.CurrentReplay.m_nbSnaps);
			InProcess.DriveInto(car, "lap_0001_mesh");

			// The race's end: the replay moves the car along its recording, seen from the track's replay camera place.
			RunUntil(() => GameController.GetInstance().GameCurrentState == GameState.GameReplay);
			EngineHost.RunSeconds(2f);
			Assert.InRange(car.transform.position.z - start.z, 15f, 25f);
			Assert.Equal(GameObject.Find("camera_place_01").transform.position, Camera.main.transform.position);
			RunUntil(() => EngineHost.CurrentScene != scene && EngineHost.CurrentScene != "dummy_loader");
			Assert.Equal("upgrade", EngineHost.CurrentScene);
		}
		finally
		{
			CHEATS.s_debugMode = eDebugMode.None;
		}

		// The saved recording, put in place of every track's recording, drives the tournament's opponent (after a restart,
		// from the main menu).
		string[] saved = Directory.GetFiles(Path.Combine(InProcess.Data, "StreamingAssets", "Replays", scene + "_leader"));
		Assert.Single(saved);
		foreach (string track in TRACKS.arTrackSceneName)
		{
			InProcess.AddResource("_SHARED/Replays/" + track + "_leader/0000000000.xml", File.ReadAllBytes(saved[0]));
		}
		InProcess.Start(InProcess.Data);
		InProcess.Race("UIButtonLayer/UITournamentBtn", "CONTENT\n" + LAP);
		Transform opponent = GameObject.Find(CAR_SPECS.CARNAME_AI).transform;
		EngineHost.RunSeconds(2f);
		Assert.InRange(opponent.position.z, 20f, 40f);
	}
}
