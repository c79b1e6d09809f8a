/*
 * Holds the coin market prefab's references, which vCoinMarket fills for each item, and routes
 * close and blocker clicks to cCoinMarket with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class rCoinMarket : MonoBehaviour
{
	public Transform coinsMarketUITransform;
	public Button blockerBtn;
	public Text headingTxt;
	public Button closeBtn;
	public rMarketItem[] coinMarketItems;
	public rMarketItem[] boostMarketItems;

	public void Awake()
	{
		closeBtn.onClick.AddListener (CloseButtonClicked);
		blockerBtn.onClick.AddListener (CloseButtonClicked);
	}

	public void CloseButtonClicked()
	{
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		Singleton<cCoinMarket>.Instance.CloseButtonClicked ();
	}
}
