/*
 * Shows a floating coin reward. SetData writes coins times multiplier as currency and shows the
 * "Nx" badge only when the multiplier is above 1. PlayAnimation moves the label linearly to
 * endYPosition over animationTime and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class CoinFloatAnimation : MonoBehaviour {

    public float endYPosition;
    public float animationTime;
    public Text coinsAmount;
    public TextMeshProUGUI boostMultplier;
    public Image coinImage;
	// Use this for initialization
	void Start () {
        coinImage.sprite = cUtils.Instance.GetCoinSprite();
	}

    public void PlayAnimation()
    {
        DOTween.Sequence().Append(this.transform.DOLocalMoveY(endYPosition, animationTime).SetEase(Ease.Linear)).AppendCallback(DestoryGameObject);
    }

    public void SetData(double coins, int multiplier)
    {
        // The shown amount is already multiplied, e.g. coins 150 and multiplier 2 format as 300.
        coinsAmount.text =cUtils.Instance.GetUICurrency(coins * multiplier);
        boostMultplier.text = multiplier + "x";
        boostMultplier.gameObject.SetActive(multiplier > 1);
    }
    void DestoryGameObject()
    {
        Destroy(this.gameObject);
    }
}
