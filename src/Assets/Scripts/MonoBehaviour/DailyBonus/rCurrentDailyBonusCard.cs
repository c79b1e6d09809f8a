/*
 * Fills the large card for today's daily bonus from an mDailyBonus model and the icon of the
 * matching small reward cell, copying both that icon's sprite and its size; each boost slot gets
 * its icon from cPremiumBoosts.
 */
using UnityEngine;
using UnityEngine.UI;

public class rCurrentDailyBonusCard : MonoBehaviour
{
    public Text dayText;
    public Image icon;
    public Text gemsAmountText;
    public Image gemIcon;
    public Text boost1Text;
    public Image boost1Icon;
    public Text boost2Text;
    public Image boost2Icon;

    public void SetRewardData(Image rewardIcon, mDailyBonus bonus)
    {
        icon.sprite = rewardIcon.sprite;
        icon.rectTransform.sizeDelta = rewardIcon.rectTransform.sizeDelta;
        SetDay(bonus.Day);

        // Multiplier rewards show a fixed "x 1" label and hide the gem icon; every other type
        // shows the bonus Amount.
        if (bonus.Type == DailyBonusRewardType.Multiplier)
        {
            gemsAmountText.text = "x 1";
            gemIcon.gameObject.SetActive(false);
        }
        else
        {
            SetGemsAmount(bonus.Amount);
        }

        SetBoost1(bonus.Boost1);
        SetBoost2(bonus.Boost2);
    }

    public void SetDay(int day)
    {
        dayText.text = "Day " + day;
    }

    public void SetGemsAmount(float amount)
    {
        gemsAmountText.text = amount.ToString();
    }

    public void SetBoost1(int multiplier)
    {
        // A value of 0 or below, such as the model's default -1, hides only the text object;
        // boost1Icon keeps whatever sprite it already had.
        if (multiplier > 0)
        {
            boost1Text.text = multiplier + " x";
            boost1Icon.sprite = Singleton<cPremiumBoosts>.Instance.GetMultiplierBoostIconByMultiplier(multiplier);
        }
        else
        {
            boost1Text.gameObject.SetActive(false);
        }
    }

    public void SetBoost2(int multiplier)
    {
        // Follows the same rule as SetBoost1, applied to the second boost slot.
        if (multiplier > 0)
        {
            boost2Text.text = multiplier + " x";
            boost2Icon.sprite = Singleton<cPremiumBoosts>.Instance.GetMultiplierBoostIconByMultiplier(multiplier);
        }
        else
        {
            boost2Text.gameObject.SetActive(false);
        }
    }
}
