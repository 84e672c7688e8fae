/*
 * Drives the track selection screen: Initialize finds the prefab layers, wires button callbacks
 * and the gamepad navigation graph, then InitialSimulation picks the starting track and
 * SyncWithTrack redraws everything for it. The selection is kept both as an index in unlock order
 * (m_trackIndex) and as the track that index maps to (m_currentTrack). Arrow buttons, swipes and
 * navigation change the index, and each change ends in SyncWithTrack. Two local popups,
 * achievements and medal point requirements, are tracked by flags that OnBack, Update and
 * OnGamePadOpen check, while PopUpController handles shared popups. Purchases, shop trips and
 * rewarded ads change player money, and two static fields carry the selection across a visit to
 * the shop.
 */
using UnityEngine;
using System.Collections.Generic;

using RRMediation;
using RRPlugin;

public class RRTrackSelectionController : UIBase
{
	GameObject m_commonLayer;
	GameObject m_courseLayer;
	GameObject m_pointReqPop;
	GameObject m_uiInfoLayer;
	GameObject m_buttonLayer;
	GameObject m_achievementLayer;
	GameObject m_levelLocked;
	
	int m_totalTrack;
	/// <summary>
	/// Position in the unlock order, not a track id; TRACKS.GetTrackUnlockOrder turns it into
	/// m_currentTrack, so the two must be updated together.
	/// </summary>
	int m_trackIndex;
	
	/// <summary>
	/// Cached per selection by SyncWithTrack, together with the spec, difficulty spec, achievement
	/// data and medal below; handlers such as OnContinue and OnAchievement read these caches
	/// instead of querying TRACKS again.
	/// </summary>
	eTrack m_currentTrack;
	sTrackSpec m_trackSpec;
	sTrackAchievementData m_trackAchievement;
	sTrackDiffSpec m_trackDiffSpec;
	eMedal m_medal;
	eGameDifficulty m_currentDifficulty;
	
	/// <summary>
	/// Set by SyncWithTrack; decides whether Continue or Purchase is shown and whether OnContinue
	/// may start the race.
	/// </summary>
	bool m_isLocked;
	/// <summary>
	/// These two flags block swipes in Update and make OnBack close the matching popup instead of
	/// leaving the screen.
	/// </summary>
	bool m_isRequirementPopupActive;
	bool m_isAchievementPopupActive;
	
	UIButton m_continueBTN;
	UIButton m_purchaseBTN;
	/// <summary>
	/// Static so the values outlive the scene change to the shop; OnGetCash sets them and
	/// InitialSimulation consumes and clears hasSelection on the next visit.
	/// </summary>
	static bool hasSelection = false;
	static int lastTrackIndex;
	/// <summary>
	/// Index into m_litePracticeTracks; it starts at 0, whose entry 12 equals the practice starting
	/// index m_totalTrack - 1 = 13 - 1, so the first arrow press moves from the track shown at
	/// start.
	/// </summary>
	int m_practiceIndex; // only used by practice mode
	
	SpriteText m_bestTitle;
	UIStateToggleBtn m_medaleTOGGLE;
	SpriteText m_detailTitle;
	GameObject m_lengthGO;
	GameObject m_numOfCurveGO;
	GameObject m_difficultyGO;
	GameObject m_timeOfDryGO;
	GameObject m_altitudeGO;
	GameObject m_lockedGO;
	GameObject m_unLockedGO;
	
	// navigation
	GameObject m_requestSerachGo;
	/// <summary>
	/// Close buttons of the two local popups; they become the navigation focus when a popup opens.
	/// </summary>
	GameObject m_achievementSearchGo;
	/// <summary>
	/// True while either local popup is open; OnGamePadOpen then restores focus to m_lastSelectedGo
	/// instead of the screen's default.
	/// </summary>
	bool localPopupIsActive = false;
	GameObject m_lastSelectedGo;
	
	// swipe
	bool swipeInitialized = false;
	/// <summary>
	/// Screen rects built once in LateUpdate; until then swipeInitialized stays false and Update
	/// ignores touches.
	/// </summary>
	Rect m_swipeZone, m_leftBtnRect,m_rightBtnRect;
	UIButton m_leftBtn, m_rightBtn;
	float xOffSet = 20f;
	float simulationTime = 1f;
	
	/// <summary>
	/// Track indices visited in lite practice mode, in arrow order; the arrow handlers step through
	/// this table with m_practiceIndex modulo 4.
	/// </summary>
	int [] m_litePracticeTracks = 
	{
		12,0,1,2
	};
	
