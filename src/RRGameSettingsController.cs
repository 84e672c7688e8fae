/*
 * Drives the options screen. It finds four panels (game settings, audio, profile and language)
 * inside the loaded prefab, binds each button to a handler by method name, and builds a gamepad
 * navigation graph with AddNavButton. Initialize runs the Config methods in a fixed order and then
 * InitialSimulation. For each of the four states, SyncSettingsState lights one tab and activates
 * one panel. Player choices go straight into GAME_SETTINGS or the player profile and are reported
 * to analytics. Popups, the text input dialog and outside setting changes reach the screen through
 * events bound in OnEnableImpl and removed in OnDisableImpl, and a language change reloads the
 * scene, with a static flag carried across.
 */
using UnityEngine;
using RRPlugin;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides UIBase's lifecycle hooks (Awake, Start, Initialize, OnEnableImpl, OnDisableImpl) and
/// its gamepad hooks. The navigation state it uses (currentNav, navButtonList, CanUseCaurrentNav,
/// PushNavBy, SetNavBy) is inherited rather than declared here.
/// </summary>
public class RRGameSettingsController : UIBase {
	float xOffSet = 20f;
    float simulationTime = 1f;

    /// <summary>
    /// Static so that it survives the scene reload started by ReloadLanguagePrefabs. Initialize on
    /// the reloaded screen reads it to open the language tab, then clears it straight away so later
    /// visits open normally.
    /// </summary>
    static bool m_forceLanguageSelectTab = false;

    /// <summary>
    /// The four panel roots. Every Switch method activates at most one of them. Initialize looks
    /// them up before any Config method runs, because every Config method searches for its buttons
    /// inside these objects.
    /// </summary>
    GameObject m_gameSettings = null;
    GameObject m_audioSettings = null;
    GameObject m_languageSettings = null;
    GameObject m_profileManager = null;

    /// <summary>
    /// The bottom-bar back button. Each panel's Config method registers it again as a navigation
    /// node, each time with that panel's lowest item as its upward neighbour.
    /// </summary>
    GameObject m_backGO = null;
    GameObject m_useOwnMusic = null;
    GameObject m_restore = null;

    SpriteText m_titleText;

    /// <summary>
    /// The panel currently shown. Only SyncSettingsState writes it. The tab handlers compare
    /// against it, so pressing the tab that is already open does not run the panel switch again.
    /// </summary>
    eOptionState m_currentState;

    UIStateToggleBtn m_gameBtn;
    UIStateToggleBtn m_audioBtn;
    UIStateToggleBtn m_profileBtn;
    UIButton m_termsBtn;
    UIStateToggleBtn m_languageBtn;

    SpriteText m_emailId;
    SpriteText m_fbStatus;
    SpriteText m_twStatus;
    SpriteText m_nameText;

    #region Game Options
    /// <summary>
    /// Multi-state buttons on the game panel. ConfigGameSettings adds their states in enum order,
    /// so a setting's integer value doubles as the button's state index.
    /// </summary>
    UIButtonGesture m_cameraBtn;
    UIButtonGesture m_difficultyBtn;
    UIButtonGesture m_sensitivityBtn;
    UIButtonGesture m_stabilizationBtn;
    UIButtonGesture m_steeringBtn;
    UIButtonGesture m_unitsBtn;
    UIButtonGesture m_autosubmitBtn;
    UIButtonGesture m_leaderboardDefaultBtn;
    #endregion

    /// <summary>
    /// Volume sliders. They stay null until ConfigAudioSettings runs, which is why
    /// OnExternalVolumeChanged tests each one and its Slider before writing.
    /// </summary>
    UISliderExtention m_sfxSlider = null;
    UISliderExtention m_engineSlider = null;
    UISliderExtention m_musicSlider = null;

    //Credit game object
    GameObject m_rootCredits = null;

    Vector3 m_lastCreditsCursorPos = Vector3.zero;
    Rect m_creditsMoveRect = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
    Vector3 m_rootCreditsInitPos = Vector3.zero;

    float m_creditDistance = 0f;
    float m_creditMaxDistance = 0f;
    float m_creditMaxMoveDistance = 0f;
    Vector3 m_topLeftCredits = Vector3.zero;

    float m_curCreditsOffset = 0f;

    //Input Controller
    UIInputController m_inputController;

    /// <summary>
    /// Components of the use-own-music button, kept from ConfigAudioSettings.
    /// </summary>
    UIStateToggleBtn stateBtn;
    UIToggleExtension toggleBtn;

	public RRGameSettingsController() : base() { }

    /// <summary>
    /// prefabName is assigned before base.Awake so the base starts with the OPTIONS name already
    /// set. The INPUT_CONTROLLER object is created here because OnEnableImpl subscribes to
    /// m_inputController's events and the name and email dialogs use it.
    /// </summary>
    public override void Awake() {
        prefabName = "OPTIONS";
        base.Awake();

        //Create input controller object
        GameObject inputGO = new GameObject( "INPUT_CONTROLLER" );
        m_inputController = inputGO.AddComponent<UIInputController>();
    }

    // Use this for initialization
    public override void Start() {
        // Starts the UI music only when a sound controller exists. Hides the banner ad only if the
        // mediation plugin reports it is implemented.
        base.Start();

        if( UISoundController.GetInstance() ) UISoundController.GetInstance().PlayUIMusic();
        if( RRPlugins.GetInstance().MediationController.IsImplemented() )
            RRPlugins.GetInstance().MediationController.ShowBannerAd( false );
    }

	/// <summary>
	/// Order matters here. The panel roots must be found first. ConfigButtons must fill m_backGO
	/// and the tab buttons before ConfigGameSettings, ConfigAudioSettings, ConfigProfileManager and
	/// ConfigLanguage pass them to AddNavButton. ConfigProfile must cache m_titleText before
	/// InitialSimulation writes the title.
	/// </summary>
	public override void Initialize() {
        base.Initialize();

        // Each child name must exist in the prefab; if FindChild finds nothing, reading
        // .gameObject throws.
        m_gameSettings = prefabGO.transform.FindChild( "GAME_SETTINGS" ).gameObject;
        m_audioSettings = prefabGO.transform.FindChild( "AUDIO_SETTINGS" ).gameObject;
        m_profileManager = prefabGO.transform.FindChild( "PROFILE_MANAGER" ).gameObject;
        m_languageSettings = prefabGO.transform.FindChild( "LANGUAGE_SELECT" ).gameObject;

        ConfigProfile();
        ConfigButtons();
        ConfigGameSettings();
        ConfigAudioSettings();
        ConfigProfileManager();
        ConfigLanguage();
        InitialSimulation();

        // After a language switch, the reloaded screen moves from the game panel to the language
        // tab and focuses the new language's button. Otherwise the settings tip popup appears, but
        // only while ShowSettingsTip is still 0.
        if( m_forceLanguageSelectTab ) {
            OnLanguageSelection();
            m_forceLanguageSelectTab = false;
            GameObject go =
                m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
            SetNavBy( go );
        } else {
            if( GAME_SETTINGS.ShowSettingsTip == 0 ) {
                ShowTutorialPopup();
            }
        }
	}

    /// <summary>
    /// Clears the focused item and sets ShowSettingsTip to 1 before opening the popup, so neither
    /// Initialize nor OnGameSettings shows the tip a second time. The controller is passed to the
    /// info popup along with the two localized texts.
    /// </summary>
    private void ShowTutorialPopup() {
        ItemDeselect();
        GAME_SETTINGS.ShowSettingsTip = 1;
        PopUpController.INSTANCE.ShowInfoPopup( Language.Get( "text_tips" ),
                                                Language.Get( "tutorial_popup_settings_tip" ),
                                                this );
    }

    /// <summary>
    /// Runs on RRCore.onVolumeChanged. Copies the current GAME_SETTINGS volumes into the three
    /// sliders so they match a volume changed elsewhere. Each slider and its Slider component are
    /// tested before use.
    /// </summary>
    void OnExternalVolumeChanged() {
        if( m_sfxSlider != null && m_sfxSlider.Slider ) m_sfxSlider.Slider.Value = GAME_SETTINGS.SoundFxVolume;
        if( m_musicSlider != null && m_musicSlider.Slider ) m_musicSlider.Slider.Value = GAME_SETTINGS.MusicVolume;
        if( m_engineSlider != null && m_engineSlider.Slider ) m_engineSlider.Slider.Value = GAME_SETTINGS.EngineFxValue;
    }

    /// <summary>
    /// Runs on RRCore.onIngameSettingsChanged. Redraws the gesture buttons only while the game
    /// panel is the one on screen.
    /// </summary>
    void OnExternalIngameSettingsChanged() {
        if( m_currentState == eOptionState.GameSettingsState ) RefreshGestureButtons();
    }

    /// <summary>
    /// Every subscription here has a matching removal in OnDisableImpl. Several of these are static
    /// events, so adding one without its removal would leave a handler pointing at this screen.
    /// Both popup opening and input-dialog opening go to OnPopupOpen, so focus is saved the same
    /// way for both.
    /// </summary>
    protected override void OnEnableImpl() {
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
        m_inputController.onInputDone += OnInputDone;
        m_inputController.onInputOpen += OnPopupOpen;

        RRCore.Instance.onVolumeChanged += OnExternalVolumeChanged;
        RRCore.Instance.onIngameSettingsChanged += OnExternalIngameSettingsChanged;
        IAPController.purchaseItemDoneEvent += purchaseDone;

        RRTwitter.OnLoginSucceededEvent += twitterLogin;
        RRTwitter.OnLoginFailedEvent += loginFailed;

        RRFacebook.OnFacebookLoginSuccessfulEvent += facebookLogin;

        RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
        RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;

        // Gamepad bindings: navigate moves focus, OK activates the focused item, and both cancel
        // and the device back key run OnBack.
        RRInput.Instance.BindNavigateEvent( OnChangeNavigation );
        RRInput.Instance.BindOkEvent( OnItemSelect );
        RRInput.Instance.BindUpdateEvent( OnXperiaUpdate );

        RRInput.Instance.BindCancelEvent( OnBack );
        RRInput.Instance.BindDeviceBackEvent( OnBack );
    }

    public override void OnScreenResize() {
        base.OnScreenResize();
    }

    /// <summary>
    /// Undoes every binding made in OnEnableImpl, and also unbinds the gamepad active and inactive
    /// handlers.
    /// </summary>
    protected override void OnDisableImpl() {
        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
        m_inputController.onInputDone -= OnInputDone;
        m_inputController.onInputOpen -= OnPopupOpen;

        RRCore.Instance.onVolumeChanged -= OnExternalVolumeChanged;
        RRCore.Instance.onIngameSettingsChanged -= OnExternalIngameSettingsChanged;
        IAPController.purchaseItemDoneEvent -= purchaseDone;
        RRTwitter.OnLoginSucceededEvent -= twitterLogin;
        RRTwitter.OnLoginFailedEvent -= loginFailed;

        RRFacebook.OnFacebookLoginSuccessfulEvent -= facebookLogin;


        RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
        RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;

        RRInput.Instance.UnbindNavigateEvent( OnChangeNavigation );
        RRInput.Instance.UnbindActiveEvent( OnGamePadOpen );
        RRInput.Instance.UnbindInactiveEvent( OnGamePadClose );
        RRInput.Instance.UnbindOkEvent( OnItemSelect );
        RRInput.Instance.UnbindUpdateEvent( OnXperiaUpdate );

        RRInput.Instance.UnbindCancelEvent( OnBack );
        RRInput.Instance.UnbindDeviceBackEvent( OnBack );
    }

