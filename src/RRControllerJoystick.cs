/*
 * Turns a generic joystick into menu input for RRInput. Update runs once per frame. Every 120
 * calls it checks whether any joystick is attached, and on attach or detach it switches the active
 * controller. While connected, button releases raise OK, cancel, start and select, and four axes
 * pass through ProcessAxisInput, an edge detector for each axis. Navigation fires only on the
 * frame an axis enters AXIS_DOWN, so a held stick gives one step.
 */
using System;
using UnityEngine;

public class RRControllerJoystick : RRControllerBase
{
	/// <summary>
	/// AXIS_UP is the zero value, so array slots the constructor does not assign start as AXIS_UP.
	/// </summary>
	public enum eJoyStickAxisState
	{
		AXIS_UP,
		AXIS_HOLD,
		AXIS_DOWN,
		AXIS_UNDEFINE
	}

	private const int m_updateTotalCnt = 120;

	private bool m_isConnected;

	/// <summary>
	/// Starts at 0, so the first Update decrements it to -1 and checks at once, then resets it to
	/// 120.
	/// </summary>
	private int m_updateCnt;

	/// <summary>
	/// Indexed by the integer value of RRInput.eAxis; only slots 0, 1, 5 and 6 are driven by
	/// Update.
	/// </summary>
	private eJoyStickAxisState[] m_AxisList = new eJoyStickAxisState[10];

	public RRControllerJoystick()
	{
		// The four polled axes start in AXIS_UNDEFINE, the only state from which a deflection
		// becomes AXIS_DOWN.
		m_AxisList[0] = eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[5] = eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[1] = eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[6] = eJoyStickAxisState.AXIS_UNDEFINE;
	}

	public static bool IsJoystickConnected()
	{
		if (Input.GetJoystickNames().Length > 0)
		{
			return true;
		}
		return false;
	}

	public override string Name()
	{
		return Type().ToString();
	}

	public override bool IsAvailable()
	{
		return IsJoystickConnected();
	}

	public override bool IsUIDependant()
	{
		return false;
	}

	public override RRControllerBase.eControllerType Type()
	{
		return RRControllerBase.eControllerType.Joystick;
	}

	public override bool HasActivity()
	{
		return IsAvailable() && HasAxisActivity();
	}

