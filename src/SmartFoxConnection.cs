/*
 * Keeps one shared SmartFox client in a static field, and the first get or set of Connection
 * creates a GameObject carrying this component.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Logging;

public class SmartFoxConnection : MonoBehaviour {

	#region Instance Vars
    //For usage with singleton
	private static SmartFoxConnection mInstance;

	private static SmartFox smartFox;
	#endregion


	#region Properties
	//Return Singleton instance or create a new instance.
	public static SmartFox Connection
	{
		get
		{
			if ( mInstance == null )
			{
				mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
			}

			// The getter never creates a client; it returns null until a caller assigns one
			// through the setter, which IsInitialized reports.
			return smartFox;
		}
		set
		{
			if ( mInstance == null )
			{
				mInstance = new GameObject("SmartFoxConnection").AddComponent(typeof(SmartFoxConnection)) as SmartFoxConnection;
			}

			smartFox = value;
		}
	}

	public static bool IsInitialized
	{
		get
		{
			return (smartFox != null);
		}
	}
	#endregion


	#region Main Unity Methods
	void OnApplicationQuit()
	{
	}

	#endregion
}
