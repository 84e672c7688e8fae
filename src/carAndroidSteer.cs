/*
 * Turns Android input into a horizontal steering value on each Update. An Android TV reads axis 0,
 * a MOGA controller reads axis 1 or two action keys, an Xperia pad reads its left stick past a
 * dead zone, an HID pad reads axis 0, and otherwise device tilt is scaled by CONST.TILT_FACTOR.
 * Tilt comes from gyro gravity while the gyro path is enabled. It falls back to raw acceleration
 * for good once the gyro reports a zero vector or an unchanged reading.
 */
using UnityEngine;

public class carAndroidSteer : carSteering
{
    private bool m_GryoEneable = false;
    private Vector3 m_lastGyroValue = Vector3.zero;

    //-------------------------------------------------
    // =============
    // CONSTRUCTOR.
    // =============
    public carAndroidSteer(carBase carRef)
    {
        m_playerRef = carRef;
        m_GryoEneable = SystemInfo.supportsGyroscope;
        if (m_GryoEneable && !Input.gyro.enabled)
        {
            // If enabling does not take effect, gyro use is turned off and tilt uses the
            // accelerometer.
            Input.gyro.enabled = true;
            // WE STILL DIDN'T SUCCEED ENABLING GYRO!
            if (!Input.gyro.enabled)
            {
                m_GryoEneable = false;
            }
        }
    }

    //-------------------------------------------------
    public override void SetSteering(float value)
    {
        base.SetSteering(value);
    }

    public override float SteerValue
    {
        get
        {
            return m_horizontal;
        }
    }

    //-------------------------------------------------
    // UPDATE.
    public override void Update()
    {
        if (RREtcetera.IsAndroidTV())
        {
            SetSteering(RRInput.Instance.GetAxis(RRInput.eAxis.Axis0));
        }
        else
        {
            // Reset every frame so that no stale steering value carries over between frames.
            m_horizontal = 0f;

            if (RRInput.Instance.IsInputAvailable() && (RRInput.IsActive(RRControllerBase.eControllerType.MogaAndroid)))
            {
                // A nonzero axis 1 selects the analog path; otherwise Action10 steers fully left
                // (-1), Action11 fully right (1), and neither key centres the steering.
                if (Mathf.Abs(RRInput.Instance.GetAxis(RRInput.eAxis.Axis1)) > 0f)
                {
                    // OLD MOGA.
                    SetSteering(RRInput.Instance.GetAxis(RRInput.eAxis.Axis1));
                }
                else
                {
                    // NEW MOGA.
                    if (RRInput.Instance.GetKey(RRInput.eKey.Action10))
                    {
                        SetSteering(-1f);
                    }
                    else if (RRInput.Instance.GetKey(RRInput.eKey.Action11))
                    {
                        SetSteering(1f);
                    }
                    else
                    {
                        SetSteering(0f);
                    }
                }
            }
            else if (RRInput.Instance.IsInputAvailable() && RRInput.IsActive(RRControllerBase.eControllerType.Xperia))
            {
                Vector2 leftStick = RRInput.LeftStick;

                // A stick x with magnitude at or below 0.05 falls back to Unity's "Horizontal"
                // axis.
                if (Mathf.Abs(leftStick.x) > ACCELEROMRTER_DEAD_ZONE)
                {
                    SetSteering(leftStick.x);
                }
                else
                {
                    SetSteering(Input.GetAxis("Horizontal"));
                }
            }
            else if(RRInput.Instance.IsInputAvailable() && RRInput.IsActive(RRControllerBase.eControllerType.HID))
            {
                SetSteering(RRInput.Instance.GetAxis(RRInput.eAxis.Axis0));
            }
            else
            {
                // IF NO GAMEPAD CONNECTED USE
                // ACCELEROMETER IF AVAILABLE.
                m_horizontal = 0f;

                Vector3 dir = getAcceleration();

                // Dead zone example: a tilt x of 0.03 gives 0, while 0.3 gives 0.3 times
                // TILT_FACTOR.
                if (Mathf.Abs(dir.x) > ACCELEROMRTER_DEAD_ZONE)
                {
                    m_horizontal += dir.x;
                    m_horizontal = m_horizontal * CONST.TILT_FACTOR;
                }
            }
        }
    }

    //-------------------------------------------------
    private Vector3 getAcceleration()
    {
        Vector3 accelerometerValue = Input.acceleration;

        if (m_GryoEneable && SystemInfo.supportsGyroscope)
        {
            accelerometerValue = Input.gyro.gravity;

            // Change since the previous call; a zero gravity vector or a zero change switches off
            // the gyro path from the next call onward, but this call still returns the gyro value.
            Vector3 value = (accelerometerValue - m_lastGyroValue);

            // Some devices still says supports gyro but does not report any info! (HUAWEI U9200)
            if (accelerometerValue.sqrMagnitude <= 0f || value.sqrMagnitude <= 0f)
            {
                Debug.Log(" Falling back to accelerometer! ");
                m_GryoEneable = false;
            }

            // Stored so the next call can detect an unchanged reading.
            m_lastGyroValue = accelerometerValue;
        }

        return accelerometerValue;
    }
}
