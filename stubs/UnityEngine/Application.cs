// Stand-in for the Unity engine: Application, RuntimePlatform, NetworkReachability.
// Fixed settings of the stand-in: platform Android; the network is reachable over the local network (the
// server stand-ins run on this machine); not the editor, not the web player; dataPath and persistentDataPath are
// the data folder given to EngineHost.Setup. LoadLevel goes through the host's scene table.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public sealed class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static bool isPlaying { get { return true; } }

		public static bool isWebPlayer { get { return false; } }

		public static string dataPath { get { return EngineHost.DataFolder; } }

		public static string persistentDataPath { get { return EngineHost.DataFolder; } }

		public static string loadedLevelName { get { return EngineHost.CurrentScene; } }

		// The scene is loaded at the start of the next frame; a name missing from the host's table logs an error.
		public static void LoadLevel(string name)
		{
			EngineHost.RequestLoad(name);
		}

		// There is no browser here.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		// As on a device, the frame goes to a PNG under persistentDataPath; nothing is drawn, so it holds only the size.
		public static void CaptureScreenshot(string filename)
		{
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}
	}
}
