/*
 * Owns one UpgradeProgress per car type and moves their state to and from PlayerPrefsExt. Each
 * car's upgrade is stored under the car's save name joined to the upgrade's save name, holding the
 * stage bitmask, and under that key plus "allunlocked", holding 1 or 0. GetCarUpgradeAdd turns a
 * car's progress into a stat bonus.
 */
using UnityEngine;

public class Upgrades
{
    private UpgradeProgress[] m_arUpgradeProgress   = new UpgradeProgress[(int)eCarType.Count];
    private static          string  c_szAllUnlockedName = "allunlocked";

    public Upgrades()
    {
        for (int i = 0; i < (int)eCarType.Count; ++i)
        {
            // Every slot is filled here, so the other methods can index any car without a null
            // check.
            m_arUpgradeProgress[i] = new UpgradeProgress();
        }
    
        Reset();
    }

    public void Reset()
    {
        for (int c = 0; c < (int)eCarType.Count; ++c)
        {
            m_arUpgradeProgress[c].Reset();
        }
    }

    public UpgradeProgress GetUpgradeProgress(eCarType car)
    {
        return m_arUpgradeProgress[(int)car];
    }
    
    public int GetCarUpgradeValue(eCarType car, eUpgradeType type)
    {
        return m_arUpgradeProgress[(int)car].GetUpgradeValueSum(type);
    }

    public float GetCarUpgradeRatio(eCarType car, eUpgradeType type)
    {
        return m_arUpgradeProgress[(int)car].GetUpgradeValueRatio(type);
    }

    public float GetCarUpgradeAdd(eCarType car, eUpgradeType type)
    {
        // Ratio of purchased value, times the car's cap for that type, times its max stat: 0.5 *
        // 0.45 * 200 = 45.
        return GetCarUpgradeRatio( car, type) * UPGRADES.GetCarUpgradeMaxValue(car, type) * CAR_SPECS.GetCarMaxStats(car).GetStat(type);
    }
    
    public void LoadValuesFromPlayerPrefsExt()
    {
        for (int c = 0; c < (int)eCarType.Count; ++c)
        {
            string carName = CAR_SPECS.GetSaveCarName((eCarType)c);
            for (int u = 0; u < (int)eUpgrade.Count; ++u)
            {
                string upgradeName = UPGRADES.GetSaveUpgradeName((eUpgrade)u);
                // A missing key reads as 0, meaning no stage bought.
                int upgradeData = PlayerPrefsExt.GetInt(carName + upgradeName, 0);
                m_arUpgradeProgress[c].SetUpgradeStageBits((eUpgrade)u, upgradeData);
                
                int upgradeAllUnlockData = PlayerPrefsExt.GetInt(carName + upgradeName + c_szAllUnlockedName, 0);
				// Only a stored 1 counts as unlocked; any other value clears the flag.
				m_arUpgradeProgress[c].SetUpgradeAllUnlocked((eUpgrade)u, upgradeAllUnlockData == 1 ? true : false);
            }
        }
    }
    
    public void SaveValuesToPlayerPrefsExt(int debugForcedValue = -1)
    {
        for (int c = 0; c < (int)eCarType.Count; ++c)
        {
            string carName = CAR_SPECS.GetSaveCarName((eCarType)c);
            for (int u = 0; u < (int)eUpgrade.Count; ++u)
            {
                string upgradeName = UPGRADES.GetSaveUpgradeName((eUpgrade)u);
                // A debugForcedValue other than -1 is written as the mask of every upgrade of
                // every car, while the all-unlocked flags are still saved from the real state.
                if (debugForcedValue == -1)
                {
                    PlayerPrefsExt.SetInt( carName + upgradeName, m_arUpgradeProgress[c].GetUpgradeStageBits((eUpgrade)u));
                }
                else
                {
                    PlayerPrefsExt.SetInt( carName + upgradeName, debugForcedValue);
                }
                
                PlayerPrefsExt.SetInt(carName + upgradeName + c_szAllUnlockedName, m_arUpgradeProgress[c].IsUpgradeAllUnlocked((eUpgrade)u) ? 1 : 0);
            }
        }
    }
}
