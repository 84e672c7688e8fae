// Replacement for the EZGUI UI toolkit: a button that steps through named states on each tap, then calls its method.
//
// The state names come from stateNames (comma separated, e.g. "OFF,ON"); states lists them plus a final
// "Disabled" entry, as the toolkit keeps the disabled look as the last state. SetState only changes the state
// shown (not kept: nothing is drawn), not StateNum.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	private const string DISABLED_STATE = "Disabled";

	public string stateNames = "OFF,ON";
	public int defaultState = 0;

	private string m_parsedNames;
	private string[] m_states;
	private int m_stateNum = -1;

	public string[] states
	{
		get
		{
			if (m_states == null || m_parsedNames != stateNames)
			{
				string[] names = (stateNames == null ? string.Empty : stateNames).Split(',');
				m_states = new string[names.Length + 1];
				for (int i = 0; i < names.Length; i++)
				{
					m_states[i] = names[i].Trim();
				}
				m_states[names.Length] = DISABLED_STATE;
				m_parsedNames = stateNames;
			}
			return m_states;
		}
	}

	public int StateNum
	{
		get
		{
			TakeDefaultState();
			return m_stateNum;
		}
	}

	public string StateName
	{
		get { return states[StateNum]; }
	}

	public void SetToggleState(int s)
	{
		int count = states.Length - 1;
		if (s < 0 || s >= count)
		{
			Debug.LogWarning("UIStateToggleBtn " + name + ": no state " + s);
			return;
		}
		m_stateNum = s;
	}

	public void SetToggleState(string stateName)
	{
		string[] all = states;
		for (int i = 0; i < all.Length - 1; i++)
		{
			if (all[i] == stateName)
			{
				SetToggleState(i);
				return;
			}
		}
		Debug.LogWarning("UIStateToggleBtn " + name + ": no state named " + stateName);
	}

	public void ToggleState()
	{
		SetToggleState((StateNum + 1) % (states.Length - 1));
	}

	public void SetState(int s)
	{
	}

	// Until a state is set, the toggle is in defaultState.
	private void TakeDefaultState()
	{
		if (m_stateNum < 0)
		{
			m_stateNum = Mathf.Clamp(defaultState, 0, states.Length - 2);
		}
	}

	protected override void TakeInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			ToggleState();
		}
	}
}
