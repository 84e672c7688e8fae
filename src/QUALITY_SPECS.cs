using UnityEngine;

/// <summary>
/// Graphics, sound and effect choices for the device class in CONST.DEVICE_CLASS. Every device
/// class belongs to a grade (slow, medium, fast); the grade decides which effects run, how big
/// they are and which texture folders and shaders are used. Opponents (AI and remote cars) get
/// fewer effects than the player's car.
/// </summary>
public class QUALITY_SPECS
{
	/// <summary>
	/// Kind of car texture, each with its own quality in and out of the showroom.
	/// </summary>
	public enum eCarTextureType
	{
		main,
		blend,
		mask,
		cubemap,
		spheremap,
		interior,
		lights,
		lightmap,
		shadow,
		spoiler,
		wheels,
		wheelsmask,
		window,

		qty
	}

	/// <summary>
	/// How many wheels run the suspension simulation: none, front and rear pairs, or all four.
	/// </summary>
	public enum eSuspensionQualityType
	{
		none,
		front_rear,
		full
	}

	private enum eGrade
	{
		slow = 0,
		medium = 1,
		fast = 2
	}

	/// <summary>
	/// Grade of each device class, indexed by (int)eDeviceClass.
	/// </summary>
	private static eGrade[] DEVICE_GRADES = new eGrade[]
	{
		eGrade.slow,	// AndroidSlowDevice
		eGrade.slow,	// AndroidSlowLargeDevice
		eGrade.medium,	// AndroidMediDevice
		eGrade.medium,	// AndroidMediLargeDevice
		eGrade.fast,	// AndroidFastDevice
		eGrade.slow,	// WP8LowDevice
		eGrade.fast,	// AndroidFastLargeDevice
		eGrade.slow,	// LowDevice
		eGrade.medium,	// MediumDevice
		eGrade.medium,	// MediumDevice_Large
		eGrade.fast,	// MetroDevice
		eGrade.medium,	// MetroRTDevice
		eGrade.fast,	// FastDevice
		eGrade.fast		// FastDevice_Large
	};

	/// <summary>
	/// Folder of each texture quality under the Textures folders, indexed by (int)eTextureQuality.
	/// </summary>
	private static string[] TEXTURE_QUALITY_FOLDERS = new string[] { "Small", "Medium", "Large", "XLarge", "Lowres" };

	/// <summary>
	/// Car texture quality per grade (rows slow, medium, fast), one column per eCarTextureType.
	/// The showroom always uses the large textures.
	/// </summary>
	private static eTextureQuality[][] CAR_TEXTURE_QUALITIES = new eTextureQuality[][]
	{
		new eTextureQuality[] { eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small },
		new eTextureQuality[] { eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Small, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Small, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Small },
		new eTextureQuality[] { eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Medium }
	};

	/// <summary>
	/// Per grade (slow, medium, fast): skid marks kept for the player and for an opponent, tyre
	/// smoke emission and lifetime for the player and an opponent, combo refresh time and minimap
	/// frame skip.
	/// </summary>
	private static int[] SKIDMARKS_PLAYER			= new int[] { 128, 256, 512 };
	private static int[] SKIDMARKS_OPPONENT			= new int[] { 64, 128, 256 };
	private static float[] SMOKE_EMISSION_PLAYER	= new float[] { 10f, 20f, 30f };
	private static float[] SMOKE_EMISSION_OPPONENT	= new float[] { 5f, 10f, 15f };
	private static float[] SMOKE_LIFETIME_PLAYER	= new float[] { 0.6f, 0.8f, 1.0f };
	private static float[] SMOKE_LIFETIME_OPPONENT	= new float[] { 0.4f, 0.6f, 0.8f };
	private static float[] COMBO_REFRESH_TIMES		= new float[] { 0.2f, 0.1f, 0.05f };
	private static int[] MASKMAP_FRAME_SKIPS		= new int[] { 4, 2, 1 };

