/*
 * Runs the game's head-up display through one shared controller. Open creates a new vHUD view and
 * pushes the player's current coins, idle cash and super cash into it, then refreshes the
 * inventory arrow, mission, spin-wheel and starter-pack state. Most other methods pass straight
 * through to that view, so Open must run before them, because hudView is assigned only there.
 * Button handlers open other controllers' screens and clear HUD tutorial arrows. HandleHudUnlocks
 * and CheckForInventoryView decide which buttons appear and which arrows show, using unlock flags
 * stored in cMasterPrefs.
 */
using UnityEngine;
using ProductManagementSDK;

/// <summary>
/// This is Head Up Display which contains the game Stats.
/// </summary>

public class cHUD : Singleton<cHUD> {
    vHUD hudView;
    /// <summary>
    /// Holds the most recent dialog created by ShowTutorialStep. Each new step overwrites it, and
    /// both RemoveTutorialStep overloads act only on this one.
    /// </summary>
    rTutorial tutorialRef;

    public cHUD()
    {

    }

    public void Open () {
        // Each call builds a fresh view. The values below are read directly from cPlayer, so the
        // HUD starts out showing current figures rather than waiting for change events.
        hudView = new vHUD();
        hudView.Open();
        UpdateTotalCash(Singleton<cPlayer>.Instance.GetTotalCoins());
        UpdateIdleCash();
        UpdateSuperCash();
        // Whether the idle cash text is shown is decided separately from its value; see
        // OnIdleCashUpdate.
        OnIdleCashUpdate();
        CheckForInventoryView();
        UpdateHudMission ();
        UpdateForSpinwheelButtonState();
        ShowStarterPack();
    }

    void OnEnable() {
        // Keeps idle-cash visibility in step with the player's idle coins. OnDisable detaches the
        // same handler.
        cPlayer.OnPlayerIdleCoinsChange += OnIdleCashUpdate;
	}

	void OnDisable(){
        cPlayer.OnPlayerIdleCoinsChange -= OnIdleCashUpdate;
    }

	void AdjustForIPhoneX(){
        hudView.AdjustForIPhoneX();
        Singleton<cNotifications>.Instance.AdjustForIPhoneX();
    }

    //Clouds
    public void RemoveClouds() {
        hudView.RemoveClouds();
    }

    public void ShowClouds() {
        hudView.ShowClouds();
    }

    public void AnimateReward(double rewardQuantity, RewardType rewardType){
        hudView.AnimateReward(rewardQuantity, rewardType);
    }

    //Currency
    public void UpdateTopCurrencies(double idleCash, double totalCash, double totalSuperCash) {
        hudView.UpdateTopCurrencies(idleCash, totalCash, totalSuperCash);
    }

    /// <summary>
    /// The parameterless overloads read the current value from cPlayer and forward it. The
    /// overloads that take a value display exactly what they are given.
    /// </summary>
    public void UpdateTotalCash() {
        double totalCash = Singleton<cPlayer>.Instance.GetTotalCoins();
        UpdateTotalCash(totalCash);
    }

    public void UpdateTotalCash(double totalCash) {
        hudView.UpdateTotalCash(totalCash);
    }

    public void UpdateIdleCash() {
        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash();
        UpdateIdleCash(idleCash);
    }

    public void UpdateIdleCash(double idleCash) {
        hudView.UpdateIdleCash(idleCash);
    }

    public void UpdateSuperCash() {
        double totalSuperCash = Singleton<cPlayer>.Instance.SuperCash;
        UpdateSuperCash(totalSuperCash);
    }

    public void UpdateSuperCash(double totalSuperCash) {
        hudView.UpdateSuperCash(totalSuperCash);
    }

