/*
 * Works out tractor throughput, upgrade costs and boost-level rewards from a per-level tractor
 * list. Open loads that list and caches the region multiplier, and Close clears the list, so every
 * calculation must run between the two. Throughput divides the load by a trip time that counts
 * loading time and movement time twice. The cost overloads add up per-level costs; the
 * coin-limited overload steps one level at a time to find how many levels the player can afford.
 * CalculateUpgradeArrows is hooked to coin changes in OnEnable and sends that count through
 * OnPlayerTractorUpgradesAvailable.
 */
using System;
using System.Collections.Generic;

public class cTractor : Singleton<cTractor>
{
    public delegate void PlayerTractorUpgradesAvailable(int upgradeLevel);
    public static event PlayerTractorUpgradesAvailable OnPlayerTractorUpgradesAvailable;

    private List<mTractor> _tractorLevelList;
    /// <summary>
    /// Open sets this value from the player's current region, and GetTractorObject uses it.
    /// </summary>
    private float _regionMultiplier = 1;

    #region Properties
    public float RegionMultiplier
    {
        get
        {
            return _regionMultiplier;
        }
        set
        {
            _regionMultiplier = value;
        }
    }
    #endregion

    #region DataCalculations
    public double GetTotalTransportation(int tractorLevel, int shaftCount)
    {
        return GetTotalTransportation(tractorLevel, shaftCount, Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID);
    }

    public double GetTotalTransportation(int tractorLevel, int shaftCount, ContinentID continentID, RegionID regionID)
    {
        // A level of 0 or below means there is no tractor, so throughput is 0. Otherwise, level N
        // reads list index N-1.
        if (tractorLevel < 1)
        {
            return 0;
        }

        int tractorIndex = tractorLevel - 1;
        mTractor tractor = _tractorLevelList[tractorIndex];

        double distance = GetDistance(shaftCount);
        double loadCapacity = tractor.Load * Singleton<cPlayer>.Instance.GetRegionMultiplier(continentID, regionID);
        // Loading speed is a quarter of the load, so loading time is 4 whenever the load is
        // nonzero. For example, load 100, distance 10 and movement speed 2 give a total time of 2
        // × (4 + 5) = 18, so throughput is 100 / 18 ≈ 5.56.
        double loadingSpeed = loadCapacity / 4d;
        double totalTime = GetTotalTime(loadCapacity, loadingSpeed, distance, tractor.MovementSpeed);
        double transportationSpeed = loadCapacity / totalTime;

        return transportationSpeed;
    }

    private double GetTotalTime(double loadCapacity, double loadingSpeed, double distance, double movementSpeed)
    {
        // Both the loading time and the movement time are counted twice.
        double totalTime = 2 * (GetLoadingTime(loadCapacity, loadingSpeed) + GetMovementTime(distance, movementSpeed));
        return totalTime;
    }

    private double GetLoadingTime(double loadCapacity, double loadingSpeed)
    {
        double loadingTime = loadCapacity / loadingSpeed;
        return loadingTime;
    }

    public double GetMovementTime(double distance, double movementSpeed)
    {
        double movementTime = distance / movementSpeed;
        return movementTime;
    }

    public double GetDistance(int farmCount)
    {
        // One farm gives only FIRST_FARM_DISTANCE; each farm after that adds FARM_DISTANCE.
        double distance = kTractor.FIRST_FARM_DISTANCE + (kTractor.FARM_DISTANCE * (farmCount - 1));
        return distance;
    }
    #endregion

    #region GameLogic
    public mTractor GetTractorObject(int tractorLevel)
    {
        int tractorIndex = tractorLevel - 1;
        mTractor tractorObject = _tractorLevelList[tractorIndex];
        // The scaling is applied to the new instance built from the list entry. It uses the
        // multiplier cached in Open, not a lookup for a given region.
        mTractor returnTractor = new mTractor(tractorObject);

        returnTractor.Load = returnTractor.Load * _regionMultiplier;
        returnTractor.LoadingSpeed = returnTractor.Load / 4d;

        return returnTractor;
    }

    public double GetUpgradeCost(int currentLevel, int maxLevel)
    {
        return GetUpgradeCost(currentLevel, maxLevel, 1);
    }

    public double GetUpgradeCost(int currentLevel, int maxLevel, double managerCostFactor)
    {
        // The loop covers maxLevel list entries, starting at index currentLevel-1. For example,
        // currentLevel 5 with maxLevel 3 sums indices 4, 5 and 6, and endLevel is capped at
        // kMaxTractorLevel-1.
        int startLevel = currentLevel - 1;
        int endLevel = startLevel + maxLevel;

        // stop overloading
        if (endLevel >= kGame.kMaxTractorLevel)
        {
            endLevel = kGame.kMaxTractorLevel - 1;
        }

        double totalCost = 0;

        for (int i = startLevel; i < endLevel; i++)
        {
            mCostFactors costFactor = Singleton<cUtils>.Instance.GetCostFactor(_tractorLevelList[i].Level);
            // Each level costs the first InitialCost times the first CostMultiplier raised to that
            // entry's Level.
            totalCost += (costFactor.InitialCost[0] * Math.Pow(costFactor.CostMultiplier[0], _tractorLevelList[i].Level));
        }

        return totalCost * managerCostFactor;
    }

