using UnityEngine;

/// <summary>
/// "Welcome back": what the farms earned while the player was away (cGame.GetOfflineGeneration), credited when
/// the player dismisses it. Shown only after an absence of a minute or more, when there is something to credit.
/// </summary>
public class cWelcome : Singleton<cWelcome> {

	private const int kMinOfflineTime = 60;  // time in seconds

	private double _offlineGeneration;

	public void Open() {
		// Unity also reports a resume as the app starts: nothing is loaded before the loading screen is done
		if (!cLoading.Singleton.loadingCompleted) {
			return;
		}

		int offlineTime = cGame.Singleton.GetOfflineTime();
		double offlineGeneration = cGame.Singleton.GetOfflineGeneration();

		// An absence under a minute, or no earnings, shows no dialog and leaves _offlineGeneration
		// unchanged.
		if (offlineTime < kMinOfflineTime || offlineGeneration <= 0) {
			return;
		}

		_offlineGeneration = offlineGeneration;

		string body = string.Format("While you were away for {0}, your farms earned {1} coins!",
			cUtils.Singleton.GetUITimeFormat(offlineTime), cUtils.Singleton.GetUICurrency(offlineGeneration, true));

		// Collect is passed as both callbacks, so either way of closing the dialog credits the
		// earnings.
		cCommonDialog.Singleton.ShowCommonDialog("Welcome Back!", body, cUtils.Singleton.GetCoinSprite(), "Collect", Collect, Collect);
	}

	/// <summary>
	/// Credits the offline earnings; from now on the absence is over
	/// </summary>
	void Collect() {
		// After a credit _offlineGeneration is zero, so a second callback pays nothing.
		if (_offlineGeneration <= 0) {
			return;
		}

		// The time is saved before the reward, so the absence just paid for ends here.
		cGame.Singleton.SaveLastGameTime();
		cHUD.Singleton.AnimateReward(_offlineGeneration, RewardType.Cash);
		_offlineGeneration = 0;
	}
}
