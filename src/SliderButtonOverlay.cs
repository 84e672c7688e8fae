/*
 * While the overlay button on a slider is pressed, sets the parent UISlider's value from the
 * mouse's horizontal screen position.
 */
using UnityEngine;

public class SliderButtonOverlay : MonoBehaviour {

	private UISlider m_Slider;
	private UIButton m_Button;

	void Start () {
		m_Button = gameObject.GetComponent<UIButton>();
		m_Slider = transform.parent.GetComponent<UISlider>();
	}
	
	void Update () {
	}

	void onPress(){
		if (m_Slider && m_Button) {
			// For example, mouse x 220 gives (200/400)-0.1 = 0.4. Results outside 0–1 are clamped.
			m_Slider.Value =  Mathf.Clamp(((Input.mousePosition.x-20f)/400f)-0.1f,0f, 1f);
		}

	}

}
