// Stand-in for the Unity engine: Input, KeyCode, Touch, TouchPhase, Gyroscope. There is no device here: the host
// feeds keys, axes, touches, the mouse and the accelerometer (Input.SetKey, SetAxis, SetTouches, SetMouse,
// SetAcceleration, SetJoystickNames), and each change shows from the next frame on. A key pressed shows
// GetKeyDown for one frame and GetKeyUp for one frame after it is released; a press and a release fed between
// the same two frames show in two frames. Touches fed with a phase hold it for one frame: Began and Moved become
// Stationary after it, Ended and Canceled go away. No gyroscope (SystemInfo.supportsGyroscope is false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		A = 97,
		C = 99,
		D = 100,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }

		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	public sealed class Gyroscope
	{
		public bool enabled { get; set; }
		public Vector3 gravity { get { return Vector3.zero; } }
	}

	public sealed class Input
	{
		// Key changes fed by the host, applied at the next frame.
		static readonly List<KeyValuePair<KeyCode, bool>> s_pending = new List<KeyValuePair<KeyCode, bool>>();
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static Touch[] s_pendingTouches;
		static Touch[] s_touches = new Touch[0];
		static Vector3 s_mousePosition;
		static Vector3 s_acceleration = new Vector3(0f, 0f, -1f);
		static string[] s_joysticks = new string[0];
		static readonly Gyroscope s_gyro = new Gyroscope();

		internal static void Reset()
		{
			s_pending.Clear();
			s_held.Clear();
			s_down.Clear();
			s_up.Clear();
			s_axes.Clear();
			s_pendingTouches = null;
			s_touches = new Touch[0];
			s_mousePosition = Vector3.zero;
			s_acceleration = new Vector3(0f, 0f, -1f);
			s_joysticks = new string[0];
			s_gyro.enabled = false;
		}

		// ---- host feeding ----

		public static void SetKey(KeyCode key, bool down)
		{
			s_pending.Add(new KeyValuePair<KeyCode, bool>(key, down));
		}

		public static void SetAxis(string name, float v)
		{
			s_axes[name] = v;
		}

		public static void SetTouches(params Touch[] t)
		{
			s_pendingTouches = t ?? new Touch[0];
		}

		// Mouse button 0 is fed as KeyCode.Mouse0.
		public static void SetMouse(Vector3 pos, bool button0)
		{
			s_mousePosition = pos;
			SetKey(KeyCode.Mouse0, button0);
		}

		public static void SetAcceleration(Vector3 a)
		{
			s_acceleration = a;
		}

		public static void SetJoystickNames(params string[] names)
		{
			s_joysticks = names ?? new string[0];
		}

		// Start of a frame: applies what was fed since the last one.
		internal static void BeginFrame()
		{
			s_down.Clear();
			s_up.Clear();
			int i = 0;
			for (; i < s_pending.Count; i++)
			{
				KeyCode k = s_pending[i].Key;
				if (s_pending[i].Value)
				{
					if (s_up.Contains(k)) break;   // released and pressed again: next frame
					if (s_held.Add(k)) s_down.Add(k);
				}
				else
				{
					if (s_down.Contains(k)) break; // pressed and released: the release shows next frame
					if (s_held.Remove(k)) s_up.Add(k);
				}
			}
			s_pending.RemoveRange(0, i);

			// Fed touches show for this frame; else the last ones age: Began and Moved become Stationary, Ended and
			// Canceled go away.
			if (s_pendingTouches != null)
			{
				s_touches = s_pendingTouches;
				s_pendingTouches = null;
				return;
			}
			List<Touch> kept = new List<Touch>();
			foreach (Touch t in s_touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch s = t;
				s.phase = TouchPhase.Stationary;
				s.deltaPosition = Vector2.zero;
				kept.Add(s);
			}
			s_touches = kept.ToArray();
		}

		// ---- game side ----

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		// Unity's key names: "joystick button 3", "escape", "a", "up"...
		static KeyCode KeyFromName(string name)
		{
			const string joy = "joystick button ";
			int n;
			if (name.StartsWith(joy) && int.TryParse(name.Substring(joy.Length), out n) && n >= 0 && n <= 9)
				return KeyCode.JoystickButton0 + n;
			string compact = name.Replace(" ", "");
			KeyCode k;
			if (Enum.TryParse(compact, true, out k)) return k;
			if (Enum.TryParse(compact + "Arrow", true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool anyKey { get { return s_held.Count > 0; } }

		// Axes the host has not set read 0.
		public static float GetAxis(string axisName)
		{
			float v;
			return s_axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && GetKeyUp(KeyCode.Mouse0); }

		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static int touchCount { get { return s_touches.Length; } }

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		public static Vector3 acceleration { get { return s_acceleration; } }

		public static Gyroscope gyro { get { return s_gyro; } }

		public static string[] GetJoystickNames()
		{
			return (string[])s_joysticks.Clone();
		}
	}
}
