/*
 * Runs the in-game driving HUD: it loads a device-specific HUD prefab, builds the pause menu and
 * wires the HUD's buttons, texts and input controllers. Awake picks the prefab name, keeps a
 * single instance and creates the pause menu from one of three sources before base.Awake runs.
 * Initialize then looks up named children of prefabGO and reads the pause menu's controller, so
 * the pause menu must exist before Initialize runs. Each Update reads the GameController state to
 * decide which input is polled, whether the race timer runs and whether the replay record icon
 * blinks. Pausing goes through PauseGame, reached from the pause button, the device back event or
 * a DoPause request that Update picks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDController : UIBase
{
    /// <summary>
    /// Seconds of game time between flips of the blinking record icon in UpdateReplayIcon. The
    /// threshold there is multiplied by Time.timeScale, so the blink stays about one real second
    /// long.
    /// </summary>
    private const float replayDeltaTime = 1.0f;

    private GameObject cinematicGO = null;
    private GameObject pauseMenu;
    /// <summary>
    /// Countdown step used by CountDownGame: 3, 2 and 1 show count-down texts, 0 shows the go text,
    /// and -1 starts the game. Initialize resets it to 3, or to -1 when the skip cheat is on.
    /// </summary>
    private int countDownIndex = 3;

    public ComboController m_comboContoller = null;
    private DamageController damageController = null;

    private Transform carAngleIndicator;
    private UIButton carAngleButton;
    /// <summary>
    /// Set once UpdateAngleMeter has disabled the angle button's collider, so it is disabled only
    /// on the first call.
    /// </summary>
    private bool angleIsDestroyed = false;

    private SpriteText speedText;
    private SpriteText speedBonusText; 
    private SpriteText timerText;
    private SpriteText progressText;
    private SpriteText opponentText;
    private SpriteText opponentTotalScoreText;

    private GameObject hudTextsGO;
    /// <summary>
    /// Current phase of the blinking record icon: true shows the record button and false shows the
    /// off button.
    /// </summary>
    private bool replayPingPong = false;
    private GameObject replayGO = null;
    private GameObject achievementGO = null;
    private GameObject m_leftHelpGo = null;
    private GameObject m_rightHelpGo = null;
    private GameObject m_achievementLayer = null;
    private Transform replayText;

    private UIButton replayRecordBtn = null;
    private UIButton replayRecordOffBtn = null;
    /// <summary>
    /// Game time gathered since the last flip of replayPingPong.
    /// </summary>
    private float replayTime = 0f;

    private UIEditModeHandler editModeHandler;

    private PauseMenuController pauseMenuController = null;

    //references
    private carController playerRef;
    private Timer timerRef;
    /// <summary>
    /// Becomes true when UpdatePauseRect has run. Update keeps calling UpdatePauseRect each frame
    /// until then.
    /// </summary>
    private bool pauseTouchAreaInit = false;
    private UIButton pauseBG;
    private UIButton leftBG;
    private UIButton rightBG;

    private UIStateToggleBtn mpkpTB = null;

    private Rect m_pauseRect;
    private GameObject m_hudMusic = null;
    private GameObject m_previewMusic = null;

    /// <summary>
    /// Single live HUD. Awake sets it on the first object, and any later copy destroys its own game
    /// object.
    /// </summary>
    private static HUDController instance = null;
    /// <summary>
    /// Holds the streaming download while CreatePauseMenuFromStreaming waits on it. The coroutine
    /// disposes it and clears it afterwards.
    /// </summary>
    private WWW www;

    private MusicBarController m_hudMusicBar = null;
    private MusicBarController m_prevMusicBar = null;

    public override void Awake()
    {
        // These UIBase settings are assigned before base.Awake, which runs last in this method.
        loadingDelay = 0.5f;
        prefabName = "INGAMEHUD";

        // Device class picks a resolution-specific prefab, and each name gets the language suffix;
        // for example FastDevice_Large gives "INGAMEHUD_1024_LOW" plus the suffix. Classes not
        // listed leave forcedPrefabName as it was.
        switch (CONST.DEVICE_CLASS)
        {
            case eDeviceClass.MediumDevice:
            case eDeviceClass.FastDevice:
                forcedPrefabName = "INGAMEHUD_960_LOW" + GAME_SETTINGS.IngamePrefabLanguageSuffix; break;
            case eDeviceClass.FastDevice_Large: 
                forcedPrefabName = "INGAMEHUD_1024_LOW" + GAME_SETTINGS.IngamePrefabLanguageSuffix; break;
            case eDeviceClass.AndroidSlowDevice:
            case eDeviceClass.AndroidMediDevice:
            case eDeviceClass.AndroidFastDevice:
            case eDeviceClass.WP8LowDevice:
                forcedPrefabName = "INGAMEHUD_1280_LOW" + GAME_SETTINGS.IngamePrefabLanguageSuffix; break;
            case eDeviceClass.MetroDevice:
                forcedPrefabName = "INGAMEHUD_1280_TABLET" + GAME_SETTINGS.IngamePrefabLanguageSuffix; break;
            case eDeviceClass.AndroidSlowLargeDevice:
            case eDeviceClass.AndroidMediLargeDevice:
            case eDeviceClass.AndroidFastLargeDevice:
            case eDeviceClass.MetroRTDevice:
                forcedPrefabName = "INGAMEHUD_1280_TABLET_LOW" + GAME_SETTINGS.IngamePrefabLanguageSuffix; break;
        }

        // A second HUDController destroys its object and returns before it creates a pause menu or
        // runs base.Awake. Only the first one sets itself up.
        if (instance == null)
            instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        // Streaming is asynchronous, so with that loader pauseMenu stays null until the coroutine
        // resumes after the download. A loader type not listed here creates no pause menu at all.
        switch (CONST.UI_LOADER_TYPE)
        {
            case eUIResourceLoader.ResourcesDirectory:
                CreatePauseMenuFromResources();
                break;
            case eUIResourceLoader.StreamingDirectory:
                StartCoroutine(CreatePauseMenuFromStreaming());
                break;
            case eUIResourceLoader.LocalAssetBundleDirectory:
                CreatePauseMenuFromLocalAssetBundle();
                break;
        }

        base.Awake();
    }

    private void CreatePauseMenuFromResources()
    {
        // The path is the resources base path, then "HUD_PAUSE_MENU_", then the resolution text
        // for UIInvalid, then the language suffix.
        string _assetPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        // Any exception while loading or instantiating is caught, and the code retries with the
        // asset named by the UIRetina resolution text. The retry is not inside a try, so a second
        // failure propagates out of Awake.
        try
        {
            pauseMenu = Instantiate(Resources.Load(_assetPath)) as GameObject;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Exception when creating resource:[" + _assetPath + "]\nException:" + e.Message + "\nTrying to load 960 asset...");
            _assetPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText(UIType.UIRetina) + GAME_SETTINGS.PrefabLanguageSuffix;
            Debug.Log (_assetPath);
            pauseMenu = Instantiate(Resources.Load(_assetPath)) as GameObject;
        }
        
        // Scales the menu by the screen width and height ratios. All three loaders finish with
        // this same step.
        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);
    }

    private void CreatePauseMenuFromLocalAssetBundle()
    {
        string _assetPath = CONST.UI_PREFAB_BASE_LOCAL_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        string _assetName = _assetPath + ".unity3d";
        
        // CreateFromFile loads the bundle synchronously. After the main asset is instantiated,
        // Unload(false) frees the bundle but keeps the loaded assets and the instance.
        AssetBundle sprite_assets = AssetBundle.CreateFromFile(_assetName);
        pauseMenu = Instantiate(sprite_assets.mainAsset) as GameObject;
        sprite_assets.Unload(false);
        
        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);
    }

    private IEnumerator CreatePauseMenuFromStreaming()
    {
        string _assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "HUD_PAUSE_MENU_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        string _assetName = _assetPath + ".unity3d";
        
        // yield return suspends the coroutine until the download completes. The bundle is then
        // instantiated, unloaded with false, and the request is disposed.
        www = new WWW(_assetName);
        yield return www;

        pauseMenu = Instantiate(www.assetBundle.mainAsset) as GameObject;

        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;
        
        pauseMenu.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);
    }
    
    /// <summary>
    /// Returns null until the first HUDController's Awake has run.
    /// </summary>
    public static HUDController GetInstance()
    {
        return instance;
    }

    public ComboController ComboController
    {
        get { return m_comboContoller; }
    }

    /// <summary>
    /// Enables multitouch and starts in the cinematic layout, which hides the driving controls
    /// behind the cinematic overlay.
    /// </summary>
    public override void Start()
    {
        base.Start();

        UIManager.instance.isMultitouchEnabled = true;
        ChangeCinematicView(true);
    }

    public override void OnScreenResize()
    {
        base.OnScreenResize();
        UpdatePauseRect();
    }

    /// <summary>
    /// Depends on Initialize having found HUD_MUSIC and added its MusicBarController. ShowHUD
    /// deactivates this bar again.
    /// </summary>
    public void ShowHUDMusicBar(string text)
    {
        m_hudMusic.SetActive(true);
        m_hudMusicBar.UpdateMusicText(text);
        m_hudMusicBar.ShowText ();
    }


    public MusicBarController PreviewMusicBar
    {
        get { return m_prevMusicBar; }
    }


    /// <summary>
    /// Looks up prefab children by name and caches them. Apart from the replay record buttons and
    /// TEXT_SPEEDBONUS, every child looked up here must exist, because the results are used without
    /// a null check.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // The combo controller is built first because the countdown, event forwarders and ShowHUD
        // all go through it.
        m_comboContoller = new ComboController(prefabGO);

        replayGO = GameUtil.FindChildByName(prefabGO, "HUD_HIGHLIGHTS_TOPBAR");
        replayText = replayGO.transform.FindChild("TEXT_REPLAY");
        hudTextsGO = GameUtil.FindChildByName(prefabGO, "HUD_TEXTS");
        cinematicGO = GameUtil.FindChildByName(prefabGO, "HUD_CINEMATIC");
        pauseBG = GameUtil.FindChildByName(prefabGO, "HUD_PAUSE_BG").GetComponent<UIButton>();
        leftBG = GameUtil.FindChildByName(prefabGO, "HUD_LEFT_BG").GetComponent<UIButton>();
        rightBG = GameUtil.FindChildByName(prefabGO, "HUD_RIGHT_BG").GetComponent<UIButton>();
        mpkpTB = GameUtil.FindChildByName(prefabGO, "HUD_MPH_KPH").GetComponent<UIStateToggleBtn> ();
        achievementGO = GameUtil.FindChildByName(prefabGO, "ACHIEVEMENT");
        m_achievementLayer = achievementGO.transform.FindChild("UIAchievementLayer").gameObject;
        m_hudMusic = prefabGO.transform.FindChild("HUD_MUSIC").gameObject;
        // Music bar controllers are added at runtime to both music objects. The preview one sits
        // under HUD_CINEMATIC, so it goes away when StartCountDown destroys that object.
        m_hudMusicBar = m_hudMusic.AddComponent<MusicBarController>();
        m_previewMusic = cinematicGO.transform.FindChild("PREVIEW_MUSIC").gameObject;
        m_prevMusicBar = m_previewMusic.AddComponent<MusicBarController>();

        Transform replayButton = replayGO.transform.FindChild("HUD_REPLAY_RECORD");

        // Both record buttons are optional; ChangeReplayView and UpdateReplayIcon check them for
        // null before use.
        if (replayButton != null)
        {
                replayRecordBtn = replayButton.GetComponent<UIButton>();
        }

        Transform replayOffButton = replayGO.transform.FindChild("HUD_REPLAY_RECORD_OFF");

        if (replayOffButton != null)
        {
            replayRecordOffBtn = replayOffButton.GetComponent<UIButton>();
        }

        // The toggle only displays the speed unit. controlIsEnabled is set to false so touching it
        // does not change the state.
        if (GAME_SETTINGS.UnitType == eSpeedUnit.kph)
        {
            mpkpTB.SetToggleState("kph");
        }
        else
        {
            mpkpTB.SetToggleState("mph");
        }

        mpkpTB.controlIsEnabled = false;

        speedText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_SPEED").GetComponent("SpriteText");

        // When TEXT_SPEEDBONUS is missing, speedBonusText stays null, and SetSpeedo then writes
        // every speed to speedText.
        if (GameUtil.FindChildByName(hudTextsGO, "TEXT_SPEEDBONUS")!=null)
            speedBonusText= (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_SPEEDBONUS").GetComponent("SpriteText");
        else
            Debug.LogWarning("Missing TEXT_SPEEDBONUS in prefab " + prefabGO.name,prefabGO);

        timerText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TIMER").GetComponent("SpriteText");
        progressText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_PROGRESS").GetComponent("SpriteText");
        // Uses the write-only setter, so the progress text starts as "0%".
        ProgressPercent = 0;
        opponentText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_OPPONENT").GetComponent("SpriteText");
        opponentTotalScoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TOTAL_SCORE_OPPONENT").GetComponent("SpriteText");
        opponentTotalScoreText.Text = "0";
        


        // This needs pauseMenu to exist already, which the loader branch in Awake has to provide.
        pauseMenuController = (PauseMenuController)pauseMenu.GetComponent("PauseMenuController");

        // The Timer sits on the timer text's object. Update drives it through doUpdate instead of
        // relying on Unity's own update.
        timerRef = timerText.gameObject.AddComponent(typeof(Timer)) as Timer;
        damageController = prefabGO.AddComponent(typeof(DamageController)) as DamageController;

        // If the reset flag is 1, the layout is reset to the default hand position once and the
        // flag is set to 0, so later loads keep the player's layout.
        editModeHandler = prefabGO.AddComponent(typeof(UIEditModeHandler)) as UIEditModeHandler;
        editModeHandler.InitializeEditMode();

        if (GAME_SETTINGS.ResetUILayout == 1)
        {
            UIEditModeHandler.INSTANCE.ResetToDefaultHandPosition();
            GAME_SETTINGS.ResetUILayout = 0;
        }

        // The input controllers are added as components. UpdateUIControllers later reaches them
        // through their static INSTANCE fields.
        prefabGO.AddComponent(typeof(HandbrakeController));
        prefabGO.AddComponent(typeof(SteeringWheelController));

        prefabGO.AddComponent(typeof(ThrottleController));
        prefabGO.AddComponent(typeof(PedalController));
        prefabGO.AddComponent(typeof(maskMapController));

        GameObject _carAngleIndicator = GameUtil.FindChildByName(prefabGO, "HUD_CARANGLE_INDICATOR");
        carAngleButton = _carAngleIndicator.GetComponentInChildren<UIButton>();
        carAngleIndicator = _carAngleIndicator.transform.Find("INDICATOR");

        // The skip cheat sets the index to -1, so the first CountDownGame call starts the game at
        // once.
        if (CHEATS.s_skipCountDown)
        {
            countDownIndex = -1;
        }
        else
        {
            countDownIndex = 3;
        }

        // The button calls PauseGame by method name on this script. Its touch scale is 1.5 on x
        // and y.
        pauseBG.scriptWithMethodToInvoke = this;
        pauseBG.methodToInvoke = "PauseGame";
        pauseBG.touchScaleFactor = new Vector3(1.5f, 1.5f, 1.0f);

        // On Android TV the pause button is hidden, which leaves the device back event as the way
        // to reach PauseGame.
        if (RREtcetera.IsAndroidTV ())
        {
            pauseBG.Hide (true);
        }

        UIButton temp;

        // Both help buttons open the achievement panel, with a touch scale of 3. Which one shows
        // depends on the hand layout, set in ShowHUD and OnChangeHand.
        temp = achievementGO.transform.Find("HelpBtnLeft").gameObject.GetComponent<UIButton>();
        temp.scriptWithMethodToInvoke = this;
        temp.methodToInvoke = "OnAchievement";
        temp.touchScaleFactor = new Vector3(3.0f, 3.0f, 1.0f);
        m_leftHelpGo = temp.gameObject;

        temp = achievementGO.transform.Find("HelpBtnRight").gameObject.GetComponent<UIButton>();
        temp.scriptWithMethodToInvoke = this;
        temp.methodToInvoke = "OnAchievement";
        temp.touchScaleFactor = new Vector3(3.0f, 3.0f, 1.0f);
        m_rightHelpGo = temp.gameObject;

        GameObject achievementCloseButton = m_achievementLayer.transform.FindChild("UICloseBtn").gameObject;
        temp = achievementCloseButton.GetComponent<UIButton>();
        temp.scriptWithMethodToInvoke = this;
        temp.methodToInvoke = "OnAchievementClose";
        temp.touchScaleFactor = new Vector3(2.0f, 2.0f, 1.0f);

        // The layer has its own button, so tapping anywhere on it closes the panel, the same as
        // the close button.
        temp = m_achievementLayer.GetComponent<UIButton>();
        temp.scriptWithMethodToInvoke = this;
        temp.methodToInvoke = "OnAchievementClose";

        // Registers the close button for controller navigation, so the select action also calls
        // OnAchievementClose.
        AddNavButton(achievementCloseButton, null, null, null, null, "OnAchievementClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    public DamageController Damage
    {
        get { return damageController; }
    }

    public Timer Timer
    {
        get { return timerRef; }
    }

    public SpriteText TimerText
    {
        get { return timerText; }
    }

    public SpriteText ProgressText
    {
        get { return progressText; }
    }

    /// <summary>
    /// Write-only; the value gets a percent sign, so 42 gives "42%".
    /// </summary>
    public int ProgressPercent
    {
        set { progressText.Text = value + "%"; }
    }

    public SpriteText OpponentScoreText
    {
        get { return opponentTotalScoreText; }
    }

    public GameObject ReplayUI
    {
        get { return replayGO; }
    }

    public GameObject CinematicGO
    {
        get { return cinematicGO; }
    }

    /// <summary>
    /// These event handlers only forward to the combo controller, which Initialize must have
    /// created.
    /// </summary>
    public void OnCollision()
    {
        m_comboContoller.OnCollision();
    }

    public void OnWrongWay(bool isActive)
    {
        m_comboContoller.OnWrongWay(isActive);
    }

    public void OnOffTrack()
    {
        m_comboContoller.OnOffTrack();
    }

    public void OnTimeUp()
    {
        m_comboContoller.OnTimeUp();
    }

    public void OnGameFinished()
    {
        m_comboContoller.OnGameFinished();
    }

    /// <summary>
    /// In free play the achievement layer closes, and only the help button on the side away from
    /// the layout shows. A left layout shows the right button, the same rule ShowHUD applies.
    /// </summary>
    public void OnChangeHand()
    {
        m_comboContoller.SyncHandChange();

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_freeplay)
        {
            achievementGO.transform.Find("UIAchievementLayer").gameObject.SetActive(false);

            if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left)
            {
                m_leftHelpGo.SetActive(false);
                m_rightHelpGo.SetActive(true);
            }
            else
            {
                m_leftHelpGo.SetActive(true);
                m_rightHelpGo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works only while the game is running. The game is paused by a message to GameController
    /// before the panel opens.
    /// </summary>
    void OnAchievement()
    {
        if (GameController.GetInstance().GameCurrentState != GameState.GameRunning)
            return;

        PlaySoundById(UISound.NAVIGATION_SOUND);
        GameController.GetInstance().SendMessage("OnGamePause", new GameEvent(GameEvent.PAUSE_GAME));

        m_achievementLayer.SetActive(true);

        GameObject go;
        SpriteText desc;
        UIStateToggleBtn toggle;
        sTrackAchievementData data = TRACKS.GetTrackAchievement(CONST.TRACK_TYPE);

        // Rows are named "UIAchievements/1" to "UIAchievements/5". Rows 3 to 5 format the track
        // data at indices 0, 1 and 2, and row 3's value is formatted as a time.
        for (int i = 0; i < 5; i++)
        {
            go = m_achievementLayer.transform.FindChild("UIAchievements/" + (i + 1).ToString()).gameObject;
            desc = go.transform.FindChild("DESC").gameObject.GetComponent<SpriteText>();
            toggle = go.transform.FindChild("TOGGLE").gameObject.GetComponent<UIStateToggleBtn>();
            toggle.controlIsEnabled = false;

            switch (i)
            {
                case 0: desc.Text = Language.Get("achievement1_text"); break;
                case 1: desc.Text = Language.Get("achievement2_text"); break;
                case 2: desc.Text = string.Format(Language.Get("achievement3_text"), GameUtil.GetFormatedTimeForAchievement(data.m_dataList[0])); break;
                case 3: desc.Text = string.Format(Language.Get("achievement4_text"), data.m_dataList[1]); break;
                case 4: desc.Text = string.Format(Language.Get("achievement5_text"), data.m_dataList[2]); break;
            }

            // The row index is passed zero-based, so row "1" asks IsDone about achievement 0.
            toggle.SetToggleState(ACHIEVEMENT.IsDone(CONST.TRACK_TYPE, i) == true ? "ON" : "OFF");
        }

        // With an active controller, navigation highlight moves into the newly opened panel.
        if (RRInput.AnyActiveController())
            FindNextNav();
    }

    /// <summary>
    /// Undoes OnAchievement in reverse order: clears the controller selection, hides the layer,
    /// then sends the resume message to GameController.
    /// </summary>
    void OnAchievementClose()
    {
        if (RRInput.AnyActiveController())
            ItemDeselect();

        PlaySoundById(UISound.BACK_SOUND);

        m_achievementLayer.SetActive(false);
        GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));
    }

    /// <summary>
    /// Hides a child by moving it 2000 units along world x instead of deactivating it, so the
    /// object stays active. The 1000 threshold makes repeated calls harmless: a child at x = 100
    /// hidden moves to 2100, hiding it again does nothing, and showing it returns it to 100. Shown
    /// children must therefore sit left of x = 1000.
    /// </summary>
    void ChangeChildVisibility(GameObject parent, string childName, bool isVisible)
    {
		
        Transform childTransform = parent.transform.FindChild(childName);
		if (childTransform)
		{
	        GameObject child = childTransform.gameObject;			
	        if (child != null)
	        {
		        if (child.transform.position.x > 1000.0f && isVisible == true)
		        {
		            child.transform.position -= new Vector3(2000.0f, 0.0f, 0.0f);
		        }
				else if (child.transform.position.x < 1000.0f && isVisible == false)
				{
					child.transform.position += new Vector3(2000.0f, 0.0f, 0.0f);
				}
	        }
	        else
	        {
	            Debug.LogWarning("Cannot find child named " + childName, parent);
	        }
		}
		else
        {
			Debug.LogWarning("Cannot find child transform named " + childName, parent);
		}
    }

    /// <summary>
    /// Looks up a direct child by name and sets its active state. A missing child is skipped with
    /// no warning.
    /// </summary>
    void SetChildActive(GameObject parent, string childName, bool isActive)
    {
        GameObject child = GameUtil.FindChildByName(parent, childName);

        Transform childTransform = parent.transform.FindChild(childName);
        if (childTransform)
        {
            GameObject child2 = childTransform.gameObject;
            if (child2 != null)
            {
              child2.SetActive (isActive);
            }
        }
    }

    /// <summary>
    /// Cinematic mode shows only HUD_CINEMATIC and moves the driving controls, music bar and
    /// achievement buttons away. Turning it off does the reverse.
    /// </summary>
    public void ChangeCinematicView(bool isCinematic)
    {
        ChangeChildVisibility(prefabGO, "HUD_BG", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_CARANGLE_INDICATOR", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_CINEMATIC", isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_DAMAGEBAR", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_EBRAKE", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_GASPEDAL", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_GASPEDAL_REVERSE_ARROW", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_HIGHLIGHTS_TOPBAR", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_LOCATORS", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_MINIMAP", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_STEERING", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_TEXTS", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_THROTTLEBAR_A", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_THROTTLEBAR_B", !isCinematic);
        ChangeChildVisibility(prefabGO, "HUD_MUSIC", !isCinematic);
        ChangeChildVisibility(prefabGO, "ACHIEVEMENT", !isCinematic);
    }
    
    /// <summary>
    /// Replay mode shows the highlights top bar and hides the driving controls. Unlike the
    /// cinematic view, it leaves HUD_CINEMATIC and HUD_MUSIC where they are.
    /// </summary>
    public void ChangeReplayView(bool isReplay)
    {
        ChangeChildVisibility(prefabGO, "HUD_BG", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_CARANGLE_INDICATOR", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_DAMAGEBAR", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_EBRAKE", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_GASPEDAL", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_GASPEDAL_REVERSE_ARROW", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_HIGHLIGHTS_TOPBAR", isReplay);
        ChangeChildVisibility(prefabGO, "HUD_LOCATORS", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_MINIMAP", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_STEERING", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_TEXTS", !isReplay );
        ChangeChildVisibility(prefabGO, "HUD_THROTTLEBAR_A", !isReplay);
        ChangeChildVisibility(prefabGO, "HUD_THROTTLEBAR_B", !isReplay);
        ChangeChildVisibility(prefabGO, "ACHIEVEMENT", !isReplay);

        replayGO.SetActive(true);

        SetChildActive(replayGO, "HUD_REPLAY_SPONSOR", true);
        SetChildActive(replayGO, "TEXT_REPLAY", true);

		// When HasKamcord returns true, the replay text moves beside the record button, and the
		// record button is turned on. The off button is then set to the opposite of the record
		// button's activeInHierarchy. When HasKamcord returns false, both buttons are hidden.
		if (replayRecordBtn != null)
        {
            if (QUALITY_SPECS.HasKamcord())
            {
                // x is the button's center point x plus a third of its width, plus the button's
                // world x. For example, center 0, width 90 and position 200 give 0 + 30 + 200 =
                // 230.
                float replayTextX = (replayRecordBtn.GetCenterPoint() + Vector3.right * replayRecordBtn.width / 3.0f).x + replayRecordBtn.transform.position.x;
                replayText.position = new Vector3(replayTextX, replayText.position.y, replayText.position.z);
                replayRecordBtn.gameObject.SetActive(true);
                if (replayRecordOffBtn != null)
                    replayRecordOffBtn.gameObject.SetActive(!replayRecordBtn.gameObject.activeInHierarchy);
            }
            else
            {
                replayRecordBtn.gameObject.SetActive(false);
                if (replayRecordOffBtn != null)
                    replayRecordOffBtn.gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// Destroying the cinematic object means later ChangeCinematicView calls cannot find
    /// HUD_CINEMATIC and only log a warning for it.
    /// </summary>
    public void StartCountDown()
    {
        Destroy(cinematicGO);
        CountDownGame();
    }

    /// <summary>
    /// Resets the HUD's visibility for the current state and play mode each time it is shown. The
    /// replay bar shows only during a replay, and the pause menu only while paused.
    /// </summary>
    public void ShowHUD()
    {
        prefabGO.SetActive(true);
        m_hudMusic.SetActive(false);
        m_comboContoller.ImgTireMark.SetActive(false);
        replayGO.SetActive(GameController.GetInstance().GameCurrentState == GameState.GameReplay);
        m_achievementLayer.SetActive (false);

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_freeplay)
        {
            if (GAME_SETTINGS.HUDLayout == eHUDLayout.layout_left)
            {
                m_leftHelpGo.SetActive(false);
                m_rightHelpGo.SetActive(true);
            }
            else
            {
                m_leftHelpGo.SetActive(true);
                m_rightHelpGo.SetActive(false);
            }
        }
        else
        {
            m_leftHelpGo.SetActive(false);
            m_rightHelpGo.SetActive(false);
        }


        // The pause menu and its root are checked because the pause menu may not have been created
        // yet.
        if (pauseMenuController && pauseMenuController.m_pauseRoot)
           pauseMenuController.SetVisible(GameController.GetInstance().GameCurrentState == GameState.GamePaused);

        // Opponent texts show when an AI exists. Multiplayer and tournament modes force them on,
        // and multiplayer also fills in the remote player's name.
        opponentText.gameObject.SetActive(GameController.GetInstance().GetAI() != null);
        opponentTotalScoreText.gameObject.SetActive(GameController.GetInstance().GetAI() != null);



        if (GameManager.Instance!=null)
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer ||
            GameManager.Instance.PlayMode==ePlayMode.playmode_tournament)
        {
            opponentText.gameObject.SetActive(true);
            opponentTotalScoreText.gameObject.SetActive(true);
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
                opponentText.Text = ConnectionManager.INSTANCE.RemotePlayerName;
        }
        // Resets the angle indicator to 0 degrees. The first call also disables the indicator
        // button's collider.
        UpdateAngleMeter(0.0f);

        // Practice hides the time icon, which matches Update not running the timer in practice.
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_practice)
        {
            prefabGO.transform.FindChild("HUD_BG/HUD_TIME_ICON").gameObject.SetActive(false);
        }
    }

    public void HideHUD()
    {
        prefabGO.SetActive(false);
    }

    /// <summary>
    /// Calls itself again through Invoke every 2 seconds. Starting from 3, it shows count_down3,
    /// count_down2 and count_down1 with the count-down prefab, then count_down0 with the go prefab.
    /// It then sends OnGameStart on the fifth call, 8 seconds after the first.
    /// </summary>
    private void CountDownGame()
    {
        if (countDownIndex < 0)
        {
            m_comboContoller.TxtDrift.Text = Language.Get("current_combo");
            m_comboContoller.TxtDrift.gameObject.SetActive(false);
            GameController.GetInstance().SendMessage("OnGameStart", new GameEvent(GameEvent.START_GAME));
            return;
        }
        else if (countDownIndex == 0)
        {
            Instantiate(Resources.Load("Prefabs/InGame/goPrefab"));
        }
        else
        {
            Instantiate(Resources.Load("Prefabs/InGame/countDownPrefab"));
        }

        m_comboContoller.TxtDrift.gameObject.SetActive(true);

        string text = "count_down" + countDownIndex;
        m_comboContoller.TxtDrift.Text = Language.Get(text);
        countDownIndex--;
        Invoke("CountDownGame", 2.0f);
    }

    /// <summary>
    /// Links the combo controller to the player car. Update does the same if the player is still
    /// missing.
    /// </summary>
    void OnGameStart(DMEvent evt)
    {
        playerRef = GameController.GetInstance().GetPlayer();
        m_comboContoller.Car = playerRef;
    }

    void OnGameEnd(DMEvent evt)
    {
    }

    /// <summary>
    /// Hides the achievement layer and the pause menu together, whichever of them caused the pause.
    /// </summary>
    void OnGameResume(DMEvent evt)
    {
        if (m_achievementLayer != null)
        {
            m_achievementLayer.SetActive(false);
        }

        pauseMenuController.SetVisible(false);
    }

    /// <summary>
    /// Nothing runs until the UI has initialized. While no player exists, each frame only tries to
    /// fetch one and then returns.
    /// </summary>
    public override void Update()
    {
        if (!isInit)
            return;

        base.Update();

		if (GameController.GetInstance() == null)	return;
		
        if (playerRef == null)
        {
            playerRef = GameController.GetInstance().GetPlayer();
            m_comboContoller.Car = playerRef;

            return;
        }

        GameState currentState = GameController.GetInstance().GameCurrentState;

        // The race timer runs while running, except in practice. In the countdown and finished
        // states it runs only in multiplayer. Replay and ending states only blink the record icon.
        switch (currentState)
        {
            case GameState.GameCountDownFade:
                CheckKeyBoardInput();
                break;
            case GameState.GameRunning:
                CheckKeyBoardInput();
                CheckXperiaInput();
                if (GameManager.Instance.PlayMode != ePlayMode.playmode_practice)
                {
                    timerRef.doUpdate();
                }
                break;
            case GameState.GameCountDownStart:
            case GameState.GameCountDown:
            case GameState.GameFinished:
                CheckKeyBoardInput();
                CheckXperiaInput();

                if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
                {
                    timerRef.doUpdate();
                }
                break;
            case GameState.GameReplay:
            case GameState.GameEnding:
                if (QUALITY_SPECS.HasKamcord())
                {
                    UpdateReplayIcon();
                }
                break;

        }

        if (!pauseTouchAreaInit)
        {
            UpdatePauseRect();
        }

        // A pause requested through DoPause runs here on the next frame, and PauseGame clears the
        // request.
        if (bDoPause == true) {
            PauseGame ();
        } 

        else if (GameController.GetInstance () && GameController.GetInstance ().GameCurrentState == GameState.GameRunning && IsPauseMenuPressed())
        {
            PauseGame();
        }
    }

    /// <summary>
    /// At timeScale 0 the icon freezes. Time.deltaTime is scaled and the threshold is 1 ×
    /// timeScale, so at timeScale 0.5 the icon flips after 0.5 scaled seconds, which is still about
    /// 1 real second.
    /// </summary>
    void UpdateReplayIcon()
    {
        if (Time.timeScale == 0.0f)
            return;

        replayTime += Time.deltaTime;

        if (replayTime > replayDeltaTime * Time.timeScale)
        {
            replayTime = 0.0f;
            replayPingPong = !replayPingPong;
        }

        if (replayRecordBtn != null)
            replayRecordBtn.gameObject.SetActive(replayPingPong);
        if (replayRecordOffBtn != null)
            replayRecordOffBtn.gameObject.SetActive(!replayPingPong);
    }

    /// <summary>
    /// The yes answer of the tutorial exit popup. It mutes the car and sets the time scale to 2,
    /// then loads the scene saved under KEY_PREV_SCENE, or the main menu if none was saved.
    /// </summary>
    void OnQuitTutorial()
    {
        playerRef.carSounds.ForceMute(true);
		Time.timeScale = 2.0f;
        String sceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
		StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(sceneName));
    }

    /// <summary>
    /// The no answer: it resumes the game through the same message used by the achievement panel.
    /// </summary>
    void OnTutorialNotQuit()
    {
        PlaySoundById(UISound.SELECTION_SOUND);
        GameController.GetInstance().SendMessage("OnGameResume", new GameEvent(GameEvent.RESUME_GAME));
    }

    /// <summary>
    /// Only sets a flag, so the pause happens in Update. Multiplayer ignores the request.
    /// </summary>
    public void DoPause() {
        if (GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer) {
            bDoPause = true;
        }        
    }

    /// <summary>
    /// Opens the pause the same way as PauseGame's running branch, but without checking the current
    /// game state. Multiplayer plays the sound and does not pause.
    /// </summary>
    public void PauseGameByScreenOverlay()
    {  
        PlaySoundById(UISound.EXTRA_SOUND);

        bool isEnable = true;

        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            isEnable = false;
        }

        Debug.Log("PauseGame---->2");

        if (isEnable)
        {
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
            {
                PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_exit_tutorial_popup"), this, "OnQuitTutorial", "OnTutorialNotQuit", 0, false, false);
            }
            else
            {
                pauseMenuController.SetVisible(true);
                pauseMenuController.OnPause();
            }

            GameController.GetInstance().OnGamePause(new GameEvent(GameEvent.PAUSE_GAME));
        }
    }

    /// <summary>
    /// Acts as a toggle for the pause button and the device back event. While running it pauses,
    /// showing the exit popup in the tutorial or the pause menu otherwise. While paused, it closes
    /// an open popup first; if none is open, it resumes only when a controller is active or
    /// Action13 was just released.
    /// </summary>
    void PauseGame()
    {
        Debug.Log ("PauseGame---->1");
        if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
        {
            PlaySoundById(UISound.EXTRA_SOUND);



            bool isEnable = true;

            if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
            {
                isEnable = false;
            }

            Debug.Log ("PauseGame---->2");

            if (isEnable)
            {
                if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
                {
                    PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_exit_tutorial_popup"), this, "OnQuitTutorial", "OnTutorialNotQuit", 0, false, false);
                }
                else
                {
                    pauseMenuController.SetVisible(true);
                    pauseMenuController.OnPause();
                }

                GameController.GetInstance().OnGamePause(new GameEvent(GameEvent.PAUSE_GAME));
            }
        }
        else if (GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            Debug.Log ("PauseGame---->3");
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
            {
                if (PopUpController.INSTANCE.IsPopupActive())
                {
                    PopUpController.INSTANCE.OnBack();
                }
            }
            else if (PopUpController.INSTANCE.IsPopupActive())
            {
                PopUpController.INSTANCE.OnBack();
            }
            else
            {
                if (RRInput.AnyActiveController() || (RRInput.Instance.GetKeyUp (RRInput.eKey.Action13)))
                {
                    ResumeGame();
                }
            }
        }
        else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial && PopUpController.INSTANCE.IsPopupActive())
        {
            PopUpController.INSTANCE.OnBack();
        }

		bDoPause = false;
    }

    /// <summary>
    /// Bound to the select event, and changes the camera only while the game is running.
    /// </summary>
    void OnCameraChange()
    {
        if (GameController.GetInstance() != null)
        {
            if (GameController.GetInstance().GameCurrentState == GameState.GameRunning)
            {
                pauseMenuController.ChangeCameraMode();
            }
        }
    }

    /// <summary>
    /// If a popup is open, the tutorial treats resume as answering no. Other modes play the locked
    /// sound and stay paused.
    /// </summary>
    void ResumeGame()
    {
        if (GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            if (PopUpController.INSTANCE && PopUpController.INSTANCE.IsPopupActive())
            {
                if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
                {
                    OnTutorialNotQuit();
                }
                else
                {
                    PlaySoundById(UISound.LOCKED_UPGRADE);
                }
            }
            else
            {
                pauseMenuController.OnResume();
            }
        }
    }

    /// <summary>
    /// Speeds below the threshold go to the normal text; speeds at or above it go to the bonus
    /// text. In mph, 64 shows normal and 65 shows bonus. The kph threshold is 65 converted by
    /// MileToKm and truncated to an int.
    /// </summary>
    public void SetSpeedo(int speed)
    {
        int thresholdSpeed = 65;

        if (GAME_SETTINGS.UnitType == eSpeedUnit.kph)
        {
            thresholdSpeed = (int)GameUtil.MileToKm(65.0f);
        }
        
        if (speedBonusText != null)
        {
            if (speed < thresholdSpeed)
            {
                speedText.Text = speed.ToString();
                speedText.gameObject.SetActive(true);
                speedBonusText.gameObject.SetActive(false);
            }
            else
            {
                speedBonusText.Text = speed.ToString();
                speedBonusText.gameObject.SetActive(true);
                speedText.gameObject.SetActive(false);
            }
        }
        else
        {
            // Without a bonus text, debug builds prefix the speed with "@ ".
            if (Debug.isDebugBuild)
	        {
		        speedText.Text = "@ " + speed.ToString();
	        }
	        else
	        {
		        speedText.Text = speed.ToString();
	        }
        }

    }

    /// <summary>
    /// Rotates the parent about z by the given angle. The child's x scale, sin(WIDTH_RATIO), and
    /// the parent's x scale, 1/sin(WIDTH_RATIO), multiply to 1; for example, a ratio of 1 gives
    /// about 0.841 and 1.188.
    /// </summary>
    public void UpdateAngleMeter(float angle)
    {
        carAngleIndicator.parent.localEulerAngles = new Vector3(0, 0, angle);
        carAngleIndicator.localScale = new Vector3(Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);
        carAngleIndicator.parent.localScale = new Vector3(1.0f / Mathf.Sin(CONST.WIDTH_RATIO), 1, 1);

        if(!angleIsDestroyed && carAngleButton && carAngleButton.collider)
        {
            carAngleButton.collider.enabled = false;
            angleIsDestroyed = true;
        }
    }


    /// <summary>
    /// Analog Axis5 is passed straight to the motor, and Action0 or Action7 gives full throttle.
    /// Once any throttle has been applied, ThrottleHandled stays 1, so every later frame without
    /// throttle calls the deceleration.
    /// </summary>
    void CheckXperiaInput()
    {
        if (RRInput.AnyActiveController())
        {
			if ( (RRInput.Instance.GetKey(RRInput.eKey.Action0)) || (RRInput.Instance.GetKey(RRInput.eKey.Action7))
                 || (Mathf.Abs (RRInput.Instance.GetAxis(RRInput.eAxis.Axis5)) > 0.0f))
			{
				ThrottleHandled = 1;
				if (Mathf.Abs (RRInput.Instance.GetAxis(RRInput.eAxis.Axis5)) > 0.0f)
				{
                    playerRef.UpdateMotor(RRInput.Instance.GetAxis(RRInput.eAxis.Axis5), false);
				}
				else
				{
					HandleThrottleAccelaration();
				}
			}
			else
			{
				if (ThrottleHandled != -1)
				{
					HandleThrottleDecelaration();
				}
			}

			// The reverse axis is scaled by -0.5, so a full 1.0 gives -0.5, the same as the
			// digital reverse. Releasing stops reverse once and sets the flag back to 0.
			if ((RRInput.Instance.GetKey(RRInput.eKey.Action2)) || (Mathf.Abs (RRInput.Instance.GetAxis(RRInput.eAxis.Axis4)) > 0.0f) )
            {
                ReverseHandled = 1;

				if (Mathf.Abs (RRInput.Instance.GetAxis(RRInput.eAxis.Axis4)) > 0.0f)
				{
                    playerRef.UpdateReverseMotor(RRInput.Instance.GetAxis(RRInput.eAxis.Axis4) * -0.5f, false);
				}
				else
				{
					HandleReverse();
				}
            }
			else
			{
				if (ReverseHandled == 1)
				{
					HandleStopReverse();
					ReverseHandled = 0;
				}
			}
        }

        // C or a released Action3 changes the camera only while running with an active controller.
        if (Input.GetKey(KeyCode.C) || (RRInput.Instance.GetKeyUp (RRInput.eKey.Action3)))
        {
            if (GameController.GetInstance().GameCurrentState == GameState.GameRunning && RRInput.AnyActiveController())
            {
                pauseMenuController.ChangeCameraMode();
            }
        }
    }

    /// <summary>
    /// The DPadAccel axis is overridden to full throttle by Action0 or Action8. Reverse follows the
    /// same press-and-release rule as CheckXperiaInput, and camera changes are blocked in the
    /// tutorial.
    /// </summary>
    void CheckControllerInput()
    {
        bool bSteered = false;

        float v = Input.GetAxis("DPadAccel");

		if (((RRInput.Instance.GetKey(RRInput.eKey.Action0)) || (RRInput.Instance.GetKey(RRInput.eKey.Action8))))
		{
			v = 1;
		}

        if (v > 0.0f)
        {
            HandleThrottleAccelaration(v);
            ThrottleHandled = 1;
            bSteered = true;
        }
        else
        {
            if (ThrottleHandled != -1)
            {
                HandleThrottleDecelaration();
            }
        }

        if ( (RRInput.Instance.GetKey(RRInput.eKey.Action2)) || (RRInput.Instance.GetKey(RRInput.eKey.Action9)))
        {
            ReverseHandled = 1;
            HandleReverse();
            bSteered = true;
        }
        else
        {
            if (ReverseHandled == 1)
            {
                HandleStopReverse();
                ReverseHandled = 0;
            }
        }

        if ( (RRInput.Instance.GetKeyUp (RRInput.eKey.Action3)) && (GameController.GetInstance().GameCurrentState == GameState.GameRunning) && (GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial))
        {
            pauseMenuController.ChangeCameraMode();
        }
    }

	void CheckKeyBoardInput()
	{
		bool bSteered = false;
	}

	/// <summary>
	/// Throttle and reverse helpers all call the player car. Acceleration passes its value, or 1.0,
	/// with false. Stopping passes 0 with true, and digital reverse always uses -0.5.
	/// </summary>
	void HandleThrottleAccelaration(float dm)
	{	
        playerRef.UpdateMotor(dm, false);
	}
	
	void HandleThrottleAccelaration()
	{	
        playerRef.UpdateMotor(1.0f, false);
	}

    void HandleThrottleDecelaration()
    {
        playerRef.UpdateMotor(0.0f, true);
    }

	public void HandleReverse()
    {
        playerRef.UpdateReverseMotor(-0.5f, false);
    }

    public void HandleStopReverse()
    {
        playerRef.UpdateReverseMotor(0.0f, true);
    }

    /// <summary>
    /// Steering goes to the player fetched from GameController on each call, not to the cached
    /// playerRef.
    /// </summary>
    private void HandleSteerInput(float value)
    {
        GameController gameController = GameController.GetInstance();
        gameController.GetPlayer().SetHorizontal(value);
    }

    void ClearTouch(Touch touch)
    {
    }

    /// <summary>
    /// The handbrake rect is always refreshed. Pedal or throttle is refreshed by control type, and
    /// the wheel only for the virtual wheel. The pause area is refreshed last.
    /// </summary>
    public void UpdateUIControllers()
    {
        HandbrakeController.INSTANCE.updateRect();

        if (GAME_SETTINGS.ControlType == eControlType.pedal)
        {
            PedalController.INSTANCE.updateRect();
        }
        else
        {
            ThrottleController.INSTANCE.updateRect();
        }

        if (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel)
        {
            SteeringWheelController.INSTANCE.updateRect();
        }
        
        UpdatePauseRect();
    }

    /// <summary>
    /// Multiplayer cannot pause, so the pause button is hidden. The flag stops Update calling this
    /// every frame.
    /// </summary>
    public void UpdatePauseRect()
    {
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
        {
            pauseBG.gameObject.SetActive(false);
        }

        pauseTouchAreaInit = true;
    }

	bool	bDoPause = false;
	int		m_frameNum;
	public int PausedFrameCount()
	{
		return m_frameNum;
	}

    bool IsPauseMenuPressed()
    {
        return false;
    }


    /// <summary>
    /// -1 means the control has not been used yet. Throttle then stays 1, while reverse switches
    /// between 1 while held and 0 after release.
    /// </summary>
    int ReverseHandled=-1;
    int ThrottleHandled=-1;

    /// <summary>
    /// Binds while enabled. OnDisableImpl unbinds the same two methods, so a disabled HUD no longer
    /// reacts to select or back.
    /// </summary>
    protected override void OnEnableImpl()
    {
        RRInput.Instance.BindSelectEvent(OnCameraChange);
        RRInput.Instance.BindDeviceBackEvent(PauseGame);
    }

    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindSelectEvent(OnCameraChange);
        RRInput.Instance.UnbindDeviceBackEvent(PauseGame);
    }
}
