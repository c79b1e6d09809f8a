/*
 * Runs the world map screen. Open creates a vMap view and hides the HUD and the notifications
 * panel. The public handlers take region, continent, zoom and shop input. Unlocking a region or
 * continent spends coins through cPlayer and adds the new region. Both unlocking and entering a
 * region end in LoadCurrentContinent. If the choice is the region already selected, it only closes
 * the map. Otherwise it stores the new choice and reloads GamePlayScene. Handlers that use mapView
 * need Open to have run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class cMap : Singleton<cMap>
{
    #region VARIABLES
    /// <summary>
    /// Created in Open and set back to null in Close.
    /// </summary>
    private vMap mapView;
    #endregion

    #region FUNCTIONS
    public void Open()
    {
        mapView = new vMap();
        mapView.Open();
        Singleton<cHUD>.Instance.HideHud();
        Singleton<cNotifications>.Instance.HideNotificationsPanel();
        if (Singleton<cUtils>.Instance.IsNotchDevice())
        {
            AdjustForIPhoneX();
        }
        Singleton<cAnalytics>.Instance.SendEvent("MapOpen");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("MapOpen");
    }

    /// <summary>
    /// After the first call the view is already null, so a repeat call only shows the HUD again.
    /// </summary>
    public void Close()
    {
        if (mapView != null)
        {
            mapView.Close();
            mapView = null;
        }
        Singleton<cHUD>.Instance.ShowHud();
    }

    public void BackButtonClicked()
    {
        LoadCurrentContinent();
    }

    public void RegionButtonClicked(ContinentID continentsID, RegionID regionID)
    {
        mapView.RegionButtonClicked(continentsID, regionID);
        if (continentsID == ContinentID.Crops && regionID == RegionID.Tomatto)
        {
            Singleton<cAnalytics>.Instance.SendEvent("TomatoFarmClick");
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("TomatoFarmClick");
        }
    }

    /// <summary>
    /// The price is prestige entry 0's UnlockCost, floored, and it is paid from this continent's
    /// own coins. For example, a cost of 1500.7 requires and takes 1500. On success the region is
    /// added at prestige index 0 with that entry's multiplier, and the scene reloads on it.
    /// Otherwise a not-enough-coins dialog opens, with a button to the coin shop.
    /// </summary>
    public void UnlockRegionButtonClicked(ContinentID continentsID, RegionID regionID)
    {
        mRegionUnlockInfo regionUnlockInfo = Singleton<cPlayer>.Instance.GetRegionUnlockInfo(continentsID, regionID);

        double regionCost = regionUnlockInfo.RegionPrestigeList[0].UnlockCost;
        regionCost = System.Math.Floor(regionCost);
        if(Singleton<cPlayer>.Instance.GetTotalCoins(continentsID) >= regionCost)
        {

            Singleton<cPlayer>.Instance.SubtractCoins(continentsID, regionCost);

            mRegion region = new mRegion();
            region.RegionName = regionUnlockInfo.RegionName;
            region.RegionMultiplier = regionUnlockInfo.RegionPrestigeList[0].RegionMultiplier;
            region.RegionPrestigeIndex = 0;

            Singleton<cPlayer>.Instance.AddRegion(continentsID, region);

            if (continentsID == ContinentID.Crops && regionID == RegionID.Tomatto)
            {
                Singleton<cAnalytics>.Instance.SendEvent("TomatoFarmUnlock");
                Singleton<cGameAnalytics>.Instance.SendDesignEvent("TomatoFarmUnlock");
            }
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.CropUnlocked);
            LoadCurrentContinent(continentsID, regionID);
        }
        else
        {
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenNotEnoughCoins, string.Empty);
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Coins", "You don't have enough coins for that.", null, "Go To Shop", null, GotoCoinShopButtonClicked);
        }
        
    }

    public void EnterRegionButtonClicked(ContinentID continentsID, RegionID regionID)
    {
        bool regionUnlocked = Singleton<cPlayer>.Instance.CheckRegionUnlocked(continentsID,regionID);

        // A locked region is ignored, and the player gets no message.
        if (regionUnlocked)
        {
            LoadCurrentContinent(continentsID, regionID);
        }
    }

    public double GetOfflineGeneration(ContinentID continentsID, RegionID regionID)
    {
        return Singleton<cGame>.Instance.GetOfflineGeneration(continentsID, regionID);
    }

    public void GotoCoinShopButtonClicked()
    {
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

    /// <summary>
    /// Passed straight to the view. This needs Open to have run.
    /// </summary>
    public void MapZoomChanged(float zoom)
    {
        mapView.MapZoomChanged(zoom);
    }

    public void PrestigeButtonClicked()
    {
        Singleton<cPrestige>.Instance.Open();
    }

    public void CollectButtonClicked()
    {
    }

    public void IslandButtonClicked(IslandID islandID)
    {
        // Every island gets the same floater. islandID is not read.
        Singleton<cCommonDialog>.Instance.ShowFloater("Coming Soon!");
    }
    #endregion

    #region NETWORK_FUNCTIONS

    private void LoadCurrentContinent()
    {
        LoadCurrentContinent(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }

    /// <summary>
    /// Choosing the region already in play only closes the map and shows the notifications panel
    /// again. Any other choice updates cPlayer's selection and then reloads the scene.
    /// </summary>
    private void LoadCurrentContinent(ContinentID continentsID, RegionID regionID)
    {
        if(Singleton<cPlayer>.Instance.CurrentSelectedRegionID == regionID && Singleton<cPlayer>.Instance.CurrentSelectedContinentID == continentsID)
        {
            Singleton<cNotifications>.Instance.ShowNotificationsPanel();
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIClosedMap, string.Empty);
            Close();
            return;
        }
        Singleton<cPlayer>.Instance.CurrentSelectedRegionID = regionID;
        Singleton<cPlayer>.Instance.CurrentSelectedContinentID = continentsID;
        RestartGame();
    }

    private void RestartGame()
    {
        // StopAllCoroutines stops only coroutines started on this component. It runs before the
        // scene is replaced.
        StopAllCoroutines();
        SceneManager.LoadScene("GamePlayScene");
    }
    #endregion

    #region SERVER_CALLBACK_FUNCTIONS
    /// <summary>
    /// Pays UnlockCost from the coins of the continent named by UnlockCoinContinentID. The unlocked
    /// continent is then added with 10 starting coins, and its Corn region is added with prestige
    /// entry 0's multiplier. Both dictionary lookups run before the coin check, so a missing
    /// continent or Corn entry throws even when the player cannot afford the unlock.
    /// </summary>
    public void ContinentUnlockButtonPressed(ContinentID continentID)
    {
        mContinentUnlockInfo continentUnlockInfo = Singleton<cEconomyReader>.Instance.ContinentsUnlockInfoDictionary[continentID.ToString()];
        double totalCoins = Singleton<cPlayer>.Instance.GetTotalCoins(continentUnlockInfo.UnlockCoinContinentID);

        string regionDictionaryKey = continentID + "-" + RegionID.Corn;
        string cornRegionName = Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary[regionDictionaryKey].RegionName;

        if (totalCoins >= continentUnlockInfo.UnlockCost)
        {
            Singleton<cPlayer>.Instance.SubtractCoins(continentUnlockInfo.UnlockCoinContinentID, continentUnlockInfo.UnlockCost);
            mContinent continent = new mContinent();
            continent.ContinentName = continentUnlockInfo.ContinentName;
            continent.Coins = 10.0d;
            Singleton<cPlayer>.Instance.AddContinent(continent);

            //need to unlock the corn region unlock info
            mRegion region = new mRegion();
            region.RegionName = cornRegionName;
            region.RegionMultiplier = Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary[regionDictionaryKey].RegionPrestigeList[0].RegionMultiplier;
            Singleton<cPlayer>.Instance.AddRegion(continentUnlockInfo.ContinentID, region);

            LoadCurrentContinent(continentID, RegionID.Corn);
        }
        else
        {
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenNotEnoughCoins, string.Empty);
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Coins", "You don't have enough coins for that.", null, "Go To Shop", null, GotoCoinShopButtonClicked);
        }
    }

    #endregion

    /// <summary>
    /// Passed to the view. This needs Open to have run.
    /// </summary>
    public void StartTomatoUnlockTutorial()
    {
        mapView.StartTomatoUnlockTutorial();
    }

    /// <summary>
    /// Called from Open on notch devices, after the view is created.
    /// </summary>
    private void AdjustForIPhoneX()
    {
        mapView.AdjustForIPhoneX();
    }

}
