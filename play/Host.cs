// The host's part of the start: the engine stand-in's setup, the scene table and the server stand-ins.
// Each scene holds the components at its root that the game's code expects there and that no code creates: the
// screen's controller, and the managers that the code reaches through a static instance. Track and tutorial
// scenes hold GameController, the in-game HUD, a main camera and a bare environment root with the places the level
// parser looks for (the tutorial's task places too); their content (road, cars, scenery) is not written.
using System;
using System.IO;
using System.Net.Sockets;
using Servers;
using UnityEngine;

public static class Host
{
	public const int SCREEN_WIDTH = 1280;
	public const int SCREEN_HEIGHT = 800;
	public const string FIRST_SCENE = "intro";

	public static int TRACK_COUNT = 13;

	static WebServer s_webServer;
	static MultiplayerServer s_multiplayerServer;

	/// <summary>Sets up the engine stand-in and the scene table, starts the servers and loads the first scene.</summary>
	public static void Start(string dataFolder)
	{
		Setup(dataFolder);
		StartServers(dataFolder);
		EngineHost.LoadFirstScene();
		EngineHost.RunFrames(Commands.SETTLE_FRAMES);
	}

	public static void Stop()
	{
		EngineHost.Quit();
		if (s_webServer != null)
		{
			s_webServer.Stop();
		}
		if (s_multiplayerServer != null)
		{
			s_multiplayerServer.Stop();
		}
	}

	/// <summary>The engine stand-in and the scene table, without servers (tests start those they need).</summary>
	public static void Setup(string dataFolder)
	{
		Directory.CreateDirectory(dataFolder);
		EngineHost.Setup(dataFolder, FindResources(), SCREEN_WIDTH, SCREEN_HEIGHT);
		EngineHost.Scenes.Clear();
		RegisterScenes();
	}

	public static void StartServers(string dataFolder)
	{
		s_webServer = WebServer.Start(0, dataFolder);
		// A second play on the same port uses the server that the first one runs.
		try
		{
			s_multiplayerServer = MultiplayerServer.Start(KEYS.SERVER_PORT);
		}
		catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
		{
			Console.Error.WriteLine("[mp-server] port " + KEYS.SERVER_PORT + " in use: using the server that runs there");
		}
	}

