/*
 * Controls the spin-and-earn popup. Open loads the wheel's reward factors, opens the view and
 * enables the ad button only if the stored next-spin time has passed. A spin starts either free
 * during the tutorial or after a rewarded video reports success. A weighted random draw picks a
 * segment index, the view spins to it, and SpinWheelRotationComplete grants cash, super cash or a
 * timed multiplier, then pushes the next-spin time forward. The spinning flag is set when a spin
 * starts and cleared when it completes, and it stops Close from dismissing the popup mid-spin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ProductManagementSDK;

public class cBoost : Singleton<cBoost> {

	private vBoost boostView;
	public List<float> boostFactors;

	private bool showTutorial = false;
	private bool spinning = false;

	/// <summary>
	/// Reward kind per segment index, with boostFactors giving the amount at the same index. The
	/// index constants in the Get*RewardIndex helpers assume this layout: cash at 1, 3, 5 and 7,
	/// multipliers at 2 and 6, super cash at 0 and 4.
	/// </summary>
	public RewardType[] boostTypes = new RewardType[] {
		RewardType.SuperCash,
		RewardType.Cash,
		RewardType.Multiplier,
		RewardType.Cash,
		RewardType.SuperCash,
		RewardType.Cash,
		RewardType.Multiplier,
		RewardType.Cash
	};

	public void Open() {
		
		boostFactors = Singleton<cEconomyReader>.Instance.SpinWheelRewardsList;
		// The tutorial stays on until the AdsBoost HUD entry is unlocked, which GiveFreeBoost
		// does.
		showTutorial = !Singleton<cMasterPrefs>.Instance.IsHudViewunLocked (HudUnlockButtonType.AdsBoost);
		boostView = new vBoost ();
		boostView.Open ();
		Singleton<cHUD>.Instance.UpdateTopPanelForSpinWheel (true);
		ManageBoost ();
		Singleton<cAnalytics>.Instance.SendEvent ("SpinWheelOpen");
		Singleton<cGameAnalytics>.Instance.SendDesignEvent ("SpinWheelOpen");
	}

	public void Close() {
		if (spinning) {
			return;
		}
		boostView.Close ();
		Singleton<cHUD>.Instance.UpdateTopPanelForSpinWheel(false);
		if (showTutorial) {
			Singleton<cHUD>.Instance.ShowHUDTutorialArrow (HudUnlockButtonType.AdsBoost);
		}
	}

	private void ManageBoost () {
		int nextSpinTime = Singleton<cMasterPrefs>.Instance.GetSpinWheelTime ();
		int currentTime = Singleton<cUtils>.Instance.GetSystemTimeNow ();
		// The ad button becomes clickable once now reaches the stored next-spin time, and the
		// tutorial only appears in that case.
		if (currentTime >= nextSpinTime) {
			boostView.ManageAdsButtonState (true);
			if (showTutorial) {
				boostView.ShowTutorial ();
			}
		} else {
			boostView.ManageAdsButtonState (false);
		}
	}

	private void GiveFreeBoost() {
		showTutorial = false;
		Singleton<cMasterPrefs>.Instance.UnLockHudView(HudUnlockButtonType.AdsBoost);
		boostView.RemoveTutorialArrow ();
		// Forces segment 1, a cash segment, instead of a random draw.
		SpinWheel (1);
		Singleton<cAnalytics>.Instance.SendEvent ("FreeSpin");
		Singleton<cGameAnalytics>.Instance.SendDesignEvent ("FreeSpin");
	}

	IEnumerator SpinTheWheel(int index = -1) {
		yield return null;
		Singleton<cGameAudio> .Instance.PlaySFX (kAudio.SFX.SpinWheelWithReward);
		int rewardIndex = GetRewardIndex();
		// An explicit index overrides the draw; GetRewardIndex still runs and its result is
		// discarded.
		if (index != -1) {
			rewardIndex = index;
		}
		boostView.SpinWheel (boostFactors[rewardIndex], boostTypes[rewardIndex], SpinWheelRotationComplete);
		// Cleared in SpinWheelRotationComplete; while true, Close returns without closing.
		spinning = true;
		Singleton<cAdjust>.Instance.SendEvent (AdjustEventType.SpinwheelAdPlacement);
	}

	private void SpinWheel(int index = -1) {
		StartCoroutine (SpinTheWheel (index));
	}

	private int GetRewardIndex() {
		float largeProbability = 65f;
		float smallProbability = 25f;
		float superCashProbability = 10f;
		bool isBoostActive = false;
		int boostFactor = -1;
		mPlayerBoost boost = Singleton<cMasterPrefs>.Instance.LoadBoost (Singleton<cGameplay>.Instance.CurrentContinentID,Singleton<cGameplay>.Instance.CurrentRegionID);
		if (boost.BoostEndTime > Singleton<cUtils>.Instance.GetSystemTimeNow ()) {
			isBoostActive = true;
			boostFactor = boost.BoostMultiplier;
		}
		// A boost counts as active while its end time is still in the future. With one, the
		// weights are 80 cash, 10 multiplier and 10 super cash out of 100. Without one they are 50
		// cash and 50 super cash, and the multiplier branch is unreachable because its weight is
		// 0.
		if (isBoostActive) {
			largeProbability = 80;
			superCashProbability = 10;
			smallProbability = 10;
		} else {
			largeProbability = 50;
			superCashProbability = 50;
			smallProbability = 0;
		}

		int returnIndex = 0;
		// Without a boost the roll runs from 0 to 100. A roll of 37 is under 50 and gives cash,
		// while 50 or more passes the empty multiplier band and gives super cash.
		float total = UnityEngine.Random.Range (0, largeProbability + superCashProbability + smallProbability);
		if (total < largeProbability) {
			returnIndex = GetCashRewardIndex (25, 35, 40);
		} else if (total < largeProbability + smallProbability) {
			// If the active boost already uses the factor at index 2, all weight goes to index 2;
			// otherwise indices 2 and 6 split evenly.
			if (isBoostActive && boostFactor == boostFactors[2]) {
				returnIndex = GetBoostRewardIndex (100, 0);
			} else {
				returnIndex = GetBoostRewardIndex (50, 50);
			}
		} else {
			returnIndex = GetSuperCashRewardIndex (50, 50);
		}
		return returnIndex;
	}

	/// <summary>
	/// Weights 25/35/40 map to index 3, index 7, or one of 1 and 5. For example, a roll of 30 is
	/// past 25 but under 60, so it gives 7.
	/// </summary>
	private int GetCashRewardIndex (float largeProbability, float mediumProbability, float smallProbability) {
		int returnIndex = 0;
		float total = UnityEngine.Random.Range (0, largeProbability + mediumProbability + smallProbability);
		if (total < largeProbability) {
			returnIndex = 3;
		} else if (total < largeProbability + mediumProbability) {
			returnIndex = 7;
		} else {
			// The int overload gives 0 to 99, so 51 to 99 picks index 1 and 0 to 50 picks index 5,
			// a 49/51 split.
			float singleMediumRoll = UnityEngine.Random.Range (0, 100);
			if (singleMediumRoll > 50) {
				returnIndex = 1;
			} else {
				returnIndex = 5;
			}
		}
		return returnIndex;
	}

	private int GetBoostRewardIndex(float largeProbability, float smallProbability) {
		int returnIndex = 0;
		float total = UnityEngine.Random.Range (0, largeProbability + smallProbability);
		if (total < largeProbability) {
			returnIndex = 2;
		} else {
			returnIndex = 6;
		}
		return returnIndex;
	}

	/// <summary>
	/// Splits between super cash segments 4 and 0 by the given weights.
	/// </summary>
	private int GetSuperCashRewardIndex(float largeProbability, float smallProbability) {
		int returnIndex = 0;
		float total = UnityEngine.Random.Range (0, largeProbability + smallProbability);
		if (total < largeProbability) {
			returnIndex = 4;
		} else {
			returnIndex = 0;
		}
		return returnIndex;
	}

	/// <summary>
	/// During the tutorial the spin is free and skips the network and ad checks. Otherwise the ad
	/// plays only with a network connection and an available ad, and OnVideoAdComplete runs when it
	/// ends.
	/// </summary>
	public void AdButtonClicked () {
		if (showTutorial) {
			GiveFreeBoost();
			return;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Singleton<cCommonDialog>.Instance.ShowCommonDialog ("No Internet!", "Please connect to internet.");
			return;
		}
		if (!Singleton<cAds>.Instance.IsAdsAvaiable) {
			Singleton<cCommonDialog>.Instance.ShowCommonDialog ("No Ads Available!", "Ads are not available. Please Try Again.");
			return;
		}
		Adunion4Unity.Instance.ShowVideoAd ("21");
		Singleton<cAds>.Instance.ShowAd (OnVideoAdComplete);
		Singleton<cAnalytics>.Instance.SendEvent ("AdPlacement", "Spinwheel");
		Singleton<cGameAnalytics>.Instance.SendDesignEvent ("AdPlacement", "Spinwheel");
	}

	public void CloseButtonClicked () {
		Close ();	
	}

	public void OnVideoAdComplete (int adResult) {
		// A result of 0 counts as a finished ad and starts a random spin; any other value grants
		// nothing.
		if(adResult == 0)
		{
			SpinWheel (); 
		}
		else
		{
			Debug.Log ("User Cancel or Press Ads skip");
		}
	}

	/// <summary>
	/// Pays out by the reported index's type and factor. It then sets the next spin time to now
	/// plus the configured interval and refreshes the ad button and HUD state.
	/// </summary>
	public void SpinWheelRotationComplete (int rewardIndex) {
		spinning = false;
		RewardType rewardType = boostTypes [rewardIndex];
		float reward = boostFactors [rewardIndex];
		switch (rewardType) {
		case RewardType.Cash:
			double idleCash = Singleton<cPlayer>.Instance.GetIdleCash ();
			if (idleCash < 25) {
				idleCash = 25;
			}
			double cashReward = reward * idleCash;
			Singleton<cHUD>.Instance.AnimateReward (cashReward, RewardType.Cash);
			break;
		case RewardType.SuperCash:
			Singleton<cHUD>.Instance.AnimateReward (reward, RewardType.SuperCash);
			break;
		case RewardType.Multiplier:
			// The multiplier lasts 300 units of GetSystemTimeNow past now and is saved for the
			// currently selected continent and region, with the factor truncated to int.
			int boostTime = 300;
			Sprite icon = boostView.boostRefference.spinWheel.prizeIcons [rewardIndex].sprite;
			mPlayerBoost boost = new mPlayerBoost {
				ContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID,
				RegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID,
				BoostMultiplier = (int)boostFactors [rewardIndex],
				BoostEndTime = Singleton<cUtils>.Instance.GetSystemTimeNow () + boostTime
			};
			Singleton<cMasterPrefs>.Instance.SaveBoost (boost);
			Singleton<cGameplay>.Instance.SetPlayerBoost ();
			// The premium view gets ID 0 for multipliers of 2 or less and ID 2 above that.
			mPremiumBoost premiumBoost = new mPremiumBoost {
				ID = (boost.BoostMultiplier <= 2) ? 0 : 2,
				Multiplier = boost.BoostMultiplier,
				Time = boostTime
			};
			vPremiumBoostItemView.Show (premiumBoost, icon);
			break;
		default:
			break;
		}
		Singleton<cMasterPrefs>.Instance.SetSpinWheelTime (Singleton<cUtils>.Instance.GetSystemTimeNow () + Singleton<cMasterPrefs>.Instance.GetSpinWheelInterval ());
		ManageBoost ();
		Singleton<cHUD>.Instance.UpdateForSpinwheelButtonState ();
	}
}
