/*
 * Runs one purchase panel that unlocks the next farm patch in the current region, paid with either
 * coins or super cash. Awake picks artwork for the next farm and wires both buttons. Callers
 * should set both costs through the setters first, because each click compares a balance against
 * the stored cost. Every click, whether it succeeds or not, sends an analytics event tagged with
 * the region and the next farm number.
 */
using UnityEngine;
using UnityEngine.UI;

public class rUnlockFarmPatch : MonoBehaviour
{
    public Button unlockFarmPatchButton;
    public Text costText;
    double unlockCost;
    /// <summary>
    /// Stays null unless AddTutorialArrow has run; the coin click checks it to decide whether to
    /// clear the unlock-farm tutorial step.
    /// </summary>
    GameObject tutorialArrow;

    public Button unlockFarmPatchSuperCashButton;
    public Text superCashCostText;
    double unlockSuperCashCost;
    public Image coinImg;

    public Image grassBGImage;
    public Image tractorPathImage;

    void Awake()
    {
        coinImg.sprite = cUtils.Instance.GetCoinSprite ();
        unlockFarmPatchButton.onClick.AddListener(UnlockFarmPatchButtonClicked);
        unlockFarmPatchSuperCashButton.onClick.AddListener (UnlockFarmPatchSuperCashButtonClicked);
        int nextFarmNumber = cPlayer.Instance.GetPlayerFarms (cGameplay.Instance.CurrentContinentID, cGameplay.Instance.CurrentRegionID).Count + 1;
        // Farms share artwork in groups of five: with 4 farms owned the next is 5, and 5/5 rounds
        // up to 1; with 5 owned the next is 6, and 1.2 rounds up to 2.
        int bgIndex = Mathf.CeilToInt ((float)nextFarmNumber / 5);
        grassBGImage.sprite = Resources.Load ("grass_bg_" + bgIndex, typeof(Sprite)) as Sprite;
        tractorPathImage.sprite = Resources.Load ("tractor_path_" + bgIndex, typeof(Sprite)) as Sprite;
    }

    public void SetUnlockCoinsCost(double unlockCost)
    {
        this.unlockCost = unlockCost;
        costText.text = cUtils.Instance.GetUICurrency (unlockCost);
    }

    public void SetUnlockSuperCashCost(double unlockCost, bool showSuperCashButton)
    {
        unlockSuperCashCost = unlockCost;
        superCashCostText.text = unlockSuperCashCost.ToString ();
        // The cost is stored even when the button is hidden.
        unlockFarmPatchSuperCashButton.gameObject.SetActive (showSuperCashButton);
    }

    void UnlockFarmPatchButtonClicked()
    {
        cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
        if (tutorialArrow != null) {
            RemoveTutorialArrow ();
            cHUD.Instance.RemoveTutorialStep ((int)kTutorialStep.UnlockFarm);
        }
        int nextFarmNumber = cPlayer.Instance.GetPlayerFarms (cGameplay.Instance.CurrentContinentID, cGameplay.Instance.CurrentRegionID).Count + 1;
        var eventData = "Currency - Coins, Farm - " + cGameplay.Instance.CurrentRegionID.ToString() + "-" + nextFarmNumber;
        // A balance equal to the cost is enough; otherwise the shortfall prompt shows and the
        // event text records it.
        if (cPlayer.Instance.GetTotalCoins (cPlayer.Instance.CurrentSelectedContinentID) >= unlockCost) {
            cGameplay.Instance.UnlockFarmPatchUsingCoins (unlockCost);
            cGameAudio.Instance.PlaySFX (kAudio.SFX.CashCollect);

        } else {
            eventData += ", Not Enough Coins";
            cGameplay.Instance.ShowNoEnoughCoins ();
        }
        // Sent on both branches, so failed attempts are counted too.
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.ButtonClickedAddFarm, eventData, 0, 0, "");
    }

    void UnlockFarmPatchSuperCashButtonClicked()
    {
        cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
        int nextFarmNumber = cPlayer.Instance.GetPlayerFarms (cGameplay.Instance.CurrentContinentID, cGameplay.Instance.CurrentRegionID).Count + 1;
        var eventData = "Currency - Gems, Farm - " + cGameplay.Instance.CurrentRegionID.ToString() + "-" + nextFarmNumber;
        if (cPlayer.Instance.SuperCash >= unlockSuperCashCost) {
            cGameplay.Instance.UnlockFarmPatchUsingSuperCash (unlockSuperCashCost);
            cGameAudio.Instance.PlaySFX (kAudio.SFX.CashCollect);
        } else {
            eventData += ", Not Enough Gems";
            cGameplay.Instance.ShowNoEnoughSuperCash ();
        }
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.ButtonClickedAddFarm, eventData, 0, 0, "");
    }

    public void AddTutorialArrow()
    {
        // Parenting the arrow to the button keeps it attached; the spawn position is overwritten
        // just below.
        tutorialArrow = Instantiate (
            Resources.Load ("TutorialArrow", typeof(GameObject)) as GameObject, 
            new Vector3 (0, 20f, 0), Quaternion.identity, 
            unlockFarmPatchButton.transform);
        RectTransform arrowRT = tutorialArrow.GetComponent<RectTransform> ();
        arrowRT.localPosition = Vector3.zero;
        // Places the arrow 70 units above the button's anchor point.
        arrowRT.anchoredPosition = Vector2.up * 70;
        cAnimation.Instance.PlayTutorialArrowAnimation (arrowRT);
    }

    public void RemoveTutorialArrow()
    {
        if (tutorialArrow != null) {
            // After Unity destroys the object, the field compares equal to null, so later checks
            // skip it.
            Destroy (tutorialArrow);
        }
    }
}
