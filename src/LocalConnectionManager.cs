/*
 * Runs a local peer-to-peer matchmaking handshake. Connect shows a waiting popup and starts a
 * timeout that calls Disconnect. When a peer connects during Connecting, StartCommunication sends
 * the first message. SendReceiveMessage then walks the exchange by header: sending_token leads to
 * player_config, player_config leads to level_info, and level_info cancels the timeout, marks the
 * connection Connected and loads the level. Every message is a JSON hashtable with a header key
 * and a payload key, and it names SendReceiveMessage as the method to call on the other side.
 */
using UnityEngine;
using System.Collections;

public class LocalConnectionManager : MonoBehaviour {
    public static bool USE_BINARY_DATA = true;
    /// <summary>
    /// Connect sets this to Connecting, and level_info sets it to Connected. A closed popup, a
    /// timeout or a cancelled peer picker sets it to Dosconnected. onPeerConnected only acts while
    /// it is Connecting.
    /// </summary>
    public eConnectionState m_connection;
    /// <summary>
    /// Zeroed on connect, disconnect and peer loss. Set to Time.timeSinceLevelLoad when a peer
    /// connects, and sent as the payload of the sending_token message.
    /// </summary>
    float m_timeToken;
    /// <summary>
    /// Only a Server fills this in, in onPeerConnected. On a client it stays empty, so a level_info
    /// reply built there carries an empty payload.
    /// </summary>
    private string m_levelToPlay = string.Empty;
    private static LocalConnectionManager mInstance;
    /// <summary>
    /// Creates a GameObject holding this component on the first read, so callers never get null.
    /// </summary>
    public static LocalConnectionManager INSTANCE
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("LocalConnectionManager").AddComponent(typeof(LocalConnectionManager)) as LocalConnectionManager;
            }
            return mInstance;
        }
        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("LocalConnectionManager").AddComponent(typeof(LocalConnectionManager)) as LocalConnectionManager;
            }
            mInstance = value;
        }
    }

    public void Connect()
    {
        // Invoke runs on scaled time, so the delay is multiplied by timeScale. For example, a
        // timeout of T at timeScale 2 becomes 2T scaled seconds, which is about T real seconds.
        m_timeToken = 0;
        m_connection = eConnectionState.Connecting;
        Invoke("Disconnect", CONST.LOCAL_MM_TIME_OUT * Time.timeScale);
        ConnectionManager.INSTANCE.Log("Starting connection as " + CONST.SESSION_MODE);
        // The popup calls OnWaitingClose by name on this object when it is closed.
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_please_wait"), Language.Get("text_mm_waiting"), this, "OnWaitingClose", false);
    }

    /// <summary>
    /// The user gave up waiting. Cancelling the pending Disconnect stops the timeout's retry prompt
    /// from appearing later.
    /// </summary>
    private void OnWaitingClose()
    {
        m_timeToken = 0;
        CancelInvoke("Disconnect");
        m_connection = eConnectionState.Dosconnected;
    }

    /// <summary>
    /// Runs when the Connect timeout fires. Answering yes on the popup calls Connect again by name,
    /// which restarts the whole attempt.
    /// </summary>
    void Disconnect()
    {
        ConnectionManager.INSTANCE.Log("Disconnecting...Time out!");
        m_timeToken = 0;
        m_connection = eConnectionState.Dosconnected;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_unable_mm_connect"), this, "Connect",null);
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public void onPeerConnected(string peerId)
    {
        ConnectionManager.INSTANCE.Log("onPeerConnected-> " + peerId);
        // A null id, or any call made outside Connecting, is ignored, so a second peer event does
        // not restart the handshake.
        if (peerId != null)
        {
            if (m_connection == eConnectionState.Connecting)
            {
                m_levelToPlay = string.Empty;
                m_timeToken = Time.timeSinceLevelLoad;
                // Only the Server picks the track, and it sends that track to the client in its
                // level_info reply.
                if(CONST.SESSION_MODE == GameKitSessionMode.Server)
                {
                    m_levelToPlay = TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE);
                }
                StartCommunication();
            }
        }
    }

    public void onPeerDisconnect(string peerId)
    {
        // Only the token is cleared. The connection state and any pending timeout stay as they
        // are.
        m_timeToken = 0;
        ConnectionManager.INSTANCE.Log("onPeerDisconnect-> " + peerId);
    }

    public void onPeerPickerCanceled()
    {
        m_connection = eConnectionState.Dosconnected;
        CancelInvoke("Disconnect");
    }

    void receivedConnectionRequestFromPeer(string peerId)
    {
        ConnectionManager.INSTANCE.Log("receivedConnectionRequestFromPeer-> " + peerId);
    }

    void peerBecameAvailable(string peerId)
    {
        ConnectionManager.INSTANCE.Log("peerBecameAvailable-> "  + peerId);
    }

    void peerBecameUnavailable(string peerId)
    {
        ConnectionManager.INSTANCE.Log("peerBecameUnavailable-> "  + peerId);
    }

    /// <summary>
    /// Opens the handshake by sending the peer-connect time under the sending_token header.
    /// </summary>
    void  StartCommunication()
    {
        Hashtable hash = new Hashtable();
        hash.Add(eMessageKeys.header.ToString(),eMessageTag.sending_token.ToString());
        hash.Add(eMessageKeys.payload.ToString(), m_timeToken.ToString());
        SendMessageToRemote(this.gameObject.name,"SendReceiveMessage",MiniJsonExtensions.toJson(hash));
    }

    void SendMessageToRemote(string obejctName, string methodName, string message)
    {
    }

    void SendReceiveMessage(string message)
    {
        // A message with no header gives a null header, which matches no branch, so nothing is
        // sent or changed.
        Hashtable json = MiniJsonExtensions.hashtableFromJson(message);
        string header = json[eMessageKeys.header.ToString()] as string;
        if (header == eMessageTag.sending_token.ToString())
        {
            Hashtable sendJson = new Hashtable();
            sendJson.Add(eMessageKeys.header.ToString(), eMessageTag.player_config.ToString());
            sendJson.Add(eMessageKeys.payload.ToString(), GameManager.Instance.Player.GetMMSerializedData());

            message = MiniJsonExtensions.toJson(sendJson);
            SendMessageToRemote(this.gameObject.name, "SendReceiveMessage", message);
        }
        else if (header == eMessageTag.player_config.ToString())
        {
            // The payload is cast with as, so a non-hashtable payload stores null as the remote
            // user data.
            ConnectionManager.INSTANCE.m_remoteUserData = json[eMessageKeys.payload.ToString()] as Hashtable;
            Hashtable sendJson = new Hashtable();
            sendJson.Add(eMessageKeys.header.ToString(), eMessageTag.level_info.ToString());
            sendJson.Add(eMessageKeys.payload.ToString(), m_levelToPlay);

            message = MiniJsonExtensions.toJson(sendJson);
            SendMessageToRemote(this.gameObject.name, "SendReceiveMessage", message);
        }
        else if (header == eMessageTag.level_info.ToString())
        {
            // The timeout is cancelled before loading, so Disconnect's retry popup cannot appear
            // during the level load.
            CancelInvoke("Disconnect");
            PopUpController.INSTANCE.UpdateInfoText(Language.Get("online_mm_step4"));
            m_connection = eConnectionState.Connected;
            PopUpController.INSTANCE.HidePopup();
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                // The client converts the received scene name back into a track, so
                // CONST.TRACK_TYPE matches the level it loads.
                CONST.TRACK_TYPE = TRACKS.GetTrackFromSceneName(json[eMessageKeys.payload.ToString()] as string);
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(json[eMessageKeys.payload.ToString()] as string));
            }
            else
            {
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(m_levelToPlay));
            }
        }
    }

    public static void Cleanup()
    {
        if (mInstance != null)
        {
        }
    }
}
