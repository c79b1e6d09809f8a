/*
 * Decides whether opening prestige shows a list view or goes straight into one prestige farm, and
 * sends analytics for the choice. Open first checks how many Crops regions the player has
 * unlocked; with at most one, the Corn farm opens directly and no list view is made. Otherwise a
 * new list view is built and shown, and a UI-opened event goes to the PMS server. The view field
 * is what Close and RePopulateCropItems act on, so both do nothing before a list has been shown.
 */
using UnityEngine;

public class cPrestige : Singleton<cPrestige>
{
    #region VARIABLES
    private vPrestige prestigeView;
    #endregion

    #region FUNCTIONS
    public void Open()
    {
        // The analytics events below run on both paths, so a direct farm open is still reported as
        // a prestige open.
        if (!ShowFirstPrestigeFarm())
        {
            // A new view object is created on every Open rather than reused.
            prestigeView = new vPrestige();
            prestigeView.Open();
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenPrestigeList, string.Empty);
        }
        Singleton<cAnalytics>.Instance.SendEvent("PrestigeOpen");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("PrestigeOpen");

    }


    public void Close()
    {
        // Guards the case where Open took the direct farm path and no list view was ever made.
        if(prestigeView != null)
        {
            prestigeView.Close();
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIClosedPrestigeList, string.Empty);
        }       
    }

    /// <summary>
    /// Returns true after opening the Corn farm when the player has unlocked zero or one Crops
    /// region; for example, a count of 1 opens Corn and skips the list, while a count of 2 returns
    /// false.
    /// </summary>
    private bool ShowFirstPrestigeFarm()
    {
        int regionCount = Singleton<cPlayer>.Instance.GetUnlockRegionCount(ContinentID.Crops);
        if(regionCount > 1)
        {
            return false;
        }
        ContinentID continentID = ContinentID.Crops;
        RegionID regionID = RegionID.Corn;
        mRegion region = Singleton<cPlayer>.Instance.GetRegion(continentID, regionID);
        Singleton<cPrestigeFarm>.Instance.Open(continentID, regionID, region.RegionPrestigeIndex);
        return true;
    }

    public void RePopulateCropItems()
    {
        // Does nothing if no list view has been created yet.
        prestigeView?.PopulatePrestigeUI();
    }
    #endregion


    #region BUTTON_CLICK_EVENTS
    public void CloseButtonPressed()
    {
        Close();
    }

    /// <summary>
    /// Looks up the chosen region to pass its current prestige index into the farm screen.
    /// </summary>
    public void PrestigeButtonPressed(ContinentID continentID, RegionID regionID)
    {
        mRegion region = Singleton<cPlayer>.Instance.GetRegion(continentID, regionID);
        Singleton<cPrestigeFarm>.Instance.Open(continentID, regionID, region.RegionPrestigeIndex);
    }



    #endregion


}
