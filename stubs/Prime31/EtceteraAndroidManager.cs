// Stand-in for the Prime31 Etcetera plug-in for Android (EtceteraAndroidManager: the events of the native dialogs).
// alertButtonClickedEvent carries the pressed button's text; it is raised by EtceteraAndroid.ClickAlertButton.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	internal static void OnAlertButtonClicked(string positiveButton)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(positiveButton);
		}
	}
}
