/*
 * Runs two touch pedals, gas and reverse, that drive the player car's motor while the pedal
 * control scheme is in use. The State setter picks one of three per-frame handlers into
 * m_UpdateDel, and Update calls it each frame only while the pedals are active, the game is not
 * paused and input is in touchscreen mode. Each handler reads the press tests, feeds the motor and
 * may switch state. The press tests share m_fingerIndex, so the finger that started a press is the
 * only one that can hold it. Gamepad activation hides the pedals and deactivation shows them
 * again.
 */
using System;
using UnityEngine;

public class PedalController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it refers to the most recently started instance.
    /// </summary>
    public static PedalController INSTANCE = null;
    private const int FINGER_NONE = -1;

    private carController m_playerRef;
    private UIStateToggleBtn m_gasPedal;
    private UIStateToggleBtn m_reversePedal;

    private delegate void UpdateDel();

    /// <summary>
    /// Chosen only through the State setter, so it always matches the last value written through
    /// State.
    /// </summary>
    private PedalController.UpdateDel m_UpdateDel;

    private ePedalState m_state;

    /// <summary>
    /// Gates Update entirely; written by InitPedal and the gamepad open and close handlers.
    /// </summary>
    private bool m_pedalActive;

    /// <summary>
    /// Screen-space hit areas that touch and mouse positions are tested against; they stay fixed
    /// until updateRect runs again.
    /// </summary>
    private Rect m_gasRect;
    private Rect m_reverseRect;
    /// <summary>
    /// fingerId of the touch that owns the current press, claimed while the state is None.
    /// </summary>
    private int m_fingerIndex = FINGER_NONE;

    //Properties
    private ePedalState State
    {
        set
        {
            m_state = value;

            // Any value other than these three leaves the previous handler in place.
            switch(m_state)
            {
                case ePedalState.None: m_UpdateDel = UpdateNone; break;
                case ePedalState.Accel: m_UpdateDel = UpdateAccel; break;
                case ePedalState.Reverse: m_UpdateDel = UpdateReverse; break;
            }
        }
    }

    private void Start()
    {
        INSTANCE = this;

        // Set before InitPedal so m_UpdateDel is non-null before the first Update.
        State = ePedalState.None;

        m_gasPedal = GameUtil.FindChildByName(gameObject,"GASPEDAL").GetComponent<UIStateToggleBtn>();
        // Presses are detected by the rect tests in IsGasPressed and IsReversePressed rather than
        // through the buttons' own controls.
        m_gasPedal.controlIsEnabled = false;
        m_reversePedal = GameUtil.FindChildByName(gameObject,"GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>();
        m_reversePedal.controlIsEnabled = false;
        InitPedal();
        // Needs both pedals found first, since it reads their parents' positions and their sizes.
        updateRect();
    }

    private void Update()
    {
        if (m_pedalActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused && RRInput.Instance.InputMode == RRInput.eInputMode.Touchscreen)
        {
            // The player is looked up lazily and looked up again whenever the reference tests
            // false.
            if(!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            if(m_UpdateDel != null)
            {
                m_UpdateDel();
            }

            UpdateGraphics();
        }
    }

    private void UpdateNone()
    {
        // Gas is tested first, so if both pedals are touched gas wins; the motor is only driven
        // from the next frame on.
        if(IsGasPressed())
        {
            State = ePedalState.Accel;
        }
        else if(IsReversePressed())
        {
            State = ePedalState.Reverse;
        }
    }

    private void UpdateAccel()
    {
        if(IsGasPressed())
        {
            m_playerRef.UpdateMotor(1.0f, false);
        }
        else
        {
            // Releasing sends zero once with the flag set to true, then returns to None so a new
            // finger can claim a pedal.
            m_playerRef.UpdateMotor(0.0f, true);
            State = ePedalState.None;
        }
    }

    private void UpdateReverse()
    {
        if(IsReversePressed())
        {
            // Reverse always runs at a fixed -0.5 and is not proportional to the touch.
            m_playerRef.UpdateReverseMotor(-0.5f, false);
        }
        else
        {
            m_playerRef.UpdateReverseMotor(0.0f, true);
            State = ePedalState.None;
        }
    }

    private void UpdateGraphics()
    {
        m_gasPedal.SetState(m_state == ePedalState.Accel ? 1 : 0);
        m_reversePedal.SetState(m_state == ePedalState.Reverse ? 1 : 0);
    }

    private bool IsGasPressed()
    {
        bool ret = false;

        // In the editor and on iPhone, a held mouse button with no touches present skips the
        // finger tracking entirely.
        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // With no touches at all, a held left mouse button is tested against the rect
            // directly, with no finger tracking.
            if(Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                ret = m_gasRect.Contains(Input.mousePosition);
                return ret;
            }
        }

        // ret holds the result for the last touch examined. In None, the first touch inside the
        // rect claims the press. In Accel, only the claimed finger counts. For example, with
        // finger 3 claimed and touches [finger 5 inside, finger 3 inside], the first gives false
        // and the scan goes on, and the second gives true. In Reverse, any touch inside returns
        // true without claiming.
        for(int i = 0; i < Input.touchCount; ++i)
        {
            ret = m_gasRect.Contains(Input.touches[i].position);
            
            if(ret)
            {
                if(m_state == ePedalState.None)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if(m_state == ePedalState.Accel)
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

    /// <summary>
    /// Same rules as IsGasPressed, with Reverse as the state in which only the claimed finger
    /// counts.
    /// </summary>
    private bool IsReversePressed()
    {
        bool ret = false;

        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                ret = m_reverseRect.Contains(Input.mousePosition);
                return ret;
            }
        }
        for(int i = 0; i < Input.touchCount; ++i)
        {
            ret = m_reverseRect.Contains(Input.touches[i].position);
            
            if(ret)
            {
                if(m_state == ePedalState.None)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if(m_state == ePedalState.Reverse)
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

    private void OnGamePadOpen()
    {
        // Cuts the forward motor and hides both pedals when a gamepad becomes active; the current
        // state is left as it is.
        if( m_pedalActive && m_gasPedal != null )
        {
			if(m_playerRef != null)
			{
				m_playerRef.UpdateMotor(0.0f, true);
			}

            m_pedalActive = false;
            m_gasPedal.Hide( true );
            m_reversePedal.Hide( true );
        }
    }

    private void OnGamePadClose()
    {		
        // Pedals come back only if the pedal control type is still selected.
        bool isActive = GAME_SETTINGS.ControlType == eControlType.pedal ? true : false ;
        if( isActive && m_gasPedal != null )
        {
            m_pedalActive = true;
            m_gasPedal.Hide( false );
            m_reversePedal.Hide( false );
        }
    }

	private void OnEnable()
	{
		RRInput.Instance.BindActiveEvent( OnGamePadOpen );
		RRInput.Instance.BindInactiveEvent(OnGamePadClose);
	}
	
	private void OnDisable()
	{
		// Removes exactly the handlers bound in OnEnable so the input system does not call back
		// into a disabled object.
		RRInput.Instance.UnbindActiveEvent(OnGamePadOpen);
		RRInput.Instance.UnbindInactiveEvent(OnGamePadClose);
	}


    // PUBLIC METHODS
    //=====================================================================================

    public void InitPedal()
    {
        // Active only for the pedal control type, and forced off when a controller or Moga device
        // is active, when input is not touchscreen, or when touch is blocked. It resets m_state
        // directly without going through State.
        m_pedalActive = GAME_SETTINGS.ControlType == eControlType.pedal ? true : false;
        m_state = ePedalState.None;
        if ( RRInput.AnyActiveController() || RRInput.IsActive(RRControllerBase.eControllerType.MogaAndroid) || RRInput.Instance.InputMode != RRInput.eInputMode.Touchscreen || RRInput.Instance.TouchBlocked )
        {
            m_pedalActive = false;
        }

        m_gasPedal.Hide( !m_pedalActive );
        m_reversePedal.Hide( !m_pedalActive );
        
    }

    public void updateRect()
    {
        // Hit areas are built around each pedal's parent position, not the pedal itself; call this
        // again after the pedals move.
        m_gasRect = GameUtil.CreateRectAroundUIShape(m_gasPedal.transform.parent.position, m_gasPedal.width, m_gasPedal.height, 1.3f, 2.0f);
        m_reverseRect = GameUtil.CreateRectAroundUIShape(m_reversePedal.transform.parent.position, m_reversePedal.width, m_reversePedal.height, 1.3f, 2.0f);
    }
}
