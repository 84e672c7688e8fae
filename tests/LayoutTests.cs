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
		InProcess.Tap("UILeftBtn"); // the first run's tutorial offer: no
		InProcess.Race("UIButtonLayer/UIPracticeBtn", "CONTENT");
		return GameObject.Find("HUD_EBRAKE").transform;
	}

	[Fact]
	public void DraggedControlIsSavedRestoredAndReset()
	{
		Transform ebrake = Race(null);
		Vector3 defaultPos = ebrake.localPosition;
		Camera hudCamera = HUDController.GetInstance().UICamera;

		// Out of the edit mode a drag moves nothing.
		InProcess.Run("drag HUD_EBRAKE/EBRAKE 800 300");
		Assert.Equal(defaultPos, ebrake.localPosition);

		// Pause, adjust controls, change position: the player drags the handbrake to another place.
		InProcess.Run("tap HUD_PAUSE_BG", "tap UI4AdjustControlsBtn", "tap UI1ChangePositionBtn", "drag HUD_EBRAKE/EBRAKE 800 300", "tap UI2CPConfirmBtn");
		Vector3 dropped = ebrake.localPosition;
		Assert.Equal(800f, hudCamera.WorldToScreenPoint(ebrake.position).x, 1);
		Assert.Equal(300f, hudCamera.WorldToScreenPoint(ebrake.position).y, 1);
		PlayerPrefs.Save();

		// Restart: the next race's HUD puts the handbrake where it was left; reset puts it back.
		ebrake = Race(InProcess.Data);
		Assert.True(Vector3.Distance(dropped, ebrake.localPosition) < 0.001f);
		InProcess.Run("tap HUD_PAUSE_BG", "tap UI4AdjustControlsBtn", "tap UI1ChangePositionBtn", "tap UI1ResetToDefaultBtn", "tap UI2CPConfirmBtn");
		Assert.True(Vector3.Distance(defaultPos, ebrake.localPosition) < 0.001f);
	}
}
