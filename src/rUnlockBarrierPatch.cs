/*
 * Drives the UI of a locked barrier. SetBarrierState stores the model, cost and time, then shows
 * one of three layouts. Inactive offers a coin-paid start; Active shows a countdown with instant
 * super-cash unlock and an ad to cut time; Complete shows the remove button. While Active,
 * UpdateActiveState is subscribed to cUtils.OnEverySecond to refresh the countdown and price, and
 * it reports completion at zero. ManageAdButtonState sets the ad button from ad availability and
 * cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class rUnlockBarrierPatch : MonoBehaviour
{
    public Button unlockBarrierButton;
    public Text unlockCostText;

    public GameObject timerContainerGO;
    public Text timerText;

    public Button instantUnlockButton;
    public Text instantUnlockCostText;

    public Button reduceTimerButton;
    public Text reduceTimerText;

    public Text activeTimerText;

    public Button removeButton;

    mBarrierUnlock barrierUnlockModel;

    /// <summary>
    /// The cost and time passed to SetBarrierState, used when the player starts unlocking.
    /// </summary>
    double unlockCost;
    int unlockTime;
    /// <summary>
    /// Recomputed from the model on each tick; it both shows the countdown and prices the instant
    /// unlock.
    /// </summary>
    int remainingUnlockTime;
    int remainingAdCooldownTime;

    public Image unlockBtnCoinImg;
    public Image lockImage;

    void Awake()
    {
        unlockBtnCoinImg.sprite = cUtils.Instance.GetCoinSprite();
        unlockBarrierButton.onClick.AddListener(UnlockBarrierButtonClicked);
        instantUnlockButton.onClick.AddListener(InstantUnlockButtonClicked);
        reduceTimerButton.onClick.AddListener(WatchAdButtonClicked);
        removeButton.onClick.AddListener (RemoveButtonClicked);
    }

    void UnlockBarrierButtonClicked()
    {
        cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
        // Equal coins are enough to start.
        if (cPlayer.Instance.GetTotalCoins () >= unlockCost) {
            cGameplay.Instance.StartUnlockingBarrier (unlockCost, unlockTime);
            cGameAudio.Instance.PlaySFX (kAudio.SFX.CashCollect);
        } else {
            cGameplay.Instance.ShowNoEnoughCoins ();
        }
    }

    void InstantUnlockButtonClicked()
    {
        cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
        // The price is recomputed from the latest remaining time, so it matches the text last
        // shown.
        double instantUnlockCost = cUtils.Instance.GetSuperCashAmount (remainingUnlockTime);
        if (instantUnlockCost<=cPlayer.Instance.SuperCash) {
            cGameplay.Instance.InstantlyUnlockBarrier ();
        } else {
            cGameplay.Instance.ShowNoEnoughSuperCash ();
        }
    }

    void RemoveButtonClicked()
    {
        cGameplay.Instance.RemoveBarrier ();
    }

    void WatchAdButtonClicked()
    {
        cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
        // Uses the cooldown stored by the last ManageAdButtonState call.
        if (remainingAdCooldownTime > 0) {
            //no ad to watch
            return;
        }
        Debug.Log("RemainingAdCooldownTime : " + remainingAdCooldownTime);
        cGameplay.Instance.WatchAdButtonClicked ();
    }

    public void SetBarrierState(UnlockBarrierState barrierState, mBarrierUnlock barrierUnlockModel, double cost, int time)
    {
        this.barrierUnlockModel = barrierUnlockModel;

        // Computed before the switch, whatever the state.
        remainingUnlockTime = cUtils.Instance.GetRemainingTime (barrierUnlockModel.UnlockTime);

        unlockCost = cost;
        unlockTime = time;

        switch (barrierState) 
        {
            case UnlockBarrierState.Inactive:
            unlockCostText.text = cUtils.Instance.GetUICurrency (unlockCost);
            timerText.text = cUtils.Instance.GetUITimeFormat (unlockTime);
            // Flag order is unlock button, timer, instant button, reduce button, remove button,
            // lock image.
            EnableElements (true, true, false, false, false, true);
            break;

            case UnlockBarrierState.Active:
            activeTimerText.text = cUtils.Instance.GetUITimeFormat (remainingUnlockTime);
            instantUnlockCostText.text = cUtils.Instance.GetSuperCashAmount (remainingUnlockTime) + string.Empty;
            EnableElements (false, false, true, true, false, false);
            cUtils.OnEverySecond += UpdateActiveState;
            break;

            case UnlockBarrierState.Complete:
            // Unsubscribing stops per-second ticks after the barrier is complete.
            cUtils.OnEverySecond -= UpdateActiveState;
            lockImage.sprite = Resources.Load<Sprite> ("bridge_lock_open");
            EnableElements (false, false, false, false, true, true);
            break;
        }
        ManageAdButtonState ();
    }

    void EnableElements(bool unlockBarrierButtonFlag, bool timerContainerFlag, bool instantUnlockButtonFlag, bool reduceTimerButtonFlag, bool removeButtonFlag, bool lockImageFlag)
    {
        unlockBarrierButton.gameObject.SetActive (unlockBarrierButtonFlag);
        timerContainerGO.gameObject.SetActive (timerContainerFlag);
        instantUnlockButton.gameObject.SetActive (instantUnlockButtonFlag);
        reduceTimerButton.gameObject.SetActive (reduceTimerButtonFlag);
        removeButton.gameObject.SetActive (removeButtonFlag);
        lockImage.gameObject.SetActive (lockImageFlag);
    }
    public void UpdateActiveState()
    {
        remainingUnlockTime = cUtils.Instance.GetRemainingTime (barrierUnlockModel.UnlockTime);
        // Clamped so an overdue unlock shows zero and a zero price.
        if (remainingUnlockTime < 0) {
            remainingUnlockTime = 0;
        }
        // A missing text returns early, skipping both the completion check and the ad update.
        if (activeTimerText == null||instantUnlockCostText==null) {
            return;
        }
        activeTimerText.text = cUtils.Instance.GetUITimeFormat (remainingUnlockTime);
        instantUnlockCostText.text = cUtils.Instance.GetSuperCashAmount (remainingUnlockTime) + string.Empty;

        // At zero, cGameplay is told the unlock has finished.
        if (remainingUnlockTime<=0) {
            cGameplay.Instance.UnlockingBarrierCompleted ();
        }
        ManageAdButtonState ();
    }

    public void ManageAdButtonState()
    {
        remainingAdCooldownTime = cUtils.Instance.GetRemainingTime (barrierUnlockModel.AdCoolDownTime);

        // The button is enabled only when an ad is available and the cooldown has run out. "-30m"
        // is written only when switching to interactable, while the countdown text is rewritten on
        // every call.
        if (cAds.Instance.IsAdsAvaiable && remainingAdCooldownTime<=0) {
            if (!reduceTimerButton.IsInteractable ()) {
                reduceTimerText.text = "-30m";
                reduceTimerButton.interactable = true;
            }
        } else {
            reduceTimerText.text = string.Format ("Next Video:\n<size=35>{0}</size>", cUtils.Instance.GetUITimeFormat (remainingAdCooldownTime));

            if (reduceTimerButton.IsInteractable ()) {
                reduceTimerButton.interactable = false;
            }
        }
    }
}
