// Replacement for the EZGUI UI toolkit: the pointer event that a control passes to its input delegates.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		DRAG,
		RELEASE_OFF,
		MOVE_OFF
	}

	public INPUT_EVENT evt;
	// The control the event is about.
	public AutoSpriteControlBase targetObj;
	// Pointer position in screen pixels now and when it was pressed.
	public Vector3 devicePos;
	public Vector3 origPos;
}
