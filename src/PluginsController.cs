/*
 * Holds a persistent singleton that sets up platform plugins and controls time scale on focus
 * changes. Start subscribes to game-network, billing and focus events. The Initialize coroutine
 * runs its setup once per process, guarded by hasInitialized: ad mediation (skipped on Google TV),
 * game-network login, IAP, Twitter and a one-time rate prompt. Focus changes set Time.timeScale to
 * 2 or 0. Some menu scenes are skipped, and track or tutorial scenes are only changed when a
 * GameController exists and the game is not paused.
 */
using UnityEngine;
using System.Collections;
using RRPlugin;
using RRMediation;
using System.Collections.Generic;

public class PluginsController : MonoBehaviour {

	public static bool AndroidFBisActive;
	public static bool hasInitialized = false;
	public static PluginsController INSTANCE;
    public static bool Activepopup = false;
    private bool m_tokenSent;

    void Awake () {

		// Each Awake replaces the static reference, so the most recently awoken instance is the
		// one that is kept.
		PluginsController.INSTANCE = this;
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	void Start () {
		RRGameNetwork.OnLoggedInEvent += playerAuthenticated;
		RRGameNetwork.OnReportScoreSuccessful += reportScoreFinished;
		RRIAP.OnInitialize += billingSupportedEvent;

        RRInput.Instance.BindFocusEvent(OnFocusChange);
	}
	
	/// <summary>
	/// Yields one frame before any setup. hasInitialized is static, so calling this again later,
	/// even after a scene reload, does nothing.
	/// </summary>
	public IEnumerator Initialize () {
		yield return 0;

		if (hasInitialized == false) {

            Activepopup = false;
            if(!RREtcetera.IsGoogleTV())
            {
                RRMediationController ctrl = RRPlugins.GetInstance().MediationController;
                ctrl.AddMediator(eMediator.AdMob, PluginDatabase.Instance.AdMobDataHashtable);
                ctrl.AddMediator(eMediator.Fyber, PluginDatabase.Instance.FyberDataHashtable);
                ctrl.AddMediator(eMediator.MoPub, PluginDatabase.Instance.MoPubDataHashtable);
                ctrl.AddMediator(eMediator.Hyprmkt, new Hashtable());
                ctrl.StartMediation(PluginDatabase.Instance.MediationURL);
            }
			if(CONST.APP_TYPE == eAppType.full) {
				RRMediationController.IsFullVersion = true;
			}

			RRPlugins.GetInstance().GameNetwork.Login();
			RRPlugins.GetInstance().IAP.Initialize();
			RRPlugins.GetInstance().Twitter.Init(PluginDatabase.Instance.Twitter.ConsumerKey, PluginDatabase.Instance.Twitter.ConsumerSecret);
            // The rate prompt appears only on the launch whose run count exactly equals
            // SHOW_POP_UP_AFTER.
            if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER)
            {
                EtceteraAndroid.askForReviewNow(Language.Get("popup_rate_title"), Language.Get("popup_rate_message"), false);
			}
			hasInitialized = true;
		}
	}

	public void RestoreIAP() {
		RRPlugins.GetInstance().IAP.RestoreIAP();
	}

	void playerAuthenticated() {
	}

	void reportScoreFinished() {
	}

	/// <summary>
	/// Restores purchases as soon as billing reports that it has initialized.
	/// </summary>
	void billingSupportedEvent() {
		RRPlugins.GetInstance().IAP.RestoreIAP();
	}

	private void OnFocusChange(bool focus) {
        Debug.Log("OnFocusChange");
        string levelname = Application.loadedLevelName;
        // Focus changes on these scenes leave time scale untouched.
        if( levelname.Contains("select_vehicle") || levelname.Contains("race_results") || levelname.Contains("game_options"))
        {
            return;
        }
		if (levelname.Contains ("track_") || levelname.Contains ("tutorial")) {
			// A game that is already paused keeps its time scale, so regaining focus does not
			// start time running under the pause menu.
			if(GameController.GetInstance()!=null && GameController.GetInstance().GameCurrentState != GameState.GamePaused) { // check if game is not paused already
				if(focus) {
					AdjustTimeScale(2);
				} else {
					AdjustTimeScale(0);
				}
			}
		} else {
			if(focus) {
				AdjustTimeScale(2);
			} else {
				AdjustTimeScale(0);
			}
		}
	}

    private void AdjustTimeScale(float timeScale) {
        Time.timeScale = timeScale;
    }
}
