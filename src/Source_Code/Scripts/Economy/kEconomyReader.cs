//Add tokens below to indentify which kind data to extract.
public class kEconomyReader
{
	//Do not edit following line.
	public const string FARM = "[FARM]";
    public const string TRACTOR = "[TRACTOR]";
    public const string MINI_VAN = "[MINI VAN]";
	public const string FARM_CAPACITY = "[FARM CAPACITY]";
    public const string MANAGER_NAMES_MALE = "[MANAGER NAMES MALE]";
    public const string MANAGER_NAMES_FEMALE = "[MANAGER NAMES FEMALE]";
    public const string MANAGER_CATAGORY = "[MANAGER CATAGORY]";
	public const string MANAGER_LEVEL = "[MANAGER LEVEL]";
    public const string FARM_UNLOCK = "[FARM UNLOCK]";
    public const string MANAGER_COST_MULTIPLIER = "[MANAGER COST MULTIPLIER]";
    public const string MANAGER_BOOST_INFO = "[MANAGER BOOST INFO]";
    public const string TRACTOR_MINIVAN_COST = "[TRACTOR MINIVAN COST]";
    public const string FARM_COST = "[FARM COST]";
    public const string REGION_UNLOCK_COST_INFO = "[REGIONS UNLOCK COST]";
    public const string MARKET_ITEMS = "[MARKET ITEMS]";
    public const string COIN_MARKET_ITEMS = "[COIN MARKET ITEMS]";
    public const string NEWS_PAPER_ITEMS = "[NEWSPAPER ITEMS]";
    public const string ADS_DATA = "[ADS DATA]";
    public const string ADS_EPIC_REWARD = "[ADS EPIC REWARD]";
    public const string STARTER_PACK = "[STARTER PACK]";
    public const string ADS_COMMON_REWARD = "[ADS COMMON REWARD]";
    public const string CONTINENT_UNLOCK = "[CONTINENT UNLOCK]";
    public const string PREMIUM_BOOSTS = "[PREMIUM BOOSTS]";
    public const string DAILY_BONUS = "[DAILY BONUS]";
    public const string MISSIONS = "[MISSIONS]";
    public const string SPINWHEEL_REWARDS = "[SPINWHEEL REWARDS]";
    public const string END = "[END]";

    //Used to Set file
    public const string ECONOMY_FILE_NAME = "IdleFarmTycoonEconomy";
}
