/*
 * Tests hiring, assigning and boosting the managers of the tractor, the van and the farms.
 * ReturningPlayer saves coins and farms and then starts again. Hire opens a managers dialog from a
 * given button, hires, and closes the dialog. Restart calls PlayerPrefs.Save before starting, so
 * values written straight into PlayerPrefs between steps are read by the next start. Several tests
 * use this to edit saved manager values by index, such as the boost type, end time and ready time,
 * and then check what the game does with them on loading.
 */
using UnityEngine;
using Xunit;

public class ManagerTests
{
	/// <summary>A returning player (tutorial done) with farms (the first at level 5, where managers open) and coins, set
	/// through the saved values before a start.</summary>
	static Game ReturningPlayer(int farms, string coins)
	{
		Game game = new Game();
		game.Run(2f);
		PlayerPrefs.SetString("PLAYER_CONTINENT_KEY_CASH0", coins);
		int[] levels = new int[farms];
		// Only the first farm gets level 5. For example, 4 farms give the levels {5, 1, 1, 1}.
		for (int i = 0; i < farms; i++) levels[i] = i == 0 ? 5 : 1;
		Game.SaveFarms(levels);
		// The values are saved before the start that loads them.
		PlayerPrefs.Save();
		game.Start();
		game.Run(4f);
		return game;
	}

	static void Hire(Game game, string managerButton)
	{
		// Each of the three taps must hit an active button, so a hire that cannot happen fails
		// here instead of going on silently.
		Assert.StartsWith("tapped", game.Tap(managerButton));
		game.Run(1f);
		Assert.StartsWith("tapped", game.Tap("hireManagerBtn"));
		game.Run(1f);
		Assert.StartsWith("tapped", game.Tap("FarmManagers(Clone)/closeBtn"));
		game.Run(1f);
	}

	static void Restart(Game game)
	{
		PlayerPrefs.Save();
		game.Start();
		game.Run(4f);
	}

	/// <summary>
	/// These are the player's total coins, read from the singleton.
	/// </summary>
	static double Coins { get { return cPlayer.Instance.GetTotalCoins(); } }

	[Fact]
	public void TheManagersDialogOfTheTractorTheVanAndAFarmShowsItsHeadingNextCostAndRows()
	{
		using (Game game = ReturningPlayer(1, "5000"))
		{
			// The tractor, van and farm buttons each open the same FarmManagers dialog with their
			// own heading.
			foreach (string[] dialog in new[] { new[] { "tractorManagerButton", "Collection Manager" },
				new[] { "miniVanManagerButton", "Shipping Manager" }, new[] { "FarmPatch(Clone)/managerButton", "Farm Manager" } })
			{
				Assert.StartsWith("tapped", game.Tap(dialog[0]));
				game.Run(1f);
				string screen = game.Screen();
				Assert.Contains("FarmManagers(Clone)/headingTxt: " + dialog[1], screen);
				// The trailing newline pins the text to exactly "100", so a value such as "100K"
				// does not match.
				Assert.Contains("FarmManagers(Clone)/nextManagerCostTxt: 100\n", screen);
				game.Tap("FarmManagers(Clone)/closeBtn");
				game.Run(1f);
			}
			// After two tractor hires, the first manager is assigned, the second is listed with an
			// Assign button, and the next hire costs 10K.
			Hire(game, "tractorManagerButton");
			Hire(game, "tractorManagerButton");
			game.Tap("tractorManagerButton");
			game.Run(1f);

			string rows = game.Screen();
			Assert.Empty(Headless.Exceptions);
			Assert.Contains("assignedManagerParent/AssignedManager(Clone)/nameTxt: " + cGameplay.Instance.PlayerTractorManager.Name, rows);
			Assert.Contains("unassignedManagersParent/Manager(Clone)/assignBtnTxt: Assign", rows);
			Assert.Contains("nextManagerCostTxt: 10K", rows);
		}
	}

