/*
 * Builds and drives the popup that offers a video-ad reward. Open stores the reward and its type,
 * creates the "VideoAd" view through cViewStack, fills its texts for single versus gift and cash
 * versus gems, wires the three buttons, and starts in the normal state. Every button calls back
 * into cVideoAds. Watch runs WatchVideoForReward, whose success calls GiveReward to switch to the
 * collect state. Collect calls CollectReward with 2 for a gift and 1 otherwise, and cancel
 * collects a gift at 1x or just closes. Close destroys the view's object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// V video ads. Class to take care of view VideoAds updation and accessing
/// </summary>
public class vVideoAds
{
    private rVideoAds videoAdsRefs;
    private ICurrencyReward currentReward;
    /// <summary>
    /// Public because cVideoAds branches on it for caps, analytics and offline handling.
    /// </summary>
    public VideoRewardType videoRewardType;

    /// <summary>
    /// Opens the video ad popup.
    /// </summary>
    public void Open(ICurrencyReward reward, VideoRewardType videoRewardType)
    {
        currentReward = reward;
        this.videoRewardType = videoRewardType;
        // cVideoAds.CloseVideoAdView is passed as the view's close callback.
        GameObject refs = Singleton<cViewStack>.Instance.CreateView("VideoAd", GameState.GamePlay, Singleton<cVideoAds>.Instance.CloseVideoAdView, ViewScreenType.FullScreenMenu, Layer.Top, true);

        videoAdsRefs = refs.GetComponent<rVideoAds>();
        Singleton<cAnimation>.Instance.PlayPunchAnimation(videoAdsRefs.uiContainer, 0.15f);

        if (videoRewardType == VideoRewardType.VideoSingleReward)
        {
            videoAdsRefs.watchVideoText.text = "Watch Video For";
            videoAdsRefs.noBtnText.text = "No Thanks!";
            videoAdsRefs.watchBtnText.text = "Watch Ads";
        }
        else if (videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            videoAdsRefs.watchVideoText.text = "A Gift for You";
            videoAdsRefs.noBtnText.text = "Collect!";
            videoAdsRefs.watchBtnText.text = "Ads 2x Reward!";
        }
        // Cash reward
        if (reward.GetType() == typeof(TimeBasedCash))
        {
            // The cash sprite is picked by the current continent ID, so cashImages needs an entry
            // for each ID.
            videoAdsRefs.rewardImage.sprite = videoAdsRefs.cashImages[(int)Singleton<cPlayer>.Instance.CurrentSelectedContinentID];
            videoAdsRefs.headerText.text = "Need Cash?";
            videoAdsRefs.pileOfCashText.text = "Pile of Cash!";
            // Shows FinalCashReward, which is Quantity scaled by idle cash with a floor of 500000,
            // rather than the raw Quantity. For a gift, Quantity is already a third of the
            // configured amount.
            videoAdsRefs.rewardAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(((TimeBasedCash)reward).FinalCashReward, true);
        }
        else // Super cash reward
        {
            // Picks a random gem sprite; the upper bound is the array length.
            videoAdsRefs.rewardImage.sprite = videoAdsRefs.superCashImages[UnityEngine.Random.Range(0, videoAdsRefs.superCashImages.Length)];
            videoAdsRefs.headerText.text = "Need Gems?";
            videoAdsRefs.pileOfCashText.text = "Crate of Gems!";
            videoAdsRefs.rewardAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(reward.Quantity, true);
        }

        //// Attach event handlers
        videoAdsRefs.watchAdButton.onClick.AddListener(OnPressWatchVideo);
        videoAdsRefs.noThanksButton.onClick.AddListener(OnPressCancel);
        videoAdsRefs.collectButton.onClick.AddListener(OnPressCollectBtn);
        // Starts with the collect button hidden and the offer objects shown.
        SwitchToNormalView();
    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        // Destroying the object also removes the listeners added in Open.
        UnityEngine.Object.Destroy(videoAdsRefs.gameObject);
    }

    /// <summary>
    /// Rewards the user after ad view
    /// </summary>
    public void GiveReward()
    {
        SwitchToCollectView();
    }

    /// <summary>
    /// Switches to collect view.
    /// </summary>
    private void SwitchToCollectView()
    {
        foreach (GameObject go in videoAdsRefs.nonCollectObjs)
        {
            go.SetActive(false);
        }

        // A gift previews double the amount, matching the multiplier of 2 used in
        // OnPressCollectBtn. A single reward keeps the amount shown in Open.
        if (videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            if (currentReward is TimeBasedCash)
                videoAdsRefs.rewardAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(((TimeBasedCash)currentReward).FinalCashReward * 2, true);
            else
                videoAdsRefs.rewardAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(currentReward.Quantity * 2, true);
        }
        videoAdsRefs.collectBtnText.text = "Collect!";
        videoAdsRefs.headerText.text = "Reward!";
        videoAdsRefs.collectButton.gameObject.SetActive(true);
        videoAdsRefs.noThanksButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches to normal view.
    /// </summary>
    private void SwitchToNormalView()
    {
        foreach (GameObject go in videoAdsRefs.nonCollectObjs)
        {
            go.SetActive(true);
        }
        videoAdsRefs.collectButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Triggered when user click Collect button
    /// </summary>
    public void OnPressCollectBtn()
    {
        // Passing a multiplier of 2 for a gift restores two thirds of the configured amount, since
        // it was stored as a third.
        Singleton<cVideoAds>.Instance.CollectReward(currentReward, videoRewardType == VideoRewardType.VideoDoubleReward ? 2 : 1);
    }

    /// <summary>
    /// Triggered when user presses the watch video, Calls method to watch Ad
    /// </summary>
    private void OnPressWatchVideo()
    {
        Singleton<cVideoAds>.Instance.WatchVideoForReward();
    }

    /// <summary>
    /// Triggered when user cancels
    /// </summary>
    private void OnPressCancel()
    {
        // Declining a gift still grants it at 1x and re-arms the countdown; declining a single
        // reward only closes the popup.
        if (videoRewardType == VideoRewardType.VideoDoubleReward)
        {
            Singleton<cVideoAds>.Instance.CollectReward(currentReward, 1);
            Singleton<cVideoAds>.Instance.CreateAds();
        }
        else
        {
            Singleton<cVideoAds>.Instance.CloseVideoAdView();
        }
    }
}
