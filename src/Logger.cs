/*
 * Keeps one persistent logger: the first instance to wake survives scene loads and later copies
 * destroy themselves. LogInfo appends a line to an accumulated string shown in the attached
 * GUIText, and ClearLog empties it.
 */
using UnityEngine;

public class Logger : MonoBehaviour
{
	
	private static Logger instance = null;
		
	public void Awake()
	{
		if(Logger.instance == null)
		{
			Logger.instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{	
			Destroy(this.gameObject);
		}
	}
	
	public static Logger GetInstance()
	{
		return Logger.instance;
	}
	
	private string logString = string.Empty;
	public void LogInfo(string info)
	{
		logString += info+"\n";
		guiText.text = logString;
	}
	
	public void ClearLog()
	{
		logString = string.Empty;
		guiText.text = logString;
	}
}
