/*
 * Left arrow for a parent UIStateToggleBtn: each click steps the toggle back one state.
 */
using UnityEngine;

public class ToggleButtonArrowL : MonoBehaviour {

	private UIStateToggleBtn m_ToggleButton;
	
	void Start () {
		UIButton button = (UIButton)gameObject.GetComponent<UIButton>();
		// Makes this component the script that the button invokes its method on.
		button.scriptWithMethodToInvoke = (MonoBehaviour)this.GetComponent("ToggleButtonArrowL");
		m_ToggleButton = transform.parent.gameObject.GetComponent<UIStateToggleBtn>();
	}

	void onClick(){
		if (m_ToggleButton) {
			int index = m_ToggleButton.StateNum;
			index--;
			// Stepping below zero wraps to states.Length-2. With four states, going back from
			// state 0 selects state 2.
			if (index<0)
			index = m_ToggleButton.states.Length-2;

			m_ToggleButton.SetToggleState(index);
		}
	}
}
