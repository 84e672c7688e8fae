/*
 * Drives a leaderboard screen that shows either local saved scores or scores fetched from a
 * server, for one of fourteen boards picked by an index. Initialize finds the prefab's layers,
 * wires the buttons and the gamepad navigation graph, and selects the local or world board.
 * SyncSelectionState sets the toggle buttons and calls SyncLB, which sets the info titles and then
 * loads rows. The local path fills rows at once from SCORE. The world path sends a server job, and
 * its Callback or a timed TimeOut later fills the rows or shows a warning, and either one unlocks
 * the input that LockUI locked.
 */
using UnityEngine;
using System.Collections;
using RRPlugin;

public class RRLeaderboardsController : UIBase {

			/// <summary>
			/// Id of the newest server request, so that Callback can drop responses from earlier
			/// requests that arrive late.
			/// </summary>
			int m_lastJobId;
		/// <summary>
		/// Kept so that OnDisableImpl can detach the callback of a request that is still pending.
		/// </summary>
		ServerJob m_lastJob;
	private GameObject m_ButtonLayerGO;
	private GameObject m_TextLayerGO;
	private GameObject m_ScoreLayerGO;
	private GameObject m_BotBarGO;
	private GameObject m_OnlineLBInfoGO;
	private GameObject m_WorldRankInfoGO;
	private GameObject m_LBPanelLayerGO;

	/// <summary>
	/// Board index from 0 to MAX_STAGE - 1: indices below TRACK_INDEX are tracks, TRACK_INDEX is
	/// the combo board and the last index is the career board.
	/// </summary>
	private int currentIndex = 0;
	private UIStateToggleBtn m_LocalBTN;
	private UIStateToggleBtn m_WorldBTN;
	private SpriteText lbHighScoreClm;
	
	private PlayerProfile m_player;
	
	//the dummmy btns for the nav to find
	private GameObject m_lbLocalBtnSearch;
	/// <summary>
	/// Both search objects are the toggle buttons themselves, so navigation can jump back to
	/// whichever board is active.
	/// </summary>
	private GameObject m__lbWorldBtnSearch;
	public override void Awake() {
		// Must be set before base.Awake, which uses it to find the prefab.
		prefabName = "LEADERBOARDS";
		base.Awake();
	}
	public override void Start() {
		base.Start();
	}
	

	/// <summary>
	/// Number of boards the arrows cycle through: 12 tracks, then combo (12) and career (13).
	/// </summary>
	private int MAX_STAGE = 14;
	private int TRACK_INDEX = 12;
	private eLeaderboardState m_CurrentState = eLeaderboardState.None;

	private SpriteText lbInfoTitle;
	private SpriteText lbInfoText_T;
	private SpriteText lbInfoText_MM;
	
	private SpriteText rankInfoTitle;
	private SpriteText rankInfoText_T;
	private SpriteText rankInfoText_MM;
	
	private string userRank = string.Empty;
	
