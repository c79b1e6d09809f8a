/*
 * Schedules gift offers backed by video ads and hands out their rewards. Open loads the reward
 * tables and config from cEconomyReader and arms a countdown through CreateAds; UpdateAdsState,
 * which runs once per cUtils.OnEverySecond tick while the component is enabled, counts toward a
 * random interval and then calls ShowAds, which either posts a VideoAd notification or, when no ad
 * is available, removes it and re-arms. Tapping the notification opens a vVideoAds popup holding a
 * randomly drawn reward. WatchVideoForReward plays the ad, and its callback either switches the
 * popup to its collect state or closes it. CollectReward then scales and grants the reward, while
 * the per-session and per-farm counters cap how often CreateAds re-arms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class which takes care of video ads framework and functionality.
/// </summary>
public class cVideoAds : Singleton<cVideoAds>
{
    /// <summary>
    /// Weighted reward tables, read by GetCurrentReward. Open fills them and Close sets them to
    /// null.
    /// </summary>
    private List<mVideoAdsReward> commonDeliveryReward;
    private List<mVideoAdsReward> epicDeliveryReward;

    /// <summary>
    /// Supplies the common/epic split and the session and farm caps. CreateAds reads it without a
    /// null check, so Open must have run first.
    /// </summary>
    private mVideoAdsConfigs adsData;

    /// <summary>
    /// Raised only after a double-reward (gift) ad is watched, then compared with
    /// adsData.maxPerSession in CreateAds.
    /// </summary>
    private int adsShownCountPerSession;
    private int adsShownCountPerFarm;

    /// <summary>
    /// In minutes. CreateAds multiplies it by 60, so a first session waits 300 seconds.
    /// </summary>
    private float firstSessionDelay = 5;
    /// <summary>
    /// Counts seconds since the countdown was armed. UpdateAdsState adds one per tick and compares
    /// the total with timeIntervalShowAds.
    /// </summary>
    private float timePassed;
    private float timeIntervalShowAds;
    /// <summary>
    /// True while a countdown is armed. It is cleared when the countdown fires, so ShowAds runs
    /// once per arming.
    /// </summary>
    private bool showAds;
    /// <summary>
    /// Set by AdClosed for a gift ad and consumed on the next tick, which then re-checks ad
    /// availability.
    /// </summary>
    private bool isAdclosed;

    private vVideoAds view;
    private int totalFarms;
    /// <summary>
    /// Makes sure the ad callback rewards the player only once; after a success, any later callback
    /// is ignored.
    /// </summary>
    private bool isResponseReceived;

    /// <summary>
    /// Loads the ads configuration and schedules the ads.
    /// </summary>
    public void Open()
    {
        commonDeliveryReward = Singleton<cEconomyReader>.Instance.CommonAdsRewards;
        epicDeliveryReward = Singleton<cEconomyReader>.Instance.EpicAdsRewards;
        adsData = Singleton<cEconomyReader>.Instance.VideoAdsConfigs;

        UpdateFarmsCount();
        // Arms the first countdown. This needs adsData, which was loaded just above.
        CreateAds();
    }

    /// <summary>
    /// Frees the memory.
    /// </summary>
    public void Close()
    {
        commonDeliveryReward = null;
        epicDeliveryReward = null;
        adsData = null;

        CloseVideoAdView();
    }

    /// <summary>
    /// Updates the farms count.
    /// </summary>
    public void UpdateFarmsCount()
    {
        List<mPlayerFarm> farms = Singleton<cPlayer>.Instance.GetPlayerFarms();
        totalFarms = farms.Count;
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
        // The countdown only advances while this component is enabled.
        cUtils.OnEverySecond += UpdateAdsState;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        cUtils.OnEverySecond -= UpdateAdsState;
    }

    /// <summary>
    /// Shows the video ad view.
    /// </summary>
    public void ShowVideoAdView(VideoRewardType videoRewardType)
    {
        // Each call builds a new view and overwrites the field; any earlier view is not closed
        // here.
        this.view = new vVideoAds();

        // The reward is drawn before the popup opens so the popup can show its amount.
        ICurrencyReward reward = GetCurrentReward(videoRewardType);

        view.Open(reward, videoRewardType);
    }

    /// <summary>
    /// Closes the video ad view.
    /// </summary>
    public void CloseVideoAdView()
    {
        if (view != null)
        {
            view.Close();
        }
    }

    /// <summary>
    /// Rewards for video.
    /// </summary>
    private void AdsWatched()
    {
        StartCoroutine(RewardForVideo());
    }

    /// <summary>
    /// Rewards for video.
    /// </summary>
    /// <returns>The for video.</returns>
    private IEnumerator RewardForVideo()
    {
        // Waits one frame, so the view changes in a later frame rather than inside the ad
        // callback.
        yield return null;

        view.GiveReward();
        // Only gift ads count toward the caps and re-arm the countdown. A single-reward ad does
        // neither.
        if (view.videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            adsShownCountPerSession++;
            adsShownCountPerFarm++;
            CreateAds();
        }
    }

    /// <summary>
    /// Gets the current reward.
    /// </summary>
    /// <returns>The current reward.</returns>
    private ICurrencyReward GetCurrentReward(VideoRewardType videoRewardType)
    {
        ICurrencyReward rewardToDeliver = null;

        // Picks the category first. For example, with common 80 and epic 20, a roll of 50 gives
        // cash and a roll of 90 gives gems.
        float value = UnityEngine.Random.Range(0, adsData.commonRewardPercentage + adsData.epicRewardPercentage);

        if (value < adsData.commonRewardPercentage)
        {
            rewardToDeliver = new TimeBasedCash();

            // Weighted pick. With weights 1 and 3, a roll of 2.5 passes the first running total of
            // 1 and stops at 4, so the second entry is chosen. If no entry matches, Quantity keeps
            // its default of 0.
            float commonValue = UnityEngine.Random.Range(0, TotalProbability(commonDeliveryReward));
            float commonPropCount = 0;


            foreach (mVideoAdsReward model in commonDeliveryReward)
            {
                commonPropCount += model.Probability;
                if (commonValue < commonPropCount)
                {
                    if (videoRewardType == VideoRewardType.VideoSingleReward)
                    {
                        rewardToDeliver.Quantity = model.RewardQuantity;
                    }
                    else if (videoRewardType == VideoRewardType.VideoDoubleReward)
                    {
                        // A gift stores a third of the configured amount; CollectReward multiplies
                        // it by 2 after a watched ad or by 1 when declined. For example, 30
                        // becomes 10, and the player collects 20 or 10.
                        rewardToDeliver.Quantity = model.RewardQuantity / 3f;
                    }
                    break;
                }
            }

        }
        else
        {
            rewardToDeliver = new SuperCashReward();

            float epicValue = UnityEngine.Random.Range(0, TotalProbability(epicDeliveryReward));
            float epicPropCount = 0;

            foreach (mVideoAdsReward model in epicDeliveryReward)
            {
                epicPropCount += model.Probability;
                if (epicValue < epicPropCount)
                {
                    if (videoRewardType == VideoRewardType.VideoSingleReward)
                    {
                        rewardToDeliver.Quantity = model.RewardQuantity;
                    }
                    else if (videoRewardType == VideoRewardType.VideoDoubleReward)
                    {
                        rewardToDeliver.Quantity = model.RewardQuantity / 3f;
                    }
                    break;
                }
            }
        }

        return rewardToDeliver;
    }

    /// <summary>
    /// Collects the reward.
    /// </summary>
    /// <param name="currentReward">Reward to give.</param>
    /// <param name="multiplier">Multiplier.</param>
    public void CollectReward(ICurrencyReward currentReward, int multiplier)
    {
        CloseVideoAdView();
        // Changes the reward object in place before granting it. For TimeBasedCash,
        // FinalCashReward then scales this Quantity further when the reward is given.
        currentReward.Quantity *= multiplier;
        currentReward.GiveReward();
        // The exact type check means only gem rewards are reported as a gems source.
        if (currentReward.GetType() == typeof(SuperCashReward))
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent((float)currentReward.Quantity, "WatchAd", "Rewarded");
    }

    /// <summary>
    /// Watches the video for reward.
    /// </summary>
    public void WatchVideoForReward()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // When offline, a single-reward popup is closed, but a gift popup stays open so its 1x
            // option can still be used.
            if (view.videoRewardType != VideoRewardType.VideoDoubleReward)
                CloseVideoAdView();
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("No Internet!", "Please connect to internet.", null, "OK", null, null);
            return;
        }
        // Reset before each ad, so each watch can grant at most one reward.
        isResponseReceived = false;
        Singleton<cAds>.Instance.ShowAd(delegate(int adState)
            {
                // An adState of 0 means the ad completed; any other state closes the popup
                // instead.
                if (adState == 0 && !isResponseReceived)
                {
                    AdsWatched();
                    isResponseReceived = true;
                }
                else
                {
                    if (!isResponseReceived)
                    {
                        AdClosed();
                    }
                }
            });

        // The placement call and analytics run right after ShowAd is requested, without waiting
        // for the ad's outcome.
        if (view.videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            Adunion4Unity.Instance.ShowVideoAd("22");
            Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Gift");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Gift");
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.GiftAdPlacement);
        }
        else
        {
            Adunion4Unity.Instance.ShowVideoAd("25");
            Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Bird");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Bird");
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BirdAdPlacement);
        }
    }

    /// <summary>
    /// Triggered when user cancels a watch ad
    /// </summary>
    public void AdsCancelled()
    {
        CloseVideoAdView();
        CreateAds();

    }

    public void AdClosed()
    {
        // Only gift ads raise this flag. The next tick then removes the notification and re-arms
        // if no ad is available.
        if (view.videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            isAdclosed = true;
        }
        CloseVideoAdView();
    }

    /// <summary>
    /// Updates the state of the ads.
    /// </summary>
    private void UpdateAdsState()
    {
        if (isAdclosed)
        {
            isAdclosed = false;
            if (!Singleton<cAds>.Instance.IsAdsAvaiable)
            {
                RemoveAdNotification();
            }
        }

        // Needs at least 4 farms; the count is refreshed only by UpdateFarmsCount. Because
        // timePassed rises once per tick, the interval is measured in seconds.
        if (showAds && totalFarms > 3)
        {
            timePassed++;
            if (timePassed >= timeIntervalShowAds)
            {
                timePassed = 0;
                showAds = false;
                ShowAds();
            }
        }
    }

    public void CreateAds()
    {
        // The editor skips both caps and the first-session delay.
        if ((adsShownCountPerSession < adsData.maxPerSession && adsShownCountPerFarm < adsData.maxPerFarm)
            || Application.isEditor)
        {
            float timeToShowAds = UnityEngine.Random.Range(Singleton<cMasterPrefs>.Instance.GetGiftMinSpawnTime(),
                                                          Singleton<cMasterPrefs>.Instance.GetGiftMaxSpawnTime());
            // A first session ignores the random time and waits firstSessionDelay × 60 seconds.
            if (Singleton<cPlayer>.Instance.TotalSessions <= 1 && !Application.isEditor)
            {
                timeToShowAds = firstSessionDelay * 60;
            }
            timeIntervalShowAds = timeToShowAds;
            showAds = true;
        }
        else
        {
            // Once either cap is reached, no countdown runs until CreateAds is called again with
            // both counts under their caps.
            showAds = false;
        }
    }

    /// <summary>
    /// Shows the ads.
    /// </summary>
    private void ShowAds()
    {
        Debug.Log("ShowAds");
        // When no ad is available, RemoveAdNotification re-arms immediately. Otherwise the
        // countdown stays off until the popup flow calls CreateAds.
        if (!Singleton<cAds>.Instance.IsAdsAvaiable)
        {
            RemoveAdNotification();
        }
        else
        {
            ShowNotification();
        }
    }

    /// <summary>
    /// Shows the notification.
    /// </summary>
    private void ShowNotification()
    {
        Singleton<cNotifications>.Instance.AddNotification(NotificationType.VideoAd,
                                                        delegate(mNotification notificationModel)
                                                        {
                                                            // Tapping the notification opens the gift popup,
                                                            // then removes the notification, which also re-arms
                                                            // the countdown.
                                                            ShowVideoAdView(VideoRewardType.VideoDoubleReward);
                                                            RemoveAdNotification();
                                                        }, false);
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.hudWatchAdAvailable, string.Empty, 0, 0, string.Empty);
    }

    /// <summary>
    /// Cancels the notification.
    /// </summary>
    private void RemoveAdNotification()
    {
        // Removing the notification always re-arms, so every path through here schedules a new
        // countdown while the caps allow it.
        Singleton<cNotifications>.Instance.RemoveNotification(NotificationType.VideoAd);
        CreateAds();
    }

    /// <summary>
    /// Calculates the total probability for the rewards
    /// </summary>
    /// <returns>The probability.</returns>
    /// <param name="list">List.</param>
    private float TotalProbability(List<mVideoAdsReward> list)
    {
        // Sum of all weights; an empty list gives 0.
        float totalProb = 0f;

        for (int i = 0; i < list.Count; i++)
        {
            mVideoAdsReward _model = list[i];
            totalProb += _model.Probability;
        }
        return totalProb;
    }
}
