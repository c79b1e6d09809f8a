/*
 * Runs the upgrade dialog for the three manager types, farmer, tractor and minivan. Open builds or
 * reuses one cached view and fills it from the cFarm, cTractor or cMiniVan singletons. Each
 * refresh works out how many levels to buy and their cost, and stores that count in
 * _upgradeNextLevel. UpgradeBtnClicked then spends exactly that count, so a view update must come
 * before a click. Close plays an animation that only deactivates the view so it can be reused. The
 * farm-1 tutorial arrow and the final tutorial step are driven from here as well.
 */
using UnityEngine;

public class vUpgrade {
	/// <summary>
	/// Created once on the first Open and then only toggled active or inactive, so its references
	/// stay valid across openings.
	/// </summary>
	GameObject upgradeGameObject;
	rUpgrade upgradeReferences;
	public ManagerType currentSelectedType;
	public SelectedUpgrade currentSelectedUpgrade;

	/// <summary>
	/// Number of levels the next purchase buys. Each Update*View writes it and UpgradeBtnClicked
	/// reads it; it is also clamped so the next-level lookups do not go past the maximum level.
	/// </summary>
	int _upgradeNextLevel;
	/// <summary>
	/// Set by each Open call and null when the two-argument Open is used; the farmer paths read its
	/// playerFarmModel and cost factor.
	/// </summary>
	vFarmPatch _farmPatchView;
	/// <summary>
	/// Non-null only while the tutorial arrow exists; this guards against making a second arrow and
	/// against sending the step-7 events twice.
	/// </summary>
	GameObject upgradeTutorialArrow;

	/// <summary>
	/// Passes a null farm patch, so _farmPatchView is cleared; the menu-open sound plays only on
	/// this overload.
	/// </summary>
	public void Open(ManagerType type, SelectedUpgrade selectedUpgrade) {
		Open(type, null, selectedUpgrade);
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
	}

