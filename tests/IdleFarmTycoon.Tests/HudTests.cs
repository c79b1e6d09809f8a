/*
 * Drives the HUD, its dialogs and its notifications from start to end, as a player would. Each
 * test builds a returning player from saved values, starts the game again on them, then taps named
 * buttons, runs frames and checks the text dump from Screen and the singletons' state. Returning,
 * Restart and AddFarms are the shared steps. Restart sends an application pause before starting
 * again, so whatever the game does when the app is left happens before the new start reads the
 * saved values. Tests that end by asserting an empty Headless.Exceptions also require that no
 * frame threw anywhere along the way.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>A returning player: the tutorial done, farm 1 at level 10 (so farm 2 can be bought), the given coins and saved values.</summary>
	static Game Returning(string coins, params (string key, int value)[] saved)
	{
		Game game = new Game();
		game.Run(5f);
		// The saved values are written only after a first 5-second run on a fresh folder. They
		// take effect through the restart at the end of this method.
		Game.SaveFarms(10);
		// Coins are saved as a string under the cash key of continent 0. For example, "1000"
		// starts the player with 1000 coins.
		PlayerPrefs.SetString("PLAYER_CONTINENT_KEY_CASH0", coins);
		foreach (var value in saved) PlayerPrefs.SetInt(value.key, value.value);
		Restart(game);
		return game;
	}

	static void Restart(Game game)
	{
		// The pause comes before Start, as when the app is left, so the new start follows whatever
		// the game does on pause.
		Headless.SendApplicationPause(true);
		game.Start();
		game.Run(5f);
	}

	static void AddFarms(Game game, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Each purchase must find the unlock button active, which takes enough coins and farm
			// 1 at level 10. The 2 seconds let the new farm and whatever it unlocks settle before
			// the next check.
			Assert.StartsWith("tapped", game.Tap("unlockFarmPatchButton"));
			game.Run(2f);
		}
	}

	[Fact]
	public void RewardsAreCreditedAndTheHudTotalsFollow()
	{
		using (Game game = Returning("1000"))
		{
			// Rewards are credited through the HUD animation and not at once. The 2-second run
			// lets them land: 1000 + 250 = 1250 coins, shown as "1.25K".
			cHUD.Instance.AnimateReward(250, RewardType.Cash);
			cHUD.Instance.AnimateReward(7, RewardType.SuperCash);
			game.Run(2f);

			Assert.Equal(1250, cPlayer.Instance.GetTotalCoins());
			Assert.Equal(7, cPlayer.Instance.SuperCash);
			Assert.Contains("cashPanel/cashText: 1.25K", game.Screen());
			Assert.Contains("superCashPanel/superCashText: 7", game.Screen());
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void TheHudUnlocksWithTheFarmsEachButtonWithItsArrowUntilItIsSavedAsSeen()
	{
		// the map was opened before: its arrow is not shown again
		using (Game game = Returning("20000", ("PLAYER_KEY_HUD_UNLOCKS4", 1)))
		{
			// With only one farm the boost button is not active yet, so Tap reports that no active
			// button was found.
			Assert.StartsWith("no active button", game.Tap("boostBtn"));

			// Each bought farm unlocks the next HUD button with a tutorial arrow. Farm 2 unlocks
			// boost, farm 3 the super cash store, and farm 4 the world map, whose arrow stays
			// hidden because its unlock key is already saved as 1.
			AddFarms(game, 1);
			Assert.Contains("bottomPanel/boostBtn/TutorialArrow(Clone)", game.Screen());
			Assert.DoesNotContain("superCashStoreBtn/TutorialArrow", game.Screen());

			AddFarms(game, 1);
			Assert.Contains("bottomPanel/superCashStoreBtn/TutorialArrow(Clone)", game.Screen());
			Assert.DoesNotContain("worldMapBtn/TutorialArrow", game.Screen());

			AddFarms(game, 1);
			Assert.True(UnityEngine.Object.FindObjectOfType<rHUD>().worldMapBtn.gameObject.activeInHierarchy);
			Assert.DoesNotContain("worldMapBtn/TutorialArrow", game.Screen());
		}
	}

	[Fact]
	public void TheDailyBonusIsOfferedFirstThenClaimedAndOpensAtLaunchWhenDueAgain()
	{
		using (Game game = Returning("20000"))
		{
			AddFarms(game, 1);
			// The daily bonus is first offered as a notification once the second farm is bought,
			// not as a dialog at launch.
			Assert.Contains("NotificationDailyBonus/notificationText: Daily Bonus!", game.Screen());

			game.Tap("NotificationDailyBonus/notificationButton");
			game.Run(1f);
			// The first cell is the current day, and its reward is 5 gems.
			Assert.Contains("DailyBonus(Clone)/rewardCells[0]/dayText: Today", game.Screen());
			Assert.Contains("DailyBonus(Clone)/currentRward/gemsAmountText: 5", game.Screen());
			game.Tap("claimButton");
			game.Run(1f);

			Assert.Equal(5, cPlayer.Instance.SuperCash);
			Assert.Contains("DailyBonusCardView(Clone)/titleText: Daily Bonus Claimed!", game.Screen());
			Assert.DoesNotContain("NotificationDailyBonus", game.Screen());
			// Claiming moves the claim day to 2 and sets the next claim time one day (86400 s)
			// ahead. The range allows up to 10 seconds between the claim and this check.
			Assert.Equal(2, cMasterPrefs.Instance.DailyBonusClaimDay);
			Assert.InRange(cMasterPrefs.Instance.DailyBonusClaimTime - cUtils.Instance.GetSystemTimeNow(), 86390, 86400);

			// The next claim is not due yet, so a start does not open the dialog.
			Restart(game);
			Assert.DoesNotContain("DailyBonus(Clone)", game.Screen());

			// A claim time one second in the past makes the bonus due. The next start opens it by
			// itself, with day 1 marked Claimed and day 2 current.
			PlayerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_TIME", cUtils.Instance.GetSystemTimeNow() - 1);
			Restart(game);
			Assert.Contains("DailyBonus(Clone)/rewardCells[0]/dayText: Claimed", game.Screen());
			Assert.Contains("DailyBonus(Clone)/currentRward/dayText: Day 2", game.Screen());
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void MultiplierAndBundleDaysGiveFreeBoostsAndTheCycleWrapsAfterDay14()
	{
		// A saved claim day of 3 selects that day's reward, which the asserts show is one 2x boost
		// and no gems.
		using (Game game = Returning("1000", ("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", 3)))
		{
			// Open followed by a direct claim skips the taps. The boost lands in the inventory at
			// once, with no frames run.
			cDailyBonus.Instance.Open();
			cDailyBonus.Instance.ClaimDailyBonusReward();
			Assert.Equal(1, cPremiumBoosts.Instance.Inventory.Find(b => b.Multiplier == 2).Count);
			Assert.Equal(0, cPlayer.Instance.SuperCash);

			// Day 14 is the last of the cycle. Its claim gives 50 gems with a 4x and a 10x boost,
			// and then the claim day wraps back to 1.
			PlayerPrefs.SetInt("PLAYER_KEY_DAILY_BONUS_CLAIM_DAY", 14);
			Restart(game);
			cDailyBonus.Instance.Open();
			cDailyBonus.Instance.ClaimDailyBonusReward();
			game.Run(1f);
			Assert.Equal(50, cPlayer.Instance.SuperCash);
			Assert.Equal(1, cPremiumBoosts.Instance.Inventory.Find(b => b.Multiplier == 4).Count);
			Assert.Equal(1, cPremiumBoosts.Instance.Inventory.Find(b => b.Multiplier == 10).Count);
			Assert.Equal(1, cMasterPrefs.Instance.DailyBonusClaimDay);
		}
	}

	[Fact]
	public void TheMissionBarFollowsTheCurrentMissionWhichIsClaimedInTheDialogForItsReward()
	{
		using (Game game = Returning("20000"))
		{
			// The bar's text fields are read directly. With one farm, the first mission "Own 2
			// farms" stands at 0%.
			rHUDMissions bar = UnityEngine.Object.FindObjectOfType<rHUDMissions>();
			Assert.Equal("Own 2 farms", bar.missionInfoTitle.text);
			Assert.Equal("0%", bar.missionInfoPercentage.text);

			AddFarms(game, 1);
			// Buying the second farm completes the mission. The bar reaches 100% and the button
			// switches its icon to the tick.
			Assert.Equal("100%", bar.missionInfoPercentage.text);
			Assert.Contains("missionButton/missionButtonTick: [mission_tick]", game.Screen());

			game.Tap("missionButton");
			game.Run(1f);
			Assert.Contains("Missions(Clone)/descriptionText: Own 2 farms.", game.Screen());
			double coins = cPlayer.Instance.GetTotalCoins();
			game.Tap("Missions(Clone)/claimButton");
			game.Run(1f);

			// The mission's reward is 100 coins. Claiming closes the dialog and moves the bar to
			// mission 1, with the icon back in place of the tick.
			Assert.Equal(coins + 100, cPlayer.Instance.GetTotalCoins());
			Assert.DoesNotContain("/Missions(Clone)", game.Screen());
			Assert.Equal("Farm 1 to level 10", bar.missionInfoTitle.text);
			Assert.Contains("missionButton/missionButtonIcon: [mission_icon]", game.Screen());

			Restart(game);
			// After a restart, mission 0 is still claimed and mission 1 is current, so both are
			// read back from the saved values.
			Assert.Equal(1, cMissions.Instance.CurrentMission.ID);
			Assert.True(cMissions.Instance.FindMissionByID(0).State.Claimed);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void NotificationEntriesShowRunTheirActionWhenTappedAndGoAwayWhenRemoved()
	{
		using (Game game = Returning("20000"))
		{
			AddFarms(game, 1);
			// The restart makes the completed mission show up as a notification at launch.
			Restart(game);
			Assert.Contains("NotificationMissionComplete/notificationText: Mission Complete!", game.Screen());

			// Tapping the entry runs its action, which opens the Missions dialog, and removes only
			// that entry. The daily bonus entry stays.
			game.Tap("NotificationMissionComplete/notificationButton");
			game.Run(1f);
			Assert.Contains("Missions(Clone)/descriptionText: Own 2 farms.", game.Screen());
			Assert.DoesNotContain("NotificationMissionComplete", game.Screen());
			Assert.Contains("NotificationDailyBonus", game.Screen());

			// Removing an entry by its type takes it off the screen within 0.1 seconds of frames.
			cNotifications.Instance.RemoveNotification(NotificationType.DailyBonus);
			game.Run(0.1f);
			Assert.DoesNotContain("NotificationDailyBonus", game.Screen());
		}
	}

	[Fact]
	public void SettingsToggleAreSavedAndTheMusicMutes()
	{
		using (Game game = Returning("1000"))
		{
			game.Tap("settingsBtn");
			game.Run(0.5f);
			Assert.Contains("musicButton/OnState: Music On", game.Screen());

			// The toggles are tapped without running frames in between, so each one changes its
			// state and the music mute at once.
			game.Tap("musicButton");
			game.Tap("soundButton");
			game.Tap("notificationButton");
			Assert.Contains("musicButton/OffState: Music Off", game.Screen());
			Assert.Contains("soundButton/OffState: Sound Off", game.Screen());
			Assert.Contains("notificationButton/OffState: Notifications Off", game.Screen());
			Assert.True(cGameAudio.Instance.musicAudioSource.mute);
			game.Tap("Settings(Clone)/closeButton");
			game.Run(0.5f);
			Assert.DoesNotContain("Settings(Clone)", game.Screen());

			// After a restart, all three toggles come back from the saved values, including the
			// mute on the music source.
			Restart(game);
			Assert.True(cGameAudio.Instance.musicAudioSource.mute);
			Assert.False(cMasterPrefs.Instance.IsSoundOn);
			Assert.False(cMasterPrefs.Instance.IsNotificationOn);
			// Tapping music again turns it back on and unmutes the source, again with no frames
			// run.
			game.Tap("settingsBtn");
			game.Tap("musicButton");
			Assert.False(cGameAudio.Instance.musicAudioSource.mute);
			Assert.True(cMasterPrefs.Instance.IsMusicOn);
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void RateUsIsOfferedAtTheThirdFarmAndRatingOpensTheStoreAndEndsTheOffers()
	{
		using (Game game = Returning("20000"))
		{
			// Farm 2 does not offer a rating. Farm 3, the third farm owned, brings up the RateUs
			// dialog.
			AddFarms(game, 1);
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());
			AddFarms(game, 1);
			Assert.Contains("RateUs(Clone)", game.Screen());

			// In the headless run, opening a URL is printed to the console, so standard output is
			// captured around the tap and restored even if the tap throws.
			TextWriter stdout = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try { game.Tap("rateUsBtn"); }
			finally { Console.SetOut(stdout); }
			game.Run(0.5f);

			// The store link is built from the app identifier.
			Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=" + Application.identifier, printed.ToString());
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());
			Assert.True(cMasterPrefs.Instance.IsRateUsComplete);
			// Once the rating is complete, a later check offers nothing even after 10 seconds of
			// frames.
			cGameplay.Instance.CheckforRateUs(13);
			game.Run(10f);
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void LaterCountsAndTheFifthLaterEndsTheOffers()
	{
		// The saved show count of 4 sets up a single further offer.
		using (Game game = Returning("1000", ("PLAYER_RATE_US_SHOW_COUNT", 4)))
		{
			// A check with 12 shows no dialog, while 13 brings one up.
			cGameplay.Instance.CheckforRateUs(12);
			game.Run(2f);
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());

			cGameplay.Instance.CheckforRateUs(13);
			game.Run(2f);
			// Later raises the show count to 5, after which the check with 23 offers nothing more.
			game.Tap("laterBtn");
			game.Run(0.5f);
			Assert.Equal(5, cMasterPrefs.Instance.CurrentRateUsShowCount);
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());

			cGameplay.Instance.CheckforRateUs(23);
			game.Run(2f);
			Assert.DoesNotContain("RateUs(Clone)", game.Screen());
		}
	}

	[Fact]
	public void TheStoryPausesAtEachAnimationEventForATapAndTheLastTapEndsIt()
	{
		using (Game game = Returning("1000"))
		{
			bool ended = false;
			// The callback runs only when the story ends, so ended records whether and when that
			// happens.
			cStory.Instance.Open(() => ended = true);
			game.Run(0.5f);
			eStoryAnimator animator = UnityEngine.Object.FindObjectOfType<eStoryAnimator>();
			// The story mutes the music while it plays, and the tap button stays inactive until an
			// animation event arrives.
			Assert.True(cGameAudio.Instance.musicAudioSource.mute);
			Assert.StartsWith("no active button", game.Tap("tapButton"));

			// Each animation event stops the animator (speed 0) and shows "Tap to continue". The
			// tap sets the speed back to 1 and hides the button again.
			animator.TychoonAnimationCompleted();
			Assert.Equal(0f, animator.GetComponent<Animator>().speed);
			Assert.Contains("StoryView(Clone)/tapToContinue: Tap to continue", game.Screen());
			game.Tap("tapButton");
			Assert.Equal(1f, animator.GetComponent<Animator>().speed);
			Assert.StartsWith("no active button", game.Tap("tapButton"));

			animator.FarmerHumiliationAnimationCompleted();
			game.Tap("tapButton");
			// After the end event, the callback has still not run; only the tap that follows ends
			// the story.
			animator.StoryEndAnimationCompleted();
			Assert.False(ended);
			game.Tap("tapButton");
			game.Run(0.5f);

			Assert.True(ended);
			Assert.True(cMasterPrefs.Instance.StorySeen);
			// Ending the story saves it as seen, unmutes the music and closes the view.
			Assert.False(cGameAudio.Instance.musicAudioSource.mute);
			Assert.DoesNotContain("StoryView(Clone)", game.Screen());
			Assert.Empty(Headless.Exceptions);
		}
	}

	[Fact]
	public void DialogsOpenAndCloseWithTheirCallbacks()
	{
		using (Game game = Returning("100"))
		{
			// With 100 coins, buying a farm shows a "Not Enough Coins!" floater, which is gone
			// within 3 seconds.
			game.Tap("unlockFarmPatchButton");
			game.Run(0.1f);
			Assert.Contains("Floater(Clone)/UiContainer/messageTextContainer/messageText: Not Enough Coins!", game.Screen());
			game.Run(3f);
			Assert.DoesNotContain("Floater(Clone)", game.Screen());

			string called = "";
			// The callbacks are passed as close, then confirm. The confirm button runs only the
			// confirm callback and the blocker runs only the close callback, so the two dialogs
			// build "yesclose".
			cCommonDialog.Instance.ShowCommonDialog("Title", "Body", null, "Yes", () => called += "close", () => called += "yes");
			game.Run(0.5f);
			Assert.Contains("CommonDialog(Clone)/commonDialogUI/confirmBtn/confirmBtnTxt: Yes", game.Screen());
			game.Tap("confirmBtn");
			game.Run(0.5f);
			Assert.DoesNotContain("CommonDialog(Clone)", game.Screen());
			cCommonDialog.Instance.ShowCommonDialog("Title", "Body", null, "Yes", () => called += "close", () => called += "yes");
			game.Tap("CommonDialog(Clone)/blockerButton");
			game.Run(0.5f);
			Assert.Equal("yesclose", called);
			Assert.DoesNotContain("CommonDialog(Clone)", game.Screen());

			// The confirm dialog shows 1500 as "1.5K" beside the price of 20, and its close button
			// removes it.
			cConfirmDialog.Instance.Open(1500, 20, MarketItemType.Coin, "coins1h");
			game.Run(0.5f);
			Assert.Contains("ConfirmPurchase(Clone)/amountTxt: 1.5K", game.Screen());
			Assert.Contains("ConfirmPurchase(Clone)/priceTxt: 20", game.Screen());
			game.Tap("ConfirmPurchase(Clone)/closeBtn");
			game.Run(0.5f);
			Assert.DoesNotContain("ConfirmPurchase(Clone)", game.Screen());
			Assert.Empty(Headless.Exceptions);
		}
	}
}
