/*
 * Holds the upgrade panel's inspector references and turns its button presses into cUpgrade calls,
 * each preceded by a click sound. The four multiplier buttons go through SetUpgradeMultiplier, and
 * SetSelectedImagePosition slides the highlight under the chosen label. While enabled, the panel
 * listens for the player's coin changes and asks cUpgrade to repopulate it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class rUpgrade : MonoBehaviour
{
    public vUpgrade upgradeView;
    public Transform upgradeUITransform;

    public Button blockerBtn;
    public Button crossBtn;

    public Text headerTxt;
    public Image characterImgBG;
    public Image characterImg;
    public Image upgradeArrowImg;
    public Image upgradeFillBarImg;
    public Image upgradeNextLevelFillBarImg;
    public Text rewardTxt;
    public Text nextBoostLevelTxt;
    /// <summary>
    /// One entry per stat row; the array length comes from the prefab.
    /// </summary>
    public rUpgradeProperty[] upgradeProperties;

    public Text x1Txt;
    public Text x10Txt;
    public Text x50Txt;
    public Text maxTxt;
    /// <summary>
    /// Highlight that tweens to sit under the selected multiplier label.
    /// </summary>
    public Image selectedImage;

    public Button upgradeBtn;
    public Text upgradeCost;
    public Text upgradeTxt;

    public Image coinImg;
    public Image cropImg;

    public GameObject farmerUpgradeObject;
    public GameObject tractorUpgradeObject;
    public GameObject minivanUpgradeObject;

    #region Monobehaviour
    void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        crossBtn.onClick.AddListener(CrossBtnClicked);
        upgradeBtn.onClick.AddListener(UpgradeBtnClicked);
        // Tapping the blocker closes the panel exactly like the cross button.
        blockerBtn.onClick.AddListener(CrossBtnClicked);

        // Each multiplier label must carry a Button on the same GameObject; otherwise GetComponent
        // returns null and Awake throws.
        x1Txt.GetComponent<Button>().onClick.AddListener(x1ButtonClicked);
        x10Txt.GetComponent<Button>().onClick.AddListener(x10ButtonClicked);
        x50Txt.GetComponent<Button>().onClick.AddListener(x50ButtonClicked);
        maxTxt.GetComponent<Button>().onClick.AddListener(MaxButtonClicked);
    }

    /// <summary>
    /// The static event is subscribed in OnEnable and removed in OnDisable, so a hidden or
    /// destroyed panel stops getting coin updates and is not kept referenced by the event.
    /// </summary>
    void OnEnable()
    {
        cPlayer.OnPlayerCoinsChange += OnPlayerCoinsChange;
    }

    void OnDisable()
    {
        cPlayer.OnPlayerCoinsChange -= OnPlayerCoinsChange;
    }
    #endregion

    #region Controller
    private void CrossBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.Close ();
    }

    private void UpgradeBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.UpgradeBtnClicked ();
    }

    public void x1ButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.SetUpgradeMultiplier (SelectedUpgrade.X1);
    }

    public void x10ButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.SetUpgradeMultiplier (SelectedUpgrade.X10);
    }

    public void x50ButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.SetUpgradeMultiplier (SelectedUpgrade.X50);
    }

    public void MaxButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);

        Singleton<cUpgrade>.Instance.SetUpgradeMultiplier (SelectedUpgrade.MAX);
    }

    public void SetSelectedImagePosition (SelectedUpgrade selectedUpgrade)
    {
        // Values outside these four leave the highlight and the label colours unchanged.
        switch (selectedUpgrade)
        {
            case SelectedUpgrade.X1:
                SetSelectedImagePosition (x1Txt);
                break;
            case SelectedUpgrade.X10:
                SetSelectedImagePosition (x10Txt);
                break;
            case SelectedUpgrade.X50:
                SetSelectedImagePosition (x50Txt);
                break;
            case SelectedUpgrade.MAX:
                SetSelectedImagePosition (maxTxt);
                break;
        }
    }

    private void SetSelectedImagePosition(Text text)
    {
        // Every label turns white first, so only the chosen one stays grey.
        ResetTextsColor ();

        text.color = kGame.kTextMultiplierTextGreyColor;

        // Tweens the highlight's local position to the label's over 0.3 seconds with an OutBack
        // overshoot; the positions are copied as local values, so they line up only when both
        // share the same parent space.
        DOTween.To (() => selectedImage.GetComponent<RectTransform> ().localPosition, x => selectedImage.GetComponent<RectTransform> ().localPosition = x, text.GetComponent<RectTransform> ().localPosition, 0.3f).SetEase (Ease.OutBack);
    }

    private void ResetTextsColor()
    {
        x1Txt.color = kGame.kTextMultiplierTextWhiteColor;
        x10Txt.color = kGame.kTextMultiplierTextWhiteColor;
        x50Txt.color = kGame.kTextMultiplierTextWhiteColor;
        maxTxt.color = kGame.kTextMultiplierTextWhiteColor;
    }

    public void UpdateUpgradeButtonState (bool isClickable)
    {
    }

	public void OnPlayerCoinsChange ()
	{
		// Any coin change redraws the panel; cUpgrade ignores it if no view exists.
		Singleton<cUpgrade>.Instance.RePopulateUpgrade ();
	}
    #endregion
}
