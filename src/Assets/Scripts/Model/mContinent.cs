/*
 * Serializable data holder for one continent: a coin balance, a name and the list of its regions,
 * all read and replaced whole through properties with no checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class mContinent {
	private double _coins;
	private List<mRegion> _regionList;
	private string _continentName;

	/// <summary>
	/// The name stays null here, unlike mRegion, which starts with an empty string.
	/// </summary>
	public mContinent() {
		_coins = 0;
		_regionList = new List<mRegion>();
	}

	public mContinent(string continentName, double coins, List<mRegion> regionList) {
		_coins = coins;
		_regionList = regionList;
		_continentName = continentName;
	}

	public double Coins {
		get {
			return _coins;
		}
		set {
			_coins = value;
		}
	}

	public List<mRegion> RegionList {
		get {
			return _regionList;
		}
		set {
			_regionList = value;
		}
	}

	public string ContinentName {
		get {
			return _continentName;
		}
		set {
			_continentName = value;
		}
	}

}
