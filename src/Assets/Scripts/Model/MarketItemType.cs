/// <summary>
/// What a market item (rMarketItem) sells
/// </summary>
public enum MarketItemType
{
    /// <summary>
    /// Product is 0, so it is the value of an unset MarketItemType.
    /// </summary>
    Product,
    Coin,
    Boost
}
