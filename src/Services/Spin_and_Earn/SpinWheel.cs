/*
 * Drives the prize wheel UI. Start labels each segment from the factors and types held by cBoost.
 * SpinForXReward picks a segment whose factor matches the requested reward, and a coroutine turns
 * the transform along a randomly chosen animation curve so it stops on that segment. The matching
 * prize icon then pops up with a center light fill and shrinks away after a second. Only after
 * that is the stored callback invoked with the index of the segment the wheel landed on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheel : MonoBehaviour
{
	public List<float> prize;
	public List<Text> prizeTexts;
	public List<Image> prizeIcons;
	public List<AnimationCurve> animationCurves;
	/// <summary>
	/// Degrees covered by one segment; with eight prizes this is 45.
	/// </summary>
	private float anglePerItem;
	private int itemNumber;
	/// <summary>
	/// Set by SpinForXReward and invoked by AnimationComplete once the reward animation ends; each
	/// new spin replaces it.
	/// </summary>
	private Action<int> OnComplete;

	[Header("Effects")]
	public Image blurEffect;
	public Image rewardIcon;
	public Image centerLight;

	private float spinningTime = 5.0f;

	void Start () {
		// The list is read from cBoost, so boostFactors must already be set when Start runs.
		// boostTypes is indexed in parallel and needs at least as many entries as prize.
		prize = Singleton<cBoost>.Instance.boostFactors;
		RewardType[] boostTypes = Singleton<cBoost>.Instance.boostTypes;
		anglePerItem = 360 / prize.Count;
		for (int i = 0; i < prize.Count; i++) {
			if (boostTypes [i] == RewardType.SuperCash) {
				prizeTexts [i].text = prize [i] + "";
			} else if (boostTypes [i] == RewardType.Multiplier) {
				prizeTexts [i].text = prize [i] + "x";
			} else if (boostTypes [i] == RewardType.Cash) {
				double idleCash = Singleton<cPlayer>.Instance.GetIdleCash ();
				// Cash segments show factor times idle cash, with idle cash floored at 25, the
				// same formula cBoost uses when paying out; factor 2 with idle cash 10 shows the
				// currency form of 50.
				if (idleCash < 25) {
					idleCash = 25;
				}
				double cashReward = prize [i] * idleCash;
				prizeTexts [i].text = Singleton<cUtils>.Instance.GetUICurrency (cashReward);
			}
		}
	}
		
	public void SpinForXReward(float reward, Action<int> OnCompleteCallback) {
		if (OnComplete != null) {
			OnComplete = null;
		}
		OnComplete = OnCompleteCallback;
		List<int> prizeIndex = new List<int> ();
		// Collects every segment whose factor equals the reward and picks one at random. The
		// reward must match at least one entry, or indexing the empty list throws.
		for (int i = 0; i < prize.Count; i++) {
			if (prize [i] == reward) {
				prizeIndex.Add (i);
			}
		}
		itemNumber = prizeIndex [UnityEngine.Random.Range(0, prizeIndex.Count)];
		SpinForItem (itemNumber);
	}

	private void SpinForItem(float itemNumber) {
		// -2520 is seven full clockwise turns, and the segment offset is added to it; segment 3 at
		// 45 degrees ends at -2385. SpinTheWheel subtracts the starting angle so the wheel stops
		// there wherever it began.
		float maxAngle = -2520 + itemNumber * anglePerItem;
		StartCoroutine(SpinTheWheel(spinningTime ,maxAngle));
		blurEffect.DOFade (0.75f, spinningTime / 3).SetLoops (2, LoopType.Yoyo);
	}

	IEnumerator SpinTheWheel (float time, float maxAngle) {
		float timer = 0.0f;
		float startAngle = transform.eulerAngles.z;
		maxAngle = maxAngle - startAngle;
		// The int overload of Random.Range excludes the upper bound, so any curve can be picked.
		// The curve value is the fraction of the total rotation at each moment.
		int animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);
		float t=0;
		float angle = 0;
		float currentStep = -1;
		float previousStep = -1;
		while (timer < time) {
			t = animationCurves[animationCurveNumber].Evaluate(timer / time);
			angle = t *maxAngle;
			transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
			timer += Time.deltaTime;
			currentStep = (int)(t * 30);
			if (currentStep != previousStep) {
				previousStep = currentStep;
			}
			yield return 0;
		}
		// Snaps to the exact target, since the last frame's timer value stops short of 1.
		transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
		// Uses the itemNumber field chosen in SpinForXReward.
		AnimateReward (itemNumber);
	} 

	private void AnimateReward (int itemNumber) {
		Image rewardTexture = prizeIcons [itemNumber];
		rewardIcon.sprite = rewardTexture.sprite;
		RectTransform rewardIconRect = rewardIcon.GetComponent<RectTransform> ();
		rewardIconRect.localScale = Vector3.zero;
		rewardIcon.color = new Color(1, 1, 1, 0);
		// The pop-in lasts 0.25 seconds and then hands off to AnimationComplete; the fade-in runs
		// alongside it for 0.5 seconds.
		rewardIconRect.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() => {
			AnimationComplete(itemNumber);
		});
		rewardIcon.DOColor(new Color(1, 1, 1, 1), 0.5f);
		rewardIcon.gameObject.SetActive(true);
		centerLight.fillAmount = 0.01f;
		centerLight.color = Color.white;
		centerLight.gameObject.SetActive(true);
		centerLight.DOFillAmount(1, 0.25f);
	}

	private void AnimationComplete (int itemNumber) {
		// Waits one second and shrinks the icon. It then hides the icon and calls the callback
		// with the landed index before fading out the center light.
		rewardIcon.GetComponent<RectTransform> ().DOScale (Vector3.zero, 0.25f).SetEase (Ease.InBack).SetDelay(1).OnComplete (() => {
			rewardIcon.gameObject.SetActive(false);
			OnComplete(itemNumber);
			centerLight.DOFade(0.01f, 0.1f).OnComplete(()=> {
				centerLight.gameObject.SetActive(false);
			});
		});
	}

}
