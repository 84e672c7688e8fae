/*
 * Cycles a button through named child state objects, each holding HOVER and NORMAL children. Every
 * completed press advances to the next state and reports the new index by SendMessage to
 * scriptTocall.methodTocall. States must be registered with AddState before SetToggleState can
 * show anything. The list order comes from the dictionary's key enumeration. Input arrives through
 * the UIButton input delegate. A press, move or drag shows HOVER, a release or tap from hover
 * advances the item, and moving or releasing off the button returns to NORMAL.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonExtPauseMenu : MonoBehaviour {

	private eButtonState state = eButtonState.None;
	
	private Dictionary<string, GameObject> m_stateList = new Dictionary<string, GameObject>();
	
	private GameObject m_currentState;
	private UIButton button;


	public bool touchEnable = true;
	public MonoBehaviour scriptTocall; 
	public string methodTocall;
	private int m_currentIndex;
	
	// Use this for initialization
	void Start (){
		button = gameObject.GetComponent<UIButton>();
		button.AddInputDelegate(OnInputChange);
		
		// Every object below is hidden, and then only this object's own components are unhidden,
		// so no state child shows until SetToggleState picks one.
		gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        SetToggleState(m_currentIndex);
	}
	
	public void AddState(string stateName)
	{
		GameObject state = gameObject.transform.FindChild(stateName).gameObject;
		// FindChild must find the child, and Dictionary.Add throws if stateName was already added.
		m_stateList.Add(stateName, state);
	}
	
	public void SetToggleState(int index)
	{
		// With no states registered the call does nothing, and the index is not stored either.
		if (m_stateList.Count>0)
		{
            m_currentIndex = index;
			 System.Collections.Generic.List<string> keys = new  System.Collections.Generic.List<string>(m_stateList.Keys);
			// The index must lie in 0..Count-1, or the list indexer throws.
			string key = keys[index];
			
			// Hide the current state
			if (m_currentState != null)
			{
                // The old state's whole subtree is hidden before the new one is shown through
                // SetNormal.
                m_currentState.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			}
			
			// Show the new state
			m_currentState = m_stateList[key];
			SetNormal();
		}
	}
	
	void	OnEnable()
	{
		// Before any state is chosen, m_currentState is null and SetNormal does nothing.
		SetNormal();
	}
	
	private void SetNormal(){
		
		if (m_currentState != null)
		{
			state = eButtonState.Normal;
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	private void SetHover()
	{
		if (m_currentState != null)
		{
			state = eButtonState.Hover;
			m_currentState.transform.FindChild("HOVER").gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			m_currentState.transform.FindChild("NORMAL").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
	private void OnInputChange(ref POINTER_INFO ptr)
	{
		// With touchEnable off, the button ignores all input and keeps its current look.
		if (!touchEnable)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			// Hover is entered from None or Normal, so a press lights the button again.
			if (state == eButtonState.None || state == eButtonState.Normal)
			{
				SetHover();
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (state == eButtonState.Hover)
			{
				// NextItem advances and notifies, and the SetToggleState call inside it resets the
				// new state to NORMAL.
				NextItem();
			}
			else if (state == eButtonState.Hover)
			{
				SetNormal();
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			// Off-button events only reset the look when they belong to this button.
			if (ptr.targetObj.Equals(button))
			{
				if (state == eButtonState.Hover)
				{
					SetNormal();
				}
			}
		}
	}
	
	private void NextItem()
	{
        int count = m_stateList.Count;
		if (count>0)
		{						
            // The index wraps with modulo. With 3 states, index 2 becomes 0.
            m_currentIndex = (m_currentIndex+1 )% count;
		}
		SetToggleState(m_currentIndex); 
		
		if ((scriptTocall!=null)&&(methodTocall!=string.Empty)){
			// The listener receives the new index. SendMessageOptions.DontRequireReceiver means a
			// missing method is ignored.
			scriptTocall.SendMessage(methodTocall, m_currentIndex,SendMessageOptions.DontRequireReceiver);
		}
	}

    public void SetCurrentIndex(int index)
    {
        m_currentIndex = index;
        // Unlike NextItem, this shows the chosen state without notifying scriptTocall.
        SetToggleState(index);
    }

}
