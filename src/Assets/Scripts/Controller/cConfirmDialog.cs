/*
 * Keeps the open confirm dialog view and the item type it was opened for. Open must run before
 * BuyButtonClicked, which acts only for coin items: it calls cCoinMarket.BuyCoinMarketItem and
 * then closes the dialog.
 */
using UnityEngine;

public class cConfirmDialog : Singleton<cConfirmDialog>
{
    private MarketItemType _marketItemType;
    private vConfirmDialog _confirmDialogView;

    public void Open(double amount, double price, MarketItemType itemType, string bundleID)
    {
        _marketItemType = itemType;
        _confirmDialogView = new vConfirmDialog();
        _confirmDialogView.Open(amount, price, itemType, bundleID);
    }

    public void Close()
    {
        // Lets Close be called before any Open without failing.
        if (_confirmDialogView == null)
        {
            return;
        }

        _confirmDialogView.Close();
    }

    public void CloseButtonClicked()
    {
        Close();
    }

    public void BuyButtonClicked(string bundleID)
    {
        if (_marketItemType == MarketItemType.Coin)
        {
            Singleton<cCoinMarket>.Instance.BuyCoinMarketItem(bundleID);
            Close();
        }
    }
}
