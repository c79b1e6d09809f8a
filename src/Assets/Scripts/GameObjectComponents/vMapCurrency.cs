/*
 * Shows one continent's coin total next to its coin sprite, updating the text on each
 * cUtils.OnEverySecond tick while enabled; the text is first filled on the tick after enabling.
 */
using UnityEngine;
using UnityEngine.UI;

public class vMapCurrency : MonoBehaviour
{
    public ContinentID continentID;
    public Image currencyIcon;
    public Text currencyAmountText;

	private void OnEnable()
	{
		cUtils.OnEverySecond += UpdateCurrencyAmount;
	}

	private void OnDisable()
	{
		cUtils.OnEverySecond -= UpdateCurrencyAmount;
	}

	private void Awake()
	{
        this.currencyIcon.sprite = cUtils.Instance.GetCoinSprite(this.continentID);
	}

	public void UpdateCurrencyAmount()
	{
		double totalCoins = cPlayer.Instance.GetTotalCoins(this.continentID);
		this.currencyAmountText.text = cUtils.Instance.GetUICurrency(totalCoins);
	}
}
