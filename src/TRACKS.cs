/*
 * Holds the static per-track tables: a dictionary of settings per eTrack, filled once by the
 * static constructor, and parallel arrays of scene names, particle names and car map names indexed
 * by (int)eTrack. A separate order array defines progression. The current track is stored in
 * PlayerPrefsExt as a position in that order, and GetCurrentTrack maps it back to an eTrack.
 * Lookups that accept eTrack.current resolve it to CONST.TRACK_TYPE. InitTrackProperties copies
 * the chosen track's race time, headlight flag and cup thresholds into CONST before a race, and
 * scoring reads them from there.
 */
using System.Collections.Generic;
using UnityEngine;

public class TRACKS
{
	// track GUI info
	static private Dictionary<eTrack, sTrackDifficulties> TRACK_SETTINGS = new Dictionary<eTrack, sTrackDifficulties>();

	static TRACKS()
	{
		// Each entry holds a localization name key and a track spec: country, length, curve count,
		// road difficulty, time of day, altitude in meters and feet, race time, headlights, shadow
		// alpha, ambient color, offroad sound and money gain. It also holds bronze, silver and
		// gold cup points for easy, medium and hard, and the achievement thresholds. Keys must be
		// unique or Dictionary.Add throws while the type initializes.
		TRACK_SETTINGS.Add(
			 eTrack.canyon2,
			new sTrackDifficulties(
				"select_course_name_track05",
				new sTrackSpec(eCountry.usa, 10.1f, 58, eRoadDifficulty.detail_difficulty_hard, eDayTime.race_time_dusk, 1113, 3651, 300f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Sand, 6.0f),
				new sTrackDiffSpec(100000,	140000,	180000), 
				new sTrackDiffSpec(135000,	180000,	225000), 
				new sTrackDiffSpec(150000,	215000,	275000), 
				new sTrackAchievementData(210, 30, 30000)
				));

		TRACK_SETTINGS.Add(
			eTrack.sanfrancisco2,
			new sTrackDifficulties(
				"select_course_name_track08",
				new sTrackSpec(eCountry.usa, 10.2f, 96, eRoadDifficulty.detail_difficulty_extreme, eDayTime.race_time_night, 67, 223, 330f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 8.5f),
				new sTrackDiffSpec(90000,	120000,	150000), 
				new sTrackDiffSpec(125000,	150000,	200000), 
				new sTrackDiffSpec(140000,	180000,	230000), 
				new sTrackAchievementData(270, 40, 50000)
				));

		TRACK_SETTINGS.Add(
			eTrack.japan2,
			new sTrackDifficulties(
				"select_course_name_track02",
				new sTrackSpec(eCountry.japan, 9.3f, 26, eRoadDifficulty.detail_difficulty_easy, eDayTime.race_time_night, 1103, 3619, 270f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 3.0f),
				new sTrackDiffSpec(50000,	100000,	150000), 
				new sTrackDiffSpec(60000,	120000,	175000), 
				new sTrackDiffSpec(75000,	150000,	225000), 
				new sTrackAchievementData(180, 8, 8000)
				));
		
		TRACK_SETTINGS.Add(
			eTrack.sanfrancisco3,
			new sTrackDifficulties(
				"select_course_name_track09",
				new sTrackSpec(eCountry.usa, 6.1f, 62, eRoadDifficulty.detail_difficulty_medium, eDayTime.race_time_night, 49, 223, 225f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 12.6f),
				new sTrackDiffSpec(45000,	55000,	65000), 
				new sTrackDiffSpec(55000,	75000,	100000), 
				new sTrackDiffSpec(65000,	85000,	105000), 
				new sTrackAchievementData(165, 15, 12500)
				));

		TRACK_SETTINGS.Add(
			eTrack.alps2,
			new sTrackDifficulties(
				"select_course_name_track11",
				new sTrackSpec(eCountry.swiss, 10.1f, 61, eRoadDifficulty.detail_difficulty_medium, eDayTime.race_time_dawn, 471, 1545, 285f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.DirtAndSnow, 6.4f),
				new sTrackDiffSpec(100000,	125000,	150000), 
				new sTrackDiffSpec(125000,	160000,	185000), 
				new sTrackDiffSpec(150000,	200000,	225000), 
				new sTrackAchievementData(210, 20, 18000)
				));

		TRACK_SETTINGS.Add(
			eTrack.alps1,
			new sTrackDifficulties(
				"select_course_name_track10",
				new sTrackSpec(eCountry.swiss, 9.7f, 58, eRoadDifficulty.detail_difficulty_hard, eDayTime.race_time_morning, 1560, 5113, 285f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.DirtAndSnow, 7.0f),
				new sTrackDiffSpec(90000,	125000,	160000), 
				new sTrackDiffSpec(115000,	160000,	200000), 
				new sTrackDiffSpec(150000,	190000,	235000), 
				new sTrackAchievementData(210, 40, 50000)
				));

		TRACK_SETTINGS.Add(
			eTrack.canyon3,
			new sTrackDifficulties(
				"select_course_name_track06",
				new sTrackSpec(eCountry.usa, 11.5f, 68, eRoadDifficulty.detail_difficulty_hard, eDayTime.race_time_dusk, 1288, 4225, 315f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Sand, 6.0f),
				new sTrackDiffSpec(100000,	150000,	175000), 
				new sTrackDiffSpec(145000,	180000,	220000), 
				new sTrackDiffSpec(175000,	210000,	250000), 
				new sTrackAchievementData(240, 45, 55000)
				));

		TRACK_SETTINGS.Add(
			eTrack.alps3,
			new sTrackDifficulties(
				"select_course_name_track12",
				new sTrackSpec(eCountry.swiss, 15.6f, 91, eRoadDifficulty.detail_difficulty_extreme, eDayTime.race_time_dusk, 200, 656, 450f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.DirtAndSnow, 6.4f),
				new sTrackDiffSpec(150000,	200000,	250000), 
				new sTrackDiffSpec(190000,	250000,	300000), 
				new sTrackDiffSpec(250000,	275000,	325000), 
				new sTrackAchievementData(330, 50, 70000)
				));

		TRACK_SETTINGS.Add(
			eTrack.japan1,
			new sTrackDifficulties(
				"select_course_name_track01",
				new sTrackSpec(eCountry.japan, 10.5f, 41, eRoadDifficulty.detail_difficulty_easy, eDayTime.race_time_dusk, 1828, 5997, 270f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 3.6f),
				new sTrackDiffSpec(80000,	125000,	150000), 
				new sTrackDiffSpec(100000,	150000,	200000), 
				new sTrackDiffSpec(125000,	175000,	225000), 
				new sTrackAchievementData(195, 15, 15000)
				));

		TRACK_SETTINGS.Add(
			eTrack.sanfrancisco1,
			new sTrackDifficulties(
				"select_course_name_track07",
				new sTrackSpec(eCountry.usa, 10.6f, 103, eRoadDifficulty.detail_difficulty_extreme, eDayTime.race_time_dusk, 133, 439, 420f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 14.0f),
				new sTrackDiffSpec(80000,	110000,	140000), 
				new sTrackDiffSpec(100000,	140000,	175000), 
				new sTrackDiffSpec(125000,	175000,	200000), 
				new sTrackAchievementData(285, 25, 25000)
				));

		TRACK_SETTINGS.Add(
			eTrack.japan3,
			new sTrackDifficulties(
				"select_course_name_track03",
				new sTrackSpec(eCountry.japan, 7.3f, 18, eRoadDifficulty.detail_difficulty_easy, eDayTime.race_time_night, 1103, 3619, 195f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 4.0f),
				new sTrackDiffSpec(30000,	65000,	100000), 
				new sTrackDiffSpec(40000,	80000,	120000), 
				new sTrackDiffSpec(50000,	100000,	140000), 
				new sTrackAchievementData(135, 5, 5000)
				));

		TRACK_SETTINGS.Add(
			eTrack.canyon1,
			new sTrackDifficulties(
				"select_course_name_track04",
				new sTrackSpec(eCountry.usa, 7.7f, 39, eRoadDifficulty.detail_difficulty_easy, eDayTime.race_time_dawn, 684, 2246, 240f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Sand, 6.4f),
				new sTrackDiffSpec(50000,	80000,	120000), 
				new sTrackDiffSpec(60000,	100000,	140000), 
				new sTrackDiffSpec(75000,	125000,	175000), 
				new sTrackAchievementData(180, 10, 10000)
				));
		// The parking entry uses the same small cup thresholds at every difficulty.
		TRACK_SETTINGS.Add(
			eTrack.parking,
			new sTrackDifficulties(
				"select_course_name_track13",
				new sTrackSpec(eCountry.usa, 0.6f, 4, eRoadDifficulty.detail_difficulty_easy, eDayTime.race_time_night, 13, 43, 360f, true, 1f, new Color(0.5f, .5f, 0.5f), eOffroadSoundType.Dirt, 10f),
				new sTrackDiffSpec(1000,	2000,	3000), 
				new sTrackDiffSpec(1000,	2000,	3000), 
				new sTrackDiffSpec(1000,	2000,	3000), 
				new sTrackAchievementData(150, 15, 20000)
				));

	}

