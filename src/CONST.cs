using UnityEngine;

/// <summary>
/// Global settings and the state of the running game that every screen and the race read: the
/// device class and screen layout worked out in InitGlobal, the UI prefab paths, scene names,
/// preference keys, and the driving, camera and race values that CAR_SPECS, TRACKS and the
/// settings write before a race.
/// </summary>
public class CONST
{
	/// <summary>
	/// Store the Android build is made for. GooglePlay is 0, the value the purchase restore checks
	/// compare against.
	/// </summary>
	public enum AndroidTarget
	{
		GooglePlay	= 0,
		Amazon		= 1
	}

	#region APPLICATION
	public static string APP_VERSION = "1.0";
	/// <summary>
	/// Release type and platform ids the version server lists the latest version under.
	/// </summary>
	public static string APP_VERSION_TYPE = "release";
	public static string APP_PLATFORM = "android";
	public static AndroidTarget ANDROID_TARGET = AndroidTarget.GooglePlay;

	/// <summary>
	/// lite until GameManager.Initialize reads the stored type, which only a completed purchase of
	/// the full version changes.
	/// </summary>
	public static eAppType APP_TYPE = eAppType.lite;

	/// <summary>
	/// How many times the game was started, this start included; 1 on a fresh install.
	/// </summary>
	public static int APP_RUN_COUNT = 0;
	/// <summary>
	/// The rating prompt shows on the start whose count equals this.
	/// </summary>
	public static int SHOW_POP_UP_AFTER = 5;

	/// <summary>
	/// The licence check (GameUtil.IsCacheExpire) is in force.
	/// </summary>
	public static bool ENABLE_LVL_CHECK = true;

	public static bool isGlobalInit = false;

	public static string EmailAppURL = "http://www.example.com/game/email";
	public static string FacebookAppURL = "http://www.example.com/game/facebook";
	public static string TwitterAppURL = "http://www.example.com/game/twitter";
	public static string RRPanelURL = "http://www.example.com/game/games";
	public static string FB_URL_NAME = "Drifting game";
	public static string FB_IMAGE_URL = "http://www.example.com/game/icon.png";
	#endregion

	#region DEVICE_AND_SCREEN
	public static eDeviceClass DEVICE_CLASS = eDeviceClass.NONE;
	public static UIType GAME_UI = UIType.UIInvalid;
	public static bool IS_IPAD = false;

	/// <summary>
	/// Android screens with a longer side above this count as large (tablet) devices.
	/// </summary>
	private const int c_largeScreenMinWidth = 1280;

	/// <summary>
	/// Layout size each UIType's prefabs were made for, indexed by (int)UIType, and the text that
	/// names those prefabs. "960" is the retina layout every screen falls back to.
	/// </summary>
	private static Vector2[] BASE_RESOLUTIONS = new Vector2[]
	{
		new Vector2(480f, 320f),	// UIIphone
		new Vector2(960f, 640f),	// UIRetina
		new Vector2(1136f, 640f),	// UIIphone5
		new Vector2(1136f, 640f),	// UIIphone5Retina
		new Vector2(1024f, 768f),	// UIIpad
		new Vector2(1024f, 768f),	// UIIpadRetina
		new Vector2(1280f, 800f),	// UIAndroidClassic
		new Vector2(1280f, 800f),	// UIAndroidTablet
		new Vector2(1280f, 800f)	// UIMetro
	};

	private static string[] RESOLUTION_TEXTS = new string[]
	{
		"480",			// UIIphone
		"960",			// UIRetina
		"1136",			// UIIphone5
		"1136",			// UIIphone5Retina
		"1024",			// UIIpad
		"1024",			// UIIpadRetina
		"1280",			// UIAndroidClassic
		"1280_TABLET",	// UIAndroidTablet
		"1280_TABLET"	// UIMetro
	};

	/// <summary>
	/// Scale that fits a layout to the screen: the UI camera keeps the layout's height, so only the
	/// width follows the difference in aspect ratio.
	/// </summary>
	public static float WIDTH_RATIO = 1f;
	public static float HEIGHT_RATIO = 1f;
	/// <summary>
	/// Extra zoom of the UI camera. The layouts are already scaled by the ratios above, so none.
	/// </summary>
	public static float DELTA_RATIO = 1f;

	/// <summary>
	/// Screen size the GUITextures were placed for.
	/// </summary>
	public static float BASE_WIDTH = 960f;
	public static float BASE_HEIGHT = 640f;
	public static float UI_Y_OFFSET = 0f;
	#endregion

