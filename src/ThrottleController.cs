/*
 * Runs a vertical touch throttle bar and a reverse button for the throttle control scheme. Like
 * the pedals, the State setter picks a per-frame handler. None watches both controls, Acceleration
 * feeds the motor from how high the owning finger sits on the bar, and Reverse drives the reverse
 * motor at a fixed -0.5. The throttle style setting decides which of two child bar and arrow pairs
 * is shown. The bar fill is drawn in 15 steps. Gamepad activation hides the controls and
 * deactivation restores them.
 */
using UnityEngine;

public class ThrottleController : MonoBehaviour
{
    public static ThrottleController INSTANCE = null;

    private const int FINGER_NONE = -1;
    private const int MOUSE_FINGER_INDEX = 50;
    /// <summary>
    /// Passed to CreateRectAroundUIShape when building the throttle hit area.
    /// </summary>
    private const float m_throttleWidthMult = 2.5f;
    /// <summary>
    /// Added to the motor value so any touch on the bar gives at least 0.2. For example, norm 0.1
    /// gives 0.3 and norm 0.9 is capped at 1.0.
    /// </summary>
    private const float m_throttleMinVal = 0.2f;

    private carController m_playerRef;
    private UIProgressBar m_throttleBar;
    private UIStateToggleBtn m_reverseButton;

    private delegate void UpdateDel();

    private ThrottleController.UpdateDel m_UpdateDel;

    private eThrottleState m_state;
    /// <summary>
    /// Setting the state also redraws, so the reverse button and bar update on the same frame as
    /// the transition.
    /// </summary>
    private eThrottleState State
    {
        get { return m_state; }
        set 
        { 
            m_state = value;
            switch(m_state)
            {
                case eThrottleState.None: m_UpdateDel = UpdateNone; break;
                case eThrottleState.Acceleration: m_UpdateDel = UpdateAcceleration; break;
                case eThrottleState.Reverse: m_UpdateDel = UpdateReverse; break;
            }
            // Needs m_throttleBar and m_reverseButton, which InitThrottleBar sets; Start therefore
            // calls that first.
            UpdateGraphics();
        }
    }

    private float m_throttleNorm;
    /// <summary>
    /// Previous frame's value, used so Update redraws only when the throttle changes.
    /// </summary>
    private float m_lastThrottleNorm;

    private Rect m_throttleRect;
    /// <summary>
    /// Strip above the bar that reads as full throttle, so a finger sliding past the top keeps
    /// maximum power.
    /// </summary>
    private Rect m_throttleRectAbove;
    private Rect m_reverseRect;

    private bool m_throttleActive;
    private int m_fingerIndex = FINGER_NONE;

    private void Start()
    {
        INSTANCE = this;

        InitThrottleBar();

        State = eThrottleState.None;
    }

    private void UpdateGraphics()
    {
        m_reverseButton.SetState(m_state == eThrottleState.Reverse ? 1 : 0);

        if(m_throttleNorm > 0.0f)
        {
            float throttleWithInCuts = 0f;
            // Anything above 0.8 is shown as a full bar.
            float normVal = m_throttleNorm>0.8f?1:m_throttleNorm;

            // this kills the close to zero throttle, and gets one step closer to the demanded acceleration.
            if(GAME_SETTINGS.ThrottleStyle == eThrottleStyle.Default)
            {
                // Example: norm 0.5 gives 8.5, truncated to 8, so 8/15 or about 0.53. Even norm
                // 0.01 gives 1.15, so 1/15, meaning any positive throttle shows at least one step.
                throttleWithInCuts = normVal * 15 + 1;
                m_throttleBar.Value = (int)throttleWithInCuts/15f;
            }
            else
            {
                throttleWithInCuts = normVal * 15;
                // Example: norm 0.5 gives 7.5, truncated to 7, so 7/15*0.84+0.18, about 0.57. The
                // smallest positive throttle shows 0.18.
                m_throttleBar.Value = ((int)throttleWithInCuts)/15f * 0.84f + 0.18f;
            }
        }
        else
        {
            m_throttleBar.Value = 0.0f;
        }
    }

