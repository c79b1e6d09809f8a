/*
 * Controls the upgrade panel for farms, tractors and minivans. It creates one vUpgrade on first
 * use and reuses it, remembers which manager type and farm patch are open, forwards clicks and
 * multiplier changes to the view, and mirrors the chosen multiplier into cGameplay. Opening and
 * closing send analytics events whose label joins the current region ID with the level; region 3
 * at tractor level 12 gives "3 Lvl-12".
 */
using ProductManagementSDK;

public class cUpgrade : Singleton<cUpgrade>
{
    public vUpgrade upgradeView;

    /// <summary>
    /// Set by both Open overloads; Close, SetUpgradeMultiplier and RePopulateUpgrade all act on it.
    /// </summary>
    private ManagerType _managerType;

    /// <summary>
    /// Set only by the farm overload of Open; the other overload leaves the previous value in
    /// place, and Close reads it only for Farmer.
    /// </summary>
    private vFarmPatch _farmPatch;

    public void Open(ManagerType type, SelectedUpgrade selectedUpgrade)
    {
        if (upgradeView == null)
        {
            upgradeView = new vUpgrade ();
        }
    
        _managerType = type;

        upgradeView.Open (type, selectedUpgrade);

        // Only Tractor and MiniVan send an open event here; farms go through the other overload.
        if (_managerType == ManagerType.Tractor)
        {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenCollectorUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " Lvl-" + Singleton<cPlayer>.Instance.GetTractorLevel(), 0, 0, string.Empty);
        }
        else if (_managerType == ManagerType.MiniVan)
        {
            PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenShippingUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " Lvl-" + Singleton<cPlayer>.Instance.GetMiniVanLevel(), 0, 0, string.Empty);
        }
    }

    public void Open (ManagerType type, vFarmPatch farmPatch, SelectedUpgrade selectedUpgrade)
    {
        if (upgradeView == null)
        {
            upgradeView = new vUpgrade ();
        }

        _managerType = type;

        _farmPatch = farmPatch;

        upgradeView.Open (type, farmPatch, selectedUpgrade);

        // The farm label adds the farm number, so region 3, farm 2, level 12 gives "3-2 Lvl-12".
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenFarmUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + "-" + _farmPatch.playerFarmModel.FarmNumber + " Lvl-" + _farmPatch.playerFarmModel.Level, 0, 0, string.Empty);
	}

    public void Close()
    {
        // Does nothing before the first Open, since the view is created only there.
        if (upgradeView != null)
        {
            if (_managerType == ManagerType.Farmer)
            {
                PMSServerController.SharedInstance().SendEvent(PMSEventName.UICloseFarmUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + "-" + _farmPatch.playerFarmModel.FarmNumber + " Lvl-" + _farmPatch.playerFarmModel.Level, 0, 0, string.Empty);
            }
            else if (_managerType == ManagerType.Tractor)
            {
                PMSServerController.SharedInstance().SendEvent(PMSEventName.UICloseCollectorUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " Lvl-" + Singleton<cPlayer>.Instance.GetTractorLevel(), 0, 0, string.Empty);
            }
            else if (_managerType == ManagerType.MiniVan)
            {
                PMSServerController.SharedInstance().SendEvent(PMSEventName.UICloseShippingUpgrade, Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " Lvl-" + Singleton<cPlayer>.Instance.GetMiniVanLevel(), 0, 0, string.Empty);
            }

            upgradeView.Close ();
        }
    }

    public void UpgradeBtnClicked()
    {
        if (upgradeView != null)
        {
            upgradeView.UpgradeBtnClicked ();
        }
    }

    public void SetUpgradeMultiplier (SelectedUpgrade selectedUpgrade)
    {
        if (upgradeView == null)
        {
            return;
        }

        upgradeView.currentSelectedUpgrade = selectedUpgrade;

        // The view's selection is updated before ResetView so the redraw uses the new multiplier.
        upgradeView.ResetView ();

        SetGameplayUpgradeMultiplier (_managerType, selectedUpgrade);
    }

    private void SetGameplayUpgradeMultiplier(ManagerType type, SelectedUpgrade selectedUpgrade)
    {
        // Manager types other than these three leave cGameplay's selections unchanged.
        switch (type)
        {
            case ManagerType.Farmer:
                Singleton<cGameplay>.Instance.FarmSelectionUpgrade = selectedUpgrade;
                break;
            case ManagerType.Tractor:
                Singleton<cGameplay>.Instance.TractorSelectionUpgrade = selectedUpgrade;
                break;
            case ManagerType.MiniVan:
                Singleton<cGameplay>.Instance.MinivanSelectionUpgrade = selectedUpgrade;
                break;
        }
    }

    /// <summary>
    /// Called from rUpgrade when the player's coins change; redraws with the stored manager type
    /// and farm patch.
    /// </summary>
    public void RePopulateUpgrade()
    {
        if (upgradeView != null)
        {
            upgradeView.PopulateUpgrade(_managerType, _farmPatch);
        }
    }
}
