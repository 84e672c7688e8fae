using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Used to cache a script reference to endGlow
	/// </summary>
	private GameObject m_endGlow;
	
	/**
	 * Hud controller reference
	 */ 
	private HUDController hudController;
	
	/*
	 * Game current State, this is including reset, pre_count_down, count_down, start,
	 * end, end_glow, stop
	 */
	private GameState gameCurrentState;
	
	/**
	 * Player reference
	 */ 
	private carController aPlayerRef;
	
	
	/**
	 * AI Player reference
	 */
	private AICar aAICarRef;
	
	
	/**
	 * Online player referece
	 */
	private carRemote aRemoteCarRef;
	
	/**
	 * Flag used to synchronize level.
	 */ 
	[HideInInspector]
	public bool opponentCountDown = false;
	
	/**
	 * Camera controller used by recorded gameplays (tournament, online)
	 */ 
	[HideInInspector]
	public ReplayCameraController m_replayCameraController;
	
	/**
	 * Reference to the starting position GameObject.
	 */ 
	private GameObject startposition_1;
	private GameObject startposition_2;
	
	
	/**
	 * SmartFox instance
	 */
	private SmartFox smartFox;
	
	/**
	 * Store the time of the last udp packet from remote player.
	 * used for connection timeout check.
	 */ 
	private float m_lastRemoteResponse = 0.0f;
	/**
	 * Max time allowed to pass without receiving any messages from 
	 * the remote player. If this threshold is exceeded connection is
	 * considered timeout.
	 * 
	 * Here the value is set to 2 min. May need to be adjusted.
	 */
	private float m_maxWaitedTime = 120.0f;
	/* Time interval between online connection timeout checks*/
	private float m_onlineMMCheckDelay = 40.0f;
	private float m_onlineMMCheckInter = 20.0f;
	
	/**
	 * Keep black textured screen up when loading.
	 */
	private GameObject blackScreen;
	
	/**
	 * Track of events (grading happens here!!!!!!!)
	 */
	private ArrayList spawnPoints = new ArrayList();
	private List<CheckPoint> checkPoints = new List<CheckPoint>();
	private ArrayList introPoints = new ArrayList();
	private ArrayList replayPoints = new ArrayList();
	private ArrayList lapPoints = new ArrayList();
	private ArrayList dynamicObjects = new ArrayList();
	
	private static GameController instance = null;
	
	//pass the prev song title when repeating it.
	private string prevSongTitle = string.Empty;
	
	
	private GameObject gameMusicGO;
	private string[] musicTrack = new string[]{"track01", "track02", "track03", "track04", "track05", "track06", "track07", "track08"};
	
	/**
	 * EnvironmentOcclusionSystem
	 */ 
	private EnvironmentOcclusionSystem m_environmentOcclusionSystem;
	/**
	 * Quick Accessor for asking environment system
	 */ 
	public EnvironmentOcclusionSystem OcclusionSystem {
		get { return m_environmentOcclusionSystem; }
	}	
	
	/**
	 * Cached game manager instance.
	 */
	private GameManager m_managerInstance;
	
	/**
	 * Tutorial System Controller Instance.
	 */
	private TutorialController tutorialController;
	
	/**
	 * Tutorial task list.
	 */
	private List<TutorialEvent> tutorialEvents = new List<TutorialEvent>();
	
	/**
	 * Set once the level has been set up.
	 */
	private bool isInit = false;
	
	/**
	 * Intro component and fade effects.
	 */
	private GameIntro m_introInstnace;
	private GameObject fadeIn;
	private GameObject fadeOut;
	
	private bool musicPausedByiPod = false;
	
	/**
	 * GetInstance
	 * @returns the singleton instance.
	 */
	public static GameController GetInstance()
	{
		return instance;
	}
	
	
	private void Awake()
	{
		//Singleton check.
		if(instance == null)
		{
			instance = this;
			
			//This game object will persist from in game to ending replay.
			gameMusicGO = new GameObject("InGameMusic");
			// The music source lives on its own object, so music is not tied to this controller's
			// components.
			gameMusicGO.AddComponent("AudioSource");
		}
		else
		{
			DestroyObject(gameObject);
		}
		
		
		//If player is in tutorial mode, initialize tutorial controller(sub-system)
		m_managerInstance = GameManager.Instance;
		if(m_managerInstance.PlayMode == ePlayMode.playmode_tutorial) {
			GameObject TCGO = new GameObject("TutorialController");
			tutorialController = TCGO.AddComponent<TutorialController>();
		}
		
		
		//Stop ingame menu music
		if(UISoundController.GetInstance() && ( m_managerInstance.PlayMode != ePlayMode.playmode_tutorial)) {
			UISoundController.GetInstance().StopUIMusic();
		}
		
		
		// The object is renamed to the type name, so GameObject.Find and SendMessage callers can
		// locate it by a fixed name.
		name = GetType().ToString();
		
		//Apply debug properties in cheats (if we have those)
		GameObject goCheatRef = GameObject.Find("CHEATS");
		if(goCheatRef)
		{
			goCheatRef.GetComponent<CHEATS>().ApplyCheats();
		}
		
		//Initalize track, quality versions.
		if(!CONST.isGlobalInit)
		{
			CONST.InitGlobal();
			
			//for local debugging
			int trackNum = (int)CONST.TRACK_TYPE;
			if (trackNum != (int)TRACKS.GetTrackFromSceneName(Application.loadedLevelName))
			{
				trackNum = (int)TRACKS.GetTrackFromSceneName(Application.loadedLevelName);
				Debug.Log("Loaded scene name and saved track index are not in sync ... Overwritting PlayerPrefsExt index to " + trackNum);
				CONST.TRACK_TYPE = (eTrack)trackNum;
			}
		}
		
		
		// Turn on environment assets
		if((int)QUALITY_SPECS.GetTrackQuality() == (int)eQuality.low) {
			int trackNumberInTrackName = TRACKS.GetCurrentNumberInTrackName();
		
			GameObject environmentGO = GameObject.Find("rootenv");
			if(!environmentGO) {
				Debug.LogError("Cannot find rootenv in this level!");
			}
			// The track number in the name is 1-based, and the quality table is 0-based: track 3
			// uses entry 2.
			TRACKS_QUALITY.ApplyTrackQuality(CONST.DEVICE_CLASS, ref environmentGO, trackNumberInTrackName - 1);
		}
		
		
		//Apply Car Physics Setting after levle load done.
		TRACKS.InitTrackProperties(CONST.TRACK_TYPE, GAME_SETTINGS.GameDifficulty);
		
		//Camera 
		GameObject.Find("Main Camera").camera.cullingMask = 1024460801;
		
		// The camera mode comes from saved preferences, with third person as the default.
		CONST.InitCameraProperty((eCameraMode)PlayerPrefsExt.GetInt(CONST.KEY_CAMERA_LEVEL, (int)eCameraMode.third_person));
		
		//Cheats again.
		if(goCheatRef)
		{
			goCheatRef.GetComponent<CHEATS>().ApplyCheats();
		}
		
		/* in game stuff */
		if(m_managerInstance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			GameObject gTimerGO = new GameObject("NtTimer");
			TimeManager trTimer = gTimerGO.AddComponent(typeof(TimeManager)) as TimeManager;
			trTimer.Init();
			
			//Initialize smartFox instance for later use.
			if(CONST.MM_TYPE == eMMType.online)
			{
				smartFox = SmartFoxConnection.Connection;
				
				RegisterSmartFoxEvent();
			}
		}
	
		//instantiate to hide the level for a while
		blackScreen = (GameObject) Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_IN_960"));
		FadeIn fadeIn = blackScreen.GetComponent<FadeIn>();
		fadeIn.enabled = false;
		
		
		//create crowd
		gameObject.AddComponent<AnimateCrowd>();
		
		
		//Disable screen timeout when in race
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	
	/// <summary>
	/// Builds the level once the HUD is ready. It is called from Start or Update and sets isInit
	/// last, so it runs once. The order matters: the level is parsed before the cars are created,
	/// and the cars are created before the intro reads them.
	/// </summary>
	private void StartAfterHUDController() 
	{
		gameObject.AddComponent<AIPathController>();
		
		//This script will parse parameters from a predefined txt file.
		//There's way to 'parse' children stuffs
		LevelParser parser = gameObject.AddComponent("LevelParser") as LevelParser;
		parser.setupLevel();
		parser.setupCheckpoints();
	
		string fileName = string.Empty;
		
		// In tutorial mode fileName stays empty, and the music bar below is skipped for that
		// reason.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) {
			//when playmode is tutorial play UI music as ingame music
			UISoundController.GetInstance().PlayUIMusic();
			
			
		} else {
			//random song
			fileName = musicTrack[UnityEngine.Random.Range(0, musicTrack.Length)];
			
			// The first track is played with showMusic false, because the preview bar below
			// already shows its title.
			PlayMusic(fileName, false);
		}
		
		// Listen for volume change event.
		RRCore.Instance.onVolumeChanged += OnExternalVolumeChanged;
		
		// Display music name when game starts
		if(GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial) {
			hudController.PreviewMusicBar.UpdateMusicText(Language.Get("music_" + fileName + "_song"));
			hudController.PreviewMusicBar.ShowText();
		}
		
		//Setup the player car controller and update the camera to
		//......better follow the player.
		CreatePlayer();
	
		//Create AI Car when it's race with CPU (Tournament/Quick Race)
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
		{
			CreateAICar();
		}
		else if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			//multiplayer (buletooth, internet)
			CreateRemoteCar();
			//Only online mode checks whether there're connection problems.
			if(CONST.MM_TYPE == eMMType.online)
			{
				//Initialize
				m_lastRemoteResponse = Time.time;
				
				//Schedule checker
				InvokeRepeating("SanityCheckforOnlineMM", m_onlineMMCheckDelay, m_onlineMMCheckInter);
			}
		}
		
		
		//Load static objects of enviornment
		GameObject envGO = GameObject.Find("environment");
		if(envGO != null) {
			m_environmentOcclusionSystem = envGO.AddComponent<EnvironmentOcclusionSystem>();
			m_environmentOcclusionSystem.Initialize();
			
			// Dynamic objects are attached only after the occlusion system exists, because it
			// decides which section owns each object.
			AttachDynamicObjectsToSection();
		}
		else {
			Debug.LogError(string.Format("Cannot find [%s] game object in scene!", "environment"));
		}
		
		isInit = true;
		
		StartGameIntro();
	}
	
	
	/// <summary>
	/// Called when [[this]] component instance enabled and avtive
	/// </summary>
	private void Start()
	{
		//Initalize HUD
		hudController = HUDController.GetInstance();
		
		//If HUD is initialized. setup game.
		if(hudController.isInit)
		{
			StartAfterHUDController();
		}
		
	}
	
	private void RegisterSmartFoxEvent()
	{
		//Add sfs event subscription
		smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);   
		smartFox.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariableUpdate);
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);	
	}
	
	/**
	 * Event subscription
	 */ 
	private void OnEnable() 
	{
		//registration		
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) {
			EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClicked;
		}
	}
	
	/**
	 * Clear event handle from ui events.
	 */ 
	private void OnDisable() 
	{
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) 
		{
			EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClicked;
		}
		
		// RemoveAllEventListeners clears every SmartFox listener on the shared connection, not
		// only the ones registered here.
		if((GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) && (CONST.MM_TYPE == eMMType.online) && (smartFox != null))
		{
			//Cleanup for SmartFox remote events.
			smartFox.RemoveAllEventListeners();
		}
		
	}
	
	/**
	 * Disconnect from the session with disconnect event
	 */ 
	private bool m_alreadyDisconnected = false;
	public void onPeerDisconnect(string peerId) 
	{
		Debug.Log("GameController -> onPeerDisconnect-> " + peerId);
		
		/* if the player disconnected from race room and stops racing while playing state, display retry or go back menu */
		if(gameCurrentState != GameState.GameEnding && gameCurrentState != GameState.GameReplay && !m_alreadyDisconnected) 
		{
			//Let local player know about that remote disconnected
			m_alreadyDisconnected = true;
			//Stop gameplay; we have to save resource
			OnGamePause(new DMEvent(GameEvent.PAUSE_GAME));
			//Display Alert Box to the Local Player.
			EtceteraAndroid.showAlert(Language.Get("text_disconnected"), Language.Get("mm_peer_disconnected"), "OK");
		}
	}
	
	
	/**
	 * Clean up and go back to multi player
	 */ 
	void alertButtonClicked(string text)
	{
		if(GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial) {
				Debug.Log("alert button clicked: " + text);
		
				//Cleanup Level
				CleanUpLevel();
		
				//http://unity3d.com/support/documentation/ScriptReference/Time-timeScale.html
		
				//Quick parameter change to feel the speeded up video
				Time.timeScale = 2.0f;
				// Either car may be missing if the connection dropped before
				// StartAfterHUDController created them.
				if(aPlayerRef != null)
					aPlayerRef.carSounds.ForceMute(true);
				if(aRemoteCarRef != null)
					aRemoteCarRef.carSounds.ForceMute(true);
		
				//Load MultiPlayer
				string sceneName = GameManager.GetLevelName(eGameState.gamestate_multiplayer);
		
				//Setting up for next Scene - Single vs Double[Online/BT]
				GameManager.Instance.GameState = eGameState.gamestate_multiplayer;
				
				//Load a level
				StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(sceneName));
		}
	}
	
	
	private int m_frameCount = 0;
	private float m_totalTime = 0;
	
	
	/**
	 * Called when the current music track finishes playing.
	 */ 
	private void audioPlayerDidFinishPlayingEvent() 
	{
		Debug.Log("audioPlayerDidFinishPlayingEvent");
		// While racing, a track that finishes is followed by another one. Slower Android device
		// classes repeat the same title; the others pick a new random track. Once replay music is
		// requested, only the replay track loops.
		if(!stopBGMusic) {
			Debug.Log("prevSongTitle---> " + prevSongTitle);
			
			if(CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice || 
				   CONST.DEVICE_CLASS ==  eDeviceClass.AndroidSlowLargeDevice || 
				   CONST.DEVICE_CLASS == eDeviceClass.AndroidMediDevice || 
				   CONST.DEVICE_CLASS == eDeviceClass.AndroidMediLargeDevice) 
			{
					PlayMusic(prevSongTitle);
			} 
			else 
			{
				string _trackName = musicTrack[UnityEngine.Random.Range(0, musicTrack.Length)];
				PlayMusic(_trackName);
			}
			
		}	
		else if(gameCurrentState == GameState.GameReplay) 
		{
			PlayMusic("replay");
		}
	}
	
	private void PlayMusic(string fileName, bool showMusic = true) 
	{
		// The title is recorded even when music is disabled, so the repeat logic and the display
		// still know the current name.
		prevSongTitle = fileName;
		if(!CHEATS.s_hasMusic) {
			return;
		}
		
		loadAudioFileAtPath_Unity("Audio/music/" + fileName);
		if(showMusic) {
			hudController.ShowHUDMusicBar(Language.Get("music_" + fileName + "_song"));
		}
	}
	
	
	
	/**
	 * Listener for volume change event.
	 */ 
	private void OnExternalVolumeChanged() 
	{
		if(gameMusicGO && gameMusicGO.audio) {
			// Music always plays at 60% of the user setting. A setting of 1.0 gives 0.6.
			gameMusicGO.audio.volume = GAME_SETTINGS.MusicVolume * 0.6f;
		}
	}
	
	
	private WWW www;
	private int nbcall = 0;
	private IEnumerator loadAudioFileAtPath(string file) 
	{
		www = new WWW(file);
		yield return www;
		
		gameMusicGO.audio.volume = GAME_SETTINGS.MusicVolume * 0.6f;
		StartCoroutine(gameMusicGO.audio.playAudio(www, audioPlayerDidFinishPlayingEvent));
		
		//Excluded the resources will go!!
		www.Dispose();
	}
	
	
	//Sample to fix crash after airplane mode fix
	private void loadAudioFileAtPath_Unity(string file) 
	{
		gameMusicGO.audio.clip = (AudioClip)Resources.Load(file, typeof(AudioClip));
		gameMusicGO.audio.volume = GAME_SETTINGS.MusicVolume * 0.6f;
		gameMusicGO.audio.bypassEffects = true;
		gameMusicGO.audio.bypassListenerEffects = true;
		gameMusicGO.audio.bypassReverbZones = true;
		// Looping is turned off so the finish callback fires, and the callback chooses the next
		// track.
		gameMusicGO.audio.loop = false;
		StartCoroutine(gameMusicGO.audio.playAudio(audioPlayerDidFinishPlayingEvent));
	}
	
	
	// Fix to not get crashing after Airplane mode fix
	// This is a cpp hack. We need to give some time for the audio framework to kick in
	// before we try to initialize
	private void DelayedPlayMusic() {
		// This is a two-step start. The first call disables the music object and schedules itself
		// 0.5 s later. The second call enables the object and plays. Any later call does nothing.
		if(nbcall == 0) {
			gameMusicGO.SetActive(false);
			nbcall++;
			Invoke("DelayedPlayMusic", 0.5f);
		} else if(nbcall == 1) {
			gameMusicGO.SetActive(true);
			gameMusicGO.audio.Play();
		}
	} 
	
	
	/**
	 * Used for interstitial scene to answer.
	 */ 
	bool stopBGMusic = false;
	/// <summary>
	/// Sets stopBGMusic so that the finish callback keeps replaying the replay track instead of
	/// picking race music.
	/// </summary>
	public void PlayReplayMusic()
	{
		stopBGMusic = true;
		PlayMusic("replay");
	}
	
	#region Start Game Handling
	
	/// <summary>
	/// Unsubscribes from core events before leaving the level.
	/// </summary>
	public void CleanUpLevel() 
	{
		RRCore.Instance.onScreenResize -= OnScreenResize;
		RRCore.Instance.onVolumeChanged -= OnExternalVolumeChanged;
	}
	
	/// <summary>
	/// Start game intro
	/// </summary>
	public void StartGameIntro() 
	{
		//Check this is only for tutorial; if so, skip.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
		{
			StartSequence1();
		}
		else
		{
			//Cache Component Reference
			m_endGlow = GameObject.Find("End_Glow");
			if(m_endGlow != null) {
				// The end glow is hidden during the intro and shown again in StartSequence2.
				m_endGlow.renderer.enabled = false;
			}
			
			gameCurrentState = GameState.GameIntro;
			//Might be the first thing the player see.
			m_introInstnace = gameObject.AddComponent("GameIntro") as GameIntro;
			m_introInstnace.OcclusionSystem = m_environmentOcclusionSystem;
		}
		
		
		Invoke("CleanUpBlackScreen", 1);
	}
	
	/**
	 * Cleanup black screen
	 */ 
	void CleanUpBlackScreen() 
	{
		Destroy(blackScreen);
	}
	
	/*
	 * Release camera and
	 * fade into map
	*/
	public void StartSequence1() 
	{
		gameCurrentState = GameState.GameIntroFade;
		
		//Cinematic Bars
		hudController.CinematicGO.SendMessage("DoWideOut");
		
		//fade
		fadeIn = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/UI/Effects/FADE_IN_960"));
		if (CHEATS.s_skipCountDown)
		{
			Invoke("StartSequence2", 0.0f);
		}
		else
		{
			Invoke("StartSequence2", 3);
		}
	}
	
	/**
	 * Release player and show hud
	 */ 
	public void StartSequence2() 
	{
		//Environment Setup
		if (CHEATS.s_carSpawnNode == null)
		{
			m_environmentOcclusionSystem.SetSectionVisible(0, true);
		}
		else 
		{
			m_environmentOcclusionSystem.SetAllSectionsActive();
		}
		
		
		gameCurrentState = GameState.GameCountDownFade;
		
		//Camera Setup + CameraFollow
		GameObject cameraNodeGO = new GameObject("cameraNode");
		cameraNodeGO.tag = "cameraNode";
		
		cameraNodeGO.transform.parent = aPlayerRef.transform;
		// The camera anchor sits 9 up and 10 behind the player car, as its child, so it moves with
		// the car.
		cameraNodeGO.transform.localPosition = new Vector3(0.0f, 9.0f, -10.0f);
		cameraNodeGO.transform.LookAt(aPlayerRef.transform);
		GameObject camera = GameObject.Find("Main Camera");
		CameraFollow cameraFollow = (CameraFollow)camera.AddComponent("CameraFollow");
		cameraFollow.setPlayerRef((carController)aPlayerRef.GetComponent(typeof(carController)));
		cameraFollow.IsActive = true;
		
		hudController.ChangeCinematicView(false);
		
		//Show the HUD unless in tutorial mode.
		if(m_managerInstance.PlayMode != ePlayMode.playmode_tutorial) {
			hudController.ShowHUD();
		} else {
			hudController.HideHUD();
		}
		
		//show
		fadeOut = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/UI/Effects/FADE_OUT_960"));
		
		//destroy the fade in
		Destroy(fadeIn);
		
		if (CHEATS.s_skipCountDown)
		{
			Invoke("StartSequence3", 0.0f);
		}
		else
		{
			Invoke("StartSequence3", 2);
		}
		
		//Initialize session start time for race results.
		SESSION.START_TIME = Time.time;
		
		//ui controllers updated their rect.
		ThrottleController.INSTANCE.updateRect();
		HandbrakeController.INSTANCE.updateRect();
		PedalController.INSTANCE.updateRect();
		SteeringWheelController.INSTANCE.updateRect();
		
		if(m_managerInstance.PlayMode == ePlayMode.playmode_tutorial) {
			//Initialize camera related features during tutorial
			TutorialController.INSTANCE.InitializeCameraSystem();
			
			
			string prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
			
			//Check this is from the game(Main Menu -> Game) 
			//not from level selection (Level Selection -> Game).
			//Except this condition means it's the first time for
			//player/user to run tutorial mode.
			if(prevSceneName == CONST.MAIN_MENU) {
				PopUpController.INSTANCE.ShowInfoPopup(
					Language.Get("text_tutorial_title"), Language.Get("text_popup_tutorial_intro"), null, null, false);
			}
		}
		
		
		RRCore.Instance.onScreenResize += OnScreenResize;
		
		
		// show the end glow
		if(m_endGlow != null) {
			m_endGlow.renderer.enabled = true;		
		}
	}
	
	
	private void OnScreenResize() 
	{
		if(ThrottleController.INSTANCE != null) {
			ThrottleController.INSTANCE.updateRect();
		}
		if(HandbrakeController.INSTANCE != null) {
			HandbrakeController.INSTANCE.updateRect();
		}
		if(SteeringWheelController.INSTANCE != null) {
			SteeringWheelController.INSTANCE.updateRect();
		}
		if(PedalController.INSTANCE != null) {
			PedalController.INSTANCE.updateRect();
		}
	}
	
	
	
	/*
	 Start count down
	*/
	public void StartSequence3() 
	{
		// Destroy any interstitial ads.
		if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugin.RRPlugins.GetInstance().MediationController.CloseBannerAd();
		}
		
		if(m_managerInstance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			SendStartCountDownRequest();
		}
		StartSequence4();
	}
	
	/*
	 Start count down
	*/
	public void StartSequence4() 
	{
		gameCurrentState = GameState.GameCountDownStart;
		
		// In multiplayer the countdown waits until the opponent's count_down message has set
		// opponentCountDown. The state is still set to GameCountDownStart first, so that
		// SyncMMData can call this method again when the message arrives.
		if(m_managerInstance.PlayMode == ePlayMode.playmode_multiplayer && !opponentCountDown)
		{
			return;
		}
		
		Destroy(fadeOut);
		
		if(m_managerInstance.PlayMode == ePlayMode.playmode_tutorial) {
			OnGameStart(new GameEvent(GameEvent.START_GAME));
		} else {
			gameCurrentState = GameState.GameCountDown;
			hudController.StartCountDown();
		}
		
	}
	
	#endregion
	
	#region Level Setup
	
	public void AddSpawnPoint(GameObject p) 
	{
		spawnPoints.Add(p);
	}
	
	public void AddCheckPoint(CheckPoint p) 
	{
		checkPoints.Add(p);
	}
	
	public void AddIntroPoint(GameObject p) 
	{
		introPoints.Add(p);
	}
	
	public void AddReplayPoint(GameObject p) 
	{
		replayPoints.Add(p);
	}
	
	public void AddLapPoint(GameObject p) 
	{
		lapPoints.Add(p);
	}
	
	public void AddDynamicObject(GameObject p) 
	{
		dynamicObjects.Add(p);
	}
	
	/**
	 * Initial spawn position accessor
	 */ 
	public GameObject StartPosition1 
	{
		get { return startposition_1; }
		set { startposition_1 = value; }
	}
	public GameObject StartPosition2 
	{
		get { return startposition_2; }
		set { startposition_2 = value; }
	}	
	
	/**
	 * Properties
	 */ 
	public ArrayList IntroPointList {
		get { return introPoints; }	
	}
	
	public List<CheckPoint> Checkpoints {
		get {return checkPoints; }	
	}
	
	public ArrayList ReplayPointList {
		get { return replayPoints; }	
	}
	
	public ArrayList LapPointList {
		get { return lapPoints; }	
	}
	
	
	//Used by player car 
	public void ResetToNearestSpawnPoint()  
	{
		GameObject closestGameObject = gameObject;
		Vector3 refDelta = aPlayerRef.transform.position;
		float minDist = float.PositiveInfinity;
		
		for (int i = 0; i < spawnPoints.Count; i++) 
		{
			GameObject curGameObject = (GameObject)spawnPoints[i];
			
			//get vector from player to spawn point
			Vector3 deltaVector = curGameObject.transform.position - refDelta;
			
			float deltaVectorMag = deltaVector.sqrMagnitude;
			
			//compare the dist to current player position
			if (deltaVectorMag < minDist) 
			{
				closestGameObject = curGameObject;
				minDist = deltaVectorMag;
			}
		}

		aPlayerRef.transform.position = closestGameObject.transform.position;
		aPlayerRef.transform.rotation = closestGameObject.transform.rotation;
	}
	
	/// <summary>
	/// Attaches the dynamic objects to its corresponding sections by re-parenting
	/// the object to the parent object of correct section.
	/// </summary>
	public void AttachDynamicObjectsToSection() 
	{
		// The section index returned here is used with an offset of 1 when picking the parent
		// section. -1 means no section was found, and the object keeps its parent.
		foreach(GameObject go in dynamicObjects) {
			int sectionIndex = m_environmentOcclusionSystem.GetSectionUnder(go);
			if(sectionIndex == -1) {
				Debug.LogWarning("Can't find section for dynamic object [" + go.name + "].", go);
			}
			else {
				go.transform.parent = m_environmentOcclusionSystem.GetSection(sectionIndex - 1).section.transform;
			}
		}
	}
	
	/// <summary>
	/// Resets the dynamic objects to original postion, rotation and scale.
	/// This can be used when player seeks a gameplay(replay).
	/// </summary>
	public void ResetDynamicObjects() 
	{
		foreach(GameObject go in dynamicObjects) {
			// Every dynamic object needs a TransformResetter component, or this loop throws.
			go.GetComponent<TransformResetter>().ResetTransform();
		}
	}
	
	/// <summary>
	/// Position players in races
	/// </summary>
	private void InitPlayerPosition() 
	{
		if (CHEATS.s_carSpawnNode != null)
		{
			Debug.Log("New Spawn Position", CHEATS.s_carSpawnNode);
			startposition_1.transform.position = CHEATS.s_carSpawnNode.transform.position;
			startposition_1.transform.rotation = CHEATS.s_carSpawnNode.transform.rotation;
		}
		// When recording AI, the player always starts at slot 1, the slot the AI later replays
		// from.
		if (CHEATS.s_debugMode == eDebugMode.RecordingAI)
		{
			aPlayerRef.transform.position = startposition_1.transform.position;
			aPlayerRef.transform.rotation = startposition_1.transform.rotation;
		}
		else 
		{
			if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer) 
			{
				if (CONST.SESSION_MODE == GameKitSessionMode.MP_Master)
				{
					aPlayerRef.transform.position = startposition_1.transform.position;
					aPlayerRef.transform.rotation = startposition_1.transform.rotation;
				}
				else
				{
					aPlayerRef.transform.position = startposition_2.transform.position;
					aPlayerRef.transform.rotation = startposition_2.transform.rotation;
				}
			}
			else if (GameManager.Instance.PlayMode == ePlayMode.playmode_tournament)
			{
				aPlayerRef.transform.position = startposition_2.transform.position;
				aPlayerRef.transform.rotation = startposition_2.transform.rotation;
			}
			else 
			{
				aPlayerRef.transform.position = startposition_1.transform.position;
				aPlayerRef.transform.rotation = startposition_1.transform.rotation;
			}

		}

		// Velocities are cleared so a re-placed car does not keep the momentum it had before the
		// move.
		aPlayerRef.rigidbody.velocity = Vector3.zero;
		aPlayerRef.rigidbody.angularVelocity = Vector3.zero;
	}
	
	/// <summary>
	/// Creates the player-controlled car.
	/// </summary>
	private void CreatePlayer() {
		GameObject playerGO = CAR_SPECS.CreatePlayerCarPrefab();
		SetPlayer((carController)playerGO.GetComponent(typeof(carController)));
		
		InitPlayerPosition();
	}
	
	/// <summary>
	/// Position AI 
	/// 
	/// AI will start at same location as the player
	/// </summary>
	private void InitAIPosition() 
	{
		aAICarRef.transform.position = startposition_1.transform.position;
		aAICarRef.transform.rotation = startposition_1.transform.rotation;
		aAICarRef.rigidbody.velocity = Vector3.zero;
		aAICarRef.rigidbody.angularVelocity = Vector3.zero;
	}
	
	/// <summary>
	/// Creates the AI car.
	/// </summary>
	private void CreateAICar() {
		//Don't create AI for python collection mode
		if(CHEATS.s_debugMode == eDebugMode.RecordingAI) {
			return;
		}
		
		GameObject AICarGO = null;
		
		//if AI is active
		AICarGO = CAR_SPECS.CreateAICarPrefab();
		aAICarRef = (AICar)AICarGO.GetComponent(typeof(AICar));
		
		//After creating the car, we need to read the replay object within 
		//to setup the AICar js script
		//Use recorded date for replay
		aAICarRef.m_replayer.ReadReplay();
		
		
		//Remove the idle frames at the begining of the gameplay to
		//......make future replay shorter.
		aAICarRef.m_replayer.SkipIdleFrames();
		aAICarRef.m_replayer.pause();
		aAICarRef.m_replayer.UseFixedUpdateMultiplier = true;
		
		//Initialize AI car's position.
		InitAIPosition();
	}
	
	
	/// <summary>
	/// Creates the remote car(opponent over internet or bluetooth).
	/// </summary>
	private void CreateRemoteCar() 
	{
		GameObject remoteCarGO = null;
		/* for debugging and multiboard */
		if(CHEATS.s_forcePlayMode == ePlayMode.playmode_multiplayer) 
		{
			eCarType carType = CAR_SPECS.GetCarUnlockOrder(1);
			remoteCarGO = CAR_SPECS.CreateRemoteCarPrefab(carType, CAR_CUSTOMIZATION.GetRandomCostume(carType));	
		}
		else
		{
			eCarType carType = CAR_SPECS.GetCarUnlockOrder((int)ConnectionManager.INSTANCE.RemoteCarIndex);
			remoteCarGO = CAR_SPECS.CreateRemoteCarPrefab(carType, ConnectionManager.INSTANCE.RemoteCarCostume);
			
			ConnectionManager.INSTANCE.Log("Reomte Player Car : " + carType + ConnectionManager.INSTANCE.RemoteCarCostume.ToString());
		}
		
		// Slots mirror InitPlayerPosition. The master car is always on slot 1 and the slave on
		// slot 2, on both devices.
		if(CONST.SESSION_MODE == GameKitSessionMode.MP_Master) 
		{
			//remote player as slave
			remoteCarGO.transform.position = startposition_2.transform.position;
			remoteCarGO.transform.rotation = startposition_2.transform.rotation;
		} 
		else 
		{
			// we are slaves, remote player is master.
			remoteCarGO.transform.position = startposition_1.transform.position;
			remoteCarGO.transform.rotation = startposition_1.transform.rotation;
		}
		
		aRemoteCarRef = (carRemote)remoteCarGO.GetComponent(typeof(carRemote));
		
		Debug.Log("aRemoteCarRef instantiated!");
	}
	
	/**
	 * Loads a texture from the specified path.
	 */ 
	private Texture LoadTexture(string fileName) 
	{
		MonoBehaviour.print("IN GAME: Loading Texture from -> " + fileName);
		
		Texture retVal = (Texture)Resources.Load(fileName, typeof(Texture));
		return retVal;
	}
	#endregion
	
	#region Game Status
	
	public GameState GameCurrentState {
		get { return gameCurrentState; }
		set { gameCurrentState = value; }
	}
	
	public void SetPlayer(carController playerRef)
	{
		this.aPlayerRef = playerRef;
	}
	public carController GetPlayer()
	{
		return aPlayerRef;
	}
	
	public AICar GetAI()
	{
		return aAICarRef;
	}
	
	public carRemote GetRemoteCar()
	{
		return aRemoteCarRef;
	}
	
	#endregion
	
	#region Tutorial Section
	/// <summary>
	/// Gets the tutotial task list.
	/// </summary>
	/// <returns>
	/// The tutotial task list.
	/// </returns>
	public List<TutorialEvent> GetTutotialTaskList()
	{
		return tutorialEvents;
	}
	
	#endregion
	
	#region Message Handler - Dispatched from DriftManager
	
	/**
	 * Starts the race.
	 */ 
	private void OnGameStart(DMEvent evt) 
	{
		gameCurrentState = GameState.GameRunning;
		
		//Reset HUD Timer, when drift type is Type1.
		string sDriftType = PlayerPrefsExt.GetString(CONST.KEY_DRIFT_TYPE, CONST.DEFAULT_DRIFT_TYPE);
		
		//Start Game for Type1
		if(sDriftType == CONST.DRIFT_TYPE1 && GameManager.Instance.PlayMode != ePlayMode.playmode_tutorial)
		{
			hudController.Timer.resetTime();
		}
		
		//Finalzie start poisitions
		aPlayerRef.rigidbody.velocity = Vector3.zero;
		aPlayerRef.rigidbody.angularVelocity = Vector3.zero;
		
		aPlayerRef.SendMessage("OnGameStart", evt);
		
		if(aAICarRef) 
		{
			// A kinematic rigidbody ignores velocity, so velocities are cleared only when the AI
			// is physics-driven.
			if(aAICarRef.rigidbody.isKinematic == false) 
			{
				aAICarRef.rigidbody.velocity = Vector3.zero;
				aAICarRef.rigidbody.angularVelocity = Vector3.zero;
			}
			
			aAICarRef.SendMessage("OnGameStart", evt);
			
			// The opponent score in AI races is known in advance: it is the final score of the
			// AI's recording.
			SESSION.STAT.OPPONENT_SCORE = aAICarRef.GetFinalReplayerTotalScore();
		}
		
		if(aRemoteCarRef) {
			aRemoteCarRef.SendMessage("OnGameStart", evt);
		}
	}	
	
	/// <summary>
	/// Pauses the game: stops the timer and music and notifies the cars.
	/// </summary>
	/// <param name='evt'>
	/// Evt.
	/// </param>
	public void OnGamePause(DMEvent evt) 
	{
		// Pausing does not notify the remote car. Remote pause messages arrive through SyncMMData
		// instead.
		hudController.Timer.stopTime();
		gameCurrentState = GameState.GamePaused;
		
		//sound
		gameMusicGO.audio.PauseAudio();
		
		
		aPlayerRef.SendMessage("OnGamePause", evt);
		
		if(aAICarRef) 
		{
			aAICarRef.SendMessage("OnGamePause", evt);
		}
		
		
		if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			// Show Interstitials for races
			RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
		}
	}
	
	private void OnGameResume(DMEvent evt) 
	{
		hudController.Timer.startTime();
		
		gameCurrentState = GameState.GameRunning;
		
		
		aPlayerRef.SendMessage("OnGameResume", evt);
		
		//HUD
		hudController.SendMessage("OnGameResume", evt);
		
		if(aAICarRef) 
		{
			aAICarRef.SendMessage("OnGameResume", evt);
		}
		
		//Sound
		gameMusicGO.audio.ResumeAudio();
		
		// Destroy any interstitial ads.
		if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugin.RRPlugins.GetInstance().MediationController.CloseBannerAd();
		}
	}
	
	
	public void UpdateScore(string evtType) 
	{
		SESSION.END_TIME = Time.time;
		// Damage is clamped to 0..1 and shown as a percentage. A damage of 1.4 is recorded as 100.
		SESSION.STAT.VEHCLE_DMG = (int)(Mathf.Clamp01((float)aPlayerRef.Damage) * 100);
		SESSION.STAT.BEST_COMBO = hudController.ComboController.BestCombo;
		SESSION.STAT.TOP_SPEED = aPlayerRef.topSpeed;
		SESSION.STAT.LONGEST_DRIFT = (int)Mathf.RoundToInt(hudController.ComboController.LongestDrift);
		SESSION.STAT.OFF_TRACK = aPlayerRef.offtrackCount;
		SESSION.STAT.TOTAL_DRIFT_LEN = hudController.ComboController.TotalDrift;
		
		sTrackSpec trkRef = TRACKS.GetTrackSpec(eTrack.current);
		
		if (evtType == GameEvent.GAME_TIME_UP)
		{
			SESSION.STAT.TIME_LEFT = 0;
			// At time-up the full race time is recorded, and records are compiled with 0 points
			// and 0 money.
			SESSION.STAT.RACE_TIME = (int)CONST.RACE_TIME; 
			
			// we want to make sure we can compile records at the end
			SESSION.CompileRecordsFromStats(0, 0);
			SESSION.IS_TIME_UP = true;
		}
		else if (evtType == GameEvent.PRACTICE_END)
		{
			SESSION.STAT.TIME_LEFT = 0;
			// Practice race time is half the wall-clock span: 90 s between start and end records
			// 45.
			SESSION.STAT.RACE_TIME = Mathf.RoundToInt((SESSION.END_TIME - SESSION.START_TIME) * 0.5f); 
			
			SESSION.CompileRecordsFromStats(hudController.ComboController.TotalPoints, trkRef.m_moneyGain);
		}
		else
		{
			SESSION.STAT.TIME_LEFT = hudController.Timer.getTime();
			if (GameManager.Instance.IsPracticeMode)
				SESSION.STAT.RACE_TIME = Mathf.RoundToInt((SESSION.END_TIME - SESSION.START_TIME) * 0.5f); 
			else
				SESSION.STAT.RACE_TIME = hudController.Timer.raceTime();
			
			SESSION.CompileRecordsFromStats(hudController.ComboController.TotalPoints, trkRef.m_moneyGain);
			// always give 100 gain points at least 
			SESSION.RECORD.GAIN = Mathf.Max(SESSION.RECORD.GAIN, 100);
		}
		
		// Play time is the race length minus the time left, so a time-up (0 left) counts the full
		// race.
		SESSION.STAT.PLAY_TIME = CONST.RACE_TIME - SESSION.STAT.TIME_LEFT;
		
		
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			//Send time remaining to remote car.
			SendEndGameRequest();
		}

	}
	
	private DMEvent lastEvt = null;
	private bool opponentHasFinished = false;
	
	private int opponentTimeLeft = 0;
	/**
	 * Called when the timer expires and it's time to look at the final score 
	 */ 
	private void OnGameEnd(DMEvent evt) 
	{
		//cleanup previous game session dependants
		aPlayerRef.SendMessage("Cleanup");
		if(aAICarRef)
			aAICarRef.SendMessage("Cleanup");
		
		// The event is saved because the ending may be deferred in multiplayer until the opponent
		// reports.
		lastEvt = evt;
		
		gameCurrentState = GameState.GameFinished;
		
		/**
		 * test whether game mode is normal or multiplayer
		 * call the sendfinalscore function 
		 */ 
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) {
			//Tutorial
			TutorialController.INSTANCE.OnTutorialEnd();
			return;
		}
		

		if(evt.Type == GameEvent.GAME_TIME_UP) 
		{
			hudController.OnTimeUp();
			UpdateScore(evt.Type);
			
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
			{
				// In multiplayer the ending waits for both sides. If the opponent has not yet
				// reported, PrepareForEnding runs later from the end_game handler, which checks
				// for GameFinished.
				if(!opponentHasFinished)
					return;
				
				PrepareForEnding(lastEvt);
			}
			else
			{
				//other mode
				PrepareForEnding(lastEvt);
			}
		}
		else 
		{
			hudController.OnGameFinished();
			UpdateScore(evt.Type);
			
			if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
			{
				if(!opponentHasFinished)
					return;
				
				PrepareForEnding(lastEvt);
			}
			else
			{
				//other mode
				PrepareForEnding(lastEvt);
			}
		}
	}
	
	private void PrepareForEnding(DMEvent evt)
	{
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			
			// The higher score wins. On a tie, more time left wins. A full tie counts as a loss
			// for this player, so each side may show a loss.
			if(SESSION.RECORD.TOTAL_SCORE > SESSION.STAT.OPPONENT_SCORE)
			{
				SESSION.STAT.PLAYER_WON = true;
			}
			else if((SESSION.RECORD.TOTAL_SCORE == SESSION.STAT.OPPONENT_SCORE) && (SESSION.STAT.TIME_LEFT > opponentTimeLeft))
			{
				SESSION.STAT.PLAYER_WON = true;
			}
			else
			{
				SESSION.STAT.PLAYER_WON = false;
			}
		}
		
		hudController.Timer.stopTime();
		hudController.Timer.cleanupTimer();	
		
		// Ending sequence: after 4 s, EndFade; 3 s later, EndReset; another 3 s later, the replay
		// starts, or practice leaves for the results screen.
		Invoke("EndFade", 4);
		
		aPlayerRef.carSounds.SetFadeState(eFadeState.Out);
		if(aAICarRef)
			aAICarRef.carSounds.SetFadeState(eFadeState.Out);
		if(aRemoteCarRef)
			aRemoteCarRef.carSounds.SetFadeState(eFadeState.Out);
	}
	
	private void EndFade() 
	{
		fadeIn = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/UI/Effects/FADE_IN_960"));
		Invoke("EndReset", 3);
	}
	
	private void EndReset() 
	{
		//this is the TRUE end of the game.  after the last dust settles
		if (GameManager.Instance.IsPracticeMode)
		{
			//send to the end screen
			GameCurrentState = GameState.GameEnding;
	
			//destory music
			CleanUpLevel();
		
			//load next level
			eGameState nextState = eGameState.gamestate_race_results;

			//if Lite App, jump to upgrade screen first
			if (CONST.APP_TYPE == eAppType.lite)
			{
				if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
				{
					RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
				}
				
				// In the lite app the upgrade screen comes first. NEXT_LOADING holds the results
				// scene to open afterwards.
				CONST.NEXT_LOADING = GameManager.GetLevelName(nextState);
				
				StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(GameManager.GetLevelName(eGameState.gamestate_upgrade)));
			}
			else
			{
				StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(GameManager.GetLevelName(nextState)));
			}
		}
		else
		{
			//route to ending replay code, NOT the end screen code
			aPlayerRef.SendMessage("OnGameEnd", lastEvt);

			hudController.SendMessage("OnGameEnd", lastEvt);
			if(aAICarRef)
				aAICarRef.SendMessage("OnGameEnd", lastEvt);
			
			if(aRemoteCarRef)
				aRemoteCarRef.SendMessage("OnGameEnd", lastEvt);
		
			Shader lightShader = (Shader)Shader.Find("Ratrod/Lights/NoOffset");
		
			//position cars to end position
			InitPlayerPosition();
			aPlayerRef.ResetEffects();
			aPlayerRef.carSounds.SetMinDistance(8.0f);
			aPlayerRef.carSounds.SetMaxDistance(150);
			aPlayerRef.isParticleLock = true;
			aPlayerRef.ActivateHeadLightLensFlares(true);
			aPlayerRef.SetLightSystemShader(lightShader);
			CAR_SPECS.AddLensFlares(aPlayerRef.gameObject, 0.7f, true, true);
		
			if(aAICarRef) 
			{
				InitAIPosition();
				aAICarRef.ResetEffects();
				aAICarRef.carSounds.SetMinDistance(8.0f);
				aAICarRef.carSounds.SetMaxDistance(150);
				aAICarRef.isParticleLock = true;
				aAICarRef.SetLightSystemShader(lightShader);
			}
			
			if(aRemoteCarRef) 
			{
				aRemoteCarRef.ResetEffects();
				aRemoteCarRef.carSounds.SetMinDistance(8.0f);
				aRemoteCarRef.carSounds.SetMaxDistance(150);
				aRemoteCarRef.isParticleLock = true;
				aRemoteCarRef.SetLightSystemShader(lightShader);
			}
		
			Invoke("EndStartReplay", 3);
			
			
			if (RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
			{
				RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
			}
		}
	}
	
	private void EndStartReplay() 
	{
		gameCurrentState = GameState.GameReplay;
		GameObject endGlowGO = GameObject.Find("End_Glow");
		if (endGlowGO) {
			// The object is deactivated here, so the next GameObject.Find for this name will no
			// longer see it.
			endGlowGO.SetActive(false);
		} else {
			Debug.LogWarning("Cannot find gameobject named End_Glow.");
		}
		
		// If the iPod already interrupted the music, the flag is consumed and replay music is not
		// started.
		if(musicPausedByiPod) {
			musicPausedByiPod = false;
		} else {
			PlayReplayMusic();
		}
		
		Destroy(fadeIn);
		
		//fade
		fadeOut = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/UI/Effects/FADE_OUT_960"));
		
		//Attach replay camera component
		m_replayCameraController = gameObject.AddComponent(typeof(ReplayCameraController)) as ReplayCameraController;
		
		StartReplays();
		
		
		// EndOfReplay calls EndSequence3 on this object when playback finishes.
		EndOfReplay endOfReplay = gameObject.AddComponent("EndOfReplay") as EndOfReplay;
		endOfReplay.targetListener = gameObject;
		endOfReplay.targetMessage = "EndSequence3";
		
		//Remove the fade out after 3 seconds
		Invoke("EndSequence2", 3);
	}
	
	/**
	 * Increase/Decrease the speed of replay
	 */ 
	public void SetReplayTimeMult(float timeMult) 
	{
		// Sets the playback speed on every recorder, so all cars stay in step during the replay.
		aPlayerRef.recRef.m_timeMult = timeMult;
		
		if(aAICarRef)
			aAICarRef.recRef.m_timeMult = timeMult;
		
		if(aRemoteCarRef)
			aRemoteCarRef.recRef.m_timeMult = timeMult;
	}
	
	public void StartReplays() 
	{
		RRCore.Instance.SetScreenNeverSleep(true);
		
		//Set all section's active; so everythings can be replayed after game ends
		m_environmentOcclusionSystem.SetSectionVisible(0, true);
		
		hudController.ChangeReplayView(true);
		
		// The replays are placed directly by position, without velocity, so the physics engine
		// does not drift them apart.
		aPlayerRef.recRef.CanApplyVelocity = false;
		aPlayerRef.recRef.startPlayback();
		aPlayerRef.carSounds.SetFadeState(eFadeState.In);
		aPlayerRef.isParticleLock = false;
		// A first frame with motor speed above 0.5 means the car was already revving at the start,
		// so the burnout effect plays.
		if(aPlayerRef.recRef.GetFirstPlaybackSnapshot().motorSpeed > 0.5f) {
			aPlayerRef.DoBurnout();
		}
		
		
		if(aAICarRef) 
		{
			aAICarRef.recRef.CanApplyVelocity = false;
			aAICarRef.recRef.startPlayback();
			aAICarRef.carSounds.SetFadeState(eFadeState.In);
			aAICarRef.isParticleLock = false;
			if(aAICarRef.recRef.GetFirstPlaybackSnapshot().motorSpeed > 0.5f) {
				aAICarRef.DoBurnout();
			}
		}
		
		
		if(aRemoteCarRef) 
		{
			aRemoteCarRef.recRef.CanApplyVelocity = false;
			aRemoteCarRef.recRef.startPlayback();
			if(aRemoteCarRef.recRef.GetFirstPlaybackSnapshot().motorSpeed > 0.5f) {
				aRemoteCarRef.DoBurnout();
			}
			aRemoteCarRef.carSounds.SetFadeState(eFadeState.In);
			aRemoteCarRef.isParticleLock = false;
		}
		
		// Dynamic objects are reset only outside multiplayer.
		if(QUALITY_SPECS.HasDynamicObjects() && GameManager.Instance.PlayMode != ePlayMode.playmode_multiplayer) {
			ResetDynamicObjects();
		}

	}
	
	private void EndSequence2() 
	{
		Destroy(fadeOut);
	}
	
	private void EndSequence3() 
	{
		//Disable the Screen-Never-Sleep tunrn on earlier.
		RRCore.Instance.SetScreenNeverSleep(false);
		
		aPlayerRef.carSounds.SetFadeState(eFadeState.Out);
		
		if(aAICarRef)
			aAICarRef.carSounds.SetFadeState(eFadeState.Out);
		
		if(aRemoteCarRef)
			aRemoteCarRef.carSounds.SetFadeState(eFadeState.Out);
		
		
		gameCurrentState = GameState.GameEnding;
			
		fadeIn = (GameObject)Instantiate((GameObject)Resources.Load("Prefabs/UI/Effects/FADE_IN_960"));
			
		Invoke("EndSequence4", 3);
	}
	
	public void CloseTutorial() {
		CleanUpLevel();
		StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(CONST.TUTORIAL_LOADED_BY));
	}
	
	private void EndSequence4() 
	{
		gameCurrentState = GameState.GameEnding;
		// The cancel guards against a second queued EndSequence4 running the level load twice.
		CancelInvoke("EndSequence4");
		
		CleanUpLevel();
		
		if(CONST.APP_TYPE == eAppType.lite) 
		{
			//determine destination screen of upgrade ad
			//person can only get there after quick race, championship noraml, online, bluetooth
			eGameState nextState = eGameState.gamestate_race_results;
			
			if(RRPlugin.RRPlugins.GetInstance().MediationController.IsImplemented())
			{
				RRPlugin.RRPlugins.GetInstance().MediationController.ShowBannerAd(false, false);
			}
			
			CONST.NEXT_LOADING = GameManager.GetLevelName(nextState);
			
			StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(GameManager.GetLevelName(eGameState.gamestate_upgrade)));
		
		}
		else//Ratrod
		{
			GameManager.Instance.GamePrevState = GameManager.Instance.GameState;
			GameManager.Instance.GameState = eGameState.gamestate_race_results;
		
			Application.LoadLevel("race_results");
		}
	}
	
	#endregion
	
	#region Multi Player Messages
	private void SendReceiveMessage(string str) 
	{
		// Expects JSON holding header and payload keys. A missing payload is passed to SyncMMData
		// as null.
		Hashtable resHash = MiniJsonExtensions.hashtableFromJson(str);
			
		//parse and process received string
		string header = resHash[eMessageKeys.header.ToString()] as string;
		SyncMMData(header, resHash[eMessageKeys.payload.ToString()] as string);
	}
	
	private void SyncMMData(string header, string payLoadData)
	{
		if(header == eMessageTag.skip_intro.ToString())
		{
			// Each flag is latched on the first message. Repeats, which the periodic resend in
			// Update produces, are ignored.
			if(!oppoenentIntroSkiped)
			{
				oppoenentIntroSkiped = true;
				Debug.Log("opponentSkipIntro");
				if(gameCurrentState == GameState.GameIntro)
				{
					m_introInstnace.SendMessage("SkipIntro", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else if(header == eMessageTag.count_down.ToString())
		{
			if(!opponentCountDown)
			{
				opponentCountDown = true;
				Debug.Log("opponentCountDown" );
				
				// The remote countdown signal restarts the sequence only if this side is already
				// waiting in GameCountDownStart. If it arrives earlier, the flag alone lets
				// StartSequence4 pass straight through when it runs.
				if(gameCurrentState == GameState.GameCountDownStart)
				{
					StartSequence4();
				}
			}
		}
		else if(header == eMessageTag.pause_game.ToString())
		{
			//pause game
			if(gameCurrentState == GameState.GameRunning)
			{
				OnGamePause(new DMEvent(GameEvent.PAUSE_GAME));
				PauseMenuController.INSTANCE.SetVisible(true);
			}
		}
		else if(header == eMessageTag.resume_game.ToString())
		{
			//resume game
			if(gameCurrentState == GameState.GamePaused)
			{
				OnGameResume(new DMEvent(GameEvent.RESUME_GAME));
				PauseMenuController.INSTANCE.SetVisible(false);
			}
		}
		else if(header == eMessageTag.end_game.ToString())
		{
			// end_game is handled only once, so a repeated message cannot overwrite the opponent's
			// result or start the ending twice.
			if(!opponentHasFinished)
			{
				opponentHasFinished = true;
				Debug.Log("oppoenetEndGame");
				
				try
				{
					Hashtable resHash = MiniJsonExtensions.hashtableFromJson(payLoadData);
					
					if(resHash != null)
					{
						string strFinalScore = (string)resHash["final_score"];
						string strTimeLeft = (string)resHash["time_left"];
						
						// If parsing fails, TryParse writes zero into the out target. A malformed
						// payload therefore leaves the opponent score and time left at 0 rather
						// than at their old values.
						long.TryParse(strFinalScore, out SESSION.STAT.OPPONENT_SCORE);
						int.TryParse(strTimeLeft, out opponentTimeLeft);
						if(GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
						{
							ConnectionManager.INSTANCE.Log(payLoadData);
						}
					}
					else
					{
						Debug.Log("scorInfo is null!");
					}
				}
				catch (Exception ex)
				{
					Debug.Log(ex.StackTrace + " Message: " + ex.Message);
				}

				// This covers the case where the local race ended first and the ending was
				// deferred. lastEvt holds the event saved by OnGameEnd.
				if(gameCurrentState == GameState.GameFinished)
				{
					PrepareForEnding(lastEvt);
				}
			}
		}
		else if(header == eMessageTag.replay_done.ToString())
		{
			if(!oppoenetReplayDone)
			{
				Debug.Log("oppoenetReplayDone" );
				oppoenetReplayDone = true;
			}
		}
		else if(header == eMessageTag.timer_update.ToString()) 
		{
			// Remote timer updates are applied only while racing, so they cannot move the clock
			// during a pause or after the finish.
			if(gameCurrentState == GameState.GameRunning)
			{
				// An unparsable payload makes TryParse return 0, which is then passed to the
				// timer.
				float val = 0.0f;
				float.TryParse(payLoadData, out val);
				hudController.Timer.doUpdate(val);
			}
		}
		else if(header == eMessageTag.game_data.ToString())
		{
			if(aRemoteCarRef != null)
			{
				aRemoteCarRef.ReceiveMessage(payLoadData);
			}
			else
			{
				Debug.Log("aRemoteCarRef is null");
			}
		}		
	}

	#endregion
	
	
	ISFSObject syncData = new SFSObject();
	float m_syncTimeLeft = 0.0667f;
	float mm_updateInterverl = 0.0667f;
	private bool oppoenetReplayDone = false;
	private bool oppoenentIntroSkiped = false;
	
	private float m_introSyncTime = 0.0f;
	
	
	/// <summary>
	/// Setup is retried every frame until the HUD reports ready. Nothing else runs before then.
	/// </summary>
	private void Update() 
	{
		if(!isInit) 
		{
			if(hudController.isInit)
			{
				StartAfterHUDController();
			}
			else
			{
				return;	
			}
		}
		
		m_frameCount++;
		m_totalTime += Time.deltaTime;
		// The frame counter and time counter reset every 30 frames.
		if(m_frameCount == 30) 
		{
			m_frameCount = 0;
			m_totalTime = 0;
		}
		
		//Update only for multiplayer mode.
		if(m_managerInstance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			//send skip intro to remote player(triggered by GameIntro.cs)
			if(gameCurrentState == GameState.GameCountDownStart && !oppoenentIntroSkiped && (Time.time > m_introSyncTime + 2.0f))
			{
				SendSkipIntroRequest();
				m_introSyncTime = Time.time + 2.0f;
				Debug.Log("m_introSyncTime-> " + m_introSyncTime);
			}
			
			/**
			 * Test: add delta to the timer update 
			 * so the remote reaches this code after 0.06XX seconds
			 */
			m_syncTimeLeft -= Time.deltaTime / Time.timeScale;
			// The snapshot timer counts down in unscaled seconds, so the send rate stays near one
			// snapshot per mm_updateInterverl even when Time.timeScale changes. At the default
			// 0.0667 s this is about 15 sends per second. With timeScale 2 and a 0.033 s frame,
			// each frame takes 0.0165 s off the timer.
			if(m_syncTimeLeft <= 0.0f)
			{
				bool makeSnapshot = true;
				// No snapshot is sent during the intro, a pause or the ending. The timer still
				// reloads below, so sending resumes one interval after the state changes.
				if(gameCurrentState == GameState.GameIntro || gameCurrentState == GameState.GamePaused || gameCurrentState == GameState.GameEnding)
				{
					makeSnapshot = false;
				}
				/* create snapshot and send over to opponent from recRef */
				if(aPlayerRef != null && makeSnapshot && aPlayerRef.recRef != null)
				{
					snapShot ss = aPlayerRef.recRef.GetSnapshot();
					if(ss != null) 
					{
						Hashtable serializedHash = ss.SerializedJSON();
						
						// The impact velocity is cleared only after the snapshot has been
						// serialized. That way each impact goes out in exactly one snapshot and is
						// not resent on later sends.
						aPlayerRef.v3ImpactVelocity = Vector3.zero;
						
						//Serialized data in sigh
						string strSerialized = MiniJsonExtensions.toJson(serializedHash);
						
						SendSnapShot(strSerialized);
					}
				}
				
				// The timer is reloaded from mm_updateInterverl, so a change made by
				// AdjustMMSyncInterval takes effect on the next send.
				m_syncTimeLeft = mm_updateInterverl;
			}
		}
	}

	/**
	 * We will check the averagePing value and adjust the m_updateInterverl value
	 * by the value
	 */
	private void AdjustMMSyncInterval()
	{
		// Without a TimeManager there is no ping figure, so the interval keeps its current value.
		if(TimeManager.Instance == null)
			return;
		
		double pingValue = TimeManager.Instance.AveragePing;
		// The thresholds map the average ping to a send interval: under 50 gives 20 sends per
		// second (0.05 s), under 100 gives about 15 (0.0667 s), and anything higher gives 10 (0.1
		// s).
		if(pingValue < 50)
		{
			mm_updateInterverl = 1.0f/20.0f;
		}
		else if(pingValue < 100)
		{
			mm_updateInterverl = 0.0667f;
		}
		else
		{
			mm_updateInterverl = 1.0f/10.0f;
		}
		
	}

	private void OnConnectionLost(BaseEvent evt) 
	{
		UnityEngine.Debug.Log("GC:OnConnectionLost");
		DisconnectFromOnline();
	}
		
	/**
	 * Simple check for sanity reasons which checks if we haven't received a response from our opponent
	 * in a while.  If this is the case we should give up and return to the main menu.
	 */
	void SanityCheckforOnlineMM()
	{
		// The timeout is not checked during the intro or the replay. Those phases send no
		// snapshots, so silence is expected then.
		if(gameCurrentState != GameState.GameIntro && gameCurrentState != GameState.GameReplay) 
		{
			float timeSinceLastResponse = Time.time - m_lastRemoteResponse;
			Debug.Log("SanityCheckforOnlineMM ->" + timeSinceLastResponse);
			
			//Check a threshhold for time since our last response from the server
			if(timeSinceLastResponse > m_maxWaitedTime) 
			{
				DisconnectFromOnline();
			}
		}
		
	}
	
	/**
	 * This is a handler for both bluetooth and online disconnection:
	 * It notifies the user about the problem, disconnects and returns back to
	 * the main menu.  At this point the user will have time to re-connect.
	 */
	 void DisconnectFromOnline()
	{
		// This runs at most once per race because of m_alreadyDisconnected, which onPeerDisconnect
		// shares. Once the game is ending it is ignored.
		if(gameCurrentState != GameState.GameEnding && !m_alreadyDisconnected)
		{
			// Stopping the scheduled checks keeps the alert from being raised again from the
			// sanity check.
			CancelInvoke("SanityCheckforOnlineMM");
			
			//Log the disconnection
			ConnectionManager.INSTANCE.Log("Disconnected!");
			
			m_alreadyDisconnected = true;
			
			//Stop the engine if car reference is setup
			if(aPlayerRef != null)
			{
				// OnGamePause needs the player car. If the disconnect comes before the car exists,
				// the whole game is frozen with timeScale 0 instead.
				OnGamePause(new DMEvent(GameEvent.PAUSE_GAME));
			}
			else
			{
				Time.timeScale = 0.0f;
			}
				
			//Notify the player
			EtceteraAndroid.showAlert(Language.Get("text_disconnected"), Language.Get("mm_peer_disconnected"), "OK");
		}
	
	}
	
	void OnDisconnectDone()
	{
		alertButtonClicked("OK");
	}	
	
	#region SmartFox Messaging
	
	public void OnUserVariableUpdate(BaseEvent evt) 
	{
		
		Sfs2X.Entities.SFSUser wmpUser = (SFSUser)evt.Params["user"];
		// Variable updates for the local user are echoes of our own sends. They are dropped unless
		// loop-back testing is on, so only remote traffic refreshes the timeout clock.
		if(wmpUser == smartFox.MySelf && !ConnectionManager.USE_LOOP_BACK)
			return;
		
		//Since we receiving data from our opponent, update the "tic" timer for connectivity
		m_lastRemoteResponse = Time.time;
		
		string variableHeader = (string)wmpUser.GetVariable(eMessageKeys.header.ToString()).GetStringValue();
		string variableData = (string)wmpUser.GetVariable(eMessageKeys.payload.ToString()).GetStringValue();
		
		SyncMMData(variableHeader, variableData);
	}
	
	private void OnExtensionResponse(BaseEvent evt) 
	{
		try 
		{
			string cmd = (string)evt.Params["cmd"];
			ISFSObject dt = (SFSObject)evt.Params["params"];
			
			int senderId = dt.GetInt("id");
			
			if (smartFox != null && smartFox.IsConnected) 
			{
				//Loop back ignore
				if(senderId == smartFox.MySelf.Id && !ConnectionManager.USE_LOOP_BACK)
					return;
				
				if(cmd == "transform")
				{
					if(aRemoteCarRef != null)
					{
						// Only transform messages refresh the timeout here. Other extension
						// commands from the opponent do not keep the connection alive.
						m_lastRemoteResponse = Time.time;
						
						// The server timestamp arrives as a long and is widened to double for the
						// remote car's interpolation.
						double timestamp = Convert.ToDouble(dt.GetLong("timestamp"));
						ISFSObject snapshot = dt.GetSFSObject("snapshot");
						string strSnapshot = snapshot.GetUtfString(eMessageKeys.payload.ToString());
						aRemoteCarRef.ReceiveNetworkTransform(strSnapshot, timestamp);
					}
				} 
				else if(cmd == "time") 
				{
					HandleServerTime(dt);
				} 
				else if(cmd == "skipintro") 
				{
					HandleSkipIntro(dt);
				} 
				else if(cmd == "startcountdown") 
				{
					HandleCountDown(dt);
				} 
				else if(cmd == "endgame") 
				{
					HandleEndGame(dt);
				} 
				else if(cmd == "replaydone") 
				{
					HandleReplayDone(dt);
				}
			}
		}
		catch (Exception err)
		{
			Debug.Log("Exception handling response: " + err.Message + " >>> " + err.StackTrace);
		}
	}
	
	
	public void SendSkipIntroRequest() 
	{
		// In broadcast mode the message is built but not sent here.
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			jsonHash.Add(eMessageKeys.header, eMessageTag.skip_intro.ToString());
			jsonHash.Add(eMessageKeys.payload, "skip");
			
		} else { 
			//Send sfs message
			smartFox  = SmartFoxConnection.Connection;
			
			// The UDP path uses a server extension command. The other path uses user variables,
			// which arrive through OnUserVariableUpdate.
			if(OnlineConnectionManager.USE_UDP)
			{
				Room lastRoom = smartFox.LastJoinedRoom;
				
				ISFSObject dataObj = new SFSObject();
				dataObj.PutUtfString(eMessageKeys.payload.ToString(), "");
				
				ExtensionRequest request = new ExtensionRequest("skipIntro", dataObj);
				smartFox.Send(request);
			}
			else
			{
				List<UserVariable> userVariables = new List<UserVariable>();
				userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.skip_intro.ToString()));
				userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), ""));
				smartFox.Send(new SetUserVariablesRequest(userVariables));
			}
		}
	}
	
	
	
	/**
	 * Send countdown signal over to remote player via sfs/bluetooth
	 */
	public void SendStartCountDownRequest() 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			
			jsonHash.Add(eMessageKeys.header, eMessageTag.count_down.ToString());
			jsonHash.Add(eMessageKeys.payload, "countdown");
			
			
		} else { 
			
			//Send sfs message
			Debug.Log("Sending Signal ");
			smartFox  = SmartFoxConnection.Connection;
			
			if(OnlineConnectionManager.USE_UDP)
			{
				Room lastRoom = smartFox.LastJoinedRoom;
				
				ISFSObject dataObj = new SFSObject();
				dataObj.PutUtfString(eMessageKeys.payload.ToString(), "countdown");
				
				ExtensionRequest request = new ExtensionRequest("startCountDown", dataObj);
				smartFox.Send(request);
			}
			else
			{
				List<UserVariable> userVariables = new List<UserVariable>();
				userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.count_down.ToString()));
				userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), "countdown"));
				smartFox.Send(new SetUserVariablesRequest(userVariables));
			}
		}
	}
	
	public void SendEndGameRequest() 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			
			//Weird solution for not being able to serialize hashtable
			//correctly on BB PlayBook
			Hashtable scorInfo = new Hashtable();
			scorInfo.Add("final_score", SESSION.RECORD.TOTAL_SCORE.ToString());
			scorInfo.Add("time_left", SESSION.STAT.TIME_LEFT.ToString());
			
			jsonHash.Add(eMessageKeys.header, eMessageTag.end_game.ToString());
			jsonHash.Add(eMessageKeys.payload, MiniJsonExtensions.toJson(scorInfo));
			
		} else { 
			
			Hashtable scorInfo = new Hashtable();
			scorInfo.Add("final_score", SESSION.RECORD.TOTAL_SCORE.ToString());
			scorInfo.Add("time_left", SESSION.STAT.TIME_LEFT.ToString());
			
			if(OnlineConnectionManager.USE_UDP)
			{
				Room lastRoom = smartFox.LastJoinedRoom;
				
				ISFSObject dataObj = new SFSObject();
				dataObj.PutUtfString(eMessageKeys.payload.ToString(), MiniJsonExtensions.toJson(scorInfo));
				
				ExtensionRequest request = new ExtensionRequest("sendEndGame", dataObj);
				smartFox.Send(request);
			}
			else
			{
				List<UserVariable> userVariables = new List<UserVariable>();
				userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.end_game.ToString()));
				userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), MiniJsonExtensions.toJson(scorInfo)));
				
				smartFox.Send(new SetUserVariablesRequest(userVariables));
			}
		}
	}
	
	public void SendReplayDoneRequest() 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			
			jsonHash.Add(eMessageKeys.header, eMessageTag.replay_done.ToString());
			jsonHash.Add(eMessageKeys.payload, "endofreplay");
			
		} else { 
			if(OnlineConnectionManager.USE_UDP)
			{
				Room lastRoom = smartFox.LastJoinedRoom;
				
				ISFSObject dataObj = new SFSObject();
				dataObj.PutUtfString(eMessageKeys.payload.ToString(), "endofreplay");
				
				ExtensionRequest request = new ExtensionRequest("sendReplayDone", dataObj);
				smartFox.Send(request);
			}
			else
			{
				//Send sfs message
				List<UserVariable> userVariables = new List<UserVariable>();
				userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.replay_done.ToString()));
				userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), "endofreplay"));
				smartFox.Send(new SetUserVariablesRequest(userVariables));
			}
		}
	}
	
	/**
	 * Send snapshot string to remote player as game data.
	 * 
	 */
	public void SendSnapShot(string serializedString) 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			//Not testing for BT
			
		} else { 
			if(OnlineConnectionManager.USE_UDP)
			{
				//This could be the most important udp data in this game.
				Room lastRoom = smartFox.LastJoinedRoom;
				// syncData is reused across sends. The old payload is removed before the new one
				// is written, so each snapshot replaces the last.
				if(syncData.ContainsKey(eMessageKeys.payload.ToString()))
				{
					syncData.RemoveElement(eMessageKeys.payload.ToString());
				}
				syncData.PutUtfString(eMessageKeys.payload.ToString(), serializedString);
				
				ExtensionRequest request = new ExtensionRequest("sendTransform", syncData);
				smartFox.Send(request);
			}
			else
			{
				//Send sfs message
				List<UserVariable> userVariables = new List<UserVariable>();
				userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.game_data.ToString()));
				userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), serializedString));
				smartFox.Send(new SetUserVariablesRequest(userVariables));
			}
		}
	}
	
	/**
	 * Send pause request to remote player
	 */
	public void SendPauseRequest() 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			jsonHash.Add(eMessageKeys.header, eMessageTag.pause_game.ToString());
			jsonHash.Add(eMessageKeys.payload, "pause");
			
		} else { 
			//Send sfs message
			List<UserVariable> userVariables = new List<UserVariable>();
			userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.pause_game.ToString()));
			userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), "pause"));
			smartFox.Send(new SetUserVariablesRequest(userVariables));
		}
	}
	
	/**
	 * Send resume request to remote player
	 */
	public void SendResumeRequest() 
	{
		//Send signal through Bluetooth
		if(CONST.MM_TYPE == eMMType.broadcast) {
			Hashtable jsonHash = new Hashtable();
			jsonHash.Add(eMessageKeys.header, eMessageTag.resume_game.ToString());
			jsonHash.Add(eMessageKeys.payload, "resume");
			
		} else { 
			//Send sfs message
			List<UserVariable> userVariables = new List<UserVariable>();
			userVariables.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.resume_game.ToString()));
			userVariables.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), "resume"));
			smartFox.Send(new SetUserVariablesRequest(userVariables));
		}
		
	}
	
    public void TimeSyncRequest()
    {
		//On online mode request for synchronizing server, client time
		if(CONST.MM_TYPE == eMMType.online && (smartFox != null)) {
			Room lastRoom = smartFox.LastJoinedRoom;
			ExtensionRequest request = new ExtensionRequest("getTime", new SFSObject());
			smartFox.Send(request);
		}
    }

	
	private void HandleServerTime(ISFSObject dt)
	{
		// The server time arrives in the "t" field and is passed to TimeManager as a double.
		long serverTime = dt.GetLong("t");
		TimeManager.Instance.Synchronize(Convert.ToDouble(serverTime));
	}
	
	private void HandleSkipIntro(ISFSObject dt) 
	{
		// Extension replies wrap the payload in a "data" object and are passed to the same handler
		// that user-variable messages use.
		ISFSObject gameData = dt.GetSFSObject("data");
		SyncMMData(eMessageTag.skip_intro.ToString(), gameData.GetUtfString(eMessageKeys.payload.ToString()));
	}
	
	private void HandleCountDown(ISFSObject dt) 
	{
		ISFSObject gameData = dt.GetSFSObject("data");
		SyncMMData(eMessageTag.count_down.ToString(), gameData.GetUtfString(eMessageKeys.payload.ToString()));
	}
	
	private void HandleEndGame(ISFSObject dt) 
	{
		ISFSObject gameData = dt.GetSFSObject("data");
		SyncMMData(eMessageTag.end_game.ToString(), gameData.GetUtfString(eMessageKeys.payload.ToString()));
	}
	
	private void HandleReplayDone(ISFSObject dt) 
	{
		ISFSObject gameData = dt.GetSFSObject("data");
		SyncMMData(eMessageTag.replay_done.ToString(), gameData.GetUtfString(eMessageKeys.payload.ToString()));
	}
	
	
	#endregion
}
