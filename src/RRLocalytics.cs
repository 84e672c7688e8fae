using System.Collections.Generic;

/**
*	RRLocalytics collects tagged analytics events and sends them all at once.
*
*	Usage:
*
*	At the home screen of the application:
*	
*	1.	RRLocalytics.Initialize();
*
*	For each event you want to track:
*
*	2.	RRLocalytics.TagEventWithAttributes("KABLAM", "key", "value");
*
*	When the tagged events should be sent:
*
*	3.	RRLocalytics.CommitChanges();
*			
*/

public class RRLocalytics {
	private static bool hasInitialized = false;
	private static Dictionary<string, Dictionary<string, string>> tempData = new Dictionary<string, Dictionary<string, string>>();

	/**
	*
	*	Initialize
	*
	*	Called once, at the start of the app.
	*	
	*/
	public static void Initialize() {
	#if UNITY_ANDROID
		if ( !hasInitialized ) {
			hasInitialized = true;
			// Flurry!
			FlurryAndroid.onStartSession(KEYS.FLURRY_KEY, false, false);
		}
	#endif
	}

	/**
	*
	*	TagEventWithAttributes
	*	
	*	Tags a single event with a key: value pair.
	*
	*/
	public static void TagEventWithAttributes( string eventName, string key, string value ) {
		Dictionary<string, string> d = new Dictionary<string, string>();
		d.Add(key, value);
		
		//See if it exists
		// - If yes, then replace the data with the new data.
		// -  Else, add the event with the new data.
		if (tempData.ContainsKey(eventName)) {
			tempData[eventName] = d;
		} else {
			tempData.Add(eventName, d);
		}
	}		
	
	/**
	*	CommitChanges
	*	
	*	Done to make sure that all tagged information is sent at once.
	*/	
	public static void CommitChanges() {
		foreach (string key in tempData.Keys) {
			Dictionary<string, string> d = tempData[key];
			
			#if UNITY_ANDROID && !UNITY_EDITOR
			// Flurry!
			FlurryAndroid.logEvent(key, d);
			#endif
			
			#if UNITY_IOS && !UNITY_EDITOR
			LocalyticsWrapper.TagEventWithAttributes(key, d);
			#endif
		}
		tempData.Clear();
	}
}
