/*
 * Maps a HID gamepad read through Unity's Input class onto RRControllerBase, reported as the HID
 * type. Update must run every frame. It raises the back event on Escape and polls the joystick
 * name list every 120 calls to tell RRInput.Instance about connection changes. While a pad is
 * connected, it raises OK, cancel, start and navigation events. Actions combine several buttons
 * and keyboard keys. The Axis7 and Axis8 triggers act as extra cancel and OK inputs through
 * per-axis press states kept in m_AxisList.
 */
using UnityEngine;
using System;

/// <summary>
/// Trigger and stick states change only inside Update, so the axis parts of GetKey, GetKeyDown and
/// GetKeyUp reflect the most recent Update call.
/// </summary>
public class RRControllerHIDJoystick : RRControllerBase
{
	#region SubClass
	/// <summary>
	/// Phases of an axis used as a button; AXIS_UP is the first member and so the default of each
	/// new m_AxisList entry.
	/// </summary>
	public enum eJoyStickAxisState
	{
		AXIS_UP,
		AXIS_HOLD,
		AXIS_DOWN,
		AXIS_UNDEFINE,
	}

	#endregion SubClass

	#region Constants

	private const int m_updateTotalCnt = 120;

	// Button Mapping
	private const string c_szAccelerate	    = "joystick button 0";	        // KeySmart.A,		KeyCode.JoystickButton0								BUTTON A		(0)
	private const string c_szReverse 		= "joystick button 2";	        // KeySmart.X,		KeyCode.JoystickButton2								BUTTON X		(2)
	private const string c_szChangeCam		= "joystick button 3";	        // KeySmart.Y,		KeyCode.JoystickButton3								BUTTON Y		(3)
	private const string c_szEbrake			= "joystick button 1";	        // KeySmart.B,		KeyCode.JoystickButton1								BUTTON B		(1)
	private const string c_szEbrakeLB       = "joystick button 4";			// KeySmart.LB		KeyCode.JoystickButton4								BUTTON Left		(4)
	private const string c_szAccelerateRB   = "joystick button 5";			// KeySmart.RB		KeyCode.JoystickButton5								BUTTON Right	(5)
	private const string c_szAccelerateRT	= "joystick button 7";	        // KeySmart.START,	KeyCode.JoystickButton7								BUTTON START	(7)
	private const string c_szHandBrakeLT    = "joystick button 6";		    // KeySmart.SELECT,	KeyCode.JoystickButton6								BUTTON SELECT	(6)
	private const string c_szAccelerateLTmb = "joystick button 8";	        // KeySmart.LTmb,	none												BUTTON LTmb		(8)
	private const string c_szReverseRTmb	= "joystick button 9";	        // KeySmart.RTmb,	none												BUTTON RTmb		(9)

	private const string c_szUpperLeftAxisHor       = "Horizontal";		    // KeySmart.HL
	private const string c_szUpperLeftAxisVert      = "Vertical";			// KeySmart.VL
	/// <summary>
	/// GetAxis adds these D-pad axes to the left stick; the vertical one is negated first.
	/// </summary>
	private const string c_szDpadAxisHor			= "5th_Axis";
	private const string c_szDpadAxisVert			= "6th_Axis";
	/// <summary>
	/// GetAxis pairs the 7th axis with the 13th for Axis7, and the 8th with the 12th for Axis8.
	/// </summary>
	private const string c_szTriggerLeft_7th		= "7th_Axis";
	private const string c_szTriggerRight_8th		= "8th_Axis";
	private const string c_szTriggerLeft_12th		= "12th_Axis";
	private const string c_szTriggerRight_13th		= "13th_Axis";

	#endregion Constants


	#region Members
	/// <summary>
	/// Flipped only by the polling in Update; while it is false, Update ignores all buttons and
	/// axes.
	/// </summary>
	private bool m_isConnected = false;
	/// <summary>
	/// Starting at 0 makes the first Update poll at once.
	/// </summary>
	private int m_updateCnt = 0;

	/// <summary>
	/// Only Axis0, Axis1, Axis7 and Axis8 are ever processed; other entries keep their default.
	/// </summary>
	private eJoyStickAxisState[] m_AxisList = new eJoyStickAxisState[ (int)RRInput.eAxis.MaxAxises ];
	#endregion Members

