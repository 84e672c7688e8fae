using UnityEngine;

/// <summary>
/// The player's options and the small flags the screens keep between visits. Every property reads
/// and writes its value through PlayerPrefsExt, so it is part of the saved profile; the UPPER_CASE
/// members are fixed reward tables.
/// </summary>
public class GAME_SETTINGS
{
	#region KEYS
	private static readonly string KEY = "GAME_SETTINGS_";
	private static readonly string KEY_APP_TYPE = KEY + "APP_TYPE";
	private static readonly string KEY_LANGUAGE = KEY + "LANGUAGE";
	private static readonly string KEY_UNIT_TYPE = KEY + "UNIT_TYPE";
	private static readonly string KEY_DIFFICULTY = KEY + "DIFFICULTY";
	private static readonly string KEY_CONTROL_TYPE = KEY + "CONTROL_TYPE";
	private static readonly string KEY_STEERING_TYPE = KEY + "STEERING_TYPE";
	private static readonly string KEY_SENSITIVITY = KEY + "SENSITIVITY";
	private static readonly string KEY_THROTTLE_STYLE = KEY + "THROTTLE_STYLE";
	private static readonly string KEY_HUD_OPACITY = KEY + "HUD_OPACITY";
	private static readonly string KEY_HUD_LAYOUT = KEY + "HUD_LAYOUT";
	private static readonly string KEY_STABILITY = KEY + "STABILITY";
	private static readonly string KEY_RESET_UI_LAYOUT = KEY + "RESET_UI_LAYOUT";
	private static readonly string KEY_MUSIC_VOLUME = KEY + "MUSIC_VOLUME";
	private static readonly string KEY_SOUNDFX_VOLUME = KEY + "SOUNDFX_VOLUME";
	private static readonly string KEY_ENGINEFX_VOLUME = KEY + "ENGINEFX_VOLUME";
	private static readonly string KEY_BOV_SOUND = KEY + "BOV_SOUND";
	private static readonly string KEY_COMMENTARY_SOUND = KEY + "COMMENTARY_SOUND";
	private static readonly string KEY_LB_AUTO_MODE = KEY + "LB_AUTO_MODE";
	private static readonly string KEY_LB_DEFAULT_MODE = KEY + "LB_DEFAULT_MODE";
	private static readonly string KEY_LB_DEFAULT_INDEX = KEY + "LB_DEFAULT_INDEX";
	private static readonly string KEY_LAST_UNLOCKED_TRACK = KEY + "LAST_UNLOCKED_TRACK";
	private static readonly string KEY_TOURNAMENT_STAGE = KEY + "TOURNAMENT_STAGE";
	private static readonly string KEY_CONGRATS_SCREEN = KEY + "CONGRATS_SCREEN";
	private static readonly string KEY_SHARE_POST_REWARD = KEY + "SHARE_POST_REWARD";
	private static readonly string KEY_SHARE_IMAGE_REWARD = KEY + "SHARE_IMAGE_REWARD";
	private static readonly string KEY_SHOW_TUTORIAL = KEY + "SHOW_TUTORIAL";
	private static readonly string KEY_SHOW_SETTINGS_TIP = KEY + "SHOW_SETTINGS_TIP";
	private static readonly string KEY_SHOW_TRACK_TIP = KEY + "SHOW_TRACK_TIP";
	private static readonly string KEY_SHOW_UPGRADE_TIP = KEY + "SHOW_UPGRADE_TIP";
	private static readonly string KEY_SHOW_UNLOCK_TIP = KEY + "SHOW_UNLOCK_TIP";
	private static readonly string KEY_SHOW_CAR_UPGRADE_TIP = KEY + "SHOW_CAR_UPGRADE_TIP";
	private static readonly string KEY_SHOW_MM_PRIVATE_HOST_TIP = KEY + "SHOW_MM_PRIVATE_HOST_TIP";
	private static readonly string KEY_SHOW_MM_PRIVATE_JOIN_TIP = KEY + "SHOW_MM_PRIVATE_JOIN_TIP";
	#endregion

	#region REWARDS
	/// <summary>
	/// Cash for finishing the career and for winning a tournament, indexed by eGameDifficulty.
	/// </summary>
	public static int[] CAREER_REWARD_DIFF = new int[] { 10000, 20000, 30000 };
	public static int[] TOURNAMENT_REWARD_DIFF = new int[] { 5000, 10000, 15000 };

