/*
 * Keeps the game's price tables, leaderboard and achievement IDs and analytics keys in static
 * collections, and records which items are unlocked in PlayerPrefsExt. Initialize fills the
 * collections; until it runs they are empty. Every public Lock, Unlock and IsLocked overload
 * builds a string key from its arguments and hands it to one of three private string methods.
 * UnlockItem stores a fixed value plus an MD5 digest of that value joined with
 * CONST.UNLOCK_SECRET_KEY, and IsLocked reports unlocked only when both stored entries match a
 * recomputed digest. SetFreshProfile, UnlockAll, LockAll and Reset apply these calls in bulk over
 * fixed index ranges.
 */
using UnityEngine;
using System.Collections.Generic;

public class UNLOCKING
{	
	public static int UNLOCK_ALL_PRICE = 5000;
	/// <summary>
	/// Prefix of the stored int entry for each item, joined with no separator: key Car01_Default
	/// gives UNCLOK_Car01_Default. Changing this or the digest prefix makes IsLocked look up
	/// entries that earlier unlocks never wrote.
	/// </summary>
	private static string LOCK_PRE_STRING = "UNCLOK_";
	/// <summary>
	/// Prefix of the stored digest entry, e.g. DM2_UNLOCK_STUFFCar01_Default for key Car01_Default.
	/// </summary>
	private static string LOCK_HASH_PRE_STRING = "DM2_UNLOCK_STUFF";
	public static Dictionary<eCarType, int[]> STAGE_PRICE = new  Dictionary<eCarType, int[]>();		//Dict with key = car type, value = Array price of car, stage 1, 2 and 3
	public static Dictionary<eCarType, int[]> SPOILER_PRICE = new  Dictionary<eCarType, int[]>();	//Dict with key = car type, value = Array price of each spoiler
	
	public static int BODYCOLOR_PRICE = 750;
	public static int WHEELCOLOR_PRICE = 350;
	public static int WINDOWCOLOR_PRICE = 550;
	
	public static Dictionary<eItemKeys, int> WHEEL_PRICE = new Dictionary<eItemKeys, int>();
	
	public static Dictionary<eTrack, int> TRACK_PRICE = new Dictionary<eTrack, int>();
	
	/// <summary>
	/// Leaderboard ID string per track, filled by Initialize for the same twelve tracks that have
	/// prices.
	/// </summary>
	public static Dictionary<eTrack, string> GC_KEYS = new Dictionary<eTrack, string>();
	/// <summary>
	/// Five achievement ID strings per track; TRACK_ACHIEVEMENT_DESC below also has five entries.
	/// </summary>
	public static Dictionary<eTrack, string[]> GC_ACHIEVEMENTS = new Dictionary<eTrack, string[]>();
	
	/// <summary>
	/// Filled by Initialize with twelve three-entry arrays; some upgrades appear in several
	/// entries, e.g. Lubricants in the first, fourth and eighth.
	/// </summary>
	public static List<eUpgrade[]> UPGRADE_UNLOCK = new List<eUpgrade[]>();

	public static Dictionary<eCarType, string> CAR_ANALYTICS_KEY = new Dictionary<eCarType, string>();
	/// <summary>
	/// Built in Initialize from the track unlock order rather than written out by hand like the car
	/// keys.
	/// </summary>
	public static Dictionary<eTrack, string> TRACK_ANALYTICS_KEY = new Dictionary<eTrack, string>();
	
	/// <summary>
	/// Three of these contain a {0} placeholder that needs string.Format with a value before
	/// display.
	/// </summary>
	public static string[] TRACK_ACHIEVEMENT_DESC = {	"Stay on the track",
														"Keep it pristine",
														"Finish in {0} mins",
														"Drift for {0} secs",
														"Execute a combo of {0} Pts"};
	
	/// <summary>
	/// Localization key patterns; {0:00} pads a number to two digits, so stage index 0 becomes 1
	/// and gives stage_01_name.
	/// </summary>
	private static string c_szStageNameFormat = "stage_{0:00}_name";
	private static string c_szWheelNameFormat = "wheel_{0:00}_name";
	private static string c_szWindowNameFormat = "window_{0:00}_name";
	private static string c_szSpoilerNameFormat = "car_{0:00}_spoiler_{1:00}_name";

	

	/// <summary>
	/// Converts the zero-based index to the one-based number in the key, looks the key up with
	/// Language.Get and upper-cases the text. GetWheelName and GetWindowName work the same way with
	/// their own patterns.
	/// </summary>
	public static string GetStageName( int stageIndex )
	{
		return Language.Get(string.Format(c_szStageNameFormat, (stageIndex + 1))).ToUpper();
	}

