/*
 * Drives one small card in the daily bonus row; vDailyBonus sets its day and then exactly one of
 * the claimed, current or coming states.
 */
using UnityEngine;
using UnityEngine.UI;

public class rDailyBonusCard : MonoBehaviour
{
    public Text amountText;
    public Text dayText;
    public Image icon;
    public Image amountIcon;
    public Image footerImage;
    public GameObject activeCardGlow;
    public GameObject claimedObject;

    public void SetDay(int day)
    {
        dayText.text = "Day " + day;
    }

    public void SetAmount(float amount)
    {
        amountText.text = amount.ToString();
    }

    /// <summary>
    /// The claimed and current states overwrite the day text, so SetDay has to be called before
    /// them.
    /// </summary>
    public void SetRewardClaimedState()
    {
        claimedObject.SetActive(true);
        dayText.text = "Claimed";
    }

    public void SetCurrentRewardState()
    {
        activeCardGlow.SetActive(true);
        footerImage.color = kDailyBonus.RewardFooterActiveColor;
        dayText.text = "Today";
    }

    public void SetComingRewardState()
    {
        footerImage.color = kDailyBonus.RewardFooterNormalColor;
    }
}
