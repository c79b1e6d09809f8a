/// <summary>
/// Opens and closes the market dialog and routes its purchases. Open builds a fresh vMarket each
/// time and shows its tutorial while the Market HUD button is still locked. Close tears the view
/// down, then either points the HUD tutorial arrow at that button or, once it is unlocked, asks the
/// HUD to check the inventory view. Item clicks pass the bundle ID straight to cInapp.
/// </summary>
public class cMarket : Singleton<cMarket> {

    private vMarket _marketView;

    public void Open(int type = -1)
    {
        _marketView = new vMarket();
        _marketView.Open(type);

        if (!cMasterPrefs.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
        {
            _marketView.ShowTutorial();
        }

        cAnalytics.Instance.SendEvent("MarketOpen");
        cGameAnalytics.Instance.SendDesignEvent("MarketOpen");
    }

    public void Close()
    {
        // Returns early when no view is open, so a repeated Close does nothing.
        if (_marketView == null)
        {
            return;
        }

        _marketView.Close();
        _marketView = null;

        if (!cMasterPrefs.Instance.IsHudViewunLocked(HudUnlockButtonType.Market))
        {
            cHUD.Instance.ShowHUDTutorialArrow(HudUnlockButtonType.Market);
        }
        else
        {
            cHUD.Instance.CheckForInventoryView();
        }
    }

    public void CloseButtonClicked()
    {
        Close();
    }

    public void MarketItemButtonClicked(string bundleID)
    {
        PurchaseMarketItem(bundleID);
    }

    public void PurchaseMarketItem(string bundleID)
    {
        cInapp.Instance.Purchase(bundleID);
    }

    private void AdjustForIPhoneX()
    {
        _marketView.AdjustForIPhoneX();
    }
}