	/// <summary>
	/// Scales the most cash one race can pay (6000 * MONEY_FACTOR).
	/// </summary>
	public static int MONEY_FACTOR = 1;

	/// <summary>
	/// Most cash a player can earn in total by sharing scores and by sharing car images.
	/// </summary>
	public static int MAX_SCORE_REWARD_AMOUNT = 5000;
	public static int MAX_IMG_REWARD_AMOUNT = 5000;

	/// <summary>
	/// AI score multiplier for each eGameDifficulty; every track uses the same row.
	/// </summary>
	private static float[] AI_SCORE_MULTIPLIERS = new float[] { 0.85f, 1.0f, 1.15f };

	/// <summary>
	/// Volume of each engine sound channel (columns in eCarVolumeType order) for each engine type
	/// (rows in eCarSoundType order).
	/// </summary>
	private static float[][] CAR_VOLUMES = new float[][]
	{
		//				MotorOn	MotorOff	Rumble	Exhaust	Turbo
		new float[] {	1.0f,	0.9f,		0.0f,	0.0f,	0.8f },	// FourCylTurbo
		new float[] {	1.0f,	0.9f,		0.8f,	0.0f,	0.0f },	// V8Muscle
		new float[] {	1.0f,	0.9f,		0.8f,	0.7f,	0.8f },	// V6TwinTurbo
		new float[] {	1.0f,	0.9f,		0.8f,	0.7f,	0.0f },	// EuroSport
		new float[] {	1.0f,	0.9f,		0.8f,	0.7f,	0.0f }	// V12Supercar
	};
	#endregion

	#region APPLICATION
	/// <summary>
	/// lite until the full version is bought.
	/// </summary>
	public static eAppType AppType
	{
		get { return (eAppType)PlayerPrefsExt.GetInt(KEY_APP_TYPE, (int)eAppType.lite); }
		set { PlayerPrefsExt.SetInt(KEY_APP_TYPE, (int)value); }
	}

	public static LanguageCode Language
	{
		get { return (LanguageCode)PlayerPrefsExt.GetInt(KEY_LANGUAGE, (int)LanguageCode.EN); }
		set { PlayerPrefsExt.SetInt(KEY_LANGUAGE, (int)value); }
	}