	[Fact]
	public void HiringPaysTheCostGivesRankBoostAndNameAndTakesTheEmptySlotSaved()
	{
		using (Game game = ReturningPlayer(1, "5000"))
		{
			Hire(game, "tractorManagerButton");
			// The first hire costs 100 and the second 1000, so 5000 becomes 4900 and then 3900.
			Assert.Equal(4900, Coins);
			mPlayerManager first = cGameplay.Instance.PlayerTractorManager;
			Assert.NotNull(first);
			Assert.Contains(first.Name, cEconomyReader.Instance.MaleManagersNameList);
			Hire(game, "tractorManagerButton");
			Assert.Equal(3900, Coins);
			// The second hire does not replace the assigned manager: the tractor keeps the first
			// ID.
			Assert.Equal(first.ID, cGameplay.Instance.PlayerTractorManager.ID);

			Restart(game);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(3900, Coins);
			// Both hires are saved under Corn, and the per-region count for Tomatto stays 0.
			Assert.Equal(2, cManager.Instance.GetManagers(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor).Count);
			Assert.Equal(2, cManager.Instance.GetManagersCount(ContinentID.Crops, RegionID.Corn));
			Assert.Equal(0, cManager.Instance.GetManagersCount(ContinentID.Crops, RegionID.Tomatto));
			Assert.Equal(first.Name, cGameplay.Instance.PlayerTractorManager.Name);
			Assert.Equal(first.BoostType, cGameplay.Instance.PlayerTractorManager.BoostType);
		}
	}

	[Fact]
	public void WithoutEnoughCoinsTheHireButtonIsOffAndAHireSpendsNothing()
	{
		using (Game game = ReturningPlayer(1, "50"))
		{
			game.Tap("tractorManagerButton");
			game.Run(1f);
			// With 50 coins against a cost of 100, the hire button does not respond to a tap.
			Assert.DoesNotContain("tapped", game.Tap("hireManagerBtn"));

			// Calling HireManager on the view directly still spends nothing and hires no one.
			GameObject.FindObjectOfType<rFarmManagers>().farmManagersView.HireManager();

			Assert.Equal(50, Coins);
			Assert.Equal(0, cManager.Instance.GetManagersCount());
			Assert.Null(cGameplay.Instance.PlayerTractorManager);
		}
	}

	[Fact]
	public void AssignedManagersRunTheFarmTractorAndVanAloneAndSwapsAndUnassignsAreSaved()
	{
		using (Game game = ReturningPlayer(1, "5000"))
		{
			Hire(game, "tractorManagerButton");
			Hire(game, "miniVanManagerButton");
			Hire(game, "FarmPatch(Clone)/managerButton");
			double before = Coins;
			// With the farm, tractor and van all managed, 40 seconds with no taps still earn
			// coins.
			game.Run(40f);
			Assert.True(Coins > before);

			Hire(game, "tractorManagerButton");
			// The extra hire stays unassigned. Its ID is found so the swap can be checked.
			int second = cManager.Instance.GetManagers(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor).Find(m => !m.IsAssigned).ID;
			game.Tap("tractorManagerButton");
			game.Run(1f);
			// Assigning from the unassigned row swaps that manager onto the tractor.
			Assert.StartsWith("tapped", game.Tap("unassignedManagersParent/Manager(Clone)/assignBtn"));
			game.Run(1f);
			Assert.Equal(second, cGameplay.Instance.PlayerTractorManager.ID);
			// The assigned row's button unassigns the manager. Without a tractor manager, idle
			// cash drops to 0.
			Assert.StartsWith("tapped", game.Tap("AssignedManager(Clone)/assignBtn"));
			game.Run(1f);
			Assert.False(cGameplay.Instance.TractorHasManager);
			Assert.Equal(0, cPlayer.Instance.GetIdleCash());

			// After a restart the tractor is still unmanaged while the van keeps its manager, so
			// 40 seconds bring in no coins.
			Restart(game);

			Assert.Empty(Headless.Exceptions);
			Assert.False(cGameplay.Instance.TractorHasManager);
			Assert.True(cGameplay.Instance.MiniVanHasManager);
			Assert.True(cManager.Instance.GetManagers(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor).TrueForAll(m => !m.IsAssigned));
			before = Coins;
			game.Run(40f);
			Assert.Equal(before, Coins);
		}
	}

