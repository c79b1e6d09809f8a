using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// This class takes care of Rewarded Ad functionality and animations
/// </summary>
public class cRewardAd : Singleton<cRewardAd>
{
    /// <summary>
    /// Non-null while the 2X auto-hide timer or an active boost owns the cycle. The show check
    /// starts a new auto-hide only when this is null.
    /// </summary>
    private Coroutine boost2XCoroutine;
    private bool boost2XBtnClicked;
    private bool adRewardBtnShown;
    private ICurrencyReward currentReward;
    /// <summary>
    /// The schedule delays are added to GetSystemTimeNow(). The visible times go to WaitForSeconds,
    /// so they are in seconds.
    /// </summary>
    private readonly int initialAdDelay = 100;
    private readonly int adButtonVisibleTime = 20;
    private readonly int nextAdDelay = 120;

    private readonly int initialAdDelay2XBoost = 120;
    private readonly int adButtonVisibleTime2XBoost = 15;
    private readonly int nextAdDelay2XBoost = 180;

    private readonly int boost2XRewardTime = 20;

    /// <summary>
    /// To call from Monostate's Open method
    /// </summary>
    public void Open()
    {
        // Open overwrites any stored schedule, so each Open waits the full initial delays again.
        ScheduleAdRewardButton(initialAdDelay);
        Schedule2XBoostRewardButton(initialAdDelay2XBoost);
        // Open and Close must be called in pairs. Each Open adds another handler, so two Opens
        // would make each check run twice per second.
        cUtils.OnEverySecond += CheckAndShowAdRewardBtn;
        cUtils.OnEverySecond += CheckAndShow2XBoostRewardBtn;
    }

    /// <summary>
    /// To call from Monostate's Close method
    /// </summary>
    public void Close()
    {
        cUtils.OnEverySecond -= CheckAndShowAdRewardBtn;
        cUtils.OnEverySecond -= CheckAndShow2XBoostRewardBtn;
    }

    #region Rewarded Ad
    /// <summary>
    /// Schedule Rewarded Ad button
    /// </summary>
    /// <param name="delay">Delay.</param>
    private void ScheduleAdRewardButton(int delay)
    {
        Singleton<cMasterPrefs>.Instance.SetCashRewardAdTime(Singleton<cUtils>.Instance.GetSystemTimeNow() + delay);
    }

    /// <summary>
    /// Checks and show rewarded ad button
    /// </summary>
    public void CheckAndShowAdRewardBtn()
    {
        int farmCount = Singleton<cPlayer>.Instance.GetPlayerFarms().Count;
        // Show button if 3 or more farms are completed and Ad Reward schedule time has passed
        if (farmCount >= 3 &&
            Singleton<cMasterPrefs>.Instance.GetCashRewardAdTime() <= Singleton<cUtils>.Instance.GetSystemTimeNow())
        {
            // This check runs every second. The flag stops a new reward and a second auto-hide
            // timer from being created while the button is up. Only ScheduleAutoHide clears it.
            if (adRewardBtnShown)
            {
                return;
            }
            adRewardBtnShown = true;
            // The reward is picked when the button appears. GiveAdReward pays this object, and
            // currentReward is null until the first show.
            currentReward = CreateCurrentReward();
            Singleton<cHUD>.Instance.ShowAdRewardBtn(adButtonVisibleTime);
            StartCoroutine(ScheduleAutoHide(adButtonVisibleTime));
        }
        else
        {
            Singleton<cHUD>.Instance.HideAdRewardBtn();
        }

    }