    //Buttons
    public void WorldMapBtnClicked(){
		// The map and managers clicks go through UnlockHUDTutorialArrow, so cMasterPrefs records
		// those buttons as unlocked as well as hiding their arrows.
		Singleton<cGame>.Instance.LoadRespectiveGameState (GameState.Map);
		UnlockHUDTutorialArrow (HudUnlockButtonType.Map);
		PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenMap);
    }

    public void CashStoreBtnClicked() {
        Singleton<cMarket>.Instance.Open(-1);
        // This only hides the arrow. The stored unlock flag is not changed here, unlike the map
        // and managers buttons.
        RemoveHUDTutorialArrow(HudUnlockButtonType.Market);
    }

	public void CoinStoreBtnClicked() {
        Singleton<cPremiumBoosts>.Instance.Open();
        RemoveHUDTutorialArrow(HudUnlockButtonType.Inventory);
    }

    public void SettingBtnClicked() {
        Singleton<cSettings>.Instance.Open();
    }

    public void BoostBtnClicked() {
        Singleton<cBoost>.Instance.Open();
        RemoveHUDTutorialArrow(HudUnlockButtonType.AdsBoost);
    }

    public void ManagersBtnClicked() {
        Singleton<cFarmOverview>.Instance.Open();
		UnlockHUDTutorialArrow (HudUnlockButtonType.FarmOverview);
    }

    public void FeedbackBtnClicked() {
        Singleton<cUtils>.Instance.OpenFeedbackEmail();
    }

    public void GameplayScrollUpBtnClicked() {
        Singleton<cGameplay>.Instance.GameplayScrollUpBtnClicked();
    }

    public void GameplayScrollDownBtnClicked() {
        Singleton<cGameplay>.Instance.GameplayScrollDownBtnClicked();
    }

    public void ShowHud() {
        // Toggles the top and bottom panels, scroll buttons and mission together. HideHudForMap
        // below keeps the top panel visible instead.
        ShowTopHud();
        ShowBottomHud();
		ManageScrollButtons(true);
		ShowHudMission ();
	}

	public void HideHud() {
        HideTopHud();
        HideBottomHud();
		ManageScrollButtons(false);
		HideHudMission ();
	}

	public void ShowTopHud(){
		hudView.ManageTopPanel(true);
    }

    public void HideTopHud() {
        hudView.ManageTopPanel(false);
    }

    public void ShowBottomHud() {
        hudView.ManageBottomPanel(true);
    }

    public void HideBottomHud() {
        hudView.ManageBottomPanel(false);
    }

    public void ShowTopRightPanel() {
        // The notifications panel always follows the top-right panel's visibility.
        hudView.ManageTopRightPanel(true);
        Singleton<cNotifications>.Instance.ShowNotificationsPanel();
    }

    public void HideTopRightPanel() {
        hudView.ManageTopRightPanel(false);
        Singleton<cNotifications>.Instance.HideNotificationsPanel();
    }

    public void HideHudForMap() {
        // Map mode hides the bottom panel, the top-right panel with its notifications, and the
        // scroll buttons. It leaves the top panel and the HUD mission as they are, and
        // ShowHudAfterMap restores the same three.
        HideBottomHud();
        HideTopRightPanel();
        ManageScrollButtons(false);
    }

    public void ShowHudAfterMap() {
        ShowBottomHud();
        ShowTopRightPanel();
        ManageScrollButtons(true);
    }

    public void ShowTopHudElements(bool superCash) {
        // The second argument is always true from here.
        hudView.ShowTopHudElements(superCash, true);
    }

    public void ShowBottomHudElements(bool showSuperCashStoreBtn ,bool showCashStoreBtn, bool showBoostBtn, bool showWorldMapBtn) {
        hudView.ShowBottomHudElements(showSuperCashStoreBtn, showCashStoreBtn, showBoostBtn, showWorldMapBtn);
    }

	public void EnableManagersInfoButton(){
		hudView.EnableManagersInfoButton ();
	}

	void OnIdleCashUpdate(){
		double idleCash = Singleton<cPlayer>.Instance.GetIdleCash ();
		// Zero or negative idle cash hides the idle cash text; only a positive amount shows it.
		bool showIdleCashText = idleCash > 0;
        hudView.ShowIdleCash (showIdleCashText);
    }

	//Scroll Buttons
	public void ShowScrollButtons(bool upActive, bool downActive) {
        hudView.ShowScrollButtons(upActive, downActive);
    }

    public void ManageScrollButtons(bool active) {
        hudView.ManageScrollButtons(active);
    }

    public void ManageBoostObjects(bool isActive) {
        hudView.ManageBoostObjects(isActive);
    }

	public void UpdateBoostTime (int time) {
        hudView.UpdateBoostTime(time);
	}

	public void UpdateBoostFactor (int factor) {
        hudView.UpdateBoostFactor(factor);
	}

    public void UpdateForSpinwheelButtonState()
    {
        hudView.CheckForSpinwheelButtonState();
    }

    // Tutorial
    public void ShowTutorialStep(int stepNumber, bool shouldUseBlocker = false, bool shouldAnimate = false, System.Action<int> callback = null) {
        // Only show the tutorial for the first continent, because else it may block interaction because top and bottom HUD are hidden
        if (Singleton<cGameplay>.Instance.CurrentContinentID == ContinentID.Crops&&Singleton<cGameplay>.Instance.CurrentRegionID == RegionID.Corn) {
            // Outside that region nothing is created and the callback is not passed on. Each call
            // creates a new top-layer dialog and overwrites tutorialRef without removing an
            // earlier one here.
            GameObject tutorialDialog = Singleton<cViewStack>.Instance.CreateView("TutorialDialog", GameState.HUD, null, ViewScreenType.Dialog, Layer.Top, true);
            tutorialRef = tutorialDialog.GetComponent<rTutorial>();
            tutorialRef.SetTutorialPanel(stepNumber, shouldUseBlocker, shouldAnimate, callback);
        }
    }

    public void RemoveTutorialStep() {
        // Removes whatever step is current and sends no analytics. The overload below removes a
        // step only when its number matches.
        if (tutorialRef!=null)
            tutorialRef.DestroyObject();  
    }

    public void RemoveTutorialStep(int tutorialStep) {
        // If no dialog exists or the step number does not match, nothing happens. For step 3 the
        // events sent are "TutorialStep-3" and "TutorialStep3".
        if (tutorialRef != null && tutorialRef.stepNumber == tutorialStep) {
            Singleton<cAnalytics>.Instance.SendEvent("TutorialStep-" + tutorialStep);
            Singleton<cGameAnalytics>.Instance.SendDesignEvent("TutorialStep" + tutorialStep);
            tutorialRef.DestroyObject();
        }
    }

    public void ShowStarterPack() {
        hudView.CheckStarterPack();
    }

    public void HandleHudUnlocks(int farmPatchNumber, bool isCornUnlocked) {

		// The thresholds work on the patch number. With patch 3 and corn locked, boost and store
		// are on and map is off; patch 1 enables none of them. A true isCornUnlocked turns store
		// and map on whatever the patch number, but it does not affect boost.
		bool isBoostUnlocked = farmPatchNumber >= 2;
        bool isStoreUnlocked = farmPatchNumber >= 3;
        bool isMapUnlocked = farmPatchNumber >= 4;

		isStoreUnlocked |= isCornUnlocked;
		isMapUnlocked |= isCornUnlocked;

		// Super cash in the top bar and both store buttons all share the store flag.
		ShowTopHudElements (isStoreUnlocked);
        ShowBottomHudElements (isStoreUnlocked, isStoreUnlocked, isBoostUnlocked, isMapUnlocked);

		// The patch number is cast straight to HudUnlockButtonType, so this check relies on the
		// enum's numeric values lining up with patches 2, 3 and 4. While that flag is still
		// locked, each of those cases shows its arrow and sends its availability event. Other
		// patch numbers match no case, and with corn unlocked nothing here runs.
		if(!isCornUnlocked && !Singleton<cMasterPrefs>.Instance.IsHudViewunLocked((HudUnlockButtonType)farmPatchNumber))
        {
			switch (farmPatchNumber) {
			case 2:
				// Patch 2 also triggers the daily bonus's first-time check.
				Singleton<cDailyBonus>.Instance.CheckAndOpenForFirstTime ();
				ShowHUDTutorialArrow (HudUnlockButtonType.AdsBoost);
				PMSServerController.SharedInstance().SendEvent(PMSEventName.hudSpinAvailable);
				break;
			case 3:
				ShowHUDTutorialArrow (HudUnlockButtonType.Market);
				PMSServerController.SharedInstance().SendEvent(PMSEventName.hudMarketAvailable);
				break;
			case 4:
				Singleton<cGameplay>.Instance.AddTutorialArrowForManagersInfoButton ();
				ShowHUDTutorialArrow (HudUnlockButtonType.Map);
				PMSServerController.SharedInstance().SendEvent(PMSEventName.hudMapAvailable);
				break;
			}
		}
	}

	public void CheckForInventoryView(){
		// This runs only once Market is unlocked and while Inventory is still locked. If any owned
		// premium boost has a positive count, the inventory arrow is shown and the flag stays
		// locked. With an empty inventory or all counts at zero, Inventory is marked unlocked at
		// once, so later calls skip the check.
		if(Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market)){
			if (!Singleton<cMasterPrefs>.Instance.IsHudViewunLocked (HudUnlockButtonType.Inventory)) {
				bool valuableFound = false;
				if(Singleton <cPremiumBoosts>.Instance.Inventory.Count>0){
					foreach(mPremiumBoost boost in Singleton <cPremiumBoosts>.Instance.Inventory){
						if (boost.Count > 0) {
							valuableFound = true;
						}
					}
				}

				if (valuableFound) {
					ShowHUDTutorialArrow (HudUnlockButtonType.Inventory);
				} else {
					Singleton<cMasterPrefs> .Instance.UnLockHudView (HudUnlockButtonType.Inventory);
				}

			}
		}
	}

	public void ShowHUDTutorialArrow(HudUnlockButtonType type){
		// The view draws the arrows; HandleHudUnlocks and CheckForInventoryView decide which ones
		// appear.
		hudView.ShowHUDTutorialArrow (type);
	}

	public void UnlockHUDTutorialArrow(HudUnlockButtonType type){
		// Hides the arrow and records the button as unlocked in cMasterPrefs.
		// RemoveHUDTutorialArrow does only the first part.
		RemoveHUDTutorialArrow (type);
		Singleton<cMasterPrefs>.Instance.UnLockHudView (type);
	}

	public void RemoveHUDTutorialArrow(HudUnlockButtonType type){
		hudView.RemoveHUDTutorialArrow (type);
	}

	//HUD Missions
	public void ShowHudMission (){
		hudView.ShowHudMission ();
	}

	public void HideHudMission (){
		hudView.HideHudMission ();
	}

	public void UpdateHudMission (){
		hudView.UpdateHudMission ();
	}
	
	public void ShowMissionHudBarAnimation () {
		hudView.ShowMissionHudBarAnimation ();
	}

	 public void ShowAdRewardBtn(int showDuration) {
        hudView.ShowAdRewardButton(showDuration);
    }

    public void HideAdRewardBtn() {
        // rHUD calls this after a rewarded video returns result 0.
        hudView.HideAdRewardButton();
    }

    public void Show2XBoostAdRewardBtn() {
        hudView.Show2XBoostAdRewardButton();
    }

    public void ShowSunRays() {
        hudView.ShowSunRays();
    }

    public void HideSunRays() {
        hudView.HideSunRays();
    }

    public void Hide2XBoostAdRewardBtn() {
        hudView.Hide2XBoostAdRewardButton();
    }

    public void UpdateTopPanelForSpinWheel(bool isSpinWheelOpen){
		hudView.UpdateTopPanelForSpinWheel (isSpinWheelOpen);
	}

	public void AdjustBottomPanelForBanner (bool bannerShown, float size)
	{
		hudView.AdjustBottomPanelForBanner (bannerShown, size);
	}
}
