/*
 * Singleton controller for the prestige-farm dialog. It opens and closes a vPrestigeFarm view and
 * sends an analytics event for each. PrestigeButtonPressed tries the upgrade through
 * UpgradePrestige. On success that writes a new region record, grants super cash, deducts
 * continent coins and reloads the gameplay scene; on failure the not-enough-coins prompt is shown.
 */
using UnityEngine;

public class cPrestigeFarm : Singleton<cPrestigeFarm>
{
    private vPrestigeFarm prestigeFarmView;

    public void Open(ContinentID continentID, RegionID regionID, int prestigeIndex)
    {
        // A fresh view is created on every Open, and Close acts on the most recent one.
        prestigeFarmView = new vPrestigeFarm();
        prestigeFarmView.Open(continentID, regionID, prestigeIndex);

        // Product Management SDK Event
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenPrestige, string.Empty, 0, 0, string.Empty);
    }

    public void Close()
    {
        prestigeFarmView.Close();

        // Product Management SDK Event
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIClosedPrestige, string.Empty, 0, 0, string.Empty);
    }

    public void PrestigeButtonPressed(ContinentID continentID, RegionID regionID, int index)
    {
        bool prestigeUnlocked = UpgradePrestige(continentID,regionID, index);
        if (prestigeUnlocked)
        {
            // The crop list is refreshed before closing so it shows the new prestige level.
            Singleton<cPrestige>.Instance.RePopulateCropItems();
            Close();
        }
        else
        {         
            Singleton<cGameplay>.Instance.ShowNoEnoughCoins();
        }
    }

    /// <summary>
    /// index is the region's current prestige level, and the next entry (index + 1) must exist and
    /// be affordable with that continent's coins. Example: with three entries, index 1 checks entry
    /// 2's cost, while index 2 fails the Count check and returns false.
    /// </summary>
    public bool UpgradePrestige(ContinentID continentID, RegionID regionID, int index)
    {
        mRegionUnlockInfo regionUnlockInformation = Singleton<cPlayer>.Instance.GetRegionUnlockInfo(continentID, regionID);
        mRegion region = Singleton<cPlayer>.Instance.GetRegion(continentID, regionID);
        
        if (regionUnlockInformation.RegionPrestigeList.Count > index+1 && Singleton<cPlayer>.Instance.GetTotalCoins(continentID) >= regionUnlockInformation.RegionPrestigeList[index+1].UnlockCost)
        {
            // The new record copies only the name. It sets the next prestige index and that
            // level's multiplier, and all other fields keep their defaults.
            mRegion regionValue = new mRegion();
            regionValue.RegionName = region.RegionName;
            regionValue.RegionPrestigeIndex = index + 1;
            regionValue.RegionMultiplier = regionUnlockInformation.RegionPrestigeList[index + 1].RegionMultiplier;
            Singleton<cPlayer>.Instance.UpdateRegion(continentID,regionID,regionValue);

            Singleton<cPlayer>.Instance.AddSuperCash(kGame.kPrestigeSuperCashReward);
            // The cost deducted is the same entry's cost that was checked against coins above.
            Singleton<cPlayer>.Instance.SubtractCoins(continentID, regionUnlockInformation.RegionPrestigeList[index+1].UnlockCost);

            LoadCurrentContinent(continentID, regionID);
            return true;
        }

        return false;
    }

    void LoadCurrentContinent(ContinentID continentsID, RegionID regionID)
    {
        Debug.Log("Load Current continent");
        // The selected IDs are stored before the scene load so they are set when the new scene
        // starts. Coroutines started on this component are stopped first.
        Singleton<cPlayer>.Instance.CurrentSelectedRegionID = regionID;
        Singleton<cPlayer>.Instance.CurrentSelectedContinentID = continentsID;
        this.StopAllCoroutines();
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlayScene");
    }
       
}
