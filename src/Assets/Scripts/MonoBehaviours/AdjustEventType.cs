/// <summary>
/// Events sent to Adjust (cAdjust.SendEvent picks the token of each one)
/// </summary>
public enum AdjustEventType
{
    // Common Events
    AppOpen,
    FarmAdded,
    CropUnlocked,
    BoostUsed,
    AdViewed,
    HireManager,
    TutorialComplete,

    // Ad Impression events
    BannerAdImpression,
    InterstitialAdImpression,
    RewardedAdImpression,

    // Ad placements
    SpinwheelAdPlacement,
    BirdAdPlacement,
    BoostAdPlacement,
    GiftAdPlacement,
    OfflineAdPlacement,
    Boost2XSunAdPlacement
}
