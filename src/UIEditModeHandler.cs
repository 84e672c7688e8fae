/*
 * Positions, mirrors, fades and lets the player drag the six driving HUD controls that sit under
 * this component's object: ebrake, gas pedal, reverse arrow, two throttle bars and steering.
 * InitializeEditMode must run first. A per-device initializer finds the child objects and records
 * hardcoded default local positions, then InitializeUI places each control from its saved
 * PlayerPrefs position or that default, builds hit rects and applies left or right mirroring.
 * While uiEditState is set, Update routes mouse or first-touch input through SetButtonTouched and
 * UpdateButtonPos, which move the picked control and save its position at once. The reset and
 * hand-swap methods rewrite the saved positions, then call InitializeUI so the HUD is rebuilt from
 * what was stored.
 */
using UnityEngine;

public class UIEditModeHandler : MonoBehaviour {
    /// <summary>
    /// Static handle to the most recently initialised handler. It stays null until
    /// InitializeEditMode runs and is overwritten if another instance initialises after this one.
    /// </summary>
    public static UIEditModeHandler INSTANCE = null;
    private const int EDGE_RESTRICTION = 100;
    /// <summary>
    /// Name of the control being dragged. SetButtonTouched chooses it on a press and
    /// UpdateButtonPos reads it each frame; "none" matches no branch there, so nothing moves until
    /// a press lands inside a rect.
    /// </summary>
    private string touchedButton = "none";
	/// <summary>
	/// Last pointer position in screen pixels, from the mouse or from touch 0. SetButtonTouched
	/// tests it against the hit rects, and UpdateButtonPos converts it to a world point.
	/// </summary>
	private Vector3 inputPos;
	/// <summary>
	/// Root under which the HUD controls are searched by name; every device initializer sets it to
	/// this component's own GameObject.
	/// </summary>
	private GameObject UI_ELEMENTS_GO;
	
	public bool isTouched;
	
	//data BTN
	public UIBTN_INFO ebreakBtnInfo;
	/// <summary>
	/// Like ebreakBtnInfo above, each info holds the control's UIStateToggleBtn, a UIProgressBar
	/// for the two throttles only, the per-device default local position and the hit rect that is
	/// rebuilt whenever the control moves.
	/// </summary>
	public UIBTN_INFO gaspedalBtnInfo;
	public UIBTN_INFO gaspedalRevBtnInfo;
	public UIBTN_INFO throttleABtnInfo;
	public UIBTN_INFO throttleBBtnInfo;
	public UIBTN_INFO steeringBtnInfo;
	
	
	/// <summary>
	/// Root objects of the six controls. Position, z depth and scale are set on these, while the
	/// info fields point at the sprites inside them.
	/// </summary>
	private GameObject ebreakBtnObject;
	private GameObject gaspedalBtnObject;
	private GameObject gaspedalRevBtnObject;
	private GameObject throttleABtnObject;
	private GameObject throttleBBtnObject;
	private GameObject steeringBtnObject;
	
	/// <summary>
	/// When true, Update handles drag input every frame and InitializeUI finishes with SetFrontUI.
	/// InitializeUI reads it as it runs, so it has to be set before that call to take effect.
	/// </summary>
	public bool uiEditState;
	
	private float THROTTLE_LEFT_Y_OFFSET;
	
	/// <summary>
	/// The device branch has to run before InitializeUI and SetOpacity, because both dereference
	/// the objects and infos that the initializers create. UI types that match no branch fall back
	/// to the iPhone defaults.
	/// </summary>
	public void InitializeEditMode()
    {
        INSTANCE = this;
        // iPhone and Retina share one set of default positions.
        if (CONST.GAME_UI == UIType.UIIphone ||
            CONST.GAME_UI == UIType.UIRetina)
        {
            InitializeUIIphone();
        }
        else if (CONST.GAME_UI == UIType.UIIphone5)
        {
            InitializeUIIphone5();
        }
        else if (CONST.GAME_UI == UIType.UIIpad ||
                 CONST.GAME_UI == UIType.UIIpadRetina)
        {
            InitializeUIIpad();
        }
        else if (CONST.GAME_UI == UIType.UIAndroidTablet ||
                 CONST.GAME_UI == UIType.UIAndroidClassic ||
                 CONST.GAME_UI == UIType.UIMetro)
        {
            InitializeUIAndroid();
        }
        else
        {
            InitializeUIIphone(); //defaults to iphone ui.
        }
        Debug.Log(CONST.GAME_UI);

        // InitializeUI reads the saved positions, so anything written beforehand by RemoveHandData
        // or the layout methods takes effect here.
        InitializeUI();
        SetOpacity(GAME_SETTINGS.HUDOpcacity);
    }
	
