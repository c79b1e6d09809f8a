/*
 * Keeps the player's progress in memory and mirrors each change into the persistent preferences
 * store (cMasterPrefs). The progress is organised as continents, each holding regions, and each
 * region holds farms, a tractor and a mini van. Open must run before any other member, because
 * nearly every method indexes into _player, and Close sets _player to null. Continent and region
 * enum values are used directly as list indices, so unlocking is sequential: an ID counts as
 * unlocked when its index is below the list count. Writes persist through cMasterPrefs, refresh
 * the HUD and raise the static events. Idle cash is worked out on demand from the farm, tractor
 * and mini van levels.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class cPlayer : Singleton<cPlayer>
{

	/// <summary>
	/// Both static events use this parameterless delegate, so subscribers are told that a value
	/// changed and must read the new value back themselves.
	/// </summary>
	public delegate void PlayerCoinsChange();
	/// <summary>
	/// Raised by AddCoins and SubtractCoins after the in-memory balance has changed and before the
	/// balance is saved.
	/// </summary>
	public static event PlayerCoinsChange OnPlayerCoinsChange;
	/// <summary>
	/// Raised by UpdateIdleCash after any change to a farm, tractor, mini van or manager that can
	/// change the idle income.
	/// </summary>
	public static event PlayerCoinsChange OnPlayerIdleCoinsChange;
	
	private mPlayer _player;
	/// <summary>
	/// Region configuration keyed by "ContinentID-RegionID". The key is built from the enum names,
	/// for example ContinentID.Crops with RegionID.Tomatto gives "Crops-Tomatto". Several lookups
	/// below return a fallback value when a key is absent.
	/// </summary>
	private Dictionary<string, mRegionUnlockInfo> _regionUnlockInfoDictionary;
	
	/// <summary>
	/// The events are static, so their subscribers outlive any one instance. Setting both to null
	/// drops every subscriber at once.
	/// </summary>
	public static void ResetAllEvents()
	{
		OnPlayerCoinsChange = null;
		OnPlayerIdleCoinsChange = null;
	}
	
	public mPlayer Player
	{
		get { return _player; }
	}
	
	/// <summary>
	/// The setter updates both the in-memory player and the prefs copy. Callers should assign
	/// through this property rather than writing to _player directly, or the two copies will
	/// disagree.
	/// </summary>
	public ContinentID CurrentSelectedContinentID
	{
		get { return _player.CurrentSelectedContinent; }
		set
		{
			this._player.CurrentSelectedContinent = value;
			cMasterPrefs.Instance.CurrentContinentID = value;
		}
	}

	public RegionID CurrentSelectedRegionID
	{
		get { return _player.CurrentSelectedRegion; }
		set
		{
		    _player.CurrentSelectedRegion = value;
			cMasterPrefs.Instance.CurrentRegionID = value;
		}
	}

	/// <summary>
	/// Returns the prefs list itself, not a copy. Adding to it, as ApplyPremiumBoost does, changes
	/// the stored inventory, which is then persisted by SavePremiumBoostInventory.
	/// </summary>
	public List<mPlayerPremiumBoost> ActivePremiumBoosts
	{
		get { return cMasterPrefs.Instance.PlayerPremiumBoostsInventory; }
	}
	
	/// <summary>
	/// The order matters. _player must be loaded before CheckForNewPlayer reads its continent list.
	/// The session count is incremented on every Open. The initial gem event reads SuperCash, so it
	/// needs the player to be loaded.
	/// </summary>
	public void Open()
	{
		this._player = cMasterPrefs.Instance.Player;
		_regionUnlockInfoDictionary = cEconomyReader.Instance.RegionUnlockInfoDictionary;
		
		CheckForNewPlayer();
		IncrementSession();
		CheckInitialGemSource();
	}

	private void CheckInitialGemSource()
	{
		// The flag is saved once the event is sent, so the "Initial" analytics source is reported
		// only once across sessions.
		if (!cMasterPrefs.Instance.GameAnalyticsInitialSourceSent)
		{
			cGameAnalytics.Instance.SendGemsResourceSourceEvent((float)SuperCash, "Initial", "InitialGems");
			cMasterPrefs.Instance.GameAnalyticsInitialSourceSent = true;
		}
	}
	
	private void CheckForNewPlayer()
	{
		// An empty continent list means no progress exists yet, and the player is seeded with the
		// first continent and its first region.
		if (this._player.ContinentsList.Count <= 0)
		{
			AddFirstContinent();
		}
	}

	private void AddFirstContinent()
	{
		mContinent continent = new mContinent();
		continent.ContinentName = "Crop";
		
		mRegion region = new mRegion();
		region.RegionName = "Corn";
		
		// A new player starts with 10 coins on the first continent.
		continent.Coins = 10;
		
		AddContinent(continent);
		// Adds the region to whichever continent is currently selected. The list holds one
		// continent at this point, so the selected ID must cast to index 0, or the indexer throws.
		AddRegion (CurrentSelectedContinentID, region);
	}

	public void Close()
	{
		// Any member that reads _player throws NullReferenceException after this call, until Open
		// runs again.
		this._player = null;
	}

	public void AddContinent(mContinent continent)
	{
		this._player.ContinentsList.Add(continent);
		// Assigns the whole continent list to prefs so that the persisted copy matches memory
		// after the add.
		cMasterPrefs.Instance.ContinentsList = this.Player.ContinentsList;
	}

	public bool IsContinentUnlocked(ContinentID continentID)
	{
		// Continents unlock in enum order. With two continents in the list, IDs cast to 0 and 1
		// count as unlocked, and ID 2 does not.
		int index = (int)continentID;
		if (index < this._player.ContinentsList.Count)
		{
			return true;
		}
		return false;
	}

	public int GetUnlockContinentsCount()
	{
		return _player.ContinentsList.Count;
	}

	public ContinentID GetLastUnlockedContinent()
	{
		// The last unlocked continent is the highest list index. An empty list gives -1, which is
		// cast to ContinentID.
		return (ContinentID) (this._player.ContinentsList.Count - 1);
	}

	public List<mContinent> GetUnlockContinents()
	{
		// Returns the live list, so any change a caller makes affects the player directly and is
		// not saved until something writes it to prefs.
		return this._player.ContinentsList;
	}

// SUPER CASH SECTION START

	public double SuperCash
	{
		get { return _player.SuperCash; }
		set
		{
			// Unlike AddSuperCash and SubtractSuperCash, this setter persists the value but does
			// not refresh the HUD.
			this._player.SuperCash = value;
			cMasterPrefs.Instance.SuperCash = this._player.SuperCash;
		}
	}
	
	/// <summary>
	/// Adds to the balance, saves it, then pushes the new total to the HUD. The SuperCash setter
	/// skips the HUD step.
	/// </summary>
	public void AddSuperCash(int superCash)
	{
		this._player.SuperCash += superCash;
		cMasterPrefs.Instance.SuperCash = this._player.SuperCash;
		
		cHUD.Instance.UpdateSuperCash(this._player.SuperCash);
	}

	/// <summary>
	/// No floor is applied, so subtracting more than the balance leaves a negative value, which is
	/// persisted as is.
	/// </summary>
	public void SubtractSuperCash(double superCash)
	{
		this._player.SuperCash -= superCash;
		cMasterPrefs.Instance.SuperCash = this._player.SuperCash;
		
		cHUD.Instance.UpdateSuperCash(this._player.SuperCash);
	}

// SUPER CASH SECTION END
	
// REGION SECTION START		
		

	public bool IsBarrierUnlocking()
	{
		return IsBarrierUnlocking(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public bool IsBarrierUnlocking(ContinentID continentsID, RegionID regionID)
	{
		// An UnlockTime of -1 marks a barrier with no unlock countdown running. Any value of 0 or
		// above means a countdown has started.
		return cMasterPrefs.Instance.GetBarrierUnlock(continentsID, regionID).UnlockTime > -1;
	}

	public mBarrierUnlock GetBarrierUnlock()
	{
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public int GetBarrierUnlockTime()
	{
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID).UnlockTime;
	}

	public bool GetBarrierState()
	{
		return GetBarrierUnlock(CurrentSelectedContinentID, CurrentSelectedRegionID).IsUnlocked;
	}

	public mBarrierUnlock GetBarrierUnlock(ContinentID continentsID, RegionID regionID)
	{
		return cMasterPrefs.Instance.GetBarrierUnlock(continentsID, regionID);
	}

	/// <summary>
	/// Example: with UnlockTime 600, timeInSeconds 300, a current time of 1000 and adCooldownTime
	/// 120, UnlockTime becomes 300 and AdCoolDownTime becomes 1120. The record is written back
	/// through SaveBarrierUnlock.
	/// </summary>
	public void ReduceBarrierUnlockTime(int timeInSeconds, int adCooldownTime, ContinentID continentsID, RegionID regionID)
	{
		mBarrierUnlock tempBarrierUnlock = GetBarrierUnlock(continentsID, regionID);
		tempBarrierUnlock.UnlockTime -= timeInSeconds;
		tempBarrierUnlock.AdCoolDownTime = cUtils.Instance.GetSystemTimeNow() + adCooldownTime;
		cMasterPrefs.Instance.SaveBarrierUnlock(tempBarrierUnlock);
	}

	public void ReduceBarrierUnlockTime(int timeInSeconds, int adCooldownTime)
	{
		ReduceBarrierUnlockTime(timeInSeconds, adCooldownTime, CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public void SetBarrierUnlockState(mBarrierUnlock barrierUnlock)
	{
		cMasterPrefs.Instance.SaveBarrierUnlock(barrierUnlock);
	}

	/// <summary>
	/// Reads the current record, changes only IsUnlocked and saves it, so the stored UnlockTime and
	/// ad cooldown are kept.
	/// </summary>
	public void SetBarrierUnlockState(bool isUnlocked, ContinentID continentsID, RegionID regionID)
	{
		mBarrierUnlock tempBarrierUnlock = GetBarrierUnlock(continentsID, regionID);
		tempBarrierUnlock.IsUnlocked = isUnlocked;
		cMasterPrefs.Instance.SaveBarrierUnlock(tempBarrierUnlock);
	}

	/// <summary>
	/// Like the overload above, but also overwrites UnlockTime. Passing -1 returns the barrier to
	/// the not-unlocking state read by IsBarrierUnlocking.
	/// </summary>
	public void SetBarrierUnlockState(bool isUnlocked, int unlockTime, ContinentID continentsID, RegionID regionID)
	{
		mBarrierUnlock tempBarrierUnlock = GetBarrierUnlock(continentsID, regionID);
		tempBarrierUnlock.IsUnlocked = isUnlocked;
		tempBarrierUnlock.UnlockTime = unlockTime;
		cMasterPrefs.Instance.SaveBarrierUnlock(tempBarrierUnlock);
	}

	/// <summary>
	/// Builds its key from the two name strings passed in, while the ID-based lookups below build
	/// it from enum names. The dictionary is fetched lazily if Open has not filled it. A missing
	/// key gives a neutral multiplier of 1.
	/// </summary>
	public float GetRegionMultiplierInfo(string continentName, string regionName)
	{
		string regionKey = continentName + "-" + regionName;
		if (this._regionUnlockInfoDictionary == null)
		{
			this._regionUnlockInfoDictionary = cEconomyReader.Instance.RegionUnlockInfoDictionary;
		}
		
		if (this._regionUnlockInfoDictionary.ContainsKey(regionKey))
		{
			// Only the first prestige entry is read, so the value does not depend on the region's
			// current prestige index.
			return this._regionUnlockInfoDictionary[regionKey].RegionPrestigeList[0].RegionMultiplier;
		}
		return 1;
	}
	
	public float GetRegionMultiplier()
	{
		return GetRegionMultiplier(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	/// <summary>
	/// Unlike GetRegionMultiplierInfo, this reads the player's own region record. The indexer
	/// throws if the region is not unlocked.
	/// </summary>
	public float GetRegionMultiplier(ContinentID continentsID, RegionID regionID)
	{
		return GetRegion(continentsID, regionID).RegionMultiplier;
	}
	
	public int GetRegionPrestigeIndex()
	{
		return GetRegionPrestigeIndex(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}
	
	public int GetRegionPrestigeIndex(ContinentID continentsID, RegionID regionID)
	{
		return GetRegion(continentsID, regionID).RegionPrestigeIndex;
	}

	public mRegion GetRegion(ContinentID continentsID, RegionID regionID)
	{	
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// There is no bounds check, so a locked continent or region throws
		// ArgumentOutOfRangeException. The Get…Level and Get…ManagerID methods check the bounds
		// and return -1 instead.
		return this._player.ContinentsList[continentIndex].RegionList[regionIndex];
	}

	public void AddRegion(ContinentID continentsID, mRegion region)
	{
		int continentIndex = (int) continentsID;
		this._player.ContinentsList[continentIndex].RegionList.Add(region);
		cMasterPrefs.Instance.ContinentsList = this.Player.ContinentsList;

	}

	public void UpdateRegion(ContinentID continentsID, RegionID regionID, mRegion region)
	{
		int continentIndex = (int) continentsID;
		int regionIndex = (int) regionID;
		// Replaces the whole region object at that index and then persists the full continent
		// list.
		this._player.ContinentsList[continentIndex].RegionList[regionIndex] = region;
		cMasterPrefs.Instance.ContinentsList = this.Player.ContinentsList;
	}
	
	public int GetUnlockRegionCount(ContinentID continentsID)
	{
		int index = (int) continentsID;
		if (IsContinentUnlocked(continentsID))
		{
			return this._player.ContinentsList[index].RegionList.Count;
		}
		// Returns -1 for a locked continent, so CheckRegionUnlocked returns false for every region
		// ID of 0 or above on that continent.
		return -1;
	}
	
	public bool CheckRegionUnlocked(ContinentID continentsID, RegionID regionID)
	{
		int unlockRegionCount = GetUnlockRegionCount(continentsID);
		// Regions also unlock in enum order. With a count of 2, RegionID values 0 and 1 are
		// unlocked.
		return ((int)regionID < unlockRegionCount);
	}

	public double GetRegionUnlockCost(ContinentID continentsID, RegionID regionID)
	{
		string regionKey = continentsID + "-" + regionID;
		if (this._regionUnlockInfoDictionary.ContainsKey(regionKey))
		{
			// Reads the cost of the first prestige entry. A return of -1 means the region has no
			// configuration entry.
			return this._regionUnlockInfoDictionary[regionKey].RegionPrestigeList[0].UnlockCost;
		}
		
		return -1;
	}

	public string GetRegionName(ContinentID continentsID, RegionID regionID)
	{
		string regionKey = continentsID + "-" + regionID;
		
		if (this._regionUnlockInfoDictionary.ContainsKey(regionKey))
		{
			return this._regionUnlockInfoDictionary[regionKey].RegionName;
		}
		
		return string.Empty;
		
	}
	
	public mRegionUnlockInfo GetRegionUnlockInfo(ContinentID continentsID, RegionID regionID)
	{
		string regionKey = continentsID + "-" + regionID;
		
		if (this._regionUnlockInfoDictionary.ContainsKey(regionKey))
		{
			return this._regionUnlockInfoDictionary[regionKey];
		}
		
		return null;
		
	}
	
	/// <summary>
	/// Enum.GetValues returns the IDs in ascending order, so the first locked ID is the next one to
	/// unlock. The method returns null when every ID is unlocked, or when that region has no
	/// configuration entry.
	/// </summary>
	public mRegionUnlockInfo GetNextRegionUnlockInfo(ContinentID continentID)
	{
		Array regionIDs = Enum.GetValues(typeof(RegionID));
		foreach (object tmpRegionID in regionIDs)
		{
			var tmpID = (RegionID)tmpRegionID;
			if(!CheckRegionUnlocked(continentID, tmpID))
			{
				return GetRegionUnlockInfo(continentID, tmpID);
			}
		}
		return null;
	}

// REGION SECTION END
// COIN SECTION START

	public double GetTotalCoins()
	{
		return GetTotalCoins(CurrentSelectedContinentID);
	}

	public double GetTotalCoins(ContinentID continentsID)
	{
		int index = (int)continentsID;
		return this._player.ContinentsList[index].Coins;
	}

	public void AddCoins(double coins)
	{
		AddCoins(CurrentSelectedContinentID, coins);
	}

	/// <summary>
	/// Steps run in this order: change the balance, notify subscribers, refresh the HUD, persist,
	/// then check the tomato tutorial trigger. Subscribers see the new balance before it is saved.
	/// </summary>
	public void AddCoins(ContinentID continentsID, double coins)
	{
		int index = (int)continentsID;
		this._player.ContinentsList[index].Coins += coins;
		double curTotalCash = _player.ContinentsList[index].Coins;

		if (OnPlayerCoinsChange != null) OnPlayerCoinsChange();
		cHUD.Instance.UpdateTotalCash(curTotalCash);
		SaveCoins(continentsID, curTotalCash);
		CheckForTomatoCropUnlock();
	}

	public void SubtractCoins(ContinentID continentsID, double coins)
	{
		int index = (int)continentsID;
		this._player.ContinentsList[index].Coins -= coins;
		// Reads the balance back after subtracting. There is no floor, so the result can go
		// negative.
		double curTotalCash = GetTotalCoins(continentsID);

		if (OnPlayerCoinsChange != null) OnPlayerCoinsChange();
		cHUD.Instance.UpdateTotalCash(this._player.ContinentsList[index].Coins);
		SaveCoins(continentsID, curTotalCash);
	}

	public void SaveCoins(ContinentID continentsID, double coins)
	{
		int index = (int) continentsID;
		string continentName = Player.ContinentsList[index].ContinentName;
		// Coins are saved per continent by ID. The continent name read above does not affect the
		// save.
		cMasterPrefs.Instance.SaveContinentCoins(continentsID, coins);
	}

// COIN SECTION END
// REGION FARM SECTION START		

	public void AddPlayerFarm(ContinentID continentsID, RegionID regionID, mPlayerFarm playerFarm)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// The farm is added to the live list, and then that region's whole farm list is saved
		// under its region name.
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms.Add(playerFarm);
		
		string tempRegionName = this._player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;

		cMasterPrefs.Instance.SavePlayerFarms(tempRegionName,
		                                      this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);
		                                      
		// A new farm can change the extraction total, so the idle cash HUD, mission and event are
		// refreshed.
		UpdateIdleCash();
	}

	public List<mPlayerFarm> GetPlayerFarms()
	{
		return GetPlayerFarms(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public List<mPlayerFarm> GetPlayerFarms(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		if (continentIndex < this._player.ContinentsList.Count && regionIndex < this._player.ContinentsList[continentIndex].RegionList.Count)
		{
			return this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms;
		}

		// Out-of-range IDs get a new empty list that is not stored anywhere, so adding to it has
		// no effect on the player.
		return new List<mPlayerFarm>();
	}

	public void RemoveAllFarms(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int) continentsID;
		int regionIndex = (int) regionID;
		// Replaces the list instead of clearing it, so any reference a caller got earlier from
		// GetPlayerFarms still holds the old farms.
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms = new List<mPlayerFarm>();
		
		string tempRegionName = this._player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;

		cMasterPrefs.Instance.SavePlayerFarms(tempRegionName,
		                                      this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);
	}

	public void UpdatePlayerFarm(ContinentID continentsID, RegionID regionID, int farmIndex, mPlayerFarm playerFarm)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex] = playerFarm;
		
		string regionName = this._player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
		
		cMasterPrefs.Instance.SavePlayerFarms(regionName,
		                                      this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);
		                                      
		UpdateIdleCash();
	}

	public void UpdatePlayerFarm(ContinentID continentsID, RegionID regionID, int farmIndex, int farmLevel)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// The super cash update receives the level increase and the level from before the
		// increase, so it must run before the += on the next line.
		cFarm.Instance.UpdateSuperCashOnUpgrade(farmLevel, this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex].Level);
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms[farmIndex].Level += farmLevel;
		
		string regionName = this._player.ContinentsList[continentIndex].RegionList[regionIndex].RegionName;
		
		cMasterPrefs.Instance.SavePlayerFarms(regionName,
		                                      this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerFarms);
		                                      
		UpdateIdleCash();
	}
	
// REGION FARM SECTION END
// TRACTOR SECTION START		
		
		
	public int GetTractorManagerID()
	{
		return GetTractorManagerID(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public int GetTractorManagerID(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// The bounds check makes locked continents and regions return -1 instead of throwing.
		// GetIdleCash relies on this for locked regions.
		if (continentIndex < this._player.ContinentsList.Count && regionIndex < this._player.ContinentsList[continentIndex].RegionList.Count)
		{
			return this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID;
		}
		return -1;
	}
	
	
	public int GetTractorLevel()
	{
		return GetTractorLevel(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public int GetTractorLevel(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		if (continentIndex < this._player.ContinentsList.Count && regionIndex < this._player.ContinentsList[continentIndex].RegionList.Count)
		{
			return this._player.ContinentsList[continentIndex].RegionList[regionIndex].TractorLevel;
		}
		return -1;
	}
	
	public void UpgradeTractorLevel(ContinentID continentsID, RegionID regionID, int tractorLevel)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// As with farms, the cost update sees the tractor level from before the upgrade. The
		// mission update after saving gets the new level.
		cTractor.Instance.UpdateSuperCashOnUpgrade(tractorLevel, GetTractorLevel(continentsID, regionID));
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].TractorLevel += tractorLevel;
		
		// Tractor data lives on the region, so the continent's whole region list is saved under
		// the continent name.
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		                                  
		UpdateIdleCash();
		
		eMissionEvents.UpdateCollectionLevelMission(GetTractorLevel(continentsID, regionID));
	}
	
	public mPlayerTractor GetPlayerTractorObject(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		return this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor;
	}
		
	public void SetPlayerTractorObject(ContinentID continentsID, RegionID regionID, mPlayerTractor playerTractor)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor = playerTractor;
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		                                  
		UpdateIdleCash();
	}

	public void AssignTractorManager(ContinentID continentsID, RegionID regionID, int managerID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID = managerID;

		// The ID is written to the region before cManager is told about the assignment, and both
		// happen before the save.
		cManager.Instance.AssignManager(continentsID, regionID, managerID);
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		                                  
		UpdateIdleCash();
	}

	public void UnassignTractorManager(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;

		// cManager must receive the current manager ID before the next line overwrites it with -1,
		// the value that means no manager.
		cManager.Instance.UnassignManager(continentsID, regionID, this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID);
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerTractor.ManagerID = -1;
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		UpdateIdleCash();
	}

// TRACTOR SECTION END
// MINI VAN SECTION START		
		
	public int GetMiniVanLevel()
	{
		return GetMiniVanLevel(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}
	
	public int GetMiniVanManagerID()
	{
		return GetMiniVanManagerID(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}
	
	public int GetMiniVanManagerID(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		if (continentIndex < this._player.ContinentsList.Count && regionIndex < this._player.ContinentsList[continentIndex].RegionList.Count)
		{
			return this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID;
		}
		return -1;
	}

	public int GetMiniVanLevel(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		if (continentIndex < this._player.ContinentsList.Count && regionIndex < this._player.ContinentsList[continentIndex].RegionList.Count)
		{
			return this._player.ContinentsList[continentIndex].RegionList[regionIndex].MiniVanLevel;
		}
		return -1;
	}

	public void UpgradeMiniVanLevel(ContinentID continentsID, RegionID regionID, int miniVanLevel)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		// Same pattern as UpgradeTractorLevel: the cost update uses the old level, and the
		// shipping mission update uses the new one.
		cMiniVan.Instance.UpdateSuperCashOnUpgrade(miniVanLevel, GetMiniVanLevel(continentsID, regionID));
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].MiniVanLevel += miniVanLevel;
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		UpdateIdleCash();
		
		eMissionEvents.UpdateShippingLevelMission(GetMiniVanLevel(continentsID, regionID));
	}
	
	public mPlayerMiniVan GetPlayerMiniVanObject(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		return this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan;
	}

	public void SetPlayerMiniVanObject(ContinentID continentsID, RegionID regionID, mPlayerMiniVan playerMiniVan)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan = playerMiniVan;
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		UpdateIdleCash();
	}

	public void AssignMiniVanManager(ContinentID continentsID, RegionID regionID, int managerID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID = managerID;

		cManager.Instance.AssignManager(continentsID, regionID, managerID);
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		UpdateIdleCash();
	}

	public void UnassignMiniVanManager(ContinentID continentsID, RegionID regionID)
	{
		int continentIndex = (int)continentsID;
		int regionIndex = (int)regionID;
		
		// The old manager ID is passed to cManager before it is cleared to -1. Reversing the two
		// steps would pass -1 instead.
		cManager.Instance.UnassignManager(continentsID, regionID, this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID);
		this._player.ContinentsList[continentIndex].RegionList[regionIndex].PlayerMiniVan.ManagerID = -1;
		
		cMasterPrefs.Instance.SaveRegions(this._player.ContinentsList[continentIndex].ContinentName,
		                                  this._player.ContinentsList[continentIndex].RegionList);
		UpdateIdleCash();
	}

// MINI VAN SECTION END
// IDLE CASH SECTION START		
		
	public double GetContinentIdleCash()
	{
		return GetContinentIdleCash(CurrentSelectedContinentID);
	}

	/// <summary>
	/// Sums GetIdleCash over every configured region of the continent, including locked ones. Those
	/// contribute 0, because their manager lookups return -1.
	/// </summary>
	public double GetContinentIdleCash(ContinentID continentsID)
	{
		double continentIdleCash = 0;
		foreach (mRegionUnlockInfo tempRegionUnlockInfo in this._regionUnlockInfoDictionary.Values)
		{
			if (tempRegionUnlockInfo.ContinentID == continentsID)
			{
				continentIdleCash += GetIdleCash(continentsID, tempRegionUnlockInfo.RegionID);
			}
		}
		return continentIdleCash;
	}
	
	public double GetIdleCash()
	{
		return GetIdleCash(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}
	
	public double GetIdleCash(ContinentID continentsID, RegionID regionID)
	{

		// The region boost is multiplied by the premium multiplier, which is at least 1. A
		// non-positive product falls back to 1.
		int boostMultiplier = cMasterPrefs.Instance.LoadBoost(continentsID, regionID).BoostMultiplier;
		boostMultiplier *= PremiumBoostMultiplier;
		if (boostMultiplier <= 0)
		{
			boostMultiplier = 1;
		}
		
		double totalExtraction = GetTotalFarmsExtractionPerSecond(continentsID, regionID);
		List<mPlayerFarm> playerFarms = GetPlayerFarms(continentsID, regionID);
		// The tractor capacity depends on its level and on how many farms the region holds.
		double totalTransportation = cTractor.Instance.GetTotalTransportation(GetTractorLevel(continentsID, regionID), playerFarms.Count, continentsID, regionID);

		double miniVanTotalTransportation = cMiniVan.Instance.GetTotalTransportation(GetMiniVanLevel(continentsID, regionID), continentsID, regionID);

		// Idle income needs both a mini van manager and a tractor manager. If either is missing
		// the region earns 0, even though the transport values above have already been computed.
		if (GetMiniVanManagerID(continentsID, regionID) == -1 || GetTractorManagerID(continentsID, regionID) == -1)
		{
			return 0;
		}
		
		// The result is the smallest of extraction, tractor capacity and mini van capacity.
		// Example: extraction 50, tractor 40 and mini van 30 give 30; 30 / 10 with a boost of 2
		// returns 6.
		if (miniVanTotalTransportation < totalTransportation)
		{
			totalTransportation = miniVanTotalTransportation;
		}
		
		if (totalTransportation < totalExtraction)
		{
			totalExtraction = totalTransportation;
		}
		
		return ((totalExtraction / 10) * boostMultiplier);
	}

	public double GetMaximumIdleCashInContinent()
	{
		return GetMaximumIdleCashInContinent(CurrentSelectedContinentID);
	}

	public double GetMaximumIdleCashInContinent(ContinentID continentID)
	{
		int continentIndex = (int) continentID;
		mContinent continent = this._player.ContinentsList[continentIndex];
		
		// The maximum starts at 15, so this method never returns less than 15, even when every
		// region earns less.
		double maximumIdleCash = 15;
		for (int regionIndex = 0; regionIndex < continent.RegionList.Count; regionIndex++)
		{
			// Parsing the numeric string turns the list index into the RegionID with that
			// underlying value.
			RegionID regionID = (RegionID)Enum.Parse(typeof(RegionID), regionIndex.ToString());
			double idleCash = GetIdleCash(continentID, regionID);
			if (idleCash > maximumIdleCash)
			{
				maximumIdleCash = idleCash;
			}
		}
		return maximumIdleCash;
	}

	/// <summary>
	/// The shared tail of every change that affects idle income: the HUD is refreshed first, then
	/// missions, then the static event.
	/// </summary>
	private void UpdateIdleCash()
	{
		cHUD.Instance.UpdateIdleCash();
		
		eMissionEvents.UpdateIdleCashMission();

		if (OnPlayerIdleCoinsChange != null) OnPlayerIdleCoinsChange();
	}

	public double GetTotalFarmsExtractionPerSecond()
	{
		return GetTotalFarmsExtractionPerSecond(CurrentSelectedContinentID, CurrentSelectedRegionID);
	}

	public double GetTotalFarmsExtractionPerSecond(ContinentID continentsID, RegionID regionID)
	{
		List<mPlayerFarm> playerFarms = GetPlayerFarms(continentsID, regionID);		
		double totalExtraction = 0;
		for (int i=0; i<playerFarms.Count; i++)
		{
			// Only farms with a manager (a ManagerID other than -1) add to the extraction total.
			if (playerFarms[i].ManagerID != -1)
			{
				totalExtraction += cFarm.Instance.GetTotalExtraction(playerFarms[i].FarmNumber, playerFarms[i].Level, continentsID, regionID);
			}
		}
		return totalExtraction;
	}
	
	public void IncrementSession()
	{
		// Incremented directly in prefs, so the count survives restarts. Open calls this once per
		// run.
		cMasterPrefs.Instance.SessionCount += 1;
	}
	
	public int TotalSessions
	{
		get 
		{ 
			return cMasterPrefs.Instance.SessionCount;
		}
	}

	public int MinimumPremiumBoostsRemainingTime
	{
		get
		{
			// Starts at 0 and takes the first boost's remaining time. After that it keeps the
			// smallest remaining time that is above 0. Example: remaining times 300, 0 and 120
			// give 120.
			int minimumRemainingTime = 0;
			foreach (mPlayerPremiumBoost tmpBoost in ActivePremiumBoosts)
			{
				if (minimumRemainingTime == 0)
				{
					minimumRemainingTime = tmpBoost.BoostRemainingTime;
				}
				else if (tmpBoost.BoostRemainingTime > 0)
				{
					minimumRemainingTime = Mathf.Min(tmpBoost.BoostRemainingTime, minimumRemainingTime);
				}
			}
			return minimumRemainingTime;
		}
	}

	public int PremiumBoostMultiplier
	{
		get
		{
			// Adds up the multipliers of boosts that still have time left. Boosts of 2 and 3 give
			// 5. With none active the result is 1, so multiplying by it changes nothing.
			int multiplier = 0;
			foreach (mPlayerPremiumBoost tmpBoost in ActivePremiumBoosts)
			{
				if (tmpBoost.BoostRemainingTime > 0)
				{
					multiplier += tmpBoost.BoostMultiplier;
				}
			}
			return multiplier > 0 ? multiplier : 1;
		}
	}
		
	public void ApplyPremiumBoost(IPremiumBoost boost)
	{
		// Boosts are merged by multiplier, so each multiplier value keeps at most one inventory
		// entry.
		mPlayerPremiumBoost existingBoost = FindInPremiumBoostInventory(boost.Multiplier);
		if (existingBoost != null)
		{
			// Extends the existing boost by the unused time plus the new duration. Example:
			// current time 1000, boost time 3600 and 600 seconds remaining give an end time of
			// 5200.
			existingBoost.BoostEndTime = cUtils.Instance.GetSystemTimeNow() + (int)boost.Time + existingBoost.BoostRemainingTime;
		}
		else
		{
			int boostEndTime = cUtils.Instance.GetSystemTimeNow() + (int)boost.Time;
			// The multiplier is truncated to int, matching the int lookup used by
			// FindInPremiumBoostInventory.
			mPlayerPremiumBoost newPremiumBoost = new mPlayerPremiumBoost((int)boost.Multiplier, boostEndTime);

			ActivePremiumBoosts.Add(newPremiumBoost);
		}
		
		SavePremiumBoostInventory();
	}
	
	private void SavePremiumBoostInventory()
	{
		cMasterPrefs.Instance.SavePlayerPremiumBoostsInventory();
	}

	public mPlayerPremiumBoost FindInPremiumBoostInventory(float multiplier)
	{
		// Truncates the float, so 2.9 is looked up as 2.
		return FindInPremiumBoostInventory((int)multiplier);
	}

	public mPlayerPremiumBoost FindInPremiumBoostInventory(int multiplier)
	{
		foreach (mPlayerPremiumBoost tmpBoost in ActivePremiumBoosts)
		{
			if (tmpBoost.BoostMultiplier == multiplier)
			{
				return tmpBoost;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Runs after every AddCoins call. The tutorial starts only when no second region or continent
	/// is unlocked, no tutorial has been started this run, and the main tutorial is complete.
	/// </summary>
	private void CheckForTomatoCropUnlock()
	{
		if (!IsNewCropUnlocked() &&
		    !tutorialInProgress &&
		    cMasterPrefs.Instance.IsTutorialComplete)
		{
			double unlockCost = GetRegionUnlockCost(ContinentID.Crops, RegionID.Tomatto);
			// Compares against the coins of the currently selected continent, not the continent
			// passed to AddCoins.
			double playerCash = GetTotalCoins();
			if (playerCash >= unlockCost)
			{
				StartTomatoUnlockTutorial();
			}
		}
	}
	
	private bool IsNewCropUnlocked()
	{
		// Reads index 0 directly, so at least one continent must exist. This holds once Open has
		// run CheckForNewPlayer.
		return _player.ContinentsList.Count > 1 || _player.ContinentsList[0].RegionList.Count > 1;
	}
	
	/// <summary>
	/// Set when the tomato tutorial starts and never cleared anywhere in this class, so the
	/// tutorial starts at most once per instance.
	/// </summary>
	private bool tutorialInProgress = false;
	
	private void StartTomatoUnlockTutorial()
	{
		tutorialInProgress = true;
		cGameplay.Instance.StartTomatoUnlockTutorial();
	}

	/// <summary>
	/// Reads one mission's saved state from prefs by its ID.
	/// </summary>
	private mPlayerMission LoadMissionProgress(int id)
	{
		return cMasterPrefs.Instance.LoadMissionState(id);
	}
}
