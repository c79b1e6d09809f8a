/*
 * Describes one region of a continent and its ordered list of prestige levels, each an
 * mPrestigeCost. The parameterless constructor starts with an empty list. The four-argument
 * constructor stores the caller's list itself, so later changes to that list show here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class mRegionUnlockInfo{
    private ContinentID _continentID;
    private RegionID _regionID;
    private string _regionName;
    /// <summary>
    /// A region's prestige index points into this list, and rPrestigeCropItem treats the last entry
    /// as the final level.
    /// </summary>
    private List<mPrestigeCost> _regionPrestigeList;

	public mRegionUnlockInfo() {
        _regionPrestigeList = new List<mPrestigeCost>();
    }

    public ContinentID ContinentID
    {
        get { return _continentID; }
        set { _continentID = value; }
    }

    public RegionID RegionID {
        get { return _regionID; }
        set { _regionID = value; }
    }

    public string RegionName
    {
        get { return _regionName; }
        set { _regionName = value; }
    }

    public List<mPrestigeCost> RegionPrestigeList
    {
        get { return _regionPrestigeList; }
        set { _regionPrestigeList = value; }
    }

    public mRegionUnlockInfo(ContinentID continentID, RegionID regionID, string regionName, List<mPrestigeCost> regionPrestigeList)
    {
        this._continentID = continentID;
        this._regionID = regionID;
        this._regionName = regionName;
        this._regionPrestigeList = regionPrestigeList;
    }
}
