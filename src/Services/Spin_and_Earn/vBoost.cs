/*
 * Shows the boost spin dialog. Open builds the view on the gameplay state with cBoost's Close as
 * the back handler, plays an opening punch and sends an opened-spin event to the PMS server. Close
 * plays a closing punch, destroys the view when it ends and sends the closed event. The rBoost
 * reference marks the dialog as open, and the tutorial, ad button and spin calls all act through
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using ProductManagementSDK;

public class vBoost {

	private GameObject boostObject;
	public rBoost boostRefference;

	private GameObject tutorialArrow;

	public void Open () {
		Singleton<cGameAudio> .Instance.PlaySFX (kAudio.SFX.MenuOpen);
		boostObject = Singleton<cViewStack>.Instance.CreateView ("Boost", GameState.GamePlay, Singleton<cBoost>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
		boostRefference = boostObject.GetComponent<rBoost> ();
		Singleton<cAnimation> .Instance.PlayPunchAnimation (boostRefference.boostUITransform, 0.15f);
		PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIOpenedSpin, string.Empty, 0, 0, string.Empty);
	}

	public void Close () {
		if (boostRefference == null) {
			return;
		}

		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.MenuClose);
		Singleton<cAnimation> .Instance.PlayPunchAnimation (boostRefference.boostUITransform, 0.1f, DestoryUIObjects); 
		// Cleared before the animation ends, so a second Close returns early and sends no second
		// closed event.
		boostRefference = null;
		PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIClosedSpin, string.Empty, 0, 0, string.Empty);
	}

	public void DestoryUIObjects () {
		GameObject.Destroy (boostObject);
		boostRefference = null;
	}

	public void ShowTutorial() {
		// Needs an open dialog, since the rBoost reference is read here with no null check.
		tutorialArrow = cUtils.AddTutorialArrow ((boostRefference.boostAdButton.transform), 30);
		boostRefference.boostButtonTxt.text = "Free";
	}

	public void RemoveTutorialArrow () {
		if (tutorialArrow != null) {
			GameObject.Destroy (tutorialArrow);
		}
	}

	public void ManageAdsButtonState(bool isClickable) {
		boostRefference.SetAdButtonState (isClickable);
	}

	public void SpinWheel(float reward, RewardType rewardType, System.Action<int> onComplete) {
		// When the dialog is closed, this returns without invoking onComplete, so a caller waiting
		// on it gets no callback.
		if (boostRefference == null) {
			return;
		}
		boostRefference.Spin (reward, rewardType, onComplete);
	}
}