	public override void Awake()
	{
		// The prefab name must be set before base.Awake runs.
		prefabName = "SELECT_COURSE";
		base.Awake();
	}
	
	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		UISoundController.GetInstance().PlayUIMusic();
	}
	
	public override void Initialize ()
	{
		Debug.Log("override -> Initialize");
		base.Initialize ();
		// The paths are fixed prefab names; a renamed child makes FindChild return null and the
		// .gameObject access throw here.
		m_commonLayer = prefabGO.transform.FindChild("UICommonLayer").gameObject;
		m_courseLayer = prefabGO.transform.FindChild("UISelectCourseLayer").gameObject;
		m_pointReqPop = prefabGO.transform.FindChild("UIPointReqLayer").gameObject;
		m_uiInfoLayer = prefabGO.transform.FindChild("UIInfoLayer").gameObject;
		m_buttonLayer = prefabGO.transform.FindChild("UIButtonLayer").gameObject;
		m_achievementLayer = prefabGO.transform.FindChild("UIAchievementLayer").gameObject;
		m_levelLocked = prefabGO.transform.FindChild("UICommonLayer/UILevelLocaked").gameObject;
		
		// Config steps run before InitialSimulation because SyncWithTrack writes into the text,
		// button and info objects cached here.
		ConfigProfile();
		ConfigButtons();
		ConfigInfoLayer();
		ConfigMisc();
		
		// unlocked just purchased track
		if(TRACKS.HasAnyUnlockedTrack())
		{
			// Must precede InitialSimulation, which reads TRACKS.GetCurrentTrackIndex when no shop
			// selection is pending, so a just unlocked track becomes the start selection.
			TRACKS.SetCurrentTrackIndex(TRACKS.GetUnlockedTrackIndex());
			TRACKS.CleanUnlockedTrackIndex();
		}

		InitialSimulation();

		// ShowTrackTip is set to 1 before the popup appears, so the tip is shown only on the first
		// visit; OnPopupDone restores navigation when it closes.
		if(GAME_SETTINGS.ShowTrackTip == 0)
		{
			// disable all nav buttons
			ItemDeselect();
			// Flag the tip
			GAME_SETTINGS.ShowTrackTip = 1;
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("text_unlock_track_tip"),this,"OnPopupDone", false);
		}

	}

	/// <summary>
	/// Callback named in the tip popup; ItemDeselect cleared the focus, so with a controller
	/// FindNextNav has to pick one again.
	/// </summary>
	void OnPopupDone()
	{
		// Restore the gamepad nav if the user was on xperia
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	void ConfigProfile()
	{
		GameObject go = null;
		SpriteText st = null;
		go = m_commonLayer.transform.FindChild("UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		st = go.GetComponent<SpriteText>();
		// "N0" formats with group separators and no decimals, e.g. 12345 shows as 12,345 under an
		// English culture.
		st.Text = GameManager.Instance.Player.Money.ToString("N0");
		go = m_commonLayer.transform.FindChild("UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		st = go.GetComponent<SpriteText>();
		st.Text = GameManager.Instance.Player.Name;
	}
	
	void ConfigButtons()
	{
		GameObject go = null;
		UIButton btn = null;
		
		go = m_buttonLayer.transform.FindChild("UIAchievementsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnAchievement";
		// Practice mode hides the achievement, leaderboard and medal buttons; they still appear as
		// targets in the navigation lists below.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			btn.Hide(true);
		}
		GameObject achBtn = go;
		
		go = m_buttonLayer.transform.FindChild("UILeaderboardsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnLeaderBoard";
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			btn.Hide(true);
		}
		GameObject lbBtn = go;
		
		go = m_buttonLayer.transform.FindChild("UIMedalsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnMedale";
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			btn.Hide(true);
		}
		GameObject mdBtn = go;
		
		go = m_buttonLayer.transform.FindChild("UIMainLeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPrevSelection";
		// A touch scale factor of 3 in x and y enlarges the arrows' touch response; LateUpdate
		// also keeps a rect around each arrow so swipes starting on them are not taken as presses.
		btn.touchScaleFactor = new Vector3(3.0f,3.0f,1.0f);
		m_leftBtn = btn;
		GameObject leftArrow = go;
		
		go = m_buttonLayer.transform.FindChild("UIMainRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnNextSelection";
		btn.touchScaleFactor = new Vector3(3.0f,3.0f,1.0f);
		m_rightBtn = btn;
		GameObject rightArrow = go;

		go = m_uiInfoLayer.transform.FindChild("UIBestResult/UNLOCKED/UIRequirementsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnRequirement";
		GameObject reqBtn = go;
		
		go = m_uiInfoLayer.transform.FindChild("UIBestResult/LOCKED/UIGetCashBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnGetCash";
		GameObject cashBtn = go;
		
		go = m_commonLayer.transform.FindChild("UIBotBar/UILeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		GameObject backBtn = go;
		
		go = m_commonLayer.transform.FindChild("UIBotBar/UIRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		m_continueBTN = btn;
		GameObject startBtn = go;
		
		go = m_commonLayer.transform.FindChild("UIBotBar/UIPurchaseBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPurchase";
		m_purchaseBTN = btn;
		GameObject purchaseBtn = go;
		
		//EXP
		go = m_buttonLayer.transform.FindChild("UIFreeExpBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnFreeEXP";
		// The free EXP slot stays visible only when a mediation controller is implemented and
		// reports reward support; otherwise it is deactivated.
		if(RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			if(!RRMediationController.INSTANCE.HasRewardSupport())
			{
				go.SetActive(false);
			}
		}
		else
		{
			go.SetActive(false);
		}
		GameObject freeEXPSlot = go;
		
		// Each call registers a control with four neighbour lists and a callback name matching the
		// handler already wired to that button, so gamepad or keyboard selection reaches the same
		// methods as touch.
		AddNavButton(startBtn, new GameObject[]{backBtn},null,	new GameObject[]{reqBtn, cashBtn, rightArrow}, null, "OnContinue",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(purchaseBtn, new GameObject[]{backBtn},null,	new GameObject[]{reqBtn, cashBtn, rightArrow}, null, "OnPurchase",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(backBtn, null,new GameObject[]{startBtn,purchaseBtn},new GameObject[]{leftArrow}, null, "OnBack",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(leftArrow,null,new GameObject[]{rightArrow},new GameObject[]{achBtn},new GameObject[]{backBtn,},"OnPrevSelection",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(rightArrow,new GameObject[]{leftArrow},null,new GameObject[]{achBtn},new GameObject[]{freeEXPSlot, reqBtn, cashBtn, startBtn, purchaseBtn},"OnNextSelection",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(reqBtn, new GameObject[]{freeEXPSlot},null,new GameObject[]{rightArrow},new GameObject[]{startBtn, purchaseBtn},"OnRequirement",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(cashBtn, null,null,new GameObject[]{rightArrow},new GameObject[]{purchaseBtn, startBtn},"OnGetCash",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(achBtn, null,new GameObject[]{mdBtn},null,new GameObject[]{rightArrow},"OnAchievement",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(mdBtn,new GameObject[]{achBtn},new GameObject[]{lbBtn},null,new GameObject[]{rightArrow},"OnMedale",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(lbBtn,new GameObject[]{mdBtn},null,null,new GameObject[]{rightArrow},"OnLeaderBoard",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
		AddNavButton(freeEXPSlot, null,new GameObject[]{reqBtn},new GameObject[]{rightArrow},new GameObject[]{startBtn},"OnFreeEXP",NavigationAction.HighLightItem,NavigationAction.HighLightItem);
	}

	void ConfigInfoLayer()
	{
		GameObject go = null;
		
		go = m_uiInfoLayer.transform.FindChild("UIBestResult/UNLOCKED/UI_MEDAL/UIMedals").gameObject;
		m_medaleTOGGLE = go.GetComponent<UIStateToggleBtn>();
		
		go = m_uiInfoLayer.transform.FindChild("UIBestResult/UITitleText").gameObject;
		m_bestTitle = go.GetComponent<SpriteText>();
		
		go = m_uiInfoLayer.transform.FindChild("UIDetails/UITitleText").gameObject;
		m_detailTitle = go.GetComponent<SpriteText>();
		m_detailTitle.Text = Language.Get("selectcourse_details").ToUpper();
		
		m_lockedGO = m_uiInfoLayer.transform.FindChild("UIBestResult/LOCKED").gameObject;
		m_unLockedGO = m_uiInfoLayer.transform.FindChild("UIBestResult/UNLOCKED").gameObject;		
		
		m_lengthGO = m_uiInfoLayer.transform.FindChild("UIDetails/UITextLayer/1_LENGTH").gameObject;
		m_numOfCurveGO = m_uiInfoLayer.transform.FindChild("UIDetails/UITextLayer/2_NUMBER_OF").gameObject;
		m_difficultyGO = m_uiInfoLayer.transform.FindChild("UIDetails/UITextLayer/3_DIFFICULTY").gameObject;
		m_timeOfDryGO = m_uiInfoLayer.transform.FindChild("UIDetails/UITextLayer/4_DRY_TIME").gameObject;
		m_altitudeGO = m_uiInfoLayer.transform.FindChild("UIDetails/UITextLayer/5_ALTITUDE").gameObject;
	}
	
	void ConfigMisc()
	{
		GameObject go = null;
		UIButton btn = null;

		// Each popup gets a close button and also a button on the whole layer with the same
		// handler, so a tap anywhere on the popup closes it.
		go = m_achievementLayer.transform.FindChild("UICloseBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnAchievementClose";
		btn.touchScaleFactor = new Vector3(2.0f,2.0f,1.0f);
		GameObject achCloseBtn = go;
		// Kept as the focus target that OnAchievement pushes when the popup opens.
		m_achievementSearchGo = go;
		
		btn = m_achievementLayer.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnAchievementClose";
		
		go = m_pointReqPop.transform.FindChild("UICloseBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnpointReqClose";
		btn.touchScaleFactor = new Vector3(2.0f,2.0f,1.0f);
		GameObject reqCloseBtn = go;
		m_requestSerachGo = go;
		
		btn = m_pointReqPop.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnpointReqClose";
		
		// The close buttons have no neighbours, so while a popup holds focus navigation cannot
		// leave it.
		AddNavButton(achCloseBtn,null,null,null, null, "OnAchievementClose");
		AddNavButton(reqCloseBtn,null,null,null, null, "OnpointReqClose");
	}
	
	/// <summary>
	/// Handles the cancel and device back inputs as well as the back button, closing the top-most
	/// thing first: a shared popup, then the requirement popup, then the achievement popup, and
	/// only then leaving for vehicle selection.
	/// </summary>
	void OnBack()
	{
		// Added due to nav triggering events that should not be possible
		if(PopUpController.INSTANCE.IsPopupActive(false))
		{
			// Info popups are closed through OnDone so their done callback runs; other popup types
			// are cancelled.
			if(PopUpController.INSTANCE.currentPopUp != PopupType.PopUpInfo)
			{
				PopUpController.INSTANCE.OnCancel();
			}
			else
			{
				PopUpController.INSTANCE.OnDone();
			}
		}
		else if(m_isRequirementPopupActive)
		{
			OnpointReqClose();
		}
		else if(m_isAchievementPopupActive)
		{
			OnAchievementClose();
		}
		else if(!PopUpController.INSTANCE.IsPopupActive(false) && !localPopupIsActive)
		{
			PlaySoundById(UISound.BACK_SOUND);
			StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
		}
		// Important! Don't allow selection if Popup is active!
		else
		{
			// Reached only when localPopupIsActive is set without either popup flag; the locked
			// sound signals that back is refused.
			PlaySoundById(UISound.LOCKED_UPGRADE);
		}
		
	}
	
	void OnContinue()
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		// On a locked track only the sound plays; purchase goes through OnPurchase.
		if(!m_isLocked)
		{
			// The chosen track, current car and its body kit stage are copied into CONST globals
			// before the race scene loads.
			CONST.TRACK_TYPE = m_currentTrack;

			CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
			CONST.CAR_STAGE = (eCarStage)CAR_CUSTOMIZATION.GetCarCostume(CONST.CAR_TYPE).bodyKit;
		
			// The session is reset and marked valid before the scene load starts.
			SESSION.Reset();
			SESSION.VALID = true;
	
			StartCoroutine(LoadLevelByName(TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE)));
		}
	}
	
	void OnAchievement()
	{
		localPopupIsActive = true;
		PlaySoundById(UISound.NAVIGATION_SOUND);
		
		// Hide(false) shows every child of the layer; children without Hide are skipped because of
		// DontRequireReceiver.
		m_achievementLayer.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		m_trackAchievement = TRACKS.GetTrackAchievement(m_currentTrack);
		
		m_isAchievementPopupActive = true;
		
		// Rows are child objects named "1" to "5"; rows 3 to 5 insert values from
		// m_trackAchievement.m_dataList entries 0 to 2, and the first uses the time formatter.
		for(int i = 0; i < 5; ++i)
		{
			GameObject go = m_achievementLayer.transform.FindChild("UIAchievements/" + (i+1)).gameObject;
			SpriteText st = go.transform.FindChild("DESC").gameObject.GetComponent<SpriteText>();
			UIStateToggleBtn stb = go.transform.FindChild("TOGGLE").gameObject.GetComponent<UIStateToggleBtn>();
			// Toggles only display completion and cannot be changed by the player.
			stb.controlIsEnabled = false;
			switch(i)
			{
			case 0:
				st.Text = Language.Get("achievement1_text");
				break;
			case 1:
				st.Text = Language.Get("achievement2_text");
				break;
			case 2:
				st.Text = string.Format(Language.Get("achievement3_text"),GameUtil.GetFormatedTimeForAchievement(m_trackAchievement.m_dataList[0]));
				break;
			case 3:
				st.Text = string.Format(Language.Get("achievement4_text"),m_trackAchievement.m_dataList[1].ToString());
				break;
			case 4:
				st.Text = string.Format(Language.Get("achievement5_text"),m_trackAchievement.m_dataList[2].ToString());
				break;
			}
			// The toggle state names ON and OFF must match the states defined on the toggle in the
			// prefab.
			stb.SetToggleState(ACHIEVEMENT.IsDone(m_currentTrack,i) ? "ON" : "OFF");
		}
		
		// Set the navigation incase the popup is opened because of navigation
		if(RRInput.AnyActiveController())
		{
			// With a controller the close button is pushed as focus; otherwise it is remembered so
			// OnGamePadOpen can restore it if a controller appears while the popup is open.
			PushNavBy(m_achievementSearchGo);
		}
		else
		{
			m_lastSelectedGo = m_achievementSearchGo;
		}

	}
	
	void OnAchievementClose()
	{
		localPopupIsActive = false;
		PlaySoundById(UISound.BACK_SOUND);
		m_isAchievementPopupActive = false;
		
		
		m_achievementLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		// Only neened for gamepad/keyboard
		if(RRInput.AnyActiveController())
		{
			// PopNav undoes the PushNavBy done on open, and both run only with an active
			// controller.
			PopNav();
		}
	}
	
	void OnLeaderBoard()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		// The leaderboard scene opens on the entry for the current unlock order index.
		GAME_SETTINGS.LBDefaultIndex = m_trackIndex;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_leaderboards));
	}
	
	/// <summary>
	/// Opens the medal point requirement popup, also reached from OnRequirement; thresholds come
	/// from the spec for the current track at the difficulty read in InitialSimulation.
	/// </summary>
	void OnMedale()
	{
		localPopupIsActive = true;
		PlaySoundById(UISound.NAVIGATION_SOUND);
		
		m_isRequirementPopupActive = true;
		m_pointReqPop.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		m_trackDiffSpec = TRACKS.GetTrackDiffSpec(m_currentTrack, m_currentDifficulty);
		
		GameObject go = m_pointReqPop.transform.FindChild("UITextLayer/1_GOLD").gameObject;
		UpdateTextValue(go,Language.Get("selectcourse_gold_medal"),m_trackDiffSpec.m_goldCupPts.ToString() + " " + Language.Get("text_pts").ToUpper());
		
		go = m_pointReqPop.transform.FindChild("UITextLayer/2_SILVER").gameObject;
		UpdateTextValue(go,Language.Get("selectcourse_silver_medal"),m_trackDiffSpec.m_silverCupPts.ToString() + " " + Language.Get("text_pts").ToUpper());
		
		go = m_pointReqPop.transform.FindChild("UITextLayer/3_BRONZE").gameObject;
		UpdateTextValue(go,Language.Get("selectcourse_bronze_medal"),m_trackDiffSpec.m_bronzeCupPts.ToString() + " " + Language.Get("text_pts").ToUpper());
		
		// Set the navigation incase the popup is opened because of navigation
		if(RRInput.AnyActiveController())
		{
			PushNavBy(m_requestSerachGo);
		}
		else
		{
			m_lastSelectedGo = m_requestSerachGo;
		}
	}
	
	void OnpointReqClose()
	{
		localPopupIsActive = false;
		PlaySoundById(UISound.BACK_SOUND);
		m_isRequirementPopupActive = false;
		m_pointReqPop.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		// Only neened for gamepad/keyboard
		if(RRInput.AnyActiveController())
		{
			PopNav();
		}
	}

	void OnPrevSelection()
	{
		PlaySoundById(UISound.CHANGE_SELECTION);
		// Adding m_totalTrack before the modulo keeps the result non-negative, e.g. index 0 of 13
		// gives (0 - 1 + 13) % 13 = 12.
		m_trackIndex = (m_trackIndex - 1 + m_totalTrack) % m_totalTrack;

		if(CONST.APP_TYPE == eAppType.lite)
		{
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
			{
				// In lite practice the arrows walk m_litePracticeTracks backwards and the line
				// above is overridden, e.g. practice index 0 gives (0 - 1 + 4) % 4 = 3, which maps
				// to index 2.
				m_practiceIndex = (m_practiceIndex - 1 + 4) % 4;
				m_trackIndex = m_litePracticeTracks[m_practiceIndex];
			}
			
			// only used by freeplay mode
			else
			{
				// Lite free play uses only indices 0 to 2, so wrapping back from 0 to the last
				// index is redirected to 2.
				if(m_trackIndex == m_totalTrack - 1)
				{
					m_trackIndex = 2;
				}
			}
		}

		
		m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);
		
		SyncWithTrack();
	}
	
	void OnNextSelection()
	{
		PlaySoundById(UISound.CHANGE_SELECTION);
		// For example with 13 tracks, index 12 wraps to (12 + 1) % 13 = 0.
		m_trackIndex = (m_trackIndex + 1) % m_totalTrack;

		if(CONST.APP_TYPE == eAppType.lite)
		{
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
			{
				// Practice index 3 wraps to 0, which maps to index 12, the practice starting
				// index.
				m_practiceIndex = (m_practiceIndex + 1) % 4;
				m_trackIndex = m_litePracticeTracks[m_practiceIndex];
			}
			
			// only used by freeplay mode
			else
			{
				// Together with the wrap in OnPrevSelection this keeps lite free play cycling
				// through 0, 1, 2.
				if(m_trackIndex == 3)
				{
					m_trackIndex = 0;
				}
			}
		}
		
		m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);
		
		SyncWithTrack();
	}
	
	void OnRequirement()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		OnMedale();
	}
	
	void OnGetCash()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		// Saves the selection so InitialSimulation restores it after returning from the shop.
		hasSelection = true;
		lastTrackIndex = m_trackIndex;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_shop));
	}
	
	void OnPurchase()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		// The price is looked up by track, not by unlock index.
		int purchaseCost = UNLOCKING.TRACK_PRICE[m_currentTrack];
		if((GameManager.Instance.Player.Money - purchaseCost) >= 0)
		{
			// Tracks at or beyond GetNbTracks() - 4 in unlock order get the buy circuit
			// confirmation, earlier ones the speed pass text; e.g. with 13 tracks, indices 9 to 12
			// get the first text.
			int sPassIndex = TRACKS.GetNbTracks() - 4;
			if(m_trackIndex >= sPassIndex)
			{
				PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"),Language.Get("text_buy_circuit"),this,"OnConfirm",null, purchaseCost);
			}
			else
			{
				PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_speed_pass"),Language.Get("text_speed_pass_body"),this,"OnConfirm",null, purchaseCost);
			}

		}
		else
		{
			// When money is short the purchase popup offers a route to OnGetCash instead of a
			// confirmation.
			PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetCash", null,purchaseCost);
		}

	}
	
	/// <summary>
	/// Confirmation callback from OnPurchase; it reads the price again, unlocks by unlock index,
	/// deducts the money and then refreshes the cash display and the track view.
	/// </summary>
	void OnConfirm()
	{
		PlaySoundById(UISound.PURCHASE_CONFIRM);
		// show purchase confirmation
		
		int purchaseCost = UNLOCKING.TRACK_PRICE[m_currentTrack];
		
		TRACKS.UnlockTrack(m_trackIndex);
		GameManager.Instance.Player.Money -=  purchaseCost;
		
		ConfigProfile();
		SyncWithTrack();
		
		// Restore the gamepad nav if the user was on xperia
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	void InitialSimulation()
	{
		GameObject go = null;
		// All overlays start hidden; the popups are shown later by their own handlers.
		m_levelLocked.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_pointReqPop.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_achievementLayer.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			// Practice always offers 13 entries regardless of GetNbTracks.
			m_totalTrack = 13;
		}
		else
		{
			m_totalTrack = TRACKS.GetNbTracks();
		}
		
		// The starting track is chosen in priority order: a selection saved before a shop visit,
		// then practice starting on the parking track at the last index, then the stored current
		// track index.
		if(hasSelection == true)
		{
			hasSelection = false;
			m_trackIndex = lastTrackIndex; 
			m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
		{
			m_trackIndex = m_totalTrack - 1;
			m_currentTrack = eTrack.parking;
		}
		else
		{
			m_trackIndex = TRACKS.GetCurrentTrackIndex();
			m_currentTrack = TRACKS.GetTrackUnlockOrder(m_trackIndex);
		}
		
		// Difficulty is read once here; later changes to the setting do not reach this screen
		// until it is rebuilt.
		m_currentDifficulty = GAME_SETTINGS.GameDifficulty;
		
		SyncWithTrack();
		
		if(RRInput.AnyActiveController())
		{
			// Called after SyncWithTrack so the navigation starts on a screen that already
			// reflects the track.
			OnGamePadOpen();
		}
	}
	
	/// <summary>
	/// Redraws the screen for m_currentTrack and m_trackIndex; every selection change and purchase
	/// ends here, and it also persists the index for unlocked tracks.
	/// </summary>
	void SyncWithTrack()
	{
		GameObject go = null;
		SpriteText st = null;
		UIStateToggleBtn stb = null;
		
		m_medal = SCORE.GetMedalByTrack(m_currentTrack);
		m_trackSpec = TRACKS.GetTrackSpec(m_currentTrack);
		m_trackDiffSpec = TRACKS.GetTrackDiffSpec(m_currentTrack, m_currentDifficulty);
		m_trackAchievement = TRACKS.GetTrackAchievement(m_currentTrack);
		
		// The lock state is looked up by unlock order index, not by track.
		m_isLocked = TRACKS.IsTrackLocked(m_trackIndex);
		
		// check that the medal condition is getting examined against the best medal
		if(m_isLocked)
		{
			// bugfix: do a check for a medal that would be calcuated against the best medal
			// if a track become locked.  If that medal matches 4, we need to set the is lock to false
			// for a short period
			int count = ACHIEVEMENT.GetAchievementCount(m_currentTrack);
			if(count >= 4 && TRACKS.IsTrackLocked(m_trackIndex))
			{
				m_isLocked = false;
				TRACKS.UnlockTrack(m_trackIndex);
				Debug.Log("Due to unlock bug, forcing to Unlock it!");
			}
		}

		// The practice parking track counts as unlocked whatever TRACKS reports.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice && m_currentTrack == eTrack.parking)
		{
			m_isLocked = false;
		}
		
		if(m_isLocked)
		{
			m_continueBTN.Hide(true);
			m_purchaseBTN.Hide(false);
			m_lockedGO.SetActive(true);
			m_unLockedGO.SetActive(false);

			st = m_lockedGO.transform.FindChild("UIInfoText").gameObject.GetComponent<SpriteText>();
			go = m_lockedGO.transform.FindChild("UIGetCashBtn").gameObject;
			int sPassIndex =  TRACKS.GetNbTracks() - 4; 
			// Early tracks show the first unlock text with no shop button; later ones show the
			// second text and offer the shop button only when money is below the price.
			if( m_trackIndex < sPassIndex  )
			{
				go.SetActive(false);
				st.Text = Language.Get("text_track_unlock_info1").ToUpper();
			}
			else
			{
				if((GameManager.Instance.Player.Money - UNLOCKING.TRACK_PRICE[m_currentTrack])  < 0)
				{
					go.SetActive(true);
				}
				else
				{
					go.SetActive(false);
				}
				st.Text = Language.Get("text_track_unlock_info2").ToUpper();

			}
			
			
			
			m_bestTitle.Text = Language.Get("text_locked").ToUpper();

		}
		else
		{
		
			// An analytics event with the upper-cased track name is logged each time an unlocked
			// track is displayed, including every arrow press or swipe onto one.
			Dictionary<string,string> dict = new Dictionary<string,string>();
			dict.Add(eLocalyticsKey.TrackUsed.ToString(), TRACKS.GetTrackName(m_currentTrack,false).ToUpper());
			// log the track in the analytics
            RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.FavoriteTrack.ToString(),dict); 
			
			m_continueBTN.Hide(false);
			m_purchaseBTN.Hide(true);
			m_lockedGO.SetActive(false);
			m_unLockedGO.SetActive(true);

			GameObject medalGo = m_unLockedGO.transform.FindChild("UI_MEDAL").gameObject;
			GameObject notMedalGo = m_unLockedGO.transform.FindChild("UI_NOT_MEDAL").gameObject;
			
			// Without a medal the screen shows either the parking lot label, the best score when
			// it is above 0, or the never completed text.
			if(m_medal == eMedal.nomedal)
			{
				medalGo.SetActive(false);
				notMedalGo.SetActive(true);
				
				if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice && m_currentTrack == eTrack.parking)
				{
					st = notMedalGo.transform.FindChild("UIPracticeText").gameObject.GetComponent<SpriteText>();
					st.Text = Language.Get("text_parking_lot").ToUpper();
					// Parking shows only the practice label, so the info and points texts are
					// hidden.
					notMedalGo.transform.FindChild("UIinfoText").gameObject.SetActive(false);
					notMedalGo.transform.FindChild("UIPTSText").gameObject.SetActive(false);
					st.gameObject.SetActive(true);
				}
				else
				{
					long bestScorebyTrack = SCORE.GetBestScoreByTrack(m_currentTrack);
					if(bestScorebyTrack > 0)
					{
						notMedalGo.transform.FindChild("UIinfoText").gameObject.SetActive(true);
						st = notMedalGo.transform.FindChild("UIinfoText").gameObject.GetComponent<SpriteText>();
						st.Text = Language.Get("text_not_qualified").ToUpper();
						
						st = notMedalGo.transform.FindChild("UIPTSText").gameObject.GetComponent<SpriteText>();
						st.Text = SCORE.GetBestScoreByTrack(m_currentTrack) + " " + Language.Get("text_pts");
						st.gameObject.SetActive(true);
					}
					else
					{
						notMedalGo.transform.FindChild("UIinfoText").gameObject.SetActive(true);
						st = notMedalGo.transform.FindChild("UIinfoText").gameObject.GetComponent<SpriteText>();
						st.Text = Language.Get("text_never_completed").ToUpper();
						
						st = notMedalGo.transform.FindChild("UIPTSText").gameObject.GetComponent<SpriteText>();
						st.Text = Language.Get("text_no_score_available").ToUpper();
						st.gameObject.SetActive(true);
					}
					notMedalGo.transform.FindChild("UIPracticeText").gameObject.SetActive(false);
				}

			}
			else
			{
				notMedalGo.SetActive(false);
				medalGo.SetActive(true);
				
				m_medaleTOGGLE.Hide(false);
				// The medal name, upper-cased, must match a toggle state name in the prefab.
				m_medaleTOGGLE.SetToggleState(m_medal.ToString().ToUpper());
				m_medaleTOGGLE.controlIsEnabled = false;
				
				string []medalStr = {"selectcourse_bronze_medal","selectcourse_silver_medal","selectcourse_gold_medal"};
				st = medalGo.transform.FindChild("UIMedalText").gameObject.GetComponent<SpriteText>();
				// Indexes bronze, silver, gold by medal value minus one, so those medals must map
				// to 1, 2 and 3.
				st.Text = Language.Get(medalStr[(int)m_medal-1]);
				
				st = medalGo.transform.FindChild("UIPTSText").gameObject.GetComponent<SpriteText>();
				st.Text = SCORE.GetBestScoreByTrack(m_currentTrack) + " " + Language.Get("text_pts");
				st.Hide(false);
			}
			
			
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
			{
				// Practice hides the requirements button and titles the panel as practice.
				m_unLockedGO.transform.FindChild("UIRequirementsBtn").gameObject.SetActive(false);
				m_bestTitle.Text =  Language.Get("practice").ToUpper();
			}
			else
			{
				m_bestTitle.Text =  Language.Get("selectcourse_best_result").ToUpper();
			}
				
		}
		
		// Length is shown in kilometres for kph and converted to miles otherwise; altitude uses
		// the spec's separate metre and feet values.
		if(GAME_SETTINGS.UnitType == eSpeedUnit.kph)
		{
			UpdateTextValue(m_lengthGO,Language.Get("detail_length"),m_trackSpec.m_length.ToString() + " " + Language.Get("detail_length_kilometers"));			
		}
		else
		{
			UpdateTextValue(m_lengthGO,Language.Get("detail_length"),GameUtil.KmToMile(m_trackSpec.m_length).ToString() + " " + Language.Get("detail_length_miles"));
		}
		UpdateTextValue(m_numOfCurveGO,Language.Get("detail_num_of_curves"),m_trackSpec.m_curveCount.ToString());
		UpdateTextValue(m_difficultyGO,Language.Get("detail_difficulty"), Language.Get(m_trackSpec.m_difficulty.ToString()));
		UpdateTextValue(m_timeOfDryGO,Language.Get("detail_time_of_dry"), Language.Get(m_trackSpec.m_dayTime.ToString()));
		if(GAME_SETTINGS.UnitType == eSpeedUnit.kph)
		{
			UpdateTextValue(m_altitudeGO,Language.Get("detail_altitude"), m_trackSpec.m_altitudeMETER.ToString() + " " + Language.Get("mesure_meter"));			
		}
		else
		{
			UpdateTextValue(m_altitudeGO,Language.Get("detail_altitude"), m_trackSpec.m_altitudeFEET.ToString() + " " + Language.Get("mesure_feet"));			
		}
		
		st = m_courseLayer.transform.FindChild("UICourseName").gameObject.GetComponent<SpriteText>();
		stb = m_courseLayer.transform.FindChild("UICountryFlag").gameObject.GetComponent<UIStateToggleBtn>();
		go = m_courseLayer.transform.FindChild("UIImageLayer").gameObject;
		// All course images are hidden, then only the child named after the upper-cased scene name
		// is shown, so each scene needs an image child of that exact name.
		go.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		
		string sceneName = TRACKS.GetSceneNameFromTrack(m_currentTrack).ToUpper();

		st.Text = TRACKS.GetTrackName(m_currentTrack,true).ToUpper();
		stb.SetToggleState(m_trackSpec.m_country.ToString().ToUpper());
		
		go.transform.FindChild(sceneName).gameObject.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

		
		if(!m_isLocked)
		{
			m_levelLocked.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			// Only unlocked, non-parking tracks are saved as the current index, so practice
			// parking never becomes the default for other modes.
			if(m_currentTrack != eTrack.parking)
			{
				TRACKS.SetCurrentTrackIndex(m_trackIndex);		
			}
		}
		else
		{
			m_levelLocked.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Each detail row is expected to hold ATTRIB and VALUE children with SpriteText components.
	/// </summary>
	void UpdateTextValue(GameObject go, string attibText, string valueText)
	{
		SpriteText spriteText = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
		spriteText.Text = attibText;
		
		spriteText = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
		spriteText.Text = valueText;
	}
	
	public override void Update ()
	{
		// Added for process kill
		if(!isInit)
		{
			return;
		}
		// Added for swipe support
		if(swipeInitialized && !PopUpController.INSTANCE.IsPopupActive(false) && !m_isRequirementPopupActive && !m_isAchievementPopupActive)
		{
			for(int i = 0; i < Input.touches.Length; i++) 
			{
				Touch touch = Input.touches[i];
				if(m_swipeZone.Contains(touch.position))
				{
					if(touch.phase == TouchPhase.Began)
					{
						// A touch starting in the zone but outside both arrow rects disables the
						// arrows, so a swipe that slides over an arrow does not also press it.
						if(!m_rightBtnRect.Contains(touch.position) && !m_leftBtnRect.Contains(touch.position))
						{
							m_leftBtn.controlIsEnabled = false;
							m_rightBtn.controlIsEnabled = false;
						}
						
					}
					// determine the direction
					else if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{
						// Each frame whose touch delta exceeds SHORT_SWIPE_LEN changes the
						// selection once, so one long swipe can step several tracks.
						if(touch.deltaPosition.magnitude > CONST.SHORT_SWIPE_LEN)
						{	
								// make sure nothing is toggled
								if(!m_rightBtnRect.Contains(touch.position) && !m_leftBtnRect.Contains(touch.position) 
								|| (m_leftBtn.controlIsEnabled == false && m_rightBtn.controlIsEnabled == false))
								{
									// Moving right selects the previous track and moving left the
									// next, following the finger.
									if(touch.deltaPosition.x > 0.0f)
									{
										OnPrevSelection();
									}
									else
									{
										OnNextSelection();
									}
								}
						}
						
						// Arrows are re-enabled after each moved or stationary frame, and for
						// touches outside the zone.
						m_leftBtn.controlIsEnabled = true;
						m_rightBtn.controlIsEnabled = true;
					}
					
				}
				else
				{
					m_leftBtn.controlIsEnabled = true;
					m_rightBtn.controlIsEnabled = true;
				}
			}
		}
	}

	public void LateUpdate()
	{
		if(!isInit)
		{
			return;
		}
		// Equal arrow centre points are taken as layout not yet placed, so the rects are built
		// once, on the first late update where the centres differ.
		if(!swipeInitialized && m_leftBtn.GetCenterPoint() != m_rightBtn.GetCenterPoint())
		{
			UIButton trackImage = m_levelLocked.GetComponent<UIButton>();
			// Zone width spans both arrows plus two arrow widths, e.g. left TopLeft.x -5, right
			// BottomRight.x 5 and width 1 give 10 + 2 = 12; height is four times the track image
			// height.
			float xSwipeLen = Mathf.Abs((m_leftBtn.TopLeft.x - m_rightBtn.BottomRight.x))+ (m_leftBtn.width*2);
			float swipeHeight = trackImage.height * 4;
			// The zone centre is shifted left by half an arrow width; all rects use the first UI
			// camera.
			m_swipeZone = GameUtil.CreateRectAroundUIShape(trackImage.GetCenterPoint() - new Vector3(m_leftBtn.width/2.0f,0.0f,0.0f), xSwipeLen,swipeHeight, 1.0f ,1.0f,UIManager.instance.uiCameras[0].camera);
			
			m_leftBtnRect = GameUtil.CreateRectAroundUIShape(m_leftBtn.GetCenterPoint(), m_leftBtn.width, m_leftBtn.height, 2.0f ,2.0f,UIManager.instance.uiCameras[0].camera);
			m_rightBtnRect = GameUtil.CreateRectAroundUIShape(m_rightBtn.GetCenterPoint(), m_rightBtn.width, m_rightBtn.height, 2.0f ,2.0f,UIManager.instance.uiCameras[0].camera);
			
			swipeInitialized = true;
		}
	}
	
	protected override void OnEnableImpl()
	{

		// Cancel and device back both go to OnBack, so they follow its popup-first order.
		RRInput.Instance.BindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.BindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.BindUpdateEvent(new RRControllerBase.RRControllerEvent(OnXperiaUpdate));	
		// Unbinding with new delegates below works because C# delegates with the same target and
		// method compare equal.
		RRInput.Instance.BindCancelEvent(new RRControllerBase.RRControllerEvent(OnBack));
		RRInput.Instance.BindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnBack));
		// Mediation events are attached only when a controller instance exists, and detached under
		// the same check in OnDisableImpl.
		if(RRMediationController.INSTANCE != null)
		{
			RRMediationController.INSTANCE.rewardReceivedEvent += HandleUserReward;
			RRMediationController.INSTANCE.videoAdReadyEevent += HandleVideoAdReady;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent += HandleVideoAdFailed;
			RRMediationController.INSTANCE.offerRequestFailedEevent += HandleOfferWallFailed;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent += MediationController_videoAdRequestCancelledEvent;
		}
	}
	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindNavigateEvent(new RRControllerBase.RRControllerNavEvent(OnChangeNavigation));
        RRInput.Instance.UnbindOkEvent(new RRControllerBase.RRControllerEvent(OnItemSelect));
        RRInput.Instance.UnbindUpdateEvent(new RRControllerBase.RRControllerEvent(OnXperiaUpdate));
		RRInput.Instance.UnbindCancelEvent(new RRControllerBase.RRControllerEvent(OnBack));
		RRInput.Instance.UnbindDeviceBackEvent(new RRControllerBase.RRControllerEvent(OnBack));
		// The shared popup controller is cleaned up whenever this screen is disabled.
		PopUpController.INSTANCE.Cleanup();
		if(RRMediationController.INSTANCE != null)
		{
			RRMediationController.INSTANCE.rewardReceivedEvent -= HandleUserReward;
			RRMediationController.INSTANCE.videoAdReadyEevent -= HandleVideoAdReady;
			RRMediationController.INSTANCE.videoAdRequestFailedEevent -= HandleVideoAdFailed;
			RRMediationController.INSTANCE.offerRequestFailedEevent -= HandleOfferWallFailed;
			RRMediationController.INSTANCE.videoAdRequestCancelledEvent -= MediationController_videoAdRequestCancelledEvent;
		}
	}
	
	/// <summary>
	/// A cancelled video restarts the UI music and clears the input lock taken by OnWatchVideo.
	/// </summary>
	void MediationController_videoAdRequestCancelledEvent()
	{
		UISoundController.GetInstance().PlayUIMusic();
		ClearVideoInputLock();
	}
	
	/// <summary>
	/// When a local popup is open, focus returns to its remembered close button instead of the
	/// screen default.
	/// </summary>
	protected override void OnGamePadOpen()
	{
		if(localPopupIsActive)
		{
			// Restore last nav tied to the last popup
			SetNavBy(m_lastSelectedGo);
		}
		else
		{
			base.OnGamePadOpen();
		}
	}
	
	void OnItemSelect()
	{
		// Dispatches the focused control's callback name by SendMessage to this component, so it
		// must name a method on this class.
		if(CanUseCaurrentNav && CanBeActiveNav())
		{
			this.SendMessage(currentNav.callBack);
		}

	}
	
	void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if(CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
		{
			UIButtonNavigation uiNav = GetNavigationObject(currentNav.owner, direction);
				
			if(uiNav != null)
			{
				// Plain controls are turned off when focus leaves and on when it arrives; toggles
				// keep their state, and moving from a toggle straight to another toggle selects
				// the new one.
				UIStateToggleBtn oldUIStateToggleBtn =  currentNav.owner.GetComponent<UIStateToggleBtn>();
				if(oldUIStateToggleBtn)
				{
				}
				else
				{
					SetUIControlState(currentNav.owner,false);
				}
				currentNav = uiNav;
					
				UIStateToggleBtn uiStateToggleBtn =  currentNav.owner.GetComponent<UIStateToggleBtn>();
				if(uiStateToggleBtn)
				{
					if(oldUIStateToggleBtn)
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
				print("OnChangeNavigation -> " + direction + " no Nav!");
			}
		}
	}
	
	void OnFreeEXP()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		if(RRMediationController.INSTANCE != null)
		{
			// The offer request is made before the reward popup so offers can be loading while the
			// player chooses.
			RRMediationController.INSTANCE.RequestOffer();
		}

		PopUpController.INSTANCE.ShowRewardPopup(this, "OnWatchVideo", "OnShowOfferWall");
	}
	
	void OnWatchVideo()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		if(RRMediationController.INSTANCE != null)
		{
			// Input stays locked while the video loads; HandleVideoAdReady or HandleVideoAdFailed
			// unlock it, and the timed ClearVideoInputLock after 5 seconds releases it if neither
			// arrives.
			UIManager.instance.LockInput();
			RRMediationController.INSTANCE.RequestRichMedia(true);
			Invoke("ClearVideoInputLock",5.0f);
		}
	}
	
	void OnShowOfferWall()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		if(RRMediationController.INSTANCE != null)
		{
			RRMediationController.INSTANCE.ShowOffer();
		}
	}
	
	private void HandleVideoAdReady()
	{
		if(RRMediationController.INSTANCE != null)
		{
			UIManager.instance.UnlockInput(false);
			// Input is unlocked before the ad is shown.
			RRMediationController.INSTANCE.ShowVideoAd();
		}
	}
	
	private void HandleVideoAdFailed()
	{
		UIManager.instance.UnlockInput(false);
		// A failed video request unlocks input and reports that no video is available.
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("reward_popup_sessionresults_title"),Language.Get("reward_video_player_novideo"));
	}
	
	public void HandleOfferWallFailed()
	{
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_failed"),Language.Get("popup_inapp_error_text"));
	}

	
	/// <summary>
	/// Target of the 5 second Invoke in OnWatchVideo and of the cancel handler; it both unlocks
	/// input and clears the lock.
	/// </summary>
	void ClearVideoInputLock()
	{
		UIManager.instance.UnlockInput(false);
		UIManager.instance.ClearInputLock();
	}
	
	protected void HandleUserReward(int reward)
	{
		Debug.Log("Received reward of " + reward.ToString());
		// The reward is added straight to player money and the cash text is rebuilt before the
		// success popup formats the amount with "N0".
		GameManager.Instance.Player.Money += reward;
		ConfigProfile();
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"),string.Format(Language.Get("text_cash_added"), reward.ToString("N0")));
	}
}
