/// <summary>
/// Store product type of a market item (mMarketItem.ProductType); no type is named in the code yet
/// </summary>
public enum IAPProductType
{
}
