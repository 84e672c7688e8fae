using UnityEngine;
using Xunit;

/// <summary>
/// Controllers (RRInput): the keyboard's arrows, Return and Backspace move the focus over the menus, press the
/// focused button and cancel; a game pad plugged in is taken up and its stick and buttons drive the car.
/// </summary>
public class ControllerTests
{
	[Fact]
	public void KeysMoveTheFocusPressAndCancel()
	{
		var run = PlayProcess.Run(PlayProcess.NewDataFolder(),
			"key LeftArrow", "key LeftArrow", "key Return", // the first run's tutorial offer: focus, to "No", press
			"key Backspace", "show",                        // cancel on the main menu asks to quit, "confirm" in focus
			"key LeftArrow", "key Return",                  // to "cancel", press
			"key LeftArrow", "key Return", "show");          // from "career" to "get cash", press
		string[] parts = run.output.Split("  text    POPUPS(Clone)/UIRoot/UITextLayer/UITextBody = \"DO YOU WANT TO QUIT THE GAME?\"");
		Assert.Equal(2, parts.Length);
		Assert.Contains("UIRightBtn/HOVER = \"CONFIRM\"", parts[0]);
		Assert.DoesNotContain("scene tutorial", parts[0]);
		Assert.Contains("scene shop", parts[1]);
	}

	[Fact]
	public void PadIsTakenUpAndDrivesTheCar()
	{
		InProcess.Start();
		InProcess.Tap("UILeftBtn"); // the first run's tutorial offer: no
		carController car = InProcess.Race("UIButtonLayer/UIPracticeBtn", "CONTENT");

		// The pad is plugged in: the next look for pads (each 120 frames) takes it up.
		Input.SetJoystickNames("Gamepad");
		EngineHost.RunFrames(121);
		Assert.Equal(RRControllerBase.eControllerType.HID, RRInput.Instance.CurrentController.Type());

		// Stick left steers left; button A accelerates.
		Input.SetAxis("Horizontal", -0.8f);
		Input.SetKey(KeyCode.JoystickButton0, true);
		EngineHost.RunSeconds(1f);
		Assert.Equal(-0.8f, car.Steer / car.SteeringSensitivity, 3);
		Assert.True(car.SpeedCurrent > 0f);
	}
}
