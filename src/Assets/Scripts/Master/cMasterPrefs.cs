/*
 * Keeps the game's saved state in a key-value preference store reached through a cPlayerPrefs
 * instance, and exposes it as a singleton of cached properties and save/load methods. Most scalar
 * properties keep a private field that starts at a sentinel. The getter reads the store on first
 * access, and every assignment writes through to the store. Collections such as the player's
 * continents, managers, pending receipts and boost inventories are flattened into numbered slot
 * keys plus a count key, and rebuilt by looping from 0 up to that count. Nested records build
 * their keys by appending the parent's index or name. Initialize must run before any accessor,
 * Open resets the in-memory collections, and Close drops the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from Singleton, so callers reach it through Singleton&lt;cMasterPrefs&gt;.Instance, the
/// same way this class reaches cUtils and cPlayer.
/// </summary>
public class cMasterPrefs: Singleton<cMasterPrefs>
{
	/// <summary>
	/// Backing store for every read and write in this class; created in Initialize and set to null
	/// in Close.
	/// </summary>
	private cPlayerPrefs _playerPrefs;
	
	#region private Variables
	/// <summary>
	/// Managers grouped under a "Continent-Region" string key, the form built in
	/// LoadPlayerManagers.
	/// </summary>
	private Dictionary<string, List<mPlayerManager>> _playerManagersDictionary;	
	/// <summary>
	/// Per-location manager tallies; the key string is whatever the caller put in, saved and
	/// reloaded unchanged.
	/// </summary>
	private Dictionary<string, mManagerCount> _playerManagerCountDictionary;	
	/// <summary>
	/// Pending store receipts; unlike the other cached collections, its getter reloads only while
	/// this is null, not when it is empty.
	/// </summary>
	private List<mStoreRecipt> _pendingPurchase;
	#endregion
	#region Private Variables-
	/// <summary>
	/// Cached player record, filled on first read of Player.
	/// </summary>
	private mPlayer _player;
	private List<mContinent> _continentsList;
	private List<mPremiumBoost> _premiumBoostInventory;
	private List<mPlayerPremiumBoost> _playerPremiumBoostInventory;

    #endregion
    /// <summary>
    /// Fields starting at kMasterPrefs.INT_NOT_INITIALIZED or DOUBLE_NOT_INITIALIZED are read from
    /// the store by their getter the first time they still hold that value, then cached until
    /// reassigned or reset.
    /// </summary>
    private int _nextManagerID = kMasterPrefs.INT_NOT_INITIALIZED;
	private double _superCash = kMasterPrefs.DOUBLE_NOT_INITIALIZED;
	private ContinentID _currentContinentID = ContinentID.None;
	private RegionID _currentRegionID = RegionID.None;
	/// <summary>
	/// Cached only for the current continent and region, because its store key includes both; the
	/// continent and region setters reset it.
	/// </summary>
	private int _lastGamePlayTime = kMasterPrefs.INT_NOT_INITIALIZED;
	/// <summary>
	/// The bool flags below have no unset sentinel. While a flag is cached as false, its getter
	/// reads the store again on every call, and once it is true it is returned without a read.
	/// </summary>
	private bool _isMusicOn;
	private bool _isSoundOn;
	private bool _isNotificationOn;
	private int _currentNewpaperIndex = kMasterPrefs.INT_NOT_INITIALIZED;
	private int _currentRateUsShowCount = kMasterPrefs.INT_NOT_INITIALIZED;
	private bool _isRateUsComplete;
	private bool _isTutorialComplete;
	private bool _storySeen;
	private bool _isDataCleared;
	private int _sessionCount = kMasterPrefs.INT_NOT_INITIALIZED;
	private int _dailyBonusTime = kMasterPrefs.INT_NOT_INITIALIZED;
	private int _dailyBonusClaimDay = kMasterPrefs.INT_NOT_INITIALIZED;
	/// <summary>
	/// Like _lastGamePlayTime, stored under a key that includes the current continent and region,
	/// so it is reset when either changes.
	/// </summary>
	private int _bridgeUnlockDeltaTime = kMasterPrefs.INT_NOT_INITIALIZED;
	/// <summary>
	/// These two use a literal -1 rather than the shared sentinel as their not-yet-read marker.
	/// </summary>
	private int _gemsPurchaseCount = -1;
	private int _coinsPurchaseCount = -1;
	private bool _gameAnalyticsInitialSourceSent;
	private int _currentMissionId = kMasterPrefs.INT_NOT_INITIALIZED;
	
	#region Initialize & Clean-Up
	/// <summary>
	/// Must precede Open and every property or method, since each accessor dereferences
	/// _playerPrefs.
	/// </summary>
	public override void Initialize()
	{
		_playerPrefs = new cPlayerPrefs();
	}

	public void Open()
	{
		InitializeLists();
	}

	/// <summary>
	/// Replaces the cached collections with empty ones. The manager dictionaries and continent list
	/// reload from the store on next access, because their getters treat empty as unloaded. The
	/// pending purchase getter reloads only on null, so it returns this empty list. The player, the
	/// boost inventories and the scalar caches are left as they are.
	/// </summary>
	private void InitializeLists()
	{
		_playerManagersDictionary = new Dictionary<string, List<mPlayerManager>>();
		_playerManagerCountDictionary = new Dictionary<string, mManagerCount>();
		_continentsList = new List<mContinent>();
		_pendingPurchase = new List<mStoreRecipt>();
	}

	public void Close()
	{
		// After this, any accessor that reaches the store throws NullReferenceException until
		// Initialize runs again.
		_playerPrefs = null;
	}
	#endregion

	//Properties

	#region Pending Purchase-
	/// <summary>
	/// For Plist
	/// </summary>
	/// <returns></returns>
	public List<mStoreRecipt> PendingPurchase
	{
		get
		{
			// Only null triggers a load, so an empty list, such as the one InitializeLists
			// creates, is returned without reading the store.
			if (_pendingPurchase == null)
			{
				_pendingPurchase = GetPendingPurchase();
			}

			return _pendingPurchase;
		}

		set
		{
			// Caches the new list and writes the count plus one slot per receipt, replacing the
			// stored set.
			_pendingPurchase = value;
			SavePendingPurchases(_pendingPurchase);
		}
	}

	public Dictionary<string, List<mPlayerManager>> PlayerManagersDictionary
	{
		get
		{
			// An empty dictionary counts as unloaded, so a player with no saved managers causes a
			// store read on every get.
			if(_playerManagersDictionary == null || _playerManagersDictionary.Count == 0)
			{
				_playerManagersDictionary = LoadPlayerManagers();
			}
			return _playerManagersDictionary;
		}
		set
		{
			// Rewrites all manager slots from the new dictionary and updates the stored total.
			_playerManagersDictionary = value;
			SavePlayerManagers(_playerManagersDictionary);
		}
	}
	#endregion

	public Dictionary<string, mManagerCount> PlayerManagerCountDictionary
	{
		get
		{
			// Same empty-means-unloaded rule as the manager dictionary, so a player with no saved
			// tallies causes a store read on every get.
			if(_playerManagerCountDictionary == null || _playerManagerCountDictionary.Count == 0)
			{
				_playerManagerCountDictionary = LoadPlayerManagersCount();
			}
			return _playerManagerCountDictionary;
		}
		set
		{
			// SavePlayerManagersCount writes the count and then one slot per entry.
			_playerManagerCountDictionary = value;
			SavePlayerManagersCount(_playerManagerCountDictionary);
		}
	}
	#region Player-
	/// <summary>
	/// Only for Player plist
	/// </summary>
	public mPlayer Player
	{
		get
		{
			// LoadPlayer builds the player from the SuperCash, CurrentContinentID, CurrentRegionID
			// and ContinentsList properties, so those caches fill as a side effect.
			if (_player == null)
			{
				_player = LoadPlayer();
			}
			return _player;
		}
		set
		{
			// SavePlayer pushes the player's fields through the matching property setters, and
			// each of those writes to the store.
			_player = value;
			SavePlayer(_player);
		}
	}
	
	/// <summary>
	/// Super Cash For All Purposes
	/// </summary>
	public double SuperCash 
	{ 
		get
		{
			// Exact comparison against the double sentinel; a missing key yields 0, which is then
			// cached.
			if (_superCash == kMasterPrefs.DOUBLE_NOT_INITIALIZED)
			{
				_superCash = _playerPrefs.GetDouble("PLAYER_KEY_SUPER_CASH", 0);
			}

			return _superCash;
		}

		set
		{
			_superCash = value;
			_playerPrefs.SetDouble("PLAYER_KEY_SUPER_CASH", _superCash);
		}
	}
	
	/// <summary>
	/// Current Continent Identifier
	/// </summary>
	public ContinentID CurrentContinentID
	{
		get
		{
			if (_currentContinentID == ContinentID.None)
			{
				// A missing key falls back to Crops; Enum.Parse throws ArgumentException if the
				// stored text is not a ContinentID member name.
				var continentID = _playerPrefs.GetString("PLAYER_CURRENT_SELECTED_CONTINENT", ContinentID.Crops.ToString());
				_currentContinentID = (ContinentID) Enum.Parse(typeof(ContinentID), continentID);
			}

			return _currentContinentID;
		}

		set
		{
			_currentContinentID = value;
			_playerPrefs.SetString("PLAYER_CURRENT_SELECTED_CONTINENT", _currentContinentID.ToString());
			// Clears the cached last play time and bridge delta because both live under keys built
			// from the current continent and region. The next read of either then uses the new
			// location's key instead of returning the old location's value.
			_lastGamePlayTime = _bridgeUnlockDeltaTime = kMasterPrefs.INT_NOT_INITIALIZED;

		}
	}

	/// <summary>
	/// Current Region Identifier
	/// </summary>
	public RegionID CurrentRegionID
	{
		get
		{
			if (_currentRegionID == RegionID.None)
			{
				// A missing key falls back to Corn; Enum.Parse throws if the stored text is not a
				// RegionID name.
				var regionID = _playerPrefs.GetString("PLAYER_CURRENT_SELECTED_REGION", RegionID.Corn.ToString());
				_currentRegionID = (RegionID) Enum.Parse(typeof(RegionID), regionID);
			}

			return _currentRegionID;
		}

		set
		{
			_currentRegionID = value;
			_playerPrefs.SetString("PLAYER_CURRENT_SELECTED_REGION", _currentRegionID.ToString());
			// Same reset as in the continent setter, for the same keyed-by-location reason.
			_lastGamePlayTime = _bridgeUnlockDeltaTime = kMasterPrefs.INT_NOT_INITIALIZED;

		}
	}

	public List<mContinent> ContinentsList
	{
		get
		{
			// Reloads when null or empty, so the empty list Open creates still triggers a full
			// load of continents, regions and farms.
			if(_continentsList == null || _continentsList.Count == 0)
			{
				_continentsList = LoadContinents();
			}
			return _continentsList;	
		}
		set
		{
			// Saving walks the whole tree: every continent, its regions and each region's farms.
			_continentsList = value;
			SaveContinents(_continentsList);
		}
	}

	public int NextManagerID
	{
		get
		{
			if(_nextManagerID == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to 1 when nothing is stored.
				_nextManagerID = _playerPrefs.GetInt("PLAYER_KEY_NEXT_MANAGER_ID", 1);
			}
			return _nextManagerID;
		}
		set
		{
			_nextManagerID = value;
			_playerPrefs.SetInt("PLAYER_KEY_NEXT_MANAGER_ID", _nextManagerID);
		}
	}
	#endregion

	public List<mPremiumBoost> PremiumBoostsInventory {
		get {
			// LoadPremiumBoostsInventory also assigns the field itself before returning the same
			// list.
			if(_premiumBoostInventory == null || _premiumBoostInventory.Count == 0)
			{
				_premiumBoostInventory = LoadPremiumBoostsInventory();
			}
			return _premiumBoostInventory;
		}
		set {
			// SavePremiumBoostsInventory reads the field rather than taking a parameter, so the
			// field must be assigned before the save call.
			_premiumBoostInventory = value;
			SavePremiumBoostsInventory();
		}
	}

	public List<mPlayerPremiumBoost> PlayerPremiumBoostsInventory {
		get {
			if(_playerPremiumBoostInventory == null || _playerPremiumBoostInventory.Count == 0)
			{
				// LoadPlayerPremiumBoostsInventory assigns the field itself as well.
				_playerPremiumBoostInventory = LoadPlayerPremiumBoostsInventory();
			}
			return _playerPremiumBoostInventory;
		}
		set {
			// The save reads the field, which is why the assignment comes first.
			_playerPremiumBoostInventory = value;
			SavePlayerPremiumBoostsInventory();
		}
	}

	/// <summary>
	/// Last Played time Stamp
	/// </summary>
	public int LastGamePlayTime
	{
		get
		{
			if (_lastGamePlayTime == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// The key appends the current continent and region names, e.g. Crops and Corn give
				// PLAYER_KEY_LAST_GAME_PLAY_TIMECropsCorn. When no time is stored, the current
				// system time is cached and returned but not written.
				_lastGamePlayTime = _playerPrefs.GetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + CurrentContinentID+CurrentRegionID, Singleton<cUtils>.Instance.GetSystemTimeNow());
			}

			return _lastGamePlayTime;
		}

		set
		{
			// Only moves forward: a value not greater than the cached field is dropped and nothing
			// is stored. The comparison uses the field as it stands, which holds the sentinel if
			// the getter has not run since the last reset.
			if (_lastGamePlayTime < value)
			{
				_lastGamePlayTime = value;
				_playerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME"  + CurrentContinentID+CurrentRegionID, _lastGamePlayTime);
			}
		}
	}

	/// <summary>
	/// Setting to enable disable Background Music
	/// </summary>
	public bool IsMusicOn 
	{ 
		get
		{
			// With true as the default, a missing key reads as on. After the player turns it off,
			// each get reads the store again and returns the stored false.
			if (_isMusicOn == false)
			{
				_isMusicOn = _playerPrefs.GetBool("PLAYER_KEY_MUSIC_ON", true);
			}

			return _isMusicOn;
		}

		set
		{
			_isMusicOn = value;
			_playerPrefs.SetBool("PLAYER_KEY_MUSIC_ON", _isMusicOn);
		}
	}

	/// <summary>
	/// Setting to enable/disable sounds
	/// </summary>
	public bool IsSoundOn 
	{ 
		get
		{
			if (_isSoundOn == false)
			{
				// Same default-on pattern as music.
				_isSoundOn = _playerPrefs.GetBool("PLAYER_KEY_SOUNDS_ON", true);
			}

			return _isSoundOn;
		}

		set
		{
			_isSoundOn = value;
			_playerPrefs.SetBool("PLAYER_KEY_SOUNDS_ON", _isSoundOn);
		}
	}

	/// <summary>
	/// Setting to enable/disable Notification
	/// </summary>
	public bool IsNotificationOn 
	{ 
		get
		{
			if (_isNotificationOn == false)
			{
				// Same default-on pattern as music and sound.
				_isNotificationOn = _playerPrefs.GetBool("PLAYER_KEY_NOTIFICATION_ON", true);
			}

			return _isNotificationOn;
		}

		set
		{
			_isNotificationOn = value;
			_playerPrefs.SetBool("PLAYER_KEY_NOTIFICATION_ON", _isNotificationOn);
		}
	}

	/// <summary>
	/// Current Newpaper index
	/// </summary>
	public int CurrentNewpaperIndex 
	{ 
		get
		{
			if (_currentNewpaperIndex == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to 0 when nothing is stored.
				_currentNewpaperIndex = _playerPrefs.GetInt("PLAYER_KEY_NEWSPAPER_INDEX", 0);
			}

			return _currentNewpaperIndex;
		}

		set
		{
			_currentNewpaperIndex = value;
			_playerPrefs.SetInt("PLAYER_KEY_NEWSPAPER_INDEX", _currentNewpaperIndex);
		}
	}

	/// <summary>
	/// Current Rate Us Show count
	/// </summary>
	public int CurrentRateUsShowCount 
	{ 
		get
		{
			if (_currentRateUsShowCount == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to 0, so the first read before any show returns 0.
				_currentRateUsShowCount = _playerPrefs.GetInt("PLAYER_RATE_US_SHOW_COUNT", 0);
			}

			return _currentRateUsShowCount;
		}

		set
		{
			_currentRateUsShowCount = value;
			_playerPrefs.SetInt("PLAYER_RATE_US_SHOW_COUNT", _currentRateUsShowCount);
		}
	}

	/// <summary>
	/// Is Rate Us Completed
	/// </summary>
	public bool IsRateUsComplete
	{
		get
		{
			if (_isRateUsComplete == false)
			{
				// Default false: until a true is stored, every get reads the store.
				_isRateUsComplete = _playerPrefs.GetBool("PLAYER_RATE_US_COMPLETE", false);
			}

			return _isRateUsComplete;
		}

		set
		{
			_isRateUsComplete = value;
			_playerPrefs.SetBool("PLAYER_RATE_US_COMPLETE", _isRateUsComplete);
		}
	}

	/// <summary>
	/// Tutorial completion state
	/// </summary>
	public bool IsTutorialComplete 
	{ 
		get
		{
			if (_isTutorialComplete == false)
			{
				// Same default-false pattern, so every get reads the store until it becomes true.
				_isTutorialComplete = _playerPrefs.GetBool("IS_TUTORIAL_COMPLETE", false);
			}

			return _isTutorialComplete;
		}

		set
		{
			_isTutorialComplete = value;
			_playerPrefs.SetBool("IS_TUTORIAL_COMPLETE", _isTutorialComplete);
		}
	}
	
	/// <summary>
	/// Story seen state
	/// </summary>
	public bool StorySeen 
	{ 
		get
		{
			if (_storySeen == false)
			{
				// Default false, read from the store each time while it is false.
				_storySeen = _playerPrefs.GetBool("STORY_SEEN", false);
			}

			return _storySeen;
		}

		set
		{
			_storySeen = value;
			_playerPrefs.SetBool("STORY_SEEN", _storySeen);
		}
	}

	/// <summary>
	/// IS PLayer Data Cleared
	/// </summary>
	public bool IsDataCleared
	{ 
		get
		{
			if (_isDataCleared == false)
			{
				// Default false, read from the store each time while it is false.
				_isDataCleared = _playerPrefs.GetBool("IS_DATA_CLEARED", false);
			}

			return _isDataCleared;
		}

		set
		{
			_isDataCleared = value;
			_playerPrefs.SetBool("IS_DATA_CLEARED", _isDataCleared);
		}
	}

	/// <summary>
	/// Session count, number of sessions played
	/// </summary>
	public int SessionCount 
	{ 
		get
		{
			// Reads the store on every get; the field only keeps a copy of the last read or
			// written value.
			_sessionCount = _playerPrefs.GetInt("PLAYER_KEY_SESSION_COUNT", 0);

			return _sessionCount;
		}

		set
		{
			_sessionCount = value;
			_playerPrefs.SetInt("PLAYER_KEY_SESSION_COUNT", _sessionCount);
		}
	}

	/// <summary>
	/// Timestamp of last Daily bonus claimed
	/// </summary>
	public int DailyBonusClaimTime 
	{ 
		get
		{
			if (_dailyBonusTime == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to int.MaxValue when no claim time is stored.
				_dailyBonusTime = _playerPrefs.GetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_TIME", int.MaxValue);
			}

			return _dailyBonusTime;
		}

		set
		{
			_dailyBonusTime = value;
			_playerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_TIME", _dailyBonusTime);
		}
	}

	/// <summary>
	/// Next Daily bonus day
	/// </summary>
	public int DailyBonusClaimDay 
	{ 
		get
		{
			if (_dailyBonusClaimDay == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to day 1.
				_dailyBonusClaimDay = _playerPrefs.GetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", 1);
			}

			return _dailyBonusClaimDay;
		}

		set
		{
			_dailyBonusClaimDay = value;
			_playerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", _dailyBonusClaimDay);
		}
	}

	/// <summary>
	/// Last bridge unlock delta time value between last played and present time
	/// </summary>
	public int BridgeUnlockDeltaTime
	{
		get
		{
			if (_bridgeUnlockDeltaTime == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// The key includes the current continent and region; a missing key gives 0.
				_bridgeUnlockDeltaTime = _playerPrefs.GetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIME" + CurrentContinentID + CurrentRegionID, 0);
			}

			return _bridgeUnlockDeltaTime;
		}

		set
		{
			_bridgeUnlockDeltaTime = value;
			_playerPrefs.SetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIME" + CurrentContinentID + CurrentRegionID, _bridgeUnlockDeltaTime);
		}
	}

	/// <summary>
	/// Number of time iap Gems have been purchased
	/// </summary>
	public int GemsPurchaseCount
	{
		get
		{
			// A missing key gives 0, which replaces the -1 marker so later gets skip the store.
			if (_gemsPurchaseCount == -1)
			{
				_gemsPurchaseCount = _playerPrefs.GetInt("PLAYER_KEY_GEMS_PURCHASE_COUNT", 0);
			}

			return _gemsPurchaseCount;
		}

		set
		{
			_gemsPurchaseCount = value;
			_playerPrefs.SetInt("PLAYER_KEY_GEMS_PURCHASE_COUNT", _gemsPurchaseCount);
		}
	}

	/// <summary>
	/// Number of times IAP Coins have been purchased
	/// </summary>
	public int CoinsPurchaseCount
	{
		get
		{
			if (_coinsPurchaseCount == -1)
			{
				// Same -1 marker and 0 default as the gems count.
				_coinsPurchaseCount = _playerPrefs.GetInt("PLAYER_KEY_COINS_PURCHASE_COUNT", 0);
			}

			return _coinsPurchaseCount;
		}

		set
		{
			_coinsPurchaseCount = value;
			_playerPrefs.SetInt("PLAYER_KEY_COINS_PURCHASE_COUNT", _coinsPurchaseCount);
		}
	}

	/// <summary>
	/// Is Game Analytics Initial Source Sent
	/// </summary>
	public bool GameAnalyticsInitialSourceSent
	{ 
		get
		{
			// Default false, read from the store each time while it is false.
			if (_gameAnalyticsInitialSourceSent == false)
			{
				_gameAnalyticsInitialSourceSent = _playerPrefs.GetBool("PLAYER_KEY_GA_INITIAL_SOURCE_SENT", false);
			}

			return _gameAnalyticsInitialSourceSent;
		}

		set
		{
			_gameAnalyticsInitialSourceSent = value;
			_playerPrefs.SetBool("PLAYER_KEY_GA_INITIAL_SOURCE_SENT", _gameAnalyticsInitialSourceSent);
		}
	}

	//Methods

	/// <summary>
	/// Load Last Played time For continent and region id
	/// </summary>
	/// <param name="continentsID"></param>
	/// <param name="regionID"></param>
	/// <returns></returns>
	public int GetLastGamePlayTime(ContinentID continentsID, RegionID regionID)
	{
		// Reads the same per-location key that LastGamePlayTime uses, for any continent and region
		// pair and without touching that property's cache. Falls back to the current system time.
		return _playerPrefs.GetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + continentsID + regionID, Singleton<cUtils>.Instance.GetSystemTimeNow());
	}

	/// <summary>
	/// Set Last Plaeyed time for continent and region id
	/// </summary>
	/// <param name="continentsID"></param>
	/// <param name="regionID"></param>
	/// <param name="value"></param>
	public void SetLastGamePlayTime(ContinentID continentsID, RegionID regionID, int value)
	{
		// Writes unconditionally, unlike the property setter, which accepts only later times. It
		// does not update the property's cache even when the pair is the current one.
		_playerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIME" + continentsID + regionID, value);
	}

	/// <summary>
	/// Load Player Managers Count
	/// </summary>
	/// <returns></returns>
	private Dictionary<string, mManagerCount> LoadPlayerManagersCount()
	{
		// Rebuilds from slots 0..count-1 as written by SavePlayerManagersCount.
		var count = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_COUNT", 0);
		var playerManagerCountDictionary = new Dictionary<string, mManagerCount>();
		for(int i=0; i< count; i++)
		{
			var managerCount = new mManagerCount();
			var ContinentRegionID = _playerPrefs.GetString("PLAYER_MANAGERSCOUNT_KEY_CONTINENT_REGION_ID" + i, string.Empty);
			// A missing count keeps the value a new mManagerCount starts with.
			managerCount.FarmManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_FARM_COUNT" + i, managerCount.FarmManagerCount);
			managerCount.TractorManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_TRACTOR_COUNT" + i, managerCount.TractorManagerCount);
			managerCount.MinivanManagerCount = _playerPrefs.GetInt("PLAYER_MANAGERSCOUNT_KEY_MINIVAN_COUNT" + i, managerCount.MinivanManagerCount);
			// Dictionary.Add throws on a repeated key. The save side takes its keys from a
			// dictionary, so the slots it writes hold distinct keys.
			playerManagerCountDictionary.Add(ContinentRegionID, managerCount);
		}

		return playerManagerCountDictionary;
	}

	private void SavePlayerManagersCount(Dictionary<string, mManagerCount> managersDictionary)
	{
		// Writes the count first, then one slot per entry in enumeration order. Slots beyond the
		// new count left from earlier, larger saves stay in the store but are never read, because
		// loading stops at the count.
		_playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_COUNT", managersDictionary.Count);
		var keyIndex = 0;
		foreach (var kvp in managersDictionary)
		{
			_playerPrefs.SetString("PLAYER_MANAGERSCOUNT_KEY_CONTINENT_REGION_ID" + keyIndex, kvp.Key);
			_playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_FARM_COUNT" + keyIndex, kvp.Value.FarmManagerCount);	
			_playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_TRACTOR_COUNT" + keyIndex, kvp.Value.TractorManagerCount);	
			_playerPrefs.SetInt("PLAYER_MANAGERSCOUNT_KEY_MINIVAN_COUNT" + keyIndex, kvp.Value.MinivanManagerCount);	

			keyIndex++;
		}
	}

	/// <summary>
	/// Load dictionary for player managers
	/// </summary>
	/// <returns></returns>
	private Dictionary<string, List<mPlayerManager>> LoadPlayerManagers()
	{
		// Reads the flat manager slots and regroups them by location.
		var count = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_COUNT", 0);

		var playerManagerDictionary = new Dictionary<string, List<mPlayerManager>>();
		
		for (int i = 0; i < count; i++)
		{
			mPlayerManager playerManager = new mPlayerManager();

			playerManager.ID = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_ID" + i, -1);
			playerManager.Name = _playerPrefs.GetString("PLAYER_MANAGER_KEY_NAME" + i, string.Empty);
			string rank = _playerPrefs.GetString("PLAYER_MANAGER_KEY_RANK" + i, ManagerRank.Junior.ToString());
			// Enum values are stored by name; Enum.Parse throws on a name that is not a member.
			playerManager.Rank = (ManagerRank)Enum.Parse(typeof(ManagerRank), rank);
			string type = _playerPrefs.GetString("PLAYER_MANAGER_KEY_TYPE" + i, ManagerType.Farmer.ToString());
			playerManager.Type = (ManagerType) Enum.Parse(typeof(ManagerType), type);
			string boostType = _playerPrefs.GetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + i, ManagerBoostType.WorkingSpeed.ToString());
			playerManager.BoostType = (ManagerBoostType) Enum.Parse(typeof(ManagerBoostType), boostType);
			playerManager.IsAssigned = _playerPrefs.GetBool("PLAYER_MANAGER_KEY_IS_ASSIGNED" + i, false);
			playerManager.PurchaseCost = _playerPrefs.GetDouble("PLAYER_MANAGER_KEY_PURCHASE_COST" + i, 1);
			// Missing boost and ready times default to the current system time.
			playerManager.BoostTime = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_BOOST_TIME" + i, Singleton<cUtils>.Instance.GetSystemTimeNow());
			playerManager.ReadyTime = _playerPrefs.GetInt("PLAYER_MANAGER_KEY_READY_TIME" + i, Singleton<cUtils>.Instance.GetSystemTimeNow());
			var continentsID = _playerPrefs.GetString("PLAYER_MANAGER_KEY_CONTINENT_ID" + i, ContinentID.Crops.ToString());
			playerManager.ContinentsID = (ContinentID) Enum.Parse(typeof(ContinentID), continentsID);
			var regionID = _playerPrefs.GetString("PLAYER_MANAGER_KEY_REGION_ID" + i, RegionID.Corn.ToString());
			playerManager.RegionID = (RegionID) Enum.Parse(typeof(RegionID), regionID);
			// Groups by continent and region joined with a hyphen, e.g. Crops and Corn give
			// "Crops-Corn". Managers under the same key keep their slot order in the list.
			var keyName = playerManager.ContinentsID + "-" + playerManager.RegionID;
			if (playerManagerDictionary.ContainsKey(keyName))
			{
				var playerList = playerManagerDictionary[keyName];
				playerList.Add(playerManager);

				playerManagerDictionary[keyName] = playerList;
			}
			else
			{
				var playerList = new List<mPlayerManager>();
				playerList.Add(playerManager);

				playerManagerDictionary.Add(keyName, playerList);
			}
		}

		return playerManagerDictionary;
	}

	private void SavePlayerManagers(Dictionary<string, List<mPlayerManager>> playerManagerList)
	{
		// Flattens the grouped lists into one run of slots, each list starting at the running
		// total. Example: key A with 3 managers and key B with 2 write slots 0-2 and 3-4, then
		// count 5. The dictionary keys are not stored; loading rebuilds them from each manager's
		// continent and region.
		var totalIndex = 0;
		foreach (var kvp in playerManagerList)
		{
			var currentPlayerManagerList = kvp.Value;
			for (int k = 0; k < currentPlayerManagerList.Count; k++)
			{
				int index = k + totalIndex;
				UpdatePlayerManager(currentPlayerManagerList[k], index);
			}

			totalIndex += currentPlayerManagerList.Count;
		}
		
		_playerPrefs.SetInt("PLAYER_MANAGER_KEY_COUNT", totalIndex);
	}

	private void UpdatePlayerManager(mPlayerManager playerManager, int index)
	{
		// Writes every field of one manager to the given slot. Enums go in as names so
		// LoadPlayerManagers can parse them back.
		_playerPrefs.SetInt("PLAYER_MANAGER_KEY_ID" + index, playerManager.ID);
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_NAME" + index, playerManager.Name);
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_RANK" + index, playerManager.Rank.ToString());
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_TYPE" + index, playerManager.Type.ToString());
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + index, playerManager.BoostType.ToString());
		_playerPrefs.SetBool("PLAYER_MANAGER_KEY_IS_ASSIGNED" + index, playerManager.IsAssigned);
		_playerPrefs.SetDouble("PLAYER_MANAGER_KEY_PURCHASE_COST" + index, playerManager.PurchaseCost);
		_playerPrefs.SetInt("PLAYER_MANAGER_KEY_BOOST_TIME" + index, playerManager.BoostTime);
		_playerPrefs.SetInt("PLAYER_MANAGER_KEY_READY_TIME" + index, playerManager.ReadyTime);
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_CONTINENT_ID" + index, playerManager.ContinentsID.ToString());
		_playerPrefs.SetString("PLAYER_MANAGER_KEY_REGION_ID" + index, playerManager.RegionID.ToString());
	}
	
	public void SetCashRewardAdTime(int time)
	{
		_playerPrefs.SetInt("CASH_REWARD_AD_TIME", time);
	}
	
	public int GetCashRewardAdTime()
	{
		// Without a stored time, returns now.
		return _playerPrefs.GetInt("CASH_REWARD_AD_TIME", Singleton<cUtils>.Instance.GetSystemTimeNow());
	}
	
	public void Set2XBoostRewardAdTime(int time)
	{
		_playerPrefs.SetInt("BOOST_2X_REWARD_AD_TIME", time);
	}
	
	public int Get2XBoostRewardAdTime()
	{
		// Without a stored time, returns now.
		return _playerPrefs.GetInt("BOOST_2X_REWARD_AD_TIME", Singleton<cUtils>.Instance.GetSystemTimeNow());
	}
	
	public bool GetFirstTimeManagersBoosted()
	{
		// Defaults to true until a value is stored.
		return _playerPrefs.GetBool("FIRST_TIME_MANAGERS_BOOSTED", true);
	}
	
	public void SetFirstTimeManagersBoosted(bool flag)
	{
		_playerPrefs.SetBool("FIRST_TIME_MANAGERS_BOOSTED", flag);
	}

	/// <summary>
	/// Load boost inventory from pre-pref
	/// </summary>
	/// <returns></returns>
	private List<mPremiumBoost> LoadPremiumBoostsInventory()
	{
		// Assigns the field directly and returns it, so the property getter's assignment stores
		// the same list.
		_premiumBoostInventory = new List<mPremiumBoost>();
		
		var count = _playerPrefs.GetInt("PREMIUM_BOOST_INVENTORY_COUNT", 0);
		for (int i = 0; i < count; i++)
		{
			mPremiumBoost premiumBoost = LoadPremiumBoost(i);

			_premiumBoostInventory.Add(premiumBoost);
		}

		return _premiumBoostInventory;
	}

	/// <summary>
	/// Save premium boost inventory list
	/// </summary>
	public void SavePremiumBoostsInventory()
	{
		// Public and field-based, so a caller that changes entries in place can call this to
		// persist them. The field must already hold a list, or this throws NullReferenceException.
		for (int i = 0; i < _premiumBoostInventory.Count; i++)
		{
			SavePremiumBoost(i);
		}
		
		_playerPrefs.SetInt("PREMIUM_BOOST_INVENTORY_COUNT", _premiumBoostInventory.Count);
	}

	/// <summary>
	/// Load Premium boost of Specific Index
	/// </summary>
	/// <param name="boostIndex"></param>
	/// <returns></returns>
	private mPremiumBoost LoadPremiumBoost(int boostIndex)
	{
		mPremiumBoost premiumBoost = new mPremiumBoost();

		premiumBoost.ID = _playerPrefs.GetInt("PREMIUM_BOOST_ID" + boostIndex, 0);
		// Type is stored as its integer value. Missing keys give type value 1, and zero for every
		// other field.
		premiumBoost.Type = (BoostType) _playerPrefs.GetInt("PREMIUM_BOOST_TYPE" + boostIndex, 1);
		premiumBoost.Time = _playerPrefs.GetFloat("PREMIUM_BOOST_TIME" + boostIndex, 0);
		premiumBoost.Multiplier = _playerPrefs.GetFloat("PREMIUM_BOOST_MULTIPLIER" + boostIndex, 0);
		premiumBoost.Count = _playerPrefs.GetInt("PREMIUM_BOOST_COUNT" + boostIndex, 0);

		return premiumBoost;
	}

	/// <summary>
	/// Save Specific index premium boost
	/// </summary>
	/// <param name="boostIndex"></param>
	private void SavePremiumBoost(int boostIndex)
	{
		// Index must be within the cached inventory; called only by the loop above with
		// 0..Count-1.
		var premiumBoost = _premiumBoostInventory[boostIndex];
		
		_playerPrefs.SetInt("PREMIUM_BOOST_ID" + boostIndex, premiumBoost.ID);
		_playerPrefs.SetInt("PREMIUM_BOOST_TYPE" + boostIndex, (int) premiumBoost.Type);
		_playerPrefs.SetFloat("PREMIUM_BOOST_TIME" + boostIndex, premiumBoost.Time);
		_playerPrefs.SetFloat("PREMIUM_BOOST_MULTIPLIER" + boostIndex, premiumBoost.Multiplier);
		_playerPrefs.SetInt("PREMIUM_BOOST_COUNT" + boostIndex, premiumBoost.Count);
	}

	/// <summary>
	/// Save Player PLIst
	/// </summary>
	/// <param name="player"></param>
	public void SavePlayer(mPlayer player)
	{
		// Each assignment runs a property setter that writes to the store. Region is set before
		// continent, and both setters clear the per-location caches. The ContinentsList setter
		// then saves the whole continent tree.
		SuperCash = player.SuperCash;
		CurrentRegionID = player.CurrentSelectedRegion;
		CurrentContinentID = player.CurrentSelectedContinent;
		ContinentsList = player.ContinentsList;
	}

	/// <summary>
	/// Save Continent List
	/// </summary>
	/// <param name="continents"></param>
	public void SaveContinents(List<mContinent> continents)
	{
		// Writes each continent at its list position, then the count.
		for (var i = 0; i < continents.Count; i++)
		{
			SaveContinent(continents[i], i);
		}

		_playerPrefs.SetInt("PLAYER_CONTINENT_KEY_COUNT", continents.Count);
	}
	
	/// <summary>
	/// Save Continent on Index
	/// </summary>
	/// <param name="continent"></param>
	/// <param name="index"></param>
	public void SaveContinent(mContinent continent, int index)
	{
		// Continent slots are keyed by list position, but regions are keyed by continent name, so
		// two continents with the same name would share region slots.
		_playerPrefs.SetString("PLAYER_CONTINENT_KEY_NAME" + index, continent.ContinentName);
		_playerPrefs.SetDouble("PLAYER_CONTINENT_KEY_CASH" + index, continent.Coins);
		
		SaveRegions(continent.ContinentName, continent.RegionList);
	}

	/// <summary>
	/// Save Regions
	/// </summary>
	/// <param name="continentName"></param>
	/// <param name="regionsList"></param>
	public void SaveRegions(string continentName, List<mRegion> regionsList)
	{
		// Region slots are numbered within each continent name; the count key is per continent.
		for (var i = 0; i < regionsList.Count; i++)
		{
			SaveRegion(continentName, i, regionsList[i]);
		}
		
		_playerPrefs.SetInt("PLAYER_CONTINENT_REGION_KEY_COUNT" + continentName, regionsList.Count);
	}
	
	/// <summary>
	/// Save On Index
	/// </summary>
	/// <param name="continentName"></param>
	/// <param name="index"></param>
	/// <param name="region"></param>
	public void SaveRegion(string continentName, int index, mRegion region)
	{
		// Keys are prefix + continent name + index, e.g. a continent named Crops and index 0 give
		// PLAYER_REGION_KEY_NAMECrops0.
		_playerPrefs.SetString("PLAYER_REGION_KEY_NAME" + continentName + index, region.RegionName);
		_playerPrefs.SetDouble("PLAYER_REGION_KEY_CASH" + continentName + index, region.Coin);
		_playerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_LEVEL" + continentName + index, region.PlayerTractor.Level);
		_playerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_ID" + continentName + index, region.PlayerTractor.ManagerID);
		_playerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_LEVEL" + continentName + index, region.PlayerMiniVan.Level);
		_playerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_ID" + continentName + index, region.PlayerMiniVan.ManagerID);
		_playerPrefs.SetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + index,
			region.IdleCashPerSecond);
		_playerPrefs.SetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIER" + continentName + index,
			region.RegionMultiplier);
		_playerPrefs.SetInt("PLAYER_REGION_KEY_REGION_PRESTIGE_INDEX" + continentName + index,
			region.RegionPrestigeIndex);

		// Farms are keyed by region name alone, without the continent, so same-named regions in
		// different continents share farm slots.
		SavePlayerFarms(region.RegionName, region.PlayerFarms);
	}

	/// <summary>
	/// Save Player farms
	/// </summary>
	/// <param name="regionName"></param>
	/// <param name="playerFarms"></param>
	public void SavePlayerFarms(string regionName, List<mPlayerFarm> playerFarms)
	{
		// Each farm's number, level and manager ID go under prefix + region name + index.
		for (int i = 0; i < playerFarms.Count; i++)
		{
			_playerPrefs.SetInt("PLAYER_KEY_FARM_NUMBER" + regionName + i, playerFarms[i].FarmNumber);
			_playerPrefs.SetInt("PLAYER_KEY_FARM_LEVEL" + regionName + i, playerFarms[i].Level);
			_playerPrefs.SetInt("PLAYER_KEY_FARM_MANAGER_ID" + regionName + i, playerFarms[i].ManagerID);
		}

		_playerPrefs.SetInt("PLAYER_REGION_KEY_FARM_COUNT" + regionName, playerFarms.Count);
	}

	/// <summary>
	/// Load Player PList
	/// </summary>
	/// <returns></returns>
	public mPlayer LoadPlayer()
	{
		// Each field comes from a cached property, so this reads the store only for caches not yet
		// filled.
		mPlayer player = new mPlayer();

		player.SuperCash = SuperCash;
		player.CurrentSelectedContinent = CurrentContinentID;
		player.CurrentSelectedRegion = CurrentRegionID;
		player.ContinentsList = ContinentsList;

		return player;
	}

	/// <summary>
	/// Load continents and it's region
	/// </summary>
	/// <returns></returns>
	public List<mContinent> LoadContinents()
	{
		var continentList = new List<mContinent>();
		// The default count is 0, the length of the fresh list.
		var count = _playerPrefs.GetInt("PLAYER_CONTINENT_KEY_COUNT", continentList.Count);
		for (var i = 0; i < count; i++)
		{
			continentList.Add(LoadContinent(i));
		}

		return continentList;
	}

	/// <summary>
	/// Load Continent on index
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public mContinent LoadContinent(int index)
	{
		var continent = new mContinent();
		
		// A missing name keeps mContinent's default. The regions are looked up by the resulting
		// name, so the name must be read before LoadRegions.
		continent.ContinentName = _playerPrefs.GetString("PLAYER_CONTINENT_KEY_NAME" + index, continent.ContinentName);
		continent.Coins = _playerPrefs.GetDouble("PLAYER_CONTINENT_KEY_CASH" + index, continent.Coins);
		continent.RegionList = LoadRegions(continent.ContinentName);

		return continent;
	}

	/// <summary>
	/// Load All regions
	/// </summary>
	/// <param name="continentName"></param>
	/// <returns></returns>
	public List<mRegion> LoadRegions(string continentName)
	{
		var regionsList = new List<mRegion>();

		// A missing count gives an empty region list.
		var count = _playerPrefs.GetInt("PLAYER_CONTINENT_REGION_KEY_COUNT" + continentName, 0);
		for (var i = 0; i < count; i++)
		{
			regionsList.Add(LoadRegion(continentName, i));
		}
		
		return regionsList;

	}

	/// <summary>
	/// Load Specific region on index
	/// </summary>
	/// <param name="continentName"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	public mRegion LoadRegion(string continentName, int index)
	{
		mRegion currRegion = new mRegion();

		// Missing values keep the defaults of a new mRegion and its tractor and minivan objects.
		currRegion.RegionName = _playerPrefs.GetString("PLAYER_REGION_KEY_NAME" + continentName + index, currRegion.RegionName);
		currRegion.Coin = _playerPrefs.GetDouble("PLAYER_REGION_KEY_CASH" + continentName + index, currRegion.Coin);
		currRegion.PlayerTractor.Level = _playerPrefs.GetInt("PLAYER_REGION_TRACTOR_KEY_LEVEL" + continentName + index, currRegion.PlayerTractor.Level);
		currRegion.PlayerTractor.ManagerID = _playerPrefs.GetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_ID" + continentName + index, currRegion.PlayerTractor.ManagerID);
		currRegion.PlayerMiniVan.Level = _playerPrefs.GetInt("PLAYER_REGION_MINI_VAN_KEY_LEVEL" + continentName + index, currRegion.PlayerMiniVan.Level);
		currRegion.PlayerMiniVan.ManagerID = _playerPrefs.GetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_ID" + continentName + index, currRegion.PlayerMiniVan.ManagerID);
		currRegion.IdleCashPerSecond = _playerPrefs.GetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + index, currRegion.IdleCashPerSecond);
		// A missing multiplier falls back to a value from the cPlayer singleton for this continent
		// and region name, which is why RegionName is read first.
		currRegion.RegionMultiplier = _playerPrefs.GetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIER" + continentName + index,
			Singleton<cPlayer>.Instance.GetRegionMultiplierInfo(continentName, currRegion.RegionName));
		currRegion.RegionPrestigeIndex = _playerPrefs.GetInt("PLAYER_REGION_KEY_REGION_PRESTIGE_INDEX" + continentName + index, 0);

		// Farms load by the region name read above.
		currRegion.PlayerFarms = LoadPlayerFarms(currRegion.RegionName);

		return currRegion;
	}

	/// <summary>
	/// Load Player Farms Of Specific Region
	/// </summary>
	/// <param name="regionName"></param>
	/// <returns></returns>
	public List<mPlayerFarm> LoadPlayerFarms(string regionName)
	{
		List<mPlayerFarm> playerFarmsList = new List<mPlayerFarm>();
		
		var count = _playerPrefs.GetInt("PLAYER_REGION_KEY_FARM_COUNT"+regionName, 0);
		for (var i = 0; i < count; i++)
		{
			var playerFarm = new mPlayerFarm();
			// Missing keys default to farm number 1, level 1 and manager ID -1.
			playerFarm.FarmNumber = _playerPrefs.GetInt("PLAYER_KEY_FARM_NUMBER" + regionName + i, 1);
			playerFarm.Level = _playerPrefs.GetInt("PLAYER_KEY_FARM_LEVEL" + regionName + i, 1);
			playerFarm.ManagerID = _playerPrefs.GetInt("PLAYER_KEY_FARM_MANAGER_ID" + regionName + i, -1);
			playerFarmsList.Add(playerFarm);
		}

		return playerFarmsList;
	}

	public void SaveIdleCash(ContinentID continentsID, RegionID regionID, string continentName, double cashPerSecond)
	{
		// Uses each enum's integer value as the slot and list index, so it relies on continents
		// and regions having been saved in enum order. continentName must match the name
		// SaveRegion used. The update goes through the field, so the continent list must already
		// be loaded, or this throws.
		var index = (int) continentsID;
		var regionIndex = (int) regionID;
		_playerPrefs.SetDouble("PLAYER_REGION_KEY_IDLE_CASH_PER_SECOND" + continentName + regionIndex, cashPerSecond);
		_continentsList[index].RegionList[regionIndex].IdleCashPerSecond = cashPerSecond;
	}

	public void SaveRegionCoins(ContinentID continentsID, RegionID regionID, string continentName, double coin)
	{
		// Same index assumptions as SaveIdleCash: the store key and the cached region are found by
		// the enum integer values.
		var index = (int) continentsID;
		var regionIndex = (int) regionID;
		_playerPrefs.SetDouble("PLAYER_REGION_KEY_CASH" + continentName + regionIndex,
			coin);
		_continentsList[index].RegionList[regionIndex].Coin = coin;
	}

	public void SaveContinentCoins(ContinentID continentsID, double coin)
	{
		// The continent slot is the enum integer, so this matches SaveContinent's positional key
		// only if continents were saved in enum order.
		var index = (int) continentsID;
		_playerPrefs.SetDouble("PLAYER_CONTINENT_KEY_CASH" + index, coin);
		_continentsList[index].Coins = coin;
	}

	//Failed Pending Purchases
	#region Pending Purchase
	/// <summary>
	/// Save in prefs, IAP failed IAP Pending tranasactions
	/// </summary>
	/// <param name="storeRecipt"></param>
	public void SavePendingPurchases(List<mStoreRecipt> storeRecipt)
	{
		// Count first, then one slot per receipt. Older slots beyond the new count stay in the
		// store but are not read.
		_playerPrefs.SetInt("KEY_PENDING_PURCHASE_COUNT", storeRecipt.Count);
		for (int i = 0; i < storeRecipt.Count; i++)
		{
			_playerPrefs.SetString("KEY_RECIPT_IAP" + i, storeRecipt[i].Receipt);
			_playerPrefs.SetString("KEY_SIGNATURE_IAP" + i, storeRecipt[i].Signature);
			_playerPrefs.SetString("KEY_CURRENCY_CODE_IAP" + i, storeRecipt[i].CurrencyCode);
			// The price is stored through an int cast and cast back to uint in GetPendingPurchase.
			_playerPrefs.SetInt("KEY_PURCHASE_PRICE_IAP" + i, (int) storeRecipt[i].PurchasePrice);
			_playerPrefs.SetString("KEY_PRODUCT_ID_IAP" + i, storeRecipt[i].ProductID);
		}
	}

	/// <summary>
	/// Returns Failed IAP transactions list
	/// </summary>
	/// <returns></returns>
	public List<mStoreRecipt> GetPendingPurchase()
	{
		// Builds a fresh list from slots 0..count-1; missing strings come back empty and a missing
		// price as 0.
		var pendingPurchaseList = new List<mStoreRecipt>();

		var count = _playerPrefs.GetInt("KEY_PENDING_PURCHASE_COUNT", 0);
		mStoreRecipt purchase = null;
		for (int i = 0; i < count; i++)
		{
			purchase = new mStoreRecipt();
			purchase.Receipt = _playerPrefs.GetString("KEY_RECIPT_IAP" + i, string.Empty);;
			purchase.Signature = _playerPrefs.GetString("KEY_SIGNATURE_IAP" + i, string.Empty);;
			purchase.CurrencyCode = _playerPrefs.GetString("KEY_CURRENCY_CODE_IAP" + i, string.Empty);;
			purchase.PurchasePrice = (uint) _playerPrefs.GetInt("KEY_PURCHASE_PRICE_IAP" + i, 0);
			purchase.ProductID = _playerPrefs.GetString("KEY_PRODUCT_ID_IAP" + i, string.Empty);

			pendingPurchaseList.Add(purchase);
		}

		return pendingPurchaseList;
	}

	/// <summary>
	/// Add a transcation to failed transaction list
	/// </summary>
	/// <param name="recipt"></param>
	public void AddPendingPurchase(mStoreRecipt recipt)
	{
		// Contains uses mStoreRecipt equality, so a receipt already present is neither added nor
		// saved again. The field is used directly, so Open or an assignment must have set it
		// first.
		if (_pendingPurchase.Contains(recipt) == false)
		{
			_pendingPurchase.Add(recipt);
			SavePendingPurchases(_pendingPurchase);
		}
	}

	/// <summary>
	/// Remove a transaction from pending list
	/// </summary>
	/// <param name="recipt"></param>
	public void RemovePendingPurchase(mStoreRecipt recipt)
	{
		// Removes and re-saves only if the receipt is present; otherwise the store is untouched.
		if (_pendingPurchase.Contains(recipt))
		{
			_pendingPurchase.Remove(recipt);
			SavePendingPurchases(_pendingPurchase);
		}
	}

	/// <summary>
	/// Remove all pending transaction
	/// </summary>
	public void RemoveAllPendingPurchases()
	{
		// Replaces the list and writes a count of 0, so GetPendingPurchase returns an empty list
		// afterward.
		_pendingPurchase = new List<mStoreRecipt>();
		SavePendingPurchases(_pendingPurchase);
	}
	#endregion

	#region Barrier Unlock
	/// <summary>
	/// Returns mBarrierUnlock Of Specified continent, region
	/// </summary>
	/// <param name="continentsID"></param>
	/// <param name="regionID"></param>
	/// <returns></returns>
	public mBarrierUnlock GetBarrierUnlock(ContinentID continentsID, RegionID regionID)
	{
		// Three values are stored per location, each under a key ending in the continent and
		// region names. A missing unlock time or ad cooldown reads as -1, and a missing flag as
		// false.
		var barrierUnlock = new mBarrierUnlock();
		barrierUnlock.ContinentsID = continentsID;
		barrierUnlock.RegionID = regionID;

		//Unlock Time
		var key = "PLAYER_KEY_BARRIER_UNLOCK" + continentsID + regionID;
		barrierUnlock.UnlockTime = _playerPrefs.GetInt(key, -1);

		//Is Unlocked
		key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + continentsID + regionID;
		barrierUnlock.IsUnlocked = _playerPrefs.GetBool(key, false);

		//Ad Cool Down Time
		key = "PLAYER_KEY_BARRIER_AD_COOLDOWN" + continentsID + regionID;
		barrierUnlock.AdCoolDownTime = _playerPrefs.GetInt(key, -1);

		return barrierUnlock;
	}

	/// <summary>
	/// Save mBarrierUnlock in Pref
	/// </summary>
	/// <param name="barrierUnlock"></param>
	public void SaveBarrierUnlock(mBarrierUnlock barrierUnlock)
	{
		var key = "PLAYER_KEY_BARRIER_UNLOCK" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
		_playerPrefs.SetInt(key, barrierUnlock.UnlockTime);

		key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
		_playerPrefs.SetBool(key, barrierUnlock.IsUnlocked);

		key = "PLAYER_KEY_BARRIER_AD_COOLDOWN" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
		_playerPrefs.SetInt(key, barrierUnlock.AdCoolDownTime);
	}

	/// <summary>
	/// Delete Barrier unlock from prefs
	/// </summary>
	/// <param name="barrierUnlock"></param>
	public void DeleteBarrierUnlock(mBarrierUnlock barrierUnlock)
	{
		// Resets the unlock time to -1 and the flag to false, the same values GetBarrierUnlock
		// returns for a missing key. The ad cooldown key is left as it is.
		var key = "PLAYER_KEY_BARRIER_UNLOCK" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
		_playerPrefs.SetInt(key, -1);
	
		key = "PLAYER_KEY_IS_BARRIER_UNLOCKED" + barrierUnlock.ContinentsID + barrierUnlock.RegionID;
		_playerPrefs.SetBool(key, false);
	}
	#endregion

	#region Boost Methods
	/// <summary>
	/// Save PlayerBoosts
	/// </summary>
	/// <param name="playerBoost"></param>
	public void SaveBoost(mPlayerBoost playerBoost)
	{
		// Multiplier and end time are keyed by the boost's continent and region names, matching
		// LoadBoost.
		var key = "PLAYER_KEY_BOOST_MULTIPLIER" + playerBoost.ContinentID + playerBoost.RegionID;
		_playerPrefs.SetInt(key, playerBoost.BoostMultiplier);
		
		key = "PLAYER_KEY_BOOST_END_TIME" + playerBoost.ContinentID + playerBoost.RegionID;
		_playerPrefs.SetInt(key, playerBoost.BoostEndTime);
	}

	/// <summary>
	/// Load PlayerBoost of Specific Continent Region
	/// </summary>
	/// <param name="continentsID"></param>
	/// <param name="regionID"></param>
	/// <returns></returns>
	public mPlayerBoost LoadBoost(ContinentID continentsID, RegionID regionID)
	{
		mPlayerBoost playerBoost = new mPlayerBoost();
		
		playerBoost.ContinentID = continentsID;
		playerBoost.RegionID = regionID;

		var key = "PLAYER_KEY_BOOST_MULTIPLIER" + playerBoost.ContinentID + playerBoost.RegionID;
		// Missing values keep the initial values of a new mPlayerBoost.
		playerBoost.BoostMultiplier = _playerPrefs.GetInt(key, playerBoost.BoostMultiplier);
		
		key = "PLAYER_KEY_BOOST_END_TIME" + playerBoost.ContinentID + playerBoost.RegionID;
		playerBoost.BoostEndTime = _playerPrefs.GetInt(key, playerBoost.BoostEndTime);

		return playerBoost;
	}
	
	#endregion

	/// <summary>
	/// Save StarterPack StartTime
	/// </summary>
	/// <param name="startTime"></param>
	public void SaveStarterPackStartTime(int startTime)
	{
		_playerPrefs.SetInt("PLAYER_STARTER_PACK_START_TIME", startTime);
	}

	/// <summary>
	/// Load Starter Pack Start Time
	/// </summary>
	/// <param name="startTime"></param>
	/// <returns></returns>
	public int LoadStarterPackStartTime(int startTime)
	{
		// startTime is only the fallback returned when nothing is stored.
		return _playerPrefs.GetInt("PLAYER_STARTER_PACK_START_TIME", startTime);
	}

	/// <summary>
	/// load Starter Pack Completed
	/// </summary>
	/// <returns></returns>
	public bool LoadStarterPackCompleted()
	{
		return _playerPrefs.GetBool("PLAYER_STARTER_PACK_COMPLETE", false);
	}

	/// <summary>
	/// Save Starter Pack Completed
	/// </summary>
	/// <param name="isCompleted"></param>
	public void SaveStarterPackCompleted(bool isCompleted)
	{
		_playerPrefs.SetBool("PLAYER_STARTER_PACK_COMPLETE", isCompleted);
	}

	/// <summary>
	/// Load boost inventory from pre-pref
	/// </summary>
	/// <returns></returns>
	private List<mPlayerPremiumBoost> LoadPlayerPremiumBoostsInventory()
	{
		// Assigns the field directly and returns it, mirroring LoadPremiumBoostsInventory.
		_playerPremiumBoostInventory = new List<mPlayerPremiumBoost>();
		
		var count = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_INVENTORY_COUNT", 0);
		for (int i = 0; i < count; i++)
		{
			mPlayerPremiumBoost playerPremiumBoost = LoadPlayerPremiumBoost(i);

			_playerPremiumBoostInventory.Add(playerPremiumBoost);
		}

		return _playerPremiumBoostInventory;
	}

	/// <summary>
	/// Save premium boost inventory list
	/// </summary>
	public void SavePlayerPremiumBoostsInventory()
	{
		// Reads the field, which must already hold a list; writes each slot and then the count.
		for (int i = 0; i < _playerPremiumBoostInventory.Count; i++)
		{
			SavePlayerPremiumBoost(i);
		}
		
		_playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_INVENTORY_COUNT", _playerPremiumBoostInventory.Count);
	}

	/// <summary>
	/// Load Premium boost of Specific Index
	/// </summary>
	/// <param name="boostIndex"></param>
	/// <returns></returns>
	private mPlayerPremiumBoost LoadPlayerPremiumBoost(int boostIndex)
	{
		mPlayerPremiumBoost playerPremiumBoost = new mPlayerPremiumBoost();

		// Missing slots give a multiplier and end time of 0.
		playerPremiumBoost.BoostMultiplier = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_MULTIPLIER" + boostIndex, 0);
		playerPremiumBoost.BoostEndTime = _playerPrefs.GetInt("PLAYER_PREMIUM_BOOST_END_TIME" + boostIndex, 0);

		return playerPremiumBoost;
	}

	/// <summary>
	/// Save Specific index premium boost
	/// </summary>
	/// <param name="boostIndex"></param>
	private void SavePlayerPremiumBoost(int boostIndex)
	{
		var playerPremiumBoost = _playerPremiumBoostInventory[boostIndex];
		
		_playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_END_TIME" + boostIndex, playerPremiumBoost.BoostEndTime);
		_playerPrefs.SetInt("PLAYER_PREMIUM_BOOST_MULTIPLIER" + boostIndex, playerPremiumBoost.BoostMultiplier);
	}
	
	/// <summary>
	/// Check if icon;s view is unlocked
	/// </summary>
	/// <param name="viewID"></param>
	/// <returns></returns>
	public bool IsHudViewunLocked(HudUnlockButtonType viewID)
	{
		// Keyed by the enum's integer value; defaults to locked.
		return _playerPrefs.GetBool("PLAYER_KEY_HUD_UNLOCKS" + (int)viewID, false);
	}

	/// <summary>
	/// SET View as unlooked
	/// </summary>
	/// <param name="viewID"></param>
	public void UnLockHudView(HudUnlockButtonType viewID)
	{
		_playerPrefs.SetBool("PLAYER_KEY_HUD_UNLOCKS" + (int)viewID, true);
	}
	
	/// <summary>
	/// Get DEV URL
	/// </summary>
	/// <returns></returns>
	public string GetAnalyticsURLDev()
	{
		// Returns the stored value, or a built-in default string when unset.
		return _playerPrefs.GetString("PMS_ANALYTICS_DEV_URL", "https://analytics-queue.example/DevAnalytics");
	}
	
	/// <summary>
	/// Set Dev Analytics URL
	/// </summary>
	/// <param name="val"></param>
	public void SetAnalyticsURLDev(string val)
	{
		_playerPrefs.SetString("PMS_ANALYTICS_DEV_URL", val);
	}
	
	/// <summary>
	/// Get Live URL
	/// </summary>
	/// <returns></returns>
	public string GetAnalyticsURLLive()
	{
		return _playerPrefs.GetString("PMS_ANALYTICS_LIVE_URL", "https://analytics-queue.example/DevAnalytics");
	}
	
	/// <summary>
	/// Set Live URL
	/// </summary>
	/// <param name="val"></param>
	public void SetAnalyticsURLLive(string val)
	{
		_playerPrefs.SetString("PMS_ANALYTICS_LIVE_URL", val);
	}
	
	/// <summary>
	/// Toggle to enable disable analytics
	/// </summary>
	/// <returns></returns>
	public bool GetAnalyticsEnable()
	{
		// Defaults to enabled when unset.
		return _playerPrefs.GetBool("PMS_ANALYTICS_ENABLE", true);
	}
	
	/// <summary>
	/// Set Analytics Enable Flag
	/// </summary>
	/// <param name="flag"></param>
	public void SetAnalyticsEnable(bool flag)
	{
		_playerPrefs.SetBool("PMS_ANALYTICS_ENABLE", flag);
	}
	
	/// <summary>
	/// Get interstatials enable flag
	/// </summary>
	/// <returns></returns>
	public bool GetInterstatialsEnable()
	{
		// Defaults to disabled when unset.
		return _playerPrefs.GetBool("INTERSTATIALS_ENABLE", false);
	}
	
	/// <summary>
	/// Set Interstatials enable flag
	/// </summary>
	/// <param name="flag"></param>
	public void SetInterstatialsEnable(bool flag)
	{
		_playerPrefs.SetBool("INTERSTATIALS_ENABLE", flag);
	}
	
	/// <summary>
	/// Get Spin Wheel Time
	/// </summary>
	/// <returns></returns>
	public int GetSpinWheelTime()
	{
		// Without a stored time, returns now.
		return _playerPrefs.GetInt("LAST_SPIN_WHEEL_TIME", Singleton<cUtils>.Instance.GetSystemTimeNow());
	}
	
	/// <summary>
	/// Set Spin Wheel Time
	/// </summary>
	/// <param name="time"></param>
	public void SetSpinWheelTime(int time)
	{
		_playerPrefs.SetInt("LAST_SPIN_WHEEL_TIME", time);
	}
	
	/// <summary>
	/// Get next spin wheel interval
	/// </summary>
	/// <returns></returns>
	public int GetSpinWheelInterval()
	{
		// Defaults to 120 when unset.
		return _playerPrefs.GetInt("SPIN_WHEEL_COOLDOWN_TIME", 120);
	}
	
	/// <summary>
	/// Set Spin Wheel Interval
	/// </summary>
	/// <param name="interval"></param>
	public void SetSpinWheelInterval(int interval)
	{
		_playerPrefs.SetInt("SPIN_WHEEL_COOLDOWN_TIME", interval);
	}
	
	/// <summary>
	/// Get minimum time before bird spawns
	/// </summary>
	/// <returns></returns>
	public int GetBirdMinSpawnTime()
	{
		// Minimum and maximum both default to 90 when unset.
		return _playerPrefs.GetInt("BIRD_MIN_SPAWN_INTERVAL",90);
	}
	
	/// <summary>
	/// Set minimum time before bird spawns
	/// </summary>
	/// <param name="interval"></param>
	public void SetBirdMinSpawnTime(int interval)
	{
		_playerPrefs.SetInt("BIRD_MIN_SPAWN_INTERVAL", interval);
	}
	
	/// <summary>
	/// Get next bird max spawning time
	/// </summary>
	/// <returns></returns>
	public int GetBirdMaxSpawnTime()
	{
		return _playerPrefs.GetInt("BIRD_MAX_SPAWN_INTERVAL",90);
	}
	
	/// <summary>
	/// Set next bird max Spawning Time
	/// </summary>
	/// <param name="interval"></param>
	public void SetBirdMaxSpawnTime(int interval)
	{
		_playerPrefs.SetInt("BIRD_MAX_SPAWN_INTERVAL", interval);
	}

	public int GetGiftMinSpawnTime()
	{
		// Gift spawn bounds default to 90 and 150 when unset.
		return _playerPrefs.GetInt("GIFT_MIN_SPAWN_INTERVAL",90);
	}

	public void SetGiftMinSpawnTime(int val)
	{
		_playerPrefs.SetInt("GIFT_MIN_SPAWN_INTERVAL",val);
	}

	public int GetGiftMaxSpawnTime()
	{
		return _playerPrefs.GetInt("GIFT_MAX_SPAWN_INTERVAL",150);
	}

	public void SetGiftMaxSpawnTime(int val)
	{
		_playerPrefs.SetInt("GIFT_MAX_SPAWN_INTERVAL",val);
	}
	
	/// <summary>
	/// Save a mission
	/// </summary>
	/// <param name="mission"></param>
	public void SaveMissionState(mPlayerMission mission)
	{
		// Each of the three values is keyed by the mission ID, so missions with distinct IDs never
		// overwrite each other.
		var key = "PLAYER_MISSION_CURRENT_VALUE" + mission.ID;
		_playerPrefs.SetDouble(key, mission.CurrentPrimaryValue);

		key = "PLAYER_MISSION_COMPLETED" + mission.ID;
		_playerPrefs.SetBool(key, mission.Completed);

		key = "PLAYER_MISSION_CLAIMED" + mission.ID;
		_playerPrefs.SetBool(key, mission.Claimed);
	}

	/// <summary>
	/// Load a mission
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public mPlayerMission LoadMissionState(int id)
	{
		// A mission with nothing stored loads with value 0, not completed and not claimed.
		var playerMission = new mPlayerMission();
		playerMission.ID = id;

		var key = "PLAYER_MISSION_CURRENT_VALUE" + id;
		playerMission.CurrentPrimaryValue = _playerPrefs.GetDouble(key,0);

		key = "PLAYER_MISSION_COMPLETED" + id;
		playerMission.Completed = _playerPrefs.GetBool(key, false);

		key = "PLAYER_MISSION_CLAIMED" + id;
		playerMission.Claimed = _playerPrefs.GetBool(key, false);

		return playerMission;
	}

	/// <summary>
	/// Player Current Mission Id
	/// </summary>
	public int CurrentMissionID
	{
		get
		{
			if (_currentMissionId == kMasterPrefs.INT_NOT_INITIALIZED)
			{
				// Defaults to 0 when nothing is stored.
				_currentMissionId = _playerPrefs.GetInt("PLAYER_CURRENT_MISSION_ID", 0);
			}

			return _currentMissionId;
		}

		set
		{
			_currentMissionId = value;
			_playerPrefs.SetInt("PLAYER_CURRENT_MISSION_ID", _currentMissionId);
		}
	}

	#region DisplayMission bar State

	public bool CurrentMissionBarState
	{
		// No cache: every get and set goes straight to the store.
		get { return _playerPrefs.GetBool("PLAYER_CURRENT_MISSION_BAR_STATE", false); }
		set { _playerPrefs.SetBool("PLAYER_CURRENT_MISSION_BAR_STATE", value); }
	}

	#endregion

	#region Language 

	public GameLanguage CurrentLanguage
	{
		// Always returns GameLanguage.EN; assigned values are discarded and nothing is stored.
		get { return GameLanguage.EN; }
		set { }
	}

	#endregion
}
