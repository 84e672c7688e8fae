// Replacement for the EZGUI UI toolkit: one camera through which the UI manager takes input.
using UnityEngine;

public class EZCameraSettings
{
	public Camera camera;
}