	/// <summary>
	/// Slot i holds the scene name for (int)eTrack i, in the same order as the TRACK_SETTINGS
	/// entries; GetTrackFromSceneName turns a slot back into an eTrack by casting its index.
	/// </summary>
	public static string[] arTrackSceneName =
	{
		"track_5",
		"track_8",
		"track_2",
		"track_9",
		"track_11",
		"track_10",
		"track_6",
		"track_12",
		"track_1",
		"track_7",
		"track_3",
		"track_4",
		"track_13",	
	};

	/// <summary>
	/// Progression order, separate from the eTrack slot order; the stored current-track index is a
	/// position in this array.
	/// </summary>
	public static eTrack[] arTrackOrder = 
	{
		eTrack.japan3,
		eTrack.japan2,
		eTrack.canyon1,
		eTrack.japan1,
		eTrack.alps2,
		eTrack.sanfrancisco3,
		eTrack.canyon2,
		eTrack.alps1,
		eTrack.canyon3,
		eTrack.sanfrancisco2,
		eTrack.alps3,
		eTrack.sanfrancisco1,
		eTrack.parking,
	};

	/// <summary>
	/// This array and the map name arrays below have one entry per eTrack slot, in the same order
	/// as arTrackSceneName.
	/// </summary>
	private static string[] arOfftrackParticlePrefix =
	{
		"canyon",
		"sf",
		"japan",
		"sf",
		"alps",
		"alps",
		"canyon",
		"alps",
		"japan",
		"sf",
		"japan",
		"canyon",
		"sf",
	};

