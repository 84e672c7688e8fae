using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The on-screen control layout (UIEditModeHandler) through a race's pause menu: a control dragged in "change
/// position" stays where it was dropped, comes back there in the next race after a restart, and goes back to its
/// default on "reset to default".
/// </summary>
public class LayoutTests
{
	static Transform Race(string data)
	{
		InProcess.Start(data);
		Commands.Tap("UILeftBtn", TextWriter.Null); // the first run's tutorial offer: no
		InProcess.Race("track_1", ePlayMode.playmode_practice, "CONTENT");
		return GameObject.Find("HUD_EBRAKE").transform;
	}

	static void Tap(string path)
	{
		StringWriter output = new StringWriter();
		Commands.Tap(path, output);
		Assert.StartsWith("tapped", output.ToString());
	}

	static void Touch(Vector3 position, TouchPhase phase)
	{
		Input.SetTouches(new Touch(0, new Vector2(position.x, position.y), phase));
		EngineHost.Frame();
	}

	[Fact]
	public void DraggedControlIsSavedRestoredAndReset()
	{
		Transform ebrake = Race(null);
		Vector3 defaultPos = ebrake.localPosition;
		Camera hudCamera = HUDController.GetInstance().UICamera;

		// Pause, adjust controls, change position: the player drags the handbrake to another place.
		Tap("HUD_PAUSE_BG");
		Tap("UI4AdjustControlsBtn");
		Tap("UI1ChangePositionBtn");
		Vector3 target = new Vector3(800f, 300f, 0f);
		Touch(hudCamera.WorldToScreenPoint(ebrake.position), TouchPhase.Began);
		Touch(target, TouchPhase.Moved);
		Touch(target, TouchPhase.Ended);
		// A touch that starts on no control moves nothing.
		Touch(new Vector3(640f, 790f, 0f), TouchPhase.Began);
		Touch(new Vector3(100f, 100f, 0f), TouchPhase.Moved);
		Touch(new Vector3(100f, 100f, 0f), TouchPhase.Ended);
		Tap("UI2CPConfirmBtn");
		Vector3 dropped = ebrake.localPosition;
		Assert.Equal(target.x, hudCamera.WorldToScreenPoint(ebrake.position).x, 1);
		Assert.Equal(target.y, hudCamera.WorldToScreenPoint(ebrake.position).y, 1);
		PlayerPrefs.Save();

		// Restart: the next race's HUD puts the handbrake where it was left; reset puts it back.
		ebrake = Race(InProcess.Data);
		Assert.True(Vector3.Distance(dropped, ebrake.localPosition) < 0.001f);
		Tap("HUD_PAUSE_BG");
		Tap("UI4AdjustControlsBtn");
		Tap("UI1ChangePositionBtn");
		Tap("UI1ResetToDefaultBtn");
		Tap("UI2CPConfirmBtn");
		Assert.True(Vector3.Distance(defaultPos, ebrake.localPosition) < 0.001f);
	}
}
