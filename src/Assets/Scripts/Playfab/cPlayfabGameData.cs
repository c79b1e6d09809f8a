using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The properties have no backing fields: every read and write goes straight to cMasterPrefs.
/// </summary>
public class cPlayfabGameData : Singleton<cPlayfabGameData> {

    public string analyticsURLDev {
        get {
            return Singleton<cMasterPrefs>.Instance.GetAnalyticsURLDev();
        }
        set {
            Singleton<cMasterPrefs>.Instance.SetAnalyticsURLDev(value);
        }
    }

    public string analyticsURLLive {
        get {
            return Singleton<cMasterPrefs>.Instance.GetAnalyticsURLLive();
        }
        set {
            Singleton<cMasterPrefs>.Instance.SetAnalyticsURLLive(value);
        }
    }

    public bool analyticsEnable {
        get {
            return Singleton<cMasterPrefs>.Instance.GetAnalyticsEnable();
        }
        set {
            Singleton<cMasterPrefs>.Instance.SetAnalyticsEnable(value);
        }
    }

    public bool interstitialEnable {
        get {
            return Singleton<cMasterPrefs>.Instance.GetInterstatialsEnable();
        }
        set {
            Singleton<cMasterPrefs>.Instance.SetInterstatialsEnable(value);
        }
    }

    /// <summary>
    /// Keys absent from data leave the stored prefs untouched. Ad configs load even when the
    /// analytics config is missing.
    /// </summary>
    public void LoadGameSettings(Dictionary<string, string> data) {
        if(data.ContainsKey(kPlayfabServer.kAnalyticsConfigKey)) {
			Dictionary<string, object> dict = Json.Deserialize(data[kPlayfabServer.kAnalyticsConfigKey]) as Dictionary<string, object>;

            // Only a value converting to exactly 1 enables; 0, 2 or -1 all disable.
            if(dict.ContainsKey(kPlayfabServer.kAnalyticsEnable)) {
                int enableAnalytics = Convert.ToInt32(dict[kPlayfabServer.kAnalyticsEnable]);
                analyticsEnable = enableAnalytics == 1;
            }

            if(dict.ContainsKey(kPlayfabServer.kAnalyticsUrlDev)) 
                analyticsURLDev = dict[kPlayfabServer.kAnalyticsUrlDev] as string;
            if(dict.ContainsKey(kPlayfabServer.kAnalyticsUrlLive)) 
                analyticsURLLive = dict[kPlayfabServer.kAnalyticsUrlLive] as string;

            // The SDK is only updated when the analytics config arrives; otherwise it keeps its
            // earlier state.
            UpdatePMSData();
        }

        LoadInterstitialAdsConfig(data);
        LoadRewardedAdsConfig(data);
    }

    void UpdatePMSData() {
        ProductManagementSDK.PMSServerController.SharedInstance().SetEnabled(analyticsEnable);
        // The editor always uses the dev URL, even in a live build.
        if (kGame.kLiveBuild && !Application.isEditor)
            ProductManagementSDK.PMSServerController.SharedInstance().SetUrl(analyticsURLLive);
        else
            ProductManagementSDK.PMSServerController.SharedInstance().SetUrl(analyticsURLDev);
    }

    void LoadInterstitialAdsConfig(Dictionary<string,string> data) {

        if(data.ContainsKey(kPlayfabServer.kInterstitialAdsConfigKey)) {
			Dictionary<string, object> dict = Json.Deserialize(data[kPlayfabServer.kInterstitialAdsConfigKey]) as Dictionary<string, object>;

			// Must run before the interval block, which passes interstitialEnable on to cAds.
			if (dict.ContainsKey(kPlayfabServer.kInterstatialEnable)) {
				int enable = Convert.ToInt32(dict[kPlayfabServer.kInterstatialEnable]);
				interstitialEnable = enable == 1;
			}

			if (dict.ContainsKey(kPlayfabServer.kInterstatialInterval)) {
				// The interval is expected as a JSON string. Invariant culture makes "2.5" parse
				// the same under comma-decimal locales.
				float interval = float.Parse(dict[kPlayfabServer.kInterstatialInterval] as string, CultureInfo.InvariantCulture.NumberFormat);
                // Read without a key check: an interval entry requires a min farm count entry too.
                int minFarmCount = Convert.ToInt32(dict[kPlayfabServer.kInterstatialMinFarmCount]);
                Singleton<cAds>.Instance.SetInterstatialDelayTime(interstitialEnable, interval, minFarmCount);
			}
        }
    }

    void LoadRewardedAdsConfig(Dictionary<string,string> data) {
        if (data.ContainsKey(kPlayfabServer.kRewardedAdsConfigKey)) {
			Dictionary<string, object> dict = Json.Deserialize(data[kPlayfabServer.kRewardedAdsConfigKey]) as Dictionary<string, object>;

			if (dict.ContainsKey(kPlayfabServer.kSpinWheelIntervalKey)) {
                int interval = Convert.ToInt32(dict[kPlayfabServer.kSpinWheelIntervalKey]);
                Singleton<cMasterPrefs>.Instance.SetSpinWheelInterval(interval);
			}

			if (dict.ContainsKey(kPlayfabServer.kGiftIntervalKey)) {
                // When present, the gift entry must hold both the min and the max keys.
                Dictionary<string, object> giftInteval = dict[kPlayfabServer.kGiftIntervalKey] as Dictionary<string, object>;
                int giftMinInterval = Convert.ToInt32(giftInteval[kPlayfabServer.kMinIntervalKey]);
                int giftMaxInterval = Convert.ToInt32(giftInteval[kPlayfabServer.kMaxIntervalKey]);
                Singleton<cMasterPrefs>.Instance.SetGiftMinSpawnTime(giftMinInterval);
                Singleton<cMasterPrefs>.Instance.SetGiftMaxSpawnTime(giftMaxInterval);
			}

			if (dict.ContainsKey(kPlayfabServer.kBirdIntervalKey)) {
				Dictionary<string, object> birdInterval = dict[kPlayfabServer.kBirdIntervalKey] as Dictionary<string, object>;

                int birdMinInterval = Convert.ToInt32(birdInterval[kPlayfabServer.kMinIntervalKey]);
                int birdMaxInterval = Convert.ToInt32(birdInterval[kPlayfabServer.kMaxIntervalKey]);
                Singleton<cMasterPrefs>.Instance.SetBirdMinSpawnTime(birdMinInterval);
                Singleton<cMasterPrefs>.Instance.SetBirdMaxSpawnTime(birdMaxInterval);
			}
        }
    }
}
