/*
 * Turns a touch or mouse on an on-screen wheel into steering input. Each active frame,
 * GetSteeringVal maps the controlling pointer's horizontal offset inside m_steeringRect to a value
 * from -1 to 1. Update smooths that value, passes it scaled to the player's SetHorizontal, and
 * rotates the wheel graphic to match. A finger that starts inside the rect keeps control after
 * sliding out until it ends or is canceled. Gamepad activation hides the wheel and deactivation
 * restores it when the virtual-wheel steering type is set.
 */
using UnityEngine;

public class SteeringWheelController : MonoBehaviour
{
    public static SteeringWheelController INSTANCE = null;
    
    private const int FINGER_NONE = -1;
    
    private GameObject steeringGO;

    private carController m_playerRef;
    
    private UIStateToggleBtn m_steering;

    /// <summary>
    /// True while some pointer controls the wheel; ScreenPosToSteeringVal returns 0 whenever it is
    /// false.
    /// </summary>
    private bool m_isActive;

    /// <summary>
    /// Smoothed steering value carried between frames, used both for the car and for the wheel
    /// rotation.
    /// </summary>
    private float m_steeringVal;

    private Rect m_steeringRect;
    private Rect m_steeringRectExtra;

    /// <summary>
    /// Gates Update; set by InitSteering and the gamepad handlers.
    /// </summary>
    private bool m_steeringActive;
    private int m_fingerIndex = FINGER_NONE;

    private void Start()
    {
        INSTANCE = this;
        // The rotation in UpdateGraphics is applied to this whole HUD_STEERING object, while Hide
        // works on the STEERING child.
        steeringGO = gameObject.transform.FindChild("HUD_STEERING").gameObject;
        m_steering = steeringGO.transform.FindChild("STEERING").GetComponent<UIStateToggleBtn>();
        
        InitSteering();
        updateRect();
    }

    private void Update()
    {
        if (m_steeringActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused && RRInput.Instance.InputMode == RRInput.eInputMode.Touchscreen)
        {
            if(!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            // vel starts at zero on every call, so SmoothDamp keeps no velocity between frames and
            // only the 0.05 smoothing time shapes the motion.
            float vel = 0.0f;
            m_steeringVal = Mathf.SmoothDamp(m_steeringVal, GetSteeringVal(), ref vel, 0.05f);
            m_playerRef.SetHorizontal(m_steeringVal*CONST.STEERING_WHEEL_FACTOR);

            UpdateGraphics();
        }
    }
    
    private void UpdateGraphics()
    {
        // A value of 1 rotates the wheel -90 degrees about z, and -1 rotates it +90.
        steeringGO.transform.localEulerAngles = new Vector3(0.0f,0.0f,-m_steeringVal*90.0f);
    }
    
    private float GetSteeringVal()
    {
        float ret = 0.0f;

        if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On these platforms only the mouse is read. A press inside the rect activates
            // steering, and m_isActive stays true while the button is held even outside the rect.
            if(Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                if(m_steeringRect.Contains(Input.mousePosition))
                {
                    m_isActive = true;
                }

                ret = ScreenPosToSteeringVal(Input.mousePosition);
            }
            else
            {
                m_isActive = false;
            }
        }
        else
        {
            Vector3 screenPos = Vector3.zero;
        
            // Cleared every frame, so steering stops unless a touch below claims it again.
            m_isActive = false;

            for(int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                screenPos = touch.position;

                // A live touch inside the rect takes control; a live touch outside keeps control
                // only if it is the owning finger.
                if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    if(m_steeringRect.Contains(screenPos))
                    {
                        m_isActive = true;
                        m_fingerIndex = touch.fingerId;
                        break;
                    }
                    else if(m_fingerIndex == touch.fingerId)
                    {
                        m_isActive = true;
                        break;
                    }
                }
                else if(m_fingerIndex == touch.fingerId)
                {
                    // Releases ownership when the owning finger ends or is canceled.
                    if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        m_fingerIndex = FINGER_NONE;
                        m_isActive = false;
                        break;
                    }
                }
            }

            // screenPos belongs to the touch where the loop stopped, or to the last touch scanned.
            ret = ScreenPosToSteeringVal(screenPos);
        }

        return ret;
    }

    /// <summary>
    /// Clamped linear map across the rect. With x=100 and width=200, a position at 150 gives
    /// xVal=50 and (50-100)/100=-0.5; positions left of 100 give -1 and positions right of 300 give
    /// 1.
    /// </summary>
    private float ScreenPosToSteeringVal( Vector2 screenPos )
    {
        if(m_isActive)
        {
            float halfWidth = m_steeringRect.width * 0.5f;
            float xVal = screenPos.x - m_steeringRect.x;
            if(xVal < 0.0f)
            {
                return -1.0f;
            }
            else if(xVal > m_steeringRect.width)
            {
                return 1.0f;
            }
            return (xVal - halfWidth)/halfWidth;
        }
        return 0.0f;
    }

    private void OnGamePadOpen()
    {
        if( m_steeringActive && m_steering != null )
        {
            m_steeringActive = false;
            m_steering.Hide( true );
        }
    }

    private void OnGamePadClose()
    {      
        bool isActive = GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel ? true : false ;
        if( isActive && m_steering != null )
        {
            m_steeringActive = true;
            m_steering.Hide( false );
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

    public void updateRect()
    {
        // Unlike the other controls, this rect is centred on steeringGO's own position with both
        // scale factors at 1.
        m_steeringRect = GameUtil.CreateRectAroundUIShape(steeringGO.transform.position, m_steering.width, m_steering.height, 1f, 1f);
    }

    public void InitSteering()
    {
        m_steeringActive = GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel ? true : false;

        if (RRInput.AnyActiveController() || RRInput.IsActive(RRControllerBase.eControllerType.MogaAndroid) || RRInput.Instance.TouchBlocked)
        {
            m_steeringActive = false;
        }

        // Not being in touchscreen mode only hides the wheel here; Update checks the input mode
        // itself each frame.
        m_steering.Hide( !m_steeringActive || RRInput.Instance.InputMode != RRInput.eInputMode.Touchscreen );
    }
}