	#region C&D
	/// <summary>
	/// Each processed axis starts at AXIS_UNDEFINE rather than the default AXIS_UP, which
	/// GetAxisKeyUp would report as a release before any press.
	/// </summary>
	public RRControllerHIDJoystick()
	{
		// AXIS_UNDEFINE로 초기화하지 않으면 앱 구동후 메인조이스틱 컨트롤키가 먹통이되는 문제점 있음.
		m_AxisList[(int)RRInput.eAxis.Axis0]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis1]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis7]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis8]		= eJoyStickAxisState.AXIS_UNDEFINE;
	}
	#endregion C&D


	// ====================================================================================================
	// PUBLIC METHODS
	// ====================================================================================================
	/// <summary>
	/// Simple check to see if any joystick is connected to the phone.
	/// </summary>
	static public bool IsJoystickConnected()
	{
		return (Input.GetJoystickNames().Length > 0);
	}

	// ====================================================================================================
	// Override Function from RRControllerBase
	// ====================================================================================================

	// Name for debugging controller
	override public string Name()
	{
		return Type().ToString();
	}

	override public bool IsAvailable()
	{
		return m_isConnected;
	}
	
	override public bool IsUIDependant()
	{
		return false;
	}

	override public eControllerType Type()
	{
		return eControllerType.HID;	
	}

	override public bool HasActivity()
	{
		// Reports no activity while disconnected. Otherwise activity means any action pressed this
		// frame or any axis beyond 0.25.
		return ( IsAvailable() && ( HasKeyActivity() || HasAxisActivity() ) );
	}

	override public void Update()
	{
		// Checked before the connection test, so Escape raises OnDeviceBack even with no pad;
		// Escape is also mapped to Action13.
		if(Input.GetKeyUp(KeyCode.Escape))
			OnDeviceBack();

		if( --m_updateCnt <= 0 )
		{
			m_updateCnt = m_updateTotalCnt;

			string[] jName = Input.GetJoystickNames();

			// Connection changes only when the name list flips between empty and non-empty.
			// RRInput switches to this type before OnActive fires, and on disconnect it is asked
			// to use another controller.
			if( m_isConnected == false && jName != null && jName.Length > 0 )	// Check if the joystick is connected
			{
				m_isConnected = true;
				RRInput.Instance.SetController( Type() );

				// Mark this as Active.
				OnActive();
			}
			else if( m_isConnected == true && jName != null && jName.Length == 0 )   // Check if the joystick is Disconnected
			{
				m_isConnected = false;
				RRInput.Instance.SetAnotherController( Type() );
			}
		}

		// If the joystick is not connected, don't check. OPTIMIZATION
		if( !m_isConnected )
			return;

		// Check BUTTON PRESSES.
		if( GetKeyUp( RRInput.eKey.Action0 ) )
		{
			// OK fires on release of Action0: buttons 0, 5 or 7, or the Axis8 trigger falling back
			// to about zero after a hold.
			OnOk();
		}
		else if( GetKeyUp( RRInput.eKey.Action1 ) )
		{
			// Cancel uses Action1 (buttons 1, 4, 6 or the Axis7 trigger) and is skipped when OK
			// fired in the same frame.
			OnCancel();
		}
		
		if ( GetKeyUp( RRInput.eKey.Action7 ) )
		{
			// Start fires when Return or Pause is released.
			OnStart();
		}
		else if ( GetKeyUp( RRInput.eKey.Action6 ) )
		{

		}

		// Axis input
		ProcessAxisInput(RRInput.eAxis.Axis0, GetAxis(RRInput.eAxis.Axis0));
		ProcessAxisInput(RRInput.eAxis.Axis1, GetAxis(RRInput.eAxis.Axis1));
		ProcessAxisInput(RRInput.eAxis.Axis7, GetAxis(RRInput.eAxis.Axis7));
		ProcessAxisInput(RRInput.eAxis.Axis8, GetAxis(RRInput.eAxis.Axis8));
		
		// Only Axis0 and Axis1 navigate, and only on the frame their state becomes AXIS_DOWN, so a
		// held stick gives one event. For example, values -0.3, -0.6, -0.9 fire Left only on the
		// -0.6 frame.
		if( GetAxisKeyDown( RRInput.eAxis.Axis0 ) && GetAxis( RRInput.eAxis.Axis0 ) < -0.5f )
		{
			// LEFT
			OnNavigationChange( RRInput.eInputNavigation.Left );
			
		}
		else if( GetAxisKeyDown( RRInput.eAxis.Axis0 ) && GetAxis( RRInput.eAxis.Axis0 ) > 0.5f )
		{
			// RIGHT
			OnNavigationChange( RRInput.eInputNavigation.Right );
		}
		
		// A positive Axis1 is Up. Because the D-pad term is negated in GetAxis, a 6th_Axis reading
		// of -1 with a centred stick gives Axis1 = 1, which fires Up.
		if( GetAxisKeyDown( RRInput.eAxis.Axis1 ) && GetAxis( RRInput.eAxis.Axis1 ) > 0.5f )
		{
			// UP
			OnNavigationChange( RRInput.eInputNavigation.Up );
			
		}
		else if( GetAxisKeyDown( RRInput.eAxis.Axis1 ) && GetAxis( RRInput.eAxis.Axis1 ) < -0.5f )
		{
			// DOWN
			OnNavigationChange( RRInput.eInputNavigation.Down );
		}
	}

	override public bool GetKey( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		// Each action is true while any mapped input is held. The Axis8 trigger counts only in
		// AXIS_HOLD, so not on its first pressed frame.
		case RRInput.eKey.Action0	:	return ( Input.GetKey( c_szAccelerate ) || Input.GetKey( c_szAccelerateRB ) || Input.GetKey( c_szAccelerateRT ) || GetAxisKey(RRInput.eAxis.Axis8));
		case RRInput.eKey.Action2	:	return Input.GetKey( c_szReverse );
		case RRInput.eKey.Action3	:	return Input.GetKey( c_szChangeCam );
		case RRInput.eKey.Action1	:   return ( Input.GetKey( c_szEbrake ) || Input.GetKey( c_szEbrakeLB ) || Input.GetKey( c_szHandBrakeLT ) || GetAxisKey(RRInput.eAxis.Axis7));
		// Pause satisfies both Action6 and Action7.
		case RRInput.eKey.Action6	:	return Input.GetKey( KeyCode.Pause ); // Select
		case RRInput.eKey.Action7	:	return ( Input.GetKey( KeyCode.Pause ) || Input.GetKey( KeyCode.Return ) ); // Start
		case RRInput.eKey.Action13	:	return ( Input.GetKey( KeyCode.Escape ) );
		}
		
		return false;
	}
	
	override public bool GetKeyUp( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		// Trigger parts are true only on the one frame the state machine sets AXIS_UP.
		case RRInput.eKey.Action0	:	return ( Input.GetKeyUp( c_szAccelerate ) || Input.GetKeyUp( c_szAccelerateRB ) || Input.GetKeyUp( c_szAccelerateRT ) || GetAxisKeyUp(RRInput.eAxis.Axis8));
		case RRInput.eKey.Action2	:	return Input.GetKeyUp( c_szReverse );
		case RRInput.eKey.Action3	:	return Input.GetKeyUp( c_szChangeCam );
		case RRInput.eKey.Action1	:   return ( Input.GetKeyUp( c_szEbrake ) || Input.GetKeyUp( c_szEbrakeLB ) || Input.GetKeyUp( c_szHandBrakeLT ) || GetAxisKeyUp(RRInput.eAxis.Axis7));
		case RRInput.eKey.Action6	:	return Input.GetKeyUp( KeyCode.Pause ); // Select
		case RRInput.eKey.Action7	:	return ( Input.GetKeyUp( KeyCode.Return ) || Input.GetKeyUp( KeyCode.Pause ) ); // Start
		case RRInput.eKey.Action13	:	return ( Input.GetKeyUp( KeyCode.Escape ) );
		}
		
		return false;
	}
	
	override public bool GetKeyDown( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		// Trigger parts are true only on the frame an axis first passes 0.5 in magnitude.
		case RRInput.eKey.Action0	:	return ( Input.GetKeyDown( c_szAccelerate ) || Input.GetKeyDown( c_szAccelerateRB ) || Input.GetKeyDown( c_szAccelerateRT ) || GetAxisKeyDown(RRInput.eAxis.Axis8));
		case RRInput.eKey.Action2	:	return Input.GetKeyDown( c_szReverse );
		case RRInput.eKey.Action3	:	return Input.GetKeyDown( c_szChangeCam );
		case RRInput.eKey.Action1	:   return ( Input.GetKeyDown( c_szEbrake ) || Input.GetKeyDown( c_szEbrakeLB ) || Input.GetKeyDown( c_szHandBrakeLT ) || GetAxisKeyDown(RRInput.eAxis.Axis7));
		case RRInput.eKey.Action6	:	return Input.GetKeyDown( KeyCode.Pause ); // Select
		case RRInput.eKey.Action7	:	return ( Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown( KeyCode.Pause ) ); // Start
		case RRInput.eKey.Action13	:	return ( Input.GetKeyDown( KeyCode.Escape ) );
		}
		
		return false;
	}
	
	override public float GetAxis( RRInput.eAxis nAxis )
	{
		switch( nAxis )
		{
			case RRInput.eAxis.Axis0:
				float left = Input.GetAxis(c_szUpperLeftAxisHor) + Input.GetAxis(c_szDpadAxisHor);
				return Mathf.Clamp(left, -1.0f, 1.0f);
			case RRInput.eAxis.Axis1:
				// Multiplication binds first, so only the D-pad term is negated: Vertical 0.2 with
				// 6th_Axis 1 gives 0.2 - 1 = -0.8.
				float right = Input.GetAxis(c_szUpperLeftAxisVert) + Input.GetAxis(c_szDpadAxisVert) * -1.0f; //Inverted for Moga
				return Mathf.Clamp(right, -1.0f, 1.0f);
			case RRInput.eAxis.Axis7:
				// Trigger sums are clamped to -1..1, not 0..1. ProcessAxisInput uses the absolute
				// value, so a reading of -0.8 counts as pressed just as 0.8 does.
				float leftTrigger = Input.GetAxis(c_szTriggerLeft_7th) + Input.GetAxis(c_szTriggerRight_13th);
				return Mathf.Clamp(leftTrigger, -1.0f, 1.0f);
			case RRInput.eAxis.Axis8:
				float rightTrigger = Input.GetAxis(c_szTriggerRight_8th) + Input.GetAxis(c_szTriggerLeft_12th);
				return Mathf.Clamp(rightTrigger, -1.0f, 1.0f);
		}
		
		return base.GetAxis(nAxis);
	}

	// TRIGGERS'n'AXES
	private bool GetAxisKey( RRInput.eAxis axis )
	{
		// These three read the state left by the latest ProcessAxisInput call and never change it.
		if ( m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD )
			return true;
		return false;
	}
	
	private bool GetAxisKeyDown( RRInput.eAxis axis )
	{
		if ( m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_DOWN )
			return true;
		return false;
	}
	
	private bool GetAxisKeyUp( RRInput.eAxis axis )
	{
		if ( m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_UP )
			return true;
		return false;
	}
	
	/// <summary>
	/// Per-axis press detector with 0.5 as the threshold. UNDEFINE becomes DOWN when the magnitude
	/// is above 0.5, DOWN becomes HOLD if it stays above, HOLD becomes UP when the value is about
	/// zero, and anything else resets to UNDEFINE. Values 0.9, 0.9, 0.9, 0, 0 give DOWN, HOLD,
	/// HOLD, UP, UNDEFINE.
	/// </summary>
	private void ProcessAxisInput( RRInput.eAxis axis, float value )
	{
		if ( Mathf.Abs( value ) > 0.5f && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_DOWN )
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_HOLD;
		}
		else if ( Mathf.Abs( value ) > 0.5f && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_UNDEFINE )
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_DOWN;
		}
		else if ( Mathf.Approximately( value, 0.0f ) && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD )
		{
			// A partial release, from HOLD to 0.3 for example, misses this branch and falls to
			// UNDEFINE, so no UP frame is seen.
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_UP;
		}
		else if ( m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD && Mathf.Abs( value ) > 0.5f )
		{
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_HOLD;
		}
		else
			m_AxisList[(int)axis] = eJoyStickAxisState.AXIS_UNDEFINE;
	}

	// TRIGGERS'n'AXES


}