	#region UI_RESOURCES
	/// <summary>
	/// UI prefabs are built from the Resources folder.
	/// </summary>
	public static eUIResourceLoader UI_LOADER_TYPE = eUIResourceLoader.ResLoader_BuildInfo;
	public static string UI_PREFAB_BASE_RESOURCES_PATH = "Prefabs/UI/";
	public static string UI_PREFAB_BASE_LOCAL_PATH = "AssetBundles/UI/";
	public static string UI_PREFAB_BASE_STREAMING_PATH = "StreamingAssets/UI/";
	#endregion

	#region SCENES
	public static string MAIN_MENU = "main_menu";
	public static string DUMMY_SCENE = "dummy_loader";
	/// <summary>
	/// Scene to load after the lite upgrade screen.
	/// </summary>
	public static string NEXT_LOADING = "main_menu";
	/// <summary>
	/// Scene the tutorial returns to.
	/// </summary>
	public static string TUTORIAL_LOADED_BY = "main_menu";
	#endregion

	#region PREFERENCE_KEYS
	private static string KEY_APP_RUN_COUNT = "KEY_APP_RUN_COUNT";
	public static string KEY_PREV_SCENE = "KEY_PREV_SCENE";
	public static string KEY_CURRENT_SCENE = "KEY_CURRENT_SCENE";
	public static string KEY_LOADING_INDEX = "KEY_LOADING_INDEX";
	public static string KEY_GAME_PROGRESS = "KEY_GAME_PROGRESS";
	public static string KEY_CAR_INDEX = "KEY_CAR_INDEX";
	public static string KEY_TRACK_INDEX = "KEY_TRACK_INDEX";
	public static string KEY_CAMERA_LEVEL = "KEY_CAMERA_LEVEL";
	public static string KEY_CROWD_SOUND_STATE = "KEY_CROWD_SOUND_STATE";
	public static string KEY_STEERING_SENSITIVITY = "KEY_STEERING_SENSITIVITY";
	public static string KEY_DRIFT_TYPE = "KEY_DRIFT_TYPE";
	public static string KEY_EBREAK_BUTTON = "KEY_EBREAK_BUTTON";
	public static string KEY_GASPEDAL_BUTTON = "KEY_GASPEDAL_BUTTON";
	public static string KEY_GASPEDALREV_BUTTON = "KEY_GASPEDALREV_BUTTON";
	public static string KEY_THROTTLEA_BUTTON = "KEY_THROTTLEA_BUTTON";
	public static string KEY_THROTTLEB_BUTTON = "KEY_THROTTLEB_BUTTON";
	public static string KEY_STEERING_BUTTON = "KEY_STEERING_BUTTON";

	public static string UUID_KEY = "KEY_UUID";
	public static string DEFAULT_UUID = "NO_UUID";

	/// <summary>
	/// Race types stored under KEY_DRIFT_TYPE: type 1 counts the race time down, type 2 is free
	/// drifting with the clock counting up.
	/// </summary>
	public static string DRIFT_TYPE1 = "drift_type1";
	public static string DRIFT_TYPE2 = "drift_type2";
	public static string DEFAULT_DRIFT_TYPE = DRIFT_TYPE1;

	/// <summary>
	/// Value and hash salt of an unlocked item in UNLOCKING (placeholder salt of this build).
	/// </summary>
	public static int UNLOCK_VALUE = 1;
	public static string UNLOCK_SECRET_KEY = "unlock-salt-placeholder";
	#endregion

	#region LAYERS
	public const int GROUND_LAYER = (int)eLayer.Default;
	public const int NPC_LAYER = (int)eLayer.player;
	public const int CHECK_POINT_LAYER = (int)eLayer.checkPoint;
	public const int OFFTRACK_LAYER = (int)eLayer.offRoadZone;
	public const int TRAFFIC_OBJ2_LAYER = (int)eLayer.rbCollider;
	public const int LAP_CHECK_LAYER = (int)eLayer.lapPoint;
	public const int BARRIER_LAYER = (int)eLayer.CollisionWall;
	public const int OPPONENT_LAYER = (int)eLayer.opponent;
	public const int TERRAIN_LAYER = (int)eLayer.TerrainType;