	/// <summary>The Resources/ folder of the checkout: beside the program, or above the current folder.</summary>
	public static string FindResources()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "Resources");
				if (Directory.Exists(Path.Combine(candidate, "Languages")))
				{
					return candidate;
				}
			}
		}
		throw new DirectoryNotFoundException("Resources/ not found above " + AppContext.BaseDirectory);
	}

	static void RegisterScenes()
	{
		EngineHost.AddScene(FIRST_SCENE, () => Screen<RRIntroController>());
		EngineHost.AddScene("main_menu", () => Screen<RRMainMenuController>());
		EngineHost.AddScene("select_vehicle", () => { Showroom(); Screen<RRVehicleSelectController>(); });
		EngineHost.AddScene("upgrade_vehicle", () => Screen<RRVehicleUpgradeController>());
		EngineHost.AddScene("select_course", () => Screen<RRTrackSelectionController>());
		EngineHost.AddScene("congratulations", () => Screen<RRCongratsController>());
		EngineHost.AddScene("drift_battle", () => Screen<RRDriftBattleController>());
		EngineHost.AddScene("game_options", () => Screen<RRGameSettingsController>());
		EngineHost.AddScene("leaderboards", () => Screen<RRLeaderboardsController>());
		EngineHost.AddScene("multiplayer", () => Screen<RRMMController>());
		EngineHost.AddScene("race_results", () => Screen<RRRaceResultController>());
		EngineHost.AddScene("shop", () => Screen<RRShopController>());
		// The credits' touch area is measured through the scene's root camera named "UICamera" (GameUtil).
		EngineHost.AddScene("extra", () => { Screen<RRExtraController>(); new GameObject("UICamera").AddComponent<Camera>(); });
		EngineHost.AddScene("upgrade", () => Screen<RRUpgradeController>());
		EngineHost.AddScene("dummy_loader", () => { Managers(); new GameObject("DummyLoader").AddComponent<RRDummyLoader>(); });
		foreach (string suffix in new[] { string.Empty, "_lowres", "_large" })
		{
			EngineHost.AddScene("tutorial" + suffix, Tutorial);
			for (int i = 1; i <= TRACK_COUNT; i++)
			{
				EngineHost.AddScene("track_" + i + suffix, Track);
			}
		}
	}

	/// <summary>A menu scene: the managers and the screen's controller on its own root object.</summary>
	static void Screen<T>() where T : MonoBehaviour
	{
		Managers();
		new GameObject(typeof(T).Name).AddComponent<T>();
	}

	/// <summary>The car showroom's stage: the car holder, its tarp, the 3D camera and the camera's marker.</summary>
	static void Showroom()
	{
		new GameObject("PLACE_HOLDER");
		new GameObject("CAR_TARP");
		new GameObject("Iphone_0001_cam");
		GameObject camera = new GameObject("3DCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<IndexToFOV>();
	}

	/// <summary>A race scene: managers, the main camera, the in-game HUD and GameController.</summary>
	static void Track()
	{
		Managers();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The track's content (road, scenery) is not written: only its "environment" root with what the level parser
		// looks for (two start places, a loop of four checkpoints, a replay camera place) on a flat ground that the
		// wheels find.
		GameObject environment = new GameObject("environment");
		BoxCollider ground = Place("ground", environment, Vector3.zero).AddComponent<BoxCollider>();
		ground.size = new Vector3(1000f, 1f, 1000f);
		ground.center = new Vector3(0f, -0.5f, 0f);
		Place("start_01", environment, new Vector3(-2f, 0.5f, 0f));
		Place("start_02", environment, new Vector3(2f, 0.5f, 0f));
		Vector3[] checkpoints = { new Vector3(0f, 0.5f, 20f), new Vector3(30f, 0.5f, 50f), new Vector3(0f, 0.5f, 80f), new Vector3(-30f, 0.5f, 50f) };
		for (int i = 0; i < checkpoints.Length; i++)
		{
			Place("checkpoint_trigger", Place("checkpoint_0" + (i + 1), environment, checkpoints[i]), checkpoints[i]);
		}
		Place("replay_camera", Place("camera_place_01", environment, new Vector3(0f, 5f, -20f)), new Vector3(0f, 5f, -20f));
		new GameObject("HUDController").AddComponent<HUDController>();
		new GameObject("GameController").AddComponent<GameController>();
	}

	/// <summary>
	/// The tutorial track: a race scene with the four task places that the level parser hands to TutorialController,
	/// each with its start, the demo's three camera marks, its finish and the replay camera's target along the road.
	/// </summary>
	static void Tutorial()
	{
		Track();
		GameObject environment = GameObject.Find("environment");
		string[] marks = { "start", "camera1", "camera2", "camera3", "finish", "replay" };
		for (int i = 0; i < 4; i++)
		{
			GameObject task = Place("task_0" + (i + 1), environment, new Vector3(0f, 0.5f, 100f * i));
			for (int j = 0; j < marks.Length; j++)
			{
				Place(marks[j], task, new Vector3(0f, 0.5f, 100f * i + 10f * j));
			}
		}
	}

	static GameObject Place(string name, GameObject parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// The managers each scene holds: the ones that stay across loads are made only when none is there yet, the
	/// per-scene ones (LevelLoading, ServerManager, IAPController) every time.
	/// </summary>
	static void Managers()
	{
		if (RRInput.Instance == null)
		{
			new GameObject("RRInput").AddComponent<RRInput>();
		}
		if (PluginsController.INSTANCE == null)
		{
			new GameObject("PluginsController").AddComponent<PluginsController>();
		}
		if (UISoundController.GetInstance() == null)
		{
			new GameObject("UISoundController").AddComponent<UISoundController>();
		}
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<LevelLoading>();
		managers.AddComponent<ServerManager>();
		managers.AddComponent<IAPController>();
	}
}
