/*
 * Runs the farm gameplay screen for the continent and region the player has selected. It builds
 * farm patch views from the saved farms, then places either an unlock patch for the next farm or a
 * barrier patch when the next farm has a barrier cost. It drives one tractor and a list of
 * minivans: the tractor carries harvest from farm to farm into a shared store, and the minivans
 * draw from that store and turn harvest into coins. Open must run before anything else, because it
 * creates the view, reads the selection and loads the boosts. Manager and premium boosts change
 * shared multiplier fields that tractor timing, minivans and upgrade costs read, and
 * ResetBoostFactors sets them back to 1. The one-second tick handlers added here are removed again
 * in Close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cGameplay : Singleton<cGameplay> {
    /// <summary>
    /// Copied from the player's selection in Open and used by every later save, cost and coin call,
    /// so a change of selection only takes effect on the next Open.
    /// </summary>
    private ContinentID _currentContinentID;

    public ContinentID CurrentContinentID { get { return _currentContinentID; } }

    private RegionID _currentRegionID;

    public RegionID CurrentRegionID { get { return _currentRegionID; } }

    /// <summary>
    /// Created in Open; every visual step goes through it, so methods that touch it need Open to
    /// have run first.
    /// </summary>
    private vGameplay gameplayView;

    /// <summary>
    /// One view per owned farm, in the order the farms were added: saved order on Open, then each
    /// newly bought farm appended. The tractor route uses tractorFarmIndex as an index into this
    /// list.
    /// </summary>
    private List<vFarmPatch> farmPatchViews;

    public List<vFarmPatch> FarmPatchViews { get { return farmPatchViews; } }

    /// <summary>
    /// The buy-next-farm patch. It stays null when Open finds a barrier before the next farm, and
    /// after RemoveUnlockPatch.
    /// </summary>
    private vUnlockFarmPatch unlockFarmPatchView;

    /// <summary>
    /// Only created when a barrier cost exists for the next farm. The barrier methods use it
    /// directly, so they only make sense while a barrier patch has been opened.
    /// </summary>
    private vUnlockBarrierPatch unlockBarrierPatchView;

    //Tractor
    private mTractor _tractor;

    /// <summary>
    /// True from the start of a tractor run until TractorAnimationCycleComplete. Taps during a run
    /// speed the tractor up instead of starting another run.
    /// </summary>
    public bool isTractorAnimating;

    private mMiniVan _miniVan;

    /// <summary>
    /// Live minivan objects. The list index doubles as the lane index for their animations, and
    /// vans added later copy boost speeds from index 0.
    /// </summary>
    public List<MiniVan> miniVansList;

    private mPlayerTractor _playerTractor;

    public mPlayerTractor PlayerTractor { get { return _playerTractor; } }

    private mPlayerMiniVan _playerMiniVan;

    public mPlayerMiniVan PlayerMiniVan { get { return _playerMiniVan; } }

    private mPlayerManager _playerTractorManager;

    public mPlayerManager PlayerTractorManager { get { return _playerTractorManager; } }

    private mPlayerManager _playerMiniVanManager;

    public mPlayerManager PlayerMiniVanManager { get { return _playerMiniVanManager; } }

    /// <summary>
    /// Guards AddTractor so the tractor view is created and started once per Open.
    /// </summary>
    public bool isTractorAdded;

    /// <summary>
    /// Set by every AddMiniVan call. HandleFirstPatchLevelUpUnlocks and
    /// TractorAnimationCycleComplete check it so the first minivan is only added once.
    /// </summary>
    private bool _isMiniVanAdded;

    // performance modification
    private GameObject miniVanTutorialArrow;

    #region BOOST_HANDLING

    /// <summary>
    /// The saved premium boost for this region, loaded by SetPlayerBoost and replaced by a fresh
    /// saved record when it has run out.
    /// </summary>
    private mPlayerBoost _playerBoost;

    /// <summary>
    /// The timed region boost counts only while BoostEndTime is after now; otherwise its factor is
    /// 1. The result is always multiplied by the player's premium multiplier. Example: region
    /// multiplier 2 with 100 seconds left and premium multiplier 3 gives 6; after expiry the result
    /// is 3.
    /// </summary>
    public int BoostMultiplier {
        get {
            int boostFactor = 1;
            int remainingBoostTime = 0;
            if (_playerBoost != null) {
                // With no boost loaded, the remaining time stays 0, so the factor below stays 1.
                remainingBoostTime = _playerBoost.BoostEndTime - Singleton<cUtils>.Instance.GetSystemTimeNow();
            }

            if (remainingBoostTime > 0) {
                boostFactor = _playerBoost.BoostMultiplier;
            }
            return boostFactor * Singleton<cPlayer>.Instance.PremiumBoostMultiplier;
        }
    }

    /// <summary>
    /// When the player's minimum premium boost time is positive, this returns the shorter of that
    /// time and the region boost's remaining time, or the premium time alone if the region boost
    /// has expired. Example: region 300 and premium 120 give 120; region -5 and premium 120 give
    /// 120; premium 0 gives the region value, which may be negative. It needs _playerBoost loaded,
    /// as SetPlayerBoost does before reading it.
    /// </summary>
    private int RemainingBoostTime {
        get {
            int remainingBoostTime = _playerBoost.BoostEndTime - Singleton<cUtils>.Instance.GetSystemTimeNow();
            int minimumRemainingBoostTime = Singleton<cPlayer>.Instance.MinimumPremiumBoostsRemainingTime;
            if (minimumRemainingBoostTime > 0) {
                if (remainingBoostTime > 0) {
                    remainingBoostTime = Mathf.Min(minimumRemainingBoostTime, remainingBoostTime);
                } else {
                    remainingBoostTime = minimumRemainingBoostTime;
                }
            }
            return remainingBoostTime;
        }
    }

    #endregion BOOST_HANDLING

    /// <summary>
    /// To store the selected upgrade when the tractor button is tapped.
    /// </summary>
    public SelectedUpgrade TractorSelectionUpgrade { get; set; }

    /// <summary>
    /// To store the selected upgrade when the farm upgrade button is tapped.
    /// </summary>
    public SelectedUpgrade FarmSelectionUpgrade { get; set; }

    /// <summary>
    /// To store the selected upgrade when the truck upgrade button is tapped.
    /// </summary>
    public SelectedUpgrade MinivanSelectionUpgrade { get; set; }

    /// <summary>
    /// The order of the steps below matters: the boost is loaded first, the minivan list exists
    /// before anything iterates it, farms are laid out before minivans are topped up, and manager
    /// boost state is applied last, once every minivan exists.
    /// </summary>
    public void Open() {
        gameplayView = new vGameplay();
        gameplayView.Open();
        isTractorAdded = false;
        _isMiniVanAdded = false;
        _currentContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        _currentRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        // Cleared so that AddTractor and UpdateMiniVanObject fetch this region's managers instead
        // of reusing cached ones from the previous region.
        _playerTractorManager = _playerMiniVanManager = null;
        SetPlayerBoost();
        // Must exist before UpdateMiniVanObject loops over it and before PopulateFarmPatches adds
        // the first minivan.
        miniVansList = new List<MiniVan>();
        UpdateMiniVanObject();
        // PopulateFarmPatches may add the tractor and the first minivan, and ManageMiniVans only
        // adds vans when at least one farm view exists, so farms come first.
        ManageFarmPatches();
        ManageMiniVans();
        // Runs after all minivans exist, so a boosting manager's effect reaches each one.
        UpdateManagerStateBoost();
        UpdateSelectionUpgradeFactors();

        // From here until Close, manager boost timers advance once per second.
        cUtils.OnEverySecond += OnTimerTick;
    }

    public void Close() {
        // Removing a handler that is not subscribed leaves a C# event unchanged, so both removals
        // can run whatever the boost state is.
        cUtils.OnEverySecond -= OnTimerTick;
        cUtils.OnEverySecond -= UpdateRemainingTime;
        gameplayView.Close();
    }

    /// <summary>
    /// Starts a new tracking list, fills it from the saved farms, then sizes the tractor tap area
    /// to the resulting farm count.
    /// </summary>
    private void ManageFarmPatches() {
        farmPatchViews = new List<vFarmPatch>();
        PopulateFarmPatches();
        AdjustTractorClickArea();
    }

    /// <summary>
    /// Every multi-level upgrade selection goes back to a single step on each Open.
    /// </summary>
    private void UpdateSelectionUpgradeFactors() {
        TractorSelectionUpgrade = SelectedUpgrade.X1;
        FarmSelectionUpgrade = SelectedUpgrade.X1;
        MinivanSelectionUpgrade = SelectedUpgrade.X1;
    }

    /// <summary>
    /// Step 1 leads into the add-farm tutorial step. The purchase-approval step wakes the farm
    /// animations and shows the mission bar animation. Any other step is ignored.
    /// </summary>
    public void TutorialDialogClosed(int step) {
        if (step == 1) {
            ShowAddFarmTutorialStep();
        }
        else if (step == (int)kTutorialStep.PurchaseApprovalMessage) {
            PlayFarmWavingAnimations();
            AskNotificationPermission();
            Singleton<cHUD>.Instance.ShowMissionHudBarAnimation();
        }
    }

    public void AskNotificationPermission() {
    }

    /// <summary>
    /// Wakes every farmer, the tractor and each minivan. Every minivan gets idle index 0 here.
    /// </summary>
    private void PlayFarmWavingAnimations() {
        foreach (vFarmPatch patch in farmPatchViews) {
            patch.PlayFarmerIdleAnimation();
        }
        gameplayView.ResetTractorWavingAnimations();
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].PlayIdleAnimation(0);
        }
    }

    /// <summary>
    /// The arrow on the unlock patch is always added, so unlockFarmPatchView must exist. The
    /// tutorial dialog appears only in the Crops continent's Corn region at prestige 0.
    /// </summary>
    private void ShowAddFarmTutorialStep() {
        unlockFarmPatchView.AddTutorialArrow();
        ContinentID currentSelectedContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID currentSelectedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        if (currentSelectedContinentID == ContinentID.Crops && currentSelectedRegionID == RegionID.Corn
            && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(currentSelectedContinentID, currentSelectedRegionID) == 0) {
            Singleton<cHUD>.Instance.ShowTutorialStep((int)kTutorialStep.UnlockFarm, false, false, null);
        }
    }

    /// <summary>
    /// Walks the saved farms in order and creates a view for each one. It adds empty patches after
    /// barrier farms, then opens either a barrier patch or an unlock patch for farm Count+1.
    /// Finally it adds the tractor and a minivan when any farm exists and applies the progressive
    /// unlocks.
    /// </summary>
    private void PopulateFarmPatches() {
        List<mPlayerFarm> playerFarms = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);

        // Farm 1 is tracked only by its level; this number is the largest farm number other than
        // 1, so it stays 0 when farm 1 is the only farm. Example: farms 1 to 7 give 7.
        int maxFarmPatchNumber = 0;
        int farmPatchOneLevel = 0;
        // Looks up the cost for the farm after the last owned one; a positive value means a
        // barrier stands before it. Example: with 5 farms this asks about farm 6.
        double unlockBarrierCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(_currentContinentID, _currentRegionID, (playerFarms.Count + 1));
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        for (int i = 0; i < playerFarms.Count; i++) {
            mPlayerFarm playerFarm = playerFarms[i];
            if (playerFarm.FarmNumber == 1) {
                farmPatchOneLevel = playerFarm.Level;
            } else {
                maxFarmPatchNumber = Mathf.Max(maxFarmPatchNumber, playerFarm.FarmNumber);
            }
            AddFarmPatch(playerFarm, false);
            //Add Empty patch after Barrier too.
            if (playerFarm.FarmNumber % 5 == 0 && playerFarm.FarmNumber != kGame.kMaxFarmCount) {
                // no empty patch after the last farm while its barrier is still locked
                if (i != playerFarms.Count - 1 || barrierUnlock.IsUnlocked) {
                    // Example with farms 1 to 10 and the barrier still locked: farm 5 is not last
                    // and gets an empty patch numbered 6, while farm 10 is last and gets none.
                    // With the barrier unlocked, farm 10 gets patch 11. The farm numbered
                    // kMaxFarmCount never gets one.
                    int nextFarmNumber = playerFarm.FarmNumber + 1; // calculate next farm number
                    AddEmptyPatch(nextFarmNumber);
                }
            }
        }
        // A positive cost with the barrier already unlocked falls through to the normal unlock
        // patch.
        if (unlockBarrierCost > 0 && !barrierUnlock.IsUnlocked) {
            unlockBarrierPatchView = new vUnlockBarrierPatch();
            // An UnlockTime of -1 means the unlock has not started. Any other value is a running
            // unlock, so the view gets -1 as cost and the time left until UnlockTime.
            if (barrierUnlock.UnlockTime > -1) {
                //Unlocking In Progress
                int remainingTime = Singleton<cUtils>.Instance.GetTimeDifference(barrierUnlock.UnlockTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
                unlockBarrierPatchView.Open(UnlockBarrierState.Active, barrierUnlock, -1, remainingTime);
            } else {
                //Not Unlocked
                unlockBarrierPatchView.Open(UnlockBarrierState.Inactive, barrierUnlock, unlockBarrierCost, Singleton<cFarm>.Instance.GetBarrierUnlockTime(_currentContinentID, _currentRegionID, (playerFarms.Count + 1)));
            }
        } else {
            // The unlock patch is priced for farm Count+1.
            double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, (playerFarms.Count + 1));
            unlockFarmPatchView = new vUnlockFarmPatch();
            unlockFarmPatchView.Open(unlockCost);

            #region PERFORMNCE_MODIFICATION

            // updating the unlock button activeness if there are 30 farms or 1 farm unlocked AND its level is less than 10
            if (playerFarms.Count >= kGame.kMaxFarmCount || (playerFarms.Count == 1 && farmPatchOneLevel < 10)) {
                // Example: a single farm at level 9 keeps the button off; at level 10, or with two
                // farms at any level, it is turned on.
                SetUnlockFarmButtonActive(false);
            } else {
                SetUnlockFarmButtonActive(true);
            }

            #endregion PERFORMNCE_MODIFICATION
        }

        // With no farms, neither the tractor nor a minivan exists yet.
        if (playerFarms.Count > 0) {
            AddTractor();
            AddMiniVan();
        }
        // HUD unlocks use the largest farm number beyond farm 1; tractor, manager and upgrade
        // unlocks use farm 1's level.
        UpdateProgressiveUnlocks(maxFarmPatchNumber, farmPatchOneLevel);
    }

    public void UnlockFarmPatchUsingCoins(double unlockCost) {
        // The cost is rounded down before the check and the subtraction. Example: 1234.9 becomes
        // 1234. A shortfall returns silently, without any message.
        unlockCost = System.Math.Floor(unlockCost);
        if (unlockCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
            return;
        }
        Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, unlockCost);

        UnlockFarmPatch();
    }

    /// <summary>
    /// Super cash is compared and subtracted without rounding. A shortfall returns silently.
    /// </summary>
    public void UnlockFarmPatchUsingSuperCash(double unlockCost) {
        if (unlockCost > Singleton<cPlayer>.Instance.SuperCash) return;
        Singleton<cPlayer>.Instance.SubtractSuperCash(unlockCost);

        // The new farm's number is computed here, before UnlockFarmPatch adds the farm, so the
        // event names the farm being bought.
        int nextFarmNumber = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
        Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent((float)unlockCost, "AddFarm"
            , string.Concat("Farm", nextFarmNumber));

        UnlockFarmPatch();
    }

    private void UnlockFarmPatch() {
        // The new farm's number: the count before adding, plus one. Example: 5 owned farms make
        // this farm 6.
        int currentFarmCount = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1; // This function is called before the new farm is created
        CheckforRateUs(currentFarmCount);

        mPlayerFarm playerFarm = new mPlayerFarm(1, currentFarmCount, -1);
        Singleton<cPlayer>.Instance.AddPlayerFarm(_currentContinentID, _currentRegionID, playerFarm);

        // Analytics Events - Added Farm
        string gaKey = string.Concat("AddFarm", currentFarmCount, _currentRegionID.ToString());
        Singleton<cAnalytics>.Instance.SendEvent(gaKey);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent(gaKey);
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.FarmAdded);

        AddFarmPatch(playerFarm, true);
        HandleNewPatchInstalledUnlocks(playerFarm.FarmNumber);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.FarmPlace);
        // Looks one farm past the new one. A positive barrier cost opens the barrier patch as
        // inactive, reusing the view if it exists, and disables the farm button until
        // RemoveBarrier turns it back on.
        double unlockBarrierCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(_currentContinentID, _currentRegionID, currentFarmCount + 1);
        if (unlockBarrierCost > 0) {
            int unlockTime = Singleton<cFarm>.Instance.GetBarrierUnlockTime(_currentContinentID, _currentRegionID, (currentFarmCount + 1));
            if (unlockBarrierPatchView == null) {
                unlockBarrierPatchView = new vUnlockBarrierPatch();
            }
            unlockBarrierPatchView.Open(UnlockBarrierState.Inactive, Singleton<cPlayer>.Instance.GetBarrierUnlock(), unlockBarrierCost, unlockTime);
            SetUnlockFarmButtonActive(false);
        } else {
            // No barrier follows, so the unlock patch is either reset to the next price or created
            // again if RemoveUnlockPatch had closed it.
            double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, currentFarmCount + 1);
            if (unlockFarmPatchView != null) {
                unlockFarmPatchView.ResetForNextPatch(unlockCost);
            } else {
                unlockFarmPatchView = new vUnlockFarmPatch();
                unlockFarmPatchView.Open(unlockCost);
            }

            #region PERFORMNCE_MODIFICATION

            // After the first farm or at the maximum the button is turned off; otherwise its
            // current state is left as it is.
            if (currentFarmCount == 1 || currentFarmCount >= kGame.kMaxFarmCount) {
                SetUnlockFarmButtonActive(false);
            }

            #endregion PERFORMNCE_MODIFICATION

            // Clears the saved barrier record so the next barrier starts as not started and not
            // unlocked. Example: after buying farm 6 beyond an unlocked barrier, the flag goes
            // back to false, yet the next PopulateFarmPatches still adds the empty patch after
            // farm 5, because farm 5 is no longer the last farm.
            ResetSavedBarrier();
        }
        Singleton<cVideoAds>.Instance.UpdateFarmsCount();
        eMissionEvents.UpdateAddFarmMission(currentFarmCount);
        // The tap area grows with the new farm count.
        AdjustTractorClickArea();
    }

    private void ResetSavedBarrier() {
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        barrierUnlock.UnlockTime = -1;
        barrierUnlock.IsUnlocked = false;
        Singleton<cPlayer>.Instance.SetBarrierUnlockState(barrierUnlock);
    }

    /// <summary>
    /// Rounds the cost down, returns false without charging when coins fall short, and otherwise
    /// charges and saves the end time as now plus unlockTime. Example: now 1000 and unlockTime 3600
    /// save 4600. The patch then shows the running state.
    /// </summary>
    public bool StartUnlockingBarrier(double unlockCost, int unlockTime) {
        unlockCost = System.Math.Floor(unlockCost);
        if (unlockCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
            return false;
        }
        Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, unlockCost);

        Singleton<cPlayer>.Instance.SetBarrierUnlockState(false, Singleton<cUtils>.Instance.GetSystemTimeNow() + unlockTime, _currentContinentID, _currentRegionID);
        unlockBarrierPatchView.UpdateState(UnlockBarrierState.Active);
        return true;
    }

    /// <summary>
    /// The super cash price comes from the seconds left. Nothing happens if the unlock time has
    /// already passed or the player cannot pay, and no message is shown. On success the end time is
    /// set to now, so UnlockingBarrierCompleted reports true.
    /// </summary>
    public void InstantlyUnlockBarrier() {
        int remainingTime = Singleton<cPlayer>.Instance.GetBarrierUnlockTime() - Singleton<cUtils>.Instance.GetSystemTimeNow();
        if (remainingTime <= 0) {
            return;
        }
        double superCashCost = Singleton<cUtils>.Instance.GetSuperCashAmount(remainingTime);
        if (superCashCost <= Singleton<cPlayer>.Instance.SuperCash) {
            Singleton<cPlayer>.Instance.SubtractSuperCash(superCashCost);
            Singleton<cPlayer>.Instance.SetBarrierUnlockState(false, Singleton<cUtils>.Instance.GetSystemTimeNow(), _currentContinentID, _currentRegionID);
            unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);

            // The +1 and -1 cancel, so this is the farm count divided by 5 with integer division.
            // Example: 10 farms give bridge index 2.
            int unlockingBridgeIndex = (Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1 - 1) / 5;
            Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent((float)superCashCost, "BridgeUnlock"
                , string.Concat("Bridge", unlockingBridgeIndex));
        }
    }

    /// <summary>
    /// Returns true once the saved end time is at or before now, and switches the patch to complete
    /// each time it does.
    /// </summary>
    public bool UnlockingBarrierCompleted() {
        if (Singleton<cPlayer>.Instance.GetBarrierUnlockTime() <= Singleton<cUtils>.Instance.GetSystemTimeNow()) {
            unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks the barrier unlocked, adds the empty patch at farm Count+1, prices that farm and
    /// reports the bridge. Example: with 10 farms the empty patch and the unlock cost are both for
    /// farm 11, and the bridge index is (11 - 1) / 5 = 2.
    /// </summary>
    public void RemoveBarrier() {
        // removing Barrier
        unlockBarrierPatchView.RemoveBridge();

        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();
        barrierUnlock.UnlockTime = -1;
        barrierUnlock.IsUnlocked = true;
        Singleton<cPlayer>.Instance.SetBarrierUnlockState(barrierUnlock);

        AddEmptyPatch(Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1);

        int nextFarmNumber = Singleton<cPlayer>.Instance.GetPlayerFarms(_currentContinentID, _currentRegionID).Count + 1;
        double unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(_currentContinentID, _currentRegionID, nextFarmNumber);

        // An existing unlock patch is switched back on, since UnlockFarmPatch disabled it when the
        // barrier appeared, and then repriced. A new one is just opened at the cost.
        if (unlockFarmPatchView != null) {
            SetUnlockFarmButtonActive(true);
            unlockFarmPatchView.ResetForNextPatch(unlockCost);
        } else {
            unlockFarmPatchView = new vUnlockFarmPatch();
            unlockFarmPatchView.Open(unlockCost);
        }

        int unlockedBridgeIndex = (nextFarmNumber - 1) / 5;
        // Analytics Events - Bridge Unlock
        string gaKey = string.Concat("UnlockBridge", unlockedBridgeIndex);
        Singleton<cAnalytics>.Instance.SendEvent(gaKey);
        Singleton<cGameAnalytics>.Instance.SendDesignEvent(gaKey);

        // Analytics Events - Bridge unlock delta time
        Singleton<cAnalytics>.Instance.SendBridgeUnlockDeltaTimeEvent(unlockedBridgeIndex);
        Singleton<cGameAnalytics>.Instance.SendBridgeUnlockDeltaTimeEvent(unlockedBridgeIndex);

        // Reset only after both delta-time events have been sent with the current value.
        Singleton<cAnalytics>.Instance.ResetBridgeUnlockDeltaTime();
    }

    /// <summary>
    /// Closes and drops the unlock patch. Later SetUnlockFarmButtonActive calls do nothing until
    /// UnlockFarmPatch or RemoveBarrier creates a new one.
    /// </summary>
    public void RemoveUnlockPatch() {
        if (unlockFarmPatchView != null) {
            unlockFarmPatchView.Close();
            unlockFarmPatchView = null;
        }
    }

    private void AddFarmPatch(mPlayerFarm playerFarm, bool shouldAnimate = false) {
        // Farms are added in number order, so list positions follow farm order, which the tractor
        // route and the farm count rely on.
        vFarmPatch farmPatchView = new vFarmPatch();
        farmPatchViews.Add(farmPatchView);
        farmPatchView.Open(playerFarm, shouldAnimate);
    }

    /// <summary>
    /// Loads the EmptyPatch prefab on every call and places it under the farm patch parent, keeping
    /// its local layout because SetParent gets false. It is not added to farmPatchViews, so it does
    /// not count toward the tractor route, the scroll length or the tap area.
    /// </summary>
    public void AddEmptyPatch(int nextFarmNumber) {
        GameObject emptyPatch = Instantiate(Resources.Load("EmptyPatch", typeof(GameObject)) as GameObject);
        emptyPatch.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);
        emptyPatch.GetComponent<rEmptyPatch>().nextFarmNumber = nextFarmNumber;
    }

    /// <summary>
    /// Shows the upgrade arrow only while exactly one farm exists at level 1 with no arrow yet. It
    /// runs after each minivan delivery, so the arrow is added once. The tutorial dialog is limited
    /// to the first region at prestige 0.
    /// </summary>
    public void AddFarmUpgradeTutorialArrow() {
        if (farmPatchViews.Count == 1 && farmPatchViews[0].playerFarmModel.Level == 1
            && farmPatchViews[0].upgradeTutorialArrow == null) {
            farmPatchViews[0].AddUpgradeTutorialArrow();
            ContinentID currentSelectedContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
            RegionID currentSelectedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
            if (currentSelectedContinentID == ContinentID.Crops && currentSelectedRegionID == RegionID.Corn
            && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(currentSelectedContinentID, currentSelectedRegionID) == 0) {
                Singleton<cHUD>.Instance.ShowTutorialStep((int)kTutorialStep.UpgradeFarm, false, false, null);
            }
        }
    }

    public Transform GetFarmPatchParent() {
        return gameplayView.GetFarmPatchParent().transform;
    }

    /// <summary>
    /// Farm data is looked up by the farm's number and current level.
    /// </summary>
    public mFarm GetMFarmObject(mPlayerFarm playerFarmObject) {
        return Singleton<cFarm>.Instance.GetFarmObject(playerFarmObject.FarmNumber, playerFarmObject.Level);
    }

    /// <summary>
    /// The requested levels are capped so the farm never passes kMaxFarmLevel. Example: level 95
    /// with 10 requested and a maximum of 100 becomes 5 levels. The cost is rounded down, and the
    /// saved farm is updated at index FarmNumber - 1 before coins are taken. A shortfall shows a
    /// floater and returns false.
    /// </summary>
    public bool UpgradeFarm(mPlayerFarm playerFarmModel, int maxLevel, double upgradeCostMultiplier) {
        if ((playerFarmModel.Level + maxLevel) > kGame.kMaxFarmLevel) {
            maxLevel = kGame.kMaxFarmLevel - playerFarmModel.Level;
        }
        double upgradeCost = Singleton<cFarm>.Instance.GetUpgradeCost(playerFarmModel.Level, maxLevel, playerFarmModel.FarmNumber, upgradeCostMultiplier);
        upgradeCost = System.Math.Floor(upgradeCost);
        if (Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID) >= upgradeCost) {
            Singleton<cPlayer>.Instance.UpdatePlayerFarm(_currentContinentID, _currentRegionID, playerFarmModel.FarmNumber - 1, maxLevel);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);
            eMissionEvents.UpdateUpgradeFarmMission(playerFarmModel.FarmNumber, playerFarmModel.Level);
            return true;
        } else {
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
        }
        return false;
    }

    public void UpdatePlayerFarm(mPlayerFarm playerFarmModel) {
        // Uses the same FarmNumber - 1 index into the saved farm list as UpgradeFarm.
        Singleton<cPlayer>.Instance.UpdatePlayerFarm(_currentContinentID, _currentRegionID, playerFarmModel.FarmNumber - 1, playerFarmModel);
    }

    /// <summary>
    /// The same factor goes to every farm's farmer.
    /// </summary>
    public void ChangeFarmSpeed(int factor) {
        foreach (vFarmPatch patch in farmPatchViews) {
            patch.ChangeFarmerSpeed(factor);
        }
    }

    public void UpdateProgressiveUnlocks(int maxFarmPatchNumber, int farmPatchOneLevel) {
        HandleNewPatchInstalledUnlocks(maxFarmPatchNumber);
        HandleFirstPatchLevelUpUnlocks(farmPatchOneLevel);
    }

    public void HandleNewPatchInstalledUnlocks(int farmPatchNumber) {
        Singleton<cHUD>.Instance.HandleHudUnlocks(farmPatchNumber, IsCornUnlocked());
    }

    /// <summary>
    /// Level 5 or more enables managers, adds the tractor, and adds a first minivan if none exists;
    /// level 10 or more also enables tractor and minivan upgrades. Example: level 7 gets managers,
    /// tractor and minivan, but no upgrades.
    /// </summary>
    public void HandleFirstPatchLevelUpUnlocks(int farmLevel) {
        if (farmLevel >= 10) {
            EnableTractorAndMiniVanUpgrades();
        }

        if (farmLevel >= 5) {
            EnableManagers();
            AddTractor();
            if(!_isMiniVanAdded) {
                AddMiniVan();
            }
        }
    }

    /// <summary>
    /// True once the player is past the first continent or region, or has prestiged. It feeds the
    /// HUD unlocks and the farm-overview arrow check.
    /// </summary>
    public bool IsCornUnlocked() {
        cPlayer player = Singleton<cPlayer>.Instance;
        return player.CurrentSelectedContinentID > ContinentID.Crops
                || player.CurrentSelectedRegionID > RegionID.Corn
                || player.GetRegionPrestigeIndex() > 0;
    }

    public void SetUnlockFarmButtonActive(bool isActive) {
        if (unlockFarmPatchView != null) {
            unlockFarmPatchView.SetUnlockButtonActive(isActive);
        }
    }

    public void EnableManagers() {
        gameplayView.EnableTractorAndMiniVanManagers();
    }

    /// <summary>
    /// The arrow and event happen only before that point in the game and while the farm overview
    /// button is still locked.
    /// </summary>
    public void AddTutorialArrowForManagersInfoButton() {
        if (!IsCornUnlocked() && !(Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.FarmOverview))) {
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.hudFarmOverviewAvailable, string.Empty, 0, 0, string.Empty);
            Singleton<cHUD>.Instance.ShowHUDTutorialArrow(HudUnlockButtonType.FarmOverview);
        }
    }

    public void EnableTractorAndMiniVanUpgrades() {
        gameplayView.EnableTractorAndMiniVanUpgrades();
    }

    /// <summary>
    /// When the tractor is already running or has a manager, a tap doubles its work scale and plays
    /// a punch. Otherwise the tap starts a run. The doubling lasts until ChangeTractorSpeed or the
    /// next run's start at farm 0 resets the scale.
    /// </summary>
    public void TractorButtonClicked() {
        if (isTractorAnimating || TractorHasManager) {
            SetTractorWorkScale(2f);
            Singleton<cAnimation>.Instance.PlayPunchAnimation(gameplayView.gameplayReferences.tractor, 0.15f, 0.3f);
        } else {
            isTractorAnimating = true;
            ManageTractorAnimation();
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.TapCollector, CurrentRegionID.ToString() + " - Lvl " + _playerTractor.Level, 0, 0, string.Empty);
        }
    }

    /// <summary>
    /// A ManagerID of -1 means no manager; the minivan check uses the same rule.
    /// </summary>
    public bool TractorHasManager { get { return _playerTractor != null && _playerTractor.ManagerID != -1; } }

    /// <summary>
    /// Stores the global factor and resets the current scale to that factor times 1, which drops
    /// any doubling from a tap.
    /// </summary>
    public void ChangeTractorSpeed(int factor) {
        _tractorWorkScaleGlobal = factor;
        SetTractorWorkScale(1f);
    }

    public void SetTractorWorkScale(float scale) {
        // Example: global factor 2 with a tap scale of 2 gives 4.
        _tractorWorkScale = scale * _tractorWorkScaleGlobal;

        gameplayView.SetTractorWorkScale(_tractorWorkScale);
    }

    /// <summary>
    /// The tractor is created and started once, while the manager image is refreshed on every call.
    /// The first call goes through StartTractor, which loads _playerTractor before the manager
    /// check below reads it.
    /// </summary>
    public void AddTractor() {
        if (!isTractorAdded) {
            isTractorAdded = true;
            gameplayView.AddTractor();
            StartTractor();
        }
        if (_playerTractor.ManagerID != -1) {
            // The manager is fetched once and cached; Open clears the cache for the next region.
            if (_playerTractorManager == null) {
                _playerTractorManager = Singleton<cManager>.Instance.GetManager(CurrentContinentID, CurrentRegionID, _playerTractor.ManagerID);
            }
            gameplayView.gameplayReferences.SetTractorManagerImage(_playerTractorManager.Rank, false);
            gameplayView.gameplayReferences.tractorManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostType(ManagerType.Tractor, _playerTractorManager.BoostType);
            gameplayView.gameplayReferences.tractorManagerBoostImage.SetNativeSize();
        }
    }

    public void AddTractorTutorialArrow() {
        gameplayView.AddTractorTutorialArrow();
    }

    #region COLLECT_ON_TAP

    /// <summary>
    /// Harvest the tractor has brought back but no minivan has taken yet. GetCollectedHarvest draws
    /// from it.
    /// </summary>
    private double _collectedHarvest = 0;

    /// <summary>
    /// Hands out the smaller of capacity and what is stored, and removes it from the store.
    /// Example: with 150 stored, a capacity of 100 gets 100 and leaves 50; the next call gets 50
    /// and leaves 0.
    /// </summary>
    public double GetCollectedHarvest(double capacity) {
        double harvest = capacity;
        if (harvest > _collectedHarvest) {
            harvest = _collectedHarvest;
        }
        _collectedHarvest -= harvest;
        gameplayView.UpdateTractorHarvest(_collectedHarvest);
        return harvest;
    }

    public bool CanCollectHarvest() {
        return _collectedHarvest > 0;
    }

    #endregion COLLECT_ON_TAP

    /// <summary>
    /// Moves the cart's load into the store, resets the route to farm 0 with an empty cart, and
    /// reloads tractor data. With a manager it starts the next run at once; otherwise it waits
    /// idle. It runs at the end of every cycle and when a manager is assigned to an idle tractor.
    /// </summary>
    public void StartTractor() {
        // On the first start of an Open the cart is empty, so nothing is added.
        _collectedHarvest += collectedAmount;
        gameplayView.UpdateTractorHarvest(_collectedHarvest);

        tractorFarmIndex = 0;
        collectedAmount = 0;
        gameplayView.UpdateTractorCollectedAmount(collectedAmount);
        gameplayView.ManageTractorFillbar(false);
        UpdateTractorObject();

        if (_playerTractor.ManagerID != -1) {
            isTractorAnimating = true;
            ManageTractorAnimation();
        } else {
            // The idle animation plays only after the tutorial is complete; before that the idle
            // state is just reset.
            if (Singleton<cMasterPrefs>.Instance.IsTutorialComplete) {
                gameplayView.PlayTractorIdleAnimation();
            } else {
                gameplayView.ResetTractorIdleState();
            }
        }
    }

    /// <summary>
    /// Capped at kMaxTractorLevel like farm upgrades. The price is scaled by the upgrade-cost
    /// boost, for example 0.8 for a 20 percent discount, and rounded down. Tractor data and the
    /// button are refreshed whether or not the upgrade happened.
    /// </summary>
    public bool UpgradeTractorLevel(int upgradeLevel) {
        if ((_tractor.Level + upgradeLevel) > kGame.kMaxTractorLevel) {
            upgradeLevel = kGame.kMaxTractorLevel - _tractor.Level;
        }
        double upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost(_tractor.Level, upgradeLevel, _tractorUpgradeCostMultiplier);
        upgradeCost = System.Math.Floor(upgradeCost);
        bool canUpgradeTractor;
        if (upgradeCost <= Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID)) {
            Singleton<cPlayer>.Instance.UpgradeTractorLevel(_currentContinentID, _currentRegionID, upgradeLevel);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);
            canUpgradeTractor = true;
        } else {
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
            canUpgradeTractor = false;
        }
        UpdateTractorObject();
        return canUpgradeTractor;
    }

    /// <summary>
    /// Loads the saved tractor and the level data for it. The upgrade button shows the price of a
    /// single level.
    /// </summary>
    public void UpdateTractorObject() {
        _playerTractor = Singleton<cPlayer>.Instance.GetPlayerTractorObject(_currentContinentID, _currentRegionID);
        _tractor = Singleton<cTractor>.Instance.GetTractorObject(_playerTractor.Level);

        double upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost(_playerTractor.Level, 1);
        gameplayView.UpdateTractorUpgradeButton(_playerTractor.Level, upgradeCost);
    }

    /// <summary>
    /// Harvest on the tractor during the current run, kept at or below GetTractorLoadCapacity.
    /// </summary>
    double collectedAmount = 0;

    /// <summary>
    /// Index into farmPatchViews of the farm being approached or loaded. It reaches
    /// farmPatchViews.Count when the route is finished.
    /// </summary>
    int tractorFarmIndex;

    /// <summary>
    /// Set when loading at a farm begins and added to the cart after the wait in DelayForSeconds.
    /// </summary>
    double amountToLoad;

    /// <summary>
    /// Very similar to MiniVan.DistanceToCover.
    /// Used to determine how far the tractor should go to reach the farm without collecting harvest.
    /// </summary>
    private const float kDistanceToCover = -250;

    /// <summary>
    /// Runs one step of the tractor route. While farms remain and the cart is not full, the tractor
    /// walks to the next farm; otherwise it drives back and unloads. Each walk or unload duration
    /// is divided by the matching boost, so a boost of 2 halves it.
    /// </summary>
    public void ManageTractorAnimation() {
        gameplayView.UpdateTractorCollectedAmount(collectedAmount);
        gameplayView.ManageTractorFillbar(false);
        // The else-if below is the exact opposite of this test, so exactly one branch runs.
        if (tractorFarmIndex < farmPatchViews.Count && collectedAmount < GetTractorLoadCapacity()) {
            double loadingDistance = kTractor.FARM_DISTANCE;
            float walkingDistance = kDistanceToCover;
            if (tractorFarmIndex == 0) {
                loadingDistance = kTractor.FIRST_FARM_DISTANCE;
                // At the start of a route the scale goes back to the global factor, dropping any
                // tap doubling from the run before.
                _tractorWorkScale = 1f * _tractorWorkScaleGlobal;
            } else if (tractorFarmIndex % 5 == 0) {
                loadingDistance *= 2;
                walkingDistance *= 2;
            }
            float movementDuration = (float)Singleton<cTractor>.Instance.GetMovementTime(loadingDistance, _tractor.MovementSpeed);
            if (tractorFarmIndex == 0) {
                // The first farm always uses a fixed walk offset, whatever the loading distance.
                walkingDistance = -220;
            }
            movementDuration /= _tractorMovementBoost;
            gameplayView.PlayTractorAnimation(walkingDistance, movementDuration, 0, false, _tractorWorkScale);
        } else if (tractorFarmIndex >= farmPatchViews.Count || collectedAmount >= GetTractorLoadCapacity()) {
            // The return trip depends on how far the route got. Unloading takes load /
            // LoadingSpeed / boost. Example: 200 harvest at speed 50 with boost 2 takes 2 seconds.
            double returnDistance = Singleton<cTractor>.Instance.GetDistance(tractorFarmIndex);
            float movementDuration = (float)Singleton<cTractor>.Instance.GetMovementTime(returnDistance, _tractor.MovementSpeed);
            float loadingDuration = (float)(collectedAmount / _tractor.LoadingSpeed);
            movementDuration /= _tractorMovementBoost;
            loadingDuration /= _tractorLoadingBoost;
            gameplayView.PlayTractorAnimation(-440, movementDuration, loadingDuration, true, _tractorWorkScale);
        }
        gameplayView.SetTractorWorkScale(_tractorWorkScale);
    }

    /// <summary>
    /// At a farm the tractor loads the farm's cart value, limited to the space left in the cart.
    /// Example: capacity 100, carrying 70, cart value 50 gives a load of 30. The wait is then
    /// handed to DelayForSeconds.
    /// </summary>
    public void TractorAnimationStepComplete() {
        gameplayView.ManageTractorFillbar(true);
        double cartHarvestValue = farmPatchViews[tractorFarmIndex].CartHarvestValue;
        double remainingLoadValue = GetTractorLoadCapacity() - collectedAmount;
        amountToLoad = cartHarvestValue;
        if (remainingLoadValue < cartHarvestValue) {
            amountToLoad = remainingLoadValue;
        }
        float loadDuration = (float)(amountToLoad / _tractor.LoadingSpeed);
        loadDuration /= _tractorLoadingBoost;
        gameplayView.FillTractorFillbar(loadDuration);
        StartCoroutine(DelayForSeconds(loadDuration));
    }

    /// <summary>
    /// Example: a Load of 200 with a load-expansion boost of 1.5 gives 300.
    /// </summary>
    private double GetTractorLoadCapacity() {
        return _tractor.Load * _tractorLoadExpansionBoost;
    }

    /// <summary>
    /// The wait is divided by the current work scale, so a tap that doubles it halves the wait.
    /// Example: 3 seconds at scale 2 waits 1.5. After the wait it adds the load to the cart, takes
    /// it from the farm, moves to the next index, and calls ManageTractorAnimation for the next
    /// step.
    /// </summary>
    public IEnumerator DelayForSeconds(float seconds) {
        yield return new WaitForSeconds(seconds / _tractorWorkScale);
        collectedAmount += amountToLoad;
        farmPatchViews[tractorFarmIndex].CollectCartHarvest(amountToLoad);
        tractorFarmIndex++;
        ManageTractorAnimation();
    }

    /// <summary>
    /// The first finished run adds the first minivan, shifted 65 units left, with its button
    /// extension and arrow, plus the dialog in the first region. Afterwards dust stops if
    /// unmanaged, the run flag clears, and StartTractor banks the load and may begin the next run.
    /// </summary>
    public void TractorAnimationCycleComplete() {
        if (!_isMiniVanAdded) {
            AddMiniVan(new Vector3(-65, 0, 0));
            gameplayView.gameplayReferences.miniVanButtonExtension.gameObject.SetActive(true);
            AddMiniVanTutorialArrow();
            ContinentID currentSelectedContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
            RegionID currentSelectedRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
            if (currentSelectedContinentID == ContinentID.Crops && currentSelectedRegionID == RegionID.Corn
            && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(currentSelectedContinentID, currentSelectedRegionID) == 0) {
                Singleton<cHUD>.Instance.ShowTutorialStep((int)kTutorialStep.MiniVanUnlockedDialog, false, false, null);
            }
        }
        if (_playerTractor.ManagerID == -1) {
            gameplayView.StopTractorDustParticles();
        }
        isTractorAnimating = false;
        StartTractor();
    }

    public void AdjustTractorClickArea() {
        gameplayView.AdjustTractorClickArea(farmPatchViews.Count);
    }

    /// <summary>
    /// Fetches the stored manager by ID, puts its ID on the tractor, and records the assignment
    /// both in the manager store and in the player save. An idle tractor is started so the
    /// manager's automatic runs begin. Resetting the factors and then reapplying the state means
    /// only this manager's boost affects the tractor.
    /// </summary>
    public void AssignTractorManager(mPlayerManager tractorManager) {
        _playerTractorManager = Singleton<cManager>.Instance.GetManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, tractorManager.ID);
        _playerTractor.ManagerID = _playerTractorManager.ID;
        Singleton<cManager>.Instance.AssignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerTractor.ManagerID);
        Singleton<cPlayer>.Instance.AssignTractorManager(CurrentContinentID, CurrentRegionID, _playerTractor.ManagerID);

        gameplayView.gameplayReferences.SetTractorManagerImage(_playerTractorManager.Rank, false);
        gameplayView.gameplayReferences.tractorManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostType(ManagerType.Tractor, _playerTractorManager.BoostType);
        gameplayView.gameplayReferences.tractorManagerBoostImage.SetNativeSize();

        if (!isTractorAnimating) {
            StartTractor();
        }

        ResetBoostFactors(ManagerType.Tractor);
        UpdateManagerStateBoost(_playerTractorManager);
    }

    /// <summary>
    /// Sets the manager's boost time to now and saves it before unassigning, then clears the
    /// manager everywhere. A manager must be assigned when this is called. The boost factors and
    /// boost UI are reset.
    /// </summary>
    public void UnassignTractorManager(bool shouldUpdateImage = false) {
        _playerTractorManager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow();
        Singleton<cManager>.Instance.UpdateManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerTractorManager);
        Singleton<cManager>.Instance.UnassignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerTractorManager.ID);
        _playerTractorManager = null;
        _playerTractor.ManagerID = -1;
        Singleton<cPlayer>.Instance.UnassignTractorManager(CurrentContinentID, CurrentRegionID);
        if (shouldUpdateImage) {
            gameplayView.gameplayReferences.SetTractorManagerImage(ManagerRank.Junior, true);
        }

        ResetBoostFactors(ManagerType.Tractor);
        gameplayView.DisableAllBoostElements(ManagerType.Tractor);
    }

    public bool MiniVanHasManager { get { return _playerMiniVan != null && _playerMiniVan.ManagerID != -1; } }

    public void MiniVanButtonClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        if (StartMiniVan()) {
            // The tap event is sent only when StartMiniVan reports that every van started.
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.TapShipping, CurrentRegionID.ToString() + " - Lvl " + _miniVan.Level, 0, 0, string.Empty);
        }
    }

    /// <summary>
    /// For each van: an unmanaged, idle van starts forward with its index as lane; any other van
    /// gets a doubled work scale and the 2x effect, and the result becomes false. Example: with 3
    /// vans and 1 already running, two start, one is doubled, and false is returned. Any tap
    /// removes the tutorial arrow and dialog.
    /// </summary>
    public bool StartMiniVan() {
        RemoveMiniVanTutorialArrow();
        Singleton<cHUD>.Instance.RemoveTutorialStep((int)kTutorialStep.MiniVanUnlockedDialog);
        bool wasMiniVanStarted = true;
        for (int i = 0; i < miniVansList.Count; i++) {
            if (_playerMiniVan.ManagerID == -1 && !miniVansList[i].isAnimating) {
                miniVansList[i].PlayForwardAnimation(i);
            } else {
                miniVansList[i].SetWorkScale(2);
                miniVansList[i].Apply2xEffect();
                wasMiniVanStarted = false;
            }
        }
        return wasMiniVanStarted;
    }

    /// <summary>
    /// Sets each van's global factor and resets its scale to 1, which drops any tap doubling.
    /// </summary>
    public void ChangeMiniVanSpeed(int factor) {
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i]._speedScaleGlobal = factor;
            miniVansList[i].SetWorkScale(1f);
        }
    }

    /// <summary>
    /// A managed, idle van starts forward, using its sibling index as lane. Otherwise an idle van
    /// plays idle with the list count as index. AddMiniVan calls this before appending, so that
    /// count is the new van's own index.
    /// </summary>
    public void StartMiniVan(MiniVan miniVan) {
        if (_playerMiniVan.ManagerID != -1 && !miniVan.isAnimating) {
            RemoveMiniVanTutorialArrow();
            miniVan.HasManager = true;
            miniVan.PlayForwardAnimation(miniVan.transform.GetSiblingIndex());
        } else {
            if (!miniVan.isAnimating) {
                miniVan.PlayIdleAnimation(miniVansList.Count);
            }
        }
    }

    /// <summary>
    /// Capped at kMaxMiniVanLevel and priced with the upgrade-cost boost, then rounded down. After
    /// paying, ManageMiniVans reloads the data and adds vans if the new level has more
    /// transporters.
    /// </summary>
    public bool UpgradeMiniVanLevel(int upgradeLevel) {
        if ((_miniVan.Level + upgradeLevel) > kGame.kMaxMiniVanLevel) {
            upgradeLevel = kGame.kMaxMiniVanLevel - _miniVan.Level;
        }
        double upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(_miniVan.Level, upgradeLevel, _minivanUpgradeBoostMultiplier);
        upgradeCost = System.Math.Floor(upgradeCost);
        bool canUpgradeMiniVan;
        if (upgradeCost <= Singleton<cPlayer>.Instance.GetTotalCoins(_currentContinentID)) {
            Singleton<cPlayer>.Instance.UpgradeMiniVanLevel(_currentContinentID, _currentRegionID, upgradeLevel);
            Singleton<cPlayer>.Instance.SubtractCoins(_currentContinentID, upgradeCost);
            ManageMiniVans();
            canUpgradeMiniVan = true;
        } else {
            canUpgradeMiniVan = false;
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Money!");
        }
        return canUpgradeMiniVan;
    }

    /// <summary>
    /// Loads the saved minivan and its level data, passes the data to every van, and shows the
    /// price of a single level. When a manager is assigned, it is cached on first use and shown.
    /// </summary>
    public void UpdateMiniVanObject() {
        _playerMiniVan = Singleton<cPlayer>.Instance.GetPlayerMiniVanObject(_currentContinentID, _currentRegionID);
        _miniVan = Singleton<cMiniVan>.Instance.GetMiniVanObject(_playerMiniVan.Level);
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].MiniVanObject = _miniVan;
        }

        double upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(_playerMiniVan.Level, 1);
        gameplayView.UpdateMiniVanUpgradeButton(_playerMiniVan.Level, upgradeCost);

        if (_playerMiniVan.ManagerID != -1) {
            if (_playerMiniVanManager == null) {
                _playerMiniVanManager = Singleton<cManager>.Instance.GetManager(_currentContinentID, _currentRegionID, _playerMiniVan.ManagerID);
            }
            gameplayView.gameplayReferences.SetMiniVanManagerImage(_playerMiniVanManager.Rank, false);
            gameplayView.gameplayReferences.minivanManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostType(ManagerType.MiniVan, _playerMiniVanManager.BoostType);
            gameplayView.gameplayReferences.minivanManagerBoostImage.SetNativeSize();
        }
    }

    /// <summary>
    /// Adds vans until the count reaches TransportersCount, but only when farms exist. It never
    /// removes vans: if the list is already that long, the count is zero or negative and the loop
    /// does not run. Example: TransportersCount 3 with 1 van adds 2.
    /// </summary>
    public void ManageMiniVans() {
        UpdateMiniVanObject();
        if (farmPatchViews.Count > 0) {
            int miniVansToAdd = _miniVan.TransportersCount - miniVansList.Count;
            for (int i = 0; i < miniVansToAdd; i++) {
                AddMiniVan();
            }
        }
    }

    /// <summary>
    /// Starts or idles the van before appending it, so miniVansList.Count is its own index for the
    /// lane offset. The offset is added on top of the lane position. Later vans copy boost speeds
    /// from the first van, so an active manager boost also applies to them.
    /// </summary>
    public void AddMiniVan(Vector3 offset = default(Vector3)) {
        _isMiniVanAdded = true;
        MiniVan miniVan = gameplayView.AddMiniVan();
        miniVan.MiniVanObject = _miniVan;
        StartMiniVan(miniVan);
        miniVan.SetPositionOffset(miniVansList.Count);
        miniVan.transform.localPosition += offset;
        if (miniVansList.Count > 0) {
            MiniVan firstMiniVan = miniVansList[0];
            miniVan.WalkingSpeed = firstMiniVan.WalkingSpeed;
            miniVan.LoadingSpeed = firstMiniVan.LoadingSpeed;
            miniVan.LoadExtension = firstMiniVan.LoadExtension;
        }
        miniVansList.Add(miniVan);
    }

    #region PERFORMANCE_MODIFICATION

    public void AddMiniVanTutorialArrow() {
        // Parented under the first minivan, so at least one must exist;
        // TractorAnimationCycleComplete adds one just before calling this.
        miniVanTutorialArrow = Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, miniVansList[0].transform);
        RectTransform arrow = miniVanTutorialArrow.GetComponent<RectTransform>();
        arrow.localPosition = Vector3.zero;
        // Sits 80 units above the van's anchor.
        arrow.anchoredPosition = Vector2.up * 80;
        Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(arrow);
    }

    public void RemoveMiniVanTutorialArrow() {
        // Does nothing when no arrow was created.
        if (miniVanTutorialArrow != null) {
            Destroy(miniVanTutorialArrow);
        }
    }

    #endregion PERFORMANCE_MODIFICATION

    #region MINIVAN_HARVEST_COLLECTION

    /// <summary>
    /// Coins equal the harvest times BoostMultiplier. Example: 500 harvest with multiplier 6 pays
    /// 3000. Each delivery also checks the upgrade arrow for the first farm.
    /// </summary>
    public void HarvestCollectedByMiniVan(double harvestCollected) {
        Singleton<cPlayer>.Instance.AddCoins(_currentContinentID, harvestCollected * BoostMultiplier);
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.collectionComplete, Singleton<cUtils>.Instance.GetUICurrency(harvestCollected * BoostMultiplier), 0, 0, string.Empty);
        AddFarmUpgradeTutorialArrow();
    }

    #endregion MINIVAN_HARVEST_COLLECTION

    #region MANAGER_BOOST

    /// <summary>
    /// Same steps as assigning a tractor manager, except that every van is flagged as managed and
    /// started, and the minivan button state is set. Factors are then reset and this manager's
    /// boost state is reapplied.
    /// </summary>
    public void AssignMiniVanManager(mPlayerManager miniVanManager) {
        _playerMiniVanManager = Singleton<cManager>.Instance.GetManager(CurrentContinentID, CurrentRegionID, miniVanManager.ID);
        _playerMiniVan.ManagerID = _playerMiniVanManager.ID;
        Singleton<cManager>.Instance.AssignManager(CurrentContinentID, CurrentRegionID, _playerMiniVan.ManagerID);
        Singleton<cPlayer>.Instance.AssignMiniVanManager(CurrentContinentID, CurrentRegionID, _playerMiniVan.ManagerID);

        gameplayView.gameplayReferences.SetMiniVanManagerImage(_playerMiniVanManager.Rank, false);
        gameplayView.gameplayReferences.minivanManagerBoostImage.sprite = Singleton<cUtils>.Instance.GetManagerBoostType(ManagerType.MiniVan, _playerMiniVanManager.BoostType);
        gameplayView.gameplayReferences.minivanManagerBoostImage.SetNativeSize();

        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].HasManager = true;
            StartMiniVan(miniVansList[i]);
        }
        gameplayView.SetMinivanButtonState(true);

        ResetBoostFactors(ManagerType.MiniVan);
        UpdateManagerStateBoost(_playerMiniVanManager);
    }

    public void UnassignMiniVanManager(bool shouldUpdateImage = false) {
        // Clears the manager in the store, on the saved minivan and on each van, and resets the
        // image if asked. It then sets the button state and resets the minivan boost factors and
        // boost UI.
        Singleton<cManager>.Instance.UnassignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, _playerMiniVanManager.ID);
        _playerMiniVanManager = null;
        _playerMiniVan.ManagerID = -1;
        for (int i = 0; i < miniVansList.Count; i++) {
            miniVansList[i].HasManager = false;
        }
        Singleton<cPlayer>.Instance.UnassignMiniVanManager(CurrentContinentID, CurrentRegionID);
        if (shouldUpdateImage) {
            gameplayView.gameplayReferences.SetMiniVanManagerImage(ManagerRank.Junior, true);
        }

        gameplayView.SetMinivanButtonState(false);
        ResetBoostFactors(ManagerType.MiniVan);
        gameplayView.DisableAllBoostElements(ManagerType.MiniVan);
    }

    /// <summary>
    /// 1 when no upgrade-cost boost is active; otherwise the reduced multiplier set by
    /// ApplyManagerBoostEffect.
    /// </summary>
    public double GetMinivanUpgradeBoostMultiplier() {
        return _minivanUpgradeBoostMultiplier;
    }

    public double GetTractorUpgradeBoostMultiplier() {
        return _tractorUpgradeCostMultiplier;
    }

    // MiniVan
    private double _minivanUpgradeBoostMultiplier = 1;

    // Tractor
    private float _tractorMovementBoost = 1;

    /// <summary>
    /// Divides tractor loading durations; 1 means no boost.
    /// </summary>
    private float _tractorLoadingBoost = 1;

    /// <summary>
    /// Multiplies tractor upgrade prices: 1, or (100 - factor) / 100 while an upgrade-cost boost is
    /// active.
    /// </summary>
    private double _tractorUpgradeCostMultiplier = 1;

    /// <summary>
    /// Multiplies the tractor's Load in GetTractorLoadCapacity.
    /// </summary>
    private double _tractorLoadExpansionBoost = 1;

    /// <summary>
    /// Current tractor speed: the global factor times any tap doubling. It divides the loading wait
    /// in DelayForSeconds.
    /// </summary>
    private float _tractorWorkScale = 1f;

    /// <summary>
    /// Set by ChangeTractorSpeed and kept through every reset of _tractorWorkScale.
    /// </summary>
    public float _tractorWorkScaleGlobal = 1f;

    /// <summary>
    /// Applies the boost of every assigned manager (tractor, minivan and each farm) without
    /// checking ready times. ActivateAllManagersBoosts below does the same but only for managers
    /// whose ready time has passed. Tractor and minivan states are refreshed before the farms are
    /// handled.
    /// </summary>
    public void ForceActivateAllManagersBoosts() {
        if (PlayerTractorManager != null) {
            ApplyManagerBoost(PlayerTractorManager);
            PlayBoostAnimation(ManagerType.Tractor);
        }

        if (PlayerMiniVanManager != null) {
            ApplyManagerBoost(PlayerMiniVanManager);
            PlayBoostAnimation(ManagerType.MiniVan);
        }

        UpdateManagerStateBoost();

        foreach (vFarmPatch farmPatchView in farmPatchViews) {
            if (farmPatchView.playerManager != null) {
                ApplyManagerBoost(farmPatchView.playerManager);
                farmPatchView.UpdateManagerBoost();
                farmPatchView.PlayBoostAnimation();
            }
        }
    }

    public void ActivateAllManagersBoosts() {
        if (PlayerTractorManager != null && PlayerTractorManager.RemainingReadyTime <= 0) {
            ApplyManagerBoost(PlayerTractorManager);
            PlayBoostAnimation(ManagerType.Tractor);
        }

        if (PlayerMiniVanManager != null && PlayerMiniVanManager.RemainingReadyTime <= 0) {
            ApplyManagerBoost(PlayerMiniVanManager);
            PlayBoostAnimation(ManagerType.MiniVan);
        }

        UpdateManagerStateBoost();

        foreach (vFarmPatch farmPatchView in farmPatchViews) {
            // Farm managers are only boosted when their ready time has passed, as with the tractor
            // and minivan.
            if (farmPatchView.playerManager != null && farmPatchView.playerManager.RemainingReadyTime <= 0) {
                ApplyManagerBoost(farmPatchView.playerManager);
                farmPatchView.UpdateManagerBoost();
                farmPatchView.PlayBoostAnimation();
            }
        }
    }

    /// <summary>
    /// Runs every second from Open until Close.
    /// </summary>
    private void OnTimerTick() {
        UpdateManagerBoostOnTick(_playerTractorManager);
        UpdateManagerBoostOnTick(_playerMiniVanManager);
    }

    /// <summary>
    /// Moves a manager forward through its boost cycle: Boosting becomes Waiting when boost time
    /// runs out, resetting that type's factors, and Waiting becomes Ready when ready time runs out.
    /// Ready stays until a boost is applied. At most one change happens per tick. A null manager
    /// means none is assigned and is skipped.
    /// </summary>
    private void UpdateManagerBoostOnTick(mPlayerManager playerManager) {
        if (playerManager == null) {
            return;
        }

        if (playerManager.CurrentState == ManagerBoostState.Boosting && playerManager.RemainingBoostTime <= 0) {
            playerManager.CurrentState = ManagerBoostState.Waiting;
            ResetBoostFactors(playerManager.Type);
            gameplayView.ApplyManagerBoostWaitingEffect(playerManager.Type);
        } else if (playerManager.CurrentState == ManagerBoostState.Waiting && playerManager.RemainingReadyTime <= 0) {
            playerManager.CurrentState = ManagerBoostState.Ready;
            gameplayView.ApplyManagerBoostReadyEffect(playerManager.Type);
        }

        gameplayView.UpdateBoostTimerText(playerManager);
    }

    public void UpdateManagerStateBoost() {
        UpdateManagerStateBoost(_playerMiniVanManager);
        UpdateManagerStateBoost(_playerTractorManager);
    }

    /// <summary>
    /// Works out the state from the saved times instead of from the previous state. With boost time
    /// left, it is Boosting and the effect is applied again; with only ready time left, it is
    /// Waiting; otherwise it is Ready. This restores the correct state after Open or an assignment.
    /// </summary>
    public void UpdateManagerStateBoost(mPlayerManager playerManager) {
        if (playerManager == null) {
            PrettyLogger.Log("Player Manager is <color=red>null!</color>", LogColor.Cyan);
            return;
        }

        if (playerManager.RemainingBoostTime > 0) {
            playerManager.CurrentState = ManagerBoostState.Boosting;
            gameplayView.ApplyManagerBoostActiveEffect(playerManager.Type, playerManager.Rank);
            ApplyManagerBoostEffect(playerManager);
        } else if (playerManager.RemainingReadyTime > 0) {
            playerManager.CurrentState = ManagerBoostState.Waiting;
            gameplayView.ApplyManagerBoostWaitingEffect(playerManager.Type);
        } else {
            playerManager.CurrentState = ManagerBoostState.Ready;
            gameplayView.ApplyManagerBoostReadyEffect(playerManager.Type);
        }

        gameplayView.UpdateBoostTimerText(playerManager);
    }

    public void PlayBoostAnimation(ManagerType type) {
        gameplayView.PlayBoostAnimation(type);
    }

    /// <summary>
    /// Puts the given type's boosts back to 1. For minivans, each van's speeds are set as well as
    /// the shared upgrade multiplier. Other types are not touched.
    /// </summary>
    private void ResetBoostFactors(ManagerType type) {
        if (type == ManagerType.Tractor) {
            _tractorMovementBoost = 1;
            _tractorLoadingBoost = 1;
            _tractorUpgradeCostMultiplier = 1;
            _tractorLoadExpansionBoost = 1;
        } else if (type == ManagerType.MiniVan) {
            for (int i = 0; i < miniVansList.Count; i++) {
                miniVansList[i].WalkingSpeed = 1;
                miniVansList[i].LoadExtension = 1;
                miniVansList[i].LoadingSpeed = 1;
            }
            _minivanUpgradeBoostMultiplier = 1;
        }
    }

    public void ActivateManagerBoost(mPlayerManager playerManager) {
    }

    /// <summary>
    /// The boost runs for boostTime from now, then the manager waits readyTime. Example: now 1000,
    /// boost 60, ready 300 give BoostTime 1060 and ReadyTime 1360. The times are saved, the effect
    /// is applied, and one boost use is counted toward the mission.
    /// </summary>
    public void ApplyManagerBoost(mPlayerManager playerManager) {
        int readyTime = Singleton<cManager>.Instance.GetManagerBoostReadyTime(playerManager.Type, playerManager.Rank);
        int boostTime = Singleton<cManager>.Instance.GetManagerBoostTime(playerManager.Type, playerManager.Rank);
        playerManager.ReadyTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + readyTime + boostTime;
        playerManager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + boostTime;
        Singleton<cManager>.Instance.UpdateManager(playerManager.ContinentsID, playerManager.RegionID, playerManager);

        ApplyManagerBoostEffect(playerManager);

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
        eMissionEvents.UpdateApplyManagerBoostsMission(1);
    }

    /// <summary>
    /// The factor depends on manager type, rank and boost type. Minivan boosts go to each van or to
    /// the upgrade multiplier; tractor boosts go to the shared tractor fields. Any other type is
    /// applied to the farm patch holding this manager's ID, where every boost type other than
    /// movement or working speed sets the upgrade-cost factor.
    /// </summary>
    public void ApplyManagerBoostEffect(mPlayerManager playerManager) {
        float boostFactor = Singleton<cManager>.Instance.GetManagerBoostFactor(playerManager.Type, playerManager.Rank, playerManager.BoostType);
        if (playerManager.Type == ManagerType.MiniVan) {
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].WalkingSpeed = boostFactor;
                }
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].LoadingSpeed = boostFactor;
                }
            } else if (playerManager.BoostType == ManagerBoostType.LoadExpansion) {
                for (int i = 0; i < miniVansList.Count; i++) {
                    miniVansList[i].LoadExtension = boostFactor;
                }
            } else if (playerManager.BoostType == ManagerBoostType.UpgradeCost) {
                // An upgrade-cost factor is a percentage discount. Example: 25 gives (100 - 25) *
                // 0.01 = 0.75.
                _minivanUpgradeBoostMultiplier = (100 - boostFactor) * 0.01;
            }
        } else if (playerManager.Type == ManagerType.Tractor) {
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                _tractorMovementBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                _tractorLoadingBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.LoadExpansion) {
                _tractorLoadExpansionBoost = boostFactor;
            } else if (playerManager.BoostType == ManagerBoostType.UpgradeCost) {
                _tractorUpgradeCostMultiplier = (100 - boostFactor) * 0.01;
            }
        } else {
            vFarmPatch farmPatch = GetFarmPatchWithManagerID(playerManager.ID);
            if (playerManager.BoostType == ManagerBoostType.MovementSpeed) {
                farmPatch.SetMovementSpeed(boostFactor);
            } else if (playerManager.BoostType == ManagerBoostType.WorkingSpeed) {
                farmPatch.SetWorkingSpeed(boostFactor);
            } else {
                farmPatch.SetUpgradeCostFactor(boostFactor);
            }
        }
    }

    /// <summary>
    /// Unknown ranks use the junior colour.
    /// </summary>
    public Color GetManagerBoostGlowColor(ManagerRank rank) {
        Color managerGlowColor;
        switch (rank) {
            case ManagerRank.Junior:
                managerGlowColor = kGame.kJuniorManagerGlowColor;
                break;

            case ManagerRank.Senior:
                managerGlowColor = kGame.kSeniorManagerGlowColor;
                break;

            case ManagerRank.Executive:
                managerGlowColor = kGame.kExectiveManagerGlowColor;
                break;

            default:
                managerGlowColor = kGame.kJuniorManagerGlowColor;
                break;
        }
        return managerGlowColor;
    }

    /// <summary>
    /// Extracts farm patch view with assigned manager.
    /// Returns null if faild to find.
    /// </summary>
    /// <param name="managerID">Manager identifier.</param>
    public vFarmPatch GetFarmPatchWithManagerID(int managerID) {
        // Returns the first farm whose manager has this ID.
        for (int i = 0; i < farmPatchViews.Count; i++) {
            if (farmPatchViews[i].playerManager != null && farmPatchViews[i].playerManager.ID == managerID) {
                return farmPatchViews[i];
            }
        }
        return null;
    }

    #endregion MANAGER_BOOST

    #region PREMIUM_BOOST

    /// <summary>
    /// Instant cash pays idle cash times boost.Time at once. Example: 50 idle cash with Time 3600
    /// pays 180000. Other boost types are saved by the player and then reloaded through
    /// SetPlayerBoost, which restarts the HUD timer.
    /// </summary>
    public void ApplyPremiumBoost(mPremiumBoost boost) {
        if (boost.Type == BoostType.InstantCash) {
            double earnedAmount = Singleton<cPlayer>.Instance.GetIdleCash() * boost.Time;
            Singleton<cHUD>.Instance.AnimateReward(earnedAmount, RewardType.Cash);

            // Coin purchase count - for IAP suggestion
            Singleton<cMasterPrefs>.Instance.CoinsPurchaseCount++;
        } else {
            Singleton<cPlayer>.Instance.ApplyPremiumBoost(boost);
            SetPlayerBoost();
            Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BoostUsed);
        }
    }

    #endregion PREMIUM_BOOST

    #region BARRIER

    /// <summary>
    /// Requests a video ad with OnVideoAdComplete as the result callback, then reports the barrier
    /// ad placement.
    /// </summary>
    public void WatchAdButtonClicked() {
        Adunion4Unity.Instance.ShowVideoAd("27"); //指定广告位，参考Android
        Singleton<cAds>.Instance.ShowAd(OnVideoAdComplete);
        Singleton<cAnalytics>.Instance.SendEvent("AdPlacement", "Barrier");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent(new string[] { "AdPlacement", "Barrier" });
    }

    /// <summary>
    /// A result of 0 counts as a finished ad and shortens the barrier unlock. The patch stays
    /// active if time remains, or completes otherwise. Example: a barrier with 20 minutes left
    /// completes at once. Any other result changes nothing.
    /// </summary>
    public void OnVideoAdComplete(int adResult) {
        if (adResult == 0) {
            Singleton<cPlayer>.Instance.ReduceBarrierUnlockTime(30 * 60, 0); // Reducing 30 mins.
            if (Singleton<cPlayer>.Instance.GetBarrierUnlockTime() - Singleton<cUtils>.Instance.GetSystemTimeNow() > 0) {
                unlockBarrierPatchView.UpdateState(UnlockBarrierState.Active);
            } else {
                unlockBarrierPatchView.UpdateState(UnlockBarrierState.Complete);
            }
        } else {
            Debug.Log("User Cancel or Press Ads skip");
        }
    }

    public void ShowNoEnoughSuperCash() {
        ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenNotEnoughGems, string.Empty, 0, 0, string.Empty);
        Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Gems", "You don't have enough Gems for that.",
            null, "Go To Shop", null, GotoShopButtonClicked);
    }

    public void GotoShopButtonClicked() {
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

    /// <summary>
    /// The dialog with a shop link appears only once the market button is unlocked; before that a
    /// floater is shown.
    /// </summary>
    public void ShowNoEnoughCoins() {
        if (Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market)) {
            ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.UIOpenNotEnoughCoins, string.Empty, 0, 0, string.Empty);
            Singleton<cCommonDialog>.Instance.ShowCommonDialog("Not Enough Coins", "You don't have enough coins for that.",
           null, "Go To Shop", null, GotoCoinShopButtonClicked);
        } else {
            Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Coins!");
        }
    }

    public void GotoCoinShopButtonClicked() {
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

    #endregion BARRIER

    /// <summary>
    /// Loads this region's boost and hides the HUD boost objects. If RemainingBoostTime is
    /// positive, it subscribes the per-second timer and shows the factor, time and idle cash.
    /// Otherwise it replaces the record with a new one and saves it, so an expired boost is
    /// dropped.
    /// </summary>
    public void SetPlayerBoost() {
        _playerBoost = Singleton<cMasterPrefs>.Instance.LoadBoost(_currentContinentID, _currentRegionID);
        Singleton<cHUD>.Instance.ManageBoostObjects(false);
        if (RemainingBoostTime > 0) {
            // Removing before adding keeps a single subscription when this runs again, for example
            // after ApplyPremiumBoost.
            cUtils.OnEverySecond -= UpdateRemainingTime;
            cUtils.OnEverySecond += UpdateRemainingTime;
            Singleton<cHUD>.Instance.UpdateBoostFactor(BoostMultiplier);
            Singleton<cHUD>.Instance.UpdateBoostTime(RemainingBoostTime);
            Singleton<cHUD>.Instance.UpdateIdleCash();
            Singleton<cHUD>.Instance.ManageBoostObjects(true);
        } else {
            _playerBoost = new mPlayerBoost();
            Singleton<cMasterPrefs>.Instance.SaveBoost(_playerBoost);
        }
    }

    /// <summary>
    /// Updates the HUD each second until the time runs out, then unsubscribes itself and hides the
    /// boost objects.
    /// </summary>
    private void UpdateRemainingTime() {
        if (RemainingBoostTime > 0) {
            Singleton<cHUD>.Instance.UpdateBoostTime(RemainingBoostTime);
        } else {
            cUtils.OnEverySecond -= UpdateRemainingTime;
            Singleton<cHUD>.Instance.ManageBoostObjects(false);
        }
    }

    public void CheckforRateUs(int farmNumber) {
        bool isRateUsComplete = Singleton<cMasterPrefs>.Instance.IsRateUsComplete;
        int currentRateUsShowCount = Singleton<cMasterPrefs>.Instance.CurrentRateUsShowCount;
        // Farm numbers ending in 3 (3, 13, 23 and so on) trigger the dialog, as long as rating is
        // not complete and it has been shown fewer than 5 times.
        if ((farmNumber % 10) == 3 && !isRateUsComplete && currentRateUsShowCount < 5) {
            StartCoroutine(ShowRateUsDialog());
        }
    }

    public IEnumerator ShowRateUsDialog() {
        // The dialog opens 1.5 seconds later.
        yield return new WaitForSeconds(1.5f);
        Singleton<cRateus>.Instance.Open();
    }

    public void ShakeWorld(float delay = 0f) {
        gameplayView.ShakeWorld(delay);
    }

    public void ShakeWorld(int intensity, float time, float delay = 0f) {
        gameplayView.ShakeWorld(intensity, time, delay);
    }

    #region BIRD_LOGIC

    public void SpawnBird() {
        gameplayView.SpawnBird();
    }

    /// <summary>
    /// Offers a single-reward video and counts one bird tap toward the mission.
    /// </summary>
    public void GiveBirdKillReward(Vector3 position) {
        Singleton<cVideoAds>.Instance.ShowVideoAdView(VideoRewardType.VideoSingleReward);
        eMissionEvents.UpdateBirdTapMission(1);
    }

    #endregion BIRD_LOGIC

    #region SCROLL_FUNCTIONALITY

    public void GameplayScrollUpBtnClicked() {
        // Position 0 is the top of the farm list; GetGameplayScrollableAmount is the bottom.
        gameplayView.ScrollGameplay(0f);
    }

    public void GameplayScrollDownBtnClicked() {
        gameplayView.ScrollGameplay(GetGameplayScrollableAmount());
    }

    /// <summary>
    /// When the content is shorter than kMinGameplayScrollableValue and the position is within it,
    /// both arrows are hidden. Otherwise the up arrow hides near the top, and the down arrow hides
    /// within one kGameplayRegionScrollOffset of the bottom.
    /// </summary>
    public void OnGameplayScroll(Vector2 value) {
        float scrollableAmount = GetGameplayScrollableAmount();
        if (scrollableAmount < kGame.kMinGameplayScrollableValue && value.y < scrollableAmount) {
            HideGameplayScrollArrows();
            return;
        }

        bool upActive;
        float barrierTillScroll = value.y - scrollableAmount;
        if (value.y < kGame.kMinGameplayButtonValue && barrierTillScroll < kGame.kGameplayRegionScrollOffset) {
            upActive = false;
        } else {
            upActive = true;
        }

        barrierTillScroll = scrollableAmount - value.y;
        bool downActive;
        if (barrierTillScroll < kGame.kGameplayRegionScrollOffset) {
            downActive = false;
        } else {
            downActive = true;
        }
        ShowGameplayScrollArrows(upActive, downActive);
    }

    private void HideGameplayScrollArrows() {
        Singleton<cHUD>.Instance.ShowScrollButtons(false, false);
    }

    private void ShowGameplayScrollArrows(bool upActive, bool downActive) {
        Singleton<cHUD>.Instance.ShowScrollButtons(upActive, downActive);
    }

    private float GetGameplayScrollableAmount() {
        // Example: 6 farms give (6 * 70 / 60 + 1) = 8 offsets; 0 farms give 1 offset.
        return (farmPatchViews.Count * (70 / 60f) + 1) * kGame.kGameplayRegionScrollOffset;
    }

    #endregion SCROLL_FUNCTIONALITY

    /// <summary>
    /// 10000 is also the amount returned when there is no idle cash, so that case always counts as
    /// over the limit.
    /// </summary>
    public bool ExceedsLimitsToUnlockFarm(double supercash) {
        return supercash >= 10000;
    }

    public double GetSuperCashToUnlockFarm(double unlockCost) {
        // Uses a multiplier of 0.3, and never returns less than 10.
        return System.Math.Max(GetSuperCashToUnlockFarm(unlockCost, 0.3f), 10);
    }

    private double GetSuperCashToUnlockFarm(double unlockCost, float multiplier)
    {
        // The price depends on the cost divided by the continent's idle cash. Zero or negative
        // idle cash returns 10000 instead of dividing.
        double totalIdleCash = Singleton<cPlayer>.Instance.GetContinentIdleCash(); 

        if (totalIdleCash <= 0) {
            return 10000;
        }

        double requiredTimeToGetFarmPurchaseValue = unlockCost / totalIdleCash;

        return Singleton<cUtils>.Instance.GetSuperCashToUnlockFarm(requiredTimeToGetFarmPurchaseValue, multiplier);
    }

    #region BOOST_ANIMATION_EFFECT

    /// <summary>
    /// All references to the present Boost Animation Effect in scene will be unloaded!
    /// </summary>
    private BoostAnimation boostAnimationEffectPrefab;

    /// <summary>
    /// Loads the prefab on first use and returns the cached reference afterwards.
    /// </summary>
    public BoostAnimation GetBoostAnimationEffectObject() {
        if (boostAnimationEffectPrefab == null) {
            boostAnimationEffectPrefab = Resources.Load<BoostAnimation>("BoostAnimation");
        }
        return boostAnimationEffectPrefab;
    }

    #endregion BOOST_ANIMATION_EFFECT

    /// <summary>
    /// Shows the region-unlocked step. Its callback opens the new-region tutorial only when that
    /// same step closes.
    /// </summary>
    public void StartTomatoUnlockTutorial() {
        Singleton<cViewStack>.Instance.PeekAllViews();
        Singleton<cHUD>.Instance.ShowTutorialStep((int)kTutorialStep.RegionUnlocked, true, true,
                (int step) => {
                    if (step == (int)kTutorialStep.RegionUnlocked) {
                        Singleton<cNewRegionTutorial>.Instance.Open();
                    }
                });
    }
}