	/// <summary>
	/// Ground rays hit everything but trigger zones, cars and camera colliders.
	/// </summary>
	public const int NO_POWERUP_LAYERMASK = ~((1 << (int)eLayer.IgnoreRaycast) |
	                                         (1 << (int)eLayer.player) |
	                                         (1 << (int)eLayer.checkPoint) |
	                                         (1 << (int)eLayer.bonusZone) |
	                                         (1 << (int)eLayer.offRoadZone) |
	                                         (1 << (int)eLayer.lapPoint) |
	                                         (1 << (int)eLayer.PlayerBox) |
	                                         (1 << (int)eLayer.opponent) |
	                                         (1 << (int)eLayer.opponentBox) |
	                                         (1 << (int)eLayer.CameraCollider));
	#endregion

	#region RACE
	public static eCarType CAR_TYPE = eCarType.car_kodora_turbo;
	public static eCarStage CAR_STAGE = eCarStage.stage_default;
	public static eTrack TRACK_TYPE = eTrack.canyon2;
	public static eCarType TUTORIAL_CAR = eCarType.car_combusta_ls;

	public static eCarType AICAR_TYPE = eCarType.car_kodora_turbo;
	public static CarCostume AI_CAR_COSTUME;
	public static bool AI_HAS_COSTUME = false;

	public static eMMType MM_TYPE = eMMType.local;
	public static GameKitSessionMode SESSION_MODE = GameKitSessionMode.Server;

	/// <summary>
	/// Race length in seconds; TRACKS.InitTrackProperties sets it from the track.
	/// </summary>
	public static float RACE_TIME = 300f;
	public static bool HAS_HEADLIGHTS = false;
	public static int BRONZE_CUP_PTS = 0;
	public static int SILVER_CUP_PTS = 0;
	public static int GOLDEN_CUP_PTS = 0;

	/// <summary>
	/// Seconds of the penalty timers after losing points, losing few points and going off track.
	/// </summary>
	public static float POINTLOST_DELAY = 1.0f;
	public static float LOWPOINTLOST_DELAY = 0.5f;
	public static float OFFTRACK_DELAY = 1.5f;

	public static float LB_TIME_OUT = 20f;
	public static float LOCAL_MM_TIME_OUT = 30f;
	public static float ONLINE_MM_TIME_OUT = 30f;
	public static float IMAGE_UPLOAD_TIME = 30f;

	public static float SHORT_SWIPE_LEN = 10f;
	public static float CROWD_ANIM_RATE = 0.2f;
	public static long COMBO_SOUND_THES = 5000;
	public static float COMBO_SOUND_PLAY_PROBABILITY = 0.5f;
	#endregion

	#region CAR_PHYSICS
	/// <summary>
	/// Physics steps run at the engine's fixed step, so frame-based amounts need no scaling.
	/// </summary>
	public static float FIXED_UPDATE_RATIO = 1f;
	// The wheels, suspension and skid marks read their wheel colliders, so the cars always get them.
	public static bool USE_WHEEL_COLLIDERS = true;
	/// <summary>
	/// Speed (MySpeed units) at which speed-scaled effects reach their full size.
	/// </summary>
	public static float CAR_MAX_POSSIBLE_SPEED = 50f;

	/// <summary>
	/// Written by CAR_SPECS.initCarProperty and initCarStats for the car being driven.
	/// </summary>
	public static float ACCELERATION = 0.264f;
	public static float TOP_SPEED = 30000f;
	public static float WHEEL_GRIP = 0.32f;
	public static float TURN_SPEED = 0.12f;
	public static float HAND_BRAKE = 0.4f;
	public static float DRIVE_RATIO = 4f;
	public static int MAX_TORQUE = 160;
	public static float TORQUE_MULTI_1 = 2.0f;
	public static float TORQUE_MULTI_2 = 1.0f;
	public static float TORQUE_ADD_1 = 2.0f;
	public static int SHIFT_DOWN_RPM = 2500;
	public static int SHIFT_UP_RPM = 5500;

	public static float MAX_SUSPENSION_SIDE = 3f;
	public static float STIFFNESS_SIDE = 0.1f;

	/// <summary>
	/// Steering speed range of the sensitivity setting, and the input scales of the steering
	/// methods.
	/// </summary>
	public static float STEERING_MIN = 3.0f;
	public static float STEERING_MAX = 7.0f;
	public static float STEERING_FACTOR = 1.0f;
	public static float STEERING_WHEEL_FACTOR = 1.0f;
	public static float TILT_FACTOR = 1.5f;
	#endregion

