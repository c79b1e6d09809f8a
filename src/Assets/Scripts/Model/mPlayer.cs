/*
 * Serializable root of a player's saved state: super cash, the list of continents, and the
 * selected continent and region. The properties hand out the stored references, so a caller that
 * edits ContinentsList changes this player directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class mPlayer : object {
	private double _superCash;
	private List<mContinent> _continentsList;
	private ContinentID _currentSelectedContinent;
	private RegionID _currentSelectedRegion;

	/// <summary>
	/// A fresh player starts with no cash, no continents, and Crops and Corn selected.
	/// </summary>
	public mPlayer() {
		_superCash = 0;
		_continentsList = new List<mContinent>();
		_currentSelectedContinent = ContinentID.Crops;
		_currentSelectedRegion = RegionID.Corn;
	}

	/// <summary>
	/// The list is kept by reference, not copied, so the caller and this player share it.
	/// </summary>
	public mPlayer(double superCash, List<mContinent> continentsList, ContinentID currentSelectedContinent, RegionID currentSelectedRegion) {
		_superCash = superCash;
		_continentsList = continentsList;
		_currentSelectedContinent = currentSelectedContinent;
		_currentSelectedRegion = currentSelectedRegion;
	}

	public double SuperCash {
		get {
			return _superCash;
		}
		set {
			_superCash = value;
		}
	}

	public List<mContinent> ContinentsList {
		get {
			return _continentsList;
		}
		set {
			_continentsList = value;
		}
	}

	public ContinentID CurrentSelectedContinent {
		get {
			return _currentSelectedContinent;
		}
		set {
			_currentSelectedContinent = value;
		}
	}

	public RegionID CurrentSelectedRegion {
		get {
			return _currentSelectedRegion;
		}
		set {
			_currentSelectedRegion = value;
		}
	}

}
