// Stand-in for the Prime31 Flurry analytics plug-in for Android (FlurryAndroid). Analytics record nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchaseTracking, bool enableTestAds)
	{
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
	}
}