	#region CAMERA
	public static float CAMERA_HEIGHT;
	public static float CAMERA_DIST;
	public static float CAMERA_SMOOTH;
	public static float CAMERA_X_FACTOR;
	public static float CAMERA_MAX_DISTANCE;
	public static float CAMERA_MAX_FOV_OFFSET;
	public static float CAMERA_INIT_FOV;
	public static float CAMERA_STEER_SMOOTH;
	public static float MAX_CAMERA_TILT;

	/// <summary>
	/// One entry per camera mode, indexed by (int)eCameraMode: Low, High, Hood, third_person. A
	/// negative distance makes CameraFollow a hood camera.
	/// </summary>
	private static float[] CAMERA_HEIGHTS			= new float[] { 0.6f, 2.0f, 0.0f, 1.2f };
	private static float[] CAMERA_DISTS				= new float[] { 1.0f, 1.4f, -1.0f, 1.2f };
	private static float[] CAMERA_SMOOTHS			= new float[] { 6.0f, 5.0f, 10.0f, 5.5f };
	private static float[] CAMERA_X_FACTORS			= new float[] { 2.0f, 8.0f, 0.0f, 5.0f };
	private static float[] CAMERA_MAX_DISTANCES		= new float[] { 7.0f, 10.0f, 0.0f, 9.0f };
	private static float[] CAMERA_MAX_FOV_OFFSETS	= new float[] { 15.0f, 12.0f, 20.0f, 20.0f };
	private static float[] CAMERA_INIT_FOVS			= new float[] { 55.0f, 55.0f, 60.0f, 55.0f };
	private static float[] CAMERA_STEER_SMOOTHS		= new float[] { 3.0f, 3.0f, 5.0f, 3.0f };
	private static float[] MAX_CAMERA_TILTS			= new float[] { 3.0f, 2.0f, 0.0f, 3.0f };
	#endregion

	/// <summary>
	/// Runs once per start of the game: counts the start, sorts the device into a device class and
	/// screen layout, computes the screen ratios, loads the string table and the player's profile.
	/// </summary>
	public static void InitGlobal()
	{
		APP_RUN_COUNT = PlayerPrefsExt.GetInt(KEY_APP_RUN_COUNT, 0) + 1;

		DEVICE_CLASS = GetDeviceClass();
		GAME_UI = GetUIType();
		IS_IPAD = (GAME_UI == UIType.UIIpad || GAME_UI == UIType.UIIpadRetina);
		RefreshScreenRatio();

		Language.SwitchLanguage(GAME_SETTINGS.Language);

		// GameManager.Initialize fills UNLOCKING's tables, which can be done once per process; a
		// later call only gives a fresh profile its default unlocks, as Initialize does, and reloads the saved profile.
		if (GameManager.Instance.Player == null)
		{
			GameManager.Instance.Initialize();
		}
		else
		{
			if (APP_RUN_COUNT == 1)
			{
				UNLOCKING.SetFreshProfile();
				CAR_CUSTOMIZATION.SetFreshProfile();
				GameManager.Instance.Player.SetFreshAccount();
			}
			GameManager.Instance.Player.LoadProfile();
			APP_TYPE = GAME_SETTINGS.AppType;
		}
		// Saved with the profile, so that a first run ended at once keeps its fresh profile.
		SaveRunCount();

		CAR_TYPE = CAR_SPECS.GetCurrentCar();
		TRACK_TYPE = TRACKS.GetCurrentTrack();

		isGlobalInit = true;

		Debug.Log("Run " + APP_RUN_COUNT + ", device class " + DEVICE_CLASS + ", UI " + GAME_UI + " (" + Screen.width + "x" + Screen.height + ")");
	}

	/// <summary>
	/// Writes the start count to the preferences and saves them.
	/// </summary>
	public static void SaveRunCount()
	{
		PlayerPrefsExt.SetInt(KEY_APP_RUN_COUNT, APP_RUN_COUNT);
		PlayerPrefsExt.Save();
	}

	/// <summary>
	/// Android devices get a speed grade and a screen variant: screens wider than 1280 pixels are
	/// large (tablet) devices. The stand-in reports no hardware figures to grade by, so every
	/// Android device counts as fast.
	/// </summary>
	private static eDeviceClass GetDeviceClass()
	{
		bool isLarge = Mathf.Max(Screen.width, Screen.height) > c_largeScreenMinWidth;

		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return isLarge ? eDeviceClass.AndroidFastLargeDevice : eDeviceClass.AndroidFastDevice;
		case RuntimePlatform.IPhonePlayer:
			return isLarge ? eDeviceClass.FastDevice_Large : eDeviceClass.FastDevice;
		}

