/*
 * Loads the game's balancing tables from one comma-separated text resource into lists and
 * dictionaries that the rest of the game reads through properties. Open first creates empty
 * collections, then LoadEconomy walks the text. Each section starts with an ID line such as
 * [FARM], then one header row that is skipped, then data rows up to an [END] row. Each data row is
 * split on commas and passed to the loader chosen by the section ID. That loader converts the
 * cells by column position and appends one model object, or several values, to the matching
 * collection. All state lives in this singleton's fields and is replaced on every Open.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Shared through Singleton&lt;cEconomyReader&gt;. Fields start as null, so the properties return
/// null until Open has run.
/// </summary>
public class cEconomyReader : Singleton<cEconomyReader> {
	#region Private member
	private List<mFarm> _farmLevelsList;
	private List<mTractor> _tractorLevelList;
	private List<mMiniVan> _miniVanLevelList;
	/// <summary>
	/// A flat list of every non-empty cell of every [FARM CAPACITY] row, in reading order.
	/// </summary>
	private List<double> _farmCapacityList;
	private List<string> _maleManagersNameList;
	private List<string> _femaleManagersNameList;
	private List<mManagerCategory> _managerCategoryList;
	private List<mManagerLevel> _managerLevelList;
	private List<mFarmUnlock> _farmUnlockList;
	private List<mManagerCost> _managerCostList;
	private List<mCostFactors> _tractorMinivanCostFactorList;
	private List<mCostFactors> _farmCostFactorList;
	private List<mMarketItem> _marketItemsList;
	private List<mMarketItem> _coinMarketItemsList;
	private List<mNewsPaper> _newpaperItemsList;
	private List<mVideoAdsReward> _commonAdsRewardList;
	private List<mVideoAdsReward> _epicAdsRewardList;
	/// <summary>
	/// A single object, not a list. It stays null until an [ADS DATA] row is read, and each later
	/// row replaces it.
	/// </summary>
	private mVideoAdsConfigs _videoAdsConfigs;
	private List<mStarterPack> _starterPacksList;
	private List<IPremiumBoost> _premiumBoostsList;
	private List<mDailyBonus> _dailyBonusList;
	private List<mGameMission> _gameMissionList;
	private List<float> _spinWheelRewardsList;

	/// <summary>
	/// Keyed by the ManagerType and ManagerRank enum names joined with a hyphen, as built in
	/// LoadManagerBoostInfo.
	/// </summary>
	private Dictionary<string,mManagerBoostInfo> _managerBoostInfoDictionary;
	/// <summary>
	/// Keyed as "{ContinentID}-{RegionID}" using the enum names.
	/// </summary>
	private Dictionary<string, mRegionUnlockInfo> _regionUnlockInfoDictionary;
	/// <summary>
	/// Keyed by the ContinentID enum name alone.
	/// </summary>
	private Dictionary<string,mContinentUnlockInfo> _continentsUnlockInfoDictionary;
	#endregion Private member

	#region Public Properties
	/// <summary>
	/// The properties hand out the live collections, not copies, so a caller that adds or removes
	/// items changes what every other reader sees.
	/// </summary>
	public List<mFarm> FarmLevelsList{
		get{ return _farmLevelsList;}
	}

	public List<mTractor> TractorLevelList{
		get{ return _tractorLevelList;}
	}

	public List<mMiniVan> MiniVanLevelList{
		get{ return _miniVanLevelList;}
	}

	public List<double> FarmCapacityList{
		get{ return _farmCapacityList;}
	}

	public List<string> MaleManagersNameList{
		get{ return _maleManagersNameList;}
		set{ _maleManagersNameList = value;}
	}
	public List<string> FemaleManagersNameList{
		get{ return _femaleManagersNameList;}
		set{ _femaleManagersNameList = value;}
	}

	public List<mManagerCategory> ManagerCategoryList{
		get{ return _managerCategoryList;}
		set{ _managerCategoryList = value;}
	}

	public List<mManagerLevel> ManagerLevelList{
		get{ return _managerLevelList;}
		set{ _managerLevelList = value;}
	}

	public List<mFarmUnlock> FarmUnlockList{
		get{ return _farmUnlockList;}
		set{ _farmUnlockList = value;}
	}

	public List<mManagerCost> ManagerCostList{
		get{ return _managerCostList;}
		set{ _managerCostList = value;}
	}

	public Dictionary<string,mManagerBoostInfo> ManagerBoostInfoDictionary{
		get{ return _managerBoostInfoDictionary;}
		set{ _managerBoostInfoDictionary = value;}
	}

	public List<mCostFactors> TractorMinivanCostFactorList{
		get{ return _tractorMinivanCostFactorList;}
		set{ _tractorMinivanCostFactorList = value;}
	}

	public Dictionary<string, mRegionUnlockInfo> RegionUnlockInfoDictionary{
		get{ return _regionUnlockInfoDictionary;}
		set{_regionUnlockInfoDictionary = value;}
	}

	public List<mCostFactors> FarmCostFactorList{
		get{ return _farmCostFactorList;}
		set{ _farmCostFactorList = value;}
	}

	public List<mMarketItem> MarketItemsList{
		get{ return _marketItemsList;}
		set{ _marketItemsList = value;}
	}

	public List<mMarketItem> CoinMarketItemsList{
		get{ return _coinMarketItemsList;}
		set{ _coinMarketItemsList = value;}
	}

	public List<mNewsPaper> NewpaperItemsList{
		get{ return _newpaperItemsList;}
	}

	public List<mVideoAdsReward> CommonAdsRewards{
		get{ return _commonAdsRewardList;}
	}

	public List<mVideoAdsReward> EpicAdsRewards{
		get{ return _epicAdsRewardList;}
	}

	public mVideoAdsConfigs VideoAdsConfigs{
		get{ return _videoAdsConfigs;}
	}

	public List<mStarterPack> StarterPacksList{
		get{ return _starterPacksList;}
		set{ _starterPacksList = value;}
	}

	public Dictionary<string,mContinentUnlockInfo> ContinentsUnlockInfoDictionary{
		get{ return _continentsUnlockInfoDictionary;}
		set{ _continentsUnlockInfoDictionary = value;}
	}

		public List<IPremiumBoost> PremiumBoosts{
			get{ return _premiumBoostsList;}
		}
	public List<mDailyBonus> DailyBonusList{
		get{ return _dailyBonusList;}
	}

	public List<mGameMission> GameMissionList{
		get { return _gameMissionList;}
	}

	public List<float> SpinWheelRewardsList{
		get { return _spinWheelRewardsList;}
	}
	#endregion Public Properties

	/// <summary>
	/// InitlizeLists must run before LoadEconomy because every loader appends to the collections.
	/// Calling Open again discards earlier data and reloads from scratch, so rows do not pile up
	/// and dictionary keys do not clash with a previous load.
	/// </summary>
	public void Open(){
		InitlizeLists ();
		LoadEconomy ();
	}

	/// <summary>
	/// Allocates a fresh collection for every collection field; _videoAdsConfigs is left to
	/// LoadAdsConfigs, which creates it itself.
	/// </summary>
	private void InitlizeLists(){
		_farmLevelsList = new List<mFarm> ();
		_tractorLevelList = new List<mTractor> ();
		_miniVanLevelList = new List<mMiniVan> ();

		_farmCapacityList = new List<double> ();
		_maleManagersNameList = new List<string> ();
		_femaleManagersNameList = new List<string> ();

		_managerCategoryList = new List<mManagerCategory> ();
		_managerLevelList = new List<mManagerLevel> ();
		_farmUnlockList = new List<mFarmUnlock> ();
		_managerCostList = new List<mManagerCost> ();
		_managerBoostInfoDictionary = new Dictionary<string, mManagerBoostInfo> ();
		_tractorMinivanCostFactorList = new List<mCostFactors> ();

		_regionUnlockInfoDictionary = new Dictionary<string,mRegionUnlockInfo> ();

		_farmCostFactorList = new List<mCostFactors> ();
		_marketItemsList = new List<mMarketItem> ();
		_coinMarketItemsList = new List<mMarketItem> ();
		_newpaperItemsList = new List<mNewsPaper> ();
		_commonAdsRewardList = new List<mVideoAdsReward> ();
		_epicAdsRewardList = new List<mVideoAdsReward> ();
		_starterPacksList = new List<mStarterPack> ();
		_commonAdsRewardList = new List<mVideoAdsReward> ();
		_epicAdsRewardList = new List<mVideoAdsReward> ();

		_continentsUnlockInfoDictionary = new Dictionary<string, mContinentUnlockInfo> ();
		_commonAdsRewardList = new List<mVideoAdsReward> ();
		_epicAdsRewardList = new List<mVideoAdsReward> ();
		_premiumBoostsList = new List<IPremiumBoost> ();
		_dailyBonusList = new List<mDailyBonus> ();
		_gameMissionList = new List<mGameMission> ();
		_spinWheelRewardsList = new List<float> ();
	}

	/// <summary>
	/// Nothing is released here; the loaded collections stay in place after Close.
	/// </summary>
	public void Close(){
	}

	private void LoadEconomy(){
		TextAsset data = null;

		// Loads the table by resource name from a Resources folder. The as-cast leaves data null
		// if the asset is missing or is not a TextAsset; in that case nothing is parsed and the
		// collections stay empty.
		data = Resources.Load ("IdleFarmTycoonEconomy") as TextAsset;

		if (data) {
			StringReader reader = new StringReader(data.text);

			if (reader != null) {
				string line = "";
				string[] elements = default(string[]);
				string sectionID = "";
				bool headersSkipped = false;

				// The line read here is always taken as a section ID line, and only its first cell
				// is kept. So any line that follows an [END] row, even a blank one, starts the
				// next section.
				while ((line = reader.ReadLine()) != null) {
					elements = line.Split(',');
					sectionID = elements [0];
					// Reset for every section so that the first row after each ID line is treated
					// as its header.
					headersSkipped = false;
					//Skip headers
					while ((line = reader.ReadLine()) != null) {
						elements = line.Split(',');
						//check for END of section
						if (elements [0].Equals ("[END]")) {
							break;
						}
						// The first row after the ID line is a column header and is dropped; every
						// later row is data.
						if (!headersSkipped) {
							headersSkipped = true;
						} else {
							//read corresponding section
							if (sectionID != null) {
								// IDs must match exactly, including brackets, spaces and letter
								// case. An unknown ID only logs a message for each of its data
								// rows, and its section is still consumed up to its [END].
								switch (sectionID) {
								case "[FARM]":
									LoadFarmsLevels (elements);
									break;
								case "[TRACTOR]":
									LoadTractorLevels (elements);
									break;
								case "[MINI VAN]":
									LoadMiniVans(elements);
									break;
								case "[FARM CAPACITY]":
									LoadFarmCapacity(elements);
									break;
								case "[MANAGER NAMES MALE]":
									LoadMaleManagersName(elements);
									break;
								case "[MANAGER NAMES FEMALE]":
									LoadFemaleManagersName (elements);
									break;
								case "[MANAGER CATAGORY]":
									LoadManagerCategory (elements);
									break;
								case "[MANAGER LEVEL]":
									LoadManagerLevel (elements);
									break;
								case "[FARM UNLOCK]":
									LoadFarmUnlock(elements);
									break;
								case "[MANAGER COST MULTIPLIER]":
									LoadManagerCostMultiplier (elements);
									break;
								case "[MANAGER BOOST INFO]":
									LoadManagerBoostInfo (elements);
									break;
								case "[TRACTOR MINIVAN COST]":
									LoadTractorMinivanCostInfo (elements);
									break;
								case "[REGIONS UNLOCK COST]":
									LoadRegionUnlockInfo (elements);
									break;
								case "[MARKET ITEMS]":
									LoadMarketItems(elements);
									break;
								case "[FARM COST]":
									LoadFarmCostInfo(elements);
									break;
								case "[COIN MARKET ITEMS]":
									LoadCoinMarketItems(elements);
									break;
								case "[NEWSPAPER ITEMS]":
									LoadNewsPaperItems(elements);
									break;
								case "[ADS DATA]":
									LoadAdsConfigs(elements);
									break;
								case "[ADS COMMON REWARD]":
									LoadCommonAdsReward (elements);
									break;
								case "[ADS EPIC REWARD]":
									LoadEpicAdsReward (elements);
									break;
								case "[CONTINENT UNLOCK]":
									LoadContinetsUnlockInfo (elements);
									break;
								case "[PREMIUM BOOSTS]":
									LoadPremiumBoost( elements);
									break;
								case "[STARTER PACK]":
									LoadStarterPacks( elements);
									break;
								case "[DAILY BONUS]":
									LoadDailyBonus (elements);
									break;
								case "[MISSIONS]":
									LoadMission(elements);
									break;
								case "[SPINWHEEL REWARDS]":
									LoadSpinWheelRewards(elements);
									break;
								default:
									Debug.Log("Invalid SectionID : " + sectionID);
									break;
								}
							} else {
								Debug.Log("Invalid SectionID : " + sectionID);
							}
						}
					}
				}
			}
		}

		// Releases the text asset once parsing is finished; the model objects already hold their
		// own parsed strings and numbers.
		Resources.UnloadAsset (data);
	}

	/// <summary>
	/// Shared cell converters. An empty cell or a lone "-" means no value and maps to 0 (false for
	/// bool, '\0' for char). Any other text must parse, or the exception propagates out of Open.
	/// Double and float use the invariant culture, so "2.5" reads as 2.5 even on a device whose
	/// locale uses a comma as the decimal separator.
	/// </summary>
	private double toDouble(string val){
		if ((val.Length == 0) || (val == "-")) {
			return 0;
		} else {
			return double.Parse (val, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	private float toFloat(string val){
		if ((val.Length == 0) || (val == "-")) {
			return 0;
		} else {
			return float.Parse (val, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	/// <summary>
	/// int.Parse accepts only whole numbers, so a cell such as "1.5" throws a FormatException.
	/// </summary>
	private int toInt(string val){
		if ((val.Length == 0) || (val == "-")) {
			return 0;
		} else {
			return int.Parse (val);
		}
	}
	/// <summary>
	/// Convert.ToChar on a string needs exactly one character; a longer cell throws.
	/// </summary>
	private char toChar(string val){
		if ((val.Length == 0) || (val == "-")) {
			return '\0';
		} else {
			return System.Convert.ToChar (val);
		}
	}
	/// <summary>
	/// bool.Parse accepts "true" or "false" in any letter case; other text throws.
	/// </summary>
	private bool toBool(string val){
		if ((val.Length == 0) || (val == "-")) {
			return false;
		} else {
			return bool.Parse (val);
		}
	}
	/// <summary>
	/// Rows are positional: columns 0 to 7 map to the fields below in this order, so the sheet's
	/// column order must match. The list keeps file order.
	/// </summary>
	private void LoadFarmsLevels(string[] elements){
		mFarm farm = new mFarm ();
		farm.Level = toInt (elements [0]);
		farm.FarmersCount = toInt (elements [1]);
		farm.WalkingSpeed = toInt (elements [2]);
		farm.FarmingSpeed = toDouble (elements [3]);
		farm.WorkerCapacity = toDouble (elements [4]);
		farm.WalkingTime = toDouble (elements [5]);
		farm.NextBoostLevel = toInt (elements [6]);
		farm.LastBoostLevel = toInt (elements [7]);
		_farmLevelsList.Add (farm);
	}

	/// <summary>
	/// Same positional reading, over columns 0 to 5.
	/// </summary>
	private void LoadTractorLevels(string[] elements){
		mTractor tractor = new mTractor ();
		tractor.Level = toInt (elements [0]);
		tractor.Load = toDouble (elements [1]);
		tractor.MovementSpeed = toDouble (elements [2]);
		tractor.LoadingSpeed = toDouble (elements [3]);
		tractor.NextBoostLevel = toInt (elements [4]);
		tractor.LastBoostLevel = toInt (elements [5]);
		_tractorLevelList.Add (tractor);
	}

	/// <summary>
	/// Columns 0 to 7, read in the order below.
	/// </summary>
	private void LoadMiniVans(string[] elements){
		mMiniVan miniVan = new mMiniVan ();
		miniVan.Level = toInt (elements [0]);
		miniVan.TransportersCount = toInt (elements [1]);
		miniVan.LoadPerTransporter = toDouble (elements [2]);
		miniVan.LoadingSpeed = toDouble (elements [3]);
		miniVan.WalkingSpeed = toInt (elements [4]);
		miniVan.DistanceConstant = toInt (elements [5]);
		miniVan.NextBoostLevel = toInt (elements [6]);
		miniVan.LastBoostLevel = toInt (elements [7]);
		_miniVanLevelList.Add (miniVan);
	}

	/// <summary>
	/// Every non-empty cell of a row becomes one capacity, so the values may sit on one row or be
	/// spread over many. A "-" cell still adds 0, because only empty cells are skipped.
	/// </summary>
	private void LoadFarmCapacity(string[] elements){
		for (int i = 0; i < elements.Length; ++i) {
			if(!string.IsNullOrEmpty(elements [i])){
				_farmCapacityList.Add(toDouble(elements[i]));
			}
		}
	}

	/// <summary>
	/// Names are taken verbatim, cell by cell, skipping blanks. Because rows are split on commas, a
	/// name cannot contain a comma.
	/// </summary>
	private void LoadMaleManagersName(string[] elements){
		for (int i = 0; i < elements.Length; ++i) {
			if(!string.IsNullOrEmpty(elements [i])){
				_maleManagersNameList.Add(elements[i]);
			}

		}
	}

	private void LoadFemaleManagersName(string[] elements){
		for (int i = 0; i < elements.Length; ++i) {
			if(!string.IsNullOrEmpty(elements [i])){
				_femaleManagersNameList.Add(elements[i]);
			}
		}
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws if column 0 is not a ManagerType name. Columns 1 to
	/// 4 are chance values stored as float.
	/// </summary>
	private void LoadManagerCategory(string[] elements){
		mManagerCategory managerCategory = new mManagerCategory ();
		managerCategory.ManagerType = (ManagerType)Enum.Parse (typeof(ManagerType), elements [0]);
		managerCategory.UpgradeCostChance = toFloat (elements [1]);
		managerCategory.WorkingSpeedBoostChance = toFloat (elements [2]);
		managerCategory.MovementSpeedBoostChance = toFloat (elements [3]);
		managerCategory.LoadExpansionChance = toFloat (elements [4]);
		_managerCategoryList.Add (managerCategory);
	}

	/// <summary>
	/// One row per manager type, with the executive, senior and junior chances taken from columns 1
	/// to 3.
	/// </summary>
	private void LoadManagerLevel(string[] elements){
		mManagerLevel managerLevel = new mManagerLevel ();
		managerLevel.ManagerType = (ManagerType)Enum.Parse (typeof(ManagerType), elements [0]);
		managerLevel.ExectiveChances = toFloat(elements [1]);
		managerLevel.SeniorChances = toFloat(elements [2]);
		managerLevel.JuniorChances = toFloat(elements [3]);
		_managerLevelList.Add (managerLevel);
	}

	/// <summary>
	/// Columns are level, cost, barrier time (an integer) and barrier cost, in that order.
	/// </summary>
	private void LoadFarmUnlock(string[] elements){
		mFarmUnlock farmUnlock = new mFarmUnlock ();
		farmUnlock.Level = toInt(elements [0]);
		farmUnlock.Cost = toDouble(elements [1]);
		farmUnlock.UnlockBarrierTime = toInt(elements [2]);
		farmUnlock.UnlockBarrierCost = toDouble(elements [3]);
		_farmUnlockList.Add (farmUnlock);
	}

	/// <summary>
	/// Column 0 is the manager number; columns 1 to 3 are the farm, tractor and minivan
	/// multipliers.
	/// </summary>
	private void LoadManagerCostMultiplier(string[] elements){
		mManagerCost managerCost = new mManagerCost ();
		managerCost.ManagerNumber = toInt (elements [0]);
		managerCost.FarmManagerMultiplier = toFloat (elements [1]);
		managerCost.TractorManagerMultiplier = toFloat (elements [2]);
		managerCost.MinivanManagerMultiplier = toFloat (elements [3]);
		_managerCostList.Add(managerCost);
	}

	/// <summary>
	/// Columns 0 and 1 must be ManagerType and ManagerRank names, and columns 2 to 7 are the boost
	/// values.
	/// </summary>
	private void LoadManagerBoostInfo(string[] elements){
		mManagerBoostInfo managerBoostInfo = new mManagerBoostInfo ();
		managerBoostInfo.ManagerType = (ManagerType)Enum.Parse (typeof(ManagerType), elements [0]);
		managerBoostInfo.ManagerRank = (ManagerRank)Enum.Parse (typeof(ManagerRank), elements [1]);
		managerBoostInfo.BoostTime = toInt (elements [2]);
		managerBoostInfo.ReadyTime = toInt (elements [3]);
		managerBoostInfo.UpgradeCostDeduction = toFloat (elements [4]);
		managerBoostInfo.WorkingSpeedMultiplier = toFloat(elements [5]);
		managerBoostInfo.WalkingSpeedMultiplier = toFloat (elements [6]);
		managerBoostInfo.LoadExpensionIncrease = toFloat (elements [7]);
		// The key is "{type}-{rank}" built from the enum names, for example "Farmer-" followed by
		// the rank name. A second row with the same pair makes Dictionary.Add throw.
		string key = managerBoostInfo.ManagerType + "-" + managerBoostInfo.ManagerRank;
		_managerBoostInfoDictionary.Add (key, managerBoostInfo);
	}

	/// <summary>
	/// Only slot 0 of CostMultiplier and InitialCost is filled, giving one multiplier and one
	/// starting cost for the level range from StartLevel to EndLevel.
	/// </summary>
	private void LoadTractorMinivanCostInfo(string[] elements){
		mCostFactors costFactor = new mCostFactors ();
		costFactor.StartLevel = toInt (elements [0]);
		costFactor.EndLevel = toInt (elements [1]);
		costFactor.CostMultiplier[0] = toFloat (elements [2]);
		costFactor.InitialCost[0] = toDouble (elements [3]);
		_tractorMinivanCostFactorList.Add (costFactor);
	}

	/// <summary>
	/// Columns 0 and 1 must be ContinentID and RegionID names, and column 2 is the display name
	/// kept as text.
	/// </summary>
	private void LoadRegionUnlockInfo(string[] elements){
		mRegionUnlockInfo regionUnlockInfo = new mRegionUnlockInfo ();
		regionUnlockInfo.ContinentID = (ContinentID)Enum.Parse (typeof(ContinentID), elements [0]);
		regionUnlockInfo.RegionID = (RegionID)Enum.Parse (typeof(RegionID), elements [1]);
		regionUnlockInfo.RegionName = elements [2];
		// From column 3 on, cells are read in pairs of unlock cost and region multiplier, one
		// mPrestigeCost per pair. The i < Length - 1 bound ensures i + 1 exists, so an odd
		// trailing cell is ignored. For example, 8 columns give pairs (3,4) and (5,6) and drop
		// column 7. Blank pairs still add entries holding zeros.
		for (int i = 3; i < (elements.Length - 1); i += 2) {
			mPrestigeCost prestigeCost = new mPrestigeCost ();
			prestigeCost.UnlockCost = toDouble (elements [i]);
			prestigeCost.RegionMultiplier = toFloat (elements [i + 1]);
			regionUnlockInfo.RegionPrestigeList.Add (prestigeCost);
		}

		// A repeated continent and region pair makes Dictionary.Add throw.
		string key = regionUnlockInfo.ContinentID + "-" + regionUnlockInfo.RegionID;
		_regionUnlockInfoDictionary.Add (key, regionUnlockInfo);
	}

	/// <summary>
	/// Reads kGame.kMaxFarmCount pairs of multiplier and initial cost starting at column 2. Farm i
	/// uses columns 2i+2 and 2i+3, so farm 0 reads columns 2 and 3 and farm 1 reads 4 and 5. A row
	/// therefore needs at least 2 + 2 × kMaxFarmCount columns, or the indexing throws
	/// IndexOutOfRangeException.
	/// </summary>
	private void LoadFarmCostInfo(string[] elements){
		int maxSizeAllowed = kGame.kMaxFarmCount;
		mCostFactors costFactor = new mCostFactors (maxSizeAllowed);
		costFactor.StartLevel = toInt (elements [0]);
		costFactor.EndLevel = toInt (elements [1]);
		for (int i = 0; i < maxSizeAllowed; ++i) {
			costFactor.CostMultiplier [i] = toFloat (elements [(i * 2) + 2]);
			costFactor.InitialCost [i] = toDouble (elements [(i * 2) + 3]);
		}
		_farmCostFactorList.Add (costFactor);
	}


	/// <summary>
	/// Column 3 is the bundle name by default. On Android it is replaced by column 5, so Android
	/// needs six columns per row while other platforms read only five.
	/// </summary>
	private void LoadMarketItems(string[] elements){

		mMarketItem marketItem = new mMarketItem ();
		marketItem.Id = toInt (elements [0]);
		marketItem.Amount = toInt(elements [1]);
		marketItem.Title = elements [2];
		marketItem.BundleName = elements [3];
		marketItem.Price = toFloat (elements [4]);
		if (Application.platform == RuntimePlatform.Android) {
			marketItem.BundleName = elements [5];
		}
		_marketItemsList.Add (marketItem);
	}

	/// <summary>
	/// Same layout as the market items but with no Android-specific column, so column 3 is used on
	/// every platform.
	/// </summary>
	private void LoadCoinMarketItems(string[] elements){
		mMarketItem marketItem = new mMarketItem ();
		marketItem.Id = toInt (elements [0]);
		marketItem.Amount = toInt(elements [1]);
		marketItem.Title = elements [2];
		marketItem.BundleName = elements [3];
		marketItem.Price = toFloat (elements [4]);
		_coinMarketItemsList.Add (marketItem);
	}

	/// <summary>
	/// Header, body and button text are stored verbatim from columns 0 to 2.
	/// </summary>
	private void LoadNewsPaperItems(string[] elements){
		mNewsPaper newsPaper = new mNewsPaper ();
		newsPaper.HeaderName = elements [0];
		newsPaper.BodyText = elements [1];
		newsPaper.ButtonTxt = elements [2];
		_newpaperItemsList.Add (newsPaper);
	}

	/// <summary>
	/// Each [ADS DATA] row builds a new config and replaces the field, so with several rows the
	/// last one wins.
	/// </summary>
	private void LoadAdsConfigs(string[] elements){
		_videoAdsConfigs = new mVideoAdsConfigs ();
		_videoAdsConfigs.minimunInterval = toFloat (elements [0]);
		_videoAdsConfigs.maximumInterval = toFloat (elements [1]);
		_videoAdsConfigs.commonRewardPercentage = toFloat (elements [2]);
		_videoAdsConfigs.epicRewardPercentage = toFloat (elements [3]);
		_videoAdsConfigs.maxPerSession = toInt (elements [4]);
		_videoAdsConfigs.maxPerFarm = toInt (elements [5]);
	}

	/// <summary>
	/// One weighted entry per row, holding a reward quantity and its probability, kept in file
	/// order; the epic loader below uses the same layout.
	/// </summary>
	private void LoadCommonAdsReward(string[] elements){
		mVideoAdsReward commomAdsReward = new mVideoAdsReward ();
		commomAdsReward.RewardQuantity = toFloat (elements [0]);
		commomAdsReward.Probability = toFloat (elements [1]);
		_commonAdsRewardList.Add (commomAdsReward);
	}

	private void LoadEpicAdsReward(string[] elements){
		mVideoAdsReward epicAdsReward = new mVideoAdsReward ();
		epicAdsReward.RewardQuantity = toFloat (elements [0]);
		epicAdsReward.Probability = toFloat (elements [1]);
		_epicAdsRewardList.Add (epicAdsReward);
	}
		
	/// <summary>
	/// Key is the ContinentID name alone, so a repeated continent makes Dictionary.Add throw.
	/// </summary>
	public void LoadContinetsUnlockInfo(string[] elements){
		mContinentUnlockInfo continentUnlockInfo = new mContinentUnlockInfo ();
		continentUnlockInfo.ContinentID = (ContinentID)Enum.Parse (typeof(ContinentID), elements [0]);
		continentUnlockInfo.ContinentName = elements [1];
		continentUnlockInfo.UnlockCost = toDouble(elements [2]);

		string key = continentUnlockInfo.ContinentID.ToString ();
		_continentsUnlockInfoDictionary.Add (key, continentUnlockInfo);
	}

	/// <summary>
	/// ID is the list count before adding, which is the row's 0-based position within [PREMIUM
	/// BOOSTS]. Type is read as an integer and cast to BoostType rather than parsed by name.
	/// </summary>
	private void LoadPremiumBoost(string[] elements){
		mPremiumBoost premiumBoost = new mPremiumBoost ();
		premiumBoost.ID = _premiumBoostsList.Count;
		premiumBoost.Type = (BoostType)toInt(elements [0]);
		premiumBoost.Cost = toFloat (elements [1]);
		premiumBoost.Multiplier = toFloat (elements [2]);
		// Column 3 is in minutes and is stored in seconds: 5 becomes 300.
		premiumBoost.Time = toFloat (elements [3]) * 60f;
		_premiumBoostsList.Add (premiumBoost);
	}

	/// <summary>
	/// Price is kept as text, and ContinentID is read as a number and cast. On Android the bundle
	/// ID comes from column 8 instead of column 0.
	/// </summary>
	private void LoadStarterPacks(string[] elements){
		mStarterPack starterPack = new mStarterPack ();
		starterPack.BundleID = elements [0];
		starterPack.Price = elements [1];
		starterPack.ContinentID = (ContinentID)toInt(elements [2]);
		starterPack.Time = toInt (elements [3]);
		starterPack.X10MutliplierCount = toInt (elements [4]);
		starterPack.X2MutliplierCount = toInt (elements [5]);
		starterPack.SuperCashAmount = toDouble (elements [6]);
		starterPack.CoinAmount = toDouble(elements [7]);
		if (Application.platform == RuntimePlatform.Android) {
			starterPack.BundleID = elements [8];
		}
		_starterPacksList.Add (starterPack);
	}

	/// <summary>
	/// Column 0 is not read. Day is the 1-based position of the row within the section, so the
	/// third row gets Day 3.
	/// </summary>
	public void LoadDailyBonus(string[] elements){
		mDailyBonus dailyBonus = new mDailyBonus ();
		dailyBonus.Type = (DailyBonusRewardType)toInt (elements[1]);
		dailyBonus.Amount = toInt (elements [2]);
		dailyBonus.Boost1 = toInt (elements [3]);
		dailyBonus.Boost2 = toInt (elements [4]);
		dailyBonus.Day = _dailyBonusList.Count + 1;
		_dailyBonusList.Add (dailyBonus);
	}

	public void LoadMission(string[] elements){
		mGameMission mission = new mGameMission ();
		mission.Category = (MissionCategory)toInt (elements [1]);
		// Column 2 holds either one target or two separated by ':'. "3:500" gives Secondary 3 and
		// Primary 500, while "500" gives Primary 500 and Secondary -1. Any parts after a second
		// ':' are ignored.
		var targetValue = elements [2].Split (':');
		if (targetValue.Length > 1) {
			mission.SecondaryTargetValue = toDouble (targetValue [0]);
			mission.PrimaryTargetValue = toDouble (targetValue [1]);
		} else {
			mission.PrimaryTargetValue = toDouble (targetValue [0]);
			mission.SecondaryTargetValue = -1;
		}

		mission.Type = (MissionType)toInt (elements [3]);
		int rewardContentId = toInt (elements [4]);
		// Column 4 picks the reward class (1 cash, 2 super cash, 3 multiplier), and column 5 then
		// sets its quantity.
		switch (rewardContentId) {
		case 1:
			mission.Reward = new CashReward ();
			break;
		case 2:
			mission.Reward = new SuperCashReward ();
			break;
		case 3:
			mission.Reward = new MultiplierReward ();
			break;
		}
		mission.Reward.Quantity = toDouble (elements [5]);
		_gameMissionList.Add (mission);
	}

	/// <summary>
	/// Column 0 is a count N and columns 1 to N are the rewards, so "3,10,20,50" adds 10, 20 and
	/// 50. Cells past N are ignored, while an N larger than the cells present throws
	/// IndexOutOfRangeException. Rows append, so several rows add to one list.
	/// </summary>
	public void LoadSpinWheelRewards(string[] elements){
		int count = toInt (elements [0]);
		for (int i = 1; i < count + 1; ++i) {
			float reward = toFloat (elements [i]);
			_spinWheelRewardsList.Add (reward);
		}
	}
}
