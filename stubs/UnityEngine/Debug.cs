// Stand-in for the Unity engine: Debug (each log call writes one line to standard error and keeps it in
// EngineHost.LogLines) and Gizmos (editor drawing: nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { EngineHost.WriteLog("", message); }
		public static void Log(object message, Object context) { EngineHost.WriteLog("", message); }

		public static void LogWarning(object message) { EngineHost.WriteLog("Warning: ", message); }
		public static void LogWarning(object message, Object context) { EngineHost.WriteLog("Warning: ", message); }

		public static void LogError(object message) { EngineHost.WriteLog("Error: ", message); }
		public static void LogError(object message, Object context) { EngineHost.WriteLog("Error: ", message); }

		public static void LogException(Exception exception) { EngineHost.WriteLog("Exception: ", exception); }
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