		return isLarge ? eDeviceClass.AndroidFastLargeDevice : eDeviceClass.AndroidFastDevice;
	}

	/// <summary>
	/// Large Android devices use the tablet layouts, the others the classic 1280 ones.
	/// </summary>
	private static UIType GetUIType()
	{
		switch (DEVICE_CLASS)
		{
		case eDeviceClass.AndroidSlowLargeDevice:
		case eDeviceClass.AndroidMediLargeDevice:
		case eDeviceClass.AndroidFastLargeDevice:
			return UIType.UIAndroidTablet;
		case eDeviceClass.MetroDevice:
		case eDeviceClass.MetroRTDevice:
		case eDeviceClass.WP8LowDevice:
			return UIType.UIMetro;
		case eDeviceClass.LowDevice:
		case eDeviceClass.MediumDevice:
		case eDeviceClass.FastDevice:
			return UIType.UIRetina;
		case eDeviceClass.MediumDevice_Large:
		case eDeviceClass.FastDevice_Large:
			return UIType.UIIpad;
		}

		return UIType.UIAndroidClassic;
	}

	/// <summary>
	/// Recomputes the ratios for the current screen size and layout. A screen wider than the layout
	/// gives a WIDTH_RATIO above 1.
	/// </summary>
	public static void RefreshScreenRatio()
	{
		UIType type = (GAME_UI == UIType.UIInvalid) ? UIType.UIAndroidClassic : GAME_UI;
		Vector2 baseRes = BASE_RESOLUTIONS[(int)type];

		if (Screen.width <= 0 || Screen.height <= 0)
		{
			WIDTH_RATIO = 1f;
			HEIGHT_RATIO = 1f;
			return;
		}

		float screenAspect = (float)Screen.width / (float)Screen.height;
		float baseAspect = baseRes.x / baseRes.y;

		WIDTH_RATIO = screenAspect / baseAspect;
		HEIGHT_RATIO = 1f;
	}

	/// <summary>
	/// Name part of the prefabs made for a layout; UIInvalid means the current screen's layout.
	/// </summary>
	public static string GetResolutionText(UIType type)
	{
		if (type == UIType.UIInvalid)
		{
			type = (GAME_UI == UIType.UIInvalid) ? UIType.UIAndroidClassic : GAME_UI;
		}

		return RESOLUTION_TEXTS[(int)type];
	}

	/// <summary>
	/// Resources path of a screen prefab for the given layout, with the language suffix; in-game HUD
	/// prefabs take the in-game suffix.
	/// </summary>
	public static string GetPrefabNameComplete(UIType type, string prefabName)
	{
		string languageSuffix = prefabName.Contains("INGAMEHUD") ? GAME_SETTINGS.IngamePrefabLanguageSuffix : GAME_SETTINGS.PrefabLanguageSuffix;
		return UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + GetResolutionText(type) + languageSuffix;
	}

	/// <summary>
	/// Sets the camera values CameraFollow reads for a mode; None uses the default third person
	/// camera.
	/// </summary>
	public static void InitCameraProperty(eCameraMode mode)
	{
		if (mode == eCameraMode.None || (int)mode < 0 || (int)mode >= CAMERA_HEIGHTS.Length)
		{
			mode = eCameraMode.third_person;
		}

		int idx = (int)mode;
		CAMERA_HEIGHT = CAMERA_HEIGHTS[idx];
		CAMERA_DIST = CAMERA_DISTS[idx];
		CAMERA_SMOOTH = CAMERA_SMOOTHS[idx];
		CAMERA_X_FACTOR = CAMERA_X_FACTORS[idx];
		CAMERA_MAX_DISTANCE = CAMERA_MAX_DISTANCES[idx];
		CAMERA_MAX_FOV_OFFSET = CAMERA_MAX_FOV_OFFSETS[idx];
		CAMERA_INIT_FOV = CAMERA_INIT_FOVS[idx];
		CAMERA_STEER_SMOOTH = CAMERA_STEER_SMOOTHS[idx];
		MAX_CAMERA_TILT = MAX_CAMERA_TILTS[idx];
	}
}
