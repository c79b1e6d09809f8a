/*
 * Drives the in-game HUD view. Open inflates the "Hud" view and a separate reward-animation view
 * through cViewStack, caches the rHUD reference component, and creates the missions bar once the
 * tutorial is complete. Most later methods dereference that cached component, so Open must run
 * first. Currency updates animate the on-screen numbers from the last cached totals. The
 * starter-pack and spin-wheel countdowns subscribe to cUtils.OnEverySecond. The remaining methods
 * toggle panels, place tutorial arrows, and tween the ad-reward and 2X boost buttons with DOTween,
 * and the 2X button's ray rotation runs in one shared sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using ProductManagementSDK;

/// <summary>
/// Controls the HUD with functions to update currencies and help on Gameplay transitions.
/// </summary>
public class vHUD 
{
	private GameObject topCurrencyPanel;
	/// <summary>
	/// Set by Open. Most methods read it without a null check, so calling them before Open throws.
	/// </summary>
	private rHUD hudReferences;
	private vHUDRewardAnimation rewardAnimation;
	/// <summary>
	/// Stays null until OpenHudMission runs. AdjustForIPhoneX and the Show/Hide/Update mission
	/// wrappers check for null before using it.
	/// </summary>
	private vHUDMissions hudMission;
	/// <summary>
	/// Built when the object is constructed. Show2XBoostAdRewardButton appends the ray-edge
	/// rotation to it, and ShowSunRays speeds it up through timeScale.
	/// </summary>
	Sequence sequence = DOTween.Sequence();
	/// <summary>
	/// Last cash total shown. It is the start value of the next count animation and starts at 0, so
	/// the first update counts up from zero.
	/// </summary>
	private double totalCash;
	/// <summary>
	/// Same role as totalCash, for the super-cash text.
	/// </summary>
	private double totalSuperCash { get; set; }
	/// <summary>
	/// Filled on the first tick of SetRemainingTimeForStarterPack.
	/// </summary>
	private mStarterPack _starterPack;
	/// <summary>
	/// Arrow objects are created by ShowHUDTutorialArrow, one per HudUnlockButtonType. A non-null
	/// field stops a second arrow being created for that type.
	/// </summary>
	private GameObject marketTutorialArrow;
	private GameObject inventoryTutorialArrow;
	private GameObject mapTutorialArrow;
	private GameObject adsBoostTutorialArrow;
	private GameObject farmOverviewTutorialArrow;

	public void Open()
	{
		// The HUD goes on Layer.Medium, while the reward animation goes on Layer.Top so it draws
		// above the HUD.
		topCurrencyPanel = Singleton<cViewStack>.Instance.CreateView("Hud", GameState.HUD, null, ViewScreenType.FullScreenMenu, Layer.Medium);
		cUtils.ResetRectTranformOffset(topCurrencyPanel);
		hudReferences = topCurrencyPanel.GetComponent<rHUD>();

		// Must run after hudReferences is assigned, because AnimateReward relies on
		// rewardAnimation being set.
		OpenRewardAnimation();

		// Before the tutorial ends no missions bar exists; ShowMissionHudBarAnimation creates it
		// later.
		if(Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
			OpenHudMission();
	}

	public void AdjustForIPhoneX()
	{
		// Anchors are normalised. The top panel now starts at 91% of the screen height, and the
		// bottom panel ends at 12%.
		hudReferences.topPanel.GetComponent<RectTransform>().anchorMin = new Vector2(0.0f, 0.91f);
		hudReferences.bottomPanel.GetComponent<RectTransform>().anchorMax = new Vector2(1.0f, 0.12f);

		if(hudMission != null)
		{
			Vector2 missionHeight = hudMission.viewRefs.uiContainer.GetComponent<RectTransform>().offsetMax;
			// Keeps the container's x offset and puts its top edge 38 units below its upper
			// anchor.
			missionHeight.y = -38;
			hudMission.viewRefs.uiContainer.GetComponent<RectTransform>().offsetMax = missionHeight;

			hudReferences.topRightPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(-30.0f, -140.0f, 0.0f);
		}
	}

	private void OpenRewardAnimation()
	{
		GameObject inflatedRewardAnimation = Singleton<cViewStack>.Instance.CreateView("RewardAnimation", GameState.HUD, null, ViewScreenType.FullScreenMenu, Layer.Top);
		cUtils.ResetRectTranformOffset(inflatedRewardAnimation.transform);
		rewardAnimation = inflatedRewardAnimation.GetComponent<vHUDRewardAnimation>();
		rewardAnimation.Open();
	}

	public void Close()
	{
	}

	#region starter pack check
	/// <summary>
	/// Reads the saved start time, where -1 means never shown, and the first starter pack's Time,
	/// which is added to that start and compared with GetSystemTimeNow. For example, a start of
	/// 1000 and a Time of 3600 keep the offer live while now is below 4600.
	/// </summary>
	public void CheckStarterPack()
	{
		bool starterPackCompleted = Singleton<cMasterPrefs>.Instance.LoadStarterPackCompleted();
		int startTime = Singleton<cMasterPrefs>.Instance.LoadStarterPackStartTime(-1);

		mStarterPack starterPack = Singleton<cEconomyReader>.Instance.StarterPacksList[0];

		if (Singleton<cMasterPrefs>.Instance.IsTutorialComplete && !starterPackCompleted)
		{
			// First time it is showing, set its start time
			if (startTime < 0 )    
			{
				// Stamps the start of the offer window on its first display, so later calls take
				// the else branch.
				Singleton<cMasterPrefs>.Instance.SaveStarterPackStartTime(Singleton<cUtils>.Instance.GetSystemTimeNow());
				// The activeSelf check stops the availability event being sent again when the
				// button is already visible.
				if(!hudReferences.starterPackObject.activeSelf)
				{
					hudReferences.starterPackObject.SetActive(true);
					PMSServerController.SharedInstance().SendEvent(PMSEventName.hudLimitedOfferAvailable);
				}
				
				cUtils.OnEverySecond += SetRemainingTimeForStarterPack;
			}
			else
			{
				// Still inside the offer window, because start time plus pack length is later than
				// now.
				if (startTime + starterPack.Time > Singleton<cUtils>.Instance.GetSystemTimeNow())
				{
					if(!hudReferences.starterPackObject.activeSelf)
					{
						hudReferences.starterPackObject.SetActive(true);
						PMSServerController.SharedInstance().SendEvent(PMSEventName.hudLimitedOfferAvailable);
					}
					
					cUtils.OnEverySecond += SetRemainingTimeForStarterPack;
				}
			}
		}
		else
		{
			// Reached when the tutorial is unfinished or the pack is already completed. The
			// completion flag is saved only when the tutorial is done.
			if (Singleton<cMasterPrefs>.Instance.IsTutorialComplete)
			{
				Singleton<cMasterPrefs>.Instance.SaveStarterPackCompleted(true);
			}

			hudReferences.starterPackObject.SetActive(false);
			// Removing a handler that was never added leaves the delegate unchanged.
			cUtils.OnEverySecond -= SetRemainingTimeForStarterPack;
		}
	}

	/// <summary>
	/// Runs every second. The remaining time is start + Time − now; for example, 1000 + 3600 − 4000
	/// gives 600, which is formatted with GetShortUITimeFormat.
	/// </summary>
	public void SetRemainingTimeForStarterPack()
	{
		if (_starterPack == null)
		{
			_starterPack = Singleton<cEconomyReader>.Instance.StarterPacksList[0];
		}

		int remainingTime = Singleton<cMasterPrefs>.Instance.LoadStarterPackStartTime(-1) + _starterPack.Time - Singleton<cUtils>.Instance.GetSystemTimeNow();
		hudReferences.starterPackRemainingTime.text = Singleton<cUtils>.Instance.GetShortUITimeFormat(remainingTime);

		if (remainingTime <= 0)
		{
			// At zero or below, hands back to CheckStarterPack to reassess the button.
			CheckStarterPack();
		}
	}

	#endregion

	public void RemoveClouds()
	{
		// After this, Unity's null check reports the destroyed object as null, so ShowClouds does
		// nothing.
		GameObject.Destroy(hudReferences.cloudsGameObject);
	}

	public void ShowClouds()
	{
		if(hudReferences.cloudsGameObject != null)
			hudReferences.cloudsGameObject.SetActive(true);
	}

	public void AnimateReward(double rewardQuantity, RewardType rewardType)
	{
		Transform objectToAnimateTransform = null;

		// Super cash flies to superCashPanel; cash and any other reward type fly to the coin
		// image.
		switch(rewardType)
		{
		case RewardType.Cash:
			objectToAnimateTransform = hudReferences.coinImg.transform;
			break;
		case RewardType.SuperCash:
			objectToAnimateTransform = hudReferences.superCashPanel.transform;
			break;
		default:
			objectToAnimateTransform = hudReferences.coinImg.transform;
			break;
		}

		rewardAnimation.AnimateReward(rewardQuantity, rewardType, objectToAnimateTransform);
	}

	public void UpdateTopCurrencies(double _idleCash, double _totalCash, double _totalSuperCash)
	{
		UpdateTotalCash(_totalCash);
		UpdateIdleCash(_idleCash);
	    UpdateSuperCash(_totalSuperCash);
	}

	public void UpdateTotalCash(double _totalCash)
	{
		// Animates from the cached previous total to the new value, then caches the new value for
		// the next call.
		Singleton<cAnimation>.Instance.PlayNumberTextAnimation(hudReferences.cashText, totalCash, _totalCash);
		totalCash = _totalCash;
	}

	public void UpdateIdleCash(double _idleCash)
	{
		// Shown as a rate, with "/s" appended to the formatted amount.
		hudReferences.idleCashText.text = Singleton<cUtils>.Instance.GetUICurrency(_idleCash) + "/s";
	}

	public void UpdateSuperCash(double _totalSuperCash)
	{
		Singleton<cAnimation>.Instance.PlayNumberTextAnimation(hudReferences.superCashText, totalSuperCash, _totalSuperCash);
		totalSuperCash = _totalSuperCash;

		// Only ever shows the panel; a zero total never hides it here.
		if (_totalSuperCash > 0)
		{
			hudReferences.superCashPanel.gameObject.SetActive(true);
		}
	}

	public void ManageTopPanel(bool isActive)
	{
		hudReferences.topPanel.SetActive(isActive);
	}

	public void ManageBottomPanel(bool isActive)
	{
		hudReferences.bottomPanel.SetActive(isActive);
	}

	public void ManageTopRightPanel(bool isActive)
	{
		hudReferences.topRightPanel.SetActive(isActive);
	}

	public void ShowTopHudElements(bool showSuperCash,bool showCash = true)
	{
		// Until Market is unlocked, the panel is shown only if the player owns super cash,
		// ignoring showSuperCash. After unlocking it follows showSuperCash.
		if (!(Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market)))
		{
			hudReferences.superCashPanel.gameObject.SetActive(Singleton<cPlayer>.Instance.SuperCash > 0);
		}else
		{
			hudReferences.superCashPanel.gameObject.SetActive(showSuperCash);
		}

		// The add button follows showSuperCash in both cases.
		hudReferences.addSuperCashBtn.gameObject.SetActive(showSuperCash);

		hudReferences.cashPanel.gameObject.SetActive(showCash);
	}

	public void ShowIdleCash(bool showIdleCash)
	{
		// The income-rate event fires only when hiding turns to showing. activeInHierarchy is also
		// false while a parent is inactive.
		if(!hudReferences.idleCashPanel.gameObject.activeInHierarchy)
		{
			if(showIdleCash)
				PMSServerController.SharedInstance().SendEvent(PMSEventName.hudIncomeRateAvailable);
		}

		hudReferences.idleCashPanel.gameObject.SetActive(showIdleCash);
	}

	public void ShowBottomHudElements(bool showSuperCashStoreBtn, bool showCashStoreBtn, bool showBoostBtn, bool showWorldMapBtn)
	{
		hudReferences.superCashStoreBtn.gameObject.SetActive(showSuperCashStoreBtn);
		hudReferences.cashStoreBtn.gameObject.SetActive(showCashStoreBtn);
		hudReferences.boostBtn.gameObject.SetActive(showBoostBtn);
		hudReferences.worldMapBtn.gameObject.SetActive(showWorldMapBtn);

		// The managers button is enabled through the cHUD singleton whenever the map button is
		// shown.
		if (showWorldMapBtn)
			Singleton<cHUD>.Instance.EnableManagersInfoButton();
		
		// The panel is hidden only when all four flags are false; managersBtn is not considered.
		if(!showSuperCashStoreBtn && !showCashStoreBtn && !showBoostBtn && !showWorldMapBtn)
		{
			hudReferences.bottomPanel.SetActive(false);
		}
		else
		{
			hudReferences.bottomPanel.SetActive(true);
		}

		UpdateBoostButtonPosition();
	}

	public void EnableManagersInfoButton()
	{
		hudReferences.managersBtn.gameObject.SetActive(true);
		hudReferences.bottomPanel.SetActive(true);
		UpdateBoostButtonPosition();
	}

	/// <summary>
	/// Puts managersBtn in the map button's slot, or one button width to the left if the map is not
	/// active in the hierarchy. For example, a map at x 200 with width 120 puts managers at x 80.
	/// </summary>
	private void UpdateBoostButtonPosition()
	{
		Vector2 targetPosition;
		RectTransform worldMapRectTranform = hudReferences.worldMapBtn.GetComponent<RectTransform>();

		// This is also false while bottomPanel is inactive, which selects the shifted slot.
		if(!hudReferences.worldMapBtn.gameObject.activeInHierarchy)
		{
			targetPosition = worldMapRectTranform.anchoredPosition - Vector2.right * worldMapRectTranform.rect.width;
		}
		else
		{
			targetPosition = worldMapRectTranform.anchoredPosition;
		}

		hudReferences.managersBtn.GetComponent<RectTransform>().anchoredPosition = targetPosition;
	}

	public void ShowScrollButtons(bool upActive, bool downActive)
	{
		hudReferences.gameplayScrollUpButton.gameObject.SetActive(upActive);
		hudReferences.gameplayScrollDownButton.gameObject.SetActive(downActive);
	}

	public void ManageScrollButtons(bool active)
	{
		hudReferences.gameplayScrollButtonsContainer.gameObject.SetActive(active);
	}

	public void ManageBoostObjects(bool isActive)
	{
		hudReferences.coinBoostObject.SetActive(isActive);
		hudReferences.idleCashBoostObject.SetActive(isActive);
	}

	public void UpdateBoostTime(int time)
	{
		hudReferences.coinBoostTimerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(time);
		hudReferences.idleCashBoostTimerText.text = Singleton<cUtils>.Instance.GetUITimeFormat(time);
	}

	public void UpdateBoostFactor(int factor)
	{
		hudReferences.coinBoostFactorText.text = "x" + factor;
		hudReferences.idleCashBoostFactorText.text = "x" + factor;
	}

	public void ShowHUDTutorialArrow(HudUnlockButtonType type)
	{
		switch(type)
		{

		// Each branch adds an arrow only if none exists for that type. AdsBoost uses offset 70
		// instead of the default 30.
		case HudUnlockButtonType.FarmOverview:
			{
				if(farmOverviewTutorialArrow == null)
					farmOverviewTutorialArrow = AddTutorialArrow(hudReferences.managersBtn.transform);
			}
			break;
		case HudUnlockButtonType.Market:
			{
				if(marketTutorialArrow == null)
					marketTutorialArrow = AddTutorialArrow(hudReferences.superCashStoreBtn.transform);
			}
			break;
		case HudUnlockButtonType.Inventory:
			{
				if(inventoryTutorialArrow == null)
					inventoryTutorialArrow = AddTutorialArrow(hudReferences.cashStoreBtn.transform);
			}
			break;
		case HudUnlockButtonType.AdsBoost:
			{
				if(adsBoostTutorialArrow == null)
					adsBoostTutorialArrow = AddTutorialArrow(hudReferences.boostBtn.transform, 70.0f);
			}
			break;
		case HudUnlockButtonType.Map:
			{
				if(mapTutorialArrow == null)
					mapTutorialArrow = AddTutorialArrow(hudReferences.worldMapBtn.transform);
			}
			break;
		}


	}

	public void RemoveHUDTutorialArrow(HudUnlockButtonType type)
	{
		GameObject go = null;
		switch(type)
		{
		case HudUnlockButtonType.FarmOverview:
			go = farmOverviewTutorialArrow;
			break;
		case HudUnlockButtonType.Market:
			go = marketTutorialArrow;
			break;
		case HudUnlockButtonType.Inventory:
			go = inventoryTutorialArrow;
			break;
		case HudUnlockButtonType.AdsBoost:
			go = adsBoostTutorialArrow;
			break;
		case HudUnlockButtonType.Map:
			go = mapTutorialArrow;
			break;
		}

		// The field keeps the destroyed reference, but Unity's null check then treats it as null,
		// so ShowHUDTutorialArrow can create the arrow again.
		if(go != null)
			GameObject.Destroy(go);


	}

	private GameObject AddTutorialArrow(Transform target, float yPosition = 30)
	{
		return cUtils.AddTutorialArrow(target, yPosition);
	}

	public void OpenHudMission()
	{
		// Replaces any earlier instance held in hudMission.
		hudMission = new vHUDMissions();
		hudMission.Open();
	}

	public void ShowHudMission()
	{
		if (hudMission != null) {
			hudMission.ShowHudMission ();
		}
	}

	public void HideHudMission()
	{
		if (hudMission != null) {
			hudMission.HideHudMission ();
		}
	}

	public void UpdateHudMission()
	{
		if (hudMission != null) {
			hudMission.UpdateHudMission ();
		}
	}

	public void ShowMissionHudBarAnimation()
	{
		// Creates a fresh bar first, so this works even when Open skipped the bar because the
		// tutorial was incomplete.
		OpenHudMission ();
		hudMission.ShowMissionHudBarAnimation ();
		hudMission.UpdateHudMission ();
	}

	#region Ad reward button
	public void ShowAdRewardButton(int showAdDuration)
	{
		// Skipped while the button is visible, so repeated calls don't restart its tweens.
		if(!hudReferences.boostManagersBtn.gameObject.activeSelf)
		{
			ICurrencyReward currentReward = Singleton<cRewardAd>.Instance.GetCurrentReward();
			RectTransform boostManagersRectTranform = hudReferences.boostManagersBtn.GetComponent<RectTransform>();
			// The label shows the current reward read as TimeBasedCash.
			hudReferences.boostManagersText.text = "Ads Get\n" + Singleton<cUtils>.Instance.GetUICurrency((currentReward as TimeBasedCash).FinalCashReward, true);
			hudReferences.boostProgressBar.fillAmount = 1.0f;
			// The bar drains linearly from full to empty over showAdDuration seconds.
			hudReferences.boostProgressBar.DOFillAmount(0f, showAdDuration).SetEase(Ease.Linear);
			var initPos = boostManagersRectTranform.rect.width;
			float y = -115.0f;
			// On notch devices the button sits at y -157 instead of -115.
			if(Singleton<cUtils>.Instance.IsNotchDevice())
				y = -112.0f - 45.0f;
			
			// Starts one button width left of x 0, then slides in over 0.35 s.
			boostManagersRectTranform.anchoredPosition = new Vector2(-initPos, y);
			boostManagersRectTranform.gameObject.SetActive(true);
			boostManagersRectTranform.DOAnchorPosX(0.0f, 0.35f).SetEase(Ease.OutQuart);
		}
	}

	public void HideAdRewardButton()
	{
		RectTransform boostManagersRectTranform = hudReferences.boostManagersBtn.GetComponent<RectTransform>();
		var pos = boostManagersRectTranform.rect.width;
		// Slides one width to the left and deactivates only when the tween completes.
		boostManagersRectTranform.DOAnchorPosX(-pos, 0.35f).SetEase(Ease.OutQuart).OnComplete(()=>
		{
			hudReferences.boostManagersBtn.gameObject.SetActive(false);
		});
	}
	#endregion

	#region 2X boost ad reward button
	public void Show2XBoostAdRewardButton()
	{
		// Skipped while the button is visible.
		if(!hudReferences.boost2XAdBtn.gameObject.activeSelf)
		{
			// Resets the pulse left over from a previous claim.
			HideSunRays();

			hudReferences.boost2XAdBtn.GetComponent<Button>().interactable = true;
			RectTransform boost2XAdBtnRectTranform = hudReferences.boost2XAdBtn.GetComponent<RectTransform>();
			float y = -65.0f;
			if(Singleton<cUtils>.Instance.IsNotchDevice())
				y -= 45.0f;
			// Drops from y 150 to -65 over 5 s, or to -110 on notch devices.
			boost2XAdBtnRectTranform.anchoredPosition = new Vector2(boost2XAdBtnRectTranform.anchoredPosition.x, 150.0f);
			boost2XAdBtnRectTranform.gameObject.SetActive(true);
			boost2XAdBtnRectTranform.DOAnchorPosY(y, 5.0f);


			RectTransform sunRect = hudReferences.sun.GetComponent<RectTransform>();
			// Killing earlier sun tweens keeps the endless bobbing loops from stacking.
			sunRect.DOKill();
			sunRect.anchoredPosition = new Vector2(sunRect.anchoredPosition.x, 110.0f);
			// The sun bobs between y 110 and 130 forever.
			sunRect.DOAnchorPosY(130.0f, 0.7f).SetLoops(-1, LoopType.Yoyo);

			hudReferences.sunRaysEdge.transform.DOKill();
			hudReferences.sunRaysEdge.transform.localRotation = Quaternion.Euler(0, 0, 0);
			// The edge turns a full circle every 20 s at normal sequence speed.
			sequence.Append(hudReferences.sunRaysEdge.transform.DOLocalRotate(new Vector3(0, 0, 360),20.0f,RotateMode.FastBeyond360).SetLoops(-1));
			sequence.timeScale = 1.0f;
		}
	}

	public void Hide2XBoostAdRewardButton()
	{
		// Made non-interactive at once, so no clicks land during the 3 s rise back to y 150.
		hudReferences.boost2XAdBtn.GetComponent<Button>().interactable = false;
		RectTransform boost2XAdBtnRectTranform = hudReferences.boost2XAdBtn.GetComponent<RectTransform>();
		boost2XAdBtnRectTranform.DOAnchorPosY(150, 3.0f).OnComplete(()=>
		{
			HideSunRays();
			hudReferences.boost2XAdBtn.gameObject.SetActive(false);
		});

	}

	public void ShowSunRays()
	{
		// Disables the button, resets the circle to scale 0.2, and snaps its alpha to 0.4 with a
		// near-instant fade.
		hudReferences.boost2XAdBtn.GetComponent<Button>().interactable = false;
		hudReferences.sunRaysCircle.DOKill();
		hudReferences.sunRaysCircle.transform.DOKill();
		hudReferences.sunRaysCircle.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

		hudReferences.sunRaysCircle.DOFade(0.4f, 0.0001f).OnComplete(()=>
			{
				// Once the fade completes, the circle pulses each second, growing to 1 while
				// fading to 0.01. The edge rotation runs twice as fast, and the sun stops bobbing
				// at y 110.
				hudReferences.sunRaysCircle.transform.DOScale(1.0f, 1.0f).SetLoops(-1);
				hudReferences.sunRaysCircle.DOFade(0.01f, 1.0f).SetLoops(-1);
				sequence.timeScale = 2.0f;
				RectTransform sunRect = hudReferences.sun.GetComponent<RectTransform>();
				sunRect.DOKill();
				sunRect.anchoredPosition = new Vector2(sunRect.anchoredPosition.x, 110);
		});
	
	}

	public void HideSunRays()
	{
		// Restores the circle to the state ShowSunRays starts from. sequence.timeScale is left as
		// is until Show2XBoostAdRewardButton sets it back to 1.
		hudReferences.sunRaysCircle.DOKill();
		hudReferences.sunRaysCircle.transform.DOKill();
		hudReferences.sunRaysCircle.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		hudReferences.sunRaysCircle.DOFade(0.4f, 0.0001f);
	}
	#endregion

	#region Spin Wheel Button
	public void CheckForSpinwheelButtonState()
	{
		// While the saved spin time still has time remaining, the button is greyed out and the
		// timer text is filled at once, then refreshed every second.
		int remainingTime = Singleton<cUtils>.Instance.GetRemainingTime (Singleton<cMasterPrefs>.Instance.GetSpinWheelTime ());
		if (remainingTime > 0) {
			ShowSpinwheelButtonTimerState ();
			UpdateSpinwheelTimer ();
			cUtils.OnEverySecond += UpdateSpinwheelTimer;
		} else {
			ShowSpinwheelButton ();
		}
	}

	private void UpdateSpinwheelTimer()
	{
		int remainingTime = Singleton<cUtils>.Instance.GetRemainingTime (Singleton<cMasterPrefs>.Instance.GetSpinWheelTime ());
		if (remainingTime > 0) {
			hudReferences.spinWheelBtnTimer.text = Singleton<cUtils>.Instance.GetUITimeFormat(remainingTime);
		} else {
			ShowSpinwheelButton ();
			// Unsubscribes itself once the wait is over.
			cUtils.OnEverySecond -= UpdateSpinwheelTimer;
		}
	}

	private void ShowSpinwheelButtonTimerState()
	{
		hudReferences.spinWheelBtnTimer.gameObject.SetActive (true);
		hudReferences.spinWheelTimerOverlay.gameObject.SetActive (true);
		// Each call creates new grayscale material instances.
		hudReferences.spinWheelBtnImage.material = new Material(Shader.Find("UI/Grayscale"));
		hudReferences.spinWheelBtnIcon.material = new Material(Shader.Find("UI/Grayscale"));
		hudReferences.spinWheelNotch.material = new Material(Shader.Find("UI/Grayscale"));
		hudReferences.spinWheelBtnImage.GetComponent<ColorTweener> ().enabled = false;
		hudReferences.spinWheelBtnImage.GetComponent<ScaleTweener> ().enabled = false;
		hudReferences.spinWheelBtnIcon.GetComponent<RotationTweener> ().enabled = false;
	}

	private void ShowSpinwheelButton()
	{
		hudReferences.spinWheelBtnTimer.gameObject.SetActive (false);
		hudReferences.spinWheelTimerOverlay.gameObject.SetActive (false);
		// A null material falls back to the UI default, removing the grayscale.
		hudReferences.spinWheelBtnImage.material = null;
		hudReferences.spinWheelBtnIcon.material = null;
		hudReferences.spinWheelNotch.material = null;
		hudReferences.spinWheelBtnImage.GetComponent<ColorTweener> ().enabled = true;
		hudReferences.spinWheelBtnImage.GetComponent<ScaleTweener> ().enabled = true;
		hudReferences.spinWheelBtnIcon.GetComponent<RotationTweener> ().enabled = true;
	}
	#endregion

	public void UpdateTopPanelForSpinWheel(bool isSpinWheelOpen)
	{
		if (isSpinWheelOpen)
		{
			hudReferences.topPanelBg.color = Color.black;
		}
		else
		{
			hudReferences.topPanelBg.color = Color.white;
		}
	}

	#region banner

	public void AdjustBottomPanelForBanner(bool bannerShown, float size)
	{
		RectTransform bottomRT = hudReferences.bottomPanel.GetComponent<RectTransform>();
		Canvas canvas = hudReferences.GetComponentInParent<Canvas>();
		// Converts banner pixels to canvas units, adds 10% on notch devices, and then adds 10. For
		// example, 150 px at scaleFactor 1.5 becomes 100, then 110 on a notch device, then 120.
		size /= canvas.scaleFactor;

		if (Singleton<cUtils>.Instance.IsNotchDevice())
			size *= 1.1f;

		size += 10; //needed because when banner shows there's some space between banner and button

		if(bannerShown)
		{
			// Setting both offsets shifts the panel up by size without changing its height.
			bottomRT.offsetMin = Vector3.up * size;
			bottomRT.offsetMax = Vector3.up * size;
			hudReferences.gameplayScrollButtonsContainer.GetComponent<RectTransform>().anchoredPosition = new Vector3(-65.0f, 130.0f+size, 0.0f);

		}
		else
		{
			bottomRT.offsetMax = Vector3.zero;
			bottomRT.offsetMin = Vector3.zero;
			hudReferences.gameplayScrollButtonsContainer.GetComponent<RectTransform>().anchoredPosition = new Vector3(-65.0f, 130.0f, 0.0f);
		}

	}

	#endregion
}
