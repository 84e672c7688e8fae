using UnityEngine;
using Xunit;

/// <summary>
/// The on-screen control layout (UIEditModeHandler) on the race HUD's movable controls: a control dragged in
/// edit mode stays where it was dropped, comes back there after a restart, and goes back to its default on reset.
/// </summary>
public class LayoutTests
{
	// The HUD's movable controls as UIEditModeHandler finds them, and the HUD's camera.
	const string HUD =
		"HUD\n" +
		"\tHUD_EBRAKE\n\t\tEBRAKE : UIStateToggleBtn(width=3, height=3)\n" +
		"\tHUD_GASPEDAL\n\t\tGASPEDAL : UIStateToggleBtn(width=3, height=3)\n" +
		"\tHUD_GASPEDAL_REVERSE_ARROW\n\t\tGASPEDAL_REVERSE_ARROW : UIStateToggleBtn\n" +
		"\tHUD_THROTTLEBAR_A\n\t\tTHROTTLE_REVERSE_ARROW\n\t\t\tTHROTTLE_REVERSE_ARROW_A : UIStateToggleBtn\n\t\tTHROTTLEBAR_ROOT\n\t\t\tTHROTTLEBAR_A : UIProgressBar\n" +
		"\tHUD_THROTTLEBAR_B\n\t\tTHROTTLE_REVERSE_ARROW\n\t\t\tTHROTTLE_REVERSE_ARROW_B : UIStateToggleBtn\n\t\tTHROTTLEBAR_ROOT\n\t\t\tTHROTTLEBAR_B : UIProgressBar\n" +
		"\tHUD_STEERING\n\t\tSTEERING : UIStateToggleBtn(width=6, height=6)\n";

	static Transform OpenHud()
	{
		InProcess.Build("UICamera : Camera(orthographic=true, orthographicSize=10)");
		GameObject hud = InProcess.Build(HUD);
		// As HUDController does with its view.
		hud.AddComponent<UIEditModeHandler>().InitializeEditMode();
		return hud.transform.Find("HUD_EBRAKE");
	}

	static void Touch(Vector2 position, TouchPhase phase)
	{
		Input.SetTouches(new Touch(0, position, phase));
		EngineHost.Frame();
	}

	[Fact]
	public void DraggedControlIsSavedRestoredAndReset()
	{
		InProcess.Start();
		Transform ebrake = OpenHud();
		Vector3 defaultPos = ebrake.localPosition;
		Assert.Equal(new Vector3(-15.26469f, -8.351919f, 0f), defaultPos);

		// The pause menu's "change position": edit mode on; the player drags the handbrake up and right.
		UIEditModeHandler.INSTANCE.uiEditState = true;
		UIEditModeHandler.INSTANCE.SetFrontUI();
		Camera camera = Camera.allCameras[0];
		Vector3 onScreen = camera.WorldToScreenPoint(ebrake.position);
		Touch(new Vector2(onScreen.x, onScreen.y), TouchPhase.Began);
		Touch(new Vector2(800f, 300f), TouchPhase.Moved);
		Touch(new Vector2(800f, 300f), TouchPhase.Ended);
		Vector3 dropped = new Vector3(4f, -2.5f, 0f);
		Assert.Equal(dropped.x, ebrake.position.x, 3);
		Assert.Equal(dropped.y, ebrake.position.y, 3);
		UIEditModeHandler.INSTANCE.uiEditState = false;
		UIEditModeHandler.INSTANCE.SetBackUI();

		// A touch outside every control moves nothing.
		UIEditModeHandler.INSTANCE.uiEditState = true;
		Touch(new Vector2(1270f, 790f), TouchPhase.Began);
		Touch(new Vector2(100f, 700f), TouchPhase.Moved);
		Touch(new Vector2(100f, 700f), TouchPhase.Ended);
		Assert.Equal(dropped.x, ebrake.position.x, 3);
		PlayerPrefs.Save();

		// Restart: the next race's HUD puts the handbrake where it was left.
		InProcess.Start(InProcess.Data);
		ebrake = OpenHud();
		Assert.Equal(dropped, ebrake.localPosition);

		// The pause menu's "reset to default position".
		UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
		Assert.Equal(defaultPos, ebrake.localPosition);
	}
}
