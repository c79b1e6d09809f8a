/*
 * Computes farm economics from tables cached from cEconomyReader: per-level stats, per-farm
 * capacity factors and per-farm unlock data. Open must run before GetTotalExtraction,
 * GetFarmObject, GetUpgradeCost or UpdateSuperCashOnUpgrade, since these index the cached lists.
 * Extraction takes a level row, scales its capacity through GetWorkerCapacity with the farm factor
 * and region multiplier, derives speed with GetFarmingSpeed and feeds both into a cycle-time
 * formula. Upgrade pricing combines level cost factors, the farm's unlock cost and an optional
 * manager multiplier. Farm and level numbers are 1-based and become list indices by subtracting
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

public class kFarm
{
}

public class cFarm : Singleton<cFarm>
{
    /// <summary>
    /// Level table cached by Open; entry i holds the stats for level i+1.
    /// </summary>
    List<mFarm> _farmLevelList;
    /// <summary>
    /// Capacity factor per farm, cached by Open; entry i belongs to farm i+1.
    /// </summary>
    List<double> _farmCapacityList;

    public void Open ()
    {
		_farmLevelList = cEconomyReader.Singleton.FarmLevelsList;
		_farmCapacityList = cEconomyReader.Singleton.FarmCapacityList;
    }

    public void Close ()
    {
        _farmLevelList = null;
    }

    public double GetTotalExtraction(int farmNumber, int levelNumber)
    {
        return GetTotalExtraction(farmNumber, levelNumber, cGameplay.Singleton.CurrentContinentID, cGameplay.Singleton.CurrentRegionID);
    }

    public double GetTotalExtraction(int farmNumber, int levelNumber, ContinentID continentID, RegionID regionID)
    {
		// Only the upper end is clamped, so a number below 1 gives a negative index and the list
		// indexer throws.
		if(levelNumber > kGame.kMaxFarmLevel) levelNumber = kGame.kMaxFarmLevel;
		if(farmNumber > kGame.kMaxFarmCount) farmNumber = kGame.kMaxFarmCount;
        
        int levelIndex = levelNumber-1;
        int farmIndex = farmNumber-1;

        mFarm farm = _farmLevelList[levelIndex];

        double workerCapacity = GetWorkerCapacity(farmIndex, farm.WorkerCapacity, continentID, regionID);
        double farmingSpeed = GetFarmingSpeed(workerCapacity);
        double distance = GetTotalDistance(farm.WalkingTime, farm.WalkingSpeed);

        // Since farmingSpeed is capacity/4 and distance is walkingTime*walkingSpeed, the
        // denominator reduces to 4 + walkingTime per trip; e.g. capacity 100, walking time 6 and 2
        // farmers give 100/(4+6)*2 = 20.
        return (workerCapacity / ((workerCapacity / farmingSpeed) + (distance / farm.WalkingSpeed)) * farm.FarmersCount);
    }

    public double GetTotalDistance(double walkingTime, int walkingSpeed)
    {
        return (walkingTime * walkingSpeed);
    }

    public double GetWorkerCapacity(int farmIndex, double defaultWorkerCapacity)
    {
        return GetWorkerCapacity(farmIndex, defaultWorkerCapacity, cGameplay.Singleton.CurrentContinentID, cGameplay.Singleton.CurrentRegionID);
    }

    public double GetWorkerCapacity(int farmIndex, double defaultWorkerCapacity, ContinentID continentID, RegionID regionID)
    {
        double farmCapacity = _farmCapacityList[farmIndex];
        // Farm factor times the level's base capacity times the player's region multiplier; e.g.
        // 1.5 × 40 × 2 = 120.
        double workerCapacity = farmCapacity * defaultWorkerCapacity * cPlayer.Singleton.GetRegionMultiplier(continentID, regionID);
        
        return workerCapacity;
    }

    public double GetFarmingSpeed(double workerCapacity)
    {
        return workerCapacity / 4d;
    }

    public mFarm GetFarmObject(int farmNumber, int levelNumber)
    {
		if(levelNumber > kGame.kMaxFarmLevel) levelNumber = kGame.kMaxFarmLevel;
		if(farmNumber > kGame.kMaxFarmCount) farmNumber = kGame.kMaxFarmCount;
        
        mFarm model = new mFarm();
        int levelIndex = levelNumber-1;
        int farmIndex = farmNumber-1;
        
        // The row is copied so that overwriting WorkerCapacity and FarmingSpeed below leaves the
        // cached table untouched.
        mFarm level = _farmLevelList[levelIndex];
        model = new mFarm(level);
        
        model.WorkerCapacity = GetWorkerCapacity(farmIndex, model.WorkerCapacity);
        model.FarmingSpeed = GetFarmingSpeed(model.WorkerCapacity);

        return model;
    }

    public double GetUpgradeCost(int currentLevel, int maxLevel, int farmNumber)
    {
        return GetUpgradeCost(currentLevel, maxLevel, farmNumber, 1d);
    }

    /// <summary>
    /// Sums the price of each level from currentLevel up to maxLevel levels beyond it, applies the
    /// manager multiplier, then floors the total.
    /// </summary>
    public double GetUpgradeCost(int currentLevel, int maxLevel, int farmNumber, double managerCostMultiplier)
    {
        int baseIndex = currentLevel-1;
        // maxIndex is exclusive: currentLevel 5 with maxLevel 1 runs once, for index 4. The cap
        // means a farm at the last level runs no iterations and costs 0.
        int maxIndex = baseIndex + maxLevel;
        if(maxIndex >= kGame.kMaxFarmLevel) maxIndex = kGame.kMaxFarmLevel - 1;

		if(farmNumber>kGame.kMaxFarmCount) farmNumber = kGame.kMaxFarmCount;

		double totalCost = 0;
		mCostFactors costFactor = null;
        for (int i = baseIndex; i < maxIndex; i++)
        {
            costFactor = cUtils.Singleton.GetFarmCostFactor(_farmLevelList[i].Level);
			double farmUnlockCost = GetFarmUnlockCost(farmNumber);
            // Per-level price: the farm's initial cost times its unlock cost times its cost
            // multiplier raised to the row's level.
            totalCost += costFactor.InitialCost[farmNumber-1] * farmUnlockCost * System.Math.Pow(costFactor.CostMultiplier[farmNumber-1], _farmLevelList[i].Level);
        }

        totalCost *= managerCostMultiplier;
        
		return System.Math.Floor(totalCost);
    }

    /// <summary>
    /// Buys one level at a time until the next would exceed playerCoins or the level cap is
    /// reached; maxLevel receives how many were bought.
    /// </summary>
    public double GetUpgradeCost(double playerCoins, int currentLevel, int farmNumber, double managerCostMultiplier, out int maxLevel)
    {
        maxLevel = 0;
        double totalCost = 0;

        double costToUpgrade = GetUpgradeCost(currentLevel, 1, farmNumber, managerCostMultiplier);
        // Trace: coins 100 with next costs 40, 50 and 70 buys two levels (40, then 90) and stops,
        // returning 90 with maxLevel 2.
        while(playerCoins >= (totalCost + costToUpgrade) && currentLevel < kGame.kMaxFarmLevel)
        {
            totalCost += costToUpgrade;
            currentLevel++;
            maxLevel++;
            costToUpgrade = GetUpgradeCost(currentLevel, 1, farmNumber, managerCostMultiplier);
        }
        
        // When nothing is affordable, maxLevel is -1 and the result is the price of the single
        // next level rather than 0.
        if(maxLevel == 0)
        {
            maxLevel = -1;
            totalCost = GetUpgradeCost(currentLevel, 1, farmNumber, managerCostMultiplier);
        }

        return totalCost;
    }

    public double GetFarmUnlockCost(int farmNumber)
    {
        return GetFarmUnlockCost(cPlayer.Singleton.CurrentSelectedContinentID,
            cPlayer.Singleton.CurrentSelectedRegionID, farmNumber);
    }

    public double GetFarmUnlockCost(ContinentID continentsID, RegionID regionID, int farmNumber)
    {
        List<mFarmUnlock> farmUnlockList = cEconomyReader.Singleton.FarmUnlockList;

        // farmNumber is 1-based; numbers past the table's end return -1, while 0 or less makes the
        // indexer throw.
        if(farmNumber <= farmUnlockList.Count)
            return farmUnlockList[farmNumber-1].Cost;

        return -1f;
    }

    public double GetBarrierUnlockCost(int farmNumber)
    {
        return GetBarrierUnlockCost(cPlayer.Singleton.CurrentSelectedContinentID,
            cPlayer.Singleton.CurrentSelectedRegionID, farmNumber);
    }

    public double GetBarrierUnlockCost(ContinentID continentsID, RegionID regionID, int farmNumber)
    {
        List<mFarmUnlock> farmUnlockList = cEconomyReader.Singleton.FarmUnlockList;

        if(farmNumber <= farmUnlockList.Count)
            return farmUnlockList[farmNumber-1].UnlockBarrierCost;

        return -1f;
    }

    public int GetBarrierUnlockTime(ContinentID continentsID, RegionID regionID, int farmNumber)
    {
        List<mFarmUnlock> farmUnlockList = cEconomyReader.Singleton.FarmUnlockList;

        if(farmNumber <= farmUnlockList.Count)
            return farmUnlockList[farmNumber-1].UnlockBarrierTime;

        return -1;
    }
    
    /// <summary>
    /// Pays super cash for each boost milestone crossed when rising upgradeLevel levels from
    /// currentLevel, capped at kMaxFarmLevel, then plays the matching sound.
    /// </summary>
    public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
    {
        if(currentLevel >= kGame.kMaxFarmLevel)
            return;

        int levelIndex = currentLevel-1;
        mFarm level = _farmLevelList[levelIndex];
        int earnedSuperCash = 0;
        int maxLevel = currentLevel + upgradeLevel;

        if(maxLevel > kGame.kMaxFarmLevel)
            maxLevel = kGame.kMaxFarmLevel;

        // Each row's NextBoostLevel names the next milestone, so the loop hops milestone to
        // milestone; e.g. target 25 with milestones at 25 and 50 pays 2 once. It ends because each
        // NextBoostLevel must lie above its own row's level.
        while(level.NextBoostLevel <= maxLevel)
        {
            earnedSuperCash += kGame.kfarmNextBoostLevelReward;
            levelIndex = level.NextBoostLevel - 1;
            level = _farmLevelList[levelIndex];
        }
        
        if(earnedSuperCash > 0)
        {
            // With the Market HUD button unlocked the reward goes through the HUD reward
            // animation; otherwise it is added to the player directly.
            if(cMasterPrefs.Singleton.IsHudViewunLocked(HudUnlockButtonType.Market))
            {
                cHUD.Singleton.AnimateReward(earnedSuperCash, RewardType.SuperCash);
            }
            else
            {
                cPlayer.Singleton.AddSuperCash(earnedSuperCash);
            }

			cGameAudio.Singleton.PlaySFX(kAudio.SFX.HireManager);

            cGameAnalytics.Singleton.SendGemsResourceSourceEvent(earnedSuperCash,
                                                                 "Upgrade",
                                                                 "Farm");
        }
		else
		{
			cGameAudio.Singleton.PlaySFX(kAudio.SFX.Upgrade);
		}
    }
}
