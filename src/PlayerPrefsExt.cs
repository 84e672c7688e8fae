using System;
using UnityEngine;

/// <summary>
/// Typed layer over PlayerPrefs for the player's profile. Ints, floats and strings go straight to
/// PlayerPrefs; longs are kept as their decimal text, so any long survives the round trip. Nothing
/// reaches the disk before Save (or the engine saving on quit).
/// </summary>
public class PlayerPrefsExt
{
	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// A missing key or a stored text that is not a whole number reads as defaultValue.
	/// </summary>
	public static long GetLong(string key, long defaultValue)
	{
		long value;
		if (Int64.TryParse(PlayerPrefs.GetString(key, string.Empty), out value))
		{
			return value;
		}
		return defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
