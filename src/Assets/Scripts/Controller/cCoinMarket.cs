/*
 * Runs the coin market. Open loads the coin items from cEconomyReader and shows vCoinMarket. A
 * coin item click checks the player's SuperCash against the price, then opens either
 * cConfirmDialog or a not-enough-gems dialog. On confirm, cConfirmDialog calls BuyCoinMarketItem
 * back to grant the coins and charge the price. The item list is read only in Open, so Open must
 * run before any lookup by bundle name.
 */
using System.Collections.Generic;
using UnityEngine;

public class cCoinMarket : Singleton<cCoinMarket>
{
	private vCoinMarket _marketView;
	private List<mMarketItem> _coinMarketItems;

	public void Open()
	{
		_coinMarketItems = Singleton<cEconomyReader>.Instance.CoinMarketItemsList;
		_marketView = new vCoinMarket ();
		_marketView.Open ();
	}

	public void Close()
	{
		_marketView.Close ();
		_marketView = null;
	}

	public void CloseButtonClicked()
	{
		Close ();
	}

	public void CoinItemButtonClicked(string bundleID)
	{
		mMarketItem marketItem = GetCoinMarketItem (bundleID);

		// The balance is checked only here, before the confirm dialog opens; BuyCoinMarketItem
		// charges the price without checking again.
		if (marketItem.Price <= Singleton<cPlayer>.Instance.SuperCash)
		{
			Debug.Log (marketItem.Price);
			double baseIdleCash = Singleton<cPlayer>.Instance.GetMaximumIdleCashInContinent ();
			// The reward scales with the continent's maximum idle cash: 1000 idle cash times an
			// Amount of 5 gives 5000 coins, and BuyCoinMarketItem recomputes it the same way.
			double totalCoinsToReward = baseIdleCash * marketItem.Amount;
            Singleton<cConfirmDialog>.Instance.Open(totalCoinsToReward, marketItem.Price, MarketItemType.Coin, marketItem.BundleName);
		} 
		else 
		{
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenNotEnoughGems, string.Empty, 0, 0, string.Empty);
            // The dialog's confirm action is GotoShopButtonClicked, which opens the cash store and
            // closes this market.
            Singleton<cCommonDialog>.Instance.ShowCommonDialog ("Not Enough Gems", "You don't have enough Gems for that.", null, "Go To Shop", null, GotoShopButtonClicked);
		}
	}

	public void GotoShopButtonClicked()
	{
		Singleton<cHUD>.Instance.CashStoreBtnClicked ();
		Close ();
	}

	public void BuyCoinMarketItem(string bundleID)
	{
		mMarketItem marketItem = GetCoinMarketItem (bundleID);
		double baseIdleCash = Singleton<cPlayer>.Instance.GetMaximumIdleCashInContinent ();
		double totalCoinsToReward = baseIdleCash * marketItem.Amount;
		Singleton<cHUD>.Instance.AnimateReward (totalCoinsToReward, RewardType.Cash);
		Singleton<cPlayer>.Instance.SubtractSuperCash (marketItem.Price);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);
    }

	public void BoostItemButtonClicked(string bundleID)
	{
		Debug.Log(bundleID);
	}

	public mMarketItem GetCoinMarketItem(string bundleID)
	{
		Debug.Log(bundleID);
		// When no bundle name matches, this freshly constructed item is returned instead of null.
		mMarketItem marketItem = new mMarketItem ();
		for (var i = 0; i < _coinMarketItems.Count; i++) 
		{
			if (_coinMarketItems [i].BundleName.Equals (bundleID)) 
			{
				marketItem = _coinMarketItems [i];
				break;
			}
		}
		return marketItem;
	}

}