    /// <summary>
    /// Passes to the base to show gamepad focus only while no popup and no text input dialog is
    /// open.
    /// </summary>
    protected override void OnGamePadOpen() {
        if( !PopUpController.INSTANCE.IsPopupActive() && !m_inputController.IsActive() ) base.OnGamePadOpen();
    }

    /// <summary>
    /// When the gamepad goes inactive, the base clears focus only for items without a
    /// UIStateToggleBtn, and for language buttons other than the current language. The current
    /// language's button and the tab buttons skip the base call, so the current language's button
    /// keeps its ON look.
    /// </summary>
    protected override void OnGamePadClose() {
        if( CanUseCaurrentNav ) {
            UIStateToggleBtn stateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
            if( stateBtn == null ) {
                base.OnGamePadClose();
                return;
            }

            if( currentNav.callBack.ToLower().Contains( "switchto" ) ) {
                string langName = stateBtn.name;
                if( langName != Language.CurrentLanguage().ToString() ) base.OnGamePadClose();
            }
        }
    }

    /// <summary>
    /// Ignored while any popup, the local popup flag or the XAML override is active. A slider does
    /// nothing on OK, because it changes with left and right in OnChangeNavigation. Gesture buttons
    /// get NextItem and SetHover messages. Every other item gets its registered callback name sent
    /// to this GameObject, so the name given to AddNavButton must match a method here.
    /// </summary>
    private void OnItemSelect() {
        if( UIManager.instance.m_isXamlOverride || localPopupIsActive || PopUpController.INSTANCE.IsPopupActive() ) return;
        if( CanUseCaurrentNav && CanBeActiveNav() ) {
            UISlider slider = currentNav.owner.GetComponent<UISlider>();
            UIButtonGesture btnGesture = currentNav.owner.GetComponent<UIButtonGesture>();
            if( slider == null ) {
                if( btnGesture ) {
                    // On Android TV the steering button cannot be changed; pressing it only plays
                    // the locked sound.
                    if( RREtcetera.IsAndroidTV() && btnGesture.gameObject.name.Contains( "UISteeringMid" ) ) { //Disabled Tilt for TV
                        PlaySoundById( UISound.LOCKED_UPGRADE );
                        return;
                    }

                    // Both messages are sent with DontRequireReceiver, so an object without such a
                    // method is passed over silently.
                    currentNav.owner.SendMessage( "NextItem",
                                                  SendMessageOptions.DontRequireReceiver );
                    currentNav.owner.SendMessage( "SetHover",
                                                  SendMessageOptions.DontRequireReceiver );
                } else {
                    // SendMessage without options requires a receiver, so a callback name with no
                    // matching method logs an error instead of doing anything.
                    SendMessage( currentNav.callBack );
                }
            }
        }
    }

    /// <summary>
    /// Moves focus one step in the given direction, using the neighbour lists built by
    /// AddNavButton. On a slider, left and right do not move focus. Instead they change the value
    /// by 0.1 per press, so 0.5 becomes 0.4 on Left. Up and down on a slider, and every direction
    /// elsewhere, fall through to the move.
    /// </summary>
    private void OnChangeNavigation( RRInput.eInputNavigation direction ) {
        if( UIManager.instance.m_isXamlOverride || localPopupIsActive || PopUpController.INSTANCE.IsPopupActive() ) return;

        if( CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0 ) {
            UIButtonNavigation nextNav = GetNavigationObject( currentNav.owner,
                                                              direction );

            UISlider slider = currentNav.owner.GetComponent<UISlider>();
            if( slider ) {
                if( direction == RRInput.eInputNavigation.Left || direction == RRInput.eInputNavigation.Right ) {
                    if( direction == RRInput.eInputNavigation.Left )
                        slider.gameObject.SendMessage( "ChangeSliderValueBy", -0.1f,
                                                       SendMessageOptions.DontRequireReceiver );
                    else if( direction == RRInput.eInputNavigation.Right )
                        slider.gameObject.SendMessage( "ChangeSliderValueBy", 0.1f,
                                                       SendMessageOptions.DontRequireReceiver );
                    return;
                }
            }

            // The move has two stages. First the item being left is unhighlighted, then currentNav
            // is replaced and the new item highlighted. Language buttons are handled apart because
            // their ON state also marks the selected language.
            if( nextNav != null ) {
                UIStateToggleBtn stateBtnCurrent = currentNav.owner.GetComponent<UIStateToggleBtn>();
                UISlider sliderCurrent = currentNav.owner.GetComponent<UISlider>();

                // Leaving a language button turns it OFF unless it is the language in use, which
                // keeps ON.
                if( stateBtnCurrent ) { //For the Language Button
                    print( currentNav.callBack );
                    if( currentNav.callBack.ToLower().Contains( "switchto" ) ) {
                        string langName = stateBtnCurrent.name;
                        if( langName != Language.CurrentLanguage().ToString() )
                            stateBtnCurrent.SetToggleState( "OFF" );
                    }
                } else if( sliderCurrent ) { //For the Sliders
                    // A slider's highlight lives on its child knob named "<slider name> - Knob".
                    // The knob goes back to NORMAL here and is set to OVER when a slider is
                    // entered below.
                    GameObject knob = currentNav.owner.transform.Find( currentNav.owner.name + " - Knob" ).gameObject;
                    knob.GetComponent<UIScrollKnob>().SetControlState( UIButton.CONTROL_STATE.NORMAL );
                } else
                    SetUIControlState( currentNav.owner,
                                       false ); //Call our imp version instead to make the listeners all proper

                currentNav = nextNav; //make current nav the next nav in line

                UIStateToggleBtn stateBtnNext = currentNav.owner.GetComponent<UIStateToggleBtn>();
                UISlider sliderNext = currentNav.owner.GetComponent<UISlider>();

                // Entering a language button lights it. Entering any other toggle (a tab) straight
                // from another toggle runs OnItemSelect, so stepping along the tab row opens each
                // panel as its tab gains focus.
                if( stateBtnNext ) {
                    print( currentNav.callBack );
                    if( currentNav.callBack.ToLower().Contains( "switchto" ) ) {
                        stateBtnNext.SetToggleState( "ON" );
                        if( stateBtnCurrent != null && stateBtnCurrent.name == Language.CurrentLanguage().ToString() )
                            stateBtnCurrent.SetToggleState( "ON" );
                    } else {
                        if( stateBtnCurrent ) OnItemSelect();
                    }
                } else if( sliderNext ) {
                    GameObject knob = currentNav.owner.transform.Find( currentNav.owner.name + " - Knob" ).gameObject;
                    knob.GetComponent<UIScrollKnob>().SetControlState( UIButton.CONTROL_STATE.OVER );
                } else
                    SetUIControlState( currentNav.owner,
                                       true ); //Call our imp version instead to make the listeners all proper
            } else
                MonoBehaviour.print( "OnChangeNavigation -> " + direction + " no Nav!" + currentNav.owner.name );
        }
    }

    #region buttons
    /// <summary>
    /// Fills the header with the player's cash and name, and caches the title text for
    /// SyncSettingsState. Cash uses format N0, so 1234567 shows as 1,234,567 in an English culture.
    /// It is run again after a rename, a reset and a purchase, so the header shows the new values.
    /// </summary>
    private void ConfigProfile() {
        GameObject textGO = null;
        SpriteText textObj = null;

        textGO =
            prefabGO.transform.FindChild( "UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue" ).
                     gameObject;
        textObj = textGO.GetComponent<SpriteText>();
        textObj.Text = GameManager.Instance.Player.Money.ToString( "N0" );

        textGO =
            prefabGO.transform.FindChild( "UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue" ).gameObject;
        textObj = textGO.GetComponent<SpriteText>();
        textObj.Text = GameManager.Instance.Player.Name;

        m_titleText =
            prefabGO.transform.FindChild( "UICommonLayer/UITextLayer/UITitleText" ).
                     gameObject.GetComponent<SpriteText>();
    }