	private static eGrade GetGrade()
	{
		int deviceClass = (int)CONST.DEVICE_CLASS;
		if (deviceClass < 0 || deviceClass >= DEVICE_GRADES.Length)
		{
			return eGrade.slow;
		}
		return DEVICE_GRADES[deviceClass];
	}

	private static bool IsFast()
	{
		return GetGrade() == eGrade.fast;
	}

	private static bool IsSlow()
	{
		return GetGrade() == eGrade.slow;
	}

	#region TRACK
	/// <summary>
	/// Slow devices run the low-resolution track scenes, whose textures TRACKS_QUALITY picks per
	/// device class; the others run the normal scenes.
	/// </summary>
	public static eQuality GetTrackQuality()
	{
		return IsSlow() ? eQuality.low : eQuality.medium;
	}

	/// <summary>
	/// Suffix of the track and tutorial scene names for the track quality.
	/// </summary>
	public static string GetTrackQualitySuffix()
	{
		switch (GetTrackQuality())
		{
		case eQuality.low:
			return "_lowres";
		case eQuality.high:
			return "_large";
		}
		return string.Empty;
	}

	public static string GetTextureQualityFolderName(eTextureQuality quality)
	{
		if (quality == eTextureQuality.Removed)
		{
			return string.Empty;
		}
		return TEXTURE_QUALITY_FOLDERS[(int)quality];
	}

	public static string GetTrackRoadShader()
	{
		return IsFast() ? "Ratrod/Track/RoadSpecular" : "Ratrod/Track/Road";
	}

	public static bool HasDynamicObjects() { return !IsSlow(); }
	public static bool HasAnimatedObjects() { return !IsSlow(); }
	public static bool HasRailingAlpha() { return !IsSlow(); }
	public static bool HasSun() { return IsFast(); }
	public static bool HasExtraTrees() { return IsFast(); }
	public static bool HasExtraCrowd() { return IsFast(); }
	public static bool HasExtraGlows() { return IsFast(); }
	public static bool HasReverbSound() { return IsFast(); }
	#endregion

	#region CAR
	public static string GetCarTextureQualityFolder(eCarTextureType type, bool isShowroom)
	{
		eTextureQuality quality = isShowroom ? eTextureQuality.Large : CAR_TEXTURE_QUALITIES[(int)GetGrade()][(int)type];
		return GetTextureQualityFolderName(quality);
	}

	/// <summary>
	/// Same folder as GetCarTextureQualityFolder.
	/// </summary>
	public static string GetCarTextureQuality(eCarTextureType type, bool isShowroom)
	{
		return GetCarTextureQualityFolder(type, isShowroom);
	}

	/// <summary>
	/// Fast devices reflect the track's cube map, the others a cheaper sphere map.
	/// </summary>
	public static string GetCarShader()
	{
		return IsFast() ? "Ratrod/Car/BodyCube" : "Ratrod/Car/BodyEnvMap";
	}

	public static string GetShowroomCarShader()
	{
		return "Ratrod/Car/ShowroomCube";
	}

	public static string GetWindowShader(bool isShowroom, eCarDriver carDriver, eCarType carType, bool isMainMenu)
	{
		if (isShowroom || isMainMenu)
		{
			return "Ratrod/Car/WindowShowroom";
		}
		return (carDriver == eCarDriver.player && !IsSlow()) ? "Ratrod/Car/Window" : "Ratrod/Car/WindowSimple";
	}

	public static string GetSpoilerShader(bool isShowroom)
	{
		return isShowroom ? "Ratrod/Car/SpoilerShowroom" : "Ratrod/Car/Spoiler";
	}

	public static string GetWheelShader(bool isShowroom)
	{
		return isShowroom ? "Ratrod/Car/WheelShowroom" : "Ratrod/Car/Wheel";
	}

	public static string GetShadowShader()
	{
		return "Ratrod/Car/Shadow";
	}

	/// <summary>
	/// The driver model sits in the player's car and in the main menu car.
	/// </summary>
	public static bool GetHasDriver(eCarDriver carDriver, eCarType carType, bool isMainMenu)
	{
		return isMainMenu || (carDriver == eCarDriver.player && !IsSlow());
	}

