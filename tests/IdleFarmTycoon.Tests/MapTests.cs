/*
 * Tests the world map: region and continent states, unlocking, entering other regions, prestige,
 * and the tutorial that leads to the map. Player saves a returning player with four level-2 farms
 * on Corn, the given coins, a number of unlocked Crops regions and a selected region, then starts
 * the game again on them. Some tests edit more saved values and start once more. Find looks up
 * objects under the open map on the canvas by path.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests
{
	static readonly string[] cropNames = { "Corn", "Tomato", "Wheat", "Potato", "Carrot" };

	/// <summary>A returning player (tutorial done, four farms on Corn) with the given coins and number of Crops regions,
	/// playing in the given region; started again on these saved values.</summary>
	static Game Player(string coins, int regions, string region = "Corn")
	{
		Game game = new Game();
		game.Run(3f);
		PlayerPrefs.SetString("PLAYER_CONTINENT_KEY_CASH0", coins);
		Game.SaveFarms(2, 2, 2, 2);
		// The count includes Corn at index 0, so the loop only names and scales regions from index
		// 1 up.
		PlayerPrefs.SetInt("PLAYER_CONTINENT_REGION_KEY_COUNTCrop", regions);
		for (int i = 1; i < regions; i++)
		{
			PlayerPrefs.SetString("PLAYER_REGION_KEY_NAMECrop" + i, cropNames[i]);
			// Region i gets a multiplier of 5 to the power i, so region 1 gets 5. The next
			// continent's first region later shows 3125, which is 5 to the power 5.
			PlayerPrefs.SetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIERCrop" + i, Mathf.Pow(5, i));
		}
		PlayerPrefs.SetString("PLAYER_CURRENT_SELECTED_REGION", region);
		PlayerPrefs.Save();
		game.Start();
		game.Run(6f);
		return game;
	}

	static GameObject Find(string path) { return GameObject.Find("Canvas/Medium/Map(Clone)/" + path); }

	[Fact]
	public void TheMapShowsTheRegionStatesAndCoinsInPlaceOfTheHudAndBackClosesIt()
	{
		using (Game game = Player("20000000", 1))
		{
			Assert.StartsWith("tapped", game.Tap("worldMapBtn"));
			game.Run(1f);

			string screen = game.Screen();
			// The unlocked Corn, the buyable Tomatto at 10M and the still disabled Wheat each show
			// their own state. The header shows the continent's coins in place of the HUD cash.
			Assert.Contains("Crops/Corn/unlockedStateGameObject: [region_unlocked]", screen);
			Assert.Contains("Crops/Tomatto/lockedStateGameObject/unlockButton/regionUnlockCostTxt: 10M", screen);
			Assert.Contains("Crops/Wheat/disabledStateGameObject: [region_disabled]", screen);
			Assert.Contains("GreenCrops/disabledState: [continent_disabled]", screen);
			Assert.Contains("header/CropsCoins/currencyAmountText: 20M", screen);
			Assert.DoesNotContain("GreenCropsCoins", screen);
			Assert.DoesNotContain("cashText", screen);

			game.Tap("backButton");
			game.Run(1f);

			Assert.Empty(Headless.Exceptions);
			Assert.DoesNotContain("Map(Clone)", game.Screen());
			Assert.Contains("cashText: 20M", game.Screen());
		}
	}

	[Fact]
	public void TappingARegionOffersToEnterItAndShowsWhatTheOthersEarnedWhileAway()
	{
		using (Game game = Player("20000000", 2, "Tomatto"))
		{
			// Corn has its managers and was left an hour ago
			PlayerPrefs.SetInt("PLAYER_REGION_TRACTOR_KEY_MANAGER_IDCrop0", 1);
			// With these IDs, Corn's tractor, van and first farm count as managed. Its last play
			// time an hour ago gives it earnings to collect while the player is in Tomatto.
			PlayerPrefs.SetInt("PLAYER_REGION_MINI_VAN_KEY_MANAGER_IDCrop0", 2);
			PlayerPrefs.SetInt("PLAYER_KEY_FARM_MANAGER_IDCorn0", 3);
			PlayerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIMECropsCorn", cUtils.Instance.GetSystemTimeNow() - 3600);
			PlayerPrefs.Save();
			game.Start();
			game.Run(6f);
			game.Tap("worldMapBtn");
			game.Run(1f);

			// Tapping a region offers an enter button only for regions other than the current one.
			// Only the managed Corn shows a collectable amount.
			Assert.StartsWith("tapped", game.Tap("Crops/Tomatto/regionBtn"));
			game.Run(1f);

			Assert.Empty(Headless.Exceptions);
			string screen = game.Screen();
			Assert.Contains("Crops/Tomatto/enterButton: [enter_button]", screen);
			Assert.DoesNotContain("Crops/Corn/enterButton", screen);
			Assert.Contains("Crops/Corn/collectableAmountObject/collectableAmountText: ", screen);
			Assert.DoesNotContain("Wheat/collectableAmountObject", screen);
		}
	}

	[Fact]
	public void UnlockingTomatoPaysForItSavesItAndPlaysThere()
	{
		using (Game game = Player("20000000", 1))
		{
			// The three managers are hired and assigned through the singletons, so the farm,
			// tractor and van are all at work when the region is unlocked.
			cGameplay.Instance.FarmPatchViews[0].AssignManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Farmer));
			cGameplay.Instance.AssignTractorManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor));
			cGameplay.Instance.AssignMiniVanManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.MiniVan));
			game.Run(9f);
			game.Tap("worldMapBtn");
			game.Run(1f);

			// the managed farm, tractor and van are at work when the scene reloads: their tweens lose their objects
			Assert.StartsWith("tapped", game.Tap("Tomatto/lockedStateGameObject/unlockButton"));
			// long enough for the farm manager's next action (every 6 to 15 s), which ends with its farm
			TextWriter stderr = Console.Error;
			StringWriter printed = new StringWriter();
			Console.SetError(printed);
			Debug.ShowLogs = true;
			try { game.Run(16f); }
			finally { Console.SetError(stderr); Debug.ShowLogs = false; }

			Assert.DoesNotContain("type 'Button' has been destroyed", printed.ToString());

			Assert.Empty(Headless.Exceptions);
			// 20M − 10M leaves 10M. The unlock saves a second region named Tomato, selects it and
			// loads it with no farms.
			Assert.Equal(10000000d, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal(RegionID.Tomatto, cPlayer.Instance.CurrentSelectedRegionID);
			Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_CONTINENT_REGION_KEY_COUNTCrop"));
			Assert.Equal("Tomato", PlayerPrefs.GetString("PLAYER_REGION_KEY_NAMECrop1"));
			string screen = game.Screen();
			Assert.DoesNotContain("Map(Clone)", screen);
			Assert.DoesNotContain("/FarmPatch(Clone)", screen);
			Assert.Contains("cashText: 10M", screen);
		}
	}

	[Fact]
	public void WithoutEnoughCoinsTheDialogShowsAndNothingIsUnlocked()
	{
		using (Game game = Player("20000000", 1))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);
			// Taking 15M leaves 5M, below Tomatto's 10M price, so the unlock is refused.
			cPlayer.Instance.SubtractCoins(ContinentID.Crops, 15000000);

			game.Tap("Tomatto/lockedStateGameObject/unlockButton");
			game.Run(1f);

			Assert.Contains("titleTxt: Not Enough Coins", game.Screen());
			Assert.Equal(5000000d, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal(1, cPlayer.Instance.GetUnlockRegionCount(ContinentID.Crops));
		}
		// Even 5e+23 coins fall short of the next continent's price, shown as "1ad" in the test
		// that buys it.
		using (Game game = Player("5e+23", 5))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);

			Assert.StartsWith("tapped", game.Tap("GreenCrops/lockedStateGameObject/continentBtn"));
			game.Run(1f);

			Assert.Empty(Headless.Exceptions);
			Assert.Contains("titleTxt: Not Enough Coins", game.Screen());
			Assert.Equal(1, cPlayer.Instance.GetUnlockContinentsCount());
		}
	}

	[Fact]
	public void EnteringAnotherRegionPlaysThereWithItsOwnFarms()
	{
		using (Game game = Player("20000000", 2, "Tomatto"))
		{
			// Tomatto has no farms. Entering Corn loads Corn's four farms and saves Corn as
			// selected.
			Assert.DoesNotContain("/FarmPatch(Clone)", game.Screen());
			game.Tap("worldMapBtn");
			game.Run(1f);
			game.Tap("Crops/Corn/regionBtn");
			game.Run(1f);

			Assert.StartsWith("tapped", game.Tap("Crops/Corn/enterButton"));
			game.Run(6f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(RegionID.Corn, cPlayer.Instance.CurrentSelectedRegionID);
			Assert.Equal("Corn", PlayerPrefs.GetString("PLAYER_CURRENT_SELECTED_REGION"));
			Assert.Contains("FarmPatch(Clone)/farmNumberText: 4", game.Screen());
		}
	}

	[Fact]
	public void GameplayOpenedAgainInAnotherRegionTakesThatRegionsTractorAndVanManagers()
	{
		using (Game game = Player("20000000", 2))
		{
			cGameplay.Instance.AssignTractorManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor));
			cGameplay.Instance.AssignMiniVanManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.MiniVan));
			// Tomato has a farm and its own managers
			cPlayer.Instance.AddPlayerFarm(ContinentID.Crops, RegionID.Tomatto, new mPlayerFarm(1, 1, -1));
			// Tomatto gets its own hired managers, whose IDs should be picked up once gameplay
			// opens again in that region.
			int tractor = cManager.Instance.HireManager(ContinentID.Crops, RegionID.Tomatto, ManagerType.Tractor).ID;
			int van = cManager.Instance.HireManager(ContinentID.Crops, RegionID.Tomatto, ManagerType.MiniVan).ID;
			cPlayer.Instance.AssignTractorManager(ContinentID.Crops, RegionID.Tomatto, tractor);
			cPlayer.Instance.AssignMiniVanManager(ContinentID.Crops, RegionID.Tomatto, van);

			// Closing and opening again after switching the region makes gameplay take Tomatto's
			// managers, not the ones still assigned on Corn.
			cGameplay.Instance.Close();
			cPlayer.Instance.CurrentSelectedRegionID = RegionID.Tomatto;
			cGameplay.Instance.Open();
			game.Run(1f);

			Assert.Equal(tractor, cGameplay.Instance.PlayerTractorManager.ID);
			Assert.Equal(van, cGameplay.Instance.PlayerMiniVanManager.ID);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TheLastPlayTimeAndTheBridgeTimeAreTheSelectedRegions()
	{
		using (Game game = Player("20000000", 2, "Tomatto"))
		{
			// The last play time and bridge time are kept per region. Changing the selected region
			// changes which keys are read, with no restart needed.
			int now = cUtils.Instance.GetSystemTimeNow();
			PlayerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIMECropsTomatto", now - 60);
			PlayerPrefs.SetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIMECropsTomatto", 100);
			PlayerPrefs.SetInt("PLAYER_KEY_LAST_GAME_PLAY_TIMECropsCorn", now - 3600);
			PlayerPrefs.SetInt("PLAYER_KEY_BRIDGE_UNLOCK_DELTA_TIMECropsCorn", 600);
			Assert.Equal(now - 60, cMasterPrefs.Instance.LastGamePlayTime);
			Assert.Equal(100, cMasterPrefs.Instance.BridgeUnlockDeltaTime);

			cPlayer.Instance.CurrentSelectedRegionID = RegionID.Corn;

			Assert.Equal(now - 3600, cMasterPrefs.Instance.LastGamePlayTime);
			Assert.Equal(600, cMasterPrefs.Instance.BridgeUnlockDeltaTime);
		}
	}

	[Fact]
	public void WithFiveRegionsTheNextContinentUnlocksWithItsFirstRegion()
	{
		using (Game game = Player("2e+24", 5))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);
			Assert.Contains("GreenCrops/lockedStateGameObject/continentBtn/continentUnlockCostTxt: 1ad", game.Screen());

			Assert.StartsWith("tapped", game.Tap("GreenCrops/lockedStateGameObject/continentBtn"));
			game.Run(6f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(ContinentID.GreenCrops, cPlayer.Instance.CurrentSelectedContinentID);
			// The unlock takes 1e24 of the 2e24 coins. It creates "Green Corn" with a 3125
			// multiplier, saves a second continent and selects it, and that continent shows its
			// own coin icon and 10 coins.
			Assert.Equal(1e24, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal("Green Corn", cPlayer.Instance.GetRegion(ContinentID.GreenCrops, RegionID.Corn).RegionName);
			Assert.Equal(3125f, cPlayer.Instance.GetRegion(ContinentID.GreenCrops, RegionID.Corn).RegionMultiplier);
			Assert.Equal(2, PlayerPrefs.GetInt("PLAYER_CONTINENT_KEY_COUNT"));
			Assert.Contains("cashPanel/coinImg: [coin_1]", game.Screen());
			Assert.Contains("cashText: 10", game.Screen());
		}
	}

	[Fact]
	public void TheIslandIsComingSoon()
	{
		using (Game game = Player("20000000", 1))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);

			// The island only shows a "Coming Soon!" message.
			Assert.StartsWith("tapped", game.Tap("Island"));
			game.Run(0.5f);

			Assert.Contains("messageText: Coming Soon!", game.Screen());
		}
	}

	[Fact]
	public void PrestigeTakesThePriceResetsTheRegionRaisesItsMultiplierAndGivesGems()
	{
		using (Game game = Player("2000000000", 1))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);
			game.Tap("prestigeButton");
			game.Run(1f);
			string screen = game.Screen();
			// Prestige doubles the income multiplier from 1x to 2x at a price of 1B.
			Assert.Contains("currentIncomeMultiplierTxt: 1x", screen);
			Assert.Contains("updatedIncomeMultiplierTxt: 2x", screen);
			Assert.Contains("prestigePriceTxt: 1B", screen);

			Assert.StartsWith("tapped", game.Tap("prestigeFarmUI/prestigeBtn"));
			game.Run(6f);

			Assert.Empty(Headless.Exceptions);
			// 2B − 1B leaves 1B, and prestige gives 200 gems. Corn's multiplier rises to 2 and its
			// prestige index to 1, and its farms are cleared.
			Assert.Equal(1000000000d, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal(200d, cPlayer.Instance.SuperCash);
			mRegion corn = cPlayer.Instance.GetRegion(ContinentID.Crops, RegionID.Corn);
			Assert.Equal(2f, corn.RegionMultiplier);
			Assert.Equal(1, corn.RegionPrestigeIndex);
			Assert.Empty(corn.PlayerFarms);
			Assert.DoesNotContain("PrestigeFarm(Clone)", game.Screen());
		}
	}

	[Fact]
	public void ThePrestigeListShowsEveryRegionAndAPrestigeElsewhereKeepsEachContinentsCoins()
	{
		using (Game game = Player("2000000000", 2))
		{
			// playing in a second continent
			PlayerPrefs.SetInt("PLAYER_CONTINENT_KEY_COUNT", 2);
			// A second continent is written straight into the saved values with 10 coins, one
			// region at a multiplier of 3125, and selected.
			PlayerPrefs.SetString("PLAYER_CONTINENT_KEY_NAME1", "Green Crop");
			PlayerPrefs.SetString("PLAYER_CONTINENT_KEY_CASH1", "10");
			PlayerPrefs.SetInt("PLAYER_CONTINENT_REGION_KEY_COUNTGreen Crop", 1);
			PlayerPrefs.SetString("PLAYER_REGION_KEY_NAMEGreen Crop0", "Green Corn");
			PlayerPrefs.SetFloat("PLAYER_REGION_KEY_REGION_MULTIPLIERGreen Crop0", 3125);
			PlayerPrefs.SetString("PLAYER_CURRENT_SELECTED_CONTINENT", "GreenCrops");
			PlayerPrefs.Save();
			game.Start();
			game.Run(6f);
			game.Tap("worldMapBtn");
			game.Run(1f);

			game.Tap("prestigeButton");
			game.Run(1f);
			string screen = game.Screen();
			// The list shows every region: Corn x1, Tomatto x5 and Green Corn x3125.
			Assert.Contains("PrestigeCropItem(Clone)/incomeMultiplierTxt: x1", screen);
			Assert.Contains("PrestigeCropItem(Clone)/incomeMultiplierTxt: x5", screen);
			Assert.Contains("PrestigeCropItem(Clone)/incomeMultiplierTxt: x3125", screen);
			game.Tap("PrestigeCropItem(Clone)/prestigeBtn");
			game.Run(1f);
			Assert.StartsWith("tapped", game.Tap("prestigeFarmUI/prestigeBtn"));
			game.Run(6f);
			// After a prestige and a restart, the Crops coins are down to 1B while the second
			// continent keeps its 10.
			game.Start();
			game.Run(6f);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(1000000000d, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal(10d, cPlayer.Instance.GetTotalCoins(ContinentID.GreenCrops));
		}
	}

	[Fact]
	public void WithoutEnoughCoinsPrestigeSaysSoAndTakesNothing()
	{
		using (Game game = Player("500000000", 1))
		{
			game.Tap("worldMapBtn");
			game.Run(1f);
			game.Tap("prestigeButton");
			game.Run(1f);

			// 500M is below the 1B price, so the tap only shows the message, and the coins and
			// prestige index stay as they were.
			game.Tap("prestigeFarmUI/prestigeBtn");
			game.Run(0.5f);

			Assert.Contains("messageText: Not Enough Coins!", game.Screen());
			Assert.Equal(500000000d, cPlayer.Instance.GetTotalCoins(ContinentID.Crops));
			Assert.Equal(0, cPlayer.Instance.GetRegion(ContinentID.Crops, RegionID.Corn).RegionPrestigeIndex);
		}
	}

	[Fact]
	public void ReachingTomatosPriceLeadsToTheMapWithTomatosUnlockPointedAt()
	{
		using (Game game = Player("9999990", 1))
		{
			// 9,999,990 + 20 = 10,000,010 reaches Tomatto's 10M price, and within a second the
			// tutorial dialog appears.
			cPlayer.Instance.AddCoins(ContinentID.Crops, 20);
			game.Run(1f);
			Assert.Contains("TutorialDialog(Clone)/TextImage: [tutorial_text_8]", game.Screen());

			// Tapping the dialog opens the map with its blocker and an arrow on Tomatto's unlock
			// button, which can still be tapped.
			Assert.StartsWith("tapped", game.Tap("TutorialDialog(Clone)/blockerButton"));
			game.Run(1f);

			Assert.Empty(Headless.Exceptions);
			Assert.True(Find("blocker").activeSelf);
			Assert.NotNull(Find("Tomatto/lockedStateGameObject/unlockButton/TutorialArrow(Clone)"));
			Assert.StartsWith("tapped", game.Tap("Map(Clone)/Tomatto/lockedStateGameObject/unlockButton"));
		}
	}
}
