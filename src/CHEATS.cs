/*
 * Holds debug and cheat settings for a race: instance fields set on the component and static
 * fields that other code can read. ApplyCheats copies the instance values into the statics and
 * pushes some of them into CONST, GAME_SETTINGS and GameManager.Instance, so it must run before
 * those values are read. UnlockUpgradeByCategory is a separate static helper that unlocks every
 * stage of four upgrades through UNLOCKING.
 */
using UnityEngine;

public class CHEATS : MonoBehaviour {
	
	public eDebugMode m_debugMode;
	public bool m_superCar;

	public static bool s_superCar = false;
	public static eDebugMode s_debugMode = eDebugMode.None;
	
	public static bool s_skipCountDown = false;
	public bool m_skipCountDown = false;
	
	public bool m_blockMusic = false;

	public float m_raceTime = 0f;
	
	public static bool s_superPoints = false;
	public static bool s_easyAchievements = false;
	
	public static bool s_cheatLap = false;

	public static LanguageCode s_forcedLanguage;
	
	// Secret cheat
	public static int UNLOCK_EVERYTHING;
	public static int FRESH_INSTALL;
	public static int RESET;
	public static bool CHEATMONEY = false;
	
	
	public eDeviceClass m_forceQualitySetting = eDeviceClass.None;

	public ePlayMode m_forcePlayMode = ePlayMode.playmode_none;
	public static ePlayMode s_forcePlayMode = ePlayMode.playmode_none;
		
	public eCameraMode m_camera = eCameraMode.None;
	
	public eCarType m_car = eCarType.car_current;
	public eCarStage m_carStage = eCarStage.stage_current;
	
	public eCarType m_aiCar = eCarType.car_current;
	public eCarStage m_aiCarStage = eCarStage.stage_current;
	
	public static eCarType s_car = eCarType.car_current;
	public static eCarStage s_carStage = eCarStage.stage_current;
	
	public static eCarType s_aiCar = eCarType.car_current;
	public static eCarStage s_aiCarStage = eCarStage.stage_current;
	
	public int m_carWindow = -1;
	public int m_carSpoiler = -1;
	public static int s_carWindow = -1;
	public static int s_carSpoiler = -1;
	public static int s_carWheel = -1;
	public int m_carWheel = -1;
	
	public int m_aiWindow = -1;
	public int m_aiSpoiler = -1;
	public static int s_aiWindow = -1;
	public static int s_aiSpoiler = -1;
	public static int s_aiWheel = -1;
	public int m_aiWheel = -1;
	
	public int m_forceReplayScore = -1;
	public static int s_forceReplayScore = -1;
	
	public static bool s_hasMusic = true;
	
	public bool m_clipThroughWalls = false;
	public static bool s_clipThroughWalls = false;
	
	public GameObject m_carSpawnNode = null;
	public static GameObject s_carSpawnNode = null;
	
	/// <summary>
	/// Car, part, clipping, spawn-node and countdown values are always copied, so a default on the
	/// component overwrites an earlier static value. Most other values are copied only when they
	/// differ from their None, -1, zero or false default.
	/// </summary>
	public void ApplyCheats()
	{
		s_car = m_car;
		s_carStage = m_carStage;
		s_aiCar = m_aiCar;
		s_aiCarStage = m_aiCarStage;
		
		s_carWindow = m_carWindow;
		s_carSpoiler = m_carSpoiler;
		s_carWheel = m_carWheel;
		
		s_aiWindow = m_aiWindow;
		s_aiSpoiler = m_aiSpoiler;
		s_aiWheel = m_aiWheel;
		
		// A value of -1 leaves any forced replay score already in the static field in place.
		if (m_forceReplayScore != -1) s_forceReplayScore = m_forceReplayScore;
		
		s_clipThroughWalls = m_clipThroughWalls;

		s_carSpawnNode = m_carSpawnNode;

		if (m_car != eCarType.car_current) CONST.CAR_TYPE = m_car;
		// This reads s_carStage, which the assignment above has already set from m_carStage, so it
		// acts on the component's stage.
		if (s_carStage != eCarStage.stage_current) CONST.CAR_STAGE = s_carStage;
		
		if (m_raceTime > 0f) CONST.RACE_TIME = m_raceTime;
	
		// These two only set the flag one way: a false field never restores a super car or music
		// turned off earlier.
		if (m_superCar) s_superCar = true;
		if (m_blockMusic) s_hasMusic = false;
		
		s_skipCountDown = m_skipCountDown;
		if (m_forceQualitySetting != eDeviceClass.None) CONST.DEVICE_CLASS = m_forceQualitySetting;
		
		if (m_debugMode != eDebugMode.None) s_debugMode = m_debugMode;
		
		if (m_forcePlayMode != ePlayMode.playmode_none) {
			s_forcePlayMode = m_forcePlayMode;
			// This needs GameManager.Instance to be available when ApplyCheats runs.
			GameManager.Instance.PlayMode = m_forcePlayMode;
		}
		
		if ( m_camera != eCameraMode.None )
		{
			GAME_SETTINGS.CameraMode = m_camera; // for change at the track selection screen
			CONST.InitCameraProperty( m_camera );
		}
	}

	/// <summary>
	/// Each category maps to a block of four upgrade indices: Body gives 0 to 3, DriveTrain gives 4
	/// to 7, and any other category gives 8 to 11. Stages 0 to 4 are unlocked for each upgrade, so
	/// one call makes 20 UnlockUpgrade calls.
	/// </summary>
	public static void UnlockUpgradeByCategory(eUpgradeCategory category)
	{
		int initUpgradeItem = 0;
		if (category == eUpgradeCategory.Body)
		{
			initUpgradeItem = 0;
		}
		else if (category == eUpgradeCategory.DriveTrain)
		{
			initUpgradeItem = 4;
		}
		else
		{
			initUpgradeItem = 8;
		}
		for (int i = initUpgradeItem; i < initUpgradeItem + 4; i++)
		{
			eUpgrade upgrade = (eUpgrade) i;
			for (int j = 0; j < 5; j++)
			{
				eUpgradeStage stage = (eUpgradeStage) j;
				UNLOCKING.UnlockUpgrade(upgrade, stage);
			}
		}
	}
}
