/*
 * Drives the on-screen widgets of one farm patch. Each button plays a click sound and forwards the
 * click to the vFarmPatch in farmPatchView; the upgrade button also clears its tutorial step and
 * opens the shared upgrade panel. Awake sets the listeners and the coin sprite. While the patch is
 * enabled, every change in the player's coins reruns CalculateUpgradeArrows, which shows zero, one
 * or two arrows depending on how many levels the coins can buy. The manager button's sprite and
 * animator state follow the manager's rank, and a self-repeating DOTween sequence replays an
 * action clip at random intervals until it is killed.
 */
using DG.Tweening;
using Coffee.UIExtensions;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class rFarmPatch : MonoBehaviour
{
    public Text farmNumberText;
    public Text collectedAmountText;
    public Vector3 farmingPosition;
    public Vector3 cartPosition;

    public Button upgradeButton;
    public Button farmButton;
    public Button managerButton;

    public Text UpgradeLevelText;
    public Text UpgradeCostText;
    public Button managerBoostBtn;
    public Image managerBoostTypeImg;
    public GameObject managerBoostTimer;
    public Text managerBoostTimerText;
    public vFarmPatch farmPatchView;
    /// <summary>
    /// Holds the looping manager-action tween. It is killed before each rebuild, when the manager
    /// is removed and in OnDestroy, so no queued callback touches this object afterwards.
    /// </summary>
    private Sequence managerTweenSequence;

    public Image tractorPathImage;
    public Image grassBGImage;
    public Image fieldGroundImage;

    public Image farmImage;
    public Image collectedCropsImage;
    public Image[] cropImagesBack;
    public Image[] cropImagesForward;

    public Animator backImagesAnimator;
    public Animator forwardImagesAnimator;

    public ParticleSystem dustParticle;

    public Transform upgradeArrows;
    public Image[] upgradeArrowsImgs;

    public GameObject managerShadow;
    public UIEffect grayscaleUIEffect;
    public UIShadow boostActiveEffectShadow;
    public GameObject boostActiveEffect;

    public Image coinImg;
    public void UpgradeButtonClicked()
    {
        Singleton<cHUD>.Instance.RemoveTutorialStep((int)kTutorialStep.UpgradeFarm);
        farmPatchView.RemoveUpgradeTutorialArrow();
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cUpgrade>.Instance.Open(ManagerType.Farmer, farmPatchView, Singleton<cGameplay>.Instance.FarmSelectionUpgrade);
    }

    public void FarmClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        farmPatchView.FarmClicked();
    }
    /// <summary>
    /// This method is private, so it is reached only through the listener added in Awake.
    /// </summary>
    void ManagerBoostButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        farmPatchView.ManagerBoostButtonClicked();
    }
    public void ManagerButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        farmPatchView.ManagerButtonClicked();
    }

    private void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        upgradeButton.onClick.AddListener(UpgradeButtonClicked);
        farmButton.onClick.AddListener(FarmClicked);
        managerButton.onClick.AddListener(ManagerButtonClicked);
        managerBoostBtn.onClick.AddListener(ManagerBoostButtonClicked);
        PlayHoverAnimation();
    }

    private void OnEnable()
    {
        // The event is static and keeps a reference to this handler. The paired removal in
        // OnDisable stops disabled or destroyed patches from being recalculated.
        cPlayer.OnPlayerCoinsChange += CalculateUpgradeArrows;
    }

    private void OnDisable()
    {
        cPlayer.OnPlayerCoinsChange -= CalculateUpgradeArrows;
    }

    private void OnDestroy()
    {
        if (managerTweenSequence != null)
        {
            managerTweenSequence.Kill();
        }
    }
    /// <summary>
    /// Removal takes priority over rank, and Junior or any rank other than Senior or Executive
    /// falls to Manager_1. On removal the index is not used and the action loop stops. Otherwise
    /// the tint is reset to white and the idle and action clips for that index start; for example,
    /// Executive plays Manager_3Idle and then Manager_3Action1.
    /// </summary>
    public void SetManagerImage(ManagerRank managerRank, bool isManagerRemoved = false)
    {
        string iconName = "Manager_1";
        string index = "1";
        if (isManagerRemoved)
        {
            iconName = "Manager_Button";
        }
        else if (managerRank == ManagerRank.Senior)
        {
            iconName = "Manager_2";
            index = "2";
        }
        else if (managerRank == ManagerRank.Executive)
        {
            iconName = "Manager_3";
            index = "3";
        }

        managerButton.GetComponent<Image>().sprite = Resources.Load(iconName, typeof(Sprite)) as Sprite;

        if (isManagerRemoved)
        {
            managerButton.GetComponent<Animator>().Play("DefaultManager");

            // stop action animation
            if (managerTweenSequence != null)
            {
                managerTweenSequence.Kill();
            }
        }
        else
        {
            managerButton.GetComponent<Image>().color = Color.white;
            managerButton.GetComponent<Animator>().Play($"Manager_{index}Idle");

            //start action animation
            PlayManagerAction($"Manager_{index}Action1");
        }
    }

    /// <summary>
    /// Plays the clip, waits a random 6 to 15 seconds, then calls itself. That call kills the
    /// finished sequence and builds a new one, so the clip repeats until something kills the
    /// sequence.
    /// </summary>
    private void PlayManagerAction(string animationName)
    {
        if (managerTweenSequence != null)
        {
            managerTweenSequence.Kill();
        }
        managerTweenSequence = DOTween.Sequence();

        managerTweenSequence.AppendCallback(() =>
        {
            managerButton.GetComponent<Animator>().Play(animationName);
        }).AppendInterval(UnityEngine.Random.Range(6f, 15f)).AppendCallback(() =>
        {
            PlayManagerAction(animationName);
        }).Play();
    }

    public void UpdateTimerText(string timeString)
    {
        managerBoostTimerText.text = timeString;
    }

    public void SetManagerBoostTimerState(bool isActive)
    {
        // The timer is shown only when isActive is false.
        managerBoostTimer.SetActive(!isActive);
    }

    public void SetManagerBoostButtonState(bool isActive)
    {
        managerBoostBtn.gameObject.SetActive(isActive);
    }
    public void PlayCropsAnimationWithDelay()
    {
        // PlayCropsAnimation is invoked by name, so renaming it breaks this call without a compile
        // error.
        Invoke("PlayCropsAnimation", 0.05f);
    }

    private void PlayCropsAnimation()
    {
        backImagesAnimator.enabled = true;
        forwardImagesAnimator.enabled = true;
    }

    public void CalculateUpgradeArrows()
    {
        // The -2 is overwritten by the out parameter. Above 10 affordable levels both arrows show,
        // 1 to 10 shows only the first arrow, and 0 or below hides the group. For example, 12
        // shows two arrows and 3 shows one.
        int maxLevel = -2;
        Singleton<cFarm>.Instance.GetUpgradeCost(Singleton<cPlayer>.Instance.GetTotalCoins(), farmPatchView.playerFarmModel.Level, farmPatchView.playerFarmModel.FarmNumber, farmPatchView.GetUpgradeCostFactor(), out maxLevel);
        if (maxLevel > 10)
        {
            upgradeArrowsImgs[1].gameObject.SetActive(true);
            upgradeArrowsImgs[0].gameObject.SetActive(true);
            upgradeArrows.gameObject.SetActive(true);
        }
        else if (maxLevel > 0)
        {
            upgradeArrowsImgs[1].gameObject.SetActive(false);
            upgradeArrowsImgs[0].gameObject.SetActive(true);
            upgradeArrows.gameObject.SetActive(true);
        }
        else
        {
            upgradeArrows.gameObject.SetActive(false);
            upgradeArrowsImgs[0].gameObject.SetActive(false);
            upgradeArrowsImgs[1].gameObject.SetActive(false);
        }
    }
    void PlayHoverAnimation()
    {
        Singleton<cAnimation>.Instance.PlayHoverAnimation(upgradeArrows, 2, 25, 30);
    }
}
