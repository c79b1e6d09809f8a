/*
 * Holds the Inspector-assigned widgets of the HUD prefab and turns button clicks into calls on the
 * cHUD controller and other controllers. Awake attaches each click listener once and hides the
 * managers button. Most handlers play the click sound and forward the click. The cash-reward
 * button instead runs a rewarded-video flow: it checks connectivity and ad availability, shows the
 * ad, and grants the reward only when the ad callback reports success.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Adunion;

public class rHUD : MonoBehaviour {
    public GameObject cloudsGameObject;

    [Header ("Top Panel")]
    public GameObject topPanel;
    public Image topPanelBg;
    public GameObject topRightPanel;
    public GameObject idleCashPanel;
    public Text idleCashText;
    public GameObject cashPanel;
    public Text cashText;
    public GameObject superCashPanel;
    public Text superCashText;
    public Button addSuperCashBtn;
    public Button settingsBtn;
    public Button feedbackBtn;
    public Button boostManagersBtn;
    public Text boostManagersText;
    public Image boostProgressBar;
	public Button boost2XAdBtn;
	public Image sun;
	public Image sunRaysCircle;
	public Image sunRaysEdge;

    [Header("Bottom Panel")]
    public GameObject bottomPanel;
    public Button superCashStoreBtn;
    public Button cashStoreBtn;
    public Button managersBtn;
    public Button worldMapBtn;

    public Transform gameplayScrollButtonsContainer;
    public Button gameplayScrollUpButton;
    public Button gameplayScrollDownButton;

	public GameObject coinBoostObject;
    public Text coinBoostTimerText;
    public Text coinBoostFactorText;

	public GameObject idleCashBoostObject;
	public Text idleCashBoostTimerText;
	public Text idleCashBoostFactorText;

    public GameObject starterPackObject;
    public Button starterPackBtn;
    public Text starterPackRemainingTime;

	public Image glowImage;
	public Image coinImg;

	[Header ("SpinWheel")]
	public Button boostBtn;
    public vButtonShine boostButtonShine;
	public Image spinWheelBtnImage;
	public Image spinWheelBtnIcon;
	public Image spinWheelNotch;
	public Image spinWheelTimerOverlay;
	public Text spinWheelBtnTimer;

	void Awake() {
		coinImg.sprite = Singleton <cUtils>.Instance.GetCoinSprite ();
        addSuperCashBtn.onClick.AddListener(AddSuperCashBtnClicked);
        // Following the handlers below, the super-cash store button reaches
        // cHUD.CashStoreBtnClicked, which opens the market. The cash store button reaches
        // cHUD.CoinStoreBtnClicked, which opens premium boosts.
        superCashStoreBtn.onClick.AddListener(SuperCashStoreBtnClicked);
        cashStoreBtn.onClick.AddListener(CoinStoreBtnClicked);
        boostBtn.onClick.AddListener(BoostBtnClicked);
        managersBtn.onClick.AddListener(ManagersBtnClicked);
        worldMapBtn.onClick.AddListener(WorldMapBtnClicked);
        settingsBtn.onClick.AddListener(SettingsBtnClicked);
        feedbackBtn.onClick.AddListener(FeedbackBtnClicked);
        // boostManagersBtn and boost2XAdBtn are the only listeners whose handlers play no click
        // sound.
        boostManagersBtn.onClick.AddListener(CashRewardBtnClicked);
		boost2XAdBtn.onClick.AddListener (BoostProductionBtnClicked);

        gameplayScrollUpButton.onClick.AddListener(GameplayScrollUpBtnClicked);
        gameplayScrollDownButton.onClick.AddListener(GameplayScrollDownBtnClicked);

		// The managers button starts hidden, whatever state the prefab was saved in.
		managersBtn.gameObject.SetActive (false);

        starterPackBtn.onClick.AddListener(StarterPackBtnClicked);
    }

	void AddSuperCashBtnClicked() {
		// Uses the same path as the super-cash store button, including its click sound.
		SuperCashStoreBtnClicked ();
	}

	void SuperCashStoreBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.CashStoreBtnClicked();
    }

	void CoinStoreBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.CoinStoreBtnClicked();
    }

    void BoostBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.BoostBtnClicked();
    }

    void ManagersBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.ManagersBtnClicked();
    }

    void WorldMapBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.WorldMapBtnClicked();
    }

    void FeedbackBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.FeedbackBtnClicked();
    }

	void CashRewardBtnClicked() {
		ShowAdForCash ();
	}

	void ShowAdForCash(){
		// The checks run in order: first no network, then no ad ready. Each one shows a dialog and
		// returns before any ad call or tracking event.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Singleton <cCommonDialog>.Instance.ShowCommonDialog ("No Internet!", "Please connect to internet.", null, "OK", null);
			return;
		}

		if (!Singleton <cAds>.Instance.IsAdsAvaiable) {
			Singleton <cCommonDialog>.Instance.ShowCommonDialog ("No Ads Available!", "Ads are not available. Please Try Again.", null, "OK", null);
			return;
		}

		Adunion4Unity.Instance.ShowVideoAd("23");
        // OnRewardedVideoComplete is passed as the completion callback. The Adjust placement event
        // is sent as soon as the ad is requested, not when it finishes.
        Singleton<cAds>.Instance.ShowAd(OnRewardedVideoComplete);
		Singleton<cAdjust> .Instance.SendEvent(AdjustEventType.BoostAdPlacement);
	}

	void OnRewardedVideoComplete(int adResult) {
		StartCoroutine (GiveAdRewardVideoReward (adResult));
    }

	IEnumerator GiveAdRewardVideoReward (int adResult) {
		// Waits one frame, so the reward is given on the next frame rather than inside the ad
		// callback.
		yield return null;

		// Only result 0 grants the reward and hides the reward button; any other result leaves
		// both unchanged.
		if (adResult == 0) {
			Singleton <cRewardAd>.Instance.GiveAdReward();
			Singleton<cHUD>.Instance.HideAdRewardBtn();
		}
	}

	void BoostProductionBtnClicked() {
		Singleton <cBoost2xAdDialog>.Instance.ShowBoost2XDialog ();
	}

    void SettingsBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.SettingBtnClicked();
    }

    void StarterPackBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cStarterPack>.Instance.Open();
    }

	void GameplayScrollUpBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.GameplayScrollUpBtnClicked();
    }

    void GameplayScrollDownBtnClicked() {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cHUD>.Instance.GameplayScrollDownBtnClicked();
    }
}
