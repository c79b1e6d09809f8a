/*
 * Holds the confirm dialog prefab's references and forwards close, blocker and buy clicks to
 * cConfirmDialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class rConfirmDialog : MonoBehaviour
{
    public Image coinIconImg;
    public Image coinImg;
    public Transform confirmDialogUITransform;
    public Button blockerBtn;
    public Text amountTxt;
    public Text priceTxt;
    public Button closeBtn;
    public Button confirmButton;
    public MarketItemType marketItemType;
    public string bundleID;

	public void Awake()
	{
        // The large coin image and the small coin icon both get the same coin sprite from cUtils.
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        coinIconImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        closeBtn.onClick.AddListener (CloseButtonClicked);
		blockerBtn.onClick.AddListener (CloseButtonClicked);
        confirmButton.onClick.AddListener (BuyButtonClicked);
	}

    public void CloseButtonClicked()
    {
        Singleton<cConfirmDialog>.Instance.CloseButtonClicked ();
    }

    public void BuyButtonClicked()
    {
        // Passes whatever bundleID this component holds at click time; cConfirmDialog ignores it
        // unless the dialog was opened for a coin item.
        Singleton<cConfirmDialog>.Instance.BuyButtonClicked(bundleID);
    }
}
