/*
 * Runs one farmer's work cycle as a single DOTween sequence. The farmer flips to face the farm,
 * walks there, harvests, flips back, walks to the cart and calls farmPatchView.AddHarvestToCart.
 * isAnimating blocks overlapping runs. A managed farmer loops straight into the next run, and an
 * unmanaged one falls back to idle. A user click during a run speeds it up through SetWorkScale(2)
 * and shows the trail. _farmeSpeedGlobal scales every duration and animator speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Farmer : MonoBehaviour
{
    /// <summary>
    /// True only during the harvest interval, and it gates PlayHarvestingEffect.
    /// </summary>
    bool isWorking;
    public bool hasManager;
    public vFarmPatch farmPatchView;

    public float farmPosition;
    public float cartPosition;
    public float xPositionOffset;

    /// <summary>
    /// Set at the start of a run and cleared in its last callback.
    /// </summary>
    bool isAnimating;
    public Animator animator;
    public RectTransform animatorRectTransform;
    public ParticleSystem harvestingParticle;
    public ParticleSystem m_2xSpeedTrailParticle;

    Coroutine idleCoroutine;
    Sequence currentSequence;

   /// <summary>
   /// Base harvest duration in seconds before boosts.
   /// </summary>
   private float _farmingTime=4f;
    private float _farmingSpeedBoost=1;
    private float _walkingSpeedBoost=1;

    [HideInInspector]
    public float _farmeSpeedGlobal=1;

    public float FarmingSpeedBoost
    {
        get
        {
            return _farmingSpeedBoost;
        }
        set
        {
            _farmingSpeedBoost = value;
        }
    }

    public float WalkingSpeedBoost
    {
        get
        {
            return _walkingSpeedBoost;
        }
        set
        {
            _walkingSpeedBoost = value;
        }
    }

    public void PlayIdleAnimation(float timeOffset = 0)
    {
        idleCoroutine = StartCoroutine(PlayIdleAnimations(timeOffset));
    }
	
    public bool PlayFarmingAnimation(float timeOffset = 0,bool userClicked=false)
    {
        if (!isAnimating)
        {
            isAnimating = true;
            ResetIdleState();

            Remove2xEffect();

            // Durations divide by the same product that the animator speed uses, so clips stay in
            // step; e.g. 4 / (2 * 1) gives a 2 s harvest played at speed 2.
            float FarmingTime = _farmingTime / (_farmingSpeedBoost * _farmeSpeedGlobal);
            float walkingTime = (float)farmPatchView.FarmModel.WalkingTime / (_walkingSpeedBoost * _farmeSpeedGlobal);
            float farmingAnimationSpeed = _farmingSpeedBoost * _farmeSpeedGlobal;
            float walkingAnimationSpeed = _walkingSpeedBoost * _farmeSpeedGlobal;

            // timeOffset delays the start, and the zero-duration DOScaleX steps flip the sprite
            // instantly.
            currentSequence = DOTween.Sequence().AppendInterval(timeOffset)
                .Append(transform.DOScaleX(-1, 0))
                .AppendCallback(() =>
                {
                    animator.speed = walkingAnimationSpeed;
                    animator.Play("WalkCycle");
                    // Each clip sets its own sizeDelta so the rect fits that clip's frames.
                    animatorRectTransform.sizeDelta = new Vector2(72, 92);
                })
                .Append(transform.DOLocalMoveX(farmPosition + xPositionOffset, walkingTime).SetEase(Ease.Linear))
                .AppendCallback(() =>
                {
                    animator.speed = farmingAnimationSpeed;
                    animator.Play("Harvesting");
                    animatorRectTransform.sizeDelta = new Vector2(94, 89);
                    isWorking=true;
                })
               
                .AppendInterval(FarmingTime)
                .Append(transform.DOScaleX(1.0f, 0f))
                .AppendCallback(()=>{
                isWorking=false;
                ClearHarvestingEffect();
                animator.speed = walkingAnimationSpeed;
                    animator.Play("WalkCycleWithBag");
                    animatorRectTransform.sizeDelta = new Vector2(108, 94);
                })
                .Append(transform.DOLocalMoveX(cartPosition + xPositionOffset, walkingTime).SetEase(Ease.Linear))
                .AppendCallback(farmPatchView.AddHarvestToCart)
                .Append(transform.DOScaleX(-1, 0))
                .AppendCallback(() =>
                {
                    // Cleared first so the recursive call for a manager passes the guard; before
                    // the tutorial is complete only the static idle pose is used, with no waving
                    // loop.
                    isAnimating = false;
                    if (hasManager)
                    {
                        PlayFarmingAnimation();
                    }
                    else
                    {
                        if (!cMasterPrefs.Instance.IsTutorialComplete)
                            PlayIdleAnimationState();
                        else
                            PlayIdleAnimation();
                    }
                });
            currentSequence.Play();
            return true;
        }

		// A farmer who is already busy is sped up instead; the next run removes the trail, and
		// this call still returns false.
		if(userClicked){
     		SetWorkScale(2);
     		Apply2xEffect();
     	  }  
        return false;
    }

    void ResetIdleState()
    {
        if (idleCoroutine != null)
        {
            StopCoroutine(idleCoroutine);
            idleCoroutine = null;
        }

        // Undoes the offset and 1.1x scale left by the hat-waving pose.
        animatorRectTransform.localScale = Vector3.one;
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
    }

    IEnumerator PlayIdleAnimations(float timeOffset)
    {
        yield return new WaitForSeconds(timeOffset);

        // Each pass takes 6.5 s, 4.5 s idle and then 2 s waving, and the loop ends once a manager
        // is assigned or a run starts.
        while (!hasManager && !isAnimating)
        {
            PlayIdleAnimationState();

            yield return new WaitForSeconds(4.5f);

            animator.Play("FarmerWavingHat");
            animatorRectTransform.sizeDelta = new Vector2(111, 107);
            animatorRectTransform.anchoredPosition = new Vector2(-20, 11);
            animatorRectTransform.localScale = Vector3.one * 1.1f;
            yield return new WaitForSeconds(2);
        }
    }

    void PlayIdleAnimationState()
    {
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
        animatorRectTransform.localScale = Vector3.one;
        animator.Play("FarmerIdle");
        animatorRectTransform.sizeDelta = new Vector2(72, 92);
    }

    public void PlayHarvestingEffect()
    {
        if (isWorking)
        {
            harvestingParticle.Play();  
        }
    }
    public void ClearHarvestingEffect()
    {
        harvestingParticle.Clear();
    }


    public void Apply2xEffect()
    {
        // The check stops repeated clicks within one run from restarting the trail and punch.
        if (m_2xSpeedTrailParticle.isPlaying == false)
        {
            m_2xSpeedTrailParticle.Play();
            cAnimation.Instance.PlayPunchAnimation(animatorRectTransform, 0.2f, 0.3f);
        }         
    }

    void Remove2xEffect()
    {
        m_2xSpeedTrailParticle.Stop();
        m_2xSpeedTrailParticle.Clear();
    }

    public void SetWorkScale(float scale)
    {
        if (currentSequence != null)
        {
            // The click scale stacks with the global speed, e.g. 2 * 1.5 = 3; the null check
            // covers a farmer that has never run.
            currentSequence.timeScale = scale*_farmeSpeedGlobal;
        }
        animator.speed = scale*_farmeSpeedGlobal;
    }
}
