/*
 * Wires the spin popup's buttons to cBoost and keeps the ad button's label in step with the next
 * allowed spin time. While the button is disabled, UpdateButtonTime runs on each
 * cUtils.OnEverySecond tick to show the countdown. It re-enables the button when the countdown
 * reaches zero.
 */
using System;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class rBoost : MonoBehaviour
{

	public Transform boostUITransform;
	public Button blockerBtn;
	public Image blockerImage;
	public SpinWheel spinWheel;
	public Text boostMultiplierTxt;
	public Button boostAdButton;
	public Text boostButtonTxt;
	public Button closeButton;

	/// <summary>
	/// Cached next-spin time, read again in SetAdButtonState after cBoost stores a new one.
	/// </summary>
	private int nextSpinTime;

	public void Spin(float reward, RewardType rewardType, Action<int> onComplete) {
		PMSServerController.SharedInstance ().SendEvent (PMSEventName.ButtonClickedSpin, string.Empty, 0, 0, string.Empty);
		spinWheel.SpinForXReward (reward, onComplete);
	}

	public void Awake () {
		nextSpinTime = Singleton<cMasterPrefs>.Instance.GetSpinWheelTime ();
		boostAdButton.onClick.AddListener (AdButtonClicked);
		closeButton.onClick.AddListener (CloseButtonClicked);
		blockerBtn.onClick.AddListener (CloseButtonClicked);
		if (Singleton<cUtils>.Instance.IsNotchDevice ()) {
			RectTransform blocker = blockerImage.GetComponent<RectTransform> ();
			// On notch devices the blocker is resized to a height of 890.
			blocker.sizeDelta = new Vector2 (blocker.sizeDelta.x, 890);
		}
	}

	public void OnEnable () {
		int difference = nextSpinTime - Singleton<cUtils>.Instance.GetSystemTimeNow ();
		if (difference <= 0) {
			cUtils.OnEverySecond += UpdateButtonTime;
		}
	}

	public void OnDisable () {
		// RemoveAll drops every subscription of UpdateButtonTime, since OnEnable and
		// SetAdButtonState can each add one.
		cUtils.OnEverySecond = (cUtils.GameTimer)Delegate.RemoveAll(cUtils.OnEverySecond, new cUtils.GameTimer(UpdateButtonTime));
	}

	public void SetAdButtonState(bool isClickable) {
		nextSpinTime = Singleton<cMasterPrefs>.Instance.GetSpinWheelTime ();
		boostAdButton.interactable = isClickable;
		// When clickable, the countdown is unsubscribed. Otherwise the remaining time shows at
		// once and then updates every second.
		if (isClickable) {
			boostButtonTxt.text = "Watch Ad to Spin";
			cUtils.OnEverySecond -= UpdateButtonTime;
		} else {
			int difference = nextSpinTime - Singleton<cUtils>.Instance.GetSystemTimeNow ();
			boostButtonTxt.text = "Next Spin in " + Singleton<cUtils>.Instance.GetUITimeFormat (difference);
			cUtils.OnEverySecond += UpdateButtonTime;
		}
	}

	private void AdButtonClicked () {
		// Disabled immediately so repeated taps do not request another ad.
		boostAdButton.interactable = false;
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		Singleton<cBoost>.Instance.AdButtonClicked ();
	}

	private void CloseButtonClicked () {
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		Singleton<cBoost>.Instance.CloseButtonClicked ();
		cUtils.OnEverySecond -= UpdateButtonTime;
	}

	public void UpdateButtonTime () {
		if (!boostAdButton.IsInteractable()) {
			int difference = nextSpinTime - Singleton<cUtils>.Instance.GetSystemTimeNow ();
			boostButtonTxt.text = "Next Spin in " + Singleton<cUtils>.Instance.GetUITimeFormat (difference);
			// At zero or below the button becomes clickable, which also stops the ticks.
			if (difference <= 0) {
				SetAdButtonState (true);
			}
		}
	}
}
