// Replacement for the EZGUI UI toolkit: a push button. Nothing is drawn, so the control state that the game sets
// (its look: normal, over, active, disabled) is not kept.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public bool customCollider = false;
	public bool overrideCollider = false;
	public Rect overridenRect;

	public void SetControlState(CONTROL_STATE s)
	{
	}
}
