/*
 * Plays the farm screen end to end through a headless Game: each test taps UI elements by their
 * hierarchy path, runs simulated seconds, and checks player state read from singletons such as
 * cPlayer.Instance against the text drawn on screen. AfterTutorial, SecondFarmOffered and
 * BridgeStarted build on one another to reach later stages. Line reads one label from the Screen
 * dump. A restart is simulated by Headless.SendApplicationPause(true) followed by game.Start(),
 * which rebuilds the game from what was saved, so state set before the pause must come back
 * unchanged.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The farm screen's jobs (issue 6), each through the game's own classes as the example reaches them.
/// </summary>
public class FarmTests
{
	/// <summary>
	/// Every player-state query in these tests uses this one continent and region.
	/// </summary>
	const ContinentID Crops = ContinentID.Crops;
	const RegionID Corn = RegionID.Corn;

	/// <summary>A new player's game, played through the tutorial (the steps of StartTests).</summary>
	static Game AfterTutorial()
	{
		Game game = new Game();
		// Eight seconds let the opening screens load before the first tap.
		game.Run(8f);
		foreach (string step in new[] { "TextBgImage", "unlockFarmPatchButton", "farmButton", "tractorButton", "miniVanButton",
			"FarmPatch(Clone)/upgradeButton", "upgradeBtn", "crossBtn", "TutorialDialog(Clone)/blockerButton" })
		{
			// Each step must report "tapped", so a missing or hidden button fails here rather than
			// in a later assertion.
			Assert.StartsWith("tapped", game.Tap(step));
			// Fifteen seconds between taps let animations and the next tutorial dialog appear.
			game.Run(15f);
		}
		return game;
	}

	static string Line(Game game, string pathEnd)
	{
		// Returns the text after the first ": " of the first dump line containing the path suffix
		// and ": ", or null when no label matches.
		foreach (string line in game.Screen().Split('\n')) if (line.Contains(pathEnd + ": ")) return line.Substring(line.IndexOf(": ") + 2);
		return null;
	}

	static int Farms() { return cPlayer.Instance.GetPlayerFarms(Crops, Corn).Count; }

	/// <summary>Coins, and farm 1 past level 10, which offers the next farm.</summary>
	static void SecondFarmOffered(Game game, double coins)
	{
		cPlayer.Instance.AddCoins(coins);
		// The tutorial leaves farm 1 at level 2, so the x10 upgrade takes it to 12, past the level
		// that offers the next farm.
		game.Taps("FarmPatch(Clone)/upgradeButton", "x10Txt", "upgradeBtn", "crossBtn");
	}

	[Fact]
	public void UnlockingAFarmWithCoinsSpendsItsPriceAndOffersTheNext()
	{
		using (Game game = AfterTutorial())
		{
			SecondFarmOffered(game, 1000);
			double coins = cPlayer.Instance.GetTotalCoins();
			// With 1000 coins the next farm costs 300; after buying it the price rises to 1650,
			// shown as "1.65K", which the remaining coins cannot pay.
			Assert.Equal("300", Line(game, "unlockFarmPatchButton/costText"));

			game.Taps("unlockFarmPatchButton");

			Assert.Equal(2, Farms());
			Assert.Equal(coins - 300, cPlayer.Instance.GetTotalCoins());
			Assert.Equal("1.65K", Line(game, "unlockFarmPatchButton/costText"));
			// Splitting on the label gives one piece more than it occurs, so this counts the farm
			// patches drawn.
			Assert.Equal(2, game.Screen().Split("FarmPatch(Clone)/farmNumberText").Length - 1);

			coins = cPlayer.Instance.GetTotalCoins();
			game.Taps("unlockFarmPatchButton");
			Assert.Equal(2, Farms());
			Assert.Equal(coins, cPlayer.Instance.GetTotalCoins());
			Assert.Equal("Not Enough Coins!", Line(game, "messageText"));
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void WithIdleIncomeAndTheMarketTheGemButtonUnlocksAFarm()
	{
		using (Game game = AfterTutorial())
		{
			SecondFarmOffered(game, 1000);
			// managers on the farm, the tractor and the mini-van give idle income, as the manager dialogs assign them
			cGameplay.Instance.AssignTractorManager(cManager.Instance.HireManager(Crops, Corn, ManagerType.Tractor));
			cGameplay.Instance.AssignMiniVanManager(cManager.Instance.HireManager(Crops, Corn, ManagerType.MiniVan));
			mPlayerFarm farm = cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0];
			farm.ManagerID = cManager.Instance.HireManager(Crops, Corn, ManagerType.Farmer).ID;
			// Writes the changed farm back at index 0; changing the returned object alone is not
			// asserted to persist.
			cPlayer.Instance.UpdatePlayerFarm(Crops, Corn, 0, farm);
			cMasterPrefs.Instance.UnLockHudView(HudUnlockButtonType.Market);
			Headless.SendApplicationPause(true);
			// The restart happens with the Market unlocked and managers in place.
			game.Start();
			game.Run(8f);

			string price = Line(game, "unlockFarmPatchSuperCashButton/superCashCostText");
			Assert.NotNull(price);
			game.Taps("unlockFarmPatchSuperCashButton");
			Assert.Equal(1, Farms());
			Assert.Contains("Not Enough Gems", game.Screen());

			double gems = cPlayer.Instance.SuperCash;
			// Adds exactly the shown gem price, so the balance check below proves the whole price
			// was spent and nothing more.
			cPlayer.Instance.AddSuperCash(int.Parse(price));
			game.Taps("closeBtn", "unlockFarmPatchSuperCashButton");
			Assert.Equal(2, Farms());
			Assert.Equal(gems, cPlayer.Instance.SuperCash);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TappingAFarmFillsItsCartByTheWorkersCapacity()
	{
		using (Game game = AfterTutorial())
		{
			// The cart is expected to fill to the WorkerCapacity the farm object reports, shown as
			// its plain ToString text.
			double capacity = cFarm.Instance.GetFarmObject(1, 2).WorkerCapacity;
			Assert.Equal("0", Line(game, "FarmPatch(Clone)/collectedAmountText"));

			game.Tap("farmButton");
			game.Run(10f);

			Assert.Equal(capacity.ToString(), Line(game, "FarmPatch(Clone)/collectedAmountText"));
		}
	}

	[Fact]
	public void TheTractorEmptiesTheCartsAndItsFirstCycleBringsTheMiniVan()
	{
		// Stops after the first three tutorial taps so the tractor tap below is its very first
		// cycle.
		using (Game game = new Game())
		{
			game.Run(8f);
			game.Taps("TextBgImage", "unlockFarmPatchButton", "farmButton");
			game.Run(10f);
			Assert.Equal("20", Line(game, "FarmPatch(Clone)/collectedAmountText"));
			// No mini-van exists before the tractor has run.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<MiniVan>());

			game.Tap("tractorButton");
			game.Run(15f);

			Assert.Equal("0", Line(game, "FarmPatch(Clone)/collectedAmountText"));
			Assert.Equal("20", Line(game, "tractor/tractorCollectedText"));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<MiniVan>());
		}
	}

	[Fact]
	public void TheMiniVanShipsTheCollectedHarvestForCoins()
	{
		using (Game game = AfterTutorial())
		{
			game.Taps("farmButton");
			game.Run(10f);
			game.Taps("tractorButton");
			game.Run(15f);
			double coins = cPlayer.Instance.GetTotalCoins();
			string collected = Line(game, "tractor/tractorCollectedText");

			game.Tap("miniVanButton");
			// Thirty seconds give the mini-van time for its trip.
			game.Run(30f);

			// The coins gained equal the tractor's load times the boost multiplier.
			Assert.Equal(coins + double.Parse(collected) * cGameplay.Instance.BoostMultiplier, cPlayer.Instance.GetTotalCoins());
			Assert.Equal(cPlayer.Instance.GetTotalCoins().ToString(), Line(game, "cashPanel/cashText"));
			Assert.Equal("0", Line(game, "tractor/tractorCollectedText"));
		}
	}

	[Fact]
	public void FarmUpgradesTakeTheCostAndBringGemsAndFarmers()
	{
		using (Game game = AfterTutorial())
		{
			// Without extra coins the x10 upgrade is refused: the level stays 2 and the message
			// shows.
			game.Taps("FarmPatch(Clone)/upgradeButton", "x10Txt", "upgradeBtn");
			Assert.Equal(2, cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0].Level);
			Assert.Equal("Not Enough Money!", Line(game, "messageText"));

			cPlayer.Instance.AddCoins(1e6);
			double coins = cPlayer.Instance.GetTotalCoins();
			// The floored cost of ten levels from level 2 is what the tap below takes.
			double cost = Math.Floor(cFarm.Instance.GetUpgradeCost(2, 10, 1));
			game.Taps("upgradeBtn");
			Assert.Equal(12, cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0].Level);
			Assert.Equal(coins - cost, cPlayer.Instance.GetTotalCoins());
			// Reaching level 12 gives 2 gems and a second farmer; level 62 brings the gems to 6.
			Assert.Equal(2, cPlayer.Instance.SuperCash);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Farmer>().Length);

			game.Taps("x50Txt", "upgradeBtn");
			Assert.Equal(62, cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0].Level);
			Assert.Equal(6, cPlayer.Instance.SuperCash);
			game.Taps("maxTxt", "upgradeBtn");
			int level = cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0].Level;
			// Max upgrades until one more level costs more than the coins left.
			Assert.True(cFarm.Instance.GetUpgradeCost(level, 1, 1) > cPlayer.Instance.GetTotalCoins());
			// The expected text spells a backslash and n, as the dump line holds them.
			Assert.Equal("Level\\n<size=20>" + level + "</size>", Line(game, "FarmPatch(Clone)/upgradeButton/UpgradeLevelText"));

			game.Taps("crossBtn");
			// The first dump line must no longer name the upgrade dialog once it is closed.
			Assert.DoesNotContain("Upgrade(Clone)", game.Screen().Split('\n')[0]);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TractorAndMiniVanUpgradesTakeTheCostAndBringGemsAndVans()
	{
		using (Game game = AfterTutorial())
		{
			SecondFarmOffered(game, 1e6);
			double gems = cPlayer.Instance.SuperCash;
			double coins = cPlayer.Instance.GetTotalCoins();
			double cost = Math.Floor(cTractor.Instance.GetUpgradeCost(1, 10));

			// The tractor dialog is closed with its blocker button instead of crossBtn.
			game.Taps("tractorUpgradeButton", "x10Txt", "upgradeBtn", "blockerBtn");
			Assert.Equal(11, cPlayer.Instance.GetTractorLevel());
			Assert.Equal(coins - cost, cPlayer.Instance.GetTotalCoins());
			// Ten tractor levels give 15 gems; fifty mini-van levels give 45 more and a second
			// van.
			Assert.Equal(gems + 15, cPlayer.Instance.SuperCash);
			Assert.Equal("Level\\n<size=80>11</size>", Line(game, "tractorUpgradeButton/tractorLevelText"));

			game.Taps("miniVanUpgradeButton", "x50Txt", "upgradeBtn", "crossBtn");
			Assert.Equal(51, cPlayer.Instance.GetMiniVanLevel());
			Assert.Equal(gems + 15 + 45, cPlayer.Instance.SuperCash);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MiniVan>().Length);
			Assert.Equal("Level\\n<size=80>51</size>", Line(game, "miniVanUpgradeButton/miniVanLevelText"));
			Assert.Empty(Headless.Exceptions);
		}
	}

	/// <summary>Five farms: the bridge before farm 6 is offered, then started with coins.</summary>
	static Game BridgeStarted()
	{
		Game game = AfterTutorial();
		SecondFarmOffered(game, 2e6);
		// Four more unlocks make five farms, after which the bridge is offered.
		game.Taps("unlockFarmPatchButton", "unlockFarmPatchButton", "unlockFarmPatchButton", "unlockFarmPatchButton");
		Assert.Equal(5, Farms());
		Assert.Equal("549K", Line(game, "unlockBarrierButton/unlockCostText"));
		Assert.Equal("15m 0s", Line(game, "timerContainerGO/timerText"));
		double coins = cPlayer.Instance.GetTotalCoins();
		game.Taps("unlockBarrierButton");
		// Starting the bridge costs exactly 549000 coins, shown as "549K", and starts its
		// 15-minute timer.
		Assert.Equal(coins - 549000, cPlayer.Instance.GetTotalCoins());
		Assert.True(cPlayer.Instance.IsBarrierUnlocking());
		return game;
	}

	[Fact]
	public void TheBridgeCountsDownCompletesAndGivesWayToTheNextFarm()
	{
		using (Game game = BridgeStarted())
		{
			// A second may pass before the read, so either value is accepted.
			Assert.Contains(Line(game, "instantUnlockButton/activeTimerText"), new[] { "15m 0s", "14m 59s" });
			// fifteen minutes later: the saved end time moved back, as a start after a while away finds it
			Headless.SendApplicationPause(true);
			// The saved key is its prefix followed by the continent and region names; moving the
			// end time 900 seconds earlier makes the 15-minute bridge due at restart.
			PlayerPrefs.SetInt("PLAYER_KEY_BARRIER_UNLOCKCropsCorn", cPlayer.Instance.GetBarrierUnlockTime() - 900);
			// forty minutes played while the bridge was on its way
			PlayerPrefs.SetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIMECropsCorn", 2400);
			PlayerPrefs.Save();
			game.Start();
			game.Run(10f);
			// removeButton finishes the completed bridge.
			game.Taps("removeButton");

			Assert.True(cPlayer.Instance.GetBarrierUnlock().IsUnlocked);
			Assert.Contains(UnityEngine.Analytics.Analytics.Sent, e => e.Key == "Bridge1_Upgrade_Time" && (string)e.Value["values"] == "60 mins");
			// The bridge patch gives way to an empty patch, and the next farm costs 274.5K.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<rEmptyPatch>());
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<rUnlockBarrierPatch>());
			Assert.Equal("274.5K", Line(game, "unlockFarmPatchButton/costText"));
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TheBridgeOpensAtOnceForGemsOnlyWithEnoughOfThem()
	{
		using (Game game = BridgeStarted())
		{
			game.Taps("instantUnlockButton");
			// With no gems the instant unlock is refused and the countdown keeps running.
			Assert.Contains("Not Enough Gems", game.Screen());
			Assert.True(cPlayer.Instance.IsBarrierUnlocking());

			cPlayer.Instance.AddSuperCash(15);
			double gems = cPlayer.Instance.SuperCash;
			game.Taps("closeBtn", "instantUnlockButton");

			// Adding 15 gems lets the unlock go through, and exactly those 15 are spent.
			Assert.Equal(gems - 15, cPlayer.Instance.SuperCash);
			Assert.StartsWith("tapped", game.Tap("removeButton"));
		}
	}

	[Fact]
	public void AWatchedAdTakesHalfAnHourOffTheBridge()
	{
		using (Game game = BridgeStarted())
		{
			Assert.Equal("-30m", Line(game, "reduceTimerButton/reduceTimerText"));
			game.Taps("reduceTimerButton");
			// Three seconds let the ad finish and its reward apply.
			game.Run(3f);

			// Taking half an hour off a 15-minute timer leaves the end time at or before now.
			Assert.True(cPlayer.Instance.GetBarrierUnlockTime() <= cUtils.Instance.GetSystemTimeNow());
			Assert.StartsWith("tapped", game.Tap("removeButton"));
		}
	}

	[Fact]
	public void AStartAfterTheTutorialBringsBackFarmsVehiclesMoneyAndTheBridge()
	{
		using (Game game = BridgeStarted())
		{
			// Leaves the tractor at level 2 and the mini-van at level 11 before the restart.
			game.Taps("tractorUpgradeButton", "upgradeBtn", "crossBtn", "miniVanUpgradeButton", "x10Txt", "upgradeBtn", "crossBtn");
			mPlayerFarm farm = cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0];
			farm.ManagerID = cManager.Instance.HireManager(Crops, Corn, ManagerType.Farmer).ID;
			cGameplay.Instance.UpdatePlayerFarm(farm);
			double coins = cPlayer.Instance.GetTotalCoins(), gems = cPlayer.Instance.SuperCash;
			int unlockTime = cPlayer.Instance.GetBarrierUnlockTime();
			Headless.SendApplicationPause(true);

			game.Start();
			game.Run(8f);

			// Farm 1 keeps level 12 from SecondFarmOffered; the four later farms stay at level 1.
			Assert.Equal(new[] { 12, 1, 1, 1, 1 }, cPlayer.Instance.GetPlayerFarms(Crops, Corn).ConvertAll(f => f.Level));
			Assert.Equal(farm.ManagerID, cPlayer.Instance.GetPlayerFarms(Crops, Corn)[0].ManagerID);
			Assert.Equal(2, cPlayer.Instance.GetTractorLevel());
			Assert.Equal(11, cPlayer.Instance.GetMiniVanLevel());
			Assert.Equal(coins, cPlayer.Instance.GetTotalCoins());
			Assert.Equal(gems, cPlayer.Instance.SuperCash);
			Assert.Equal(unlockTime, cPlayer.Instance.GetBarrierUnlockTime());
			// The bridge is still counting down after the restart, so its timer label is drawn.
			Assert.NotNull(Line(game, "instantUnlockButton/activeTimerText"));
			Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<rFarmPatch>().Length);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TheHudScrollButtonsMoveTheFarmView()
	{
		using (Game game = AfterTutorial())
		{
			UnityEngine.UI.ScrollRect view = UnityEngine.Object.FindObjectOfType<rGameplay>().gamePlayScrollRect;
			game.Taps("gameplayScrollDownButton");
			// Scrolling down lowers the normalized position from the top, 1, by the product shown,
			// to three decimal places; scrolling up returns it to 1.
			Assert.Equal(1f - (70 / 60f + 1) * 0.028571429f, view.verticalNormalizedPosition, 3);
			game.Taps("gameplayScrollUpButton");
			Assert.Equal(1f, view.verticalNormalizedPosition, 3);
		}
	}
}