    private void Update()
    {
        if(m_throttleActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused && RRInput.Instance.InputMode == RRInput.eInputMode.Touchscreen)
        {
            if(!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            if(m_UpdateDel != null)
            {
                m_UpdateDel();
            }

            if(m_lastThrottleNorm != m_throttleNorm)
            {
                UpdateGraphics();
            }

            m_lastThrottleNorm = m_throttleNorm;
        }
    }

    private void UpdateNone()
    {
        // Reverse is checked first and wins over the bar; the motor only starts on the next frame.
        if(IsReversePressed())
        {
            State = eThrottleState.Reverse;
        }
        else
        {
            m_throttleNorm = Mathf.Clamp(GetThrottleNorm(), 0.0f, 1.0f);
            if(m_throttleNorm > 0.0f)
            {
                State = eThrottleState.Acceleration;
            }
        }
    }

    private void UpdateAcceleration()
    {
        // The motor is fed the value read on the previous frame, and the bar is read again
        // afterwards, so motor output trails the finger by one frame.
        m_playerRef.UpdateMotor(Mathf.Min(m_throttleNorm + m_throttleMinVal, 1.0f), false);

        m_throttleNorm = GetThrottleNorm();
        // Zero means the owning finger left the bar. Ownership is released, the motor is cut with
        // the flag set to true, and the state returns to None.
        if(m_throttleNorm == 0.0f)
        {
            m_fingerIndex = FINGER_NONE;
            m_playerRef.UpdateMotor(0.0f, true);
            State = eThrottleState.None;
        }
    }

    private void UpdateReverse()
    {
        // Applied before the release check, so the frame the button is let go still sends -0.5
        // before the zero.
        m_playerRef.UpdateReverseMotor(-0.5f, false);
        
        if(!IsReversePressed())
        {
            m_fingerIndex = FINGER_NONE;
            m_playerRef.UpdateReverseMotor(0.0f, true);
            State = eThrottleState.None;
        }
    }

    private bool IsReversePressed()
    {
        bool ret = false;

        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Any held mouse button is answered from the mouse position alone, even if touches are
            // present.
            if(Input.GetMouseButton(0))
            {
                ret = m_reverseRect.Contains(Input.mousePosition);
                return ret;
            }
        }

        // Same finger ownership rules as the pedal tests. In Reverse only the claimed finger
        // counts, and in Acceleration any touch on the button returns true.
        for(int i = 0; i < Input.touchCount; ++i)
        {
            ret = m_reverseRect.Contains(Input.touches[i].position);
            
            if(ret)
            {
                if(m_state == eThrottleState.None)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if(m_state == eThrottleState.Reverse)
                {
                    if(m_fingerIndex != Input.touches[i].fingerId)
                    {
                        ret = false;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        return ret;
    }

    private float GetThrottleNorm()
    {
        float ret = 0.0f;
        // Only touches are read here, with no mouse path. In None, the first touch with a positive
        // norm claims ownership. In Acceleration, a positive reading from another finger zeroes
        // m_throttleNorm, and the scan goes on looking for the owner.
        for(int i = 0; i < Input.touchCount; ++i)
        {
            ret = ScreenPosToThrottleNorm(Input.touches[i].position);
            
            if(ret > 0.0f)
            {
                if(m_state == eThrottleState.None)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if(m_state == eThrottleState.Acceleration)
                {
                    if(m_fingerIndex != Input.touches[i].fingerId)
                    {
                        m_throttleNorm = 0.0f;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        return ret;
    }

    private float ScreenPosToThrottleNorm( Vector2 screenPos )
    {
        if( m_throttleRect.Contains( screenPos ) )
        {
            // Fraction of the rect's height from its y edge. For example, with y=100 and
            // height=300, a touch at 250 gives 150/300=0.5.
            return Mathf.Abs( screenPos.y - m_throttleRect.y ) / m_throttleRect.height;
        }
        else if( m_throttleRectAbove.Contains( screenPos ) )
        {
            return 1.0f;
        }

        return 0f;
    }

    private void OnGamePadOpen()
    {
        if( m_throttleActive && m_throttleBar != null )
        {
			if(m_playerRef != null)
			{
				// Only the forward motor is cut before the controls are hidden.
				m_playerRef.UpdateMotor(0.0f, true);
			}

            m_throttleActive = false;
            m_throttleBar.Hide( true );
            m_reverseButton.Hide( true );
        }
    }

    private void OnGamePadClose()
    {
        bool isActive = GAME_SETTINGS.ControlType == eControlType.throttle ? true : false ;
        if( isActive && m_throttleBar != null )
        {
            m_throttleActive = true;
            m_throttleBar.Hide( false );
            m_reverseButton.Hide( false );
        }
    }

    private void OnEnable()
    {
        RRInput.Instance.BindActiveEvent( OnGamePadOpen );
        RRInput.Instance.BindInactiveEvent(OnGamePadClose);
    }

    private void OnDisable()
    {
        RRInput.Instance.UnbindActiveEvent(OnGamePadOpen);
        RRInput.Instance.UnbindInactiveEvent(OnGamePadClose);
    }


    // PUBLIC METHODS
    //============================================

    public void InitThrottleBar()
    {
        m_throttleActive = GAME_SETTINGS.ControlType == eControlType.throttle ? true : false;
        m_throttleNorm = 0.0f;
        // Written directly, so m_UpdateDel keeps its old handler until State is next set.
        m_state = eThrottleState.None;

        if(m_playerRef != null)
        {
            m_playerRef.UpdateMotor(0.0f, true);
        }
        
        // Forced off when a controller or Moga device is active, when input is not touchscreen, or
        // when touch is blocked.
        if ( RRInput.AnyActiveController() || RRInput.IsActive(RRControllerBase.eControllerType.MogaAndroid) || RRInput.Instance.InputMode != RRInput.eInputMode.Touchscreen || RRInput.Instance.TouchBlocked )
        {
            m_throttleActive = false;
        }

        string hideA, hideR, showA, showR;
        if(GAME_SETTINGS.ThrottleStyle == eThrottleStyle.Default) 
        {
            showA = "THROTTLEBAR_A";
            showR = "THROTTLE_REVERSE_ARROW_A"; 
            hideA = "THROTTLEBAR_B";
            hideR = "THROTTLE_REVERSE_ARROW_B"; 
        }
        else
        {
            showA = "THROTTLEBAR_B";
            showR = "THROTTLE_REVERSE_ARROW_B";
            hideA = "THROTTLEBAR_A";
            hideR = "THROTTLE_REVERSE_ARROW_A";
        }

        // The unused style's pair is loaded into the same fields only so it can be hidden; the
        // fields are then overwritten with the style in use.
        GameObject hideObjThrottle = GameUtil.FindChildByName(gameObject,hideA);
        GameObject hideObjReverse = GameUtil.FindChildByName(gameObject,hideR);
        m_throttleBar = hideObjThrottle.GetComponent<UIProgressBar>();
        m_reverseButton = hideObjReverse.GetComponent<UIStateToggleBtn>();

        // this style is not allowed, so we leave it hidden all the time
        m_throttleBar.Hide(true);
        m_reverseButton.Hide(true);

        // fetch out the allowed style
        GameObject showObjThrottle = GameUtil.FindChildByName(gameObject,showA);
        GameObject showObjReverse = GameUtil.FindChildByName(gameObject,showR);
        m_throttleBar = showObjThrottle.GetComponent<UIProgressBar>();
        m_reverseButton = showObjReverse.GetComponent<UIStateToggleBtn>();

        m_throttleBar.Hide( !m_throttleActive );
        m_reverseButton.Hide( !m_throttleActive );

        // Rects must be rebuilt after the pair is chosen, since they are derived from the chosen
        // objects.
        updateRect();

        if(m_throttleBar.collider)
        {
            // Removes the colliders from the pair in use, checking only the bar's collider before
            // destroying both.
            Destroy(m_throttleBar.collider);
            Destroy(m_reverseButton.collider);
        }
    }

    public void updateRect()
    {
        m_reverseRect = GameUtil.CreateRectAroundUIShape(m_reverseButton.transform.parent.position, m_reverseButton.width, m_reverseButton.height, 1.5f, 3.0f);
        // The bar's height is passed where the reverse call passes width, and 0.8 of its width
        // where that call passes height.
        m_throttleRect = GameUtil.CreateRectAroundUIShape(m_throttleBar.transform.parent.position, m_throttleBar.height, m_throttleBar.width * 0.8f, m_throttleWidthMult, 1f);

        m_throttleRectAbove.x = m_throttleRect.x;
        // The strip shares the throttle rect's x and width, starts at its far y edge and extends
        // 200 units beyond.
        m_throttleRectAbove.y = m_throttleRect.y + m_throttleRect.height;
        m_throttleRectAbove.width = m_throttleRect.width;
        m_throttleRectAbove.height = 200f;
    }
}
