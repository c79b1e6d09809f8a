/*
 * Keeps the player's hired managers for each continent and region, and handles hiring, selling,
 * assigning and pricing them. Open must run first. It loads the manager lists, the per-type hire
 * counts and the next ID from cMasterPrefs, and the boost table from cEconomyReader, into fields
 * that every other method reads. Each lookup builds a key from the two enum names, such as
 * "Crops-Corn". Methods that change a list call SavePlayerManagers afterwards, which passes the
 * same dictionaries and ID back through the cMasterPrefs setters. The read methods return new
 * mPlayerManager objects built from the stored entries, not the stored references.
 */
using System.Linq;
using UnityEngine;


public class cManager : Singleton<cManager>
{
    #region VARIABLES
    /// <summary>
    /// Manager lists keyed by "Continent-Region". HireManager and SellManager re-sort a list by
    /// Rank, highest value first, each time they change it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<mPlayerManager>> _playerManagerDictionary;
    /// <summary>
    /// Hire counts for each type under each key. In this class only IncrementManagerCount changes
    /// them, so they only grow. Pricing reads these counts, so selling a manager never makes the
    /// next hire cheaper.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, mManagerCount> _playerManagerCountDictionary;
    /// <summary>
    /// Boost table keyed "Type-Rank", such as "Farmer-Junior". Only the GetManagerBoost methods
    /// read it.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, mManagerBoostInfo> _managerBoostInfoDictionay;
    /// <summary>
    /// ID for the next hire. Each hire increments it, and it is saved with the lists, so this class
    /// never hands a sold manager's ID out again.
    /// </summary>
    private int _nextManagerID;
    #endregion

    #region FUNCTIONS

    /// <summary>
    /// Call this before any other method. Until it runs the fields are null, and every lookup
    /// throws a NullReferenceException.
    /// </summary>
    public void Open()
    {
        _nextManagerID = Singleton<cMasterPrefs>.Instance.NextManagerID;
        _playerManagerDictionary = Singleton<cMasterPrefs>.Instance.PlayerManagersDictionary;
        _playerManagerCountDictionary = Singleton<cMasterPrefs>.Instance.PlayerManagerCountDictionary;
        _managerBoostInfoDictionay = Singleton<cEconomyReader>.Instance.ManagerBoostInfoDictionary;
    }

