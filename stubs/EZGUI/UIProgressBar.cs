// Replacement for the EZGUI UI toolkit: a progress bar whose Value is the filled share, 0 to 1.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	private float m_value = 0f;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}
