/*
 * Wires the gameplay screen's tractor and minivan controls to the shared cGameplay, cUpgrade and
 * cFarmManagers singletons. Awake registers every button listener, hides both upgrade buttons,
 * sets the coin sprites and starts the arrow hover tweens. While the screen is enabled, it listens
 * to the tractor and minivan upgrade events and turns their level counts into zero, one or two
 * arrows. Manager buttons show a rank-dependent sprite and idle clip. Boost buttons apply the
 * boost through cGameplay and then report it to the PMS server and cAnalytics. Scroll changes are
 * inverted before they are passed to cGameplay.
 */
using DG.Tweening;
using Coffee.UIExtensions;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class rGameplay : MonoBehaviour
{
    public GameObject farmPatchParent;
    public Transform tractor;
    public Transform miniVanParent;

    public Button tractorButton;
    public Button miniVanButton;
    public GameObject miniVanButtonExtension;
    public Button tractorUpgradeButton;

    public Button tractorManagerButton;
    public GameObject tractorManagerShadow;
    public Button tractorManagerBoostButton;
    public GameObject tractorManagerBoostEffect;
    public UIShadow tractorManagerBoostActiveEffectShadow;
    public GameObject tractorManagerBoostTimer;
    public Text tractorManagerBoostTimerText;
    public UIEffect tractorGrayscaleUIEffect;
    public Image tractorManagerBoostImage;
    public Image tractorFillBarImage;
    public GameObject tractorFillBar;
    public Text tractorAmountCollected;
    public ParticleSystem frontTractorDustParticle;
    public ParticleSystem backTractorDustParticle;
    public GameObject backTractorShadow;
    public GameObject frontTractorShadow;
    public Button miniVanManagerButton;
    public GameObject minivanManagerShadow;
    public Button miniVanUpgradeButton;
    public Transform tractorUpgradeArrows;
    public Image[] tractorUpgradeArrowsImgs;
    public Transform minivanUpgradeArrows;
    public Image[] minivanUpgradeArrowsImgs;

    public Button miniVanManagerBoostButton;
    public GameObject miniVanManagerBoostEffect;
    public UIShadow miniVanBoostActiveEffectShadow;
    public GameObject minivanManagerBoostTimer;
    public Text minivanManagerBoostTimerText;
    public UIEffect minivanGrayscaleUIEffect;
    public Image minivanManagerBoostImage;
    public Text tractorLevelText, tractorUpgradeCostText, miniVanLevelText, miniVanUpgradeCostText, tractorCollectedText;
    public Animator tractorAnimator;
    public RectTransform tractorRectTransform;
    public Image tractorFillImage;
    private Sequence tractorManagerTweenSequence, miniVanManagerTweenSequence;

    public Transform birdsParrent, birdReward;
    public Text birdRewardText;

    public Image tractorCoinImg, collectionCoinImg, birdRewardCoinImg;
    public ScrollRect gamePlayScrollRect;

    private void Awake()
    {
        // Both upgrade buttons start hidden, and nothing in this class shows them again, so
        // whatever shows them must run after Awake.
        miniVanUpgradeButton.gameObject.SetActive(false);
        tractorUpgradeButton.gameObject.SetActive(false);
        tractorButton.onClick.AddListener(TractorButtonClicked);
        tractorUpgradeButton.onClick.AddListener(TractorUpgradeButtonClicked);
        tractorManagerButton.onClick.AddListener(TractorManagerButtonClicked);
        tractorManagerBoostButton.onClick.AddListener(TractorManagerBoostButtonClicked);
        miniVanButton.onClick.AddListener(MinivanButtonClicked);
        miniVanUpgradeButton.onClick.AddListener(MiniVanUpgradeButtonClicked);
        miniVanManagerButton.onClick.AddListener(MiniVanManagerButtonClicked);
        miniVanManagerBoostButton.onClick.AddListener(MiniVanManagerBoostButtonClicked);
        tractorCollectedText.text = "0";

        collectionCoinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        tractorCoinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        birdRewardCoinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        PlayHoverAnimation();
        // Every normalized position change of the scroll view reaches OnGameplayScroll.
        gamePlayScrollRect.onValueChanged.AddListener(OnGameplayScroll);
    }

    private void OnEnable()
    {
        // These events are static, so subscribing here and removing in OnDisable keeps them from
        // calling into a disabled or destroyed screen. Each event supplies the level count that
        // the arrow methods read.
        cTractor.OnPlayerTractorUpgradesAvailable += UpgradeTractorArrows;
        cMiniVan.OnPlayerMinivanUpgradesAvailable += UpgradeMinivanArrows;
    }

    private void OnDisable()
    {
        cTractor.OnPlayerTractorUpgradesAvailable -= UpgradeTractorArrows;
        cMiniVan.OnPlayerMinivanUpgradesAvailable -= UpgradeMinivanArrows;
    }

    public void TractorUpgradeButtonClicked()
    {
        // Unlike the farm patch version, this does not clear a tutorial step or play a click
        // sound.
        Singleton<cUpgrade>.Instance.Open(ManagerType.Tractor, Singleton<cGameplay>.Instance.TractorSelectionUpgrade);
    }

    public void TractorButtonClicked()
    {
        // Random.Range on floats returns a value from 1 to 5, so the horn sounds on roughly half
        // of the taps. The click sound always plays as well.
        if (UnityEngine.Random.Range(1f, 5f) > 3f)
        {
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.TractorHorn);
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cGameplay>.Instance.TractorButtonClicked();
    }

    public void TractorManagerButtonClicked()
    {
        Singleton<cFarmManagers>.Instance.Open(ManagerType.Tractor, null);
    }

    /// <summary>
    /// Uses the same rank-to-sprite rule as the farm patch: removal takes priority, Senior gives
    /// Manager_2, Executive gives Manager_3, and any other rank gives Manager_1. The shadow is
    /// shown only while a manager is present, and the button tint is not changed here.
    /// </summary>
    public void SetTractorManagerImage(ManagerRank managerRank, bool isManagerRemoved = false)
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

        tractorManagerButton.GetComponent<Image>().sprite = Resources.Load(iconName, typeof(Sprite)) as Sprite;

        if (isManagerRemoved)
        {
            tractorManagerButton.GetComponent<Animator>().Play("DefaultManager");
            tractorManagerShadow.SetActive(false);
        }
        else
        {
            tractorManagerButton.GetComponent<Animator>().Play($"Manager_{index}Idle");
            tractorManagerShadow.SetActive(true);
        }

    }



    private void TractorManagerBoostButtonClicked()
    {
        // The boost is applied, the manager state updated and the animation played before any
        // reporting, so the report reads values after these calls. The report string is region,
        // level, rank and boost kind, for example Corn - Lvl 3 Senior WorkingSpeed.
        Singleton<cGameplay>.Instance.ApplyManagerBoost(Singleton<cGameplay>.Instance.PlayerTractorManager);
        Singleton<cGameplay>.Instance.UpdateManagerStateBoost(Singleton<cGameplay>.Instance.PlayerTractorManager);
        Singleton<cGameplay>.Instance.PlayBoostAnimation(ManagerType.Tractor);
        string additionalData = Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " - Lvl " + Singleton<cGameplay>.Instance.PlayerTractor.Level + " " + Singleton<cGameplay>.Instance.PlayerTractorManager.Rank + " " + Singleton<cGameplay>.Instance.PlayerTractorManager.BoostType.ToString();
        // Sent to the PMS server with two zero values and an empty string, then counted under
        // ManagerBoostActivated with the label Collector.
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedBoostActivatedCollector, additionalData, 0, 0, string.Empty);
        Singleton<cAnalytics>.Instance.SendEvent("ManagerBoostActivated", "Collector");
    }

    public void UpdateTractorManagerBoostTimerText(string timeString)
    {
        tractorManagerBoostTimerText.text = timeString;
    }

    public void SetTractorManagerBoostTimerState(bool isActive)
    {
        // The timer is shown only when isActive is false, while the button setter below shows the
        // button for true.
        tractorManagerBoostTimer.SetActive(!isActive);
    }

    public void SetTractorManagerBoostButtonState(bool isActive)
    {
        tractorManagerBoostButton.gameObject.SetActive(isActive);
    }

    public void MiniVanUpgradeButtonClicked()
    {
        Singleton<cUpgrade>.Instance.Open(ManagerType.MiniVan, Singleton<cGameplay>.Instance.MinivanSelectionUpgrade);
    }

    public void MinivanButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cGameplay>.Instance.MiniVanButtonClicked();
        // The extension is hidden after cGameplay handles the tap, and nothing in this class shows
        // it again.
        miniVanButtonExtension.gameObject.SetActive(false);
    }

    public void MiniVanManagerButtonClicked()
    {
        Singleton<cFarmManagers>.Instance.Open(ManagerType.MiniVan, null);
    }

    /// <summary>
    /// Uses the same mapping as the tractor version, but this one also resets the button tint to
    /// white before starting the idle clip.
    /// </summary>
    public void SetMiniVanManagerImage(ManagerRank managerRank, bool isManagerRemoved = false)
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

        miniVanManagerButton.GetComponent<Image>().sprite = Resources.Load(iconName, typeof(Sprite)) as Sprite;

        if (isManagerRemoved)
        {
            miniVanManagerButton.GetComponent<Animator>().Play("DefaultManager");
            minivanManagerShadow.SetActive(false);

        }
        else
        {
            miniVanManagerButton.GetComponent<Image>().color = Color.white;
            miniVanManagerButton.GetComponent<Animator>().Play($"Manager_{index}Idle");
            minivanManagerShadow.SetActive(true);
        }

    }

    private void MiniVanManagerBoostButtonClicked()
    {
        // Mirrors the tractor boost with the minivan manager and vehicle. The PMS event and the
        // analytics label Shipping tell the two apart.
        Singleton<cGameplay>.Instance.ApplyManagerBoost(Singleton<cGameplay>.Instance.PlayerMiniVanManager);
        Singleton<cGameplay>.Instance.UpdateManagerStateBoost(Singleton<cGameplay>.Instance.PlayerMiniVanManager);
        Singleton<cGameplay>.Instance.PlayBoostAnimation(ManagerType.MiniVan);
        string additionalData = Singleton<cGameplay>.Instance.CurrentRegionID.ToString() + " - Lvl " + Singleton<cGameplay>.Instance.PlayerMiniVan.Level + " " + Singleton<cGameplay>.Instance.PlayerMiniVanManager.Rank + " " + Singleton<cGameplay>.Instance.PlayerMiniVanManager.BoostType.ToString();
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedBoostActivatedShipping, additionalData, 0, 0, string.Empty);
        Singleton<cAnalytics>.Instance.SendEvent("ManagerBoostActivated", "Shipping");
    }

    /// <summary>
    /// Toggles only the Button component, so the button stays visible but ignores taps while
    /// isTouchEnable is false.
    /// </summary>
    public void ManageTouchForMinivanBoostBtn(bool isTouchEnable)
    {
        miniVanManagerBoostButton.enabled = isTouchEnable;
    }

    public void SetMinivanButtonState(bool isActive)
    {
        // This method and SetMinivanManagerBoostButtonState drive the same button with opposite
        // meanings: this one shows it for true, and the other hides it for true.
        miniVanManagerBoostButton.gameObject.SetActive(isActive);
    }

    public void UpdateMinivanManagerTimerText(string timeString)
    {
        minivanManagerBoostTimerText.text = timeString;
    }

    public void SetMinivanManagerBoostTimerState(bool isActive)
    {
        // The timer is visible only when isActive is false.
        minivanManagerBoostTimer.SetActive(!isActive);
    }

    public void SetMinivanManagerBoostButtonState(bool isActive)
    {
        miniVanManagerBoostButton.gameObject.SetActive(!isActive);
    }

    void PlayManagerAction(string animationName, Sequence managerTweenSequence, Button managerButton)
    {
    }

    /// <summary>
    /// Uses the same thresholds as the farm patch arrows: above 10 shows both images, 1 to 10 shows
    /// only the first, and 0 or less shows none. For example, 11 shows two and 10 shows one.
    /// </summary>
    void UpgradeTractorArrows(int upgradeLevel)
    {
        if (upgradeLevel > 10)
        {
            tractorUpgradeArrowsImgs[1].gameObject.SetActive(true);
            tractorUpgradeArrowsImgs[0].gameObject.SetActive(true);
            tractorUpgradeArrows.gameObject.SetActive(true);
        }
        else if (upgradeLevel > 0)
        {
            tractorUpgradeArrowsImgs[1].gameObject.SetActive(false);
            tractorUpgradeArrowsImgs[0].gameObject.SetActive(true);
            tractorUpgradeArrows.gameObject.SetActive(true);
        }
        else
        {
            tractorUpgradeArrowsImgs[0].gameObject.SetActive(false);
            tractorUpgradeArrowsImgs[1].gameObject.SetActive(false);
            tractorUpgradeArrows.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Applies the same rule to the minivan arrows; for example, an event value of 0 hides the
    /// whole group.
    /// </summary>
    void UpgradeMinivanArrows(int upgradeLevel)
    {
        if (upgradeLevel > 10)
        {
            minivanUpgradeArrowsImgs[1].gameObject.SetActive(true);
            minivanUpgradeArrowsImgs[0].gameObject.SetActive(true);
            minivanUpgradeArrows.gameObject.SetActive(true);
        }
        else if (upgradeLevel > 0)
        {
            minivanUpgradeArrowsImgs[1].gameObject.SetActive(false);
            minivanUpgradeArrowsImgs[0].gameObject.SetActive(true);
            minivanUpgradeArrows.gameObject.SetActive(true);
        }
        else
        {
            minivanUpgradeArrowsImgs[0].gameObject.SetActive(false);
            minivanUpgradeArrowsImgs[1].gameObject.SetActive(false);
            minivanUpgradeArrows.gameObject.SetActive(false);
        }

    }

    void PlayHoverAnimation()
    {
        // Both arrow groups get identical hover parameters, which differ from the 25 and 30 the
        // farm patch passes.
        Singleton<cAnimation>.Instance.PlayHoverAnimation(minivanUpgradeArrows, 2, 30, 36);
        Singleton<cAnimation>.Instance.PlayHoverAnimation(tractorUpgradeArrows, 2, 30, 36);
    }

    public void OnGameplayScroll(Vector2 value)
    {
        // Flips both axes of the normalized position, so 0 becomes 1 and 1 becomes 0; for example,
        // (0.2, 0.9) is passed on as (0.8, 0.1). Vector2 is a struct, so only this local copy
        // changes.
        value.x = 1 - value.x;
        value.y = 1 - value.y;
        Singleton<cGameplay>.Instance.OnGameplayScroll(value);
    }
}
