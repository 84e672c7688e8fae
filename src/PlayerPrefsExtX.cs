using UnityEngine;

/// <summary>
/// Vector values on top of PlayerPrefsExt: one float per axis under key + "_x", "_y" and "_z". An
/// axis never written reads as 0, so an unsaved vector reads as Vector3.zero.
/// </summary>
public class PlayerPrefsExtX
{
	public static void SetVector3(string key, Vector3 value)
	{
		PlayerPrefsExt.SetFloat(key + "_x", value.x);
		PlayerPrefsExt.SetFloat(key + "_y", value.y);
		PlayerPrefsExt.SetFloat(key + "_z", value.z);
	}

	public static Vector3 GetVector3(string key)
	{
		return new Vector3(PlayerPrefsExt.GetFloat(key + "_x", 0f),
		                   PlayerPrefsExt.GetFloat(key + "_y", 0f),
		                   PlayerPrefsExt.GetFloat(key + "_z", 0f));
	}
}
