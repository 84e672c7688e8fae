/*
 * Runs the game's main menu screen: it wires the menu buttons, sets up gamepad navigation and
 * optionally shows a 3D showroom car whose engine sound, wheel spin and tire smoke react when the
 * player picks a mode. Initialize binds each button to a private handler by method name, registers
 * a navigation graph and builds the 3D car. Mode buttons (career, tournament, multiplayer,
 * practice) set the play mode and call DoCarSelectionAnimation. Update then ramps the car's sound
 * and effects from m_carSelectTime until a delayed Invoke, or any key press, calls LoadCarSelect.
 * Other buttons load their scene directly or open a confirm popup whose answer calls back a
 * handler by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;

public class RRMainMenuController : UIBase
{
	// public methods

	public RRMainMenuController()
	{
		
	}

	public override void Awake()
	{
		// Must be set before base.Awake, which uses prefabName to load this screen's prefab.
		prefabName = "MAIN_MENU";
		base.Awake();
	}

    public override void Start()
    {
        base.Start();

        // The popup controller is initialized first so the popups opened later from this screen
        // have their controller ready.
        PopUpController.INSTANCE.Initialize();
        UIManager.instance.isMultitouchEnabled = false;


        // Creates the version checker once and refreshes the existing instance on later visits.
        // OnApplicationPause repeats this on resume.
        if(VersionCheck.GetInstance() == null)
        {
            VersionCheck.CreateVersionCheck();
        }else{
            VersionCheck.GetInstance().UpdateVersionCheck();
        }

        // The main menu shows no banner ad; the leaderboard, shop, options and bonus handlers call
        // showAd again before they leave.
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            RRPlugin.RRPlugins.GetInstance().MediationController.CloseBannerAd();
        }

        EtceteraAndroid.hideProgressDialog();
        
		UnityEngine.Debug.Log("Network State: " + Application.internetReachability);
    }
	
	public override void Update()
	{
        if(UIManager.instance.isMultitouchEnabled)
        {//Due some reason some times OnApplicationPause being called before anything else and multiTouch isn't disabled.
            UnityEngine.Debug.Log("Still multiTouchEnabled");
            UIManager.instance.isMultitouchEnabled = false;
        }

		// With the 3D car disabled, no car, sound controller or wheel rotators exist, so
		// everything below is skipped.
		if(!m_3dCarEnabled) return;

		// m_carSelectTime stays 0 while idle; DoCarSelectionAnimation sets it to the start time
		// and LoadCarSelect resets it to 0.
		if(m_carSelectTime!=0f)
		{
			// Normalised progress through the selection animation, which runs from 0 upward and
			// reaches 1 after m_carSelectTimeLength seconds.
			float time = (Time.time - m_carSelectTime)/m_carSelectTimeLength;
			float time2 = time*time;
            
			// The RPM blends from min to max along the square of progress, so it starts slowly. At
			// time 0.5, time2 is 0.25 and RPM is 0.25*6500 + 0.75*4000 = 4625.
			m_carSoundController.UpdateMotor(time2*m_maxRPM + (1f-time2)*m_minRPM, m_rpmOffset, m_loadOffset);
			// Volume peaks in the middle of the animation: at time 0 and 1 it is 0.2, and at time
			// 0.5 it is 1.2.
			m_carSoundController.VolumeEngineMult = 1f - Mathf.Abs(time*2f-1f) + 0.2f;
			// Wheel spin blends linearly from the idle 0.06 to 0.4. At time 0.5 it is 0.2 + 0.03 =
			// 0.23.
			SetAutoRotateSpeed(time*0.4f + (1f-time)*(0.06f));
			// Smoke alpha is time2*2, so it is 0.5 at time 0.5 and reaches full opacity at about
			// time 0.71.
			if(m_tireSmoke!=null) m_tireSmoke.startColor = new Color(1f,1f,1f,time2*2f);

			// Any key or controller activity skips the rest of the animation. The pending Invoke
			// is cancelled first so LoadCarSelect does not run twice. LoadCarSelect zeroes
			// m_carSelectTime, so the next frames take the idle branch.
			if((RRInput.Instance.CurrentController != null && RRInput.Instance.CurrentController.HasKeyActivity())
                || Input.anyKey)
            {
				CancelInvoke("LoadCarSelect");
				LoadCarSelect();
			} 
		}
		else
		{
			// While idle, the motor is held at minimum RPM and kept silent.
			m_carSoundController.UpdateMotor(m_minRPM, m_rpmOffset, m_loadOffset);
			m_carSoundController.VolumeEngineMult = 0f;
		}
	}
	
	public override void Initialize()
	{
        base.Initialize();

        GameObject go = null;

        UIButton btn = null;

        // the game background
        m_uiBackground = prefabGO.transform.FindChild("UIBackground");
        // The background is stretched to the screen ratio, but its width never goes below
        // minWidthRatio. OnScreenResize repeats this.
        if(m_uiBackground != null) {
            m_uiBackground.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1.0f);
        }

		// the buttons
		go = prefabGO.transform.FindChild("UIButtonLayer/UICareerBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		// The button calls its handler by this method-name string, so renaming a handler must also
		// change the string here.
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCareer";
		GameObject careerGO = go;

		go = prefabGO.transform.FindChild("UIButtonLayer/UIGameCircleBtn").gameObject;
		// This button is hidden and never wired or added to navigation.
		go.SetActive(false);

        go = prefabGO.transform.FindChild("UIButtonLayer/UIGameCenterBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnGameCenter";
        GameObject gameCenterGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIExitBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnExitGame";
		GameObject exitGameGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIGetCashBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnGetCash";
		GameObject getCashGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UILeaderboardsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnLeaderBoard";
		GameObject leaderBoardGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIMoreRRBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnMore";
		GameObject moreGO = go;
        if(RREtcetera.IsAndroidTV())
        {
            moreGO.SetActive(false);
        }

        go = prefabGO.transform.FindChild("UIButtonLayer/UIMultiplayerBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnMultiplayer";
		// The lite build relabels the multiplayer button as an upgrade button. OnMultiplayer sends
		// lite players to the upgrade screen, and purchaseSuccessful restores the label.
		if(CONST.APP_TYPE == eAppType.lite)
		{
			UIButtonExtention btnEx = go.GetComponent<UIButtonExtention>();
			btnEx.SetTextByForce(Language.Get("mainmenu_upgrade_button"));
		}
		GameObject multiplayerGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIOptionsBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnOptionManu";
		GameObject optionsGO = go;		
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UIPracticeBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPractice";
		GameObject practiceGO = go;
		
		go = prefabGO.transform.FindChild("UIButtonLayer/UITournamentBtn").gameObject;
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnTournament";
		GameObject tournamentGO = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIBonusBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnBonus";
        GameObject bonusGO = go;

        go = prefabGO.transform.FindChild("UIButtonLayer/UIAmazonMobileBtn").gameObject;
        btn = go.GetComponent<UIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke = "OnOpenAmazon";
        // The mobile associates button shows only when a mediation controller instance exists, the
        // associates plugin is active and the build is not lite.
        if(RRMediation.RRMediationController.INSTANCE != null){

            if(!RRPlugin.RRPlugins.GetInstance().MobileAssociates.IsActive
               || CONST.APP_TYPE ==  eAppType.lite){
                go.SetActive(false);
            }
        }else{
            go.SetActive(false);
        }
        GameObject amazonbtnGO = go;

		// Setup buttons
		UISoundController.GetInstance().PlayUIMusic();
		
		// Forces a resize pass after the layout has been built.
		RRCore.Instance.ForceResize();

		// Each call registers a button, its neighbour buttons for gamepad navigation and the
		// handler name that OnItemSelect sends with SendMessage. Neighbours point at each other,
		// so adding or removing a button means updating every entry that lists it.
		AddNavButton(careerGO, new []{getCashGO}, null, new []{amazonbtnGO, tournamentGO}, new[]{tournamentGO}, "OnCareer", NavigationAction.HighLightItem, NavigationAction.HighLightItem );

        AddNavButton(tournamentGO, new []{getCashGO}, null, new []{careerGO}, new[]{multiplayerGO}, "OnTournament", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(multiplayerGO, new []{getCashGO}, null, new []{tournamentGO}, new[]{practiceGO}, "OnMultiplayer", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

		AddNavButton(practiceGO, new []{getCashGO}, null, new []{multiplayerGO}, new[]{exitGameGO, gameCenterGO, leaderBoardGO}, "OnPractice", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );
		
		AddNavButton(gameCenterGO, new[]{exitGameGO}, new[]{leaderBoardGO}, new []{practiceGO}, null, "OnGameCenter", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

		AddNavButton(exitGameGO, new[]{moreGO}, new[]{gameCenterGO, leaderBoardGO}, new []{practiceGO}, null, "OnExitGame", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

		AddNavButton(getCashGO, null, new []{practiceGO}, null, new[]{moreGO}, "OnGetCash", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(moreGO, null, new[]{exitGameGO, gameCenterGO, leaderBoardGO}, new []{getCashGO}, null, "OnMore", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(leaderBoardGO, new[]{gameCenterGO, exitGameGO, moreGO}, new[]{optionsGO}, new []{practiceGO}, null, "OnLeaderBoard", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(optionsGO, new[]{leaderBoardGO}, new[]{bonusGO}, new []{practiceGO}, null, "OnOptionManu", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(bonusGO, new[]{optionsGO}, null, new []{practiceGO}, null, "OnBonus", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

        AddNavButton(amazonbtnGO, null, null, null, new[]{careerGO}, "OnAmazonMobile", NavigationAction.HighLightItem, NavigationAction.HighLightItem  );

		// With a gamepad connected, navigation focus is opened after a short delay, once the
		// screen has been set up.
		if( RRInput.AnyActiveController() ){
			Invoke("OnGamePadOpen", 0.5f);
		}

		// the 3d background handling
		Transform lowresback = prefabGO.transform.FindChild("UILowresback");
		// On these device classes the 3D car is turned off, but only if a low-resolution backdrop
		// exists to fall back on.
		if(CONST.DEVICE_CLASS == eDeviceClass.AndroidMedianDevice || 
		    CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice ||
			CONST.DEVICE_CLASS == eDeviceClass.WP8LowDevice)
		{
			if(lowresback!=null)
			{
				m_3dCarEnabled = false;
			}
		}
		
		if(m_3dCarEnabled)
		{
			// The low-resolution backdrop is hidden whenever the 3D scene is shown.
			if(lowresback) lowresback.gameObject.SetActive(false);
			
			UnityEngine.Object obj = Resources.Load("Prefabs/UI/Effects/road_mainmenu");
			// If the road prefab cannot be loaded, the menu falls back to the flat version and the
			// car is never created.
			if(obj)
			{
                go = Instantiate(obj) as GameObject;
				// These must run after the road prefab is instantiated, because they look up
				// objects such as the BG_* roots and car_ROOT by name.
				Update3DBackground();
				CreateMainMenuCar();

                if(RREtcetera.IsAmazonTV()){
                    GameUtil.FindChildByName(m_mainMenuCar,"car_shadow").gameObject.SetActive(false);
                }
			}
			else
			{
				m_3dCarEnabled = false;
			}
		}

        // replace temporarily with camera zoom approach
        go = prefabGO.transform.FindChild("UICamera").gameObject;
        // The UI camera's orthographic size is divided by CONST.DELTA_RATIO.
        go.camera.orthographicSize /= CONST.DELTA_RATIO;
		
		m_musicText = prefabGO.transform.FindChild("UICommonLayer/UIMusic/MusicText").GetComponent<SpriteText>();
		m_musicText.Text = Language.Get("music_ui_music_song");

        // Plugin initialization runs as a coroutine, so it can continue over later frames while
        // the menu is already interactive.
        StartCoroutine(PluginsController.INSTANCE.Initialize());
	}

    /// <summary>
    /// Asks for confirmation first; if the player confirms, the popup calls OnAmazonMobile by name.
    /// </summary>
    private void OnOpenAmazon(){
        PopUpController.INSTANCE.ShowConfirmPopup(
                Language.Get("pause_confirm"),
            Language.Get("text_leave_game"), this, "OnAmazonMobile");
    }

    private void OnAmazonMobile(){
        RRPlugin.RRPlugins.GetInstance().MobileAssociates.openLink("Royal purple","Automotive");
    }

    /// <summary>
    /// Runs when the popup controller finishes initializing, so the first-run tutorial offer can
    /// appear on top of the menu.
    /// </summary>
    private void OnPopupInitialized()
    {
        //force tutorial if this is the first time player start the game
        if(GAME_SETTINGS.ShowTutorial == 0)
        {
                // The flag is set before the popup is shown, so the tutorial is offered only while
                // the setting is 0, whatever the player answers.
                GAME_SETTINGS.ShowTutorial = 1;
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_title"), Language.Get("text_tutorial_body"),
                    this, "OnStartTutorial", null, 0, false);
        }
    }

	private void OnStartTutorial()
	{		
		EtceteraAndroid.showProgressDialog("", "Loading...");
        
        GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;

		string trackName = "tutorial";
		// The tutorial scene name takes the current quality suffix, so each quality tier loads its
		// own scene variant.
		trackName += QUALITY_SPECS.GetTrackQualitySuffix();
		
		Application.LoadLevel(trackName);
	}
	
    // public methods
    public override void OnScreenResize()
    {
        base.OnScreenResize();

        if(m_uiBackground != null) {
            m_uiBackground.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1.0f);
        }
    }

	// private methods
	private void SetAutoRotateSpeed(float speed)
	{
		foreach (AutoRotate ar in m_autoRotates)
		{
			ar.m_rotationSpeed = speed;
		}
	}
	
	/// <summary>
	/// Turns on the background that matches the screen's aspect ratio. Exact float equality is
	/// used, so only exact ratios match: 1136x640 gives 1.775, while a ratio such as 1.7777 falls
	/// through to BG_1280.
	/// </summary>
	private void Update3DBackground()
	{
		float currRatio = ((float)Screen.width)/((float)Screen.height);

		if(GameObject.Find("BG_960")!=null) 
			GameObject.Find("BG_960").SetActive(currRatio == 1.5f);		// 3:2
		
		if(GameObject.Find("BG_1024")!=null) 
			GameObject.Find("BG_1024").SetActive(currRatio == 1.3333334f);		// 4:3
		
		if(GameObject.Find("BG_1136")!=null)
			GameObject.Find("BG_1136").SetActive(currRatio == 1.775f);

		// BG_1280 is the fallback for any ratio not matched above.
		if(GameObject.Find("BG_1280")!=null) 
			GameObject.Find("BG_1280").SetActive((currRatio != 1.5f)  &&
			                                     (currRatio != 1.3333334f)  &&
			                                     (currRatio != 1.775f));
	}
	
	private void CreateMainMenuCar()
	{
		eCarType currCarType;
		CarCostume currCostume;
		currCostume = new CarCostume();
		int currColorIndex = 0;

		// A player with no car sees a fixed default car, costume and colour. Otherwise the current
		// car is shown, and CONST.CAR_TYPE is updated to it as a side effect.
		if(!GameManager.Instance.Player.GetHasCar())
		{
			currCarType = eCarType.car_tomahawk_600gt;
			currCostume.bodyKit = 0;
			currCostume.spoiler = 1;
			currCostume.wheel = 10;
			currCostume.windowColor = 0;
			currColorIndex = 16;
		}
		else
		{
			CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
			currCarType = CONST.CAR_TYPE;
			currCostume = CAR_CUSTOMIZATION.GetCarCostume(currCarType);
			currColorIndex = CAR_CUSTOMIZATION.GetPlayerCarColorIndex(CONST.CAR_TYPE);
		}

		m_mainMenuCar = CAR_SPECS.CreateShowRoomCar(currCarType, currCostume, true, currColorIndex);
		
		GameObject carColGO = m_mainMenuCar.transform.FindChild("car_col").gameObject;
		carColGO.layer = 11;
		// Gives the car body a mesh collider on a dedicated layer.
		carColGO.AddComponent<MeshCollider>();
		
		// Adds one rotator to each of the four wheels, looked up by wheel enum index 0 to 3.
		// SetAutoRotateSpeed later drives all four together.
		for(int i=0; i<4; ++i )
		{
			GameObject currWheelGO = GameUtil.FindChildByName(m_mainMenuCar, CAR_SPECS.GetWheelName((eCarWheel)i));
			m_autoRotates[i] = currWheelGO.AddComponent<AutoRotate>();
		}
		SetAutoRotateSpeed(0.06f);
		
		GameObject carBaseGO = GameObject.Find("car_ROOT");
		m_mainMenuCar.transform.parent = carBaseGO.transform;
		// Local x is zeroed so the car sits centred on car_ROOT. The resulting world position is
		// saved as the reference point for DoCarSelectionAnimation.
		m_mainMenuCar.transform.localPosition = new Vector3(0f,m_mainMenuCar.transform.localPosition.y,m_mainMenuCar.transform.localPosition.z);
		m_carOrigin = m_mainMenuCar.transform.position;
		
		// set audio
		m_carSoundController = CAR_SPECS.SetupSound(ref m_mainMenuCar, eCarDriver.ai);
		m_carSoundController.Init(CAR_SPECS.GetCarSpecs(currCarType).CarSoundType, true);
		// The engine starts silent and unmuted; Update raises the volume only during the selection
		// animation.
		m_carSoundController.VolumeEngineMult = 0f;
		m_carSoundController.SetMute(false);
		m_carSoundController.SetDopplerEffect(0f);
		
		m_tireSmoke = CAR_SPECS.SetupMainMenuParticles(ref m_mainMenuCar);
		// Smoke stays stopped until a mode is picked.
		m_tireSmoke.Stop();
	}
	
	/// <summary>
	/// Starts the car showcase animation and schedules animationCallbackName to run when it ends.
	/// If the 3D car is disabled, it goes straight to LoadCarSelect.
	/// </summary>
	private void DoCarSelectionAnimation(string animationCallbackName)
	{
        // Only the first call per menu instance does anything, so pressing a second mode button
        // cannot start a second animation or load.
        if(m_didCarSelectionAnimation) {
            return;
        }
        m_didCarSelectionAnimation = true;

		if(!m_3dCarEnabled)
		{
			LoadCarSelect();
			return;
		}

		GameObject carBaseGO = GameObject.Find("car_ROOT");
		GameObject cameraPath = (carBaseGO.transform.parent).gameObject;
		
		cameraPath.animation.Play("Selection_mainmenu");
		cameraPath.animation.wrapMode = WrapMode.Once;
		// At half speed the clip takes twice its length. The extra second in m_carSelectTimeLength
		// adds a tail. For example, a 3 s clip gives 7 s before the callback.
		cameraPath.animation["Selection_mainmenu"].speed = 0.5f;
		m_carSelectTime = Time.time;
		m_carSelectTimeLength = cameraPath.animation["Selection_mainmenu"].length*2 + 1f;
		
		// Range with int arguments excludes the upper bound, so this fires with a one-in-fifty
		// chance.
		if(UnityEngine.Random.Range(0,50) == 33)
			m_carSoundController.DoTireStart();
		
		if(m_tireSmoke!=null)
		{
			m_tireSmoke.Play();
			// Smoke starts fully transparent; Update fades it in.
			m_tireSmoke.startColor = new Color(1f,1f,1f,0f);
		}
		
		Invoke(animationCallbackName, m_carSelectTimeLength);
		// Shifts the car's local position by how far its world position has moved from
		// m_carOrigin, the point saved when the car was created.
		m_mainMenuCar.transform.localPosition += m_mainMenuCar.transform.position - m_carOrigin;
	}
	
	private void OnMore()
	{
        Dictionary<string, string> info = new Dictionary<string, string>();
		info.Add(eLocalyticsKey.TellatixMoreUsed.ToString(), "Tellatix_more");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.TellatixMoreChecked.ToString(), info);
		
		PlaySoundById(UISound.NAVIGATION_SOUND);

		// The URL is kept in a field because the confirm popup can only call back a method by name
		// with no arguments. OpenURL reads it from there.
		url = CONST.RRPanelURL;
		PopUpController.INSTANCE.ShowConfirmPopup(
			Language.Get("pause_confirm"),
			Language.Get("text_leave_game"), this, "OpenURL");
	}

	private void OnExitGame()
	{
		// The same handler serves the back and cancel inputs. If a popup is open, it only closes
		// that popup; otherwise it asks whether to quit.
		if(!PopUpController.INSTANCE.IsPopupActive())
		{
			PlaySoundById(UISound.SELECTION_SOUND);	
            PopUpController.INSTANCE.ShowConfirmPopup(
                    Language.Get("pause_confirm"),
                    Language.Get("text_do_you_want"), this, "OnExit");
        }else{
            PopUpController.INSTANCE.OnBack();
        }
	}

	private void OnExit()
	{
		// Quitting kills the current process directly once the player confirms.
		Process.GetCurrentProcess().Kill();
	}
	
	private void OpenURL()
	{
		Application.OpenURL(url);
	}

    /// <summary>
    /// Shows a banner only when a mediation implementation exists; blockLBanner is passed through
    /// to the mediation controller unchanged.
    /// </summary>
    private void showAd(bool blockLBanner = false)
    {
        if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
        {
            RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(true, blockLBanner);
        }
    }

    private void OnBonus()
    {
        showAd(false);
		PlaySoundById(UISound.NAVIGATION_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_extra));
	}

	private void OnCareer()
	{
        // Input is blocked so no other button can be pressed while the selection animation plays
        // and the next scene loads.
        UIManager.instance.blockInput = true;

        Dictionary<string, string> info = new Dictionary<string, string>();
		info.Add(eLocalyticsKey.DriftModesUsed.ToString(), "Career_Mode");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.FavoriteDriftMode.ToString(), info);
		
		PlaySoundById(UISound.SELECTION_SOUND);
		GameManager.Instance.PlayMode = ePlayMode.playmode_career;
		DoCarSelectionAnimation("LoadCarSelect");
	}

	private void LoadCarSelect()
	{
		// Silences the engine and sets m_carSelectTime to 0, which stops Update from ramping the
		// sound or checking for keys again. When the 3D car is off, the controller is null and
		// only the scene load runs.
		if(m_carSoundController != null)
		{
			m_carSoundController.VolumeEngineMult = 0f; // mute the car sound
			m_carSelectTime = 0f; // turn off the sound controller
		}
        StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
	}

	private void OnGameCenter()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		UnityEngine.Debug.Log("OnGameCenter");
		
		// Achievements open only when the player is signed in to the game network; otherwise the
		// press only plays its sound.
		if (RRPlugin.RRPlugins.GetInstance().GameNetwork.IsAuthenticated())
		{
			RRPlugin.RRPlugins.GetInstance().GameNetwork.ShowAchievements();
		}
	}
	
	private void OnGetCash()
	{
        showAd(false);
		PlaySoundById(UISound.EXTRA_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_shop));
	}

	private void OnLeaderBoard()
	{
        showAd(false);
		PlaySoundById(UISound.NAVIGATION_SOUND);
		
		// The leaderboard screen opens on the index one past the number of tracks.
		GAME_SETTINGS.LBDefaultIndex = TRACKS.GetNbTracks()+1;	// this is the total leader boards called "total score"
        StartCoroutine(LoadLevelByName(eGameState.gamestate_leaderboards));
	}

	private void OnMultiplayer()
	{
        UIManager.instance.blockInput = true;

        Dictionary<string, string> info = new Dictionary<string, string>();
		info.Add(eLocalyticsKey.DriftModesUsed.ToString(), "Multiplayer_Mode");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.FavoriteDriftMode.ToString(), info);
		
		PlaySoundById(UISound.SELECTION_SOUND);
		
		
		if(CONST.APP_TYPE == eAppType.lite)
		{
			// Stores the main menu as the next scene to load before the upgrade screen opens.
			CONST.NEXT_LOADING = GameManager.GetLevelName(eGameState.gamestate_main_menu);
            StartCoroutine(LoadLevelByName(eGameState.gamestate_upgrade));
		}
		else
		{
			GameManager.Instance.PlayMode = ePlayMode.playmode_multiplayer;
			DoCarSelectionAnimation("LoadCarSelect");
		}
	}
	
	private void OnOptionManu()
	{
        showAd(false);
		PlaySoundById(UISound.NAVIGATION_SOUND);
        StartCoroutine(LoadLevelByName(eGameState.gamestate_game_options));
	}
	
	private void OnPractice()
	{
        UIManager.instance.blockInput = true;

        Dictionary<string, string> info = new Dictionary<string, string>();
		info.Add(eLocalyticsKey.DriftModesUsed.ToString(), "Practice_Mode");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.FavoriteDriftMode.ToString(), info);
		
		PlaySoundById(UISound.SELECTION_SOUND);
		GameManager.Instance.PlayMode = ePlayMode.playmode_practice;
		
		DoCarSelectionAnimation("LoadCarSelect");
	}
	
	private void OnTournament()
	{
        UIManager.instance.blockInput = true;

        Dictionary<string, string> info = new Dictionary<string, string>();
		info.Add(eLocalyticsKey.DriftModesUsed.ToString(), "Tournament_Mode");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.FavoriteDriftMode.ToString(), info);
		
		PlaySoundById(UISound.SELECTION_SOUND);
		GameManager.Instance.PlayMode = ePlayMode.playmode_tournament;
		// Tournament progress is reset before each new run: it starts at the first stage with no
		// losses and with AI costumes off.
		GAME_SETTINGS.TOURNAMENT_STAGE = eTournamentStage.quater_final;
		SESSION.STAT.TIMES_LOST = 0;
		CONST.AI_HAS_COSTUME = false;
		
		DoCarSelectionAnimation("LoadCarSelect");
	}

    // events
    protected override void OnEnableImpl()
    {
		// Popup events drive navigation focus: when a popup opens the current item is deselected,
		// and when it closes gamepad focus is restored.
		PopUpController.onInitialize += OnPopupInitialized;
		PopUpController.onPopupDone += OnPopupDone;
        IAPController.purchaseItemDoneEvent += purchaseSuccessful;
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;

        // Device back and cancel share OnExitGame, so both either close an open popup or ask
        // whether to quit.
        RRInput.Instance.BindDeviceBackEvent(OnExitGame);
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnExitGame);
    }

    protected override void OnDisableImpl()
    {
		// Must mirror the bindings in OnEnableImpl, or a disabled menu would keep receiving input
		// callbacks.
		PopUpController.onInitialize -= OnPopupInitialized;
		PopUpController.onPopupDone -= OnPopupDone;
        IAPController.purchaseItemDoneEvent -= purchaseSuccessful;

        RRInput.Instance.UnbindDeviceBackEvent(OnExitGame);
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnExitGame);
    }

    // events

    void purchaseSuccessful(string productIdentifier)
    {
        // Reacts only to the full-unlock product. It restores the multiplayer label that the lite
        // build replaced in Initialize, then moves gamepad focus to a new navigation item if a
        // controller is active.
        if( productIdentifier == RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FullUnlock).ProductKey )
        {
            GameObject multiplayerbtn = prefabGO.transform.FindChild("UIButtonLayer/UIMultiplayerBtn").gameObject;
            UIButtonExtention btnEx = multiplayerbtn.GetComponent<UIButtonExtention>();
            btnEx.SetTextByForce(Language.Get("multiplayer").ToUpper());

            if(RRInput.AnyActiveController()){
                FindNextNav();
            }
        }
    }

    void openAppStoreURL(string url )
    {
        Application.OpenURL(url);
    }

    void ResetNativepopup()
    {
    }

    void playerFailedToAuthenticate(string error)
    {
        // Clears the click flag and cancels any pending ResetNativepopup call.
        if(wasBtnCliecked)
        {
            wasBtnCliecked = false;
            CancelInvoke("ResetNativepopup");
        }
    }
	
	private void OnPopupDone()
	{
        if(RRInput.AnyActiveController()){
            OnGamePadOpen();
		}
	}

	private void OnPopupOpen()
	{
        ItemDeselect();
    }

    private void OnItemSelect()
    {
        // Runs the focused button's handler by name through SendMessage, but only when the current
        // navigation entry is usable.
        if(CanUseCaurrentNav && CanBeActiveNav()) {
            SendMessage(currentNav.callBack);
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if(CanUseCaurrentNav && CanBeActiveNav()){  //because we are using left stick to change options, even when pop up are hide. We need to block this too. Otherwise it's glithing badly.

            // Looks up the neighbour registered with AddNavButton for this direction. If there is
            // none, focus stays on the current button and a log line is written.
            UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);
            if(newNav != null){

                // Highlight moves in a fixed order: the old button is turned off before the new
                // one is stored and turned on.
                SetUIControlState(currentNav.owner, false);

                currentNav = newNav;

                SetUIControlState(currentNav.owner, true);
            }else{
                UnityEngine.Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // On resume, it creates or refreshes the version check in the same way as Start.
        if(!pause)
        {
            if(VersionCheck.GetInstance() == null)
            {
                VersionCheck.CreateVersionCheck();
            }else{
                VersionCheck.GetInstance().UpdateVersionCheck();
            }
        }
    }

	// private vars
    private string latest_app_version = string.Empty;

	/// <summary>
	/// World position of the car right after it is placed under car_ROOT, used as the reference for
	/// DoCarSelectionAnimation.
	/// </summary>
	private Vector3 m_carOrigin = Vector3.zero;

	/// <summary>
	/// Engine RPM at idle and at the end of the selection ramp. Update blends between the two.
	/// </summary>
	private float m_minRPM = 4000f;
	private float m_maxRPM = 6500f;
	private float m_rpmOffset = 110f;
	private float m_loadOffset = 6.9f;
	private GameObject m_mainMenuCar;
	/// <summary>
	/// One rotator per wheel, filled in CreateMainMenuCar.
	/// </summary>
	private AutoRotate[] m_autoRotates = new AutoRotate[4];
	private Transform m_uiBackground;
	/// <summary>
	/// Starts true and is turned off by Initialize for slow devices or when the road prefab is
	/// missing. Once false, Update and DoCarSelectionAnimation skip all 3D work.
	/// </summary>
	private bool m_3dCarEnabled = true;

	private CarSoundController m_carSoundController;
	private ParticleSystem m_tireSmoke;
	private string url = string.Empty;
	private float m_volume;
	
	/// <summary>
	/// Time the selection animation started. A value of 0 means idle.
	/// </summary>
	private float m_carSelectTime = 0f;
	/// <summary>
	/// Seconds the selection ramp lasts, and also the delay before the scheduled load.
	/// </summary>
	private float m_carSelectTimeLength = 0f;

    /// <summary>
    /// Latched by DoCarSelectionAnimation and never reset, so one mode selection is allowed per
    /// menu instance.
    /// </summary>
    private bool m_didCarSelectionAnimation = false;

	private SpriteText m_musicText;

    private bool wasBtnCliecked = false;
}
