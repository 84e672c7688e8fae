/*
 * Each unpaused frame, this turns presses of an on-screen handbrake button into the player car's
 * EBrake flag and a normalized remaining-brake value, and sets the button graphic to match. A
 * press comes from a mouse click or touch inside a screen rect, or from controller Action1. After
 * release the brake stays on while the car's SlideSpeed magnitude is at least 6. Once it drops
 * below that, the brake fades out over 1.5 seconds and then switches off. Start must run first to
 * set the static INSTANCE and build the rect, and updateRect rebuilds the rect after the button
 * moves.
 */
using UnityEngine;

public class HandbrakeController : MonoBehaviour
{
    public static HandbrakeController INSTANCE = null;

    private carController m_playerRef;
    private UIStateToggleBtn m_button;
    private bool m_isButtonPressed;

    private bool m_isActive;
    private bool m_brakeEverPressed;
    private float m_driftAngleTime;
    private const float HANDBRAKE_STRAIGHT_CUTOFF_DELAY = 1.5f;
    private const float HANDBRAKE_DRIFT_CUTOFF_ANGLE = 6;

    private const int FINGER_NONE = -1;
    private int m_fingerIndex = FINGER_NONE;
    
    private float m_totalEbrakeTime;

    private Rect m_buttonRect;

    // Use this for initialization
    void Start()
    {
        INSTANCE = this;
        m_button = GameUtil.FindChildByName(gameObject, "EBRAKE").GetComponent<UIStateToggleBtn>();
        m_button.controlIsEnabled = false;
        // The button's collider is destroyed, so presses are found only by testing this rect in
        // IsButtonPressed.
        m_buttonRect = GameUtil.CreateRectAroundUIShape(m_button.transform.parent.position, m_button.width, m_button.height);
        Destroy(m_button.collider);
    }
    void Update()
    {
        if (GameController.GetInstance().GameCurrentState != GameState.GamePaused)
        {
            // The player is fetched lazily on the first unpaused frame that finds it, rather than
            // in Start.
            if (!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            m_isButtonPressed = IsButtonPressed();

            if (m_isButtonPressed)
            {
                m_isActive = true;
                // m_driftAngleTime records the last moment the button was held or the car was
                // sliding, and the fade-out is timed from it.
                m_driftAngleTime = Time.time;
                m_playerRef.EBrakeRemainingTimeNorm = 1.0f;
                m_totalEbrakeTime += Time.deltaTime;
            }
            else
            {
                if (m_isActive)
                {
                    // Releasing resets the hold counter, so IsEbrakeHeld only reflects one
                    // continuous hold.
                    m_totalEbrakeTime = 0;
                    //check angle
                    if (Mathf.Abs(m_playerRef.SlideSpeed) < HANDBRAKE_DRIFT_CUTOFF_ANGLE)
                    {
                        if (Time.time > (m_driftAngleTime + HANDBRAKE_STRAIGHT_CUTOFF_DELAY))
                        {
                            m_isActive = false;
                            m_driftAngleTime = 0;
                            m_playerRef.EBrakeRemainingTimeNorm = 0.0f;
                        }
                        else
                        {
                            // For example, 0.75 s after the last hold or slide this gives 1 - 0.75
                            // / 1.5 = 0.5.
                            m_playerRef.EBrakeRemainingTimeNorm = 1.0f - ((Time.time - m_driftAngleTime) / HANDBRAKE_STRAIGHT_CUTOFF_DELAY);
                        }
                    }
                    else
                    {
                        m_driftAngleTime = Time.time;
                        m_playerRef.EBrakeRemainingTimeNorm = 1.0f;
                    }
                }
            }

            m_playerRef.EBrake = m_isActive;
            UpdateGraphics();

            if (!m_brakeEverPressed && m_isButtonPressed)
            {
                // This latches true on the first press and is never cleared here.
                m_brakeEverPressed = m_isButtonPressed;
            }
        }
    }

    private void UpdateGraphics()
    {
        m_button.SetState((m_isButtonPressed ? 1 : 0));
    }

    private bool IsButtonPressed()
    { 
        bool isPressed = false;

        if (Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetMouseButton(0))
            {
                // In the editor and desktop players, a held left mouse button settles the result
                // by itself, and touches are skipped.
                isPressed = m_buttonRect.Contains(Input.mousePosition);
                return isPressed;
            }
        }

        // Each touch overwrites isPressed, so the loop breaks once it finds an accepted finger.
        // When the brake is inactive, the first touch inside the rect claims its fingerId. While
        // active, only that stored finger counts.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            isPressed = m_buttonRect.Contains(Input.touches[i].position);

            if (isPressed)
            {
                if (!m_isActive)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if (m_isActive && (m_fingerIndex != Input.touches[i].fingerId))
                {
                    //ignore any input that isn't the original finger
                    isPressed = false;
                }
                else
                    break;
            }
        }

        float rotationVelValue = 0;
        // With an active controller, Action1 overrides the mouse and touch result either way. The
        // check below also forces true whenever Action1 is held.
        if (RRInput.AnyActiveController())
        {
            if (RRInput.Instance.GetKey(RRInput.eKey.Action1))
            {
                isPressed = true;
            }
            else
            {
                isPressed = false;
            }
        }

        if (RRInput.Instance.GetKey(RRInput.eKey.Action1) || rotationVelValue > 0)
        {
            isPressed = true;
        }  

        return isPressed;
    }

    public bool IsEbrakeHeld()
    {
        // The hold time adds up scaled deltaTime and is compared against 5 × timeScale. At
        // timeScale 1, this is true after more than 5 seconds of continuous hold.
        return m_totalEbrakeTime > 5 * Time.timeScale;
    }

    public void updateRect()
    {
        m_buttonRect = GameUtil.CreateRectAroundUIShape(m_button.transform.parent.position, m_button.width, m_button.height);
    }

    public bool HandbrakeEverPressed
    {
        get { return m_brakeEverPressed; }
    }
}
