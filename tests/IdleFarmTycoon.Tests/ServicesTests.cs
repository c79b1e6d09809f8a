/*
 * Checks the services around the screens through the headless host. Pause writes the last play
 * time, and a resume or restart pays offline earnings from it. Pause also schedules Android
 * reminders, while analytics events are posted to a local HTTP Receiver. PlayFab title data,
 * banner ads, audio and language lookups are read after frames run. Most tests first call
 * PlayAFarmWithManagers so the farm earns idle cash, then use AwayFor to move the saved last play
 * time back before resuming or restarting.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using com.adjust.sdk;
using GameAnalyticsSDK;
using ProductManagementSDK;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;

/// <summary>The jobs beside the screens: pause and resume, welcome back, notifications, analytics, PlayFab, banner, audio, language.</summary>
public class ServicesTests
{
	/// <summary>
	/// The saved last play time for the corn region; AwayFor rewrites it, and the offline payout is
	/// worked out from it.
	/// </summary>
	const string LastPlayKey = "PLAYER_KEY_LAST_GAME_PLAY_TIMECropsCorn";

	/// <summary>Farm 1 bought, the tutorial done, a second session, and a manager on the farm, the tractor and the mini-van: the farm earns while away.</summary>
	static void PlayAFarmWithManagers(Game game)
	{
		// Ten seconds bring a new game to the farm, where the first patch can be bought.
		game.Run(10f);
		game.Tap("unlockFarmPatchButton");
		game.Run(1f);
		// Marking the tutorial complete before game.Start keeps the farm; StartTests shows that an
		// unfinished tutorial wipes it on each start.
		cMasterPrefs.Instance.IsTutorialComplete = true;
		game.Start();
		game.Run(5f);
		// One manager each on the farm, the tractor and the mini-van, all hired for the corn
		// region, makes idle cash positive.
		cGameplay.Instance.FarmPatchViews[0].AssignManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Farmer));
		cGameplay.Instance.AssignTractorManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.Tractor));
		cGameplay.Instance.AssignMiniVanManager(cManager.Instance.HireManager(ContinentID.Crops, RegionID.Corn, ManagerType.MiniVan));
		Assert.True(cPlayer.Instance.GetIdleCash() > 0);
	}

	static void AwayFor(int seconds)
	{
		// Moving the last play time back by the given seconds reads as an absence of that length;
		// saving lets the next resume or start see it.
		PlayerPrefs.SetInt(LastPlayKey, cUtils.Instance.GetSystemTimeNow() - seconds);
		PlayerPrefs.Save();
	}

	[Fact]
	public void PauseSavesThePlayTimeAndTheResumeWelcomesBackWithWhatTheFarmEarnedThenCollectingCreditsIt()
	{
		using (Game game = new Game())
		{
			PlayAFarmWithManagers(game);
			Headless.SendApplicationPause(true);
			// The pause writes the current time as the last play time, to within a second.
			Assert.InRange(cUtils.Instance.GetSystemTimeNow() - PlayerPrefs.GetInt(LastPlayKey), 0, 1);

			AwayFor(3600);
			Headless.SendApplicationPause(false);
			game.Run(1f);
			double coins = cPlayer.Instance.GetTotalCoins();
			// An hour away at idle cash per second: with idle = 2 the dialog reports 7200 coins.
			double earned = 3600 * cPlayer.Instance.GetIdleCash();
			Assert.Contains("bodyTxt: While you were away for 1h 0m, your farms earned " + cUtils.Instance.GetUICurrency(earned, true), game.Screen());
			game.Tap("confirmBtn");
			game.Run(3f);

			Assert.Empty(Headless.Exceptions);
			// Collecting credits at least the reported amount and at most 1% more, the slack for
			// income over the three seconds run. The last play time is then brought back up to
			// now.
			Assert.InRange(cPlayer.Instance.GetTotalCoins(), coins + earned, coins + earned * 1.01);
			Assert.InRange(cUtils.Instance.GetSystemTimeNow() - PlayerPrefs.GetInt(LastPlayKey), 0, 5);
		}
	}

	[Fact]
	public void AStartAfterDaysAwayPaysAtMostThreeDaysAndAShortAbsenceShowsNothing()
	{
		using (Game game = new Game())
		{
			PlayAFarmWithManagers(game);
			Headless.SendApplicationPause(true);
			// Ten days away is capped, so the dialog pays kMaxOfflineTime seconds of idle cash
			// rather than 864000.
			AwayFor(10 * 24 * 3600);
			game.Start();
			game.Run(5f);
			double earned = kGame.kMaxOfflineTime * cPlayer.Instance.GetIdleCash();
			Assert.Contains("your farms earned " + cUtils.Instance.GetUICurrency(earned, true) + " coins!", game.Screen());

			Headless.SendApplicationPause(true);
			// Thirty seconds away brings up no dialog at all.
			AwayFor(30);
			game.Start();
			game.Run(5f);
			Assert.Empty(Headless.Exceptions);
			Assert.DoesNotContain("CommonDialog", game.Screen());
		}
	}

	[Fact]
	public void OnPauseTheRemindersAreScheduledAtTheirTimesAndNoneWhenNotificationsAreOff()
	{
		using (Game game = new Game())
		{
			PlayAFarmWithManagers(game);
			// A bridge unlock 7200 seconds from now adds a fifth reminder, due in two hours.
			PlayerPrefs.SetInt("PLAYER_KEY_BARRIER_UNLOCKCropsCorn", cUtils.Instance.GetSystemTimeNow() + 7200);
			game.Start();
			game.Run(5f);
			Headless.SendApplicationPause(true);

			AndroidNotification[] scheduled = AndroidNotificationCenter.Scheduled.Values.ToArray();
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, AndroidNotificationCenter.Scheduled.Keys);
			Assert.Equal("Howdy! Come spend your $" + cUtils.Instance.GetUICurrency(cPlayer.Instance.GetIdleCash() * 4 * 3600), scheduled[0].Text);
			// Fire times are rounded to hours from now, in key order: 4, 24, 72 and 168 for the
			// return reminders and 2 for the bridge. The first text carries four hours of idle
			// cash.
			Assert.Equal(new[] { 4.0, 24, 72, 168, 2 }, scheduled.Select(n => Math.Round((n.FireTime - DateTime.Now).TotalHours)));
			Assert.Equal("Bridge is ready to unlock!", scheduled[4].Text);

			Headless.SendApplicationPause(false);
			// With notifications switched off, nothing is left scheduled after the next pause.
			cMasterPrefs.Instance.IsNotificationOn = false;
			game.Start();
			game.Run(5f);
			Headless.SendApplicationPause(true);
			Assert.Empty(AndroidNotificationCenter.Scheduled);
		}
	}

	/// <summary>An analytics server on a free port of this machine that keeps every body posted and answers with the given status.</summary>
	sealed class Receiver : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly ConcurrentQueue<string> Bodies = new ConcurrentQueue<string>();
		public readonly string Url;

		public Receiver(int status)
		{
			// Port 0 asks the system for a free port; the probe is stopped at once so HttpListener
			// can take that port as its prefix.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			// Serves requests on a background task; closing the listener in Dispose makes
			// GetContextAsync throw, which ends the loop.
			Task.Run(async () =>
			{
				while (true)
				{
					HttpListenerContext context;
					try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
					using (StreamReader reader = new StreamReader(context.Request.InputStream)) Bodies.Enqueue(reader.ReadToEnd());
					context.Response.StatusCode = status;
					context.Response.Close();
				}
			});
		}

		/// <summary>The bodies posted for an event, after frames have run (in real time too) for the posts to come back.</summary>
		public string[] Posted(Game game, string eventName, int expected)
		{
			// Polls up to 100 rounds of 0.1 game seconds and 20 ms of real time, because posts
			// complete off the frame loop. It stops once the expected count for the event has
			// arrived and otherwise returns whatever arrived.
			for (int i = 0; i < 100 && Bodies.Count(b => b.Contains("\"customevent\":\"" + eventName + "\"")) < expected; i++)
			{
				game.Run(0.1f);
				Thread.Sleep(20);
			}
			return Bodies.Where(b => b.Contains("\"customevent\":\"" + eventName + "\"")).ToArray();
		}

		public void Dispose() { listener.Close(); }
	}

	[Fact]
	public void AnEventTheGameSendsReachesTheAnalyticsServerWithItsFields()
	{
		using (Game game = new Game())
		using (Receiver receiver = new Receiver(200))
		{
			game.Run(5f);
			PMSServerController.SharedInstance().SetUrl(receiver.Url);
			Headless.SendApplicationPause(true);

			// Pausing sends a logout event, which must arrive once with event type 1, the PlayFab
			// id as user id, and the app id.
			string body = Assert.Single(receiver.Posted(game, "logout", 1));
			Assert.Contains("\"eventtype\":1", body);
			Assert.Contains("\"userid\":\"" + cPlayfabServer.Instance.PlayfabID + "\"", body);
			Assert.Contains("\"appid\":\"Idle Farm Tycoon\"", body);
		}
	}

	[Fact]
	public void AFailedPostIsSentOnceMoreInTheSessionAndThenNoMore()
	{
		using (Game game = new Game())
		using (Receiver receiver = new Receiver(500))
		{
			game.Run(5f);
			PMSServerController.SharedInstance().SetUrl(receiver.Url);
			Headless.SendApplicationPause(true);

			// The server answers 500 every time. Asking for three posts makes Posted wait all its
			// rounds, yet only two arrive: the first send and one retry.
			Assert.Equal(2, receiver.Posted(game, "logout", 3).Length);
		}
	}

	[Fact]
	public void PlayFabLogsInAndTheTitleDataIsSavedInPrefs()
	{
		using (Game game = new Game())
		{
			game.Run(5f);

			Assert.NotEqual("", cPlayfabServer.Instance.PlayfabID);
			Assert.Equal(cPlayfabServer.Instance.PlayfabID, PMSUserData.sharedData().userid);
			cMasterPrefs prefs = cMasterPrefs.Instance;
			// PlayFab title data read back from prefs: spin interval, gift min and max, and bird
			// min and max spawn times.
			Assert.Equal(new[] { 120, 90, 150, 90, 90 }, new[] { prefs.GetSpinWheelInterval(), prefs.GetGiftMinSpawnTime(), prefs.GetGiftMaxSpawnTime(),
				prefs.GetBirdMinSpawnTime(), prefs.GetBirdMaxSpawnTime() });
			Assert.True(prefs.GetAnalyticsEnable() && prefs.GetInterstatialsEnable());
			Assert.Equal("http://127.0.0.1:48080/DevAnalytics", prefs.GetAnalyticsURLDev());
		}
	}

	[Fact]
	public void ALaterSessionShowsTheBannerAndItsCallbackReportsTheImpressionAndOutsideCallsReachTheirServices()
	{
		using (Game game = new Game())
		{
			game.Run(10f);
			game.Tap("unlockFarmPatchButton");
			game.Run(1f);
			// Buying the first farm is tracked by Adjust and GameAnalytics, but the first session
			// shows no banner.
			Assert.Contains(kAdjust.kFarmAdded, Adjust.Tracked);
			Assert.Contains("design AddFarm1Corn", GameAnalytics.Sent);
			Assert.DoesNotContain(kAdjust.kBannerAdImpression, Adjust.Tracked);
			cMasterPrefs.Instance.IsTutorialComplete = true;
			game.Start();
			game.Run(5f);

			// The next session shows the banner in placement "7" and reports its impression;
			// hiding the banner clears the placement.
			Assert.Equal("7", Adunion4Unity.Instance.BannerPlacement);
			Assert.Contains(kAdjust.kBannerAdImpression, Adjust.Tracked);
			cAds.Instance.HideBannerAd();
			Assert.Null(Adunion4Unity.Instance.BannerPlacement);
		}
	}

	[Fact]
	public void MusicAndAmbiencePlayFromTheStartTheSoundsReachTheirSourceAndTheSettingsSilenceBoth()
	{
		using (Game game = new Game())
		{
			game.Run(10f);
			cGameAudio audio = cGameAudio.Instance;
			// Both music sources play unmuted from the start.
			Assert.Equal(new[] { "farmBackgroundMusic", "ambientBackgroundMusic" }, new[] { audio.musicAudioSource, audio.ambientAudioSource }
				.Where(s => s.isPlaying && !s.mute).Select(s => s.clip.name));
			game.Tap("unlockFarmPatchButton");
			Assert.Contains("farmPlace", audio.sfxAudio.Played);

			// Tapping music and sound in settings mutes both music sources and stops sound
			// effects, so the close tap adds nothing to Played.
			cHUD.Instance.SettingBtnClicked();
			game.Tap("musicButton");
			game.Tap("soundButton");
			int played = audio.sfxAudio.Played.Count;
			game.Tap("closeButton");
			Assert.True(audio.musicAudioSource.mute && audio.ambientAudioSource.mute);
			Assert.Equal(played, audio.sfxAudio.Played.Count);

			// a looped sound can be started again once stopped
			audio.PlaySfxInLoop(kAudio.SFX.FarmBG);
			audio.StopSfxInLoop(kAudio.SFX.FarmBG);
			audio.PlaySfxInLoop(kAudio.SFX.FarmBG);
		}
	}

	[Fact]
	public void TextsComeFromTheLanguageFileInTheChosenLanguageAndAMissingKeyIsShownAsItself()
	{
		using (Game game = new Game())
		{
			game.Run(5f);

			Assert.Equal("Own {0} farms.", cLanguage.Instance.GetText("MissionDescription", 0));
			// A missing key comes back as the key with the number appended: NoSuchText and 7 give
			// NoSuchText7.
			Assert.Equal("NoSuchText7", cLanguage.Instance.GetText("NoSuchText", 7));
			// Switching to Spanish changes the text returned for the same key.
			cLanguage.Instance.SetLanguage((int)GameLanguage.ES);
			Assert.Equal("Ten {0} granjas.", cLanguage.Instance.GetText("MissionDescription", 0));
		}
	}
}
