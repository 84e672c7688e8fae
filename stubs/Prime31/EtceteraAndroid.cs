// Stand-in for the Prime31 Etcetera plug-in for Android (EtceteraAndroid: the device's native dialogs, images and
// review prompt). Nothing is drawn: the progress dialog and the alert are kept as state (ProgressDialogShowing,
// AlertShowing with its title, message and button). The host (play/ or a test) presses the alert's button with
// ClickAlertButton, which raises EtceteraAndroidManager.alertButtonClickedEvent as the device would. There is no
// store to review in and no photo gallery here: those calls are only logged.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static bool ProgressDialogShowing { get; private set; }
	public static string ProgressDialogMessage { get; private set; }

	public static bool AlertShowing { get; private set; }
	public static string AlertTitle { get; private set; }
	public static string AlertMessage { get; private set; }
	public static string AlertButton { get; private set; }

	public static void showProgressDialog(string title, string message)
	{
		ProgressDialogShowing = true;
		ProgressDialogMessage = message;
	}

	public static void hideProgressDialog()
	{
		ProgressDialogShowing = false;
		ProgressDialogMessage = null;
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		AlertShowing = true;
		AlertTitle = title;
		AlertMessage = message;
		AlertButton = positiveButton;
		Debug.Log("Alert: " + title + " - " + message + " [" + positiveButton + "]");
	}

	/// <summary>Host side: presses the button of the alert that is showing, as the player would on the device.</summary>
	public static void ClickAlertButton()
	{
		if (!AlertShowing)
		{
			return;
		}
		AlertShowing = false;
		EtceteraAndroidManager.OnAlertButtonClicked(AlertButton);
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt not available: " + title);
	}

	/// <summary>A texture of the PNG file's size, named after the file; null when the file is missing or not a PNG.</summary>
	public static Texture2D textureFromFileAtPath(string filePath)
	{
		if (!File.Exists(filePath))
		{
			return null;
		}
		byte[] bytes = File.ReadAllBytes(filePath);
		// PNG: 8-byte signature, then the IHDR chunk whose data starts with width and height (big-endian).
		if (bytes.Length < 24 || bytes[0] != 0x89 || bytes[1] != (byte)'P' || bytes[2] != (byte)'N' || bytes[3] != (byte)'G')
		{
			return null;
		}
		int width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
		int height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
		Texture2D texture = new Texture2D(width, height);
		texture.name = Path.GetFileNameWithoutExtension(filePath);
		return texture;
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		Debug.Log("Photo gallery not available: " + pathToPhoto + " not saved as " + title);
		return false;
	}
}
