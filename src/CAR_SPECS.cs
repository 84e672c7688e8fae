/*
 * Static catalogue and factory for the game's cars. Parallel arrays indexed by (int)eCarType hold
 * each car's asset ID, save name, max stats and engine and paint specs. arCarOrder gives the
 * unlock order that index-based methods such as GetCarIndex, IsCarLocked and GetDefaultWheel work
 * in. Name helpers turn a car and body-kit stage into Resources paths by formatting the asset ID
 * into two-digit templates, resolving car_current and stage_current from CONST first. initCarStats
 * maps 0..1 stats onto the driving values kept in CONST. The Create*Prefab methods build a
 * rigidbody root, attach a controller and hand it to CreateCarPrefab, which runs the Setup* steps
 * in a fixed order; CreateShowRoomCar builds a lighter display car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds no instance state: every member is static, so the shared mutable data is the public static
/// fields, the two preload slots and the CONST values the methods write.
/// </summary>
public class CAR_SPECS {

    /// <summary>
    /// Two-digit templates: string.Format with "{0:00}" pads the asset ID, so ID 4 becomes
    /// "Lights_car04" and ID 11 "Lights_car11". GetVolumetricConeLightName puts a device-dependent
    /// folder in front of it.
    /// </summary>
    const string c_VolumetricConeLightName = "Lights_car{0:00}";
    /// <summary>
    /// Shadow texture template; GetShadowName places it inside the shadow quality folder under
    /// Textures/Cars/, e.g. car04_shadow for ID 4.
    /// </summary>
    const string c_ShadowName = "car{0:00}_shadow";
    /// <summary>
    /// Camera prefab template; GetCarCameraName loads it from Prefabs/InGame/Carcameras/, e.g.
    /// camera_car04.
    /// </summary>
    const string c_CameraName = "camera_car{0:00}";

    /// <summary>
    /// Resources folder that SetupParticles puts in front of the quality-chosen particle prefab
    /// names; the sparks prefab path further down is written out in full instead.
    /// </summary>
    public const string c_szParticlePathRoot = "Prefabs/InGame/Particles/";

    /// <summary>
    /// Asset ID per car, indexed by (int)eCarType, so its order follows the enum and the other
    /// per-car arrays rather than the ID numbers. Example: enum value 1 reads 4, which formats to
    /// car04 in prefab, shadow, camera and light names. GetCarID does not resolve car_current
    /// itself; the name helpers resolve it before calling.
    /// </summary>
    static int[] arCarIDs = new int[] { 1, 4, 6, 8, 2, 5, 7, 9, 3, 11, 10, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21 };

    /// <summary>
    /// Dyno spec per car, keyed by enum value rather than array position and built from an integer
    /// each. GetCarNameByIndex and GetCarDynoSpec read it; a key with no entry, such as
    /// car_current, makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    static Dictionary<eCarType, sDynoSpec> carDynoSpecs =
        new Dictionary<eCarType, sDynoSpec>() { 
		 {eCarType.car_mizuchi_srz, new sDynoSpec(1)},
         {eCarType.car_vampire_svx, new sDynoSpec(2)},
         {eCarType.car_tomahawk_600gt, new sDynoSpec(3)},
         {eCarType.car_rohr_turbo, new sDynoSpec(4)},
         {eCarType.car_stinger_gts, new sDynoSpec(5)},
         {eCarType.car_wada_r2, new sDynoSpec(6)},
         {eCarType.car_tomahawk_69, new sDynoSpec(7)},
         {eCarType.car_hydra_gsr, new sDynoSpec(8)},
         {eCarType.car_vulture, new sDynoSpec(9)},
         {eCarType.car_tensio_gtx, new sDynoSpec(10)},
         {eCarType.car_intenza_gs, new sDynoSpec(11)},
         {eCarType.car_elixa_m12, new sDynoSpec(12)},
         {eCarType.car_radia_helix, new sDynoSpec(13)},
         {eCarType.car_kodora_turbo, new sDynoSpec(14)},
         {eCarType.car_kommando_gto, new sDynoSpec(15)},
         {eCarType.car_kunna_zxr, new sDynoSpec(16)},
         {eCarType.car_avaneo_turbo, new sDynoSpec(17)},
         {eCarType.car_combusta_ls, new sDynoSpec(18)},
         {eCarType.car_macero_gt, new sDynoSpec(19)},
         {eCarType.car_oceana_lx, new sDynoSpec(20)},
         {eCarType.car_namazu_gts, new sDynoSpec(21)}
        };

    /// <summary>
    /// Names given to the roots built by CreatePlayerCarPrefab, CreateAICarPrefab and
    /// CreateRemoteCarPrefab respectively.
    /// </summary>
    public static string CARNAME_PLAYER = "Car_Player";
    public static string CARNAME_AI = "Car_AI";
    public static string CARNAME_REMOTE = "RemoteCar";

    /// <summary>
    /// Child names of the bumper pivot nodes; in SetupGraphics indexes 0 and 1 become the front
    /// bumper's left and right nodes, and 2 and 3 the rear bumper's.
    /// </summary>
    static string[] arBumperNodeNames = new string[] {
        "bumper_FL",
        "bumper_FR",
        "bumper_RL",
        "bumper_RR"
    };

    /// <summary>
    /// Index 0 is the front and 1 the rear bumper mesh; both CreateShowRoomCar and SetupGraphics
    /// give them the body material, and the dynamic-bumper path moves them under their bumper
    /// holders.
    /// </summary>
    static string[] arBumperNames = new string[] {
         "front_bumper_mesh",
         "rear_bumper_mesh"
    };

    /// <summary>
    /// Wheel mesh names indexed by (int)eCarWheel; GetWheelColliderName appends "_collision",
    /// SetupSkidmarks and SetupMainMenuParticles walk indexes 0 to 3, and the main-menu smoke sits
    /// between indexes 2 and 3, the two rear meshes.
    /// </summary>
    static string[] arWheelNames = new string[] {
        "wheel_FL_mesh",
        "wheel_FR_mesh",
        "wheel_RL_mesh",
        "wheel_RR_mesh"
    };

    /// <summary>
    /// Locator names indexed by (int)eSkidmark; SetupSkidmarks creates one empty object per entry
    /// and places entry s at the wheel mesh with the same index s.
    /// </summary>
    static string[] arSkidmarkNames = new string[] {
        "skidMarkLocatorFrontRight",
        "skidMarkLocatorFrontLeft",
        "skidMarkLocatorBackRight",
        "skidMarkLocatorBackLeft"
    };

    /// <summary>
    /// Names of the cars to use in saving, indexed by eCarType.
    /// </summary>
    static string[] arSaveCarNames = new string[] {
        "mizuchi",          // car_mizuchi_srz
        "rohr",             // car_rohr_turbo
        "wada",             // car_wada_r2
        "hydra",            // car_hydra_gsr
        "vampire",          // car_vampire_svx
        "stinger",          // car_stinger_gts
        "tomahawk69",       // car_tomahawk_69
        "vulture",          // car_vulture
        "tomahawk600gt",    // car_tomahawk_600gt
        "intenzia",         // car_intenza_gs
        "tensiogtx",        // car_tensio_gtx
        "elixam12",         // car_elixa_m12
        "radia_helix",      // car_radia_helix
        "kodora_turbo",     // car_kodora_turbo
        "kommando_gto",     // car_kommando_gto
        "kunna_zxr",        // car_kunna_zxr
        "avaneo_turbo",     // car_avaneo_turbo
        "combusta_ls",      // car_combusta_ls
        "macero_gt",        // car_macero_gt 
        "oceana_lx",        // car_oceana_lx
        "namazu_gts",       // car_namazu_gts
    };

    /// <summary>
    /// Body prefab templates indexed by (int)eCarStage; GetPrefabName formats the asset ID in, so
    /// ID 4 at index 2 gives "car04_stg02", loaded from Prefabs/InGame/Cars/. The same string plus
    /// "_alpha" or "_mask" names the blend and colour-mask textures.
    /// </summary>
    static string[] arCarPrefabStageNames = new string[] {
        "car{0:00}_default",
        "car{0:00}_stg01",
        "car{0:00}_stg02",
        "car{0:00}_stg03"
    };

    /// <summary>
    /// Spoiler prefab templates per stage, loaded from Prefabs/Spoilers/ by CreateShowRoomCar only
    /// when costume.spoiler is above 0.
    /// </summary>
    static string[] arCarPrefabSpoilerNames = new string[] {
        "car{0:00}_spoiler_default",
        "car{0:00}_spoiler_stg01",
        "car{0:00}_spoiler_stg02",
        "car{0:00}_spoiler_stg03"
    };

    /// <summary>
    /// Spoiler texture names per stage; note the stage comes before "_spoiler" here, the reverse of
    /// the prefab names above. GetSpoilersTextureName formats them.
    /// </summary>
    static string[] arCarPrefabSpoilerTextureNames = new string[] {
        "car{0:00}_default_spoiler",
        "car{0:00}_stg01_spoiler",
        "car{0:00}_stg02_spoiler",
        "car{0:00}_stg03_spoiler"
    };

    /// <summary>
    /// Flattened table of 21 cars by 4 stages, read at (int)car * 4 + (int)stage by
    /// IsCarColorChangeable. The only false entry is position 52, i.e. enum value 13 with stage
    /// value 0 (13 * 4 + 0 = 52). Adding a car or stage means keeping this row-major layout and its
    /// length in step with the enum.
    /// </summary>
    static bool[] arStageCanChangeColor = new bool[] {
        true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		false, /* car{0:00}_default not changeable*/
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
		true, /* car{0:00}_default */
		true, /* car{0:00}_stg01 */
		true, /* car{0:00}_stg02 */
		true, /* car{0:00}_stg03 */
    };

    /// <summary>
    /// Unlock order: position i holds the car at unlock index i. GetCarUnlockOrder, GetCarIndex,
    /// IsCarLocked, UnlockCar and GetDefaultWheel all work with this index, not the enum value, and
    /// the saved CONST.KEY_CAR_INDEX is an index into it. Each of the 21 cars appears once, which
    /// GetCarIndex and IsIAPBundleCar rely on.
    /// </summary>
    public static eCarType[] arCarOrder = new eCarType[] {
        eCarType.car_kodora_turbo, 
        eCarType.car_intenza_gs,
        eCarType.car_mizuchi_srz,
        eCarType.car_radia_helix,
        eCarType.car_tomahawk_600gt,
        eCarType.car_wada_r2,
        eCarType.car_rohr_turbo, 
        eCarType.car_elixa_m12,
        eCarType.car_stinger_gts,
        eCarType.car_oceana_lx,
        eCarType.car_kommando_gto, 
        eCarType.car_tensio_gtx, 
        eCarType.car_hydra_gsr,
        eCarType.car_avaneo_turbo,
        eCarType.car_combusta_ls,
        eCarType.car_tomahawk_69,
        eCarType.car_namazu_gts,
        eCarType.car_vampire_svx,
        eCarType.car_macero_gt,
        eCarType.car_kunna_zxr, 
        eCarType.car_vulture
    };

	public static float WHEEL_GRIP_LOW_SPEED_MULT = 2f;
	public static float WHEEL_GRIP_NORMAL_MULT = 1.0f;
	public static float WHEEL_GRIP_DRIFT_MULT = 0.1f;

	/// <summary>
	/// Bounds for initCarStats' linear blend value = (1 - stat) * MIN + stat * MAX.
	/// MIN_ACCELERATION is larger than MAX_ACCELERATION, so a higher acceleration stat yields a
	/// smaller CONST.ACCELERATION: stat 0.5 gives 0.5 * 0.3 + 0.5 * 0.23 = 0.265. The RecordingAI
	/// branch overwrites MAX_ACCELERATION at run time.
	/// </summary>
	public static float MIN_ACCELERATION = 0.3f;
    public static float MAX_ACCELERATION = 0.23f; 
    /// <summary>
    /// Top speed rises with the stat: 0 gives 25000, 0.5 gives 30000, 1 gives 35000; the super-car
    /// cheat uses twice MAX_TOPSPEED, 70000.
    /// </summary>
    public static float MIN_TOPSPEED = 25000f;
    public static float MAX_TOPSPEED = 35000f;
    /// <summary>
    /// Handling also runs high to low: CONST.WHEEL_GRIP goes from 0.9 at stat 0 to 0.5 at stat 1,
    /// so stat 0.5 gives 0.7.
    /// </summary>
    public static float MIN_HANDLING  = 0.9f;
    public static float MAX_HANDLING = 0.5f;
    /// <summary>
    /// Turning speed from the same handling stat rises from 0.05 to 0.1; stat 0.5 gives 0.075.
    /// </summary>
    public static float MIN_HANDLING_TS = 0.05f;
    public static float MAX_HANDLING_TS = 0.1f;
    /// <summary>
    /// Hand-brake bounds; initCarStats blends them with the MaxAcceleration stat, so acceleration
    /// 0.5 gives 0.5 * 0.2 + 0.5 * 0.6 = 0.4.
    /// </summary>
    public static float MIN_BRAKE = 0.2f;
    public static float MAX_BRAKE = 0.6f;

    /// <summary>
    /// Maximum stat values for cars across all upgrades, indexed by eCarType.
    /// </summary>
    public readonly static CarStats[] arCarMaxStats = new CarStats[] { 
        new CarStats(0.51f, 0.55f, 0.65f, 0.71f),   // car_mizuchi_srz
        new CarStats(0.59f, 0.72f, 0.84f, 0.74f),   // car_rohr_turbo
        new CarStats(0.58f, 0.64f, 0.88f, 0.71f),   // car_wada_r2
        new CarStats(0.81f, 0.82f, 0.75f, 0.63f),   // car_hydra_gsr
        new CarStats(0.76f, 0.88f, 0.95f, 0.84f),   // car_vampire_svx
        new CarStats(0.79f, 0.75f, 0.74f, 0.62f),   // car_stinger_gts
        new CarStats(0.89f, 0.95f, 0.7f, 0.58f),
        new CarStats(0.95f, 0.93f, 0.59f, 0.88f),
        new CarStats(0.61f, 0.66f, 0.81f, 0.82f),
        new CarStats(0.46f, 0.55f, 0.6f, 0.48f),
        new CarStats(0.85f, 0.73f, 0.89f, 0.8f),
        new CarStats(0.66f, 0.72f, 0.66f, 0.72f),
        new CarStats(0.5f, 0.56f, 0.84f, 0.74f),
        new CarStats(0.48f, 0.42f, 0.4f, 0.45f),
        new CarStats(0.85f, 0.75f, 0.7f, 0.65f),
        new CarStats(0.9f, 1.0f, 0.95f, 0.8f),
        new CarStats(0.8f, 0.85f, 0.75f, 0.75f),
        new CarStats(0.85f, 0.85f, 0.8f, 0.7f),
        new CarStats(0.95f, 1.0f, 0.85f, 0.8f),
        new CarStats(0.65f, 0.8f, 0.7f, 0.75f),
        new CarStats(0.9f, 0.9f, 0.8f, 0.85f)
    };

    /// <summary>
    /// Engine, gearing and paint specs for each car, indexed by eCarType.
    /// </summary>
    public readonly static sCarSpec[] arCarSpecs = new sCarSpec[] {
	
		new sCarSpec(
		eCarSoundType.V6TwinTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f, 
			new float[] { 0.0f, 0.50f, 0.65f, 0.85f },  //Gear Ratio
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f }, //Shift Speeds
			new float[] { 1.35f, 1.18f, 1.05f, 0.90f }, //rpm shifts
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f }, //Maximum Torques
            new Color[] { 
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
            }
		), //car_mizuchi_srz
		new sCarSpec(
			eCarSoundType.EuroSport,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.30f, 0.50f, 0.70f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.35f, 1.2f, 1.15f, 0.9f },
			new float[] { 1.0f, 1.0f, 1.0f, 1.0f },
            new Color[] { 
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_rohr_turbo
        new sCarSpec(
			eCarSoundType.V6TwinTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.55f, 0.70f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.18f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f },
            new Color[] { 
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_wada_r2
		new sCarSpec(
			eCarSoundType.V6TwinTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.8f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.15f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.1f, 1.3f, 1.4f },
            new Color[] { 
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F),    // Silver, 25
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F)    // Gun Metal Grey, 22
                }
		), //car_hydra_gsr
		new sCarSpec(
			eCarSoundType.V12Supercar,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.35f, 1.18f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f },
            new Color[] { 
                new Color(0.65f, 0.65f, 0.65f, 1.0F),   // Silver, 25
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F)      // Middle Grey, 24
                }
		), //car_vampire_svx
		new sCarSpec(
			eCarSoundType.V12Supercar,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.55f, 0.70f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.18f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f },
            new Color[] { 
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_stinger_gts
		new sCarSpec(
			eCarSoundType.V8Muscle,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.75f }, 
			new float[] { 0.83f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.2f, 1.12f, 0.9f },
            new float[] { 1.05f, 1.2f, 1.35f, 1.9f }, 
            new Color[] { 
                new Color(0.2F, 0.62F, 0.08F, 1.0F),    // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_tomahawk_69
		new sCarSpec(
			eCarSoundType.V8Muscle,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.30f, 0.45f, 0.55f }, 
			new float[] { 0.83f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.2f, 1.12f, 0.9f },
            new float[] { 1.05f, 1.2f, 1.35f, 1.9f },
            new Color[] { 
                new Color(0.32f, 0.45f, 0.32f, 1.0f),    // Green
                new Color(0.22f, 0.29f, 0.38f, 1.0f),    // Gray-ish Blue-ish
                new Color(0.12f, 0.09f, 0.18f, 1.0f),    // Dark depress blue
                new Color(0.28f, 0.05f, 0.05f, 1.0f),    // Depressed dark red
                new Color(0.43f, 0.22f, 0.39f, 1.0f),    // Purple
                new Color(0.43f, 0.32f, 0.08f, 1.0f),    // Gold
                new Color(0.29f, 0.22f, 0.14f, 1.0f),    // Bronze
                new Color(0.05f, 0.05f, 0.05f, 1.0f),    // Black
                new Color(0.47f, 0.47f, 0.47f, 1.0f)     // Silver 
                }
		), //car_vulture
        new sCarSpec(
			eCarSoundType.V8Muscle,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.75f }, 
			new float[] { 0.83f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.2f, 1.15f, 0.9f },
            new float[] { 1.05f, 1.2f, 1.35f, 1.9f },
            new Color[] { 
                new Color(0.2F, 0.16F, 0.52F, 1.0F),    // Deep Violet, 28
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_tomahawk_600gt
		new sCarSpec(
			eCarSoundType.FourCylTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.5f, 0.75f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f }, 
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.3f, 1.5f }, //max Torque
            new Color[] {
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_intenza_gs
		new sCarSpec(
			eCarSoundType.FourCylTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.3f, 1.5f },
            new Color[] { 
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_tensio_gtx
		new sCarSpec(
			eCarSoundType.EuroSport,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.80f }, 
			new float[] { 0.75f, 0.85f, 0.93f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.35f, 1.5f },
            new Color[] { 
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_elixa_m12
		new sCarSpec(
			eCarSoundType.FourCylTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.3f, 1.5f },
            new Color[] { 
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F),    // Silver, 25
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F)    // Gun Metal Grey, 22
                }
		), //car_radia_helix
		new sCarSpec(
			eCarSoundType.FourCylTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.3f, 1.5f },
            new Color[] { 
                new Color(0.65f, 0.65f, 0.65f, 1.0F),   // Silver, 25
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F)       // Middle Grey, 24
                }
		), //car_kodora_turbo
        new sCarSpec(
			eCarSoundType.V8Muscle,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.75f }, 
			new float[] { 0.83f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.2f, 1.15f, 0.9f },
            new float[] { 1.05f, 1.2f, 1.35f, 1.9f },
            new Color[] { 
                new Color(0.2F, 0.16F, 0.52F, 1.0F),    // Deep Violet, 28
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_kommando_gto
		new sCarSpec(
			eCarSoundType.V12Supercar,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.35f, 1.18f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f },
            new Color[] { 
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_kunna_zxr
		new sCarSpec(
			eCarSoundType.V6TwinTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.8f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.15f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.1f, 1.3f, 1.4f },
            new Color[] { 
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_avaneo_turbo
		new sCarSpec(
			eCarSoundType.FourCylTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.3f, 1.5f },
            new Color[] { 
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_combusta_ls
		new sCarSpec(
			eCarSoundType.V12Supercar,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.65f, 0.85f },
			new float[] { 0.75f, 0.85f, 0.90f, 1.0f },
			new float[] { 1.35f, 1.18f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.16f, 1.4f, 1.6f },
            new Color[] { 
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_macero_gt
		new sCarSpec(
			eCarSoundType.EuroSport,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.80f }, 
			new float[] { 0.75f, 0.85f, 0.93f, 1.0f },
			new float[] { 1.4f, 1.2f, 1.07f, 0.9f },
            new float[] { 1.0f, 1.15f, 1.35f, 1.5f },
            new Color[] { 
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		), //car_oceana_lx
		new sCarSpec(
			eCarSoundType.V6TwinTurbo,
			eWheelDrive.wheeldrive_rear,
			0.0f,
			new float[] { 0.00f, 0.50f, 0.75f, 0.85f },
			new float[] { 0.8f, 0.85f, 0.9f, 1.0f },
			new float[] { 1.35f, 1.15f, 1.05f, 0.9f },
            new float[] { 1.0f, 1.1f, 1.3f, 1.4f },
            new Color[] { 
                new Color(0.0F, 0.27F, 0.5F, 1.0F),     // Dark Blue, 14
                new Color(0.03F, 0.17F, 0.36F, 1.0F),   // Navy, 15
                new Color(0.55F, 0.34F, 0.72F, 1.0F),   // Bright Purple, 16
                new Color(0.4F, 0.16F, 0.70F, 1.0F),    // Strong Purple, 17
                new Color(0.21F, 0.09F, 0.38F, 1.0F),   // Deep Purple, 18
                new Color(0.8F, 0.27F, 0.66F, 1.0F),    // Bright Magenta, 19
                new Color(0.71F, 0.09F, 0.55F, 1.0F),   // Dark Magenta, 20
                new Color(0.6F, 0.03F, 0.03F, 1.0F),    // Red Wine Red, 1
                new Color(0.45F, 0.03F, 0.03F, 1.0F),   // Dark Red, 2
                new Color(0.94F, 0.36F, 0.09F, 1.0F),   // Orange Red, 3
                new Color(0.55F, 0.17F, 0.0F, 1.0F),    // Burnt Orange, 4
                new Color(0.92F, 0.53F, 0.04F, 1.0F),   // Orange, 5
                new Color(0.75F, 0.64F, 0.0F, 1.0F),    // Dark Yellow, 6
                new Color(0.4F, 0.59F, 0.0F, 1.0F),     // Yellow-Green, 7
                new Color(0.11F, 0.59F, 0.08F, 1.0F),   // Bright Green, 8
                new Color(0.07F, 0.38F, 0.07F, 1.0F),   // Deep Green, 9
                new Color(0.04F, 0.19F, 0.04F, 1.0F),   // Hunter Green, 10
                new Color(0.0F, 0.51F, 0.47F, 1.0F),    // Teal, 11
                new Color(0.1F, 0.52F, 0.63F, 1.0F),    // Dark Cyan, 12
                new Color(0.0F, 0.45F, 0.71F, 1.0F),    // Strong Blue, 13
                new Color(0.06F, 0.06F, 0.06F, 1.0F),   // Jet Black, 21
                new Color(0.15F, 0.15F, 0.15F, 1.0F),   // Gun Metal Grey, 22
                new Color(0.25F, 0.25F, 0.25F, 1.0F),   // Gun Smoke Grey, 23
                new Color(0.5F, 0.5F, 0.5F, 1.0F),      // Middle Grey, 24
                new Color(0.65f, 0.65f, 0.65f, 1.0F)    // Silver, 25
                }
		) //car_namazu_gts
    };

    /// <summary>
    /// Preload slots for the car-select screen: each holds at most one hidden showroom car built by
    /// PreloadNextCar or PreloadPrevCar, and a new preload destroys the old one first.
    /// </summary>
    static GameObject nextCar = null;
    static GameObject prevCar = null;

    /// <summary>
    /// Maps an enum value to its asset ID through arCarIDs; car_current is not resolved here, so
    /// callers that accept it swap in CONST.CAR_TYPE first.
    /// </summary>
    public static int GetCarID(eCarType carType) {
        return arCarIDs[(int)carType];
    }


    public static string GetWheelName(eCarWheel wheel) { return arWheelNames[(int)wheel]; }
    /// <summary>
    /// Collider child names are the mesh name plus "_collision", e.g. wheel_FL_mesh_collision for
    /// index 0.
    /// </summary>
    public static string GetWheelColliderName(eCarWheel wheel) { return GetWheelName(wheel) + "_collision"; }
    public static string GetSkidmarkName(eSkidmark skidmark) { return arSkidmarkNames[(int)skidmark]; }
    

    /// <summary>
    /// Reads Name from the carDynoSpecs entry, so it needs a concrete car; car_current or any value
    /// without an entry throws KeyNotFoundException.
    /// </summary>
    public static string GetCarNameByIndex(eCarType car) {
        return carDynoSpecs[car].Name;
    }
    /// <summary>
    /// Indexes arSaveCarNames by enum value without resolving car_current, so pass a concrete car.
    /// </summary>
    public static string GetSaveCarName(eCarType car) { return arSaveCarNames[(int)car]; }

    /// <summary>
    /// Resolves car_current from CONST.CAR_TYPE, then picks the low-end light folder on
    /// AndroidSlowDevice; ID 4 gives Prefabs/InGame/Carlights_low/Lights_car04 there and
    /// Prefabs/InGame/Carlights/Lights_car04 elsewhere.
    /// </summary>
    public static string GetVolumetricConeLightName(eCarType car = eCarType.car_current) {
        eCarType carType = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
        if (CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice) {
            return "Prefabs/InGame/Carlights_low/" + string.Format(c_VolumetricConeLightName, GetCarID(carType));            
        }
        else {
            return "Prefabs/InGame/Carlights/" + string.Format(c_VolumetricConeLightName, GetCarID(carType));
        }
    }

    /// <summary>
    /// Path under Textures/Cars/ inside the shadow folder QUALITY_SPECS picks with the showroom
    /// flag false, ending in e.g. car04_shadow; SetupShadow loads it as a Texture2D.
    /// </summary>
    public static string GetShadowName(eCarType car = eCarType.car_current) {
        eCarType carType = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
        return "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.shadow, false) + "/" + string.Format(c_ShadowName, GetCarID(carType));
    }


    /// <summary>
    /// Resolves car_current, then builds e.g. Prefabs/InGame/Carcameras/camera_car04 for ID 4.
    /// </summary>
    public static string GetCarCameraName(eCarType carType = eCarType.car_current) {
        eCarType uType = (carType == eCarType.car_current) ? CONST.CAR_TYPE : carType;
        return "Prefabs/InGame/Carcameras/" + string.Format(c_CameraName, GetCarID(uType));
    }

	/// <summary>
	/// Like the spoiler helpers, stage_current resolves to CONST.CAR_STAGE.
	/// </summary>
	public static string GetPrefabName(eCarType carType, eCarStage stage) {
		// Both placeholders are swapped for the CONST selections first, because the arrays below
		// are indexed by the resolved enum values.
		eCarType uType = (carType == eCarType.car_current) ? CONST.CAR_TYPE : carType;
		eCarStage uStage = (stage == eCarStage.stage_current) ? CONST.CAR_STAGE : stage;
		// Only the stage picks the template and only the car's asset ID is formatted in, so every
		// car shares the same four stage suffixes.
		return string.Format(arCarPrefabStageNames[(int)uStage], GetCarID(uType));
	}

    /// <summary>
    /// Same resolution as GetPrefabName, but both arguments default to the current selections, so a
    /// call with no arguments names the selected car's spoiler for its selected stage.
    /// </summary>
    public static string GetSpoilerPrefabName(eCarType car = eCarType.car_current, eCarStage stage = eCarStage.stage_current) {
        eCarType carType = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
        eCarStage carStage = (stage == eCarStage.stage_current) ? CONST.CAR_STAGE : stage;
        return string.Format(arCarPrefabSpoilerNames[(int)carStage], GetCarID(carType));
    }

    /// <summary>
    /// Unlike GetSpoilerPrefabName, both arguments are required, though placeholders are still
    /// resolved; ID 4 at stage index 1 gives car04_stg01_spoiler.
    /// </summary>
    public static string GetSpoilersTextureName(eCarType car, eCarStage stage) {
        eCarType carType = (car == eCarType.car_current) ? CONST.CAR_TYPE : car;
        eCarStage carStage = (stage == eCarStage.stage_current) ? CONST.CAR_STAGE : stage;
        return string.Format(arCarPrefabSpoilerTextureNames[(int)carStage], GetCarID(carType));
    }

    /// <summary>
    /// Reads the flattened 21 x 4 table at car * 4 + stage without resolving car_current or
    /// stage_current, so both must be concrete. Example: enum value 13 with stage value 0 reads
    /// entry 52, the single false.
    /// </summary>
    public static bool IsCarColorChangeable(eCarType car, eCarStage stage) {
        return arStageCanChangeColor[(int)car * 4 + (int)stage];
    }

    /// <summary>
    /// Wheel items from Wheel19 through Wheel22 inclusive report false; the range test relies on
    /// those keys being contiguous in eItemKeys, so inserting keys between them changes the result.
    /// </summary>
    public static bool IsWheelColorChangeable(eItemKeys wheelItem) {
        return !((wheelItem >= eItemKeys.Wheel19) && (wheelItem <= eItemKeys.Wheel22));
    }

    /// <summary>
    /// Converts an unlock index into a car; indexes outside 0..20 throw IndexOutOfRangeException.
    /// </summary>
    public static eCarType GetCarUnlockOrder(int index) {
        return arCarOrder[index];
    }

    /// <summary>
    /// Saved unlock index of the selected car; 0, the first car in arCarOrder, when nothing is
    /// saved.
    /// </summary>
    public static int GetCurrentCarIndex() {
        return PlayerPrefsExt.GetInt(CONST.KEY_CAR_INDEX, 0);
    }

    /// <summary>
    /// Linear search over the 21 unlock slots. A car that is absent, such as car_current, also
    /// returns 0, the same as the first car in the order, so callers cannot tell the two apart from
    /// the result.
    /// </summary>
    public static int GetCarIndex(eCarType car) {
        for (int i = 0; i < 21; i++) {
            if (car == arCarOrder[i]) {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Stores the unlock index, not the enum value; GetCurrentCar converts it back through
    /// arCarOrder.
    /// </summary>
    public static void SetCurrentCarIndex(int index) {
        PlayerPrefsExt.SetInt(CONST.KEY_CAR_INDEX, index);
    }

    /// <summary>
    /// Combines the saved index with the unlock order, e.g. a saved 2 yields car_mizuchi_srz
    /// (arCarOrder[2]).
    /// </summary>
    public static eCarType GetCurrentCar() {
        return GetCarUnlockOrder(GetCurrentCarIndex());
    }

    /// <summary>
    /// Same dictionary lookup as GetCarNameByIndex, returning the whole spec; car_current throws
    /// KeyNotFoundException.
    /// </summary>
    public static sDynoSpec GetCarDynoSpec(eCarType type) {
        return carDynoSpecs[type];
    }

    /// <summary>
    /// Matches the 21 entries of arCarOrder and of the per-car arrays.
    /// </summary>
    public static int GetProgressTotal() {
        return 21; //17 + 3 IAP cars (once out)  + 1 more free car
    }

    /// <summary>
    /// Compares the car at the given unlock index with those at indexes 11 and 12; since each car
    /// appears once in arCarOrder, this is true exactly for index 11 (car_tensio_gtx) and index 12
    /// (car_hydra_gsr). A warning is logged on every call, and an index outside 0..20 throws.
    /// </summary>
    public static bool IsIAPBundleCar(int index) {
        Debug.LogWarning("Is this used???");
        if (GetCarUnlockOrder(index) == GetCarUnlockOrder(11) || GetCarUnlockOrder(index) == GetCarUnlockOrder(12))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the max stats of a car.
    /// </summary>
    /// <param name="car">The id of the car, cast from the enum</param>
    /// <returns>The stats for the car.</returns>
    public static CarStats GetCarMaxStats(eCarType car) {
        // car_current is not resolved; pass a concrete car. The tutorial branches of initCarStats
        // read car_combusta_ls's row through here.
        return arCarMaxStats[(int)car];
    }

    /// <summary>
    /// Sets baseline drive-train numbers in CONST; initCarStats later overwrites WHEEL_GRIP and
    /// TURN_SPEED, so calling this after initCarStats would put them back to 0.32 and 0.12.
    /// </summary>
    public static void initCarProperty() {
        CONST.TURN_SPEED = 0.12f;
        CONST.WHEEL_GRIP = 0.32f;
        CONST.DRIVE_RATIO = 4f;
        CONST.MAX_TORQUE = 160;
        CONST.TORQUE_MULTI_1 = 2.0f;
        CONST.TORQUE_MULTI_2 = 1.0f;
        CONST.TORQUE_ADD_1 = 2.0f;
        CONST.SHIFT_DOWN_RPM = 2500;
        CONST.SHIFT_UP_RPM = 5500;
    }

    /// <summary>
    /// Turns a car's 0..1 stats into the driving values in CONST, choosing among four sources: the
    /// RecordingAI debug mode, the tutorial, the passed car stats and the super-car cheat. Each
    /// non-cheat branch uses value = (1 - stat) * MIN + stat * MAX, so stat 0 gives the MIN bound
    /// and stat 1 the MAX bound.
    /// </summary>
    public static void initCarStats(CarStats stats) {
        // Out-of-range stats are reported and all four are clamped to 0..1 before the blends run,
        // so an acceleration of 1.2 becomes 1.0 and a brake of -0.1 becomes 0.
        if (stats.MaxAcceleration > 1.0f ||
            stats.MaxBrake > 1.0f ||
            stats.MaxHandling > 1.0f ||
            stats.MaxTopSpeed > 1.0f ||
            stats.MaxAcceleration < 0.0f ||
            stats.MaxBrake < 0.0f ||
            stats.MaxHandling < 0.0f ||
            stats.MaxTopSpeed < 0.0f) {
            Debug.LogError("Car has attributes > 1.0 or attributes < 0.0, something must be wrong with car stats or upgrades!");
            stats.MaxAcceleration = Mathf.Clamp01(stats.MaxAcceleration);
            stats.MaxTopSpeed = Mathf.Clamp01(stats.MaxTopSpeed);
            stats.MaxHandling = Mathf.Clamp01(stats.MaxHandling);
            stats.MaxBrake = Mathf.Clamp01(stats.MaxBrake);
        }
        // RecordingAI is tested before the super-car cheat, so with both set the cheat values are
        // never applied.
        if(CHEATS.s_debugMode == eDebugMode.RecordingAI) {
            // In this debug mode the tutorial is detected from the loaded level's name (any name
            // containing "tutorial", case-insensitively), whereas the normal path asks GameManager
            // for the play mode.
            if (Application.loadedLevelName.ToLower().Contains("tutorial")) {
                // The tutorial drives with car_combusta_ls's max stats, whatever stats were passed
                // in.
                CarStats combustaMaxStats = GetCarMaxStats(eCarType.car_combusta_ls);

                CONST.ACCELERATION = (1.0f - combustaMaxStats.MaxAcceleration) * MIN_ACCELERATION + combustaMaxStats.MaxAcceleration * MAX_ACCELERATION;
                CONST.TOP_SPEED = (1.0f - combustaMaxStats.MaxTopSpeed) * MIN_TOPSPEED + combustaMaxStats.MaxTopSpeed * MAX_TOPSPEED;
                CONST.WHEEL_GRIP = (1.0f - combustaMaxStats.MaxHandling) * MIN_HANDLING + combustaMaxStats.MaxHandling * MAX_HANDLING;
                CONST.TURN_SPEED = (1.0f - combustaMaxStats.MaxHandling) * MIN_HANDLING_TS + combustaMaxStats.MaxHandling * MAX_HANDLING_TS;
                // Hand brake is blended from MaxAcceleration in this and every other blend branch;
                // acceleration 0.5 gives 0.4.
                CONST.HAND_BRAKE = (1.0f - combustaMaxStats.MaxAcceleration) * MIN_BRAKE + combustaMaxStats.MaxAcceleration * MAX_BRAKE;

            }
            else {
                // Raising the shared MAX_ACCELERATION to 0.28 lasts for every later initCarStats
                // call in the session, not just this one; with stat 0.5, acceleration becomes 0.5
                // * 0.3 + 0.5 * 0.28 = 0.29 instead of 0.265.
                Debug.Log("modifying acceleration/steering for replay recording");
                //this should probably not be here but it's a debug mode!
                MAX_ACCELERATION = 0.28f;
                // Steering limits are set only in this branch; the other branches leave
                // CONST.STEERING_MIN and STEERING_MAX as they were.
                CONST.STEERING_MIN = 2.0f;
                CONST.STEERING_MAX = 8.5f;

                CONST.ACCELERATION = (1.0f - stats.MaxAcceleration) * MIN_ACCELERATION + stats.MaxAcceleration * MAX_ACCELERATION;
                CONST.TOP_SPEED = (1.0f - stats.MaxTopSpeed) * MIN_TOPSPEED + stats.MaxTopSpeed * MAX_TOPSPEED;
                CONST.WHEEL_GRIP = (1.0f - stats.MaxHandling) * MIN_HANDLING + stats.MaxHandling * MAX_HANDLING;
                CONST.TURN_SPEED = (1.0f - stats.MaxHandling) * MIN_HANDLING_TS + stats.MaxHandling * MAX_HANDLING_TS;
                CONST.HAND_BRAKE = (1.0f - stats.MaxAcceleration) * MIN_BRAKE + stats.MaxAcceleration * MAX_BRAKE;
            }
        }
        else if (!CHEATS.s_superCar) {  
            // Normal path: in the tutorial play mode every car gets combusta's stats, otherwise
            // the passed stats are used.
            if (GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial) {
                CarStats combustaMaxStats = GetCarMaxStats(eCarType.car_combusta_ls);
                //do the same except with combusta ls stats for limited control
                CONST.ACCELERATION = (1.0f - combustaMaxStats.MaxAcceleration) * MIN_ACCELERATION + combustaMaxStats.MaxAcceleration * MAX_ACCELERATION;
                CONST.TOP_SPEED = (1.0f - combustaMaxStats.MaxTopSpeed) * MIN_TOPSPEED + combustaMaxStats.MaxTopSpeed * MAX_TOPSPEED;
                CONST.WHEEL_GRIP = (1.0f - combustaMaxStats.MaxHandling) * MIN_HANDLING + combustaMaxStats.MaxHandling * MAX_HANDLING;
                CONST.TURN_SPEED = (1.0f - combustaMaxStats.MaxHandling) * MIN_HANDLING_TS + combustaMaxStats.MaxHandling * MAX_HANDLING_TS;
                CONST.HAND_BRAKE = (1.0f - combustaMaxStats.MaxAcceleration) * MIN_BRAKE + combustaMaxStats.MaxAcceleration * MAX_BRAKE;

            } else {
                // A car with every stat at 0.5 ends with ACCELERATION 0.265, TOP_SPEED 30000,
                // WHEEL_GRIP 0.7, TURN_SPEED 0.075 and HAND_BRAKE 0.4.
                CONST.ACCELERATION = (1.0f - stats.MaxAcceleration) * MIN_ACCELERATION + stats.MaxAcceleration * MAX_ACCELERATION;
                CONST.TOP_SPEED = (1.0f - stats.MaxTopSpeed) * MIN_TOPSPEED + stats.MaxTopSpeed * MAX_TOPSPEED;
                CONST.WHEEL_GRIP = (1.0f - stats.MaxHandling) * MIN_HANDLING + stats.MaxHandling * MAX_HANDLING;
                CONST.TURN_SPEED = (1.0f - stats.MaxHandling) * MIN_HANDLING_TS + stats.MaxHandling * MAX_HANDLING_TS;
                CONST.HAND_BRAKE = (1.0f - stats.MaxAcceleration) * MIN_BRAKE + stats.MaxAcceleration * MAX_BRAKE;
            }
        } else {
            // The super-car cheat ignores the stats: acceleration 0.23 / 2 = 0.115 (0.14 if the
            // recording branch raised MAX_ACCELERATION), top speed 70000, grip 0.5, turn speed 0.1
            // and hand brake 1.2. Acceleration, top speed and hand brake lie outside anything the
            // blend can produce.
            Debug.Log("Super car!");
            CONST.ACCELERATION = MAX_ACCELERATION / 2;
            CONST.TOP_SPEED = MAX_TOPSPEED * 2;
            CONST.WHEEL_GRIP = MAX_HANDLING;
            CONST.TURN_SPEED = MAX_HANDLING_TS;
            CONST.HAND_BRAKE = MAX_BRAKE * 2;
        }
    }

    ///below are car attributes:

    public static float GetSteeringSensitivity( eCarType car ) {
        // Per-car tuning value stored under the car's enum name followed by the tuning key's enum
        // name, 0.5 when unsaved; the other getters and setters below use the same key scheme.
        // Passing car_current reads and writes its own key, not the selected car's.
        return PlayerPrefsExt.GetFloat(car.ToString() + eTunningUpgrade.steering_senesitivity.ToString(), 0.5f);
    }

    public static void SetSteeringSensitivity( eCarType car, float value ) {
        PlayerPrefsExt.SetFloat(car.ToString() + eTunningUpgrade.steering_senesitivity.ToString(), value);
    }

    public static float GetAcceleration( eCarType car ) {
        return PlayerPrefsExt.GetFloat(car.ToString() + eTunningUpgrade.acceleeration.ToString(), 0.5f);
    }

    public static void SetAcceleration( eCarType car, float value ) {
        PlayerPrefsExt.SetFloat(car.ToString() + eTunningUpgrade.acceleeration.ToString(), value);
    }

    public static float GetSuspensionAdjustment( eCarType car ) {
        return PlayerPrefsExt.GetFloat(car.ToString() + eTunningUpgrade.suspension_adjustment.ToString(), 0.5f);
    }

    public static void SetSuspensionAdjustment( eCarType car, float value ) {
        PlayerPrefsExt.SetFloat(car.ToString() + eTunningUpgrade.suspension_adjustment.ToString(), value);
    }

    /// <summary>
    /// CreateCarPrefab uses this value to push the rigidbody's centre of mass along the body's
    /// forward axis, 0.5 units at the default.
    /// </summary>
    public static float GetWeigthDistribution( eCarType car ) {
        return PlayerPrefsExt.GetFloat(car.ToString() + eTunningUpgrade.weigth_distribution.ToString(), 0.5f);
    }

    public static void SetWeigthDistribution( eCarType car, float value ) {
        PlayerPrefsExt.SetFloat(car.ToString() + eTunningUpgrade.weigth_distribution.ToString(), value);
    }

    /// <summary>
    /// Resolves car_current from CONST.CAR_TYPE. Palette lengths differ between entries: 25 colours
    /// for most and 9 for the entry commented car_vulture, so a colour index must stay below the
    /// chosen car's palette length.
    /// </summary>
    public static sCarSpec GetCarSpecs( eCarType car = eCarType.car_current ) {
        if( car == eCarType.car_current ) {
            return arCarSpecs[(int)CONST.CAR_TYPE];
        } else {
            return arCarSpecs[(int)car];
        }
    }

    //for simplicity, whole car unlocking now done through here!
    public static bool IsCarLocked( int index ) {
        // Unlock index i maps to item key value i + 1, so index 0 (arCarOrder[0]) checks item key
        // 1; the car keys must stay contiguous and in arCarOrder's order.
        return UNLOCKING.IsLocked( (eItemKeys)(1 + index) );
    }

    /// <summary>
    /// Uses the same i + 1 mapping, then unlocks the wheel GetDefaultWheel picks; when that finds
    /// no case it returns eItemKeys.None, which is passed to UnlockItem as well.
    /// </summary>
    public static void UnlockCar( int index ) {
        UNLOCKING.UnlockItem( (eItemKeys)(1 + index) );
		//also unlock default wheel for this car now that it is unlocked!
		UNLOCKING.UnlockItem(GetDefaultWheel(index));
    }

	/// <summary>
	/// Specifies the default wheel for the car, typically the first upgraded wheel in the game for that car.
	/// </summary>
	/// <returns>The default wheel.</returns>
	/// <param name="carIndex">Index of the car in the unlock order.</param>
	public static eItemKeys GetDefaultWheel(int carIndex){
		// Takes an unlock index, not an enum value, and converts it first; index 0 is
		// car_kodora_turbo, which gets Wheel32.
		eCarType car = GetCarUnlockOrder(carIndex);
		// All 21 cars have a case, and two pairs share a wheel: tomahawk_600gt and kommando_gto
		// use Wheel11, intenza_gs and oceana_lx use Wheel13. A car without a case falls through to
		// the error log and None.
		switch (car) {
		case eCarType.car_elixa_m12:   		                    return eItemKeys.Wheel31; // Abstrato 
		case eCarType.car_hydra_gsr:                            return eItemKeys.Wheel21; // X Slotz Rio 
		case eCarType.car_intenza_gs:		                    return eItemKeys.Wheel13; // Dragpipe Racing 
		case eCarType.car_mizuchi_srz: 		                    return eItemKeys.Wheel06;	// Tanque 
		case eCarType.car_radia_helix:		                    return eItemKeys.Wheel25; // Cookie Cutter 
		case eCarType.car_rohr_turbo:		                    return eItemKeys.Wheel16;	// Dragtruck 
		case eCarType.car_stinger_gts:		                    return eItemKeys.Wheel33; // Inform V 
		case eCarType.car_tensio_gtx:		                    return eItemKeys.Wheel07; // Lattice 
		case eCarType.car_tomahawk_600gt:	                    return eItemKeys.Wheel11; // Drift Racing 
		case eCarType.car_tomahawk_69:		                    return eItemKeys.Wheel34; // Hexagon III 
		case eCarType.car_vampire_svx:		                    return eItemKeys.Wheel18; // Drag Truck 
		case eCarType.car_vulture:			                    return eItemKeys.Wheel38; // Avalanche 
		case eCarType.car_wada_r2:			                    return eItemKeys.Wheel15; // Hightower III 
		case eCarType.car_kodora_turbo:		                    return eItemKeys.Wheel32; // Tris V  
		case eCarType.car_kommando_gto:		                    return eItemKeys.Wheel11; // Drift Racing  
		case eCarType.car_kunna_zxr:		                    return eItemKeys.Wheel22; // pugit  
		case eCarType.car_avaneo_turbo:		                    return eItemKeys.Wheel08; // Imax V  
		case eCarType.car_combusta_ls:		                    return eItemKeys.Wheel10; // A1 Mesh  
		case eCarType.car_macero_gt:		                    return eItemKeys.Wheel04; // Fallout  
		case eCarType.car_oceana_lx:		                    return eItemKeys.Wheel13; // Dragpipe Racing  
		case eCarType.car_namazu_gts:		                    return eItemKeys.Wheel02; // Society  
		}
		Debug.LogError("This car has no default wheel! ["+carIndex+"]");
		return eItemKeys.None;
	}

    /// <summary>
    /// preloads the next car, so it will be ready when the car select screen needs it.
    /// </summary>
    /// <param name="car"></param>
    /// <param name="costume"></param>
    /// <returns></returns>
    public static IEnumerator PreloadNextCar( eCarType car, CarCostume costume, MonoBehaviour callBackScript = null, string onDone = "" ) {
        // Unity treats yield return 0 as waiting one frame, so the destroy and load happen on the
        // frame after StartCoroutine, not inside the caller's frame.
        yield return 0;
        // Only one preloaded next car is kept: any earlier one is destroyed before the new one
        // takes the slot.
        if( null != nextCar ) {
            UnityEngine.Object.Destroy( nextCar );
            nextCar = null;
        }

        // Built as a showroom car with the default flags (not main menu, costume colour), then
        // hidden until the select screen shows it.
        nextCar = CreateShowRoomCar( car, costume );
        nextCar.SetActive(false);

        // The callback fires only when both a script and a non-empty method name are given;
        // SendMessage invokes that method on the script's GameObject.
        if( null != callBackScript && string.Empty != onDone ) {
            callBackScript.SendMessage( onDone );
        }

        yield return 0;
    }

    /// <summary>
    /// preloads the previous car, so it will be ready when the car select screen needs it.
    /// </summary>
    /// <param name="car"></param>
    /// <param name="costume"></param>
    /// <returns></returns>
    public static IEnumerator PreloadPrevCar( eCarType car, CarCostume costume, MonoBehaviour callBackScript = null, string onDone = "" ) {
        // Same flow as PreloadNextCar on the prevCar slot, so next and previous preloads never
        // destroy each other's car.
        yield return 0;
        if( null != prevCar ) {
            UnityEngine.Object.Destroy( prevCar );
            prevCar = null;
        }

        prevCar = CreateShowRoomCar( car, costume );
        prevCar.SetActive(false);

        if( null != callBackScript && string.Empty != onDone ) {
            callBackScript.SendMessage( onDone );
        }

        yield return 0;
    }

    public static void AddLensFlareCollider( GameObject car_body ) {
        // Builds a child named lens_col whose MeshCollider reuses the body's mesh; car_body needs
        // a MeshFilter or the sharedMesh read throws.
        GameObject defaultBodyCol = new GameObject("lens_col");
        defaultBodyCol.transform.parent = car_body.transform;
        var lensCol = defaultBodyCol.AddComponent<MeshCollider>();
        lensCol.sharedMesh = car_body.GetComponent<MeshFilter>().sharedMesh;
        // Layer 26 is also the layer CreateShowRoomCar gives the window collider. The local pose
        // is reset after parenting so the collider lines up with the body mesh.
        defaultBodyCol.layer = 26;
        defaultBodyCol.transform.localPosition = Vector3.zero;
        defaultBodyCol.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Adds the lens flares to a given car
    /// </summary>
    /// <param name='car_body'>
    /// Car_body.
    /// </param>
    /// <param name='fBrightness'>
    /// Brightness.
    /// </param>
    /// <param name='hasCollider'>
    /// Has collider.
    /// </param>
    public static void AddLensFlares( GameObject car_body, float fBrightness, bool hasCollider, bool isReplay ) {

        // Attaches one flare under each headlight child; fBrightness goes straight to the
        // LensFlare component, and replay flares use a different prefab plus a FlareFade
        // component.
        GameObject lensflare_L = null;
        GameObject lensflare_R = null;

        // Accepts the body itself or an object above it: a caller can pass the whole showroom car
        // and the search finds its car_body child; if none exists the passed object is used as is.
        if(car_body.name != "car_body") {
            GameObject carVis = GameUtil.FindChildByName(car_body, "car_body");
            if(null != carVis) {
                car_body = carVis;
            }
        }

        // Outside replays the body's BoxCollider is removed; Unity's Destroy takes effect at the
        // end of the frame, so the component still exists for the rest of this call.
        if(!isReplay && null != car_body.GetComponent<BoxCollider>()) {
            UnityEngine.Object.Destroy(car_body.GetComponent<BoxCollider>());
        }

        if(hasCollider) {
            AddLensFlareCollider(car_body);
        }

        lensflare_L = GameUtil.FindChildByName(car_body, "headlight_L");
        if(lensflare_L) {
            GameObject flare_L = null;
            // Replay flares are renamed to drop the "(Clone)" suffix Instantiate adds; normal
            // flares keep the suffixed name.
            if(isReplay) {
                flare_L = UnityEngine.Object.Instantiate(Resources.Load("_SHARED/Prefabs/carLensflareReplay")) as GameObject;
                flare_L.name = "carLensflareReplay";
            }
            else {
                flare_L = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/InGame/carLensflare")) as GameObject;
            }
            // The flare is parented first and then moved onto the headlight's world position and
            // rotation, so it follows the headlight from then on.
            flare_L.GetComponent<LensFlare>().brightness = fBrightness;
            flare_L.transform.parent = lensflare_L.transform;
            flare_L.transform.position = lensflare_L.transform.position;
            flare_L.transform.rotation = lensflare_L.transform.rotation;
            if(isReplay) {
                flare_L.AddComponent<FlareFade>();
            }
        } else {
            // A missing headlight only logs, and the right side is still tried.
            Debug.Log("Cannot find headlight_L", car_body);
        }
        lensflare_R = GameUtil.FindChildByName(car_body, "headlight_R");
        if(lensflare_R) {
            GameObject flare_R = null;
            if(isReplay) {
                flare_R = UnityEngine.Object.Instantiate(Resources.Load("_SHARED/Prefabs/carLensflareReplay")) as GameObject;
                flare_R.name = "carLensflareReplay";
            }
            else {
                flare_R = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/InGame/carLensflare")) as GameObject;
            }
            flare_R.GetComponent<LensFlare>().brightness = fBrightness;
            flare_R.transform.parent = lensflare_R.transform;
            flare_R.transform.position = lensflare_R.transform.position;
            flare_R.transform.rotation = lensflare_R.transform.rotation;
            if(isReplay) {
                flare_R.AddComponent<FlareFade>();
            }
        } else {
            Debug.Log("Cannot find headlight_R", car_body);
        }
    }

    public static GameObject CreateShowRoomCar( eCarType cartype, CarCostume costume, bool isMainMenu = false, int colorIdx = -1 ) {
		// Costume fields are offsets from stage_default, so bodyKit 0 means the default kit and 2
		// means stage_default + 2; the spoiler value is converted the same way.
		eCarStage bodyKit = (eCarStage)( costume.bodyKit + (int)eCarStage.stage_default );
		eCarStage spoiler = (eCarStage)(costume.spoiler + (int)eCarStage.stage_default);

		string prefabName = GetPrefabName(cartype, bodyKit);
        string path = "Prefabs/InGame/Cars/" + ( prefabName );

        string spoilerPrefabName = GetSpoilerPrefabName(cartype, spoiler);

        string spoilerPath = "Prefabs/Spoilers/" + spoilerPrefabName;

        // Resources.Load returns null for a missing prefab and Instantiate then throws, so a
        // prefab must exist for every car and stage that can be requested.
        GameObject car = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;

		// The shared material is copied before any colour or texture is set, so tinting this car
		// leaves the prefab's material and other cars untouched.
		Material carMaterial = new Material(car.renderer.sharedMaterial);
		car.renderer.material = carMaterial;
        Shader carShader = Shader.Find(QUALITY_SPECS.GetShowroomCarShader());

        carMaterial.shader = carShader;

		Shader windowShader = null;
		// The window shader is requested with the showroom flag true and the player driver,
		// whatever car is shown.
		windowShader = Shader.Find(QUALITY_SPECS.GetWindowShader(true, eCarDriver.player, cartype, isMainMenu));

        // windows_mesh is required here; a prefab without it throws on the renderer read.
        GameObject windows_mesh = GameUtil.FindChildByName(car, "windows_mesh");
        Material windowMaterial = new Material(windows_mesh.renderer.sharedMaterial);
		windowMaterial.shader = windowShader;



		// Window tint comes from WINDOW_SPECS indexed by costume.windowColor, and only when the
		// chosen shader has _MaskColor.
		if(windowMaterial.HasProperty("_MaskColor")) {
			windowMaterial.SetColor("_MaskColor", WINDOW_SPECS.GetWindowColors()[costume.windowColor]);
		}

		// Main-menu cars get the same fixed _Color (0.29, 0.47, 0.52) on both body and windows,
		// wherever the shaders expose it.
		if(isMainMenu) {
        	if(windowMaterial.HasProperty("_Color")) {
	            windowMaterial.SetColor("_Color", new Color(0.29f, 0.47f, 0.52f, 1.0f));
	        }
			
	        if(carMaterial.HasProperty("_Color")) {
	            carMaterial.SetColor("_Color", new Color(0.29f, 0.47f, 0.52f, 1.0f));
	        }
		}

        // Outside the main menu the windows get a MeshCollider on layer 26, the layer lens_col
        // uses.
        windows_mesh.renderer.material = windowMaterial;
        if(!isMainMenu)
        {
            windows_mesh.AddComponent<MeshCollider>();
            windows_mesh.layer = 26;
        }

        // Blend and mask textures come from the showroom quality folder (flag true), named after
        // the body prefab plus _alpha or _mask; each is skipped if missing or if the shader lacks
        // the property.
        Texture blendTexture;
		blendTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.blend, true) + "/" + GetPrefabName(cartype, bodyKit) + "_alpha", typeof(Texture)) as Texture;

        if(carMaterial.HasProperty("_BlendTex") && blendTexture) {
            carMaterial.SetTexture("_BlendTex", blendTexture);
        }

        if(carMaterial.HasProperty("_ColorMaskTex")) {
        	Texture maskTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.mask, true) + "/" + GetPrefabName(cartype, bodyKit) + "_mask", typeof(Texture)) as Texture;
            if(maskTexture) {
                carMaterial.SetTexture("_ColorMaskTex", maskTexture);
            }
        }

        // In the main menu a colorIdx other than -1 shows that palette entry instead of the
        // costume's body colour; -1, or any call outside the main menu, uses the costume colour.
        if(carMaterial.HasProperty("_MaskColor")) {
            if(isMainMenu && colorIdx != -1) {
			carMaterial.SetColor("_MaskColor", CAR_CUSTOMIZATION.GetCarColor(cartype, colorIdx));
            } else {
                carMaterial.SetColor("_MaskColor", CAR_CUSTOMIZATION.GetCarColor(cartype, costume.bodyColor));
            }
        }
        
        // Bumper meshes share the body material, so they take the same paint and textures; a
        // missing bumper is skipped.
        Transform bumper;
        bumper = car.transform.FindChild(arBumperNames[0]);
        if(bumper) {
            bumper.renderer.material = carMaterial;
        }

        bumper = car.transform.FindChild(arBumperNames[1]);
        if(bumper) {
            bumper.renderer.material = carMaterial;
        }


        // car_col is the collision mesh; in the showroom it is only hidden and stripped of its
        // renderer and filter, with no collider added. The prefab must contain it or this throws.
        Transform car_col = car.transform.FindChild("car_col");
        car_col.renderer.enabled = false;
        UnityEngine.Object.Destroy(car_col.GetComponent<MeshRenderer>());
        UnityEngine.Object.Destroy(car_col.GetComponent<MeshFilter>());

        // Head beams and reverse lights are always off in the showroom; both children must exist.
        GameObject headbeams = car.transform.FindChild("headbeams").gameObject;
        headbeams.SetActive(false);
        GameObject reverseBeams = car.transform.FindChild("reverselights").gameObject;
        reverseBeams.SetActive(false);

		// The main menu switches brake and head lights off; other showroom uses give every
		// renderer whose material name contains "lights" one shared copy with the NoOffset shader.
		if(isMainMenu) {
	        GameObject brakeLights = car.transform.FindChild("brakelights").gameObject;
	        brakeLights.SetActive(false);
	        GameObject headLights = car.transform.FindChild("headlights").gameObject;
	        headLights.SetActive(false);
		}
		else {
			Material lightMat = null;
			//for each renderer found, do stuff
			Renderer[] carRenderers = car.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in carRenderers) {
				if(rend.sharedMaterial && rend.sharedMaterial.name.Contains("lights")) {
					// The copy is made from the first matching material only, and all matches then
					// share it. At least one match must exist because lightMat is used after the
					// loop.
					if(lightMat == null) {
						lightMat = new Material(rend.sharedMaterial);
					}

					rend.sharedMaterial = lightMat;					
				}
			}
			lightMat.shader = Shader.Find("Ratrod/Lights/NoOffset");						
		}

        // Only main-menu cars get flares, at brightness 1, without the lens collider and in
        // non-replay form.
        if(isMainMenu) {
           AddLensFlares(car, 1.0f, false, false);
        }

        // A spoiler value above 0 adds that stage's spoiler prefab under the spoiler_position
        // child; 0 adds nothing.
        if(costume.spoiler > 0) {
            
            GameObject wing = UnityEngine.Object.Instantiate(Resources.Load(spoilerPath)) as GameObject;
            GameObject spoilerPos = car.transform.FindChild("spoiler_position").gameObject;
            // The spoiler gets its own material copy with the showroom spoiler shader; only its
            // local rotation is reset after parenting.
            Material wingMat = new Material(wing.renderer.sharedMaterial);
            wingMat.shader = Shader.Find(QUALITY_SPECS.GetSpoilerShader(true));
            wing.name = "spoiler";
            wing.transform.parent = spoilerPos.transform;
            wing.transform.localRotation = Quaternion.identity;
            wing.renderer.material = wingMat;
        }

        // Runs after the body, window and spoiler materials are in place, with the
        // carselect_cubemap reflection and the showroom flag.
        CAR_CUSTOMIZATION.CustomizeCarByCostume(ref car, costume, "carselect_cubemap", true);

        WHEEL_SPECS.ApplyWheelShader(car, cartype, true, costume);

        // Headlights are switched off again for every showroom car, including those outside the
        // main menu whose light materials were set up above.
        car.transform.FindChild("headlights").gameObject.SetActive(false);

		// Only main-menu cars get a shadow here.
		if(isMainMenu) {
	        SetupShadow(ref car, cartype);
		}

        // car_vulture skips interior setup, so its driver and interior stay as in the prefab;
        // other cars run it with the showroom flag, which removes the driver outside the main
        // menu.
        if (cartype != eCarType.car_vulture)
        {
            //setups interior to main menu specifications
            SetupInteriorAndDriver(ref car, eCarDriver.player, true, isMainMenu);
        }

        return car;
    }



    public static GameObject CreateRemoteCarPrefab( eCarType carType, CarCostume costume ) {
        // The root carries only a Rigidbody; kinematic means physics forces do not move it, so its
        // motion must be set from code. Layer 28 matches the layer SetupCollider gives non-player
        // collision meshes.
        GameObject car = new GameObject( CARNAME_REMOTE, typeof( Rigidbody ) );
        car.tag = "player";
        car.layer = 28;
        car.rigidbody.isKinematic = true;
        // The controller is attached before CreateCarPrefab, so it is on the root when
        // SetupGraphics looks up carBase for the bumpers; the Recorder is added afterwards.
        carRemote car_remote = car.AddComponent<carRemote>();
        // The body kit offset is turned into a stage as in CreateShowRoomCar.
        CreateCarPrefab( ref car, eCarDriver.remote, carType, ( eCarStage )( costume.bodyKit + (int)eCarStage.stage_default ), costume );
        car_remote.recRef = (Recorder) car.AddComponent( typeof( Recorder ) );
        return car;
    }

	public static GameObject CreateAICarPrefab() {
        // AI root uses tag aiCar and the same layer 28 as remote cars.
        GameObject car = new GameObject(CARNAME_AI, typeof(Rigidbody));
        car.tag = "aiCar";
        car.layer = 28;

		CarCostume costume;
		// The random costume is picked once and cached in CONST, so later AI cars reuse it until
		// CONST.AI_HAS_COSTUME is set false.
		if(!CONST.AI_HAS_COSTUME) {
			costume = CAR_CUSTOMIZATION.GetRandomCostume(CONST.AICAR_TYPE);
			CONST.AI_CAR_COSTUME = costume;
			CONST.AI_HAS_COSTUME = true;
		} else {
			costume = CONST.AI_CAR_COSTUME;
		}

        AICar car_ai = (AICar) car.AddComponent(typeof(AICar));
        car_ai.CarType = CONST.AICAR_TYPE;

        // Cheat values of -1 mean off. The wheel cheat is one-based: s_aiWheel 1 selects costume
        // wheel 0.
        if(CHEATS.s_aiWindow != -1) {
            costume.windowColor = CHEATS.s_aiWindow;
        }
        if(CHEATS.s_aiSpoiler != -1) {
            costume.spoiler = CHEATS.s_aiSpoiler;
        }
        if(CHEATS.s_aiWheel != -1) {
            costume.wheel = CHEATS.s_aiWheel - 1;
        }
        // If either the cheat car or the cheat stage is set, both cheat values are passed on; a
        // placeholder left in the other resolves in GetPrefabName to CONST.CAR_TYPE or
        // CONST.CAR_STAGE, the values the player car is built from.
        if(CHEATS.s_aiCar != eCarType.car_current || CHEATS.s_aiCarStage != eCarStage.stage_current) {
            CreateCarPrefab(ref car, eCarDriver.ai, CHEATS.s_aiCar, CHEATS.s_aiCarStage, costume);
        } else {
            CreateCarPrefab(ref car, eCarDriver.ai, CONST.AICAR_TYPE, (eCarStage)(costume.bodyKit + (int)eCarStage.stage_default), costume);
        }

        // Two separate Recorder components are added, one for recRef and one for m_replayer.
        car_ai.recRef = (Recorder) car.AddComponent(typeof(Recorder));
        car_ai.m_replayer = (Recorder) car.AddComponent(typeof(Recorder));

        return car;
    }

    public static GameObject CreatePlayerCarPrefab() {


        // Player root uses layer 11, the same layer SetupCollider gives the player's collision
        // mesh unless the clip cheat is on.
        GameObject car = new GameObject( CARNAME_PLAYER, typeof( Rigidbody ) );
        car.tag = "player";
        car.layer = 11;

        carController car_control = (carController) car.AddComponent( typeof( carController ) );
        CarCostume costume;

        // The tutorial rewrites the global CONST.CAR_TYPE to the tutorial car, which stays in
        // effect after this call for anything else reading it.
        if( GameManager.Instance.PlayMode == ePlayMode.playmode_tutorial ) {
            CONST.CAR_TYPE = CONST.TUTORIAL_CAR;
            costume = CAR_CUSTOMIZATION.GetTutorialCostume();
        } else {
            costume = CAR_CUSTOMIZATION.GetCarCostume(CONST.CAR_TYPE);
        }
        car_control.CarType = CONST.CAR_TYPE;


        // Same cheat scheme as the AI car: -1 means off and the wheel cheat is one-based.
        if( CHEATS.s_carWindow != -1 ) {
            costume.windowColor = CHEATS.s_carWindow;
        }
        if( CHEATS.s_carSpoiler != -1 ) {
            costume.spoiler = CHEATS.s_carSpoiler;
        }
        if( CHEATS.s_carWheel != -1 ) {
            costume.wheel = CHEATS.s_carWheel - 1;
        }
        if( CHEATS.s_car != eCarType.car_current || CHEATS.s_carStage != eCarStage.stage_current ) {
            CreateCarPrefab( ref car, eCarDriver.player, CHEATS.s_car, CHEATS.s_carStage, costume );
        } else {
            CreateCarPrefab( ref car, eCarDriver.player, CONST.CAR_TYPE, (eCarStage)(costume.bodyKit + (int)eCarStage.stage_default), costume );
        }

        car_control.recRef = (Recorder) car.AddComponent( typeof( Recorder ) );

        return car;
    }

    /// <summary>
    /// Fixed physics for every driven car: mass 2000, linear drag 5 and angular drag 500, with
    /// interpolation smoothing the rendered motion between physics steps.
    /// </summary>
    private static void SetupRigidBody( ref GameObject car ) {
        car.rigidbody.useGravity = true;
        car.rigidbody.mass = 2000.0f;
        car.rigidbody.drag = 5.0f;
        car.rigidbody.angularDrag = 500.0f;
        car.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
    }

    private static void SetupCollider( ref GameObject car, ref GameObject car_body, eCarDriver carDriver ) {
        // car_col is looked up under the body before anything is moved; a prefab without it
        // throws.
        Transform body_col = car_body.transform.FindChild( "car_col" );
        body_col.renderer.enabled = false;
        UnityEngine.Object.Destroy( body_col.GetComponent<MeshRenderer>() );
        UnityEngine.Object.Destroy( body_col.GetComponent<MeshFilter>() );

        // A remote car under ConnectionManager.USE_LOOP_BACK gets no collider; every other car
        // gets a convex MeshCollider with the Ice physics material.
        if(carDriver != eCarDriver.remote || !ConnectionManager.USE_LOOP_BACK)
        {
            MeshCollider collider = body_col.gameObject.AddComponent<MeshCollider>();
            collider.convex = true;
            body_col.gameObject.collider.material = (PhysicMaterial)Resources.Load("Physics Materials/Ice");
        }

        // AI and remote collision meshes use layer 28; the player's uses 11, or 0 with the
        // clip-through-walls cheat.
        if( carDriver != eCarDriver.player ) {
            body_col.gameObject.layer = 28;
        } else {
            if(CHEATS.s_clipThroughWalls) 
            {
                body_col.gameObject.layer = 0;
            } else {
                body_col.gameObject.layer = 11;
            }
        }

        // Reparenting order matters: car_col is first moved under the root, and only then can
        // car.transform.FindChild("car_col") find it so car_body hangs beneath it, giving root,
        // then car_col, then car_body.
        body_col.parent = car.transform;
        car_body.transform.parent = car.transform.FindChild( "car_col" );

        // Both branches add a BoxCollider to the body and differ only in layer, 24 for the player
        // and 29 for others; AddLensFlares removes this BoxCollider outside replays.
        if( carDriver == eCarDriver.player ) {
            car_body.AddComponent<BoxCollider>();
            car_body.layer = 24;
        } else {
            car_body.AddComponent<BoxCollider>();
			car_body.layer = 29;
        }
    }

    private static void SetupHeadbeams( ref GameObject car, ref GameObject car_body, eCarType cartype, eCarDriver carDriver ) 
    {
        // QUALITY_SPECS is told whether the car is not the player's; when it allows a volumetric
        // cone, the car's light prefab is loaded by asset ID, otherwise the body's own headbeam
        // meshes get quality textures.
        if (QUALITY_SPECS.HasVolumetricConeLight(carDriver != eCarDriver.player)) {
            GameObject lightCone = UnityEngine.Object.Instantiate(Resources.Load(GetVolumetricConeLightName(cartype))) as GameObject;
            lightCone.transform.parent = car.transform;
            lightCone.transform.localRotation = Quaternion.identity;
            lightCone.name = "lightcone";

            // The cone gets its own material copy with the Cone_light texture from the lights
            // quality path; a missing texture keeps the prefab's and logs a warning.
            Material coneMat = new Material(lightCone.renderer.sharedMaterial);

            Texture coneTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQuality(QUALITY_SPECS.eCarTextureType.lights, false) + "/Cone_light") as Texture;
            if(coneTexture) {
                coneMat.mainTexture = coneTexture;
            } else {
                Debug.LogWarning("Cannot find cone light quality texture : " + "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQuality(QUALITY_SPECS.eCarTextureType.lights, false) + "/Cone_light");
            }

            // Assigning the copy as sharedMaterial gives this cone its own material without Unity
            // making a further instance.
            lightCone.renderer.sharedMaterial = coneMat;
        }
        else {
            Material newLightMat = null;
            //for each renderer found, do stuff
            Renderer[] carRenderers = car_body.GetComponentsInChildren<Renderer>();
            // Renderers whose main texture name contains "lights" share one new material, copied
            // from the first match and given the quality version of that first texture; every
            // other renderer under the body logs a warning.
            foreach(Renderer rend in carRenderers) {
                if(rend.sharedMaterial && rend.sharedMaterial.mainTexture && rend.sharedMaterial.mainTexture.name.Contains("lights")) {
                    if(newLightMat == null) {
                        newLightMat = new Material(rend.sharedMaterial);

                        //assigns quality texture
                        Texture lightTex = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQuality(QUALITY_SPECS.eCarTextureType.lights, false) + "/" + rend.sharedMaterial.mainTexture.name) as Texture;
                        if(lightTex) {
                            newLightMat.mainTexture = lightTex;
                        }
                        else {
                            Debug.LogWarning("Cannot find headbeam quality texture : " + "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQuality(QUALITY_SPECS.eCarTextureType.lights, false) + "/" + rend.sharedMaterial.mainTexture.name);
                        }
                    }
                    rend.sharedMaterial = newLightMat;
                    // Both driver cases assign the same NoOffset shader.
                    if(carDriver == eCarDriver.player) {
                        newLightMat.shader = Shader.Find("Ratrod/Lights/NoOffset");                    
                    }
                    else {
                        newLightMat.shader = Shader.Find("Ratrod/Lights/NoOffset");
                    }
                }
                else {
                    Debug.LogWarning("Renderer problem..." + rend.name, car);
                }
            }

            // headbeams is moved from the body to the root; the body must contain it or this
            // throws.
            car_body.transform.FindChild("headbeams").parent = car.transform;
        }
    }

    public static CarSoundController SetupSound( ref GameObject car, eCarDriver carDriver ) {
        // An AudioSources child holds the CarSoundController; ReverbController is added only for
        // the player when quality allows. CreateCarPrefab discards the returned controller.
        GameObject audioSources = new GameObject( "AudioSources" );
        audioSources.transform.parent = car.transform;


        //Player only
		if( carDriver == eCarDriver.player && QUALITY_SPECS.HasReverbSound() ) {
            car.AddComponent<ReverbController>();
        }
        return audioSources.AddComponent<CarSoundController>();
    }

    private static void SetupSkidmarks( ref GameObject car, eCarDriver carDriver ) {
        // Locators take each wheel mesh's world x and z with y fixed at 0.05, grouped under one
        // Skidmarks object. Setting transform.parent keeps world positions, so the group is
        // parented to the root last without moving the locators.
        if(QUALITY_SPECS.HasSkidMarks(carDriver != eCarDriver.player)) {
            GameObject skidmarks = new GameObject("Skidmarks");

            for( int s = 0; s < 4; ++s ) {
                // Each of the four wheel meshes must be found under the car, or the position read
                // throws; CreateCarPrefab calls this after the body is under the root.
                GameObject skidWheel = GameUtil.FindChildByName( car, GetWheelName( (eCarWheel)s ) );

                GameObject skidmark = new GameObject(GetSkidmarkName((eSkidmark)s));
                skidmark.transform.parent = skidmarks.transform;
				skidmark.transform.position = new Vector3(skidWheel.transform.position.x, 0.05f, skidWheel.transform.position.z);
            }
            skidmarks.transform.parent = car.transform;
        }
    }

    private static void SetupParticles( ref GameObject car, eCarDriver carDriver ) {

		// Tire smoke and dirt checks pass true for AI and remote cars, so quality settings can
		// treat them apart from the player.
		if(QUALITY_SPECS.HasTireSmoke(carDriver != eCarDriver.player)){
            GameObject tireSmoke = UnityEngine.Object.Instantiate(Resources.Load(c_szParticlePathRoot + QUALITY_SPECS.GetTiresmokePrefabName())) as GameObject;
			tireSmoke.name = "tireSmoke";
			tireSmoke.transform.parent = car.transform;
		}

		// Snow smoke is added twice from the same prefab under two names, and only when the snow
		// prefab name is non-empty.
		if(QUALITY_SPECS.HasDirtParticles(carDriver != eCarDriver.player)) {
			GameObject offTrackSmoke = UnityEngine.Object.Instantiate(Resources.Load(c_szParticlePathRoot + QUALITY_SPECS.GetTiresmokeOfftrackPrefabName())) as GameObject;
			offTrackSmoke.name = "tireSmoke_offtrack";
			offTrackSmoke.transform.parent = car.transform;

			//add ice smoke
			if(QUALITY_SPECS.GetTiresmokeSnowPrefabName() != string.Empty) {
				GameObject iceTrackSmoke = UnityEngine.Object.Instantiate(Resources.Load(c_szParticlePathRoot + QUALITY_SPECS.GetTiresmokeSnowPrefabName())) as GameObject;
				iceTrackSmoke.name = "tireSnow_offtrack";
				iceTrackSmoke.transform.parent = car.transform;

                GameObject iceTrackSmoke2 = UnityEngine.Object.Instantiate(Resources.Load(c_szParticlePathRoot + QUALITY_SPECS.GetTiresmokeSnowPrefabName())) as GameObject;
				iceTrackSmoke2.name = "tireSnow2_offtrack";
				iceTrackSmoke2.transform.parent = car.transform;
			}
		}
		// Sparks depend only on the quality setting, not on the driver.
		if(QUALITY_SPECS.HasSparks()) {
			GameObject sparks = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/InGame/Particles/sparks_shuriken")) as GameObject;
			sparks.name = "sparks_shuriken";
			sparks.transform.parent = car.transform;
		}
    }

    /// <summary>
    /// 2.3+ version that instead of Using a ParticleEmitter uses a paricleSystem + material switching
    /// </summary>
    /// <param name="car"></param>
    /// <returns>ref to particleSystem</returns>
    public static ParticleSystem SetupMainMenuParticles(ref GameObject car) {
        // Smoke is placed at the midpoint of wheel indexes 2 and 3, the rear left and rear right
        // meshes; rear wheels at x -0.8 and 0.8 with equal z put it at x 0.
        GameObject tireSmoke = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/InGame/Particles/tireSmoke_mainmenu_shuriken")) as GameObject;
        tireSmoke.name = "tireSmoke";
        tireSmoke.transform.parent = car.transform;

        Transform[] wheelTransforms = new Transform[4];
        for(int i = 0; i < 4; i++) {    
            wheelTransforms[i] = GameUtil.FindChildByName(car, GetWheelName((eCarWheel)i)).transform;
        }

		tireSmoke.transform.position = (wheelTransforms[2].transform.position + wheelTransforms[3].transform.position) / 2f;

        // Returns the prefab's ParticleSystem component, or null if the prefab lacks one.
        return tireSmoke.GetComponent<ParticleSystem>();
    }

    private static void SetupShadow( ref GameObject car, eCarType cartype ) {
        // Loads the shared shadow prefab and swaps in the car-specific texture from GetShadowName.
        GameObject shadow = UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/InGame/CarShadow" ) ) as GameObject;
        shadow.name = "car_shadow";
        Texture2D shadowTexture = Resources.Load( GetShadowName( cartype ), typeof( Texture2D ) ) as Texture2D;
        // Reading renderer.material makes a per-shadow material instance before the texture is
        // set; a missing texture keeps the prefab's and logs.
        if( shadowTexture ) {
            SkinnedMeshRenderer skin = shadow.GetComponentInChildren<SkinnedMeshRenderer>();
            skin.renderer.material.mainTexture = shadowTexture;
        } else {
            Debug.LogWarning( "Can't find shadow texture : " + GetShadowName( eCarType.car_current ), car );
        }
        shadow.transform.parent = car.transform;
    }

    private static void SetupGraphics( ref GameObject car, ref GameObject car_body, eCarType cartype, eCarStage stage, eCarDriver carDriver, CarCostume costume ) {
        // The body material is copied and set as sharedMaterial, so the SetTexture and SetColor
        // calls below affect only this car.
        Material carMaterial = new Material( car_body.renderer.sharedMaterial );
        car_body.renderer.sharedMaterial = carMaterial;
        Shader carShader = null;
        ShaderLightMapProjection lightProjection = null;

        carShader = Shader.Find(QUALITY_SPECS.GetCarShader());

        // Cube and sphere maps come from the current track's names in the non-showroom quality
        // folders; a missing one only warns when the shader name suggests that map is used.
        Cubemap trackCubeMapTexture = Resources.Load("Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, false) + "/" + TRACKS.GetCarCubeMapName(eTrack.current), typeof(Cubemap)) as Cubemap;
        if(!trackCubeMapTexture && QUALITY_SPECS.GetCarShader().Contains("Cube"))
        {
            Debug.LogWarning("Invalid cubemapTexture path :" + "Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, false) + "/" + TRACKS.GetCarCubeMapName(eTrack.current), car_body);
        }

        Texture2D trackSphereMapTexture = Resources.Load("Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spheremap, false) + "/" + TRACKS.GetCarSphereMapName(eTrack.current), typeof(Texture2D)) as Texture2D;
        if(!trackSphereMapTexture && QUALITY_SPECS.GetCarShader().Contains("EnvMap"))
        {
            Debug.LogWarning("Invalid sphereMap path :" + "Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spheremap, false) + "/" + TRACKS.GetCarSphereMapName(eTrack.current), car_body);
        }
			
        // Blend texture uses the in-game quality folder and the body prefab name plus _alpha; a
        // missing one warns and is skipped further down.
        Texture blendTexture;
		blendTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.blend, false) + "/" + GetPrefabName(cartype, stage) + "_alpha", typeof(Texture)) as Texture;
		if(!blendTexture) {
			Debug.LogWarning("Invalid blend texture!");
		}

        // Everything below needs the quality shader: if Shader.Find fails, the body keeps the
        // prefab shader, no wheel, window, spoiler or bumper setup runs, and only a warning is
        // logged.
        if(carShader) {
            if(!carShader.Equals(carMaterial.shader)) 
            {
                carMaterial.shader = carShader;
            }
			
			//Fake lighting and lightmapping in most cases
			if(carMaterial.HasProperty("_LightTex") && QUALITY_SPECS.HasFakeLighting()) {
	            // With fake lighting, a ShaderLightMapProjection on the body collects the
	            // materials that take the lightmap: the body here, then the wheel, window and
	            // spoiler materials below.
	            lightProjection = (ShaderLightMapProjection)car_body.AddComponent( typeof( ShaderLightMapProjection ) );
	            lightProjection.arMaterials.Add( car_body.renderer.sharedMaterial );
	        }

	        if(carMaterial.HasProperty("_BlendTex") && blendTexture) {
	            carMaterial.SetTexture("_BlendTex", blendTexture);
	        }

	        if(carMaterial.HasProperty("_ColorMaskTex")) {
	        	Texture maskTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.mask, false) + "/" + GetPrefabName(cartype, stage) + "_mask", typeof(Texture)) as Texture;
	            if(maskTexture) {
	                carMaterial.SetTexture("_ColorMaskTex", maskTexture);
	            }
	        }

	        if(carMaterial.HasProperty("_AmbColor")) {
	            carMaterial.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
	        }

	        if(carMaterial.HasProperty("_MaskColor")) {
	            carMaterial.SetColor("_MaskColor", CAR_CUSTOMIZATION.GetCarColor(cartype, costume.bodyColor));
	        }

	        if(carMaterial.HasProperty("_Cube") && trackCubeMapTexture) {
				carMaterial.SetTexture("_Cube", trackCubeMapTexture);
	        }

	        if(carMaterial.HasProperty("_EnvMap")) {
	            carMaterial.SetTexture("_EnvMap", trackSphereMapTexture);
	        }

            // ApplyWheelShader returns the wheel material so it can join the lightmap list.
            Material wheelMaterial = WHEEL_SPECS.ApplyWheelShader(car, cartype, false, costume);
            if(lightProjection) {
                lightProjection.arMaterials.Add(wheelMaterial);
            }

            // Windows are optional here, unlike in CreateShowRoomCar; a missing mesh only warns.
            GameObject windows_mesh = GameUtil.FindChildByName(car_body, "windows_mesh");
            if(windows_mesh) {
				Shader windowShader = null;
				windowShader = Shader.Find(QUALITY_SPECS.GetWindowShader(false, carDriver, cartype, false));

                // The window gets its own copy with the in-game window shader for this driver and
                // car, then track maps, ambient colour and costume tint where the shader has them.
                Material windowMaterial = new Material(windows_mesh.renderer.sharedMaterial);
                windowMaterial.shader = windowShader;

                windows_mesh.renderer.material = windowMaterial;
	            if(windowMaterial.HasProperty("_Cube") && trackCubeMapTexture) {
					windowMaterial.SetTexture("_Cube", trackCubeMapTexture);
	            }
            	if(windowMaterial.HasProperty("_EnvMap") && trackSphereMapTexture) {
            		windowMaterial.SetTexture("_EnvMap", trackSphereMapTexture);
            	}
            	if(windowMaterial.HasProperty("_AmbColor")) {
	                windowMaterial.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
	            }
            	if(windowMaterial.HasProperty("_MaskColor")) {
	                windowMaterial.SetColor("_MaskColor", WINDOW_SPECS.GetWindowColors()[costume.windowColor]);
	            }
            	if(lightProjection) {
            		lightProjection.arMaterials.Add(windowMaterial);
            	}
            } else {
                Debug.LogWarning("Cannot find windows in car_body", car_body);
            }
            // The spoiler mesh is optional; when found it gets its own copy with the in-game
            // spoiler shader and the same track maps and ambient colour.
            Shader spoilerShader = null;
			spoilerShader = Shader.Find(QUALITY_SPECS.GetSpoilerShader(false));

            GameObject spoilerMesh = GameUtil.FindChildByName( car_body, "spoiler" );
            if(spoilerMesh) {
                Material spoilerMaterial = new Material(spoilerMesh.renderer.sharedMaterial);
                spoilerMaterial.shader = spoilerShader;
				spoilerMesh.renderer.material = spoilerMaterial;
	            if(spoilerMaterial.HasProperty("_Cube") && trackCubeMapTexture) {
					spoilerMaterial.SetTexture("_Cube", trackCubeMapTexture);
	            }
	        	if(spoilerMaterial.HasProperty("_EnvMap") && trackSphereMapTexture) {
	        		spoilerMaterial.SetTexture("_EnvMap", trackSphereMapTexture);
	        	}
            	if(spoilerMaterial.HasProperty("_AmbColor")) {
	                spoilerMaterial.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
	            }
            	if(lightProjection) {
            		lightProjection.arMaterials.Add(spoilerMaterial);
            	}
            }
            // Front and rear bumper holders are always created on layer 20; the bumper meshes take
            // the body material whether or not dynamic bumpers are on.
            GameObject frontBumper = new GameObject( carBumper.FRONTBUMPERNAME );
            GameObject rearBumper = new GameObject( carBumper.REARBUMPERNAME );
            frontBumper.layer = 20;
            rearBumper.layer = 20;
			

            if(frontBumper) {
                Transform frontBumpers = car_body.transform.FindChild( arBumperNames[0] );
                if(frontBumpers) {
                    frontBumpers.renderer.sharedMaterial = carMaterial;
                }
            }
            if(rearBumper) {
                Transform rearBumpers = car_body.transform.FindChild( arBumperNames[1] );
                if(rearBumpers) {
                    rearBumpers.renderer.sharedMaterial = carMaterial;
                }
            }
				
			// Each holder gets a carBumper linked to the root's carBase, then the matching mesh
			// and its two pivot nodes (front 0 and 1, rear 2 and 3) are moved under it before both
			// holders go under the body. Any missing part stays null and is skipped.
			if(QUALITY_SPECS.HasDynamicBumpers()) {
				carBumper front_bumper = (carBumper) frontBumper.AddComponent(typeof(carBumper));
				front_bumper.m_isBackBumper = false;
				front_bumper.m_car = car.GetComponent<carBase>();
				carBumper rear_bumper = (carBumper) rearBumper.AddComponent(typeof(carBumper));
				rear_bumper.m_isBackBumper = true;
				rear_bumper.m_car = car.GetComponent<carBase>();

	            front_bumper.BumperMesh = car_body.transform.FindChild( arBumperNames[0] );
	            if( front_bumper.BumperMesh ) {
	                front_bumper.BumperMesh.parent = frontBumper.transform;
	            }
	            rear_bumper.BumperMesh = car_body.transform.FindChild( arBumperNames[1] );
	            if( rear_bumper.BumperMesh ) {
	                rear_bumper.BumperMesh.parent = rearBumper.transform;
	            }

	            front_bumper.LeftNode = car_body.transform.FindChild( arBumperNodeNames[0] );
	            if( front_bumper.LeftNode ) {
	                front_bumper.LeftNode.parent = frontBumper.transform;
	            }
	            front_bumper.RightNode = car_body.transform.FindChild( arBumperNodeNames[1] );
	            if( front_bumper.RightNode ) {
	                front_bumper.RightNode.parent = frontBumper.transform;
	            }
	            rear_bumper.LeftNode = car_body.transform.FindChild( arBumperNodeNames[2] );
	            if( rear_bumper.LeftNode ) {
	                rear_bumper.LeftNode.parent = rearBumper.transform;
	            }
	            rear_bumper.RightNode = car_body.transform.FindChild( arBumperNodeNames[3] );
	            if( rear_bumper.RightNode ) {
	                rear_bumper.RightNode.parent = rearBumper.transform;
	            }
				frontBumper.transform.parent = car_body.transform;
				rearBumper.transform.parent = car_body.transform;
			}
        } else {
            Debug.LogWarning("Invalid shader:" + QUALITY_SPECS.GetCarShader(), car_body);
        }

		//Lightmapping
		//lightProjection might be null
        if(lightProjection) {
            // Lightmap data is looked up by the fixed object name _Script_LMw; when found, its
            // ShaderLightMapData notifies its listeners, and that object must carry the component
            // or the call throws.
            lightProjection.listenForGameObjectNamed = "_Script_LMw";
            GameObject lsObject = GameObject.Find( lightProjection.listenForGameObjectNamed );
            if(lsObject) {
                ShaderLightMapData shaderProvider = (ShaderLightMapData) lsObject.GetComponent( typeof( ShaderLightMapData ) );
                shaderProvider.NotifyGameObjectListeners();
            } else {
                Debug.LogWarning( "MISSING LIGHTMAP DATA NAMED _Script_LMw IN MAP" );
            }
        }
    }
    
    private static void RemoveDriver(ref GameObject car_body) {
        GameObject driverObject = null;

        // Only the first driver_driver found is destroyed; absence logs an error.
        driverObject = GameUtil.FindChildByName(car_body, "driver_driver");
        if( driverObject != null ) {
            UnityEngine.Object.Destroy( driverObject );
        } else {
            Debug.LogError( "car_driver not found" );
        }
    }

    /// <summary>
    /// Three outcomes: a showroom car outside the main menu loses its driver and gets the showroom
    /// interior texture; otherwise, if QUALITY_SPECS allows a driver, interior and driver share the
    /// interior texture and in-game cars get a DriverController; otherwise, outside the main menu,
    /// both are destroyed. A main-menu car denied a driver is left as is.
    /// </summary>
    private static void SetupInteriorAndDriver(ref GameObject car_body, eCarDriver carDriver, bool isShowroom, bool isMainMenu) {
        GameObject interiorObject = null;
        GameObject driverObject = null;

        interiorObject = GameUtil.FindChildByName(car_body, "car_interior");
        driverObject = GameUtil.FindChildByName(car_body, "driver_driver");

        if(isShowroom && !isMainMenu)
        {
            RemoveDriver(ref car_body);
            Texture interiorTexture;
            // Setting mainTexture on sharedMaterial changes the material every object using it
            // shares, not a per-car copy.
            interiorTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.interior, isShowroom) + "/carinterior", typeof(Texture)) as Texture;
            interiorObject.renderer.sharedMaterial.mainTexture = interiorTexture;
        }
        else if(QUALITY_SPECS.GetHasDriver(carDriver, eCarType.car_mizuchi_srz, isMainMenu))
        {
			// The driver check is made with car_mizuchi_srz as the car type for every car.
			Texture interiorTexture;
			interiorTexture = Resources.Load("Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.interior, isShowroom) + "/carinterior", typeof(Texture)) as Texture;

            interiorObject.renderer.sharedMaterial.mainTexture = interiorTexture;
            driverObject.renderer.sharedMaterial.mainTexture = interiorTexture;
            // DriverController is added only in-game, never in the main menu.
            if(!isMainMenu)
			{
				car_body.AddComponent<DriverController>(); //driver controller handles steering wheel rotations, hand movement when shift
			}
        }
        else if(!isMainMenu)
        {
            // Repeats the interior lookup and destroys whichever of interior and driver exist,
            // logging each one missing.
            interiorObject = GameUtil.FindChildByName(car_body, "car_interior");
            if( interiorObject != null )
            {
                UnityEngine.Object.Destroy(interiorObject);
            }
            else
            {
                Debug.LogError( "car_interior not found" );
            }
            if( driverObject != null )
            {
                UnityEngine.Object.Destroy(driverObject);
            }
            else
            {
                Debug.LogError( "car_driver not found" );
            }
        }
    }

    public static void CreateCarPrefab( ref GameObject car, eCarDriver carDriver, eCarType cartype, eCarStage stage, CarCostume costume) {
        // Build order: rigidbody settings, body load and rename, customisation, collider and
        // hierarchy, centre of mass, wheels, headbeams, sound, skidmarks, particles, shadow,
        // graphics, interior. SetupCollider runs before the steps that search the root for body
        // children such as wheel meshes.
        string path = "Prefabs/InGame/Cars/" + ( GetPrefabName( cartype, stage ) );

        SetupRigidBody( ref car );
        GameObject car_body = UnityEngine.Object.Instantiate( Resources.Load( path ) ) as GameObject;
        // Renamed to car_body because AddLensFlares searches for that name.
        car_body.transform.name = "car_body";

        CAR_CUSTOMIZATION.CustomizeCar( ref car_body, cartype, stage, costume, false);
        
        SetupCollider( ref car, ref car_body, carDriver );

        // Set once SetupCollider has placed the body: body position plus its forward axis times
        // the weight tuning, 0.5 at the default.
        car.rigidbody.centerOfMass = car_body.transform.position + car_body.transform.forward * GetWeigthDistribution( cartype );
	    
		WHEEL_SPECS.SetupInGameWheels(ref car, ref car_body, cartype); //wheel specification overhead
        
        SetupHeadbeams( ref car, ref car_body, cartype, carDriver );

        SetupSound( ref car, carDriver );
        
        SetupSkidmarks( ref car, carDriver );

        SetupParticles( ref car, carDriver);

        // Every driven car gets a shadow, unlike the showroom, where only main-menu cars do.
        SetupShadow( ref car, cartype );
        
        SetupGraphics( ref car, ref car_body, cartype, stage, carDriver, costume);

        // As in the showroom, car_vulture skips the interior step, here with both showroom and
        // main-menu flags false.
        if( cartype != eCarType.car_vulture )
        {
            //setups interior to ingame
            SetupInteriorAndDriver( ref car_body, carDriver, false, false );
        }
    }

    /// <summary>
    /// Builds an RGB24 copy without mipmaps where each pixel whose mask is black keeps the car
    /// colour and any other pixel is multiplied by color; car pixel (0.5, 0.5, 0.5) with color (1,
    /// 0, 0) becomes (0.5, 0, 0). Both source textures must be readable for GetPixel.
    /// </summary>
    private static Texture2D GetPatchedTexture( ref Texture2D carTexture, ref Texture2D maskTexture, Color color ) {
        Texture2D patchedTexture = new Texture2D( carTexture.width, carTexture.height, TextureFormat.RGB24, false );

        for( int i = 0; i < carTexture.width; i++ ) {
            for( int j = 0; j < carTexture.height; j++ ) {
                // The test is exact equality, so a nearly black mask pixel such as (0.01, 0, 0) is
                // tinted.
                if( maskTexture.GetPixel( i, j ) == Color.black ) {
                    patchedTexture.SetPixel( i, j, carTexture.GetPixel( i, j ) );
                } else {
                    patchedTexture.SetPixel( i, j, carTexture.GetPixel( i, j ) * color );
                }
            }
        }
        // Apply uploads the pixels before Compress(true) compresses the texture in high-quality
        // mode, after which it is no longer RGB24.
        patchedTexture.Apply(); patchedTexture.Compress(true);
        return patchedTexture;
    }
}