	/// <summary>
	/// Suffix of the menu prefabs: languages with their own script (Cyrillic, Asian) have their own
	/// prefabs, the Latin ones share the plain prefab.
	/// </summary>
	public static string PrefabLanguageSuffix
	{
		get
		{
			switch (Language)
			{
			case LanguageCode.RU:
			case LanguageCode.JA:
			case LanguageCode.KO:
			case LanguageCode.ZH:
				return "_" + Language.ToString();
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Suffix of the in-game HUD prefabs: only the Asian languages need their own HUD.
	/// </summary>
	public static string IngamePrefabLanguageSuffix
	{
		get
		{
			if (IsAsianLanguage())
			{
				return "_" + Language.ToString();
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Asian fonts sit higher and larger than the Latin ones, so texts holding their characters are
	/// moved down by this share of a character height, shrunk by the size ratio and spaced by the
	/// line spacing below.
	/// </summary>
	public static float GetLanguageOffset()
	{
		return IsAsianLanguage() ? 0.15f : 0f;
	}

	public static float GetLanguageCharacterSizeRatio()
	{
		return IsAsianLanguage() ? 0.9f : 1f;
	}

	public static float GetLanguageLineSpacing()
	{
		return IsAsianLanguage() ? 1.2f : 1f;
	}

	/// <summary>
	/// English players get miles per hour, everyone else kilometres per hour.
	/// </summary>
	public static eSpeedUnit GetUnitTypeLanguage()
	{
		return (Language == LanguageCode.EN) ? eSpeedUnit.mph : eSpeedUnit.kph;
	}

	private static bool IsAsianLanguage()
	{
		LanguageCode lang = Language;
		return (lang == LanguageCode.JA || lang == LanguageCode.KO || lang == LanguageCode.ZH);
	}

	public static eSpeedUnit UnitType
	{
		get { return (eSpeedUnit)PlayerPrefsExt.GetInt(KEY_UNIT_TYPE, (int)GetUnitTypeLanguage()); }
		set { PlayerPrefsExt.SetInt(KEY_UNIT_TYPE, (int)value); }
	}
	#endregion

	#region GAMEPLAY
	public static eGameDifficulty GameDifficulty
	{
		get { return (eGameDifficulty)PlayerPrefsExt.GetInt(KEY_DIFFICULTY, (int)eGameDifficulty.easy); }
		set { PlayerPrefsExt.SetInt(KEY_DIFFICULTY, (int)value); }
	}

	/// <summary>
	/// Stored under the key GameController reads the camera level from, third person by default.
	/// </summary>
	public static eCameraMode CameraMode
	{
		get { return (eCameraMode)PlayerPrefsExt.GetInt(CONST.KEY_CAMERA_LEVEL, (int)eCameraMode.third_person); }
		set { PlayerPrefsExt.SetInt(CONST.KEY_CAMERA_LEVEL, (int)value); }
	}

	public static float GetAiCarScoreMultiplier(eTrack track, eGameDifficulty difficulty)
	{
		return AI_SCORE_MULTIPLIERS[(int)difficulty];
	}

	public static eTournamentStage TOURNAMENT_STAGE
	{
		get { return (eTournamentStage)PlayerPrefsExt.GetInt(KEY_TOURNAMENT_STAGE, (int)eTournamentStage.quater_final); }
		set { PlayerPrefsExt.SetInt(KEY_TOURNAMENT_STAGE, (int)value); }
	}

	/// <summary>
	/// Position in the track order of the last track unlocked and not shown yet; -1 when none.
	/// </summary>
	public static int LastUnlockedTrack
	{
		get { return PlayerPrefsExt.GetInt(KEY_LAST_UNLOCKED_TRACK, -1); }
		set { PlayerPrefsExt.SetInt(KEY_LAST_UNLOCKED_TRACK, value); }
	}

	/// <summary>
	/// 1 once the career congratulations were shown.
	/// </summary>
	public static int CongratsScreen
	{
		get { return PlayerPrefsExt.GetInt(KEY_CONGRATS_SCREEN, 0); }
		set { PlayerPrefsExt.SetInt(KEY_CONGRATS_SCREEN, value); }
	}

	/// <summary>
	/// Cash earned so far by sharing scores and car images.
	/// </summary>
	public static int SharePostReward
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHARE_POST_REWARD, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHARE_POST_REWARD, value); }
	}

	public static int ShareImageReward
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHARE_IMAGE_REWARD, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHARE_IMAGE_REWARD, value); }
	}
	#endregion

	#region CONTROLS
	public static eControlType ControlType
	{
		get { return (eControlType)PlayerPrefsExt.GetInt(KEY_CONTROL_TYPE, (int)eControlType.throttle); }
		set { PlayerPrefsExt.SetInt(KEY_CONTROL_TYPE, (int)value); }
	}

	public static eSteeringType SteeringType
	{
		get { return (eSteeringType)PlayerPrefsExt.GetInt(KEY_STEERING_TYPE, (int)eSteeringType.accelerometer); }
		set { PlayerPrefsExt.SetInt(KEY_STEERING_TYPE, (int)value); }
	}

	public static eSensitivitySettings SensitivitySettings
	{
		get { return (eSensitivitySettings)PlayerPrefsExt.GetInt(KEY_SENSITIVITY, (int)eSensitivitySettings.medium); }
		set { PlayerPrefsExt.SetInt(KEY_SENSITIVITY, (int)value); }
	}

	public static eThrottleStyle ThrottleStyle
	{
		get { return (eThrottleStyle)PlayerPrefsExt.GetInt(KEY_THROTTLE_STYLE, (int)eThrottleStyle.style_a); }
		set { PlayerPrefsExt.SetInt(KEY_THROTTLE_STYLE, (int)value); }
	}

	public static eOpacitySettings HUDOpcacity
	{
		get { return (eOpacitySettings)PlayerPrefsExt.GetInt(KEY_HUD_OPACITY, (int)eOpacitySettings.max); }
		set { PlayerPrefsExt.SetInt(KEY_HUD_OPACITY, (int)value); }
	}

	public static eHUDLayout HUDLayout
	{
		get { return (eHUDLayout)PlayerPrefsExt.GetInt(KEY_HUD_LAYOUT, (int)eHUDLayout.layout_right); }
		set { PlayerPrefsExt.SetInt(KEY_HUD_LAYOUT, (int)value); }
	}

