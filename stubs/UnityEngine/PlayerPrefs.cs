// Stand-in for the Unity engine: PlayerPrefs, kept in memory and in the plain text file
// <data folder>/playerprefs.txt (one "kind<TAB>key<TAB>value" line each, kind i/f/s; tab, newline and backslash
// escaped). Loaded by EngineHost.Setup, written by Save and on quit (EngineHost.Quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		internal static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "playerprefs.txt"); } }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { s_values[key] = value; }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value) { s_values[key] = value; }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }

		public static void DeleteKey(string key) { s_values.Remove(key); }

		public static void DeleteAll() { s_values.Clear(); }

		public static void Save()
		{
			// With no data folder set, Save writes nothing and values last only for this process,
			// unlike Unity, which keeps them in its own storage.
			if (string.IsNullOrEmpty(EngineHost.DataFolder)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_values)
			{
				string kind, text;
				if (kv.Value is int) { kind = "i"; text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float) { kind = "f"; text = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { kind = "s"; text = (string)kv.Value; }
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(EngineHost.DataFolder);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		// Clears the cache and reads the data folder's file, if there is one.
		internal static void Load()
		{
			s_values.Clear();
			if (string.IsNullOrEmpty(EngineHost.DataFolder) || !File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": s_values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
					case "f": s_values[key] = float.Parse(text, CultureInfo.InvariantCulture); break;
					default: s_values[key] = text; break;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
