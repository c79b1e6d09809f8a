/*
 * Drives the headless game through its markets the way a player would. Each test builds a
 * returning player with Farmer, taps buttons by their object path, and then checks three things:
 * the rendered screen text, the gem and coin totals read from cPlayer, and the boost inventory.
 * Farmer writes the save straight into PlayerPrefs between a pause and game.Start, so each test
 * begins from a known save instead of the tutorial. Real-money items are credited here only
 * through cInappHelper.PurchaseSuccess, and ad outcomes are steered by Adunion4Unity.VideoResult.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The markets, premium boosts, starter pack, spin wheel and the ad rewards, reached as a player reaches them.
/// </summary>
public class MarketTests
{
	/// <summary>A returning player (tutorial done) with this many farms at this level and gems; with managers (and the tractor
	/// and the van at this level too) the farm earns idle cash.</summary>
	static Game Farmer(int farms, double gems, bool managers = false, int level = 2)
	{
		Game game = new Game();
		// Runs the first session for three seconds and then pauses it. The keys below are written
		// after the pause, so anything the pause saves cannot overwrite them, and game.Start then
		// loads them as a returning player's save.
		game.Run(3f);
		Headless.SendApplicationPause(true);
		int[] levels = new int[farms];
		// Every farm gets the same level: with farms = 3 and level = 2 the saved list is [2, 2,
		// 2].
		for (int i = 0; i < farms; i++) levels[i] = level;
		Game.SaveFarms(levels);
		if (managers)
		{
			PlayerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_LEVELCrop0", level);
			PlayerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_LEVELCrop0", level);
			// Three managers with ids 0, 1 and 2, typed Farmer, Tractor and MiniVan in that order,
			// all marked assigned. The three manager-id keys below point the corn farm, the
			// tractor and the van at ids 0, 1 and 2 in turn, so the indexes here and there must
			// stay in step.
			string[] types = { "Farmer", "Tractor", "MiniVan" };
			for (int i = 0; i < 3; i++)
			{
				PlayerPrefs.SetInt("PLAYER_MANAGER_KEY_ID" + i, i);
				PlayerPrefs.SetString("PLAYER_MANAGER_KEY_TYPE" + i, types[i]);
				PlayerPrefs.SetInt("PLAYER_MANAGER_KEY_IS_ASSIGNED" + i, 1);
			}
			PlayerPrefs.SetInt("PLAYER_MANAGER_KEY_COUNT", 3);
			PlayerPrefs.SetInt("PLAYER_KEY_FARM_MANAGER_IDCorn0", 0);
			PlayerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_IDCrop0", 1);
			PlayerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_IDCrop0", 2);
		}
		// Gems are stored as text in invariant form, so any fractional amount is written with a
		// decimal point whatever the thread's culture.
		PlayerPrefs.SetString("PLAYER_KEY_SUPER_CASH", gems.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		game.Start();
		// Five seconds let the second session finish starting before the test taps anything.
		game.Run(5f);
		return game;
	}

	/// <summary>
	/// Both read live player state, so each read reflects everything credited so far. The expected
	/// coin totals below add the 10 coins a player starts with.
	/// </summary>
	static double Gems { get { return cPlayer.Instance.SuperCash; } }

	static double Coins { get { return cPlayer.Instance.GetTotalCoins(); } }

	[Fact]
	public void GemMarketShowsPacksAndBoostCostsAndTheFirstVisitGivesAFreeBoost()
	{
		using (Game game = Farmer(3, 0))
		{
			game.Taps("superCashStoreBtn");
			string screen = game.Screen();
			Assert.Contains("supercashMarketItems[0]/cashAmountTxt: 80", screen);
			Assert.Contains("supercashMarketItems[0]/priceTxt: $0.99", screen);
			Assert.Contains("boosts/boost2/priceTxt: 120", screen);
			Assert.Contains("freeBoostText: Free!", screen);

			// With zero gems, this first-visit tap still grants one boost without taking any gems.
			// It also unlocks the Market HUD view and closes the market.
			game.Taps("boost0/marketBtn");

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(1, cPremiumBoosts.Instance.FindInventoryBoost(0).Count);
			Assert.Equal(0, Gems);
			Assert.True(cMasterPrefs.Instance.IsHudViewunLocked(HudUnlockButtonType.Market));
			Assert.DoesNotContain("Market(Clone)", game.Screen());
		}
	}

	[Fact]
	public void RealMoneyPurchasesStayUnpaidAndOnlyAValidatedReceiptCredits()
	{
		using (Game game = Farmer(3, 0))
		{
			// Without a store payment the tap fails at once and credits nothing.
			game.Taps("superCashStoreBtn", "supercashMarketItems[1]/marketBtn");
			Assert.Contains("messageText: Purchase Failed!", game.Screen());
			Assert.Equal(0, Gems);

			// paid at the store (the test's own call), refused by the receipt validation: nothing credited or left pending
			Store.PayNextPurchaseForTest("receipt");
			game.Taps("supercashMarketItems[1]/marketBtn");
			Assert.Equal(0, Gems);
			Assert.Empty(cMasterPrefs.Instance.PendingPurchase);

			// Reporting the purchase straight to cInappHelper with the gems500 product id credits
			// its 500 gems; the three seconds let the credit run.
			cInappHelper.Instance.PurchaseSuccess(new mStoreRecipt { ProductID = "com.idlefarmtycoon.gems500" });
			game.Run(3f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(500, Gems);
		}
	}

	[Fact]
	public void ABoostBoughtWithGemsIsSavedInTheInventoryAndNotEnoughGemsBuysNothing()
	{
		using (Game game = Farmer(3, 100))
		{
			// Unlocking the Market view first removes the first-visit free boost, so this tap goes
			// through the confirmation dialog and is charged.
			cMasterPrefs.Instance.UnLockHudView(HudUnlockButtonType.Market);
			game.Taps("superCashStoreBtn", "boost0/marketBtn");
			Assert.Contains("bodyTxt: Are you sure you want to buy a 2x Earinng Boost for 1h 0m in all farms?", game.Screen());
			game.Taps("confirmBtn");
			// 100 - 50 = 50, so boost0 costs 50 gems.
			Assert.Equal(50, Gems);
			Assert.Contains("messageText: Boost Added to Inventory!", game.Screen());

			// boost2 costs 120 gems, as the first test's screen shows. That is more than the 50
			// left, so the gem total must not change.
			game.Taps("boost2/marketBtn", "confirmBtn");
			Assert.Contains("messageText: Not Enough Gems!", game.Screen());
			Assert.Equal(50, Gems);

			// A pause and a fresh start reload the save, showing that both the spend and the
			// inventory entry were written. Boost 2 never entered the inventory, so its lookup
			// gives null.
			Headless.SendApplicationPause(true);
			game.Start();
			game.Run(5f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(50, Gems);
			Assert.Equal(1, cPremiumBoosts.Instance.FindInventoryBoost(0).Count);
			Assert.Null(cPremiumBoosts.Instance.FindInventoryBoost(2));
		}
	}

	[Fact]
	public void AnInventoryBoostMultipliesIncomeForItsTimeOrPaysItsCashAtOnce()
	{
		using (Game game = Farmer(3, 0, true))
		{
			// Two rewarded boosts fill the inventory. The asserts below show that the first entry
			// used doubles idle income for its time and the next pays cash at once.
			cPremiumBoosts.Instance.RewardFreeBoost(2);
			cPremiumBoosts.Instance.RewardFreeBoost(1);
			// Idle income per second before the boost, kept so the doubling can be checked: with
			// idle = 3 the boosted figure must be 6.
			double idle = cPlayer.Instance.GetIdleCash();
			Assert.True(idle > 0);
			game.Taps("cashStoreBtn", "premiumBoostItemPrefab(Clone)/ItemButton");

			Assert.Equal(2, cGameplay.Instance.BoostMultiplier);
			Assert.Equal(2 * idle, cPlayer.Instance.GetIdleCash(), 6);
			Assert.Equal(0, cPremiumBoosts.Instance.FindInventoryBoost(0).Count);
			string screen = game.Screen();
			Assert.Contains("coinBoostFactorText: x2", screen);
			Assert.Contains("activePremiumBoostItemPrefab(Clone)/timerText: ", screen);

			double coins = Coins;
			game.Taps("premiumBoostItemPrefab(Clone)/ItemButton");
			game.Run(2f);

			Assert.Empty(Headless.Exceptions);
			// The instant boost pays an hour of doubled idle income, 2 * idle * 3600 coins; the
			// 50-coin margin above it allows for what the farm earns over the two seconds run.
			Assert.InRange(Coins - coins, 2 * idle * 3600, 2 * idle * 3600 + 50);
			Assert.Equal(0, cPremiumBoosts.Instance.FindInventoryBoost(1).Count);

			// a day-long boost kept in the inventory says so when used
			Headless.SendApplicationPause(true);
			// During the pause the inventory is rewritten as one earning-multiplier boost of 86400
			// seconds, so the restart loads it. 86400 seconds is one day, which the item view
			// shows as "1 Days".
			PlayerPrefs.SetInt("PREMIUM_BOOST_INVENTORY_COUNT", 1);
			PlayerPrefs.SetInt("PREMIUM_BOOST_ID0", 0);
			PlayerPrefs.SetInt("PREMIUM_BOOST_TYPE0", (int)BoostType.EarningMultiplier);
			PlayerPrefs.SetFloat("PREMIUM_BOOST_TIME0", 86400f);
			PlayerPrefs.SetFloat("PREMIUM_BOOST_MULTIPLIER0", 2f);
			PlayerPrefs.SetInt("PREMIUM_BOOST_COUNT0", 1);
			game.Start();
			game.Run(5f);
			game.Tap("cashStoreBtn");
			game.Run(1f);
			game.Tap("premiumBoostItemPrefab(Clone)/ItemButton");
			Assert.Contains("PremiumBoostItemView(Clone)/timeText: 1 Days", game.Screen());
		}
	}

	[Fact]
	public void TheCoinMarketTradesGemsForCoinsOrSendsThePlayerToTheShop()
	{
		using (Game game = Farmer(3, 100))
		{
			cCoinMarket.Instance.Open();
			game.Run(1f);
			Assert.Contains("coins0/priceTxt: 20", game.Screen());
			game.Taps("coins0/marketBtn");
			// The first pack costs 20 gems and shows 54K, that is 15 * 3600 = 54000 coins.
			Assert.Contains("ConfirmPurchase(Clone)/amountTxt: 54K", game.Screen());
			game.Taps("confirmButton");
			game.Run(2f);
			// 100 - 20 = 80 gems are left, and the coins come to 10 + 54000 = 54010.
			Assert.Equal(80, Gems);
			Assert.Equal(10 + 15 * 3600, Coins);

			game.Taps("coins2/marketBtn");
			// The coins2 pack costs more than the 80 gems held. Confirming the refusal closes the
			// coin market and opens the gem market, with no gems spent.
			Assert.Contains("titleTxt: Not Enough Gems", game.Screen());
			game.Taps("confirmBtn");

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(80, Gems);
			Assert.Contains("Medium/Market(Clone)", game.Screen());
			Assert.DoesNotContain("CoinsMarket(Clone)", game.Screen());
		}
	}

	[Fact]
	public void TheStarterPackShowsItsOfferAndGivesItsContentsOnlyForAValidatedPurchase()
	{
		using (Game game = Farmer(3, 0))
		{
			game.Taps("starterPackBtn");
			string screen = game.Screen();
			Assert.Contains("StarterPack(Clone)/priceTxt: $4.99", screen);
			Assert.Contains("x10MutliplierCountTxt: x2", screen);
			Assert.Contains("x2MutliplierCountTxt: x5", screen);
			Assert.Contains("superCashTxt: 500", screen);
			Assert.Contains("coinTxt: 1T", screen);
			Assert.Contains("remainingTimeText: 4", screen);
			// Without a store payment the buy fails and credits nothing.
			game.Taps("buyBtn");
			Assert.Contains("messageText: Purchase Failed!", game.Screen());
			Assert.Equal(0, Gems);

			// Only the reported purchase credits the pack: 500 gems and 1e12 coins on top of the
			// starting 10. It also adds two of inventory boost 3 and five of boost 0, matching the
			// x2 and x5 counts on the offer. Afterwards the starter pack button is gone.
			cInappHelper.Instance.PurchaseSuccess(new mStoreRecipt { ProductID = "com.idlefarmtycoon.starterpack" });
			game.Run(3f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(500, Gems);
			Assert.Equal(1e12 + 10, Coins);
			Assert.Equal(2, cPremiumBoosts.Instance.FindInventoryBoost(3).Count);
			Assert.Equal(5, cPremiumBoosts.Instance.FindInventoryBoost(0).Count);
			Assert.StartsWith("no active button", game.Tap("starterPackBtn"));
		}
	}

	[Fact]
	public void TheFirstSpinIsFreeAndLaterSpinsPayOnlyForAWatchedAd()
	{
		using (Game game = Farmer(3, 0))
		{
			game.Taps("boostBtn");
			Assert.Contains("boostButtonTxt: Free", game.Screen());
			// The first spin is free. After eight seconds of wheel it has paid 600 * 25 = 15000
			// coins, 15010 with the starting 10, and a two-minute cooldown shows in both the
			// dialog and the HUD timer.
			game.Taps("boostAdButton");
			game.Run(8f);
			Assert.Equal(10 + 600 * 25, Coins);
			Assert.Contains("boostButtonTxt: Next Spin in 2m 0s", game.Screen());
			Assert.Contains("spinWheelBtnTimer: 2m 0s", game.Screen());

			// the cooldown is over, as if two minutes had passed
			PlayerPrefs.SetInt("LAST_SPIN_WHEEL_TIME", cUtils.Instance.GetSystemTimeNow() - 1);
			game.Taps("closeButton", "boostBtn");
			Assert.Contains("boostButtonTxt: Watch Ad to Spin", game.Screen());
			// With VideoResult set to 1 the ad spin pays nothing: coins, gems and the multiplier
			// stay as they were.
			Adunion4Unity.VideoResult = 1;
			game.Taps("boostAdButton");
			game.Run(8f);
			Assert.Equal(10 + 600 * 25, Coins);
			Assert.Equal(0, Gems);
			Assert.Equal(1, cGameplay.Instance.BoostMultiplier);

			// with no boost on, a watched spin pays cash or gems, never a multiplier
			Adunion4Unity.VideoResult = 0;
			// Eight watched spins, each after ending the cooldown. Each must raise coins plus
			// gems, and the multiplier stays 1 because no boost is on.
			for (int spin = 0; spin < 8; spin++)
			{
				double paid = Coins + Gems;
				PlayerPrefs.SetInt("LAST_SPIN_WHEEL_TIME", cUtils.Instance.GetSystemTimeNow() - 1);
				game.Taps("closeButton", "boostBtn", "boostAdButton");
				game.Run(9f);
				Assert.True(Coins + Gems > paid);
				Assert.Equal(1, cGameplay.Instance.BoostMultiplier);
			}

			Assert.Empty(Headless.Exceptions);
			// The last spin leaves the cooldown running.
			Assert.Contains("boostButtonTxt: Next Spin in", game.Screen());
		}
	}

	[Fact]
	public void TheHudCashAdPaysAndTheSunBoostSpeedsTheFarmForItsTimeThenBothComeBackLater()
	{
		using (Game game = Farmer(4, 0))
		{
			// Setting both ad times to now makes both HUD offers due within the next frames.
			int now = cUtils.Instance.GetSystemTimeNow();
			PlayerPrefs.SetInt("CASH_REWARD_AD_TIME", now);
			PlayerPrefs.SetInt("BOOST_2X_REWARD_AD_TIME", now);
			game.Run(2f);
			Assert.Contains("boostManagersText: Ads Get\\n500K", game.Screen());
			game.Taps("boostManagersBtn");
			game.Run(2f);
			// 500K is paid, so 500000 plus the starting 10 gives 500010, and the next cash ad is
			// pushed 120 to 130 seconds ahead.
			Assert.Equal(500010, Coins);
			Assert.InRange(PlayerPrefs.GetInt("CASH_REWARD_AD_TIME"), now + 120, now + 130);

			game.Taps("boost2XAdBtn", "confirmBtn");
			game.Run(2f);
			MiniVan van = Object.FindObjectsOfType<MiniVan>()[0];
			// The sun boost sets the van's global speed scale to 5. Twenty seconds later it is
			// back to 1, and the next offer is 180 to 210 seconds ahead.
			Assert.Equal(5f, van._speedScaleGlobal);
			game.Run(20f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(1f, van._speedScaleGlobal);
			Assert.InRange(PlayerPrefs.GetInt("BOOST_2X_REWARD_AD_TIME"), now + 180, now + 210);

			// both offered again and left alone hide after their time; due once more, each is offered for its whole time
			game.Run(20f);
			now = cUtils.Instance.GetSystemTimeNow();
			PlayerPrefs.SetInt("CASH_REWARD_AD_TIME", now);
			PlayerPrefs.SetInt("BOOST_2X_REWARD_AD_TIME", now);
			// Left alone for 22 seconds, both offers hide and are rescheduled at least 120 and 180
			// seconds ahead.
			game.Run(22f);
			Assert.True(PlayerPrefs.GetInt("CASH_REWARD_AD_TIME") >= now + 120 && PlayerPrefs.GetInt("BOOST_2X_REWARD_AD_TIME") >= now + 180);
			PlayerPrefs.SetInt("CASH_REWARD_AD_TIME", now);
			PlayerPrefs.SetInt("BOOST_2X_REWARD_AD_TIME", now);
			// Three seconds into a fresh offer, neither time has been moved past now.
			game.Run(3f);
			Assert.True(PlayerPrefs.GetInt("CASH_REWARD_AD_TIME") <= now && PlayerPrefs.GetInt("BOOST_2X_REWARD_AD_TIME") <= now);
		}
	}

	[Fact]
	public void TheBirdAndTheGiftOfferAVideoWhoseRewardIsCollectedAfterWatching()
	{
		// an idle income whose cash rewards are more than the least one
		using (Game game = Farmer(4, 0, true, 400))
		{
			// Farmer's 5 seconds plus these 87 pass the 90-second bird spawn time that the PlayFab
			// title data gives in ServicesTests. The second tap finds no active button, so a bird
			// can be tapped only once.
			game.Run(87f);
			Assert.StartsWith("tapped", game.Tap("Bird1(Clone)"));
			Assert.StartsWith("no active button", game.Tap("Bird1(Clone)"));
			game.Run(1f);
			Assert.Contains("VideoAd(Clone)/watchVideoText: Watch Video For", game.Screen());
			game.Taps("watchAdButton");
			game.Run(2f);
			// The single line holding the reward amount, read before collecting so it records what
			// was offered.
			string shown = game.Screen().Split('\n').Single(line => line.Contains("VideoAd(Clone)/rewardAmountText: "));
			double coins = Coins, gems = Gems;
			Assert.StartsWith("tapped", game.Tap("collectButton"));
			// Collecting credits exactly the shown amount: the coin and gem gains together,
			// formatted by GetUICurrency, must end that line.
			Assert.EndsWith(": " + cUtils.Instance.GetUICurrency(Coins - coins + Gems - gems, true), shown);
			game.Run(2f);
			coins = Coins;
			gems = Gems;

			// A minute later the gift notification is up; watching its video and collecting must
			// raise coins or gems and close the video dialog.
			game.Run(60f);
			game.Taps("NotificationVideoAd/notificationButton");
			Assert.Contains("watchVideoText: A Gift for You", game.Screen());
			game.Taps("watchAdButton");
			game.Run(2f);
			Assert.Contains("VideoAd(Clone)/headerText: Reward!", game.Screen());
			game.Taps("collectButton");
			game.Run(2f);

			Assert.Empty(Headless.Exceptions);
			Assert.True(Coins > coins || Gems > gems);
			Assert.DoesNotContain("VideoAd(Clone)", game.Screen());
		}
	}
}
