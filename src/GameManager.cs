/*
 * Holds the game's global state as a lazily created singleton: current and previous game state,
 * play mode and player profile. Game states and scene names share one index, so arSceneNames is
 * read by casting an eGameState to int and back, and ForceUpdateGameState uses this to set the
 * state from the loaded scene. Initialize must run before Player is used, because the profile is
 * created there.
 */
using UnityEngine;

public class GameManager
{
	private PlayerProfile m_PlayerProfile = null;
	
	private eGameState m_CurrentGameState = eGameState.gamestate_none;
	private eGameState m_PreviousGameState = eGameState.gamestate_none;
	
	private ePlayMode m_PlayMode = ePlayMode.playmode_none;
	
	public GameManager() { }
	
	/// <summary>
	/// Position in this array is the eGameState value: GetLevelName, GetLevelState and
	/// ForceUpdateGameState all cast between the two, so any entry added or moved here must match
	/// the enum order.
	/// </summary>
	public static string[] arSceneNames = new string[]
	{
		"main_menu",
		"select_vehicle",
		"upgrade_vehicle",
		"select_course",
		"congratulations",
		"drift_battle",
		"game_options",
		"leaderboards",
		"multiplayer",
		"race_results",
		"shop",
		"extra",
		/* other states */
		"dummy_loader",
		"tutorial",
		"upgrade",
		/* raceways */
		"track_1",
		"track_2",
		"track_3",
		"track_4",
		"track_5",
		"track_6",
		"track_7",
		"track_8",
		"track_9",
		"track_10",
		"track_11",
		"track_12",
		"track_13",
	};
	
	private static GameManager INSTANCE = null;
	
	public static GameManager Instance
	{
		get
		{
			// Created on first access; the constructor does no setup, so Initialize has to be
			// called separately.
			if (INSTANCE == null)
			{
				INSTANCE = new GameManager();
			}
			
			return INSTANCE;
		}
	}
	
	public eGameState GameState { get { return m_CurrentGameState; } set { m_CurrentGameState = value; } }
	
	public eGameState GamePrevState { get { return m_PreviousGameState; } set { m_PreviousGameState = value; } }
	
	public ePlayMode PlayMode { get { return m_PlayMode; } set { m_PlayMode = value; } }
	
	public PlayerProfile Player { get { return m_PlayerProfile;  } }
	
	/// <summary>
	/// Inclusive range check, so it relies on the track states being numbered consecutively from
	/// gamestate_track1.
	/// </summary>
	public bool IsPlayingLevel { get { return (GameState >= eGameState.gamestate_track1 && GameState <= eGameState.gamestate_track12); } }
	
	/// <summary>
	/// Every state numbered below gamestate_track1 counts as a menu, except the tutorial.
	/// </summary>
	public bool IsInMenu { get { return (GameState < eGameState.gamestate_track1 && GameState != eGameState.gamestate_tutorial); } }
	
	public bool IsPracticeMode { get { return (PlayMode == ePlayMode.playmode_practice || PlayMode == ePlayMode.playmode_tutorial); } }
	
	public bool IsPlaymodeWithOpponent()
	{
		return (m_PlayMode == ePlayMode.playmode_multiplayer || m_PlayMode == ePlayMode.playmode_tournament);
	}
	
	public int GetDevicePlaymodeOffset()
	{
		// A missing play mode is written back as career, so later reads of PlayMode see career
		// too.
		if (m_PlayMode == ePlayMode.playmode_none)
		{
			Debug.LogWarning("Playmode is " + m_PlayMode + " ... Forcing career!");
			m_PlayMode = ePlayMode.playmode_career;
		}
		
		// Example: a DEVICE_CLASS of 2 and a play mode whose value is 3 give 2 * 5 + 3 = 13.
		return (((int)CONST.DEVICE_CLASS) * 5 + ((int)m_PlayMode));
	}
	
	public static string GetLevelName(eGameState state)
	{
		return arSceneNames[(int)state];
	}
	
	public static eGameState GetLevelState(string levelName)
	{
		// Exact, case-sensitive match; a name not in the array yields gamestate_none.
		for (int i = 0; i < arSceneNames.Length; i++)
		{
			if (arSceneNames[i] == levelName)
			{
				return (eGameState)i;
			}
		}
		
		return eGameState.gamestate_none;
	}
	
	public void Initialize()
	{
		m_PlayerProfile = new PlayerProfile();

		if (CHEATS.RESET == 1)
		{
			Player.Reset();
			GameUtil.MarkGreen();
			GameUtil.UpdateCache();
		}
		
		// Default unlocks, upgrades and starting items are granted before UNLOCKING.Initialize and
		// LoadProfile run.
		if (CONST.APP_RUN_COUNT == 1 || CHEATS.FRESH_INSTALL == 1)
		{
			UNLOCKING.SetFreshProfile();			// give away default unlocks
			CAR_CUSTOMIZATION.SetFreshProfile();	// activate default upgrades
			Player.SetFreshAccount();				// give away some free stuff (focus on in-app products/boosters)
		}
		
		UNLOCKING.Initialize();
		UPGRADES.InitValues();
		
		m_PlayerProfile.LoadProfile();

		// Runs after LoadProfile, so the unlock-all cheat applies on top of the loaded profile.
		if (CHEATS.UNLOCK_EVERYTHING == 1)
		{
			UNLOCKING.UnlockAll();
		}
		
		CONST.APP_TYPE = GAME_SETTINGS.AppType;
		
		if (CHEATS.FRESH_INSTALL == 1)
		{
			CONST.APP_TYPE = eAppType.lite;
		}
	
		Debug.Log("App Version type: " + CONST.APP_VERSION_TYPE + " App type: " + CONST.APP_TYPE);
	}
	
	/* NOTE: this function exists so all levels can get initialized, regardless of transition source state (e.g.: an ugly path back and forth) */
	public void ForceUpdateGameState()
	{
		string levelName = Application.loadedLevelName;
		// Strips the resolution suffixes so that variants such as track_1_lowres map to the same
		// state as track_1.
		levelName = levelName.Replace("_lowres", string.Empty);
		levelName = levelName.Replace("_large", string.Empty);
		
		// Starts at gamestate_main_menu; if no scene name matches, GameState keeps its previous
		// value.
		for (eGameState iter = eGameState.gamestate_main_menu; ((int)iter) < GameManager.arSceneNames.Length; iter++)
		{
			if (GetLevelName(iter) == levelName)
			{
				GameState = iter;
				break;
			}
		}
	}
	
	private void TestCases()
	{
		CHEATS.UnlockUpgradeByCategory(eUpgradeCategory.Performance);
	}
}