	/// <summary>
	/// wheelIndex 9 gives the key wheel_10_name.
	/// </summary>
	public static string GetWheelName( int wheelIndex )
	{
		return Language.Get(string.Format(c_szWheelNameFormat, (wheelIndex + 1))).ToUpper();
	}

	public static string GetWindowName( int windowIndex )
	{
		return Language.Get(string.Format(c_szWindowNameFormat, (windowIndex + 1))).ToUpper();
	}
	
	/// <summary>
	/// The key takes two numbers: the car ID from CAR_SPECS.GetCarID and spoilerIndex + 1, each
	/// formatted with the 00 pattern.
	/// </summary>
	public static string GetSpoilerName( eCarType carType, int spoilerIndex )
	{
		// Writes the exact key to the Unity console before the lookup, so a missing translation
		// can be traced to the key requested.
		Debug.Log(string.Format(c_szSpoilerNameFormat, CAR_SPECS.GetCarID(carType), (spoilerIndex + 1)));
		return Language.Get(string.Format(c_szSpoilerNameFormat, CAR_SPECS.GetCarID(carType), (spoilerIndex + 1))).ToUpper();
	}
	
	
	/// <summary>
	/// Fills every static table. Call it once before any price, ID or analytics lookup, since the
	/// collections start empty. A second call throws on the first TRACK_PRICE.Add, because
	/// Dictionary.Add rejects a key that is already present.
	/// </summary>
	public static void Initialize()
	{
		// japan3 costs 0; the others rise from 5000 in steps of 2500 up to 20000, which five
		// tracks share.
		TRACK_PRICE.Add(eTrack.japan3, 0);
		TRACK_PRICE.Add(eTrack.japan2, 5000);
		TRACK_PRICE.Add(eTrack.canyon1, 7500);
		TRACK_PRICE.Add(eTrack.japan1, 10000);
		TRACK_PRICE.Add(eTrack.alps2, 12500);
		TRACK_PRICE.Add(eTrack.sanfrancisco3, 15000);
		TRACK_PRICE.Add(eTrack.canyon2, 17500);
		TRACK_PRICE.Add(eTrack.alps1, 20000);
		TRACK_PRICE.Add(eTrack.canyon3, 20000);
		TRACK_PRICE.Add(eTrack.sanfrancisco2, 20000);
		TRACK_PRICE.Add(eTrack.alps3, 20000);
		TRACK_PRICE.Add(eTrack.sanfrancisco1, 20000);



		// Following the layout in STAGE_PRICE's comment, index 0 is the car's own price, 0 here,
		// and indexes 1 to 3 are the prices of stages 1 to 3.
		STAGE_PRICE.Add(eCarType.car_kodora_turbo, new int[]{0, 2500, 3500, 5000});
		STAGE_PRICE.Add(eCarType.car_intenza_gs, new int[]{8500, 2700, 3900, 5750});		
		STAGE_PRICE.Add(eCarType.car_mizuchi_srz, new int[]{11250, 3000, 4100, 6100});	
		STAGE_PRICE.Add(eCarType.car_radia_helix, new int[]{14500, 3250, 4450, 6800});	
		STAGE_PRICE.Add(eCarType.car_tomahawk_600gt, new int[]{20000, 3500, 5000, 7150});
		STAGE_PRICE.Add(eCarType.car_wada_r2, new int[]{27500, 3800, 5400, 7500});		
		STAGE_PRICE.Add(eCarType.car_rohr_turbo, new int[]{32500, 4100, 6000, 8000});	
		STAGE_PRICE.Add(eCarType.car_elixa_m12, new int[]{38500, 4500, 6250, 8650});		
		STAGE_PRICE.Add(eCarType.car_stinger_gts, new int[]{40000, 4800, 6750, 9400});	
		STAGE_PRICE.Add(eCarType.car_oceana_lx, new int[]{43500, 5000, 7000, 10000});	
		STAGE_PRICE.Add(eCarType.car_kommando_gto, new int[]{45000, 5250, 7200, 10750});	
		STAGE_PRICE.Add(eCarType.car_tensio_gtx, new int[]{52500, 5500, 7600, 11200});	
		STAGE_PRICE.Add(eCarType.car_hydra_gsr, new int[]{57250, 5650, 8000, 11600});
		STAGE_PRICE.Add(eCarType.car_avaneo_turbo, new int[]{62500, 5800, 8200, 12200});	
		STAGE_PRICE.Add(eCarType.car_combusta_ls, new int[]{66500, 6100, 8500, 12650});	
		STAGE_PRICE.Add(eCarType.car_tomahawk_69, new int[]{70500, 6400, 8900, 13200});	
		STAGE_PRICE.Add(eCarType.car_namazu_gts, new int[]{75250, 6500, 9350, 13800});	
		STAGE_PRICE.Add(eCarType.car_vampire_svx, new int[]{85000, 6800, 9700, 14250});	
		STAGE_PRICE.Add(eCarType.car_macero_gt, new int[]{92500, 7000, 10000, 14600});	
		STAGE_PRICE.Add(eCarType.car_kunna_zxr, new int[]{100000, 7500, 10500, 15000});
		
		// car_vulture also has a car price of 0 and sits outside the rising 8500 to 100000
		// sequence above.
		STAGE_PRICE.Add(eCarType.car_vulture, new int[]{0, 3500, 4500, 5500});
		
		
		// All 21 cars use the same spoiler prices, with the first spoiler at 0.
		SPOILER_PRICE.Add(eCarType.car_mizuchi_srz, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_vampire_svx, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_tomahawk_600gt, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_rohr_turbo, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_stinger_gts, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_wada_r2, new int[]{0, 500, 850, 1200});			
		SPOILER_PRICE.Add(eCarType.car_tomahawk_69, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_hydra_gsr, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_vulture, new int[]{0, 500, 850, 1200});
		SPOILER_PRICE.Add(eCarType.car_tensio_gtx, new int[]{0, 500, 850, 1200});			
		SPOILER_PRICE.Add(eCarType.car_intenza_gs, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_elixa_m12, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_radia_helix, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_kodora_turbo, new int[]{0, 500, 850, 1200});		
		SPOILER_PRICE.Add(eCarType.car_kommando_gto, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_kunna_zxr, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_avaneo_turbo, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_combusta_ls, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_macero_gt, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_oceana_lx, new int[]{0, 500, 850, 1200});	
		SPOILER_PRICE.Add(eCarType.car_namazu_gts, new int[]{0, 500, 850, 1200});	

		// Six price tiers: Wheel01–10 at 1700, Wheel11–20 at 2100, Wheel21–28 at 2700, Wheel29–37
		// at 3200, Wheel38–40 at 3800 and Wheel41–42 at 4200.
		WHEEL_PRICE.Add (eItemKeys.Wheel01, 1700); 	WHEEL_PRICE.Add(eItemKeys.Wheel02, 1700);
		WHEEL_PRICE.Add (eItemKeys.Wheel03, 1700); 
		WHEEL_PRICE.Add(eItemKeys.Wheel04, 1700);
		WHEEL_PRICE.Add (eItemKeys.Wheel05, 1700); 
		WHEEL_PRICE.Add (eItemKeys.Wheel06, 1700);
		WHEEL_PRICE.Add(eItemKeys.Wheel07, 1700);
		WHEEL_PRICE.Add (eItemKeys.Wheel08, 1700); 
		WHEEL_PRICE.Add(eItemKeys.Wheel09, 1700);
		WHEEL_PRICE.Add ( eItemKeys.Wheel10, 1700); 
		WHEEL_PRICE.Add (eItemKeys.Wheel11, 2100);
		WHEEL_PRICE.Add (eItemKeys.Wheel12, 2100);
		WHEEL_PRICE.Add (eItemKeys. Wheel13, 2100);
		WHEEL_PRICE.Add (eItemKeys.Wheel14, 2100);
		WHEEL_PRICE.Add (eItemKeys. Wheel15,2100);
		WHEEL_PRICE.Add ( eItemKeys.Wheel16, 2100);
		WHEEL_PRICE.Add(eItemKeys.Wheel17, 2100);
		WHEEL_PRICE.Add (eItemKeys.Wheel18, 2100);
		WHEEL_PRICE.Add (eItemKeys.Wheel19, 2100);
		WHEEL_PRICE.Add(eItemKeys.Wheel20, 2100);
		WHEEL_PRICE.Add(eItemKeys.Wheel21, 2700); 			WHEEL_PRICE.Add(eItemKeys.Wheel22, 2700);
		WHEEL_PRICE.Add(eItemKeys.Wheel23, 2700);
		WHEEL_PRICE.Add( eItemKeys.Wheel24, 2700);
		WHEEL_PRICE.Add ( eItemKeys.Wheel25,2700);
		WHEEL_PRICE.Add(eItemKeys.Wheel26, 2700);
		WHEEL_PRICE.Add (eItemKeys.Wheel27, 2700); 
		WHEEL_PRICE.Add (eItemKeys.Wheel28, 2700);
		WHEEL_PRICE.Add (eItemKeys.Wheel29, 3200);
		WHEEL_PRICE.Add (eItemKeys.Wheel30, 3200);
		WHEEL_PRICE.Add(eItemKeys.Wheel31, 3200); 
		WHEEL_PRICE.Add (eItemKeys.Wheel32, 3200);
		WHEEL_PRICE.Add (eItemKeys.Wheel33, 3200);
		WHEEL_PRICE.Add(eItemKeys.Wheel34, 3200);
		WHEEL_PRICE.Add (eItemKeys.Wheel35, 3200);
		WHEEL_PRICE.Add ( eItemKeys.Wheel36, 3200);
		WHEEL_PRICE.Add(eItemKeys.Wheel37, 3200);
		WHEEL_PRICE.Add(eItemKeys.Wheel38, 3800); 
		WHEEL_PRICE.Add(eItemKeys.Wheel39, 3800); 
		WHEEL_PRICE.Add (eItemKeys.Wheel40, 3800);
		WHEEL_PRICE.Add (eItemKeys.Wheel41, 4200);
		WHEEL_PRICE.Add (eItemKeys.Wheel42, 4200);

		// Each entry holds exactly three upgrades, in a fixed position in the list.
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Lubricants, eUpgrade.Suspension, eUpgrade.EngineOil});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Tires, eUpgrade.Clutch, eUpgrade.Exhaust});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Handbrake, eUpgrade.ECU, eUpgrade.Flywheel});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.WeightReduction, eUpgrade.Lubricants, eUpgrade.AirFilter});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.EngineOil, eUpgrade.Transmission, eUpgrade.Suspension});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Handbrake, eUpgrade.Clutch, eUpgrade.ECU});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Flywheel, eUpgrade.WeightReduction, eUpgrade.Exhaust});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Suspension, eUpgrade.EngineOil, eUpgrade.Lubricants});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Transmission, eUpgrade.Tires, eUpgrade.AirFilter});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Clutch, eUpgrade.Exhaust, eUpgrade.WeightReduction});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.AirFilter, eUpgrade.Flywheel, eUpgrade.Handbrake});
		UPGRADE_UNLOCK.Add(new eUpgrade[3]{eUpgrade.Tires, eUpgrade.ECU, eUpgrade.Transmission});

		// One leaderboard ID per track; the track order differs from TRACK_PRICE, which does not
		// matter for dictionary lookups.
		GC_KEYS.Add(eTrack.canyon2, "LEADERBOARD_ID_CANYON2");
		GC_KEYS.Add(eTrack.sanfrancisco2, "LEADERBOARD_ID_SANFRANCISCO2");
		GC_KEYS.Add(eTrack.japan2, "LEADERBOARD_ID_JAPAN2");
		GC_KEYS.Add(eTrack.sanfrancisco3, "LEADERBOARD_ID_SANFRANCISCO3");
		GC_KEYS.Add(eTrack.alps2, "LEADERBOARD_ID_ALPS2");
		GC_KEYS.Add(eTrack.alps1, "LEADERBOARD_ID_ALPS1");
		GC_KEYS.Add(eTrack.canyon3, "LEADERBOARD_ID_CANYON3");
		GC_KEYS.Add(eTrack.alps3, "LEADERBOARD_ID_ALPS3");
		GC_KEYS.Add(eTrack.japan1, "LEADERBOARD_ID_JAPAN1");
		GC_KEYS.Add(eTrack.sanfrancisco1, "LEADERBOARD_ID_SANFRANCISCO1");
		GC_KEYS.Add(eTrack.japan3, "LEADERBOARD_ID_JAPAN3");
		GC_KEYS.Add(eTrack.canyon1, "LEADERBOARD_ID_CANYON1");
		
		GC_ACHIEVEMENTS.Add(eTrack.canyon2, new string[5]{"ACHIEVEMENT_ID_CANYON2_1", "ACHIEVEMENT_ID_CANYON2_2", "ACHIEVEMENT_ID_CANYON2_3", "ACHIEVEMENT_ID_CANYON2_4", "ACHIEVEMENT_ID_CANYON2_5"});
		GC_ACHIEVEMENTS.Add(eTrack.sanfrancisco2, new string[5]{"ACHIEVEMENT_ID_SANFRANCISCO2_1", "ACHIEVEMENT_ID_SANFRANCISCO2_2", "ACHIEVEMENT_ID_SANFRANCISCO2_3", "ACHIEVEMENT_ID_SANFRANCISCO2_4", "ACHIEVEMENT_ID_SANFRANCISCO2_5"});
		GC_ACHIEVEMENTS.Add(eTrack.japan2, new string[5]{"ACHIEVEMENT_ID_JAPAN2_1", "ACHIEVEMENT_ID_JAPAN2_2", "ACHIEVEMENT_ID_JAPAN2_3", "ACHIEVEMENT_ID_JAPAN2_4", "ACHIEVEMENT_ID_JAPAN2_5"});
		GC_ACHIEVEMENTS.Add(eTrack.sanfrancisco3, new string[5]{"ACHIEVEMENT_ID_SANFRANCISCO3_1", "ACHIEVEMENT_ID_SANFRANCISCO3_2", "ACHIEVEMENT_ID_SANFRANCISCO3_3", "ACHIEVEMENT_ID_SANFRANCISCO3_4", "ACHIEVEMENT_ID_SANFRANCISCO3_5"});
		GC_ACHIEVEMENTS.Add(eTrack.alps2, new string[5]{"ACHIEVEMENT_ID_ALPS2_1", "ACHIEVEMENT_ID_ALPS2_2", "ACHIEVEMENT_ID_ALPS2_3", "ACHIEVEMENT_ID_ALPS2_4", "ACHIEVEMENT_ID_ALPS2_5"});
		GC_ACHIEVEMENTS.Add(eTrack.alps1, new string[5]{"ACHIEVEMENT_ID_ALPS1_1", "ACHIEVEMENT_ID_ALPS1_2", "ACHIEVEMENT_ID_ALPS1_3", "ACHIEVEMENT_ID_ALPS1_4", "ACHIEVEMENT_ID_ALPS1_5"});
		GC_ACHIEVEMENTS.Add(eTrack.canyon3, new string[5]{"ACHIEVEMENT_ID_CANYON3_1", "ACHIEVEMENT_ID_CANYON3_2", "ACHIEVEMENT_ID_CANYON3_3", "ACHIEVEMENT_ID_CANYON3_4", "ACHIEVEMENT_ID_CANYON3_5"});
		GC_ACHIEVEMENTS.Add(eTrack.alps3, new string[5]{"ACHIEVEMENT_ID_ALPS3_1", "ACHIEVEMENT_ID_ALPS3_2", "ACHIEVEMENT_ID_ALPS3_3", "ACHIEVEMENT_ID_ALPS3_4", "ACHIEVEMENT_ID_ALPS3_5"});
		GC_ACHIEVEMENTS.Add(eTrack.japan1, new string[5]{"ACHIEVEMENT_ID_JAPAN1_1", "ACHIEVEMENT_ID_JAPAN1_2", "ACHIEVEMENT_ID_JAPAN1_3", "ACHIEVEMENT_ID_JAPAN1_4", "ACHIEVEMENT_ID_JAPAN1_5"});
		GC_ACHIEVEMENTS.Add(eTrack.sanfrancisco1, new string[5]{"ACHIEVEMENT_ID_SANFRANCISCO1_1", "ACHIEVEMENT_ID_SANFRANCISCO1_2", "ACHIEVEMENT_ID_SANFRANCISCO1_3", "ACHIEVEMENT_ID_SANFRANCISCO1_4", "ACHIEVEMENT_ID_SANFRANCISCO1_5"});
		GC_ACHIEVEMENTS.Add(eTrack.japan3, new string[5]{"ACHIEVEMENT_ID_JAPAN3_1", "ACHIEVEMENT_ID_JAPAN3_2", "ACHIEVEMENT_ID_JAPAN3_3", "ACHIEVEMENT_ID_JAPAN3_4", "ACHIEVEMENT_ID_JAPAN3_5"});
		GC_ACHIEVEMENTS.Add(eTrack.canyon1, new string[5]{"ACHIEVEMENT_ID_CANYON1_1", "ACHIEVEMENT_ID_CANYON1_2", "ACHIEVEMENT_ID_CANYON1_3", "ACHIEVEMENT_ID_CANYON1_4", "ACHIEVEMENT_ID_CANYON1_5"});

		// Keys follow unlock order, not enum order: the track at position i gets the number i + 1,
		// so the first gives TrackStats_01_ followed by TRACKS.GetTrackName(track, false). Add
		// throws if the unlock order returns the same track twice.
		for (int i = 0; i < TRACKS.GetNbTracks(); i++)
		{
			eTrack curTrack = TRACKS.GetTrackUnlockOrder(i);
			string curKey = string.Format( "TrackStats_{0:00}_{1}", i + 1, TRACKS.GetTrackName(curTrack, false ));
			TRACK_ANALYTICS_KEY.Add(curTrack, curKey);
		}

		// 21 entries, one per car that also appears in STAGE_PRICE and SPOILER_PRICE.
		CAR_ANALYTICS_KEY.Add(eCarType.car_mizuchi_srz, "VehicleStats_mizuchi");
		CAR_ANALYTICS_KEY.Add(eCarType.car_vampire_svx, "VehicleStats_vampire");
		CAR_ANALYTICS_KEY.Add(eCarType.car_tomahawk_600gt, "VehicleStats_tomahawk_600gt");
		CAR_ANALYTICS_KEY.Add(eCarType.car_rohr_turbo, "VehicleStats_rohr_turbo");
		CAR_ANALYTICS_KEY.Add(eCarType.car_stinger_gts, "VehicleStats_stinger");
		CAR_ANALYTICS_KEY.Add(eCarType.car_wada_r2, "VehicleStats_wada");
		CAR_ANALYTICS_KEY.Add(eCarType.car_tomahawk_69, "VehicleStats_tomahawk_69");
		CAR_ANALYTICS_KEY.Add(eCarType.car_hydra_gsr, "VehicleStats_hydra");
		CAR_ANALYTICS_KEY.Add(eCarType.car_vulture, "VehicleStats_vulture");
		CAR_ANALYTICS_KEY.Add(eCarType.car_tensio_gtx, "VehicleStats_tensio");
		CAR_ANALYTICS_KEY.Add(eCarType.car_intenza_gs, "VehicleStats_intenza");
		CAR_ANALYTICS_KEY.Add(eCarType.car_elixa_m12, "VehicleStats_elixa");
		CAR_ANALYTICS_KEY.Add(eCarType.car_radia_helix, "VehicleStats_radia_helix");
		CAR_ANALYTICS_KEY.Add(eCarType.car_kodora_turbo, "VehicleStats_kodora_turbo");
		CAR_ANALYTICS_KEY.Add(eCarType.car_kommando_gto, "VehicleStats_kommando_gto");
		CAR_ANALYTICS_KEY.Add(eCarType.car_kunna_zxr, "VehicleStats_kunna_zxr");
		CAR_ANALYTICS_KEY.Add(eCarType.car_avaneo_turbo, "VehicleStats_aveneo_turbo");
		CAR_ANALYTICS_KEY.Add(eCarType.car_combusta_ls, "VehicleStats_combusta_ls");
		CAR_ANALYTICS_KEY.Add(eCarType.car_macero_gt, "VehicleStats_macero_gt");
		CAR_ANALYTICS_KEY.Add(eCarType.car_oceana_lx, "VehicleStats_oceana_lx");
		CAR_ANALYTICS_KEY.Add(eCarType.car_namazu_gts, "VehicleStats_namazu_gts");

	}
	
	/// <summary>
	/// Only unlocks and never locks, so it adds the starting items on top of whatever is already
	/// stored; Reset runs LockAll first so that only these remain.
	/// </summary>
	public static void SetFreshProfile()
	{
		//Cars and wheels
		UnlockItem(eItemKeys.Car01_Default);
		UnlockItem(CAR_SPECS.GetDefaultWheel(0));
		//Tracks
		UnlockItem(eItemKeys.Track01);
		UnlockItem(eItemKeys.Track13);
		//Some coloring
		for (int i = 0; i < 21; i++)
		{
			// Casts the ints 0 to 20 straight to eCarType, so this covers the first 21 enum
			// values; window 0 and car color 0 of each become available.
			UnlockWindow((eCarType)i, 0);
			UnlockCarColor((eCarType)i, 0);
		}
		
		// Color 0 of every wheel index counted by CAR_CUSTOMIZATION.GetWheelCount.
		for (int i = 0; i < CAR_CUSTOMIZATION.GetWheelCount(); i++)
		{
			UnlockWheelColor(i, 0);
		}
		//Some spoilers
		UnlockItem(eItemKeys.Car01_Spoiler_Default);
		// Together with the Car01 call just above, this unlocks the default spoiler of Car01
		// through Car21.
		UnlockItem(eItemKeys.Car02_Spoiler_Default);
		UnlockItem(eItemKeys.Car03_Spoiler_Default);
		UnlockItem(eItemKeys.Car04_Spoiler_Default);
		UnlockItem(eItemKeys.Car05_Spoiler_Default);
		UnlockItem(eItemKeys.Car06_Spoiler_Default);
		UnlockItem(eItemKeys.Car07_Spoiler_Default);
		UnlockItem(eItemKeys.Car08_Spoiler_Default);
		UnlockItem(eItemKeys.Car09_Spoiler_Default);
		UnlockItem(eItemKeys.Car10_Spoiler_Default);
		UnlockItem(eItemKeys.Car11_Spoiler_Default);
		UnlockItem(eItemKeys.Car12_Spoiler_Default);
		UnlockItem(eItemKeys.Car13_Spoiler_Default);
		UnlockItem(eItemKeys.Car14_Spoiler_Default);
		UnlockItem(eItemKeys.Car15_Spoiler_Default);
		UnlockItem(eItemKeys.Car16_Spoiler_Default);
		UnlockItem(eItemKeys.Car17_Spoiler_Default);
		UnlockItem(eItemKeys.Car18_Spoiler_Default);
		UnlockItem(eItemKeys.Car19_Spoiler_Default);
		UnlockItem(eItemKeys.Car20_Spoiler_Default);
		UnlockItem(eItemKeys.Car21_Spoiler_Default);

		// Stage1 of each of the twelve upgrades listed here; the higher stages stay locked.
		UnlockUpgrade(eUpgrade.AirFilter, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Exhaust, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.ECU, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.EngineOil, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Clutch, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Lubricants, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Transmission, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Flywheel, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Tires, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Suspension, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.Handbrake, eUpgradeStage.Stage1);
		UnlockUpgrade(eUpgrade.WeightReduction, eUpgradeStage.Stage1);
	}
	
	/// <summary>
	/// Unlocks eItemKeys values 1 to 224 and stages 1 to 4 of upgrade values 0 to 11. Window, car
	/// color and wheel color entries are left as they are, whereas LockAll clears them too.
	/// </summary>
	public static void UnlockAll()
	{
		for (int i = 0; i < 224; i++)
		{
			// The i + 1 skips enum value 0. The cast does not check that a member exists, and
			// ToString on a value without a name returns its number, so such values still produce
			// a key.
			eItemKeys key = (eItemKeys)(i + 1);
			UnlockItem(key);
		}
		for (int i = 0; i < 12; i++)
		{
			eUpgrade upgrade = (eUpgrade)i;
			// Stage values start at 1, so stage value 0 is never written.
			for (int j = 1; j < 5; j++)
			{
				eUpgradeStage stage = (eUpgradeStage)j;
				UnlockUpgrade(upgrade, stage);
			}
		}
	}
	
	/// <summary>
	/// Clears the same item and upgrade ranges that UnlockAll sets, then every wheel color, window
	/// and car color combination, so a later check on any of these reports locked.
	/// </summary>
	public static void LockAll()
	{
		for (int i = 0; i < 224; i++)
		{
			eItemKeys key = (eItemKeys)(i + 1);
			LockItem(key);
		}
		for (int i = 0; i < 12; i++)
		{
			eUpgrade upgrade = (eUpgrade)i;
			for (int j = 1; j < 5; j++)
			{
				eUpgradeStage stage = (eUpgradeStage)j;
				LockUpgrade(upgrade, stage);
			}
		}
		
		// Every wheel index paired with every color index from WHEEL_SPECS.GetWheelColorCount,
		// e.g. 3 wheels and 4 colors clear 12 pairs.
		for (int i = 0; i < CAR_CUSTOMIZATION.GetWheelCount(); i++)
		{
			for (int j = 0; j < WHEEL_SPECS.GetWheelColorCount(); j++)
			{
				LockWheelColor(i, j);
			}
		}
		// Same 21 car values as SetFreshProfile. The window count is shared by all cars, but the
		// color count is read from each car's own Colors array, so it can differ from car to car.
		for (int i = 0; i < 21; i++)
		{
			for (int j = 0; j < WINDOW_SPECS.GetWindowColorCount(); j++)
			{
				LockWindow((eCarType)i, j);
			}
			for(int j = 0; j < CAR_SPECS.GetCarSpecs((eCarType)i).Colors.Length; j++)
			{
				LockCarColor((eCarType)i, j);
			}
		}
	
	}
	
	/// <summary>
	/// The order matters: SetFreshProfile only unlocks, so running it first would let LockAll clear
	/// the starting items again.
	/// </summary>
	public static void Reset()
	{
		LockAll();
		SetFreshProfile();
	}
	
	/// <summary>
	/// Reads both entries for the key, rebuilds the digest from the int actually stored and
	/// compares. It returns false, meaning unlocked, only when the int equals CONST.UNLOCK_VALUE
	/// and the stored digest equals the rebuilt one.
	/// </summary>
	private static bool IsLocked(string key)
	{
		string hash = PlayerPrefsExt.GetString(LOCK_HASH_PRE_STRING+key, string.Empty);
		int value = PlayerPrefsExt.GetInt(LOCK_PRE_STRING + key, 0);
		// The hashed text is the secret, the value and a literal 0 written with no separators. It
		// must stay exactly the same as the text UnlockItem hashes, or no stored unlock will pass
		// the check.
		string encryption = string.Format("{0}{1}{2}", CONST.UNLOCK_SECRET_KEY, value, 0);
		string encryptedInt = Encription.Md5Sum(encryption);
		// Both tests are needed. The digest is rebuilt from whatever int was read, so the value
		// test ties it to CONST.UNLOCK_VALUE, and a correct int still fails when its digest entry
		// is missing or different.
		if (value == CONST.UNLOCK_VALUE && hash == encryptedInt)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Deletes the entries instead of overwriting them, so afterwards IsLocked reads the GetString
	/// and GetInt defaults for this key.
	/// </summary>
	private static void LockItem(string key)//key empty, hash empty
	{
		PlayerPrefsExt.DeleteKey(LOCK_HASH_PRE_STRING+key); //Remove possible void hash
		PlayerPrefsExt.DeleteKey(LOCK_PRE_STRING + key); //Remove possible void value

	}

	/// <summary>
	/// The digest does not include the key, so every unlocked item stores the same digest string;
	/// the key only names the two entries.
	/// </summary>
	private static void UnlockItem(string key)//key = valid, hash valid
	{
		string encryption = string.Format("{0}{1}{2}", CONST.UNLOCK_SECRET_KEY, CONST.UNLOCK_VALUE, 0);
		string encryptedInt = Encription.Md5Sum(encryption);
		PlayerPrefsExt.SetString(LOCK_HASH_PRE_STRING+key, encryptedInt);
		PlayerPrefsExt.SetInt(LOCK_PRE_STRING + key, CONST.UNLOCK_VALUE);
	}
	

	/// <summary>
	/// The public overloads key on the enum member's name, so renaming an eItemKeys member means
	/// items unlocked under the old name are no longer found.
	/// </summary>
	public static bool IsLocked(eItemKeys key)
	{
		return IsLocked(key.ToString());
	}
	
	public static void LockItem(eItemKeys key)
	{
		LockItem(key.ToString());
	}
	
	public static void UnlockItem( eItemKeys key )
	{
		UnlockItem(key.ToString());
	}
	
	/// <summary>
	/// Key example: car_kodora_turbo with index 2 gives car_kodora_turbo_window_2.
	/// </summary>
	public static bool IsWindowLocked(eCarType cartype, int windowIndex)
	{
		return IsLocked(cartype.ToString() + "_window_" + windowIndex.ToString());
	}
	
	public static void LockWindow(eCarType cartype, int windowIndex)
	{
		LockItem(cartype.ToString() + "_window_" + windowIndex.ToString());
	}
	
	public static void UnlockWindow(eCarType cartype, int windowIndex)
	{
		UnlockItem(cartype.ToString() + "_window_" + windowIndex.ToString());
	}
	
	/// <summary>
	/// Key example: car_wada_r2 with color 1 gives car_wada_r2_carcolor_1. The _carcolor_ marker
	/// keeps these keys apart from window keys that use the same car and index.
	/// </summary>
	public static bool IsCarColorLocked(eCarType cartype, int colorIndex)
	{
		return IsLocked(cartype.ToString() + "_carcolor_" + colorIndex.ToString());
	}
	
	public static void LockCarColor(eCarType cartype ,int colorIndex)
	{
		LockItem(cartype.ToString() + "_carcolor_" + colorIndex.ToString());
	}
	
	public static void UnlockCarColor( eCarType cartype, int colorIndex )
	{
		UnlockItem(cartype.ToString() + "_carcolor_" + colorIndex.ToString());
	}
	
	/// <summary>
	/// Indexes are not padded, so wheel 3 with color 0 gives wheel_3_wheelcolor_0.
	/// </summary>
	public static bool IsWheelColorLocked(int wheelIndex, int wheelColorIndex)
	{
		return IsLocked("wheel_" + wheelIndex.ToString() + "_wheelcolor_" + wheelColorIndex.ToString());
	}
	
	public static void LockWheelColor(int wheelIndex, int wheelColorIndex)
	{
		LockItem("wheel_" + wheelIndex.ToString() + "_wheelcolor_" + wheelColorIndex.ToString());
	}
	
	public static void UnlockWheelColor(int wheelIndex, int wheelColorIndex)
	{
		UnlockItem("wheel_" + wheelIndex.ToString() + "_wheelcolor_" + wheelColorIndex.ToString());
	}

	/// <summary>
	/// Key example: Tires with Stage1 gives Tires_Stage1, the same form SetFreshProfile and
	/// UnlockAll write.
	/// </summary>
	public static bool IsLocked(eUpgrade upgrade, eUpgradeStage stage)
	{
		return IsLocked(upgrade.ToString() + "_" + stage.ToString());
	}
	
	public static void LockUpgrade(eUpgrade upgrade, eUpgradeStage stage)
	{
		LockItem(upgrade.ToString() + "_" + stage.ToString());
	}
	
	public static void UnlockUpgrade(eUpgrade upgrade, eUpgradeStage stage)
	{
		UnlockItem(upgrade.ToString() + "_" + stage.ToString());
	}


}