    /// <summary>
    /// Binds the back arrow and the four tab buttons to their handlers by method name, so renaming
    /// a handler breaks the binding without any compile error. Also hides the right arrow. It must
    /// run before the other Config methods, which read m_backGO and the tab buttons.
    /// </summary>
    private void ConfigButtons() {
        #region Define Objects

        GameObject go = null;
        UIButton button = null;

        // --- COMMON ---
        go = prefabGO.transform.FindChild( "UICommonLayer/UIBotBar/UILeftArrowBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBack";
        m_backGO = go;

        go = prefabGO.transform.FindChild( "UICommonLayer/UIBotBar/UIRightArrowBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.Hide( true );

        // --- MAIN SCREEN ---
        go = prefabGO.transform.FindChild( "UIButtonLayer/UIAudioBtn" ).gameObject;
        m_audioBtn = go.GetComponent<UIStateToggleBtn>();
        m_audioBtn.scriptWithMethodToInvoke = this;
        m_audioBtn.methodToInvoke = "OnAudioSettings";

        go = prefabGO.transform.FindChild( "UIButtonLayer/UIGameProfilesBtn" ).gameObject;
        m_profileBtn = go.GetComponent<UIStateToggleBtn>();
        m_profileBtn.scriptWithMethodToInvoke = this;
        m_profileBtn.methodToInvoke = "OnProfile";

        go = prefabGO.transform.FindChild( "UIButtonLayer/UIGameSettingsBtn" ).gameObject;
        m_gameBtn = go.GetComponent<UIStateToggleBtn>();
        m_gameBtn.scriptWithMethodToInvoke = this;
        m_gameBtn.methodToInvoke = "OnGameSettings";

        go = prefabGO.transform.FindChild( "UIButtonLayer/UILanguageBtn" ).gameObject;
        m_languageBtn = go.GetComponent<UIStateToggleBtn>();
        m_languageBtn.scriptWithMethodToInvoke = this;
        m_languageBtn.methodToInvoke = "OnLanguageSelection";

        #endregion
    }

    /// <summary>
    /// Sets each gesture button to the index equal to its setting's integer value, then returns it
    /// to the normal look. The null checks let it run before ConfigGameSettings has filled the
    /// fields.
    /// </summary>
    private void RefreshGestureButtons() {
        if( m_cameraBtn != null ) {
            m_cameraBtn.SetToggleState( (int)GAME_SETTINGS.CameraMode );
            m_cameraBtn.SetNormal();
        }

        if( m_difficultyBtn != null ) {
            m_difficultyBtn.SetToggleState( (int)GAME_SETTINGS.GameDifficulty );
            m_difficultyBtn.SetNormal();
        }

        if( m_sensitivityBtn != null ) {
            m_sensitivityBtn.SetToggleState( (int)GAME_SETTINGS.SensitivitySettings );
            m_sensitivityBtn.SetNormal();
        }

        if( m_stabilizationBtn != null ) {
            m_stabilizationBtn.SetToggleState( (int)GAME_SETTINGS.StabilityState );
            m_stabilizationBtn.SetNormal();
        }

        if( m_steeringBtn != null ) {
            m_steeringBtn.SetToggleState( (int)GAME_SETTINGS.SteeringType );
            m_steeringBtn.SetNormal();
        }

        if( m_unitsBtn != null ) {
            m_unitsBtn.SetToggleState( (int)GAME_SETTINGS.UnitType );
            m_unitsBtn.SetNormal();
        }

        if( m_autosubmitBtn != null ) {
            m_autosubmitBtn.SetToggleState( (int)GAME_SETTINGS.LBAutoMode );
            m_autosubmitBtn.SetNormal();
        }

        if( m_leaderboardDefaultBtn != null ) {
            m_leaderboardDefaultBtn.SetToggleState( (int)GAME_SETTINGS.LBDefaultMode );
            m_leaderboardDefaultBtn.SetNormal();
        }
    }

    /// <summary>
    /// Gives each multi-state button its states, its callback name and its starting index. AddState
    /// order must follow the enum values, because the starting index is the setting cast to int.
    /// For example, with GameDifficulty at 2 the button starts on the third state added. The state
    /// counts (4, 3, 5, 2, 2, 2, 2, 2) must equal the modulus in the matching parameterless
    /// handler.
    /// </summary>
    private void ConfigGameSettings() {
        #region Define Objects

        GameObject go = null;
        UIButton button = null;

        ///GAME_SETTINGS
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UICameraMid" ).gameObject;
        m_cameraBtn = go.GetComponent<UIButtonGesture>();
        for( int i = 0; i < 4; i++ ) {
            eCameraMode mode = (eCameraMode)i;
            m_cameraBtn.AddState( mode.ToString().ToUpper() );
        }
        m_cameraBtn.scriptTocall = this;
        m_cameraBtn.methodTocall = "OnCameraModeChange";
        m_cameraBtn.SetCurrentIndex( (int)GAME_SETTINGS.CameraMode );

        // Each prev variable holds the object found just before it: prev is the camera row, prev2
        // difficulty, prev3 sensitivity, prev4 stabilization, prev5 steering, prev6 units, prev7
        // auto-submit, prevBtn1 the leaderboard default row and prevBtn2 the how-to-play button.
        // The navigation graph at the end of this method uses these names.
        GameObject prev = go;
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UIDifficultyMid" ).gameObject;
        m_difficultyBtn = go.GetComponent<UIButtonGesture>();
        for( int i = 0; i < 3; i++ ) {
            eGameDifficulty diff = (eGameDifficulty)i;
            m_difficultyBtn.AddState( diff.ToString().ToUpper() );
        }

        m_difficultyBtn.scriptTocall = this;
        m_difficultyBtn.methodTocall = "OnDifficultyChange";
        m_difficultyBtn.SetCurrentIndex( (int)GAME_SETTINGS.GameDifficulty );

        GameObject prev2 = go;
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UISensitivityMid" ).gameObject;
        m_sensitivityBtn = go.GetComponent<UIButtonGesture>();
        for( int i = 0; i < 5; i++ ) {
            eSensitivitySettings sens = (eSensitivitySettings)i;
            m_sensitivityBtn.AddState( sens.ToString().ToUpper() );
        }

        m_sensitivityBtn.scriptTocall = this;
        m_sensitivityBtn.methodTocall = "OnSensitivityChange";
        m_sensitivityBtn.SetCurrentIndex( (int)GAME_SETTINGS.SensitivitySettings );

        GameObject prev3 = go;
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UIStabilizationMid" ).gameObject;
        m_stabilizationBtn = go.GetComponent<UIButtonGesture>();
        // Stabilization, auto-submit and both audio toggles add disabled before enabled, so index
        // 0 always means the disabled state on these buttons.
        m_stabilizationBtn.AddState( eActiveState.disabled.ToString().ToUpper() );
        m_stabilizationBtn.AddState( eActiveState.enabled.ToString().ToUpper() );

        m_stabilizationBtn.scriptTocall = this;
        m_stabilizationBtn.methodTocall = "OnStabilizationChange";
        m_stabilizationBtn.SetCurrentIndex( (int)GAME_SETTINGS.StabilityState );

        GameObject prev4 = go;
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UISteeringMid" ).gameObject;
        m_steeringBtn = go.GetComponent<UIButtonGesture>();
        m_steeringBtn.AddState( eSteeringType.accelerometer.ToString().ToUpper() );
        m_steeringBtn.AddState( eSteeringType.virtual_wheel.ToString().ToUpper() );

        m_steeringBtn.scriptTocall = this;
        m_steeringBtn.methodTocall = "OnSteeringChange";
        m_steeringBtn.SetCurrentIndex( (int)GAME_SETTINGS.SteeringType );

        GameObject prev5 = go;
        go = m_gameSettings.transform.FindChild( "UIOptionsLayer/UIUnitsMid" ).gameObject;
        m_unitsBtn = go.GetComponent<UIButtonGesture>();
        m_unitsBtn.AddState( eSpeedUnit.mph.ToString().ToUpper() );
        m_unitsBtn.AddState( eSpeedUnit.kph.ToString().ToUpper() );

        m_unitsBtn.scriptTocall = this;
        m_unitsBtn.methodTocall = "OnUnitChange";
        m_unitsBtn.SetCurrentIndex( (int)GAME_SETTINGS.UnitType );

        GameObject prev6 = go;
        go = m_gameSettings.transform.FindChild( "UILeaderboardsLayer/UIAutoSubmitMid" ).gameObject;
        m_autosubmitBtn = go.GetComponent<UIButtonGesture>();
        m_autosubmitBtn.AddState( eActiveState.disabled.ToString().ToUpper() );
        m_autosubmitBtn.AddState( eActiveState.enabled.ToString().ToUpper() );

        m_autosubmitBtn.scriptTocall = this;
        m_autosubmitBtn.methodTocall = "OnLBAutoModeChange";
        m_autosubmitBtn.SetCurrentIndex( (int)GAME_SETTINGS.LBAutoMode );

        GameObject prev7 = go;
        go = m_gameSettings.transform.FindChild( "UILeaderboardsLayer/UILeaderboardDefaultMid" ).gameObject;
        m_leaderboardDefaultBtn = go.GetComponent<UIButtonGesture>();
        m_leaderboardDefaultBtn.AddState( eLBType.local.ToString().ToUpper() );
        m_leaderboardDefaultBtn.AddState( eLBType.online.ToString().ToUpper() );

        m_leaderboardDefaultBtn.scriptTocall = this;
        m_leaderboardDefaultBtn.methodTocall = "OnLBTypeChange";
        m_leaderboardDefaultBtn.SetCurrentIndex( (int)GAME_SETTINGS.LBDefaultMode );

        GameObject prevBtn1 = go;
        go = m_gameSettings.transform.FindChild( "UIHowToPlayBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnHowtoPlay";

        GameObject prevBtn2 = go;
        go = m_gameSettings.transform.FindChild( "UITermsBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnTermsSite";

        GameObject goTermsBtn = go;
        // On Android TV the terms and other-games buttons are switched off here.
        // SwitchToGameSettings does the same again every time the panel opens.
        if( RREtcetera.IsAndroidTV() ) goTermsBtn.SetActive( false );

        go = m_gameSettings.transform.FindChild( "UIOurGamesBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnOurGames";

        GameObject goOurGames = go;
        if( RREtcetera.IsAndroidTV() ) goOurGames.SetActive( false );

        #endregion

        // These items from other panels are fetched only so the tab buttons can point down into
        // each panel's first item.
        GameObject crowdBtn = m_audioSettings.transform.FindChild( "UIAudioLayer/UICrowdOpt" ).gameObject;
        GameObject resetBtn = m_profileManager.transform.FindChild( "UIGameProgressLayer/UIResetBtn" ).gameObject;
        GameObject enBtn = m_languageSettings.transform.FindChild( "EN" ).gameObject;
        GameObject frBtn = m_languageSettings.transform.FindChild( "FR" ).gameObject;

        // The four arrays mirror each other. The game tab lists the audio tab in its second array,
        // and the audio tab lists the game tab in its first. The game tab's last array holds
        // prevBtn1, whose third array holds the game tab. So the arrays read as left, right, up
        // and down neighbours.
        AddNavButton( m_backGO, null, null, new GameObject[] { prev2 }, null, "OnBack",
                      NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( m_gameBtn.gameObject, null, new GameObject[] { m_audioBtn.gameObject }, null,
                      new GameObject[] { prevBtn1 }, "OnGameSettings", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( m_audioBtn.gameObject, new GameObject[] { m_gameBtn.gameObject },
                      new GameObject[] { m_profileBtn.gameObject }, null, new GameObject[] { crowdBtn },
                      "OnAudioSettings", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( m_profileBtn.gameObject, new GameObject[] { m_audioBtn.gameObject },
                      new GameObject[] { m_languageBtn.gameObject }, null, new GameObject[] { resetBtn },
                      "OnProfile", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        // The language tab leads down to both EN and FR, the top row of the language grid.
        AddNavButton( m_languageBtn.gameObject, new GameObject[] { m_profileBtn.gameObject }, null, null,
                      new GameObject[] { enBtn, frBtn }, "OnLanguageSelection", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );

        #region Configure Main Options Nav
        // Right-hand column of the game panel, top to bottom: leaderboard default, auto-submit,
        // how to play, terms, other games. Each row has a left link into the settings column.
        // Where an array holds two objects, such as terms then back below how to play, the second
        // is another target in that direction; terms and other games are inactive on Android TV.
        AddNavButton( prevBtn1, new GameObject[] { prev5 }, null, new GameObject[] { m_gameBtn.gameObject },
                      new GameObject[] { prev7 }, "OnLBTypeChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( prev7, new GameObject[] { prev3 }, null, new GameObject[] { prevBtn1 },
                      new GameObject[] { prevBtn2 }, "OnLBAutoModeChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( prevBtn2, new GameObject[] { prev }, null, new GameObject[] { prev7 },
                      new GameObject[] { goTermsBtn, m_backGO }, "OnHowtoPlay", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( goTermsBtn, new GameObject[] { prev }, null, new GameObject[] { prevBtn2 },
                      new GameObject[] { goOurGames }, "OnTermsSite", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( goOurGames, new GameObject[] { prev2 }, null, new GameObject[] { goTermsBtn, prevBtn2 },
                      new GameObject[] { m_backGO }, "OnOurGames", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        #endregion

        #region Configure GameSetting Navigation

        // Left column of the game panel, top to bottom: steering, sensitivity, units, camera,
        // stabilization, difficulty. Each row has a right link into the right-hand column.
        // Difficulty leads down to the back button, which leads up to difficulty.
        AddNavButton( prev5, null, new GameObject[] { prevBtn1 }, new GameObject[] { m_gameBtn.gameObject },
                      new GameObject[] { prev3 }, "OnSteeringChange",
                      NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( prev3, null, new GameObject[] { prev7 }, new GameObject[] { prev5 }, new GameObject[] { prev6 },
                      "OnSensitivityChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( prev6, null, new GameObject[] { prevBtn2 }, new GameObject[] { prev3 },
                      new GameObject[] { prev }, "OnUnitChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( prev, null, new GameObject[] { prevBtn2 }, new GameObject[] { prev6 },
                      new GameObject[] { prev4 }, "OnCameraModeChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( prev4, null, new GameObject[] { goOurGames }, new GameObject[] { prev }, new GameObject[] { prev2 },
                      "OnStabilizationChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( prev2, null, new GameObject[] { goOurGames }, new GameObject[] { prev4 },
                      new GameObject[] { m_backGO }, "OnDifficultyChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        #endregion
    }

    /// <summary>
    /// Sets up the BOV and crowd toggles, the use-own-music button and the three volume sliders.
    /// Each slider's defaultValue and Value start from GAME_SETTINGS. OnSliderBegan plays a sound
    /// when a drag begins, and the release callback named per slider stores the final value.
    /// </summary>
    private void ConfigAudioSettings() {
        GameObject go = m_audioSettings.transform.FindChild( "UIAudioLayer/UIBOVSoundOpt" ).gameObject;
        UIButtonGesture bgesture = go.GetComponent<UIButtonGesture>();
        bgesture.AddState( eActiveState.disabled.ToString().ToUpper() );
        bgesture.AddState( eActiveState.enabled.ToString().ToUpper() );
        bgesture.scriptTocall = this;
        bgesture.methodTocall = "OnBOVFxChange";
        bgesture.SetCurrentIndex( (int)GAME_SETTINGS.BOVSound );

        GameObject bovGo = go;

        go = m_audioSettings.transform.FindChild( "UIAudioLayer/UICrowdOpt" ).gameObject;
        bgesture = go.GetComponent<UIButtonGesture>();
        bgesture.AddState( eActiveState.disabled.ToString().ToUpper() );
        bgesture.AddState( eActiveState.enabled.ToString().ToUpper() );
        bgesture.scriptTocall = this;
        bgesture.methodTocall = "OnCrowdChange";
        bgesture.SetCurrentIndex( (int)GAME_SETTINGS.CrowSound );

        GameObject CrowdGo = go;

        // Kept in m_useOwnMusic and bound to OnListenToOwnMusic, but SwitchToAudioSettings turns
        // this button off each time the panel opens, and it gets no navigation node below.
        m_useOwnMusic = go = m_audioSettings.transform.FindChild( "UIAudioLayer/UIUseOwnMusicBtn" ).gameObject;
        stateBtn = go.GetComponent<UIStateToggleBtn>();
        toggleBtn = go.GetComponent<UIToggleExtension>();
        stateBtn.scriptWithMethodToInvoke = this;
        stateBtn.methodToInvoke = "OnListenToOwnMusic";


        go = m_audioSettings.transform.FindChild( "UIVolumeLayer/UIEngineSoundSlider" ).gameObject;
        m_engineSlider = go.GetComponent<UISliderExtention>();
        m_engineSlider.ScriptTocall = this;
        m_engineSlider.CallbackOnBegan = "OnSliderBegan";
        m_engineSlider.CallbackOnRelease = "OnEngineFXValueChange";
        m_engineSlider.Slider.defaultValue = GAME_SETTINGS.EngineFxValue;
        m_engineSlider.Slider.Value = GAME_SETTINGS.EngineFxValue;

        GameObject engineSoundGo = go;

        go = m_audioSettings.transform.FindChild( "UIVolumeLayer/UIMusicSlider" ).gameObject;
        m_musicSlider = go.GetComponent<UISliderExtention>();
        m_musicSlider.ScriptTocall = this;
        m_musicSlider.CallbackOnBegan = "OnSliderBegan";
        m_musicSlider.CallbackOnRelease = "OnMusicValueChange";
        m_musicSlider.Slider.defaultValue = GAME_SETTINGS.MusicVolume;
        m_musicSlider.Slider.Value = GAME_SETTINGS.MusicVolume;

        GameObject musicGo = go;

        go = m_audioSettings.transform.FindChild( "UIVolumeLayer/UISoundFXSlider" ).gameObject;
        m_sfxSlider = go.GetComponent<UISliderExtention>();
        m_sfxSlider.ScriptTocall = this;
        m_sfxSlider.CallbackOnBegan = "OnSliderBegan";
        m_sfxSlider.CallbackOnRelease = "OnSoundFXValueChange";
        m_sfxSlider.Slider.defaultValue = GAME_SETTINGS.SoundFxVolume;
        m_sfxSlider.Slider.Value = GAME_SETTINGS.SoundFxVolume;

        GameObject sfxGo = go;

        // Audio navigation: the crowd and BOV toggles on one side, the music, sound FX and engine
        // sliders on the other. The engine slider leads down to back, and back leads up to it.
        AddNavButton( m_backGO, null, null, new GameObject[] { engineSoundGo }, null, "OnBack", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( CrowdGo, new GameObject[] { musicGo }, null,
                      new GameObject[] { m_audioBtn.gameObject }, new GameObject[] { bovGo },
                      "OnCrowdChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( bovGo, new GameObject[] { musicGo }, null,
                      new GameObject[] { CrowdGo }, new GameObject[] { m_backGO }, "OnBOVFxChange",
                      NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( musicGo, null, null, new GameObject[] { m_audioBtn.gameObject }, new GameObject[] { sfxGo },
                      "OnMusicValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( sfxGo, null, new GameObject[] { bovGo }, new GameObject[] { musicGo },
                      new GameObject[] { engineSoundGo }, "OnSoundFXValueChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( engineSoundGo, null, null, new GameObject[] { sfxGo }, new GameObject[] { m_backGO },
                      "OnEngineFXValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
    }

    /// <summary>
    /// Binds the profile buttons, links them into the navigation graph, and fills the panel's
    /// texts: name, email, Facebook and Twitter status, and the progress figures through
    /// UpdateProfile. ResetProfile runs it again to show the reset values.
    /// </summary>
    private void ConfigProfileManager() {
        #region Configure
        #region Define Objects

        m_emailId = m_profileManager.transform.FindChild( "UIEditProfileLayer/UITextLayer/UIEmailAddText" ).gameObject.
                                     GetComponent<SpriteText>();
        m_fbStatus = m_profileManager.transform.FindChild( "UIEditProfileLayer/UITextLayer/UIFBStatusText" ).
                                      gameObject.GetComponent<SpriteText>();
        m_nameText = m_profileManager.transform.FindChild( "UIEditProfileLayer/UITextLayer/UINameText" ).gameObject.
                                      GetComponent<SpriteText>();
        m_twStatus = m_profileManager.transform.FindChild( "UIEditProfileLayer/UITextLayer/UITWStatusText" ).
                                      gameObject.GetComponent<SpriteText>();

        GameObject go = null;
        UIButton button = null;

        ///EDIT_PROFILE
        go = m_profileManager.transform.FindChild( "UIEditProfileLayer/UIEmailBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnEmail";

        GameObject mailGO = go;

        go = m_profileManager.transform.FindChild( "UIEditProfileLayer/UIFacebookBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnFaceBook";

        GameObject fbGO = go;
        // The Facebook button, and the Twitter one below, are switched off on Google TV; their
        // status texts are hidden further down.
        if( RREtcetera.IsGoogleTV() ) fbGO.SetActive( false );

        go = m_profileManager.transform.FindChild( "UIEditProfileLayer/UINameBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnNameChange";

        GameObject nameGO = go;

        go = m_profileManager.transform.FindChild( "UIEditProfileLayer/UITwitterBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnTwitter";

        GameObject twitterGO = go;
        if( RREtcetera.IsGoogleTV() ) twitterGO.SetActive( false );

        ///GAME_PROGRESS
        go = m_profileManager.transform.FindChild( "UIGameProgressLayer/UIResetBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnRestProfile";

        GameObject resetGO = go;

        m_restore = go = m_profileManager.transform.FindChild( "UIGameProgressLayer/UIRestoreBtn" ).gameObject;
        button = go.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnRestorePurchases";

        GameObject restoreGO = go;
        #endregion
        #endregion

        #region Navigation
        AddNavButton( m_backGO, null, null, new GameObject[] { twitterGO, mailGO }, null, "OnBack",
                      NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( mailGO, null, new GameObject[] { restoreGO }, new GameObject[] { nameGO }, new GameObject[] { fbGO, m_backGO },
                      "OnEmail", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( fbGO, null, new GameObject[] { restoreGO, resetGO }, new GameObject[] { mailGO },
                      new GameObject[] { twitterGO }, "OnFaceBook", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( nameGO, null, new GameObject[] { restoreGO }, new GameObject[] { m_profileBtn.gameObject },
                      new GameObject[] { mailGO }, "OnNameChange", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( twitterGO, null, new GameObject[] { restoreGO, resetGO }, new GameObject[] { fbGO },
                      new GameObject[] { m_backGO }, "OnTwitter", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( resetGO, new GameObject[] { restoreGO, twitterGO }, null,
                      new GameObject[] { m_profileBtn.gameObject }, new GameObject[] { m_backGO }, "OnRestProfile",
                      NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( restoreGO, new GameObject[] { twitterGO }, new GameObject[] { resetGO },
                      new GameObject[] { m_profileBtn.gameObject }, new GameObject[] { m_backGO },
                      "OnRestorePurchases", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        #endregion

        #region Update UI
        // The name is shown upper-cased on this panel.
        m_nameText.Text = GameManager.Instance.Player.Name.ToUpper();

        // An empty address shows the hint text instead. One longer than 26 characters keeps its
        // first 26 and gains "...", so a 30-character address shows as 29 characters.
        // OnEmailEditConfirm applies the same cut after an edit.
        string displayText = GameManager.Instance.Player.Email.ToUpper();
        if( displayText == string.Empty ) {
            displayText = Language.Get( "profile_email_info" );
        } else if( displayText.Length > 26 ) {
            displayText = displayText.Substring( 0, 26 );
            displayText += "...";
        }
        m_emailId.Text = displayText;

        // The status starts as not connected and changes only when the Facebook session is valid.
        // In that case UpdateFaceBookID also runs, fetching the Facebook email when none is
        // stored. The text is hidden when Facebook is disabled in PluginDatabase.
        m_fbStatus.Text = Language.Get( "text_not_connected" );
        if( RRPlugins.GetInstance().Facebook.IsSessionValid() ) {
            m_fbStatus.Text = Language.Get( "text_connected" );
            UpdateFaceBookID();
        }
        if( !PluginDatabase.Instance.FacebookEnabled )
            m_fbStatus.Hide( true );

        // Same for Twitter: connected only when logged in, and hidden when Twitter is disabled or
        // on Google TV.
        m_twStatus.Text = Language.Get( "text_not_connected" );
        if( RRPlugins.GetInstance().Twitter.IsLoggedIn() ) m_twStatus.Text = Language.Get( "text_connected" );
        if( !PluginDatabase.Instance.TwitterEnabled )
            m_twStatus.Hide( true );

        if( RREtcetera.IsGoogleTV() ) {
            m_fbStatus.Hide( true );
            m_twStatus.Hide( true );
        }

        UpdateProfile();
        #endregion
    }

    /// <summary>
    /// Binds each language button, found by its two-letter child name, to a SwitchTo handler,
    /// builds the grid navigation, and lights the button whose name equals the current
    /// LanguageCode's string. That lookup, here and in SwitchLanguage, Initialize and
    /// SwitchToLanguageSelection, needs every LanguageCode in use to have a child of the same name.
    /// </summary>
    private void ConfigLanguage() {
        GameObject go = m_languageSettings.transform.FindChild( "RU" ).gameObject;
        UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToRussian";

        GameObject ruBtn = go;

        go = m_languageSettings.transform.FindChild( "ZH" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToChinese";

        GameObject zhBtn = go;

        go = m_languageSettings.transform.FindChild( "DE" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToDutch";

        GameObject deBtn = go;

        go = m_languageSettings.transform.FindChild( "EN" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToEnglish";

        GameObject enBtn = go;

        go = m_languageSettings.transform.FindChild( "ES" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToEspano";

        GameObject esBtn = go;

        go = m_languageSettings.transform.FindChild( "FR" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToFrench";

        GameObject frBtn = go;

        go = m_languageSettings.transform.FindChild( "IT" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToItalian";

        GameObject itBtn = go;

        go = m_languageSettings.transform.FindChild( "JA" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToJap";

        GameObject jaBtn = go;

        go = m_languageSettings.transform.FindChild( "KO" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToKorean";

        GameObject koBtn = go;

        go = m_languageSettings.transform.FindChild( "PT" ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "SwitchToPortugues";

        GameObject ptBtn = go;

        // From the mirrored links the grid reads EN FR / DE ES / IT RU / PT KO / ZH JA. The last
        // row leads down to the back button, and back leads up to ZH.
        AddNavButton( m_backGO, null, null, new GameObject[] { zhBtn }, null, "OnBack", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );

        AddNavButton( enBtn, null, new GameObject[] { frBtn }, new GameObject[] { m_languageBtn.gameObject },
                      new GameObject[] { deBtn }, "SwitchToEnglish", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( frBtn, new GameObject[] { enBtn }, null, new GameObject[] { m_languageBtn.gameObject },
                      new GameObject[] { esBtn }, "SwitchToFrench", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );
        AddNavButton( esBtn, new GameObject[] { deBtn }, null, new GameObject[] { frBtn }, new GameObject[] { ruBtn },
                      "SwitchToEspano", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( deBtn, null, new GameObject[] { esBtn }, new GameObject[] { enBtn }, new GameObject[] { itBtn },
                      "SwitchToDutch", NavigationAction.HighLightItem, NavigationAction.HighLightItem );

        AddNavButton( ruBtn, new GameObject[] { itBtn }, null, new GameObject[] { esBtn }, new GameObject[] { koBtn },
                      "SwitchToRussian", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( itBtn, null, new GameObject[] { ruBtn }, new GameObject[] { deBtn }, new GameObject[] { ptBtn },
                      "SwitchToItalian", NavigationAction.HighLightItem, NavigationAction.HighLightItem );

        AddNavButton( koBtn, new GameObject[] { ptBtn }, null, new GameObject[] { ruBtn }, new GameObject[] { jaBtn },
                      "SwitchToKorean", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( ptBtn, null, new GameObject[] { koBtn }, new GameObject[] { itBtn }, new GameObject[] { zhBtn },
                      "SwitchToPortugues", NavigationAction.HighLightItem, NavigationAction.HighLightItem );
        AddNavButton( zhBtn, null, new GameObject[] { jaBtn }, new GameObject[] { ptBtn },
                      new GameObject[] { m_backGO }, "SwitchToChinese", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );

        AddNavButton( jaBtn, new GameObject[] { zhBtn }, null, new GameObject[] { koBtn },
                      new GameObject[] { m_backGO }, "SwitchToJap", NavigationAction.HighLightItem,
                      NavigationAction.HighLightItem );

        // Lights and hovers the current language's button, so the grid opens with the language in
        // use marked.
        go = m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
        btn = go.GetComponent<UIStateToggleBtn>();
        btn.SetToggleState( "ON" );
        UIToggleExtension ext = go.GetComponent<UIToggleExtension>();
        ext.SetHover();
    }
    #endregion

    /// <summary>
    /// Back closes the innermost layer first. An open popup goes first: an info popup is confirmed
    /// with OnDone, any other type is cancelled. Then the text input dialog is cancelled. Only when
    /// neither is open does the screen play the back sound and load the main menu.
    /// </summary>
    private void OnBack() {
        if( PopUpController.INSTANCE.IsPopupActive() ) {
            PopupType curPopup = PopUpController.INSTANCE.currentPopUp;

            switch( curPopup ) {
                case PopupType.INFO:
                    PopUpController.INSTANCE.OnDone();
                    break;
                default:
                    PopUpController.INSTANCE.OnCancel();
                    break;
            }
        } else if( m_inputController.IsActive() ) {
            m_inputController.OnCancel();
        } else {
            if( !PopUpController.INSTANCE.IsPopupActive() ) {
                PlaySoundById( UISound.BACK_SOUND );
                StartCoroutine(LoadLevelByName( eGameState.gamestate_main_menu ));
            } else PlaySoundById( UISound.LOCKED_UPGRADE );
        }
    }

    #region To button scripts
    /// <summary>
    /// The same exit to the main menu as OnBack, but with the selection sound.
    /// </summary>
    private void OnContinue() {
        PlaySoundById( UISound.SELECTION_SOUND );
        StartCoroutine(LoadLevelByName( eGameState.gamestate_main_menu ));
    }

    /// <summary>
    /// Opens the audio panel. If the audio panel is already open, this only sets its tab back to
    /// ON, so the tab stays lit. The profile, game and language tab handlers below work the same
    /// way.
    /// </summary>
    private void OnAudioSettings() {
        PlaySoundById( UISound.NAVIGATION_SOUND );
        if( m_currentState != eOptionState.AudioSettingsState ) SyncSettingsState( eOptionState.AudioSettingsState );
        else m_audioBtn.SetToggleState( "ON" );
    }

    private void OnProfile() {
        PlaySoundById( UISound.NAVIGATION_SOUND );
        if( m_currentState != eOptionState.ProfileState ) SyncSettingsState( eOptionState.ProfileState );
        else m_profileBtn.SetToggleState( "ON" );
    }

    /// <summary>
    /// Shows the one-time settings tip first if ShowSettingsTip is still 0, then switches panel as
    /// the other tabs do.
    /// </summary>
    private void OnGameSettings() {
        if( GAME_SETTINGS.ShowSettingsTip == 0 ) {
            ShowTutorialPopup();
        }

        PlaySoundById( UISound.NAVIGATION_SOUND );
        if( m_currentState != eOptionState.GameSettingsState ) SyncSettingsState( eOptionState.GameSettingsState );
        else m_gameBtn.SetToggleState( "ON" );
    }

    private void OnLanguageSelection() {
        PlaySoundById( UISound.NAVIGATION_SOUND );
        if( m_currentState != eOptionState.LanguageState ) SyncSettingsState( eOptionState.LanguageState );
        else m_languageBtn.SetToggleState( "ON" );
    }

    /// <summary>
    /// Advances the camera mode by one and wraps with % 4, so 3 becomes 0. The 4 matches the four
    /// states added in ConfigGameSettings.
    /// </summary>
    private void OnCameraModeChange() {
        int curValue = (int)GAME_SETTINGS.CameraMode;
        int curIndex = ( curValue + 1 ) % 4;

        OnCameraModeChange( curIndex );
    }

    /// <summary>
    /// Stores the mode in GAME_SETTINGS and logs it as one key/value pair under the main settings
    /// analytics tag. The other setting handlers below follow the same steps: toggle sound, store,
    /// log.
    /// </summary>
    private void OnCameraModeChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.CameraMode = (eCameraMode)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.CameraMode.ToString(), GAME_SETTINGS.CameraMode.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    /// <summary>
    /// Wraps over the three difficulties with % 3, so 2 becomes 0.
    /// </summary>
    private void OnDifficultyChange() {
        int curValue = (int)GAME_SETTINGS.GameDifficulty;
        int curIndex = ( curValue + 1 ) % 3;

        OnDifficultyChange( curIndex );
    }

    private void OnDifficultyChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.GameDifficulty = (eGameDifficulty)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    /// <summary>
    /// Wraps over five sensitivity levels with % 5: 1 becomes 2, and 4 becomes 0.
    /// </summary>
    private void OnSensitivityChange() {
        int curValue = (int)GAME_SETTINGS.SensitivitySettings;
        int curIndex = ( curValue + 1 ) % 5;

        OnSensitivityChange( curIndex );
    }

    private void OnSensitivityChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.SensitivitySettings = (eSensitivitySettings)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.SteeringSensitivity.ToString(), GAME_SETTINGS.SensitivitySettings.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    /// <summary>
    /// Two states, so % 2 flips between 0 and 1; auto-submit, leaderboard default, steering and
    /// units below do the same.
    /// </summary>
    private void OnStabilizationChange() {
        int curValue = (int)GAME_SETTINGS.StabilityState;
        int curIndex = ( curValue + 1 ) % 2;

        OnStabilizationChange( curIndex );
    }

    private void OnStabilizationChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.StabilityState = (eActiveState)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.StabilizationSettings.ToString(), GAME_SETTINGS.StabilityState.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    private void OnSteeringChange() {
        int curValue = (int)GAME_SETTINGS.SteeringType;
        int curIndex = ( curValue + 1 ) % 2;

        OnSteeringChange( curIndex );
    }

    /// <summary>
    /// Besides the steering type, it sets GAME_SETTINGS.ResetUILayout to 1 on every change.
    /// </summary>
    private void OnSteeringChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );
        GAME_SETTINGS.SteeringType = (eSteeringType)index;

        GAME_SETTINGS.ResetUILayout = 1;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.SteeringType.ToString(), GAME_SETTINGS.SteeringType.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    /// <summary>
    /// Flips between the first and second states added in ConfigGameSettings, the mph state and the
    /// kph state.
    /// </summary>
    private void OnUnitChange() {
        int curValue = (int)GAME_SETTINGS.UnitType;
        int curIndex = ( curValue + 1 ) % 2;

        OnUnitChange( curIndex );
    }

    private void OnUnitChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.UnitType = (eSpeedUnit)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.UnitType.ToString(), GAME_SETTINGS.UnitType.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }
    /*********************************************************** LB Settings ****************************************/
    private void OnLBAutoModeChange() {
        int curValue = (int)GAME_SETTINGS.LBAutoMode;
        int curIndex = ( curValue + 1 ) % 2;
        OnLBAutoModeChange( curIndex );
    }

    private void OnLBAutoModeChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );
        GAME_SETTINGS.LBAutoMode = (eActiveState)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.AutoSubmitState.ToString(), GAME_SETTINGS.LBAutoMode.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    private void OnLBTypeChange() {
        int curValue = (int)GAME_SETTINGS.LBDefaultMode;
        int curIndex = ( curValue + 1 ) % 2;
        OnLBTypeChange( curIndex );
    }

    private void OnLBTypeChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );

        GAME_SETTINGS.LBDefaultMode = (eLBType)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.LBDefaultMode.ToString(), GAME_SETTINGS.LBDefaultMode.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);
    }

    /// <summary>
    /// Logs, then asks through a yes/no popup. Only a yes runs OnOpenTutorial, which the popup
    /// calls by name.
    /// </summary>
    private void OnHowtoPlay() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.HowToplay.ToString(), eLocalyticsKey.HowToplay.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );

        PopUpController.INSTANCE.ShowYesNoPopup( Language.Get( "text_tutorial_title" ),
                                                 Language.Get( "text_tutorial_info" ),
                                                 this, "OnOpenTutorial" );
    }

    /// <summary>
    /// Records the current level name in TutorialController.LOADED_FROM before setting the play
    /// mode to tutorial and loading the tutorial scene.
    /// </summary>
    private void OnOpenTutorial() {
        PlaySoundById( UISound.SELECTION_SOUND );
        TutorialController.LOADED_FROM = Application.loadedLevelName;
        GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
		StartCoroutine(LoadLevelByName( eGameState.gamestate_tutorial ));
    }

    /// <summary>
    /// The address OpenURL opens. OnTermsSite and OnOurGames set it just before showing their
    /// popup, so it holds whichever one was asked for last.
    /// </summary>
    string url = string.Empty;
    /// <summary>
    /// Logs under its own Terms tag, stores the address, and asks yes/no before leaving the game.
    /// OpenURL runs only on yes.
    /// </summary>
    private void OnTermsSite() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.TermsURL.ToString(), "terms");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Terms.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );

        url = "http://en.gamestudio.example/terms/";
        PopUpController.INSTANCE.ShowYesNoPopup( Language.Get( "pause_confirm" ),
                                                 Language.Get( "text_leave_game" ),
                                                 this, "OpenURL" );
    }

    /// <summary>
    /// Same steps as OnTermsSite, but with a confirm popup and CONST.RRPanelURL, logged under the
    /// main settings tag.
    /// </summary>
    private void OnOurGames() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.OurGames.ToString(), "OurGames");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Main.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );

        url = CONST.RRPanelURL;
        PopUpController.INSTANCE.ShowConfirmPopup( Language.Get( "pause_confirm" ),
                                                   Language.Get( "text_leave_game" ),
                                                   this, "OpenURL" );
    }

    /// <summary>
    /// Opens the stored url through Application.OpenURL; it is reached only as a popup callback by
    /// name.
    /// </summary>
    void OpenURL() {
        Application.OpenURL(url);
    }

    #region Audio Section Callbacks
    /// <summary>
    /// Receives the index chosen on the toggle, where 0 is the disabled state as added in
    /// ConfigAudioSettings. The choice is logged under the audio settings tag.
    /// </summary>
    private void OnBOVFxChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );
        GAME_SETTINGS.BOVSound = (eActiveState)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.BOVState.ToString(), GAME_SETTINGS.BOVSound.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Audio.ToString(), analytics);
    }

    /// <summary>
    /// Same steps for GAME_SETTINGS.CommentrySound, logged under the audio tag.
    /// </summary>
    private void OnCommmentChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );
        GAME_SETTINGS.CommentrySound = (eActiveState)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.CommmentState.ToString(), GAME_SETTINGS.CommentrySound.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Audio.ToString(), analytics);
    }

    /// <summary>
    /// Stores the crowd toggle's index in GAME_SETTINGS.CrowSound and logs it under the audio tag.
    /// </summary>
    private void OnCrowdChange( int index ) {
        PlaySoundById( UISound.TOGGLE_SOUND );
        GAME_SETTINGS.CrowSound = (eActiveState)index;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.CrowdState.ToString(), GAME_SETTINGS.CrowSound.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Audio.ToString(), analytics);
    }

    /// <summary>
    /// Plays the slider sound when any of the three sliders starts to move; the value is not used.
    /// </summary>
    private void OnSliderBegan( float value ) {
        PlaySoundById( UISound.SLIDER_CHANGE );
    }

    /// <summary>
    /// Values under 0.1 are stored as 0, so a slider dragged near its low end mutes fully: 0.05
    /// becomes 0, while 0.1 stays 0.1. Music and sound FX use the same floor.
    /// </summary>
    private void OnEngineFXValueChange( float value ) {
        GAME_SETTINGS.EngineFxValue = ( value < 0.1f ) ? 0f : value;

        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.EngineFXState.ToString(), GAME_SETTINGS.EngineFxValue.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Audio.ToString(), analytics);
    }

    /// <summary>
    /// Also calls AdjustUIMusicVolume, so the menu music follows the new volume at once.
    /// </summary>
    private void OnMusicValueChange( float value ) {
        print( value );
        GAME_SETTINGS.MusicVolume = ( value < 0.1f ) ? 0f : value;
        UISoundController.GetInstance().AdjustUIMusicVolume();
    }

    /// <summary>
    /// Only stored; nothing here logs it or applies it to playing sounds.
    /// </summary>
    private void OnSoundFXValueChange( float value ) {
        GAME_SETTINGS.SoundFxVolume = ( value < 0.1f ) ? 0f : value;
    }

    /// <summary>
    /// Only logs the selection and plays a sound.
    /// </summary>
    private void OnListenToOwnMusic() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.UseOwnMusic.ToString(), eLocalyticsKey.UseOwnMusic.ToString()+"_Selected");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Settings_Audio.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
    }

    void mediaPlayerFinished( int count ) {}

    void mediaPlayerCancelled() {}
    #endregion

    private void SwitchToRussian() { SwitchLanguage( LanguageCode.RU ); }

    private void SwitchToChinese() { SwitchLanguage( LanguageCode.ZH ); }

    private void SwitchToDutch() { SwitchLanguage( LanguageCode.DE ); }

    private void SwitchToEnglish() { SwitchLanguage( LanguageCode.EN ); }

    private void SwitchToEspano() { SwitchLanguage( LanguageCode.ES ); }

    private void SwitchToFrench() { SwitchLanguage( LanguageCode.FR ); }

    private void SwitchToItalian() { SwitchLanguage( LanguageCode.IT ); }

    private void SwitchToJap() { SwitchLanguage( LanguageCode.JA ); }

    private void SwitchToKorean() { SwitchLanguage( LanguageCode.KO ); }

    private void SwitchToPortugues() { SwitchLanguage( LanguageCode.PT ); }

    /// <summary>
    /// Selecting the language already in use only lights its button again. Otherwise the old button
    /// goes OFF and the language switches, in Language and in GAME_SETTINGS. The unit setting is
    /// reset to that language's default, and the new button is hovered. RRCore is told, and the
    /// scene reloads so all text is rebuilt.
    /// </summary>
    private void SwitchLanguage( LanguageCode code ) {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.SelectedLanguage.ToString(), code.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.LanguageSettings.ToString(), analytics);

        PlaySoundById( UISound.TOGGLE_SOUND );

        // Found by the current language's name, so at this point it is the button of the language
        // being left.
        GameObject go = m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
        UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
        UIToggleExtension ext = go.GetComponent<UIToggleExtension>();

        if( Language.CurrentLanguage() != code ) {
            btn.SetToggleState( "OFF" );
            ext.SetNormal();
            Language.SwitchLanguage( code );
            GAME_SETTINGS.Language = code;

            //Default unit type over value based on the language
            GAME_SETTINGS.UnitType = GAME_SETTINGS.GetUnitTypeLanguage();

            // Language.CurrentLanguage() now returns the new code, so the same lookup finds the
            // new language's button.
            go = m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
            btn = go.GetComponent<UIStateToggleBtn>();
            ext = go.GetComponent<UIToggleExtension>();
            ext.SetHover();

            RRCore.Instance.OnLanguageChange();

            ReloadLanguagePrefabs();
        } else {
            btn.SetToggleState( "ON" );
            ext.SetHover();
        }
    }

    /// <summary>
    /// Sets the static flag first so the reloaded screen opens on the language tab. Then it remakes
    /// the popup prefab and reloads the options scene.
    /// </summary>
    private void ReloadLanguagePrefabs() {
        m_forceLanguageSelectTab = true;
        PopUpController.INSTANCE.RemakePrefab();
        StartCoroutine(LoadLevelByName( eGameState.gamestate_game_options ));
    }

    /// <summary>
    /// Configures the shared input controller and shows it; confirm and cancel come back by method
    /// name. The field starts blank if the stored name fails IsValidPlayerName, and input is
    /// limited to 12 characters.
    /// </summary>
    private void OnNameChange() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.ProfileRename.ToString(), "Rename");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        m_inputController.descText = Language.Get( "profile_enter_name" );
        m_inputController.titleText = Language.Get( "profile_name_title" );
        m_inputController.defaultText = !PlayerProfile.IsValidPlayerName( GameManager.Instance.Player.Name )
                                      ? string.Empty
                                      : GameManager.Instance.Player.Name;
        m_inputController.scriptToInvoke = this;
        m_inputController.cancelMethod = "OnNameEditCancel";
        m_inputController.confirmMethod = "OnNameEditConfirm";
        m_inputController.characterLimit = 12;
        m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Center;
        m_inputController.ShowInputHandler( Language.Get( "cancel" ), Language.Get( "confirm" ) );
    }

    /// <summary>
    /// The same dialog for the email address: up to 100 characters, left-aligned, starting from the
    /// stored address. OnEmailEditConfirm reopens it through a popup when the address is invalid.
    /// </summary>
    private void OnEmail() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.EmailChanges.ToString(), "Email");
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        m_inputController.descText = Language.Get( "profile_email_desc" );
        m_inputController.titleText = Language.Get( "profile_email_title" );
        m_inputController.defaultText = GameManager.Instance.Player.Email;
        m_inputController.scriptToInvoke = this;
        m_inputController.cancelMethod = "OnEmailEditCancel";
        m_inputController.confirmMethod = "OnEmailEditConfirm";
        m_inputController.characterLimit = 100;
        m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Left;
        m_inputController.ShowInputHandler( Language.Get( "cancel" ), Language.Get( "confirm" ) );
    }

    /// <summary>
    /// Holds the Facebook email address between the graph request and UpdateFBCallback, which reads
    /// it when the server replies.
    /// </summary>
    string fbUserId = string.Empty;
    /// <summary>
    /// Asks the Facebook graph for "me" only when the profile has no FBemail yet. The reply object
    /// is encoded to JSON and parsed into a Hashtable to read "email". That address goes to the
    /// server with an empty regular email. A graph error ends the request without any change.
    /// </summary>
    private void UpdateFaceBookID() {
        fbUserId = GameManager.Instance.Player.FBemail;
        if( fbUserId == string.Empty ) {
            Prime31.Facebook.instance.graphRequest( "me", Prime31.HTTPVerb.GET, ( error, obj ) => {
                if( error != null ) {
                    return;
                }

                if( obj != null ) {
                    Hashtable hash = MiniJsonExtensions.hashtableFromJson( Prime31.Json.encode( obj ) );
                    fbUserId = hash["email"].ToString();

                    print( "fbUserId: " + fbUserId );

                    string formatData = FormatEmailData( string.Empty, fbUserId );
                    ServerManager.INSTANCE.UpdateEmail( formatData,
                                                        UpdateFBCallback );
                }
            } );
        }
    }

    /// <summary>
    /// A null or empty WWW error counts as success, and only then is the Facebook email saved to
    /// the profile. After a failure FBemail stays empty, so the next UpdateFaceBookID asks the
    /// graph again.
    /// </summary>
    void UpdateFBCallback( sServerResponse serverResp ) {
        print( serverResp.m_responseTime );
        WWW resuestedURL = serverResp.m_resuestedWWW;
        if( ( resuestedURL.error == null ) || ( resuestedURL.error == string.Empty ) ) {
            GameManager.Instance.Player.FBemail = fbUserId;
        } else {
            Debug.Log( "ERROR:\n-------------------------\n" + resuestedURL.error );
        }
    }

    /// <summary>
    /// Without network access it shows a warning and stops. With a valid session, the button logs
    /// out and sets the status at once. Otherwise it starts a login asking for the email read
    /// permission; the success event then runs facebookLogin.
    /// </summary>
    void OnFaceBook() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.SocialConnection.ToString(), eLocalyticsKey.FacebookConnected.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        if( Application.internetReachability == NetworkReachability.NotReachable ) {
            PopUpController.INSTANCE.ShowInfoPopup( Language.Get( "text_warning" ),
                                                    Language.Get( "popup_inapp_error_text" ) );
            return;
        }

        if( RRPlugins.GetInstance().Facebook.IsSessionValid() ) {
            RRPlugins.GetInstance().Facebook.Logout();
            m_fbStatus.Text = Language.Get( "text_not_connected" );
        } else {
            string[] FBParameters = new string[] { "email" };
            RRPlugins.GetInstance().Facebook.LoginWithReadPermissions( FBParameters );
        }
    }

    /// <summary>
    /// Sets the Facebook status back to not connected and logs the error.
    /// </summary>
    void loginFailedEvent( Prime31.P31Error error ) {
        Debug.Log( "Facebook login failed: " + error );
        m_fbStatus.Text = Language.Get( "text_not_connected" );
    }

    /// <summary>
    /// Runs on the Facebook login success event bound in OnEnableImpl: marks the status connected
    /// and fetches the email.
    /// </summary>
    void facebookLogin() {
        m_fbStatus.Text = Language.Get( "text_connected" );

        UpdateFaceBookID();
    }

    void reauthorizationSucceededEvent() { Debug.Log( "reauthorizationSucceededEvent" ); }

    void reauthorizationFailedEvent( Prime31.P31Error error ) { Debug.Log( "reauthorizationFailedEvent: " + error ); }

    /// <summary>
    /// Same flow as OnFaceBook for Twitter. A login result comes back through twitterLogin or
    /// loginFailed, bound in OnEnableImpl.
    /// </summary>
    void OnTwitter() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.SocialConnection.ToString(), eLocalyticsKey.TwitterConnected.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        if( Application.internetReachability == NetworkReachability.NotReachable ) {
            PopUpController.INSTANCE.ShowInfoPopup( Language.Get( "text_warning" ),
                                                    Language.Get( "popup_inapp_error_text" ) );
            return;
        }

        if( RRPlugins.GetInstance().Twitter.IsLoggedIn() ) {
            RRPlugins.GetInstance().Twitter.Logout();
            m_twStatus.Text = Language.Get( "text_not_connected" );
        } else RRPlugins.GetInstance().Twitter.Login();
    }

    void twitterLogin( string username ) { m_twStatus.Text = Language.Get( "text_connected" ); }

    void loginFailed( string error ) { m_twStatus.Text = Language.Get( "text_not_connected" ); }

    /// <summary>
    /// Only logs and asks; ResetProfile runs after the player confirms the popup.
    /// </summary>
    private void OnRestProfile() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.ResetProfile.ToString(), eLocalyticsKey.ResetProfile.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        PopUpController.INSTANCE.ShowConfirmPopup( Language.Get( "text_reset_data" ),
                                                   Language.Get( "text_reset_profile" ).ToUpper(),
                                                   this, "ResetProfile" );
    }

    /// <summary>
    /// Clears PluginsController.Activepopup before asking the plugin controller to restore
    /// purchases. Results arrive through the purchase events.
    /// </summary>
    private void OnRestorePurchases() {
        Dictionary<string, string> analytics = new Dictionary<string, string>();
        analytics.Add(eLocalyticsKey.RestoreIAP.ToString(), eLocalyticsKey.RestoreIAP.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.ProfileSettings.ToString(), analytics);

        PlaySoundById( UISound.EXTRA_SOUND );
        PluginsController.Activepopup = false;
        StartPurchase();
        PluginsController.INSTANCE.RestoreIAP();
    }

    private void StartPurchase() { }

    private void EndPurchase() { }

    /// <summary>
    /// Refreshes the cash header by invoking ConfigProfile by name one second later rather than at
    /// once.
    /// </summary>
    void purchaseSuccessful( string productIdentifier, int quantity ) {
        Invoke( "ConfigProfile", 1 );
        EndPurchase();
    }

    void purchaseFailed() { EndPurchase(); }

    void purchaseCancelled() { EndPurchase(); }

    /// <summary>
    /// Logs the product and payload, then handles the purchase as one successful item.
    /// </summary>
    void purchaseSucceededEvent( string productId, string developerPayload ) {
        Debug.Log( "purchaseSucceededEvent: " + productId + ", payload: " + developerPayload );

        purchaseSuccessful( productId, 1 );
    }

    void purchaseCancelledEvent( string productId, string developerPayload ) {
        Debug.Log( "purchaseCancelledEvent: " + productId + ", payload: " + developerPayload );
        EndPurchase();
    }

    void purchaseFailedEvent( string productId, string developerPayload ) {
        Debug.Log( "purchaseFailedEvent: " + productId + ", payload: " + developerPayload );
        EndPurchase();
    }

    /// <summary>
    /// Bound to IAPController.purchaseItemDoneEvent; each completed item counts as quantity 1.
    /// </summary>
    void purchaseDone( string productId ) {
        purchaseSuccessful( productId, 1 );
    }

    private void OnNameEditCancel() { }

    /// <summary>
    /// Passes the input through GameUtil.ValidateName. The result is accepted only if it is
    /// non-empty and its trimmed, upper-case form passes IsValidPlayerName. The name stored is the
    /// ValidateName result itself, which then refreshes the header and the profile label. A
    /// rejected name shows an info popup and leaves the profile unchanged.
    /// </summary>
    private void OnNameEditConfirm( string name ) {
        name = GameUtil.ValidateName( name );
        if( !string.IsNullOrEmpty( name ) && PlayerProfile.IsValidPlayerName( name.Trim().ToUpper() ) ) {
            GameManager.Instance.Player.Name = name;

            ConfigProfile();
            m_nameText.Text = GameManager.Instance.Player.Name;
        } else {
            PopUpController.INSTANCE.ShowInfoPopup( Language.Get( "profile_name_title" ),
                                                    Language.Get( "text_not_valid_name" ), this );
        }
    }

    #region New Script PopupController
    /// <summary>
    /// Returns focus only when a gamepad is active. Focus goes to the item saved when the popup
    /// opened, or to the next item if none was saved.
    /// </summary>
    private void OnPopupDone() {
        if( RRInput.AnyActiveController() ) {
            if( m_lastSelectedNav != null ) SetNavBy( m_lastSelectedNav.owner );
            else FindNextNav();
        }
    }

    /// <summary>
    /// Blocks the base search while any popup or the input dialog is open.
    /// </summary>
    protected override void FindNextNav() {
        if( UIManager.instance.m_isXamlOverride || localPopupIsActive || PopUpController.INSTANCE.IsPopupActive() ) return;
        base.FindNextNav();
    }

    /// <summary>
    /// Remembers the focused item and removes its highlight; both popup opening and input-dialog
    /// opening use this.
    /// </summary>
    private void OnPopupOpen() {
        m_lastSelectedNav = currentNav;
        ItemDeselect();
    }

    /// <summary>
    /// Runs the popup-done focus restore 0.1 s later through Invoke, which finds OnPopupDone by
    /// name.
    /// </summary>
    private void OnInputDone() {
        Invoke( "OnPopupDone", 0.1f );
    }

    /// <summary>
    /// The item to focus again after a popup closes; it is null if nothing was focused when the
    /// popup opened.
    /// </summary>
    UIButtonNavigation m_lastSelectedNav = null;
    /// <summary>
    /// While true, navigation, OK and FindNextNav are ignored, as they are while a popup is open.
    /// </summary>
    bool localPopupIsActive = false;
    #endregion /***************************************************************************************************************************/

    private void OnEmailEditCancel() { }

    /// <summary>
    /// Drops one trailing "|" from the input, then checks the address with GameUtil.IsValidEmail. A
    /// valid address is stored as typed and sent lower-cased to the server with no callback. It is
    /// shown upper-case, cut at 26 characters. An invalid one opens a yes/no popup whose yes
    /// reopens the email dialog through OnEmail.
    /// </summary>
    private void OnEmailEditConfirm( string email ) {
        if( email.EndsWith( "|" ) ) email = email.Substring( 0, email.Length - 1 );
        print( "Email: " + email );
        bool valid = GameUtil.IsValidEmail( email );
        if( valid ) {
            GameManager.Instance.Player.Email = email;

            string formatData = FormatEmailData( email.ToLower(), string.Empty );
            ServerManager.INSTANCE.UpdateEmail( formatData, null );

            if( email.Length > 26 ) {
                email = email.Substring( 0, 26 );
                email += "...";
            }

            m_emailId.Text = email.ToUpper();
        } else {
            PopUpController.INSTANCE.ShowYesNoPopup( Language.Get( "text_invalid" ),
                                                     Language.Get( "text_invalid_email" ),
                                                     this, "OnEmail", null );
        }
    }

    /// <summary>
    /// Shows an Android progress dialog and resets the player. Then it runs the Config methods and
    /// UpdateProfile again, so every panel shows the reset values, and sets the menu music to the
    /// reset volume. Achievements are reset on the game network only when it is authenticated. The
    /// language still in use is written back to GAME_SETTINGS.Language after the reset.
    /// </summary>
    private void ResetProfile() {
        EtceteraAndroid.showProgressDialog( string.Empty, "Resetting..." );

        PlaySoundById( UISound.EXTRA_SOUND );
        GameManager.Instance.Player.Reset();

        //Reset profile page
        ConfigProfile();
        //Reset Game Settings page
        ConfigGameSettings();
        //Reset Audio Setting page
        ConfigAudioSettings();
        //Reset Profile Manager page
        ConfigProfileManager();
        //Update music volume to default UI value
        UISoundController.GetInstance().AdjustUIMusicVolume();
        UpdateProfile();

        if( RRPlugins.GetInstance().GameNetwork.IsAuthenticated() ) {
            RRPlugins.GetInstance().GameNetwork.ResetAchievements();
        }

        GAME_SETTINGS.Language = Language.CurrentLanguage();

        EtceteraAndroid.hideProgressDialog();
    }

    /// <summary>
    /// Opens on the game panel and, when a gamepad is active, focuses the first item.
    /// </summary>
    private void InitialSimulation() {
        SyncSettingsState( eOptionState.GameSettingsState );
        if( RRInput.AnyActiveController() ) FindNextNav();
    }

    /// <summary>
    /// For each of the four states, sets that tab ON and the other three OFF, shows the matching
    /// panel and sets the title. m_currentState is written after the switch, even for a value with
    /// no case, which changes nothing on screen.
    /// </summary>
    private void SyncSettingsState( eOptionState state ) {
        switch( state ) {
            case eOptionState.GameSettingsState:
                m_gameBtn.SetToggleState( "ON" );
                m_audioBtn.SetToggleState( "OFF" );
                m_profileBtn.SetToggleState( "OFF" );

                m_languageBtn.SetToggleState( "OFF" );

                SwitchToGameSettings();
                m_titleText.Text = Language.Get( "game_settings" );
                break;
            case eOptionState.AudioSettingsState:
                m_gameBtn.SetToggleState( "OFF" );
                m_audioBtn.SetToggleState( "ON" );
                m_profileBtn.SetToggleState( "OFF" );

                m_languageBtn.SetToggleState( "OFF" );

                SwitchToAudioSettings();
                m_titleText.Text = Language.Get( "option_audio_settings" );
                break;
            case eOptionState.ProfileState:
                m_gameBtn.SetToggleState( "OFF" );
                m_audioBtn.SetToggleState( "OFF" );
                m_profileBtn.SetToggleState( "ON" );

                m_languageBtn.SetToggleState( "OFF" );

                SwitchToProfile();
                m_titleText.Text = Language.Get( "text_profile_manager" );
                break;
            case eOptionState.LanguageState:
                m_gameBtn.SetToggleState( "OFF" );
                m_audioBtn.SetToggleState( "OFF" );
                m_profileBtn.SetToggleState( "OFF" );

                m_languageBtn.SetToggleState( "ON" );

                SwitchToLanguageSelection();
                m_titleText.Text = Language.Get( "text_language_selection" );
                break;
            default:
                break;
        }

        m_currentState = state;
    }

    /// <summary>
    /// Shows only the game panel and, with a gamepad active, moves focus onto its tab.
    /// </summary>
    private void SwitchToGameSettings() {
        m_gameSettings.SetActive( true );
        m_audioSettings.SetActive( false );
        m_profileManager.SetActive( false );
        m_languageSettings.SetActive( false );

        if( RRInput.AnyActiveController() ) PushNavBy( m_gameBtn.gameObject );

        // Hides the terms and other-games buttons on Android TV again each time the panel opens.
        if( RREtcetera.IsAndroidTV() ) {
            GameObject go = null;
            go = m_gameSettings.transform.FindChild( "UIOurGamesBtn" ).gameObject;                
            go.SetActive(false);

            go = m_gameSettings.transform.FindChild( "UITermsBtn" ).gameObject;                
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Shows only the audio panel and switches off the use-own-music button each time it opens.
    /// </summary>
    private void SwitchToAudioSettings() {
        m_gameSettings.SetActive( false );
        m_audioSettings.SetActive( true );
        m_profileManager.SetActive( false );
        m_languageSettings.SetActive( false );

        GameObject goTemp = m_audioSettings.transform.FindChild( "UIAudioLayer/UIUseOwnMusicBtn" ).gameObject;
        goTemp.SetActive( false );

        if( RRInput.AnyActiveController() ) PushNavBy( m_audioBtn.gameObject );
    }

    /// <summary>
    /// Shows only the profile panel and, with a gamepad active, moves focus onto its tab.
    /// </summary>
    private void SwitchToProfile() {
        m_gameSettings.SetActive( false );
        m_audioSettings.SetActive( false );
        m_profileManager.SetActive( true );
        m_languageSettings.SetActive( false );

        if( RRInput.AnyActiveController() ) PushNavBy( m_profileBtn.gameObject );
    }

    /// <summary>
    /// Hides all four panels without showing any other.
    /// </summary>
    private void SwitchToCredits() {
        m_gameSettings.SetActive( false );
        m_audioSettings.SetActive( false );
        m_profileManager.SetActive( false );
        m_languageSettings.SetActive( false );
    }

    /// <summary>
    /// Shows only the language panel, and also lights and hovers the current language's button.
    /// </summary>
    private void SwitchToLanguageSelection() {
        m_gameSettings.SetActive( false );
        m_audioSettings.SetActive( false );
        m_profileManager.SetActive( false );
        m_languageSettings.SetActive( true );

        if( RRInput.AnyActiveController() ) PushNavBy( m_languageBtn.gameObject );

        GameObject go = m_languageSettings.transform.FindChild( Language.CurrentLanguage().ToString() ).gameObject;
        UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
        UIToggleExtension ext = go.GetComponent<UIToggleExtension>();
        btn.SetToggleState( "ON" );
        ext.SetHover();
    }

    /// <summary>
    /// The row must have children named ATTRIB and VALUE; the label goes into the first and the
    /// value into the second.
    /// </summary>
    private void UpdateTextValue( GameObject go, string attibText, string valueText ) {
        SpriteText attribSprText = go.transform.FindChild( "ATTRIB" ).gameObject.GetComponent<SpriteText>();
        attribSprText.Text = attibText;
        attribSprText = go.transform.FindChild( "VALUE" ).gameObject.GetComponent<SpriteText>();
        attribSprText.Text = valueText;
    }

    /// <summary>
    /// Fills the eight progress rows. Car and track totals are one less than GetProgressTotal.
    /// Achievements allow five per track, counted from GetProgressTotal itself. If
    /// TRACKS.GetProgressTotal() returns 6, tracks show x/5 and achievements x/30. Upgrades are out
    /// of a fixed 36. Cash carries a dollar sign and N0 group separators.
    /// </summary>
    private void UpdateProfile() {
        PlayerProfile profile = GameManager.Instance.Player;
        GameObject info = m_profileManager.transform.FindChild( "UIGameProgressLayer" ).gameObject;

        int totalCars = CAR_SPECS.GetProgressTotal() - 1;
        int totalTracks = TRACKS.GetProgressTotal() - 1;
        int totalAchievements = ( totalTracks + 1 ) * 5;
        int totalUpgrades = 36;

        UpdateTextValue( info.transform.FindChild( "UITextLayer/1_CAREER_TOTAL" ).gameObject,
                         Language.Get( "profile_career_total" ).ToUpper(),
                         profile.CareerTotal.ToString() + " " + Language.Get( "text_pts" ) );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/2_CASH" ).gameObject,
                         Language.Get( "profile_cash" ).ToUpper(), "$" + profile.Money.ToString( "N0" ) );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/3_EVENTS_WON" ).gameObject,
                         Language.Get( "profile_event_won" ).ToUpper(), profile.EventWon.ToString() );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/4_ACHIEVEMENTS" ).gameObject,
                         Language.Get( "profile_achiv" ).ToUpper(),
                         profile.TotalAchievement + "/" + totalAchievements );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/5_TRACK_UNLOCKED" ).gameObject,
                         Language.Get( "profile_tracks_unlocked" ).ToUpper(),
                         profile.TotalUnlockedTrack + "/" + totalTracks );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/6_CAR_UNLOCKED" ).gameObject,
                         Language.Get( "profile_car_unlocked" ).ToUpper(),
                         profile.TotalUnlockedCar + "/" + totalCars );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/7_UPGRADES" ).gameObject,
                         Language.Get( "profile_upgrades" ).ToUpper(),
                         profile.GetTotalUpgradeCount() + "/" + totalUpgrades );
        UpdateTextValue( info.transform.FindChild( "UITextLayer/8_GAME_PROGRESS" ).gameObject,
                         Language.Get( "profile_game_progress" ).ToUpper(),
                         profile.Progress + "%" );
    }

    /// <summary>
    /// Builds the server payload udid#email#fbemail#hash#date. Any "#" is removed from both
    /// addresses so neither can split into extra fields. The hash is Encription.Md5Sum of the
    /// device id followed by KEYS.SERVER_HASH_KEY. The date is DateTime.Now in the current
    /// culture's short date form. Callers here always pass one of the two addresses empty.
    /// </summary>
    static string FormatEmailData( string email, string fbemail ) {
        string udid = GameUtil.GetUUID();
        string secureEmail = email.Replace( "#", string.Empty );
        string secureFBmail = fbemail.Replace( "#", string.Empty );
        string hash = Encription.Md5Sum( udid + KEYS.SERVER_HASH_KEY );
        System.DateTime cur = System.DateTime.Now;
        string data = udid + "#" + secureEmail + "#" + secureFBmail + "#" + hash + "#" + cur.ToShortDateString();

        return data;
    }

    /// <summary>
    /// Logs the response time, then either the response body or the WWW error; an empty error
    /// string counts as success, as in UpdateFBCallback.
    /// </summary>
    private void Callback( sServerResponse serverResp ) {
        print( serverResp.m_responseTime );
        WWW resuestedURL = serverResp.m_resuestedWWW;
        if( ( resuestedURL.error == null ) || ( resuestedURL.error == string.Empty ) ) {
            string result = resuestedURL.text;
            Debug.Log( result );
        } else {
            Debug.Log( "ERROR:\n---------------\n" + resuestedURL.error );
        }
    }
    #endregion
}