	/// <summary>
	/// Looks up each control's root by name under this object, then its sprite as a direct child
	/// through Transform.FindChild; a missing child makes the chained GetComponent call throw.
	/// These defaults are the right-hand layout, and the left layout is produced by negating x.
	/// </summary>
	private void InitializeUIIphone()
	{
		UI_ELEMENTS_GO = gameObject;
		ebreakBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_EBRAKE");
		ebreakBtnInfo = new UIBTN_INFO();
		ebreakBtnInfo.element = ebreakBtnObject.transform.FindChild("EBRAKE").GetComponent<UIStateToggleBtn>();
		// Worked example: in the left layout, DefaultTiltLayout places this ebrake at (13.02958,
		// -7.951964, 0), with x negated.
		ebreakBtnInfo.defaultPos = new Vector3(-13.02958f, -7.951964f, 0f);
		
		gaspedalBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL");
		gaspedalBtnInfo = new UIBTN_INFO();
		gaspedalBtnInfo.element = (gaspedalBtnObject.transform.FindChild("GASPEDAL").GetComponent<UIStateToggleBtn>());
		gaspedalBtnInfo.defaultPos = new Vector3(13.07908f, -7.373943f, 0f);
		
		gaspedalRevBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL_REVERSE_ARROW");
		gaspedalRevBtnInfo = new UIBTN_INFO();
		gaspedalRevBtnInfo.element = (gaspedalRevBtnObject.transform.FindChild("GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>());
		gaspedalRevBtnInfo.defaultPos = new Vector3(9.62361f,-7.794208f,0f);
		
		throttleABtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_A");
		throttleABtnInfo = new UIBTN_INFO();
		// Each throttle keeps two components, the reverse-arrow toggle and the progress bar. Both
		// are searched with GameUtil.FindChildByName rather than FindChild.
		throttleABtnInfo.element = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLE_REVERSE_ARROW_A").GetComponent<UIStateToggleBtn>());
		throttleABtnInfo.pbelement = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLEBAR_A").GetComponent<UIProgressBar>());
		throttleABtnInfo.defaultPos = new Vector3(13.05369f,-1.385984f,0f);
		
		throttleBBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_B");
		throttleBBtnInfo = new UIBTN_INFO();
		throttleBBtnInfo.element = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLE_REVERSE_ARROW_B").GetComponent<UIStateToggleBtn>());
		throttleBBtnInfo.pbelement = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLEBAR_B").GetComponent<UIProgressBar>());
		throttleBBtnInfo.defaultPos = new Vector3(12.83696f,-1.801549f,0f);
		
		steeringBtnObject =GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_STEERING");
		steeringBtnInfo = new UIBTN_INFO();
        steeringBtnInfo.element = (steeringBtnObject.transform.FindChild("STEERING").GetComponent<UIStateToggleBtn>());
		// The steering default sits at x 0, so the layouts that mirror by negating x leave it
		// where it is.
		steeringBtnInfo.defaultPos = new Vector3(0,-5.567276f,0f);
	}
	
	/// <summary>
	/// Same lookups as the iPhone version with wider x defaults, for example the ebrake at
	/// -15.77585 instead of -13.02958. Most y values are the same.
	/// </summary>
	private void InitializeUIIphone5()
	{
		UI_ELEMENTS_GO = gameObject;
		
		ebreakBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_EBRAKE");
		ebreakBtnInfo = new UIBTN_INFO();
		ebreakBtnInfo.element = ebreakBtnObject.transform.FindChild("EBRAKE").GetComponent<UIStateToggleBtn>();
		ebreakBtnInfo.defaultPos = new Vector3(-15.77585f, -7.951964f, 0f);
		
		gaspedalBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL");
		gaspedalBtnInfo = new UIBTN_INFO();
		gaspedalBtnInfo.element = (gaspedalBtnObject.transform.FindChild("GASPEDAL").GetComponent<UIStateToggleBtn>());
		gaspedalBtnInfo.defaultPos = new Vector3(15.72839f,-7.373943f,0f);
		
		gaspedalRevBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL_REVERSE_ARROW");
		gaspedalRevBtnInfo = new UIBTN_INFO();
		gaspedalRevBtnInfo.element = (gaspedalRevBtnObject.transform.FindChild("GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>());
		gaspedalRevBtnInfo.defaultPos = new Vector3(12.27292f, -7.794208f, 0f);
		
		throttleABtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_A");
		throttleABtnInfo = new UIBTN_INFO();
		throttleABtnInfo.element = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLE_REVERSE_ARROW_A").GetComponent<UIStateToggleBtn>());
		throttleABtnInfo.pbelement = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLEBAR_A").GetComponent<UIProgressBar>());
		throttleABtnInfo.defaultPos = new Vector3(15.703f,-1.385984f,0f);
		
		throttleBBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_B");
		throttleBBtnInfo = new UIBTN_INFO();
		throttleBBtnInfo.element = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLE_REVERSE_ARROW_B").GetComponent<UIStateToggleBtn>());
		throttleBBtnInfo.pbelement = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLEBAR_B").GetComponent<UIProgressBar>());
		throttleBBtnInfo.defaultPos = new Vector3(15.97019f,-1.620082f,0f);
		
		
		steeringBtnObject =GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_STEERING");
		steeringBtnInfo = new UIBTN_INFO();
        steeringBtnInfo.element = (steeringBtnObject.transform.FindChild("STEERING").GetComponent<UIStateToggleBtn>());
		steeringBtnInfo.defaultPos = new Vector3(0,-5.567276f,0f);

        if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left)
        {
            
        }
	}
	
	/// <summary>
	/// The iPad defaults sit lower. The throttles are near y -4.24 instead of about -1.4 to -1.8,
	/// and the steering is at y -5.
	/// </summary>
	private void InitializeUIIpad()
	{
		UI_ELEMENTS_GO = gameObject;
		
		ebreakBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_EBRAKE");
		ebreakBtnInfo = new UIBTN_INFO();
		ebreakBtnInfo.element = ebreakBtnObject.transform.FindChild("EBRAKE").GetComponent<UIStateToggleBtn>();
		ebreakBtnInfo.defaultPos = new Vector3(-12.01704f, -8.633652f, 0f);
		
		gaspedalBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL");
		gaspedalBtnInfo = new UIBTN_INFO();
		gaspedalBtnInfo.element = (gaspedalBtnObject.transform.FindChild("GASPEDAL").GetComponent<UIStateToggleBtn>());
		gaspedalBtnInfo.defaultPos = new Vector3(12.01795f, -8.239578f,0f);
		
		gaspedalRevBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL_REVERSE_ARROW");
		gaspedalRevBtnInfo = new UIBTN_INFO();
		gaspedalRevBtnInfo.element = (gaspedalRevBtnObject.transform.FindChild("GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>());
		gaspedalRevBtnInfo.defaultPos = new Vector3(9.211572f, -8.501504f, 0f);
		
		throttleABtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_A");
		throttleABtnInfo = new UIBTN_INFO();
		throttleABtnInfo.element = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLE_REVERSE_ARROW_A").GetComponent<UIStateToggleBtn>());
		throttleABtnInfo.pbelement = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLEBAR_A").GetComponent<UIProgressBar>());
		throttleABtnInfo.defaultPos = new Vector3(12.05945f, -4.242447f, 0f);
		
		throttleBBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_B");
		throttleBBtnInfo = new UIBTN_INFO();
		throttleBBtnInfo.element = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLE_REVERSE_ARROW_B").GetComponent<UIStateToggleBtn>());
		throttleBBtnInfo.pbelement = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLEBAR_B").GetComponent<UIProgressBar>());
		throttleBBtnInfo.defaultPos = new Vector3(12.0769f, -4.28105f, 0f);
		
		steeringBtnObject =GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_STEERING");
		steeringBtnInfo = new UIBTN_INFO();
        steeringBtnInfo.element = (steeringBtnObject.transform.FindChild("STEERING").GetComponent<UIStateToggleBtn>());
		steeringBtnInfo.defaultPos = new Vector3(0,-5f,0f);
		
	}
	
	/// <summary>
	/// Android, Android tablet-class and Metro UI types share these defaults. The debug logs write
	/// the chosen path and the ebrake default to the console.
	/// </summary>
	private void InitializeUIAndroid()
	{
		UI_ELEMENTS_GO = gameObject;
        Debug.Log("InitializeUIAndroid");

		ebreakBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_EBRAKE");
		ebreakBtnInfo = new UIBTN_INFO();
		ebreakBtnInfo.element = ebreakBtnObject.transform.FindChild("EBRAKE").GetComponent<UIStateToggleBtn>();
		ebreakBtnInfo.defaultPos = new Vector3(-15.26469f, -8.351919f, 0f);
        Debug.Log(ebreakBtnInfo.defaultPos);
		
		gaspedalBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL");
		gaspedalBtnInfo = new UIBTN_INFO();
		gaspedalBtnInfo.element = (gaspedalBtnObject.transform.FindChild("GASPEDAL").GetComponent<UIStateToggleBtn>());
		gaspedalBtnInfo.defaultPos = new Vector3(15.06437f, -7.582398f, 0f);
		
		gaspedalRevBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_GASPEDAL_REVERSE_ARROW");
		gaspedalRevBtnInfo = new UIBTN_INFO();
		gaspedalRevBtnInfo.element = (gaspedalRevBtnObject.transform.FindChild("GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>());
		gaspedalRevBtnInfo.defaultPos = new Vector3(11.2183f, -7.99893f, 0f);
	    // On a device that RREtcetera.isTablet reports as a tablet, the two pedal controls move
	    // outward and down. For example, the gas pedal goes from (15.06437, -7.582398) to (15.63,
	    // -8.42).
	    if (RREtcetera.isTablet())
	    {
	        gaspedalBtnInfo.defaultPos = new Vector3(15.63f, -8.42f, 0f);
	        gaspedalRevBtnInfo.defaultPos = new Vector3(12.9f, -8.66f, 0f);
	    }
		
		
		throttleABtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_A");
		throttleABtnInfo = new UIBTN_INFO();
		throttleABtnInfo.element = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLE_REVERSE_ARROW_A").GetComponent<UIStateToggleBtn>());
		throttleABtnInfo.pbelement = (GameUtil.FindChildByName(throttleABtnObject,"THROTTLEBAR_A").GetComponent<UIProgressBar>());
		throttleABtnInfo.defaultPos = new Vector3(15.1718f, -1.552034f, 0f);
		
		throttleBBtnObject = GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_THROTTLEBAR_B");
		throttleBBtnInfo = new UIBTN_INFO();
		throttleBBtnInfo.element = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLE_REVERSE_ARROW_B").GetComponent<UIStateToggleBtn>());
		throttleBBtnInfo.pbelement = (GameUtil.FindChildByName(throttleBBtnObject,"THROTTLEBAR_B").GetComponent<UIProgressBar>());
		throttleBBtnInfo.defaultPos = new Vector3(15.36119f, -1.691974f, 0f);
		
		
		steeringBtnObject =GameUtil.FindChildByName(UI_ELEMENTS_GO,"HUD_STEERING");
		steeringBtnInfo = new UIBTN_INFO();
        steeringBtnInfo.element = (steeringBtnObject.transform.FindChild("STEERING").GetComponent<UIStateToggleBtn>());
		steeringBtnInfo.defaultPos = new Vector3(0f, -4.471629f, 0f);
	}
	
	/// <summary>
	/// Drag editing is polled once per frame, and only while uiEditState is true.
	/// </summary>
	private void Update()
	{
		if (uiEditState)
		{
			UpdateUIForEditMode();	
		}
	}
	
	/// <summary>
	/// Sets every control's local z back to 0 and keeps x and y; this is the counterpart of
	/// SetFrontUI.
	/// </summary>
	public void SetBackUI()
	{
		ebreakBtnObject.transform.localPosition = new Vector3(ebreakBtnObject.transform.localPosition.x,ebreakBtnObject.transform.localPosition.y,0);
		gaspedalBtnObject.transform.localPosition = new Vector3(gaspedalBtnObject.transform.localPosition.x,gaspedalBtnObject.transform.localPosition.y,0);
		gaspedalRevBtnObject.transform.localPosition = new Vector3(gaspedalRevBtnObject.transform.localPosition.x,gaspedalRevBtnObject.transform.localPosition.y,0);
		throttleABtnObject.transform.localPosition = new Vector3(throttleABtnObject.transform.localPosition.x,throttleABtnObject.transform.localPosition.y,0);
		throttleBBtnObject.transform.localPosition = new Vector3(throttleBBtnObject.transform.localPosition.x,throttleBBtnObject.transform.localPosition.y,0);
		steeringBtnObject.transform.localPosition = new Vector3(steeringBtnObject.transform.localPosition.x,steeringBtnObject.transform.localPosition.y,0);	
	}
	
	/// <summary>
	/// Moves all six controls to local z -9 and keeps x and y. InitializeUI calls it in edit mode
	/// after placing the controls, whose saved and default positions carry z 0.
	/// </summary>
	public void SetFrontUI()
	{
		ebreakBtnObject.transform.localPosition = new Vector3(ebreakBtnObject.transform.localPosition.x,ebreakBtnObject.transform.localPosition.y,-9f);
		gaspedalBtnObject.transform.localPosition = new Vector3(gaspedalBtnObject.transform.localPosition.x,gaspedalBtnObject.transform.localPosition.y,-9f);
		gaspedalRevBtnObject.transform.localPosition = new Vector3(gaspedalRevBtnObject.transform.localPosition.x,gaspedalRevBtnObject.transform.localPosition.y,-9f);
		throttleABtnObject.transform.localPosition = new Vector3(throttleABtnObject.transform.localPosition.x,throttleABtnObject.transform.localPosition.y,-9f);
		throttleBBtnObject.transform.localPosition = new Vector3(throttleBBtnObject.transform.localPosition.x,throttleBBtnObject.transform.localPosition.y,-9f);
		steeringBtnObject.transform.localPosition = new Vector3(steeringBtnObject.transform.localPosition.x,steeringBtnObject.transform.localPosition.y,-9f);		
	}
	
	
	
	/// <summary>
	/// Rebuilds the whole HUD from stored state in this order: position, then hit rect, then scale
	/// and throttle sprite offsets, then edit-mode depth. Rects are taken from transform.position
	/// after the local position is set, so placement has to come first.
	/// </summary>
	public void InitializeUI()
	{
		
		// A saved vector equal to Vector3.zero counts as no saved position. A key holding (0,0,0),
		// which RemoveHandData writes, gives the ebrake its device default, such as (-13.02958,
		// -7.951964, 0) on iPhone. A key holding (9.5, -7.9, 0) is used as it is.
		ebreakBtnObject.transform.localPosition =  GetUIData(CONST.KEY_EBREAK_BUTTON) == Vector3.zero ? ebreakBtnInfo.defaultPos : GetUIData(CONST.KEY_EBREAK_BUTTON);
		
		gaspedalBtnObject.transform.localPosition = GetUIData(CONST.KEY_GASPEDAL_BUTTON) == Vector3.zero ? gaspedalBtnInfo.defaultPos : GetUIData(CONST.KEY_GASPEDAL_BUTTON);
		
		
		gaspedalRevBtnObject.transform.localPosition = GetUIData(CONST.KEY_GASPEDALREV_BUTTON) == Vector3.zero ? gaspedalRevBtnInfo.defaultPos : GetUIData(CONST.KEY_GASPEDALREV_BUTTON);
		
		throttleABtnObject.transform.localPosition = GetUIData(CONST.KEY_THROTTLEA_BUTTON) == Vector3.zero ? throttleABtnInfo.defaultPos : GetUIData(CONST.KEY_THROTTLEA_BUTTON);
		
		throttleBBtnObject.transform.localPosition = GetUIData(CONST.KEY_THROTTLEB_BUTTON) == Vector3.zero ? throttleBBtnInfo.defaultPos : GetUIData(CONST.KEY_THROTTLEB_BUTTON);
		
		steeringBtnObject.transform.localPosition = GetUIData(CONST.KEY_STEERING_BUTTON) == Vector3.zero ? steeringBtnInfo.defaultPos : GetUIData(CONST.KEY_STEERING_BUTTON);
		
		
		// Each rect is built around the control's world position from its sprite's width and
		// height. SetButtonTouched tests these rects against raw screen coordinates.
		ebreakBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(ebreakBtnObject.transform.position,ebreakBtnInfo.element.width, ebreakBtnInfo.element.height,1,1,null);
		gaspedalBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(gaspedalBtnObject.transform.position,gaspedalBtnInfo.element.width,gaspedalBtnInfo.element.height,1,1,null);
		gaspedalRevBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(gaspedalRevBtnObject.transform.position,gaspedalRevBtnInfo.element.width,gaspedalRevBtnInfo.element.height,1,1,null);
		
		// Throttle A's rect adds the arrow's width to the bar's height and uses the bar's width
		// plus its height for the other side. Throttle B's rect uses only the bar's height and
		// width, passed in that swapped order.
		throttleABtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(throttleABtnObject.transform.position,throttleABtnInfo.pbelement.height + throttleABtnInfo.element.width,throttleABtnInfo.pbelement.width + throttleABtnInfo.pbelement.height,1,1,null);
		
		throttleBBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(throttleBBtnObject.transform.position,throttleBBtnInfo.pbelement.height,throttleBBtnInfo.pbelement.width,1,1,null);
		
		steeringBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(steeringBtnObject.transform.position,steeringBtnInfo.element.width,steeringBtnInfo.element.height,1,1,null);
		
		// The right layout sets scale 1 on five controls. The left layout flips x scale to -1 so
		// those sprites face the other way. Steering is not rescaled in either branch.
		if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right)
		{
			ebreakBtnObject.transform.localScale = new Vector3(1,1,1);
			gaspedalBtnObject.transform.localScale = (new Vector3(1,1,1));
			gaspedalRevBtnObject.transform.localScale = (new Vector3(1,1,1));
			throttleABtnObject.transform.localScale = (new Vector3(1,1,1));
			throttleBBtnObject.transform.localScale = (new Vector3(1,1,1));

            if (CONST.GAME_UI != UIType.UIIpad || CONST.GAME_UI != UIType.UIIpadRetina)
            {
                // Offset 0 here, compared with -0.5 and -0.65 in the left-layout branch below.
                AdjustThrottle(throttleABtnObject, 0f);
                AdjustThrottle(throttleBBtnObject, 0f);
            }
		}
		else
		{
			ebreakBtnObject.transform.localScale = new Vector3(-1,1,1);	
			gaspedalBtnObject.transform.localScale = (new Vector3(-1,1,1));
			gaspedalRevBtnObject.transform.localScale = (new Vector3(-1,1,1));

		    // iPad throttles are only mirrored. On other devices they are also scaled to 0.93 in
		    // y, and their sprites are shifted by -0.5 for A and -0.65 for B.
		    if (CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina)
		    {
		        throttleABtnObject.transform.localScale = (new Vector3(-1, 1, 1));
		        throttleBBtnObject.transform.localScale = (new Vector3(-1, 1, 1));
		        
		    }
		    else
		    {
                throttleABtnObject.transform.localScale = (new Vector3(-1, .93f, 1));
                throttleBBtnObject.transform.localScale = (new Vector3(-1, .93f, 1));
                AdjustThrottle(throttleABtnObject, -0.5f);
                AdjustThrottle(throttleBBtnObject, -0.65f);
		    }
			
		}

        if (uiEditState)
        {
            SetFrontUI();
        }
	}

    /// <summary>
    /// Shifts sprites inside one throttle control. Every SpriteRoot under the arrow child gets an
    /// offset along y, and every SpriteRoot under the bar root gets one along x, both by the same
    /// amount. Example: -0.5 gives the arrow sprites (0, -0.5, 0) and the bar sprites (-0.5, 0, 0).
    /// </summary>
    private void AdjustThrottle(GameObject throttleGo, float offset)
    {
        GameObject arrow = GameUtil.FindChildByName(throttleGo, "THROTTLE_REVERSE_ARROW");
        GameObject bar = GameUtil.FindChildByName(throttleGo, "THROTTLEBAR_ROOT");
        SpriteRoot[] bgElements = arrow.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot element in bgElements)
        {
            element.SetOffset(new Vector3(0f, offset, 0f));            
        }
        bgElements = bar.GetComponentsInChildren<SpriteRoot>();
        foreach (SpriteRoot element in bgElements)
        {
            element.SetOffset(new Vector3(offset, 0, 0f));
        }
    }
	
	/// <summary>
	/// Virtual-wheel steering gets DefaultSteeringLayout, and any other steering type gets the tilt
	/// layout. Both save all six positions, and InitializeUI then reads them back, so the save has
	/// to happen before that call.
	/// </summary>
	public void ResetToDefaultHandPosition()
	{
		
		if (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel)	
		{
			DefaultSteeringLayout();	
		}
		else
		{
			DefaultTiltLayout();
		}
		 
		InitializeUI();	
			
	}
	
	/// <summary>
	/// Swaps hands by negating each control's local x and setting z to 0. Example: in edit mode an
	/// ebrake at (-13.02958, -7.951964, -9) becomes (13.02958, -7.951964, 0). The scale mirroring
	/// that InitializeUI applies still follows GAME_SETTINGS.HUDLayout, which this method leaves
	/// unchanged.
	/// </summary>
	public void ChangeHandPosition()
	{		
		ebreakBtnObject.transform.localPosition = new Vector3(-ebreakBtnObject.transform.localPosition.x,ebreakBtnObject.transform.localPosition.y,0);
		
		gaspedalBtnObject.transform.localPosition = new Vector3(-gaspedalBtnObject.transform.localPosition.x,gaspedalBtnObject.transform.localPosition.y,0);
		
		gaspedalRevBtnObject.transform.localPosition = new Vector3(-gaspedalRevBtnObject.transform.localPosition.x,gaspedalRevBtnObject.transform.localPosition.y,0);
		
		throttleABtnObject.transform.localPosition = new Vector3(-throttleABtnObject.transform.localPosition.x,throttleABtnObject.transform.localPosition.y,0);
		
		throttleBBtnObject.transform.localPosition = new Vector3(-throttleBBtnObject.transform.localPosition.x,throttleBBtnObject.transform.localPosition.y,0);
		
		steeringBtnObject.transform.localPosition = new Vector3(-steeringBtnObject.transform.localPosition.x,steeringBtnObject.transform.localPosition.y,0);
		
		if (CONST.GAME_UI == UIType.UIIphone5)
		{
		}
		
		//save to player prefs
		
		SaveUIData(CONST.KEY_EBREAK_BUTTON,ebreakBtnObject.transform.localPosition);
		// The three pedal-side controls and the steering are saved from their own flipped
		// positions.
		SaveUIData(CONST.KEY_GASPEDAL_BUTTON,gaspedalBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_GASPEDALREV_BUTTON,gaspedalRevBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_STEERING_BUTTON,steeringBtnObject.transform.localPosition);
		
		// Only the active throttle style's position is saved, and it is written to both throttle
		// keys. After InitializeUI the inactive bar therefore also sits at the active bar's
		// flipped position.
		if (GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_a)
		{
			SaveUIData(CONST.KEY_THROTTLEA_BUTTON,throttleABtnObject.transform.localPosition);
			SaveUIData(CONST.KEY_THROTTLEB_BUTTON,throttleABtnObject.transform.localPosition);
		}
		else
		{
			SaveUIData(CONST.KEY_THROTTLEA_BUTTON,throttleBBtnObject.transform.localPosition);
			SaveUIData(CONST.KEY_THROTTLEB_BUTTON,throttleBBtnObject.transform.localPosition);
		}
		
		// Re-reading the positions just saved also rebuilds the hit rects at the new x, reapplies
		// scale and, in edit mode, restores the front depth.
		InitializeUI();		
	}
	
	/// <summary>
	/// The macOS and Windows editors and the macOS player read the left mouse button. Every other
	/// platform reads only the first touch, so extra fingers are ignored. A press locks UIManager
	/// input and picks a control, holding moves it each frame, and a release clears the pick and
	/// unlocks.
	/// </summary>
	public void UpdateUIForEditMode()
	{
		if (Application.platform == RuntimePlatform.OSXEditor
		    || Application.platform == RuntimePlatform.OSXPlayer 
		    || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetMouseButtonDown(0))
			{
				// Input is locked on every press, even one that hits no control, and both branches
				// unlock it on release.
				UIManager.instance.LockInput();
				inputPos = Input.mousePosition;
				SetButtonTouched();
				Debug.Log("pause panel lock");
			}
			else if (Input.GetMouseButton(0))
			{
				inputPos = Input.mousePosition;
				UpdateButtonPos();
			}
			else if (Input.GetMouseButtonUp(0))
			{
				touchedButton = "none";
				Debug.Log("pause panel unlock");
				UIManager.instance.UnlockInput(false);
			} 
		}
		else
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					UIManager.instance.LockInput();
					inputPos = Input.GetTouch(0).position;
					SetButtonTouched();
					Debug.Log("pause panel lock");
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
				{
					// Stationary frames also run UpdateButtonPos, so a finger held still keeps
					// re-saving the same position every frame.
					inputPos = Input.GetTouch(0).position;
					UpdateButtonPos();
				}
				else if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					touchedButton = "none";
					Debug.Log("pause panel unlock");
					UIManager.instance.UnlockInput(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Picks the first rect that contains inputPos, in a fixed priority order: ebrake, steering,
	/// gas, reverse, throttle A, throttle B. Steering can only be picked with virtual-wheel
	/// steering, and the pedal and throttle controls only with pedal control (plus the matching
	/// style for the throttles). If no rect matches, touchedButton keeps its value, which after a
	/// release is "none".
	/// </summary>
	public void SetButtonTouched()
	{
		if (ebreakBtnInfo.buttonRect.Contains(inputPos)){
			touchedButton = "ebreak";
		}
		else if (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel && steeringBtnInfo.buttonRect.Contains(inputPos)) {
			touchedButton = "steering";
		}
		else if (GAME_SETTINGS.ControlType == eControlType.pedal && gaspedalBtnInfo.buttonRect.Contains(inputPos)) {
			touchedButton = "gaspedal";
		}
		else if (GAME_SETTINGS.ControlType == eControlType.pedal && gaspedalRevBtnInfo.buttonRect.Contains(inputPos)) {
			touchedButton = "gaspedalRev";
		}
		else if (GAME_SETTINGS.ControlType == eControlType.pedal && GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_a && throttleABtnInfo.buttonRect.Contains(inputPos)) {
			touchedButton = "throttleA";
		}
		else if (GAME_SETTINGS.ControlType == eControlType.pedal && GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_b && throttleBBtnInfo.buttonRect.Contains(inputPos)) {
			touchedButton = "throttleB";
		}
	}
	
	/// <summary>
	/// Moves the picked control to the world point under the pointer, 12 units in front of its
	/// render camera. It saves that point's x and y with z 0 and rebuilds the control's hit rect
	/// there. With "none" nothing happens.
	/// </summary>
	public void UpdateButtonPos()
	{
		if (touchedButton == "ebreak")
		{
			// ScreenToWorldPoint reads the z of 12 as the distance from the camera, so every
			// dragged control lands on the same plane in front of it.
			Vector3 newEbPos = ebreakBtnInfo.element.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			ebreakBtnObject.transform.position = newEbPos;
			
			// z is stored as 0, so a saved position never carries the depth the control is dragged
			// at.
			SaveUIData(CONST.KEY_EBREAK_BUTTON,new Vector3(newEbPos.x,newEbPos.y,0f));
			
			ebreakBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newEbPos,ebreakBtnInfo.element.width, ebreakBtnInfo.element.height,1,1,null);
		}
		else if (touchedButton == "steering")
		{
			Vector3 newStrPos = steeringBtnInfo.element.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			steeringBtnObject.transform.position = newStrPos;
			
			SaveUIData(CONST.KEY_STEERING_BUTTON,new Vector3(newStrPos.x,newStrPos.y,0f));
			
			steeringBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newStrPos,steeringBtnInfo.element.width, steeringBtnInfo.element.height,1,1,null);
		}
		else if (touchedButton == "gaspedal")
		{
			Vector3 newPBpos = gaspedalBtnInfo.element.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			gaspedalBtnObject.transform.position = newPBpos;
			
			SaveUIData(CONST.KEY_GASPEDAL_BUTTON,new Vector3(newPBpos.x,newPBpos.y,0f));
			
			gaspedalBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newPBpos,gaspedalBtnInfo.element.width, gaspedalBtnInfo.element.height,1,1,null);
		}
		else if (touchedButton == "gaspedalRev")
		{
			Vector3 newPBRpos = gaspedalRevBtnInfo.element.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			gaspedalRevBtnObject.transform.position = newPBRpos;
			
			SaveUIData(CONST.KEY_GASPEDALREV_BUTTON,new Vector3(newPBRpos.x,newPBRpos.y,0f));
			
			gaspedalRevBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newPBRpos,gaspedalRevBtnInfo.element.width, gaspedalRevBtnInfo.element.height,1,1,null);
		}
		else if (touchedButton == "throttleA")
		{
			// Throttles convert through their progress bar's camera. A drag of either throttle
			// writes both throttle keys, so switching throttle style keeps the bar in the same
			// place.
			Vector3 newThrA = throttleABtnInfo.pbelement.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			throttleABtnObject.transform.position = newThrA;
			
			SaveUIData(CONST.KEY_THROTTLEA_BUTTON,new Vector3(newThrA.x,newThrA.y,0f));
			SaveUIData(CONST.KEY_THROTTLEB_BUTTON,new Vector3(newThrA.x,newThrA.y,0f));
			
			// After a drag, throttle A's rect is rebuilt from the bar's height and width alone,
			// the same shape throttle B uses.
			throttleABtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newThrA,throttleABtnInfo.pbelement.height,throttleABtnInfo.pbelement.width,1,1,null);
		}
		else if (touchedButton == "throttleB")
		{
			Vector3 newThrB = throttleBBtnInfo.pbelement.renderCamera.ScreenToWorldPoint(new Vector3(inputPos.x,inputPos.y,12f));
			
			throttleBBtnObject.transform.position = newThrB;
			
			SaveUIData(CONST.KEY_THROTTLEA_BUTTON,new Vector3(newThrB.x,newThrB.y,0f));
			SaveUIData(CONST.KEY_THROTTLEB_BUTTON,new Vector3(newThrB.x,newThrB.y,0f));
			
			throttleBBtnInfo.buttonRect = GameUtil.CreateRectAroundUIShape(newThrB,throttleBBtnInfo.pbelement.height,throttleBBtnInfo.pbelement.width,1,1,null);
		}
	}
	
	/// <summary>
	/// Static wrappers over PlayerPrefsExtX, so RemoveHandData and other callers can use them
	/// without an instance. InitializeUI treats a zero vector read back as no saved position.
	/// </summary>
	public static void SaveUIData(string key, Vector3 pos)
	{
		PlayerPrefsExtX.SetVector3(key,pos);
	}
	
	public static Vector3 GetUIData(string key)
	{
		return PlayerPrefsExtX.GetVector3(key);
	}
	
	/// <summary>
	/// Writes Vector3.zero to all six keys, so the next InitializeUI call puts every control at its
	/// device default. Controls already in the scene stay where they are until then.
	/// </summary>
	public static void RemoveHandData()
	{
		SaveUIData(CONST.KEY_EBREAK_BUTTON,Vector3.zero);
		SaveUIData(CONST.KEY_GASPEDAL_BUTTON,Vector3.zero);
		SaveUIData(CONST.KEY_GASPEDALREV_BUTTON,Vector3.zero);
		SaveUIData(CONST.KEY_THROTTLEA_BUTTON,Vector3.zero);
		SaveUIData(CONST.KEY_THROTTLEB_BUTTON,Vector3.zero);
		SaveUIData(CONST.KEY_STEERING_BUTTON,Vector3.zero);
	}
	
	/// <summary>
	/// Maps the opacity setting's integer value n to alpha (n + 1) / 5. Value 0 gives 0.2, value 2
	/// gives 0.6 and value 4 gives 1.0. The same number fills red, green and blue, so lower levels
	/// lower the colour values as well. Both throttle parts get it; steering has only its element.
	/// </summary>
	public void SetOpacity(eOpacitySettings level)
	{
		int tempInt = (int)level + 1;
		
		int totalLevels = 5;
		float alpha = (float)tempInt/(float)totalLevels;
		
		ebreakBtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
		gaspedalBtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
		gaspedalRevBtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
		throttleABtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
		throttleABtnInfo.pbelement.SetColor(new Color(alpha,alpha,alpha,alpha));
		throttleBBtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
		throttleBBtnInfo.pbelement.SetColor(new Color(alpha,alpha,alpha,alpha));
		steeringBtnInfo.element.SetColor(new Color(alpha,alpha,alpha,alpha));
	}
	
	/// <summary>
	/// In the right layout the stored defaults are used as they are. In the left layout each x is
	/// negated and THROTTLE_LEFT_Y_OFFSET is added to both throttle y values. All six results are
	/// then saved.
	/// </summary>
	private void DefaultTiltLayout()
	{
		
		if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right) {
			ebreakBtnObject.transform.localPosition = (ebreakBtnInfo.defaultPos);
			
			gaspedalBtnObject.transform.localPosition = (gaspedalBtnInfo.defaultPos);
		
			gaspedalRevBtnObject.transform.localPosition = (gaspedalRevBtnInfo.defaultPos);
		
			throttleABtnObject.transform.localPosition = (throttleABtnInfo.defaultPos);
		
			throttleBBtnObject.transform.localPosition = (throttleBBtnInfo.defaultPos);
		
			steeringBtnObject.transform.localPosition = (steeringBtnInfo.defaultPos);
		}
		else
		{
			ebreakBtnObject.transform.localPosition = (new Vector3(-ebreakBtnInfo.defaultPos.x,ebreakBtnInfo.defaultPos.y,ebreakBtnInfo.defaultPos.z));
			
			gaspedalBtnObject.transform.localPosition = (new Vector3(-gaspedalBtnInfo.defaultPos.x,gaspedalBtnInfo.defaultPos.y,gaspedalBtnInfo.defaultPos.z));
		
			gaspedalRevBtnObject.transform.localPosition = (new Vector3(-gaspedalRevBtnInfo.defaultPos.x,gaspedalRevBtnInfo.defaultPos.y,gaspedalRevBtnInfo.defaultPos.z));
		
			throttleABtnObject.transform.localPosition = (new Vector3(-throttleABtnInfo.defaultPos.x,throttleABtnInfo.defaultPos.y + THROTTLE_LEFT_Y_OFFSET,throttleABtnInfo.defaultPos.z));
		
			throttleBBtnObject.transform.localPosition = (new Vector3(-throttleBBtnInfo.defaultPos.x,throttleBBtnInfo.defaultPos.y + THROTTLE_LEFT_Y_OFFSET,throttleBBtnInfo.defaultPos.z));
		
			steeringBtnObject.transform.localPosition = (new Vector3(-steeringBtnInfo.defaultPos.x,steeringBtnInfo.defaultPos.y,steeringBtnInfo.defaultPos.z));
		
		}
		//save to player prefs
		
		SaveUIData(CONST.KEY_EBREAK_BUTTON,ebreakBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_GASPEDAL_BUTTON,gaspedalBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_GASPEDALREV_BUTTON,gaspedalRevBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_THROTTLEA_BUTTON,throttleABtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_THROTTLEB_BUTTON,throttleBBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_STEERING_BUTTON,steeringBtnObject.transform.localPosition);
	}
	
