// The typed commands that let a person use the game: tap a control by its path (or an open native alert's button by
// its text), press a key, move a slider, type into the open keyboard, run frames, show the current scene with its
// open alert, visible texts and controls, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Commands
{
	/// <summary>Frames run after a tap, a key or a typed text, so that what it starts (a level load) gets done.</summary>
	public const int SETTLE_FRAMES = 90;

	public const string HELP =
		"tap PATH            tap a button or toggle (PATH: its path, or the end of it), or an open alert's button by its text\n" +
		"slider PATH VALUE   drag a slider to VALUE (0..1) and let go\n" +
		"drag PATH X Y       drag a control with a finger to screen point X Y (pixels from the bottom left)\n" +
		"key KEY             press and release a key (KeyCode name, e.g. Escape, Return, LeftArrow)\n" +
		"hold KEY / release KEY   keep a key down / let it go\n" +
		"type TEXT           type TEXT into the open on-screen keyboard and close it\n" +
		"frames N            run N frames\n" +
		"wait SECONDS        run frames for SECONDS\n" +
		"show                the current scene, an open alert, its visible texts and its active controls\n" +
		"quit                save and leave";

	/// <summary>Runs one command line; false when the program should end.</summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = parts[0].ToLowerInvariant();
		string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;

		switch (verb)
		{
		case "help":
			output.WriteLine(HELP);
			break;
		case "quit":
		case "exit":
			return false;
		case "frames":
			EngineHost.RunFrames(int.Parse(rest, CultureInfo.InvariantCulture));
			output.WriteLine("scene " + EngineHost.CurrentScene);
			break;
		case "wait":
			EngineHost.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
			output.WriteLine("scene " + EngineHost.CurrentScene);
			break;
		case "tap":
			Tap(rest, output);
			break;
		case "slider":
			MoveSlider(rest, output);
			break;
		case "drag":
			Drag(rest, output);
			break;
		case "key":
			PressKey(rest);
			output.WriteLine("scene " + EngineHost.CurrentScene);
			break;
		case "hold":
			Input.SetKey(ParseKey(rest), true);
			EngineHost.Frame();
			break;
		case "release":
			Input.SetKey(ParseKey(rest), false);
			EngineHost.Frame();
			break;
		case "type":
			TypeText(rest, output);
			break;
		case "show":
			Show(output);
			break;
		default:
			output.WriteLine("unknown command '" + verb + "' (type 'help')");
			break;
		}
		return !EngineHost.QuitRequested;
	}

	public static void Tap(string path, TextWriter output)
	{
		// A native alert that is open takes the tap of its button's text.
		if (EtceteraAndroid.AlertShowing && path == EtceteraAndroid.AlertButton)
		{
			EtceteraAndroid.ClickAlertButton();
			EngineHost.RunFrames(SETTLE_FRAMES);
			output.WriteLine("tapped alert button " + path + "; scene " + EngineHost.CurrentScene);
			return;
		}
		GameObject go = Find(path);
		if (go == null)
		{
			output.WriteLine("no control at '" + path + "'");
			return;
		}
		AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
		if (control == null)
		{
			output.WriteLine("'" + PathOf(go) + "' is not a control");
			return;
		}
		if (!control.Tap())
		{
			output.WriteLine("'" + PathOf(go) + "' took no input (hidden, disabled or input blocked)");
			return;
		}
		EngineHost.RunFrames(SETTLE_FRAMES);
		output.WriteLine("tapped " + PathOf(go) + "; scene " + EngineHost.CurrentScene);
	}

	static void MoveSlider(string rest, TextWriter output)
	{
		int split = rest.LastIndexOf(' ');
		GameObject go = split > 0 ? Find(rest.Substring(0, split)) : null;
		UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
		if (slider == null)
		{
			output.WriteLine("no slider at '" + rest + "'");
			return;
		}
		// As a finger does: press the slider, move it to the value, let go.
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		slider.OnInput(ref ptr);
		slider.Value = float.Parse(rest.Substring(split + 1), CultureInfo.InvariantCulture);
		ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		slider.OnInput(ref ptr);
		EngineHost.RunFrames(SETTLE_FRAMES);
		output.WriteLine("slider " + PathOf(go) + " = " + slider.Value);
	}

	/// <summary>A finger put down on the control where it is on screen, moved to X Y and lifted, a frame each.</summary>
	static void Drag(string rest, TextWriter output)
	{
		string[] parts = rest.Split(' ');
		GameObject go = parts.Length == 3 ? Find(parts[0]) : null;
		SpriteRoot control = go != null ? go.GetComponent<SpriteRoot>() : null;
		if (control == null || control.RenderCamera == null)
		{
			output.WriteLine("no control at '" + rest + "'");
			return;
		}
		Vector3 from = control.RenderCamera.WorldToScreenPoint(go.transform.position);
		Vector2 to = new Vector2(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
		Input.SetTouches(new Touch(0, new Vector2(from.x, from.y), TouchPhase.Began));
		EngineHost.Frame();
		Input.SetTouches(new Touch(0, to, TouchPhase.Moved));
		EngineHost.Frame();
		Input.SetTouches(new Touch(0, to, TouchPhase.Ended));
		EngineHost.RunFrames(SETTLE_FRAMES);
		output.WriteLine("dragged " + PathOf(go) + " to " + to.x + " " + to.y);
	}

	public static void PressKey(string name)
	{
		KeyCode key = ParseKey(name);
		Input.SetKey(key, true);
		EngineHost.Frame();
		Input.SetKey(key, false);
		EngineHost.RunFrames(SETTLE_FRAMES);
	}

	static KeyCode ParseKey(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static void TypeText(string text, TextWriter output)
	{
		TouchScreenKeyboard keyboard = EngineHost.Keyboard;
		if (keyboard == null || keyboard.done)
		{
			output.WriteLine("no keyboard is open");
			return;
		}
		keyboard.text = text;
		keyboard.done = true;
		EngineHost.RunFrames(SETTLE_FRAMES);
		output.WriteLine("typed '" + text + "'");
	}

	/// <summary>Finds an object by its whole path, or by the end of its path ("UIButtonLayer/UICareerBtn").</summary>
	public static GameObject Find(string path)
	{
		path = path.Trim('/');
		GameObject exact = EngineHost.FindByPath(path);
		if (exact != null)
		{
			return exact;
		}
		return EngineHost.AllObjects()
			.Where(go => go.activeInHierarchy && (PathOf(go) == path || PathOf(go).EndsWith("/" + path)))
			.FirstOrDefault();
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	/// <summary>The current scene, its visible texts and the controls that a tap reaches.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + EngineHost.CurrentScene);
		if (EtceteraAndroid.AlertShowing)
		{
			output.WriteLine("  alert   \"" + EtceteraAndroid.AlertTitle + "\" \"" + EtceteraAndroid.AlertMessage + "\" [" + EtceteraAndroid.AlertButton + "]");
		}
		foreach (GameObject go in EngineHost.AllObjects().Where(o => o.activeInHierarchy))
		{
			SpriteText text = go.GetComponent<SpriteText>();
			if (text != null && !text.IsHidden() && !string.IsNullOrEmpty(text.Text))
			{
				output.WriteLine("  text    " + PathOf(go) + " = \"" + text.Text.Replace("\n", " ") + "\"");
			}
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null && text == null && !string.IsNullOrEmpty(mesh.text))
			{
				output.WriteLine("  text    " + PathOf(go) + " = \"" + mesh.text.Replace("\n", " ") + "\"");
			}
			SpriteRoot control = go.GetComponent<SpriteRoot>();
			if (control != null && !control.IsHidden() && (control is UIButton || control is UIStateToggleBtn || control is UISlider))
			{
				output.WriteLine("  control " + PathOf(go) + (control is UIStateToggleBtn ? " [" + ((UIStateToggleBtn)control).StateName + "]" : string.Empty)
					+ (control is UISlider ? " [" + ((UISlider)control).Value.ToString("0.##", CultureInfo.InvariantCulture) + "]" : string.Empty));
			}
		}
	}
}
