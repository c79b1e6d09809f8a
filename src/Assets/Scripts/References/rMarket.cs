/*
 * Holds the market dialog's scene references. The close button and the background blocker both
 * play a click sound and forward to cMarket.CloseButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMarket : MonoBehaviour {

    public Transform superCashMarketUITransform;
    public Button blockerBtn;
    public ScrollRect marketScrollRect;
    public RectTransform headerRectTransform;
    public Text superCashText;
    public Text coinsText;
    public Button clostBtn;
    /// <summary>
    /// Paired by index with supercashMarketItems; boostMarketIcons holds three icons per continent.
    /// </summary>
    public Sprite[] supercashMarketIcons;
    public rMarketItem[] supercashMarketItems;
    public Sprite[] boostMarketIcons;
    public rMarketItem[] boostMarketItems;
    public Text freeBoostText;

    public void Awake()
    {
        this.clostBtn.onClick.AddListener(this.CloseButtonClicked);
        this.blockerBtn.onClick.AddListener(this.CloseButtonClicked);
    }

    public void CloseButtonClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        cMarket.Instance.CloseButtonClicked();
    }
}
