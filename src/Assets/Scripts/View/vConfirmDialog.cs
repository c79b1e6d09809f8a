/*
 * Builds and tears down the purchase confirmation view. Open creates the view in the gameplay
 * state, animates it in and fills it. Close animates it out and destroys it once the animation
 * ends. The item type and bundle ID are stored on the view's component for its own use.
 */
using UnityEngine;

public class vConfirmDialog
{
    private GameObject confirmDialogObject;
    private rConfirmDialog confirmDialogRefference;

    public void Open(double amount, double price, MarketItemType itemType, string bundleID)
    {
        // Closing from the view stack goes through the cConfirmDialog controller's Close rather
        // than through this class.
        confirmDialogObject = Singleton<cViewStack>.Instance.CreateView("ConfirmPurchase", GameState.GamePlay, Singleton<cConfirmDialog>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, true);
        confirmDialogRefference = confirmDialogObject.GetComponent<rConfirmDialog>();
        Singleton<cAnimation>.Instance.PlayPunchAnimation(confirmDialogRefference.confirmDialogUITransform, 0.15f);
        PopulateMarketItems(amount, price, itemType, bundleID);
    }

    public void Close()
    {
        // Open must have run, and DestoryUIObjects must not have run since, because
        // DestoryUIObjects clears the reference used here.
        Singleton<cAnimation>.Instance.PlayPunchAnimation(confirmDialogRefference.confirmDialogUITransform, 0.1f, DestoryUIObjects);
    }

    public void DestoryUIObjects()
    {
        GameObject.Destroy(confirmDialogObject);
        confirmDialogRefference = null;
    }

    public void PopulateMarketItems(double amount, double price, MarketItemType itemType, string bundleID)
    {
        confirmDialogRefference.amountTxt.text = Singleton<cUtils>.Instance.GetUICurrency(amount);
        // N0 rounds to a whole number with group separators, so 1234.56 becomes 1,235 in an
        // English culture.
        confirmDialogRefference.priceTxt.text = price.ToString("N0");
        confirmDialogRefference.marketItemType = itemType;
        confirmDialogRefference.bundleID = bundleID;
    }
}