	public void Open(ManagerType type, vFarmPatch farmPatch, SelectedUpgrade selectedUpgrade) {

		currentSelectedType = type;
		_farmPatchView = farmPatch;

		// The first call creates the dialog and caches its rUpgrade component. Later calls push
		// the same object back onto the view stack with the same close callback and reactivate it.
		if(upgradeGameObject == null) {
			upgradeGameObject = Singleton<cViewStack>.Instance.CreateView ("Upgrade", GameState.GamePlay, Singleton<cUpgrade>.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
			upgradeReferences = upgradeGameObject.GetComponent<rUpgrade>();
		} else {
			Singleton<cViewStack>.Instance.PushView(upgradeGameObject, Singleton<cUpgrade>.Instance.Close, ViewScreenType.Dialog);
			upgradeGameObject.SetActive(true);
		}

		// The selection is stored before SetupView and PopulateUpgrade run because the Update*View
		// methods read currentSelectedUpgrade.
		Singleton<cAnimation>.Instance.PlayPunchAnimation(upgradeReferences.upgradeUITransform, 0.15f);
		currentSelectedUpgrade = selectedUpgrade;
		SetupView();
        PopulateUpgrade(type, _farmPatchView);
	}

	public void Close() {
		// Returns early if Open has never run, because there is no transform to animate.
		if(upgradeReferences == null) {
			return;
		}
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
		// Deactivation is deferred to the animation's completion callback, so the dialog stays
		// visible while the punch animation plays.
		Singleton<cAnimation>.Instance.PlayPunchAnimation(upgradeReferences.upgradeUITransform, 0.1f, DestoryUIObjects);
		Singleton<cAds>.Instance.ShowInterestrialAds();;
	}

	/// <summary>
	/// Hides the view without destroying it, so the next Open reuses the cached object. The
	/// tutorial check runs first, while _farmPatchView still refers to the farm that was shown.
	/// </summary>
	public void DestoryUIObjects() {
		ShowLastTutorialStep();
		upgradeGameObject.SetActive(false);
	}

    /// <summary>
    /// Hides all manager panels and re-shows the upgrade button, boost text, arrow and fill bar.
    /// This undoes the hiding done for a maxed-out manager when the dialog was shown last.
    /// </summary>
    void SetupView() {
		upgradeReferences.tractorUpgradeObject.SetActive(false);
		upgradeReferences.farmerUpgradeObject.SetActive(false);
		upgradeReferences.minivanUpgradeObject.SetActive(false);
		upgradeReferences.minivanUpgradeObject.SetActive(false);
		upgradeReferences.upgradeBtn.gameObject.SetActive(true);
		upgradeReferences.nextBoostLevelTxt.gameObject.SetActive(true);
		upgradeReferences.upgradeArrowImg.gameObject.SetActive(true);
		upgradeReferences.upgradeFillBarImg.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Any type other than the three listed leaves the freshly reset view unfilled.
    /// </summary>
    public void PopulateUpgrade(ManagerType type, vFarmPatch farmPatch) {
     if(type == ManagerType.Farmer) {
			UpdateFarmerView(farmPatch.playerFarmModel);
		} else if(type == ManagerType.Tractor) {
			UpdateTractorView();
		} else if(type == ManagerType.MiniVan) {
			UpdateMinivanView();
		}
    }

	void UpdateFarmerView(mPlayerFarm playerFarm, bool shouldAnimate = false) {
		int level = playerFarm.Level;
		int farmNumber = playerFarm.FarmNumber;

		mFarm farm = Singleton<cFarm>.Instance.GetFarmObject(farmNumber, level);
        upgradeReferences.headerTxt.text = "Farm " + farmNumber + " Level " + level;
		upgradeReferences.nextBoostLevelTxt.text = string.Format("Next boost at level {0}.", farm.NextBoostLevel);
		upgradeReferences.rewardTxt.text = "+2";
		upgradeReferences.cropImg.sprite = Singleton<cUtils>.Instance.GetCropSprite(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
		upgradeReferences.cropImg.SetNativeSize();
		upgradeReferences.farmerUpgradeObject.SetActive(true);
		upgradeReferences.SetSelectedImagePosition(currentSelectedUpgrade);

		// The tutorial arrow only appears for the first farm at level 1.
		if(farmNumber == 1 && level == 1) {
			AddUpgradeTutorialArrow();
		}

		double upgradeCost = 0;
		double coins = Singleton<cPlayer>.Instance.GetTotalCoins();

		// A fixed choice casts the enum value to the number of levels to buy. MAX asks cFarm to
		// price as many levels as the current coins allow and return that count through the out
		// parameter.
		if(currentSelectedUpgrade != SelectedUpgrade.MAX) {
			_upgradeNextLevel = (int)currentSelectedUpgrade;
			upgradeCost = Singleton<cFarm>.Instance.GetUpgradeCost(level, _upgradeNextLevel, farmNumber, _farmPatchView.GetUpgradeCostFactor());
		} else {
			upgradeCost = Singleton<cFarm>.Instance.GetUpgradeCost(coins, level, farmNumber,  _farmPatchView.GetUpgradeCostFactor(), out _upgradeNextLevel);
		}
		
		// The cost text is set before a returned count of -1 is replaced by 1, so it shows
		// whatever cost the cost function returned.
		upgradeReferences.upgradeCost.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost, true);

		// Replaces -1 with 1 so the next-level lookups and the upgrade click always step at least
		// one level.
		if(_upgradeNextLevel == -1) {
			_upgradeNextLevel = 1;
		}

		// Coins are read again here; if the cost exceeds them, the cost turns red and the button
		// is disabled.
		if(upgradeCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
			upgradeReferences.upgradeCost.color = kGame.kTextRedColor;
			upgradeReferences.UpdateUpgradeButtonState(false);
		} else {
			upgradeReferences.upgradeCost.color = Color.white;
			upgradeReferences.UpdateUpgradeButtonState(true);
		}

		// The first bar shows current progress toward the next boost and the second shows progress
		// after the purchase. For example, last boost 10, next 25 and level 13 give 3/15 = 0.2;
		// buying 5 levels gives 8/15 ≈ 0.53.
		upgradeReferences.upgradeFillBarImg.fillAmount = GetFillAmount(farm.NextBoostLevel, farm.LastBoostLevel, level);
		upgradeReferences.upgradeNextLevelFillBarImg.fillAmount = GetFillAmount(farm.NextBoostLevel, farm.LastBoostLevel, level + _upgradeNextLevel);

		// Values for the level after the purchase; each row below shows the current value and the
		// difference from this one.
		mFarm nextFarm = Singleton<cFarm>.Instance.GetFarmObject(farmNumber, level + _upgradeNextLevel);

		double totalExtraction = Singleton<cFarm>.Instance.GetTotalExtraction(farmNumber, level);
        string totalExtractionStr = Singleton<cUtils>.Instance.GetUICurrency(totalExtraction) + "/s";
        double totalExtractionUpgrade = totalExtraction;
        // The upgrade figure is the extraction at the target level minus the current extraction,
        // so it is a gain, not a total.
        totalExtractionUpgrade = Singleton<cFarm>.Instance.GetTotalExtraction(farmNumber, level + _upgradeNextLevel);
        totalExtractionUpgrade -= totalExtraction;
        string totalExtractionUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(totalExtractionUpgrade);
		UpdatePropertyField(0, "Total Harvest", totalExtractionStr, totalExtractionUpgradeStr, kUtils.kFarmerTotalExtractionSpriteName, ManagerType.Farmer);

        string farmersCountStr = "" + farm.FarmersCount;
        int _farmersCountUpgrade = nextFarm.FarmersCount - farm.FarmersCount;
		string farmersCountUpgradeStr = "+" + _farmersCountUpgrade;
		// Count and speed rows pass hideCoin = true, so they show no coin icon.
		UpdatePropertyField(1, "Farmers", farmersCountStr, farmersCountUpgradeStr, kUtils.kFarmerCountSpriteName, ManagerType.Farmer, true);

		string walkingSpeedStr = Singleton<cUtils>.Instance.GetUICurrency(farm.WalkingSpeed); 
		double _walkingSpeedUpgrade = nextFarm.WalkingSpeed - farm.WalkingSpeed;
		string walkingSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_walkingSpeedUpgrade);
		UpdatePropertyField(2, "Walking Speed", walkingSpeedStr, walkingSpeedUpgradeStr, kUtils.kFarmerWalkingSpeedSpriteName, ManagerType.Farmer, true);

		string extractingSpeedStr = Singleton<cUtils>.Instance.GetUICurrency(farm.FarmingSpeed) + "/s"; 
		double _extractingSpeedUpgrade = nextFarm.FarmingSpeed - farm.FarmingSpeed;
		string extractingSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_extractingSpeedUpgrade);
		UpdatePropertyField(3, "Farming Speed", extractingSpeedStr, extractingSpeedUpgradeStr, kUtils.kFarmerFarmingSpeedSpriteName, ManagerType.Farmer);

		string farmerCapacityStr = Singleton<cUtils>.Instance.GetUICurrency(farm.WorkerCapacity);        
		double _farmerCapacityUpgrade = nextFarm.WorkerCapacity - farm.WorkerCapacity;
		string farmerCapacityUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_farmerCapacityUpgrade);

