/*
 * Turns a gamepad read through Unity's Input class into the RRControllerBase interface, reported
 * as the Joystick type. Update must run once per frame. Every 120 calls it polls the joystick name
 * list and tells RRInput.Instance when a pad appears or disappears. While a pad is connected, it
 * raises OK, cancel, start, back and navigation events. Button queries merge several physical
 * buttons into one action, and GetAxis adds the stick and D-pad together and reads the triggers.
 * Per-axis press states in m_AxisList, changed only by Update, let stick and trigger movement act
 * as key down, hold and release.
 */
using UnityEngine;
using System;

/// <summary>
/// Only Update changes the connection flag and the axis states, so every key and axis-state query
/// reflects the most recent Update call.
/// </summary>
public class RRControllerAmazon : RRControllerBase
{
	#region SubClass
	/// <summary>
	/// Phases of an analog axis treated as a button; ProcessAxisInput drives the transitions.
	/// AXIS_UP is the first member, so it is the default value of every new array entry.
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

	/// <summary>
	/// Number of Update calls between polls of the joystick name list; at 60 calls a second, that
	/// is one poll every two seconds.
	/// </summary>
	private const int m_updateTotalCnt = 120;

	// Button Mapping
	private const string c_szAccelerate		         = "joystick button 0";	    // KeyCode.JoystickButton0
	private const string c_szReverse 		         = "joystick button 2";	    // KeyCode.JoystickButton2
	private const string c_szChangeCam		         = "joystick button 3";	    // KeyCode.JoystickButton3
	private const string c_szEbrake			         = "joystick button 1";	    // KeyCode.JoystickButton1
	private const string c_szEbrakeLB                = "joystick button 4";     // KeyCode.JoystickButton4
	private const string c_szAccelerateRB            = "joystick button 5";     // KeyCode.JoystickButton5
	private const string c_szPause		             = "joystick button 7";	    // KeyCode.JoystickButton7
	
	private const string c_szChangeCam2		         = "joystick button 6";     // KeyCode.JoystickButton6
	private const string c_szAccelerateLTmb	         = "joystick button 8";	    // KeyCode.JoystickButton8
	private const string c_szReverseRTmb			 = "joystick button 9";	    // KeyCode.JoystickButton9

	/// <summary>
	/// Unity Input Manager axis names: GetAxis builds Axis0 from the two horizontals and Axis1 from
	/// the two verticals.
	/// </summary>
	private const string c_szUpperLeftAxisHor        = "Horizontal";
	private const string c_szUpperLeftAxisVert       = "Vertical";
	private const string c_szDpadAxisHor			 = "Horizontal3";
	private const string c_szDpadAxisVert			 = "Vertical3";
	private const string c_szLeftTrigger			 = "AmazonLeftTrigger";
	private const string c_szRightTrigger			 = "AmazonRightTrigger";

	#endregion Constants


	#region Members
	/// <summary>
	/// Set and cleared only by the polling in Update; IsAvailable returns it, and while it is false
	/// Update ignores all buttons and axes.
	/// </summary>
	private bool m_isConnected = false;
	/// <summary>
	/// Starts at 0, so the first Update decrements it to -1 and polls at once instead of waiting
	/// 120 calls.
	/// </summary>
	private int m_updateCnt = 0;

	/// <summary>
	/// One state per RRInput axis, indexed by the axis's int value; only the six axes passed to
	/// ProcessAxisInput ever change.
	/// </summary>
	private eJoyStickAxisState[] m_AxisList = new eJoyStickAxisState[ (int)RRInput.eAxis.MaxAxises ];
	#endregion Members

