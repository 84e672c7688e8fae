/*
 * Runs online matchmaking over a SmartFox server and keeps a countdown popup on screen while it
 * works. Connect creates the client and connects. OnConnection then sends a login to the zone,
 * OnLogin starts UDP, and OnUdpInit joins "The Lobby". Joining the lobby starts matchmaking: a
 * host_game or join_game extension request, chosen by CONST.SESSION_MODE. Joining a game room sets
 * the role from the room name and sends the player data. A Server that receives userinfo sends
 * loadLevel and loads its level after half a second, and a client that receives loadlevel loads
 * the scene named in the payload. SmartFox events reach these handlers only when FixedUpdate calls
 * ProcessEvents.
 */
using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class OnlineConnectionManager : MonoBehaviour 
{

    public static GameKitSessionMode BASE_MODE = GameKitSessionMode.Server;

    /// <summary>
    /// Command names sent in ExtensionRequests. Replies are read back in OnExtensionResponse under
    /// the cmd values "userinfo" and "loadlevel".
    /// </summary>
    public static string SERVER_COMMAND_HOST = "host_game";
    public static string SERVER_COMMAND_JOIN = "join_game";
    public static string SERVER_COMMAND_SENDINFO = "sendUserInfo";
    public static string SERVER_COMMAND_LOADLEVEL = "loadLevel";

    /// <summary>
    /// When false, SendUserInfoRequest and SendLevelLoadingRequest send nothing. It does not affect
    /// the InitUDP call in OnLogin.
    /// </summary>
    public static bool USE_UDP = true;
    /// <summary>
    /// Gates the countdown popup in UpdatePopupState. It also gates whether matchmaking starts
    /// after a lobby join, or from Connect when the client is already in a room.
    /// </summary>
    public static bool SHOW_ACTIVITY = true;

    public eConnectionState m_connection;

    /// <summary>
    /// Stays null until InitializeSmartFox runs. Reset, connection loss and countdown expiry set it
    /// back to null, so the next Connect builds a fresh client with fresh listeners.
    /// </summary>
    private SmartFox smartFox;

    private static OnlineConnectionManager mInstance;

    private string serverName = KEYS.SERVER_HOST;

    private int serverPort = KEYS.SERVER_PORT;

    private string zone = "Driftoutlaw";

    private LogLevel logLevel = LogLevel.DEBUG;

    /// <summary>
    /// Stops listeners from being added twice. UnRegisterSmartFoxEvent clears it so a new client
    /// can register again.
    /// </summary>
    private bool eventRegistered = false;

    /// <summary>
    /// Set from RRMMController just before host_game is sent, and sent as its private flag.
    /// </summary>
    public bool m_hostPrivate = false;

    public bool m_joinPrivate = false;

    string m_currentText = string.Empty;
    /// <summary>
    /// Seconds left on the popup countdown. It is decremented once per OnPopupTextUpdate tick.
    /// </summary>
    int m_countDown;
    /// <summary>
    /// The host sets this in HostGame, and sets it again in OnJoinRoom when it turns out to be the
    /// Server. It is sent as the loadLevel payload.
    /// </summary>
    string m_levelToPlay = string.Empty;

    string m_privateHostId = string.Empty;
    string m_hostInfo = string.Empty;

    public static OnlineConnectionManager INSTANCE
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("OnlineConnectionManager").AddComponent(typeof(OnlineConnectionManager)) as OnlineConnectionManager;
            }
            return mInstance;
        }
        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("OnlineConnectionManager").AddComponent(typeof(OnlineConnectionManager)) as OnlineConnectionManager;
            }
            mInstance = value;
        }
    }

    void Awake()
    {
        // Web player builds must fetch the socket policy from the server before connecting. The
        // wait is 500 ms.
        if (Application.isWebPlayer)
        {
            if (!Security.PrefetchSocketPolicy(serverName, serverPort, 500))
            {
                Debug.LogError("Security Exception. Policy file load failed!");
            }
        }
        // The object survives the level loads that this class itself starts, so its connection and
        // state persist across scenes.
        DontDestroyOnLoad(this.gameObject);
    }

	void InitializeSmartFox () 
    {
        if (smartFox == null)
        {
            smartFox = new SmartFox(false);
            // Publishes the new client through SmartFoxConnection so other code can reach the same
            // connection.
            SmartFoxConnection.Connection = smartFox;
            Debug.Log("Instantiating SmartFox!");
            RegisterSmartFoxEvent();
        }
	}

    void RegisterSmartFoxEvent()
    {
        if (!eventRegistered)
        {
            eventRegistered = true;
            smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
            smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
            smartFox.AddEventListener(SFSEvent.UDP_INIT, OnUdpInit);
            smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);
            Debug.Log("Registering Event!");
        }
    }

    void UnRegisterSmartFoxEvent()
    {
        if (smartFox != null)
        {
            eventRegistered = false;
            smartFox.RemoveAllEventListeners();
        }
    }

    /// <summary>
    /// Creates the client if needed. GetSmartFox below returns the current client, which may be
    /// null, without creating one.
    /// </summary>
    public SmartFox Connection
    {
        get
        {
            InitializeSmartFox();
            return smartFox;

        }
    }

    public SmartFox GetSmartFox
    {
        get {

            return smartFox;
        }
    }

    /// <summary>
    /// Runs on the timer set in UpdatePopupState, and only releases the input lock.
    /// </summary>
    private void Disconnect()
    {
        UIManager.instance.ClearInputLock();
    }

    public void Connect()
    {
        isNewSession = true;
        // Step 0 matches no case, so this call only starts the popup and countdown if no popup is
        // already active.
        UpdatePopupState(0);
        InitializeSmartFox();
        Debug.Log("Session: "+smartFox.SessionToken+ " IsConnected->" + smartFox.IsConnected + " IsConnecting->" + smartFox.IsConnecting + " IsJoining->" + smartFox.IsJoining);
        // If the client is already connected and in a room, login and the lobby join are skipped
        // and matchmaking starts at once. Otherwise it connects, unless a connect is already in
        // progress.
        if (smartFox.IsConnected)
        {
            Debug.Log("SmartFox Connected!");
            if (smartFox.CurrentZone != null)
            {
                Debug.Log("CurrentZone: " + smartFox.CurrentZone);
                if (smartFox.LastJoinedRoom != null && OnlineConnectionManager.SHOW_ACTIVITY)
                {
                    Debug.Log("Last Joind room: " + smartFox.LastJoinedRoom.Name);
                    InitiateMatchMaking();
                }
                else
                {
                    Debug.Log("No Joind room!");
                }
            }
            else
            {
                Debug.Log("Empty Zone!");
            }
        }
        else if (!smartFox.IsConnecting)
        {
            smartFox.Connect(serverName, serverPort);
            m_connection = eConnectionState.Connecting;
        }
        else
        {
            Debug.Log("Already Connecting!");
        }
    }

    /// <summary>
    /// For a private join, the host name entered in RRMMController is sent as host_id to pick that
    /// host's game. Step 6 then shows the searching text.
    /// </summary>
    void JoinRoom()
    {
        m_joinPrivate = RRMMController.GUEST_CONNECTION_MODE == eConnectionMode.Private;
        m_privateHostId = RRMMController.HOST_NAME;
        
        Debug.Log("Join Info: " + m_joinPrivate + " Host Name: " + m_privateHostId);
        ISFSObject param = new SFSObject();
        param.PutBool("private", m_joinPrivate);
        param.PutUtfString("host_id", m_privateHostId);
        ExtensionRequest request = new ExtensionRequest(OnlineConnectionManager.SERVER_COMMAND_JOIN, param);
        smartFox.Send(request);
        UpdatePopupState(6);
    }

    void HostGame()
    {
        m_hostPrivate = RRMMController.HOST_CONNECTION_MODE == eConnectionMode.Private;
        // A private host is identified by the player's name in upper case. That is also the name a
        // guest must enter for host_id.
        m_hostInfo = GameManager.Instance.Player.Name.ToUpper();
        
        Debug.Log("Host Info: " + m_hostPrivate + " Host Name: " + m_hostInfo);
        m_levelToPlay = TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE);

        ISFSObject param = new SFSObject();
        param.PutBool("private", m_hostPrivate);
        param.PutUtfString("host_id", m_hostInfo);

        ExtensionRequest request = new ExtensionRequest(OnlineConnectionManager.SERVER_COMMAND_HOST, param);
        smartFox.Send(request);
        UpdatePopupState(6);
    }

    /// <summary>
    /// The first call while no popup is active locks input, starts the countdown and the Disconnect
    /// timer, and opens the popup. Every call, that first one included, then sets m_currentText
    /// from the step, and the next countdown tick shows it. Steps 1–5 map to fixed texts. Step 6
    /// depends on the session mode and on privacy. Any other step leaves the text unchanged.
    /// </summary>
    void UpdatePopupState(int step)
    {
        if (OnlineConnectionManager.SHOW_ACTIVITY)
        {
            if (!PopUpController.INSTANCE.IsPopupActive(false))
            {
                UIManager.instance.LockInput();
                // The cast truncates, so a 30.7 second timeout counts down from 30.
                m_countDown = (int)CONST.ONLINE_MM_TIME_OUT;
                Invoke("Disconnect", (CONST.ONLINE_MM_TIME_OUT + 1) * Time.timeScale);
                Invoke("OnPopupTextUpdate", 0);
                m_currentText = Language.Get("text_mm_waiting");
                string info = Language.Get("text_mm_waiting") + "\n\n" + m_countDown.ToString("00");
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_please_wait"), info, null, null, true);
            }
            switch (step)
            {
                case 1:
                    m_currentText = Language.Get("text_mm_waiting");
                    break;
                case 2:
                    m_currentText = Language.Get("online_mm_step2");
                    break;
                case 3:
                    m_currentText = Language.Get("online_mm_step3_host");
                    break;
                case 4:
                    m_currentText = Language.Get("online_mm_step3_guest");
                    break;
                case 5:
                    m_currentText = Language.Get("online_mm_step4");
                    break;
                case 6:
                    if (CONST.SESSION_MODE == GameKitSessionMode.Client && RRMMController.GUEST_CONNECTION_MODE == eConnectionMode.Private)
                    {
                        // The private-guest text is formatted with the host name, and the whole
                        // string is upper-cased.
                        m_currentText = string.Format(Language.Get("text_mm_looking_popup_text"), RRMMController.HOST_NAME).ToUpper();
                    }
                    else if (CONST.SESSION_MODE == GameKitSessionMode.Server && RRMMController.HOST_CONNECTION_MODE == eConnectionMode.Private)
                    {
                        m_currentText = Language.Get("text_mm_waiting_host_popup_text");
                    }
                    else
                    {
                        m_currentText = Language.Get("mm_looking_opponent");
                    }
                    break;
            }//end switch
        }
    }

    /// <summary>
    /// Shows the current text and remaining seconds, then reschedules itself one second later. If
    /// the state is Dosconnected while seconds remain, no new tick is scheduled and the countdown
    /// stops. Tracing a countdown of 30: ticks at 0 to 30 seconds show 30 down to 00. The tick that
    /// shows 00 drops the count to -1 and tears down in the same call, about one second before the
    /// Disconnect timer.
    /// </summary>
    void OnPopupTextUpdate()
    {
        if (m_connection != eConnectionState.Dosconnected && m_countDown >= 0)
        {
            string info = m_currentText + "\n\n" + m_countDown.ToString("00");
            PopUpController.INSTANCE.UpdateInfoText(info);
            Invoke("OnPopupTextUpdate", 1 * Time.timeScale);
            m_countDown--;
        }
        if (m_countDown < 0)
        {
            Debug.Log("OnPopupTextUpdate");
            CancelInvoke("Disconnect");
            CancelInvoke("OnPopupTextUpdate");
            UIManager.instance.ClearInputLock();
            // Listeners are removed before the client is dropped, so no late event from the old
            // client reaches these handlers.
            UnRegisterSmartFoxEvent();
            if (smartFox != null && smartFox.IsConnected)
            {
                smartFox.Disconnect();
            }
            smartFox = null;
            // Answering yes calls Connect by name, which starts again with a new client.
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_unable_mm_connect"), this, "Connect", null);
        }
    }

    void InitiateMatchMaking()
    {
        // Any session mode other than Server or Client starts nothing.
        switch (CONST.SESSION_MODE)
        {
            case GameKitSessionMode.Server:
            {
                HostGame();
            }break;
            case GameKitSessionMode.Client:
            {
                JoinRoom();
            }break;
        }//end switch
    }

    void FixedUpdate()
    {
        if (smartFox != null)
        {
            // SmartFox queues incoming events and only calls the listeners when ProcessEvents
            // runs. Every handler here therefore runs on Unity's main thread at the fixed update
            // rate.
            smartFox.ProcessEvents();
        }
    }

    public void ResetSmartFox()
    {
        UIManager.instance.ClearInputLock();
        UnRegisterSmartFoxEvent();
        smartFox = null;
        m_connection = eConnectionState.Dosconnected;
        Debug.Log("ResetSmartFox......");
    }

    public static void Cleanup()
    {
        // Unity's bool conversion is false for both null and destroyed objects, so a destroyed
        // instance is skipped.
        if (mInstance)
        {
            mInstance.ResetSmartFox();
            Destroy(mInstance.gameObject);
            mInstance = null;
            Debug.Log("Online Connection Cleaned up");
        }
    }

    /// <summary>
    /// Counts the other players in the lobby by subtracting this client. For example, 5 users in
    /// "The Lobby" gives 4. It returns 0 when there is no client, no connection or no lobby room.
    /// </summary>
    public int UserCount()
    {
        if (smartFox != null)
        {
            if (smartFox.IsConnected)
            {
                Room room = smartFox.GetRoomByName("The Lobby");
                if (room != null)
                {
                    return room.UserCount - 1;
                }
            }
        }
        return 0;
    }

    public void OnConnection(BaseEvent evt)
    {
        // A missing success or error key defaults to false or empty. A failed connect is only
        // logged, and the countdown later ends the attempt.
        bool success = false;
        if (evt.Params.Contains("success"))
        {
            success = (bool)evt.Params["success"];
        }
        string error = string.Empty;
        if (evt.Params.Contains("error"))
        {
            error = (string)evt.Params["error"];
        }
        Debug.Log("On Connection callback got: " + success + " (error : <" + error + ">)");
        if (success)
        {
            UpdatePopupState(2);
            // Logs in to the zone with an empty user name and password.
            smartFox.Send(new LoginRequest("", "", zone));
        }
    }

    void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("OnConnectionLost");

        bool resetReq = true;
        // An open info popup, meaning the matchmaking countdown, is hidden and the client is
        // reset. If the current popup is a query popup, nothing is reset and that prompt stays in
        // charge.
        if (PopUpController.INSTANCE.IsPopupActive(false) && PopUpController.INSTANCE.currentPopUp == PopupType.InfoPopUp)
        {
            PopUpController.INSTANCE.HidePopup();
        }
        else if (PopUpController.INSTANCE.currentPopUp == PopupType.QueryPopUp)
        {
            resetReq = false;
        }

        if (resetReq)
        {
            CancelInvoke("OnPopupTextUpdate");
            UIManager.instance.ClearInputLock();
            UnRegisterSmartFoxEvent();
            smartFox = null;
        }
    }

    public void OnDebugMessage(BaseEvent evt)
    {
        if (evt.Params.Contains("message"))
        {
            string message = (string)evt.Params["message"];
            Debug.Log("[SFS DEBUG] " + message);
        }
    }

    public void OnLogin(BaseEvent evt)
    {
        // Only an explicit false success counts as failure, and it is only logged. A missing
        // success key is treated as success and starts UDP.
        if (evt.Params.Contains("success") && !(bool)evt.Params["success"])
        {
            if (evt.Params.Contains("errorMessage"))
            {
                string error = (string)evt.Params["errorMessage"];
                Debug.Log("Login error: " + error);
            }
        }
        else
        {
            Debug.Log("Logged in as " + CONST.SESSION_MODE);
            smartFox.InitUDP(serverName, serverPort);
        }
    }

    public void OnLoginError(BaseEvent evt)
    {
        if (evt.Params.Contains("errorMessage"))
        {
            string error = (string)evt.Params["errorMessage"];
            Debug.Log("JOnLoginError: " + (string)evt.Params["errorMessage"]);
        }
    }

    public void OnUdpInit(BaseEvent evt)
    {
        if (evt.Params.Contains("success") && (bool)evt.Params["success"])
        {
            // The lobby is joined only if no room has been joined yet. Otherwise the last room is
            // just logged.
            if (smartFox.LastJoinedRoom == null)
            {
                Debug.Log(this.GetType() + "-> Joining in The Lobby");
                smartFox.Send(new JoinRoomRequest("The Lobby"));
            }
            else
            {
                Debug.Log(this.GetType() + "-> " + smartFox.LastJoinedRoom.Name);
            }
        }
        else
        {
            Debug.Log("UDP init failed!");
        }
    }

    private void OnJoinRoom(BaseEvent evt)
    {
        if (!evt.Params.Contains("room"))
        {
            return;
        }

        Room room = (Room)evt.Params["room"];
        // In a game room, the player whose name appears in the room name becomes the Server and
        // picks the level. For example, own name "abc" and room "abc_game" gives Server, and every
        // other player is Client.
        if (room.IsGame)
        {
            CONST.SESSION_MODE = GameKitSessionMode.Client;
            if (room.Name.Contains(smartFox.MySelf.Name))
            {
                CONST.SESSION_MODE = GameKitSessionMode.Server;
                m_levelToPlay = TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE);
            }
            Debug.Log("Mode: " + CONST.SESSION_MODE);
            SendUserInfoRequest();
        }
        else
        {
            // Joining the lobby starts host_game or join_game, which leads to the game-room join
            // handled above.
            if (OnlineConnectionManager.SHOW_ACTIVITY)
            {
                InitiateMatchMaking();
            }
            Debug.Log("Joined to The Lobby as " + CONST.SESSION_MODE);
        }
    }

    private void OnJoinRoomError(BaseEvent evt)
    {
        if (evt.Params.Contains("errorMessage"))
        {
            Debug.Log("Join Room Failure: " + (string)evt.Params["errorMessage"]);
        }
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        try
        {
            string cmd = (string)evt.Params["cmd"];
            ISFSObject dt = (SFSObject)evt.Params["params"];
            int id = dt.GetInt("id");
            // Responses carrying this client's own id are dropped unless
            // ConnectionManager.USE_LOOP_BACK is set, so each side only handles the other player's
            // messages.
            if (id == smartFox.MySelf.Id && !ConnectionManager.USE_LOOP_BACK)
            {
                return;
            }
            Debug.Log(cmd);

            if (cmd == "userinfo")
            {
                HandleUserInfo(dt);
            }
            else if (cmd == "loadlevel")
            {
                HandleLevelLoading(dt);
            }
            
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
        }
    }

    void SendUserInfoRequest()
    {
        // The player data is sent as a JSON string inside the payload key. HandleUserInfo on the
        // other side parses it back into a hashtable.
        Hashtable hash = GameManager.Instance.Player.GetMMSerializedData();
        if (USE_UDP)
        {
            ISFSObject param = new SFSObject();
            param.PutUtfString(eMessageKeys.payload.ToString(), MiniJsonExtensions.toJson(hash));
            ExtensionRequest request = new ExtensionRequest(OnlineConnectionManager.SERVER_COMMAND_SENDINFO, param);
            smartFox.Send(request);
        }
    }

    void SendLevelLoadingRequest()
    {
        if (USE_UDP)
        {
            ISFSObject param = new SFSObject();
            param.PutUtfString(eMessageKeys.payload.ToString(), m_levelToPlay);
            ExtensionRequest request = new ExtensionRequest(OnlineConnectionManager.SERVER_COMMAND_LOADLEVEL, param);
            smartFox.Send(request);
        }
    }

    /// <summary>
    /// Both roles store the remote player's data, but only the Server goes on: it shows step 5,
    /// sends loadLevel, and loads its own level after a short delay.
    /// </summary>
    private void HandleUserInfo(ISFSObject dt)
    {
        ISFSObject mess = dt.GetSFSObject("data");
        string strMess = mess.GetUtfString(eMessageKeys.payload.ToString());
        Debug.Log(strMess);

        ConnectionManager.INSTANCE.m_remoteUserData = MiniJsonExtensions.hashtableFromJson(strMess);
        if (CONST.SESSION_MODE == GameKitSessionMode.Server)
        {
            UpdatePopupState(5);
            SendLevelLoadingRequest();
            StartCoroutine(LoadLevelAfterWhile(m_levelToPlay));
        }
    }

    bool isNewSession = true;
    /// <summary>
    /// Only the first loadlevel received while not Connected acts. Later duplicates are logged and
    /// ignored. A Server that gets here marks itself Connected and hides the popup, but loads
    /// nothing; its level load comes from LoadLevelAfterWhile.
    /// </summary>
    private void HandleLevelLoading(ISFSObject dt)
    {
        ISFSObject mess = dt.GetSFSObject("data");
        string levelToLoad = mess.GetUtfString(eMessageKeys.payload.ToString());
        UpdatePopupState(5);
        if (m_connection != eConnectionState.Connected)
        {
            m_connection = eConnectionState.Connected;
            CancelInvoke("OnPopupTextUpdate");
            PopUpController.INSTANCE.HidePopup();
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                CONST.TRACK_TYPE = TRACKS.GetTrackFromSceneName(levelToLoad);
                // Listeners are removed before the scene load, so no further lobby or room events
                // reach this object.
                UnRegisterSmartFoxEvent();
                Debug.Log(CONST.SESSION_MODE + " room: " + smartFox.LastJoinedRoom.Name);
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(levelToLoad));
            }
            else
            {
                Debug.Log("It should get call only for Client not for Server!");
            }
        }
        else
        {
            Debug.Log("Loading Bug due to dupe message token!");
        }
    }

    /// <summary>
    /// Runs half a second after SendLevelLoadingRequest. WaitForSeconds uses scaled time, so the
    /// wait stretches or shrinks with timeScale.
    /// </summary>
    IEnumerator LoadLevelAfterWhile(string level)
    {
        yield return new WaitForSeconds(0.5f);
        m_connection = eConnectionState.Connected;
        CancelInvoke("OnPopupTextUpdate");
        PopUpController.INSTANCE.HidePopup();
        UnRegisterSmartFoxEvent();
        Debug.Log(CONST.SESSION_MODE + " room: " + smartFox.LastJoinedRoom.Name);
        StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(level));
    }

}
