using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game's own classes in this process, on input that a test builds: a data folder, a copy of
/// Resources/ with the test's own files added (a track's content, a recorded replay), and play's scene table;
/// play's commands run on it (Run, Tap).
/// Static state of the game lives on between tests; each Start resets the engine stand-in.
/// </summary>
public static class InProcess
{
	public static string Data { get; private set; }

	// Play's own scene builders, before a test added its content.
	static readonly System.Collections.Generic.Dictionary<string, System.Action> s_plainScenes = new System.Collections.Generic.Dictionary<string, System.Action>();

	static string ResourcesCopy { get { return Path.Combine(Data, "Resources"); } }

	/// <summary>
	/// A fresh data folder, or the same one again (a restart), and play's setup on a copy of Resources/; then the
	/// game starts as play starts it (intro, profile, main menu).
	/// </summary>
	public static void Start(string data = null)
	{
		Data = data ?? PlayProcess.NewDataFolder();
		if (!Directory.Exists(ResourcesCopy))
		{
			string source = Host.FindResources();
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(ResourcesCopy, Path.GetRelativePath(source, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}
		Host.Setup(Data);
		s_plainScenes.Clear();
		EngineHost.Setup(Data, ResourcesCopy, Host.SCREEN_WIDTH, Host.SCREEN_HEIGHT);
		EngineHost.LoadFirstScene();
		EngineHost.RunFrames(Commands.SETTLE_FRAMES);
	}

	/// <summary>
	/// Starts a race as the player does from the main menu: the mode's button (e.g. "UIButtonLayer/UIPracticeBtn"),
	/// the vehicle select's Continue, then the Continue of the track select (the tournament's battle screen), which
	/// picks the track and resets the session; the test's own track content (prefab form) goes under that track
	/// scene's "environment" root. The first visits' tips are closed. Returns once the race runs.
	/// </summary>
	public static carController Race(string modeButton, string content)
	{
		Run("tap " + modeButton, "tap UICloseBtn", "tap UIBotBar/UIRightArrowBtn", "tap UIRoot/UIButtonLayer/UICloseBtn");
		// Continue names the track at once and loads its scene a few frames later.
		Xunit.Assert.True(Commands.Find("UIBotBar/UIRightArrowBtn").GetComponent<UIButton>().Tap());
		string scene = TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE);
		WithContent(scene, content);
		for (int i = 0; i < 30 * 30 && (EngineHost.CurrentScene != scene || GameController.GetInstance().GameCurrentState != GameState.GameRunning); i++)
		{
			EngineHost.Frame();
		}
		return GameController.GetInstance().GetPlayer();
	}

	/// <summary>Runs play's commands in this process; returns what they printed.</summary>
	public static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
		{
			Commands.Run(command, output);
		}
		return output.ToString();
	}

	/// <summary>Play's tap, its answer left out.</summary>
	public static void Tap(string path)
	{
		Commands.Tap(path, TextWriter.Null);
	}

	/// <summary>Play's scene of that name, with the test's content added under its "environment" root.</summary>
	public static void WithContent(string scene, string content)
	{
		if (!s_plainScenes.ContainsKey(scene))
		{
			s_plainScenes[scene] = EngineHost.Scenes[scene];
		}
		System.Action build = s_plainScenes[scene];
		EngineHost.AddScene(scene, () =>
		{
			build();
			Build(content).transform.parent = GameObject.Find("environment").transform;
		});
	}

	/// <summary>What the physics engine does when the car drives into a trigger.</summary>
	public static void DriveInto(carBase car, string triggerName)
	{
		car.SendMessage("OnTriggerEnter", GameObject.Find(triggerName).collider);
		EngineHost.Frame();
	}

	/// <summary>Adds a file under the Resources/ copy (path without the folder, with its extension).</summary>
	public static void AddResource(string path, byte[] content)
	{
		string target = Path.Combine(ResourcesCopy, path);
		Directory.CreateDirectory(Path.GetDirectoryName(target));
		File.WriteAllBytes(target, content);
	}

	/// <summary>A hierarchy written in the prefab form (one object a line, tabs for children), put in the scene.</summary>
	public static GameObject Build(string text)
	{
		string name = "Test/" + System.Guid.NewGuid().ToString("N");
		AddResource(name + ".prefab", System.Text.Encoding.UTF8.GetBytes(text.Replace("\r", "")));
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(name));
		go.name = go.name.Replace("(Clone)", "");
		return go;
	}
}
