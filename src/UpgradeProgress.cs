/*
 * Holds one car's purchase state: for each upgrade, a bitmask of purchased stages and an
 * all-unlocked flag, both indexed by eUpgrade. GetUpgradeValueSum walks every upgrade of a type
 * and adds the UPGRADES value of each purchased stage; GetUpgradeValueRatio divides that by the
 * type's table total.
 */
using UnityEngine;

public class UpgradeProgress
{
    /// <summary>
    /// Bit n is set once stage n is bought: stages 1 and 3 give binary 1010, which is 10.
    /// </summary>
    private int[]   m_upgradeStages     = new int [(int)eUpgrade.Count];
    private bool[]  m_upgradeAllUnlocked= new bool[(int)eUpgrade.Count];
    
    public UpgradeProgress()
    {
        Reset();
    }
    
    public void Reset()
    {
        for (int i = 0; i < (int)eUpgrade.Count; ++i)
        {
            m_upgradeStages[i] = 0;
            m_upgradeAllUnlocked[i] = false;
        }
    }
    
    public int GetUpgradeStageBits(eUpgrade upgrade)
    {
        return m_upgradeStages[(int)upgrade];
    }
    
    /// <summary>
    /// Replaces the whole mask at once, as loading saved data does.
    /// </summary>
    public void SetUpgradeStageBits(eUpgrade upgrade, int bits)
    {
        m_upgradeStages[(int)upgrade] = bits;
    }
    
    public void SetUpgradeStagePurchased(eUpgrade upgrade, eUpgradeStage stage)
    {
        // OR-ing keeps stages already bought, and buying the same stage twice changes nothing.
        m_upgradeStages[(int)upgrade] |= 1 << ((int)stage % 32);
    }
    
    public bool IsUpgradeStagePurchased(eUpgrade upgrade, eUpgradeStage stage)
    {
        return (m_upgradeStages[(int)upgrade] & (1 << ((int)stage))) != 0;
    }
    
    public void SetUpgradeAllUnlocked(eUpgrade upgrade, bool isUnlocked = true)
    {
        m_upgradeAllUnlocked[(int)upgrade] = isUnlocked;
    }
    
    public bool IsUpgradeAllUnlocked(eUpgrade upgrade)
    {
        return m_upgradeAllUnlocked[(int)upgrade];
    }
    
    public int GetUpgradeValueSum(eUpgradeType type)
    {
        int ret = 0;
        for (int u = 0; u < (int)eUpgrade.Count; ++u)
        {
            if (UPGRADES.GetUpgradeType((eUpgrade)u) == type)
            {
                for (int s = 0; s < (int)eUpgradeStage.Count; ++s)
                {
                    if (IsUpgradeStagePurchased((eUpgrade)u, (eUpgradeStage)s))
                    {
                        ret += UPGRADES.GetUpgradeValue((eUpgrade)u, (eUpgradeStage)s);
                    }
                }
            }
        }
        return ret;
    }
    
    public float GetUpgradeValueRatio(eUpgradeType type)
    {
        int upgradeValue = GetUpgradeValueSum(type);
        // Example: a type whose table total is 150, with 35 of it purchased, gives about 0.233.
        return ((float)upgradeValue / (float)UPGRADES.GetUpgradeValueTotalSum(type));
    }
}
