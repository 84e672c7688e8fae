/*
 * Right arrow for a parent UIStateToggleBtn: it registers itself as the button's invoke target and
 * advances the toggle with ToggleState on each click.
 */
using UnityEngine;

public class ToggleButtonArrowR : MonoBehaviour {

	private UIStateToggleBtn m_ToggleButton;
	
	void Start () {
		UIButton button = (UIButton)gameObject.GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = (MonoBehaviour)this.GetComponent("ToggleButtonArrowR");
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}
	
	void onClick(){
		if (m_ToggleButton) {
			m_ToggleButton.ToggleState();
		}
	}
}
