/*
 * Flies a clickable bird left to x = -400 and destroys it on arrival. Tapping it grants a reward
 * at its position and sends it off faster.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class rBird : MonoBehaviour
{
	public Button birdBtn;
	public Animation birdAnimator;
	public float minyMovement = 80;
	public float maxyMovement = 200;
	private Sequence sequence;

	public void Start () {
		birdBtn.onClick.AddListener (BirdClicked);
		sequence = DOTween.Sequence ();
		// Each flight takes 5 to 8 seconds and rises by a random amount between minyMovement and
		// maxyMovement.
		float time = UnityEngine.Random.Range (5f, 8f);
		float y = UnityEngine.Random.Range (minyMovement, maxyMovement);
		AnimateBird (new Vector3 (-400, transform.localPosition.y + y), time);
	}

	public void BirdClicked () {
		birdBtn.interactable = false;
		birdAnimator ["Fly"].speed = 2;
		if (sequence != null) {
			// Killing without completing skips the old destroy callback, so the new half-second
			// sequence is what destroys the bird.
			sequence.Kill (false);
		}
		AnimateBird (new Vector3 (-400, transform.localPosition.y + minyMovement), 0.5f);
		Singleton<cGameplay>.Instance.GiveBirdKillReward (transform.position);
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.BirdKill);
	}

	public void AnimateBird (Vector3 to, float time) {
		sequence = DOTween.Sequence ();
		sequence.Append (transform.DOLocalMove (to, time).SetEase (Ease.Linear)).AppendCallback (() => {
			Destroy (gameObject);
		}).Play ();
	}
}
