/// <summary>
/// How the reward of a video ad view (vVideoAds) is paid
/// </summary>
public enum VideoRewardType
{
    VideoSingleReward,
    VideoDoubleReward
}