    /// <summary>
    /// The price is read before IncrementManagerCount runs, so it counts only earlier hires. For
    /// example, the first Farmer in a region is priced with a count of 0, and the second with a
    /// count of 1.
    /// </summary>
    public mPlayerManager HireManager(ContinentID continentsID, RegionID regionID, ManagerType type)
    {
        mPlayerManager manager = new mPlayerManager();
        manager.RegionID = regionID;
        manager.Type = type;
        manager.ContinentsID = continentsID;
        manager.ID = _nextManagerID;
        manager.IsAssigned = false;
        manager.PurchaseCost = GetNextManagerCost(continentsID, regionID, type);
        // The new manager has not been added to the list yet, so GetNextManager's
        // first-of-this-type checks see only managers hired before it.
        manager = GetNextManager(manager);
        _nextManagerID++;

        IncrementManagerCount( continentsID,  regionID,  type);

        string dictionaryKey = continentsID + "-" + regionID;

        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            playerManagers.Add(manager);
            // OrderByDescending builds a new list, so the sorted list has to be stored back under
            // the key.
            playerManagers = playerManagers.OrderByDescending(item => item.Rank).ToList();
            _playerManagerDictionary[dictionaryKey] = playerManagers;
        }
        else
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = new System.Collections.Generic.List<mPlayerManager>();
            playerManagers.Add(manager);
            _playerManagerDictionary.Add(dictionaryKey, playerManagers);
        }
        SavePlayerManagers();

        return manager;
    }

    public void SellManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        SellManager( continentsID,  regionID,  managerID, false);
    }

    /// <summary>
    /// Removes the manager with this ID from the key's list and refunds its PurchaseCost to the
    /// continent's coins. The refund is halved unless fullCost is set, then floored: a cost of 301
    /// refunds 150 (150.5 floored), or 301 with fullCost. If the key or ID is not found,
    /// managerCost stays 0 and AddCoins still runs with 0. The hire counts are not lowered.
    /// </summary>
    public void SellManager(ContinentID continentsID, RegionID regionID, int managerID, bool fullCost)
    {
        double managerCost = 0;
        string dictionaryKey = continentsID + "-" + regionID;

        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];

            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (managerID == playerManagers[managerIndex].ID)
                {
                    managerCost = playerManagers[managerIndex].PurchaseCost;

                    // Removing an item shifts the later indexes, but the break below ends the loop
                    // before any shifted index is read. As a result only the first manager with
                    // this ID is removed.
                    playerManagers.RemoveAt(managerIndex);
                    playerManagers = playerManagers.OrderByDescending(manager => manager.Rank).ToList();
                    _playerManagerDictionary[dictionaryKey] = playerManagers;

                    SavePlayerManagers();
                    break;
                }
            }
        }

        if (!fullCost)
        {
            managerCost /= 2;
        }
        managerCost = System.Math.Floor(managerCost);
        Singleton<cPlayer>.Instance.AddCoins(continentsID, managerCost);
    }

    /// <summary>
    /// Returns a new mPlayerManager built from the stored entry with this ID. Returns null when the
    /// key is missing or no entry has the ID.
    /// </summary>
    public mPlayerManager GetManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        mPlayerManager result = null;
        string dictionaryKey = continentsID + "-" + regionID;

        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];

            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (managerID == playerManagers[managerIndex].ID)
                {
                    result = new mPlayerManager(playerManagers[managerIndex]);
                    return result;
                }
            }
        }
        
        return result;
    }

    /// <summary>
    /// Keeps only managers of the given type, in the list's Rank-descending order. When nothing
    /// matches it returns an empty list, not null.
    /// </summary>
    public System.Collections.Generic.List<mPlayerManager> GetManagers(ContinentID continentsID, RegionID regionID, ManagerType managerType)
    {
        System.Collections.Generic.List<mPlayerManager> result = new System.Collections.Generic.List<mPlayerManager>();
        string dictionaryKey = continentsID + "-" + regionID;
        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (managerType == playerManagers[managerIndex].Type)
                {
                    result.Add(new mPlayerManager(playerManagers[managerIndex]));
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns every manager under the key, or an empty list when the key is absent.
    /// </summary>
    public System.Collections.Generic.List<mPlayerManager> GetManagers(ContinentID continentsID, RegionID regionID)
    {
        System.Collections.Generic.List<mPlayerManager> result = new System.Collections.Generic.List<mPlayerManager>();
        string dictionaryKey = continentsID + "-" + regionID;
        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                result.Add(new mPlayerManager(playerManagers[managerIndex]));
            }
        }
        return result;
    }

    /// <summary>
    /// An entry is included only when both its manager type and its boost type match.
    /// </summary>
    public System.Collections.Generic.List<mPlayerManager> GetManagers(ContinentID continentsID, RegionID regionID, ManagerType type, ManagerBoostType boostType)
    {
        System.Collections.Generic.List<mPlayerManager> result = new System.Collections.Generic.List<mPlayerManager>();
        string dictionaryKey = continentsID + "-" + regionID;

        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (boostType == playerManagers[managerIndex].BoostType && type == playerManagers[managerIndex].Type)
                {
                    result.Add(new mPlayerManager(playerManagers[managerIndex]));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Puts the passed object itself in place of the stored entry with the same ID, then saves. The
    /// list is not re-sorted, so a manager whose Rank changed keeps its old position. Nothing
    /// happens when the key or ID is missing.
    /// </summary>
    public void UpdateManager(ContinentID continentsID, RegionID regionID, mPlayerManager playerManager)
    {
        string dictionaryKey = continentsID + "-" + regionID;

        if(_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for(int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if(playerManager.ID == playerManagers[managerIndex].ID)
                {
                    playerManagers[managerIndex] = playerManager;
                    SavePlayerManagers();
                }
            }
        }
    }

    /// <summary>
    /// Uses cMasterPrefs' current continent and region.
    /// </summary>
    public int GetManagersCount()
    {
        return GetManagersCount(Singleton<cMasterPrefs>.Instance.CurrentContinentID, Singleton<cMasterPrefs>.Instance.CurrentRegionID);
    }

    /// <summary>
    /// Walks every entry and adds the size of the list whose key matches. The result is that list's
    /// Count, or 0 when the key is absent.
    /// </summary>
    public int GetManagersCount(ContinentID continentsID, RegionID regionID)
    {
        int count = 0;

        foreach(System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<mPlayerManager>> playerManagers in _playerManagerDictionary)
        {
            System.Collections.Generic.List<mPlayerManager> managers = playerManagers.Value;
            if (playerManagers.Key == continentsID + "-" + regionID)
               count +=  managers.Count;
        }

        return count;
    }

    /// <summary>
    /// The price depends on how many managers of this type were ever hired for the key, not on how
    /// many are held now.
    /// </summary>
    public double GetNextManagerCost(ContinentID continentsID, RegionID regionID, ManagerType managerType)
    {
        int managerCount = GetManagerCount(continentsID, regionID, managerType);
        return GetManagerCost(managerCount, managerType);
    }

    /// <summary>
    /// Starts at 100 and multiplies in the multiplier for each index from 0 to managerCount, which
    /// is managerCount + 1 factors. Example with multipliers 1.5, 1.2 and 1.1 and managerCount 2:
    /// 100 × 1.5 × 1.2 × 1.1 = 198.
    /// </summary>
    private double GetManagerCost(int managerCount, ManagerType type)
    {
        double baseCost = 100f;
        for (int managerIndex = 0; managerIndex <= managerCount; managerIndex++)
        {
            baseCost *= GetCostMuliplier(managerIndex, type);
        }
        return baseCost;
    }

    /// <summary>
    /// Reads this type's column from the row of ManagerCostList at managerIndex. An index past the
    /// end uses the last row, so with 10 rows every factor from index 10 on uses row 9. The list
    /// must not be empty. A type other than the three handled gives 1.
    /// </summary>
    private double GetCostMuliplier(int managerIndex, ManagerType type)
    {
        System.Collections.Generic.List<mManagerCost> managerCostList = Singleton<cEconomyReader>.Instance.ManagerCostList;
        if (managerIndex >=managerCostList.Count)
        {
            managerIndex = managerCostList.Count-1;
        }
        double multiplier = 1f;
        if (type == ManagerType.Farmer)
        {
            multiplier = managerCostList[managerIndex].FarmManagerMultiplier;
        }
        else if (type == ManagerType.Tractor)
        {
            multiplier = managerCostList[managerIndex].TractorManagerMultiplier;
        }
        else if (type == ManagerType.MiniVan)
        {
            multiplier = managerCostList[managerIndex].MinivanManagerMultiplier;
        }

        return multiplier;
    }

    /// <summary>
    /// Sets IsAssigned on the stored object in place and saves. The loop does not stop at the first
    /// match, so every entry with this ID is changed.
    /// </summary>
    public void AssignManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        string dictionaryKey = continentsID + "-" + regionID;
        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (managerID == playerManagers[managerIndex].ID)
                {
                    playerManagers[managerIndex].IsAssigned = true;
                    SavePlayerManagers();
                }
            }
        }
    }

    /// <summary>
    /// Clears IsAssigned and sets BoostTime to cUtils.GetSystemTimeNow(), replacing the 60, 180 or
    /// 600 that GetNextManager set at hire.
    /// </summary>
    public void UnassignManager(ContinentID continentsID, RegionID regionID, int managerID)
    {
        string dictionaryKey = continentsID + "-" + regionID;
        if (_playerManagerDictionary.ContainsKey(dictionaryKey))
        {
            System.Collections.Generic.List<mPlayerManager> playerManagers = _playerManagerDictionary[dictionaryKey];
            for (int managerIndex = 0; managerIndex < playerManagers.Count; managerIndex++)
            {
                if (managerID == playerManagers[managerIndex].ID)
                {
                    playerManagers[managerIndex].IsAssigned = false;
                    playerManagers[managerIndex].BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow();
                    SavePlayerManagers();
                }
            }
        }
    }

    /// <summary>
    /// Passes all three shared values back through the cMasterPrefs setters. Callers run this after
    /// each change.
    /// </summary>
    private void SavePlayerManagers()
    {
        Singleton<cMasterPrefs>.Instance.PlayerManagersDictionary = _playerManagerDictionary;
        Singleton<cMasterPrefs>.Instance.NextManagerID = _nextManagerID;
        Singleton<cMasterPrefs>.Instance.PlayerManagerCountDictionary = _playerManagerCountDictionary;
    }

    /// <summary>
    /// Sets the new manager's rank, boost time, name and boost type. The first-manager checks use
    /// cGameplay's current continent and region. In Crops-Corn, the first Farmer becomes Executive
    /// and the first MiniVan becomes Senior. A first Tractor skips the random roll and stays
    /// Junior.
    /// </summary>
    private mPlayerManager GetNextManager(mPlayerManager playerManager)
    {
        bool isFirstLevelCornFarm = Singleton<cGameplay>.Instance.CurrentContinentID == ContinentID.Crops && Singleton<cGameplay>.Instance.CurrentRegionID == RegionID.Corn;
        bool isFirstFarmManager = isFirstLevelCornFarm && playerManager.Type == ManagerType.Farmer && GetManagers(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, ManagerType.Farmer).Count == 0;
        bool isFirstMinivanManager = isFirstLevelCornFarm && playerManager.Type == ManagerType.MiniVan && GetManagers(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, ManagerType.MiniVan).Count == 0;
        bool isFirstTractorManager = isFirstLevelCornFarm && playerManager.Type == ManagerType.Tractor && GetManagers(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, ManagerType.Tractor).Count == 0;
        mManagerLevel managerLevel = GetManagerLevel(playerManager.Type);
        // One roll from 0 to 100 is compared with the thresholds in order, Executive first. With
        // ExectiveChances 5 and SeniorChances 25, a roll of 3 gives Executive, 20 gives Senior and
        // 60 gives Junior. So SeniorChances is an upper bound that includes the Executive range.
        float managerRankRandom = UnityEngine.Random.Range(0f, 100f);
        playerManager.Rank = ManagerRank.Junior;
        // Junior is the default, with BoostTime 60. Senior uses 180 and Executive 600.
        playerManager.BoostTime = 60;
        if (isFirstFarmManager || isFirstMinivanManager || isFirstTractorManager)
        {
            if(isFirstFarmManager)
            {
                playerManager.Rank = ManagerRank.Executive;
                playerManager.BoostTime = 600;
            }
            else if(isFirstMinivanManager)
            {
                playerManager.Rank = ManagerRank.Senior;
                playerManager.BoostTime = 180;
            }
            
        }
        else
        {
            if (managerRankRandom <= managerLevel.ExectiveChances)
            {
                playerManager.Rank = ManagerRank.Executive;
                playerManager.BoostTime = 600;

            }
            else if (managerRankRandom <= managerLevel.SeniorChances)
            {
                playerManager.Rank = ManagerRank.Senior;
                playerManager.BoostTime = 180;
            }
        }
        

        // Executives get a name from the female list and all other ranks from the male list. The
        // int form of Random.Range excludes the upper bound, so the index always falls inside a
        // list that is not empty.
        System.Collections.Generic.List<string> managerNameList = Singleton<cEconomyReader>.Instance.MaleManagersNameList;
        if (playerManager.Rank == ManagerRank.Executive)
        {
            managerNameList = Singleton<cEconomyReader>.Instance.FemaleManagersNameList;
        }
        int managerNameRandomIndex = UnityEngine.Random.Range(0, managerNameList.Count);
        playerManager.Name = managerNameList[managerNameRandomIndex];

        mManagerCategory managerCategory = GetManagerCategory(playerManager.Type);
        // A second roll uses the same cumulative thresholds in the order UpgradeCost,
        // WorkingSpeed, MovementSpeed. A roll above all three keeps LoadExpansion.
        float managerBoostTypeRandom = UnityEngine.Random.Range(0f, 100f);
        playerManager.BoostType = ManagerBoostType.LoadExpansion;
        if (managerBoostTypeRandom <= managerCategory.UpgradeCostChance)
        {
            playerManager.BoostType = ManagerBoostType.UpgradeCost;
        }
        else if (managerBoostTypeRandom <= managerCategory.WorkingSpeedBoostChance)
        {
            playerManager.BoostType = ManagerBoostType.WorkingSpeed;
        }
        else if (managerBoostTypeRandom <= managerCategory.MovementSpeedBoostChance)
        {
            playerManager.BoostType = ManagerBoostType.MovementSpeed;
        }
        return playerManager;
    }

    /// <summary>
    /// Returns the first level entry for the type, or null. GetNextManager reads this result in its
    /// random branch, so every type hired outside the first-manager case needs an entry.
    /// </summary>
    private mManagerLevel GetManagerLevel(ManagerType type)
    {
        System.Collections.Generic.List<mManagerLevel> managerLevelList = Singleton<cEconomyReader>.Instance.ManagerLevelList;
        for (int managerIndex = 0; managerIndex < managerLevelList.Count; managerIndex++)
        {
            if (type == managerLevelList[managerIndex].ManagerType)
            {
                return managerLevelList[managerIndex];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first category entry for the type, or null. GetNextManager reads this result on
    /// every hire, so every hired type needs an entry.
    /// </summary>
    private mManagerCategory GetManagerCategory(ManagerType type)
    {
        System.Collections.Generic.List<mManagerCategory> managerCategoryList = Singleton<cEconomyReader>.Instance.ManagerCategoryList;
        for (int managerIndex = 0; managerIndex < managerCategoryList.Count; managerIndex++)
        {
            if (type == managerCategoryList[managerIndex].ManagerType)
            {
                return managerCategoryList[managerIndex];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds one to the type's counter for the key, starting from a new mManagerCount on the key's
    /// first hire. The value is then written back under the key, which adds the key when it is new.
    /// </summary>
    private void IncrementManagerCount(ContinentID continentsID, RegionID regionID, ManagerType type)
    {
        string key = continentsID + "-" + regionID;
        mManagerCount managerCount = new mManagerCount();
        if (_playerManagerCountDictionary.ContainsKey(key))
        {
            managerCount = _playerManagerCountDictionary[key];
        }

        if(type == ManagerType.Farmer)
        {
            managerCount.FarmManagerCount++;
        }
        else if (type == ManagerType.Tractor)
        {
            managerCount.TractorManagerCount++;
        }
        else if (type == ManagerType.MiniVan)
        {
            managerCount.MinivanManagerCount++;
        }

        if (_playerManagerCountDictionary.ContainsKey(key))
        {
            _playerManagerCountDictionary[key] = managerCount;
        }
        else
        {
            _playerManagerCountDictionary.Add(key, managerCount);
        }
    }

    /// <summary>
    /// Returns how many managers of the type were ever hired for the key. Returns 0 when the key is
    /// missing or the type is not one of the three counted.
    /// </summary>
    private int GetManagerCount(ContinentID continentsID, RegionID regionID, ManagerType type)
    {
        string key = continentsID + "-" + regionID;
        int managerCount = 0;
        if (_playerManagerCountDictionary.ContainsKey(key))
        {
            if (type == ManagerType.Farmer)
            {
                managerCount = _playerManagerCountDictionary[key].FarmManagerCount;
            }
            else if (type == ManagerType.Tractor)
            {
                managerCount = _playerManagerCountDictionary[key].TractorManagerCount;
            }
            else if (type == ManagerType.MiniVan)
            {
                managerCount = _playerManagerCountDictionary[key].MinivanManagerCount;
            }
        }
        return managerCount;
    }

    /// <summary>
    /// The key is "Type-Rank", such as "Farmer-Executive". If the pair is missing, the dictionary
    /// indexer throws KeyNotFoundException, here and in the boost methods below.
    /// </summary>
    public mManagerBoostInfo GetManagerBoostInfo(ManagerType type, ManagerRank rank)
    {
        string key = type + "-" + rank;
        return _managerBoostInfoDictionay[key];
    }

    public int GetManagerBoostTime(ManagerType type, ManagerRank rank)
    {
        string key = type + "-" + rank;
        return _managerBoostInfoDictionay[key].BoostTime;
    }

    public int GetManagerBoostReadyTime(ManagerType type, ManagerRank rank)
    {
        string key = type + "-" + rank;
        return _managerBoostInfoDictionay[key].ReadyTime;
    }

    /// <summary>
    /// Returns the boost-table column that matches the boost type. Any boost type other than
    /// LoadExpansion, MovementSpeed or WorkingSpeed returns UpgradeCostDeduction.
    /// </summary>
    public float GetManagerBoostFactor(ManagerType type, ManagerRank rank, ManagerBoostType boostType)
    {
        string key = type + "-" + rank;
        if (boostType == ManagerBoostType.LoadExpansion)
        {
            return _managerBoostInfoDictionay[key].LoadExpensionIncrease;
        }
        else if (boostType == ManagerBoostType.MovementSpeed)
        {
            return _managerBoostInfoDictionay[key].WalkingSpeedMultiplier;
        }
        else if (boostType == ManagerBoostType.WorkingSpeed)
        {
            return _managerBoostInfoDictionay[key].WorkingSpeedMultiplier;
        }
        else
        {
            return _managerBoostInfoDictionay[key].UpgradeCostDeduction;
        }
    }
    #endregion

}
