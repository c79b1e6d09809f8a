/*
 * Builds and runs the on-screen view of one farm patch. Open creates the FarmPatch prefab, loads
 * sprites based on the current continent, region and farm number, spawns farmers and subscribes
 * SetManagerTimer to the once-per-second tick; Close removes that subscription. Each farmer gets a
 * pointer back to this view. The cart total rises in AddHarvestToCart and falls in
 * CollectCartHarvest. Manager state sits in playerManager: UpdateManagerBoost chooses Boosting,
 * Waiting or Ready, and SetManagerTimer moves between those states each second while pushing speed
 * and upgrade-cost boosts to the farmers and the upgrade button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class vFarmPatch {

	// Pointers:
	public mPlayerFarm playerFarmModel;

	private GameObject farmPatchGameObject;
	private rFarmPatch farmPatchReferences;
	private List<Farmer> farmersList;
	private mFarm _farmModel;
 	/// <summary>
 	/// Walking-speed multiplier, where 1 means no boost. SetMovementSpeed stores it and copies it
 	/// to every farmer.
 	/// </summary>
 	private float _movementSpeed = 1f;
	private float _workingSpeed = 1f;
	/// <summary>
	/// Multiplier applied to upgrade cost, both when showing the price and when UpgradeFarm runs.
	/// SetUpgradeCostFactor derives it from a percentage discount.
	/// </summary>
	private double _upgradeCostFactor = 1;
	/// <summary>
	/// Harvest waiting in the cart. Open resets it to zero, AddHarvestToCart adds to it and
	/// CollectCartHarvest subtracts from it.
	/// </summary>
	private double _cartHarvestValue;
	public mPlayerManager playerManager;
	/// <summary>
	/// Exists only on farm 1 at level 1. The first farming animation destroys it.
	/// </summary>
	private GameObject farmerTutorialArrow;
	public GameObject upgradeTutorialArrow;

	public mFarm FarmModel{
		get{
			return _farmModel;
		}
	}

	public double CartHarvestValue{
		get{
			return _cartHarvestValue;
		}
	}

	/// <summary>
	/// Order matters here. References and cart and farming positions must be set before AddFarmers,
	/// which reads them. _farmModel must be loaded before AddFarmers reads FarmersCount. SetManager
	/// must fill playerManager before UpdateManagerBoost reads it.
	/// </summary>
	public void Open(mPlayerFarm playerFarmModel, bool shouldAnimate)
	{
		farmersList = new List<Farmer>();
		_cartHarvestValue = 0;
		this.playerFarmModel = playerFarmModel;

		// Instantiate prefab:
		farmPatchGameObject = Object.Instantiate(Resources.Load("FarmPatch", typeof(GameObject)) as GameObject);
		farmPatchGameObject.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);

		// Get pointers from prefab:
		farmPatchReferences = farmPatchGameObject.GetComponent<rFarmPatch>();
		farmPatchReferences.farmPatchView = this;

		// Setup Gameplay references
		farmPatchReferences.cartPosition = new Vector2(-10, -20);
		farmPatchReferences.farmingPosition = new Vector2(-165, -20);

		// Setup UI:
		farmPatchReferences.farmNumberText.text = "" + playerFarmModel.FarmNumber;

		// Setup Graphics:
		string cropSpritePrefix = "crop_" + (int)Singleton<cGameplay>.Instance.CurrentContinentID + "_" + (int)Singleton<cGameplay>.Instance.CurrentRegionID + "_";

		// Back-row crops use sprite numbers from 1 and forward-row crops from 7, each padded to
		// two digits. The first forward image therefore loads the prefix plus "07".
		int cropStartIndex = 1;
		int cropEndIndex = 7;
		if(farmPatchReferences.cropImagesBack != null){
			for(int i = 0; i < farmPatchReferences.cropImagesBack.Length; i++){
				farmPatchReferences.cropImagesBack[i].sprite = Resources.Load(cropSpritePrefix + (i + cropStartIndex).ToString("00"), typeof(Sprite)) as Sprite;
				// Crops grow by 0.1 per farm region. Region 1 gives scale 0.6 and region 2 gives
				// 0.7.
				farmPatchReferences.cropImagesBack[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f) + new Vector3(0.10f, 0.10f, 0.10f) * GetFarmRegionNumber();
			}
		}

		if(farmPatchReferences.cropImagesForward != null){
			for(int i = 0; i < farmPatchReferences.cropImagesForward.Length; i++){
				farmPatchReferences.cropImagesForward[i].sprite = Resources.Load(cropSpritePrefix + (i + cropEndIndex).ToString("00"), typeof(Sprite)) as Sprite;
				farmPatchReferences.cropImagesForward[i].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f) + new Vector3(0.10f, 0.10f, 0.10f) * GetFarmRegionNumber();
			}
		}

		farmPatchReferences.collectedCropsImage.sprite = Resources.Load(cropSpritePrefix + "bag", typeof(Sprite)) as Sprite;

		// The ground sprite is resized to its native size first, then lowered for regions 5 and 6
		// through GetFarmPatchYOffset.
		farmPatchReferences.fieldGroundImage.sprite = Resources.Load(GetFarmPatchName(), typeof(Sprite)) as Sprite;
		farmPatchReferences.fieldGroundImage.SetNativeSize();
		farmPatchReferences.fieldGroundImage.transform.localPosition = new Vector3(0, GetFarmPatchYOffset(), 0);

		farmPatchReferences.grassBGImage.sprite = Resources.Load("grass_bg_" + GetFarmRegionNumber(), typeof(Sprite)) as Sprite;
		farmPatchReferences.tractorPathImage.sprite = Resources.Load("tractor_path_" + GetFarmRegionNumber(), typeof(Sprite)) as Sprite;

		farmPatchReferences.PlayCropsAnimationWithDelay();

		// The mFarm holds values for the current level, such as FarmersCount and WorkerCapacity.
		// UpgradeButtonClicked fetches it again after each upgrade.
		_farmModel = Singleton<cGameplay>.Instance.GetMFarmObject(playerFarmModel);


		// The first farm hides its manager button below level 5. UpgradeButtonClicked shows the
		// button again once that level is reached.
		if(playerFarmModel.FarmNumber == 1 && playerFarmModel.Level < 5){
			farmPatchReferences.managerButton.gameObject.SetActive(false);
		}


		farmPatchReferences.CalculateUpgradeArrows();

		// Initialize Fammers:
		AddFarmers(_farmModel.FarmersCount);
		// The arrow is attached to farmersList[0], so this has to run after AddFarmers has created
		// at least one farmer.
		if(playerFarmModel.FarmNumber == 1 && playerFarmModel.Level == 1){
			AddFarmerTutorialArrow();

			// Show popup for the first farmer:
			ContinentID continentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
			RegionID currentRegion = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
			// Tutorial step 3 appears only in the Crops/Corn region before any prestige.
			// FarmClicked removes it.
			if(continentID == ContinentID.Crops && currentRegion == RegionID.Corn && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(continentID, currentRegion) == 0){
				Singleton<cHUD>.Instance.ShowTutorialStep(3);
			}
		}
		// Initialize Animation:
		if(shouldAnimate){
			SetAnimationStartState();
			PlayFarmAnimationSequence();
			Singleton<cGameplay>.Instance.ShakeWorld(0.2f);
		}

		SetUpgradeButton();
		SetManager(playerFarmModel.ManagerID);
		UpdateManagerBoost();
		// Initialize Manager:
		cUtils.OnEverySecond += SetManagerTimer;
	}

	public void Close()
	{
		// Undoes the subscription made at the end of Open. Without this call the per-second tick
		// keeps calling into this view.
		cUtils.OnEverySecond -= SetManagerTimer;
	}
		
	private string GetFarmPatchName()
	{
		return "farm_patch_" + GetFarmRegionNumber();
	}
 
	/// <summary>
	/// Groups farms into fives, using float division and then rounding up. Farms 1–5 give 1, 6–10
	/// give 2, and farm 11 gives 3.
	/// </summary>
	private int GetFarmRegionNumber()
	{
		return Mathf.CeilToInt(playerFarmModel.FarmNumber / 5.0f);
	}


	/// <summary>
	/// Regions 5 and 6 shift the ground image down by 25 and 50 units. Every other region keeps it
	/// at 0.
	/// </summary>
	private int GetFarmPatchYOffset(){
		int farmRegionNumber = GetFarmRegionNumber();
		if(farmRegionNumber == 5){
			return -25;
		} else if(farmRegionNumber == 6){
			return -50;
		}
		return 0;
	}

	/// <summary>
	/// The arrow is parented to the first farmer so it moves with it, 100 units above its anchor.
	/// </summary>
	private void AddFarmerTutorialArrow(){
		RectTransform parent = farmersList[0].GetComponent<RectTransform>();
		farmerTutorialArrow = Object.Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, parent);
		RectTransform arrowTransform = farmerTutorialArrow.GetComponent<RectTransform>();
		arrowTransform.localPosition = Vector3.zero;
		arrowTransform.anchoredPosition = Vector2.up * 100;
		Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(arrowTransform);
	}

	private void RemoveFarmerTutorialArrow(){
		if(farmerTutorialArrow != null){
			Object.Destroy(farmerTutorialArrow);
		}
	}

	/// <summary>
	/// Passing 0 to SetUpgradeCostFactor gives a factor of 1.0, meaning full price. Together with
	/// speeds of 1 this removes every boost.
	/// </summary>
	public void ResetBoostFactors()
	{
		SetMovementSpeed(1);
		SetWorkingSpeed(1);
		SetUpgradeCostFactor(0d);
	}

	public void SetUpgradeButton()
	{
		farmPatchReferences.UpgradeLevelText.text = "Level\n<size=20>" +  playerFarmModel.Level + "</size>";
		// Shows the cost of one level above the current level for this farm number, scaled by the
		// current cost factor.
		farmPatchReferences.UpgradeCostText.text = Singleton<cUtils>.Instance.GetUICurrency(Singleton<cFarm>.Instance.GetUpgradeCost(playerFarmModel.Level, 1, playerFarmModel.FarmNumber, _upgradeCostFactor));
	}

	public void AddUpgradeTutorialArrow(){
		upgradeTutorialArrow = Object.Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, farmPatchReferences.upgradeButton.transform);
		RectTransform arrowTransform = upgradeTutorialArrow.GetComponent<RectTransform>();
		arrowTransform.localPosition = Vector3.zero;
		arrowTransform.anchoredPosition = Vector2.up * 70;
		Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(arrowTransform);
	}

	public void RemoveUpgradeTutorialArrow(){
		if(upgradeTutorialArrow != null){
			Object.Destroy(upgradeTutorialArrow);
		}
	}

	/// <summary>
	/// Only the collected amount is subtracted, so some value may remain. The bag image is hidden
	/// either way.
	/// </summary>
	public void CollectCartHarvest(double value)
	{
		_cartHarvestValue -= value;
		farmPatchReferences.collectedAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(_cartHarvestValue);
		farmPatchReferences.collectedCropsImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// If no tractor has been added yet, the first harvest adds one, plus its tutorial arrow. In
	/// Crops/Corn with no prestige, it also shows step 4.
	/// </summary>
	public void AddHarvestToCart()
	{
		if(!Singleton<cGameplay>.Instance.isTractorAdded){
			Singleton<cGameplay>.Instance.AddTractor();
			Singleton<cGameplay>.Instance.AddTractorTutorialArrow();

			// Show popup for the first tractor:
			ContinentID continentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
			RegionID currentRegion = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
			if(continentID == ContinentID.Crops && currentRegion == RegionID.Corn && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(continentID, currentRegion) == 0){
				Singleton<cHUD>.Instance.ShowTutorialStep(4);
			}
		}

		// Each call adds the current model's WorkerCapacity, so after an upgrade the new capacity
		// applies.
		_cartHarvestValue += _farmModel.WorkerCapacity;
		farmPatchReferences.collectedAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(_cartHarvestValue);
		farmPatchReferences.collectedCropsImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns whether cGameplay carried out the upgrade. Only on success does it refresh the
	/// model, the button, the first-farm unlocks and the farmer count.
	/// </summary>
	public bool UpgradeButtonClicked(int maxLevel)
	{
		bool upgraded = Singleton<cGameplay>.Instance.UpgradeFarm(playerFarmModel, maxLevel, _upgradeCostFactor);
		if(upgraded)
		{
			_farmModel = Singleton<cGameplay>.Instance.GetMFarmObject(playerFarmModel);
			SetUpgradeButton();

			if(playerFarmModel.FarmNumber == 1){
				if(playerFarmModel.Level >= 5){
					farmPatchReferences.managerButton.gameObject.SetActive(true);
				}
				// At level 10 and above the unlock-farm button is turned on in every region. The
				// ActivatedUser events are sent only in Crops/Corn.
				if(playerFarmModel.Level >= 10)
				{
					ContinentID currentContinentID = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
					RegionID currentRegionID = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
					if(currentContinentID == ContinentID.Crops && currentRegionID == RegionID.Corn && playerFarmModel.Level - maxLevel < 10){
						Singleton<cAnalytics>.Instance.SendEvent("ActivatedUser");
						Singleton<cGameAnalytics>.Instance.SendDesignEvent("ActivatedUser");
					}
					Singleton<cGameplay>.Instance.SetUnlockFarmButtonActive(true);
				}
				Singleton<cGameplay>.Instance.HandleFirstPatchLevelUpUnlocks(playerFarmModel.Level);
			}

			// Farmers are only ever added, never removed. If the model now reports 3 farmers and
			// the list holds 2, one farmer is spawned.
			if(_farmModel.FarmersCount > farmersList.Count){
				int farmersUpgraded = _farmModel.FarmersCount - farmersList.Count;
				AddFarmers(farmersUpgraded);
			}
		}
		return upgraded;
	}

	public void FarmClicked()
	{
		Singleton<cHUD>.Instance.RemoveTutorialStep(3);
		PlayFarmingAnimation(true);
	}

	/// <summary>
	/// Starts the farmers at staggered points in the cycle. With 3 farmers the step is 0.25, so the
	/// offsets are 0.5, 0.25 and 0.
	/// </summary>
	private void PlayFarmingAnimation(bool userClicked = false)
	{
		RemoveFarmerTutorialArrow();
		float workCycleOffset = 0.75f/farmersList.Count;
		float farmTimeOffset = 0.75f - workCycleOffset;
		bool anyAnimationStarted = false; 
		for(int i = 0; i < farmersList.Count; i++){
			// The OR collects whether any farmer actually started. The tap event below is sent
			// only if at least one did.
			anyAnimationStarted |= farmersList[i].PlayFarmingAnimation(farmTimeOffset, userClicked);
			farmTimeOffset -= workCycleOffset;
		}

		if(userClicked){
			// Send Tap Farmer Analytics Event:
			if(anyAnimationStarted){
				ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.TapFarmer,
					Singleton<cGameplay>.Instance.CurrentRegionID + "-" + playerFarmModel.FarmNumber + " Lvl-" + playerFarmModel.Level);
			}
		}
	}

	/// <summary>
	/// Idle offsets start at the full 0.75. With 3 farmers they are 0.75, 0.5 and 0.25.
	/// </summary>
	public void PlayFarmerIdleAnimation()
	{
		float farmOffset = 0.75f ;
		float decrementalOffset = 0.75f / farmersList.Count;
		for(int i = 0; i < farmersList.Count; i++){
			farmersList[i].PlayIdleAnimation(farmOffset);
			farmOffset -= decrementalOffset;
		}
	}

	/// <summary>
	/// Both offset tables are indexed by how many farmers already exist, so new farmers continue
	/// the pattern where earlier ones stopped. The tables have six entries, so the total must stay
	/// at six or fewer.
	/// </summary>
	private void AddFarmers(int farmerCount)
	{
		float[] xPositionOffsetList = { 0, -20, 20, -15, 15, 0 };
		float[] yPositionOffsetList = { 0,   5,  5,  10, 10, 15 };
		for(int i = 0; i < farmerCount; i++){
			GameObject farmerGameObject = Object.Instantiate(Resources.Load("Farmer", typeof(GameObject)) as GameObject);
			farmerGameObject.transform.SetParent(farmPatchReferences.transform, false);
			RectTransform farmerTransform = farmerGameObject.GetComponent<RectTransform>();
			// After SetParent the farmer is the last child. Moving it back by one plus the current
			// farmer count places it before every earlier farmer and the final sibling. Later
			// farmers, which sit higher on screen, are therefore drawn behind earlier ones.
			farmerTransform.SetSiblingIndex(farmerTransform.GetSiblingIndex() - 1 - farmersList.Count);
			farmerTransform.localPosition = new Vector3(farmerTransform.localPosition.x + xPositionOffsetList[farmersList.Count], farmerTransform.localPosition.y + yPositionOffsetList[farmersList.Count]);

			Farmer farmer = farmerGameObject.GetComponent<Farmer>();
			farmer.xPositionOffset = xPositionOffsetList[farmersList.Count];
			farmersList.Add(farmer);
			farmer.farmPatchView = this;
			farmer.farmPosition = farmPatchReferences.farmingPosition.x;
			farmer.cartPosition = farmPatchReferences.cartPosition.x;
			// A new farmer copies the boosts from the first farmer, so it matches any boost that
			// is already active.
			if(farmersList.Count > 1){
				farmer.WalkingSpeedBoost = farmersList[0].WalkingSpeedBoost;
				farmer.FarmingSpeedBoost = farmersList[0].FarmingSpeedBoost;
			}

			if(playerFarmModel.ManagerID != -1){
				farmer.hasManager = true;
			}
		}

		// Runs for all farmers, not just the new ones. With a manager they start working; without
		// one (ID -1) they go idle.
		if(playerFarmModel.ManagerID != -1){
			PlayFarmingAnimation();
		}
		else{
			PlayFarmerIdleAnimation();
		}
	}

	/// <summary>
	/// An ID of -1 shows the placeholder Junior image, with the second argument true, and turns off
	/// the boost button and shadow.
	/// </summary>
	public void SetManager(int managerID){
		if(managerID != -1)
		{
			playerManager = Singleton<cManager>.Instance.GetManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, managerID);
			farmPatchReferences.SetManagerImage(playerManager.Rank);
			farmPatchReferences.managerBoostTypeImg.sprite = Singleton<cUtils>.Instance.GetManagerBoostType(playerManager.Type, playerManager.BoostType);
			farmPatchReferences.managerBoostTypeImg.SetNativeSize();
			farmPatchReferences.SetManagerBoostButtonState(true);
			farmPatchReferences.managerShadow.SetActive(true);
		}
		else{
			farmPatchReferences.SetManagerImage(ManagerRank.Junior, true);
			farmPatchReferences.SetManagerBoostButtonState(false);
			farmPatchReferences.managerShadow.SetActive(false);
		}
	}

	public void ManagerButtonClicked()
	{
		Singleton<cFarmManagers>.Instance.Open(ManagerType.Farmer, this);
	}

	/// <summary>
	/// Stores the ID on the farm model and saves it through cManager and UpdatePlayerFarm before
	/// refreshing the UI. UpdateManagerBoost then reapplies any boost time the manager still has.
	/// </summary>
	public void AssignManager(mPlayerManager manager)
	{
		playerManager = manager;
		playerFarmModel.ManagerID = playerManager.ID;

		Singleton<cManager>.Instance.AssignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, playerManager.ID);
		Singleton<cGameplay>.Instance.UpdatePlayerFarm(playerFarmModel);

		farmPatchReferences.SetManagerImage(manager.Rank);
		SetManager(playerFarmModel.ManagerID);
		SetManagerStateForFarmers(true);
		PlayFarmingAnimation();
		farmPatchReferences.SetManagerBoostButtonState(true);
		farmPatchReferences.managerShadow.SetActive(true);
		UpdateManagerBoost();
	}

	/// <summary>
	/// Needs playerManager to be set. BoostTime is stamped with the current time before the manager
	/// is released. ResetBoostFactors runs before UpdateManagerBoost, which now finds no manager
	/// and hides every boost element.
	/// </summary>
	public void UnassignManager()
	{
		playerManager.BoostTime = Singleton<cUtils>.Instance.GetSystemTimeNow();
		Singleton<cManager>.Instance.UnassignManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, playerManager.ID);
		playerManager = null;
		playerFarmModel.ManagerID = -1;
		Singleton<cGameplay>.Instance.UpdatePlayerFarm(playerFarmModel);

		farmPatchReferences.SetManagerImage(ManagerRank.Junior, true);
		SetManagerStateForFarmers(false);
		farmPatchReferences.SetManagerBoostButtonState(false);
		farmPatchReferences.managerShadow.SetActive(false);
		ResetBoostFactors();
		UpdateManagerBoost();
	}

	private void SetManagerStateForFarmers(bool hasManager = true)
	{
		for(int i = 0; i < farmersList.Count; i++){
			farmersList[i].hasManager = hasManager;
		}
	}

	/// <summary>
	/// cGameplay applies the boost first, so the timer text and state update that follow already
	/// see the new remaining times.
	/// </summary>
	public void ManagerBoostButtonClicked(){
		Singleton<cGameplay>.Instance.ApplyManagerBoost(playerManager);
		UpdateBoostTimerText();
		UpdateManagerBoost();
		PlayBoostAnimation();

		ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.ButtonClickedBoostActivatedFarmer,
			Singleton<cGameplay>.Instance.CurrentRegionID + "-" + playerFarmModel.FarmNumber + " Lvl-" + playerFarmModel.Level + "-" + playerManager.Rank + " " + playerManager.BoostType);

		// Send Analytics Event
		Singleton<cAnalytics>.Instance.SendEvent("ManagerBoostActivated", "Farm");
	}

	public void UpdateManagerBoost(){
		if(playerManager == null){
			DisableAllBoostElements();
		}
		else{
			// Checks Boosting first, then the cooldown (Waiting), and otherwise Ready. While
			// boosting, each call applies the boost effect again through cGameplay.
			if(playerManager.RemainingBoostTime > 0){
				playerManager.CurrentState = ManagerBoostState.Boosting;
				ApplyManagerBoostActiveEffect();
				Singleton<cGameplay>.Instance.ApplyManagerBoostEffect(playerManager);
			}
			else if(playerManager.RemainingReadyTime > 0){
				playerManager.CurrentState = ManagerBoostState.Waiting;
				ApplyManagerBoostWaitingEffect();
			}
			else{
				playerManager.CurrentState = ManagerBoostState.Ready;
				ApplyManagerBoostReadyEffect();
			}
		}
	}

	private void ApplyManagerBoostActiveEffect()
	{
		farmPatchReferences.grayscaleUIEffect.enabled = false;
		farmPatchReferences.managerBoostBtn.gameObject.SetActive(false);
		farmPatchReferences.managerBoostTimer.SetActive(true);
		farmPatchReferences.boostActiveEffect.SetActive(true);

		// Set Boost Glow Color
		SetManagerBoostGlowColor();
	}

	private void ApplyManagerBoostWaitingEffect()
	{
		// The grayscale flag shows whether the view was already waiting. The expired event is sent
		// only when grayscale was off, so repeated calls while waiting do not send it again.
		if(!farmPatchReferences.grayscaleUIEffect.enabled)
		{
			// Send Boost Expired Analytics Event
			ProductManagementSDK.PMSServerController.SharedInstance().SendEvent(ProductManagementSDK.PMSEventName.boostExpiredFarmer,
				Singleton<cGameplay>.Instance.CurrentRegionID + "-" + playerFarmModel.FarmNumber 
				+ " Lvl-" + playerFarmModel.Level
				+ "-" + playerManager.Rank + " " + playerManager.BoostType);
		}

		farmPatchReferences.grayscaleUIEffect.enabled = true;
		farmPatchReferences.managerBoostBtn.gameObject.SetActive(false);
		farmPatchReferences.managerBoostTimer.SetActive(true);
		farmPatchReferences.boostActiveEffect.SetActive(false);
	}

	private void ApplyManagerBoostReadyEffect()
	{
		farmPatchReferences.grayscaleUIEffect.enabled = false;
		farmPatchReferences.managerBoostBtn.gameObject.SetActive(true);
		farmPatchReferences.managerBoostTimer.SetActive(false);
		farmPatchReferences.boostActiveEffect.SetActive(false);
	}

	private void SetManagerBoostGlowColor() 
	{
		Color color = Singleton<cGameplay>.Instance.GetManagerBoostGlowColor(playerManager.Rank);
		// Uses the rank's colour but keeps the shadow's current alpha.
		color.a = farmPatchReferences.boostActiveEffectShadow.effectColor.a;
		farmPatchReferences.boostActiveEffectShadow.effectColor = color;			
	}

	public void PlayBoostAnimation()
	{
		// Each call creates a new effect under boostActiveEffect, tinted with the current glow
		// colour.
		BoostAnimation boostAnimation = Object.Instantiate(Singleton<cGameplay>.Instance.GetBoostAnimationEffectObject());
		boostAnimation.SetGlowColor(farmPatchReferences.boostActiveEffectShadow.effectColor);
		boostAnimation.transform.SetParent(farmPatchReferences.boostActiveEffect.transform, false);
		boostAnimation.transform.localScale = Vector3.one;
	}

	private void DisableAllBoostElements()
	{
		farmPatchReferences.grayscaleUIEffect.enabled = false;
		farmPatchReferences.managerBoostBtn.gameObject.SetActive(false);
		farmPatchReferences.managerBoostTimer.SetActive(false);
		farmPatchReferences.boostActiveEffect.SetActive(false);
	}


	/// <summary>
	/// Shows the boost time remaining while a boost runs, and the cooldown remaining otherwise.
	/// </summary>
	private void UpdateBoostTimerText(){
		string timerText;
		if(playerManager.RemainingBoostTime > 0){
			timerText = Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingBoostTime);
		}
		else{ 
			timerText = Singleton<cUtils>.Instance.GetUITimeFormat(playerManager.RemainingReadyTime);
		}
		farmPatchReferences.UpdateTimerText(timerText);
	}

	public void SetMovementSpeed(float movementSpeed){
		_movementSpeed = movementSpeed;
		for(int i=0; i <farmersList.Count; i++)
		{
			farmersList[i].WalkingSpeedBoost = _movementSpeed;
		}
	}

	public void SetWorkingSpeed(float workingSpeed){
		_workingSpeed = workingSpeed;
		for(int i=0; i <farmersList.Count; i++)
		{
			farmersList[i].FarmingSpeedBoost = _workingSpeed;
		}
	}

	public void SetUpgradeCostFactor(double upgradeFactor){
		// Turns a percentage discount into a multiplier. 25 gives 0.75 and 0 gives 1.0.
		_upgradeCostFactor = (100 - upgradeFactor)*0.01;
	}

	public double GetUpgradeCostFactor(){
		return _upgradeCostFactor;
	}

	public void ChangeFarmerSpeed(int factor){
		for(int i = 0; i <farmersList.Count; i++)
		{
			// Sets each farmer's global speed and then calls SetWorkScale(1) on it.
			farmersList[i]._farmeSpeedGlobal = factor;
			farmersList[i].SetWorkScale(1);
		}

	}

	/// <summary>
	/// Runs once per second through OnEverySecond and makes at most one state change per tick.
	/// Boosting moves to Waiting when the boost time runs out, and Waiting moves to Ready when the
	/// cooldown ends. The timer text is refreshed on every tick.
	/// </summary>
	public void SetManagerTimer()
	{
		if(playerManager == null){
			return;
		}
		if(playerManager.RemainingBoostTime <= 0 && playerManager.CurrentState == ManagerBoostState.Boosting ){
			playerManager.CurrentState = ManagerBoostState.Waiting;
			// This turns grayscale off before ApplyManagerBoostWaitingEffect runs, so that method
			// sees it off and sends the boost-expired event.
			DisableAllBoostElements();
			ResetBoostFactors();
			ApplyManagerBoostWaitingEffect();

			Singleton<cUpgrade>.Instance.RePopulateUpgrade();
		}
		else if(playerManager.RemainingReadyTime <= 0 && playerManager.CurrentState == ManagerBoostState.Waiting){
			playerManager.CurrentState = ManagerBoostState.Ready;
			ApplyManagerBoostReadyEffect();
		}

		UpdateBoostTimerText();
	}

	private void SetAnimationStartState()
	{
		farmPatchReferences.farmImage.GetComponent<RectTransform>().localScale = Vector3.zero;
	}

	private void PlayFarmAnimationSequence()
	{
		farmPatchReferences.dustParticle.Play();
		Sequence farmAnimationSequence = DOTween.Sequence();
		// Scales the farm image from zero, as set in SetAnimationStartState, up to 1 over 0.05
		// seconds with an InExpo ease.
		farmAnimationSequence.Append(farmPatchReferences.farmImage.GetComponent<RectTransform>().DOScale(1, 0.05f).SetEase(Ease.InExpo));
	}
}
