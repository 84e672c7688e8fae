/*
 * Drives the multiplayer setup screen, where the player chooses host or join, a track to host,
 * public or private mode and, for a private join, a host name, and then starts a local or online
 * connection. Awake resets the shared connection modes and connection managers. Initialize finds
 * the panels, wires buttons and the controller navigation graph, and restores the previous visit's
 * choices through InitialSimulation. OnContinue writes the choices into the global CONST and
 * SESSION state and into the static LAST_* fields read on the next visit. Input handlers are bound
 * in OnEnableImpl and removed in OnDisableImpl, and m_localPopupActive blocks confirm and back
 * while this screen's own name popups are open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RRPlugin;

public class RRMMController : UIBase
{
    public RRMMController()
    {
        xOffSet = 20f;
        simulationTime = 1f;
        m_currentState = eMMState.none;
    }
    /// <summary>
    /// Static, so it outlives this screen: OnContinue writes the chosen track index here and
    /// InitialSimulation reads it back on the next visit, starting at 0.
    /// </summary>
    private static int LAST_TRACK_INDEX;
    /// <summary>
    /// Session type restored on the next visit; before any OnContinue it is join.
    /// </summary>
    private static eMMState LAST_SESSION_TYPE = eMMState.join;
    private static eMMType LAST_CONNECTION_TYPE = eMMType.online;

    /// <summary>
    /// 0 means local and 1 means online, as SetConnectionType and OnContinue read it.
    /// </summary>
    private int m_connectionType;
    private int m_totalTrack;
    /// <summary>
    /// Position in the track unlock order, not a track value; OnCourseLeft and OnCourseRight wrap
    /// it within 0..m_totalTrack-1.
    /// </summary>
    private int m_trackIndex;
    private eTrack m_currentTrack;

    private GameObject m_lockIcon;
    private GameObject m_connectGO;
    private GameObject m_settingsPanelGO;
    private GameObject m_settingsGO;
    private GameObject m_hostGO;
    private GameObject m_joinGO;
    /// <summary>
    /// The JOINPRIVATE group holding the name button, shown only when the guest mode is Private.
    /// </summary>
    private GameObject m_joinPrvate;

    /// <summary>
    /// True while the name entry or the invalid-name popup is open; OnItemSelect and OnBack ignore
    /// input while it is set.
    /// </summary>
    private bool m_localPopupActive;

    private UIInputController m_inputController;
    private SpriteText m_coureName;
    private SpriteText m_typeText;
    private SpriteText m_joinInfo;

    private UIStateToggleBtn m_courseToggle;
    private UIStateToggleBtn m_flagToggle;

    /// <summary>
    /// Lock state of the shown track, refreshed by SyncTrack; it only blocks OnContinue when
    /// hosting.
    /// </summary>
    private bool m_isLocked;
    private bool m_hasHostName;
    /// <summary>
    /// Uppercased name entered for a private join; OnContinue checks it with IsValidName before a
    /// private client may connect.
    /// </summary>
    public static string HOST_NAME = string.Empty;

    /// <summary>
    /// Both modes are reset to Public in Awake and then set from the index of the host and join
    /// mode gesture buttons.
    /// </summary>
    public static eConnectionMode HOST_CONNECTION_MODE;
    public static eConnectionMode GUEST_CONNECTION_MODE;

    private UIStateToggleBtn m_hostBtn;
    private UIStateToggleBtn m_joinBtn;
    /// <summary>
    /// The join toggle that SyncSessionType switches; SetConnectionType points it back at m_joinBtn
    /// for either connection type.
    /// </summary>
    private UIStateToggleBtn m_joinBtnTemp;

    private SpriteText m_playerCountInfo;

    /// <summary>
    /// Navigation item saved by OnPopupOpen so OnPopupDone can return controller focus to it.
    /// </summary>
    private UIButtonNavigation m_lastSelctedItem;
    private GameObject m_hostSearchGo;
    private GameObject m_guestSearchGo;

    public override void Awake()
    {
        prefabName = "MULTIPLAYER";
        base.Awake();
        // Resetting the static modes on every entry matches the gesture buttons, which
        // ConfigButton puts back at index 0 (Public).
        HOST_CONNECTION_MODE = eConnectionMode.Public;
        GUEST_CONNECTION_MODE = eConnectionMode.Public;
        HOST_NAME = string.Empty;

        // Any connection left over from an earlier visit is dropped before the screen starts;
        // OnBack does the same when leaving.
        OnlineConnectionManager.Cleanup();
        LocalConnectionManager.Cleanup();

        // The input controller gets its own new GameObject; OnEnterName uses it for the name
        // keyboard and OnBack checks whether it is active.
        GameObject inputGO = new GameObject("INPUT_CONTROLLER");
        m_inputController = inputGO.AddComponent<UIInputController>();
    }

    public override void Start()
    {
        base.Start();
        // Creates the version check the first time and only refreshes it afterwards;
        // OnApplicationPause repeats this on resume.
        if (VersionCheck.GetInstance() == null)
        {
            VersionCheck.CreateVersionCheck();
        }
        else
        {
            VersionCheck.GetInstance().UpdateVersionCheck();
        }
    }

    //-- Initialize the scene -- //
    public override void Initialize()
    {
        Debug.Log("override -> Initialize");
        base.Initialize();
        UISoundController.GetInstance().PlayUIMusic();

        // These lookups must come first, because ConfigButton searches under m_hostGO and
        // m_joinGO.
        m_connectGO = prefabGO.transform.FindChild("UIConnectionPanel").gameObject;
        m_settingsPanelGO = prefabGO.transform.FindChild("UIGameSettingsPanel").gameObject;
        m_settingsGO = m_settingsPanelGO.transform.FindChild("SETTINGS").gameObject;
        m_hostGO = m_settingsPanelGO.transform.FindChild("HOSTMODE").gameObject;
        m_joinGO = m_settingsPanelGO.transform.FindChild("JOINMODE").gameObject;

        // ConfigButton and ConfigMisc fill the fields that InitialSimulation needs through
        // SyncSessionType and SyncTrack, so this order must stay. UpdatePlayerInfo then keeps
        // rescheduling itself.
        ConfigProfile();
        ConfigButton();
        ConfigMisc();
        InitialSimulation();
        UpdatePlayerInfo();


    }

    private void OnPopupDone()
    {
        // Only with a controller in use: focus goes back to the item saved by OnPopupOpen, or to
        // the next available item when none was saved.
        if (RRInput.AnyActiveController())
        {
            if (m_lastSelctedItem != null)
            {
                SetNavBy(m_lastSelctedItem.owner);
            }
            else
            {
                FindNextNav();
            }
        }
    }

    private void OnPopupOpen()
    {
        if (RRInput.AnyActiveController())
        {
            // Saves the focused item and deselects it, so navigation has no highlighted target
            // while the popup is open.
            m_lastSelctedItem = currentNav;
            ItemDeselect();
        }
    }

    //-- Configure the button layout  --//
    private void ConfigProfile()
    {
        GameObject obj = null;
        SpriteText st = null;

        obj = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
        st = obj.GetComponent<SpriteText>();
        // "N0" adds digit grouping with no decimals; with comma grouping, 1234567 is shown as
        // "1,234,567".
        st.Text = GameManager.Instance.Player.Money.ToString("N0");

        obj = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
        st = obj.GetComponent<SpriteText>();
        st.Text = GameManager.Instance.Player.Name;
    }

    private void ConfigButton()
    {
        GameObject obj = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        UIButton button = obj.GetComponent<UIButton>();
        // Handlers are bound by method name as a string, so renaming OnBack or another handler
        // breaks the binding without a compile error.
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBack";
        GameObject backBtnGo = obj;
        UIButtonGesture bg;

        //-- initial MM Configuration select
        obj = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        button = obj.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnContinue";

        GameObject continueBTtn = obj;

        // The remembered connection type is forced to online and the local/online arrows are
        // hidden, so InitialSimulation always starts the screen in online mode.
        LAST_CONNECTION_TYPE = eMMType.online;
        obj = prefabGO.transform.FindChild("UIConnectionPanel/UIConTypeLeftBtn").gameObject;
        obj.SetActiveRecursively(false);
        obj = prefabGO.transform.FindChild("UIConnectionPanel/UIConTypeRightBtn").gameObject;
        obj.SetActiveRecursively(false);

        obj = prefabGO.transform.FindChild("UIConnectionPanel/UIHostBtn").gameObject;
        m_hostBtn = obj.GetComponent<UIStateToggleBtn>();
        m_hostBtn.scriptWithMethodToInvoke = this;
        m_hostBtn.methodToInvoke = "OnHost";
        GameObject hostBtn = obj;
        // Controller focus starts on this button when the remembered session is host.
        m_hostSearchGo = hostBtn;


        obj = prefabGO.transform.FindChild("UIConnectionPanel/UIJoinBtn").gameObject;
        m_joinBtn = obj.GetComponent<UIStateToggleBtn>();
        m_joinBtn.scriptWithMethodToInvoke = this;
        m_joinBtn.methodToInvoke = "OnJoin";
        GameObject joinBtn = obj;

        m_guestSearchGo = obj;
        // Controller focus starts on the join button when the remembered session is join.
        m_guestSearchGo = joinBtn;
        m_joinBtnTemp = m_joinBtn;

        obj = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelCourseLeftBtn").gameObject;
        button = obj.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnCourseLeft";
        button.touchScaleFactor = new Vector3(2f, 2f, 1f);

        GameObject courseLeftBtn = obj;

        obj = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelCourseRightBtn").gameObject;
        button = obj.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnCourseRight";
        button.touchScaleFactor = new Vector3(2f, 2f, 1f);

        GameObject courseRightBtn = obj;

        obj = m_hostGO.transform.FindChild("UIHostModeBtn").gameObject;
        bg = obj.GetComponent<UIButtonGesture>();
        bg.scriptTocall = this;
        bg.methodTocall = "OnHostModeChange";
        // OnHostModeChange casts the state index straight to eConnectionMode, so this add order
        // must match the enum's numeric values.
        bg.AddState(eConnectionMode.Public.ToString());
        bg.AddState(eConnectionMode.Private.ToString());
        // Index 0 is Public, matching the reset of HOST_CONNECTION_MODE in Awake.
        bg.SetCurrentIndex(0);


        GameObject hostModeBtn = obj;


        obj = m_joinGO.transform.FindChild("UIJoinModeBtn").gameObject;
        bg = obj.GetComponent<UIButtonGesture>();
        bg.scriptTocall = this;
        bg.methodTocall = "OnJoinModeChange";
        bg.AddState(eConnectionMode.Public.ToString());
        bg.AddState(eConnectionMode.Private.ToString());
        // Same order and starting index as the host mode button, read back by OnJoinModeChange
        // with the same cast.
        bg.SetCurrentIndex(0);

        GameObject joinModeBtn = obj;

        obj = m_joinGO.transform.FindChild("JOINPRIVATE/UINameBtn").gameObject;
        button = obj.GetComponent<UIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnEnterName";
        // Kept so SyncJoinMode can show or hide the whole private-name group.
        m_joinPrvate = m_joinGO.transform.FindChild("JOINPRIVATE").gameObject;
        GameObject joinNameBtn = obj;

        // Links each control to the neighbours reached from it in each direction, and to the
        // handler name that OnItemSelect sends on confirm. Host-panel and join-panel controls
        // share one graph, although only one panel is visible at a time.
        AddNavButton(joinBtn, null, new GameObject[] { joinNameBtn, joinModeBtn }, new GameObject[] { hostBtn }, new GameObject[] { backBtnGo }, "OnJoin", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(hostBtn, null, new GameObject[] { courseLeftBtn }, null, new GameObject[] { joinBtn }, "OnHost", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(backBtnGo, null, new GameObject[] { continueBTtn }, new GameObject[] { joinBtn }, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(continueBTtn, new GameObject[] { backBtnGo }, new GameObject[1], new GameObject[] { joinNameBtn, hostModeBtn, joinModeBtn }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(courseLeftBtn, new GameObject[] { hostBtn }, new GameObject[] { courseRightBtn }, null, new GameObject[] { hostModeBtn }, "OnCourseLeft", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(courseRightBtn, new GameObject[] { courseLeftBtn }, null, null, new GameObject[] { hostModeBtn }, "OnCourseRight", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(hostModeBtn, new GameObject[] { hostBtn }, null, new GameObject[] { courseRightBtn }, new GameObject[] { continueBTtn }, "OnHostModeChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(joinModeBtn, new GameObject[] { joinBtn }, null, null, new GameObject[] { joinNameBtn, continueBTtn }, "OnJoinModeChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(joinNameBtn, new GameObject[] { joinBtn }, null, new GameObject[] { joinModeBtn }, new GameObject[] { continueBTtn }, "OnEnterName", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

    }


    protected override void OnEnableImpl()
    {
        // Every subscription here has a matching removal in OnDisableImpl with the same delegate;
        // keep the two lists in step so no handler fires after the screen is disabled.
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnBack);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
    }

    protected override void OnDisableImpl()
    {
        PopUpController.onPopupDone -= OnPopupDone;
        PopUpController.onPopupOpen -= OnPopupOpen;
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnBack);
    }

    private void OnItemSelect()
    {
        // Confirm is ignored while a XAML overlay owns input or one of this screen's name popups
        // is open.
        if (UIManager.instance.m_isXamlOverride || m_localPopupActive)
        {
            return;
        }

        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Multi-state gesture controls move to their next state and are re-hovered instead of
            // being invoked. Any other control has its callback name sent to this component, for
            // example "OnContinue".
            UIButtonGesture bg = currentNav.owner.GetComponent<UIButtonGesture>();
            if (bg)
            {
                currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                SendMessage(currentNav.callBack);
            }
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {

        // Moves controller focus along the graph built in ConfigButton. Toggle buttons keep their
        // ON/OFF look and get no hover or normal state change.
        if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {

            UIButtonNavigation candidateItem = GetNavigationObject(currentNav.owner, direction);
            if (candidateItem != null)
            {
                UIStateToggleBtn stTemp = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (stTemp)
                {
                }
                else
                {
                    SetUIControlState(currentNav.owner, false);
                }
                currentNav = candidateItem;
                UIStateToggleBtn stTemp2 = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (stTemp2)
                {
                    // Moving from one toggle button to another, such as between host and join,
                    // also selects the new one, so switching focus switches the session type.
                    if (stTemp)
                    {
                        OnItemSelect();
                    }
                }
                else
                {
                    SetUIControlState(currentNav.owner, true);
                }
            }
            else
            {
                // No neighbour in that direction, so focus stays where it is.
                print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }

    private void ConfigMisc()
    {
        m_lockIcon = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelectCourse/UICourseLock").gameObject;

        GameObject obj = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelectCourse/UICourseToggle").gameObject;
        m_courseToggle = obj.GetComponent<UIStateToggleBtn>();
        // Display-only toggles: input is disabled and SyncTrack sets their states.
        m_courseToggle.controlIsEnabled = false;

        obj = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelectCourse/UIFlagToggle").gameObject;
        m_flagToggle = obj.GetComponent<UIStateToggleBtn>();
        m_flagToggle.controlIsEnabled = false;

        m_coureName = prefabGO.transform.FindChild("UIGameSettingsPanel/SETTINGS/UISelectCourse/UICourseNameText").gameObject.GetComponent<SpriteText>();
        m_typeText = prefabGO.transform.FindChild("UIConnectionPanel/UIConnectionType/TEXT").gameObject.GetComponent<SpriteText>();

        m_joinInfo = prefabGO.transform.FindChild("UIGameSettingsPanel/UIGuestMsgText").gameObject.GetComponent<SpriteText>();

        m_playerCountInfo = prefabGO.transform.FindChild("UIGameSettingsPanel/JOINMODE/UIPlayerCount").gameObject.GetComponent<SpriteText>();
        // Hidden until UpdatePlayerInfo finds a live online public join to report.
        m_playerCountInfo.Hide(true);

    }

    //--Go back to previous scene -- //
    private void OnBack()
    {
        // The name popups handle their own closing, so back does nothing while they are open.
        if (m_localPopupActive)
        {
            return;
        }

        if (PopUpController.INSTANCE.IsPopupActive())
        {
            PopupType popupType = PopUpController.INSTANCE.currentPopUp;

            // Info popups close through OnDone and every other popup type through OnCancel, so
            // back never leaves the scene while a popup is shown.
            if (popupType == PopupType.INFO)
            {
                PopUpController.INSTANCE.OnDone();
            }
            else
            {
                PopUpController.INSTANCE.OnCancel();
            }
        }
        else if (!m_inputController.IsActive())
        {

            // Leaves to vehicle selection only when the text input is not active; connections are
            // dropped first so none carry into the next scene.
            OnlineConnectionManager.Cleanup();
            LocalConnectionManager.Cleanup();

            PlaySoundById(UISound.BACK_SOUND);
            StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
        }
        else
        {
            /// Let the inputController handle it;
        }
    }

    //--Continue button pressed, next scene -- //
    private void OnContinue()
    {
        // A locked track only blocks hosting; a joining client gets a random track further down,
        // so the selected track does not matter for a client.
        if (m_isLocked && m_currentState == eMMState.host)
        {
            PlaySoundById(UISound.SELECTION_SOUND);

            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_locked"), Language.Get("text_mm_track_locked"), this, null);
            return;
        }

        //-- Check valid nick name
        if (m_connectionType == 1 && CONST.SESSION_MODE == GameKitSessionMode.Client && GUEST_CONNECTION_MODE == eConnectionMode.Private && !IsValidName(HOST_NAME))
        {
            m_localPopupActive = true;
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("profile_name_title"), Language.Get("text_not_valid_name"), this, "OnWrongNameEnterClose");

            return;
        }
        PlaySoundById(UISound.SELECTION_SOUND);

        // The local manager is cleaned on both paths, and the local path then reconnects it.
        LocalConnectionManager.Cleanup();

        //-- Set MM Info  --//
        CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
        CONST.TRACK_TYPE = m_currentTrack;
        // Remembered so the next visit reopens on the same session type and track.
        LAST_SESSION_TYPE = m_currentState;
        LAST_TRACK_INDEX = m_trackIndex;


        //-- Set entering Game Session mode.
        SESSION.Reset();
        SESSION.VALID = true;

        if (m_connectionType == 0)
        {
            CONST.MM_TYPE = eMMType.local;
            LAST_CONNECTION_TYPE = eMMType.local;
            LocalConnectionManager.INSTANCE.Connect();
        }
        else
        {
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                // A client does not choose a track; the selected one is replaced by a random
                // track.
                CONST.TRACK_TYPE = TRACKS.GetRandomTrack();
            }
            OnlineConnectionManager.BASE_MODE = CONST.SESSION_MODE;
            CONST.MM_TYPE = eMMType.online;
            LAST_CONNECTION_TYPE = eMMType.online;
            OnlineConnectionManager.SHOW_ACTIVITY = true;

            OnlineConnectionManager.INSTANCE.Connect();
        }

        // Three separate analytics events with one parameter each. The track event logs
        // m_currentTrack, so a client logs the track it browsed rather than the random one.
        Dictionary<string, string> dictConnectMeans = new Dictionary<string, string>();
        dictConnectMeans.Add(eLocalyticsKey.MultiplayerType.ToString(), LAST_CONNECTION_TYPE.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), dictConnectMeans);
        Dictionary<string, string> dictSessionType = new Dictionary<string, string>();
        dictSessionType.Add(eLocalyticsKey.MMSessionType.ToString(), m_currentState.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), dictSessionType);
        Dictionary<string, string> dictChosenCircuit = new Dictionary<string, string>();
        dictChosenCircuit.Add(eLocalyticsKey.MMTrack.ToString(), m_currentTrack.ToString());
        RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), dictChosenCircuit);
    }




    //--Next Connection Mode -- //
    private void OnConnectionNext()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);
        // With only two connection types, next and previous both flip 0 and 1, e.g. 1 becomes 0.
        m_connectionType = (m_connectionType == 0) ? 1 : 0;
        SetConnectionType(m_connectionType);
    }

    //--Next Connection Mode -- //
    private void OnConnectionPrev()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);
        m_connectionType = (m_connectionType == 0) ? 1 : 0;
        SetConnectionType(m_connectionType);
    }

    private void OnHost()
    {
        PlaySoundById(UISound.UNI_SELECTION_FX);
        // Sounds and delegates to SyncSessionType, which also covers focus-driven selection from
        // OnChangeNavigation.
        SyncSessionType(eMMState.host);

    }

    private void OnJoin()
    {
        PlaySoundById(UISound.UNI_SELECTION_FX);
        SyncSessionType(eMMState.join);

    }

    //--Sync the join mode --//
    private void SyncJoinMode()
    {
        // Private shows the name entry and hides the player count. Public hides the name group and
        // leaves the count to the next UpdatePlayerInfo tick.
        if (GUEST_CONNECTION_MODE == eConnectionMode.Private)
        {
            m_playerCountInfo.Hide(true);
            m_joinPrvate.SetActive(true);
            m_joinPrvate.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            m_joinPrvate.SetActive(false);
        }
    }

    //--Sync the session type --//
    private void SyncSessionType(eMMState type)
    {
        switch (type)
        {
            case eMMState.host:
                {
                    // In local mode the host settings group is hidden, because only an online host
                    // picks public or private.
                    if (m_connectionType == 0)
                    {
                        GameUtil.SetActiveRecursively(m_hostGO, false);
                    }
                    else
                    {
                        GameUtil.SetActiveRecursively(m_hostGO, true);
                    }
                    m_hostBtn.SetToggleState("ON");
                    m_joinBtnTemp.SetToggleState("OFF");

                    m_hostBtn.gameObject.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                    m_joinBtnTemp.gameObject.SendMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

                    // The panel switch runs only on a real state change, so repeated calls only
                    // refresh the button visuals. Becoming host sets server mode and refreshes the
                    // track display.
                    if (m_currentState != eMMState.host)
                    {
                        CONST.SESSION_MODE = GameKitSessionMode.Server;
                        m_joinInfo.Hide(true);

                        m_settingsGO.SetActiveRecursively(true);
                        m_joinGO.SetActive(false);
                        m_hostGO.SetActive(true);

                        m_currentState = eMMState.host;

                        SyncTrack();
                    }

                    break;
                }
            case eMMState.join:
                {
                    m_hostBtn.SetToggleState("OFF");
                    m_joinBtnTemp.SetToggleState("ON");

                    m_joinBtnTemp.gameObject.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                    m_hostBtn.gameObject.SendMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

                    // Becoming a guest sets client mode, shows the guest message and hides the
                    // track settings.
                    if (m_currentState != eMMState.join)
                    {
                        CONST.SESSION_MODE = GameKitSessionMode.Client;
                        m_joinInfo.Hide(false);
                        m_settingsGO.SetActiveRecursively(false);

                        m_currentState = eMMState.join;
                    }

                    // An online guest opens a background connection with no activity indicator, so
                    // UpdatePlayerInfo can show how many players are online.
                    if (m_connectionType == 1 && OnlineConnectionManager.INSTANCE.Connection.IsConnected == false)
                    {
                        OnlineConnectionManager.SHOW_ACTIVITY = false;
                        OnlineConnectionManager.INSTANCE.Connect();
                    }

                    // The join panel is re-shown on every join call; in local mode it is then
                    // deactivated again.
                    m_joinGO.SetActive(true);
                    m_hostGO.SetActive(false);

                    if (m_connectionType == 0)
                    {
                        GameUtil.SetActiveRecursively(m_joinGO, false);


                    }
                    else
                    {
                        GameUtil.SetActiveRecursively(m_joinGO, true);
                        SyncJoinMode();

                    }
                    break;
                }
        }


    }

    //--Select Couse left --//
    private void OnCourseLeft()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);

        // Adding m_totalTrack keeps the value non-negative before the modulo: with 5 tracks, index
        // 0 becomes (0 - 1 + 5) % 5 = 4. It needs m_totalTrack above 0, because a zero divisor
        // throws DivideByZeroException.
        m_trackIndex = (m_trackIndex - 1 + m_totalTrack) % m_totalTrack;
        SyncTrack();


    }

    //--Select Couse right --//
    private void OnCourseRight()
    {
        PlaySoundById(UISound.CHANGE_SELECTION);

        // With 5 tracks, index 4 wraps to (4 + 1) % 5 = 0.
        m_trackIndex = (m_trackIndex + 1) % m_totalTrack;
        SyncTrack();
    }

    //--Show Keyboard to enter the nick name --//
    private void OnEnterName()
    {
        // Saves and clears controller focus as a popup would; the cancel and confirm handlers
        // restore it afterwards.
        OnPopupOpen();
        PlaySoundById(UISound.EXTRA_SOUND);

        m_inputController.descText = Language.Get("text_mm_friend_name_desc");
        m_inputController.titleText = Language.Get("text_mm_friend_name_title");
        m_inputController.defaultText = HOST_NAME;
        m_inputController.scriptToInvoke = this;
        m_inputController.cancelMethod = "OnNameEditCancel";
        m_inputController.confirmMethod = "OnNameEditConfirm";
        // The current HOST_NAME is the starting text, and entry is capped at 12 characters.
        m_inputController.characterLimit = 12;
        m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Center;

        m_inputController.ShowInputHandler(Language.Get("cancel"), Language.Get("confirm"));
    }

    private void OnNameEditCancel()
    {
        m_localPopupActive = false;

        if (RRInput.AnyActiveController())
        {
            // Focus is restored after a 0.1 s delay via Invoke by name, rather than in the same
            // frame the input closes.
            Invoke("OnPopupDone", 0.1f);
        }
    }

    private void OnNameEditConfirm(string name)
    {
        m_localPopupActive = false;
        if (RRInput.AnyActiveController())
        {
            Invoke("OnPopupDone", 0.1f);
        }

        // The name is normalised by GameUtil.ValidateName before the check. A valid name is stored
        // uppercased on both the label and HOST_NAME, which OnContinue checks again.
        name = GameUtil.ValidateName(name);
        Debug.Log(name);
        if (IsValidName(name))
        {
            SpriteText nameSt = m_joinGO.transform.FindChild("JOINPRIVATE/UIPlayerNameText").gameObject.GetComponent<SpriteText>();
            nameSt.Text = name.ToUpper();
            HOST_NAME = name.ToUpper();
            m_hasHostName = false;
        }
        else
        {
            // An invalid name blocks input again until OnWrongNameEnterClose runs.
            m_localPopupActive = true;
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("profile_name_title"), Language.Get("text_not_valid_name"), this, "OnWrongNameEnterClose");
        }
    }

    private void OnWrongNameEnterClose()
    {
        m_hasHostName = false;
        m_localPopupActive = false;
    }

    //--Set the host mode (private /pulbic) --//
    private void OnHostModeChange(int index)
    {

        // The index comes from the gesture button's state list, whose order is set in
        // ConfigButton.
        HOST_CONNECTION_MODE = (eConnectionMode)index;
        Debug.Log(HOST_CONNECTION_MODE);
        PlaySoundById(UISound.CHANGE_SELECTION);


        // The settings flag goes from 0 to 1 before the popup, so the private host tip appears
        // only once.
        if (HOST_CONNECTION_MODE == eConnectionMode.Private && GAME_SETTINGS.ShowMMPrivateHostTip == 0)
        {
            GAME_SETTINGS.ShowMMPrivateHostTip = 1;
            //-- Need Private host tip
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("mm_host_private_tip").ToUpper(), this, null);

        }


    }
    private bool IsValidHostName(string name)
    {
        // Only ASCII names are allowed.
        if (!GameUtil.ContainsOnlyASCIICharacter(name))
        {
            return false;
        }
        string[] resStrng = { "HOST NAME", "NOM HEBERGEUR", "HOST-NAME", "NOME OSPITE" };
        foreach (string s in resStrng)
        {
            // Equals is an ordinal, case-sensitive comparison, so only these exact spellings are
            // rejected.
            if (name.Equals(s))
            {
                return false;
            }
        }
        return true;
    }

    private bool IsValidName(string name)
    {
        // Short-circuit order: the host-name check runs first, then the empty check, then the
        // profile rule, which gets the trimmed, uppercased form.
        if (!IsValidHostName(name) || name.Equals(string.Empty) || !PlayerProfile.IsValidPlayerName(name.Trim().ToUpper()))
        {
            return false;
        }
        return true;
    }

    //--Set the join mode (public /private) --//
    private void OnJoinModeChange(int index)
    {
        PlaySoundById(UISound.CHANGE_SELECTION);
        GUEST_CONNECTION_MODE = (eConnectionMode)index;
        Debug.Log(GUEST_CONNECTION_MODE);
        // The panel is updated before the one-time tip, which uses its own settings flag the same
        // way as the host tip.
        SyncJoinMode();
        if (GUEST_CONNECTION_MODE == eConnectionMode.Private && GAME_SETTINGS.ShowMMPrivateJoinTip == 0)
        {
            GAME_SETTINGS.ShowMMPrivateJoinTip = 1;
            PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("mm_jion_private_tip").ToUpper(), this, null);
        }
    }

    //-- Initial scene --//
    float xOffSet = 20;
    float simulationTime = 1f;
    /// <summary>
    /// Starting at none makes the first SyncSessionType call do the full panel switch, whichever
    /// state it is given.
    /// </summary>
    private eMMState m_currentState = eMMState.none;

    private void InitialSimulation()
    {
        //-- Read Track
        m_totalTrack = TRACKS.GetNbTracks();
        m_trackIndex = LAST_TRACK_INDEX;
        // The remembered index is mapped through the unlock order to get the track.
        m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);

        //-- Read MM Type 
        SetConnectionType((int)LAST_CONNECTION_TYPE);

        //setup the default go in nav list

        SyncSessionType(LAST_SESSION_TYPE);
        // With a controller, focus starts on the button of the remembered session type.
        if (RRInput.AnyActiveController())
        {

            if (LAST_SESSION_TYPE == eMMState.host)
            {
                SetNavBy(m_hostSearchGo);

            }
            else
            {
                SetNavBy(m_guestSearchGo);
            }
        }
    }

    //-== Private method --//
    private void SetConnectionType(int index)
    {
        m_connectionType = index;
        switch (index)
        {
            // Local selects host first and then hides both the host and the join panels.
            case 0:
                {
                    m_typeText.Text = Language.Get("text_local");
                    m_joinBtnTemp = m_joinBtn;
                    m_joinBtn.gameObject.SetActive(true);

                    SyncSessionType(eMMState.host);
                    m_hostGO.SetActive(false);
                    m_joinGO.SetActive(false);
                    break;
                }
            case 1:
                {

                    m_typeText.Text = Language.Get("text_online");
                    m_joinBtnTemp = m_joinBtn;
                    m_joinBtn.gameObject.SetActive(true);
                    SyncSessionType(eMMState.join);
                    break;
                }

        }
    }

    private void SyncTrack()
    {
        // The flag toggle takes the uppercased country and the course toggle the lowercased track
        // name, so these strings must match the toggles' state names.
        m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);
        string trackName = m_currentTrack.ToString().ToUpper();
        sTrackSpec spec = TRACKS.GetTrackSpec(m_currentTrack);

        m_coureName.Text = TRACKS.GetTrackName(m_currentTrack, true).ToUpper();
        m_flagToggle.SetToggleState(spec.m_country.ToString().ToUpper());
        m_courseToggle.SetToggleState(trackName.ToLower());

        // The lock is looked up by unlock-order index, the same index used to pick the track.
        m_isLocked = TRACKS.IsTrackLocked(m_trackIndex);
        if (m_isLocked)
        {
            // Hide(false) shows the lock icon; an unlocked track hides it.
            m_lockIcon.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            m_lockIcon.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }

        Debug.Log(trackName.ToLower());



    }




    //-- Lifecycle ---//




    void OnApplicationPause(bool pause)
    {
        // Only on resume, not on pause, is the version check created or refreshed, as in Start.
        if (!pause)
        {
            if (VersionCheck.GetInstance() == null)
            {
                VersionCheck.CreateVersionCheck();
            }
            else
            {
                VersionCheck.GetInstance().UpdateVersionCheck();
            }
        }
    }

    private void UpdatePlayerInfo()
    {
        // The count is shown only for an online public join with a live connection; every other
        // case hides it.
        if (m_connectionType == 1
            && m_currentState == eMMState.join
            && GUEST_CONNECTION_MODE == eConnectionMode.Public)
        {
            if (OnlineConnectionManager.INSTANCE.Connection != null
                && OnlineConnectionManager.INSTANCE.Connection.IsConnected)
            {
                if (OnlineConnectionManager.INSTANCE.Connection != null)
                {
                    int count = OnlineConnectionManager.INSTANCE.UserCount();
                    m_playerCountInfo.Hide(false);
                    // Clamped to 0..1000. Exactly 1 uses the singular string, while 0 and 1000 use
                    // the plural one.
                    count = Mathf.Clamp(count, 0, 1000);
                    if (count == 1)
                    {
                        m_playerCountInfo.Text = string.Format(Language.Get("mm_player_online_single"), count);
                    }
                    else
                    {
                        m_playerCountInfo.Text = string.Format(Language.Get("mm_player_online"), count);
                    }
                }
            }
            else
            {
                m_playerCountInfo.Hide(true);
            }
        }
        else
        {
            m_playerCountInfo.Hide(true);
        }

        // Schedules itself again after 2 seconds, making a polling loop that starts from
        // Initialize.
        Invoke("UpdatePlayerInfo", 2f);

    }
}
