/// <summary>
/// Receipt of a store purchase, validated through PlayFab (cPlayfabServer.ValidateIAP) and kept by
/// cMasterPrefs while its validation is pending
/// </summary>
public class mStoreRecipt
{
    public string ProductID { get; set; }

    public string Receipt { get; set; }

    public string Signature { get; set; }

    public string CurrencyCode { get; set; }

    public uint PurchasePrice { get; set; }
}
