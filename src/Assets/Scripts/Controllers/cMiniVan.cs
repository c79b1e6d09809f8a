/*
 * Computes mini van figures from per-level economy data: delivery capacity, upgrade costs, how
 * many upgrades the player's coins cover, and the super cash paid when an upgrade crosses a boost
 * level. Open loads the level list and Close drops it, so every lookup here must run between the
 * two. Each coin change reruns the affordability count and raises OnPlayerMinivanUpgradesAvailable
 * with it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cMiniVan : Singleton<cMiniVan>
{
    /// <summary>
    /// Level table indexed by level minus one; null before Open and after Close.
    /// </summary>
    private List<mMiniVan> _miniVansLevels;
    public delegate void PlayerMinivanUpgradesAvailable(int upgradeLevel);
    /// <summary>
    /// Raised with the number of affordable upgrades, or -1 when none can be bought.
    /// </summary>
    public static event PlayerMinivanUpgradesAvailable OnPlayerMinivanUpgradesAvailable;

	public void Open()
    {
        this._miniVansLevels = cEconomyReader.Instance.MiniVanLevelList;
    }

    public void Close()
    {
        this._miniVansLevels = null;
    }

    public void OnEnable()
    {
        cPlayer.OnPlayerCoinsChange += this.CalculateUpgradeArrows;
    }

    public void OnDisable()
    {
        cPlayer.OnPlayerCoinsChange -= this.CalculateUpgradeArrows;
    }

    public double GetTotalTransportation(int level)
    {
        return this.GetTotalTransportation(level, cGameplay.Instance.CurrentContinentID, cGameplay.Instance.CurrentRegionID);
    }

    /// <summary>
    /// Since bagSize divided by its loading time is always 4, capacity is bagSize / (4 +
    /// DistanceConstant / WalkingSpeed) * TransportersCount. Example: load 100, multiplier 2,
    /// distance 10, speed 5 and 3 transporters give 200 / (4 + 2) * 3 = 100. DistanceConstant /
    /// WalkingSpeed is integer division, so 10 / 4 gives 2.
    /// </summary>
    public double GetTotalTransportation(int level, ContinentID continentID, RegionID regionID)
    {
        if (level < 1) //None bought
        {
            return 0;
        }

        int levelIndex = level - 1;

        mMiniVan miniVanlevelModel = this._miniVansLevels[levelIndex];
        double refBagSize = miniVanlevelModel.LoadPerTransporter * cPlayer.Instance.GetRegionMultiplier(continentID, regionID);
        double refBagLoadingTime = refBagSize / 4.0f;

        double totalCapacity = refBagSize / ((refBagSize / refBagLoadingTime) +
                               (miniVanlevelModel.DistanceConstant / miniVanlevelModel.WalkingSpeed)) *
                               miniVanlevelModel.TransportersCount;

        return totalCapacity;
    }

    /// <summary>
    /// Returns a copy of the entry, so callers can change it without touching the table; level must
    /// be at least 1.
    /// </summary>
    public mMiniVan GetMiniVanObject(int level)
    {
        int levelIndex = level - 1;

        mMiniVan miniVanlevelModel = this._miniVansLevels[levelIndex];
        mMiniVan miniVanModel = new mMiniVan(miniVanlevelModel);

        return miniVanModel;
    }

    public double GetUpgradeCost(int currentLevel, int maxLevel)
    {
		return this.GetUpgradeCost(currentLevel, maxLevel, 1.0f);
    }

    /// <summary>
    /// Sums maxLevel steps from currentLevel, each costing InitialCost[0] * CostMultiplier[0]
    /// raised to the entry's Level, then scales the total. The end index is capped at
    /// kMaxMiniVanLevel - 1, so at the top level the loop does not run and the cost is 0.
    /// </summary>
    public double GetUpgradeCost(int currentLevel, int maxLevel, double managerCostMultiplier)
    {
        int levelIndex = currentLevel - 1;

        int maxCount = levelIndex + maxLevel;
        if (maxCount >= kGame.kMaxMiniVanLevel)
        {
            maxCount = kGame.kMaxMiniVanLevel - 1;
        }

        double upgradeCost = 0.0f;
        mCostFactors usedCostFactor = null;
        for (int i = levelIndex; i < maxCount; i++)
        {
            usedCostFactor = cUtils.Instance.GetCostFactor(this._miniVansLevels[i].Level);
            upgradeCost += usedCostFactor.InitialCost[0] * Math.Pow(usedCostFactor.CostMultiplier[0], this._miniVansLevels[i].Level);
        }

        return upgradeCost * managerCostMultiplier;
    }

    /// <summary>
    /// Buys levels greedily while the coins cover the running total plus the next step. Example:
    /// 100 coins and steps of 30, 50 and 80 give maxLevel 2 and a return of 80. If no step is
    /// affordable, maxLevel is -1 and the return is the next step's price.
    /// </summary>
    public double GetUpgradeCost(double playerCoins, int currentLevel, double managerCostMultiplier, out int maxLevel)
    {
        maxLevel = 0;
        double totalUpgradeCost = 0;
        double upgradeCost = this.GetUpgradeCost(currentLevel, 1, managerCostMultiplier);
        while (playerCoins >= (totalUpgradeCost + upgradeCost) && currentLevel < kGame.kMaxMiniVanLevel)
        {
            totalUpgradeCost += upgradeCost;
            currentLevel++;
            maxLevel++;
            upgradeCost = this.GetUpgradeCost(currentLevel, 1, managerCostMultiplier);
        }

        if (maxLevel == 0)
        {
            maxLevel = -1;
            totalUpgradeCost = this.GetUpgradeCost(currentLevel, 1, managerCostMultiplier);
        }

        return totalUpgradeCost;
    }

    /// <summary>
    /// Follows the NextBoostLevel chain, paying kMiniVanNextBoostLevelReward for each boost level
    /// up to currentLevel + upgradeLevel (capped). Example: level 8 with 15 upgrades targets 23; if
    /// 8 points to 10 and 10 points to 25, one reward is paid. The loop stops only once a
    /// NextBoostLevel exceeds the target.
    /// </summary>
    public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
    {
        if (currentLevel >= kGame.kMaxMiniVanLevel)
        {
            return;
        }

        int levelIndex = currentLevel - 1;
        mMiniVan levelModel = this._miniVansLevels[levelIndex];

        int superCash = 0;
        int boostLevel = currentLevel + upgradeLevel;
        if (boostLevel > kGame.kMaxMiniVanLevel)
        {
            boostLevel = kGame.kMaxMiniVanLevel;
        }

        while (levelModel.NextBoostLevel <= boostLevel)
        {
            superCash += kGame.kMiniVanNextBoostLevelReward;
            levelIndex = levelModel.NextBoostLevel - 1;
            levelModel = this._miniVansLevels[levelIndex];
        }

        if (superCash > 0)
        {
            if(cMasterPrefs.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
            {
                cHUD.Instance.AnimateReward(superCash, RewardType.SuperCash);
            }
            else
            {
                cPlayer.Instance.AddSuperCash(superCash);
            }

            cGameAudio.Instance.PlaySFX(kAudio.SFX.HireManager);
            cGameAnalytics.Instance.SendGemsResourceSourceEvent(superCash, "Upgrade", "Minivan");
        }
        else
        {
            cGameAudio.Instance.PlaySFX(kAudio.SFX.Upgrade);
        }
    }

    private void CalculateUpgradeArrows()
    {
        int miniVanLevel = cPlayer.Instance.GetMiniVanLevel();
        int maxLevel = -2;
        cMiniVan.Instance.GetUpgradeCost(cPlayer.Instance.GetTotalCoins(), miniVanLevel, cGameplay.Instance.GetMinivanUpgradeBoostMultiplier(), out maxLevel);
        
        if(OnPlayerMinivanUpgradesAvailable != null)
        {
            OnPlayerMinivanUpgradesAvailable(maxLevel);
        }
    }
}
