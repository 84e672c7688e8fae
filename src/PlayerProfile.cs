using System.Collections;
using UnityEngine;

/// <summary>
/// The saved player: name, e-mail addresses, cash, bought upgrades and the progress figures the
/// profile page shows. Every value lives in PlayerPrefsExt (read on use, written at once), so the
/// profile survives a restart once the preferences are saved; bought upgrade stages are held in
/// an Upgrades table loaded by LoadProfile and written by SaveProfile.
/// </summary>
public class PlayerProfile
{
	private static readonly string KEY = "PROFILE_";
	private static readonly string KEY_NAME = KEY + "NAME";
	private static readonly string KEY_NAME_UPDATED = KEY + "NAME_UPDATED";
	private static readonly string KEY_EMAIL = KEY + "EMAIL";
	private static readonly string KEY_FB_EMAIL = KEY + "FB_EMAIL";
	private static readonly string KEY_MONEY = KEY + "MONEY";
	private static readonly string KEY_HAS_CAR = KEY + "HAS_CAR";
	private static readonly string KEY_UNLOCK_ALL_COUNT = KEY + "UNLOCK_ALL_COUNT_";

	/// <summary>
	/// Name of a profile the player has not named yet; it is not accepted as a player name.
	/// </summary>
	public static readonly string DEFAULT_NAME = "PLAYER";
	public const int MAX_NAME_LENGTH = 12;

	/// <summary>
	/// Cash a new account starts with.
	/// </summary>
	public const int FRESH_ACCOUNT_MONEY = 1000;

	/// <summary>
	/// Upgrade stages above Stage1 that medals unlock: 12 upgrades times stages 2 to 4.
	/// </summary>
	private const int c_firstUnlockableStage = (int)eUpgradeStage.Stage2;

	private Upgrades m_upgrades = new Upgrades();

	public PlayerProfile()
	{
	}

	#region PROFILE_DATA
	public string Name
	{
		get { return PlayerPrefsExt.GetString(KEY_NAME, DEFAULT_NAME); }
		set
		{
			PlayerPrefsExt.SetString(KEY_NAME, value);
			PlayerPrefsExt.SetInt(KEY_NAME_UPDATED, 1);
		}
	}

	/// <summary>
	/// True once the player gave the profile a name.
	/// </summary>
	public bool IsUpdatedName
	{
		get { return PlayerPrefsExt.GetInt(KEY_NAME_UPDATED, 0) == 1; }
	}

	public string Email
	{
		get { return PlayerPrefsExt.GetString(KEY_EMAIL, string.Empty); }
		set { PlayerPrefsExt.SetString(KEY_EMAIL, value); }
	}

	public string FBemail
	{
		get { return PlayerPrefsExt.GetString(KEY_FB_EMAIL, string.Empty); }
		set { PlayerPrefsExt.SetString(KEY_FB_EMAIL, value); }
	}

	public int Money
	{
		get { return PlayerPrefsExt.GetInt(KEY_MONEY, 0); }
		set { PlayerPrefsExt.SetInt(KEY_MONEY, value); }
	}

