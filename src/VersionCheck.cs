/*
 * Compares the running app version with the one a server publishes and offers an update popup when
 * the server's is newer. CreateVersionCheck adds the component only on a local-area connection.
 * Start then requests the version XML through ServerManager, and Callback extracts the version and
 * store URL for this platform and build type. UpdateVersionCheck is called from outside: it
 * re-requests after VERSION_CHECK_INTERVAL seconds and otherwise repeats the comparison on the
 * cached values. The popup calls GotoMarket back by name to open the URL.
 */
using System;
using UnityEngine;
using LightXML;

public class VersionCheck : MonoBehaviour
{
    public static float VERSION_CHECK_INTERVAL = 100f;

    /// <summary>
    /// Filled by Callback. platform_id and type_id select the XML entry, while app_version and
    /// app_url hold the result and stay empty until a response matches.
    /// </summary>
    string platform_id = string.Empty;
    string type_id = string.Empty;
    string app_version = string.Empty;
    string app_url = string.Empty;

    static VersionCheck instance;
    public static VersionCheck GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Id of the latest request. Responses with any other id are ignored, so only the newest
    /// request's answer is used.
    /// </summary>
    int m_lastJobId;
    double lastInterval = 0;

    public static void CreateVersionCheck()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            GameObject go = new GameObject("_VersionCheck");
            go.AddComponent(typeof(VersionCheck));
        }
        else
        {
            Debug.Log("Type of connection: " + Application.internetReachability);
        }

    }

    void Awake()
    {
        // instance is overwritten on every Awake, so GetInstance returns the most recent
        // component.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        m_lastJobId = ServerManager.INSTANCE.GetVersion(Callback);

        lastInterval = Time.time;
    }

    void Callback(sServerResponse serverResp)
    {
        #region WWW_variable
        platform_id = CONST.APP_PLATFORM;  //"android","iOS"
        type_id = CONST.APP_VERSION_TYPE.ToString();

        // Android builds for Amazon look up the "amazon" platform entry instead of
        // CONST.APP_PLATFORM.
        if (CONST.ANDROID_TARGET == CONST.AndroidTarget.Amazon)
        {
            platform_id = "amazon";
        }

        #endregion

        WWW www = serverResp.m_resuestedWWW;
		
        // A null or empty error means the download succeeded.
        if (www.error == null || www.error == string.Empty)
        {
            // Check job id matches
            if (m_lastJobId == serverResp.m_jobId)
            {
                try
                {
                    XMLParser parser = new XMLParser();
                    XMLNode versionXML = parser.Parse(www.text);

                    // Reads the platform nodes under versions and matches each one's id attribute.
                    // Inside a match it finds the type with the build-type id and reads its
                    // version id and app_url attributes.
                    XMLNodeList platformNodeList = versionXML.GetNodeList("versions>0>platform");

                    foreach (XMLNode platformNode in platformNodeList)
                    {
                        if (platformNode.GetValue("@id") == platform_id)
                        {
                            XMLNodeList typeNodeList = platformNode.GetNodeList("type");

                            foreach (XMLNode typeNode in typeNodeList)
                            {
                                if (typeNode.GetValue("@id") == type_id)
                                {
                                    app_version = typeNode.GetValue("version>0>@id");
                                    app_url = typeNode.GetValue("version>0>@app_url");
                                    Debug.Log("app_version = " + app_version + "app_url" + app_url);
                                    CheckAppVersion();
                                    // Leaves only the inner loop at the first matching type; the
                                    // outer loop keeps scanning the remaining platforms.
                                    break;
                                }	
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    // XML errors, missing nodes and number-parse failures inside CheckAppVersion
                    // are all logged here and not passed on.
                    Debug.LogError(e.Message);
                }
            }
            else
            {
                // Job IDs do not match, so there might be another request in progress.
                Debug.LogWarning("Job id is different! ignoring the response. LastJod Id: " + m_lastJobId + " Repsonsed Job Id: " + serverResp.m_jobId);
            }
        }
        else
        {
            Debug.LogWarning("ERROR: " + www.error);

        }
    }

    public void UpdateVersionCheck()
    {
        float currentTime = Time.time;

        // Example: with the last request at time 50 and an interval of 100, calls before 150 only
        // repeat the local comparison. The first call after 150 sends a new request and restarts
        // the interval.
        if (currentTime > lastInterval + VERSION_CHECK_INTERVAL)
        {
            Debug.Log("Time up, Checking update!");
            m_lastJobId = ServerManager.INSTANCE.GetVersion(Callback);
            lastInterval = currentTime;
        }
        else
        {
            try
            {
                CheckAppVersion();
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    private void CheckAppVersion()
    {
        string appVersion = CONST.APP_VERSION;
        Debug.Log(" --------- LOCAL VERSION: " + appVersion + " ----------");

        // The comparison runs only once a server version is known and the device has some
        // connection.
        if (!string.IsNullOrEmpty(app_version) && Application.internetReachability != (NetworkReachability.NotReachable))
        {

            // Both versions split on dots into major, minor and an optional third part that
            // defaults to 0; at least two parts are needed. Example: local "1.4" against server
            // "1.4.2" gives baseTest 0 and serverTest 2, so the popup shows. "2.0" against "1.9"
            // shows nothing.
            string[] appVersionInfo = appVersion.Split('.');
            string[] serverVersionInfo = app_version.Split('.');

            int baseMajor, baseMinor, serverMajor, serverMinor;
            int baseTest=0, serverTest=0;

            baseMajor = int.Parse(appVersionInfo[0]);
            baseMinor = int.Parse(appVersionInfo[1]);
            if (appVersionInfo.Length > 2)
            {
                baseTest = int.Parse(appVersionInfo[2]);
            }

            serverMajor = int.Parse(serverVersionInfo[0]);
            serverMinor = int.Parse(serverVersionInfo[1]);
            if (serverVersionInfo.Length > 2)
            {
                serverTest = int.Parse(serverVersionInfo[2]);
            }
            
            // Fields are compared in order: a higher major wins, then minor, then the third part.
            // Equal or older server versions fall through to the log.
            if (serverMajor > baseMajor)
            {
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("popup_app_update"), Language.Get("popup_app_update_content"), this, "GotoMarket", false);
            }
            else if (serverMajor == baseMajor && serverMinor > baseMinor)
            {
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("popup_app_update"), Language.Get("popup_app_update_content"), this, "GotoMarket", false);
            }
            else if (serverMajor == baseMajor && serverMinor == baseMinor && serverTest > baseTest)
            {
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("popup_app_update"), Language.Get("popup_app_update_content"), this, "GotoMarket", false);
            }
            else
            {
                Debug.Log("using latest version: " + app_version);
            }

            Debug.Log("baseMajor: " + baseMajor + " baseMinor: " + baseMinor + " serverMajor: " + serverMajor + " serverMinor: " + serverMinor);
        }
        else
        {
            Debug.Log("using latest version: " + app_version);
        }
    }

    void GotoMarket()
    {
        // Opens the store URL only on a local-area connection.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Application.OpenURL(app_url);
        }
    }
}