	private GameObject listGO;
	/// <summary>
	/// Static, so it outlives this screen: after a failed fetch, the next time the screen opens it
	/// goes straight to the world board.
	/// </summary>
	private static bool hadError = false;
	//for the gc popup issue
	private bool wasBtnCliecked = false;
	public override void Initialize() {
		Debug.Log("override -> Initialize");
		base.Initialize();
		
		m_player = GameManager.Instance.Player;
		
		m_ButtonLayerGO = prefabGO.transform.FindChild("UIButtonLayer").gameObject;
		m_ScoreLayerGO = prefabGO.transform.FindChild("UIScoreLayer").gameObject;
		m_TextLayerGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer").gameObject;
		m_BotBarGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar").gameObject;
		
		m_OnlineLBInfoGO = m_ScoreLayerGO.transform.FindChild("_OnlineLBInfo").gameObject;
		m_WorldRankInfoGO = m_ScoreLayerGO.transform.FindChild("_WorldRankInfo").gameObject;
		m_LBPanelLayerGO = m_ScoreLayerGO.transform.FindChild("UILBPanelLayer").gameObject;
		
		// The requested start index is used once and then reset, so later visits start at board 0
		// unless another screen sets it again.
		currentIndex = GAME_SETTINGS.LBDefaultIndex;
		GAME_SETTINGS.LBDefaultIndex = 0;//reseting to default
		
		ConfigProfile();
		ConfigButtons();
		ConfigLBInfo();

		//select to the right LB
		if (hadError|| GAME_SETTINGS.LBDefaultMode == eLBType.online) {
			SyncSelectionState(eLeaderboardState.WorldLB);
		}
		else {
			SyncSelectionState(eLeaderboardState.LocalLB);
		}
		if (RRInput.AnyActiveController()) {
			FindNextNav();
		}
	}
	protected override void OnEnableImpl() {
		// These bindings are paired one-to-one with the unbinds in OnDisableImpl.
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);
		
	}
	protected override void OnDisableImpl() {
		// Detaching the callback stops a late server response from writing into a disabled screen.
		if (m_lastJob!=null) {
			m_lastJob.RemoveCallBack();
			m_lastJob = null;
		}
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack);
	}
	private void ConfigProfile() {
		GameObject currentGO = null;
		SpriteText currentTXT = null;

		//set status
		currentGO = m_TextLayerGO.transform.FindChild("PROFILE_INFO/UITextCashValue").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		//set status
		currentGO = m_TextLayerGO.transform.FindChild("PROFILE_INFO/UITextNameValue").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = GameManager.Instance.Player.Name;
	}
	private void ConfigButtons() {
		GameObject currentGO = null;
		UIButton currentBTN = null;
		UIStateToggleBtn  currentBTN2 = null;

		currentGO = m_ButtonLayerGO.transform.FindChild("UILocalBtn").gameObject;
		currentBTN2 = currentGO.GetComponent<UIStateToggleBtn>();
		// Buttons call their handler by method name through scriptWithMethodToInvoke, so renaming
		// a handler such as OnLocalLB breaks the click silently.
		currentBTN2.scriptWithMethodToInvoke = this;
		currentBTN2.methodToInvoke = "OnLocalLB";
		m_LocalBTN = currentBTN2;
		GameObject lbLocalBTN = currentGO;
		m_lbLocalBtnSearch = currentGO;
		currentGO = m_ButtonLayerGO.transform.FindChild("UIWorldBtn").gameObject;
		currentBTN2 = currentGO.GetComponent<UIStateToggleBtn>();
		currentBTN2.scriptWithMethodToInvoke = this;
		currentBTN2.methodToInvoke = "OnWorldLB";
		m_WorldBTN = currentBTN2;
		GameObject lbWorldBTN = currentGO;
		m__lbWorldBtnSearch = currentGO;
		// The Game Circle button is only hidden here and gets no handler or navigation entry.
		currentGO = m_ButtonLayerGO.transform.FindChild("UIGameCircleBtn").gameObject;
		//hide Game circle for now.
		currentGO.SetActive(false);
		
		currentGO = m_ButtonLayerGO.transform.FindChild("UIGameCenterBtn").gameObject;
		currentBTN = currentGO.GetComponent<UIButton>();
		currentBTN.scriptWithMethodToInvoke = this;
		currentBTN.methodToInvoke = "OnGameCenterLB";
		GameObject gameCenterBTN = currentGO;

		currentGO = m_ButtonLayerGO.transform.FindChild("UIMainLeftArrowBtn").gameObject;
		currentBTN = currentGO.GetComponent<UIButton>();
		currentBTN.scriptWithMethodToInvoke = this;
		currentBTN.methodToInvoke = "OnLeftSelection";
		// Enlarges the touch area of the small arrow on x and y, leaving z unchanged.
		currentBTN.touchScaleFactor = new Vector3(3.0f,3.0f,1);
		GameObject leftArrowBTN = currentGO;

		currentGO = m_ButtonLayerGO.transform.FindChild("UIMainRightArrowBtn").gameObject;
		currentBTN = currentGO.GetComponent<UIButton>();
		currentBTN.scriptWithMethodToInvoke = this;
		currentBTN.methodToInvoke = "OnRightSelection";
		currentBTN.touchScaleFactor = new Vector3(3.0f,3.0f,1);
		GameObject rightArrowBTN = currentGO;
		
		//config the back/Continue BTN
		currentGO = m_BotBarGO.transform.FindChild("UILeftArrowBtn").gameObject;
		currentBTN = currentGO.GetComponent<UIButton>();
		currentBTN.scriptWithMethodToInvoke = this;
		currentBTN.methodToInvoke = "OnBack";
		GameObject backBTN = currentGO;
		
		currentGO = m_BotBarGO.transform.FindChild("UIRightArrowBtn").gameObject;
		currentBTN = currentGO.GetComponent<UIButton>();
		currentBTN.scriptWithMethodToInvoke = this;
		currentBTN.methodToInvoke = "OnContinue";
		GameObject contBTN = currentGO;
		
		//config the nav for controller, since there is no up and down
		AddNavButton(contBTN,new GameObject[]{backBTN},
		             null,new GameObject[]{rightArrowBTN},
		             null,"OnContinue",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);

		AddNavButton(backBTN,null,new GameObject[]{null,contBTN},
		             new GameObject[]{leftArrowBTN},
		             null,"OnBack",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);
			
		AddNavButton(leftArrowBTN,null,new GameObject[]{rightArrowBTN},
		             new GameObject[]{lbWorldBTN,lbLocalBTN},
		             new GameObject[]{backBTN},"OnLeftSelection",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);
		
		AddNavButton(rightArrowBTN,new GameObject[]{leftArrowBTN},null,
		             new GameObject[]{lbWorldBTN,lbLocalBTN},
		             new GameObject[]{contBTN,backBTN},"OnRightSelection"
		             ,NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);

		AddNavButton(lbLocalBTN,null,new GameObject[]{lbWorldBTN,gameCenterBTN},
		             null,new GameObject[]{rightArrowBTN},"OnLocalLB",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);

		AddNavButton(lbWorldBTN,new GameObject[]{lbLocalBTN},new GameObject[]{gameCenterBTN},
		             null,new GameObject[]{rightArrowBTN},"OnWorldLB",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);

		AddNavButton(gameCenterBTN,new GameObject[]{lbWorldBTN,lbLocalBTN},null,
		             null,new GameObject[]{rightArrowBTN},"OnGameCenterLB",
		             NavigationAction.HighLightItem,
		             NavigationAction.HighLightItem);

		string prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
		// currentBTN last holds the bottom bar's right button, so this hides the Continue button
		// even though its navigation entry stays in place.
		currentBTN.Hide(true);
	}
	protected override void OnGamePadClose() {
		// The gamepad close action is passed to the base class only when the focused item is not a
		// toggle button.
		if (CanUseCaurrentNav) {
			UIStateToggleBtn aTmpBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if (aTmpBtn == null) base.OnGamePadClose();
		}
	}
	private void OnItemSelect() {
		if (CanUseCaurrentNav&&CanBeActiveNav()) {
			// Calls the method named in the focused item's navigation entry, the same name the
			// touch button uses.
			SendMessage(currentNav.callBack);
		}
	}
	private void OnChangeNavigation(RRInput.eInputNavigation direction) {
		if (CanUseCaurrentNav&&CanBeActiveNav()&&navButtonList.Count>0) {
			// From either arrow, Up skips the navigation graph and returns to the toggle of the
			// board now shown, so focus never lands on the inactive toggle.
			if (currentNav.callBack == "OnLeftSelection" || currentNav.callBack == "OnRightSelection") {
				if (direction == RRInput.eInputNavigation.Up) {
					SetUIControlState(currentNav.owner,false);
					if (m_CurrentState == eLeaderboardState.LocalLB) {
						SetNavBy(m_lbLocalBtnSearch);
					}
					else {
						SetNavBy(m__lbWorldBtnSearch);
					}
					return;
				}
			}

			UIButtonNavigation newNavInfo = GetNavigationObject(currentNav.owner,direction);
			if (newNavInfo != null) {
				// Toggle buttons keep their own ON/OFF look, so their highlight is never cleared
				// here, and only plain buttons get their highlight switched off and on.
				UIStateToggleBtn aTmpBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if (aTmpBtn) {
				}
				else {
					SetUIControlState(currentNav.owner,false);
				}
				currentNav = newNavInfo;
				UIStateToggleBtn aTmpNewBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				// Moving from one toggle to the other selects the new one at once, so focus and
				// the shown board stay in step. For example, Right from Local to World loads the
				// world board.
				if (aTmpNewBtn) {
					if (aTmpBtn) {
						OnItemSelect();
					}
				}
				else {
					SetUIControlState(currentNav.owner,true);
				}
			}
			else {
				MonoBehaviour.print("OnChangeNavigation -> "+direction+" no Nav!");
			}
		}
	}
	
	private void ConfigLBInfo() {
		GameObject currentGO = null;
		SpriteText currentTXT = null;
		
		currentGO = m_OnlineLBInfoGO.transform.FindChild("ATTRIB").gameObject;
		lbInfoTitle = currentGO.GetComponent<SpriteText>();
		lbInfoTitle.Text =	Language.Get("online_leaderboards").ToUpper();//info title --> online leaderboards

		currentGO = m_OnlineLBInfoGO.transform.FindChild("VALUE_T").gameObject;
		lbInfoText_T = currentGO.GetComponent<SpriteText>();
		// A single space rather than an empty string; SyncWithIndex and UpdateTitle later replace
		// it.
		lbInfoText_T.Text =	" ";//info text T

		currentGO = m_OnlineLBInfoGO.transform.FindChild("VALUE_MM").gameObject;
		lbInfoText_MM = currentGO.GetComponent<SpriteText>();
		lbInfoText_MM.Text =	" ";//info text MM
		
		currentGO = m_WorldRankInfoGO.transform.FindChild("ATTRIB").gameObject;
		rankInfoTitle = currentGO.GetComponent<SpriteText>();
		rankInfoTitle.Text =	Language.Get("world_rank").ToUpper();//rank info title --> my world rank
		
		currentGO = m_WorldRankInfoGO.transform.FindChild("VALUE_T").gameObject;
		rankInfoText_T = currentGO.GetComponent<SpriteText>();
		rankInfoText_T.Text =	string.Empty;//rank info text T
		
		currentGO = m_WorldRankInfoGO.transform.FindChild("VALUE_MM").gameObject;
		rankInfoText_MM = currentGO.GetComponent<SpriteText>();
		rankInfoText_MM.Text =	string.Empty;//rank info text MM
		
		//setup texts for LB table
		currentGO = m_LBPanelLayerGO.transform.FindChild("1_UIRankText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_rank").ToUpper();
		
		currentGO = m_LBPanelLayerGO.transform.FindChild("2_UINameText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_name").ToUpper();
		
		currentGO = m_LBPanelLayerGO.transform.FindChild("3_UICarModelText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_car_model").ToUpper();
		
		currentGO = m_LBPanelLayerGO.transform.FindChild("4_UITimeText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_time").ToUpper();
		
		currentGO = m_LBPanelLayerGO.transform.FindChild("5_UIHighScoreText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_high_score").ToUpper();
		lbHighScoreClm = currentTXT;	
		currentGO = m_LBPanelLayerGO.transform.FindChild("6_UIDateText").gameObject;
		currentTXT = currentGO.GetComponent<SpriteText>();
		currentTXT.Text = Language.Get("lb_clm_date").ToUpper();
		
		currentGO = m_LBPanelLayerGO.transform.FindChild("UIRows").gameObject;
		listGO = currentGO;	
		
		// All rows begin hidden, and the Populate methods reveal only the rows they fill.
		currentGO.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnBack() {
		// When a popup is open, Back closes the popup instead of leaving: an INFO popup gets
		// OnDone and any other kind gets OnCancel.
		if (PopUpController.INSTANCE.IsPopupActive(false)) {
			PopupType lType = PopUpController.INSTANCE.currentPopUp;
			if (lType != PopupType.INFO) {
				PopUpController.INSTANCE.OnCancel();
			}
			else {
				PopUpController.INSTANCE.OnDone();
			}
		}
		else if (!PopUpController.INSTANCE.IsPopupActive(false))
		{
			PlaySoundById(UISound.BACK_SOUND);
			
			// Goes back to the scene saved under KEY_PREV_SCENE. If none is saved, the current
			// level's name is used, which reloads this scene.
			string prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
				StartCoroutine(LoadLevelByName(prevSceneName));
		}
		
		else {
			PlaySoundById(UISound.LOCKED_UPGRADE);
		}
	}
	
	private void OnContinue() {
		PlaySoundById(UISound.SELECTION_SOUND);
		//go back to select_track
		StartCoroutine(LoadLevelByName(eGameState.gamestate_select_course));
	}
	
	private void OnLocalLB() {
		PlaySoundById(UISound.NAVIGATION_SOUND);
		// The input lock lasts until PopulateLocalLB, Callback or TimeOut calls UnlockUI, so every
		// path out of SyncSelectionState must reach one of those.
		LockUI();
		SyncSelectionState(eLeaderboardState.LocalLB);
	}
	
	private void OnWorldLB() {
		PlaySoundById(UISound.NAVIGATION_SOUND);
		LockUI();
		SyncSelectionState(eLeaderboardState.WorldLB);
	}
	
	private void OnGameCenterLB() {
		PlaySoundById(UISound.NAVIGATION_SOUND);
		SwitchToGameCenterLB();
	} 
	
	private void OnLeftSelection() {
		PlaySoundById(UISound.CHANGE_SELECTION);
		// Adding MAX_STAGE keeps the value positive before the modulo: from 0 the result is (0 - 1
		// + 14) % 14 = 13, the career board.
		currentIndex = (currentIndex - 1 + MAX_STAGE) % MAX_STAGE;
		MonoBehaviour.print("currentIndex: " + currentIndex);
		if (m_CurrentState == eLeaderboardState.WorldLB) {
			ShowOnlineLB();
		}
		else {
			ShowLocalLB();
		}
	}
	
	private void OnRightSelection() {
		PlaySoundById(UISound.CHANGE_SELECTION);
		// Wraps from 13, the career board, back to 0, the first track.
		currentIndex = (currentIndex + 1) % MAX_STAGE;
		MonoBehaviour.print("currentIndex: " + currentIndex);
		if (m_CurrentState == eLeaderboardState.WorldLB) {
			ShowOnlineLB();
		}
		else {
			ShowLocalLB();
		}
	}
	
	/// <summary>
	/// Toggle states are set before the switch, so the buttons show the new board even while world
	/// data is still loading. The None state leaves everything unchanged.
	/// </summary>
	private void SyncSelectionState(eLeaderboardState state) {
		switch (state) {
			case eLeaderboardState.LocalLB:
				m_LocalBTN.SetToggleState("ON");
				m_WorldBTN.SetToggleState("OFF");
				SwitchToLocalLB();
			break;
			case eLeaderboardState.WorldLB:
				m_LocalBTN.SetToggleState("OFF");
				m_WorldBTN.SetToggleState("ON");
				SwitchToWorldLB();
			break;
			default:
				break;
		}
	}
	
	//display content from online
	private void PopulateLB(IList lbDataList) {
		GameObject currentGO = null;
		GameObject rankGO = null;
		GameObject nameGO = null;
		GameObject carModelGO = null;
		GameObject timeGO = null;
		GameObject highScoreGO = null;
		GameObject dateGO = null;
		
		//only show the top 15
		int length = 15;
		
		int counter = 0;
		foreach (IDictionary lbData in lbDataList) {
			
			//if score is not 0 and == 0 then not display
			long score = long.Parse(lbData["score"] as string);
			// Entries with a score of 0 or less are skipped without using a row, so ranks count
			// only positive scores. For scores 500, 0, 300, rows 1 and 2 show ranks 1 and 2.
			if (score > 0) {
				
				currentGO = listGO.transform.FindChild((counter + 1).ToString()).gameObject;
				currentGO.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
				
				rankGO 	  = currentGO.transform.FindChild("1_RANK").gameObject;
				nameGO 	  = currentGO.transform.FindChild("2_NAME").gameObject;
				carModelGO = currentGO.transform.FindChild("3_CAR_MODEL").gameObject;
				timeGO 	  = currentGO.transform.FindChild("4_TIME").gameObject;
				highScoreGO 	  = currentGO.transform.FindChild("5_HIGH_SCORE").gameObject;
				dateGO 	  = currentGO.transform.FindChild("6_DATE").gameObject;
		
				//insert text content
				SpriteText currentTXT = null;
				
				currentTXT = (SpriteText)rankGO.GetComponent("SpriteText");
				currentTXT.Text = (counter + 1).ToString();
				
				currentTXT = (SpriteText)nameGO.GetComponent("SpriteText");
				currentTXT.Text = (string)lbData["name"];
				// Names are cut to their first 12 characters to fit the column.
				if (currentTXT.Text.Length > 12) {
					currentTXT.Text = ((string)lbData["name"]).Substring(0,12);
				}
				currentTXT = (SpriteText)carModelGO.GetComponent("SpriteText");
				currentTXT.Text = (string)lbData["car_model"];
				
				currentTXT = (SpriteText)timeGO.GetComponent("SpriteText");
				currentTXT.Text = lbData["time"].ToString();
				
				currentTXT = (SpriteText)highScoreGO.GetComponent("SpriteText");
				currentTXT.Text = score.ToString("N0") + " ";
				
				currentTXT = (SpriteText)dateGO.GetComponent("SpriteText");
				currentTXT.Text = lbData["date"].ToString();
				
				++counter;
				if (counter >= length) {
					break;
				}
			}
		}
		
		UpdateTitle();
		
		// The server reports no rank as "0" or as nothing at all. Either case shows the not-ranked
		// text in place of a number.
		if (userRank == "0"|| userRank == string.Empty) {
			rankInfoText_T.Text =	Language.Get("not_ranked").ToUpper();
			rankInfoText_T.Hide(false);
			rankInfoText_MM.Hide(true);
		}
		else {
			rankInfoText_MM.Text = userRank;
			rankInfoText_T.Hide(true);
			rankInfoText_MM.Hide(false);
		}
	}
	
	private void PopulateLocalLB(ArrayList list) {
		GameObject currentGO = null;
		GameObject rankGO = null;
		GameObject nameGO = null;
		GameObject carModelGO = null;
		GameObject timeGO = null;
		GameObject highScoreGO = null;
		GameObject dateGO = null;
		
		// The rank is looked up over the whole list, not just the first 15 shown, so a player in
		// position 20 still sees rank 20.
		int playerRank = GetLocalRank(list);
		int length = list.Count;
		
		//cap display to top 15
		length = length>15?15:length;
		
		Debug.Log("Length: " + length);
		for (int i = 0; i < length; i++) {
			RecordTemplate rt = (RecordTemplate)list[i];
			
			// Unlike the online list, the row number comes from the list position, so a record
			// with a score of 0 or less leaves its row hidden and the numbering keeps its gap.
			if (rt.score > 0) {
				currentGO = listGO.transform.FindChild((i + 1).ToString()).gameObject;
				currentGO.BroadcastMessage("Hide",false,SendMessageOptions.DontRequireReceiver);
				
				rankGO 	  = currentGO.transform.FindChild("1_RANK").gameObject;
				nameGO 	  = currentGO.transform.FindChild("2_NAME").gameObject;
				carModelGO = currentGO.transform.FindChild("3_CAR_MODEL").gameObject;
				timeGO 	  = currentGO.transform.FindChild("4_TIME").gameObject;
				highScoreGO 	  = currentGO.transform.FindChild("5_HIGH_SCORE").gameObject;
				dateGO 	  = currentGO.transform.FindChild("6_DATE").gameObject;
		
				SpriteText currentTXT = null;
				
				currentTXT = (SpriteText)rankGO.GetComponent("SpriteText");
				currentTXT.Text = (i + 1).ToString();
				
				currentTXT = (SpriteText)nameGO.GetComponent("SpriteText");
				currentTXT.Text = rt.name;
				
				currentTXT = (SpriteText)carModelGO.GetComponent("SpriteText");
				currentTXT.Text = rt.car_model;
				
				currentTXT = (SpriteText)timeGO.GetComponent("SpriteText");
				currentTXT.Text = GameUtil.GetFormatedTimeForLB(rt.time);
				
				currentTXT = (SpriteText)highScoreGO.GetComponent("SpriteText");
				currentTXT.Text = rt.score.ToString("N0") + " ";
				
				currentTXT = (SpriteText)dateGO.GetComponent("SpriteText");
				currentTXT.Text = rt.date;
			}
		}
		
		UpdateTitle();

		if (playerRank == 0) {
			rankInfoText_T.Text =	Language.Get("not_ranked");
			rankInfoText_T.Hide(false);
			rankInfoText_MM.Hide(true);
		}
		else {
			rankInfoText_MM.Text = playerRank.ToString();
			rankInfoText_T.Hide(true);
			rankInfoText_MM.Hide(false);
		}
		
		// The local path unlocks here, matching the LockUI call in OnLocalLB. The world path
		// unlocks in Callback or TimeOut.
		UnlockUI();
	}
	
	private void SwitchToLocalLB() {
		SyncLB(eLeaderboardState.LocalLB);
		// With a controller connected, focus moves onto the matching toggle so that Up, Left and
		// Right from there work as the graph expects.
		if (RRInput.AnyActiveController()) {
			PushNavBy(m_lbLocalBtnSearch);
		}
	}
	
	private void SwitchToWorldLB() {
		SyncLB(eLeaderboardState.WorldLB);
		if (RRInput.AnyActiveController()) {
			PushNavBy(m__lbWorldBtnSearch);
		}
	}
	
	private void SwitchToGameCenterLB() {
		PlaySoundById(UISound.SELECTION_SOUND);
		// The native board opens only after the game network has signed the player in. Otherwise
		// the button plays its sound and does nothing more.
		if (RRPlugins.GetInstance().GameNetwork.IsAuthenticated()) {
			RRPlugins.GetInstance().GameNetwork.ShowLeaderboard(GetGCID());
		}	
	}

	private void ResetNativepopup () {
	}
	
	private void playerFailedToAuthenticate (string error) {
		// Clears the click flag and cancels any ResetNativepopup call still waiting to run.
		if (wasBtnCliecked) {
			wasBtnCliecked = false;
			CancelInvoke("ResetNativepopup");
		}

	}

	/// <summary>
	/// Both branches show every info field before loading. The load then hides whichever of the T
	/// and MM texts it does not use.
	/// </summary>
	private void SyncLB(eLeaderboardState state) {	
		if (state == eLeaderboardState.WorldLB) {
			lbInfoTitle.Hide(false);
			lbInfoTitle.Text =	Language.Get("online_leaderboards").ToUpper();

			lbInfoText_MM.Hide(false);
			lbInfoText_T.Hide(false);

			rankInfoTitle.Hide(false);
			rankInfoTitle.Text =	Language.Get("world_rank").ToUpper();
			rankInfoText_MM.Hide(false);
			rankInfoText_T.Hide(false);

			ShowOnlineLB();
		}
		else {
			lbInfoTitle.Hide(false);
			lbInfoTitle.Text =	Language.Get("local_leaderboards").ToUpper();
			
			lbInfoText_MM.Hide(false);
			lbInfoText_T.Hide(false);

			rankInfoTitle.Hide(false);
			rankInfoTitle.Text =	Language.Get("best_rank").ToUpper();
			rankInfoText_MM.Hide(false);
			rankInfoText_T.Hide(false);

			ShowLocalLB();
		}
		// The state is stored after the load starts. The arrow handlers read it later to choose
		// between the online and local board.
		m_CurrentState = state;
	}
	
	private void ShowOnlineLB() {
		SyncWithIndex();
		PullServerData();
	}
	
	private void ShowLocalLB() {
		SyncWithIndex();

		ArrayList list = new ArrayList();
		// Indices 0 to 11 pick a track by index, 12 the combo list and anything higher the career
		// list.
		if (currentIndex < TRACK_INDEX) {
			list = SCORE.GetLocalTrackScore(currentIndex);
		}
		else if (currentIndex == 12) {
			list = SCORE.GetLocalTrackCombo();
		}
		else {
			list = SCORE.GetLocalTrackCareer();
		}
		PopulateLocalLB(list);
	}
	
	private void SyncWithIndex() {
		// Clears all info texts and hides every row before a reload, so rows from the previous
		// board never stay on screen when the new list is shorter.
		lbInfoText_T.Text = string.Empty;
		rankInfoText_T.Text = string.Empty;
		lbInfoText_MM.Text = string.Empty;
		rankInfoText_MM.Text = string.Empty;
		
		listGO.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
	}
	
	private void UpdateTitle() {
		if (currentIndex < TRACK_INDEX) {
			// The index maps to a track through the unlock order, so position 0 is the first track
			// unlocked. The title shows in the MM field while the T field is hidden.
			lbInfoText_MM.Text = (TRACKS.GetTrackName(TRACKS.GetTrackUnlockOrder(currentIndex),true)).ToUpper();
			lbInfoText_MM.Hide(false);lbInfoText_T.Hide(true);
			lbHighScoreClm.Text = Language.Get("lb_clm_high_score").ToUpper();
		}
		else if(currentIndex == TRACK_INDEX) {
			lbInfoText_T.Text = Language.Get("best_combo").ToUpper();
			lbInfoText_MM.Hide(true);lbInfoText_T.Hide(false);
			lbHighScoreClm.Text = Language.Get("lb_clm_high_score").ToUpper();
		}
		else {
			lbInfoText_T.Text = Language.Get("career_status").ToUpper();
			lbInfoText_MM.Hide(true);lbInfoText_T.Hide(false);
			// The career board ranks by total score, so the score column header changes. Other
			// boards set it back to the high-score label.
			lbHighScoreClm.Text = Language.Get("lb_clm_total_score").ToUpper();
		}
	}
	
	private string GetGCID() {
		string _gc_id = string.Empty;
		
		if (currentIndex < TRACK_INDEX) {
			// Track boards take their Game Center id through the same unlock-order mapping that
			// UpdateTitle uses. Combo and career use the fixed ids below.
			_gc_id = UNLOCKING.GC_KEYS[TRACKS.GetTrackUnlockOrder(currentIndex)];
		}
		else if (currentIndex == 12) {
			_gc_id = "YOUR_COMBO_LEADERBOARD_ID";
		}
		else {
			_gc_id = "YOUR_CAREER_LEADERBOARD_ID";
		}
		
		return _gc_id;
	}
	
	private void PullServerData() {
		string headerCodeAndData = string.Empty;
		if (currentIndex < TRACK_INDEX)
		{
			// The server numbers tracks from 1, so index 0 is sent as track 1. The local SCORE
			// lookup uses the 0-based index.
			headerCodeAndData = SCORE.FormattedGetDataForTrack(m_player.Name,currentIndex + 1);
		} else if (currentIndex == 12) {
			headerCodeAndData = SCORE.FormattedGetDataForCombo(m_player.Name);
		} else {
			headerCodeAndData = SCORE.FormattedGetDataForCareer(m_player.Name);
		}
		
		m_lastJob = ServerManager.INSTANCE.UpdateLeaderBoard(headerCodeAndData, new ServerCallback(Callback));
		// Overwriting the id here makes any response still on its way for an earlier request count
		// as stale in Callback.
		m_lastJobId = m_lastJob.JobId;
		
		// Cancelling first keeps at most one TimeOut pending.
		CancelInvoke("TimeOut");
		// Invoke counts scaled game time, so multiplying by timeScale keeps the real wait near
		// LB_TIME_OUT seconds. At a timeScale of 0.5, the delay is half as long but runs at half
		// speed.
		Invoke("TimeOut", CONST.LB_TIME_OUT * Time.timeScale);

	}
	
	private void Callback(sServerResponse serverResp) {
		// Unlocking and cancelling the timeout happen before any checks, so they run for a stale
		// response too.
		UnlockUI();
		CancelInvoke("TimeOut");
		
		Debug.Log(serverResp.m_responseTime);
			
		WWW response = serverResp.m_resuestedWWW;	
		if (response!=null && !string.IsNullOrEmpty(response.text)) {
			
			// Any non-empty reply clears the static error flag, even one that later fails to parse
			// or comes from an older request.
			hadError = false;
			
			string dataBack = response.text;
			
			if( m_lastJobId == serverResp.m_jobId ) {

				Hashtable dataDictionary = dataBack.hashtableFromJson();
				try {
					if (dataDictionary != null) {
						// An exception from a bad rank or payload type is caught below and only
						// logged, so the rows stay hidden.
						userRank = (string)dataDictionary["rank"];
						IList payLoad = (IList)dataDictionary["payload"];
						PopulateLB(payLoad);
						Debug.Log("userRank->" + userRank);
					} else {
						Debug.Log("Bad data and Hashtable is null!");
					}
				} catch (System.Exception e) {
					Debug.Log(e.Message);
				}
			} else {
				Debug.LogWarning("Job id is different! ignoring the response. LastJod Id: " + m_lastJobId + " Repsonsed Job Id: " + serverResp.m_jobId);
			}
		}
		else {
			// A null reply or empty text counts as a failure: the next opening of the screen goes
			// to the world board, and the warning popup calls OnPopupDone when it is closed.
			hadError = true;
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"),Language.Get("text_cannt_submit_score"),this,"OnPopupDone",false);
			Debug.Log("ERROR:\n------------------\n" + (response != null ? response.error : "no response"));
		}
	}
	
	private void OnPopupDone() {
		if (RRInput.AnyActiveController()) {
			// Focus is restored after the popup closes, since the popup took over the navigation.
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Returns the 1-based position of the first record whose name equals the player's name, or 0
	/// if none matches. For example, a match at list[2] returns 3. Two players with the same name
	/// would both get the first position.
	/// </summary>
	private int GetLocalRank(ArrayList list) {
		int rank = 0;
		int currentSize = list.Count;
		
		int counter=0;
		while(counter<currentSize) {
			
			RecordTemplate rt = (RecordTemplate)list[counter]; 
			print("index: "+ counter + ", length: " + currentSize);
			if (rt.name == GameManager.Instance.Player.Name) {
				rank = counter+ 1;
				break;
			}
			counter++;
		}
		
		return rank;
	}
	
	private void LockUI() {
		// Locks screen input and shows the Android progress dialog together, and UnlockUI undoes
		// both, so the two calls must stay paired.
		UIManager.instance.LockInput();
		EtceteraAndroid.showProgressDialog(string.Empty, string.Empty);
	}
	
	private void UnlockUI() {
		UIManager.instance.UnlockInput(false);
		EtceteraAndroid.hideProgressDialog ();
	}
	
	/// <summary>
	/// Runs when no Callback arrived in time. It unlocks input, sets the static error flag and
	/// shows the same warning popup as a failed response.
	/// </summary>
	private void TimeOut() {
		UnlockUI();
		hadError = true;
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"),Language.Get("text_cannt_submit_score"),this,"OnPopupDone",false);
	}
}