	/// <summary>
	/// A name is valid when it holds 1 to 12 characters and is not the unnamed profile's name.
	/// Callers pass it trimmed and upper-cased.
	/// </summary>
	public static bool IsValidPlayerName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}

		string trimmed = name.Trim();
		if (trimmed.Length == 0 || trimmed.Length > MAX_NAME_LENGTH)
		{
			return false;
		}

		return trimmed.ToUpper() != DEFAULT_NAME;
	}

	/// <summary>
	/// False until the player bought or picked a car in the vehicle selection.
	/// </summary>
	public bool GetHasCar()
	{
		return PlayerPrefsExt.GetInt(KEY_HAS_CAR, 0) == 1;
	}

	public void SetHasCar(bool hasCar)
	{
		PlayerPrefsExt.SetInt(KEY_HAS_CAR, hasCar ? 1 : 0);
	}

	public eCarType GetCurrentCar()
	{
		return CAR_SPECS.GetCurrentCar();
	}

	/// <summary>
	/// index is a position in the car unlock order.
	/// </summary>
	public void SetCurrentCarIndex(int index)
	{
		CAR_SPECS.SetCurrentCarIndex(index);
	}
	#endregion

	#region PROGRESS
	public long CareerTotal
	{
		get { return SCORE.CareerTotal; }
	}

	public int EventWon
	{
		get { return SCORE.EventWon; }
	}

	/// <summary>
	/// Cars unlocked besides the one every account starts with.
	/// </summary>
	public int TotalUnlockedCar
	{
		get
		{
			int count = 0;
			for (int i = 0; i < CAR_SPECS.GetProgressTotal(); i++)
			{
				if (!CAR_SPECS.IsCarLocked(i))
				{
					count++;
				}
			}
			return Mathf.Max(0, count - 1);
		}
	}

	/// <summary>
	/// Tracks unlocked besides the first one, counted over the tracks of this app type.
	/// </summary>
	public int TotalUnlockedTrack
	{
		get
		{
			int count = 0;
			for (int i = 0; i < TRACKS.GetProgressTotal(); i++)
			{
				if (!TRACKS.IsTrackLocked(i))
				{
					count++;
				}
			}
			return Mathf.Max(0, count - 1);
		}
	}

	/// <summary>
	/// Achievements done on the tracks of this app type, five per track.
	/// </summary>
	public int TotalAchievement
	{
		get
		{
			int count = 0;
			for (int i = 0; i < TRACKS.GetProgressTotal(); i++)
			{
				count += ACHIEVEMENT.GetAchievementCount(TRACKS.GetTrackUnlockOrder(i));
			}
			return count;
		}
	}

	/// <summary>
	/// Upgrade stages 2 to 4 unlocked so far (Stage1 of every upgrade comes with the account).
	/// </summary>
	public int GetTotalUpgradeCount()
	{
		int count = 0;
		for (int u = 0; u < (int)eUpgrade.qty; u++)
		{
			for (int s = c_firstUnlockableStage; s < (int)eUpgradeStage.qty; s++)
			{
				if (!UNLOCKING.IsLocked((eUpgrade)u, (eUpgradeStage)s))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Share of the game unlocked, 0 to 100: cars and tracks unlocked besides the starting ones
	/// over all that can be unlocked.
	/// </summary>
	public int Progress
	{
		get
		{
			int total = (CAR_SPECS.GetProgressTotal() - 1) + (TRACKS.GetProgressTotal() - 1);
			if (total <= 0)
			{
				return 100;
			}

			int unlocked = TotalUnlockedCar + TotalUnlockedTrack;
			return Mathf.Clamp(Mathf.FloorToInt(100f * unlocked / total), 0, 100);
		}
	}
	#endregion

	#region UPGRADES
	public bool IsUpgradeStagePurchased(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
	{
		return m_upgrades.GetUpgradeProgress(car).IsUpgradeStagePurchased(upgrade, stage);
	}

	public void SetUpgradeStagePurchased(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
	{
		m_upgrades.GetUpgradeProgress(car).SetUpgradeStagePurchased(upgrade, stage);
	}

	/// <summary>
	/// Stages are bought in order: Stage1 always, a later stage once the one before it is owned.
	/// </summary>
	public bool IsUpgradeStagePurchasable(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
	{
		if (stage <= eUpgradeStage.Stage1)
		{
			return true;
		}

		return IsUpgradeStagePurchased(car, upgrade, (eUpgradeStage)((int)stage - 1));
	}

	public bool IsUpgradeAllUnlocked(eCarType car, eUpgrade upgrade)
	{
		return m_upgrades.GetUpgradeProgress(car).IsUpgradeAllUnlocked(upgrade);
	}

	public void SetUpgradeAllUnlocked(eCarType car, eUpgrade upgrade, bool isUnlocked)
	{
		m_upgrades.GetUpgradeProgress(car).SetUpgradeAllUnlocked(upgrade, isUnlocked);
	}

	/// <summary>
	/// How many times "unlock all" was bought in a category, over all cars.
	/// </summary>
	public int GetUnlockAllCount(eUpgradeCategory category)
	{
		return PlayerPrefsExt.GetInt(KEY_UNLOCK_ALL_COUNT + category.ToString(), 0);
	}

	public void SetUnlockAllCount(eUpgradeCategory category, int count)
	{
		PlayerPrefsExt.SetInt(KEY_UNLOCK_ALL_COUNT + category.ToString(), count);
	}

	/// <summary>
	/// Stat a car has now, on the scale of CAR_SPECS.GetCarMaxStats: the part of the maximum that
	/// upgrades cannot add, plus what the bought stages add, plus the tuning offset. With every
	/// stage bought it equals the maximum plus the offset.
	/// </summary>
	public float GetCarCurrentValue(eCarType car, eUpgradeType type)
	{
		float maxStat = CAR_SPECS.GetCarMaxStats(car).GetStat(type);
		float baseStat = maxStat * (1f - UPGRADES.GetCarUpgradeMaxValue(car, type));
		return baseStat + m_upgrades.GetCarUpgradeAdd(car, type) + GetUpgradeTypeSettingOffset(car, type);
	}

	/// <summary>
	/// What buying one more stage would add to the stat, for the preview bar.
	/// </summary>
	public float GetPreviewUpgradeStage(eCarType car, eUpgrade upgrade, eUpgradeStage stage)
	{
		eUpgradeType type = UPGRADES.GetUpgradeType(upgrade);
		float ratio = UPGRADES.GetUpgradeValueRatio(upgrade, stage);
		return ratio * UPGRADES.GetCarUpgradeMaxValue(car, type) * CAR_SPECS.GetCarMaxStats(car).GetStat(type);
	}

	/// <summary>
	/// The acceleration tuning slider trades acceleration for top speed: at its middle (0.5) no
	/// offset, at either end up to SLIDER_ACCEL_TS_VALUE more of one and as much less of the other.
	/// The other stats have no tuning offset.
	/// </summary>
	public float GetUpgradeTypeSettingOffset(eCarType car, eUpgradeType type)
	{
		float setting = (CAR_SPECS.GetAcceleration(car) * 2f - 1f) * UPGRADES.SLIDER_ACCEL_TS_VALUE;

		switch (type)
		{
		case eUpgradeType.Acceleration:
			return setting;
		case eUpgradeType.TopSpeed:
			return -setting;
		}
		return 0f;
	}

	/// <summary>
	/// Turns the car's current stats into the driving values in CONST before a race.
	/// </summary>
	public void ApplyCarUpgrades(eCarType car)
	{
		if (car == eCarType.car_current)
		{
			car = CONST.CAR_TYPE;
		}

		CarStats stats = new CarStats(Mathf.Clamp01(GetCarCurrentValue(car, eUpgradeType.Acceleration)),
		                              Mathf.Clamp01(GetCarCurrentValue(car, eUpgradeType.TopSpeed)),
		                              Mathf.Clamp01(GetCarCurrentValue(car, eUpgradeType.Handling)),
		                              Mathf.Clamp01(GetCarCurrentValue(car, eUpgradeType.Braking)));

		CAR_SPECS.initCarProperty();
		CAR_SPECS.initCarStats(stats);
	}
	#endregion

	#region MULTIPLAYER
	/// <summary>
	/// What the other player needs to show this player's car: name, car position in the unlock
	/// order and costume, each as a string.
	/// </summary>
	public Hashtable GetMMSerializedData()
	{
		eCarType car = GetCurrentCar();
		CarCostume costume = CAR_CUSTOMIZATION.GetCarCostume(car);

		Hashtable data = new Hashtable();
		data.Add("name", Name);
		data.Add("car_index", CAR_SPECS.GetCurrentCarIndex().ToString());
		data.Add("car_body_kit", costume.bodyKit.ToString());
		data.Add("car_body_color", costume.bodyColor.ToString());
		data.Add("car_wheel", costume.wheel.ToString());
		data.Add("car_wheel_color", costume.wheelColor.ToString());
		data.Add("car_window_tint", costume.windowColor.ToString());
		data.Add("car_spoiler", costume.spoiler.ToString());
		return data;
	}
	#endregion

	#region LOAD_SAVE
	public void LoadProfile()
	{
		m_upgrades.LoadValuesFromPlayerPrefsExt();
	}

	public void SaveProfile()
	{
		m_upgrades.SaveValuesToPlayerPrefsExt();
		PlayerPrefsExt.Save();
	}

	/// <summary>
	/// Starting gifts of a new account.
	/// </summary>
	public void SetFreshAccount()
	{
		Money = FRESH_ACCOUNT_MONEY;
	}

	/// <summary>
	/// Wipes the saved game and starts a new account. What is not the player's game is kept: the
	/// licence check result, the bought app type, the device id and the start count.
	/// </summary>
	public void Reset()
	{
		eAppType appType = GAME_SETTINGS.AppType;
		string uuid = PlayerPrefs.GetString(CONST.UUID_KEY, CONST.DEFAULT_UUID);
		GameUtil.SaveLicenseInfo();

		PlayerPrefs.DeleteAll();

		GameUtil.RestoreLicenseInfo();
		GAME_SETTINGS.AppType = appType;
		if (uuid != CONST.DEFAULT_UUID)
		{
			PlayerPrefs.SetString(CONST.UUID_KEY, uuid);
		}
		CONST.SaveRunCount();

		m_upgrades.Reset();
		UNLOCKING.Reset();
		CAR_CUSTOMIZATION.SetFreshProfile();
		SetFreshAccount();

		SaveProfile();
	}
	#endregion
}
