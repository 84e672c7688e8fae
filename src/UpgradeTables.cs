/*
 * Static upgrade tables: save-key names, per-car caps per upgrade type, each upgrade's type, and
 * per-stage value and price tables. The value and price tables are flat, one row per upgrade, read
 * at stage plus stage count times upgrade. Per-type totals are computed by InitValues and cached;
 * the total-sum getters run it themselves if it has not run yet.
 */
using UnityEngine;

public class UPGRADES
{
	/// <summary>
	/// One slot per upgrade type; FlushTempUpgrade zeroes the first eUpgradeType.Count of them.
	/// </summary>
	public static float[]   TEMP_UPGRADE    = new float[4];

    public static float     SLIDER_ACCEL_TS_VALUE   = 0.05f;
    public static float     SLIDER_STEERING_OFFSET  = 0.2f;
    public static float     SLIDER_SUSPENSION_OFFSET= 0.6f;
    public static float     SLIDER_WEIGHT_OFFSET    = 10.0f;

    /// <summary>
    /// Indexed by eUpgrade; each name becomes part of a PlayerPrefsExt key, so changing one loses
    /// that upgrade's saved progress.
    /// </summary>
    private static string[] arSaveUpgradeNames = new string[]
    {
        "airfilter",
        "exhaust",
        "ecu",
        "engineoil",

        "clutch",
        "lubricants",

        "transmission",
        "flywheel",

        "tires",
        "suspension",

        "handbrake",
        "weightreduction"
    };
    
    /// <summary>
    /// Read as [car][upgrade type] by GetCarUpgradeMaxValue; each row holds four entries, one per
    /// type index.
    /// </summary>
    private static float[][] arCarUpgradeMaxValues = new float[][]
    {
        new float[] { 0.45f,    0.50f,  0.60f,  0.50f },
        new float[] { 0.45f,    0.55f,  0.60f,  0.65f },
        new float[] { 0.45f,    0.40f,  0.65f,  0.60f },
        new float[] { 0.50f,    0.50f,  0.55f,  0.45f },
        new float[] { 0.40f,    0.50f,  0.60f,  0.55f },
        new float[] { 0.55f,    0.50f,  0.40f,  0.45f },
        new float[] { 0.55f,    0.50f,  0.60f,  0.55f },
        new float[] { 0.55f,    0.50f,  0.65f,  0.60f },
        new float[] { 0.40f,    0.50f,  0.60f,  0.55f },
        new float[] { 0.40f,    0.45f,  0.60f,  0.55f },
        new float[] { 0.50f,    0.45f,  0.40f,  0.50f },
        new float[] { 0.35f,    0.40f,  0.55f,  0.50f },
		new float[] { 0.35f,    0.40f,  0.55f,  0.50f },
		new float[] { 0.55f,    0.50f,  0.40f,  0.45f },
        new float[] { 0.45f,    0.50f,  0.60f,  0.55f },
	    new float[] { 0.55f,    0.50f,  0.65f,  0.60f },
        new float[] { 0.50f,    0.45f,  0.40f,  0.50f },
        new float[] { 0.50f,    0.45f,  0.50f,  0.45f },
        new float[] { 0.55f,    0.55f,  0.60f,  0.55f },
        new float[] { 0.45f,    0.50f,  0.60f,  0.50f },
        new float[] { 0.50f,    0.45f,  0.50f,  0.55f }
    };

    /// <summary>
    /// Type of each upgrade, indexed by eUpgrade; it decides which per-type totals and sums that
    /// upgrade counts towards.
    /// </summary>
    private static eUpgradeType[] arUpgradeTypes = new eUpgradeType[]//saving-ok
    {
        eUpgradeType.Acceleration,
        eUpgradeType.Acceleration,
        eUpgradeType.TopSpeed,
        eUpgradeType.Acceleration,
        eUpgradeType.Acceleration,
        eUpgradeType.TopSpeed,
        eUpgradeType.TopSpeed,
        eUpgradeType.Acceleration,
        eUpgradeType.Handling,
        eUpgradeType.Handling,
        eUpgradeType.Braking,
        eUpgradeType.Handling
    };

    /// <summary>
    /// Laid out in rows of five, one row per upgrade, with stage 0 worth nothing in every row.
    /// </summary>
    private static int[] arUpgradeValues = new int[]//saving-ok
    {
        0,  3,  8, 18, 30,
        0,  5, 15, 30, 50,
        0, 10, 25, 45, 70,
        0,  3,  8, 16, 28,
        0,  5, 15, 30, 50,
        0,  5, 15, 30, 50,
        0,  5, 15, 30, 50,
        0, 10, 25, 45, 70,
        0, 10, 25, 45, 70,
        0, 10, 25, 45, 70,
        0, 10, 25, 45, 70,
        0,  5, 15, 30, 50
    };
    
