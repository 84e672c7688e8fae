// Replacement for the EZGUI UI toolkit: a slider with a value from 0 to 1 and a knob child named
// "<slider name> - Knob" (made at Start when the object has none). Setting Value to a new value calls the
// slider's methodToInvoke; until Value is first set, it is defaultValue.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue = 0f;

	private float m_value = 0f;
	private bool m_valueSet = false;
	private UIScrollKnob m_knob;

	public float Value
	{
		get { return m_valueSet ? m_value : Mathf.Clamp01(defaultValue); }
		set
		{
			float v = Mathf.Clamp01(value);
			bool changed = !m_valueSet || v != m_value;
			m_value = v;
			m_valueSet = true;
			if (changed)
			{
				InvokeMethod();
			}
		}
	}

	// A slider calls its method when its value changes, not on a pointer event.
	protected override bool InvokesOn(POINTER_INFO.INPUT_EVENT evt)
	{
		return false;
	}

	protected override void Start()
	{
		base.Start();
		GetKnob();
	}

	public UIScrollKnob GetKnob()
	{
		if (m_knob == null)
		{
			string knobName = name + " - Knob";
			Transform child = transform.Find(knobName);
			if (child == null)
			{
				GameObject go = new GameObject(knobName);
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.layer = gameObject.layer;
				child = go.transform;
			}
			m_knob = child.GetComponent<UIScrollKnob>();
			if (m_knob == null)
			{
				m_knob = child.gameObject.AddComponent<UIScrollKnob>();
			}
		}
		return m_knob;
	}
}
