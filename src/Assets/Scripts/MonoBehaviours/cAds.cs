using System;
using AdUnionPlugin;
using ProductManagementSDK;
using UnityEngine;

/// <summary>
/// Controls Showing, Hiding and Closing of all advertisements <para />
/// Ads Server: AdUnion
/// </summary>
public class cAds : Singleton<cAds>
{
    // PRIVATE MEMBERS

    // rewarded ad handling
    private Action<int> _onAdComplete;

    // interstitial ad handling
    private bool isInterstitialAdsEnabled;
    private float interstitialAdsDeltaTime = float.MaxValue;
    private float nextAdTime = float.MaxValue;
    private float interstititalMinimumFarmCount = 1;

    // PROPERTIES

    // returns 'True' if rewarded ad is loaded and ready to show
    public bool IsAdsAvaiable 
    {   
        get 
        { 
            return Adunion4Unity.Instance.IsVideoReadyPlay();
        } 
    }

    // always returns 'True'
    public bool IsShowingBanner 
    {   
        get 
        { 
            return true;
        } 
    }

    // returns banner ad's height in pixels
    public float GetBannerHeightInPixels
    {
        get
        {
            return Adunion4Unity.Instance.GetBannerHeight();
        }
    }

    /// <summary>
    /// Called when cAds singleton instance is created for the first time and loading/initialization is complete.<para />
    /// Can be used as initialization.
    /// </summary>
    public void Open()
    {

    }

    // REWARDED AD SHOW / HIDE

    /// <summary>
    /// Shows a rewarded ad on the screen which can be either skipped or watched completely to the end.
    /// </summary>
    /// <param name="onAdComplete">Callback which is invoked with result at the end of the ad. Result: 0 => Completed 1 => Skipped 2 => Failed</param>
    public void ShowAd(Action<int> onAdComplete)
    {
        AdVedioCallBack.Instance.SetCallback(onAdComplete);
    }

    /// <summary>
    /// Reports a rewarded ad request from a specific zone and stores the callback for its result.
    /// </summary>
    /// <param name="zone">String representing zone from which ad should be shown</param>
    /// <param name="onAdComplete">Callback which is invoked with result at the end of the ad. Result: 0 => Completed 1 => Skipped 2 => Failed</param>
    public void ShowRewardedAd(string zone, Action<int> onAdComplete)
    {
        PMSServerController.SharedInstance().SendEvent(PMSEventName.AdShow, string.Empty, 0, 0, string.Empty);

        _onAdComplete = onAdComplete;
        if (string.IsNullOrEmpty(zone))
            zone = null;
    }


    /// <summary>
    /// Show Interstitial Ad if ad is ready.
    /// </summary>
    public void ShowInterestrialAds()
    {
        Adunion4Unity.Instance.AndroidFullAd("10");
        Adunion4Unity.Instance.ShowBanner("7");
    }

    public void SetInterstatialDelayTime(bool isEnabled, float deltaTime, int minimumFarmCount)
    {
        isInterstitialAdsEnabled = isEnabled;
        nextAdTime = Time.time + deltaTime;
        interstitialAdsDeltaTime = deltaTime;
        interstititalMinimumFarmCount = minimumFarmCount;
    }

    private void SendAdImpressionEvent(string value)
    {
        Singleton<cAnalytics>.Instance.SendEvent("AdImpression", value);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdImpression", value);
    }

    public void AdCallbackhandler(int result)
    {
        switch (result)
        {
            case 1: // skipped
                if (_onAdComplete != null)
                {
                    _onAdComplete(1);
                    SendAdImpressionEvent("Skipped");
                    PMSServerController.SharedInstance().SendEvent(PMSEventName.AdSkipped, string.Empty, 0, 0, string.Empty);
                }
                break;
            case 0: // completed
                if (_onAdComplete != null)
                {
                    _onAdComplete(0);
                    SendAdImpressionEvent("Rewarded");
                    PMSServerController.SharedInstance().SendEvent(PMSEventName.AdRewarded, string.Empty, 0, 0, string.Empty);

                    if (isInterstitialAdsEnabled)
                    {
                        nextAdTime = Time.time + interstitialAdsDeltaTime;
                    }
                }
                break;
            case 2: // failed
                if (_onAdComplete != null)
                {
                    _onAdComplete(2);
                    SendAdImpressionEvent("Failed");
                    PMSServerController.SharedInstance().SendEvent(PMSEventName.AdFailed, string.Empty, 0, 0, string.Empty);
                }
                break;
        }
    }

    public void ShowBannerAd(Action<int, float> callback)
    {
        Adunion4Unity.Instance.ShowBanner("7");
        callback(0, GetBannerHeightInPixels);
    }

    public void HideBannerAd()
    {
        Adunion4Unity.Instance.CloseBanner();
    }
}