	#region C&D
	public RRControllerAmazon()
	{
		// A new entry holds AXIS_UP, which GetAxisKeyUp would read as a release; starting at
		// AXIS_UNDEFINE means no axis reports an edge before its first real press.
		m_AxisList[(int)RRInput.eAxis.Axis0]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis4]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis1]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis5]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis6]		= eJoyStickAxisState.AXIS_UNDEFINE;
		m_AxisList[(int)RRInput.eAxis.Axis7]		= eJoyStickAxisState.AXIS_UNDEFINE;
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
		// Asks Unity directly and does not read or change the polled m_isConnected flag.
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
		return eControllerType.Joystick;	
	}

	override public bool HasActivity()
	{
		// A disconnected pad reports no activity. Otherwise activity means any action pressed this
		// frame or any axis beyond 0.25.
		return ( IsAvailable() && ( HasKeyActivity() || HasAxisActivity() ) );
	}

	override public void Update()
	{
		// Checked before the connection test, so Escape raises OnDeviceBack even with no pad
		// connected.
		if(Input.GetKeyUp(KeyCode.Escape))
			OnDeviceBack();

		if( --m_updateCnt <= 0 )
		{
			m_updateCnt = m_updateTotalCnt;

			string[] jName = Input.GetJoystickNames();

			// State flips only when the list changes between empty and non-empty: connecting needs
			// at least one name, and disconnecting needs an empty, non-null list.
			if( m_isConnected == false && jName != null && jName.Length > 0 )	// Check if the joystick is connected
			{

				m_isConnected = true;
				// RRInput switches to this controller type before the OnActive event fires.
				RRInput.Instance.SetController( Type() );

				// Mark this as Active.
				OnActive();
			}
			else if( m_isConnected == true && jName != null && jName.Length == 0 )   // Check if the joystick is Disconnected
			{
				m_isConnected = false;
				// On disconnect, RRInput is asked to fall back to another controller; no inactive
				// event is raised here.
				RRInput.Instance.SetAnotherController( Type() );
			}
		}

		// If the joystick is not connected, don't check. OPTIMIZATION
		if( !m_isConnected )
			return;

		// Check BUTTON PRESSES.
		if( GetKeyUp( RRInput.eKey.Action9 ) || Input.GetKeyUp( c_szAccelerate ) )
		{
			// OK fires on the frame button 0 is released.
			OnOk();
		}
		else if( Input.GetKeyUp( c_szEbrake ) )
		{
			// This is an else branch, so cancel is skipped in a frame where OK also fired.
			OnCancel();
		}
		
		if ( GetKeyUp( RRInput.eKey.Action13 ) || Input.GetKeyUp( KeyCode.Menu ) )
		{
			// Start fires on release of button 7, through Action13, or of the Menu key.
			OnStart();
		}
		else if ( GetKeyUp( RRInput.eKey.Action0 ) )
		{

		}

		// Axis input
		ProcessAxisInput(RRInput.eAxis.Axis0, GetAxis(RRInput.eAxis.Axis0));
		ProcessAxisInput(RRInput.eAxis.Axis1, GetAxis(RRInput.eAxis.Axis1));
		ProcessAxisInput(RRInput.eAxis.Axis4, GetAxis(RRInput.eAxis.Axis4));
		ProcessAxisInput(RRInput.eAxis.Axis5, GetAxis(RRInput.eAxis.Axis5));
		ProcessAxisInput(RRInput.eAxis.Axis6, GetAxis(RRInput.eAxis.Axis6));
		ProcessAxisInput(RRInput.eAxis.Axis7, GetAxis(RRInput.eAxis.Axis7));
		
		// All six axis states are already updated for this frame, and GetAxisKeyDown is true only
		// on the frame an axis first passes 0.5. Holding the stick therefore gives one event per
		// push: Axis0 values -0.2, -0.7, -0.9 fire Left only on the -0.7 frame. Left is tested
		// before Right, and the vertical test is separate, so a diagonal can fire two events.
		if( ( GetAxisKeyDown( RRInput.eAxis.Axis0 ) && GetAxis( RRInput.eAxis.Axis0 ) < -0.5f ) || ( GetAxisKeyDown( RRInput.eAxis.Axis4 ) && GetAxis( RRInput.eAxis.Axis4 ) < -0.5f ) )
		{
			// LEFT
			OnNavigationChange( RRInput.eInputNavigation.Left );
			
		}
		else if( ( GetAxisKeyDown( RRInput.eAxis.Axis0 ) && GetAxis( RRInput.eAxis.Axis0 ) > 0.5f ) || ( GetAxisKeyDown( RRInput.eAxis.Axis4 ) && GetAxis( RRInput.eAxis.Axis4 ) > 0.5f ) )
		{
			// RIGHT
			OnNavigationChange( RRInput.eInputNavigation.Right );
		}
		
		// A positive Axis1 means Up. Axis5 reads the right trigger clamped to 0..1, so pressing
		// that trigger past half fires Up and can never pass the Down test.
		if( ( GetAxisKeyDown( RRInput.eAxis.Axis1 ) && GetAxis( RRInput.eAxis.Axis1 ) > 0.5f ) || ( GetAxisKeyDown( RRInput.eAxis.Axis5 ) && GetAxis( RRInput.eAxis.Axis5 ) > 0.5f ) )
		{
			// UP
			OnNavigationChange( RRInput.eInputNavigation.Up );
			
		}
		else if( ( GetAxisKeyDown( RRInput.eAxis.Axis1 ) && GetAxis( RRInput.eAxis.Axis1 ) < -0.5f ) || ( GetAxisKeyDown( RRInput.eAxis.Axis5 ) && GetAxis( RRInput.eAxis.Axis5 ) < -0.5f ) )
		{
			// DOWN
			OnNavigationChange( RRInput.eInputNavigation.Down );
		}

	}

	/// <summary>
	/// Each action is true while any of its mapped buttons is held. Actions not listed return false
	/// rather than using the base button table.
	/// </summary>
	override public bool GetKey( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		case RRInput.eKey.Action0	:	return ( Input.GetKey( c_szAccelerate ) || Input.GetKey( c_szAccelerateRB ) || Input.GetKey( c_szAccelerateLTmb ) );
		case RRInput.eKey.Action2	:	return ( Input.GetKey( c_szReverse ) || Input.GetKey( c_szReverseRTmb ) );
		case RRInput.eKey.Action3	:	return ( Input.GetKey( c_szChangeCam ) || Input.GetKey( c_szChangeCam2 ) );
		// The left trigger counts only in AXIS_HOLD, so GetKey misses the first frame of a trigger
		// press; GetKeyDown reports that frame instead.
		case RRInput.eKey.Action1	:   return ( Input.GetKey( c_szEbrake ) || Input.GetKey( c_szEbrakeLB ) || GetAxisKey(RRInput.eAxis.Axis6));
		case RRInput.eKey.Action13	:	return ( Input.GetKey( c_szPause ) );
		}
		
		return false;
	}
	
	override public bool GetKeyUp( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		case RRInput.eKey.Action0	:	return ( Input.GetKeyUp( c_szAccelerate ) || Input.GetKeyUp( c_szAccelerateRB ) || Input.GetKeyUp( c_szAccelerateLTmb ) );
		case RRInput.eKey.Action2	:	return ( Input.GetKeyUp( c_szReverse ) || Input.GetKeyUp( c_szReverseRTmb ) );
		case RRInput.eKey.Action3	:	return ( Input.GetKeyUp( c_szChangeCam ) || Input.GetKeyUp( c_szChangeCam2 ) );
		// The trigger part is true only on the single frame ProcessAxisInput sets AXIS_UP, which
		// needs the trigger back near zero after a hold.
		case RRInput.eKey.Action1	:   return ( Input.GetKeyUp( c_szEbrake ) || Input.GetKeyUp( c_szEbrakeLB ) || GetAxisKeyUp(RRInput.eAxis.Axis6));
		case RRInput.eKey.Action13	:	return ( Input.GetKeyUp( c_szPause ) );
		}
		
		return false;
	}
	
	override public bool GetKeyDown( RRInput.eKey nKey )
	{
		switch( nKey )
		{
		case RRInput.eKey.Action0	:	return ( Input.GetKeyDown( c_szAccelerate ) || Input.GetKeyDown( c_szAccelerateRB ) || Input.GetKeyDown( c_szAccelerateLTmb ) );
		case RRInput.eKey.Action2	:	return ( Input.GetKeyDown( c_szReverse ) || Input.GetKeyDown( c_szReverseRTmb ) );
		case RRInput.eKey.Action3	:	return ( Input.GetKeyDown( c_szChangeCam ) || Input.GetKeyDown( c_szChangeCam2 ) );
		// The trigger part is true only on the frame the trigger first passes 0.5.
		case RRInput.eKey.Action1	:   return ( Input.GetKeyDown( c_szEbrake ) || Input.GetKeyDown( c_szEbrakeLB ) || GetAxisKeyDown(RRInput.eAxis.Axis6));
		case RRInput.eKey.Action13	:	return ( Input.GetKeyDown( c_szPause ) );
		}
		
		return false;
	}
	
	override public float GetAxis( RRInput.eAxis nAxis )
	{
		switch( nAxis )
		{
		case RRInput.eAxis.Axis0:
			// The stick and D-pad are added, then clamped, so a stick reading of 0.8 with a D-pad
			// reading of 1 gives 1.8, which is returned as 1.
			float left = Input.GetAxis( c_szUpperLeftAxisHor ) + Input.GetAxis( c_szDpadAxisHor );
			return Mathf.Clamp(left, -1.0f, 1.0f);
		case RRInput.eAxis.Axis1:
			float right = Input.GetAxis( c_szUpperLeftAxisVert ) + Input.GetAxis( c_szDpadAxisVert );
			return Mathf.Clamp(right, -1.0f, 1.0f);
		case RRInput.eAxis.Axis6:
			// Triggers are clamped to 0..1, so a negative reading returns 0. Axis7 and Axis5 both
			// return the right trigger.
			float leftTrigger = Input.GetAxis( c_szLeftTrigger );
			return Mathf.Clamp(leftTrigger, 0, 1.0f);
		case RRInput.eAxis.Axis7:
		case RRInput.eAxis.Axis5:
			float rightTrigger = Input.GetAxis( c_szRightTrigger );
			return Mathf.Clamp(rightTrigger, 0, 1.0f);
		}
		
		return base.GetAxis(nAxis);
	}

	// TRIGGERS'n'AXES
	private bool GetAxisKey( RRInput.eAxis axis )
	{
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
	/// is above 0.5, DOWN becomes HOLD if it stays above, HOLD becomes UP once the value is about
	/// zero, and any other case resets to UNDEFINE. Values 0.9, 0.9, 0, 0 give DOWN, HOLD, UP,
	/// UNDEFINE, so DOWN and UP each last one call.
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
		else if ( Mathf.Approximately( value, 0 ) && m_AxisList[(int)axis] == eJoyStickAxisState.AXIS_HOLD )
		{
			// A release is seen only as a drop to about zero from HOLD. Falling from HOLD to 0.3,
			// or letting go right after the DOWN frame, ends in the final branch with no UP frame.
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
