/*
 * Holds the daily bonus interval and the footer colors that rDailyBonusCard sets for current and
 * upcoming rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class kDailyBonus
{
    public const int kDailyBonusInterval = 86400;

    public static readonly Color RewardFooterNormalColor = cUtils.ConvertToRGBColor("48B1C9FF");
    public static readonly Color RewardFooterActiveColor = cUtils.ConvertToRGBColor("FF434FFF");
}