		UpdatePropertyField(4, "Farming Capacity", farmerCapacityStr, farmerCapacityUpgradeStr, kUtils.kFarmerCapacitySpriteName, ManagerType.Farmer);
		
		// At or above the maximum level the purchase controls are hidden; SetupView shows them
		// again on the next Open.
		if(level >= kGame.kMaxFarmLevel) {
			upgradeReferences.upgradeBtn.gameObject.SetActive(false);
			upgradeReferences.nextBoostLevelTxt.gameObject.SetActive(false);
			upgradeReferences.upgradeArrowImg.gameObject.SetActive(false);
			upgradeReferences.upgradeFillBarImg.transform.parent.gameObject.SetActive(false);
		}
	}

	void UpdateTractorView(bool shouldAnimate = false) {
		// Tractor and minivan levels come from the player singleton, not from a farm patch.
		int level = Singleton<cPlayer>.Instance.GetTractorLevel();
		mTractor tractor = Singleton<cTractor>.Instance.GetTractorObject(level);
        upgradeReferences.headerTxt.text = "Collection Level " + level;
		upgradeReferences.nextBoostLevelTxt.text = string.Format("Next boost at level {0}.", tractor.NextBoostLevel);
		upgradeReferences.rewardTxt.text = "+15";
		upgradeReferences.tractorUpgradeObject.SetActive(true);
		upgradeReferences.SetSelectedImagePosition(currentSelectedUpgrade);

		double upgradeCost = 0;
		double coins = Singleton<cPlayer>.Instance.GetTotalCoins();

		if(currentSelectedUpgrade != SelectedUpgrade.MAX) {
			_upgradeNextLevel = (int)currentSelectedUpgrade;
			upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost(level, _upgradeNextLevel, Singleton<cGameplay>.Instance.GetTractorUpgradeBoostMultiplier());
		} else {
			upgradeCost = Singleton<cTractor>.Instance.GetUpgradeCost (coins, level, Singleton<cGameplay>.Instance.GetTractorUpgradeBoostMultiplier(), out _upgradeNextLevel);
		}

		upgradeReferences.upgradeCost.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost, true);

		if(_upgradeNextLevel == -1) {
			_upgradeNextLevel = 1;
		}

		if(upgradeCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
			upgradeReferences.upgradeCost.color = kGame.kTextRedColor;
			upgradeReferences.UpdateUpgradeButtonState(false);
		} else {
			upgradeReferences.upgradeCost.color = Color.white;
			upgradeReferences.UpdateUpgradeButtonState(true);
		}

		// Clamps the step so the fill bar and next-tractor lookup never pass the maximum. For
		// example, with a maximum of 100, level 98 and 10 levels selected, the step becomes 2.
		// This happens after the cost and affordability are shown.
		if(level + _upgradeNextLevel > kGame.kMaxTractorLevel) {
			_upgradeNextLevel = kGame.kMaxTractorLevel - level;
		}

		upgradeReferences.upgradeFillBarImg.fillAmount = GetFillAmount(tractor.NextBoostLevel, tractor.LastBoostLevel, level);
		upgradeReferences.upgradeNextLevelFillBarImg.fillAmount = GetFillAmount(tractor.NextBoostLevel, tractor.LastBoostLevel, level + _upgradeNextLevel);

		mTractor nextTractor = Singleton<cTractor>.Instance.GetTractorObject(level + _upgradeNextLevel);

		// Total transportation depends on how many farm patch views exist, so it changes as farms
		// are added.
		double totalTransportation = Singleton<cTractor>.Instance.GetTotalTransportation(level, Singleton<cGameplay>.Instance.FarmPatchViews.Count);
		string totalTransportationStr = Singleton<cUtils>.Instance.GetUICurrency(totalTransportation) + "/s";
		double totalTransportationUpgrade = totalTransportation;
        totalTransportationUpgrade = Singleton<cTractor>.Instance.GetTotalTransportation(level + _upgradeNextLevel, Singleton<cGameplay>.Instance.FarmPatchViews.Count);
        totalTransportationUpgrade -= totalTransportation;
        string totalTransportationUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(totalTransportationUpgrade);
		UpdatePropertyField(0, "Total Collection", totalTransportationStr, totalTransportationUpgradeStr, kUtils.kTractorTotalTransportationSpriteName, ManagerType.Tractor);

		string loadStr = Singleton<cUtils>.Instance.GetUICurrency(tractor.Load);        
		double _loadUpgrade = nextTractor.Load - tractor.Load;
		string loadUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_loadUpgrade);
		UpdatePropertyField(1, "Load", loadStr, loadUpgradeStr, kUtils.kTractorLoadSpriteName, ManagerType.Tractor);

		string movementStr = Singleton<cUtils>.Instance.GetUICurrency(tractor.MovementSpeed);
		double _movementSpeedUpgrade = nextTractor.MovementSpeed - tractor.MovementSpeed;
		string movementSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_movementSpeedUpgrade);
		UpdatePropertyField(2, "Movement Speed", movementStr, movementSpeedUpgradeStr, kUtils.kTractorSpeedSpriteName, ManagerType.Tractor, true);

		string loadingSpeedStr = Singleton<cUtils>.Instance.GetUICurrency(tractor.LoadingSpeed); 
		double _loadingSpeedUpgrade = nextTractor.LoadingSpeed - tractor.LoadingSpeed;
		string loadingSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_loadingSpeedUpgrade);
		UpdatePropertyField(3, "Loading Speed", loadingSpeedStr, loadingSpeedUpgradeStr, kUtils.kTractorLoadingSpeedSpriteName, ManagerType.Tractor);
				
		// Shows only four stats, so slot 4 is hidden; it could still be visible from an earlier
		// farmer or minivan view.
		upgradeReferences.upgradeProperties[4].gameObject.SetActive(false);
		
		if(level >= kGame.kMaxTractorLevel) {
			upgradeReferences.upgradeBtn.gameObject.SetActive(false);
			upgradeReferences.nextBoostLevelTxt.gameObject.SetActive(false);
			upgradeReferences.upgradeArrowImg.gameObject.SetActive(false);
			upgradeReferences.upgradeFillBarImg.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Overload that always shows the coin icon.
	/// </summary>
	void UpdatePropertyField(int propertyIndex, string heading, string valuePerSecond, string valueUpgrade, string spriteName, ManagerType managerType)
	{
		UpdatePropertyField(propertyIndex, heading, valuePerSecond, valueUpgrade, spriteName, managerType, false);
	}

	/// <summary>
	/// propertyIndex must be within upgradeProperties; the farmer and minivan views use slots 0 to
	/// 4.
	/// </summary>
	void UpdatePropertyField(int propertyIndex, string heading, string valuePerSecond, string valueUpgrade, string spriteName, ManagerType managerType, bool hideCoin)
	{
		upgradeReferences.upgradeProperties[propertyIndex].gameObject.SetActive(true);
		upgradeReferences.upgradeProperties[propertyIndex].headingTxt.text = heading;        
		upgradeReferences.upgradeProperties[propertyIndex].valuePerSecondTxt.text = valuePerSecond;
		upgradeReferences.upgradeProperties[propertyIndex].upgradeValueTxt.text = valueUpgrade;
 		upgradeReferences.upgradeProperties[propertyIndex].symbolImg.sprite = Singleton<cUtils>.Instance.GetSpriteType(managerType, spriteName);
		upgradeReferences.upgradeProperties[propertyIndex].symbolImg.SetNativeSize(); 

		if(hideCoin == true) {
			upgradeReferences.upgradeProperties[propertyIndex].coinImg.gameObject.SetActive(false);
		} else {
			upgradeReferences.upgradeProperties[propertyIndex].coinImg.gameObject.SetActive(true);
		}

		// Hides the increment text when the formatted delta is exactly "+0", so stats that do not
		// change at the next level show no gain.
		bool shouldShow = !string.Equals(valueUpgrade, "+0");
		upgradeReferences.upgradeProperties[propertyIndex].upgradeValueTxt.gameObject.SetActive(shouldShow);
	}

	void UpdateMinivanView(bool shouldAnimate = false) {
		int level = Singleton<cPlayer>.Instance.GetMiniVanLevel();
		mMiniVan minivan = Singleton<cMiniVan>.Instance.GetMiniVanObject(level);
		upgradeReferences.headerTxt.text = "Shipping Level " + level;

		upgradeReferences.nextBoostLevelTxt.text = string.Format("Next boost at level {0}.", minivan.NextBoostLevel);
		upgradeReferences.rewardTxt.text = "+15";
		upgradeReferences.minivanUpgradeObject.SetActive(true);
		upgradeReferences.SetSelectedImagePosition(currentSelectedUpgrade);

		double upgradeCost = 0;
		// Reset to 0 first; both branches below overwrite it anyway.
		_upgradeNextLevel = 0;
		double coins = Singleton<cPlayer>.Instance.GetTotalCoins();

		if(currentSelectedUpgrade != SelectedUpgrade.MAX) {
			_upgradeNextLevel = (int)currentSelectedUpgrade;
			upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(level, _upgradeNextLevel, Singleton<cGameplay>.Instance.GetMinivanUpgradeBoostMultiplier());
		} else {
			upgradeCost = Singleton<cMiniVan>.Instance.GetUpgradeCost(coins, level, Singleton<cGameplay>.Instance.GetMinivanUpgradeBoostMultiplier(), out _upgradeNextLevel);
		}
		upgradeReferences.upgradeCost.text = Singleton<cUtils>.Instance.GetUICurrency(upgradeCost, true);
		if(_upgradeNextLevel == -1) {
			_upgradeNextLevel = 1;
		}
		if(upgradeCost > Singleton<cPlayer>.Instance.GetTotalCoins()) {
			upgradeReferences.upgradeCost.color = kGame.kTextRedColor;
			upgradeReferences.UpdateUpgradeButtonState(false);
		} else {
			upgradeReferences.upgradeCost.color = Color.white;
			upgradeReferences.UpdateUpgradeButtonState(true);
		}
		// Same clamp as the tractor view, against the minivan maximum.
		if(level + _upgradeNextLevel > kGame.kMaxMiniVanLevel) {
			_upgradeNextLevel = kGame.kMaxMiniVanLevel - level;
		}
		upgradeReferences.upgradeFillBarImg.fillAmount = GetFillAmount(minivan.NextBoostLevel, minivan.LastBoostLevel, level);
		upgradeReferences.upgradeNextLevelFillBarImg.fillAmount = GetFillAmount(minivan.NextBoostLevel, minivan.LastBoostLevel, level + _upgradeNextLevel);
		mMiniVan nextMinivan = Singleton<cMiniVan>.Instance.GetMiniVanObject(level + _upgradeNextLevel);

		double totalTransportation = Singleton<cMiniVan>.Instance.GetTotalTransportation(level);
        string totalTransportationStr = Singleton<cUtils>.Instance.GetUICurrency(totalTransportation) + "/s";
		double totalTransportationUpgrade = totalTransportation;
		totalTransportationUpgrade = Singleton<cMiniVan>.Instance.GetTotalTransportation(level + _upgradeNextLevel);
        totalTransportationUpgrade -= totalTransportation;
		string totalTransportationUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(totalTransportationUpgrade);
		UpdatePropertyField(0, "Shipping Rate", totalTransportationStr, totalTransportationUpgradeStr, kUtils.kMinivanTotalTransportationSpriteName, ManagerType.MiniVan);

        string transportersCountStr = "" + minivan.TransportersCount;
        int _transportersCountUpgrade = nextMinivan.TransportersCount - minivan.TransportersCount;
		string transportersCountUpgradeStr = "+" + _transportersCountUpgrade;
		UpdatePropertyField(1, "Workers", transportersCountStr, transportersCountUpgradeStr, kUtils.kMinivanTransporterCount, ManagerType.MiniVan, true);

		string loadPerTransportStr = Singleton<cUtils>.Instance.GetUICurrency(minivan.LoadPerTransporter);       
		double _loadsPerTransportUpgrade = nextMinivan.LoadPerTransporter - minivan.LoadPerTransporter;
		string loadsPerTransportUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_loadsPerTransportUpgrade);
		UpdatePropertyField(2, "Load per Worker", loadPerTransportStr, loadsPerTransportUpgradeStr, kUtils.kMinivanLoadPerTransportSpriteName, ManagerType.MiniVan);

		string loadingSpeedStr = Singleton<cUtils>.Instance.GetUICurrency(minivan.LoadingSpeed);
		double _loadingSpeedUpgrade = nextMinivan.LoadingSpeed - minivan.LoadingSpeed;
		string loadingSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_loadingSpeedUpgrade);
		UpdatePropertyField(3, "Loading Speed", loadingSpeedStr, loadingSpeedUpgradeStr, kUtils.kMinivanLoadingSpeedSpriteName, ManagerType.MiniVan);

		string walkingSpeedStr = Singleton<cUtils>.Instance.GetUICurrency(minivan.WalkingSpeed); 
		double _walkingSpeedUpgrade = nextMinivan.WalkingSpeed - minivan.WalkingSpeed;
		string walkingSpeedUpgradeStr = "+" + Singleton<cUtils>.Instance.GetUICurrency(_walkingSpeedUpgrade);
		// Slot 4 reuses the farmer walking-speed sprite key and looks it up under
		// ManagerType.Farmer, not MiniVan.
		UpdatePropertyField(4, "Walking Speed", walkingSpeedStr, walkingSpeedUpgradeStr, kUtils.kFarmerWalkingSpeedSpriteName, ManagerType.Farmer, true);

		if(level >= kGame.kMaxMiniVanLevel) {
			upgradeReferences.upgradeBtn.gameObject.SetActive(false);
			upgradeReferences.nextBoostLevelTxt.gameObject.SetActive(false);
			upgradeReferences.upgradeArrowImg.gameObject.SetActive(false);
			upgradeReferences.upgradeFillBarImg.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns how far currentLevel sits between the last and next boost levels as a fraction. For
	/// example, (25, 10, 13) gives 3/15 = 0.2. The float cast avoids integer division. If the two
	/// boost levels are equal, the divisor is 0 and the result is Infinity or NaN rather than an
	/// exception.
	/// </summary>
	public float GetFillAmount(int nextAmount, int lastAmount, int currentLevel) {
		int totalLevelSlotSize = nextAmount - lastAmount;
		int levelFromLastSlot = currentLevel - (lastAmount);

		return (float)levelFromLastSlot / totalLevelSlotSize;
	}

	/// <summary>
	/// Spends the _upgradeNextLevel stored by the last view update. Each handler returns whether
	/// the upgrade went through.
	/// </summary>
	public void UpgradeBtnClicked() {
		bool upgraded = false;
		if(currentSelectedType == ManagerType.Farmer) {
            upgraded = _farmPatchView.UpgradeButtonClicked(_upgradeNextLevel);
		} else if(currentSelectedType == ManagerType.Tractor) {
			upgraded = Singleton<cGameplay>.Instance.UpgradeTractorLevel(_upgradeNextLevel);
		}else if(currentSelectedType == ManagerType.MiniVan) {
			upgraded = Singleton<cGameplay>.Instance.UpgradeMiniVanLevel(_upgradeNextLevel);
		}
		// The view is rebuilt whether or not the upgrade succeeded, so the cost, affordability and
		// stats match the new level and coin total.
		ResetView();

        // The arrow is removed on any click; the step-7 events are sent only if an arrow existed.
        RemoveUpgradeTutorialArrow();

		// Feedback animations play only for a successful purchase.
		if(upgraded) {
			Singleton<cAnimation>.Instance.PlayPunchAnimation(upgradeReferences.upgradeArrowImg.transform, 0.3f);
			Singleton<cParticles>.Instance.PlayCoinsSpendingAnimation(upgradeReferences.upgradeBtn.transform.position);
			AnimatePropertyUpgrades();
		}
    }

    /// <summary>
    /// Calls the same view update as PopulateUpgrade, but uses the stored type and farm patch
    /// instead of parameters.
    /// </summary>
    public void ResetView() {
        if(currentSelectedType == ManagerType.Farmer) {
            UpdateFarmerView(_farmPatchView.playerFarmModel, true);
        } else if(currentSelectedType == ManagerType.Tractor) {
            UpdateTractorView(true);
        } else if(currentSelectedType == ManagerType.MiniVan) {
			UpdateMinivanView(true);
		}
    }

	public void AnimatePropertyUpgrades() {
		// Animates every slot, including ones hidden for the current manager.
		foreach(rUpgradeProperty _property in upgradeReferences.upgradeProperties) {
			Singleton<cAnimation>.Instance.PlayPunchAnimation(_property.upgradeValueTxt.transform, 0.3f);
			Singleton<cAnimation>.Instance.PlayPunchAnimation(_property.valuePerSecondTxt.transform, 0.3f);
		}
	}

    public void AddUpgradeTutorialArrow() {
		if(upgradeTutorialArrow == null) {
			// Loaded from Resources and parented to the upgrade button, so it moves with the
			// button and is destroyed with it.
			upgradeTutorialArrow = GameObject.Instantiate(Resources.Load("TutorialArrow", typeof(GameObject))
		        as GameObject, Vector3.zero, Quaternion.identity, upgradeReferences.upgradeBtn.transform);

				RectTransform _rectTransform = upgradeTutorialArrow.GetComponent<RectTransform>();
				_rectTransform.localPosition = Vector3.zero;
				// Sets localPosition to zero first, then places the arrow 60 units above the
				// anchor.
				_rectTransform.anchoredPosition = Vector2.up * 60f;
				Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(_rectTransform);
		}
	}

	public void RemoveUpgradeTutorialArrow() {
		if(upgradeTutorialArrow != null) {
			// The field is cleared after Destroy, so the null checks in the add and remove methods
			// stay accurate.
			GameObject.Destroy(upgradeTutorialArrow);
			upgradeTutorialArrow = null;
			SendTutorialStep7Event();
		}
	}

	/// <summary>
	/// Reports the same step to two analytics services and sends the tutorial-complete event
	/// through the cAdjust singleton.
	/// </summary>
	void SendTutorialStep7Event() {
		Singleton<cAnalytics>.Instance.SendEvent("TutorialStep-" + 7);
		Singleton<cGameAnalytics>.Instance.SendDesignEvent("TutorialStep-" + 7);
		Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.TutorialComplete);
	}

	void ShowLastTutorialStep() {
    	// Runs only for the farmer dialog and only while the tutorial is not yet complete.
    	if(currentSelectedType == ManagerType.Farmer) {
			if(!Singleton<cMasterPrefs>.Instance.IsTutorialComplete) {
				int level = _farmPatchView.playerFarmModel.Level;
				int farmNumber = _farmPatchView.playerFarmModel.FarmNumber;

				// Level above 1 on farm 1 means the first upgrade has been bought. The final
				// tutorial message is shown and the tutorial is marked complete, so this happens
				// only once.
				if(farmNumber == 1 && level > 1) {
					 Singleton<cHUD>.Instance.ShowTutorialStep((int)kTutorialStep.PurchaseApprovalMessage, true);
					Singleton<cMasterPrefs>.Instance.IsTutorialComplete = true;
					Singleton<cAnalytics>.Instance.ResetBridgeUnlockDeltaTime();
				}
			}
		}
	}
}
