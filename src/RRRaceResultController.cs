/*
 * Runs the results screen shown after a race. Initialize resolves the track, fills the profile,
 * record and stats panels from SESSION, and wires buttons and gamepad navigation.
 * InitialSimulation then either counts the time bonus and damage penalty up in CalculateTotal or
 * shows them at once. After a short wait UpdateProfile credits cash, and UpdateUserRecord awards
 * career medals or shows the multiplayer or tournament outcome. The popup chain then runs through
 * UnlockCareerItem and OnQueuedPopupDone into leaderboard submission and, in the lite app, an ad
 * offer. The flags localPopupIsActive and m_pendingPopup tell the input handlers whether this
 * screen's own popup or a PopUpController popup owns input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RRPlugin;
using RRMediation;

public class RRRaceResultController : UIBase
{
	/// <summary>
	/// The "UIPopupLayer" child of the prefab, holding this screen's own medal and win/lose popup;
	/// it is shown by broadcasting Hide(false) and hidden by broadcasting Hide(true) to all its
	/// children.
	/// </summary>
	GameObject m_popupLayer;

	SpriteText m_titleText;

	/// <summary>
	/// The "+amount" label shown while a cash gain is on screen, either the race gain during the
	/// count-up or a share reward until HideCashGain runs.
	/// </summary>
	SpriteText m_addonText;

	/// <summary>
	/// Assigned only in career mode by UpdateUserRecord, and only when the total score reaches the
	/// bronze threshold; UserCareerCongrats and UnlockCareerItem branch on it, and eMedal.none
	/// means no popup is shown.
	/// </summary>
	eMedal m_currentMedal;

	/// <summary>
	/// Order index of the raced track; it selects the row of UNLOCKING.UPGRADE_UNLOCK, is stored as
	/// GAME_SETTINGS.LBDefaultIndex and is sent to score saving, with one added for the server
	/// post.
	/// </summary>
	int m_trackIndex;

	eTrack m_currentTrack;

	/// <summary>
	/// True while this screen's own popup layer or the name input is open; OnItemSelect and OnBack
	/// then close that popup through OnPopupClose instead of acting on the focused button.
	/// </summary>
	bool localPopupIsActive;

	/// <summary>
	/// Text-entry dialog used to ask for a player name before a leaderboard submission; it is
	/// created in Awake on its own root GameObject.
	/// </summary>
	UIInputController m_inputController;

	float xOffSet = 20f;

    float simulationTime = 1f;

    /// <summary>
    /// Loop guard for the count-up in CalculateTotal; while it stays true, only the two targets end
    /// the loop.
    /// </summary>
    bool keepRolling = true;

	/// <summary>
	/// Amount added to both counters on each count-up step; it also sets the wait between steps, so
	/// 100 gives steps of 100 points every 0.01 seconds.
	/// </summary>
	float rollingSpeed = 100f;

    /// <summary>
    /// Set once a Facebook or Twitter post has earned a reward on this screen; after that a further
    /// tap only plays the locked sound.
    /// </summary>
    bool m_userSharedFacebook;

    bool m_userSharedTwitter;


    /// <summary>
    /// The popup close button; gamepad focus is moved to it whenever the popup layer opens.
    /// </summary>
    GameObject _popupCloseSerachGO;

    /// <summary>
    /// The three share buttons are disabled together while a share request is in flight and
    /// re-enabled by every success or failure callback.
    /// </summary>
    UIButton m_fbButton;
    UIButton m_twButton;
    UIButton m_emailButton;

	/// <summary>
	/// Focus remembered when a popup opens, so OnPopupDone can return to it; null makes OnPopupDone
	/// pick a fresh target with FindNextNav.
	/// </summary>
	UIButtonNavigation m_lastSelectedNav;
    /// <summary>
    /// Looping sound object returned by PlayRollingSound; it is destroyed when the count-up ends.
    /// </summary>
    GameObject rollongFX;

    /// <summary>
    /// Share reward waiting to be added to the player's money when HideCashGain runs, three seconds
    /// after it is shown.
    /// </summary>
    int m_cashGainAmount;

	/// <summary>
	/// Set by OnTryAgain after a tournament loss, so the next OnContinue reloads the drift battle
	/// instead of moving on.
	/// </summary>
	bool m_battleModeTryAgain;

	/// <summary>
	/// True while a PopUpController popup raised by this screen still waits for an answer;
	/// OnPopupDone then leaves focus alone, because that popup still owns input.
	/// </summary>
	bool m_pendingPopup;

	bool wasBtnCliecked=true;

	/// <summary>
	/// prefabName is set before base.Awake so it is in place when the base class runs. The
	/// name-entry controller gets its own new GameObject rather than a component on this one.
	/// </summary>
	public override void Awake ()
	{
		prefabName = "RACE_RESULTS";

		base.Awake ();

        var inputControllerObject = new GameObject("INPUT_CONTROLLER");
        m_inputController = inputControllerObject.AddComponent<UIInputController>();
	}

    /// <summary>
    /// Starts the UI music once the base Start has run, but only when a sound controller instance
    /// exists.
    /// </summary>
    public override void Start()
	{
		base.Start ();

        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlayUIMusic();
        }
	}

	/// <summary>
	/// Builds the whole screen in a fixed order. m_popupLayer must be found before ConfigButtons,
	/// which reads its close button, and before InitialSimulation, which hides it. ConfigPanels
	/// must run before InitialSimulation, because the simulation writes the final record values
	/// over the blanks that ConfigPanels leaves.
	/// </summary>
	public override void Initialize ()
	{
        Debug.Log("override -> Initialize");
		base.Initialize ();

		// A tournament takes its track from CONST.TRACK_TYPE and derives the order index from it.
		// Other modes read both the index and the track from TRACKS.
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			m_currentTrack = CONST.TRACK_TYPE;
			m_trackIndex = TRACKS.GetTrackOrderIndex(m_currentTrack);
		} else {
			m_trackIndex = TRACKS.GetCurrentTrackIndex ();
			m_currentTrack = TRACKS.GetCurrentTrack();
		}

		m_popupLayer = prefabGO.transform.FindChild ("UIPopupLayer").gameObject;

		ConfigProfile ();
		ConfigButtons ();
		ConfigPanels ();

		InitialSimulation ();

        // Multiplayer tears down both the online and the local connection managers once the result
        // screen has been built.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            OnlineConnectionManager.Cleanup();
            LocalConnectionManager.Cleanup();
        }

	}

	/// <summary>
	/// Subscribes every callback this screen needs while enabled; OnDisableImpl removes the same
	/// set, so each pair of handlers must be kept in step when one is added.
	/// </summary>
	protected override void OnEnableImpl()
	{
		PopUpController.onPopupDone += OnPopupDone;

		PopUpController.onPopupOpen += OnPopupOpen;

		m_inputController.onInputDone += OnInputDone;

		// The name-input dialog opening is routed to OnPopupOpen as well, so the current gamepad
		// focus is saved before text entry takes input.
		m_inputController.onInputOpen += OnPopupOpen;

		RRTwitter.OnLoginSucceededEvent += twitterLogin;

		RRTwitter.OnLoginFailedEvent += twitterLoginFailed;

		RRTwitter.OnRequestDidFinishEvent += twitterPost;

		RRTwitter.OnRequestDidFailEvent += twitterPostFailed;

		RRMail.OnEmailSharedSucceededEvent += mailComposerFinished;
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);

		// Ad events are hooked only when mediation is implemented; OnDisableImpl tests the same
		// condition, so the adds and removes always match.
		if(RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
			RRMediationController.INSTANCE.rewardReceivedEvent	 	+= HandleUserReward;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent+= MediationController_videoAdRequestCancelledEvent;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent += MediationController_videoAdRequestFailedEevent;
			RRMediationController.INSTANCE.fullscreenAdClosedEvent += MediationController_fullscreenAdClosedEvent;
		}
	}

      
    /// <summary>
    /// Clears any PopUpController popups first, then drops all subscriptions. When mediation is
    /// implemented, it also resumes music and closes a full-screen ad that may still be open.
    /// </summary>
    protected override void OnDisableImpl()
	{
		PopUpController.INSTANCE.Cleanup();

	    PopUpController.onPopupDone -= OnPopupDone;

		PopUpController.onPopupOpen -= OnPopupOpen;

		m_inputController.onInputDone -= OnInputDone;

		m_inputController.onInputOpen -= OnPopupOpen;

		RRTwitter.OnLoginSucceededEvent -= twitterLogin;

		RRTwitter.OnLoginFailedEvent -= twitterLoginFailed;

		RRTwitter.OnRequestDidFinishEvent -= twitterPost;

		RRTwitter.OnRequestDidFailEvent -= twitterPostFailed;

		RRMail.OnEmailSharedSucceededEvent -= mailComposerFinished;

        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack);

		if(RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			UISoundController.GetInstance().ResumeMusic();
			RRPlugins.GetInstance().MediationController.CloseFullScreenAd();

            RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
			RRMediationController.INSTANCE.rewardReceivedEvent	 	-= HandleUserReward;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent -= MediationController_videoAdRequestCancelledEvent;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent -= MediationController_videoAdRequestFailedEevent;
			RRMediationController.INSTANCE.fullscreenAdClosedEvent -= MediationController_fullscreenAdClosedEvent;

		}
    }

	/// <summary>
	/// A cancelled video ad resumes the music that OnShowVideoAd paused and releases the input
	/// lock.
	/// </summary>
	void MediationController_videoAdRequestCancelledEvent ()
	{
		UISoundController.GetInstance().ResumeMusic();
		ClearVideoInputLock();
	}

	/// <summary>
	/// Calls both UnlockInput(false) and ClearInputLock so that no input lock is left once an ad
	/// ends.
	/// </summary>
	void ClearVideoInputLock ()
	{
		UIManager.instance.UnlockInput(false);
		UIManager.instance.ClearInputLock();
	}

	/// <summary>
	/// Only releases input; music for the full-screen ad path is not paused by this screen.
	/// </summary>
	void MediationController_fullscreenAdClosedEvent ()
	{
		ClearVideoInputLock();
	}

	void MediationController_videoAdRequestFailedEevent ()
	{
		UISoundController.GetInstance().ResumeMusic();
		ClearVideoInputLock();
	}

	/// <summary>
	/// The gamepad-open reaction of the base class runs only when neither a PopUpController popup
	/// nor the name input is showing.
	/// </summary>
	protected override void OnGamePadOpen()
	{
		if(!PopUpController.INSTANCE.IsPopupActive(false) && !m_inputController.IsActive())
		{
			base.OnGamePadOpen();
		}
	}

	/// <summary>
	/// Handles the gamepad OK button. It does nothing while the XAML override is on. It closes this
	/// screen's popup if one is open. Otherwise it sends the focused entry's callBack, the method
	/// name given to AddNavButton, as a Unity message to this object.
	/// </summary>
	void OnItemSelect()
	{
		if(UIManager.instance.m_isXamlOverride)
		{
			return;
		}

		if(localPopupIsActive)
		{
			OnPopupClose();
		}else
		{
            if (CanUseCaurrentNav && CanBeActiveNav())
            {
    			SendMessage(currentNav.callBack);
            }
		}
	}

	/// <summary>
	/// Moves gamepad focus in the pressed direction when a neighbour exists. Plain buttons lose
	/// their highlight when they lose focus and gain it when they receive focus. Toggle buttons
	/// keep their own state, and moving from one toggle button to another also selects the new one
	/// through OnItemSelect.
	/// </summary>
	void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
        if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {
    		UIButtonNavigation navigationObj = GetNavigationObject(currentNav.owner, direction);
    		if(navigationObj != null)
    		{
        
                UIStateToggleBtn stateButton = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (stateButton)
                {
    
                }
                else
                {
                    SetUIControlState(currentNav.owner, false);
                }
    
    			currentNav = navigationObj;

                UIStateToggleBtn newStateButton = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (newStateButton)
                {
                    if (stateButton)
                    {
    					OnItemSelect();
                    }
                }
                else
                {
                    SetUIControlState(currentNav.owner, true);
                }
    		}else{
    			print("OnChangeNavigation -> " + direction + " no Nav!");
    		}
        }
	}

	/// <summary>
	/// Fills the cash and name fields and sets the title. It is called again after every money or
	/// name change to refresh them. Every call also hides the share-info text and m_addonText.
	/// </summary>
	void ConfigProfile ()
	{
		GameObject go = null;
		SpriteText st = null;


		go = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		st = go.GetComponent<SpriteText>();
		// "N0" gives whole numbers with group separators, so 12345 shows as "12,345" under a
		// culture that uses commas.
		st.Text = GameManager.Instance.Player.Money.ToString("N0");

		go = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		st = go.GetComponent<SpriteText>();
		st.Text = GameManager.Instance.Player.Name;

		// TITLE
		m_titleText = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText>();

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			m_titleText.Text = Language.Get("text_summary");
		}else {
			m_titleText.Text = Language.Get("raceresult");
		}

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UITextShareInfo").gameObject;
		go.SetActive(false);
		// ADDED UP

		m_addonText = prefabGO.transform.FindChild ("UICommonLayer/UITextLayer/UITextAddup").gameObject.GetComponent<SpriteText>();
		m_addonText.Hide(true);
	}

	/// <summary>
	/// Wires each button to a method on this script by name and builds the gamepad navigation
	/// graph. Tournament hides car select, main menu and leaderboard. Practice hides the email,
	/// Facebook and Twitter buttons.
	/// </summary>
	void ConfigButtons()
	{
		GameObject go = null;
		UIButton ubtn = null;

		go = prefabGO.transform.FindChild ("UIButtonLayer/UICarSelectBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		// UIButton calls methodToInvoke by name on scriptWithMethodToInvoke, so a renamed handler
		// method must be renamed in this string as well.
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnCarSelection";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			ubtn.Hide(true);
		}

		GameObject GO_CAR_SELECT = go;

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UIEmailBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnEmail";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			ubtn.Hide(true);
		}
		m_emailButton = ubtn;

		// The email button is deactivated when mail is disabled in the plugin settings, and again
		// further down on Android TV.
		if(!RRPlugin.PluginDatabase.Instance.MailEnabled)
		{
			go.SetActive(false);
		}

		m_emailButton.SetOffset(new Vector3(-2.5f,0,0));

		GameObject GO_EMAIL = go;

		if(RREtcetera.IsAndroidTV())
		{
			GO_EMAIL.SetActive(false);
		}


		go = prefabGO.transform.FindChild ("UIRecordsPanel/UIFacebookBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnFacebook";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			ubtn.Hide(true);
		}
		m_fbButton = ubtn;

		// The Facebook button is deactivated in every mode, so it is absent from the navigation
		// graph below.
		go.SetActive(false);

		go = prefabGO.transform.FindChild ("UIButtonLayer/UIMainMenuBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnMainMenu";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			ubtn.Hide(true);
		}

		GameObject GO_MAINMENU = go;

		go = prefabGO.transform.FindChild ("UIButtonLayer/UILBBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnLBSelection";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			ubtn.Hide(true);
		}

		GameObject GO_LB = go;

		go = prefabGO.transform.FindChild ("UIRecordsPanel/UITwitterBtn").gameObject;

		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnTwitter";

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			ubtn.Hide(true);
		}
		m_twButton = ubtn;

		if(!RRPlugin.PluginDatabase.Instance.TwitterEnabled)
		{
			go.SetActive(false);
		}

		GameObject GO_TW = go;

		// Twitter is shifted right of centre; on Android TV, where the email button is gone, it
		// uses a larger offset.
		m_twButton.SetOffset(new Vector3(2.5f,0,0));

		if(RREtcetera.IsAndroidTV())
		{
			m_twButton.SetOffset(new Vector3(4.5f,0,0));
		}

		if (prefabGO.transform.FindChild ("UIStatsPanel/UIShareReplayBtn") != null) {
			prefabGO.transform.FindChild ("UIStatsPanel/UIShareReplayBtn").gameObject.SetActive(false);
		}

		go = prefabGO.transform.FindChild ("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnBack";
		// The back arrow is wired to OnBack but kept hidden.
		ubtn.Hide (true);

		go = prefabGO.transform.FindChild ("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		ubtn = go.GetComponent<UIButton>();
		ubtn.scriptWithMethodToInvoke = this;
		ubtn.methodToInvoke = "OnContinue";
		GameObject GO_CONTINUE = go;

        GameObject GO_CLOSE_BTN = m_popupLayer.transform.FindChild("UICloseBtn").gameObject;

		_popupCloseSerachGO = GO_CLOSE_BTN;

		// The close button has no neighbours, so focus stays on it while the popup is open. In the
		// calls below, the second and third arrays are mirrored (email lists Twitter in one,
		// Twitter lists email in the other), as are the fourth and fifth. Arrays with several
		// entries list more than one candidate target.
		AddNavButton (GO_CLOSE_BTN, null, null, null, null, "OnPopupClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton (GO_CONTINUE, null, null, new GameObject[] { GO_EMAIL, GO_TW, GO_MAINMENU }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton (GO_EMAIL, new GameObject[] { GO_TW }, null, new GameObject[] { GO_MAINMENU }, new GameObject[] { GO_CONTINUE }, "OnEmail", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton (GO_TW, null, new GameObject[] { GO_EMAIL }, new GameObject[] { GO_MAINMENU }, new GameObject[] { GO_CONTINUE }, "OnTwitter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton (GO_MAINMENU, null, new GameObject[] { GO_CAR_SELECT }, null, new GameObject[] { GO_EMAIL, GO_TW, GO_CONTINUE }, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(GO_CAR_SELECT, new GameObject[] { GO_MAINMENU }, new GameObject[] { GO_LB }, null, new GameObject[] { GO_EMAIL, GO_TW, GO_CONTINUE }, "OnCarSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton (GO_LB, new GameObject[] { GO_CAR_SELECT }, null, null, new GameObject[] { GO_EMAIL, GO_TW, GO_CONTINUE }, "OnLBSelection", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}

	/// <summary>
	/// Fills the record and stats panels from SESSION. In non-practice modes the time bonus, damage
	/// penalty, total, gain and career values are left empty here. CalculateTotal,
	/// InitialSimulation and UpdateRecord write them later.
	/// </summary>
	void ConfigPanels ()
	{
        GameObject go = prefabGO.transform.FindChild("UIRecordsPanel").gameObject;

		GameObject GO_STATS = prefabGO.transform.FindChild ("UIStatsPanel").gameObject;

		SpriteText st = null;

		string raceResult = SESSION.RECORD.RACE_RESULT.ToString ("N0");

		string timeBonus = string.Empty;

		string dmgPenalty = string.Empty;

		string totalScore = string.Empty;

		string totalGain = string.Empty;

		string careerTotal = string.Empty;

		string raceResultMsg = Language.Get ("text_pts");

		string timeBonusScoreMsg = Language.Get ("text_pts");

		string dmgPenaltyScoreMsg = Language.Get ("text_pts");

		string totalScoreMsg = Language.Get ("text_pts");

		string careerTotalMsg = Language.Get ("text_pts");

		// Practice shows the elapsed race time, while other modes show the time left.
		string timeLeftStatMsg = string.Empty;

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			timeLeftStatMsg = GameUtil.getFormattedTime(SESSION.STAT.RACE_TIME, true);
		}else {
			timeLeftStatMsg = GameUtil.getFormattedTime(SESSION.STAT.TIME_LEFT, true);
		}

		string bestComboStatMsg = Language.Get ("text_pts");

		string topSpeedStatMsg = string.Empty;

		switch (GAME_SETTINGS.UnitType) {
		case eSpeedUnit.kph:
			topSpeedStatMsg = Language.Get ("raceresultd_id_kmh");
			break;
		case eSpeedUnit.mph:
			topSpeedStatMsg = Language.Get ("raceresultd_id_mph");
			break;
		}

		string longestDriftStatMsg = string.Empty;

		string offTrackStatMsg = string.Empty;

		string vechiledamageValue = SESSION.STAT.VEHCLE_DMG + "%";

		string bestComboValue = SESSION.STAT.BEST_COMBO.ToString ("N0");

		// When the unit enum's integer value is 0, the raw TOP_SPEED is shown; otherwise it goes
		// through GameUtil.MileToKm.
		string topSpeedValue = ((int)GAME_SETTINGS.UnitType == 0 ? SESSION.STAT.TOP_SPEED : GameUtil.MileToKm(SESSION.STAT.TOP_SPEED)).ToString ();

		string longestDriftValue = SESSION.STAT.LONGEST_DRIFT.ToString ();

		// Picks the singular unit only for exactly 1, so 1 shows as "1 sec" style text and 0 or 3
		// use the plural key.
		if (SESSION.STAT.LONGEST_DRIFT == 1) {
			longestDriftStatMsg = Language.Get ("raceresultd_id_sec");
		} else {
			longestDriftStatMsg = Language.Get ("raceresultd_id_secs");
		}

		string offTrackValue = SESSION.STAT.OFF_TRACK.ToString ();

		// Zero off-track events shows the upper-cased "none" text with an empty value; 1 uses the
		// singular word and any other count the plural.
		if (SESSION.STAT.OFF_TRACK == 0) {
			offTrackStatMsg = Language.Get ("raceresultd_id_none").ToUpper();
		} else if (SESSION.STAT.OFF_TRACK == 1) {
			offTrackStatMsg = Language.Get ("raceresultd_id_time");
		} else {
			offTrackStatMsg = Language.Get ("raceresultd_id_times");
		}

		string oppScore = SESSION.STAT.OPPONENT_SCORE.ToString ("N0");
		string oppScoreMsg = Language.Get ("text_pts");

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			timeBonus = "N/A";
			dmgPenalty = "N/A";
			totalScore = "N/A";
			totalGain = "N/A";
			timeBonusScoreMsg = "";
			dmgPenaltyScoreMsg = "";
			totalScoreMsg = "";
			careerTotalMsg = Language.Get ("text_pts");
			careerTotal = SCORE.CareerTotal.ToString ();

			UpdateTextValue (go.transform.FindChild("1_RACE_RESULT").gameObject, Language.Get("record_raceresult"), raceResult, " " + raceResultMsg);
			UpdateTextValue (go.transform.FindChild("2_TIME_BONUS").gameObject, Language.Get("record_time_bonus"), timeBonus, "" + timeBonusScoreMsg);
			UpdateTextValue (go.transform.FindChild("3_DMG_PENALTY").gameObject, Language.Get("record_dmg_penalty"), dmgPenalty, "" + dmgPenaltyScoreMsg);
			UpdateTextValue (go.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), totalScore, "" + totalScoreMsg);
			UpdateTextValue (go.transform.FindChild("5_GAIN").gameObject, Language.Get ("record_gain"), totalGain, string.Empty);
			UpdateTextValue (go.transform.FindChild("6_CAREER").gameObject, Language.Get ("record_career_total"), careerTotal, " " + careerTotalMsg);
		} else {
			// Outside practice, each unit text is prefixed with a space so it separates from the
			// value filled in later.
			UpdateTextValue (go.transform.FindChild("1_RACE_RESULT").gameObject, Language.Get("record_raceresult"), raceResult, " " + raceResultMsg);
			UpdateTextValue (go.transform.FindChild("2_TIME_BONUS").gameObject, Language.Get("record_time_bonus"), timeBonus, " " + timeBonusScoreMsg);
			UpdateTextValue (go.transform.FindChild("3_DMG_PENALTY").gameObject, Language.Get("record_dmg_penalty"), dmgPenalty, " " + dmgPenaltyScoreMsg);
			UpdateTextValue (go.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), totalScore, " " + totalScoreMsg);
			UpdateTextValue (go.transform.FindChild("5_GAIN").gameObject, Language.Get ("record_gain"), totalGain, string.Empty);
			UpdateTextValue (go.transform.FindChild("6_CAREER").gameObject, Language.Get ("record_career_total"), careerTotal, " " + careerTotalMsg);
		}

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT").gameObject, Language.Get ("stats_practice_time"), timeLeftStatMsg, "");
		}else{
			UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT").gameObject, Language.Get ("stats_time_left"), timeLeftStatMsg, "");
		}

		UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG").gameObject, Language.Get ("stats_vehicle_dmg"), vechiledamageValue, "");
		UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO").gameObject, Language.Get ("stats_best_combo"), bestComboValue, " " + bestComboStatMsg);
		UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/4_TOP_SPEED").gameObject, Language.Get ("stats_top_speed"), topSpeedValue, " " + topSpeedStatMsg);
		UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/5_LONGEST_DRIFT").gameObject, Language.Get ("stats_long_drift"), longestDriftValue, " " + longestDriftStatMsg);
		// The zero case passes string.Empty as the value, so only the "none" text appears.
		if (SESSION.STAT.OFF_TRACK == 0) {
			UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/6_OFF_TRACK").gameObject, Language.Get ("stats_off_track"), string.Empty, offTrackStatMsg);
		} else {
			UpdateTextValue (GO_STATS.transform.FindChild ("NORMAL_ROOT/6_OFF_TRACK").gameObject, Language.Get ("stats_off_track"), offTrackValue, " " + offTrackStatMsg);
		}

		// Versus modes show the opponent's score. Each of the top two stat rows is moved down to
		// the height of the row below it, and best combo is hidden. The time-left row is moved
		// first because it reads the vehicle-damage row's original height.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer||GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			UpdateTextValue(GO_STATS.transform.FindChild ("OPPT_ROOT/1_OPT_RESULT").gameObject, Language.Get ("stats_opponent"), oppScore, " " +  oppScoreMsg);


			Transform t = GO_STATS.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT/ATTRIB").transform;
			Transform t2 = GO_STATS.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/ATTRIB").transform;

			t.position = new Vector3(t.position.x, t2.position.y, t.position.z);

			t = GO_STATS.transform.FindChild ("NORMAL_ROOT/1_TIME_LEFT/VALUE").transform;
			t2 = GO_STATS.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/VALUE").transform;
			
			t.position = new Vector3(t.position.x, t2.position.y, t.position.z);

			t = GO_STATS.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/ATTRIB").transform;
			t2 = GO_STATS.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO/ATTRIB").transform;

			t.position = new Vector3(t.position.x, t2.position.y, t.position.z);

			t = GO_STATS.transform.FindChild ("NORMAL_ROOT/2_VECH_DMG/VALUE").transform;
			t2 = GO_STATS.transform.FindChild ("NORMAL_ROOT/3_BEST_COMBO/VALUE").transform;

			t.position = new Vector3(t.position.x, t2.position.y, t.position.z);

			GO_STATS.transform.FindChild("NORMAL_ROOT/3_BEST_COMBO").gameObject.SetActive(false);

		} else {

			// Outside versus modes the whole opponent block is hidden; DontRequireReceiver avoids
			// errors on children without a Hide method.
			GO_STATS.transform.FindChild("OPPT_ROOT").gameObject.BroadcastMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
		}

		// TITLE
		st = go.transform.FindChild ("UITextRecordTitle").gameObject.GetComponent<SpriteText>();
		st.Text = Language.Get( "raceresult_record");

		// TITLE
		st = GO_STATS.transform.FindChild ("UITextStateTitle").gameObject.GetComponent<SpriteText>();
		st.Text = Language.Get( "raceresult_stats");
	}

	/// <summary>
	/// Handles the cancel and device-back buttons. It closes this screen's popup if one is open. An
	/// info popup is confirmed, advancing its queue when more popups wait, and any other popup is
	/// cancelled. With no popup open it does nothing.
	/// </summary>
	void OnBack()
	{
        Debug.Log("OnBack ---> " + UIManager.instance.blockInput + localPopupIsActive + PopUpController.INSTANCE.IsPopupActive(false));

		if((localPopupIsActive))
		{
			OnPopupClose();
        }else if(PopUpController.INSTANCE.IsPopupActive(false))
        {
			PopupType type = PopUpController.INSTANCE.currentPopUp;
			switch (type) {
			case PopupType.PopupInfo :
				if (PopUpController.INSTANCE.HasQueue()) {
					PopUpController.INSTANCE.OnQueuedDone();
				}else{
					PopUpController.INSTANCE.OnDone();
				}
                break;
			default :
				PopUpController.INSTANCE.OnCancel();
                break;
            }
        }
	}

	/// <summary>
	/// Leaves the results screen. Destinations: tournament retry or next battle, the
	/// congratulations screen after the final stage, the multiplayer lobby, course select for
	/// practice, or career course select or congratulations.
	/// </summary>
	void OnContinue ()
	{
		PlaySoundById(UISound.SELECTION_SOUND);

		// SESSION.VALID stays true until UpdateProfile runs. The first press during the count-up
		// or the three-second wait therefore cancels the scheduled call and runs it at once, and
		// only a later press navigates.
		if (SESSION.VALID) {

			CancelInvoke("UpdateProfile");

			UpdateProfile ();
			return;
		}

		if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			if(m_battleModeTryAgain) {
				StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle));
			}else{
				// UpdateUserRecord advances the stage after each win, so reaching
				// eTournamentStage.qty means the last stage was won. The stage is reset to
				// quater_final before the congratulations screen loads.
				if(GAME_SETTINGS.TOURNAMENT_STAGE == eTournamentStage.qty) {
					Dictionary<string, string> congratsResultTournamentParameters = new Dictionary<string, string>();
					congratsResultTournamentParameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
					RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Tournament.ToString(), congratsResultTournamentParameters);

					GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
					StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));
				}else{
					StartCoroutine(LoadLevelByName(eGameState.gamestate_drift_battle));
				}
			}
		} else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			StartCoroutine (LoadLevelByName (eGameState.gamestate_multiplayer));
		} else if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice) {
			StartCoroutine (LoadLevelByName (eGameState.gamestate_select_course));
		} else {

			// IF PLAYER COMPLETED THE GAME STARTED PLAYING THE CONGRATS VIDEO
			if(GameManager.Instance.Player.Progress==100 && GAME_SETTINGS.CongratsScreen==0) {

				// Career completion at 100 progress shows the congratulations screen once;
				// CongratsScreen is set to 1 so later exits take the normal path.
				Dictionary<string, string> congratsResultCareerParameters = new Dictionary<string, string>();
				congratsResultCareerParameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
				RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Career.ToString(), congratsResultCareerParameters);

				GAME_SETTINGS.CongratsScreen = 1;
				StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));

			} else {

				// The track index is stored so course select and leaderboards open on the track
				// just raced.
				GAME_SETTINGS.LBDefaultIndex = m_trackIndex;

				StartCoroutine (LoadLevelByName (eGameState.gamestate_select_course));
			}
		}
	}

	/// <summary>
	/// Same early-exit and congratulations rules as OnContinue, otherwise it opens vehicle select.
	/// </summary>
	void OnCarSelection ()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);

		if (SESSION.VALID) {
			CancelInvoke("UpdateProfile");

			UpdateProfile ();
			return;
		}

		if(GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0) {

			Dictionary<string, string> congratsResultCareerParameters = new Dictionary<string, string>();
			congratsResultCareerParameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Career.ToString(), congratsResultCareerParameters);

			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));

		} else {
			StartCoroutine (LoadLevelByName (eGameState.gamestate_select_vehicle));
		}

	}

	/// <summary>
	/// Shares by email. It shows a warning popup instead when there is no network.
	/// </summary>
	void OnEmail()
	{
		PlaySoundById(UISound.EXTRA_SOUND);

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("popup_inapp_error_text"), null, null); 
			return;
		}

		// Only the text before the first comma of the track name goes into the message.
		string[] nameArrray = TRACKS.GetTrackName (m_currentTrack, true).Split (',');

		// Format arguments in order: player name, race result, track name, app link. Versus mode
		// replaces them with the won or lost text, naming the remote player.
		string s = string.Format(Language.Get ("social_em_post_msg"), GameManager.Instance.Player.Name, 
		                         SESSION.RECORD.RACE_RESULT, 
		                         nameArrray [0],
		                         CONST.EmailAppURL);

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			if(SESSION.STAT.PLAYER_WON) {
				s = string.Format(Language.Get ("social_em_post_msgwon_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.EmailAppURL);
			}else{
				s = string.Format(Language.Get ("social_em_post_msglost_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.EmailAppURL);
			}
		}

		RRPlugins.GetInstance().Mail.SharePost(Language.Get("social_email_subject"), s);

	}

	/// <summary>
	/// Runs when the mail composer reports success. It logs two analytics events and confirms with
	/// a popup; email sharing grants no cash.
	/// </summary>
	void mailComposerFinished() {
		Dictionary<string, string> emailSharedParameters = new Dictionary<string, string>();
		emailSharedParameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.EmailShare.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), emailSharedParameters);

		Dictionary<string, string> resultEmailSharedParameters = new Dictionary<string, string>();
		resultEmailSharedParameters.Add(eLocalyticsKey.EmailShare.ToString(), "EmailShare_Count");
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), resultEmailSharedParameters);

		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("EMAIL_SENT"), null, null); 
	}

    /// <summary>
    /// Shares to Facebook. It refuses when a reward was already granted here or when the static
    /// lock is set, and warns when offline. It disables the share buttons, then posts directly with
    /// a valid session or logs in with the "email" read permission.
    /// </summary>
    void OnFacebook()
    {
        if (m_userSharedFacebook || s_globalFacebookLock)
        {
            PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }

        PlaySoundById(UISound.EXTRA_SOUND);

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("popup_inapp_error_text"), null, null); 
			return;
		}

        InActiveSocialBtns();

        if (RRPlugins.GetInstance().Facebook.IsSessionValid())
        {
            postFacebookMSG();
        }
        else
        {
            string[] fPermissions = { "email" };
            RRPlugins.GetInstance().Facebook.LoginWithReadPermissions(fPermissions);
        }
    }

    /// <summary>
    /// Static, so its value is shared by every instance of this screen.
    /// </summary>
    static bool s_globalFacebookLock = false;

    /// <summary>
    /// Restores gamepad focus after a popup closes, but only with a controller active and no popup
    /// of this screen still open. It returns to the remembered button, or finds a new one when none
    /// was saved.
    /// </summary>
    void OnPopupDone()
    {
        Debug.Log("--->OnPopupDone");
		if(RRInput.AnyActiveController() && !m_pendingPopup && !localPopupIsActive) {
            
			if(m_lastSelectedNav !=null) {
				SetNavBy(m_lastSelectedNav.owner);
			}else{
				FindNextNav();
			}
		}else {
			Debug.Log("m_pendingPopup: "+ m_pendingPopup + " localPopupIsActive: "+ localPopupIsActive);
		}
	}
    /// <summary>
    /// Saves the current focus for OnPopupDone and removes the highlight so the popup takes input.
    /// </summary>
    void OnPopupOpen()
    {
		if(currentNav==null) {
			Debug.Log("Current Nav is null!!");
		}else{
			Debug.Log(currentNav.owner.name);
		}
		m_lastSelectedNav = currentNav;
		ItemDeselect();
    }

	void OnInputDone()
	{
		// Focus is restored 0.1 seconds after the name input closes, through a delayed Invoke.
		Invoke("OnPopupDone", 0.1f);
	}

	void facebookPost(string url)
	{
        ActiveSocialBtns();
	}

	/// <summary>
	/// Callback of the Facebook post. The buttons are re-enabled in every case. An error shows a
	/// problem popup. A versus-mode success ends here with no analytics or reward.
	/// </summary>
	void OnFBMessagePosted (string error, object result)
	{
        ActiveSocialBtns();

		if(error != null) {
			Debug.Log("OnFBMessagePosted->Error: " + error);
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this); 
		} else {

            if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                return;
            }

            Dictionary<string, string> facebookSharedParameters = new Dictionary<string, string>();
            facebookSharedParameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.FacebookShare.ToString());
            RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), facebookSharedParameters);

            Dictionary<string, string> resultFacebookSharedParameters = new Dictionary<string, string>();
            resultFacebookSharedParameters.Add(eLocalyticsKey.FacebookShare.ToString(), "FacebookShare_Count");
            RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), resultFacebookSharedParameters);

            // A reward amount is generated with 101. If it would lift the running total past the
            // cap, it is regenerated with 50. The check below tests only the total before this
            // reward, so the grant can end above the cap.
            int recalcReward = SCORE.GenerteRewardAmount(101);

            if (GAME_SETTINGS.SharePostReward + recalcReward > GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT)
            {
                recalcReward = SCORE.GenerteRewardAmount(50);
            }

            Debug.Log("GAME_SETTINGS.SharePostReward --> " + GAME_SETTINGS.SharePostReward + " reward: " + recalcReward);

            // Example: with a cap of 1000 and 900 earned, a first amount of 150 makes 1050, so a
            // new amount is drawn. Since 900 < 1000 that amount is granted. Once the total reaches
            // 1000 only the success popup appears.
            if (GAME_SETTINGS.SharePostReward < GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT)
            {
                m_userSharedFacebook = true;
                GAME_SETTINGS.SharePostReward += recalcReward;

                // UpdateCashGain only shows the amount; the money is added three seconds later by
                // HideCashGain.
                UpdateCashGain(recalcReward);
                ConfigProfile();

                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn"), recalcReward), this);

                Dictionary<string, string> rewardParameters = new Dictionary<string, string>();
                rewardParameters.Add(eLocalyticsKey.Rewards.ToString(), recalcReward + "");
                RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), rewardParameters);
            }
            else
            {
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("FB_POST_DONE"), this);
            }
		}
	}

	/// <summary>
	/// Same early-exit and congratulations rules as OnContinue, otherwise it loads the main menu.
	/// </summary>
	void OnMainMenu ()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);

		if (SESSION.VALID) {

			CancelInvoke("UpdateProfile");

			UpdateProfile ();
			return;
		}


        // IF PLAYER COMPLETED THE GAME STARTED PLAYING THE CONGRATS VIDEO
        if(GameManager.Instance.Player.Progress==100 && GAME_SETTINGS.CongratsScreen==0) {

			Dictionary<string, string> congratsResultCareerParameters = new Dictionary<string, string>();
			congratsResultCareerParameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Career.ToString(), congratsResultCareerParameters);

			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));

		} else {

			StartCoroutine (LoadLevelByName (eGameState.gamestate_main_menu));
		}
	}

    /// <summary>
    /// Same early-exit and congratulations rules, otherwise it stores the track index for the
    /// leaderboard and opens it.
    /// </summary>
    void OnLBSelection()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);

		if (SESSION.VALID) {

			CancelInvoke("UpdateProfile");

			UpdateProfile ();
			return;
		}

        if(GameManager.Instance.Player.Progress == 100 && GAME_SETTINGS.CongratsScreen == 0) {

			Dictionary<string, string> congratsResultCareerParameters = new Dictionary<string, string>();
			congratsResultCareerParameters.Add(eLocalyticsKey.DifficultySettings.ToString(), GAME_SETTINGS.GameDifficulty.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Congrats_Career.ToString(), congratsResultCareerParameters);

			GAME_SETTINGS.CongratsScreen = 1;
			StartCoroutine(LoadLevelByName(eGameState.gamestate_congratulations));

		} else {

			GAME_SETTINGS.LBDefaultIndex = m_trackIndex;

			StartCoroutine (LoadLevelByName (eGameState.gamestate_leaderboards));
		}
    }

	void OnKamcordViewAppear()
	{
		Debug.Log("OnKamcordViewAppear");
	}

	/// <summary>
	/// Music restarts only when QUALITY_SPECS.HasKamcord() returns true.
	/// </summary>
	void OnKamcordViewDisappear()
	{
		Debug.Log("OnKamcordViewDisappear");

		if(QUALITY_SPECS.HasKamcord())
		{
			UISoundController.GetInstance().PlayUIMusic();
		}
	}

    /// <summary>
    /// Shares to Twitter. It is locked once a reward was granted here and warns when offline. When
    /// logged in it posts at once; otherwise it logs in and twitterLogin posts after the login
    /// succeeds.
    /// </summary>
    void OnTwitter()
    {
        if (m_userSharedTwitter)
        {
            PlaySoundById(UISound.LOCKED_UPGRADE);
            return;
        }

        PlaySoundById(UISound.EXTRA_SOUND);

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("popup_inapp_error_text"), null, null); 
			return;
		}

        InActiveSocialBtns();


        // The message uses the total score, while the email text uses the race result.
        if(RRPlugins.GetInstance().Twitter.IsLoggedIn())
        {
            string[] nameArrray = TRACKS.GetTrackName(m_currentTrack, true).Split(',');

			string s = string.Format(Language.Get ("social_tw_post_msg"), GameManager.Instance.Player.Name, 
			                         SESSION.RECORD.TOTAL_SCORE, 
			                         nameArrray [0],
			                         CONST.TwitterAppURL);

			if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
				if(SESSION.STAT.PLAYER_WON) {
					s = string.Format(Language.Get ("social_tw_post_msgwon_mm"),
					                  GameManager.Instance.Player.Name,
					                  ConnectionManager.INSTANCE.RemotePlayerName,
					                  CONST.TwitterAppURL);
				}else{
					s = string.Format(Language.Get ("social_tw_post_msglost_mm"),
					                  GameManager.Instance.Player.Name,
					                  ConnectionManager.INSTANCE.RemotePlayerName,
					                  CONST.TwitterAppURL);
				}
			}




            RRPlugins.GetInstance().Twitter.PostStatusUpdate(s);
        }
        else
        {
            RRPlugins.GetInstance().Twitter.Login();
        }
    }

	/// <summary>
	/// Disabling all three buttons stops a second share from starting while one is in flight.
	/// </summary>
	void InActiveSocialBtns()
	{
		m_fbButton.controlIsEnabled = false;
		m_twButton.controlIsEnabled = false;
		m_emailButton.controlIsEnabled = false;
	}

	void ActiveSocialBtns()
	{
		m_fbButton.controlIsEnabled = true;
		m_twButton.controlIsEnabled = true;
		m_emailButton.controlIsEnabled = true;
	}

	/// <summary>
	/// Re-enables the share buttons after a Facebook login succeeds.
	/// </summary>
	void facebookLogin()
    {
		ActiveSocialBtns();
        Debug.Log("Successfully logged in to Facebook");
    }

	/// <summary>
	/// A failed login re-enables the buttons and offers a retry that calls OnFacebook again.
	/// </summary>
	void facebookLoginFailed( Prime31.P31Error error )
	{
		ActiveSocialBtns();
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnFacebook", null);
    }

	void facebokDialogCompleted()
	{
		Debug.Log("facebokDialogCompleted");
	}

	void facebookDialogDidntComplete()
	{
		Debug.Log("facebookDialogDidntComplete");
	}

    /// <summary>
    /// After reauthorization the post is sent at once.
    /// </summary>
    void reauthorizationSucceededEvent()
    {
		ActiveSocialBtns();
        Debug.Log("reauthorizationSucceededEvent");
        postFacebookMSG();
    }


    void reauthorizationFailedEvent( Prime31.P31Error error )
    {
		ActiveSocialBtns();
        Debug.Log( "reauthorizationFailedEvent: " + error );
    }

    /// <summary>
    /// Builds the Facebook text with the same rules as the Twitter text, then posts it with link
    /// and image; OnFBMessagePosted receives the result.
    /// </summary>
    void postFacebookMSG()
    {
		string[] nameArrray = TRACKS.GetTrackName(m_currentTrack, true).Split(',');
		
		string s = string.Format(Language.Get ("social_fb_post_msg"), GameManager.Instance.Player.Name, 
		                         SESSION.RECORD.TOTAL_SCORE, 
		                         nameArrray [0],
		                         CONST.FacebookAppURL);

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			if(SESSION.STAT.PLAYER_WON) {
				s = string.Format(Language.Get ("social_fb_post_msgwon_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.FacebookAppURL);
			}else{
				s = string.Format(Language.Get ("social_fb_post_msglost_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.FacebookAppURL);
			}
		}
		Prime31.Facebook.instance.postMessageWithLinkAndLinkToImage( s, CONST.FacebookAppURL, CONST.FB_URL_NAME, CONST.FB_IMAGE_URL, string.Empty, OnFBMessagePosted );
    }




    /// <summary>
    /// Runs on a successful Twitter login. It re-enables the buttons, rebuilds the status text with
    /// the rules used in OnTwitter and posts it.
    /// </summary>
    void twitterLogin(string username)
    {
		ActiveSocialBtns();
		Debug.Log("Successfully logged in to Twitter");

        string[] nameArrray = TRACKS.GetTrackName(m_currentTrack, true).Split(',');

		string s = string.Format(Language.Get("social_tw_post_msg"), GameManager.Instance.Player.Name, 
		                         SESSION.RECORD.TOTAL_SCORE, 
		                         nameArrray [0],
		                         CONST.TwitterAppURL);

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			if(SESSION.STAT.PLAYER_WON) {
				s = string.Format(Language.Get ("social_tw_post_msgwon_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.TwitterAppURL);
			}else{
				s = string.Format(Language.Get ("social_tw_post_msglost_mm"),
				                  GameManager.Instance.Player.Name,
				                  ConnectionManager.INSTANCE.RemotePlayerName,
				                  CONST.TwitterAppURL);
			}
		}


        RRPlugins.GetInstance().Twitter.PostStatusUpdate(s);
    }
    /// <summary>
    /// Calls twitterLogin after its own log line, so the buttons are re-enabled twice.
    /// </summary>
    void loginDidSucceedEvent(string username)
    {
		ActiveSocialBtns();
        Debug.Log("loginDidSucceedEvent.  username: " + username);
        twitterLogin(username);
    }

    /// <summary>
    /// A failed login offers a retry that calls OnTwitter again.
    /// </summary>
    void twitterLoginFailed(string error)
    {
		ActiveSocialBtns();
        Debug.Log("Twitter login failed: " + error);
		PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_problem"), Language.Get("text_login_fail"), this, "OnTwitter", null);
    }

    /// <summary>
    /// Runs after a successful tweet. It logs share analytics, then applies the reward rules of the
    /// Facebook path.
    /// </summary>
    void twitterPost(object result)
    {
		ActiveSocialBtns();

		Dictionary<string, string> twitterSharedParameters = new Dictionary<string, string>();
		twitterSharedParameters.Add(eLocalyticsKey.SocialShare.ToString(), eLocalyticsKey.TwitterShare.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Social_Share.ToString(), twitterSharedParameters);

		Dictionary<string, string> resultTwitterSharedParameters = new Dictionary<string, string>();
		resultTwitterSharedParameters.Add(eLocalyticsKey.TwitterShare.ToString(), "TwitterShare_Count");
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), resultTwitterSharedParameters);

        Debug.Log("Successfully posted to Twitter");
        int recalcReward = SCORE.GenerteRewardAmount(101);

        if (GAME_SETTINGS.SharePostReward + recalcReward > GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT)
        {
            recalcReward = SCORE.GenerteRewardAmount(50);
        }

        Debug.Log("GAME_SETTINGS.SharePostReward --> " + GAME_SETTINGS.SharePostReward + " reward: " + recalcReward);


        // Unlike the Facebook path this test uses <=, so a total exactly at the cap still grants
        // one more reward.
        if (GAME_SETTINGS.SharePostReward <= GAME_SETTINGS.MAX_SCORE_REWARD_AMOUNT)
        {
            m_userSharedTwitter = true;
            GAME_SETTINGS.SharePostReward += recalcReward;
            Debug.Log("reward: " + recalcReward);

            UpdateCashGain(recalcReward);
			ConfigProfile();
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_reward"), string.Format(Language.Get("record_share_reward_earn"),recalcReward), this);

			Dictionary<string, string> rewardParameters = new Dictionary<string, string>();
			rewardParameters.Add(eLocalyticsKey.Rewards.ToString(), recalcReward+"");
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Race_Results.ToString(), rewardParameters);
        }else{
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), Language.Get("TW_POST_DONE"), this);
        }
    }

    /// <summary>
    /// A failed post re-enables the buttons and shows a problem popup.
    /// </summary>
    void twitterPostFailed(string error)
    {
		ActiveSocialBtns();

        Debug.Log("Twitter post failed: " + error);
        PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_problem"), Language.Get("text_problem_sharing_post"), this); 
    }

	/// <summary>
	/// Chooses how the results appear. Non-practice with a valid session runs the animated
	/// count-up. Non-practice without one shows final values at once. Practice marks the session
	/// used, sets focus and offers an ad.
	/// </summary>
	void InitialSimulation()
	{
		GameObject go = null;
		// The popup layer starts hidden; UpdateUserRecord or UserCareerCongrats shows it later.
		m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

			// MEANS THERE WAS A REACE
		if(GameManager.Instance.PlayMode != ePlayMode.playmode_practice) {

            // IT WAS NOT TIME UP WITHOUT FINISHING
            if(SESSION.VALID) {
                // Input stays locked during the count-up; UpdateProfile unlocks it.
                UIManager.instance.LockInput();

                // UPDATE ACHIEVEMNT!
                if(GameManager.Instance.PlayMode == ePlayMode.playmode_career && !SESSION.IS_TIME_UP) {
                    // Achievements are updated only for a career race that did not end by time
                    // running out.
                    ACHIEVEMENT.UpdateAchievement(m_currentTrack, TRACKS.GetTrackAchievement(m_currentTrack));
                }

                StartCoroutine(CalculateTotal());

            }else {

                // No count-up here: totals and final bonus values are written at once. The penalty
                // shows with a minus sign unless it is zero.
                UpdateRecord();

                GameObject GO_RECORDS = prefabGO.transform.FindChild("UIRecordsPanel").gameObject;

                SpriteText st;
                SpriteText st2;

                st = GO_RECORDS.transform.FindChild ("2_TIME_BONUS/VALUE").gameObject.GetComponent<SpriteText>();
                st2 = GO_RECORDS.transform.FindChild ("3_DMG_PENALTY/VALUE").gameObject.GetComponent<SpriteText>();

                st.Text = SESSION.RECORD.TIME_BONUS.ToString("N0");
                st2.Text = Mathf.Abs(SESSION.RECORD.DMG_PENALTY).ToString("N0");

                if(Mathf.Abs(SESSION.RECORD.DMG_PENALTY) != 0) {
                    st2.Text = "-" + Mathf.Abs(SESSION.RECORD.DMG_PENALTY).ToString("N0");
                }

                if(RRInput.AnyActiveController()) {
                    FindNextNav();
                }
			}
		}else {
            // Clearing VALID makes the navigation buttons leave the screen straight away in
            // practice.
            SESSION.VALID = false;

            if(RRInput.AnyActiveController()) {
                FindNextNav();
            }

            ShowAd();
        }
	}

    /// <summary>
    /// Counts the time bonus and damage penalty up together, one step per frame wait, then shows
    /// the cash gain and schedules UpdateProfile.
    /// </summary>
    IEnumerator CalculateTotal()
    {
        int timeBonus = 0;

        int dmgPenalty = 0;

        GameObject GO_RECORDS = prefabGO.transform.FindChild("UIRecordsPanel").gameObject;

        SpriteText st;
		SpriteText st2;

		st = GO_RECORDS.transform.FindChild ("2_TIME_BONUS/VALUE").gameObject.GetComponent<SpriteText>();
		st2 = GO_RECORDS.transform.FindChild ("3_DMG_PENALTY/VALUE").gameObject.GetComponent<SpriteText>();

        rollongFX = UISoundController.GetInstance().PlayRollingSound();

        // The loop ends as soon as either counter passes its target. Example: bonus 250 and
        // penalty -120 give "100"/"-100", then "200"/"-120", and the loop stops. The lines after
        // it write the final "250".
        while(timeBonus <= SESSION.RECORD.TIME_BONUS && dmgPenalty <= Mathf.Abs(SESSION.RECORD.DMG_PENALTY) && keepRolling) {

            timeBonus += (int)rollingSpeed;
            dmgPenalty += (int)rollingSpeed;

            if(timeBonus <= SESSION.RECORD.TIME_BONUS)
            {
                st.Text = timeBonus.ToString("N0");
            }else{
                 st.Text = SESSION.RECORD.TIME_BONUS.ToString("N0");
            }
            // The penalty value may be stored negative, so its absolute value is the target and a
            // minus sign is added for display.
            if(dmgPenalty <= Mathf.Abs(SESSION.RECORD.DMG_PENALTY))
            {
                st2.Text = "-" + dmgPenalty.ToString("N0");
            }else{
                st2.Text = SESSION.RECORD.DMG_PENALTY.ToString("N0");
            }

			yield return new WaitForSeconds(1f / rollingSpeed);
        }

        Destroy(rollongFX);
        rollongFX = null;

		// Final values are written after the loop, so whichever counter stopped early still ends
		// exact. A zero penalty shows as "0" without a minus sign.
		st.Text = SESSION.RECORD.TIME_BONUS.ToString("N0");
		st2.Text = Mathf.Abs(SESSION.RECORD.DMG_PENALTY).ToString("N0");
		
		if(Mathf.Abs(SESSION.RECORD.DMG_PENALTY) != 0) {
			st2.Text = "-" + Mathf.Abs(SESSION.RECORD.DMG_PENALTY).ToString("N0");
		}

			// The cash gain label appears only outside versus play and only for a positive gain.
			if ( GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer && SESSION.RECORD.GAIN > 0 ) 
			{
			PlaySoundById( UISound.CASH_GAIN );

			m_addonText.Hide(false);



			m_addonText.Text = "+" + SESSION.RECORD.GAIN.ToString ("N0");
		}

		UpdateRecord ();

        UIManager.instance.LockInput();

        // UpdateProfile runs after three seconds unless a navigation button runs it sooner through
        // the SESSION.VALID check.
        Invoke("UpdateProfile", 3f);
    }

    /// <summary>
    /// Ends the result sequence. It marks the session used, unlocks input, credits the race gain,
    /// shows the medal or outcome popup and offers an ad.
    /// </summary>
    void UpdateProfile()
    {
        SESSION.VALID = false;

        UIManager.instance.UnlockInput(true);

        if (GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
        {
            m_addonText.Hide(true);

            if(GameManager.Instance.PlayMode!=ePlayMode.playmode_multiplayer) {
                // The gain is clamped between 0 and 6000 * MONEY_FACTOR. With a factor of 2, a
                // gain of 15000 adds 12000 and a negative gain adds nothing. Versus play adds no
                // money.
                GameManager.Instance.Player.Money += Mathf.Clamp(SESSION.RECORD.GAIN, 0, 6000 * GAME_SETTINGS.MONEY_FACTOR);
            }

            ConfigProfile();

        }

        UpdateUserRecord();

        ShowAd();
    }

    /// <summary>
    /// Shows "+amount" with a cash sound; the amount is added to money when HideCashGain runs three
    /// seconds later.
    /// </summary>
    void UpdateCashGain(int amount)
    {
		PlaySoundById (UISound.CASH_GAIN);

		m_cashGainAmount = amount;
	
		m_addonText.Hide (false);

		m_addonText.Text = "+" + m_cashGainAmount.ToString ("N0");
        
        Invoke("HideCashGain", 3f);
    }

    void HideCashGain()
    {
		m_addonText.Hide (true);

		// Share rewards are credited here, except in versus play.
		if (GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer) {
			GameManager.Instance.Player.Money += m_cashGainAmount;
		}

		ConfigProfile ();
    }

    /// <summary>
    /// Writes the total score, gain and career total rows; versus play shows N/A for gain and other
    /// modes prefix the gain with "$".
    /// </summary>
    void UpdateRecord()
    {
        GameObject go = prefabGO.transform.FindChild("UIRecordsPanel").gameObject;

		UpdateTextValue(go.transform.FindChild("4_TOTAL_SCORE").gameObject, Language.Get("record_total_score"), SESSION.RECORD.TOTAL_SCORE.ToString ("N0"), " " + Language.Get ("text_pts"));
			
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			UpdateTextValue (go.transform.FindChild ("5_GAIN").gameObject, Language.Get ("record_gain"), "N/A", string.Empty);
		} else {
			UpdateTextValue(go.transform.FindChild("5_GAIN").gameObject, Language.Get ("record_gain"),"$" + SESSION.RECORD.GAIN.ToString("N0"), Language.Get ("raceresultd_id_cash"));
		}
		UpdateTextValue (go.transform.FindChild ("6_CAREER").gameObject, Language.Get ("record_career_total"), SCORE.CareerTotal.ToString ("N0"), " " + Language.Get ("text_pts"));
    }

    /// <summary>
    /// Each row is a child with ATTRIB and VALUE labels and an optional VALUE_TEXT label; the last
    /// text is dropped when that child is missing.
    /// </summary>
    void UpdateTextValue(GameObject go, string attibText, string valueText, string text)
    {
        SpriteText st; 

        st = go.transform.FindChild ("ATTRIB").gameObject.GetComponent<SpriteText>();
        st.Text = attibText;

        st = go.transform.FindChild ("VALUE").gameObject.GetComponent<SpriteText>();
        st.Text = valueText;

        Transform t  = go.transform.FindChild ("VALUE_TEXT");

        if(t != null) {
            st = t.gameObject.GetComponent<SpriteText>();
            st.Text = text;
        }
    }

    /// <summary>
    /// Decides what the race earned. Career sets the medal and best score and opens the medal
    /// popup. Versus play shows won or lost on the popup layer. Tournament advances or retries
    /// through popups.
    /// </summary>
    void UpdateUserRecord()
    {
		UIButton btn = null;

        GameObject GO_MEDALS = m_popupLayer.transform.FindChild("UIMedals").gameObject;
        UIButton btn_popup = m_popupLayer.transform.FindChild("UIPopupPanel").gameObject.GetComponent<UIButton>();
        SpriteText titleText = m_popupLayer.transform.FindChild("UITextTitle").gameObject.GetComponent<SpriteText>();
		SpriteText bodyWinGoldText = m_popupLayer.transform.FindChild("UITextBodyWinGold").gameObject.GetComponent<SpriteText>();
		SpriteText bodyWinLostText = m_popupLayer.transform.FindChild("UITextBodyWinLost").gameObject.GetComponent<SpriteText>();
		UIButton btn_close = m_popupLayer.transform.FindChild("UICloseBtn").gameObject.GetComponent<UIButton>();
        btn_close.scriptWithMethodToInvoke = this;
		btn_close.touchScaleFactor = new Vector3(2f,2f,1f);

        btn_popup.scriptWithMethodToInvoke = this;

        if(GameManager.Instance.PlayMode == ePlayMode.playmode_career) {
            // Thresholds are checked from highest to lowest: gold also counts an event win, and a
            // score below bronze leaves the medal unchanged.
            if(SESSION.RECORD.TOTAL_SCORE >= CONST.BRONZE_CUP_PTS)
            {
                if(SESSION.RECORD.TOTAL_SCORE >= CONST.GOLDEN_CUP_PTS) {
                    m_currentMedal = eMedal.gold;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.gold);
                    SCORE.EventWon++;
                } else if(SESSION.RECORD.TOTAL_SCORE >= CONST.SILVER_CUP_PTS) {
                    m_currentMedal = eMedal.silver;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.silver);
                } else {
                    m_currentMedal = eMedal.bronze;
                    SCORE.SetMedalByTrack(m_currentTrack, eMedal.bronze);
                }      
            }

            // Every career result goes to SetBestScoreByTrack, medal or not.
            SCORE.SetBestScoreByTrack(m_currentTrack, SESSION.RECORD.TOTAL_SCORE);

            UserCareerCongrats();

        } else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {

			PlaySoundById(UISound.POPUP_APPEAR);
            // The whole layer is shown, then the gold text and every medal are hidden again, so
            // only the WON or LOST button below becomes visible.
            m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			bodyWinGoldText.SendMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
            GO_MEDALS.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);


            if(SESSION.STAT.PLAYER_WON) {
				bodyWinLostText.Text = Language.Get("text_you_won");
                titleText.Text = Language.Get("popup_congratulation_title");
				btn = GO_MEDALS.transform.FindChild("WON").gameObject.GetComponent<UIButton>();
                Dictionary<string, string> resultMultiplayerParameters = new Dictionary<string, string>();
                resultMultiplayerParameters.Add(eLocalyticsKey.MultiplayerResult.ToString(), "Won");
                RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), resultMultiplayerParameters);
			} else {
				bodyWinLostText.Text = Language.Get("text_you_lost");
                titleText.Text = Language.Get("popup_try_title");
				btn = GO_MEDALS.transform.FindChild("LOST").gameObject.GetComponent<UIButton>();
                Dictionary<string, string> resultMultiplayerParameters = new Dictionary<string, string>();
                resultMultiplayerParameters.Add(eLocalyticsKey.MultiplayerResult.ToString(), "Lost");
                RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Multiplayer.ToString(), resultMultiplayerParameters);
			}

			btn.Hide(false);
			btn.scriptWithMethodToInvoke = this;

			// Every way of closing the popup leads to OnQueuedPopupDone.
			btn_close.methodToInvoke = "OnQueuedPopupDone";
			btn_popup.methodToInvoke = "OnQueuedPopupDone";
			btn.methodToInvoke = "OnQueuedPopupDone";

			if(RRInput.AnyActiveController()) {
				SetNavBy(_popupCloseSerachGO);
			}

		}else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {

			PlaySoundById(UISound.POPUP_APPEAR);

			// A tie counts as a win.
			if(SESSION.RECORD.TOTAL_SCORE >= SESSION.STAT.OPPONENT_SCORE) {
				
				SESSION.STAT.TIMES_LOST = 0;
				CONST.AI_HAS_COSTUME = false;

				// Early stages announce the win with a PopUpController popup marked pending. From
				// stage 3 on, this screen's own popup layer is used and marked as local.
				if((int)GAME_SETTINGS.TOURNAMENT_STAGE < 3) {
					m_pendingPopup = true;
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_you_won"), 
					                                       string.Format(Language.Get ("text_torunament_win"),
					                                              (int)GAME_SETTINGS.TOURNAMENT_STAGE).ToUpper(),
					                                       this, "OnQueuedPopupDone", false);

				}else {
					m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
					bodyWinGoldText.BroadcastMessage("Hide",true, SendMessageOptions.DontRequireReceiver);
					GO_MEDALS.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

					titleText.Text = Language.Get("popup_congratulation_title");

					bodyWinLostText.Text = Language.Get("text_you_won");

					btn = GO_MEDALS.transform.FindChild("WON").gameObject.GetComponent<UIButton>();
					btn.Hide(false);
					btn.scriptWithMethodToInvoke = this;

					btn_close.methodToInvoke = "OnQueuedPopupDone";
					btn_popup.methodToInvoke = "OnQueuedPopupDone";
					btn.methodToInvoke = "OnQueuedPopupDone";

					localPopupIsActive = true;

					if(RRInput.AnyActiveController()) {
						SetNavBy(_popupCloseSerachGO);
					}
				}

				Dictionary<string, string> resultTournamentParameters = new Dictionary<string, string>();
				resultTournamentParameters.Add(eLocalyticsKey.TournamentResult.ToString(), "Won");
				RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Tournament.ToString(), resultTournamentParameters);

                // The stage advances on each win; OnContinue compares it with eTournamentStage.qty
                // to detect the end.
                GAME_SETTINGS.TOURNAMENT_STAGE = GAME_SETTINGS.TOURNAMENT_STAGE + 1;

			} else {
				// A loss counts up TIMES_LOST and offers a retry; OnTryAgain sets
				// m_battleModeTryAgain for the next OnContinue.
				m_pendingPopup = true;
                SESSION.STAT.TIMES_LOST++;

				Dictionary<string, string> resultTournamentParameters = new Dictionary<string, string>();
				resultTournamentParameters.Add(eLocalyticsKey.TournamentResult.ToString(), "Lost");
				RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Tournament.ToString(), resultTournamentParameters);

				PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_you_lost"), Language.Get ("text_tournament_lost"), this, "OnTryAgain");
			}
		}
    }

	/// <summary>
	/// Career popups lead into the unlock flow; every other mode goes straight to
	/// OnQueuedPopupDone.
	/// </summary>
	void OnPopupClose()
	{
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_career) {
			UnlockCareerItem();
		}else{
			OnQueuedPopupDone();
		}
	}

	void OnTryAgain()
	{
		m_pendingPopup = false;

		PlaySoundById(UISound.SELECTION_SOUND);

		m_battleModeTryAgain = true;
	}

	/// <summary>
	/// Declining the retry only clears the pending flag.
	/// </summary>
	void OnNotTryAgain()
	{

        m_pendingPopup = false;
	}

	void OnExitTournamnet()
	{
		StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
	}

    /// <summary>
    /// Shows the career medal popup. With no medal it skips the popup and runs UnlockCareerItem at
    /// once, so track unlocks and queued popups still happen.
    /// </summary>
    void UserCareerCongrats()
    {
        if(m_currentMedal == eMedal.none) {

			if(RRInput.AnyActiveController()) {
				FindNextNav();
			}

            UnlockCareerItem();

            return;
        }

        // The whole layer is shown first, then the lost text and all medals are hidden, leaving
        // the gold body text and one medal.
        m_popupLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

		UIButton btn = null;
        SpriteText titleText = m_popupLayer.transform.FindChild("UITextTitle").gameObject.GetComponent<SpriteText>();
        SpriteText bodyWinGoldText = m_popupLayer.transform.FindChild("UITextBodyWinGold").gameObject.GetComponent<SpriteText>();
		SpriteText bodyWinLostText = m_popupLayer.transform.FindChild("UITextBodyWinLost").gameObject.GetComponent<SpriteText>();

		UIButton btn_close = m_popupLayer.transform.FindChild("UICloseBtn").gameObject.GetComponent<UIButton>();
		btn_close.touchScaleFactor = new Vector3(2f,2f,1f);
        btn_close.scriptWithMethodToInvoke = this;
        UIButton btn_popup = m_popupLayer.transform.FindChild("UIPopupPanel").gameObject.GetComponent<UIButton>();
        btn_popup.scriptWithMethodToInvoke = this;
        bodyWinLostText.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        titleText.Text = Language.Get("text_congrats");

        GameObject GO_MEDALS = m_popupLayer.transform.FindChild("UIMedals").gameObject;
        GO_MEDALS.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

        switch(m_currentMedal)
        {
        case eMedal.gold :
			bodyWinGoldText.Text = Language.Get("text_you_won_gold");
                // The medal child is found by the enum name in capitals, so eMedal.gold looks for
                // "GOLD".
                btn = GO_MEDALS.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                break;
        case eMedal.silver :
			bodyWinGoldText.Text = Language.Get("text_you_won_silver");
			btn = GO_MEDALS.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                break;
        case eMedal.bronze :
			bodyWinGoldText.Text = Language.Get("text_you_won_bronze");
			btn = GO_MEDALS.transform.FindChild(m_currentMedal.ToString().ToUpper()).gameObject.GetComponent<UIButton>();
                break;
        }

        // Every close path of the medal popup leads to UnlockCareerItem.
        btn.Hide(false);
		btn.scriptWithMethodToInvoke = this;
        btn_close.methodToInvoke = "UnlockCareerItem";
        btn_popup.methodToInvoke = "UnlockCareerItem";
	
	
		btn.methodToInvoke = "UnlockCareerItem";

		localPopupIsActive = true;

		if(RRInput.AnyActiveController()) {
			SetNavBy(_popupCloseSerachGO);
		}
    }

    /// <summary>
    /// Unlocks the lowest stage of this upgrade that is still locked, checking stages 2, 3 and 4 in
    /// turn, and queues a popup naming its category. Nothing happens when no stage is locked or
    /// when the category count equals 63.
    /// </summary>
    void UpgradeUnlock(eUpgrade upgrade)
    {
        eUpgradeStage us = eUpgradeStage.None;
        eUpgradeCategory uc = UPGRADES.GetUpgradeCategory(upgrade);
        bool locked = false;

        if(UNLOCKING.IsLocked(upgrade, eUpgradeStage.Stage2)) {
            locked = true;
            us = eUpgradeStage.Stage2;
        }else if(UNLOCKING.IsLocked(upgrade, eUpgradeStage.Stage3)) {
            locked = true;
            us = eUpgradeStage.Stage3;
        }else if(UNLOCKING.IsLocked(upgrade, eUpgradeStage.Stage4)) {
            locked = true;
            us = eUpgradeStage.Stage4;
        }

        int currentUpgradeCategoryCount = GameManager.Instance.Player.GetUnlockAllCount(uc);
        bool isAllUnlockedPurchased = false;

        if(currentUpgradeCategoryCount == 63) {
            isAllUnlockedPurchased = true;
            print("All Car's upgrade Unlocked by purchase!!");
        }

        if(locked && !isAllUnlockedPurchased) {
            UNLOCKING.UnlockUpgrade(upgrade, us);

            switch(uc) {

            case eUpgradeCategory.Performance:
                PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_performance"));
                break;

            case eUpgradeCategory.DriveTrain:
                PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_drivetrain"));
                break;

            case eUpgradeCategory.Handling:
                PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("text_congrats_handling"));
            break;
            }

        }
    }

    /// <summary>
    /// Grants the unlocks earned on this track. It closes the medal popup, applies upgrade unlocks
    /// by medal, may unlock the next track and the car with index 20, shows the queued popups and
    /// logs the medal.
    /// </summary>
    void UnlockCareerItem()
   {
    	int index = m_trackIndex;

		int nextTrackIndex = index;

		int achievementCount = ACHIEVEMENT.GetAchievementCount(m_currentTrack);

        localPopupIsActive = false;

		PlaySoundById( UISound.OVERLAY_CLOSE );

        m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        
		// Columns 0, 1 and 2 of UPGRADE_UNLOCK belong to gold, silver and bronze. A medal also
		// grants the lower ones, and each track flag keeps a grant to once. Example: bronze before
		// and gold now grants columns 0 and 1 only.
		switch(m_currentMedal)
		{
		case eMedal.gold :
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.gold) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][0]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.gold);
			}
            
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.silver) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][1]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver);
			}
            
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.bronze) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][2]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
			}
			break;
		case eMedal.silver :
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.silver) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][1]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.silver);
			}
            
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.bronze) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][2]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
			}
			break;
		case eMedal.bronze :
			if (SCORE.GetUpgradeUnlockByTrack(m_currentTrack, eMedal.bronze) == 0)
			{
				UpgradeUnlock (UNLOCKING.UPGRADE_UNLOCK[index][2]);
				SCORE.SetUpgradeUnlockByTrack (m_currentTrack, eMedal.bronze);
			}
			break;
		}

        // The next track unlocks only when one exists, it is unlockable and still locked, and this
        // track has at least four achievements.
        if(index < TRACKS.GetNbTracks() - 1 && TRACKS.IsUnlockable(index + 1) && achievementCount >= 4 && TRACKS.IsTrackLocked(index+1) ) {
            
        	bool showUnlockTrack = true;

			// In the lite app, index 2 still unlocks the next track, but no unlocked index is
			// stored and no popup is queued.
			if ((CONST.APP_TYPE == eAppType.lite) && (index == 2)) {
				//final track validation for non full version games
				showUnlockTrack = false;
			}

			nextTrackIndex = index + 1;

			TRACKS.UnlockTrack(nextTrackIndex);

			if(showUnlockTrack) {
				TRACKS.SetUnlockedTrackIndex(nextTrackIndex);
				PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), "\n" + Language.Get("unlock_track_text"));
            }
        }

		bool unlockSecretCar = true;

		// The car unlocks only when every track, in unlock order, holds gold; the loop stops at
		// the first track without gold.
		for(int i = 0; i <  TRACKS.GetNbTracks(); ++i)
        {
			eTrack trackType = TRACKS.GetTrackUnlockOrder(i);

            if(SCORE.GetMedalByTrack(trackType) != eMedal.gold)
            {
				unlockSecretCar = false;
                break;
            }
        }
        

        if(unlockSecretCar && CAR_SPECS.IsCarLocked(20))
        {
			CAR_SPECS.UnlockCar(20);
            PopUpController.INSTANCE.AddQueuedInfoPopup(Language.Get("unlocked_title_text"), Language.Get("unlock_secret_car_text"));
        }

		// The queued unlock popups are shown one after another, and OnQueuedPopupDone runs after
		// the last.
		PopUpController.INSTANCE.ShowQueuedPopup (this, "OnQueuedPopupDone");

		Dictionary<string, string> trackResultParameters = new Dictionary<string, string>();
		trackResultParameters.Add(eLocalyticsKey.TrackAchievedMedal.ToString(), m_currentMedal+""); 
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.TRACK_ANALYTICS_KEY[m_currentTrack], trackResultParameters);
    }
	
	/// <summary>
	/// Runs when the result popups are done. Versus play only closes the layer and restores focus.
	/// Tournament closes the layer and then goes on like career to leaderboard submission.
	/// </summary>
	void OnQueuedPopupDone()
	{
		localPopupIsActive = false;

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {
			m_pendingPopup = false;
			
			PlaySoundById(UISound.OVERLAY_CLOSE);
			
			m_lastSelectedNav = null;
			OnPopupDone();

			m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

		}

		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			
			PlaySoundById(UISound.OVERLAY_CLOSE);
			
			m_popupLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			OnPopupDone();
			return;
		}
		
		// With auto-submit on, a player without an updated name is asked for one first. Without
		// auto-submit the player is asked whether to enable it.
		m_pendingPopup = false;
		
		// IF IS IN AUTO MODE AND PLAYER'S NAME IS EMPTY, REQUEST PLAYER'S NAME
		if(GAME_SETTINGS.LBAutoMode == eActiveState.enabled) {


            if(!GameManager.Instance.Player.IsUpdatedName) {
				OnCreateProfile();
			}else{
                m_lastSelectedNav = null;
                OnPopupDone();

				SyncRaceResult();
			}
        }else{ 

			m_pendingPopup = true;
			PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_leaderboards"), 
			                                        Language.Get("text_auto_submit_score"), 
			                                        this, "OnAutoSubmitYes", "OnAutoSubmitCancel");
		}
	}

	/// <summary>
	/// Turns auto-submit on in GAME_SETTINGS, so later results skip the question, then submits or
	/// asks for a name first.
	/// </summary>
	void OnAutoSubmitYes()
	{
		m_pendingPopup = false;

		PlaySoundById(UISound.ACCEPT_SOUND);
		
		GAME_SETTINGS.LBAutoMode = eActiveState.enabled;
		
		if(!GameManager.Instance.Player.IsUpdatedName) {
			OnCreateProfile();
		}else{
			SyncRaceResult();
		}
	}

	/// <summary>
	/// Declining only clears state; nothing is submitted.
	/// </summary>
	void OnAutoSubmitCancel()
	{
		m_pendingPopup = false;

		m_lastSelectedNav = null;

        Debug.Log("---->OnAutoSubmitCancel");
    }

	/// <summary>
	/// Opens the name dialog limited to 12 characters; confirm and cancel call OnNameEditConfirm
	/// and OnNameEditCancel by name.
	/// </summary>
	void OnCreateProfile()
	{
		localPopupIsActive = true;

		m_inputController.descText = Language.Get("profile_enter_name");
		m_inputController.titleText = Language.Get("text_submit_score");
		m_inputController.defaultText = string.Empty;
		m_inputController.scriptToInvoke = this;
		m_inputController.cancelMethod = "OnNameEditCancel";
		m_inputController.confirmMethod = "OnNameEditConfirm";
		m_inputController.characterLimit = 12;
		m_inputController.anchor = SpriteText.Anchor_Pos.Middle_Center;
		m_inputController.ShowInputHandler( Language.Get("cancel"), Language.Get("text_submit"));
	}

	/// <summary>
	/// Cancelling the name also turns auto-submit off, so the next result asks again.
	/// </summary>
	void OnNameEditCancel()
	{
		GAME_SETTINGS.LBAutoMode = eActiveState.disabled;

		m_pendingPopup = false;

		localPopupIsActive = false;
	}

	/// <summary>
	/// Cleans the name with GameUtil.ValidateName. A non-empty name that passes the profile check
	/// in upper case without surrounding spaces is saved, and the result is synced.
	/// </summary>
	void OnNameEditConfirm(string name)
	{
		m_pendingPopup = false;

		name = GameUtil.ValidateName (name);

		if((!string.IsNullOrEmpty(name)) && PlayerProfile.IsValidPlayerName(name.Trim().ToUpper())) {
			
			GameManager.Instance.Player.Name = name;

			ConfigProfile();

			SyncRaceResult();
		}else {

			// An invalid name shows a warning whose close reopens the dialog, so the loop ends
			// only on a valid name or on cancel.
			m_pendingPopup = true;

			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("profile_name_title"), Language.Get("text_not_valid_name"), this, "OnWrongNameEnterClose");
		}

		localPopupIsActive = false;
	}
	
	void OnWrongNameEnterClose()
	{
		OnCreateProfile();
	}
	
	void OnNoProfile()
	{
		SyncRaceResult();
	}

    /// <summary>
    /// Saves and submits the result. Career and tournament save the local score, post the track
    /// score when it is valid and the device is online, and report three scores to the game network
    /// when signed in. Versus play posts career data. Practice submits nothing.
    /// </summary>
    void SyncRaceResult()
    {
        // The server post uses the index plus one, so track index 0 is posted as track 1.
        if(GameManager.Instance.PlayMode == ePlayMode.playmode_career) {

            // SAVE LOCAL SCORE
            SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, true);

            // FIRST OF SERVER SYNC
            if(SCORE.IsValidScore) {

                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    string postData = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
                
					// SERVER UPDATES
                    ServerManager.INSTANCE.UpdateLeaderBoard(postData, null);

				}
            }else{
                Debug.Log("Invalid score!");
            }
        
            string skillPlayStationAchivmentId="YOUR_BEST_COMBO_LEADERBOARD_ID";
        	string skillPlayStationLBbId="YOUR_CAREER_LEADERBOARD_ID";
        
            if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
            {
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.RECORD.TOTAL_SCORE, UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(m_trackIndex)]);
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.STAT.BEST_COMBO, skillPlayStationAchivmentId);
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SCORE.CareerTotal, skillPlayStationLBbId);
            }

        } else if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament) {

			// SAVE LOCAL SCORE
			SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, true);

			// FIRST OF SERVER SYNC
			if(SCORE.IsValidScore) {
				
				if (Application.internetReachability != NetworkReachability.NotReachable) {
					string postData = SCORE.FormattedPostDataForTrack(GameManager.Instance.Player.Name, m_trackIndex + 1);
					ServerManager.INSTANCE.UpdateLeaderBoard(postData, null);
				}

			}else {
				Debug.Log("Invalid Score!");
			}
			
			string skillPlayStationAchivmentId="YOUR_BEST_COMBO_LEADERBOARD_ID";
			string skillPlayStationLBbId="YOUR_CAREER_LEADERBOARD_ID";
			
            if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
            {
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.RECORD.TOTAL_SCORE, UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(m_trackIndex)]);
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SESSION.STAT.BEST_COMBO, skillPlayStationAchivmentId);
                RRPlugins.GetInstance().GameNetwork.ReportLeaderboardScore(SCORE.CareerTotal, skillPlayStationLBbId);
            }
            
        } else if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {

            // Versus play saves with false as the last argument and posts career data instead of
            // track data.
            SCORE.SaveLocalScore(GameManager.Instance.Player.Name, m_trackIndex, false);

            if (Application.internetReachability != NetworkReachability.NotReachable) { 

                string postData = SCORE.FormattedPostDataForCareer(GameManager.Instance.Player.Name);
                ServerManager.INSTANCE.UpdateLeaderBoard(postData, null);
            }
        }
    }

	void playerFailedToAuthenticate( string error )
	{
	}

	/// <summary>
	/// On resume the input lock is cleared, so input still works after the app was paused during an
	/// ad or a locked sequence.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (!pause) {
			UIManager.instance.ClearInputLock();
		}
	}

	/// <summary>
	/// Only the lite app offers ads. A loaded rewarded video is offered with a yes/no popup;
	/// otherwise a full-screen ad is shown directly.
	/// </summary>
	void ShowAd() {
		if(CONST.APP_TYPE==eAppType.lite) {
			if(RRPlugins.GetInstance().MediationController.IsImplemented() && RRPlugins.GetInstance().MediationController.IsVideoAdLoaded()) {

				PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("reward_popup_sessionresults_title"), 
				                                        string.Format(Language.Get("reward_popup_sessionresults_desc"), RRMediationController.INSTANCE.RewardAmount),
				                                        this, "OnShowVideoAd", "OnDontShowVideoAd");

			}else{
				OnDontShowVideoAd();
			}
		}
	}

	/// <summary>
	/// Music is paused for the video; the reward, cancel and fail handlers resume it.
	/// </summary>
	void OnShowVideoAd() {
		if(RRMediation.RRMediationController.IsVaild()) {
			RRPlugins.GetInstance().MediationController.CloseBannerAd();
			UISoundController.GetInstance().PauseMusic();
			RRMediationController.INSTANCE.ShowVideoAd();
		}
	}

	void OnDontShowVideoAd() {
		if(RRMediation.RRMediationController.IsVaild()) {
			RRPlugins.GetInstance().MediationController.CloseBannerAd();
			// Falls back to the medium full-screen ad when no full-screen ad could be shown.
			bool isFullScrennLoaded = RRMediationController.INSTANCE.ShowFullScreenAd();
			if(!isFullScrennLoaded) {
				RRMediationController.INSTANCE.ShowFullScreenMediumAd();
			}
		}
	}

	/// <summary>
	/// Credits the video reward to money at once, with no three-second delay, refreshes the profile
	/// and confirms with a popup.
	/// </summary>
	protected void HandleUserReward(int reward) {
		UISoundController.GetInstance().ResumeMusic();

		Debug.Log("Received reward of " + reward);
		GameManager.Instance.Player.Money += reward;
		ConfigProfile();
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), string.Format ( Language.Get("text_cash_added"), reward.ToString("N0")), null, null);
	}
}
