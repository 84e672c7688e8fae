/*
 * Cycles a button through named child state objects, each with HOVER and NORMAL children, driven
 * by taps, horizontal swipes or the optional UILeftButton and UIRightButton children. PrevItem and
 * NextItem wrap m_currentIndex, show the matching state through SetToggleState and report the new
 * index to scriptTocall.methodTocall by SendMessage. OnInputChange tracks the last press, move or
 * drag in lastEvent. On release it compares the pointer's start and end positions to choose a
 * direction. States must be registered with AddState, and their order comes from the dictionary's
 * key enumeration. The hover or normal look, held in state, is carried over whenever the shown
 * state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonGesture : MonoBehaviour
{

    private eButtonState state = eButtonState.None;
    private Dictionary<string, GameObject> m_stateList = new Dictionary<string, GameObject>();

    private GameObject m_currentState;
    private UIButton button;

    public MonoBehaviour scriptTocall;
    public string methodTocall;
    private int m_currentIndex;
    private static float MIN_SWIPE_DELTA = 10; // in pixels
    /// <summary>
    /// Only press, move and drag are stored here, so it records the last of those before a release.
    /// </summary>
    private POINTER_INFO.INPUT_EVENT lastEvent;
    
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Transform leftObject = null;
        Transform rightObject = null;
        UIButton tmpUIButton = null;

        button = gameObject.GetComponent<UIButton>();

        button.AddInputDelegate(OnInputChange);

        // Every object below is hidden, and then this object's own components are unhidden, so
        // only the state chosen next becomes visible.
        gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
      
		leftObject = gameObject.transform.FindChild("UILeftButton");
        if (leftObject != null)
        {
            tmpUIButton = leftObject.gameObject.GetComponent<UIButton>();
            // The arrow children call PrevItem and NextItem on this component by name, so those
            // method names must stay as they are.
            tmpUIButton.scriptWithMethodToInvoke = this;
            tmpUIButton.methodToInvoke = "PrevItem";
            tmpUIButton.Hide(false);
		}

		rightObject = gameObject.transform.FindChild("UIRightButton");
        if (rightObject != null)
        {
            tmpUIButton = rightObject.gameObject.GetComponent<UIButton>();
            tmpUIButton.scriptWithMethodToInvoke = this;
            tmpUIButton.methodToInvoke = "NextItem";
            tmpUIButton.Hide(false);
        }

        // state is still None here, so SetToggleState does not style the new state, and the
        // explicit SetNormal shows its NORMAL child.
        SetToggleState(m_currentIndex);
        SetNormal();
    }

    void OnEnable()
    {
        // Re-enabling re-shows the stored index, which also applies an index stored by
        // SetCurrentIndex while the button was disabled.
        SetToggleState(m_currentIndex);
        SetNormal();
    }

    public void AddState(string stateName)
    {
        GameObject state = gameObject.transform.FindChild(stateName).gameObject;

        // A repeated name is ignored, but FindChild must still find the child.
        if (!m_stateList.ContainsKey(stateName))
        {
            m_stateList.Add(stateName, state);
        }
    }

    public void SetToggleState(int index)
    {
        if (m_stateList.Count > 0)
        {
            m_currentIndex = index;
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>(m_stateList.Keys);
			
            // The index must lie in 0..Count-1, or the list indexer throws.
            string key = keys[index];

            // Hide the current state
            if (m_currentState != null)
            {
                m_currentState.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            }

            // Show the new state
            m_currentState = m_stateList[key];
            // The new state takes the current look. If state is None, it stays as the earlier
            // broadcasts left it.
            if (state == eButtonState.Hover) SetHover();
            else if (state == eButtonState.Normal) SetNormal();
        }
    }

    public void SetNormal()
    {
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
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            // Remembered so that the release can tell a press or drag from a move.
            lastEvent = ptr.evt;
            if (state != eButtonState.Hover)
            {
                SetHover();
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
                 ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (state == eButtonState.Hover)
            {
				
                // Only a release that follows PRESS, DRAG or NO_CHANGE changes the item. After a
                // MOVE the button just returns to normal.
                if ((lastEvent == POINTER_INFO.INPUT_EVENT.PRESS ||
                    lastEvent == POINTER_INFO.INPUT_EVENT.DRAG || 
                    lastEvent == POINTER_INFO.INPUT_EVENT.NO_CHANGE) ) // No tenemos ID única entonces nos vale con 'NO_CHANGE' no va ver 'ninguna otra relación'
                {
                    // The gesture is measured from where the pointer went down. For example, a
                    // delta of (15, 2) has a magnitude of about 15.1, which is over the threshold
                    // and to the right, so the button goes to the next item. A delta of (-12, 0)
                    // goes to the previous item.
                    Vector3 delta = ptr.devicePos - ptr.origPos;
                    if (delta.magnitude > MIN_SWIPE_DELTA)
                    {
                        if (delta.x >= 0)   // Derecha
                        {
                            NextItem();
                        }
                        else        // Izquierda
                        {
                            PrevItem();
                        }
                    }
                    else
                    {
                        // A movement of 10 pixels or less counts as a tap and always advances.
                        NextItem();
                    }
        
                    // The look is reset after the change, because SetToggleState carried the hover
                    // look onto the new state.
                    SetNormal();
                }
				else
				{
					SetNormal();
				}
            }
            else
            {
                SetNormal();
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
                 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            if (ptr.targetObj.Equals(button))
            {
                if (state == eButtonState.Hover)
                {
                    SetNormal();
                }
            }
        }
    }

    private void PrevItem()
    {
        int count = m_stateList.Count;
        if (count > 0)
        {
            // Adding count before the modulo keeps the index non-negative. With 3 states, 0
            // becomes 2.
            m_currentIndex = (m_currentIndex - 1 + count) % count;
        }
        SetToggleState(m_currentIndex);

        if ((scriptTocall != null) && (methodTocall != string.Empty))
        {
            scriptTocall.SendMessage(methodTocall, m_currentIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void NextItem()
    {
        int count = m_stateList.Count;
        if (count > 0)
        {
            // The index wraps with modulo. With 3 states, 2 becomes 0.
            m_currentIndex = (m_currentIndex + 1) % count;
        }
        SetToggleState(m_currentIndex);

        if ((scriptTocall != null) && (methodTocall != string.Empty))
        {
            scriptTocall.SendMessage(methodTocall, m_currentIndex, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetCurrentIndex(int index)
    {
        // Only the index is stored. The shown state changes on the next SetToggleState call,
        // OnEnable or item step.
        m_currentIndex = index;
    }

}
