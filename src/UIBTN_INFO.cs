using UnityEngine;

/// <summary>
/// One movable HUD control of UIEditModeHandler: its button (or throttle bar), the place it goes
/// by default, and the screen rectangle that picks it up. The place chosen by the player is saved
/// on its own, as a Vector3, through PlayerPrefsExtX.
/// </summary>
public class UIBTN_INFO
{
	public UIStateToggleBtn element;
	public UIProgressBar pbelement;
	public Vector3 defaultPos = Vector3.zero;
	public Rect buttonRect;
}
