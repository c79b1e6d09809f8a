/*
 * Starter pack prefab script. Button taps go to cStarterPack, and the buy tap passes the bundleID
 * set on this component. Update refreshes the countdown text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class rStarterPack : MonoBehaviour
{
    public Transform starterUITransform;
    public Button crossBtn;
    public Button buyBtn;
    public Text priceTxt;
    public Text strikedPriceText;

    public Text x10MutliplierCountTxt;
    public Text x2MutliplierCountTxt;
    public Text superCashTxt;
    public Text coinTxt;

    public string bundleID;
    public Image coinImage;
    public Text remainingTimeText;

    mStarterPack _starterPack;

    public void Awake()
    {
        crossBtn.onClick.AddListener(CloseButtonPressed);
        buyBtn.onClick.AddListener(BuyButtonPressed);
        coinImage.sprite = cUtils.Instance.GetCoinSprite();
    }

    public void Update()
    {
        UpdateRemainingTime();
    }

    public void CloseButtonPressed()
    {
        cStarterPack.Instance.CloseButtonPressed();
    }

    public void BuyButtonPressed()
    {
        cStarterPack.Instance.BuyButtonPressed(bundleID);
    }

    public void UpdateRemainingTime()
    {
        if (_starterPack == null)
        {
            // The first pack in the economy list is cached on first use and reused on every later
            // frame.
            _starterPack = cEconomyReader.Instance.StarterPacksList[0];
        }

        int StarterPackStartTime = cMasterPrefs.Instance.LoadStarterPackStartTime(-1);
        // Remaining = start + pack Time − now. For example, start 1000, Time 3600 and now 2000
        // give 2600; an end already past is clamped to 0.
        int currentTime = (StarterPackStartTime + _starterPack.Time) - cUtils.Instance.GetSystemTimeNow();

        if (currentTime < 0)
        {
            currentTime = 0;
        }

        remainingTimeText.text = cUtils.Instance.GetShortUITimeFormat(currentTime);
    }
}
