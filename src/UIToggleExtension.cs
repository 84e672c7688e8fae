/*
 * Adds pointer hover and localized text to an EZGUI state toggle button with HOVER and NORMAL
 * children. When m_canHover is set, Update checks a screen rect each frame while state is None and
 * shows the matching visuals and button state. SetNormal and SetHover fix the state and end that
 * tracking. DetectIdleTouch records where pointers already rest, so they count as hover only after
 * they move.
 */
using UnityEngine;

public class UIToggleExtension : MonoBehaviour {

	public bool m_canHover = false;
	private GameObject hoverGO;
	private GameObject normalGO;
	private UIStateToggleBtn m_stateBtn;
	private Rect m_hoverRect;
	[HideInInspector] public eButtonState state = eButtonState.None;
	public string localizedText = string.Empty;

	private Vector2 m_idlePosition2 = Vector2.zero;
	private Vector3 m_idlePosition3 = Vector3.zero;

	void Awake()
	{
		// The visual children are looked up either directly or under BTN_STATE.
		Transform stateTrf = transform.FindChild("BTN_STATE");
		if (stateTrf == null)
		{
			hoverGO = transform.FindChild("HOVER").gameObject;
			normalGO = transform.FindChild("NORMAL").gameObject;
		}
		else
		{
			hoverGO = transform.FindChild("BTN_STATE/HOVER").gameObject;
			normalGO = transform.FindChild("BTN_STATE/NORMAL").gameObject;
		}
		m_stateBtn = GetComponent<UIStateToggleBtn>();

		if (m_canHover)
		{
			// The hover rect is offset half the width right and one and a half heights down from
			// the button position.
			m_hoverRect = GameUtil.CreateRectAroundUIShape(transform.position + new Vector3(m_stateBtn.width/2, -m_stateBtn.height*1.5f, 0),
			                                             m_stateBtn.width, m_stateBtn.height, 1f, 1f, null);
		}
	}

	void OnDrawGizmos()
	{
		// Draws two edges of the hover rect from its x, y corner. The rect stays zero when
		// m_canHover is false.
		Gizmos.color = Color.green;
		Gizmos.DrawLine(new Vector3(m_hoverRect.x, m_hoverRect.y, 0), new Vector3(m_hoverRect.x + m_hoverRect.width, m_hoverRect.y, 0));
		Gizmos.DrawLine(new Vector3(m_hoverRect.x, m_hoverRect.y, 0), new Vector3(m_hoverRect.x,  m_hoverRect.y + m_hoverRect.height, 0));
	}
	
	void Start()
	{
		if (localizedText != string.Empty)
		{
			normalGO.GetComponent<SpriteText>().Text = Language.Get(localizedText);
			hoverGO.GetComponent<SpriteText>().Text = Language.Get(localizedText);
		}

		if (state == eButtonState.Hover)
		{
			SetHover();
		}
		else
		{
			// SetNormal sets state to Normal, so a hover-enabled button that started in None is
			// set back to None to keep Update tracking.
			bool keepTracking = m_canHover && state == eButtonState.None;
			SetNormal();
			if (keepTracking)
			{
				state = eButtonState.None;
			}
		}
	}

	void Update()
	{
		if (m_canHover)
		{
			if (state == eButtonState.None)
			{
				bool foundHover = false;
				
				// A mouse resting at the recorded idle position does not count until it moves.
				if (m_hoverRect.Contains(Input.mousePosition) && Input.mousePosition != m_idlePosition3)
				{
					foundHover = true;
				}
				else
				{
					for(int i=0; i<Input.touchCount; i++)
					{
						if (m_hoverRect.Contains(Input.touches[i].position) && Input.touches[i].position != m_idlePosition2)
						{
							foundHover = true;
							break;
						}
					}
				}
				
				if (foundHover)
				{
					m_idlePosition2 = Vector2.zero;
					m_idlePosition3 = Vector3.zero;
				}
				// Sends opposite Hide flags to the two children. SetState gets 1 on hover and 0
				// otherwise.
				hoverGO.BroadcastMessage("Hide", !foundHover, SendMessageOptions.DontRequireReceiver);
				normalGO.BroadcastMessage("Hide", foundHover, SendMessageOptions.DontRequireReceiver);
				m_stateBtn.SetState(foundHover?1:0);
			}
		}
	}

	public void DetectIdleTouch()
	{
		m_idlePosition3 = Input.mousePosition;
		for(int i=0; i<Input.touchCount; i++)
		{
			if (m_hoverRect.Contains(Input.touches[i].position))
			{
				// Only the first touch inside the rect is recorded.
				m_idlePosition2 = Input.touches[i].position;
				break;
			}
		}
	}

	public void SetNormal()
	{
		state = eButtonState.Normal;
		hoverGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		normalGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
	}

	public void SetHover()
	{
		state = eButtonState.Hover;
		hoverGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		normalGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}

	private void SetLocalizeTextByKey(string textKey)
	{
		// An empty key leaves both the text and localizedText unchanged.
		if (textKey != string.Empty)
		{
			localizedText = textKey;
			normalGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
			hoverGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
        }
    }

    private void SetTextByForce(string text)
    {
        // Sets the raw text with no Language lookup and leaves localizedText as it was.
        normalGO.GetComponent<SpriteText>().Text = text;
        hoverGO.GetComponent<SpriteText>().Text = text;
    }
}
