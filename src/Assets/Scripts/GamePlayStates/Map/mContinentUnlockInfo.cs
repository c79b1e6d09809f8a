/*
 * Holds the unlock data for one continent: its ID, display name, price, and the continent whose
 * coin pays that price. Both constructors set every field, and the parameterless one falls back to
 * Crops values.
 */
using System;
using UnityEngine;

[Serializable]
public class mContinentUnlockInfo
{
    private ContinentID _continentID;
    /// <summary>
    /// Names the continent whose coin is spent on the unlock; the four-argument constructor lets it
    /// differ from _continentID.
    /// </summary>
    private ContinentID _unlockCoinContinentID;
    private string _continentName;
    private double _unlockCost;

    public ContinentID ContinentID
    {
        get { return _continentID; }
        set { _continentID = value; }
    }

    public string ContinentName {
        get { return _continentName; }
        set { _continentName = value; }
    }
    public double UnlockCost
    {
        get { return _unlockCost; }
        set { _unlockCost = value; }
    }

    public ContinentID UnlockCoinContinentID
    {
        get { return _unlockCoinContinentID; }
        set { _unlockCoinContinentID = value; }
    }

    public mContinentUnlockInfo()
    {
        _continentID = ContinentID.Crops;
        _continentName = "Crop";
        // A default instance therefore costs nothing and is priced in Crops coins.
        _unlockCost = 0;
        _unlockCoinContinentID = ContinentID.Crops;
    }

    public mContinentUnlockInfo(ContinentID continentID, string continentName, double unlockCost, ContinentID unlockCoinContinentID)
    {
        this._continentID = continentID;
        this._continentName = continentName;
        this._unlockCost = unlockCost;
        this._unlockCoinContinentID = unlockCoinContinentID;
    }
}
