/*
 * Drives one market button. Awake wires the click to MarketItemClicked, which plays a click sound
 * and routes by marketItemType. Product bundles go to cMarket, Coin bundles go to cCoinMarket, and
 * Boost items go to cPremiumBoosts by Index. MakeTutorialBoostItem replaces that handler with a
 * supplied action and hides the price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class rMarketItem : MonoBehaviour {

    public Text cashAmountTxt;
    public Text priceTxt;
    public Image cashIcon;
    public Button marketBtn;

    /// <summary>
    /// Set by vMarket: the slot position for super cash items and the boost ID for boost items.
    /// </summary>
    private int _index;
    private string _bundleName;

    public int Index
    {
        set
        {
            this._index = value;
        }
    }

    public string BundleName
    {
        get
        {
            return this._bundleName;
        }

        set
        {
            _bundleName = value;
        }
    }

    public MarketItemType marketItemType = MarketItemType.Product;

    public Image rewardIcon;

    public void Awake()
    {
        this.marketBtn.onClick.AddListener(this.MarketItemClicked);
    }

    public void MakeTutorialBoostItem(UnityAction onButtonClick)
    {
        this.marketBtn.onClick.RemoveListener(this.MarketItemClicked);
        this.marketBtn.onClick.AddListener(onButtonClick);
        this.priceTxt.gameObject.SetActive(false);
    }

    public void MarketItemClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        if (this.marketItemType == MarketItemType.Product)
        {
            cMarket.Instance.MarketItemButtonClicked(this._bundleName);
        }
        else if(this.marketItemType == MarketItemType.Coin)
        {
            cCoinMarket.Instance.CoinItemButtonClicked(this._bundleName);
        }
        else if (this.marketItemType == MarketItemType.Boost)
        {
            cPremiumBoosts.Instance.BuyBoost(this._index);
        }
    }
}
