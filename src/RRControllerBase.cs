using UnityEngine;

// Contains the delegate for all events.
public abstract class RRControllerBase
{
	#region Enums
	/// <summary>
	/// Kind of device behind a controller. RRInput finds controllers by it, and Name() prints it.
	/// </summary>
	public enum eControllerType
	{
		Keyboard,
		Joystick,
		HID,
		MogaAndroid,
		Xperia
	}
	#endregion Enums

	#region Constants
	/// <summary>
	/// Axis magnitude that must be exceeded, in either direction, for HasAxisActivity to report
	/// activity.
	/// </summary>
	private const float RRINPUT_MIN_AXIS_FOR_ACTIVITY	= 0.25f;
	
	protected const float RRINPUT_NAVIGATE_DELAY = 0.1f;
	#endregion Constants

	#region Events
	// Define Events for Controllers.
	public delegate void RRControllerEvent();
	public delegate void RRControllerNavEvent( RRInput.eInputNavigation nDirection );
	public delegate void RRControllerBoolEvent( bool nBool );
	
	// Event to trigger when the Controller presses Button 0
	public event RRControllerEvent onOk;		

	// Event to trigger when the Controller presses Button 1
	public event RRControllerEvent onCancel;	

	// Event to trigger when the Controller presses Button X
	public event RRControllerEvent onStart;		

	// On Select
	public event RRControllerEvent onSelect;	

	// Event to trigger when this controller had activity, and it is now Active
	public event RRControllerEvent onActive;	
	
	// Event to trigger when this controller was Active, and it is now Inactive
	public event RRControllerEvent onInactive;	

	public event RRControllerEvent onDeviceMenu;

	public event RRControllerEvent onDeviceBack;
	
	// Event to trigger when this controller presses and directional input
	public event RRControllerNavEvent onNavigation;

	public event RRControllerBoolEvent onFocusChange;

	#endregion Events
	
	#region Static Data
	// Static data that is available to all classes that derive from this one.
	// Contains the default Unity3D names for the buttons and Axes.
	protected static string[] arDefaultActionNames = new string[14]{ "joystick button 0", 
																"joystick button 1", 
																"joystick button 2", 
																"joystick button 3", 
																"joystick button 4", 
																"joystick button 5", 
																"joystick button 6", 
																"joystick button 7", 
																"joystick button 8", 
																"joystick button 9", 
																"joystick button 10", 
																"joystick button 11", 
																"joystick button 12", 
																"joystick button 13"};
	
	
	/// <summary>
	/// Indexed by eAxis value. Empty entries make the base GetAxis return 0 without querying Unity.
	/// </summary>
	protected static string[] arDefaultAxisNames = new string[10]{ "Horizontal", 
																"Vertical", 
																string.Empty, 
																string.Empty, 
																string.Empty, 
																"DPadHorizontal", 
																"DPadVertical", 
																string.Empty, 
																string.Empty, 
																"DPadAccel"};
	#endregion Data
	
	#region Members
	// Members
	
	// Time of the last navigation command.
	protected float m_fLastNavigateTime;
	
	// Does this device have activity?
	protected bool m_hadActivity;

	#endregion Members
	
	// ====================================================================================================
	// PUBLIC METHODS
	// ====================================================================================================
	
	#region C&D
	protected RRControllerBase() 
	{ 
	}
	#endregion C&D
	
	public virtual void Update() {}
	
	// BUTTONS
	public virtual bool GetKey( RRInput.eKey nKey ) 
	{ 
		// Make sure this Key has a name.
		if( arDefaultActionNames[ (int)nKey ].Equals( string.Empty ) )
			return false;
		
		return Input.GetKey( arDefaultActionNames[ (int)nKey ] );
	}
	
	public virtual bool GetKeyUp( RRInput.eKey nKey ) 
	{ 
		// Make sure this Key has a name.
		if( arDefaultActionNames[ (int)nKey ].Equals( string.Empty ) )
			return false;
		
		return Input.GetKeyUp( arDefaultActionNames[ (int)nKey ] );
	}
	