    public double GetUpgradeCost(double playerCoins, int currentLevel, double managerCostFactor, out int maxLevel)
    {
        maxLevel = 0;

        double totalCost = 0;
        double upgradeCost = GetUpgradeCost(currentLevel, 1, managerCostFactor);

        // Single-level costs are added while the running total stays within the player's coins.
        // For example, with 100 coins and next costs of 30, 50 and 40, the loop stops after two
        // levels, so maxLevel is 2 and the method returns 80.
        while (playerCoins >= totalCost + upgradeCost && currentLevel < kGame.kMaxTractorLevel)
        {
            totalCost += upgradeCost;
            currentLevel += 1;
            maxLevel += 1;

            upgradeCost = GetUpgradeCost(currentLevel, 1, managerCostFactor);
        }

        // A value of -1 means not even one level is affordable. In that case the method returns
        // the next level's cost instead of 0.
        if (maxLevel == 0)
        {
            maxLevel = -1;
            totalCost = GetUpgradeCost(currentLevel, 1, managerCostFactor);
        }

        return totalCost;
    }

    public void UpdateSuperCashOnUpgrade(int upgradeLevel, int currentLevel)
    {
        // Levels of 800 and above get no reward and play no sound.
        if (currentLevel >= 800)
        {
            return;
        }

        int tractorIndex = currentLevel - 1;
        mTractor tractor = _tractorLevelList[tractorIndex];

        int totalSuperCashRewarded = 0;

        int newLevel = currentLevel + upgradeLevel;

        // Making sure to go to the max level item to get the super cash reward.
        if (newLevel > kGame.kMaxTractorLevel)
        {
            newLevel = kGame.kMaxTractorLevel - 1;
        }

        // This follows the chain of NextBoostLevel values and adds one reward for each boost
        // reached. For example, upgrading from 10 to 30 gives one reward if entry 10 points to 25
        // and entry 25 points to 50.
        while (tractor.NextBoostLevel <= newLevel)
        {
            totalSuperCashRewarded += kGame.kTractorNextBoostLevelReward;
            tractorIndex = tractor.NextBoostLevel - 1;
            tractor = _tractorLevelList[tractorIndex];
        }

        if (totalSuperCashRewarded > 0)
        {
            // If the Market button is unlocked, the reward is animated on the HUD; otherwise it is
            // added to the player directly.
            if (Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
            {
                Singleton<cHUD>.Instance.AnimateReward(totalSuperCashRewarded, RewardType.SuperCash);
            }
            else
            {
                Singleton<cPlayer>.Instance.AddSuperCash(totalSuperCashRewarded);
            }

            Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.HireManager);
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(totalSuperCashRewarded, "Upgrade", "Tractor");
        }
        else
        {
            Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.Upgrade);
        }
    }
    #endregion

    #region Lifecycle
    public void OnEnable()
    {
        // Each coin change recounts the affordable levels; OnDisable removes this handler.
        cPlayer.OnPlayerCoinsChange += CalculateUpgradeArrows;
    }

    public void OnDisable()
    {
        cPlayer.OnPlayerCoinsChange -= CalculateUpgradeArrows;
    }

    public void Open()
    {
        // Every cost and transportation method indexes this list, so Open must come first; Close
        // sets the list to null.
        _tractorLevelList = Singleton<cEconomyReader>.Instance.TractorLevelList;

        _regionMultiplier = Singleton<cPlayer>.Instance.GetRegionMultiplier();
    }

    public void Close()
    {
        _tractorLevelList = null;
    }
    #endregion

    #region Controller
    private void CalculateUpgradeArrows()
    {
        int currentLevel = Singleton<cPlayer>.Instance.GetTractorLevel();
        int maxLevel = -2;
        // The gameplay boost multiplier is passed as the cost factor. The -2 start value is always
        // replaced by the out parameter.
        Singleton<cTractor>.Instance.GetUpgradeCost(Singleton<cPlayer>.Instance.GetTotalCoins(), currentLevel, Singleton<cGameplay>.Instance.GetTractorUpgradeBoostMultiplier(), out maxLevel);

        // Subscribers receive the number of affordable levels, or -1 when no level can be
        // afforded.
        if (OnPlayerTractorUpgradesAvailable != null)
        {
            OnPlayerTractorUpgradesAvailable(maxLevel);
        }
    }
    #endregion
}
