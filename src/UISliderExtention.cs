/*
 * Adds direct touch and mouse dragging to an EZGUI UISlider and reports value changes by
 * SendMessage. Update builds the hit rect once the slider's knob exists and registers
 * OnInputChange. After that, each frame it maps the pointer's horizontal position in that rect to
 * a 0–1 slider value. Callers set ScriptTocall and the callback method names. A name left empty
 * turns that callback off, and the receiver gets the slider value as its argument.
 */
using UnityEngine;

public class UISliderExtention : MonoBehaviour {

	private MonoBehaviour m_scriptToCall;
	private UISlider m_slider;
	private bool m_initialized = false;
	private bool m_hasValue = false;
	private Rect m_touchRect = new Rect(0,0,1,1);
	private Camera m_uiCamera;
	private string m_methodToCallOnRelease = string.Empty;
	private string m_methodToCallOnMove = string.Empty;
	private string m_methodToCallOnBegan = string.Empty;

	void Awake()
	{
		m_slider = gameObject.GetComponent<UISlider>();
		// Needs a GameObject named UICamera with a Camera, which is used for the rect conversion.
		m_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
	}
	
	void Update()
	{
		if (!m_initialized)
		{
			UIScrollKnob knob = m_slider.GetKnob();
			// Waits through frames until the knob exists before it builds the rect and registers
			// the delegate.
			if (knob == null) return;

			Vector3 p = m_slider.transform.position;
			// Shifts the slider position half its width right and half its height down before
			// building the rect.
			Vector3 newP = new Vector3(p.x + m_slider.width/2, p.y - m_slider.height/2, p.z);
			m_touchRect = GameUtil.CreateRectAroundUIShape(newP, m_slider.width, m_slider.height, 1f, 2f, m_uiCamera);

			m_initialized = true;
			m_slider.AddInputDelegate(OnInputChange);
		}

		if(Input.touchCount > 0)
		{
			Vector2 touchPos = Vector2.zero;
			// Only the first touch is read.
			var touch = Input.GetTouch(0);
			touchPos = touch.position;
			
			if (m_touchRect.Contains(touchPos))
			{
				float diffX = touchPos.x-m_touchRect.x;
				if (diffX >= 0 && diffX <= m_touchRect.width)
				{
					// For example, a rect 200 wide with the touch 50 past its left edge gives
					// 0.25.
					float sliderValue = diffX/m_touchRect.width;
					m_slider.Value = sliderValue;
					m_hasValue = true;
				}
				if (touch.phase == TouchPhase.Began)
				{
					if (m_scriptToCall != null && m_methodToCallOnBegan != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnBegan, m_slider.Value, SendMessageOptions.DontRequireReceiver);
				}
				
				if (touch.phase == TouchPhase.Moved)
				{
					if (m_scriptToCall != null && m_methodToCallOnMove != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnMove, m_slider.Value, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// The release callback fires on end or cancel anywhere on screen, but only if a value
			// was set inside the rect since the last release.
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if (m_hasValue) OnSliderValue();
			}
		}
		else if (Input.anyKey)
		{
			// Input.anyKey is also true while a mouse button is held, so this branch handles mouse
			// dragging.
			if (Input.GetMouseButton(0))
			{
				Vector3 mousePos = Input.mousePosition;

				if (m_touchRect.Contains(mousePos))
				{
					float diffX = mousePos.x-m_touchRect.x;
					if (diffX >= 0 && diffX <= m_touchRect.width)
					{
						float sliderValue = diffX/m_touchRect.width;
						// The mouse path also updates defaultValue. The touch path does not.
						m_slider.defaultValue = sliderValue;
						m_slider.Value = sliderValue;
						m_hasValue = true;
					}
					if (m_hasValue && m_scriptToCall != null && m_methodToCallOnMove != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnMove, m_slider.Value, SendMessageOptions.DontRequireReceiver);
				}
			}

			if (Input.GetMouseButtonDown(0))
			{
				if (m_hasValue && m_scriptToCall != null && m_methodToCallOnBegan != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnBegan, m_slider.Value, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// Reached on the frame the button is let go, when no key or button is held any more.
			if (m_hasValue) OnSliderValue();
		}
	}

	private void ChangeSliderValueBy(float valueBy)
	{
		float newValue = m_slider.Value + valueBy;
		// Keeps the value within 0.01–0.99. For example, 0.95 plus 0.1 gives 0.99.
		newValue = Mathf.Clamp(newValue, 0.01f, 0.99f);
		m_slider.Value = newValue;
		
		if (m_scriptToCall != null && m_methodToCallOnRelease != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);
	}

	public string CallbackOnBegan
	{
		set { m_methodToCallOnBegan = value; }
	}

	public string CallbackOnRelease
	{
		set { m_methodToCallOnRelease = value; }
	}

	public string CallbackOnMove
	{
		set { m_methodToCallOnMove = value; }
	}

	public MonoBehaviour ScriptTocall
	{
		set { m_scriptToCall = value; }
	}

	public UISlider Slider
	{
		get { return m_slider; }
	}

	//-- EVENT EZGUI
	void OnInputChange(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if (m_scriptToCall != null && m_methodToCallOnBegan != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnBegan, m_slider.Value, SendMessageOptions.DontRequireReceiver);
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) 
		{
			// Clears the pending value so that OnSliderValue does not send the release callback
			// again for the same value.
			m_hasValue = false;
			if (m_scriptToCall != null && m_methodToCallOnRelease != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnSliderValue()
	{
		m_hasValue = false;
		if (m_scriptToCall != null && m_methodToCallOnRelease != string.Empty) m_scriptToCall.SendMessage(m_methodToCallOnRelease, m_slider.Value, SendMessageOptions.DontRequireReceiver);
		Debug.Log("OnSliderValue.Value -> "+m_slider.Value);
	}
}
