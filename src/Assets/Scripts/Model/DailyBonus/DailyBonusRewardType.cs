/// <summary>
/// Reward of a daily bonus day; read as a number from the economy file ([DAILY BONUS] column 1)
/// </summary>
public enum DailyBonusRewardType
{
    SuperCash = 0,
    Multiplier = 1,
    Boost = 2,
    Bundle = 3
}
