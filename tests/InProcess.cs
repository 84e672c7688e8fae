using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game's own classes in this process, on input that a test builds: a data folder, a copy of
/// Resources/ with the test's own files added (a track's content, a recorded replay), and play's scene table.
/// Static state of the game lives on between tests; each Start resets the engine stand-in.
/// </summary>
public static class InProcess
{
	public static string Data { get; private set; }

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
		EngineHost.Setup(Data, ResourcesCopy, Host.SCREEN_WIDTH, Host.SCREEN_HEIGHT);
		EngineHost.LoadFirstScene();
		EngineHost.RunFrames(Commands.SETTLE_FRAMES);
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
