/*
 * Keeps one ConnectionManager object alive across scene loads and reads the remote player's name,
 * car costume and car index from the m_remoteUserData hashtable. The integer fields must be stored
 * there as numeric strings. INSTANCE creates the object on first use, and Log writes to an
 * on-screen SpriteText only in debug mode.
 */
using UnityEngine;
using System;
using System.Collections;

using Sfs2X;
using Sfs2X.Util;

public class ConnectionManager : MonoBehaviour
{
    public static bool USE_LOOP_BACK = false;

    protected bool is_debugMode = false;

    int m_debugLineCount = 0;

    SpriteText m_debugText;

    private static ConnectionManager mInstance;

    [NonSerialized]
    public Hashtable m_remoteUserData;

    public static ConnectionManager INSTANCE
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
            }
            return mInstance;
        }
        set
        {
            // When no instance exists yet, this first creates a ConnectionManager object and then
            // replaces the reference with the given value.
            if (mInstance == null)
            {
                mInstance = new GameObject("ConnectionManager").AddComponent(typeof(ConnectionManager)) as ConnectionManager;
            }
            mInstance = value;
        }
    }

 

    void Awake()
    {
        // Names the object after its runtime type.
        gameObject.name = GetType().ToString();
        GameObject.DontDestroyOnLoad(gameObject);

        if (is_debugMode)
        {
            // Debug mode needs a scene object named DEBUG that carries a SpriteText.
            m_debugText = GameObject.Find("DEBUG").GetComponent<SpriteText>();
            m_debugText.renderer.enabled = is_debugMode;
            m_debugText.Text = string.Empty;
        }
    }

    public void Log(string text)
    {
        if (!is_debugMode) return;

        // After sixteen appended lines the count is 16, so the seventeenth call wipes the text and
        // starts again with only its own line.
        if (m_debugLineCount > 15)
        {
            m_debugText.Text = string.Empty;
            m_debugLineCount = 0;
        }
        m_debugLineCount++;
        m_debugText.Text += "\n" + text;

        Debug.Log(text);
    }

    void OnDestroy()
    {
        if (m_debugText != null)
        {
            m_debugText.renderer.enabled = false;
        }
    }


    public string RemotePlayerName
    {
        get
        {
            if (m_remoteUserData != null)
            {
                // This is null when the table has no "name" entry or that entry is not a string.
                string remoteName = m_remoteUserData["name"] as string;
                return remoteName;
            }

            return "REMOTE_PLAYER";
        }
    }

    public CarCostume RemoteCarCostume
    {
        get
        {
            CarCostume cc = new CarCostume();
            if (m_remoteUserData != null)
            {
                // Each field throws if its key is missing, because Int32.Parse rejects null, or if
                // the string is not an integer.
                cc.bodyKit = Int32.Parse(m_remoteUserData["car_body_kit"] as string);
                cc.bodyColor = Int32.Parse(m_remoteUserData["car_body_color"] as string);
                cc.wheel = Int32.Parse(m_remoteUserData["car_wheel"] as string);
                cc.wheelColor = Int32.Parse(m_remoteUserData["car_wheel_color"] as string);
                cc.windowColor = Int32.Parse(m_remoteUserData["car_window_tint"] as string);
                cc.spoiler = Int32.Parse(m_remoteUserData["car_spoiler"] as string);
            }
            else
            {
                Debug.Log("RemoteCarCostume-> Invalid Remote user data");
            }

            return cc;
        }
    }

    public int RemoteCarIndex
    {
        get
        {
            // Falls back to index 0 when no remote data is set.
            int carIndex = 0;
            if (m_remoteUserData != null)
            {
                carIndex = Int32.Parse(m_remoteUserData["car_index"] as string);
            }
            else
            {
                Debug.Log("RemoteCarIndex-> Invalid Remote user data");
            }

            return carIndex;
        }
    }

}