	/// <summary>
	/// Slots 4 and 5 return snow and slot 7 returns snowdark; every other slot returns an empty
	/// name.
	/// </summary>
	private static string[] arShowParticleName = 
	{
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"snow",
		"snow",
		string.Empty,
		"snowdark",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
	};

	static private string[] arCarCubeMapNames = 
	{
		"track05_cubemap",
		"track08_cubemap",
		"track02_cubemap",
		"track09_cubemap",
		"track11_cubemap",
		"track10_cubemap",
		"track06_cubemap",
		"track12_cubemap",
		"track01_cubemap",
		"track07_cubemap",
		"track03_cubemap",
		"track04_cubemap",
		"track13_cubemap",
	};

	static private string[] arCarSphereMapNames = 
	{
		"track05_spheremap",
		"track08_spheremap",
		"track02_spheremap",
		"track09_spheremap",
		"track11_spheremap",
		"track10_spheremap",
		"track06_spheremap",
		"track12_spheremap",
		"track01_spheremap",
		"track07_spheremap",
		"track03_spheremap",
		"track04_spheremap",
		"track13_spheremap",
	};

	static private string[] arCarLightMapNames = 
	{
		"track05_carlightmap",
		"track08_carlightmap",
		"track02_carlightmap",
		"track09_carlightmap",
		"track11_carlightmap",
		"track10_carlightmap",
		"track06_carlightmap",
		"track12_carlightmap",
		"track01_carlightmap",
		"track07_carlightmap",
		"track03_carlightmap",
		"track04_carlightmap",
		"track13_carlightmap",
	};

	private static string[] arDifficultyName = 
	{
		"easy",
		"medium",
		"hard",
	};

	public static int GetNbTracks()
	{
		// Counts 12 tracks, one fewer than the 13 table slots, so loops and random picks bounded
		// by this count never reach slot 12 or order position 12, which both hold parking.
		return 12;
	}

