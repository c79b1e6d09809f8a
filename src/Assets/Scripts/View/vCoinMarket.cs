/*
 * Builds and tears down the coin market screen. Open creates the view through cViewStack, plays
 * its open sound and punch animation, and writes each item's reward, price and bundle name into
 * its cell. Close plays a shorter punch animation and destroys the view in the animation's
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class vCoinMarket
{
	private GameObject marketObject;
	private rCoinMarket coinMarketRefereces; 
	private List<mMarketItem> marketItemsList;

	public void Open()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.MenuOpen);
		marketObject = Singleton<cViewStack>.Instance.CreateView ("CoinsMarket", GameState.GamePlay, null, ViewScreenType.Dialog, Layer.Medium, true);
		coinMarketRefereces = marketObject.GetComponent<rCoinMarket>();
		Singleton<cAnimation>.Instance.PlayPunchAnimation(coinMarketRefereces.coinsMarketUITransform, 0.15f);
		marketItemsList = Singleton<cEconomyReader>.Instance.CoinMarketItemsList;
		PopulateMarketItems ();
	}

	public void Close()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.MenuClose);
		Singleton<cAnimation>.Instance.PlayPunchAnimation (coinMarketRefereces.coinsMarketUITransform, 0.1f, DestoryUIObjects);
	}

	public void DestoryUIObjects()
	{
		GameObject.Destroy(marketObject);
		coinMarketRefereces = null;
	}

	public void PopulateMarketItems()
	{
		// Cells and market items are paired by index, so the item list needs at least as many
		// entries as there are cells.
		for (var i = 0; i < coinMarketRefereces.coinMarketItems.Length; i++) 
		{
			double baseIdleCash = Singleton<cPlayer>.Instance.GetMaximumIdleCashInContinent();
			double totalCoinsToReward = baseIdleCash * marketItemsList [i].Amount;
			coinMarketRefereces.coinMarketItems [i].cashAmountTxt.text = Singleton<cUtils>.Instance.GetUICurrency (totalCoinsToReward);
			// The cast truncates the price for display, so a price of 9.9 shows as 9.
			int itemPrice = (int)marketItemsList [i].Price;
			coinMarketRefereces.coinMarketItems [i].priceTxt.text = itemPrice.ToString ();
			coinMarketRefereces.coinMarketItems [i].Index = i;
			coinMarketRefereces.coinMarketItems [i].BundleName = marketItemsList [i].BundleName;
		}
	}

}
