/*
 * Runs the vehicle selection screen. The player browses cars and each car's parts (body kit stage,
 * wheels, window tint, spoiler) on a rotating 3D model, buys locked items, and takes and shares
 * screenshots. Initialize finds the UI objects, picks camera and swipe settings for the device,
 * and wires the buttons and gamepad navigation; InitialSimulation then picks the car and enters a
 * selection state. SyncSelectionState is the hub: it sets m_CurrentState, sets the tabs, and calls
 * a SwitchTo* method, whose Change* method rebuilds or re-skins the car, saves unlocked choices
 * and refreshes lock and price text. Purchases go OnPurchase, popup, OnPurchaseConfirm, and the
 * static PendingInfo keeps the preview across a trip to the shop. Update collects swipe input and
 * LateUpdate turns it into car rotation and camera placement.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using RRPlugin;
using RRMediation;

public class RRVehicleSelectController : UIBase
{
	/// <summary>
	/// Root of the common layer. PlayCameraWideInAnimation deactivates it, together with
	/// m_ButtonLayerGO, while the screenshot layer is shown, and PlayMainUIWideInAnimation
	/// activates both again.
	/// </summary>
	GameObject m_commonGO;		// UI_COMMON_LAYER
	GameObject m_ButtonLayerGO;
	
	/// <summary>
	/// Holds the ACCEL, BRAKE, HANDLING and SPEED groups that ConfigStats caches and SyncStatsBar
	/// fills.
	/// </summary>
	GameObject m_panelsGO;    // Car stas UI
	
	GameObject m_TextLayerGO;

	GameObject m_BackGO;	
	/// <summary>
	/// Continue and Purchase share the bottom-bar slot. SyncLockState hides them with opposite
	/// flags, so exactly one of the two is shown after each sync.
	/// </summary>
	GameObject m_ContinueGO;	
	GameObject m_PurchaseGO;
	
	/// <summary>
	/// Parent of the car model, its mirrored copy and the tarp. LateUpdate spins its transform, and
	/// iTween turns it to fixed angles for the wheel and spoiler views.
	/// </summary>
	GameObject m_carHolder;
	GameObject m_3dCamGO;
	
	/// <summary>
	/// The "UIScreenShot" layer, which holds the back, capture and share buttons and the share
	/// popup used in CameraShots mode.
	/// </summary>
	GameObject m_cameraLayer;
	
	GameObject m_shareBtn;
	
	GameObject m_cameraGO;
	
	GameObject m_colorGO;
	GameObject m_upgradeGO;
	
	/// <summary>
	/// Lens flare objects are created at the end of Initialize and moved onto the headlight objects
	/// by UpdateLensflares every LateUpdate.
	/// </summary>
	GameObject m_lensflareL;
	GameObject m_lensflareR;
	GameObject m_headlightL;
	GameObject m_headlightR;
	
	/// <summary>
	/// OnPreloadDone sets its CurrentIndex to the car index.
	/// </summary>
	IndexToFOV m_3dCamFov;
	
	/// <summary>
	/// Category tabs. SyncSelectionState sets the current category's tab to "ON" and every other
	/// tab to "OFF".
	/// </summary>
	UIStateToggleBtn m_VehicleBTN;
	UIStateToggleBtn m_StageBTN;
	UIStateToggleBtn m_WheelBTN;
	UIStateToggleBtn m_WindowBTN;
	UIStateToggleBtn m_SpoilerBTN;
	
	/// <summary>
	/// When true, SwitchToVehicleSelection and AnimateUI slide the bottom bar, stats panel and side
	/// buttons in from xOffSet. SyncSelectionState clears it after every state change.
	/// </summary>
	bool m_IsFirstPass;
	/// <summary>
	/// True while the local share popup is open. Update ignores touches for swiping while it is
	/// set.
	/// </summary>
	bool m_IsPopupActive = false;
	bool m_isPostingScreenshot = false;
	/// <summary>
	/// Set to false on Android TV. The camera button then stays inactive, and ConfigButtons builds
	/// a navigation graph without it.
	/// </summary>
	bool m_hasCameraBtn = true;
	
	/// <summary>
	/// Number of choices in the current category, used as the modulus for the Prev/Next wrap: 21
	/// cars, 4 stages, wheel count + 1, the window color count, or 4 spoilers.
	/// </summary>
	int m_totalItem;
	
	/// <summary>
	/// Current index in each category. UpdateItems seeds the stage, wheel, spoiler and window
	/// indices from the working costume.
	/// </summary>
	int m_CarIndex;
	int m_StageIndex;
	int m_WheelIndex;
	int m_SpoilerIndex;
	int m_WindowIndex;

	/// <summary>
	/// Last index actually applied to the model. Each Change* method rebuilds or re-skins only when
	/// the index differs. Starting at NaN (-1) means the first comparison always differs.
	/// </summary>
	int m_PrevCarIndex = NaN;
	int m_PrevStageIndex = NaN;
	int m_PrevWheelIndex = NaN;
	int m_PrevSpoilerIndex = NaN;
	int m_PrevWindowIndex = NaN;
	
	/// <summary>
	/// Item keys of the current car's four stages and four spoilers. UpdateItems fills them from
	/// m_CarIndex, and the Is*Locked checks and m_selectedItem index into them.
	/// </summary>
	eItemKeys[] m_StageItemList = new eItemKeys[4];
	eItemKeys[] m_SpoilerItemList = new eItemKeys[4];
	
	/// <summary>
	/// Sentinel for "nothing applied yet"; it is never a valid index because the category indices
	/// wrap into 0..m_totalItem-1.
	/// </summary>
	static int NaN = -1;
	
	static int FLASH_MEM_COUNT = 3;
	
	/// <summary>
	/// Local rotations the car holder is tweened to when entering the wheel view and the spoiler
	/// view; car_vulture has its own spoiler angle.
	/// </summary>
	static Vector3 CAR_WHEEL_ROT = new Vector3(0, 215f, 0);
	static Vector3 CAR_SPOILER_ROT = new Vector3(0, 322.43f, 0);
	static Vector3 CAR_SPOILER_VULTURE_ROT = new Vector3(0, 209.3f, 0);
	
	/// <summary>
	/// Shown car and its copy. CreateNewCar makes the copy with a local y-scale of -1 and its light
	/// objects off. Body and wheel colors, wheel shaders and window colors are applied to both
	/// models.
	/// </summary>
	GameObject m_CurrentCarGO;
	GameObject m_CurrentCarGOFlip;
	/// <summary>
	/// Lock indicator; SyncLockState hides it when neither an item nor a color of the preview is
	/// locked.
	/// </summary>
	GameObject m_LockObject;
	
	/// <summary>
	/// m_carType comes from m_CarIndex through CAR_SPECS.GetCarUnlockOrder. m_carCostume is the
	/// working costume being previewed, which can hold parts and colors the player has not bought.
	/// </summary>
	eCarType m_carType;
	CarCostume m_carCostume;
	
	eVehicleSelectionState m_CurrentState = eVehicleSelectionState.None;
	
	/// <summary>
	/// Item key of what is being shown: the car key in vehicle selection, or the stage, wheel or
	/// spoiler key. It drives wheel pricing, wheel color availability and OnPurchaseConfirm's
	/// generic unlock.
	/// </summary>
	eItemKeys m_selectedItem;
	int m_selectedWindow;
	
	SpriteText m_titleText;
	SpriteText m_itemNameText;
	SpriteText m_itemPriceText;
	SpriteText m_carInfoText;
	
	UIButton m_leftBtn;
	UIButton m_rightBtn;
	UIButton m_upgrade;
	UIButton m_colorbtn;
	UIButton m_camerabtn;
	
	GameObject m_accelTextRoot;
	GameObject m_brakeTextRoot;
	GameObject m_handleTextRoot;
	GameObject m_speedTextRoot;
	
	/// <summary>
	/// Each stat keeps four bar pieces: 0 EMPTY, 1 CARMAX, 2 PREVIEW, 3 FULL. UpdateBar sets pieces
	/// 1 and 3 and hides piece 2.
	/// </summary>
	UIButton[] m_accelBars = new UIButton[4];
	UIButton[] m_brakeBars = new UIButton[4];
	UIButton[] m_handleBars = new UIButton[4];
	UIButton[] m_speedBars = new UIButton[4];
	
	/// <summary>
	/// Starting x distance of the slide-in animations; simulationTime is the duration of those
	/// slides and of the camera offset tween.
	/// </summary>
	float xOffSet = 20f;
	float simulationTime = 1f;
	
	/// <summary>
	/// Price of the current purchase. UpdateSelectedItemCost computes it; the popups show it and
	/// OnPurchaseConfirm deducts it.
	/// </summary>
	int m_selectedItemCost = 0;
	
	/// <summary>
	/// Cover shown over car_vulture while that car is locked; Initialize parents it to the car
	/// holder so it turns with the car.
	/// </summary>
	GameObject m_carTarp;

	/// <summary>
	/// Seconds for the iTween rotations to the wheel and spoiler angles.
	/// </summary>
	float camSimulation = 2f;
	
	/// <summary>
	/// Screen rectangles around the arrow buttons. A touch that begins inside one does not disable
	/// the arrows for a swipe.
	/// </summary>
	Rect m_leftBtnRect;
	Rect m_rightBtnRect;
	
	/// <summary>
	/// Swipe areas in screen space. The normal zone surrounds the car; the wide zone is the same
	/// rect with double width, used in CameraShots. m_swipeZone holds whichever is active.
	/// </summary>
	Rect m_swipeZoneNormal;
	Rect m_swipeZoneNWide;
	Rect m_swipeZone;
	
	/// <summary>
	/// Camera orbit state: the look-at target is the car holder, and m_camYAngle is the pitch,
	/// clamped each LateUpdate to CAM_MIN_Y_ANGLE..CAM_MAX_Y_ANGLE (0 to 30 degrees).
	/// </summary>
	Transform m_camLookAt;
	Vector3 m_eulerAngles;
	float m_camYAngle;
	
	/// <summary>
	/// Degrees per second of automatic car spin, applied in LateUpdate when no swipe is active.
	/// </summary>
	float ROTATION_SPEED = 6f;
	float CAM_MIN_Y_ANGLE = 0f;
	float CAM_MAX_Y_ANGLE = 30f;
	
	/// <summary>
	/// Per-device camera offsets from the look-at target: NORMAL while browsing, CAP in CameraShots
	/// mode. Initialize copies the device's pair into CAM_OFFSET_NORMAL and CAM_OFFSET_CAP.
	/// </summary>
	Vector3 CAM_OFFSET_NORMAL_IPHONE  	  = new Vector3(1.3f, 1f,  15f);
	Vector3 CAM_OFFSET_NORMAL_IPHONE5  	  = new Vector3(0.92f, 1f,  14.21f);
	Vector3 CAM_OFFSET_NORMAL_IPAD    	  = new Vector3(1.3f, 1f,  15f);
	Vector3 CAM_OFFSET_CAP_IPHONE   	  = new Vector3(0f, 0.7f,  12f);
	Vector3 CAM_OFFSET_CAP_IPAD   	  	  = new Vector3(0f, 0.7f,  12f);
	
	/// <summary>
	/// Per-device SmoothDamp times for swipe deltas; Initialize copies the device's pair into
	/// SWIPE_VERT_SPEED and SWIPE_HORI_SPEED.
	/// </summary>
	float SWIPE_VERT_SPEED_IPHONE = 5;
	float SWIPE_HORI_SPEED_IPHONE = 15;
	
	float SWIPE_VERT_SPEED_IPAD = 10;
	float SWIPE_HORI_SPEED_IPAD = 30;
	
	float SWIPE_VERT_SPEED = 20;
	float SWIPE_HORI_SPEED = 30;
	
	/// <summary>
	/// Rates at which LateUpdate lerps the finger deltas back to zero, so a swipe coasts to a stop.
	/// </summary>
	float SMOOTHING_X = 2;
	float SMOOTHING_Y = 2;
	
	/// <summary>
	/// Limits on one touch delta before damping: at most 4 degrees of yaw and 2 degrees of pitch
	/// from one Moved event.
	/// </summary>
	float SWIPE_DELTA_X = 4;
	float SWIPE_DELTA_Y = 2;
	
	/// <summary>
	/// Live camera offset read by LateUpdate. updateFromValueX overwrites it while the NORMAL/CAP
	/// tween runs.
	/// </summary>
	float CAM_X_OFFSET = 1.3f;
	float CAM_Y_OFFSET = 1;
	float CAM_Z_OFFSET = 1;
	
	Vector3 CAM_OFFSET_NORMAL = Vector3.zero;
	Vector3 CAM_OFFSET_CAP = Vector3.zero;
	
	/// <summary>
	/// States of the left mouse button as tracked by Update: None to Down on press, Down to Move or
	/// Up, Move to Up on release, Up back to Down or None.
	/// </summary>
	enum eMouseState
	{
		None = 0,
		Down,
		Move,
		Up,
		qty
	}

	SpriteText m_addonText;
	/// <summary>
	/// Static so they survive the scene reload. OnTutorial saves the play mode before switching to
	/// tutorial mode, and Initialize puts it back on return.
	/// </summary>
	static private ePlayMode savedMode;
	static private bool restoreMode = false;
	SpriteText m_captureCarName;
	
	/// <summary>
	/// Resets the per-car share flags. Both arrays hold 21 entries indexed by car type, the same
	/// count the vehicle list wraps at.
	/// </summary>
	public override void Awake()
	{
		for ( int i = 0; i < 21; ++i )
		{
			m_arTwitterShares[i] = false;
			m_arFacebookShares[i] = false;
		}
		
		prefabName = "SELECT_VEHICLE";
		base.Awake();
	}

	/// <summary>
	/// Plays the UI music when a sound controller instance exists.
	/// </summary>
	public override void Start ()
	{
		base.Start();
	
		if ( UISoundController.GetInstance() != null )
		{
			UISoundController.GetInstance().PlayUIMusic();
		}
	}
	
	GameObject m_fbSearchObject;

	GameObject m_sharePopup;
	
	/// <summary>
	/// Set when the screen starts leaving for another scene. From then on OnPurchase returns at
	/// once, so no purchase popup can open during the load.
	/// </summary>
	bool m_wasBackPressed = false;
	/// <summary>
	/// True while the share popup is open. OnBack then plays the locked sound instead of leaving,
	/// and OnGamePadOpen returns focus to m_lastSelectedGo.
	/// </summary>
	bool localPopupIsActive = false;
	
	GameObject m_lastSelectedGo = null;
	
	/// <summary>
	/// Static snapshot of the car index, working costume and state. OnGetMoreCash fills it before
	/// opening the shop, and InitialSimulation restores it on return. Every other exit and each
	/// SyncSelectionState clear isPending, so it is honoured only once.
	/// </summary>
	struct PendingInfo
	{
		static public int lastCar;
		static public CarCostume lastCostume;
		static public eVehicleSelectionState lastState;
		
		static public bool isPending = false;
	}
	
	/// <summary>
	/// Finds the scene objects, then chooses device settings. The Config* calls must run before
	/// InitialSimulation, which uses the cached texts and buttons. The lens flares are created
	/// last; UpdateLensflares skips while they are null, so the earlier CreateNewCar calls leave
	/// them alone.
	/// </summary>
	public override void Initialize()
	{
		GameManager.Instance.Player.SetHasCar(true);
		Debug.Log ("override -> Initialize");
		
		base.Initialize();

		m_commonGO 	   = prefabGO.transform.FindChild("UICommonLayer").gameObject;
		m_ButtonLayerGO = prefabGO.transform.FindChild("UIButtonLayer").gameObject;
		m_panelsGO		= prefabGO.transform.FindChild("UICommonLayer/UIStatsPanel").gameObject;
		m_TextLayerGO	= prefabGO.transform.FindChild("UICommonLayer/UITextLayer").gameObject;	
		m_BackGO		= prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;	
		m_ContinueGO	= prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;	
		m_PurchaseGO	= prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIPurchaseBtn").gameObject;
		m_LockObject	= prefabGO.transform.FindChild("UICommonLayer/UILocaked").gameObject;
		m_cameraLayer	= prefabGO.transform.FindChild("UIScreenShot").gameObject;
		
		m_carHolder 	= GameObject.Find("PLACE_HOLDER");
		m_3dCamGO		= GameObject.Find("3DCamera");
		
		m_carTarp = GameObject.Find("CAR_TARP");
		
		m_camLookAt = m_carHolder.transform;
		
		m_3dCamFov = m_3dCamGO.GetComponent<IndexToFOV>();
		
		// Parents the tarp to the holder so the cover turns with the car.
		m_carTarp.transform.parent = m_carHolder.transform;
		
		Transform camTarget = null;
		
		// iPad, iPad retina and iPhone 5 UI types share the faster swipe speeds and the CAP
		// offset. A screen exactly 1136 pixels wide gets the IPHONE5 normal offset; the others get
		// the iPad offset.
		if ( CONST.GAME_UI == UIType.UIIpad || 
			CONST.GAME_UI == UIType.UIIpadRetina ||
			CONST.GAME_UI == UIType.UIIphone5)
		{
			SWIPE_VERT_SPEED = SWIPE_VERT_SPEED_IPAD;
			SWIPE_HORI_SPEED = SWIPE_HORI_SPEED_IPAD;
			
			if ( Screen.width == 1136 )
			{
				CAM_OFFSET_NORMAL = CAM_OFFSET_NORMAL_IPHONE5;
			}
			else
			{
				CAM_OFFSET_NORMAL = CAM_OFFSET_NORMAL_IPAD;
			}
			
			CAM_OFFSET_CAP = CAM_OFFSET_CAP_IPAD;
			
			camTarget = GameObject.Find("ipad_0001_cam").transform;
		}
		else
		{
			SWIPE_VERT_SPEED = SWIPE_VERT_SPEED_IPHONE;
			SWIPE_HORI_SPEED = SWIPE_HORI_SPEED_IPHONE;
			CAM_OFFSET_NORMAL = CAM_OFFSET_NORMAL_IPHONE;
			CAM_OFFSET_CAP = CAM_OFFSET_CAP_IPHONE;
			camTarget = GameObject.Find("Iphone_0001_cam").transform;
		}
		
		m_3dCamGO.transform.position = camTarget.position;
		m_3dCamGO.transform.rotation = camTarget.rotation;
		
		// The pitch starts from the chosen camera anchor's x rotation. LateUpdate clamps it into
		// 0..30 degrees from the first frame on.
		m_eulerAngles = camTarget.eulerAngles;
		
		m_camYAngle = m_eulerAngles.x;
		
		// The live offset starts at the browsing offset; the CameraShots tween moves it later.
		CAM_X_OFFSET = CAM_OFFSET_NORMAL.x;
		CAM_Y_OFFSET = CAM_OFFSET_NORMAL.y;
		CAM_Z_OFFSET = CAM_OFFSET_NORMAL.z;
		
		
		ConfigProfile();
		
		ConfigButtons();
		
		ConfigStats();
		
		ConfigCameraLayer();
		
		InitialSimulation();
		
		// Shows the upgrade tip once: the setting flips from 0 to 1 before the popup, and the
		// gamepad selection is cleared first.
		if ( GAME_SETTINGS.ShowCarUpgradeTip == 0 )
		{
			ItemDeselect();
			
			GAME_SETTINGS.ShowCarUpgradeTip = 1;
			
			PopUpController.INSTANCE.ShowInfoPopup(
				Language.Get("text_tips"),
				Language.Get("tutorial_popup_upgrade_tip"),
				this);
		}
		
		// Back from the tutorial: the play mode saved in OnTutorial is restored and the flag is
		// cleared.
		if ( restoreMode )
		{
			restoreMode = false;
			
			GameManager.Instance.PlayMode = savedMode;
		}
		
		m_lensflareL = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/InGame/carLensflare"));
		m_lensflareR = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/InGame/carLensflare"));
	}
	
	/// <summary>
	/// Subscribes to popup, social, mail and input events. OnDisableImpl removes each handler added
	/// here, so a disabled screen receives none of them.
	/// </summary>
	protected override void OnEnableImpl()
	{
		PopUpController.onPopupDone +=OnPopupDone;
		RRFacebook.OnFacebookLoginSuccessfulEvent += facebookLogin;
		RRFacebook.OnFacebookLoginFailedEvent 	  += facebookLoginFailed;
		RRTwitter.OnLoginSucceededEvent 		  += twitterLogin;
		RRTwitter.OnLoginFailedEvent 			  += twitterLoginFailed;
		RRTwitter.OnRequestDidFinishEvent 		  += twitterPost;
		RRTwitter.OnRequestDidFailEvent 		  += twitterPostFailed;
		RRMail.OnEmailSharedSucceededEvent 		  += mailComposerFinished;
		RRMail.OnEmailSharedFailedEvent 		  += mailComposerFailed;

		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);
		
		// banner hack to be overlapped : hide banner for iPad
		if ( CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina )
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(true, true);
		}
		else
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
		}
	}
	
	/// <summary>
	/// Mirrors OnEnableImpl one for one, and sets the banner the same way OnEnableImpl does.
	/// </summary>
	protected override void OnDisableImpl()
	{
		PopUpController.onPopupDone -=OnPopupDone;
		RRFacebook.OnFacebookLoginSuccessfulEvent -= facebookLogin;
		RRFacebook.OnFacebookLoginFailedEvent 	  -= facebookLoginFailed;
		RRTwitter.OnLoginSucceededEvent -= twitterLogin;
		RRTwitter.OnLoginFailedEvent 	-= twitterLoginFailed;
		RRTwitter.OnRequestDidFinishEvent -= twitterPost;
		RRTwitter.OnRequestDidFailEvent   -= twitterPostFailed;
		RRMail.OnEmailSharedSucceededEvent -= mailComposerFinished;
		RRMail.OnEmailSharedFailedEvent    -= mailComposerFailed;
		
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack);
		
		if ( CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina )
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(true, true);
		}
		else
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
		}
	}
	
	/// <summary>
	/// Asks for confirmation first; the popup invokes OnAmazonMobile by name when confirmed.
	/// </summary>
	void OnOpenAmazon()
	{
		PopUpController.INSTANCE.ShowConfirmPopup(
			Language.Get("pause_confirm"),
			Language.Get("text_leave_game"),
			this,
			"OnAmazonMobile");
	}
	
	/// <summary>
	/// Opens a link with a search keyword chosen by the current category. CameraShots and None open
	/// nothing.
	/// </summary>
	void OnAmazonMobile()
	{
		switch( m_CurrentState )
		{
		case eVehicleSelectionState.VehicleSelection:
			RRPlugins.GetInstance().MobileAssociates.openLink("Centerforce", "Automotive");
			break;
		case eVehicleSelectionState.StageSelection:
			RRPlugins.GetInstance().MobileAssociates.openLink("magnaflow", "Automotive");
			break;
		case eVehicleSelectionState.WheelSelection:
			RRPlugins.GetInstance().MobileAssociates.openLink("car tires goodyear", "Automotive");
			break;
		case eVehicleSelectionState.WindowTintSelection:
			RRPlugins.GetInstance().MobileAssociates.openLink("K&N", "Automotive");
			break;
		case eVehicleSelectionState.SpoilerSelection:
			RRPlugins.GetInstance().MobileAssociates.openLink("car spoiler", "Automotive");
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// After any popup closes, gives focus back to the gamepad when a controller is active.
	/// </summary>
	void OnPopupDone()
	{
		if ( RRInput.AnyActiveController() )
			OnGamePadOpen();
	}
	
	/// <summary>
	/// Restores focus to the share popup's last item while that popup is open, otherwise to the
	/// first available control.
	/// </summary>
	protected override void OnGamePadOpen()
	{
		Debug.Log ("localPopupIsActive: " + localPopupIsActive);
		
		if ( localPopupIsActive )
			SetNavBy(m_lastSelectedGo);
		else
			FindNextNav();
	}

	/// <summary>
	/// The base close behaviour is skipped when the focused control is a category tab, so the tab
	/// keeps its toggle look.
	/// </summary>
	protected override void OnGamePadClose()
	{
		if ( CanUseCaurrentNav )
		{
			UIStateToggleBtn btn = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if ( btn == null )
			   	base.OnGamePadClose();
		}
	}
	
	/// <summary>
	/// Runs the focused entry's handler by name through SendMessage; navigation entries store the
	/// same method names the buttons invoke.
	/// </summary>
	void OnItemSelect()
	{
		if ( CanUseCaurrentNav && CanBeActiveNav() )
			SendMessage(currentNav.callBack);
	}
	
	/// <summary>
	/// Moves gamepad focus. Highlighting is applied only to plain buttons; tabs show focus through
	/// their toggle state. Moving from one tab to another selects the new tab at once, so
	/// left/right switches category directly.
	/// </summary>
	void OnChangeNavigation( RRInput.eInputNavigation direction )
	{
		if ( CanUseCaurrentNav && navButtonList.Count > 0 && CanBeActiveNav() )
		{
			// UP from the camera, color or left-arrow button, or from the right arrow when color
			// is hidden and camera inactive, jumps to the current category's tab instead of
			// following the graph.
			if ( (currentNav.callBack == "OnCamera" ||
				currentNav.callBack == "OnColorChange" ||
				currentNav.callBack == "OnLeftSelection" ||
				(currentNav.callBack == "OnRightSelection" &&
				m_colorbtn.IsHidden() &&
				!m_camerabtn.gameObject.activeSelf))
				&&
				direction == RRInput.eInputNavigation.UP )
			{
				SetUIControlState(currentNav.owner, false);
				
				if ( m_CurrentState == eVehicleSelectionState.VehicleSelection )
					SetNavBy(m_VehicleBTN.gameObject);
				else if ( m_CurrentState == eVehicleSelectionState.StageSelection )
					SetNavBy(m_StageBTN.gameObject);
				else if ( m_CurrentState == eVehicleSelectionState.WheelSelection )
					SetNavBy(m_WheelBTN.gameObject);
				else if ( m_CurrentState == eVehicleSelectionState.WindowTintSelection )
					SetNavBy(m_WindowBTN.gameObject);
				else
					SetNavBy(m_SpoilerBTN.gameObject);
				
				return;
			}
			
			// Finds the neighbour in the graph built by ConfigButtons and ConfigCameraLayer; null
			// means no link in that direction.
			UIButtonNavigation navBtn = GetNavigationObject(currentNav.owner, direction);
			
			if ( navBtn == null )
			{
				print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
			}
			else
			{
				// A plain button loses its highlight before focus moves; a tab keeps its toggle
				// look.
				UIStateToggleBtn oldbtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if ( !oldbtn )
				{
					SetUIControlState(currentNav.owner, false);
				}
				
				currentNav = navBtn;
				
				UIStateToggleBtn newbtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				
				// Tab to tab runs the new tab's handler; a plain button target is highlighted
				// instead.
				if ( newbtn )
				{
					if ( oldbtn )
						OnItemSelect();
				}
				else
				{
					SetUIControlState(currentNav.owner, true);
				}
			}
		}
		else if ( ! PopUpController.INSTANCE.IsPopupActive() )
		{
			// Nothing usable is focused and no popup is open, so focus goes to the first available
			// control.
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Refreshes the cash and name labels and caches the title, name, price, info and cash-gain
	/// texts. It runs again after purchases and rewards to show the new balance.
	/// </summary>
	void ConfigProfile()
	{
		GameObject go = null;
		SpriteText st = null;
		
		go = m_TextLayerGO.transform.FindChild("PROFILE_INFO/UITextCashValue").gameObject;
		st =  go.GetComponent<SpriteText>();
		
		// "N0" adds group separators and no decimals, e.g. 12500 shows as "12,500" under an
		// English culture.
		st.Text = GameManager.Instance.Player.Money.ToString( "N0" );
		
		go = m_TextLayerGO.transform.FindChild("PROFILE_INFO/UITextNameValue").gameObject;
		st =  go.GetComponent<SpriteText>();
		
		st.Text = GameManager.Instance.Player.Name;
		
		m_titleText	= m_TextLayerGO.transform.FindChild("UITitleText").gameObject.GetComponent<SpriteText>();	
		m_itemNameText = m_TextLayerGO.transform.FindChild("UICarNameText").gameObject.GetComponent<SpriteText>();
		m_itemPriceText = m_TextLayerGO.transform.FindChild("UICarPriceText").gameObject.GetComponent<SpriteText>();
		m_carInfoText = m_TextLayerGO.transform.FindChild("UICarInfoText").gameObject.GetComponent<SpriteText>();
		
		m_addonText = m_TextLayerGO.transform.FindChild("UITextAddup").gameObject.GetComponent<SpriteText>();
	
		// The cash-gain label stays hidden until UpdateCashGain shows it.
		m_addonText.Hide(true);
	}
	
	/// <summary>
	/// Binds each button to its handler by method name and builds the gamepad graph. Every
	/// AddNavButton call passes the owner, candidate targets for left, right, up and down, then the
	/// handler name.
	/// </summary>
	void ConfigButtons()
	{
		GameObject go = null;
		UIButton	btn = null;
		UIStateToggleBtn	tbtn = null;
		
		// ***** Toggle Buttons *****
		go = m_ButtonLayerGO.transform.FindChild("UICarSelectBtn").gameObject;
		tbtn = go.GetComponent<UIStateToggleBtn>();
		tbtn.scriptWithMethodToInvoke = this;
		tbtn.methodToInvoke = "OnVehicleChange";
		m_VehicleBTN = tbtn;

		go = m_ButtonLayerGO.transform.FindChild("UIBodyKitsBtn").gameObject;
		tbtn = go.GetComponent<UIStateToggleBtn>();
		tbtn.scriptWithMethodToInvoke = this;
		tbtn.methodToInvoke = "OnStageChange";
		m_StageBTN = tbtn;

		go = m_ButtonLayerGO.transform.FindChild("UISpoilersBtn").gameObject;
		tbtn = go.GetComponent<UIStateToggleBtn>();
		tbtn.scriptWithMethodToInvoke = this;
		tbtn.methodToInvoke = "OnSpoilerChange";
		m_SpoilerBTN = tbtn;
		
		go = m_ButtonLayerGO.transform.FindChild("UITintColorBtn").gameObject;
		tbtn = go.GetComponent<UIStateToggleBtn>();
		tbtn.scriptWithMethodToInvoke = this;
		tbtn.methodToInvoke = "OnWindowTintChange";
		m_WindowBTN = tbtn;

		go = m_ButtonLayerGO.transform.FindChild("UIWheelsBtn").gameObject;
		tbtn = go.GetComponent<UIStateToggleBtn>();
		tbtn.scriptWithMethodToInvoke = this;
		tbtn.methodToInvoke = "OnWheelChange";
		m_WheelBTN = tbtn;
		
		// ***** Normal Buttons ****
		go = m_ButtonLayerGO.transform.FindChild("UIChangeColorBtn").gameObject;
		m_colorbtn = go.GetComponent<UIButton>();
		m_colorbtn.scriptWithMethodToInvoke = this;
		m_colorbtn.methodToInvoke = "OnColorChange";
		m_colorbtn.touchScaleFactor = new Vector3(2f, 2f, 1f);
		m_colorGO = go;

		go = m_ButtonLayerGO.transform.FindChild("UICameraBtn").gameObject;
		m_camerabtn = go.GetComponent<UIButton>();
		m_camerabtn.scriptWithMethodToInvoke = this;
		m_camerabtn.methodToInvoke = "OnCamera";
		m_camerabtn.touchScaleFactor = new Vector3(2f, 2f, 1f);
		m_cameraGO = go;
		
		// Without mail or Twitter sharing there is nothing to share, so the camera button is
		// deactivated.
		if (!PluginDatabase.Instance.MailEnabled &&
			!PluginDatabase.Instance.TwitterEnabled)
		{
			m_cameraGO.SetActive(false);
		}
		
		// On Android TV the camera button is removed, and m_hasCameraBtn picks the graph variant
		// without it.
		if ( RREtcetera.IsAndroidTV() )
		{	
			m_hasCameraBtn = false;
			m_cameraGO.SetActive(false);
		}
		
		GameObject cameraBtn = go;

		go = m_ButtonLayerGO.transform.FindChild("UIGetCashBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnGetMoreCash";		
		
		GameObject storeBtn = go;
		
		go = m_ButtonLayerGO.transform.FindChild("UIMainLeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnLeftSelection";
		btn.touchScaleFactor = new Vector3(2f, 2f, 1f);
		m_leftBtn = btn;
		
		go = m_ButtonLayerGO.transform.FindChild("UIMainRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnRightSelection";
		btn.touchScaleFactor = new Vector3(2f, 2f, 1f);
		m_rightBtn = btn;

		go = m_ButtonLayerGO.transform.FindChild("UIPerfModsBtn").gameObject;
		m_upgrade = go.GetComponent<UIButton>();
		m_upgrade.scriptWithMethodToInvoke = this;
		m_upgrade.methodToInvoke = "OnUpgrade";
		
		m_upgradeGO = go;

		go = m_ButtonLayerGO.transform.FindChild("UIAmazonMobileBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnOpenAmazon";

		//if the ads are off, then it's false
		if(RRMediationController.INSTANCE != null)
		{
			if( RRPlugins.GetInstance().MobileAssociates.IsActive == false || CONST.APP_TYPE == eAppType.full ) 
			{
				go.SetActive(false);
			}
		}
		else
		{
			go.SetActive(false);
		}
				
		GameObject btnMobile = go;

		// Others
		btn = m_BackGO.GetComponent<UIButton>();
		// Back, Continue and Purchase handlers are bound here; their navigation comes from the
		// AddNavButton calls below.
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		
		
		btn = m_ContinueGO.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		
		btn = m_PurchaseGO.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPurchase";
		
		// ***** Navigations *****
		
		// Bot Bar 4
		AddNavButton(m_ContinueGO, 
					 
					 new GameObject[]{m_BackGO}, 
					 null, 
					 
					 new GameObject[]{btnMobile, m_upgrade.gameObject, m_rightBtn.gameObject}, 
					 null, 
					 
					 "OnContinue");
		
		// Purchase gets the same links as Continue because the two occupy one slot and only one is
		// visible at a time.
		AddNavButton(m_PurchaseGO,
					 
					 new GameObject[]{m_BackGO},
					 null,
					 
					 new GameObject[]{btnMobile, m_upgrade.gameObject, m_rightBtn.gameObject},
					 null,

					 "OnPurchase");

		AddNavButton(m_BackGO,

					 null,
					 new GameObject[]{m_ContinueGO, m_PurchaseGO},
					 
					 new GameObject[]{storeBtn},
					 null,

					 "OnBack");
		
		// With the camera button, each tab links right to the camera button, then the color
		// button, then the right arrow; without it, to color and the right arrow only.
		if ( m_hasCameraBtn )
		{
			AddNavButton(m_VehicleBTN.gameObject,

						 null,
						 new GameObject[]{m_StageBTN.gameObject},
						 
						 null,
						 new GameObject[]{cameraBtn, m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnVehicleChange");

			AddNavButton(m_StageBTN.gameObject,

						 new GameObject[]{m_VehicleBTN.gameObject},
						 new GameObject[]{m_WheelBTN.gameObject},
						 
						 null,
						 new GameObject[]{cameraBtn, m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnStageChange");

			AddNavButton(m_WheelBTN.gameObject,

						 new GameObject[]{m_StageBTN.gameObject},
						 new GameObject[]{m_WindowBTN.gameObject},
						 
						 null,
						 new GameObject[]{cameraBtn, m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnWheelChange");

			AddNavButton(m_WindowBTN.gameObject,

						 new GameObject[]{m_WheelBTN.gameObject},
						 new GameObject[]{m_SpoilerBTN.gameObject},
						 
						 null,
						 new GameObject[]{cameraBtn, m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnWindowTintChange");
			
			AddNavButton(m_SpoilerBTN.gameObject,

						 new GameObject[]{m_WindowBTN.gameObject},
						 null,
						 
						 null,
						 new GameObject[]{cameraBtn, m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnSpoilerChange");

			// The camera button sits between the tabs above and the right arrow below, with the
			// color button to its right.
			AddNavButton(cameraBtn,

						 null,
						 new GameObject[]{m_colorbtn.gameObject},
						 
						 new GameObject[]{m_VehicleBTN.gameObject,
										  m_StageBTN.gameObject,
										  m_WheelBTN.gameObject,
										  m_WindowBTN.gameObject,
										  m_SpoilerBTN.gameObject},
						 new GameObject[]{m_rightBtn.gameObject},

						 "OnCamera");
		
		
			AddNavButton(m_colorbtn.gameObject,
		
						 new GameObject[]{cameraBtn, m_rightBtn.gameObject},
						 null,
		
						 new GameObject[]{m_VehicleBTN.gameObject,
										  m_StageBTN.gameObject,
										 m_WheelBTN.gameObject,
										 m_WindowBTN.gameObject,
										 m_SpoilerBTN.gameObject},
						 new GameObject[]{m_upgrade.gameObject},
		
						 "OnColorChange");

			// The right arrow leads up to the camera or color button and down to the bottom-bar
			// buttons.
			AddNavButton(m_rightBtn.gameObject,
						 
						 new GameObject[]{m_leftBtn.gameObject},
						 new GameObject[]{m_colorbtn.gameObject},

						 new GameObject[]{cameraBtn, m_colorbtn.gameObject},
						 new GameObject[]{btnMobile, m_upgrade.gameObject, m_ContinueGO, m_PurchaseGO},

						 "OnRightSelection");
		}
		else
		{
			AddNavButton(m_VehicleBTN.gameObject,

						 null,
						 new GameObject[]{m_StageBTN.gameObject},
						 
						 null,
						 new GameObject[]{m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnVehicleChange");

			AddNavButton(m_StageBTN.gameObject,

						 new GameObject[]{m_VehicleBTN.gameObject},
						 new GameObject[]{m_WheelBTN.gameObject},
						 
						 null,
						 new GameObject[]{m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnStageChange");

			AddNavButton(m_WheelBTN.gameObject,

						 new GameObject[]{m_StageBTN.gameObject},
						 new GameObject[]{m_WindowBTN.gameObject},
						 
						 null,
						 new GameObject[]{m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnWheelChange");

			AddNavButton(m_WindowBTN.gameObject,

						 new GameObject[]{m_WheelBTN.gameObject},
						 new GameObject[]{m_SpoilerBTN.gameObject},
						 
						 null,
						 new GameObject[]{m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnWindowTintChange");
			
			AddNavButton(m_SpoilerBTN.gameObject,

						 new GameObject[]{m_WindowBTN.gameObject},
						 null,
						 
						 null,
						 new GameObject[]{m_colorbtn.gameObject, m_rightBtn.gameObject},

						 "OnSpoilerChange");
		
			AddNavButton(m_colorbtn.gameObject,
						 
						 new GameObject[]{m_rightBtn.gameObject},
						 null,
		
						 new GameObject[]{m_VehicleBTN.gameObject,
										  m_StageBTN.gameObject,
										 m_WheelBTN.gameObject,
										 m_WindowBTN.gameObject,
										 m_SpoilerBTN.gameObject},
						 new GameObject[]{m_rightBtn.gameObject},
		
						 "OnColorChange");

			AddNavButton(m_rightBtn.gameObject,

						 new GameObject[]{m_leftBtn.gameObject},
						 new GameObject[]{m_colorbtn.gameObject},

						 new GameObject[]{m_colorbtn.gameObject,
										  m_VehicleBTN.gameObject,
										  m_StageBTN.gameObject,
										  m_WheelBTN.gameObject,
										  m_WindowBTN.gameObject,
										  m_SpoilerBTN.gameObject},
						 new GameObject[]{btnMobile, m_upgrade.gameObject, m_ContinueGO, m_PurchaseGO},

						 "OnRightSelection");
		}

		// Shared by both variants: left arrow to the right arrow, tabs above, store button below.
		AddNavButton(m_leftBtn.gameObject,
					 
					 null,
					 new GameObject[]{m_rightBtn.gameObject},

					 new GameObject[]{m_VehicleBTN.gameObject,
									  m_StageBTN.gameObject,
									  m_WheelBTN.gameObject,
									  m_WindowBTN.gameObject,
									  m_SpoilerBTN.gameObject},
					 new GameObject[]{storeBtn},

					 "OnLeftSelection");

		// Upgrade sits right of the mobile-link and store buttons, above Continue/Purchase.
		AddNavButton(m_upgrade.gameObject,
					 
					 new GameObject[]{btnMobile, storeBtn},
					 null,
					 
					 new GameObject[]{m_rightBtn.gameObject},
					 new GameObject[]{m_ContinueGO, m_PurchaseGO},

					 "OnUpgrade");
		
		// The store button lies left of the mobile-link and upgrade buttons, with Back below it.
		AddNavButton(storeBtn,
					 
					 null,
					 new GameObject[]{btnMobile, m_upgrade.gameObject},
					 
					 new GameObject[]{m_leftBtn.gameObject}, 
					 new GameObject[]{m_BackGO.gameObject},

					 "OnGetMoreCash");

		// The mobile-link button is placed between the store and upgrade buttons.
		AddNavButton(btnMobile,
					 
					 new GameObject[]{storeBtn},
					 new GameObject[]{m_upgrade.gameObject},

					 new GameObject[]{m_rightBtn.gameObject},
					 new GameObject[]{m_ContinueGO, m_PurchaseGO},

					 "OnOpenAmazon");
	}
	
	/// <summary>
	/// Caches the four bar pieces and the text root of each stat, in the EMPTY, CARMAX, PREVIEW,
	/// FULL order that UpdateBar expects.
	/// </summary>
	void ConfigStats()
	{
		m_accelBars[0] = m_panelsGO.transform.FindChild("ACCEL/EMPTY").gameObject.GetComponent<UIButton>();
		m_accelBars[1] = m_panelsGO.transform.FindChild("ACCEL/CARMAX").gameObject.GetComponent<UIButton>();
		m_accelBars[2] = m_panelsGO.transform.FindChild("ACCEL/PREVIEW").gameObject.GetComponent<UIButton>();
		m_accelBars[3] = m_panelsGO.transform.FindChild("ACCEL/FULL").gameObject.GetComponent<UIButton>();
		
		m_brakeBars[0] = m_panelsGO.transform.FindChild("BRAKE/EMPTY").gameObject.GetComponent<UIButton>();
		m_brakeBars[1] = m_panelsGO.transform.FindChild("BRAKE/CARMAX").gameObject.GetComponent<UIButton>();
		m_brakeBars[2] = m_panelsGO.transform.FindChild("BRAKE/PREVIEW").gameObject.GetComponent<UIButton>();
		m_brakeBars[3] = m_panelsGO.transform.FindChild("BRAKE/FULL").gameObject.GetComponent<UIButton>();
		
		m_handleBars[0] = m_panelsGO.transform.FindChild("HANDLING/EMPTY").gameObject.GetComponent<UIButton>();
		m_handleBars[1] = m_panelsGO.transform.FindChild("HANDLING/CARMAX").gameObject.GetComponent<UIButton>();
		m_handleBars[2] = m_panelsGO.transform.FindChild("HANDLING/PREVIEW").gameObject.GetComponent<UIButton>();
		m_handleBars[3] = m_panelsGO.transform.FindChild("HANDLING/FULL").gameObject.GetComponent<UIButton>();
		
		m_speedBars[0] = m_panelsGO.transform.FindChild("SPEED/EMPTY").gameObject.GetComponent<UIButton>();
		m_speedBars[1] = m_panelsGO.transform.FindChild("SPEED/CARMAX").gameObject.GetComponent<UIButton>();
		m_speedBars[2] = m_panelsGO.transform.FindChild("SPEED/PREVIEW").gameObject.GetComponent<UIButton>();
		m_speedBars[3] = m_panelsGO.transform.FindChild("SPEED/FULL").gameObject.GetComponent<UIButton>();
		
		m_accelTextRoot = m_panelsGO.transform.FindChild("ACCEL/TEXT").gameObject;
		m_brakeTextRoot = m_panelsGO.transform.FindChild("BRAKE/TEXT").gameObject;
		m_handleTextRoot = m_panelsGO.transform.FindChild("HANDLING/TEXT").gameObject;
		m_speedTextRoot = m_panelsGO.transform.FindChild("SPEED/TEXT").gameObject;
	}
	
	/// <summary>
	/// Wires the screenshot layer and its share popup. The Facebook button is deactivated here
	/// unconditionally, so the popup offers Twitter and email, each shown only if enabled, and
	/// moved to fixed x positions 1.5 and -1.4.
	/// </summary>
	void ConfigCameraLayer()
	{
		GameObject go = null;
		UIButton	btn = null;
		
		go = m_cameraLayer.transform.FindChild("UIBackButton").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCameraBack";
		
		GameObject backBtn = go;

		go = m_cameraLayer.transform.FindChild("UICaptureBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCapture";
		
		GameObject capBtn = go;
		
		go = m_cameraLayer.transform.FindChild("UIShareBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnSharePhoto";
		
		GameObject shareBtn = go;
		
		go = m_cameraLayer.transform.FindChild("UISharePopup/UIPanel/UIButtonLayer/UICloseBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCloseSharePopup";
		btn.touchScaleFactor = new Vector3(2f, 2f, 1f);
		
		GameObject closeBtn = go;
		
		go = m_cameraLayer.transform.FindChild("UISharePopup/UIPanel/UIButtonLayer/UIFBBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnSharePhotoFB";
		go.SetActive(false);
		
		GameObject fbBtn = go;
		
		go = m_cameraLayer.transform.FindChild("UISharePopup/UIPanel/UIButtonLayer/UITWBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnSharePhotoTW";
		if (!PluginDatabase.Instance.TwitterEnabled)
		{
			go.SetActive(false);
		}
		Vector3 pos = go.transform.localPosition;
		go.transform.localPosition = new Vector3(1.5f, pos.y, pos.z);
		
		GameObject twBtn = go;
		
		go = m_cameraLayer.transform.FindChild("UISharePopup/UIPanel/UIButtonLayer/UIEmailBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnSharePhotoEmail";
		if (!PluginDatabase.Instance.MailEnabled)
		{
			go.SetActive(false);
		}
		pos = go.transform.localPosition;
		go.transform.localPosition = new Vector3(-1.4f, pos.y, pos.z);
		
		GameObject emailBtn = go;
		
		// hide email button
		if ( RREtcetera.IsAndroidTV() )
			emailBtn.SetActive(false);
		
		// Cached for OnSharePhoto and the close/share handlers, which show and hide it with
		// broadcast "Hide" messages.
		m_sharePopup = m_cameraLayer.transform.FindChild("UISharePopup").gameObject;
		
		m_captureCarName	= m_cameraLayer.transform.FindChild("UICarNameText").GetComponent<SpriteText>();
		
		// ***** Navigations *****
		
		// Back button
		AddNavButton(backBtn,
					 
					 null,
					 new GameObject[]{shareBtn, capBtn},
					 
					 null, 
					 null,

					 "OnCameraBack");
	
		// Camera Menu buttons
		AddNavButton(shareBtn,
					 
					 new GameObject[]{backBtn},
					 null,
					 
					 new GameObject[]{capBtn},
					 null,

					 "OnSharePhoto");

		// Back sits left of share and capture; share is above capture.
		AddNavButton(capBtn,
					 
					 new GameObject[]{backBtn},
					 null,
					 
					 null,
					 new GameObject[]{shareBtn},

					 "OnCapture");
		
		// Share buttons
		AddNavButton(closeBtn,
		             
					 null,
		             null,
					 
		             null, 
					 new GameObject[]{emailBtn, twBtn},

					 "OnCloseSharePopup");

		// Twitter and email links lead up to the close button only.
		AddNavButton(twBtn,
		             
					 null,
		             null,
					 
		             new GameObject[]{closeBtn}, 
					 null,

					 "OnSharePhotoTW");

		AddNavButton(emailBtn,
		             
					 null,
		             null,
					 
		             new GameObject[]{closeBtn}, 
					 null,

					 "OnSharePhotoEmail");
	}
	
	/// <summary>
	/// Saves the current play mode in static fields before the tutorial scene loads, so Initialize
	/// can restore it on return.
	/// </summary>
	void OnTutorial()
	{
		restoreMode = true;
		savedMode = GameManager.Instance.PlayMode;
		
		PlaySoundById( UISound.SELECTION_SOUND );
		GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_tutorial));
	}

	/// <summary>
	/// When the tutorial offer is declined, gamepad focus is restored.
	/// </summary>
	void OnTutorialCancel()
	{
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// Device back or cancel. With a popup open, confirm popups are completed through OnDone and
	/// other popups are cancelled. With no popup and no share popup, input is blocked and the main
	/// menu loads. With the share popup open, the locked sound plays and nothing else happens.
	/// </summary>
	void OnBack()
	{
		if ( PopUpController.INSTANCE.IsPopupActive() )
		{
			PopupType type = PopUpController.INSTANCE.currentPopUp;
			
			switch(type)
			{
			case PopupType.popup_button_confirm:
				PopUpController.INSTANCE.OnDone();
				break;
			default:
				PopUpController.INSTANCE.OnCancel();
				break;
			}		
		}
		else if ( !PopUpController.INSTANCE.IsPopupActive() && !localPopupIsActive )
		{
			UIManager.instance.blockInput = true;
			PlaySoundById( UISound.BACK_SOUND );
			PendingInfo.isPending = false;
			
			m_wasBackPressed = true;

			StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
		}
		else
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
		}
	}
	
	/// <summary>
	/// Blocks input and clears PendingInfo. Tournament mode leads to the drift battle, multiplayer
	/// to the multiplayer scene, and everything else to course selection.
	/// </summary>
	void OnContinue()
	{
		UIManager.instance.blockInput = true;
		PlaySoundById( UISound.SELECTION_SOUND );
		PendingInfo.isPending = false;
		
		if( GameManager.Instance.PlayMode == ePlayMode.playmode_tournament )
		{
			StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle));
			
		}
		else if( GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer )
		{
			StartCoroutine(LoadLevelByName(eGameState.gamestate_multiplayer));
		}
		else
		{
			StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
		}
	}
	
	/// <summary>
	/// Leaves for the performance mods scene. m_wasBackPressed stops OnPurchase while the scene
	/// loads.
	/// </summary>
	void OnUpgrade()
	{
		m_wasBackPressed = true;
		UIManager.instance.blockInput = true;
		PlaySoundById( UISound.SELECTION_SOUND );
		PendingInfo.isPending = false;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_perfmods));
	}
	
	/// <summary>
	/// Vehicle tab. Entering from another tab goes through SyncSelectionState; when already there,
	/// the tab is set back to "ON". ResetColors then drops unbought color previews. Color is
	/// offered only when nothing is locked and the body kit allows color change.
	/// </summary>
	void OnVehicleChange()
	{
		PlaySoundById( UISound.NAVIGATION_SOUND );
		
		// check from Stage Kit state
		if ( m_CurrentState != eVehicleSelectionState.VehicleSelection )
		{
			SyncSelectionState(eVehicleSelectionState.VehicleSelection);
		}
		else
		{
			m_VehicleBTN.SetToggleState ("ON");
		}
		
		ResetColors();
		
		m_colorbtn.Hide( IsLocked() || 
					    !CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );
		
		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
	}
	
	/// <summary>
	/// Stage tab; same pattern as OnVehicleChange, including the color reset and the body-kit color
	/// rule.
	/// </summary>
	void OnStageChange()
	{
		PlaySoundById( UISound.NAVIGATION_SOUND );

		// check from Spoiler kit state
		if ( m_CurrentState != eVehicleSelectionState.StageSelection )
		{
			SyncSelectionState(eVehicleSelectionState.StageSelection);
		}
		else
		{
			m_StageBTN.SetToggleState ("ON");
		}

		ResetColors();		
		
		m_colorbtn.Hide( IsLocked() || 
					    !CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );

		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
	}
	
	void OnWindowTintChange()
	{
		// Window tints have no color choice, so the color button is always hidden in this view.
		PlaySoundById( UISound.NAVIGATION_SOUND );

   		// check from Car select kit state
		if ( m_CurrentState != eVehicleSelectionState.WindowTintSelection ) 
		{
			SyncSelectionState(eVehicleSelectionState.WindowTintSelection);
		}
		else
		{
			m_WindowBTN.SetToggleState ("ON");
		}
		
		// hide color btn
		m_colorbtn.Hide( true );

		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
	}
	
	void OnWheelChange()
	{
		// The car always turns to the wheel angle, even when the tab is already active.
		PlaySoundById( UISound.NAVIGATION_SOUND );
		
		iTween.RotateTo( m_carHolder,
						iTween.Hash("rotation", 	CAR_WHEEL_ROT,
									"islocal",		true,
									"time",			camSimulation,
									"easeType",		"linear"
						) );

		// check from Windows kit state
		if ( m_CurrentState != eVehicleSelectionState.WheelSelection )
		{
			SyncSelectionState(eVehicleSelectionState.WheelSelection);
		}
		else
		{
			m_WheelBTN.SetToggleState ("ON");
		}
		
		// The color button shows for wheels only when nothing is locked and the selected wheel
		// allows color change.
		m_colorbtn.Hide( IsLocked() || !CAR_SPECS.IsWheelColorChangeable(m_selectedItem) );

		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
	}
	
	void OnSpoilerChange()
	{
		PlaySoundById( UISound.NAVIGATION_SOUND );

		// The turn to the spoiler angle happens only on entering the state; car_vulture uses its
		// own angle.
		if ( m_CurrentState != eVehicleSelectionState.SpoilerSelection )
		{
			if ( m_carType == eCarType.car_vulture )
			{
				iTween.RotateTo( m_carHolder,
								iTween.Hash("rotation", 	CAR_SPOILER_VULTURE_ROT,
											"islocal",		true,
											"time",			camSimulation,
											"easeType",		"linear"
								) );				
			}
			else
			{
				iTween.RotateTo( m_carHolder,
								iTween.Hash("rotation", 	CAR_SPOILER_ROT,
											"islocal",		true,
											"time",			camSimulation,
											"easeType",		"linear"
								) );
			}

			SyncSelectionState(eVehicleSelectionState.SpoilerSelection);
		}
		else
		{
			m_SpoilerBTN.SetToggleState ("ON");
		}
		
		m_colorbtn.Hide( true );

		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
	}
	
	/// <summary>
	/// Looks up the color in this car's color list and paints the "car" mask on both models;
	/// colorIndex must be within that list.
	/// </summary>
	void SetCarBodyColor( int colorIndex )
	{
		Color color = CAR_SPECS.GetCarSpecs(m_carType).Colors[colorIndex];
		CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGO,		color, "car");
		CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGOFlip,	color, "car");
	}
	
	/// <summary>
	/// Paints the "wheel" mask on both models from the shared wheel color list.
	/// </summary>
	void SetWheelColor( int colorIndex )
	{
		Color color = WHEEL_SPECS.GetWheelColors()[colorIndex];
		CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGO,		color, "wheel");
		CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGOFlip,	color, "wheel");
	}
	
	/// <summary>
	/// Car item keys are consecutive from key_mazda_rx7 in unlock order, e.g. index 3 checks
	/// key_mazda_rx7 + 3.
	/// </summary>
	bool IsCarLocked()
	{
		return UNLOCKING.IsLocked(eItemKeys.key_mazda_rx7 + m_CarIndex);
	}

	/// <summary>
	/// Uses the per-car spoiler keys built by UpdateItems; m_SpoilerIndex must be 0..3.
	/// </summary>
	bool IsSpoilerLocked()
	{
		return UNLOCKING.IsLocked( m_SpoilerItemList[m_SpoilerIndex] );
	}
	
	/// <summary>
	/// Wheel keys are consecutive from key_wheel_sportsine_type_1, indexed by the wheel index.
	/// </summary>
	bool IsWheelLocked()
	{
		return UNLOCKING.IsLocked( eItemKeys.key_wheel_sportsine_type_1 + (int)m_WheelIndex);
	}
	
	/// <summary>
	/// Window tints are locked per car and tint index.
	/// </summary>
	bool IsWindowLocked()
	{
		return UNLOCKING.IsWindowLocked(m_carType, m_WindowIndex);	
	}
	
	/// <summary>
	/// Stage 0 is the car's own key, so on a locked car stage 0 reports locked.
	/// </summary>
	bool IsStageLocked()
	{
		return UNLOCKING.IsLocked( m_StageItemList[m_StageIndex] );
	}

	/// <summary>
	/// Checks the previewed body color of this car.
	/// </summary>
	bool IsCarColorLocked()
	{
		return UNLOCKING.IsCarColorLocked( m_carType, m_carCostume.bodyColor);
	}
	
	/// <summary>
	/// Wheel colors are locked per wheel index and color.
	/// </summary>
	bool IsWheelColorLocked()
	{
		return UNLOCKING.IsWheelColorLocked(m_WheelIndex, m_carCostume.wheelColor);
	}
	
	/// <summary>
	/// Only body colors (vehicle and stage views) and wheel colors (wheel view) can be locked; the
	/// other states always report false.
	/// </summary>
	bool IsColorLocked()
	{
		switch( m_CurrentState )
		{
		case eVehicleSelectionState.VehicleSelection:
		case eVehicleSelectionState.StageSelection:
			return IsCarColorLocked();
		case eVehicleSelectionState.WheelSelection:
			return IsWheelColorLocked();
		default:
			return false;
		}
	}
	
	/// <summary>
	/// True when any part of the previewed combination is locked, whatever the current category.
	/// Browsing spoilers with an unbought wheel still previewed counts as locked;
	/// SyncSelectionState reverts such previews on each state change.
	/// </summary>
	bool IsLocked()
	{
		if ( IsCarLocked() ||
			 IsSpoilerLocked() ||
			 IsStageLocked() ||
			 IsWheelLocked() ||
			 IsWindowLocked() )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Cycles the color of the current category. Each pick is painted, saved only when fully
	/// unlocked, and logged. The price and lock display are refreshed afterwards.
	/// </summary>
	void OnColorChange()
	{
		PlaySoundById( UISound.EXTRA_SOUND );
		
		switch(m_CurrentState)
		{
		case eVehicleSelectionState.VehicleSelection:
		case eVehicleSelectionState.StageSelection:
			// Wraps at the list end: with 5 colors, index 4 becomes 5 and resets to 0.
			if ( ++m_carCostume.bodyColor >= CAR_SPECS.GetCarSpecs(m_carType).Colors.Length )
				m_carCostume.bodyColor = 0;
			
			SetCarBodyColor(m_carCostume.bodyColor);
			
			// A locked color or any locked item is only previewed, never saved to the
			// customization.
			if ( !IsColorLocked() && !IsLocked() )
				CAR_CUSTOMIZATION.SetCarColorIndex(m_carType, m_carCostume.bodyColor);
			
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.FavoriteVehicleColor.ToString(), "BodyColorIndex_" + m_carCostume.bodyColor);
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters1);
			
			break;
		case eVehicleSelectionState.WheelSelection:
			// Same wrap over the shared wheel color list. Wheel colors are saved per wheel index,
			// under a key built from the part name and the wheel index.
			if ( ++m_carCostume.wheelColor >= WHEEL_SPECS.GetWheelColors().Length )
				m_carCostume.wheelColor = 0;
			
			SetWheelColor(m_carCostume.wheelColor);
			
			if ( !IsColorLocked() && !IsLocked() )
				CAR_CUSTOMIZATION.SetCarCostumePart(m_carType, eCostumePart.WheelColor.ToString() + m_WheelIndex.ToString(), m_carCostume.wheelColor);
			
			Dictionary<string, string> parameters2 = new Dictionary<string, string>();			
			parameters2.Add(eLocalyticsKey.FavoriteVehicleColor.ToString(), "WheelColorIndex_" + m_carCostume.wheelColor);
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters2);
			break;
		}

		
		UpdateSelectedItemCost();
		SyncLockState();

		// The camera also needs an unlocked color, unlike the other views, which check items only.
		m_camerabtn.gameObject.SetActive( !IsLocked() && !IsColorLocked() && m_hasCameraBtn );
	}
	
	/// <summary>
	/// Saves the car, working costume and state in PendingInfo before the shop loads. On return,
	/// InitialSimulation restores the same preview, unbought parts included.
	/// </summary>
	void OnGetMoreCash()
	{
		m_wasBackPressed = true;
		UIManager.instance.blockInput = true;
		PlaySoundById( UISound.EXTRA_SOUND );
		
		
		// isPending also stops CreateNewCar, SyncSelectionState and ChangeWheel from replacing the
		// restored costume with the saved one.
		PendingInfo.isPending = true;
		PendingInfo.lastCar = m_CarIndex;
		PendingInfo.lastCostume = m_carCostume;
		PendingInfo.lastState = m_CurrentState;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_shop));
	}
	
	void OnLeftSelection()
	{
		// While car_vulture is locked, its parts cannot be browsed; only the vehicle list still
		// moves.
		if ( m_carType == eCarType.car_vulture &&
			 IsCarLocked() &&
			 m_CurrentState != eVehicleSelectionState.VehicleSelection )
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
			return;
		}
		
		PlaySoundById( UISound.CHANGE_SELECTION );
		
		switch(m_CurrentState)
		{
		case eVehicleSelectionState.VehicleSelection:
			PrevVehicleSelection();
			break;
		case eVehicleSelectionState.StageSelection:
			PrevStageSelection();
			break;
		case eVehicleSelectionState.WheelSelection:
			PrevWheelSelection();
			break;
		case eVehicleSelectionState.WindowTintSelection:
			PrevWindowSelection();
			break;
		case eVehicleSelectionState.SpoilerSelection:
			PrevSpoilerSelection();
			break;
		}
	}
	
	/// <summary>
	/// Mirror of OnLeftSelection that steps forward through the current category.
	/// </summary>
	void OnRightSelection()
	{
		if ( m_carType == eCarType.car_vulture &&
			 IsCarLocked() &&
			 m_CurrentState != eVehicleSelectionState.VehicleSelection )
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
			return;
		}
		
		PlaySoundById( UISound.CHANGE_SELECTION );
		
		switch(m_CurrentState)
		{
		case eVehicleSelectionState.VehicleSelection:
			NextVehicleSelection();
			break;
		case eVehicleSelectionState.StageSelection:
			NextStageSelection();
			break;
		case eVehicleSelectionState.WheelSelection:
			NextWheelSelection();
			break;
		case eVehicleSelectionState.WindowTintSelection:
			NextWindowSelection();
			break;
		case eVehicleSelectionState.SpoilerSelection:
			NextSpoilerSelection();
			break;
		}
	}
	
	/// <summary>
	/// Sets m_selectedItemCost from what is locked. A locked car outside the vehicle view costs its
	/// stage 0 price. Otherwise the locked item of the current view is priced, or the color price
	/// when only the color is locked. If nothing is locked, the old value stays.
	/// </summary>
	void UpdateSelectedItemCost()
	{
		if ( IsLocked() )
		{
			//coming from elsewhere, car is locked.. so sync them
			if ( m_CurrentState != eVehicleSelectionState.VehicleSelection && IsCarLocked() )
			{
				// Stage 0 of STAGE_PRICE is the price of the car itself; the vehicle view uses the
				// same entry.
				m_selectedItemCost = UNLOCKING.STAGE_PRICE[m_carType][0];
			}
			else
			{
				switch(m_CurrentState)
				{
				case eVehicleSelectionState.VehicleSelection:
					// Owned car with only its color locked: the body color price; otherwise the
					// car price.
					if ( ! IsCarLocked() && IsColorLocked() )
							m_selectedItemCost = UNLOCKING.BODYCOLOR_PRICE;
					else	m_selectedItemCost = UNLOCKING.STAGE_PRICE[m_carType][0];
					break;
				case eVehicleSelectionState.SpoilerSelection:
					m_selectedItemCost = UNLOCKING.SPOILER_PRICE[m_carType][m_SpoilerIndex];
					break;
				case eVehicleSelectionState.StageSelection:
					if ( ! IsCarLocked() && ! IsStageLocked() && IsColorLocked() )
							m_selectedItemCost = UNLOCKING.BODYCOLOR_PRICE;
					else	m_selectedItemCost = UNLOCKING.STAGE_PRICE[m_carType][m_StageIndex];
					break;
				case eVehicleSelectionState.WheelSelection:
					if ( ! IsWheelLocked() && IsWheelColorLocked() )
							m_selectedItemCost = UNLOCKING.WHEELCOLOR_PRICE;
					else	m_selectedItemCost = UNLOCKING.WHEEL_PRICE[m_selectedItem];
					break;
				case eVehicleSelectionState.WindowTintSelection:
					m_selectedItemCost = UNLOCKING.WINDOWCOLOR_PRICE;
					break;
				}
			}
		}
		else if ( IsColorLocked() )
		{
			switch(m_CurrentState)
			{
			case eVehicleSelectionState.VehicleSelection:
			case eVehicleSelectionState.StageSelection:
				m_selectedItemCost = UNLOCKING.BODYCOLOR_PRICE;
				break;
			case eVehicleSelectionState.WheelSelection:
				m_selectedItemCost = UNLOCKING.WHEELCOLOR_PRICE;
				break;
			}
		}
	}
	
	/// <summary>
	/// Opens the right popup for the current purchase. A locked car_vulture only shows an info
	/// popup. A locked car seen from another view offers the car, with the money check in
	/// OnPurchaseConfirm. Otherwise the item or color is offered, or the cash popup when money is
	/// short.
	/// </summary>
	void OnPurchase()
	{
		if ( PopUpController.INSTANCE.IsPopupActive() || m_wasBackPressed )
			return;
		
		PlaySoundById( UISound.SELECTION_SOUND );
		
		UpdateSelectedItemCost();
		
		// Items take precedence over colors; UpdateSelectedItemCost has already priced the same
		// case.
		if ( IsLocked() )	// everything that belongs to car
		{
			string t = string.Empty;
			
			if ( m_carType == eCarType.car_vulture && IsCarLocked() )
			{
				PopUpController.INSTANCE.ShowInfoPopup(
					Language.Get("text_locked"),
					Language.Get("text_unlock_vulture"),
					this);
			}
			else if ( m_CurrentState != eVehicleSelectionState.VehicleSelection &&
					 IsCarLocked() )
			{
				// The title asks for the car purchase, with no money check here; OnPurchaseConfirm
				// checks the money before unlocking.
				PopUpController.INSTANCE.ShowYesNoPopup(
					Language.Get("popup_title_purchase_vehicle"),
					Language.Get("text_need_to_buy_car"),
					this,
					"OnPurchaseConfirm",
					null,
					m_selectedItemCost,
				    true,
				    true);
			}
			else
			{
				switch(m_CurrentState)
				{
				case eVehicleSelectionState.VehicleSelection:
					t = "text_buy_car";
					break;
				case eVehicleSelectionState.SpoilerSelection:
					t = "text_buy_spoiler";
					break;
				case eVehicleSelectionState.StageSelection:
					t = "text_buy_bodykit";
					break;
				case eVehicleSelectionState.WheelSelection:
					t = "text_buy_wheel";
					break;
				case eVehicleSelectionState.WindowTintSelection:
					t = "text_buy_window";
					break;
				}
				
				// Short of money, e.g. 900 - 1000 = -100, so the purchase popup offers
				// OnGetMoreCash instead.
				if( GameManager.Instance.Player.Money - m_selectedItemCost < 0 )
				{
					PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, m_selectedItemCost);
				}
				else
				{
					PopUpController.INSTANCE.ShowYesNoPopup(
						Language.Get("pause_confirm"),
						Language.Get(t),
						this,
						"OnPurchaseConfirm",
						null,
						m_selectedItemCost,
				    	true,
				    	true);
				}
			}
		}
		else if ( IsColorLocked() ) // only color is locked
		{
			// car_vulture colors cannot be bought in the vehicle view; the info popup explains the
			// unlock instead.
			if ( m_carType == eCarType.car_vulture && m_CurrentState == eVehicleSelectionState.VehicleSelection )
			{
				PopUpController.INSTANCE.ShowInfoPopup(
					Language.Get("text_locked"),
					Language.Get("text_unlock_vulture"),
					this);
			}
			else if( GameManager.Instance.Player.Money - m_selectedItemCost >=0 )
			{
				string t = string.Empty;
				
				switch( m_CurrentState )
				{
				case eVehicleSelectionState.VehicleSelection:
				case eVehicleSelectionState.StageSelection:
						t = "text_buy_car_color";
						break;
				case eVehicleSelectionState.WheelSelection:
						t = "text_buy_wheel_color";
						break;
				}
			
				PopUpController.INSTANCE.ShowYesNoPopup(
					Language.Get("pause_confirm"),
					Language.Get(t),
					this,
					"OnPurchaseConfirm",
					null,
					m_selectedItemCost,
			    	true,
			    	true);
			}
			else
			{
				PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, m_selectedItemCost);
			}
		}
		else
		{
			// Reached only when nothing is locked; no popup opens.
			Debug.LogError("Potential Bug!!!!");
		}
	}

	/// <summary>
	/// Runs after the popup's yes. It unlocks what was offered, deducts m_selectedItemCost and
	/// makes the car current. The working costume is saved with every still-locked part reverted to
	/// the saved value, e.g. buying a wheel while previewing an unbought spoiler keeps the wheel
	/// and restores the saved spoiler.
	/// </summary>
	void OnPurchaseConfirm()
	{
		if ( IsLocked() )	// everything that belongs to car
		{
			// Buying the car from a part view; on too little money the cash popup opens and
			// nothing is deducted or saved.
			if ( m_CurrentState != eVehicleSelectionState.VehicleSelection && IsCarLocked() )
			{
				if( GameManager.Instance.Player.Money - m_selectedItemCost >=0 )
				{
					CAR_SPECS.UnlockCar(m_CarIndex);
					PlaySoundById( UISound.PURCHASE_CONFIRM );
				}
				else
				{
					PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, m_selectedItemCost);
					return;
				}
			}
			else
			{
				// Window tints unlock by car and tint index; stages, wheels and spoilers unlock
				// through m_selectedItem.
				switch(m_CurrentState)
				{
				case eVehicleSelectionState.VehicleSelection:
					CAR_SPECS.UnlockCar(m_CarIndex);
					break;
				case eVehicleSelectionState.WindowTintSelection:
					UNLOCKING.UnlockWindow(m_carType, m_carCostume.windowColor);
					break;
				default:	// kit
					UNLOCKING.UnlockItem (m_selectedItem);
					break;
				}

				PlaySoundById( UISound.PURCHASE_CONFIRM );
			}
		}
		else if ( IsColorLocked() ) // only color is locked
		{
			// Only the color is locked: the body color of this car or the color of the current
			// wheel is unlocked.
			switch( m_CurrentState )
			{
			case eVehicleSelectionState.VehicleSelection:
			case eVehicleSelectionState.StageSelection:
					UNLOCKING.UnlockCarColor(m_carType, m_carCostume.bodyColor); break;
			case eVehicleSelectionState.WheelSelection:
					UNLOCKING.UnlockWheelColor(m_WheelIndex, m_carCostume.wheelColor); break;			
			}
			
			PlaySoundById( UISound.PURCHASE_CONFIRM );
		}
		
		// Deducted after any unlock branch above.
		GameManager.Instance.Player.Money -= m_selectedItemCost;
		GameManager.Instance.Player.SetCurrentCarIndex(m_CarIndex);
		
		CarCostume actualCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
		CarCostume newCostume = m_carCostume; 
		//it's impossible to get between kits without buying the car
		if ( IsCarLocked() )
		{
			Debug.LogError("Impossible to get here with locked car.");
		}
				
		// Each part still locked after the purchase is reverted to the saved costume before
		// saving, so unbought previews never persist.
		if (IsWheelLocked())
		{
			newCostume.wheel 		= actualCostume.wheel;
			newCostume.wheelColor 	= actualCostume.wheelColor;
		}
		
		if (IsStageLocked())
		{
			newCostume.bodyKit = actualCostume.bodyKit;
			newCostume.bodyColor = actualCostume.bodyColor;
		}
		
		if (IsSpoilerLocked())
		{
			newCostume.spoiler = actualCostume.spoiler;	
		}

		if (IsWindowLocked())
		{
			newCostume.windowColor = actualCostume.windowColor;
		}
		
		// Colors are checked on their own, so an owned part keeps its saved color when only the
		// previewed color is unbought.
		if (IsCarColorLocked())
		{
			newCostume.bodyColor = actualCostume.bodyColor;
		}
		
		if (IsWheelColorLocked())
		{
			newCostume.wheelColor = actualCostume.wheelColor;
		}
		
		CAR_CUSTOMIZATION.SetCarCostume(m_carType, newCostume);
		
		SyncLockState();
		
		ConfigProfile();
		
		// Color is offered only with nothing locked, in the vehicle or stage view with a
		// changeable body kit, or in the wheel view with a changeable wheel.
		m_colorbtn.Hide( IsLocked() || m_CurrentState == eVehicleSelectionState.WindowTintSelection || m_CurrentState == eVehicleSelectionState.SpoilerSelection
			|| ( (m_CurrentState == eVehicleSelectionState.VehicleSelection || m_CurrentState == eVehicleSelectionState.StageSelection)
				 && ! CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) )
			|| ( m_CurrentState == eVehicleSelectionState.WheelSelection
				 && ! CAR_SPECS.IsWheelColorChangeable(m_selectedItem) ) );

		m_camerabtn.gameObject.SetActive( !IsLocked() && m_hasCameraBtn );
		
		if ( ! IsLocked() )
		{
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);
			m_carInfoText.Text = Language.Get("text_available");
		}
		
		// Clears the gamepad selection and focuses the first available control, since the bottom
		// bar may have switched from Purchase to Continue.
		if ( RRInput.AnyActiveController() )
		{
			ItemDeselect();
			FindNextNav();
		}
	}

	/// <summary>
	/// On an unlocked preview, input is blocked, the wide swipe zone is used, the camera offset
	/// tweens from NORMAL to CAP over simulationTime, and the screen enters CameraShots. A locked
	/// preview opens the purchase flow instead.
	/// </summary>
	void OnCamera()
	{
		PlaySoundById( UISound.EXTRA_SOUND );
		
		if( !IsLocked() )
		{
			UIManager.instance.blockInput = true;
			
			m_swipeZone = m_swipeZoneNWide;
			
			iTween.ValueTo(gameObject, iTween.Hash(
						   "from",				CAM_OFFSET_NORMAL,
						   "to",				CAM_OFFSET_CAP,
						   "onupdatetarget",	gameObject,
						   "onupdate",			"updateFromValueX",
						   "time",				simulationTime,
						   "easetype",			"linear"));
			
			SyncSelectionState(eVehicleSelectionState.CameraShots);
		}
		else
		{
			OnPurchase();
		}
	}
	
	/// <summary>
	/// Leaves CameraShots: normal swipe zone, offset tween back from CAP to NORMAL, and the main UI
	/// restored through PlayMainUIWideInAnimation.
	/// </summary>
	void OnCameraBack()
	{
		localPopupIsActive = false;
		
		Debug.Log ("OnCameraBack");
		PlaySoundById( UISound.OVERLAY_CLOSE );
		
		m_swipeZone = m_swipeZoneNormal;

		iTween.ValueTo(gameObject, iTween.Hash(
						   "from",				CAM_OFFSET_CAP,
						   "to",				CAM_OFFSET_NORMAL,
						   "onupdatetarget",	gameObject,
						   "onupdate",			"updateFromValueX",
						   "time",				simulationTime,
						   "easetype",			"linear"));				
		
		PlayMainUIWideInAnimation();
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// Called by name from the iTween "onupdate" of the camera offset tweens, once per tween step
	/// with the interpolated vector.
	/// </summary>
	void updateFromValueX(Vector3 value)
	{
		CAM_X_OFFSET = value.x;
		CAM_Y_OFFSET = value.y;
		CAM_Z_OFFSET = value.z;
	}
	
	/// <summary>
	/// The capture sequence itself runs in PlayWindInForCapture and the CapturePhoto coroutine.
	/// </summary>
	void OnCapture()
	{
		PlayWindInForCapture();
	}
	
	/// <summary>
	/// Shows the share popup by broadcasting Hide(false) to its children, then hides its bottom
	/// body text. With a controller active, focus is pushed onto m_fbSearchObject; otherwise that
	/// object is remembered for OnGamePadOpen.
	/// </summary>
	private void OnSharePhoto()
    {
		localPopupIsActive = true;
		
		PlaySoundById( UISound.EXTRA_SOUND );
		
		m_IsPopupActive = true;
		
		m_sharePopup.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		GameObject go = m_sharePopup.transform.FindChild("UIPanel/UITextLayer/UITextBodyBottom").gameObject;
		go.SetActive(false);
		
		localPopupIsActive = true;

		if ( RRInput.AnyActiveController() )
			PushNavBy(m_fbSearchObject);
		else
			m_lastSelectedGo = m_fbSearchObject;
    }

	/// <summary>
	/// Resets every popup button to NORMAL before hiding, so none stays highlighted the next time
	/// it opens, then pops the focus pushed by OnSharePhoto.
	/// </summary>
	private void OnCloseSharePopup()
	{
		localPopupIsActive = false;
		
		Debug.Log ("OnCloseSharePopup");
		
		m_IsPopupActive = false;
		m_sharePopup.BroadcastMessage("SetControlState", UIButton.CONTROL_STATE.NORMAL, SendMessageOptions.DontRequireReceiver);
		m_sharePopup.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		localPopupIsActive = false;
		
		if ( RRInput.AnyActiveController() )
			PopNav();
	}
	
	/// <summary>
	/// Shares the screenshot of the current car by email. The path
	/// persistentDataPath/&lt;carType&gt;.png is the one CapturePhoto writes; a missing file only
	/// prints a message. The popup is hidden either way.
	/// </summary>
	private void OnSharePhotoEmail()
	{
		PlaySoundById( UISound.EXTRA_SOUND );
		
		if ( RRInput.AnyActiveController() )
			ItemDeselect();

        string appPath = Application.persistentDataPath + "/" +m_carType.ToString() + ".png";
		if( File.Exists( appPath ) )
		{
			string subject = Language.Get("social_email_subject_android");
			RRPlugins.GetInstance().Mail.ShareImagePost( subject, string.Format( Language.Get("social_image_post_msg"), CONST.EmailAppURL ), appPath, string.Empty );
		}
		else
		{
			print("File Doesn't Exist: " + appPath);
		}
		
		m_IsPopupActive = false;
		m_sharePopup.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Logs an email share event and shows a success popup; email shares give no reward.
	/// </summary>
	void mailComposerFinished()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(eLocalyticsKey.EmailShare.ToString(), "EmailShare_Count");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Vehicle_Snapshot.ToString(), parameters);
		
		PopUpController.INSTANCE.ShowInfoPopup(
			Language.Get("text_sucess"),
			Language.Get("text_image_post_success"),
			this);
	}
	
	/// <summary>
	/// The popup's retry runs OnSharePhotoEmail again.
	/// </summary>
	void mailComposerFailed(string error)
	{
		PopUpController.INSTANCE.ShowYesNoPopup
			(Language.Get("text_problem"),
			Language.Get("text_problem_image_sharing"),
			this, "OnSharePhotoEmail", null, 0, false, true);
	}
	
	/// <summary>
	/// A car already rewarded for a Facebook share only gets the locked sound. A valid session
	/// posts at once; otherwise a login with the "email" read permission starts. The popup is
	/// hidden in every case past the first check.
	/// </summary>
	private void OnSharePhotoFB()
	{
		if ( m_arFacebookShares[(int)m_carType] )
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
			return;
		}
		
		PlaySoundById( UISound.EXTRA_SOUND );
		
		if ( RRInput.AnyActiveController() )
			ItemDeselect();

		if(RRPlugins.GetInstance().Facebook.IsSessionValid()) 
		{
			postImageToFacebook();
		} 
		else 
		{
			string[] permission = {"email"};
			RRPlugins.GetInstance().Facebook.LoginWithReadPermissions(permission);
		}

		m_IsPopupActive = false;
		m_sharePopup.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// A car already rewarded for a Twitter share only gets the locked sound. When logged in and
	/// the file exists, input is locked and an uploading popup covers the post; twitterPost or
	/// twitterPostFailed ends it. When not logged in, Login starts and twitterLogin posts after it
	/// succeeds.
	/// </summary>
	private void OnSharePhotoTW()
	{
		if ( m_arTwitterShares[(int)m_carType] )
		{
			PlaySoundById( UISound.LOCKED_UPGRADE );
			return;
		}
		
		PlaySoundById( UISound.EXTRA_SOUND );

		if ( RRInput.AnyActiveController() )
			ItemDeselect();
		
        string appPath = Application.persistentDataPath + "/" +m_carType.ToString() + ".png";
		if( RRPlugins.GetInstance().Twitter.IsLoggedIn() ) 
		{
			if( File.Exists(appPath) )
			{
				UIManager.instance.LockInput();
				PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_uploading_title"), Language.Get("text_uploading_body"), null, null, true);
				RRPlugins.GetInstance().Twitter.PerformImagePostRequest( string.Format( Language.Get("social_image_post_msg"), CONST.TwitterAppURL), appPath );
			}
			else
			{
				print("File Doesn't Exist: " + appPath);
			}
		} 
		else 
		{
			RRPlugins.GetInstance().Twitter.Login();
		}		
		
		m_IsPopupActive = false;
		m_sharePopup.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Only logs the successful login.
	/// </summary>
	private void facebookLogin()
	{
		Debug.Log("Successfully logged in to Facebook");
	}
	
	/// <summary>
	/// Releases the input lock if the login fails.
	/// </summary>
	private void facebookLoginFailed()
	{
		UIManager.instance.ClearInputLock();
	}
	
	private void facebokDialogCompleted()
	{
		Debug.Log("facebokDialogCompleted");
	}
	
	private void facebookDialogDidntComplete()
	{
		Debug.Log("facebookDialogDidntComplete");
	}
	
	/// <summary>
	/// Locks input, shows the Android progress dialog and the uploading popup, then loads the
	/// screenshot file as a texture for textureLoaded. A missing file only prints a message.
	/// </summary>
	private void postImageToFacebook()
	{
        string appPath = Application.persistentDataPath + "/" +m_carType.ToString() + ".png";
		if( File.Exists( appPath ) ) 
		{
			UIManager.instance.LockInput();
			EtceteraAndroid.showProgressDialog("","");
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_uploading_title"), Language.Get("text_uploading_body"), null, null, true);
			textureLoaded(EtceteraAndroid.textureFromFileAtPath( appPath ));
		}
		else
		{
			print("File Doesn't Exist: " + appPath);
		}
	}
		
	/// <summary>
	/// Static texture loaded for the upload; onImagePost destroys it and sets the field to null.
	/// </summary>
	private static Texture2D m_lastTakenTexture = null;
	
	/// <summary>
	/// Keeps the texture and starts the upload step.
	/// </summary>
	public void textureLoaded(Texture2D texture)
	{
		m_lastTakenTexture = texture;
		
		print ("Image size : " + texture.width + "x" + texture.height);
		
		UploadImageToFacebook();
	}

	public void textureLoadFailed(string error)
	{
		print ("textureLoadFailed: " + error);
	}
	
	bool doFacebookPostImageToFacebook;
	bool hasTimeout = false;
		
	/// <summary>
	/// Encodes the texture to PNG and schedules OnImageUploadTimeout after CONST.IMAGE_UPLOAD_TIME
	/// multiplied by the time scale; onImagePost cancels that schedule. hasTimeout is reset first
	/// so an earlier timeout does not hide this result.
	/// </summary>
	private void UploadImageToFacebook()
	{
		hasTimeout = false;
		byte[] iconBytes = m_lastTakenTexture.EncodeToPNG();
			
		Invoke("OnImageUploadTimeout", CONST.IMAGE_UPLOAD_TIME*Time.timeScale);
	}
		
	/// <summary>
	/// Ends an upload. The timeout is cancelled, the texture is freed, and the input lock and
	/// progress dialog are cleared. If the timeout already fired, its popup stands and the result
	/// is ignored. An error offers a retry through OnSharePhotoFB; a success logs and may pay a
	/// reward.
	/// </summary>
	private void onImagePost(string error, object result)
	{
		localPopupIsActive = false;

		CancelInvoke("OnImageUploadTimeout");
		
		Destroy(m_lastTakenTexture);
		
		m_lastTakenTexture = null;
		
		GC.Collect();
		
		UIManager.instance.ClearInputLock();
		EtceteraAndroid.hideProgressDialog();
		
		if( !hasTimeout )
		{
			if( error != null ) 
			{
				Debug.LogError(error);
				
				PopUpController.INSTANCE.ShowYesNoPopup
					(Language.Get("text_problem"), Language.Get("text_problem_image_sharing"),
					 this, "OnSharePhotoFB", null, 0, false, true);
			}
			else
			{
				Dictionary<string, string> logParameters = new Dictionary<string, string>();
				
				logParameters.Add(eLocalyticsKey.FacebookShare.ToString(), "FacebookShare_Count");
				RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Vehicle_Snapshot.ToString(), logParameters);
				
				int inReward = SCORE.GenerteRewardAmount(101);
				
				// If the first amount would push the running share total past
				// MAX_IMG_REWARD_AMOUNT, a second amount is drawn with the argument 50 instead.
				if ( GAME_SETTINGS.ShareImageReward + inReward > GAME_SETTINGS.MAX_IMG_REWARD_AMOUNT )
				{
					inReward = SCORE.GenerteRewardAmount(50);
				}
				
				// Rewards are paid only while the running total is under the cap. Paying marks
				// this car as shared, which blocks another Facebook share in OnSharePhotoFB.
				if ( GAME_SETTINGS.ShareImageReward < GAME_SETTINGS.MAX_IMG_REWARD_AMOUNT )
				{
					m_arFacebookShares[(int)m_carType] = true;
					
					GAME_SETTINGS.ShareImageReward += inReward;
					UpdateCashGain(inReward);
					
					ConfigProfile();
	
					PopUpController.INSTANCE.ShowInfoPopup(
						Language.Get("text_reward"),
						string.Format(Language.Get("record_share_image_reward"), inReward),
						null,null);
					
					
					Dictionary<string, string> logRewardParameters = new Dictionary<string, string>();
					logRewardParameters.Add(eLocalyticsKey.Rewards.ToString(), inReward.ToString() );
					RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Vehicle_Snapshot.ToString(), logRewardParameters);
				}
				else
				{
					PopUpController.INSTANCE.ShowInfoPopup(
						Language.Get("text_sucess"), Language.Get("text_image_post_success"));
				}
			}
		}
	}

	/// <summary>
	/// Fires when onImagePost has not cancelled it in time. Sets hasTimeout so a late result is
	/// ignored, clears the lock and dialog, and shows the failure popup.
	/// </summary>
	void OnImageUploadTimeout()
	{
		if ( RRInput.AnyActiveController() )
			FindNextNav();

		hasTimeout = true;
		UIManager.instance.ClearInputLock();
		EtceteraAndroid.hideProgressDialog();
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_image_sharing"));
	}
	
	/// <summary>
	/// Posts right after a successful login, behind the same input lock and uploading popup as
	/// OnSharePhotoTW.
	/// </summary>
	private void twitterLogin(string username)
	{
		Debug.Log("Successfully logged in to Twitter");
		UIManager.instance.LockInput();
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_uploading_title"), Language.Get("text_uploading_body"), null, null, true);
		RRPlugins.GetInstance().Twitter.PerformImagePostRequest( string.Format( Language.Get("social_image_post_msg"), CONST.TwitterAppURL),  Application.persistentDataPath + "/" +m_carType.ToString() + ".png");
	}
	
	private void twitterLoginFailed(string error)
	{
		Debug.Log("Twitter login failed: " + error);
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// A Twitter post succeeded. The lock and dialog are cleared and the share is logged. While the
	/// running total is under MAX_IMG_REWARD_AMOUNT, this car is marked and one reward amount is
	/// paid without the re-roll onImagePost uses; otherwise a plain success popup appears.
	/// </summary>
	private void twitterPost(object result)
	{
		if ( RRInput.AnyActiveController() )
			FindNextNav();
		
		Debug.Log("requestSucceededEvent");	
		
		Dictionary<string, string> logParameters = new Dictionary<string, string>();
		
		logParameters.Add(eLocalyticsKey.TwitterShare.ToString(), "TwitterShare_Count");
		FlurryAndroid.logEvent(eLocalyticsEventTag.Vehicle_Snapshot.ToString(), logParameters);
		
		UIManager.instance.ClearInputLock();
		EtceteraAndroid.hideProgressDialog();
		
		if ( GAME_SETTINGS.ShareImageReward < GAME_SETTINGS.MAX_IMG_REWARD_AMOUNT )
		{
			m_arTwitterShares[(int)m_carType] = true;
			
			int inReward = SCORE.GenerteRewardAmount(101);
		
			GAME_SETTINGS.ShareImageReward += inReward;
			UpdateCashGain(inReward);
			
			ConfigProfile();
			
			PopUpController.INSTANCE.ShowInfoPopup(
				Language.Get("text_reward"),
				string.Format(Language.Get("record_share_image_reward"), inReward),
				null,null);
			
			Dictionary<string, string> logRewardParameters = new Dictionary<string, string>();
			logRewardParameters.Add(eLocalyticsKey.Rewards.ToString(), inReward.ToString() );
			FlurryAndroid.logEvent(eLocalyticsEventTag.Vehicle_Snapshot.ToString(), logRewardParameters);
		}
		else
		{
			PopUpController.INSTANCE.ShowInfoPopup(
				Language.Get("text_sucess"), Language.Get("text_image_post_success"));
		}
	}
	
	/// <summary>
	/// Clears the lock and dialog and offers a retry that runs OnSharePhotoTW again.
	/// </summary>
	private void twitterPostFailed(string error)
	{
		Debug.Log("Twitter post failed: " + error);
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
		
		EtceteraAndroid.hideProgressDialog();
		UIManager.instance.ClearInputLock();
		PopUpController.INSTANCE.ShowYesNoPopup(
			Language.Get("text_problem"), Language.Get("text_problem_image_sharing"),
			this, "OnSharePhotoTW", null, 0, false, true);
	}

	/// <summary>
	/// Shows "+amount" and plays the cash sound. The money itself is credited by HideCashGain 3
	/// seconds later, holding the amount in m_cashGainAmount until then.
	/// </summary>
	void UpdateCashGain( int amount )
	{
		PlaySoundById( UISound.CASH_GAIN );
		
		m_cashGainAmount = amount;
		m_addonText.Hide(false);
		m_addonText.Text = "+" + m_cashGainAmount.ToString( "N0" );
		Invoke("HideCashGain", 3f);
	}
	
	int m_cashGainAmount;
	
	/// <summary>
	/// Hides the label, adds the held amount to the player's money and refreshes the cash label.
	/// </summary>
	void HideCashGain()
	{
		m_addonText.Hide(true);
		GameManager.Instance.Player.Money += m_cashGainAmount;
		ConfigProfile();
	}

	// UTILITIES
	eVehicleSelectionState m_lastStateToRestore = eVehicleSelectionState.VehicleSelection;
	
	/// <summary>
	/// Hides the lock indicator and screenshot layer, then picks the car. Back from the shop,
	/// PendingInfo supplies car, costume and state, and the tarp covers a locked car_vulture.
	/// Otherwise the player's current car and its saved costume are used. UpdateItems must run
	/// before SyncSelectionState, which reads the item lists through the lock checks.
	/// </summary>
	void InitialSimulation()
	{
		m_LockObject.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver );
		m_cameraLayer.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver );
				
		eVehicleSelectionState initialState = eVehicleSelectionState.VehicleSelection;

		if ( PendingInfo.isPending )
		{
			m_CarIndex = PendingInfo.lastCar;
			m_carType = CAR_SPECS.GetCarUnlockOrder(m_CarIndex);
			
			m_carCostume = PendingInfo.lastCostume;
			initialState = PendingInfo.lastState;
			
			if ( m_carType == eCarType.car_vulture && IsCarLocked() ) {
				m_carTarp.SetActive(true);
			} else {
				m_carTarp.SetActive(false);
			}

		}
		else
		{
			m_CarIndex = CAR_SPECS.GetCurrentCarIndex();
			m_carType = CAR_SPECS.GetCarUnlockOrder(m_CarIndex);
			
			m_carCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
			m_carTarp.SetActive(false);
		}
		
		UpdateItems();		
		SyncSelectionState(initialState);
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// Counts preload completions; from the second on, the camera field of view follows the car
	/// index.
	/// </summary>
	void OnPreloadDone()
	{
		if ( ++preloadCount >= 2 )
			m_3dCamFov.CurrentIndex = m_CarIndex;
	}
	
	/// <summary>
	/// Drops previewed colors by loading this car's saved wheel and body colors into the working
	/// costume and painting both models.
	/// </summary>
	void ResetColors()
	{
		Debug.Log("ResetColors");
		
		m_carCostume.wheelColor = CAR_CUSTOMIZATION.GetCarCostume(m_carType).wheelColor;
		m_carCostume.bodyColor	= CAR_CUSTOMIZATION.GetCarCostume(m_carType).bodyColor;
	
		SetWheelColor( m_carCostume.wheelColor );
		SetCarBodyColor( m_carCostume.bodyColor );
	}
	
	/// <summary>
	/// Shows Purchase and the lock indicator when an item or color is locked, Continue otherwise.
	/// The upgrade button needs only the car to be owned.
	/// </summary>
	void SyncLockState()
	{
		m_PurchaseGO.BroadcastMessage("Hide", !IsLocked() && !IsColorLocked(), SendMessageOptions.DontRequireReceiver);
		m_ContinueGO.BroadcastMessage("Hide", IsLocked() || IsColorLocked(), SendMessageOptions.DontRequireReceiver);
		m_LockObject.BroadcastMessage("Hide", !IsLocked() && !IsColorLocked(), SendMessageOptions.DontRequireReceiver);
		
		m_upgrade.gameObject.SetActive( !UNLOCKING.IsLocked(eItemKeys.key_mazda_rx7 + m_CarIndex) );
	}
	
	/// <summary>
	/// Sets only the tab of the given state to "OFF"; any state other than the first four counts as
	/// the spoiler tab.
	/// </summary>
	void SyncTabState(eVehicleSelectionState state)
	{
		if ( state == eVehicleSelectionState.VehicleSelection )
		{
			m_VehicleBTN.SetToggleState ("OFF");
		}
		else if ( state == eVehicleSelectionState.StageSelection )
		{
			m_StageBTN.SetToggleState ("OFF");
		}
		else if ( state == eVehicleSelectionState.WheelSelection )
		{
			m_WheelBTN.SetToggleState ("OFF");
		}
		else if ( state == eVehicleSelectionState.WindowTintSelection )
		{
			m_WindowBTN.SetToggleState ("OFF");
		}
		else
		{
			m_SpoilerBTN.SetToggleState ("OFF");
		}
	}
	
	/// <summary>
	/// Enters a state. If the preview holds anything locked and PendingInfo is not set, the saved
	/// costume is restored and the car rebuilt first, so unbought parts never carry into the next
	/// view. CameraShots keeps the tabs and stores the previous state in m_lastStateToRestore for
	/// PlayMainUIWideInAnimation. Clearing isPending at the end makes a shop return count only
	/// once.
	/// </summary>
	void SyncSelectionState(eVehicleSelectionState state)
	{
		// item or color is locked, so restore the saved costume
		if( (IsLocked() || IsColorLocked()) && ! PendingInfo.isPending )
		{
			// Forced rebuild because the car index has not changed but the costume has.
			m_carCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
			ChangeCar(true);
			ResetColors();
			SyncLockState();
		}
		
		if ( state != eVehicleSelectionState.CameraShots ) {
		
			m_CurrentState = state;
			m_VehicleBTN.SetToggleState (state == eVehicleSelectionState.VehicleSelection? "ON" : "OFF");
			m_StageBTN.SetToggleState (state == eVehicleSelectionState.StageSelection? "ON" : "OFF");
			m_WheelBTN.SetToggleState (state == eVehicleSelectionState.WheelSelection? "ON" : "OFF");
			m_WindowBTN.SetToggleState (state == eVehicleSelectionState.WindowTintSelection? "ON" : "OFF");
			m_SpoilerBTN.SetToggleState (state == eVehicleSelectionState.SpoilerSelection? "ON" : "OFF");	
		}

		switch(state)
		{
		case eVehicleSelectionState.VehicleSelection:
			SwitchToVehicleSelection();
			m_titleText.Text =  Language.Get("text_select_vehicle");
			break;
		case eVehicleSelectionState.StageSelection:
			SwitchToStageSelection();
			m_titleText.Text =  Language.Get("text_stage_selection");
			break;
		case eVehicleSelectionState.WheelSelection:
			SwitchToWheelSelection();
			m_titleText.Text =  Language.Get("text_wheel_selection");
			break;
		case eVehicleSelectionState.WindowTintSelection:
			SwitchToWindowSelection();
			m_titleText.Text =  Language.Get("text_window_tint_selection");
			break;
		case eVehicleSelectionState.SpoilerSelection:
			SwitchToSpoilerSelection();
			m_titleText.Text =  Language.Get("text_spoiler_selection");
			break;
		case eVehicleSelectionState.CameraShots:
			m_lastStateToRestore = m_CurrentState;
			PlayCameraWideInAnimation();
			m_CurrentState = eVehicleSelectionState.CameraShots;
			break;
		default: break;
		}

		m_IsFirstPass = false;
		PendingInfo.isPending = false;
	}
	
	/// <summary>
	/// Swaps the main UI for the screenshot layer and shows this car's name. If no screenshot of
	/// this car exists yet, the share button is deactivated; a failing file check is only logged.
	/// </summary>
	void PlayCameraWideInAnimation()
	{
		UIManager.instance.blockInput = false;
		
		m_commonGO.SetActive(false);
		m_ButtonLayerGO.SetActive(false);
		m_cameraLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		GameObject sp = m_cameraLayer.transform.FindChild("UISharePopup").gameObject;
		sp.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		m_captureCarName.Text = CAR_SPECS.GetCarNameByIndex(m_carType).ToUpper();
		
		try
		{
            string appPath = Application.persistentDataPath + "/" +m_carType.ToString() + ".png";
            
            if( !File.Exists( appPath ) )
			{
				sp.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			
				GameObject go = m_cameraLayer.transform.FindChild("UIShareBtn").gameObject;
				go.SetActive(false);
			}
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
		}
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// Brings back the main UI and re-enters the state saved on entering CameraShots, which also
	/// rebuilds the car view for that state.
	/// </summary>
	void PlayMainUIWideInAnimation()
	{
		UIManager.instance.blockInput = false;
		
		m_cameraLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_commonGO.SetActive(true);
		m_ButtonLayerGO.SetActive(true);
		
		m_IsFirstPass = false;
		
		SyncSelectionState(m_lastStateToRestore);
		
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	/// <summary>
	/// Starts a capture. The banner closes, freezInput stops Update and LateUpdate so the car holds
	/// still, and the back, share and capture buttons are deactivated so they do not appear in the
	/// screenshot. CapturePhoto brings everything back.
	/// </summary>
	void PlayWindInForCapture()
	{	
		if (RRPlugins.GetInstance().MediationController.IsImplemented())
			RRPlugins.GetInstance().MediationController.CloseBannerAd();
			
		freezInput = true;
		
		UIManager.instance.blockInput = true;
		
		GameObject camBackBtn = m_cameraLayer.transform.FindChild("UIBackButton").gameObject;
		camBackBtn.SetActive(false);
		
		GameObject shreBtn = m_cameraLayer.transform.FindChild("UIShareBtn").gameObject;
		shreBtn.SetActive(false);
		
		GameObject capBtn = m_cameraLayer.transform.FindChild("UICaptureBtn").gameObject;
		capBtn.SetActive(false);
		
		StartCoroutine(CapturePhoto());
		
		if ( RRInput.AnyActiveController() )
			ItemDeselect();
	}
	
	/// <summary>
	/// Waits 1 second and the end of a frame, then saves the screenshot under the car type name. It
	/// polls for the file for at most 300 frames (5 * 60, about 5 seconds at 60 fps), then waits 2
	/// more seconds before copying it to the gallery. After the sound, the shutter effect and 3
	/// more seconds, it shows the info popup, restores the buttons and releases freezInput.
	/// </summary>
	IEnumerator CapturePhoto()
	{
		yield return new WaitForSeconds(1.0f);
		yield return new WaitForEndOfFrame();
		
		// Saved under a file name relative to the app's data folder; savedPath below is the full
		// path this code expects.
		Application.CaptureScreenshot( m_carType.ToString() + ".png" );
		string savedPath = Application.persistentDataPath + "/" + m_carType.ToString() + ".png";
		
		int frame = 0;
		
		while( ! File.Exists( savedPath ) && frame < 5 * 60 ) 
		{ 
			yield return null; 
			frame++;
		}
		
		yield return new WaitForSeconds( 2.0f );
		
		EtceteraAndroid.saveImageToGallery(savedPath, m_carType.ToString());
		
		PlaySoundById( UISound.CAMERA_SHOT );
		
		GameObject shutterEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Effects/CAM_CAPTURE_960"));

		yield return new WaitForSeconds( 3.0f );
		
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_snapshot"), Language.Get("text_image_added"), this, "OnCaptureInfoDone", false);
		
		GameObject shareBtn = m_cameraLayer.transform.FindChild("UIShareBtn").gameObject;
		shareBtn.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		PlayWindOutFromCapture();
		
		freezInput = false;
	}
	
	/// <summary>
	/// Shows the banner again, iPad layouts with different arguments from the others, reactivates
	/// the three camera buttons and clears the input lock.
	/// </summary>
	void PlayWindOutFromCapture()
	{
		if ( CONST.GAME_UI == UIType.UIIpad || CONST.GAME_UI == UIType.UIIpadRetina )
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(false, true);
		}
		else
		{
			if (RRPlugins.GetInstance().MediationController.IsImplemented())
				RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
		}
		
		GameObject camBackBtn = m_cameraLayer.transform.FindChild("UIBackButton").gameObject;
		camBackBtn.SetActive(true);
		
		GameObject shreBtn = m_cameraLayer.transform.FindChild("UIShareBtn").gameObject;
		shreBtn.SetActive(true);
		
		GameObject capBtn = m_cameraLayer.transform.FindChild("UICaptureBtn").gameObject;
		capBtn.SetActive(true);
		
		UIManager.instance.ClearInputLock();
	}

	/// <summary>
	/// Restores gamepad focus after the snapshot popup.
	/// </summary>
	void OnCaptureInfoDone()
	{
		if ( RRInput.AnyActiveController() )
			FindNextNav();
	}
	
	// Switch Selection //
	void SwitchToVehicleSelection()
	{		
		// Vehicle view: no Purchase/Continue swap happens here, the slide-ins run only on a first
		// pass, and the list wraps over 21 cars. ChangeCar does the rest, then the color button is
		// set from locks and the body kit.
		GameObject ctrlBtn = null;
		
		ctrlBtn = m_ContinueGO;
		
		if ( m_IsFirstPass == true )
		{
			m_BackGO.transform.localPosition = new Vector3(-xOffSet, m_BackGO.transform.localPosition.y, m_BackGO.transform.localPosition.z);
			iTween.MoveTo(m_BackGO, iTween.Hash("x",0,  
												"islocal", true,
												"time", simulationTime,
				                      			"easeType", "linear"
				                     )
			             );
			
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
			
			ctrlBtn = m_panelsGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );			
			
			ctrlBtn = m_cameraGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );	

			ctrlBtn = m_colorGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
			
			ctrlBtn = m_upgradeGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
		}
		
		// Vehicle count; PrevVehicleSelection and NextVehicleSelection wrap modulo this value.
		m_totalItem = 21;
		
		ChangeCar(false);
		
		if ( RRInput.AnyActiveController() )
			PushNavBy(m_VehicleBTN.gameObject);
		
		m_colorbtn.Hide( IsLocked() || ! CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );
	}
	
	/// <summary>
	/// Refreshes the car type, the working costume (unless PendingInfo is set), the category
	/// indices and the per-car item keys. Spoilers take 4 keys per car from key_spoiler_rx7_1, e.g.
	/// car index 2 gets base + 8 to base + 11.
	/// </summary>
	void UpdateItems()
	{
		m_carType = CAR_SPECS.GetCarUnlockOrder(m_CarIndex);
		
		if ( !PendingInfo.isPending )
		{
			m_carCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
		}
		
		m_WindowIndex = m_carCostume.windowColor;
		m_WheelIndex = m_carCostume.wheel;
		m_SpoilerIndex = m_carCostume.spoiler;
		m_StageIndex = m_carCostume.bodyKit;
		
		m_SpoilerItemList[0] = (eItemKeys)( (int)eItemKeys.key_spoiler_rx7_1 + 4*m_CarIndex);
		m_SpoilerItemList[1] = (eItemKeys)( (int)m_SpoilerItemList[0] + 1 );
		m_SpoilerItemList[2] = (eItemKeys)( (int)m_SpoilerItemList[0] + 2 );
		m_SpoilerItemList[3] = (eItemKeys)( (int)m_SpoilerItemList[0] + 3 );
		
		// Stages 1 to 3 take 3 keys per car from key_st20_modified_1, e.g. car index 2 gets base +
		// 6, + 7, + 8. Stage 0 is the car's own key.
		eItemKeys next_key = (eItemKeys)( (int)eItemKeys.key_st20_modified_1 + 3*m_CarIndex );
		
		m_StageItemList[0] = (eItemKeys)( eItemKeys.key_mazda_rx7 + m_CarIndex );
		m_StageItemList[1] = next_key;
		m_StageItemList[2] = (eItemKeys)((int)next_key + 1);
		m_StageItemList[3] = (eItemKeys)((int)next_key + 2);
	}
	
	/// <summary>
	/// Stage view over 4 stages. On stage 0, the previous index is set to 0 so ChangeCarStage does
	/// not rebuild an existing model for the stock body.
	/// </summary>
	void SwitchToStageSelection()
	{
		if ( m_StageIndex == 0 )
			m_PrevStageIndex = m_StageIndex;
		
		m_totalItem = 4;

		AnimateUI(IsLocked());
		ChangeCarStage();
		
		if ( RRInput.AnyActiveController() )
			PushNavBy(m_StageBTN.gameObject);
		
		SyncLockState();
		
		m_colorbtn.Hide( IsLocked() || ! CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );
	}
	
	/// <summary>
	/// Wheel indices run from 0 to GetWheelCount(), hence count + 1 choices.
	/// </summary>
	void SwitchToWheelSelection()
	{
		m_totalItem = CAR_CUSTOMIZATION.GetWheelCount() + 1;
		
		AnimateUI(IsLocked());
		ChangeWheel();
		
		if ( RRInput.AnyActiveController() )
			PushNavBy(m_WheelBTN.gameObject);
		
		m_colorbtn.Hide( IsLocked() || !CAR_SPECS.IsWheelColorChangeable(m_selectedItem) );
	}

	/// <summary>
	/// Window tints wrap over the color count; the tint view never offers a color change.
	/// </summary>
	void SwitchToWindowSelection()
	{
		m_totalItem = WINDOW_SPECS.GetWindowColorCount();
		
		AnimateUI(IsLocked());
		ChangeWindowTint();
		
		if ( RRInput.AnyActiveController() )
			PushNavBy(m_WindowBTN.gameObject);
		
		m_colorbtn.Hide( true );
	}
	
	/// <summary>
	/// Spoiler index is taken from the working costume again before 4 spoilers are browsed.
	/// </summary>
	void SwitchToSpoilerSelection()
	{
		m_SpoilerIndex = m_carCostume.spoiler;
		m_totalItem = 4;
		
		AnimateUI(IsLocked());
		ChangeSpoiler();
		
		if ( RRInput.AnyActiveController() )
			PushNavBy(m_SpoilerBTN.gameObject);
		
		m_colorbtn.Hide( true );
	}
	
	/// <summary>
	/// Shows Purchase or Continue by IsLocked() alone; callers follow with SyncLockState, which
	/// also weighs color locks. On a first pass, the back button slides in from the left and the
	/// other controls from the right over simulationTime.
	/// </summary>
	void AnimateUI(bool isLocked)
	{
		GameObject ctrlBtn = null;
		
		if ( IsLocked() )
		{
			ctrlBtn = m_PurchaseGO;
			
			m_PurchaseGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			m_ContinueGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			ctrlBtn = m_ContinueGO;
			
			m_PurchaseGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			m_ContinueGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		}
		
		if ( m_IsFirstPass == true )
		{
			m_BackGO.transform.localPosition = new Vector3(-xOffSet, m_BackGO.transform.localPosition.y, m_BackGO.transform.localPosition.z);
			iTween.MoveTo(m_BackGO, iTween.Hash("x",0,  
												"islocal", true,
												"time", simulationTime,
				                      			"easeType", "linear"
				                     )
			             );	
			
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
			
			ctrlBtn = m_panelsGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );	
			
			ctrlBtn = m_cameraGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
			
			ctrlBtn = m_colorGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
			
			ctrlBtn = m_upgradeGO;
			ctrlBtn.transform.localPosition = new Vector3(xOffSet, ctrlBtn.transform.localPosition.y, ctrlBtn.transform.localPosition.z);
			iTween.MoveTo(ctrlBtn, iTween.Hash("x",0,  
											   "islocal", true,
											   "time", simulationTime,
				                      		   "easeType", "linear"
				                     )
			             );
		}
	}
	
	void PrevVehicleSelection()
	{
		// Steps back with wrap, e.g. (0 - 1 + 21) % 21 = 20.
		m_CarIndex = (m_CarIndex - 1 + m_totalItem) % m_totalItem;
		
		// In the lite app the last car is skipped, so stepping back from 0 lands on 19.
		if ( CONST.APP_TYPE == eAppType.lite && m_CarIndex == m_totalItem - 1 )
			m_CarIndex = m_totalItem - 2;
		
		m_carType = CAR_SPECS.GetCarUnlockOrder(m_CarIndex);
		// Browsing to a new car starts from its saved costume, not from the previous car's
		// preview.
		m_carCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
		
		ChangeCar(false);
	}
	
	void NextVehicleSelection()
	{
		// Steps forward with wrap, e.g. (20 + 1) % 21 = 0.
		m_CarIndex = (m_CarIndex + 1) % m_totalItem;
		
		// In the lite app, reaching the last index jumps straight to 0.
		if ( CONST.APP_TYPE == eAppType.lite && m_CarIndex == m_totalItem - 1 )
			m_CarIndex = 0;
		
		m_carType = CAR_SPECS.GetCarUnlockOrder(m_CarIndex);
		m_carCostume = CAR_CUSTOMIZATION.GetCarCostume(m_carType);
		
		ChangeCar(false);
	}

	private int unloadingCount;
	private int preloadCount = 0;
	
	/// <summary>
	/// Replaces both models with new ones built from the working costume. Headlight references and
	/// flares are updated and a lens flare collider is added before the copy is cloned. The clone's
	/// light objects are switched off and its y-scale is set to -1.
	/// </summary>
	void CreateNewCar()
	{
		GameObject go = null;
		
		if ( m_CurrentCarGO != null ) {
			Destroy(m_CurrentCarGO);
			Destroy(m_CurrentCarGOFlip);
			
			m_CurrentCarGO = null;
			m_CurrentCarGOFlip = null;
		}

		m_CurrentCarGO = CAR_SPECS.CreateShowRoomCar(m_carType, m_carCostume, false, -1);

		m_headlightL = m_CurrentCarGO.transform.FindChild("headlight_L").gameObject;
		m_headlightR = m_CurrentCarGO.transform.FindChild("headlight_R").gameObject;
		
		UpdateLensflares();
		
		CAR_SPECS.AddLensFlareCollider(m_CurrentCarGO);
		
		m_CurrentCarGOFlip = (GameObject)Instantiate( m_CurrentCarGO );
		
		go = m_CurrentCarGOFlip.transform.FindChild("headbeams").gameObject;
		go.SetActive(false);
		
		go = m_CurrentCarGOFlip.transform.FindChild("brakelights").gameObject;
		go.SetActive(false);
		
		go = m_CurrentCarGOFlip.transform.FindChild("headlights").gameObject;
		go.SetActive(false);
		
		go = m_CurrentCarGOFlip.transform.FindChild("reverselights").gameObject;
		go.SetActive(false);
		
		go = m_CurrentCarGOFlip.transform.FindChild("headlight_L").gameObject;
		go.SetActive(false);
		
		go = m_CurrentCarGOFlip.transform.FindChild("headlight_R").gameObject;
		go.SetActive(false);
		
		// The holder is set to identity while the cars are parented, so they take on their spawn
		// rotation as local rotation. Its yaw is restored after, e.g. 215 degrees returns as (0,
		// 215, 0), with pitch and roll dropped.
		Vector3 rotatedEuler = m_carHolder.transform.eulerAngles;
		
		m_carHolder.transform.rotation = Quaternion.identity;
		
		m_CurrentCarGO.transform.parent = m_carHolder.transform;
		m_CurrentCarGOFlip.transform.parent = m_carHolder.transform;

		m_CurrentCarGOFlip.transform.localScale = new Vector3(1f, -1f, 1f);
		
		m_carHolder.transform.rotation = Quaternion.Euler(0f, rotatedEuler.y, 0f);
		
		// Frees assets no longer referenced after the old models were destroyed.
		Resources.UnloadUnusedAssets();
		
		Debug.Log(PendingInfo.isPending);
		
		// A locked color in the new costume is replaced by the saved colors, except on a shop
		// return, where the preview is kept.
		if( IsCarColorLocked() || IsWheelColorLocked())
		{				
			if( ! PendingInfo.isPending )
				ResetColors();
		}
	}
	
	/// <summary>
	/// Rebuilds the car when the index changed or isForced is set, then refreshes the item keys.
	/// The rest runs on every call: selected item, lock state, stats, and the name, price or
	/// "available" texts.
	/// </summary>
	void ChangeCar(bool isForced)
	{
		if ( m_CarIndex != m_PrevCarIndex || isForced )
		{
			m_PrevCarIndex = m_CarIndex;
			
			CreateNewCar();
			
			Debug.Log ("Car Changed to -> " + m_CarIndex + " local State: " + IsLocked());
			
			UpdateItems();
		}
		
		// In the vehicle view the selected item is the car's own key, which OnPurchaseConfirm
		// unlocks through CAR_SPECS.UnlockCar.
		m_selectedItem = eItemKeys.key_mazda_rx7 + m_CarIndex;
		
		// Only an owned car becomes the player's current car.
		if ( !IsLocked() )
			GameManager.Instance.Player.SetCurrentCarIndex(m_CarIndex);
		
		SyncLockState();
		
		SyncStatsBar();
		
		if ( !IsLocked() )
		{
			m_carTarp.SetActive(false);
			
			m_itemNameText.Text = CAR_SPECS.GetCarNameByIndex(m_carType).ToUpper();
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);
			m_carInfoText.Text = Language.Get("text_available");
			
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.Vehicle_Used.ToString(), CAR_SPECS.GetCarNameByIndex(m_carType).ToUpper());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Vehicle.ToString(), parameters1);
		}
		else
		{
			m_itemNameText.Text = CAR_SPECS.GetCarNameByIndex(m_carType).ToUpper();
			
			// A locked car_vulture shows the tarp and the "locked" text with no price, and its
			// headlight objects are switched off.
			if ( m_carType == eCarType.car_vulture )
			{
				m_carTarp.SetActive(true);
				m_carInfoText.Hide(false);
				m_itemPriceText.Hide(true);
				m_carInfoText.Text = Language.Get("text_locked");
					
				GameObject lens = null;
				
				lens = m_CurrentCarGO.transform.FindChild("headlight_L").gameObject;
				lens.SetActive(false);
				
				lens = m_CurrentCarGO.transform.FindChild("headlight_R").gameObject;
				lens.SetActive(false);
			}
			else 
			{
				// Any other locked car shows its price from UpdateSelectedItemCost, e.g. 25000 as
				// "$25,000".
				UpdateSelectedItemCost();
                m_carTarp.SetActive(false);
                m_carInfoText.Hide(true);
                m_itemPriceText.Hide(false);  
                
				m_itemPriceText.Text = "$" + m_selectedItemCost.ToString("N0");
			}
		}
		
		m_colorbtn.Hide( IsLocked() || ! CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );
		m_camerabtn.gameObject.SetActive(!IsLocked() && m_hasCameraBtn);
		
	}
	// end
	
	// Update Stage //
	void PrevStageSelection()
	{
		// Steps back over the 4 stages with wrap, e.g. 0 becomes 3.
		m_StageIndex = (m_StageIndex - 1 + m_totalItem) % m_totalItem;
		ChangeCarStage();
	}
	
	void NextStageSelection()
	{
		m_StageIndex = (m_StageIndex + 1) % m_totalItem;
		ChangeCarStage();
	}
	
	/// <summary>
	/// A stage is a body kit, so the whole model is rebuilt when the stage changes or no model
	/// exists. An unlocked stage is saved and logged; a locked one shows its price, hidden for
	/// stage 0, which is the car itself.
	/// </summary>
	void ChangeCarStage()
	{		
		// The model is also built when none exists yet, after the stats bar is refreshed.
		if ( ( m_CurrentCarGO == null ) || m_StageIndex != m_PrevStageIndex )
		{
			if ( m_CurrentCarGO == null )
				SyncStatsBar();
			
			m_PrevStageIndex = m_StageIndex;
			m_carCostume.bodyKit = m_StageIndex;
		
			CreateNewCar();
			
			Debug.Log ("Car Stage Changed to -> " + m_StageIndex);
		}
		
		m_selectedItem = m_StageItemList[m_StageIndex];

		if ( !IsLocked() )
			CAR_CUSTOMIZATION.SetCarCostumePart(m_carType, eCostumePart.BodyKit.ToString(), m_StageIndex);
		
		m_itemNameText.Text = UNLOCKING.GetStageName(m_StageIndex);
		
		SyncLockState();
		
		if ( !IsLocked() )
		{
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);
			m_carInfoText.Text = Language.Get("text_available");
		
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.FavoriteVehicleBodyKit.ToString(), UNLOCKING.GetStageName(m_StageIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters1);
			
			Dictionary<string, string> parameters2 = new Dictionary<string, string>();
			
			parameters2.Add(eLocalyticsKey.FavoriteVehicleBodyKit.ToString(), UNLOCKING.GetStageName(m_StageIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Customization.ToString(), parameters2);
		}
		else
		{
			m_carInfoText.Hide(true);
			m_itemPriceText.Hide(false);
			
			// Stage 0 on a locked car is the car itself, so no separate stage price is shown.
			if ( m_StageIndex == 0 )
				m_itemPriceText.Hide(true);
				
			m_itemPriceText.Text = "$" + UNLOCKING.STAGE_PRICE[m_carType][m_StageIndex].ToString("N0");
		}
		
		m_colorbtn.Hide( IsLocked() || ! CAR_SPECS.IsCarColorChangeable(m_carType, (eCarStage)m_carCostume.bodyKit) );
		m_camerabtn.gameObject.SetActive(!IsLocked() && m_hasCameraBtn);
	}// end
	
	// Update Wheel //
	void PrevWheelSelection()
	{
		// Steps back over wheel indices 0..GetWheelCount() with wrap.
		m_WheelIndex = (m_WheelIndex - 1 + m_totalItem) % m_totalItem;
		ChangeWheel();
	}
	
	void NextWheelSelection()
	{
		m_WheelIndex = (m_WheelIndex + 1) % m_totalItem;
		ChangeWheel();
	}
	
	/// <summary>
	/// Makes the model if missing. A new wheel index updates the wheel shader on both models; an
	/// unlocked wheel is saved. The wheel color comes from the saved color for this wheel unless
	/// PendingInfo is set. Lock, name and price text follow.
	/// </summary>
	void ChangeWheel()
	{
		if ( m_CurrentCarGO == null )
		{
			CreateNewCar();
			SyncStatsBar();
		}
		
		if ( m_WheelIndex != m_PrevWheelIndex )
		{	
			m_PrevWheelIndex = m_WheelIndex;
			m_carCostume.wheel = m_WheelIndex;
			WHEEL_SPECS.ApplyWheelShader(m_CurrentCarGO, m_carType, true, m_carCostume);
			WHEEL_SPECS.ApplyWheelShader(m_CurrentCarGOFlip, m_carType, true, m_carCostume);
			
			Debug.Log ("Changed Wheel Index -> " + m_WheelIndex);
		}
		
		m_selectedItem = eItemKeys.key_wheel_sportsine_type_1 + m_WheelIndex;

		m_colorbtn.Hide( IsLocked() || !CAR_SPECS.IsWheelColorChangeable(m_selectedItem) );
		m_camerabtn.gameObject.SetActive(!IsLocked() && m_hasCameraBtn);
		
		if ( !IsLocked() )
			CAR_CUSTOMIZATION.SetCarCostumePart(m_carType, eCostumePart.Wheel.ToString(), m_WheelIndex);
		
		// WheelColor Reset
		if (! PendingInfo.isPending)
		{
			// Each wheel keeps its own saved color, so switching wheels reloads that wheel's
			// color.
			m_carCostume.wheelColor = CAR_CUSTOMIZATION.GetWheelColor(m_carType, m_WheelIndex);
		}
		
		SetWheelColor( m_carCostume.wheelColor );
		
		SyncLockState();
		
		m_itemNameText.Text = UNLOCKING.GetWheelName(m_WheelIndex);
		
		// "Available" shows only when nothing is locked. When another part is locked but this
		// wheel is owned, the price line is hidden.
		if ( !IsLocked() && !IsWheelLocked())
		{
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);
			m_carInfoText.Text = Language.Get("text_available");
		
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.FavoriteVehicleWheel.ToString(), UNLOCKING.GetWheelName(m_WheelIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters1);
			
			Dictionary<string, string> parameters2 = new Dictionary<string, string>();
			
			parameters2.Add(eLocalyticsKey.FavoriteVehicleWheel.ToString(), UNLOCKING.GetWheelName(m_WheelIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Customization.ToString(), parameters2);
		}
		else
		{
			m_carInfoText.Hide(true);
			m_itemPriceText.Hide(false);
			m_itemPriceText.Text = "$" + UNLOCKING.WHEEL_PRICE[m_selectedItem].ToString("N0");
			
			if ( !IsWheelLocked() )
				m_itemPriceText.Hide(true);
		}
	}
	
	// WindowTint //
	void PrevWindowSelection()
	{
		// Steps back over window tints with wrap.
		m_WindowIndex = (m_WindowIndex - 1 + m_totalItem) % m_totalItem;
		ChangeWindowTint();
	}
	
	void NextWindowSelection()
	{
		m_WindowIndex = (m_WindowIndex + 1) % m_totalItem;
		ChangeWindowTint();
	}
	
	/// <summary>
	/// Makes the model if missing. A new index is clamped to 0 if past the color list, then applied
	/// to both models, with window init on the main model only. An unlocked tint is saved. The
	/// price is a flat WINDOWCOLOR_PRICE, hidden for tint 0.
	/// </summary>
	void ChangeWindowTint()
	{
		if ( m_CurrentCarGO == null )
		{
			CreateNewCar();
			SyncStatsBar();
		}
		
		if ( m_WindowIndex != m_PrevWindowIndex )
		{	
			Color[] windowColors = WINDOW_SPECS.GetWindowColors();
			
			// An index carried over from a saved costume can be past the color list; it falls back
			// to the first tint.
			if (m_WindowIndex >= windowColors.Length)
			{
				m_WindowIndex = 0;	
			}
			
			Color color = windowColors[m_WindowIndex];
			
			m_PrevWindowIndex = m_WindowIndex;
			m_carCostume.windowColor = m_WindowIndex;
			CAR_CUSTOMIZATION.CustomizeCarWindowInit(ref m_CurrentCarGO, m_WindowIndex, true);
			CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGO, color, "window");
			CAR_CUSTOMIZATION.CustomizeMaskColor(ref m_CurrentCarGOFlip, color, "window");
			
			Debug.Log ("Changed WindowTint Index -> " + m_WindowIndex);
		}

		if ( !IsLocked() )
			CAR_CUSTOMIZATION.SetCarCostumePart(m_carType, eCostumePart.WindowTint.ToString(), m_WindowIndex);
		
		SyncLockState();
		
		if ( !IsLocked() )
		{
			m_itemNameText.Text = UNLOCKING.GetWindowName(m_WindowIndex);
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);
			m_carInfoText.Text = Language.Get("text_available");
		
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.FavoriteVehicleWindowTint.ToString(), UNLOCKING.GetWindowName(m_WindowIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters1);
			
			Dictionary<string, string> parameters2 = new Dictionary<string, string>();
			
			parameters2.Add(eLocalyticsKey.FavoriteVehicleWindowTint.ToString(), UNLOCKING.GetWindowName(m_WindowIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Customization.ToString(), parameters2);
		}
		else
		{
			m_itemNameText.Text = UNLOCKING.GetWindowName(m_WindowIndex);
			m_carInfoText.Hide(true);
			m_itemPriceText.Hide(false);
			
			if ( m_WindowIndex == 0 )
				m_itemPriceText.Hide(true);
			
			m_itemPriceText.Text = "$" + UNLOCKING.WINDOWCOLOR_PRICE.ToString("N0");
		}
		
		m_camerabtn.gameObject.SetActive(!IsLocked() && m_hasCameraBtn);
	}// end
	
	// Update Spoiler //
	void PrevSpoilerSelection()
	{
		// Steps back over the 4 spoilers with wrap.
		m_SpoilerIndex = (m_SpoilerIndex - 1 + m_totalItem) % m_totalItem;
		ChangeSpoiler();
	}
	
	void NextSpoilerSelection()
	{
		m_SpoilerIndex = (m_SpoilerIndex + 1) % m_totalItem;
		ChangeSpoiler();
	}
	
	/// <summary>
	/// Makes the model if missing and applies a new spoiler index to the main model. An unlocked
	/// spoiler is saved. Names, price and availability text follow.
	/// </summary>
	void ChangeSpoiler()
	{
		if ( m_CurrentCarGO == null )
		{
			CreateNewCar();
			SyncStatsBar();
		}
		
		if ( m_SpoilerIndex != m_PrevSpoilerIndex )
		{	
			m_PrevSpoilerIndex = m_SpoilerIndex;
			
			m_carCostume.spoiler = m_SpoilerIndex;
			CAR_CUSTOMIZATION.CustomizeCarSpoiler(ref m_CurrentCarGO, m_carType, m_SpoilerIndex, true);
			
			Debug.Log ("Changed SpoilerIndex -> " + m_SpoilerIndex);
		}
		
		m_selectedItem = m_SpoilerItemList[m_SpoilerIndex];

		if ( !IsLocked() )
			CAR_CUSTOMIZATION.SetCarCostumePart(m_carType, eCostumePart.SpoilerKit.ToString(), m_SpoilerIndex);
		
		SyncLockState();
		
		if ( !IsLocked() )
		{
			m_itemNameText.Text = UNLOCKING.GetSpoilerName(m_carType, m_SpoilerIndex);
			m_carInfoText.Hide(false);
			m_itemPriceText.Hide(true);	
			
			// Spoiler index 0 shows the "no spoiler" name and an empty info line.
			if ( m_SpoilerIndex == 0 )
			{
				m_itemNameText.Text = Language.Get("text_no_spoiler");
				m_carInfoText.Text = string.Empty;
			}
			else
			{
				m_carInfoText.Text = Language.Get("text_available");
			}
			
			Dictionary<string, string> parameters1 = new Dictionary<string, string>();
			
			parameters1.Add(eLocalyticsKey.FavoriteVehicleSpoiler.ToString(), UNLOCKING.GetSpoilerName(m_carType, m_SpoilerIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_carType], parameters1);
			
			Dictionary<string, string> parameters2 = new Dictionary<string, string>();
			
			parameters2.Add(eLocalyticsKey.FavoriteVehicleSpoiler.ToString(), UNLOCKING.GetSpoilerName(m_carType, m_SpoilerIndex));
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Customization.ToString(), parameters2);
		}
		else
		{
			m_itemNameText.Text = UNLOCKING.GetSpoilerName(m_carType, m_SpoilerIndex);
			m_carInfoText.Hide(true);
			m_itemPriceText.Hide(false);
			
			if ( m_SpoilerIndex == 0 )
				m_itemPriceText.Hide(true);
			
			m_itemPriceText.Text = "$" + UNLOCKING.SPOILER_PRICE[m_carType][m_SpoilerIndex].ToString("N0");
		}
		
		m_camerabtn.gameObject.SetActive(!IsLocked() && m_hasCameraBtn);
	}
	
	/// <summary>
	/// Writes a stat's label and value into the ATTRIB and VALUE children of its text root.
	/// </summary>
	void UpdateTextValue(GameObject go, string attibText, string valueText)
	{
		SpriteText st = null;
		st = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
		st.Text = attibText;
		
		st = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
		st.Text = valueText;
	}// end
	
	/// <summary>
	/// Fills the four stat bars and their percentages for the current car. The acceleration and top
	/// speed maxima include the player's per-car setting offset. Each percentage is current / max *
	/// 100, rounded, e.g. 45 of 60 shows "75%".
	/// </summary>
	void SyncStatsBar()
	{
		PlayerProfile player = GameManager.Instance.Player;
		
		CarStats cap = CAR_SPECS.GetCarMaxStats(m_carType);
		
		float accelValue = player.GetCarCurrentValue(m_carType, eUpgradeType.Acceleration);
		float brakeValue = player.GetCarCurrentValue(m_carType, eUpgradeType.Braking);
		float handleValue = player.GetCarCurrentValue(m_carType, eUpgradeType.Handling);
		float topSpeedValue = player.GetCarCurrentValue(m_carType, eUpgradeType.TopSpeed);
			
		UpdateBar(m_accelBars, m_accelTextRoot, accelValue, cap.MaxAcceleration + player.GetUpgradeTypeSettingOffset(m_carType, eUpgradeType.Acceleration));
		UpdateBar(m_brakeBars, m_brakeTextRoot, brakeValue, cap.MaxBrake);
		UpdateBar(m_handleBars, m_handleTextRoot, handleValue, cap.MaxHandling);
		UpdateBar(m_speedBars, m_speedTextRoot, topSpeedValue, cap.MaxTopSpeed + player.GetUpgradeTypeSettingOffset(m_carType, eUpgradeType.TopSpeed));
		
		UpdateTextValue(m_panelsGO.transform.FindChild("ACCEL/TEXT").gameObject, Language.Get("stat_accel"),  Mathf.RoundToInt((accelValue/ (cap.MaxAcceleration + player.GetUpgradeTypeSettingOffset(m_carType, eUpgradeType.Acceleration)))*100f) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("BRAKE/TEXT").gameObject, Language.Get("stat_brake"),  Mathf.RoundToInt((brakeValue/cap.MaxBrake)*100f) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("HANDLING/TEXT").gameObject, Language.Get("stat_handle"),  Mathf.RoundToInt((handleValue/cap.MaxHandling)*100f) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("SPEED/TEXT").gameObject, Language.Get("stat_top_speed"),  Mathf.RoundToInt((topSpeedValue/ (cap.MaxTopSpeed + player.GetUpgradeTypeSettingOffset(m_carType, eUpgradeType.TopSpeed)))*100f) + "%");
	}
	
	/// <summary>
	/// Sets the CARMAX piece from the maximum and the FULL piece from the current value, and hides
	/// the PREVIEW piece.
	/// </summary>
	void UpdateBar(UIButton[] bars, GameObject textRoot, float currentValue, float maxValue)
	{		
		bars[1].TruncateRight(maxValue);
		bars[2].Hide(true);
		bars[3].TruncateRight(currentValue);
	}
	
	/// <summary>
	/// Per-car flags set after a rewarded share; they stop OnSharePhotoFB and OnSharePhotoTW from
	/// sharing that car again.
	/// </summary>
	private bool[] m_arTwitterShares = new bool[21];
	private bool[] m_arFacebookShares = new bool[21];
	
	/// <summary>
	/// Set during the capture sequence; Update and LateUpdate return at once while it holds.
	/// </summary>
	bool freezInput;
	/// <summary>
	/// Set once the arrow buttons have distinct centers, meaning the layout is done and the swipe
	/// rects can be built.
	/// </summary>
	bool swipeInitialized;
	eMouseState m_mouseState;
	float fingerXdiff;
	float fingerYdiff;
	/// <summary>
	/// True while swipe deltas drive the car and camera instead of the automatic spin.
	/// UseFingerValue clears it 3 seconds after a touch ends; a touch outside the zone clears it at
	/// once.
	/// </summary>
	bool usingUserFinger;
	/// <summary>
	/// Velocity state that Mathf.SmoothDamp carries between calls.
	/// </summary>
	float dumpSpeedX;
	float dumpSpeedY;
	
	/// <summary>
	/// Tracks the mouse state, then reads touches inside the swipe zone when no popup is open. A
	/// touch beginning outside the arrow rects disables both arrows and cancels a pending release.
	/// Moves of more than 2 pixels set the finger deltas. Ending a touch schedules the release
	/// after 3 seconds. A touch outside the zone releases at once.
	/// </summary>
	public override void Update () 
	{
		if ( !isInit )
			return;
		
		if ( freezInput )
			return;
		
		// update mouseState
		switch( m_mouseState )
		{
		case eMouseState.Down:
			if ( Input.GetMouseButtonUp(0) )		m_mouseState = eMouseState.Up;
			else									m_mouseState = eMouseState.Move;
			break;
		case eMouseState.Move:
			if ( Input.GetMouseButtonUp(0) )		m_mouseState = eMouseState.Up;
			break;	
		case eMouseState.Up:
			if ( Input.GetMouseButtonDown(0) )		m_mouseState = eMouseState.Down;
			else									m_mouseState = eMouseState.None;
			break;
		case eMouseState.None:
			if ( Input.GetMouseButtonDown(0) )		m_mouseState = eMouseState.Down;
			break;
		}
		
		if ( swipeInitialized &&
			! PopUpController.INSTANCE.IsPopupActive() &&
			!m_IsPopupActive )
		{
			for ( int i = 0 ; i < Input.touches.Length ; ++i )
			{
				Touch touch = Input.touches[i];
				
				if ( m_swipeZone.Contains( touch.position ) )
				{
					// A touch that begins on an arrow leaves the arrows enabled, so it can still
					// press them.
					if( touch.phase == TouchPhase.Began )
					{
						if( !m_rightBtnRect.Contains( touch.position ) &&
						    !m_leftBtnRect.Contains( touch.position ) )
						{
							CancelInvoke("UseFingerValue");
							
							m_leftBtn.controlIsEnabled = false;
							m_rightBtn.controlIsEnabled = false;
						}
					}
					else if( touch.phase == TouchPhase.Moved )
					{
						// Small jitter of 2 pixels or less is not treated as a swipe.
						if( touch.deltaPosition.magnitude > 2f )
						{
							// && binds tighter than ||: the move counts when it is off both
							// arrows, or when both arrows are already disabled, so a swipe that
							// started elsewhere may cross the arrows.
							if( !m_rightBtnRect.Contains( touch.position ) &&
							    !m_leftBtnRect.Contains( touch.position ) ||
							    (!m_leftBtn.controlIsEnabled && !m_rightBtn.controlIsEnabled))
							{
								usingUserFinger = true;
								
								UIManager.instance.LockInput();
								
								fingerXdiff = touch.deltaPosition.x;
								fingerYdiff = touch.deltaPosition.y;
								
								fingerXdiff = Mathf.Clamp(fingerXdiff, -SWIPE_DELTA_X, SWIPE_DELTA_X);
								fingerYdiff = Mathf.Clamp(fingerYdiff, -SWIPE_DELTA_Y, SWIPE_DELTA_Y);
								
								// Each delta is clamped first, then eased toward zero with the
								// device's damping time scaled by the frame time.
								fingerXdiff = Mathf.SmoothDamp (fingerXdiff, 0f, ref dumpSpeedX, Time.deltaTime * SWIPE_HORI_SPEED);
								fingerYdiff = Mathf.SmoothDamp (fingerYdiff, 0f, ref dumpSpeedY, Time.deltaTime * SWIPE_VERT_SPEED);
								
								m_leftBtn.controlIsEnabled = false;
								m_rightBtn.controlIsEnabled = false;
							}
						}
					}
					else if(touch.phase == TouchPhase.Ended ||
							touch.phase == TouchPhase.Canceled)
					{
						// The car holds the swiped pose for 3 seconds before the automatic spin
						// resumes.
						Invoke("UseFingerValue", 3f);
						UIManager.instance.ClearInputLock();
						m_leftBtn.controlIsEnabled = true;
						m_rightBtn.controlIsEnabled = true;
					}
				}
				else
				{				
					// A touch outside the zone hands control back at once and re-enables the
					// arrows.
					usingUserFinger = false;
					UIManager.instance.ClearInputLock();
					m_leftBtn.controlIsEnabled = true;
					m_rightBtn.controlIsEnabled = true;
				}
			}
		}
	}
		
	/// <summary>
	/// Invoked by name 3 seconds after a swipe ends; Update cancels it when a new swipe begins.
	/// </summary>
	private void UseFingerValue()
	{
		usingUserFinger = false;
		UIManager.instance.ClearInputLock();
	}
	
	/// <summary>
	/// Rebuilds the swipe and arrow rects for the new screen size before the base class handles the
	/// resize.
	/// </summary>
	public override void OnScreenResize()
	{
		UpdateSwipeZone();
		
		base.OnScreenResize();		
	}
	
	/// <summary>
	/// Builds the swipe zone around the lock indicator. Its width is the span from the left arrow's
	/// top-left to the right arrow's bottom-right plus two arrow widths, e.g. 300 + 2 * 40 = 380;
	/// its height is four lock heights. The wide zone doubles the width, which in a Rect keeps the
	/// left edge and grows to the right.
	/// </summary>
	private void UpdateSwipeZone()
	{
		UIButton leftBtn = m_ButtonLayerGO.transform.FindChild("UIMainLeftArrowBtn").gameObject.GetComponent<UIButton>();
		UIButton rightBtn = m_ButtonLayerGO.transform.FindChild("UIMainRightArrowBtn").gameObject.GetComponent<UIButton>();
		UIButton lock_ = prefabGO.transform.FindChild("UICommonLayer/UILocaked").gameObject.GetComponent<UIButton>();
		
		float width = Mathf.Abs(leftBtn.TopLeft.x - rightBtn.BottomRight.x) + m_leftBtn.width*2;
		float height = lock_.height*4;
		
		m_swipeZoneNormal = GameUtil.CreateRectAroundUIShape( lock_.GetCenterPoint() - new Vector3(m_leftBtn.width/2, 0, 0), width, height, 1, 1, UIManager.instance.uiCameras[0].camera );
		m_swipeZone = m_swipeZoneNormal;
		
		m_swipeZoneNWide = m_swipeZoneNormal;
		m_swipeZoneNWide.width *=2;
		
		m_leftBtnRect = GameUtil.CreateRectAroundUIShape( m_leftBtn.GetCenterPoint(),
															m_leftBtn.width,
															m_leftBtn.height,
															2, 2, UIManager.instance.uiCameras[0].camera );
		
		m_rightBtnRect = GameUtil.CreateRectAroundUIShape( m_rightBtn.GetCenterPoint(),
															m_rightBtn.width,
															m_rightBtn.height,
															2, 2, UIManager.instance.uiCameras[0].camera );
	}
	
	/// <summary>
	/// Builds the swipe rects once the layout exists, then decays the finger deltas. With no swipe,
	/// the car spins automatically except in the wheel, spoiler and camera views, which keep their
	/// tweened angle. During a swipe the car yaws by the x delta and the pitch drops by the y
	/// delta. The camera is placed last.
	/// </summary>
	public void LateUpdate()
	{
		if ( !isInit )
			return;
				
		if ( freezInput )
			return;
		
		if( !swipeInitialized )
		{
			UIButton leftBtn = m_ButtonLayerGO.transform.FindChild("UIMainLeftArrowBtn").gameObject.GetComponent<UIButton>();
			UIButton rightBtn = m_ButtonLayerGO.transform.FindChild("UIMainRightArrowBtn").gameObject.GetComponent<UIButton>();
			
			if( leftBtn.GetCenterPoint() != rightBtn.GetCenterPoint() )
			{
				UpdateSwipeZone();
				
				swipeInitialized = true;
			}
		}

		// With SMOOTHING_X 2 at 60 fps, each frame moves the delta about 3% of the way to zero.
		fingerXdiff = Mathf.Lerp(fingerXdiff, 0f, Time.deltaTime * SMOOTHING_X);
		fingerYdiff = Mathf.Lerp(fingerYdiff, 0f, Time.deltaTime * SMOOTHING_Y);
		
		if ( !usingUserFinger )
		{
			switch( m_CurrentState )
			{
			case eVehicleSelectionState.WheelSelection:
			case eVehicleSelectionState.SpoilerSelection:
			case eVehicleSelectionState.CameraShots:
				// do nothing
				break;
			default:
				m_carHolder.transform.Rotate(Vector3.up, Time.deltaTime * ROTATION_SPEED);
				break;
			}
		}
		else
		{
			m_carHolder.transform.Rotate(Vector3.up, -fingerXdiff);
			m_camYAngle -= fingerYdiff;
		}
		
		// Keeps the pitch between 0 and 30 degrees, whether it came from a swipe or from the
		// camera anchor.
		m_camYAngle = Mathf.Clamp(m_camYAngle, CAM_MIN_Y_ANGLE, CAM_MAX_Y_ANGLE);
		
		Quaternion rot = Quaternion.Euler(m_camYAngle,0,0);
		// Camera position is the pitched offset added to the target. At pitch 0 with the iPhone
		// normal offset (1.3, 1, 15), the camera sits at target + (1.3, 1, -15) and faces along
		// that pitch.
		Vector3 lookAt = rot * new Vector3(CAM_X_OFFSET, CAM_Y_OFFSET, -CAM_Z_OFFSET) + m_camLookAt.position;
		
		m_3dCamGO.transform.rotation = rot;
		m_3dCamGO.transform.position = lookAt;
		
		UpdateLensflares();
	}
	
	/// <summary>
	/// Hides both flares for a locked car_vulture; otherwise puts them on the headlight objects.
	/// Nothing happens until both flares exist, and the flares do not move while a headlight
	/// reference is missing.
	/// </summary>
	void UpdateLensflares()
	{
		if( m_lensflareL && m_lensflareR )
		{
			if( m_carType == eCarType.car_vulture && IsCarLocked() )
			{
				m_lensflareL.SetActive(false);
				m_lensflareR.SetActive(false);
			}
			else if( m_headlightL && m_headlightR )
			{
				m_lensflareL.SetActive(true);
				m_lensflareR.SetActive(true);
				
				m_lensflareL.transform.position = m_headlightL.transform.position;
				m_lensflareR.transform.position = m_headlightR.transform.position;
			}
		}
	}
}