	public static eSuspensionQualityType GetSuspensionQuality(eCarDriver carDriver)
	{
		if (IsSlow())
		{
			return eSuspensionQualityType.none;
		}
		return (carDriver == eCarDriver.player && IsFast()) ? eSuspensionQualityType.full : eSuspensionQualityType.front_rear;
	}

	public static bool HasDynamicBumpers() { return !IsSlow(); }
	public static bool HasDynamicShadow() { return IsFast(); }
	public static bool HasFakeLighting() { return !IsFast(); }
	public static bool HasBackfire() { return !IsSlow(); }
	public static bool HasSparks() { return !IsSlow(); }

	public static bool HasVolumetricConeLight(bool isOpponent)
	{
		return IsFast() && !isOpponent;
	}

	public static bool HasLightBeams(eCarDriver carDriver)
	{
		return !IsSlow() || carDriver == eCarDriver.player;
	}

	public static bool HasGroundLight(eCarDriver carDriver)
	{
		return IsFast() || (!IsSlow() && carDriver == eCarDriver.player);
	}
	#endregion

	#region PARTICLES
	public static bool HasTireSmoke(bool isOpponent)
	{
		return !isOpponent || !IsSlow();
	}

	public static bool HasDirtParticles(bool isOpponent)
	{
		return IsFast() || (!IsSlow() && !isOpponent);
	}

	public static bool HasSkidMarks(bool isOpponent)
	{
		return !isOpponent || !IsSlow();
	}

	/// <summary>
	/// The amounts are the same when a race starts and when its effects are reset for the replay.
	/// </summary>
	public static int GetSkidMarkQuantity(bool isReset, bool isOpponent)
	{
		int grade = (int)GetGrade();
		return isOpponent ? SKIDMARKS_OPPONENT[grade] : SKIDMARKS_PLAYER[grade];
	}

	public static float GetTireSmokeEmissionRate(bool isReset, bool isOpponent)
	{
		int grade = (int)GetGrade();
		return isOpponent ? SMOKE_EMISSION_OPPONENT[grade] : SMOKE_EMISSION_PLAYER[grade];
	}

	public static float GetTireSmokeLifetime(bool isReset, bool isOpponent)
	{
		int grade = (int)GetGrade();
		return isOpponent ? SMOKE_LIFETIME_OPPONENT[grade] : SMOKE_LIFETIME_PLAYER[grade];
	}

	/// <summary>
	/// Particle prefabs under CAR_SPECS.c_szParticlePathRoot. The off-track dust follows the
	/// current track's ground; tracks without snow have no snow particles.
	/// </summary>
	public static string GetTiresmokePrefabName()
	{
		return IsFast() ? "tireSmoke_shuriken" : "tireSmoke_low_shuriken";
	}

	public static string GetTiresmokeOfftrackPrefabName()
	{
		return TRACKS.GetOfftrackParticlePrefix() + "_offtrack_shuriken";
	}

	public static string GetTiresmokeSnowPrefabName()
	{
		string snow = TRACKS.GetSnowParticleName();
		if (snow == string.Empty)
		{
			return string.Empty;
		}
		return snow + "_offtrack_shuriken";
	}
	#endregion

	#region HUD_AND_SOUND
	public static bool HasIngameGlow() { return !IsSlow(); }
	public static bool HasMaskMapFullSize() { return IsFast(); }

	/// <summary>
	/// Kamcord game recording exists only in the iOS builds.
	/// </summary>
	public static bool HasKamcord()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer && IsFast();
	}

	public static float GetCurrentComboRefreshTime()
	{
		return COMBO_REFRESH_TIMES[(int)GetGrade()];
	}

	public static int GetCurrentMaskMapFrameSkip()
	{
		return MASKMAP_FRAME_SKIPS[(int)GetGrade()];
	}

	public static FilterMode GetFontFilterMode()
	{
		return IsSlow() ? FilterMode.Point : FilterMode.Bilinear;
	}

	public static bool IsSoundHighQuality()
	{
		return !IsSlow();
	}
	#endregion
}
