/*
 * Drives the in-race pause menu: it shows one of four sub-panels under a pause root, writes each
 * changed option into GAME_SETTINGS, pushes it to the live HUD, camera, steering and input
 * controllers, and logs it to analytics. Start finds the panels and wires both touch buttons and a
 * gamepad navigation chain to this class's methods by name; OnPause binds the gamepad handlers,
 * and OnResume unbinds them once it leaves the game-options panel. m_state records the shown
 * panel, so Back and Resume step out of a sub-panel before unpausing. The exit paths confirm
 * through a yes/no popup, end the level, run the track-unlock check and load the next scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton-style pause menu; Awake publishes the instance through INSTANCE, and Start must run
/// before any panel switch, because every panel and option-button field is filled there.
/// </summary>
public class PauseMenuController : UIBase {

    /// <summary>
    /// Set in Awake, so it holds whichever instance ran Awake last.
    /// </summary>
    public static PauseMenuController INSTANCE = null;

    /// <summary>
    /// Public, but Start overwrites it with the child named "UIPauseRoot", so a value set in the
    /// inspector does not survive.
    /// </summary>
    public GameObject m_pauseRoot;

    #region Private members
    /// <summary>
    /// The sub-panel now shown. OnResume and OnItemSelect branch on it, and every panel-switching
    /// method sets it.
    /// </summary>
    private  enum eGameOptionState 
    {
        gameoptions        = 0,
        adjustControls    ,
        changePosition    ,
        mainsettings      ,
    }
    /// <summary>
    /// Starts at the game-options panel, which is also the only state from which OnResume really
    /// resumes the race.
    /// </summary>
    private eGameOptionState m_state = eGameOptionState.gameoptions;
    private GameObject m_adjustControlsPanel;
    private GameObject m_changePositionPanel;
    private GameObject m_gameOptionsPanel;

    /// <summary>
    /// Only OnBack reads mainSettingsVisible, so Back leaves the main-settings panel without
    /// resuming. SetMainSettingsVisible sets it and SetGameOptionsVisible clears it.
    /// </summary>
    private GameObject m_mainSettingsPanel;

    /// <summary>
    /// Kept so their touch input can be switched off while a gamepad is active. Both stay null
    /// until ConfigMainPanel runs in Start.
    /// </summary>
    private UIButtonExtPauseMenu m_controlExtBtn;
    private UIButtonExtPauseMenu m_steeringTypeBtn;

    private bool mainSettingsVisible = false;
    /// <summary>
    /// One-shot flag set by OnConfirmChangePosition. It makes the next SetAdjustControlsVisible
    /// play the selection sound instead of the toggle sound, then clears itself.
    /// </summary>
    private bool playSelectionSound = false;
    #endregion

    public override void Awake() {
        // Lower bound for the horizontal scale that OnScreenResize applies to the pause root.
        base.minWidthRatio = 0.4f;
        PauseMenuController.INSTANCE = this;	
    }

    /// <summary>
    /// The order matters here: the panels are looked up first, then buttons and navigation are
    /// wired to them, and the root is hidden last, so the menu stays invisible until
    /// SetVisible(true).
    /// </summary>
    public override void Start() 
    {
        // Matched by the unsubscribe in OnDestroy.
        RRCore.Instance.onScreenResize += this.OnScreenResize;

        // Uses the first camera named "UICamera" and points every PackedSprite below this object
        // at it, inactive ones included because of the true argument. If no such camera exists,
        // uiCamera and the sprites are left untouched.
        foreach(Camera cam in Camera.allCameras) {
            if( cam.name == "UICamera" ) {
                base.uiCamera = cam;
                PackedSprite[] mySprite = base.gameObject.GetComponentsInChildren<PackedSprite>(true);
                foreach(PackedSprite ps in mySprite){
                      ps.RenderCamera = base.uiCamera;
                }
                break;
            }
        }

        // Find the game options panel
        m_pauseRoot = GameUtil.FindChildByName(gameObject, "UIPauseRoot");
        m_gameOptionsPanel = GameUtil.FindChildByName(gameObject, "UIGameOptionsPanel");
        m_adjustControlsPanel = GameUtil.FindChildByName(gameObject, "UIAdjustControlsPanel");
        m_changePositionPanel = GameUtil.FindChildByName(gameObject, "UIChangePositionPanel");
        m_mainSettingsPanel = GameUtil.FindChildByName(gameObject, "UIMainSettingsPanel");

        // Scale the background to fit the screen
        GameObject bkObj = m_pauseRoot.transform.FindChild("UIBackground").gameObject;
        if( bkObj ) {
            // A fixed 100x100 scale makes the background much larger than the root it sits under.
            bkObj.transform.localScale = new Vector3(100, 100, 1);
        }

        // Main buttons
        RegisterButtonMethod("UI1MainMenuBtn", "OnMainMenu");
        // These strings name methods of this class and are invoked by name, so renaming a method
        // means updating its string here too.
        RegisterButtonMethod("UI2ExitRaceBtn", "OnExitRace");
        RegisterButtonMethod("UI5ResumeGameBtn", "OnResume");
        RegisterButtonMethod("UI1ResetToDefaultBtn", "OnResetToDefaultPosition");
        
        // Panel button
        RegisterPanelButtonMethod("UI1ChangePositionBtn", "OnChangePosition");
        // The two confirm buttons both return to the game-options panel. The change-position
        // confirm instead goes through OnConfirmChangePosition.
        RegisterPanelButtonMethod("UI2CPConfirmBtn", "OnConfirmChangePosition" );
        RegisterPanelButtonMethod("UI5ACConfirmBtn", "SetGameOptionsVisible" );
        RegisterPanelButtonMethod("UI5MSConfirmBtn", "SetGameOptionsVisible" );
        
        RegisterPanelButtonMethod("UI3MainSettingsBtn", "SetMainSettingsVisible" );
        RegisterPanelButtonMethod("UI4AdjustControlsBtn", "SetAdjustControlsVisible" );

        // Config XperiaGamePad
        // GameOptions
        GameObject mainMenuBtn = GameUtil.FindChildByName(m_gameOptionsPanel, "UI1MainMenuBtn");
        GameObject exitRaceBtn = GameUtil.FindChildByName(m_gameOptionsPanel, "UI2ExitRaceBtn");
        GameObject resumeBtn = GameUtil.FindChildByName(m_gameOptionsPanel, "UI5ResumeGameBtn");
        GameObject mainsettingsBtn = GameUtil.FindChildByName(m_gameOptionsPanel, "UI3MainSettingsBtn");
        GameObject adjustControlsBtn = GameUtil.FindChildByName(m_gameOptionsPanel, "UI4AdjustControlsBtn");
        AddNavButton(mainMenuBtn, null, null, null, new GameObject[] {exitRaceBtn}, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(exitRaceBtn, null, null, new GameObject[] {mainMenuBtn}, new GameObject[] {mainsettingsBtn}, "OnExitRace", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(mainsettingsBtn, null, null, new GameObject[] {exitRaceBtn}, new GameObject[] {adjustControlsBtn}, "SetMainSettingsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        // No callback is given here, so selecting this entry with a gamepad only plays the locked
        // sound in OnItemSelect. This matches SetAdjustControlsVisible, which refuses to open
        // while a controller is active.
        AddNavButton(adjustControlsBtn, null, null, new GameObject[] {mainsettingsBtn}, new GameObject[] {resumeBtn}, null, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(resumeBtn, null, null, new GameObject[] {adjustControlsBtn}, null, "OnResume", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        // Main Settings
        ConfigMainPanel();

        // Setting Panel Configuration...
        ConfigAdjustPanel();

        // Hidden only after the lookups and configuration above have run; SetVisible is what shows
        // it later.
        m_pauseRoot.SetActive(false);

        UIManager.instance.isMultitouchEnabled = true;
    }
    
    /// <summary>
    /// Rescales the root from the refreshed screen ratios. The width is clamped from below by
    /// minWidthRatio: with a width ratio of 0.3 the x scale becomes 0.4, and with 0.8 it stays 0.8.
    /// </summary>
    public override void OnScreenResize() {
        CONST.RefreshScreenRatio();

        if( m_pauseRoot != null && m_pauseRoot.transform != null ) {
            m_pauseRoot.transform.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1);
        }
    }

    /// <summary>
    /// Fills each option button in the main-settings panel with the upper-cased enum names, points
    /// its callback at this class, and selects the saved setting. The state order must follow the
    /// enum's numeric order, because the setting is passed to SetCurrentIndex as an int and the
    /// callbacks cast the index straight back.
    /// </summary>
    private void ConfigMainPanel() 
    {
        // Game options panel main settings
        GameObject controlTypeBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI1ControlsBtn").gameObject;
        UIButtonExtPauseMenu btnScript = controlTypeBtn.GetComponent<UIButtonExtPauseMenu>();

        btnScript.AddState(eControlType.throttle.ToString().ToUpper());
        btnScript.AddState(eControlType.pedal.ToString().ToUpper());
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnControlTypeChange";            
        btnScript.SetCurrentIndex( (int) GAME_SETTINGS.ControlType);
        // Stored for the touchEnable switching in OnPause, OnResume and the gamepad open/close
        // handlers.
        m_controlExtBtn = btnScript;

        GameObject lastBtn = controlTypeBtn;

        GameObject cameraTypeBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI2CameraBtn").gameObject;
        btnScript = cameraTypeBtn.GetComponent<UIButtonExtPauseMenu>();
        // Registers camera modes 0 to 3. ChangeCameraMode wraps with the same count of 4, so both
        // must change together if modes are added.
        for (int index = 0; index < 4; index++)
        {
            eCameraMode mode = (eCameraMode) index;
            btnScript.AddState(mode.ToString().ToUpper());
        }
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnCameraModeChange";            
        btnScript.SetCurrentIndex( (int) GAME_SETTINGS.CameraMode);
        GameObject cameraBtn = cameraTypeBtn;

        GameObject steeringTypeBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI3SteeringBtn").gameObject;
        btnScript = steeringTypeBtn.GetComponent<UIButtonExtPauseMenu>();
        btnScript.AddState(eSteeringType.accelerometer.ToString().ToUpper());
        btnScript.AddState(eSteeringType.virtual_wheel.ToString().ToUpper());
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnSteeringChange";
        btnScript.SetCurrentIndex( (int) GAME_SETTINGS.SteeringType);
        m_steeringTypeBtn = btnScript;

        GameObject steerBtn = steeringTypeBtn;
        GameObject sensitivityTypeBtn = m_mainSettingsPanel.transform.FindChild("UIButtonLayer/UI4SteerSensitivityBtn").gameObject;
        btnScript = sensitivityTypeBtn.GetComponent<UIButtonExtPauseMenu>();
        // Registers five sensitivity levels; the parameterless OnSensitivityChange wraps with the
        // same count of 5.
        for (int index = 0; index < 5; index++)
        {
            eSensitivitySettings sensitivity = (eSensitivitySettings) index;
            btnScript.AddState(sensitivity.ToString().ToUpper());
        }
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnSensitivityChange";   
        btnScript.SetCurrentIndex( (int) GAME_SETTINGS.SensitivitySettings);
        GameObject sensitivityBtn = sensitivityTypeBtn;

        GameObject mSConfirmBtn = GameUtil.FindChildByName(m_mainSettingsPanel, "UI5MSConfirmBtn");

        // Register joypad navigation
        AddNavButton(controlTypeBtn, null, null, null, new GameObject[] {cameraBtn}, null, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(cameraBtn, null, null, new GameObject[] {controlTypeBtn}, new GameObject[] {steerBtn}, "OnCameraModeChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(steerBtn, null, null, new GameObject[] {cameraBtn}, new GameObject[] {sensitivityBtn}, null, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(sensitivityBtn, null, null, new GameObject[] {steerBtn}, new GameObject[] {mSConfirmBtn}, "OnSensitivityChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(mSConfirmBtn, null, null, new GameObject[] {sensitivityBtn}, null, "SetGameOptionsVisible", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    /// <summary>
    /// Handles the gamepad resume keys while the game is paused. It skips the frame whose number
    /// PausedFrameCount reports, so a key release in that same frame does not also resume.
    /// </summary>
    public override void Update() 
    {
        if(GameController.GetInstance().GameCurrentState==GameState.GamePaused &&
           HUDController.GetInstance().PausedFrameCount() != Time.frameCount)
        {
            if(Input.GetKeyUp("joystick button 8")
               ||Input.GetKeyUp("joystick button 9"))
            {
                OnResume();
            }
        }
    }

    /// <summary>
    /// Configures the adjust-controls option buttons the same way as ConfigMainPanel. No gamepad
    /// navigation is registered for this panel.
    /// </summary>
    private void ConfigAdjustPanel() 
    {
        // Adjust Controls
        GameObject throttleStyleBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI2ThrottleStyleBtn").gameObject;
        UIButtonExtPauseMenu btnScript = throttleStyleBtn.GetComponent<UIButtonExtPauseMenu>();

        btnScript.AddState(eThrottleStyle.style_a.ToString().ToUpper());
        btnScript.AddState(eThrottleStyle.style_b.ToString().ToUpper());
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnThrottleStyleChange";            
        btnScript.SetCurrentIndex( (int)GAME_SETTINGS.ThrottleStyle);
        
        GameObject setOpacityBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI3SetOpacityBtn").gameObject;
        btnScript = setOpacityBtn.GetComponent<UIButtonExtPauseMenu>();
        for (int index = 0; index < 5; index++)
        {
            eOpacitySettings opacity = (eOpacitySettings) index;
            btnScript.AddState(opacity.ToString().ToUpper());
        }

        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnOpacityChange";            
        btnScript.SetCurrentIndex( (int)GAME_SETTINGS.HUDOpcacity);

        GameObject layoutBtn = m_adjustControlsPanel.transform.FindChild("UIButtonLayer/UI4LayoutBtn").gameObject;
        btnScript = layoutBtn.GetComponent<UIButtonExtPauseMenu>();
        btnScript.AddState(eHUDLayout.layout_right.ToString().ToUpper());
        btnScript.AddState(eHUDLayout.layout_left.ToString().ToUpper());
        btnScript.scriptTocall = this;
        btnScript.methodTocall = "OnLayoutChange";            
        btnScript.SetCurrentIndex( (int)GAME_SETTINGS.HUDLayout);
    }

    #region Private functions
    /// <summary>
    /// Finds the named button anywhere under this object and makes it invoke the named method on
    /// this instance.
    /// </summary>
    private void RegisterButtonMethod(string btnName, string methodName) 
    {
        GameObject btnObj = GameUtil.FindChildByName(gameObject, btnName);
        UIButton btnScript = btnObj.GetComponent<UIButton>();
        btnScript.scriptWithMethodToInvoke = this;
        btnScript.methodToInvoke = methodName;
    }

    /// <summary>
    /// Same wiring as RegisterButtonMethod, but for buttons whose component is a UIBtnChangePanel.
    /// Storing it in a UIButton variable requires that type to derive from UIButton.
    /// </summary>
    private void RegisterPanelButtonMethod(string btnName, string methodName) 
    {
        GameObject btnObj = GameUtil.FindChildByName(gameObject, btnName);
        UIButton btnScript = btnObj.GetComponent<UIBtnChangePanel>();
        btnScript.scriptWithMethodToInvoke = this;
        btnScript.methodToInvoke = methodName;

    }

    /// <summary>
    /// Each of the four panel setters activates exactly one panel and deactivates the other three,
    /// keeping m_state in step with what is shown.
    /// </summary>
    private void SetGameOptionsVisible() 
    {
        this.mainSettingsVisible = false;
        m_state = eGameOptionState.gameoptions;
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
        }
        m_adjustControlsPanel.SetActive( false );
        m_changePositionPanel.SetActive( false );
        m_gameOptionsPanel.SetActive( true );
        m_mainSettingsPanel.SetActive( false );
    }
    
    private void SetChangePositionVisible() 
    {
        m_state = eGameOptionState.changePosition;
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        m_adjustControlsPanel.SetActive( false );
        m_changePositionPanel.SetActive( true );
        m_gameOptionsPanel.SetActive( false );
        m_mainSettingsPanel.SetActive( false );
    }

    private void SetMainSettingsVisible() 
    {
        this.mainSettingsVisible = true;
        m_state = eGameOptionState.mainsettings;
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        m_adjustControlsPanel.SetActive( false );
        m_changePositionPanel.SetActive( false );
        m_gameOptionsPanel.SetActive( false );
        m_mainSettingsPanel.SetActive( true );
    }
    
    /// <summary>
    /// While any controller is active this plays the locked sound and returns before switching
    /// panels. The same guard appears in OnControlTypeChange and OnSteeringChange.
    /// </summary>
    private void SetAdjustControlsVisible() 
    {
        m_state = eGameOptionState.adjustControls;

        if (RRInput.AnyActiveController()) {
            PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }

        // Coming back from the position editor plays the selection sound once; any other entry
        // plays the toggle sound.
        if (playSelectionSound) {
            playSelectionSound = false;
            if (UISoundController.GetInstance()) {
                UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
            }
        } else {
            if (UISoundController.GetInstance()) {
                UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
            }
        }

        m_adjustControlsPanel.SetActive( true );
        m_changePositionPanel.SetActive( false );
        m_gameOptionsPanel.SetActive( false );
        m_mainSettingsPanel.SetActive( false );
    }

    /// <summary>
    /// Showing the menu always resets it to the game-options panel and sends SetNormal to that
    /// panel's children; receivers are optional. Hiding touches only the root, so the panel state
    /// is left as it was.
    /// </summary>
    public void SetVisible(bool isVisible) 
    {
        m_pauseRoot.SetActive( isVisible );

        if( isVisible ) {
            m_adjustControlsPanel.SetActive( false );
            m_changePositionPanel.SetActive( false );
            m_gameOptionsPanel.SetActive( true );
            m_mainSettingsPanel.SetActive( false );

            m_gameOptionsPanel.BroadcastMessage("SetNormal", null, SendMessageOptions.DontRequireReceiver);
            m_state = eGameOptionState.gameoptions;
        }
    }
    #endregion

    #region Button Callback
    /// <summary>
    /// Ignored while a controller is active. Otherwise it stores the new control type,
    /// re-initialises both pedal and throttle, resets the hand layout and refreshes the HUD
    /// controllers before logging the choice.
    /// </summary>
    private void OnControlTypeChange(int index) 
    {
        if (RRInput.AnyActiveController()) {
            PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }
        
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        GAME_SETTINGS.ControlType = (eControlType) index;
        
        PedalController.INSTANCE.InitPedal();
        ThrottleController.INSTANCE.InitThrottleBar();
        
        UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
        HUDController.GetInstance().UpdateUIControllers();

        //log event for analytics
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.VehicleControlType.ToString(), GAME_SETTINGS.ControlType.ToString() );
        
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), localyticsDict);
    }

    /// <summary>
    /// Unlike control type and steering, this has no controller guard, because ChangeCameraMode and
    /// gamepad selection both reach it.
    /// </summary>
    private void OnCameraModeChange(int index) 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        
        GAME_SETTINGS.CameraMode = (eCameraMode) index;
        CONST.InitCameraProperty((eCameraMode) index);
        // The index is cast to eCameraMode three times; it must lie in 0 to 3 to name a registered
        // mode.
        CameraFollow.INSTANCE.InitializeCamera( (eCameraMode) index, false, true );
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString() );
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), localyticsDict);
    }

    /// <summary>
    /// Steps to the next camera mode and wraps around: from mode 3, (3 + 1) % 4 gives 0.
    /// </summary>
    public void ChangeCameraMode() 
    {
        int index = (int) GAME_SETTINGS.CameraMode;
        int newIndex = (index + 1) % 4;
        OnCameraModeChange( newIndex );
    }

    private void OnSteeringChange(int index) 
    {
        if (RRInput.AnyActiveController()) {
            PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }

        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        // After storing the type, the player's steering, the wheel controller and the camera
        // (re-initialised in its current mode) are all updated before the hand layout is reset.
        GAME_SETTINGS.SteeringType = (eSteeringType ) index;
        GameController.GetInstance().GetPlayer().UpdateSteering();
        SteeringWheelController.INSTANCE.InitSteering();
        CameraFollow.INSTANCE.InitializeCamera( GAME_SETTINGS.CameraMode, false, false );
        UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
        HUDController.GetInstance().UpdateUIControllers();
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString() );        
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), localyticsDict);
       
    }

    /// <summary>
    /// Steps sensitivity forward by one and wraps around: from 4, (4 + 1) % 5 gives 0.
    /// </summary>
    private void OnSensitivityChange() {
        int index = (int) GAME_SETTINGS.SensitivitySettings;
        int newIndex = (index + 1) % 5;
        OnSensitivityChange( newIndex );
    }

    private void OnSensitivityChange(int index)
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        // The player reads the new value through SetSteerSensitivity right after it is stored, so
        // the setting must be written first.
        GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings) index;
        GameController.GetInstance().GetPlayer().SetSteerSensitivity();
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString() );        
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameMainSettings.ToString(), localyticsDict);
    }
    
    private void OnThrottleStyleChange(int index) 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        // The edit-mode UI is re-initialised before the throttle bar is rebuilt for the new style.
        GAME_SETTINGS.ThrottleStyle = (eThrottleStyle) index;
        UIEditModeHandler.INSTANCE.InitializeUI();
        ThrottleController.INSTANCE.InitThrottleBar();
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.ThrottleStyleChange.ToString(), GAME_SETTINGS.ThrottleStyle.ToString() );
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), localyticsDict);
    }
    
    private void OnOpacityChange(int index) 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        GAME_SETTINGS.HUDOpcacity = (eOpacitySettings) index;
        UIEditModeHandler.INSTANCE.SetOpacity(GAME_SETTINGS.HUDOpcacity);
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.OppacityChange.ToString(), GAME_SETTINGS.HUDOpcacity.ToString() );        
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), localyticsDict);
    }

    private void OnLayoutChange(int index) 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        // The stored layout drives the hand swap in the edit handler, then the HUD refresh and its
        // hand-change handler.
        GAME_SETTINGS.HUDLayout = (eHUDLayout) index;
        UIEditModeHandler.INSTANCE.ChangeHandPosition();
        HUDController.GetInstance().UpdateUIControllers();
        HUDController.GetInstance().OnChangeHand();
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.LayoutChange.ToString(), GAME_SETTINGS.HUDLayout.ToString() );
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), localyticsDict);
    }

    /// <summary>
    /// The OK binding is dropped while the confirmation popup is open and restored by
    /// OnGoToMainMenuNo. If there is no popup controller, only the sound and the unbinding happen.
    /// </summary>
    private void OnMainMenu() 
    {
        if (RRInput.AnyActiveController()) {
            RRInput.Instance.UnbindOkEvent(OnItemSelect);
        }

        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        if (PopUpController.INSTANCE) {
            PopUpController.INSTANCE.ShowYesNoPopup(
                Language.Get("pause_confirm"), 
                   Language.Get("text_do_you_want_exit").ToUpper(), 
                   this, "OnGoToMainMenu", "OnGoToMainMenuNo", 0, false, true);
        }
    }
    
    /// <summary>
    /// The confirmed leave-to-menu path: it runs the unlock check, mutes every car that exists,
    /// marks the game as ending, cleans up the level and starts the scene load.
    /// </summary>
    private void OnGoToMainMenu() 
    {
        SyncUnlockTrack();
        GameController.GetInstance().GetPlayer().carSounds.ForceMute(true);
        if (GameController.GetInstance().GetAI()) {
            GameController.GetInstance().GetAI().carSounds.ForceMute(true);
        }
        if (GameController.GetInstance().GetRemoteCar()) {
            GameController.GetInstance().GetRemoteCar().carSounds.ForceMute(true);
        }
        
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
        }

        GameController.GetInstance().GameCurrentState = GameState.GameEnding; // avoid losing
        GameController.GetInstance().CleanUpLevel();
            
        Time.timeScale = 2.0f;

        // Stored as a flag in PlayerPrefsExt under the key "_stop_music".
        PlayerPrefsExt.SetInt("_stop_music", 1);

        
        // In the lite build the upgrade scene is loaded first, with the main-menu level name saved
        // in CONST.NEXT_LOADING; other builds go to the main menu directly.
        if (CONST.APP_TYPE == eAppType.lite) {
            if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented()) {
                RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
            } 
            
            CONST.NEXT_LOADING = GameManager.GetLevelName(eGameState.gamestate_main_menu);
            StartCoroutine( LoadLevelByName(eGameState.gamestate_upgrade) );
        } else {
            StartCoroutine( LoadLevelByName(eGameState.gamestate_main_menu) );
        }
    }

    /// <summary>
    /// Declining the popup rebinds OK and restores gamepad focus.
    /// </summary>
    private void OnGoToMainMenuNo() 
    {
        if (RRInput.AnyActiveController()) {
            RRInput.Instance.BindOkEvent(OnItemSelect);
            FindNextNav();
        }
    }

    /// <summary>
    /// The same confirmation flow as OnMainMenu, except that PopUpController.INSTANCE is used
    /// without a null check.
    /// </summary>
    private void OnExitRace() 
    {
        Debug.Log("OnExitRace->");

        if (RRInput.AnyActiveController()) {
            RRInput.Instance.UnbindOkEvent(OnItemSelect);
        }

        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        
        PopUpController.INSTANCE.ShowYesNoPopup(
            Language.Get("pause_confirm"), 
               Language.Get("text_do_you_want_exit").ToUpper(), 
               this, "OnExitRaceYes", "OnExitRaceNo", 0, false, true);
    }
    
    /// <summary>
    /// The confirmed exit-race path. It matches OnGoToMainMenu except that it logs the play mode
    /// and picks a destination scene from it.
    /// </summary>
    private void OnExitRaceYes() 
    {
        SyncUnlockTrack();
        GameController.GetInstance().GetPlayer().carSounds.ForceMute(true);
        if (GameController.GetInstance().GetAI()) {
            GameController.GetInstance().GetAI().carSounds.ForceMute(true);
        }
        if (GameController.GetInstance().GetRemoteCar()) {
            GameController.GetInstance().GetRemoteCar().carSounds.ForceMute(true);
        }

        Dictionary<string, string> localyticsDict = new Dictionary<string, string>(); 
        localyticsDict.Add(eLocalyticsKey.ExitRaceMode.ToString(), GameManager.Instance.PlayMode.ToString());
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ExitRaceEvent.ToString(), localyticsDict);
        
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);
        }
        
        GameController.GetInstance().GameCurrentState = GameState.GameEnding; // avoid losing
        GameController.GetInstance().CleanUpLevel();

        Time.timeScale = 2.0f;
        eGameState loadedState = eGameState.gamestate_none;
        // Practice goes to race results and scores the practice end; multiplayer and tournament go
        // to their own scenes, and any other mode goes to course selection.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
            loadedState = eGameState.gamestate_race_results;
            GameController.GetInstance().UpdateScore(GameEvent.PRACTICE_END);
        } else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
            loadedState = eGameState.gamestate_multiplayer;
        } else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
            loadedState = eGameState.gamestate_drift_battle;
        }else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) {
            // Tutorial loads CONST.TUTORIAL_LOADED_BY through LevelLoading and returns early,
            // skipping the lite upgrade detour below.
            StartCoroutine( LevelLoading.INSTANCE.LoadLevelByName(CONST.TUTORIAL_LOADED_BY));
            return;
        } else {
            loadedState = eGameState.gamestate_select_course;
        }


        // Lite builds load the upgrade scene first and store the chosen destination's level name
        // in CONST.NEXT_LOADING.
        if (CONST.APP_TYPE == eAppType.lite) {
            if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented()) {
                RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
            } 
            
            CONST.NEXT_LOADING = GameManager.GetLevelName(loadedState);
            StartCoroutine( LoadLevelByName(eGameState.gamestate_upgrade) );
        } else {
            StartCoroutine( LoadLevelByName(loadedState) );
        }
    }
    
    /// <summary>
    /// Declining rebinds OK and puts gamepad focus back on the exit-race button.
    /// </summary>
    private void OnExitRaceNo() 
    {
        if (RRInput.AnyActiveController()) {
            RRInput.Instance.BindOkEvent(OnItemSelect);
            
            GameObject obj = GameUtil.FindChildByName(m_gameOptionsPanel, "UI2ExitRaceBtn");
            SetNavBy(obj);
        }
    }
    
    /// <summary>
    /// Despite its name, nextTrackIndex holds the current track's index. The following track is
    /// unlocked when one exists, it is unlockable and still locked, and the current track has at
    /// least 4 achievements. For example, with 5 tracks, index 1 and 4 achievements, track 2 is
    /// unlocked and becomes the selected unlocked index; at index 4 the first test, 4 &lt; 4, fails
    /// and nothing happens.
    /// </summary>
    private void SyncUnlockTrack() {
        
        int nextTrackIndex = TRACKS.GetCurrentTrackIndex();

        eTrack track = TRACKS.GetCurrentTrack();
        
        int achievementDone = ACHIEVEMENT.GetAchievementCount(track);

        if (nextTrackIndex < TRACKS.GetNbTracks() - 1 && 
            TRACKS.IsUnlockable(nextTrackIndex+1)) {
           
            if (achievementDone >= 4 && TRACKS.IsTrackLocked(nextTrackIndex + 1)) {

                bool updateSelectIndex = true;
                if (CONST.APP_TYPE == eAppType.lite) {
                    // disable select at closed lite track
                    if(nextTrackIndex == 2){
                        // In the lite build, leaving track index 2 still unlocks track 3 but does
                        // not update the unlocked-track index.
                        updateSelectIndex = false;
                    }
                }

                int nexttrack = nextTrackIndex+1;
                TRACKS.UnlockTrack(nexttrack);
                if( updateSelectIndex ) {
                    TRACKS.SetUnlockedTrackIndex(nexttrack);
                }
            }
        }
    }

    /// <summary>
    /// Binds the navigation, OK and update handlers that OnResume unbinds once the game-options
    /// panel resumes. With a controller active it also focuses an entry and disables touch on the
    /// control-type and steering buttons.
    /// </summary>
    public void OnPause() 
    {
        Debug.Log ("OnPause---->PauseMenu");
        
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        
        if (RRInput.AnyActiveController()) {           
            FindNextNav();
            
            m_controlExtBtn.touchEnable = false;
            m_steeringTypeBtn.touchEnable = false;
        }
    }

    /// <summary>
    /// Has three outcomes. An open popup is closed (a yes/no popup through OnDone, any other
    /// through OnCancel) without resuming. On the game-options panel, the handlers are unbound and
    /// the race resumes. From any other panel it returns to game options, confirming an in-progress
    /// position edit first.
    /// </summary>
    public void OnResume () 
    {
        Debug.Log ("OnResume---->PauseMenu");

        if (PopUpController.INSTANCE 
            && PopUpController.INSTANCE.IsPopupActive(false)) {
            switch(PopUpController.INSTANCE.currentPopUp)
            {
                case PopupType.yesno:
                    PopUpController.INSTANCE.OnDone();
                    break;
                default:
                     PopUpController.INSTANCE.OnCancel();
                    break;
            }
        } else if (m_state == eGameOptionState.gameoptions) {
            RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
            RRInput.Instance.UnbindOkEvent(OnItemSelect);
            RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);

            m_controlExtBtn.touchEnable = true;
            m_steeringTypeBtn.touchEnable = true;

            if (UISoundController.GetInstance()) {
                UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
            }

            if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
                // In multiplayer a resume request is sent as well as the local resume message.
                GameController.GetInstance().SendResumeRequest();
            }

            GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME) );    
        } else {
            if (m_state == eGameOptionState.changePosition) {
                // OnConfirmChangePosition ends by showing the adjust-controls panel; the
                // SetGameOptionsVisible call right after replaces it with game options.
                OnConfirmChangePosition();
            }

            SetGameOptionsVisible();
        }

        // Runs after every branch, so gamepad focus is re-established on whichever panel is now
        // visible.
        if (RRInput.AnyActiveController()) {
            FindNextNav();
        }
    }

    public void OnDestroy() {
        RRCore.Instance.onScreenResize -= this.OnScreenResize;
    }

    // ====================================
    // Change HUD position
    // ====================================
    private void OnChangePosition() 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }
        
        SetChangePositionVisible();
        
        // Turns on the edit state and front UI that OnConfirmChangePosition later reverses with
        // the edit state off and SetBackUI.
        UIEditModeHandler.INSTANCE.uiEditState = true;
        UIEditModeHandler.INSTANCE.SetFrontUI();
        
        Dictionary<string, string> localyticsDict = new Dictionary<string, string>();
        localyticsDict.Add(eLocalyticsKey.HUDPositionChange.ToString(), "ChangePosition");
        RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.InGameAdjustControl.ToString(), localyticsDict); 
    }

    /// <summary>
    /// Leaves HUD edit mode, unlocks UI input, refreshes the HUD controllers and returns to the
    /// adjust-controls panel. Because playSelectionSound is set first, that return plays the
    /// selection sound.
    /// </summary>
    private void OnConfirmChangePosition()
    {
        playSelectionSound = true;

        UIEditModeHandler.INSTANCE.uiEditState = false;
        UIManager.instance.UnlockInput(false);
        
        HUDController.GetInstance().UpdateUIControllers();
        UIEditModeHandler.INSTANCE.SetBackUI();
        SetAdjustControlsVisible();
    }

    /// <summary>
    /// Unlocks UI input and restores the default hand positions without changing panels.
    /// </summary>
    private void OnResetToDefaultPosition() 
    {
        if (UISoundController.GetInstance()) {
            UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        }

        UIManager.instance.UnlockInput(false);
        UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
    }

    #endregion

    #region XperiaGamepad
    
    /// <summary>
    /// Binds the controller activity and cancel handlers; OnDisableImpl unbinds the same three.
    /// </summary>
    protected override void OnEnableImpl()
    {
        RRInput.Instance.BindActiveEvent(OnGamePadOpen);
        RRInput.Instance.BindInactiveEvent(OnGamePadClose);
        RRInput.Instance.BindCancelEvent(OnBack);
    }
    
    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindActiveEvent(OnGamePadOpen);
        RRInput.Instance.UnbindInactiveEvent(OnGamePadClose);
        RRInput.Instance.UnbindCancelEvent(OnBack);
    }

    /// <summary>
    /// The null check guards the window before ConfigMainPanel has filled both fields in Start.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        base.OnGamePadOpen();

        if (m_controlExtBtn && m_steeringTypeBtn) {
            m_controlExtBtn.touchEnable = false;
            m_steeringTypeBtn.touchEnable = false;
        }
    }

    protected override void OnGamePadClose()
    {
        base.OnGamePadClose();

        if (m_controlExtBtn && m_steeringTypeBtn) {
            m_controlExtBtn.touchEnable = true; 
            m_steeringTypeBtn.touchEnable = true;
        }
    }

    /// <summary>
    /// Acts only while paused. From main settings it returns to game options; otherwise it defers
    /// to OnResume, which also backs out of the other sub-panels and closes open popups.
    /// </summary>
    private void OnBack()
    {
        Debug.Log("OnBack -> currentNav.callBack");

        if (GameController.GetInstance().GameCurrentState == GameState.GamePaused) {
            if (mainSettingsVisible) {
                SetGameOptionsVisible();
                if (RRInput.AnyActiveController()) {
                    FindNextNav();
                }
            } else {
                OnResume();
            }
        }
    }
    
    /// <summary>
    /// Gamepad input drives this menu only when a popup controller exists, no popup is open and the
    /// game is paused.
    /// </summary>
    protected override bool CanBeActiveNav()
    {
        if(PopUpController.INSTANCE == null)
        {
            return false;
        }

        return !PopUpController.INSTANCE.IsPopupActive(false)
                && GameController.GetInstance().GameCurrentState == GameState.GamePaused;
    }

    /// <summary>
    /// A null callback gives the locked sound. An option button cycles to its next value and keeps
    /// its hover state. Any other entry loses its highlight and then gets its callback method
    /// invoked on this object by name.
    /// </summary>
    private void OnItemSelect()
    {
        if (CanBeActiveNav() && CanUseCaurrentNav) {
            Debug.Log("OnItemSelect -> currentNav.callBack");

            if (currentNav.callBack == null) {
                PlaySoundById(UISound.LOCKED_UPGRADE);
            } else {
                UIButtonExtPauseMenu pauseMenuExt = currentNav.owner.GetComponent<UIButtonExtPauseMenu>();
                if (pauseMenuExt) {
                    currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                    currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                } else {
                    SetUIControlState(currentNav.owner, false);
                    this.SendMessage(currentNav.callBack);
                    
                    // these buttons do not have navigation by default, should switch it back when back to the panel
                    if (currentNav.callBack == "SetAdjustControlsVisible" || 
                        currentNav.callBack == "SetMainSettingsVisible" ||
                        currentNav.callBack == "SetGameOptionsVisible") {
                        FindNextNav();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Moves the highlight to the neighbour that GetNavigationObject returns for the direction.
    /// When there is none, the current entry stays selected and a message is printed.
    /// </summary>
    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (navButtonList.Count > 0 && CanBeActiveNav() && CanUseCaurrentNav) {
            UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);
            if (newNav != null) {
                SetUIControlState(currentNav.owner, false);
                currentNav = newNav;
                SetUIControlState(currentNav.owner, true);
            } else {
                print("OnChangeNavigation -> " + direction + " no Nav!" + navButtonList.Count);
            }
        }
    }
    
    #endregion
}