	/// <summary>
	/// Per device, sets a fixed ebrake x, whose distance from centre depends on pedal control (7.5
	/// against 5 on iPhone), and fixed steering corners. The other controls take their defaults,
	/// with x negated in the left layout. iPhone, right layout, pedal control puts the ebrake at
	/// (7.5, -7.951964) and the wheel at (-9, -9). A UI type that matches no branch keeps its
	/// positions, but they are still saved.
	/// </summary>
	private void DefaultSteeringLayout()
	{
		if (CONST.GAME_UI == UIType.UIIphone ||
            CONST.GAME_UI == UIType.UIRetina)
		{
			if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right)
			{
				if (GAME_SETTINGS.ControlType == eControlType.pedal)	
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(7.5f, -7.951964f, 0f));	
				}
				else
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(5f, -7.951964f, 0f));	
				}
				gaspedalBtnObject.transform.localPosition = (gaspedalBtnInfo.defaultPos);
				gaspedalRevBtnObject.transform.localPosition = (gaspedalRevBtnInfo.defaultPos);
				throttleABtnObject.transform.localPosition = (throttleABtnInfo.defaultPos);	
				throttleBBtnObject.transform.localPosition = (throttleBBtnInfo.defaultPos);	
				steeringBtnObject.transform.localPosition = (new Vector3(-9f, -9f, 0f));				
			}
			else
			{
				if (GAME_SETTINGS.ControlType == eControlType.pedal)
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(-7.5f, -7.951964f, 0f));				
				}
				else
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(-5f, -7.951964f, 0f));				
				}
			
				gaspedalBtnObject.transform.localPosition = (new Vector3(-gaspedalBtnInfo.defaultPos.x, gaspedalBtnInfo.defaultPos.y,gaspedalBtnInfo.defaultPos.z));			
				gaspedalRevBtnObject.transform.localPosition = (new Vector3(-gaspedalRevBtnInfo.defaultPos.x, gaspedalRevBtnInfo.defaultPos.y, gaspedalRevBtnInfo.defaultPos.z));			
				throttleABtnObject.transform.localPosition = (new Vector3(-throttleABtnInfo.defaultPos.x, throttleABtnInfo.defaultPos.y , throttleABtnInfo.defaultPos.z));			
				throttleBBtnObject.transform.localPosition = (new Vector3(-throttleBBtnInfo.defaultPos.x, throttleBBtnInfo.defaultPos.y , throttleBBtnInfo.defaultPos.z));			
				steeringBtnObject.transform.localPosition = (new Vector3(9f, -9f, 0f));	
			}

		}
		// This is a separate if, so iPhone and Retina types take the first block and then pass
		// through this chain without matching.
		if (CONST.GAME_UI == UIType.UIIphone5) 
		{
			if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right)
			{
				if (GAME_SETTINGS.ControlType == eControlType.pedal)	
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(10.25f, -7.951964f, 0f));	
				}
				else
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(7f, -7.951964f, 0f));	
				}
				gaspedalBtnObject.transform.localPosition = (gaspedalBtnInfo.defaultPos);
				gaspedalRevBtnObject.transform.localPosition = (gaspedalRevBtnInfo.defaultPos);
				throttleABtnObject.transform.localPosition = (throttleABtnInfo.defaultPos);	
				throttleBBtnObject.transform.localPosition = (throttleBBtnInfo.defaultPos);	
				steeringBtnObject.transform.localPosition = (new Vector3(-11.75f, -9f, 0f));				
			}
			else
			{
				if (GAME_SETTINGS.ControlType == eControlType.pedal)
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(-10.25f, -7.951964f, 0f));				
				}
				else
				{
					ebreakBtnObject.transform.localPosition = (new Vector3(-7f, -7.951964f, 0f));				
				}
			
				gaspedalBtnObject.transform.localPosition = (new Vector3(-gaspedalBtnInfo.defaultPos.x, gaspedalBtnInfo.defaultPos.y,gaspedalBtnInfo.defaultPos.z));			
				gaspedalRevBtnObject.transform.localPosition = (new Vector3(-gaspedalRevBtnInfo.defaultPos.x, gaspedalRevBtnInfo.defaultPos.y, gaspedalRevBtnInfo.defaultPos.z));			
				throttleABtnObject.transform.localPosition = (new Vector3(-throttleABtnInfo.defaultPos.x, throttleABtnInfo.defaultPos.y , throttleABtnInfo.defaultPos.z));			
				throttleBBtnObject.transform.localPosition = (new Vector3(-throttleBBtnInfo.defaultPos.x, throttleBBtnInfo.defaultPos.y , throttleBBtnInfo.defaultPos.z));			
				steeringBtnObject.transform.localPosition = (new Vector3(11.75f, -9f, 0f));	
			}
		}//end if
			else if (CONST.GAME_UI == UIType.UIIpad ||
                     CONST.GAME_UI == UIType.UIIpadRetina)
			{
				if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right)
				{
					if (GAME_SETTINGS.ControlType == eControlType.pedal)	
					{
						ebreakBtnObject.transform.localPosition = (new Vector3(8.6f, -8.633652f, 0f));	
					}
					else
					{
						ebreakBtnObject.transform.localPosition = (new Vector3(5.65f, -8.633652f, 0f));	
					}
					gaspedalBtnObject.transform.localPosition = (gaspedalBtnInfo.defaultPos);
					gaspedalRevBtnObject.transform.localPosition = (gaspedalRevBtnInfo.defaultPos);
					throttleABtnObject.transform.localPosition = (throttleABtnInfo.defaultPos);	
					throttleBBtnObject.transform.localPosition = (throttleBBtnInfo.defaultPos);	
					steeringBtnObject.transform.localPosition = (new Vector3(-9.2f, -9.3f, 0f));
				
				}
				else
				{
					if (GAME_SETTINGS.ControlType == eControlType.pedal)
					{
						ebreakBtnObject.transform.localPosition = (new Vector3(-8.6f, -8.633652f, 0f));				
					}
					else
					{
						ebreakBtnObject.transform.localPosition = (new Vector3(-5.65f, -8.633652f, 0f));				
					}
				
					gaspedalBtnObject.transform.localPosition = (new Vector3(-gaspedalBtnInfo.defaultPos.x, gaspedalBtnInfo.defaultPos.y,gaspedalBtnInfo.defaultPos.z));			
					gaspedalRevBtnObject.transform.localPosition = (new Vector3(-gaspedalRevBtnInfo.defaultPos.x, gaspedalRevBtnInfo.defaultPos.y, gaspedalRevBtnInfo.defaultPos.z));			
					throttleABtnObject.transform.localPosition = (new Vector3(-throttleABtnInfo.defaultPos.x, throttleABtnInfo.defaultPos.y , throttleABtnInfo.defaultPos.z));			
					throttleBBtnObject.transform.localPosition = (new Vector3(-throttleBBtnInfo.defaultPos.x, throttleBBtnInfo.defaultPos.y , throttleBBtnInfo.defaultPos.z));			
					steeringBtnObject.transform.localPosition = (new Vector3(9.2f, -9.3f, 0f));	
				
				}//end else
			}//end if
        else if (CONST.GAME_UI == UIType.UIAndroidTablet
        || CONST.GAME_UI == UIType.UIAndroidClassic 
        || CONST.GAME_UI == UIType.UIMetro)
			{
                    Debug.Log("DefaultSteeringLayout");
					if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_right)
					{
						if (GAME_SETTINGS.ControlType == eControlType.pedal)	
						{
							ebreakBtnObject.transform.localPosition = (new Vector3(8.5f, -8.351919f, 0f));	
						}
						else
						{
							ebreakBtnObject.transform.localPosition = (new Vector3(6.3f, -8.351919f, 0f));	
						}
						gaspedalBtnObject.transform.localPosition = (gaspedalBtnInfo.defaultPos);
						gaspedalRevBtnObject.transform.localPosition = (gaspedalRevBtnInfo.defaultPos);
						throttleABtnObject.transform.localPosition = (throttleABtnInfo.defaultPos);	
						throttleBBtnObject.transform.localPosition = (throttleBBtnInfo.defaultPos);	
						steeringBtnObject.transform.localPosition = (new Vector3(-11f, -9f, 0f));
					
					}
					else
					{
						if (GAME_SETTINGS.ControlType == eControlType.pedal)
						{
							ebreakBtnObject.transform.localPosition = (new Vector3(-8.5f, -8.351919f, 0f));				
						}
						else
						{
							ebreakBtnObject.transform.localPosition = (new Vector3(-6.3f, -8.351919f, 0f));				
						}
					
						gaspedalBtnObject.transform.localPosition = (new Vector3(-gaspedalBtnInfo.defaultPos.x, gaspedalBtnInfo.defaultPos.y,gaspedalBtnInfo.defaultPos.z));			
						gaspedalRevBtnObject.transform.localPosition = (new Vector3(-gaspedalRevBtnInfo.defaultPos.x, gaspedalRevBtnInfo.defaultPos.y, gaspedalRevBtnInfo.defaultPos.z));			
						throttleABtnObject.transform.localPosition = (new Vector3(-throttleABtnInfo.defaultPos.x, throttleABtnInfo.defaultPos.y , throttleABtnInfo.defaultPos.z));			
						throttleBBtnObject.transform.localPosition = (new Vector3(-throttleBBtnInfo.defaultPos.x, throttleBBtnInfo.defaultPos.y , throttleBBtnInfo.defaultPos.z));			
						steeringBtnObject.transform.localPosition = (new Vector3(11f, -9f, 0f));	
					
					}//end else
				}//end if
		
		
		// These saves let InitializeUI, which ResetToDefaultHandPosition calls right after,
		// reproduce the positions just set.
		SaveUIData(CONST.KEY_EBREAK_BUTTON,ebreakBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_GASPEDAL_BUTTON,gaspedalBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_GASPEDALREV_BUTTON,gaspedalRevBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_THROTTLEA_BUTTON,throttleABtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_THROTTLEB_BUTTON,throttleBBtnObject.transform.localPosition);
		SaveUIData(CONST.KEY_STEERING_BUTTON,steeringBtnObject.transform.localPosition);
	}
}