	public static eTrack GetTrackUnlockOrder(int index)
	{
		// Out-of-range positions are clamped: -1 gives japan3 and 99 gives parking.
		index = Mathf.Clamp( index, 0, arTrackOrder.Length - 1);

		return arTrackOrder[index];
	}

	public static string GetTrackName(eTrack track, bool isLocalized)
	{
		if(isLocalized)
		{
			// eTrack.current is not resolved here, so the track must have its own TRACK_SETTINGS
			// entry, or the dictionary indexer throws KeyNotFoundException.
			return Language.Get(TRACK_SETTINGS[track].m_nameKey);
		}
		else
		{
			return Language.Get(TRACK_SETTINGS[track].m_nameKey + "_EN");
		}
	}

	public static int GetTrackOrderIndex(eTrack track)
	{
		// Returns the track's position in the progression order; a track not found among the first
		// GetNbTracks positions gets 0, the same answer as japan3.
		for(int i = 0; i < GetNbTracks(); i++)
		{
			if(GetTrackUnlockOrder(i) == track)
			{
				return i;
			}
		}

		return 0;
	}

	public static string GetOfftrackParticlePrefix()
	{
		// Both particle lookups index by CONST.TRACK_TYPE directly, with no tutorial or
		// eTrack.current handling.
		return arOfftrackParticlePrefix[(int)CONST.TRACK_TYPE];
	}

	public static string GetSnowParticleName()
	{
		return arShowParticleName[(int)CONST.TRACK_TYPE];
	}

	public static string GetCarCubeMapName(eTrack track = eTrack.current)
	{
		// In the tutorial, all three map lookups ignore the argument and return slot 10, the
		// track03 maps, matching GetCurrentNumberInTrackName's answer of 3 for tutorial scenes.
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
			return arCarCubeMapNames[10];	// tutorial
		
		if(track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}

		return arCarCubeMapNames[(int)track];
	}

	public static string GetCarSphereMapName(eTrack track = eTrack.current)
	{
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
			return arCarSphereMapNames[10];	// tutorial
		
		if(track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}

		return arCarSphereMapNames[(int)track];
	}

	public static string GetCarLightMapName(eTrack track = eTrack.current)
	{
		if(GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial)
			return arCarLightMapNames[10];	// tutorial
		
		if(track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}

		return arCarLightMapNames[(int)track];
	}

	public static string GetDifficultyName(eGameDifficulty diff)
	{
		// Indexed by (int)eGameDifficulty: 0 easy, 1 medium, 2 hard.
		return arDifficultyName[(int)diff];
	}


	public static sTrackDiffSpec GetTrackDiffSpec(eTrack track, eGameDifficulty difficulty)
	{
		if(track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}

		// Example: japan3 on hard returns cups of 50000, 100000 and 140000.
		return TRACK_SETTINGS[track].arDifficultySpecs[(int)difficulty];
	}
	
	public static sTrackSpec GetTrackSpec(eTrack track = eTrack.current)
	{
		if(track == eTrack.current)
		{
			track = CONST.TRACK_TYPE;
		}

		return TRACK_SETTINGS[track].m_trackSpec;
	}

	public static bool IsTrackLocked(int index)
	{
		// Track locks are item keys offset by 211, so index 0 checks key 211 and index 3 checks
		// key 214; UnlockTrack uses the same mapping.
		return UNLOCKING.IsLocked((eItemKeys)(211 + index));
	}

	public static void UnlockTrack(int index)
	{
		UNLOCKING.UnlockItem((eItemKeys)(211 + index));
	}

	public static bool IsUnlockable(int index)
	{
		// Indices below 8 report true, negatives included; 8 and above report false.
		if(index < 8)
			return true;

		return false;
	}

	public static eTrack GetRandomTrack()
	{
		// The integer form of Random.Range excludes its upper bound, giving slots 0 to 11, and
		// each slot is cast to eTrack.
		return (eTrack)Random.Range(0, GetNbTracks());
	}

	public static int GetCurrentTrackIndex()
	{
		// Stored as a position in arTrackOrder, not as an eTrack value.
		int idx = PlayerPrefsExt.GetInt(CONST.KEY_TRACK_INDEX, 0);
		return idx;
	}

