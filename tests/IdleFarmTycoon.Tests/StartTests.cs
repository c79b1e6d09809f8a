/*
 * Follows start-up in the headless host: the loading screen, a new player's first screen, number
 * parsing under a decimal-comma locale, and what a restart keeps before and after the tutorial is
 * finished.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerReachesTheFarmWithTheHudAndTheFirstTutorialStep()
	{
		using (Game game = new Game())
		{
			game.Run(2.5f);
			// At 2.5 seconds the loading logo is up; by 10 seconds loading has completed and the
			// farm, HUD and first tutorial step show.
			Assert.True(Object.FindObjectOfType<rLoading>().logo.gameObject.activeSelf);
			game.Run(7.5f);

			Assert.Empty(Headless.Exceptions);
			Assert.True(cLoading.Instance.loadingCompleted);
			string screen = game.Screen();
			Assert.Contains("Canvas/Lower/Gameplay(Clone)", screen);
			Assert.Contains("Hud(Clone)/topPanel/cashPanel/cashText: 10", screen);
			Assert.Contains("UnlockFarmPatch(Clone)/unlockFarmPatchButton/costText: 10", screen);
			Assert.Contains("TutorialDialog(Clone)/TextImage: [tutorial_text_1]", screen);
		}
	}

	[Fact]
	public void UnderALocaleWithADecimalCommaTheEconomyIsReadAsTheDataFileWritesIt()
	{
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// Under de-DE the dot is a group separator, so "0.5" parsed with the thread culture would
		// become 5. The asserts check the economy values are read as the data file writes them.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			using (Game game = new Game())
			{
				game.Run(10f);

				Assert.Empty(Headless.Exceptions);
				Assert.Equal(0.5, cEconomyReader.Instance.FarmLevelsList[0].FarmingSpeed);
				// 3 * 1.05 = 3.15, compared to six decimal places.
				Assert.Equal(3 * 1.05, cTractor.Instance.GetUpgradeCost(1, 1), 6);
			}
		}
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
	}

	[Fact]
	public void WhileTheTutorialIsUnfinishedEveryStartBeginsAfresh()
	{
		using (Game game = new Game())
		{
			game.Run(10f);
			game.Tap("unlockFarmPatchButton");
			game.Run(1f);
			Assert.Single(cPlayer.Instance.GetPlayerFarms(ContinentID.Crops, RegionID.Corn));
			// One farm is bought, then the game is paused and restarted before the tutorial is
			// done.
			Headless.SendApplicationPause(true);

			game.Start();
			game.Run(10f);

			Assert.Empty(Headless.Exceptions);
			// The restart has wiped the farm, and cash is back to the starting 10.
			Assert.Empty(cPlayer.Instance.GetPlayerFarms(ContinentID.Crops, RegionID.Corn));
			Assert.Contains("cashText: 10", game.Screen());
		}
	}

	[Fact]
	public void AfterTheTutorialAStartKeepsTheFarmAndShowsNoTutorial()
	{
		using (Game game = new Game())
		{
			game.Run(8f);
			// The nine tutorial steps are tapped in order, each followed by 25 seconds for the
			// next step to appear, and every tap must land.
			foreach (string step in new[] { "TextBgImage", "unlockFarmPatchButton", "farmButton", "tractorButton", "miniVanButton",
				"FarmPatch(Clone)/upgradeButton", "upgradeBtn", "crossBtn", "TutorialDialog(Clone)/blockerButton" })
			{
				Assert.StartsWith("tapped", game.Tap(step));
				game.Run(25f);
			}
			Assert.True(cMasterPrefs.Instance.IsTutorialComplete);
			Headless.SendApplicationPause(true);

			game.Start();
			game.Run(8f);

			Assert.Empty(Headless.Exceptions);
			// The restart keeps the farm at level 2, raised by the upgrade step, and shows no
			// tutorial.
			Assert.Equal(2, cPlayer.Instance.GetPlayerFarms(ContinentID.Crops, RegionID.Corn)[0].Level);
			Assert.DoesNotContain("TutorialDialog", game.Screen());
		}
	}
}
