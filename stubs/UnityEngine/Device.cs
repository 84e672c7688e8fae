// Stand-in for the Unity engine: SystemInfo, Handheld, FullScreenMovieControlMode, TouchScreenKeyboard,
// TouchScreenKeyboardType, Security.
// Fixed device figures of the stand-in: model "Stand-in Android device", no gyroscope; the unique identifier is
// made once per data folder and kept in <data folder>/device_id.txt. No movie is played and no keyboard shows:
// TouchScreenKeyboard.Open gives an object whose text and done the host sets (EngineHost.Keyboard is the last one
// opened). There is no socket policy server to ask, so PrefetchSocketPolicy answers true.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }

		public static bool supportsGyroscope { get { return false; } }

		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(EngineHost.DataFolder, "device_id.txt");
				if (File.Exists(path)) return File.ReadAllText(path).Trim();
				string id = Guid.NewGuid().ToString("N");
				Directory.CreateDirectory(EngineHost.DataFolder);
				File.WriteAllText(path, id);
				return id;
			}
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3,
	}

	public sealed class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path + " (no movie is played here)");
		}

		public static void ClearShaderCache()
		{
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
	}

	public class TouchScreenKeyboard
	{
		public string text { get; set; }

		// Set by the host when the person has finished typing.
		public bool done { get; set; }

		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text ?? "";
			k.active = true;
			EngineHost.Keyboard = k;
			return k;
		}
	}

	public sealed class Security
	{
		public static bool PrefetchSocketPolicy(string ip, int atPort, int timeout)
		{
			Debug.Log("PrefetchSocketPolicy " + ip + ":" + atPort + ": no socket policy server here; allowed");
			return true;
		}
	}
}
