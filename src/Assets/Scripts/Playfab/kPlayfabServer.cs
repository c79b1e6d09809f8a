/*
 * String constants: the PlayFab title ID used at login and the key names for analytics,
 * interstitial ad and rewarded ad settings.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class kPlayfabServer
{
	public const string kTitleID = "YOUR_PLAYFAB_TITLE_ID";

    /// <summary>
    /// Same string as the controller's initial SETTING_URL.
    /// </summary>
    public const string kAnalyticsURLDefault = "https://analytics.example/DevAnalytics";
    public const string kAnalyticsConfigKey = "analytics_configs";
    /// <summary>
    /// kAnalyticsEnable and kInterstatialEnable hold the same string.
    /// </summary>
    public const string kAnalyticsEnable = "enable";
    public const string kAnalyticsUrlDev = "url_dev";
    public const string kAnalyticsUrlLive = "url_live";

	public const string kInterstitialAdsConfigKey = "interstitial_configs";
	public const string kInterstatialEnable = "enable";
    public const string kInterstatialInterval = "ad_interval";
    public const string kInterstatialMinFarmCount = "minimum_farm_count";

	public const string kRewardedAdsConfigKey = "rewarded_video_configs";
    public const string kSpinWheelIntervalKey = "spinwheel_interval";
    public const string kGiftIntervalKey = "gift_interval";
    public const string kBirdIntervalKey = "bird_interval";

	public const string kMinIntervalKey = "min_interval";
	public const string kMaxIntervalKey = "max_interval";
}
