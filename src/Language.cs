using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts. Each language has a string table under Resources/Languages named after its
/// code (EN.txt ...), one "key=value" per line; empty lines and lines starting with # are skipped,
/// and \n in a value stands for a line break. A language without a table uses the English one,
/// and a key missing from the table reads as the key itself.
/// </summary>
public class Language
{
	private static readonly string c_tableRoot = "Languages/";

	private static Dictionary<string, string> m_strings = null;
	private static LanguageCode m_currentLanguage = LanguageCode.EN;

	public static LanguageCode CurrentLanguage()
	{
		if (m_strings == null)
		{
			Load(GAME_SETTINGS.Language);
		}
		return m_currentLanguage;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		Load(code);
	}

	public static string Get(string key)
	{
		if (m_strings == null)
		{
			Load(GAME_SETTINGS.Language);
		}

		string value;
		if (key != null && m_strings.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	private static void Load(LanguageCode code)
	{
		m_currentLanguage = code;
		m_strings = new Dictionary<string, string>();

		TextAsset table = Resources.Load(c_tableRoot + code.ToString()) as TextAsset;
		if (table == null && code != LanguageCode.EN)
		{
			Debug.LogWarning("No string table for " + code + ", using " + LanguageCode.EN);
			table = Resources.Load(c_tableRoot + LanguageCode.EN.ToString()) as TextAsset;
		}

		if (table == null)
		{
			Debug.LogError("No string table found under Resources/" + c_tableRoot);
			return;
		}

		Parse(table.text);
	}

	private static void Parse(string text)
	{
		string[] lines = text.Split('\n');
		foreach (string rawLine in lines)
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}

			int separator = line.IndexOf('=');
			if (separator <= 0)
			{
				continue;
			}

			string key = line.Substring(0, separator).Trim();
			string value = line.Substring(separator + 1).Replace("\\n", "\n");
			m_strings[key] = value;
		}
	}
}
