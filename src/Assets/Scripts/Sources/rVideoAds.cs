/*
 * Holds the inspector-assigned text, images, sprites and buttons of a watch-video reward panel.
 * Awake hides the no-thanks button, and ShowNoThanksButton later reveals it with a DOTween
 * fade-in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Class to take care of Video Ads UI update and access
/// </summary>
public class rVideoAds : MonoBehaviour
{
    public Transform uiContainer;
    public Text rewardAmountText;
    public Text watchVideoText;
    public Text pileOfCashText;
    public Text noBtnText;
    public Text watchBtnText;
    public Text collectBtnText;
    public Text headerText;
    public Image rewardImage;
    public Image rewardIcon;
    public GameObject[] nonCollectObjs;
    public Sprite[] superCashImages;
    public Sprite[] cashImages;
    public Sprite superCashIcon;
    public Sprite cashIcon;
    public Button watchAdButton;
    public Button noThanksButton;
    public Button collectButton;

    void Awake()
    {
        // Hidden at start, so it shows only once ShowNoThanksButton runs.
        noThanksButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Shows NO , Thanks button
    /// </summary>
    private void ShowNoThanksButton()
    {
        noThanksButton.gameObject.SetActive(true);
        // Expects a Text component on the button's own GameObject.
        Color originalColor = noThanksButton.GetComponent<Text>().color;
        // Alpha drops to zero so the tween below fades the text from transparent back to its
        // original color over 0.5 seconds.
        noThanksButton.GetComponent<Text>().color = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
        noThanksButton.GetComponent<Text>().DOColor(originalColor, 0.5f);
    }
}