	[Fact]
	public void ABoostAppliesItsEffectForItsTimeThenWaitsThenIsReadyAndEndsBackAtTheUnboostedValues()
	{
		using (Game game = ReturningPlayer(1, "5000"))
		{
			Hire(game, "tractorManagerButton");
			Hire(game, "FarmPatch(Clone)/managerButton");
			// Both managers cut the upgrade price (the boost type is saved by name): the farm's first is an executive (60%),
			// the tractor's a junior (20%).
			for (int i = 0; i < 2; i++) PlayerPrefs.SetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + i, "UpgradeCost");
			// With both managers cutting the upgrade price, the farm's factor becomes 1 − 0.6 =
			// 0.4 and the tractor's 1 − 0.2 = 0.8.
			Restart(game);
			vFarmPatch farm = cGameplay.Instance.FarmPatchViews[0];

			Assert.StartsWith("tapped", game.Tap("managerBoostBtn"));
			Assert.StartsWith("tapped", game.Tap("tractorManagerBoostButton"));
			game.Run(2f);
			Assert.Equal(0.4, farm.GetUpgradeCostFactor(), 6);
			Assert.Equal(0.8, cGameplay.Instance.GetTractorUpgradeBoostMultiplier(), 6);
			Assert.Contains("managerBoostTimerText: ", game.Screen());

			// The boosts end a few seconds after the next start.
			int end = cUtils.Instance.GetSystemTimeNow() + 4;
			// The end time is saved for both managers before the restart. The loop then runs
			// frames until the clock passes the end, and the extra 1.1 seconds let the end be
			// handled.
			for (int i = 0; i < 2; i++) PlayerPrefs.SetInt("PLAYER_MANAGER_KEY_BOOST_TIME" + i, end);
			Restart(game);
			farm = cGameplay.Instance.FarmPatchViews[0];
			Assert.Equal(0.4, farm.GetUpgradeCostFactor(), 6);
			while (cUtils.Instance.GetSystemTimeNow() <= end) game.Run(0.2f);
			game.Run(1.1f);

			// Once the boosts end, both values go back to 1 and the tractor's manager is Waiting.
			// The timer shows 39 minutes, and the boost button cannot be tapped.
			Assert.Equal(1, farm.GetUpgradeCostFactor(), 6);
			Assert.Equal(1, cGameplay.Instance.GetTractorUpgradeBoostMultiplier(), 6);
			Assert.Equal(ManagerBoostState.Waiting, cGameplay.Instance.PlayerTractorManager.CurrentState);
			Assert.Contains("managerBoostTimerText: 39m", game.Screen());
			Assert.DoesNotContain("tapped", game.Tap("managerBoostBtn"));

			// A ready time one second in the past makes the managers Ready at the next start, so
			// the boost can be tapped again.
			for (int i = 0; i < 2; i++) PlayerPrefs.SetInt("PLAYER_MANAGER_KEY_READY_TIME" + i, cUtils.Instance.GetSystemTimeNow() - 1);
			Restart(game);

			Assert.Empty(Headless.Exceptions);
			Assert.Equal(ManagerBoostState.Ready, cGameplay.Instance.PlayerTractorManager.CurrentState);
			Assert.StartsWith("tapped", game.Tap("managerBoostBtn"));
		}
	}

	[Fact]
	public void IdleIncomeShowsOnceTheTractorAndVanAreManagedAndFollowsTheLevels()
	{
		using (Game game = ReturningPlayer(1, "5000"))
		{
			Hire(game, "FarmPatch(Clone)/managerButton");
			Hire(game, "tractorManagerButton");
			// A managed farm and tractor are not enough. The idle income only shows once the van
			// is managed as well.
			Assert.DoesNotContain("idleCashText", game.Screen());
			Hire(game, "miniVanManagerButton");
			double idle = cPlayer.Instance.GetIdleCash();
			Assert.True(idle > 0);
			// The text is the idle cash per second, formatted by the same currency helper the HUD
			// uses.
			Assert.Contains("idleCashText: " + cUtils.Instance.GetUICurrency(idle) + "/s", game.Screen());

			// Raising the van and tractor by 10 levels changes the idle cash, and the text follows
			// within a second.
			cGameplay.Instance.UpgradeMiniVanLevel(10);
			cGameplay.Instance.UpgradeTractorLevel(10);
			game.Run(1f);

			Assert.Empty(Headless.Exceptions);
			Assert.NotEqual(idle, cPlayer.Instance.GetIdleCash());
			Assert.Contains("idleCashText: " + cUtils.Instance.GetUICurrency(cPlayer.Instance.GetIdleCash()) + "/s", game.Screen());
		}
	}

	[Fact]
	public void TheOverviewListsTractorVanAndFarmsAndActivateAllAfterItsAdBoostsEveryAssignedManager()
	{
		using (Game game = ReturningPlayer(4, "5000"))
		{
			Hire(game, "tractorManagerButton");
			Hire(game, "miniVanManagerButton");
			Hire(game, "FarmPatch(Clone)/managerButton");
			// Setting the first three saved boost types to WorkingSpeed gives each machine's row
			// its own kind of speed boost.
			for (int i = 0; i < 3; i++) PlayerPrefs.SetString("PLAYER_MANAGER_KEY_BOOST_TYPE" + i, "WorkingSpeed");
			Restart(game);
			Assert.StartsWith("tapped", game.Tap("managersBtn"));
			game.Run(1f);
			string screen = game.Screen();
			// The list holds one row for the tractor, one for the van and one for each of the four
			// farms, with their levels.
			foreach (string row in new[] { "Tractor Level 1", "Mini Van Level 1", "Farm 1 Level 5", "Farm 4 Level 1" })
			{
				Assert.Contains("overViewCellPrefab(Clone)/detailsText: " + row, screen);
			}
			Assert.Contains("contributionPercentage: 100.00 %", screen);
			// Farms 2 to 4 have no manager, so their rows say so.
			Assert.Contains("managerNameText: No Manager Assigned!", screen);
			// the tractor's row comes before the farm's: the tractor loads, the farm farms, as the managers dialog says
			Assert.True(screen.IndexOf("x Loading Speed Boost") >= 0 && screen.IndexOf("x Loading Speed Boost") < screen.IndexOf("x Farming Speed Boost"));

			// With a video result of 1, confirming the ad boosts no manager.
			Adunion4Unity.VideoResult = 1;
			Assert.StartsWith("tapped", game.Tap("activateAllBoostsButton"));
			game.Run(1f);
			Assert.StartsWith("tapped", game.Tap("CommonDialog(Clone)/commonDialogUI/confirmBtn"));
			game.Run(4f);
			Assert.True(cGameplay.Instance.PlayerTractorManager.RemainingBoostTime <= 0);

			// With a result of 0, the button boosts every assigned manager without a confirm tap
			// and closes the overview.
			Adunion4Unity.VideoResult = 0;
			Assert.StartsWith("tapped", game.Tap("activateAllBoostsButton"));
			game.Run(4f);

			Assert.Empty(Headless.Exceptions);
			Assert.DoesNotContain("FarmOverview(Clone)", game.Screen());
			Assert.True(cGameplay.Instance.PlayerTractorManager.RemainingBoostTime > 0);
			Assert.True(cGameplay.Instance.PlayerMiniVanManager.RemainingBoostTime > 0);
			Assert.True(cGameplay.Instance.FarmPatchViews[0].playerManager.RemainingBoostTime > 0);
		}
	}
}
