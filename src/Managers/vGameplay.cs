/*
 * Drives the visuals of the gameplay screen. Open builds the view through the view stack and
 * caches its rGameplay component, which nearly every other method reads, so Open must run first.
 * Tractor trips are DOTween sequences built in PlayTractorAnimation, and their end callbacks
 * report back to cGameplay. Between trips, an idle coroutine hosted on the rGameplay component
 * alternates idle and wave poses. Boost methods switch each vehicle's glow, button, timer and
 * grayscale elements between active, waiting and ready looks. The remaining methods handle mini
 * vans, world shake, birds and scrolling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using ProductManagementSDK;

public class vGameplay
{
	/// <summary>
	/// Root of the view created in Open; the scale tween in Open reads it and Close destroys it.
	/// </summary>
	private GameObject gameViewPanel;
	/// <summary>
	/// Holds the scene references used throughout; it stays null until Open assigns it.
	/// </summary>
	public rGameplay gameplayReferences;
	/// <summary>
	/// Arrow instance from AddTractorTutorialArrow; Unity's null check reports it as null once it
	/// is destroyed.
	/// </summary>
	private GameObject tractorTutorialArrow;

	/// <summary>
	/// Handle of the running idle loop, so ResetTractorIdleState can stop it; null when no loop
	/// runs.
	/// </summary>
	private Coroutine tractorIdleCoroutine = null;
	/// <summary>
	/// Most recent tractor sequence, kept so SetTractorWorkScale can change its speed while it
	/// plays.
	/// </summary>
	private Sequence currentTractorSequence = null;

	public vGameplay ()
	{

	}

	/// <summary>
	/// Starts the view at 70% scale behind clouds. After 3.75 s it grows to full size over 0.6 s
	/// with a cubic ease-in, and the clouds are removed when that tween ends.
	/// </summary>
	public void Open ()
	{
		// cGameplay's Close is handed to the view stack as the close callback for this view.
		gameViewPanel = Singleton<cViewStack>.Instance.CreateView ("Gameplay", GameState.GamePlay, Singleton<cGameplay>.Instance.Close, ViewScreenType.FullScreenMenu, Layer.Lower, true);
		cUtils.ResetRectTranformOffset (gameViewPanel);
		gameViewPanel.GetComponent<RectTransform>().localScale = new Vector3(0.7f,0.7f,1f);

		Singleton<cHUD>.Instance.ShowClouds ();

		DOTween.To (() => gameViewPanel.GetComponent<RectTransform> ().localScale, x => gameViewPanel.GetComponent<RectTransform> ().localScale = x, new Vector3(1,1,1), 0.6f)
			.SetEase (Ease.InCubic)
			.SetDelay (3.75f)
			.OnComplete (Singleton<cHUD>.Instance.RemoveClouds);

		// Every other method reads through this reference, so calling any of them before Open
		// dereferences null.
		gameplayReferences = gameViewPanel.GetComponent<rGameplay> ();
	}

	public void Close ()
	{
		GameObject.Destroy (gameViewPanel);
	}

	public Transform GetFarmPatchParent ()
	{
		return gameplayReferences.farmPatchParent.transform;
	}

	/// <summary>
	/// Only the first call has an effect: while the tractor manager button is still hidden, it
	/// sends the managers-available event and shows both manager buttons.
	/// </summary>
	public void EnableTractorAndMiniVanManagers ()
	{
		if (!gameplayReferences.tractorManagerButton.gameObject.activeSelf)
		{
			PMSServerController.SharedInstance().SendEvent(PMSEventName.hudManagersAvailable, string.Empty, 0, 0, string.Empty);
			gameplayReferences.tractorManagerButton.gameObject.SetActive (true);
			gameplayReferences.miniVanManagerButton.gameObject.SetActive (true);
		}
	}

	public void EnableTractorAndMiniVanUpgrades ()
	{
		gameplayReferences.tractorUpgradeButton.gameObject.SetActive (true);
		gameplayReferences.miniVanUpgradeButton.gameObject.SetActive (true);
	}
		
	public void AdjustTractorClickArea (int farmsCount)
	{
		RectTransform tractorClickArea = gameplayReferences.tractorButton.image.rectTransform;
		Vector2 size = tractorClickArea.sizeDelta;
		// Height is a base of 146 plus 300 per farm; for 3 farms it is 146 + 900 = 1046.
		size.y = 146 + farmsCount * 300;
		tractorClickArea.sizeDelta = size;
	}

	/// <summary>
	/// Shows the tractor with its fill bar hidden and only the front shadow on.
	/// </summary>
	public void AddTractor ()
	{
		gameplayReferences.tractor.gameObject.SetActive (true);
		gameplayReferences.tractorFillBar.SetActive (false);
		UpdateTractorShadowState (true);
	}

	public void AddTractorTutorialArrow ()
	{
		GameObject tractorTutorialArrowPrefab = Resources.Load ("TutorialArrow", typeof(GameObject)) as GameObject;
		// The arrow is parented under the tractor so it follows it, then placed 100 units above
		// the tractor's anchor.
		tractorTutorialArrow = GameObject.Instantiate (tractorTutorialArrowPrefab, Vector3.zero, Quaternion.identity, gameplayReferences.tractor);

		RectTransform arrowRectTransform = tractorTutorialArrow.GetComponent<RectTransform> ();
		arrowRectTransform.localPosition = Vector3.zero;
		arrowRectTransform.anchoredPosition = Vector2.up * 100;

		Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation (arrowRectTransform);
	}

	public void RemoveTractorTutorialArrow ()
	{
		if (tractorTutorialArrow != null)
		{
			GameObject.Destroy (tractorTutorialArrow);
		}
	}

	public void ManageTractorFillbar (bool isActive)
	{
		gameplayReferences.tractorFillBar.SetActive (isActive);
	}

	public void PlayTractorFrontDustParticle (bool withChildern)
	{
		gameplayReferences.frontTractorDustParticle.gameObject.SetActive (true);
		gameplayReferences.frontTractorDustParticle.Play (withChildern);
	}

	public void PlayTractorBackDustParticle (bool withChildern)
	{
		gameplayReferences.backTractorDustParticle.gameObject.SetActive (true);
		gameplayReferences.backTractorDustParticle.Play (withChildern);
	}

	public void StopTractorDustParticles ()
	{
		gameplayReferences.frontTractorDustParticle.Stop ();
		gameplayReferences.backTractorDustParticle.Stop ();
	}

	public void ClearTractorBackDustParticles ()
	{
		gameplayReferences.backTractorDustParticle.Clear ();
	}

	public void ClearTractorFrontDustParticles ()
	{
		gameplayReferences.frontTractorDustParticle.Clear ();
	}

	/// <summary>
	/// Resets the bar to empty and tweens it to full over time seconds, the same span
	/// PlayTractorAnimation waits.
	/// </summary>
	public void FillTractorFillbar (float time)
	{
		gameplayReferences.tractorFillBarImage.fillAmount = 0;
		gameplayReferences.tractorFillBarImage.DOFillAmount (1, time);
	}

	public void UpdateTractorCollectedAmount (double collectedAmount)
	{
		gameplayReferences.tractorAmountCollected.text = Singleton<cUtils>.Instance.GetUICurrency (collectedAmount);
	}

	public void RemoveTractor ()
	{
		gameplayReferences.tractor.gameObject.SetActive (false);
	}

	/// <summary>
	/// Builds one leg of a tractor trip. With isFinalPosition false, finalYPosition is an offset
	/// from the current y and the tractor faces front; with true, it is an absolute target and the
	/// tractor faces back. The sequence moves linearly over time, may pause for timeDelay while the
	/// fill bar fills, then calls the matching completion method.
	/// </summary>
	public void PlayTractorAnimation (float finalYPosition, float time, float timeDelay, bool isFinalPosition = false, float workScale = 1f)
	{
		// Starting any movement clears tutorial step 4 and its arrow.
		Singleton<cHUD>.Instance.RemoveTutorialStep (4);

		RemoveTractorTutorialArrow ();

		// The sequence is stored before it plays, so a work scale set during the trip reaches it.
		currentTractorSequence = DOTween.Sequence ();

		// Stops the idle loop and restores the idle pose, so the wave layout does not carry into
		// the trip.
		ResetTractorIdleState ();
		StopTractorDustParticles ();

		if (!isFinalPosition)
		{
			// For example, a tractor at y = -200 with an offset of -300 moves to y = -500.
			finalYPosition = gameplayReferences.tractor.localPosition.y + finalYPosition;  

			gameplayReferences.tractorAnimator.Play ("TractorFront");
			gameplayReferences.tractorFillImage.gameObject.SetActive (false);
			gameplayReferences.tractorFillImage.gameObject.SetActive (false);

			// The dust's children play only when workScale is 2.
			PlayTractorBackDustParticle (Mathf.Approximately(workScale, 2));
			ClearTractorFrontDustParticles ();

			UpdateTractorShadowState (true);
		}
		else
		{
			gameplayReferences.tractorAnimator.Play ("TractorBack");
			gameplayReferences.tractorFillImage.gameObject.SetActive (true);

			PlayTractorFrontDustParticle (Mathf.Approximately(workScale, 2));
			ClearTractorBackDustParticles ();

			UpdateTractorShadowState (false);
		}

		currentTractorSequence.Append (gameplayReferences.tractor.DOLocalMoveY (finalYPosition, time).SetEase (Ease.Linear));
		// With a zero delay there is no pause, and the completion callback runs right after the
		// move.
		if (!Mathf.Approximately (timeDelay, 0))
		{
			// On arrival the dust stops, and the fill bar fills over the same timeDelay that the
			// following interval waits.
			currentTractorSequence.AppendCallback (() => 
				{
					StopTractorDustParticles ();
					ManageTractorFillbar (true);
					FillTractorFillbar (timeDelay);
				});
			currentTractorSequence.AppendInterval (timeDelay);
		}
		if (!isFinalPosition)
		{
			currentTractorSequence.AppendCallback (TractorAnimationComplete);
		}
		else
		{
			currentTractorSequence.AppendCallback (TractorAnimationCycleComplete);
		}

		currentTractorSequence.Play();
	}

	/// <summary>
	/// Sets both the sequence and the animator to the same speed; a scale of 2 plays the move and
	/// its animation at double speed.
	/// </summary>
	public void SetTractorWorkScale (float scale)
	{
		if (currentTractorSequence != null && !Mathf.Approximately (currentTractorSequence.timeScale, scale))
		{
			currentTractorSequence.timeScale = scale;
		}

		gameplayReferences.tractorAnimator.speed = scale;
	}

	/// <summary>
	/// Ends the outbound leg by returning to idle and reporting the step to cGameplay.
	/// </summary>
	private void TractorAnimationComplete ()
	{
		gameplayReferences.tractorAnimator.Play ("TractorIdle");
		gameplayReferences.tractorFillImage.gameObject.SetActive (false);
		Singleton<cGameplay>.Instance.TractorAnimationStepComplete ();
		StopTractorDustParticles ();
	}

	/// <summary>
	/// Ends the return leg by reporting the whole cycle to cGameplay.
	/// </summary>
	private void TractorAnimationCycleComplete ()
	{
		gameplayReferences.tractorFillImage.gameObject.SetActive (false);
		Singleton<cGameplay>.Instance.TractorAnimationCycleComplete ();
	}

	public void UpdateTractorHarvest (double collectedHarvest)
	{
		gameplayReferences.tractorCollectedText.text = Singleton<cUtils>.Instance.GetUICurrency (collectedHarvest);
	}

	public void UpdateTractorUpgradeButton (int level, double cost)
	{
		// Rich text places the level number at size 80 below the label.
		gameplayReferences.tractorLevelText.text = (string.Format ("Level\n<size=80>{0}</size>", level));
		gameplayReferences.tractorUpgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency (cost);
	}

	/// <summary>
	/// The coroutine is stopped on the rGameplay component that hosts it. The rect then returns to
	/// the idle size of 94 x 151 at the origin and unit scale.
	/// </summary>
	public void ResetTractorIdleState ()
	{
		if (tractorIdleCoroutine != null)
		{
			gameplayReferences.StopCoroutine (tractorIdleCoroutine);
			tractorIdleCoroutine = null;
		}

		gameplayReferences.tractorRectTransform.localScale = Vector3.one;
		gameplayReferences.tractorRectTransform.anchoredPosition = new Vector2 (0, 0);
		gameplayReferences.tractorRectTransform.sizeDelta = new Vector2 (94, 151);
		gameplayReferences.tractorAnimator.Play ("TractorIdle");
	}

	public void PlayTractorIdleAnimation ()
	{
		// Hosted on the rGameplay component; ResetTractorWavingAnimations pairs this call with a
		// reset first.
		tractorIdleCoroutine = gameplayReferences.StartCoroutine (PlayTractorIdleAnimations ());
	}

	/// <summary>
	/// Loops until stopped: 4.5 s idle at 94 x 151, then 1.5 s waving with a 139 x 159 rect shifted
	/// by (16, 5) and scaled to 0.96, so one cycle lasts 6 s.
	/// </summary>
	private IEnumerator PlayTractorIdleAnimations ()
	{
		yield return null;

		while(true)
		{
			gameplayReferences.tractorRectTransform.sizeDelta = new Vector2 (94, 151);
			gameplayReferences.tractorRectTransform.anchoredPosition = new Vector2 (0, 0);
			gameplayReferences.tractorRectTransform.localScale = Vector3.one;
			gameplayReferences.tractorAnimator.Play ("TractorIdle");

			yield return new WaitForSeconds (4.5f);

			gameplayReferences.tractorAnimator.Play ("TractorWave");
			gameplayReferences.tractorRectTransform.sizeDelta = new Vector2 (139, 159);
			gameplayReferences.tractorRectTransform.anchoredPosition = new Vector2 (16, 5);
			gameplayReferences.tractorRectTransform.localScale = Vector3.one * 0.96f;

			yield return new WaitForSeconds (1.5f);			
		}
	}

	/// <summary>
	/// Exactly one shadow shows: the front one when isFront is true, the back one otherwise.
	/// </summary>
	public void UpdateTractorShadowState (bool isFront)
	{
		gameplayReferences.frontTractorShadow.SetActive (isFront);
		gameplayReferences.backTractorShadow.SetActive (!isFront);
	}

	/// <summary>
	/// Sets the rank's glow color first, then switches the vehicle to its active look; other
	/// manager types change nothing.
	/// </summary>
	public void ApplyManagerBoostActiveEffect (ManagerType type, ManagerRank rank)
	{
		SetManagerBoostGlowColor (type, rank);

		if (type == ManagerType.MiniVan)
		{
			ApplyMiniVanManagerBoostActiveEffect ();
		}
		else if (type == ManagerType.Tractor)
		{
			ApplyTractorManagerBoostActiveEffect ();
		}
	}

	/// <summary>
	/// After switching to the waiting look, the upgrade list is rebuilt if its view exists.
	/// </summary>
	public void ApplyManagerBoostWaitingEffect (ManagerType type)
	{
		if (type == ManagerType.MiniVan)
		{
			ApplyMiniVanManagerBoostWaitingEffect ();
		}
		else if (type == ManagerType.Tractor)
		{
			ApplyTractorManagerBoostWaitingEffect ();
		}

		if(Singleton<cUpgrade>.Instance.upgradeView != null)
		{
			Singleton<cUpgrade>.Instance.RePopulateUpgrade();
		}
	}

	public void ApplyManagerBoostReadyEffect (ManagerType type)
	{
		if (type == ManagerType.MiniVan)
		{
			ApplyMiniVanManagerBoostReadyEffect ();
		}
		else if (type == ManagerType.Tractor)
		{
			ApplyTractorManagerBoostReadyEffect ();
		}
	}

	private void SetManagerBoostGlowColor (ManagerType type, ManagerRank rank)
	{
		Color glowColor = Singleton<cGameplay>.Instance.GetManagerBoostGlowColor (rank);

		if (type == ManagerType.MiniVan)
		{
			SetMinivanManagerBoostGlowColor (glowColor);
		}
		else if (type == ManagerType.Tractor)
		{
			SetTractorManagerBoostGlowColor (glowColor);
		}
	}

	public void DisableAllBoostElements (ManagerType type)
	{
		if (type == ManagerType.MiniVan)
		{
			DisableAllMinivanManagerBoostElements ();
		}
		else if (type == ManagerType.Tractor)
		{
			DisableAllTractorManagerBoostElements ();
		}
	}

	/// <summary>
	/// Shows the remaining boost time while it is above zero, and the remaining ready time
	/// otherwise.
	/// </summary>
	public void UpdateBoostTimerText (mPlayerManager playerManager)
	{
		string remainingTimeString = string.Empty;

		if (playerManager.RemainingBoostTime > 0)
		{
			remainingTimeString = Singleton<cUtils>.Instance.GetUITimeFormat (playerManager.RemainingBoostTime);
		}
		else
		{
			remainingTimeString = Singleton<cUtils>.Instance.GetUITimeFormat (playerManager.RemainingReadyTime);
		}

		if (playerManager.Type == ManagerType.MiniVan)
		{
			gameplayReferences.minivanManagerBoostTimerText.text = remainingTimeString;
		}
		else if (playerManager.Type == ManagerType.Tractor)
		{
			gameplayReferences.tractorManagerBoostTimerText.text = remainingTimeString;
		}
	}

	public void PlayBoostAnimation (ManagerType type)
	{
		if (type == ManagerType.MiniVan)
		{
			PlayBoostAnimation (gameplayReferences.miniVanBoostActiveEffectShadow);
		}
		else if (type == ManagerType.Tractor)
		{
			PlayBoostAnimation (gameplayReferences.tractorManagerBoostActiveEffectShadow);
		}
	}

	private void ApplyMiniVanManagerBoostActiveEffect ()
	{
		gameplayReferences.minivanGrayscaleUIEffect.enabled = false;
		gameplayReferences.miniVanManagerBoostEffect.SetActive (true);
		gameplayReferences.miniVanManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.minivanManagerBoostTimer.SetActive (true);
	}

	/// <summary>
	/// The grayscale effect doubles as a flag, so the expiry event is sent only when switching from
	/// a non-grayscale look; repeated calls while waiting send it once. Its info string joins the
	/// region, " - Lvl ", the van level, the rank and the boost type.
	/// </summary>
	private void ApplyMiniVanManagerBoostWaitingEffect ()
	{
		if (!gameplayReferences.minivanGrayscaleUIEffect.enabled)
		{
			string extraBoostInfo = Singleton<cGameplay>.Instance.CurrentRegionID.ToString ()
				+ " - Lvl " + Singleton<cGameplay>.Instance.PlayerMiniVan.Level + " "
				+ Singleton<cGameplay>.Instance.PlayerMiniVanManager.Rank + " "
				+ Singleton<cGameplay>.Instance.PlayerMiniVanManager.BoostType.ToString ();

			PMSServerController.SharedInstance().SendEvent(PMSEventName.boostExpiredShipping, extraBoostInfo, 0, 0, string.Empty);
		}

		gameplayReferences.minivanGrayscaleUIEffect.enabled = true;
		gameplayReferences.miniVanManagerBoostEffect.SetActive (false);
		gameplayReferences.miniVanManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.minivanManagerBoostTimer.SetActive (true);
	}

	private void ApplyMiniVanManagerBoostReadyEffect ()
	{
		gameplayReferences.minivanGrayscaleUIEffect.enabled = false;
		gameplayReferences.miniVanManagerBoostEffect.SetActive (false);
		gameplayReferences.miniVanManagerBoostButton.gameObject.SetActive (true);
		gameplayReferences.minivanManagerBoostTimer.SetActive (false);
	}

	/// <summary>
	/// Takes only the rank color's RGB and keeps the shadow's own alpha.
	/// </summary>
	private void SetMinivanManagerBoostGlowColor (Color color)
	{
		color.a = gameplayReferences.miniVanBoostActiveEffectShadow.effectColor.a;
		gameplayReferences.miniVanBoostActiveEffectShadow.effectColor = color;
	}

	/// <summary>
	/// Hides every boost element, including the button and timer that the other looks switch on.
	/// </summary>
	private void DisableAllMinivanManagerBoostElements ()
	{
		gameplayReferences.minivanGrayscaleUIEffect.enabled = false;
		gameplayReferences.miniVanManagerBoostEffect.SetActive (false);
		gameplayReferences.miniVanManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.minivanManagerBoostTimer.SetActive (false);
	}

	private void ApplyTractorManagerBoostActiveEffect ()
	{
		gameplayReferences.tractorGrayscaleUIEffect.enabled = false;
		gameplayReferences.tractorManagerBoostEffect.SetActive (true);
		gameplayReferences.tractorManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.tractorManagerBoostTimer.SetActive (true);
	}

	/// <summary>
	/// Follows the mini van waiting pattern: one expiry event per switch into grayscale, built from
	/// the tractor's level and its manager's rank and boost type.
	/// </summary>
	private void ApplyTractorManagerBoostWaitingEffect ()
	{
		if (!gameplayReferences.tractorGrayscaleUIEffect.enabled)
		{
			string extraBoostInfo = Singleton<cGameplay>.Instance.CurrentRegionID.ToString ()
				+ " - Lvl " + Singleton<cGameplay>.Instance.PlayerTractor.Level + " "
				+ Singleton<cGameplay>.Instance.PlayerTractorManager.Rank + " "
				+ Singleton<cGameplay>.Instance.PlayerTractorManager.BoostType.ToString ();

			PMSServerController.SharedInstance().SendEvent(PMSEventName.boostExpiredCollector, extraBoostInfo, 0, 0, string.Empty);
		}

		gameplayReferences.tractorGrayscaleUIEffect.enabled = true;
		gameplayReferences.tractorManagerBoostEffect.SetActive (false);
		gameplayReferences.tractorManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.tractorManagerBoostTimer.SetActive (true);
	}

	private void ApplyTractorManagerBoostReadyEffect ()
	{
		gameplayReferences.tractorGrayscaleUIEffect.enabled = false;
		gameplayReferences.tractorManagerBoostEffect.SetActive (false);
		gameplayReferences.tractorManagerBoostButton.gameObject.SetActive (true);
		gameplayReferences.tractorManagerBoostTimer.SetActive (false);
	}

	/// <summary>
	/// Keeps the shadow's alpha and replaces only its RGB.
	/// </summary>
	private void SetTractorManagerBoostGlowColor (Color color)
	{
		color.a = gameplayReferences.tractorManagerBoostActiveEffectShadow.effectColor.a;
		gameplayReferences.tractorManagerBoostActiveEffectShadow.effectColor = color;
	}

	private void DisableAllTractorManagerBoostElements ()
	{
		gameplayReferences.tractorGrayscaleUIEffect.enabled = false;
		gameplayReferences.tractorManagerBoostEffect.SetActive (false);
		gameplayReferences.tractorManagerBoostButton.gameObject.SetActive (false);
		gameplayReferences.tractorManagerBoostTimer.SetActive (false);
	}

	public MiniVan AddMiniVan ()
	{
		// The van is created without a parent, then reparented with worldPositionStays false so
		// its layout follows miniVanParent.
		GameObject miniVanObject = GameObject.Instantiate (Resources.Load ("MiniVan", typeof(GameObject)) as GameObject);
		miniVanObject.transform.SetParent (gameplayReferences.miniVanParent, false);
		return miniVanObject.GetComponent<MiniVan> ();
	}

	public void UpdateMiniVanUpgradeButton (int level, double cost)
	{
		gameplayReferences.miniVanLevelText.text = (string.Format ("Level\n<size=80>{0}</size>", level));
		gameplayReferences.miniVanUpgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency (cost); 
	}

	public void SetMinivanButtonState (bool isActive)
	{
		gameplayReferences.SetMinivanButtonState (isActive);
	}

	public void ShakeWorld (float delay = 0)
	{
		// Shakes at intensity 10 for 0.3 s; the completion callback resets the view's rect offsets
		// so the shake leaves no drift.
		Singleton<cAnimation>.Instance.PlayShakeAnimation (gameplayReferences.GetComponent<RectTransform> (),10,0.3f,delay, ()=>
			{
				cUtils.ResetRectTranformOffset (gameplayReferences.transform);
			});
	}

	public void ShakeWorld (int intensity, float time, float delay)
	{
		Singleton<cAnimation>.Instance.PlayShakeAnimation (gameplayReferences.GetComponent<RectTransform> (),intensity,time,delay, ()=>
			{
				cUtils.ResetRectTranformOffset (gameplayReferences.transform);
			});
	}
		
	public void SpawnBird()
	{
		// The bird enters at x = 400 in birdsParrent's space, at a random height between -200 and
		// 200 and at 40% scale.
		float y = UnityEngine.Random.Range (-200f, 200f);

		GameObject birdObject = GameObject.Instantiate (Resources.Load ("Bird1")) as GameObject;
		birdObject.transform.SetParent (gameplayReferences.birdsParrent);
		birdObject.transform.localScale = Vector3.one * 0.4f;
		birdObject.transform.localPosition = new Vector3 (400, y, 0);
	}

	public void GiveBirdKillReward(Vector3 position, double reward)
	{
		// The label moves to the hit point, then floats 50 units up over 1 s, and
		// RewardAnimationComplete hides it.
		gameplayReferences.birdRewardText.text = Singleton<cUtils>.Instance.GetUICurrency (reward,true);
		gameplayReferences.birdReward.position = position;
		gameplayReferences.birdReward.gameObject.SetActive (true);
		float yPos = gameplayReferences.birdReward.localPosition.y;
		Singleton<cAnimation>.Instance.PlayAnimation (AnimationType.BottomToTop, gameplayReferences.birdReward, 1 , yPos , (yPos + 50), RewardAnimationComplete);
		Singleton<cParticles>.Instance.PlayBirdFeatherAnimation (position);
	}

	public void RewardAnimationComplete ()
	{
		gameplayReferences.birdReward.gameObject.SetActive (false);
	}

	public void ResetTractorWavingAnimations ()
	{
		ResetTractorIdleState ();
		PlayTractorIdleAnimation ();
	}

	public void ScrollGameplay (float amount)
	{
		// An amount of 0 scrolls to the top and 1 to the bottom, because a normalized position of
		// 1 is the top; 0.25 targets 0.75. OutBack overshoots before settling over 0.35 s.
		gameplayReferences.gamePlayScrollRect.DOVerticalNormalizedPos (1 - amount, 0.35f).SetEase (Ease.OutBack);
	}

	/// <summary>
	/// Spawns the boost burst under the effect's transform and tints it with the effect's current
	/// color, which SetManagerBoostGlowColor derives from the rank.
	/// </summary>
	private void PlayBoostAnimation (Coffee.UIExtensions.UIShadow effect)
	{
		BoostAnimation animationInstance = GameObject.Instantiate (Singleton<cGameplay>.Instance.GetBoostAnimationEffectObject ());
		animationInstance.SetGlowColor (effect.effectColor);
		animationInstance.transform.SetParent (effect.transform, false);
		animationInstance.transform.localScale = Vector3.one;
	}
}
