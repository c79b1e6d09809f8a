using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PlayFab;
using ProductManagementSDK;
using UnityEngine;

/// <summary>
/// In-app purchase data: prices of the products, validation of the store receipts and the goods they give.
/// A receipt stays in cMasterPrefs' pending purchases from payment until the server has answered.
/// </summary>
public class cInappHelper : Singleton<cInappHelper>
{
    public const string kCurrencyCode = "USD";

    /// <summary>
    /// Takes back the receipts still pending from an earlier run and validates them once logged in
    /// </summary>
    public void LoadInAppData()
    {
        // Loads the saved pending receipts into memory; the add and remove calls below work on
        // this list.
        cMasterPrefs.Instance.PendingPurchase = cMasterPrefs.Instance.GetPendingPurchase();

        if (cMasterPrefs.Instance.PendingPurchase.Count > 0)
        {
            StartCoroutine(ValidatePendingPurchases());
        }
    }

    private IEnumerator ValidatePendingPurchases()
    {
        // Validation needs a login; a receipt sent without one would just stay pending.
        yield return new WaitUntil(PlayFabClientAPI.IsClientLoggedIn);

        // Iterates over a copy, because answers remove receipts from the pending list.
        List<mStoreRecipt> pendingPurchases = new List<mStoreRecipt>(cMasterPrefs.Instance.PendingPurchase);
        foreach (mStoreRecipt storeRecipt in pendingPurchases)
        {
            cPlayfabServer.Instance.ValidateIAP(storeRecipt);
        }
    }

    /// <summary>
    /// The store took the payment: keep the receipt pending and have it validated
    /// </summary>
    public void ValidatePurchase(mStoreRecipt storeRecipt)
    {
        // Stored before validation, so a receipt that gets no answer is tried again on the next
        // run.
        cMasterPrefs.Instance.AddPendingPurchase(storeRecipt);
        cPlayfabServer.Instance.ValidateIAP(storeRecipt);
    }

    /// <summary>
    /// The server accepted the receipt: give what was bought
    /// </summary>
    public void PurchaseSuccess(mStoreRecipt storeRecipt)
    {
        // Removed before the goods are given, so a later revalidation cannot give them a second
        // time.
        cMasterPrefs.Instance.RemovePendingPurchase(storeRecipt);

        GivePurchasedItem(storeRecipt.ProductID);

        // The price is reported in dollars, e.g. 499 cents as 4.99.
        PMSServerController.SharedInstance().SendPurchaseEvent(PMSEventName.iAPPurchased, string.Empty, storeRecipt.ProductID, string.Empty, storeRecipt.PurchasePrice / 100f);
    }

    /// <summary>
    /// The receipt was refused (nothing is given), or could not be sent (not logged in: it stays pending for the next run)
    /// </summary>
    public void PurchaseFailed(mStoreRecipt storeRecipt, string error)
    {
        Debug.Log("Purchase of " + storeRecipt.ProductID + " not validated : " + error);

        // The refusal counts as final only while logged in; otherwise the receipt stays for the
        // next run.
        if (PlayFabClientAPI.IsClientLoggedIn())
        {
            cMasterPrefs.Instance.RemovePendingPurchase(storeRecipt);
        }

        cCommonDialog.Instance.ShowFloater("Purchase Failed!");
    }

    private void GivePurchasedItem(string bundleID)
    {
        // Market items are looked up first; a bundle ID matching both a market item and a starter
        // pack gives only the market item.
        mMarketItem marketItem = FindMarketItem(bundleID);
        if (marketItem != null)
        {
            cHUD.Instance.AnimateReward(marketItem.Amount, RewardType.SuperCash);
            cMasterPrefs.Instance.GemsPurchaseCount++;
            cGameAnalytics.Instance.SendGemsResourceSourceEvent(marketItem.Amount, "IAP", bundleID);
            return;
        }

        mStarterPack starterPack = FindStarterPack(bundleID);
        if (starterPack != null)
        {
            cHUD.Instance.AnimateReward(starterPack.SuperCashAmount, RewardType.SuperCash);
            cHUD.Instance.AnimateReward(starterPack.CoinAmount, RewardType.Cash);

            for (int i = 0; i < starterPack.X10MutliplierCount; i++)
            {
                cPremiumBoosts.Instance.RewardFreeBoost(10);
            }

            for (int i = 0; i < starterPack.X2MutliplierCount; i++)
            {
                cPremiumBoosts.Instance.RewardFreeBoost(2);
            }

            cMasterPrefs.Instance.GemsPurchaseCount++;
            cMasterPrefs.Instance.CoinsPurchaseCount++;
            cGameAnalytics.Instance.SendGemsResourceSourceEvent((float)starterPack.SuperCashAmount, "IAP", bundleID);

            // Once bought, the starter pack is never offered again.
            cMasterPrefs.Instance.SaveStarterPackCompleted(true);
            cHUD.Instance.ShowStarterPack();
        }
    }

    /// <summary>
    /// Price text of a product: the store's own (localised) text when it has one, else the economy's price
    /// </summary>
    public string GetLocalisedItemPrice(string bundleID)
    {
        string storePrice = Store.GetLocalizedPrice(bundleID);
        if (!string.IsNullOrEmpty(storePrice))
        {
            return storePrice;
        }

        mMarketItem marketItem = FindMarketItem(bundleID);
        if (marketItem != null)
        {
            // Formatted with the invariant culture, so a price reads "4.99", never "4,99".
            return "$" + marketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
        }

        mStarterPack starterPack = FindStarterPack(bundleID);
        if (starterPack != null)
        {
            return starterPack.Price;
        }

        return string.Empty;
    }

    /// <summary>
    /// Economy price of a product in cents (what the receipt validation reports as paid)
    /// </summary>
    public uint GetItemPriceInCents(string bundleID)
    {
        double price = 0;

        mMarketItem marketItem = FindMarketItem(bundleID);
        if (marketItem != null)
        {
            price = marketItem.Price;
        }
        else
        {
            mStarterPack starterPack = FindStarterPack(bundleID);
            if (starterPack != null)
            {
                // Starter pack prices are text such as "$4.99"; text that does not parse leaves
                // the price at 0.
                double.TryParse(starterPack.Price.TrimStart('$'), NumberStyles.Float, CultureInfo.InvariantCulture, out price);
            }
        }

        // Rounded because 4.99 * 100 comes out slightly below 499 as a double and would truncate
        // to 498. An unknown product gives 0.
        return (uint)Math.Round(price * 100d);
    }

    private mMarketItem FindMarketItem(string bundleID)
    {
        // Find gives null when no item has this bundle name.
        return cEconomyReader.Instance.MarketItemsList.Find(x => x.BundleName == bundleID);
    }

    private mStarterPack FindStarterPack(string bundleID)
    {
        return cEconomyReader.Instance.StarterPacksList.Find(x => x.BundleID == bundleID);
    }
}
