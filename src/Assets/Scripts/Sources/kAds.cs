/*
 * Holds string constants for an ad game ID and rewarded zone.
 */
using UnityEngine;

public class kAds
{
    public const string kGameID = "YOUR_GAME_ID";
    public const string kRewardedVideoZone = "rewardedVideo";
}
