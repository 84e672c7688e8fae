/*
 * Runs a step-by-step driving tutorial on top of a UI prefab. SwitchToStep shows each
 * eTutorialSteps value in one of three ways: a static info panel, a recorded replay with scripted
 * camera cuts, or a timed play task on the same track. Steps change by incrementing or
 * decrementing m_currentStep, from the next button, from EndOftask after a replay, or from popup
 * callbacks. A task's result is decided either as points bank (OnPointBanked) or when time runs
 * out (OnTimesUp), and taskDone makes the first of these final. InitializeCameraSystem must run
 * before any replay or play step, because it caches the player, HUD and game controllers and
 * attaches the replay cameras.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : UIBase
{
	/// <summary>
	/// Order is load-bearing: steps advance with ++ and retry with --. Each play step must
	/// therefore sit right after the replay step that demonstrates it, and that replay step's slot
	/// setup feeds the play step. Reordering or inserting values changes where OnNextStep,
	/// OnTaskDone, EndOftask and OnTryAgain land.
	/// </summary>
	public enum eTutorialSteps
	{
		ControlDiagram,
		DriftBasics,
		DriftBasicsPlay,
		DriftScoring,
		LosingPonts,
		BonusZone,
		BonusZonePlay,
		StyleBonus,
		StyleBonusPlay,
		SpeedBonus,
		SpeedBonusPlay,
		CareerMode,
		GameMode,
		OutlawsTips,
		Practice,
		OutlawsTipsPlay,
		/// <summary>
		/// Count sentinel; SwitchToStep has no case for it, so switching to it would only store the
		/// value.
		/// </summary>
		qty
	};
	
	/// <summary>
	/// When true, OnTutorialCollisionEvent ignores camera triggers during a replay, so no camera
	/// cuts, help-text changes or scheduled EndOftask come from them.
	/// </summary>
	public static bool PLAY_REPLAY = false;
	/// <summary>
	/// Per-slot tables indexed by m_currentPlayIndex, which the replay steps and OutlawsTips set to
	/// 0 through 3. They hold the countdown seconds for the play task, the recorder index a replay
	/// starts at, and the occlusion section to show. OutlawsTipsPlay reads ar_playTime[4] (154 s)
	/// directly. For example, BonusZone sets slot 1, so BonusZonePlay gets 35 s and section 1.
	/// </summary>
	private float[] ar_playTime = new float[] { 35, 35, 35, 35, 154 };
	private int[] ar_replayIndex = new int[] { 1, 372, 711, 1008, 5 };
	private int[] ar_occlusionIndex = new int[] { 0, 1, 2, 3, 0 };
	
	/// <summary>
	/// Point total the final full-track run must reach; the comparisons use &gt;=, so exactly 10000
	/// passes.
	/// </summary>
	private int MIN_PTS = 10000;
	private carController m_player;
	private CameraFollow m_camFollow;
	private CameraClosest m_camClosest;
	private CameraNode m_camNode;
	private CameraMyspace m_camMyspace;
	private CameraLookBack m_camLookBack;
	/// <summary>
	/// Camera mode most recently chosen for UpdateDelegates; replay and play setups reset it to
	/// Follow.
	/// </summary>
	private ReplayCameraController.eReplayCamType m_replayType = ReplayCameraController.eReplayCamType.ClosestToTarget;
	/// <summary>
	/// Set by the replay steps and OutlawsTips, then read unchanged by the play step that follows,
	/// so play steps depend on the preceding step having run.
	/// </summary>
	private int m_currentPlayIndex;
	private float m_nextSwitchTime;
	private float m_closestCameraCheckTime;
	/// <summary>
	/// Step whose setup last ran; every step change is ++ or -- on this value followed by
	/// SwitchToStep.
	/// </summary>
	private TutorialController.eTutorialSteps m_currentStep;
	/// <summary>
	/// Track data for the current slot from GetTutotialTaskList: the start pose the car is moved to
	/// and the cam1 to cam3 trigger objects matched in OnTutorialCollisionEvent.
	/// </summary>
	private TutorialEvent m_currentTask;
	
	private UIButton m_helpBtn;
	private UIButton m_prevBtn;
	private UIButton m_nextBtn;
	private SpriteText m_titleText;
	private SpriteText m_bottomText;
	private SpriteText m_introBottom;
	private SpriteText m_TipText;
	private GameObject m_bottomBar;
	private GameObject m_hudTips;
	
	private GameObject m_common;
	private GameObject m_step1;
	private GameObject m_step2;
	private GameObject m_step3;
	private GameObject m_step4;
	private GameObject m_step5;
	private GameObject m_step6;
	
	private GameObject fireTVControl;
	private GameObject xboxControl;
	private GameObject keyboardControl;
	private GameObject touchControl;
	
	/// <summary>
	/// Level name the quit paths load. It is static, so it keeps its value across scene loads, and
	/// it is set to "main_menu" if still empty at quit time.
	/// </summary>
	public static string LOADED_FROM = string.Empty;
	private float m_totalTask = 12;
	
	private HUDController m_hudController;
	private GameController m_gameController;
	private GameManager m_manager;
	private float m_taskCount = 0;
	public static ReplayCameraController.eReplayCamType m_lastReplayType = ReplayCameraController.eReplayCamType.None;
	
	private GameObject m_commonGO;
	private GameObject m_helpGO;
	private GameObject m_steps;
	private GameObject m_bgGo;
	
	float m_touchDiagramAlpha = 1;
	bool m_isShowingKBDiagram = false;
	/// <summary>
	/// Set in Awake to the most recently awoken instance.
	/// </summary>
	public static TutorialController INSTANCE = null;
	
	private GameObject fadeIn;
	private GameObject fadeOut;
	private GameObject blackScreen;
	
	/// <summary>
	/// Gate for the arrow-button handlers. It starts true, so nothing advances until a step setup
	/// clears it. OnNextStep sets it again before switching, so repeated presses during a
	/// transition are ignored.
	/// </summary>
	private bool lockInput = true;
	/// <summary>
	/// Text stored by OnPointBanked at the moment a task succeeds and shown by OnTaskComplete after
	/// its 4 second delay.
	/// </summary>
	private string popupTitle = string.Empty;
	private string popupBody = string.Empty;
	/// <summary>
	/// True once a task's result is decided by OnPointBanked or OnTimesUp; each checks it first, so
	/// a task is decided once. StartTask and StartFullTrack reset it.
	/// </summary>
	private bool taskDone = false;
	/// <summary>
	/// Lets the final success popup in OnTutorialEnd appear only once.
	/// </summary>
	private bool tutorialOver = false;
	
	/// <summary>
	/// Sets prefabName before base.Awake, then publishes this instance and clears the static replay
	/// camera type, which otherwise keeps its value across scenes.
	/// </summary>
	public override void Awake()
	{
		prefabName = "TUTORIAL";
		base.Awake();
		INSTANCE = this;
		m_lastReplayType = ReplayCameraController.eReplayCamType.None;
	}
	
	public override void Start()
	{
		base.Start();
		
		// HACK!!!
		prefabGO.transform.localPosition = new Vector3(0, 0, -4);
		// Flushes saved preferences and dismisses the Android progress dialog once the tutorial UI
		// has started.
		PlayerPrefsExt.Save();
		EtceteraAndroid.hideProgressDialog();
	}
	
	/// <summary>
	/// Looks up the prefab's UI objects by hierarchy path, so renaming a child in the prefab makes
	/// these lookups fail. Buttons are wired by method-name strings, so renaming OnHelp,
	/// OnPrevStep, OnNextStep or OnCloseTip disconnects them without a compile error.
	/// </summary>
	public override void Initialize()
	{
		Debug.Log("override -> Initialize");
		
		base.Initialize();
		
		m_commonGO = prefabGO.transform.Find("UICommonLayer").gameObject;
		m_helpGO = prefabGO.transform.Find("HELP").gameObject;
		
		m_titleText = prefabGO.transform.Find("UICommonLayer/UITitleText").GetComponent<SpriteText>();
		m_bottomText = prefabGO.transform.Find("UICommonLayer/UIBottomTipText").GetComponent<SpriteText>();
		m_introBottom = prefabGO.transform.Find("UICommonLayer/UIIntroBottom").GetComponent<SpriteText>();
		m_helpBtn = m_helpGO.transform.Find("HelpBtn").GetComponent<UIButton>();
		m_bgGo = prefabGO.transform.Find("UICommonLayer/UIBackground").gameObject;
		
		m_common = prefabGO.transform.Find("UICommonLayer").gameObject;
		m_bottomBar = prefabGO.transform.Find("UICommonLayer/UIBotBar").gameObject;
		m_hudTips = m_helpGO.transform.Find("UIHUDBar").gameObject;
		m_TipText = m_helpGO.transform.Find("UIHUDBar/UIHUDTipText").GetComponent<SpriteText>();
		
		m_steps = prefabGO.transform.Find("Steps").gameObject;
		m_step1 = m_steps.transform.Find("1_Control").gameObject;
		m_step2 = m_steps.transform.Find("2_Scoring").gameObject;
		m_step3 = m_steps.transform.Find("3_LosingPoint").gameObject;
		m_step4 = m_steps.transform.Find("4_CareerMode").gameObject;
		m_step5 = m_steps.transform.Find("5_GameMode").gameObject;
		m_step6 = m_steps.transform.Find("6_Tips").gameObject;
		
		touchControl = m_step1.transform.Find("UIDiagram").gameObject;
		keyboardControl = m_step1.transform.Find("UIDiagram_KB").gameObject;
		fireTVControl = m_step1.transform.Find("UIDiagram_FIRE").gameObject;
		
		m_helpBtn.scriptWithMethodToInvoke = this;
		m_helpBtn.methodToInvoke = "OnHelp";
		m_helpBtn.touchScaleFactor = new Vector3(3.0f, 3.0f, 1.0f);
		
		m_prevBtn = m_bottomBar.transform.Find("UILeftArrowBtn").GetComponent<UIButton>();
		m_prevBtn.scriptWithMethodToInvoke = this;
		m_prevBtn.methodToInvoke = "OnPrevStep";
		
		m_nextBtn = m_bottomBar.transform.Find("UIRightArrowBtn").GetComponent<UIButton>();
		m_nextBtn.scriptWithMethodToInvoke = this;
		m_nextBtn.methodToInvoke = "OnNextStep";
		
		// Both the tip bar itself and its close button dismiss the tip through OnCloseTip.
		UIButton hudBarButton = m_hudTips.transform.FindChild("UIBar").GetComponent<UIButton>();
		hudBarButton.scriptWithMethodToInvoke = this;
		hudBarButton.methodToInvoke = "OnCloseTip";
		hudBarButton.touchScaleFactor = new Vector3(0.8f, 1.5f, 1f);
		
		hudBarButton = m_hudTips.transform.FindChild("TipCloseBtn").GetComponent<UIButton>();
		hudBarButton.scriptWithMethodToInvoke = this;
		hudBarButton.methodToInvoke = "OnCloseTip";
		
		// Initialize PopUpManager
		PopUpController.INSTANCE.Initialize();
		
		// Shows the first step. This also clears lockInput, so the next button works once
		// InitializeCameraSystem has set the HUD controller.
		SwitchToStep(TutorialController.eTutorialSteps.ControlDiagram);
		
		// Links the two arrow buttons to each other as navigation neighbours. The string is the
		// method OnItemSelect sends when the highlighted button is chosen.
		AddNavButton(m_nextBtn.gameObject, new GameObject[] { m_prevBtn.gameObject }, null, null, null, "OnNextStep", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_prevBtn.gameObject, null, new GameObject[] { m_nextBtn.gameObject }, null, null, "OnPrevStep", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		// Enters gamepad navigation at once when a controller is active, unless the tutorial was
		// opened from the main menu.
		string loadedFrom = LOADED_FROM;
		if(loadedFrom != CONST.MAIN_MENU && RRInput.AnyActiveController())
		{
			OnGamePadOpen();
		}
	}
	
	public TutorialController.eTutorialSteps CurrentStep { get { return m_currentStep; } }
	
	/// <summary>
	/// Shows the tip bar for the current play step on request, whatever the score, and schedules it
	/// to hide after 10 seconds. Does nothing while the bar is already visible.
	/// </summary>
	private void OnHelp()
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		
		if(!m_hudTips.activeSelf) {
			// Cancels any pending automatic show or hide, so the new 10 second timer is the only
			// one running.
			CancelInvoke("ShowTip");
			CancelInvoke("HideTip");
			Invoke("HideTip", 10.0f);
			
			m_hudTips.SetActive(true);
			m_TipText.Text = GetBottomTipText();
			// Places the bar below view at y = -5 and slides it to y = 0 over one second; HideTip
			// runs the reverse.
			m_hudTips.transform.localPosition = new Vector3(m_hudTips.transform.localPosition.x, -5f, m_hudTips.transform.localPosition.z);
			iTween.MoveTo(m_hudTips, iTween.Hash("y", 0, "islocal", true, "time", 1.0f, "easeType", "linear"));
		}
	}
	
	/// <summary>
	/// Dismisses the tip early with the same slide-down and TweenComplete deactivation as HideTip.
	/// </summary>
	private void OnCloseTip()
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		
		// THIS AVOIDS FALLING THROUGH THE CRACKS WHEN ANOTHER TWEEN HAS OCCURED BUT NOT FINISHED
		if(m_hudTips.GetComponent<iTween>() == null)
		{
			// Cancelling a pending HideTip here stops it from restarting the slide after the bar
			// has already gone.
			CancelInvoke("HideTip");
			CancelInvoke("ShowTip");
			
			m_hudTips.transform.localPosition = new Vector3(m_hudTips.transform.localPosition.x, 0f, m_hudTips.transform.localPosition.z);
			iTween.MoveTo(m_hudTips, iTween.Hash("y", -5, "islocal", true, "time", 1.0f, "easeType", "linear", "oncomplete", "TweenComplete", "oncompleteTarget", gameObject));
		}
	}
	
	/// <summary>
	/// Asks for confirmation to leave the tutorial rather than moving back a step; only a yes
	/// answer calls OnQuitTutorial. Ignored while input is locked or before InitializeCameraSystem
	/// has set the HUD controller.
	/// </summary>
	private void OnPrevStep()
	{
		if(!lockInput && m_hudController != null)
		{
			PlaySoundById(UISound.SELECTION_SOUND);
			PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_exit_tutorial_popup"), this, "OnQuitTutorial", null, 0, false, false);
		}
	}
	
	private void OnQuitTutorial()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		// An empty name means no caller set one. It defaults to the main menu, and the static
		// keeps that value for later quits.
		if(LOADED_FROM == string.Empty) { LOADED_FROM = "main_menu"; }
		string loadLevelName = LOADED_FROM;
		
		StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(loadLevelName));
	}
	
	/// <summary>
	/// Advances one step from the right arrow or a gamepad select. Requires lockInput to be false
	/// and the HUD controller to exist, which means InitializeCameraSystem has run.
	/// </summary>
	private void OnNextStep()
	{
		if(!lockInput && m_hudController != null)
		{
			// Locks both the UI manager and this controller before the switch; the new step's
			// setup or coroutine unlocks them.
			UIManager.instance.LockInput();
			lockInput = true;
			
			PlaySoundById(UISound.SELECTION_SOUND);
			// Stops the task timer and any EndOftask pending from a replay, so skipping a replay
			// does not advance a second time 20 seconds later.
			CancelCurrentReplay();
			
			m_currentStep++;
			SwitchToStep(m_currentStep);
			
			Debug.Log("NEXT STEP");
		}
	}
	
	/// <summary>
	/// Uses m_hudController, so it must not run before InitializeCameraSystem; the null check in
	/// OnNextStep covers this.
	/// </summary>
	private void CancelCurrentReplay()
	{
		m_hudController.Timer.stopTime();
		m_hudController.Timer.cleanupTimer();
		CancelInvoke("EndOftask");
	}
	
	/// <summary>
	/// Automatic tip, scheduled 18 seconds after a task starts. It appears only if the bar is
	/// hidden and the combo total is still zero, so a player who is already scoring never gets it.
	/// </summary>
	private void ShowTip()
	{
		if(!m_hudTips.activeSelf && m_hudController.ComboController.TotalPoints == 0)
		{
			CancelInvoke("ShowTip");
			CancelInvoke("HideTip");
			Invoke("HideTip", 10.0f);
			
			m_hudTips.SetActive(true);
			m_TipText.Text = GetBottomTipText();
			m_hudTips.transform.localPosition = new Vector3(m_hudTips.transform.localPosition.x, -5f, m_hudTips.transform.localPosition.z);
			iTween.MoveTo(m_hudTips, iTween.Hash("y", 0, "islocal", true, "time", 1.0f, "easeType", "linear"));
		}
	}
	
	/// <summary>
	/// Slides the bar from y = 0 to y = -5 over one second; the oncomplete callback TweenComplete
	/// then deactivates it.
	/// </summary>
	private void HideTip()
	{
		m_hudTips.transform.localPosition = new Vector3(m_hudTips.transform.localPosition.x, 0f, m_hudTips.transform.localPosition.z);
		iTween.MoveTo(m_hudTips, iTween.Hash("y", -5, "islocal", true, "time", 1.0f, "easeType", "linear", "oncomplete", "TweenComplete", "oncompleteTarget", gameObject));
	}
	
	/// <summary>
	/// iTween calls this by name on this gameObject, so the name must match the oncomplete strings
	/// in HideTip and OnCloseTip.
	/// </summary>
	private void TweenComplete()
	{
		Debug.Log("TweenComplete");
		m_hudTips.SetActive(false);
	}
	
	/// <summary>
	/// Starts a play task: resets taskDone, covers the screen with a 0.25 second fade-in and runs
	/// StartSequence to reposition the car.
	/// </summary>
	private void StartTask()
	{
		taskDone = false;
		fadeIn = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_IN_960")) as GameObject;
		FadeIn fade = fadeIn.GetComponent<FadeIn>();
		fade.fadeDuration = 0.25f;
		StartCoroutine(StartSequence());
	}
	
	/// <summary>
	/// Timeline: a 0.75 s wait while the fade-in covers the screen, then the teleport and camera
	/// setup behind a 1.5 s fade-out. Motor and input are released after 1.5 s; the overlay is
	/// destroyed and the tip scheduled after another 1.5 s, 3.75 s in all.
	/// </summary>
	private IEnumerator StartSequence()
	{
		// MOVE PLAYER TO START POINT
		m_player.recRef.stopPlayBack();
		GameController.GetInstance().GameCurrentState = GameState.GameRunning;
		m_player.m_isMotorBlocked = true;
		
		// The wait lets the 0.25 s fade-in finish before the car is moved.
		yield return new WaitForSeconds(0.75f);
		
		GameUtil.SetActiveRecursively(m_commonGO, false);
		GameUtil.SetActiveRecursively(m_steps, false);
		m_player.ResetEffects();
		// Velocities are cleared before the teleport, so the car starts the task at rest in the
		// start pose.
		m_player.rigidbody.velocity = Vector3.zero;
		m_player.rigidbody.angularVelocity = Vector3.zero;
		m_player.transform.position = m_currentTask.start.transform.position;
		m_player.transform.rotation = m_currentTask.start.transform.rotation;
		// The main camera takes the same rotation, so it starts aligned with the car.
		Camera.main.transform.rotation = m_currentTask.start.transform.rotation;
		
		m_hudController.ShowHUD();
		m_hudController.ProgressPercent = 0;
		m_hudController.ComboController.UnlockIt();
		
		// Reinitialises the follow camera with the player's own camera mode in place of the low
		// mode the replay used.
		m_replayType = ReplayCameraController.eReplayCamType.Follow;
		UpdateDelegates(m_replayType);
		
		CONST.InitCameraProperty(GAME_SETTINGS.CameraMode);
		m_camFollow.InitializeCamera(GAME_SETTINGS.CameraMode, false, true);
		
		m_player.ResetTutorialProgress();
		
		fadeOut = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_OUT_960")) as GameObject;
		FadeOut fade = fadeOut.GetComponent<FadeOut>();
		fade.fadeDuration = 1.5f;
		
		// TURN ON OCCLUIDERS
		m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
		m_helpBtn.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		//clear combo to set slider to center
		m_hudController.ComboController.ClearRecord();
		
		// Removes the fade-in overlay created in StartTask.
		Destroy(fadeIn);
		m_player.m_isMotorBlocked = false;
		
		UIManager.instance.UnlockInput(false);
		lockInput = false;
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		Destroy(fadeOut);
		// The automatic tip comes 18 seconds after setup finishes, subject to the checks in
		// ShowTip.
		Invoke("ShowTip", 18.0f);
		
		UIManager.instance.UnlockInput(false);
		lockInput = false;
	}
	
	/// <summary>
	/// Prepares a replay step. It instantiates the fade-in prefab with its FadeIn component
	/// disabled, keeping it as an overlay until ReplaySequence destroys it, then starts
	/// ReplaySequence.
	/// </summary>
	private void StartReplay()
	{
		blackScreen = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_IN_960")) as GameObject;
		FadeIn fade = blackScreen.GetComponent<FadeIn>();
		fade.enabled = false;
		
		StartCoroutine(ReplaySequence());
	}
	
	/// <summary>
	/// Timeline: recorder playback starts at once, and the HUD is hidden after 0.5 s before a 1 s
	/// fade-out. The overlay is removed and car sound faded in after 1 s, and input unlocks after
	/// another 1 s, 2.5 s total. Camera cuts and the end of the replay come from
	/// OnTutorialCollisionEvent.
	/// </summary>
	private IEnumerator ReplaySequence()
	{
		m_gameController.GameCurrentState = GameState.GameReplay;
		
		m_player.EBrake = false;
		m_player.ResetEffects();
		
		m_player.recRef.m_timeMult = 0.8f;
		m_player.recRef.UseFixedUpdateMultiplier = true;
		m_player.recRef.ReplayTutorial();
		
		// Playback starts from this slot's recorder index; for example, slot 1 (BonusZone) starts
		// at 372.
		m_player.recRef.startPlayAtIndex( ar_replayIndex[m_currentPlayIndex] );
		
		yield return new WaitForSeconds(0.5f);
		
		m_hudController.HideHUD();
		m_hudController.ComboController.LockIt();
		
		// UpdateDelegates(Follow) writes text_basic_control_tip1 into the bottom text. The
		// camIndex 0 help text set after the fade replaces it.
		m_replayType = ReplayCameraController.eReplayCamType.Follow;
		UpdateDelegates(m_replayType);
		
		CONST.InitCameraProperty(eCameraMode.Low);
		m_camFollow.InitializeCamera(eCameraMode.Low, true, true);
		
		fadeOut = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_OUT_960")) as GameObject;
		FadeOut fade = fadeOut.GetComponent<FadeOut>();
		fade.fadeDuration = 1f;
		
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		Destroy(blackScreen);
		
		m_player.carSounds.ForceMute(false);
		m_player.carSounds.SetFadeState(eFadeState.In);
		
		// camIndex 0 is the opening line for this replay step; the camera1 to camera3 triggers
		// later move it to indices 1 to 3.
		m_bottomText.Text = GetHelpTextByCamIndex(0);
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		Destroy(fadeOut);
		
		UIManager.instance.UnlockInput(false);
		lockInput = false;
	}
	
	/// <summary>
	/// Starts the final full-track run. Like StartReplay, it keeps a non-fading fade-in overlay as
	/// a cover until StartTrackSequence removes it.
	/// </summary>
	private void StartFullTrack()
	{
		taskDone = false;
		
		m_player.ResetEffects();
		
		blackScreen = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_IN_960")) as GameObject;
		FadeIn fade = blackScreen.GetComponent<FadeIn>();
		fade.enabled = false;
		
		StartCoroutine(StartTrackSequence());
	}
	
	/// <summary>
	/// Timeline: motor blocked, a 1.5 s wait, then teleport and camera setup with a 2.5 s fade-out.
	/// The cover is removed and the motor released after 2.5 s, and input unlocks after another 2.5
	/// s, 6.5 s total. Unlike StartSequence, it schedules no automatic tip.
	/// </summary>
	private IEnumerator StartTrackSequence()
	{
		// MOVE PLAYER TO START POINT
		m_player.m_isMotorBlocked = true;
		GameController.GetInstance().GameCurrentState = GameState.GameRunning;
		
		yield return new WaitForSeconds(1.5f);
		
		m_player.ResetEffects();
		m_player.rigidbody.velocity = Vector3.zero;
		m_player.rigidbody.angularVelocity = Vector3.zero;
		m_player.transform.position = m_currentTask.start.transform.position;
		m_player.transform.rotation = m_currentTask.start.transform.rotation;
		Camera.main.transform.rotation = m_currentTask.start.transform.rotation;
		m_player.carSounds.ForceMute(false);
		
		m_hudController.ShowHUD();
		
		m_hudController.ComboController.UnlockIt();
		
		m_replayType = ReplayCameraController.eReplayCamType.Follow;
		UpdateDelegates(m_replayType);
		
		CONST.InitCameraProperty(GAME_SETTINGS.CameraMode);
		m_camFollow.InitializeCamera(GAME_SETTINGS.CameraMode, false, true);
		
		m_player.ResetTutorialProgress();
		
		fadeOut = Instantiate(Resources.Load("Prefabs/UI/Effects/FADE_OUT_960")) as GameObject;
		FadeOut fade = fadeOut.GetComponent<FadeOut>();
		fade.fadeDuration = 2.5f;
		
		// TURN ON OCCLUIDERS
		m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
		
		m_hudController.ProgressPercent = 0;
		m_helpBtn.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		Destroy(blackScreen);
		
		m_player.m_isMotorBlocked = false;
		
		yield return new WaitForSeconds(fade.fadeDuration);
		
		Destroy(fadeOut);
		
		UIManager.instance.UnlockInput(false);
		lockInput = false;
	}
	
	/// <summary>
	/// Applies the UI, camera and task setup for one step and stores it in m_currentStep. Info
	/// steps show a panel; replay steps hide the panels and start a replay; play steps set the
	/// countdown from ar_playTime and start a task. Play steps read the m_currentPlayIndex and
	/// m_currentTask left by the step before them.
	/// </summary>
	private void SwitchToStep(TutorialController.eTutorialSteps step)
	{
		Debug.Log(step);
		
		// Cancels any automatic tip still pending from the previous task, so it cannot appear over
		// the new step.
		CancelInvoke("ShowTip");
		m_currentStep = step;
		switch(step)
		{
		// First screen: activates the whole prefab, then hides every panel but the control one and
		// picks the diagram for the device.
		case TutorialController.eTutorialSteps.ControlDiagram:
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(true);
			m_step2.SetActive(false);
			m_step3.SetActive(false);
			m_step4.SetActive(false);
			m_step5.SetActive(false);
			m_step6.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(true);
			
			// The keyboard diagram is hidden whenever present, leaving only the touch or
			// UIDiagram_FIRE diagram.
			if(m_step1.transform.Find("UIDiagram_KB") != null) {
				m_step1.transform.Find("UIDiagram_KB").gameObject.SetActive(false);
			}
			
			// On Android TV, the touch diagram and pause-menu text are hidden and UIDiagram_FIRE
			// stays; on other devices UIDiagram_FIRE is hidden.
			if(RREtcetera.IsAndroidTV()) {
				m_step1.transform.Find("UIDiagram").gameObject.SetActive(false);
				m_step1.transform.Find("Texts/2_Pause_Menu").gameObject.SetActive(false);
			}
			else {
				m_step1.transform.Find("UIDiagram_FIRE").gameObject.SetActive(false);
			}
			
			m_introBottom.Text = Language.Get("text_basic_control_tip1");
			
			m_titleText.Text = Language.Get("text_basic_control_title");
			
			UIManager.instance.UnlockInput(false);
			lockInput = false;
			
			Debug.Log("Unlock");
			break;
			
		// Replay steps share one pattern: hide the step panels, background and tip bar, pick a
		// slot, load its task and occlusion section, then call StartReplay.
		case TutorialController.eTutorialSteps.DriftBasics: // REPLAY
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_steps.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_bgGo.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(true);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_how_to_drift");
			
			// Slot 0 gives recorder index 1 and occlusion section 0 here, and 35 s to
			// DriftBasicsPlay.
			m_currentPlayIndex = 0;
			m_currentTask = m_gameController.GetTutotialTaskList()[m_currentPlayIndex];
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			
			StartReplay();
			break;
			
		// Uses slot 0 from DriftBasics. LockProgress is called for this first task, and
		// UnLockProgress only in OutlawsTipsPlay.
		case TutorialController.eTutorialSteps.DriftBasicsPlay:
			m_taskCount = 0;
			m_player.m_progressOffset = 1.0f;
			m_player.LockProgress();
			// The countdown length comes from the slot, and resetTime restarts the timer with it.
			m_hudController.Timer.downTime = ar_playTime[m_currentPlayIndex];
			m_hudController.Timer.resetTime();
			Debug.Log("DRIFT PLAY");
			
			StartTask();
			m_hudController.ComboController.ClearRecord();
			break;
			
		// Info steps mute the car, activate the prefab, show a single step panel and hide the
		// help, back, tip bar and bottom-text objects.
		case TutorialController.eTutorialSteps.DriftScoring:
			m_player.carSounds.ForceMute(true);
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(false);
			m_step2.SetActive(true);
			m_step3.SetActive(false);
			m_step4.SetActive(false);
			m_step5.SetActive(false);
			m_step6.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_drift_scoring");
			break;
			
		case TutorialController.eTutorialSteps.LosingPonts:
			m_player.carSounds.ForceMute(true);
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(false);
			m_step2.SetActive(false);
			m_step3.SetActive(true);
			m_step4.SetActive(false);
			m_step5.SetActive(false);
			m_step6.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_losing_point");
			UIManager.instance.UnlockInput(false);
			lockInput = false;
			break;
			
		case TutorialController.eTutorialSteps.BonusZone: // REPLAY
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_steps.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_bgGo.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(true);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_drift_bonus_zone");
			
			// Slot 1: recorder index 372, occlusion section 1, and 35 s for BonusZonePlay.
			m_currentPlayIndex = 1;
			m_currentTask = m_gameController.GetTutotialTaskList()[m_currentPlayIndex];
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			
			StartReplay();
			break;
			
		case TutorialController.eTutorialSteps.BonusZonePlay:
			Debug.Log("TO DO: " + step);
			m_taskCount = 3;
			// Play steps set m_progressOffset to 1, 16 or 34. SpeedBonusPlay sets none and keeps
			// 34 from StyleBonusPlay.
			m_player.m_progressOffset = 16f;
			m_hudController.Timer.downTime = ar_playTime[m_currentPlayIndex];
			m_hudController.Timer.resetTime();
			
			m_hudController.ComboController.ClearRecord();
			StartTask();
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			break;
			
		case TutorialController.eTutorialSteps.StyleBonus: // REPLAY
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_steps.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_bgGo.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(true);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_style_bonus");
			
			m_currentPlayIndex = 2;
			m_hudController.ComboController.ClearRecord();
			m_currentTask = m_gameController.GetTutotialTaskList()[m_currentPlayIndex];
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			
			StartReplay();
			break;
			
		case TutorialController.eTutorialSteps.StyleBonusPlay:
			m_taskCount = 6;
			m_player.m_progressOffset = 34f;
			m_hudController.Timer.downTime = ar_playTime[m_currentPlayIndex];
			m_hudController.Timer.resetTime();
			m_hudController.ComboController.ClearRecord();
			StartTask();
			break;
			
		case TutorialController.eTutorialSteps.SpeedBonus: // REPLAY
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_steps.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_bgGo.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(true);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_speed_bonus");
			
			m_currentPlayIndex = 3;
			m_hudController.ComboController.ClearRecord();
			m_currentTask = m_gameController.GetTutotialTaskList()[m_currentPlayIndex];
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			
			StartReplay();
			break;
			
		// Uses slot 3 from SpeedBonus: 35 s and occlusion section 3.
		case TutorialController.eTutorialSteps.SpeedBonusPlay:
			Debug.Log("TO DO: " + step);
			m_taskCount = 9;
			m_hudController.Timer.downTime = ar_playTime[m_currentPlayIndex];
			m_hudController.Timer.resetTime();
			
			m_hudController.ComboController.ClearRecord();
			StartTask();
			break;
			
		case TutorialController.eTutorialSteps.CareerMode:
			m_player.carSounds.ForceMute(true);
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(false);
			m_step2.SetActive(false);
			m_step3.SetActive(false);
			m_step4.SetActive(true);
			m_step5.SetActive(false);
			m_step6.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_career_mode_title");
			UIManager.instance.UnlockInput(false);
			lockInput = false;
			break;
			
		case TutorialController.eTutorialSteps.GameMode:
			m_player.carSounds.ForceMute(true);
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(false);
			m_step2.SetActive(false);
			m_step3.SetActive(false);
			m_step4.SetActive(false);
			m_step5.SetActive(true);
			m_step6.SetActive(false);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(false);
			
			m_titleText.Text = Language.Get("text_game_mode");
			
			UIManager.instance.UnlockInput(false);
			lockInput = false;
			break;
			
		// Last info panel. It also loads slot 0's task and occlusion section for the full-track
		// run that follows Practice.
		case TutorialController.eTutorialSteps.OutlawsTips:
			m_player.carSounds.ForceMute(true);
			GameUtil.SetActiveRecursively(prefabGO, true);
			
			m_step1.SetActive(false);
			m_step2.SetActive(false);
			m_step3.SetActive(false);
			m_step4.SetActive(false);
			m_step5.SetActive(false);
			m_step6.SetActive(true);
			
			m_hudTips.SetActive(false);
			
			m_helpBtn.gameObject.SetActive(false);
			m_prevBtn.gameObject.SetActive(false);
			m_bottomText.gameObject.SetActive(false);
			m_introBottom.gameObject.SetActive(false);
			
			
			m_titleText.Text = Language.Get("text_outlaws_tip");
			
			m_currentPlayIndex = 0;
			
			m_hudController.ComboController.ClearRecord();
			m_currentTask = m_gameController.GetTutotialTaskList()[m_currentPlayIndex];
			
			m_gameController.OcclusionSystem.SetSectionVisible(ar_occlusionIndex[m_currentPlayIndex], true);
			
			UIManager.instance.UnlockInput(false);
			lockInput = false;
			break;
			
		// Asks whether to start the practice run: the start button calls OnPracticeStart, which
		// moves on to OutlawsTipsPlay, and the exit button calls OnTaskQuit.
		case TutorialController.eTutorialSteps.Practice:
			PopUpController.INSTANCE.ShowQueryPopup(Language.Get("text_game_mode_practice"),
														Language.Get("text_tutorial_end_popup_text1"),
														this, "OnPracticeStart", "OnTaskQuit", "text_tutorial_start", "text_tutorial_exit",
														Language.Get("text_tutorial_end_popup_text2"));
			break;
			
		// Final run: unlocks progress, hides all tutorial UI and uses the 154 s countdown in
		// ar_playTime[4]. The start pose and occlusion section still come from slot 0, set in
		// OutlawsTips.
		case TutorialController.eTutorialSteps.OutlawsTipsPlay:
			m_player.UnLockProgress();
			m_player.m_progressOffset = 1.0f;
			GameUtil.SetActiveRecursively(m_commonGO, false);
			GameUtil.SetActiveRecursively(m_steps, false);
			m_hudController.Timer.downTime = ar_playTime[4];
			m_hudController.Timer.resetTime();
			
			m_hudController.ComboController.ClearRecord();
			StartFullTrack();
			break;
		}
	}
	
	/// <summary>
	/// Start callback of the Practice popup; advances to OutlawsTipsPlay.
	/// </summary>
	private void OnPracticeStart()
	{
		m_currentStep++;
		SwitchToStep(m_currentStep);
	}
	
	// CAMERA SYSTEM START
	private void UpdateDelegates(ReplayCameraController.eReplayCamType replayType)
	{
		// Activates exactly one camera component for the given mode and deactivates the other
		// four; any other value, such as None, changes nothing. Follow also resets the bottom text
		// to the first control tip.
		switch(replayType)
		{
		case ReplayCameraController.eReplayCamType.ClosestToTarget:
			m_camNode.IsActive = false;
			m_camMyspace.IsActive = false;
			m_camLookBack.IsActive = false;
			m_camFollow.IsActive = false;
			
			m_camClosest.IsActive = true;
			break;
			
		case ReplayCameraController.eReplayCamType.Node:
			m_camClosest.IsActive = false;
			m_camMyspace.IsActive = false;
			m_camLookBack.IsActive = false;
			m_camFollow.IsActive = false;
			
			m_camNode.IsActive = true;
			break;
			
		case ReplayCameraController.eReplayCamType.MySpace:
			m_camClosest.IsActive = false;
			m_camNode.IsActive = false;
			m_camLookBack.IsActive = false;
			m_camFollow.IsActive = false;
			
			m_camMyspace.IsActive = true;
			break;
			
		case ReplayCameraController.eReplayCamType.LookBack:
			m_camClosest.IsActive = false;
			m_camNode.IsActive = false;
			m_camMyspace.IsActive = false;
			m_camFollow.IsActive = false;
			
			m_camLookBack.IsActive = true;
			break;
		case ReplayCameraController.eReplayCamType.Follow:
			m_camClosest.IsActive = false;
			m_camNode.IsActive = false;
			m_camMyspace.IsActive = false;
			m_camLookBack.IsActive = false;
			
			m_camFollow.IsActive = true;
			
			m_bottomText.Text = Language.Get("text_basic_control_tip1");
			break;
		}
	}
	
	/// <summary>
	/// Must run before the arrow buttons, replays or tasks work. It caches the game, HUD and player
	/// singletons and adds the four replay camera components to the player object. The follow
	/// camera is the one already on the main camera.
	/// </summary>
	public void InitializeCameraSystem()
	{
		m_manager = GameManager.Instance;
		m_gameController = GameController.GetInstance();
		m_hudController = HUDController.GetInstance();
		
		m_player = GameController.GetInstance().GetPlayer();
		
		m_camClosest = m_player.gameObject.AddComponent<CameraClosest>();		
		m_camNode = m_player.gameObject.AddComponent<CameraNode>();
		m_camMyspace = m_player.gameObject.AddComponent<CameraMyspace>();
		m_camLookBack = m_player.gameObject.AddComponent<CameraLookBack>();
		
		m_camFollow = Camera.main.GetComponent("CameraFollow") as CameraFollow;
		
		m_replayType = ReplayCameraController.eReplayCamType.Follow;
		UpdateDelegates(m_replayType);
		
		// Clears the UI manager's input lock once the cameras are ready.
		UIManager.instance.ClearInputLock();
	}
	
	/// <summary>
	/// Handles the player's trigger contacts during a replay. A trigger counts only if its name
	/// contains cameraN and it is the exact object on the current task, so triggers from other
	/// slots are ignored. camera1 cuts to MySpace, camera2 to Node, and camera3 to ClosestToTarget
	/// aimed at followNode.
	/// </summary>
	public void OnTutorialCollisionEvent(Collider other)
	{
		if(m_gameController.GameCurrentState == GameState.GameReplay)
		{
			if(PLAY_REPLAY) { return; }
			
			if(other.name.Contains("camera1") && other.gameObject == m_currentTask.cam1)
			{
				UpdateDelegates(ReplayCameraController.eReplayCamType.MySpace);
				m_bottomText.Text = GetHelpTextByCamIndex(1);
			}
			
			if(other.name.Contains("camera2") && other.gameObject == m_currentTask.cam2)
			{
				UpdateDelegates(ReplayCameraController.eReplayCamType.Node);
				m_bottomText.Text = GetHelpTextByCamIndex(2);
			}
			
			if(other.name.Contains("camera3") && other.gameObject == m_currentTask.cam3)
			{
				m_camClosest.SetClosestTransform(m_currentTask.followNode.transform);
				UpdateDelegates(ReplayCameraController.eReplayCamType.ClosestToTarget);
				m_bottomText.Text = GetHelpTextByCamIndex(3);
				
				// The replay ends 20 seconds after the last cut, when EndOftask advances to the
				// play step. Pressing next earlier cancels this through CancelCurrentReplay.
				Invoke("EndOftask", 20f);
			}
		}
	}
	
	/// <summary>
	/// Bottom text for a replay step by camera cut: 0 at the start, 1 to 3 for the camera1 to
	/// camera3 triggers. Indices 1 and 2 reuse the basic control tips in all four replays, and 3 or
	/// any other index returns the step's closing tip. m_isShowingKBDiagram selects controller
	/// wording only in DriftBasics.
	/// </summary>
	private string GetHelpTextByCamIndex(int camIndex)
	{
		switch(m_currentStep)
		{
		case eTutorialSteps.DriftBasics:
			if(camIndex == 0) {
				if(!m_isShowingKBDiagram) {
					return Language.Get("text_basic_control_tip2");
				}
				
				return Language.Get("text_basic_control_tip2_controller");
			}
			
			if(camIndex == 1) {
				if(!m_isShowingKBDiagram) {
					return Language.Get("text_basic_control_tip3");
				}
				
				return Language.Get("text_basic_control_tip3_controller");
			}
			
			if(camIndex == 2) {
				if(!m_isShowingKBDiagram) {
					return Language.Get("text_basic_control_tip4");
				}
				
				return Language.Get("text_basic_control_tip4_controller");
			}
			
			return Language.Get("text_basic_control_tip5");
			
		case eTutorialSteps.BonusZone:
			if(camIndex == 0) {
				return Language.Get("text_bonus_zone_tip1");
			}
			
			if(camIndex == 1) {
				return Language.Get("text_basic_control_tip3");
			}
			
			if(camIndex == 2) {
				return Language.Get("text_basic_control_tip4");
			}
			
			return Language.Get("text_bonus_zone_tip2");
			
		case eTutorialSteps.StyleBonus:
			if(camIndex == 0) {
				return Language.Get("text_style_zone_tip1");
			}
			
			if(camIndex == 1) {
				return Language.Get("text_basic_control_tip3");
			}
			
			if(camIndex == 2) {
				return Language.Get("text_basic_control_tip4");
			}
			
			return Language.Get("text_style_zone_tip2");
			
		case eTutorialSteps.SpeedBonus:
			if(camIndex == 0) {
				return Language.Get("text_speed_zone_tip1");
			}
			
			if(camIndex == 1) {
				return Language.Get("text_basic_control_tip3");
			}
			
			if(camIndex == 2) {
				return Language.Get("text_basic_control_tip4");
			}
			
			return Language.Get("text_speed_zone_tip2");
			
		// Steps without replay text get a visible placeholder string.
		default:
			return "NO HELP TEXT FOUND!";
		}
	}
	
	/// <summary>
	/// Tip bar text for the current play step. Any other step, OutlawsTipsPlay included, gets the
	/// end-of-tutorial tip.
	/// </summary>
	private string GetBottomTipText()
	{
		if(m_currentStep == TutorialController.eTutorialSteps.DriftBasicsPlay)
		{
			if(!m_isShowingKBDiagram) {
				return Language.Get("text_basic_control_tip6");
			}
			
			return Language.Get("text_basic_control_tip6_controller");
		}
		
		if(m_currentStep == TutorialController.eTutorialSteps.BonusZonePlay)
		{
			return Language.Get("text_bonus_zone_tipbar");
		}
		
		if(m_currentStep == TutorialController.eTutorialSteps.StyleBonusPlay)
		{
			return Language.Get("text_style_zone_tipbar");
		}
		
		if(m_currentStep == TutorialController.eTutorialSteps.SpeedBonusPlay)
		{
			return Language.Get("text_speed_zone_tipbar");
		}
		
		return Language.Get("text_tutorial_end_tipbar");
	}
	
	/// <summary>
	/// Decides a play task when time is up; it is public and not called inside this class. It is
	/// skipped once OnPointBanked has set taskDone. It shows success (continuing through
	/// OnTaskDone) or a retry popup (OnTryAgain or OnTaskQuit), with the same goal checks as
	/// OnPointBanked.
	/// </summary>
	public void OnTimesUp()
	{
		Debug.Log("OnTimesUp -> " + m_currentStep);
		
		if(!taskDone)
		{
			taskDone = true;
			m_player.OnFinishRace();
			m_hudController.ComboController.CalcBonuses(true);
			
			m_hudController.HideHUD();
			GameUtil.SetActiveRecursively(prefabGO, false);
			
			switch(m_currentStep)
			{
			case TutorialController.eTutorialSteps.DriftBasicsPlay:
				// The drift task passes with any points plus at least one handbrake press.
				if(HasCompletedTask()) {
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_completed_drift"),
														this, "OnTaskDone", false);
				}
				else {
					PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
				}
				break;
				
			case TutorialController.eTutorialSteps.BonusZonePlay:
				if(m_hudController.ComboController.HasCompletedZone()) {
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_bonus_drift"),
														this, "OnTaskDone", false);
				}
				else {
					PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
				}
				break;
				
			case TutorialController.eTutorialSteps.StyleBonusPlay:
				if(m_hudController.ComboController.HasCompletedStyle()) {
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_style_drift"),
														this, "OnTaskDone", false);
				}
				else {
					PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
				}
				break;
				
			case TutorialController.eTutorialSteps.SpeedBonusPlay:
				if(m_hudController.ComboController.HasCompletedSpeed()) {
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_speed_drift"),
														this, "OnTaskDone", false);
				}
				else {
					PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
				}
				break;
				
				case TutorialController.eTutorialSteps.OutlawsTipsPlay:
					if(m_hudController.ComboController.TotalPoints >= MIN_PTS) {
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_end"),
														this, "OnTaskDone", false);
					}
					else {
						PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Success test for the first task: points above zero and the handbrake pressed at least once;
	/// either one alone fails.
	/// </summary>
	private bool HasCompletedTask()
	{
		if(m_hudController.ComboController.TotalPoints > 0 && HandbrakeController.INSTANCE.HandbrakeEverPressed) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Handler for ComboController.onPointUpdate. While a task is undecided and the banked total is
	/// positive, it checks the current step's goal. On success it sets taskDone, stores the popup
	/// text, stops the countdown, logs analytics and shows the result 4 seconds later. Steps not
	/// listed leave taskDone false.
	/// </summary>
	private void OnPointBanked(long totalPoint)
	{
		// Default key; each successful branch overrides it with its own step key.
		eLocalyticsKey tutorialKey = eLocalyticsKey.TutorialStep1;
		
		// The goal checks read ComboController's own totals; totalPoint only gates that something
		// was banked.
		if(totalPoint > 0 && !taskDone)
		{
			switch(m_currentStep)
			{
			case TutorialController.eTutorialSteps.DriftBasicsPlay:
				if(HasCompletedTask()) {
					tutorialKey = eLocalyticsKey.TutorialStep1;
					
					taskDone = true;
					
					popupTitle = Language.Get("text_tutorial_popup_sucess");
					popupBody = Language.Get("text_tutorial_popup_completed_drift");
				}
				break;
				
			case TutorialController.eTutorialSteps.BonusZonePlay:
				if(m_hudController.ComboController.HasCompletedZone()) {
					tutorialKey = eLocalyticsKey.TutorialStep2;
					
					taskDone = true;
					
					popupTitle = Language.Get("text_tutorial_popup_sucess");
					popupBody = Language.Get("text_tutorial_popup_bonus_drift");
				}
				break;
				
			case TutorialController.eTutorialSteps.StyleBonusPlay:
				if(m_hudController.ComboController.HasCompletedStyle()) {
					tutorialKey = eLocalyticsKey.TutorialStep3;
					
					taskDone = true;
					
					popupTitle = Language.Get("text_tutorial_popup_sucess");
					popupBody = Language.Get("text_tutorial_popup_style_drift");
				}
				break;
				
			case TutorialController.eTutorialSteps.SpeedBonusPlay:
				if(m_hudController.ComboController.HasCompletedSpeed()) {
					tutorialKey = eLocalyticsKey.TutorialStep4;
					
					taskDone = true;
					
					popupTitle = Language.Get("text_tutorial_popup_sucess");
					popupBody = Language.Get("text_tutorial_popup_speed_drift");
				}
				break;
				
			case TutorialController.eTutorialSteps.OutlawsTipsPlay:
				if(m_hudController.ComboController.TotalPoints >= MIN_PTS) {
					tutorialKey = eLocalyticsKey.TutorialComplete;
					
					taskDone = true;
					
					popupTitle = Language.Get("text_tutorial_popup_sucess");
					popupBody = Language.Get("text_tutorial_popup_end");
				}
				break;
			}
			
			if(taskDone)
			{
				// The final run goes through OnTutorialEnd, which re-checks MIN_PTS and guards
				// against a second popup; the other tasks go to OnTaskComplete.
				if(m_currentStep != TutorialController.eTutorialSteps.OutlawsTipsPlay) {
					Invoke("OnTaskComplete", 4.0f);
				}
				else {
					Invoke("OnTutorialEnd", 4.0f);
				}
				
				// Sends one analytics event whose TutorialStep parameter is the key chosen above;
				// for example, BonusZonePlay sends TutorialStep2.
				Dictionary<string, string> parameter = new Dictionary<string, string>();
				parameter.Add(eLocalyticsKey.TutorialStep.ToString(), tutorialKey.ToString());
				
				RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Tutorial.ToString(), parameter);
				
				// Stops the countdown; OnTimesUp would already do nothing because taskDone is set.
				m_hudController.Timer.StopCountDown();
			}
		}
	}
	
	/// <summary>
	/// Delayed success display for the four short tasks, using the text OnPointBanked stored. Its
	/// OK button continues through OnTaskDone.
	/// </summary>
	private void OnTaskComplete()
	{
		Debug.Log("OnTaskComplete ");
		m_player.OnFinishRace();
		m_hudController.ComboController.CalcBonuses(true);
		
		m_hudController.HideHUD();
		GameUtil.SetActiveRecursively(prefabGO, false);
		
		PopUpController.INSTANCE.ShowInfoPopup(popupTitle, popupBody, this, "OnTaskDone", false);
	}
	
	/// <summary>
	/// Acts only in OutlawsTipsPlay; it is public and also scheduled by OnPointBanked. It hides the
	/// HUD and UI, then shows success if the combo total reached MIN_PTS, and otherwise a retry
	/// popup.
	/// </summary>
	public void OnTutorialEnd()
	{
		if(m_currentStep == TutorialController.eTutorialSteps.OutlawsTipsPlay)
		{		
			m_hudController.HideHUD();
			GameUtil.SetActiveRecursively(prefabGO, false);
			Debug.Log("OnTutorialEnd ");
			if(m_hudController.ComboController.TotalPoints >= MIN_PTS)
			{
				// tutorialOver lets OnFinishRace and the success popup happen only once, even if
				// this runs again.
				if(tutorialOver) { return; }
				tutorialOver = true;
				m_player.OnFinishRace();
				
				PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_sucess"),
														Language.Get("text_tutorial_popup_end"),
														this, "OnTaskDone", false);
			}
			else
			{
				PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_tutorial_popup_failed"),
														Language.Get("text_tutorial_popup_try_again"),
														this, "OnTryAgain", "OnTaskQuit", 0, false, true);
			}
		}
	}
	
	/// <summary>
	/// Retry goes back one step to the replay before the task, so the demo plays again first; for
	/// example, StyleBonusPlay returns to StyleBonus. From OutlawsTipsPlay it returns to Practice
	/// and its start/exit popup.
	/// </summary>
	private void OnTryAgain()
	{
		m_currentStep--;
		m_hudController.ComboController.ClearRecord();
		SwitchToStep(m_currentStep);
	}
	
	/// <summary>
	/// Leaves the tutorial by loading LOADED_FROM, defaulting it to main_menu when empty. Used by
	/// the retry popups, the Practice exit and the end of the final run.
	/// </summary>
	private void OnTaskQuit()
	{
		if(LOADED_FROM == string.Empty) { LOADED_FROM = "main_menu"; }
		string loadLevelName = LOADED_FROM;
		
		StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(loadLevelName));
	}
	
	/// <summary>
	/// OK callback of the success popups. After the final run it leaves the tutorial; otherwise it
	/// advances one step, for example DriftBasicsPlay to DriftScoring.
	/// </summary>
	private void OnTaskDone()
	{
		Debug.Log("OnTaskDone");
		
		if(m_currentStep == TutorialController.eTutorialSteps.OutlawsTipsPlay)
		{
			OnTaskQuit();
		}
		else
		{
			m_currentStep++;
			SwitchToStep(m_currentStep);
		}
	}
	
	/// <summary>
	/// Scheduled by the camera3 trigger: stops replay playback and advances from the replay step to
	/// its play step.
	/// </summary>
	private void EndOftask()
	{
		GameController.GetInstance().GetPlayer().recRef.stopPlayBack();
		m_currentStep++;
		SwitchToStep(m_currentStep);
	}
	
	
	// EVENT HANDLERS
	
	protected override void OnEnableImpl()
	{
		// Each subscription made here is removed one for one in OnDisableImpl. A handler added to
		// one method must be added to the other, or the static events keep calling this controller
		// after it is disabled.
		ComboController.onPointUpdate += OnPointBanked;
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;
		
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
	}
	
	protected override void OnDisableImpl()
	{
		ComboController.onPointUpdate -= OnPointBanked;
		PopUpController.onPopupDone -= OnPopupDone;
		PopUpController.onPopupOpen -= OnPopupOpen;
		
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
	}
	
	/// <summary>
	/// While a popup is open with a controller active, the tutorial's highlight is cleared;
	/// OnPopupDone restores one with FindNextNav.
	/// </summary>
	private void OnPopupOpen()
	{
		if(RRInput.AnyActiveController())
		{
			ItemDeselect();
		}
	}
	
	private void OnPopupDone()
	{
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Gamepad select: when navigation is usable, sends the highlighted button's callback name with
	/// SendMessage, for example OnNextStep.
	/// </summary>
	private void OnItemSelect()
	{
		if(CanUseCaurrentNav && CanBeActiveNav())
		{
			SendMessage(currentNav.callBack);
		}
	}
	
	private void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if(CanUseCaurrentNav && CanBeActiveNav())
		{	
			// Moves the highlight to the neighbour in that direction, turning off the old button
			// and turning on the new one; with no neighbour the highlight stays where it is.
			UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
			if(nav != null)
			{
				SetUIControlState(currentNav.owner, false);
				currentNav = nav;
				SetUIControlState(currentNav.owner, true);
			}
			else
			{
				Debug.Log("OnChangeNavigation -> " + direction + " no Nav!");
			}
		}
	}
}
