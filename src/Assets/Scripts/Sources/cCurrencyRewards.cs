using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Basic interface currency reward
/// </summary>
public interface ICurrencyReward
{
    double Quantity { get; set; }
    void GiveReward();
}

/// <summary>
/// Cash reward.
/// </summary>
public class CashReward : ICurrencyReward
{
    public double Quantity { get; set; }

    /// <summary>
    /// Gives the cash reward.
    /// </summary>
    public void GiveReward()
    {
        Singleton<cHUD>.Instance.AnimateReward(Quantity, RewardType.Cash);
    }
}

/// <summary>
/// Super cash reward.
/// </summary>
public class SuperCashReward : ICurrencyReward
{
    public double Quantity { get; set; }

    /// <summary>
    /// Gives the super cash reward.
    /// </summary>
    public void GiveReward()
    {
        // Quantity is truncated to int before display, so a fractional amount such as 2.9 pays 2.
        Singleton<cHUD>.Instance.AnimateReward((int)Quantity, RewardType.SuperCash);
    }
}

/// <summary>
/// Time based cash.
/// </summary>
public class TimeBasedCash : ICurrencyReward
{
    public double Quantity { get; set; }

    /// <summary>
    /// Gives the reward.
    /// </summary>
    public void GiveReward()
    {
        Singleton<cHUD>.Instance.AnimateReward(FinalCashReward, RewardType.Cash);
    }

    /// <summary>
    /// Gets the final cash reward.
    /// </summary>
    /// <value>The final cash reward.</value>
    public double FinalCashReward
    {
        // The result is Quantity × idle cash × 10, raised to at least 500000. With Quantity 2 and
        // idle cash 1000 the raw value is 20000, which becomes 500000.
        get { return cUtils.Clamp((Quantity) * Singleton<cPlayer>.Instance.GetIdleCash() * 10d, 500000d, double.MaxValue); }
    }
}

/// <summary>
/// Multiplier reward.
/// </summary>
public class MultiplierReward : ICurrencyReward
{
    /// <summary>
    /// The quantity provided as factor
    /// </summary>
    public double Quantity { get; set; }

    /// <summary>
    /// Gives the reward.
    /// </summary>
    public void GiveReward()
    {
        // Quantity is truncated to int, which drops any fraction.
        Singleton<cPremiumBoosts>.Instance.RewardFreeBoost((int)Quantity);
    }
}
