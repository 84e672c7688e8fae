// Stand-in for the Unity engine: Time, advanced by EngineHost.Frame at a fixed step (EngineHost.FrameStep).
// time and deltaTime are game time (scaled by timeScale); FixedUpdate runs every fixedDeltaTime of game time.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float s_time;
		internal static float s_deltaTime;
		internal static float s_unscaledTime;
		internal static float s_levelLoadTime;
		internal static int s_frameCount;
		internal static bool s_inFixedUpdate;
		static float s_timeScale = 1f;

		internal static void Reset()
		{
			s_time = 0f;
			s_deltaTime = 0f;
			s_unscaledTime = 0f;
			s_levelLoadTime = 0f;
			s_frameCount = 0;
			s_inFixedUpdate = false;
			s_timeScale = 1f;
		}

		public static float time { get { return s_time; } }

		// Inside FixedUpdate this is the fixed step, as in Unity.
		public static float deltaTime { get { return s_inFixedUpdate ? fixedDeltaTime : s_deltaTime; } }

		public static float fixedDeltaTime { get { return 0.02f; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		public static int frameCount { get { return s_frameCount; } }

		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }

		// Unscaled time of the frame loop since Setup (the loop's own clock, not the wall clock).
		public static float realtimeSinceStartup { get { return s_unscaledTime; } }
	}
}