	public static int GetCurrentNumberInTrackName()
	{
		// return the end number of a track name (track_10  etc...)
	
		if(Application.loadedLevelName.Contains("tutorial"))
		{
			return 3;	// tutorial
		}

		// The size suffixes are removed only to measure the base name; the substring is still
		// taken from the full scene name. Example: track_10_lowres becomes track_10, whose
		// underscore is at 5 and whose length minus 6 is 2, so characters 6 and 7 give 10.
		string trackName = Application.loadedLevelName.Replace("_lowres", string.Empty);
		trackName = trackName.Replace("_large", string.Empty);
		
		return int.Parse(Application.loadedLevelName.Substring( trackName.IndexOf('_') + 1, trackName.Length - 6));
	
	}

	public static void SetUnlockedTrackIndex(int newTrack)
	{
		// -1 means no unlocked track is waiting, as HasAnyUnlockedTrack and
		// CleanUnlockedTrackIndex show.
		GAME_SETTINGS.LastUnlockedTrack = newTrack;
	}

	public static int GetUnlockedTrackIndex()
	{
		return GAME_SETTINGS.LastUnlockedTrack;
	}

	public static bool HasAnyUnlockedTrack()
	{
		return GAME_SETTINGS.LastUnlockedTrack != -1;
	}

	public static void CleanUnlockedTrackIndex()
	{
		GAME_SETTINGS.LastUnlockedTrack = -1;
	}

	public static void SetCurrentTrackIndex(int index)
	{

		// Clamped to positions 0 through 12 before saving, so the stored index always names an
		// entry of arTrackOrder.
		index = Mathf.Clamp(index, 0, arTrackOrder.Length - 1);
		PlayerPrefsExt.SetInt(CONST.KEY_TRACK_INDEX, index);
	}

	public static int GetTrackIndex(eTrack track)
	{
		// Same search as GetTrackOrderIndex, but it reads arTrackOrder directly instead of going
		// through the clamping accessor.
		for(int i = 0; i < GetNbTracks(); i++)
		{
			if(arTrackOrder[i] == track)
			{
				return i;
			}
		}
		
		return 0;		
	}

	public static int GetProgressTotal()
	{
		// The lite app counts 3 tracks toward progress; the full app counts GetNbTracks.
		if(CONST.APP_TYPE == eAppType.lite)
			return 3;

		return GetNbTracks();
	}

	public static eTrack GetCurrentTrack()
	{
		return GetTrackUnlockOrder(GetCurrentTrackIndex());
	}

	public static eTrack GetTrackFromSceneName(string trackName)
	{
		// Size variants share one track, so track_8_lowres and track_8_large both resolve to slot
		// 1, sanfrancisco2.
		trackName = trackName.Replace("_lowres", string.Empty);
		trackName = trackName.Replace("_large", string.Empty);

		for(int i = 0; i < 13; i++)
		{
			if(trackName == arTrackSceneName[i])
				return (eTrack)i;
		}
	
		Debug.LogWarning("Could not find track index of name " + trackName);
		// An unknown name logs a warning and falls back to canyon2, slot 0.
		return eTrack.canyon2;	// i don't know anything by defauly
	}

	public static string GetSceneNameFromTrack(eTrack track)
	{
		return arTrackSceneName[(int)track];
	}

	public static sTrackAchievementData GetTrackAchievement(eTrack track)
	{
		return TRACK_SETTINGS[track].m_achievementData;
	}


	/// <summary>
	/// Call this before the race, since SCORE.IsValidScore compares play time against
	/// CONST.RACE_TIME and the cup thresholds are read from CONST.
	/// </summary>
	public static void InitTrackProperties(eTrack track, eGameDifficulty difficulty)
	{
		// init head lights
		CONST.HAS_HEADLIGHTS = TRACKS.GetTrackSpec(track).m_hasHeadLights;

		// init race time
		CONST.RACE_TIME = TRACKS.GetTrackSpec(track).m_raceTime;

		
		// init cups pts
		sTrackDiffSpec spec = TRACKS.GetTrackDiffSpec(track, difficulty);
		
		CONST.BRONZE_CUP_PTS = spec.m_bronzeCupPts;
		CONST.SILVER_CUP_PTS = spec.m_silverCupPts;
		CONST.GOLDEN_CUP_PTS = spec.m_goldCupPts;
	}
}