    /// <summary>
    /// Same layout as arUpgradeValues; the per-type price totals are summed from it.
    /// </summary>
    private static int[] arUpgradePrices = new int[]//saving-ok
    {
        0, 50, 60, 350, 400,
        0, 50, 500, 250, 1000,
        0, 16, 600, 450, 1100,
        0, 15, 14, 11, 21,
        0, 400, 500, 700, 1500,
        0, 6, 13, 23, 20,
        0, 600, 1200, 2400, 3000,
        0, 150, 300, 400, 450,
        0, 900, 1200, 1500, 1900,
        0, 250, 650, 450, 1200,
        0, 250, 500, 600, 800,
        0, 600, 1000, 1400, 1800
    };
    
    /// <summary>
    /// -1 marks a total not yet computed; InitValues replaces all four.
    /// </summary>
    private static int[] arUpgradeValueSums = new int[4] { -1, -1, -1, -1 };
    private static int[] arUpgradePriceSums = new int[4] { -1, -1, -1, -1 };

    public static string GetSaveUpgradeName(eUpgrade upgrade)
    {
        return arSaveUpgradeNames[(int)upgrade];
    }

    public static float GetCarUpgradeMaxValue(eCarType car, eUpgradeType type)
    {
        return arCarUpgradeMaxValues[(int)car][(int)type];
    }

    /// <summary>
    /// For each of the four type indices, resets both totals and adds the value and price of every
    /// stage of every upgrade of that type; with five stages, the upgrade at index 10 adds
    /// 0+10+25+45+70 = 150 to its type's value total.
    /// </summary>
    public static void InitValues()
    {
        for (int t = 0; t < 4; ++t)
        {
            arUpgradeValueSums[t] = 0;
            arUpgradePriceSums[t] = 0;

            for (int u = 0; u < (int)eUpgrade.Count; ++u)
            {
                if (t == (int)arUpgradeTypes[u])
                {
                    for (int s = 0; s < (int)eUpgradeStage.Count; ++s)
                    {
                        arUpgradeValueSums[t] += GetUpgradeValue((eUpgrade)u, (eUpgradeStage)s);
                        arUpgradePriceSums[t] += GetUpgradePrice((eUpgrade)u, (eUpgradeStage)s);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Relies on eUpgrade order: AirFilter through EngineOil is Performance, Clutch through
    /// Flywheel is DriveTrain, and every other value falls to Handling.
    /// </summary>
    public static eUpgradeCategory GetUpgradeCategory(eUpgrade upgrade)
    {
        if ((int)upgrade >= (int)eUpgrade.AirFilter &&
            (int)upgrade <= (int)eUpgrade.EngineOil)
        {
            return eUpgradeCategory.Performance;
        }
        else if ((int)upgrade >= (int)eUpgrade.Clutch &&
            (int)upgrade <= (int)eUpgrade.Flywheel)
        {
            return eUpgradeCategory.DriveTrain;
        }

        return eUpgradeCategory.Handling;
    }

    public static eUpgradeType GetUpgradeType(eUpgrade upgrade)
    {
        return arUpgradeTypes[(int)upgrade];
    }

    public static int GetUpgradeValue(eUpgrade upgrade, eUpgradeStage stage)
    {
        // With five stages, upgrade 2 at stage 3 reads index 3 + 5*2 = 13, which holds 45.
        return arUpgradeValues[(int)stage + (int)eUpgradeStage.Count * (int)upgrade];
    }

    public static float GetUpgradeValueRatio(eUpgrade upgrade, eUpgradeStage stage)
    {
        // Share of one stage's value in the whole table total for that upgrade's type.
        return ((float)GetUpgradeValue(upgrade, stage) / (float)GetUpgradeValueTotalSum(GetUpgradeType(upgrade)));
    }

    public static int GetUpgradePrice(eUpgrade upgrade, eUpgradeStage stage)
    {
        return arUpgradePrices[(int)stage + (int)eUpgradeStage.Count * (int)upgrade];
    }

    /// <summary>
    /// Runs InitValues on first use, while the cached entry is still -1, so callers need not
    /// initialise first.
    /// </summary>
    public static int GetUpgradeValueTotalSum(eUpgradeType type)
    {
        if (arUpgradeValueSums[(int)type] == -1)
        {
            InitValues();
            Debug.LogWarning("Sum is not initialised, call InitValues once first.");
        }
        return arUpgradeValueSums[(int)type];
    }

    public static int GetUpgradePriceTotalSum(eUpgradeType type)
    {
        if (arUpgradePriceSums[(int)type] == -1)
        {
            Debug.LogWarning("Sum is not initialised, call InitValues once first.");
            InitValues();
        }
        return arUpgradePriceSums[(int)type];
    }
	
	public static void FlushTempUpgrade()
	{
		for (int i = 0; i < (int)eUpgradeType.Count; i++)
		{
			TEMP_UPGRADE[i] = 0f;
		}
	}
}
