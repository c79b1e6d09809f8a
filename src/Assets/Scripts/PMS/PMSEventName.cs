/*
 * Names of the product-management events the game reports, grouped by area: session, tutorial,
 * ads, purchases, gameplay, HUD buttons becoming available, button taps, and views opened or
 * closed.
 */
namespace ProductManagementSDK {
    // The name is sent as the event's customevent (ToString()), so the values keep the names as written
    public enum PMSEventName {
        // Session
        AppOpen,
        /// <summary>
        /// Spelling and case are part of each value, so login and AppOpen stay as they are.
        /// Renaming a member changes the event that is sent.
        /// </summary>
        login,
        logout,

        // Tutorial
        tutorialStart,
        tutorialComplete,

        // Ads
        AdShow,
        AdSkipped,
        AdRewarded,
        AdFailed,

        // In-app purchases
        iAPClicked,
        iAPPurchased,
        iAPCancelled,

        // Gameplay
        TapFarmer,
        TapCollector,
        TapShipping,
        collectionComplete,
        boostExpiredFarmer,
        boostExpiredCollector,
        boostExpiredShipping,

        // HUD buttons becoming available
        hudIncomeRateAvailable,
        hudSpinAvailable,
        hudMarketAvailable,
        hudMapAvailable,
        hudManagersAvailable,
        hudFarmOverviewAvailable,
        hudLimitedOfferAvailable,
        hudWatchAdAvailable,

        // Buttons
        ButtonClickedAddFarm,
        ButtonClickedHireManager,
        /// <summary>
        /// The three boost taps pair with the three boostExpired events: farmer, collector,
        /// shipping.
        /// </summary>
        ButtonClickedBoostActivatedFarmer,
        ButtonClickedBoostActivatedCollector,
        ButtonClickedBoostActivatedShipping,
        ButtonClickedActivateAll,
        ButtonClickedSpin,
        ButtonClickedFiveStraws,
        ButtonClickedNoStraws,

        // Views opened
        UIOpenFarmUpgrade,
        UIOpenCollectorUpgrade,
        UIOpenShippingUpgrade,
        UIOpenFarmManager,
        UIOpenCollectionManager,
        UIOpenShippingManager,
        UIOpenFarmOverview,
        UIOpenInventory,
        UIOpenMarket,
        UIOpenMap,
        UIOpenPrestige,
        UIOpenPrestigeList,
        UIOpenSettings,
        UIOpenRateApp,
        UIOpenNotEnoughCoins,
        UIOpenNotEnoughGems,
        /// <summary>
        /// Open and Opened forms both appear, as in UIOpenMap and UIOpenedSpin. Each name goes out
        /// exactly as written.
        /// </summary>
        UIOpenedSpin,
        UIOpenedLimitedOffer,

        // Views closed
        UICloseFarmUpgrade,
        UICloseCollectorUpgrade,
        UICloseShippingUpgrade,
        UIClosedFarmManager,
        UIClosedCollectionManager,
        UIClosedShippingManager,
        UIClosedFarmOverview,
        UIClosedInventory,
        UIClosedMarket,
        UIClosedMap,
        UIClosedPrestige,
        UIClosedPrestigeList,
        UIClosedSettings,
        UIClosedSpin,
        UIClosedLimitedOffer
    }
}
