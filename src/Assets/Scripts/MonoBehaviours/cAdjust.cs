using com.adjust.sdk;
using kGameModel;
using UnityEngine;

/// <summary>
/// Set all the constants related to Adjust
/// </summary>
public class kAdjust
{   
    // EVENT TOKENS — EVENTS YOU WILL TRIGGERS USUALLY AS PART OF THE IN-APP LOGIC

    // Common Events
    public const string kAppOpenToken = "<APP_OPEN_TOKEN>";
    public const string kFarmAdded = "<FARM_ADDED_TOKEN>";
    public const string kCropUnlocked = "<CROP_UNLOCKED_TOKEN>";
    public const string kBoostUsed = "<BOOST_USED_TOKEN>";
    public const string kAdViewed = "<AD_VIEWED_TOKEN>";
    public const string kHireManager = "<HIRE_MANAGER_TOKEN>";
    public const string kTutorialComplete = "<TUTORIAL_COMPLETE_TOKEN>";

    // Ad Impression events
    public const string kBannerAdImpression = "<BANNER_AD_IMPRESSION_TOKEN>";
    public const string kInterstitialAdImpression = "<INTERSTITIAL_AD_IMPRESSION_TOKEN>";
    public const string kRewardedAdImpression = "<REWARDED_AD_IMPRESSION_TOKEN>";

    public const string AD_PLACEMENT_SPIN = "<AD_PLACEMENT_SPIN_TOKEN>";
    public const string AD_PLACEMENT_BIRD = "<AD_PLACEMENT_BIRD_TOKEN>";
    public const string AD_PLACEMENT_BOOST = "<AD_PLACEMENT_BOOST_TOKEN>";
    public const string AD_PLACEMENT_GIFT = "<AD_PLACEMENT_GIFT_TOKEN>";
    public const string AD_PLACEMENT_OFFLINE = "<AD_PLACEMENT_OFFLINE_TOKEN>";
    public const string AD_PLACEMENT_SUN = "<AD_PLACEMENT_SUN_TOKEN>";
}

/// <summary>
/// Controls Adjust's events from whole game
/// </summary>
public class cAdjust : Singleton<cAdjust>
{
	/// <summary>
    /// Called when cAdjust singleton instance is created for the first time and loading/initialization is complete.<para />
    /// Can be used as initialization.
    /// </summary>
    public void Open()
	{
		
	}

    /// <summary>
    /// Called when app is paused or closed.
    /// </summary>
    public void Close()
	{
		
    }

    /// <summary>
    /// Send events to Adjust
    /// </summary>
    /// <param name="type">The type of event we will to send to Adjust</param>
    public void SendEvent(AdjustEventType type)
    {
        string eventToken = string.Empty;

        switch (type)
        {
            case AdjustEventType.AppOpen:
                eventToken = kAdjust.kAppOpenToken;
                break;

            case AdjustEventType.FarmAdded:
                eventToken = kAdjust.kFarmAdded;
                break;

            case AdjustEventType.CropUnlocked:
                eventToken = kAdjust.kCropUnlocked;
                break;

            case AdjustEventType.BoostUsed:
                eventToken = kAdjust.kBoostUsed;
                break;

            case AdjustEventType.AdViewed:
                eventToken = kAdjust.kAdViewed;
                break;

            case AdjustEventType.HireManager:
                eventToken = kAdjust.kHireManager;
                break;

            case AdjustEventType.TutorialComplete:
                eventToken = kAdjust.kTutorialComplete;
                break;

            case AdjustEventType.BannerAdImpression:
                eventToken = kAdjust.kBannerAdImpression;
                break;

            case AdjustEventType.InterstitialAdImpression:
                eventToken = kAdjust.kInterstitialAdImpression;
                break;

            case AdjustEventType.RewardedAdImpression:
                eventToken = kAdjust.kRewardedAdImpression;
                break;

            case AdjustEventType.SpinwheelAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_SPIN;
                break;

            case AdjustEventType.BirdAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_BIRD;
                break;

            case AdjustEventType.BoostAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_BOOST;
                break;

            case AdjustEventType.GiftAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_GIFT;
                break;

            case AdjustEventType.OfflineAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_OFFLINE;
                break;

            case AdjustEventType.Boost2XSunAdPlacement:
                eventToken = kAdjust.AD_PLACEMENT_SUN;
                break;
        }

        if (!string.IsNullOrEmpty(eventToken))
        {
            SendEvent(eventToken);
        }
    }

    /// <summary>
    /// Send Custom events to Adjust
    /// </summary>
    /// <param name="token">Token of the event as we get it from its view in the dashboard.</param>
    public void SendEvent(string token)
    {
        Adjust.trackEvent(new AdjustEvent(token));
	}
}
