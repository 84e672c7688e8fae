// Stand-in for the Unity engine: Screen and SleepTimeout. The size is the one the host gives to
// EngineHost.Setup (default 960 x 640, the size of the game's base UI layout); sleepTimeout only keeps its value.
namespace UnityEngine
{
	public sealed class Screen
	{
		internal static int s_width = 960;
		internal static int s_height = 640;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }

		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
