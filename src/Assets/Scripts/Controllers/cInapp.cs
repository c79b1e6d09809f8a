using ProductManagementSDK;

/// <summary>
/// Buys an in-app product through the store. What the store answers is only a receipt: the goods are given
/// by cInappHelper once the receipt has passed the server validation (cPlayfabServer.ValidateIAP).
/// </summary>
public class cInapp : Singleton<cInapp>
{
    public void Purchase(string bundleID)
    {
        // The click is reported before the store opens, whatever the outcome.
        PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPClicked, string.Empty, bundleID);

        Store.Purchase(bundleID,
            delegate (string receipt, string signature)
            {
                // Nothing is given here; the receipt goes to server validation first.
                StorePurchasePaid(bundleID, receipt, signature);
            },
            delegate (string error)
            {
                StorePurchaseFailed(bundleID, error);
            });
    }

    private void StorePurchasePaid(string bundleID, string receipt, string signature)
    {
        mStoreRecipt storeRecipt = new mStoreRecipt();
        storeRecipt.ProductID = bundleID;
        storeRecipt.Receipt = receipt;
        storeRecipt.Signature = signature;
        storeRecipt.CurrencyCode = cInappHelper.kCurrencyCode;
        // The price comes from the economy data in cents, not from what the store charged.
        storeRecipt.PurchasePrice = cInappHelper.Instance.GetItemPriceInCents(bundleID);

        cInappHelper.Instance.ValidatePurchase(storeRecipt);
    }

    private void StorePurchaseFailed(string bundleID, string error)
    {
        UnityEngine.Debug.Log("Purchase of " + bundleID + " failed : " + error);
        PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPCancelled, error, bundleID);
        cCommonDialog.Instance.ShowFloater("Purchase Failed!");
    }
}