	public override void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnDeviceBack();
		}
		if ((m_updateCnt -= 1) <= 0)
		{
			m_updateCnt = m_updateTotalCnt;
			// Both branches test the flag, so attach (claim control, raise OnActive) and detach
			// (hand over to another controller) each act once per transition.
			if (!m_isConnected && Input.GetJoystickNames() != null && Input.GetJoystickNames().Length > 0)
			{
				m_isConnected = true;
				RRInput.Instance.SetController(Type());
				OnActive();
			}
			else if (m_isConnected && Input.GetJoystickNames() != null && Input.GetJoystickNames().Length == 0)
			{
				m_isConnected = false;
				RRInput.Instance.SetAnotherController(Type());
			}
		}
		// Buttons and axes are ignored until a connection check has seen a joystick.
		if (!m_isConnected)
		{
			return;
		}
		// Each recognised release also claims the active controller, so pressing it takes over
		// from another device.
		if (GetKeyUp(RRInput.eKey.Action0))
		{
			OnOk();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Joystick);
		}
		else if (GetKeyUp(RRInput.eKey.Action1))
		{
			OnCancel();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Joystick);
		}
		if (GetKeyUp(RRInput.eKey.Action7))
		{
			OnStart();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Joystick);
		}
		else if (GetKeyUp(RRInput.eKey.Action6))
		{
			OnSelect();
			RRInput.Instance.SetController(RRControllerBase.eControllerType.Joystick);
		}
		// While time scale is zero, the inherited m_fLastNavigateTime is lowered by 0.01 on each
		// Update.
		if (Time.timeScale == 0f)
		{
			m_fLastNavigateTime -= 0.01f;
		}
		// Axes must advance before the checks below, which read the states these calls set.
		ProcessAxisInput(RRInput.eAxis.Axis0, GetAxis(RRInput.eAxis.Axis0));
		ProcessAxisInput(RRInput.eAxis.Axis1, GetAxis(RRInput.eAxis.Axis1));
		ProcessAxisInput(RRInput.eAxis.Axis5, GetAxis(RRInput.eAxis.Axis5));
		ProcessAxisInput(RRInput.eAxis.Axis6, GetAxis(RRInput.eAxis.Axis6));
		// Negative past -0.5 on axis 0 or 5 is left and positive is right; axes 1 and 6 use
		// positive for up.
		if (GetAxisKeyDown(RRInput.eAxis.Axis0) && GetAxis(RRInput.eAxis.Axis0) < -0.5f || GetAxisKeyDown(RRInput.eAxis.Axis5) && GetAxis(RRInput.eAxis.Axis5) < -0.5f)
		{
			OnNavigationChange(RRInput.eInputNavigation.Left);
		}
		else if (GetAxisKeyDown(RRInput.eAxis.Axis0) && GetAxis(RRInput.eAxis.Axis0) > 0.5f || GetAxisKeyDown(RRInput.eAxis.Axis5) && GetAxis(RRInput.eAxis.Axis5) > 0.5f)
		{
			OnNavigationChange(RRInput.eInputNavigation.Right);
		}
		if (GetAxisKeyDown(RRInput.eAxis.Axis1) && GetAxis(RRInput.eAxis.Axis1) > 0.5f || GetAxisKeyDown(RRInput.eAxis.Axis6) && GetAxis(RRInput.eAxis.Axis6) > 0.5f)
		{
			OnNavigationChange(RRInput.eInputNavigation.Up);
		}
		else if (GetAxisKeyDown(RRInput.eAxis.Axis1) && GetAxis(RRInput.eAxis.Axis1) < -0.5f || GetAxisKeyDown(RRInput.eAxis.Axis6) && GetAxis(RRInput.eAxis.Axis6) < -0.5f)
		{
			OnNavigationChange(RRInput.eInputNavigation.Down);
		}
	}

	private bool AnyAxis()
	{
		if (m_AxisList[0] != eJoyStickAxisState.AXIS_UNDEFINE)
		{
			return true;
		}
		if (m_AxisList[1] != eJoyStickAxisState.AXIS_UNDEFINE)
		{
			return true;
		}
		if (m_AxisList[5] != eJoyStickAxisState.AXIS_UNDEFINE)
		{
			return true;
		}
		if (m_AxisList[6] != eJoyStickAxisState.AXIS_UNDEFINE)
		{
			return true;
		}
		return false;
	}

	private bool GetAxisKey(RRInput.eAxis axis)
	{
		if (m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD)
		{
			return true;
		}
		return false;
	}

	private bool GetAxisKeyDown(RRInput.eAxis axis)
	{
		if (m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_DOWN)
		{
			return true;
		}
		return false;
	}

	private bool GetAxisKeyUp(RRInput.eAxis axis)
	{
		if (m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_UP)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Beyond ±0.5 an axis goes UNDEFINE to DOWN, then DOWN or HOLD to HOLD. Exactly zero from HOLD
	/// gives UP, and any other case resets to UNDEFINE. Values 0.8, 0.8, 0.8, 0, 0 give DOWN, HOLD,
	/// HOLD, UP, UNDEFINE; a value of 0.3 after HOLD goes straight to UNDEFINE.
	/// </summary>
	private void ProcessAxisInput(RRInput.eAxis axis, float value)
	{
		if (Mathf.Abs(value) > 0.5f && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_DOWN)
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_HOLD;
		}
		else if (Mathf.Abs(value) > 0.5f && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_UNDEFINE)
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_DOWN;
		}
		else if (Mathf.Approximately(value, 0f) && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD)
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_UP;
		}
		else if (m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD && Mathf.Abs(value) > 0.5f)
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_HOLD;
		}
		else
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_UNDEFINE;
		}
	}
}
