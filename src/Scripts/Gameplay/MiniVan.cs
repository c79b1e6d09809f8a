/*
 * Runs one minivan's repeating trip in a UI scene. A DOTween sequence walks it to EndPosition, and
 * LoadHarvest then pulls harvest from the shared cGameplay singleton until the van is full or
 * nothing is left to collect. It walks back to StartPosition, waits out an unloading time while
 * the fill bar grows, then credits the load. After that it sets off again when a manager is set,
 * or idles. isAnimating stops trips from overlapping, and _speedScale (the global factor times the
 * latest work scale) drives the sequence timeScale and the animator speed.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniVan : MonoBehaviour
{
    /// <summary>
    /// Local X where loading starts; SetPositionOffset shifts it along with StartPosition.
    /// </summary>
    private float EndPosition = -205.0f;

    // Variables related to MiniVan prefs
    private double _miniVanLoadAmount = 0;
    private mMiniVan _miniVanObject;
    private bool _hasManager = false;

    // Movement related variables
    private float _walkingSpeed = 1f;
    private float _loadingSpeed = 1f;
    private float _loadExtension = 1f;
    private float _speedScale = 1f;
    [HideInInspector] public float _speedScaleGlobal = 1f;
    /// <summary>
    /// Starts at 0 and changes only through SetPositionOffset; the return walk ends here.
    /// </summary>
    private float StartPosition;
    /// <summary>
    /// Set when a forward trip starts and cleared after unloading; it blocks PlayForwardAnimation
    /// mid-trip and ends the idle loop.
    /// </summary>
    public bool isAnimating = false;

    // MiniVan UI related variables
    public Button miniVanButton;
    public Image fillbarImage;
    public GameObject fillbar;
    public Text amountCollected;

    public Image coinImg;
    public GameObject amountObject;

    public Image sackFillImage;
    public Sprite[] sackFillSprites;
    int sackFillIndex;

    public Animator animator;

    public ParticleSystem m_2xSpeedTrailParticle;
    public RectTransform animatorRectTransform;

    private Coroutine idleCoroutine;

    CoinFloatAnimation coinFloatView;

    /// <summary>
    /// The latest trip sequence, kept so SetWorkScale can retime a walk already in progress.
    /// </summary>
    Sequence currentSequence;

    public void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        amountObject.SetActive(false);

        ManageMinivanFillbar(false);
        miniVanButton.onClick.AddListener(MinivanClicked);
    }

    public double MiniVanLoadAmount
    {
        get => _miniVanLoadAmount;
        set => _miniVanLoadAmount = value;
    }

    public mMiniVan MiniVanObject
    {
        set => _miniVanObject = value;
    }

    public bool HasManager
    {
        set => _hasManager = value;
    }

    public float WalkingSpeed
    {
        get => _walkingSpeed;
        set => _walkingSpeed = value;
    }

    public float LoadingSpeed
    {
        get => _loadingSpeed;
        set => _loadingSpeed = value;
    }

    public float LoadExtension
    {
        get => _loadExtension;
        set => _loadExtension = value;
    }

    public IEnumerator LoadHarvest()
    {
        // Computed once per load: with _loadingSpeed 2 and _speedScale 2, each tick waits 0.25 s;
        // a later SetWorkScale does not change it.
        var loadingTime = 1f / _loadingSpeed;
        loadingTime /= _speedScale;

        // load full value
        double currentMaxLoadAmount = _miniVanObject.LoadPerTransporter * _loadExtension;
        // The amount is added after the check, so the last tick can push the load past
        // currentMaxLoadAmount.
        while (Singleton<cGameplay>.Instance.CanCollectHarvest() && _miniVanLoadAmount < currentMaxLoadAmount)
        {
            // Up to 60% progress each tick resets to the first sprite; beyond it each tick steps
            // one sprite further, clamped at the last.
            if ((float)(_miniVanLoadAmount / currentMaxLoadAmount) <= 0.6f)
                FillFirstSack();

            yield return new WaitForSeconds(loadingTime);
            _miniVanLoadAmount += Singleton<cGameplay>.Instance.GetCollectedHarvest(_miniVanObject.LoadingSpeed);

            float progress = (float)(_miniVanLoadAmount / currentMaxLoadAmount);
            if (progress > 0.6f)
                FillFullSacks();
        }

        // An empty van walks back with no amount label.
        if (_miniVanLoadAmount > 0)
        {
            amountCollected.text = Singleton<cUtils>.Instance.GetUICurrency(_miniVanLoadAmount);
            amountObject.SetActive(true);
        }
        sackFillImage.gameObject.SetActive(false);

        PlayReturnAnimation();
    }

    private void FillFirstSack()
    {
        sackFillIndex = 0;
        sackFillImage.gameObject.SetActive(true);
        sackFillImage.sprite = sackFillSprites[sackFillIndex];
    }

    private void FillFullSacks()
    {
        sackFillIndex = sackFillIndex + 1;
        sackFillIndex = Mathf.Clamp(sackFillIndex, 0, sackFillSprites.Length - 1);

        sackFillImage.sprite = sackFillSprites[sackFillIndex];
    }

    public void PlayReturnAnimation()
    {
        // Load 50, object LoadingSpeed 10, _loadingSpeed 1, _speedScale 1 gives 5 s; an empty load
        // gives 0, so no fill bar is shown.
        float unloadingTime = (float)(_miniVanLoadAmount / _miniVanObject.LoadingSpeed) / _loadingSpeed;
        unloadingTime /= _speedScale;
        // The walk is not divided by _speedScale because the sequence timeScale set below already
        // speeds it up; the unloading wait runs outside the sequence, so it is divided directly.
        var moveTime = 10f / _miniVanObject.WalkingSpeed;
        moveTime /= _walkingSpeed;

        currentSequence = DOTween.Sequence().AppendCallback(() =>
        {
            // Mirrors the van to face the start; UnloadHarvest later restores scales 1 and -0.3.
            amountCollected.transform.parent.DOScaleX(0.3f, 0);
            transform.DOScaleX(-1f, 0);

            if (_miniVanLoadAmount > 0)
            {
                animator.Play("WalkCycleFilled");
            }
            else
            {
                animator.Play("WalkCycleEmpty");
            }

            animator.speed = _walkingSpeed * _speedScale;
        }).Append(transform.DOLocalMoveX(StartPosition, moveTime).SetEase(Ease.Linear)).AppendCallback(() =>
        {
            // Both callbacks run in the same step, so the fill bar and the unloading wait share
            // one duration and finish together.
            OnReturnAnimationComplete(unloadingTime);
        }).AppendCallback(() =>
        {
            StartCoroutine(UnloadHarvest(unloadingTime));
        }).Play();

        currentSequence.timeScale = _speedScale;
    }

    private void OnReturnAnimationComplete(float unloadingTime)
    {
        animator.speed = 1;
        animator.Play("MiniVanIdle");

        // A zero unloading time means nothing was loaded, so the fill bar stays hidden.
        if(unloadingTime > 0)
        {
            ManageMinivanFillbar(true);
            FillMinivanFillbar(unloadingTime);
        }
    }

    public IEnumerator UnloadHarvest(float unloadingTime)
    {
        yield return new WaitForSeconds(unloadingTime);

        // cGameplay - add amount to player wallet - collectedAmount
        if(_miniVanLoadAmount > 0)
        {
            // Rounded down so the floating coins and the credited amount are whole.
            _miniVanLoadAmount = Math.Floor(_miniVanLoadAmount);

            // Created once from Resources under the parent and reused on later trips.
            if (coinFloatView == null)
            {
                coinFloatView = Instantiate(Resources.Load<CoinFloatAnimation>("CoinFloatAnimation"));
                coinFloatView.transform.SetParent(transform.parent, false);
            }

            coinFloatView.SetData(_miniVanLoadAmount, Singleton<cGameplay>.Instance.BoostMultiplier);

            coinFloatView.PlayAnimation();
        }

        // Called even when the load is 0.
        Singleton<cGameplay>.Instance.HarvestCollectedByMiniVan(_miniVanLoadAmount);
        _miniVanLoadAmount = 0;
        amountCollected.transform.parent.DOScaleX(-0.3f, 0);
        transform.DOScaleX(1f, 0);

        amountCollected.text = string.Empty;
        ManageMinivanFillbar(false);

        amountObject.SetActive(false);
        // Must be cleared before the next step, or PlayForwardAnimation returns early and the idle
        // loop exits at once.
        isAnimating = false;

        if (_hasManager)
        {
            PlayForwardAnimation(0);
        }
        else
        {
            if (!Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
            {
                // set miniVan as 1 sprite idle on 1st stall so he is not visible in tutorial
                PlayIdleAnimationState();
            }
            else
            {
                PlayIdleAnimation(0);
            }
        }
    }

    /// <summary>
    /// index staggers start times between vans; see sequenceOffset.
    /// </summary>
    public void PlayForwardAnimation(float index = 0)
    {
        if (isAnimating)
            return;

        isAnimating = true;

        // Each trip resets speed to the global factor, dropping any earlier SetWorkScale boost
        // along with its 2x trail.
        _speedScale = 1f * _speedScaleGlobal;
        Remove2xEffect();
        animator.speed = _speedScale;

        var moveTime = 10f / _miniVanObject.WalkingSpeed;
        amountObject.SetActive(false);
        ManageMinivanFillbar(false);

        moveTime /= _walkingSpeed;

        // Index 0 waits 0.25 s, index 5 waits 0, so vans with different indexes do not set off in
        // lockstep.
        var sequenceOffset = (5 - index) * 0.05f;
        currentSequence = DOTween.Sequence();
        currentSequence.AppendInterval(sequenceOffset).AppendCallback(() =>
        {
            transform.DOScaleX(1, 0);
            // Stops the idle coroutine and restores the idle rect so the waving loop cannot
            // override the walk.
            ResetIdleState();
            animator.Play("WalkCycleEmpty");
            animator.speed = _walkingSpeed * _speedScale;
        }).Append(transform.DOLocalMoveX(EndPosition, moveTime).SetEase(Ease.Linear)).AppendCallback(StartLoading).Play();

        currentSequence.timeScale = _speedScale;
    }

    private void StartLoading()
    {
        animator.speed = 1f * _speedScale;
        animator.Play("MiniVanIdle");
        StartCoroutine(LoadHarvest());
    }

    /// <summary>
    /// Offsets add up, so calling this twice shifts both path ends twice.
    /// </summary>
    public void SetPositionOffset(float index)
    {
        Vector2 offsetPos = GetOffset(index);
        StartPosition += offsetPos.x;
        EndPosition += offsetPos.x;

        // Moved to first sibling so it draws behind the other children of its parent.
        transform.SetAsFirstSibling();
        transform.GetComponent<RectTransform>().anchoredPosition = offsetPos;
    }

    private Vector2 GetOffset(float index)
    {
        // Index 1 gives (-10, 4) and index 2 gives (10, 8): X alternates sides and Y rises by 4
        // per index.
        if (index <= 0) return Vector2.zero;

        Vector2 result = Vector2.zero;

        Vector2 initialOffset = new Vector2(10f, 4f);
        float multiplier = Mathf.Pow(-1, index);

        result.x = initialOffset.x * multiplier;
        result.y = initialOffset.y * index;

        return result;
    }

    private void ManageMinivanFillbar(bool isActive)
    {
        fillbar.SetActive(isActive);
    }

    private void FillMinivanFillbar(float unloadingTime)
    {
        // Reset to empty first so each unload animates from 0 to full over the unloading time.
        fillbarImage.fillAmount = 0;
        fillbarImage.DOFillAmount(1, unloadingTime);
    }

    public void PlayIdleAnimation(int offset = 0)
    {
        idleCoroutine = StartCoroutine(PlayIdleAnimations(offset));
    }

    private void ResetIdleState()
    {
        if (idleCoroutine != null)
        {
            StopCoroutine(idleCoroutine);
            idleCoroutine = null;
        }

        animatorRectTransform.localScale = Vector3.one;
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
        animatorRectTransform.sizeDelta = new Vector2(140, 106);
    }

    /// <summary>
    /// Loops through 4.5 s of idle and 2 s of hat waving; the conditions are checked only at the
    /// top of each cycle.
    /// </summary>
    private IEnumerator PlayIdleAnimations(float timeOffset)
    {
        // Avoiding sync w/ walking idle sprite
        yield return new WaitForSeconds(timeOffset);

        // Do not play the idle animation if mini-van has manager
        while (!_hasManager && !isAnimating)
        {
            PlayIdleAnimationState();
            yield return new WaitForSeconds(4.5f);

            animator.Play("MiniVanWavingHat");

            // The waving clip uses a larger, shifted rect; PlayIdleAnimationState and
            // ResetIdleState put back 140x106 at the origin.
            animatorRectTransform.sizeDelta = new Vector2(159, 128);
            animatorRectTransform.anchoredPosition = new Vector2(16, 16);
            animatorRectTransform.localScale = Vector3.one * 1.15f;

            yield return new WaitForSeconds(2f);
        }
    }

    private void PlayIdleAnimationState()
    {
        animatorRectTransform.anchoredPosition = new Vector2(0, 0);
        animatorRectTransform.localScale = Vector3.one;
        animatorRectTransform.sizeDelta = new Vector2(140, 106);
        animator.Play("MiniVanIdle");
    }

    /// <summary>
    /// Scale 2 with a global factor of 1.5 sets the sequence, the animator and _speedScale to 3;
    /// only the current sequence changes.
    /// </summary>
    public void SetWorkScale(float scale)
    {
        if (currentSequence != null)
        {
            currentSequence.timeScale = scale * _speedScaleGlobal;
        }
        animator.speed = scale * _speedScaleGlobal;
        _speedScale = scale * _speedScaleGlobal;
    }

    private void MinivanClicked()
    {
        Singleton<cGameplay>.Instance.MiniVanButtonClicked();
    }

    public void Apply2xEffect()
    {
        // Checking isPlaying keeps the punch from replaying while the trail is already running.
        if (!m_2xSpeedTrailParticle.isPlaying)
        {
            m_2xSpeedTrailParticle.Play();

            Singleton<cAnimation>.Instance.PlayPunchAnimation(animatorRectTransform, 0.15f, 0.3f);
        }     
    }

    private void Remove2xEffect()
    {
        // Clear removes particles already emitted, so the trail disappears at once instead of
        // fading out.
        m_2xSpeedTrailParticle.Stop();
        m_2xSpeedTrailParticle.Clear();
    }
}