    /// <summary>
    /// Gives the ad reward.
    /// </summary>
    public void GiveAdReward()
    {
        // Requires a prior show, because currentReward is null before that. ScheduleAutoHide later
        // reschedules again from its own finish time, and that overrides this schedule.
        currentReward.GiveReward();
        ScheduleAdRewardButton(nextAdDelay);
        Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "HudCashReward");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "HudCashReward");
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.Boost2XSunAdPlacement);
    }

    /// <summary>
    /// Gets the current reward.
    /// </summary>
    /// <returns>The current reward.</returns>
    public ICurrencyReward GetCurrentReward()
    {
        return currentReward;
    }

    /// <summary>
    /// Probability technique to create current reward for random probability
    /// </summary>
    /// <returns>The current reward.</returns>
    private ICurrencyReward CreateCurrentReward()
    {
        List<mVideoAdsReward> list = Singleton<cEconomyReader>.Instance.CommonAdsRewards;
        ICurrencyReward rewardToDeliver = null;

        // The type is always TimeBasedCash; the list only supplies the quantity. If no entry
        // matches, Quantity stays 0 and FinalCashReward then pays the 500000 floor.
        rewardToDeliver = new TimeBasedCash();

        // Weighted pick. With probabilities 50, 30 and 20 the total is 100, and a value of 65
        // lands in the second entry (50 to 80). An empty list gives a total of 0 and no match.
        float value = Random.Range(0, TotalProbability(list));
        float propCount = 0;

        foreach (mVideoAdsReward model in list)
        {
            propCount += model.Probability;
            if (value < propCount)
            {
                rewardToDeliver.Quantity = model.RewardQuantity;
                break;
            }
        }
        return rewardToDeliver;
    }

    /// <summary>
    /// Calculates the total probability for the rewards
    /// </summary>
    /// <returns>The probability.</returns>
    /// <param name="list">List.</param>
    private float TotalProbability(List<mVideoAdsReward> list)
    {
        float totalProb = 0f;

        for (int i = 0; i < list.Count; i++)
        {
            mVideoAdsReward _model = list[i];
            totalProb += _model.Probability;
        }
        return totalProb;
    }

    /// <summary>
    /// Auto hides rewarded ad button after a delay
    /// </summary>
    /// <returns>The auto hide.</returns>
    /// <param name="delay">Delay.</param>
    private IEnumerator ScheduleAutoHide(int delay)
    {
        // Rescheduling before the flag is cleared means the next tick sees a future time and does
        // not show the button again at once.
        yield return new WaitForSeconds(delay);
        Singleton<cHUD>.Instance.HideAdRewardBtn();
        ScheduleAdRewardButton(nextAdDelay);
        adRewardBtnShown = false;

    }
    #endregion


    #region 2X Boost Reward

    /// <summary>
    /// Schedule 2X Boost Reward Ad button
    /// </summary>
    /// <param name="delay">Delay.</param>
    private void Schedule2XBoostRewardButton(int delay)
    {
        Singleton<cMasterPrefs>.Instance.Set2XBoostRewardAdTime(Singleton<cUtils>.Instance.GetSystemTimeNow() + delay);
    }

    /// <summary>
    /// Check and show 2X Boost Reward Ad button
    /// </summary>
    public void CheckAndShow2XBoostRewardBtn()
    {
        int farmCount = Singleton<cPlayer>.Instance.GetPlayerFarms().Count;
        // Show button if 4 or more farms are completed and Ad Reward schedule time has passed
        if (farmCount >= 4 &&
            Singleton<cMasterPrefs>.Instance.Get2XBoostRewardAdTime() <= Singleton<cUtils>.Instance.GetSystemTimeNow())
        {
            Singleton<cHUD>.Instance.Show2XBoostAdRewardBtn();
            // The button is re-shown on every due tick, but only one auto-hide timer is started
            // per cycle.
            if (boost2XCoroutine == null)
            {
                boost2XCoroutine = StartCoroutine(Schedule2XBoostAutoHideBtn(adButtonVisibleTime2XBoost));
            }
        }
        else
        {
            Singleton<cHUD>.Instance.Hide2XBoostAdRewardBtn();
        }

    }

    /// <summary>
    /// Shows ad for 2 X Boost reward.
    /// </summary>
    public void ShowAdFor2XBoost()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("No Internet!", "Please connect to internet.", null, "OK", null, null);
            return;
        }

        if (!Singleton<cAds>.Instance.IsAdsAvaiable)
        {
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("No Ads Available!", "Ads are not available. Please Try Again.", null, "OK", null, null);
            return;
        }

        // Set before the ad plays, so the auto-hide timer leaves the button and the schedule to
        // the boost flow.
        boost2XBtnClicked = true;
        Adunion4Unity.Instance.ShowVideoAd("24");
        Singleton<cAds>.Instance.ShowAd(OnRewardedVideoComplete2XBoost);
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BoostAdPlacement);
    }

    /// <summary>
    /// Raises the rewarded video complete event.
    /// </summary>
    /// <param name="adResult">Ad result.</param>
    private void OnRewardedVideoComplete2XBoost(int adResult)
    {
        // The reward is deferred to a coroutine so it runs a frame later, outside the ad callback.
        StartCoroutine(GiveVideoAdReward2XBoost(adResult));
    }

    /// <summary>
    /// // Give 2X boost reward and disable after time
    /// </summary>
    /// <returns>The video ad reward.</returns>
    /// <param name="adResult">Ad result.</param>
    IEnumerator GiveVideoAdReward2XBoost(int adResult)
    {
        yield return null;
        // Only result 0 grants the boost; other results change nothing here.
        if (adResult == 0)
        {
            // Increase game speed to provide 2X boost
            SetGameSpeed(5);
            Singleton<cHUD>.Instance.ShowSunRays();
            // Stopping the auto-hide keeps boost2XCoroutine non-null during the boost, so no new
            // auto-hide starts. Disable2XBoost clears it.
            StopCoroutine(boost2XCoroutine);
            StartCoroutine(Disable2XBoost(boost2XRewardTime));
            Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Hud2XBoostReward");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("AdPlacement", "Hud2XBoostReward");
        }
    }

    /// <summary>
    /// // Disable 2X boost after time
    /// </summary>
    /// <returns>The 2X boost.</returns>
    /// <param name="delay">Delay.</param>
    private IEnumerator Disable2XBoost(int delay)
    {
        // After the boost time, the next button is scheduled, speed is restored and both guards
        // are reset for a new cycle.
        yield return new WaitForSeconds(delay);
        Schedule2XBoostRewardButton(nextAdDelay2XBoost);
        SetGameSpeed(1);
        boost2XBtnClicked = false;
        boost2XCoroutine = null;

    }

    /// <summary>
    /// Auto hides 2X boost reward button after a delay
    /// </summary>
    /// <returns>The auto hide.</returns>
    /// <param name="delay">Delay.</param>
    private IEnumerator Schedule2XBoostAutoHideBtn(int delay)
    {
        yield return new WaitForSeconds(delay);

        if (!boost2XBtnClicked)
        {
            Singleton<cHUD>.Instance.Hide2XBoostAdRewardBtn();
            Schedule2XBoostRewardButton(nextAdDelay2XBoost);
        }
        // Clearing this lets the next due tick start a fresh auto-hide timer.
        boost2XCoroutine = null;
    }

    /// <summary>
    /// Sets the game speed.
    /// </summary>
    /// <param name="factor">Factor.</param>
    private void SetGameSpeed(int factor)
    {
        // The same factor is applied to tractors, minivans and farms; 1 restores normal speed.
        Singleton<cGameplay>.Instance.ChangeTractorSpeed(factor);
        Singleton<cGameplay>.Instance.ChangeMiniVanSpeed(factor);
        Singleton<cGameplay>.Instance.ChangeFarmSpeed(factor);
    }


    #endregion
}