	public virtual bool GetKeyDown( RRInput.eKey nKey ) 
	{	
		// Make sure this Key has a name.
		if( arDefaultActionNames[ (int)nKey ].Equals( string.Empty ) )
			return false;
		
		return Input.GetKeyDown( arDefaultActionNames[ (int)nKey ] );
	}
	
	// TRIGGERS'n'AXES
	public virtual float GetAxis( RRInput.eAxis nAxis ) 
	{ 
		// Make sure this Axis has a name.
		if( arDefaultAxisNames[ (int)nAxis ].Equals( string.Empty ) )
			return 0.0f;
		
		return Input.GetAxis( arDefaultAxisNames[ (int)nAxis ] );
	}

	public virtual	bool	HasActivity()
	{
		return HasKeyActivity() || HasAxisActivity();
	}

	public virtual bool HasAxisActivity()
	{
		for ( int axisIdx = 0; axisIdx < (int)RRInput.eAxis.MaxAxises; ++axisIdx )
		{
			// This goes through the virtual GetAxis, so subclasses' summed and clamped values are
			// what get tested.
			if ( Mathf.Abs( GetAxis( ( RRInput.eAxis )axisIdx ) ) > RRINPUT_MIN_AXIS_FOR_ACTIVITY ) 
				return true;
		}
		
		return false;
	}

	public virtual bool HadActivity()
	{
		return m_hadActivity;
	}

	public virtual void SetActivityState( bool value )
	{
		m_hadActivity = value;
	}

	public virtual bool HasKeyActivity()
	{
		// Only GetKeyDown is tested, so a key that has been held since an earlier frame does not
		// count as activity.
		for ( int iCurrentKey = 0; iCurrentKey < (int)RRInput.eKey.MaxKeys; ++iCurrentKey )
		{
			// If any key it's down, stop checking.
			if ( GetKeyDown( (RRInput.eKey)iCurrentKey ) ) 
				return true;
		}
		
		return false;
	}
	
	public abstract string 	Name();
	public abstract bool 	IsAvailable();
	public abstract bool	IsUIDependant();

	public abstract eControllerType Type();

	#region Input Triggers
	// Resets the timer for allowing new navigation commands to be triggered.
	protected void ResetNavigationTimer()
	{
		// Setting the time to 0 makes the next navigation look long past any delay measured from
		// m_fLastNavigateTime.
		m_fLastNavigateTime = 0.0f;
	}
						
	protected void OnOk()
	{				
		// Raising an event with no subscriber is a no-op.
		if( onOk != null )
		{
			onOk();
		}
	}
				
	protected void OnCancel()
	{		
		if( onCancel != null )
		{
			onCancel();
		}
	}
				
	protected void OnStart()
	{				
		if( onStart != null )
		{
			onStart();
		}
	}
				
	protected void OnSelect()
	{				
		if( onSelect != null )
		{
			onSelect();
		}
	}
				
	protected void OnActive()
	{				
		if( onActive != null )
		{
			onActive();
		}
	}
				
	protected void OnInactive()
	{	
		if( onInactive != null )
		{
			onInactive();
		}
	}

    protected void OnDeviceMenu()
    {
        if(onDeviceMenu != null)
        {
            onDeviceMenu();
        }
    }

    protected void OnDeviceBack()
    {
        if(onDeviceBack != null)
        {
            onDeviceBack();
        }
    }

	protected void OnFocusChange( bool focusState )
	{
		if( onFocusChange != null )
		{
			onFocusChange(focusState);
		}
	}
	
	protected void OnNavigationChange( RRInput.eInputNavigation nDirection )
	{		
		if( onNavigation != null )
		{
			// The timestamp is taken after the handlers run, and only when someone is subscribed,
			// so unheard navigation does not start a delay.
			onNavigation( nDirection );
			m_fLastNavigateTime = Time.time;
		}
	}
	#endregion Input Triggers
}