	public static eActiveState StabilityState
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_STABILITY, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_STABILITY, (int)value); }
	}

	/// <summary>
	/// 1 asks the HUD to put its buttons back to the defaults of the steering type on its next
	/// start.
	/// </summary>
	public static int ResetUILayout
	{
		get { return PlayerPrefsExt.GetInt(KEY_RESET_UI_LAYOUT, 0); }
		set { PlayerPrefsExt.SetInt(KEY_RESET_UI_LAYOUT, value); }
	}
	#endregion

	#region AUDIO
	public static float MusicVolume
	{
		get { return PlayerPrefsExt.GetFloat(KEY_MUSIC_VOLUME, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_MUSIC_VOLUME, value); }
	}

	public static float SoundFxVolume
	{
		get { return PlayerPrefsExt.GetFloat(KEY_SOUNDFX_VOLUME, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_SOUNDFX_VOLUME, value); }
	}

	public static float EngineFxValue
	{
		get { return PlayerPrefsExt.GetFloat(KEY_ENGINEFX_VOLUME, 1f); }
		set { PlayerPrefsExt.SetFloat(KEY_ENGINEFX_VOLUME, value); }
	}

	/// <summary>
	/// Blow-off valve sound of turbo engines.
	/// </summary>
	public static eActiveState BOVSound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_BOV_SOUND, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_BOV_SOUND, (int)value); }
	}

	public static eActiveState CommentrySound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_COMMENTARY_SOUND, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(KEY_COMMENTARY_SOUND, (int)value); }
	}

	/// <summary>
	/// Stored under the key the player car reads when it decides to play crowd sounds.
	/// </summary>
	public static eActiveState CrowSound
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(CONST.KEY_CROWD_SOUND_STATE, (int)eActiveState.enabled); }
		set { PlayerPrefsExt.SetInt(CONST.KEY_CROWD_SOUND_STATE, (int)value); }
	}

	public static float GetCarVolume(eCarSoundType soundType, eCarVolumeType volumeType)
	{
		int type = (soundType == eCarSoundType.None) ? (int)eCarSoundType.FourCylTurbo : (int)soundType;
		return CAR_VOLUMES[type][(int)volumeType];
	}
	#endregion

	#region LEADERBOARDS
	public static eActiveState LBAutoMode
	{
		get { return (eActiveState)PlayerPrefsExt.GetInt(KEY_LB_AUTO_MODE, (int)eActiveState.disabled); }
		set { PlayerPrefsExt.SetInt(KEY_LB_AUTO_MODE, (int)value); }
	}

	public static eLBType LBDefaultMode
	{
		get { return (eLBType)PlayerPrefsExt.GetInt(KEY_LB_DEFAULT_MODE, (int)eLBType.local); }
		set { PlayerPrefsExt.SetInt(KEY_LB_DEFAULT_MODE, (int)value); }
	}

	/// <summary>
	/// Leaderboard the leaderboards screen opens on; the screen sets it back to 0 once read.
	/// </summary>
	public static int LBDefaultIndex
	{
		get { return PlayerPrefsExt.GetInt(KEY_LB_DEFAULT_INDEX, 0); }
		set { PlayerPrefsExt.SetInt(KEY_LB_DEFAULT_INDEX, value); }
	}
	#endregion

	#region TIPS
	/// <summary>
	/// Each flag is 0 until its tip or the tutorial offer was shown once, then 1.
	/// </summary>
	public static int ShowTutorial
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_TUTORIAL, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_TUTORIAL, value); }
	}

	public static int ShowSettingsTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_SETTINGS_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_SETTINGS_TIP, value); }
	}

	public static int ShowTrackTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_TRACK_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_TRACK_TIP, value); }
	}

	public static int ShowUpgradeTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_UPGRADE_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_UPGRADE_TIP, value); }
	}

	public static int ShowUnlockTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_UNLOCK_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_UNLOCK_TIP, value); }
	}

	public static int ShowCarUpgradeTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_CAR_UPGRADE_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_CAR_UPGRADE_TIP, value); }
	}

	public static int ShowMMPrivateHostTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_MM_PRIVATE_HOST_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_MM_PRIVATE_HOST_TIP, value); }
	}

	public static int ShowMMPrivateJoinTip
	{
		get { return PlayerPrefsExt.GetInt(KEY_SHOW_MM_PRIVATE_JOIN_TIP, 0); }
		set { PlayerPrefsExt.SetInt(KEY_SHOW_MM_PRIVATE_JOIN_TIP, value); }
	}
	#endregion
}
