/*
 * Holds the starter pack dialog controller and its data model. cStarterPack.Open makes a new
 * vStarterPack view and sends a StarterPackOpen event to both cAnalytics and cGameAnalytics. The
 * buttons on rStarterPack call back into CloseButtonPressed and BuyButtonPressed, and the buy
 * handler passes the bundle ID to cInapp.Instance.Purchase. mStarterPack is a plain record of one
 * offer: bundle, price text, continent, duration and the multiplier counts and currency amounts it
 * grants.
 */
using UnityEngine;

public class cStarterPack : Singleton<cStarterPack>
{
    #region Attribute

    vStarterPack starterPackView;

    #endregion

    public cStarterPack() { }

    #region View operation

    public void Open()
    {
        starterPackView = new vStarterPack();
        starterPackView.Open();
        cAnalytics.Instance.SendEvent("StarterPackOpen");
        cGameAnalytics.Instance.SendDesignEvent("StarterPackOpen");
    }

    /// <summary>
    /// Calls the view directly, so Open must have run first.
    /// </summary>
    public void Close()
    {
        starterPackView.Close();
    }

    #endregion

    #region Callback Delegate

    public void CloseButtonPressed()
    {
        Close();
    }

    public void BuyButtonPressed(string bundleID)
    {
        cInapp.Instance.Purchase(bundleID);
    }

    #endregion
}

public class mStarterPack
{
    private string _bundleID;
    public string BundleID
    {
        get { return _bundleID; }
        set { _bundleID = value; }
    }

    private string _price;
    public string Price
    {
        get { return _price; }
        set { _price = value; }
    }

    private ContinentID _continentID;
    public ContinentID ContinentID
    {
        get { return _continentID; }
        set { _continentID = value; }
    }

    /// <summary>
    /// rStarterPack adds this to the stored start time to find when the offer ends, so it uses the
    /// same units as cUtils.GetSystemTimeNow.
    /// </summary>
    private int _time;
    public int Time
    {
        get { return _time; }
        set { _time = value; }
    }

    private int _x10MutliplierCount;
    public int X10MutliplierCount
    {
        get { return _x10MutliplierCount; }
        set { _x10MutliplierCount = value; }
    }

    private int _x2MutliplierCount;
    public int X2MutliplierCount
    {
        get { return _x2MutliplierCount; }
        set { _x2MutliplierCount = value; }
    }

    private double _superCashAmount;
    public double SuperCashAmount
    {
        get { return _superCashAmount; }
        set { _superCashAmount = value; }
    }

    private double _coinAmount;
    public double CoinAmount
    {
        get { return _coinAmount; }
        set { _coinAmount = value; }
    }

    public mStarterPack() { }

    /// <summary>
    /// Sets every field at once. The parameterless constructor instead leaves the strings null and
    /// the numbers zero.
    /// </summary>
    public mStarterPack(string bundleID, string price, ContinentID continentID, int time, int x10MutliplierCount, int x2MutliplierCount, double superCashAmount, double coinAmount)
    {
        _bundleID = bundleID;
        _price = price;
        _continentID = continentID;
        _time = time;
        _x10MutliplierCount = x10MutliplierCount;
        _x2MutliplierCount = x2MutliplierCount;
        _superCashAmount = superCashAmount;
        _coinAmount = coinAmount;
    }
}
