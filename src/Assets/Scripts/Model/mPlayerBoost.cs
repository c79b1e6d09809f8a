/*
 * Records a multiplier boost tied to one continent and region, with an integer end time, as plain
 * fields behind get/set properties with no logic of their own.
 */
using UnityEngine;

public class mPlayerBoost {
	private ContinentID _continentID;
	private RegionID _regionID;
	private int _boostMultiplier;
	private int _boostEndTime;

	/// <summary>
	/// Only the multiplier is set, to 1; both IDs keep their enum default of 0, and the end time is
	/// 0.
	/// </summary>
	public mPlayerBoost() {
		_boostMultiplier = 1;
	}

	public mPlayerBoost(ContinentID continentID, RegionID regionID, int boostMultiplier, int boostEndTime) {
		_continentID = continentID;
		_regionID = regionID;
		_boostMultiplier = boostMultiplier;
		_boostEndTime = boostEndTime;
	}

	public ContinentID ContinentID {
		get {
			return _continentID;
		}
		set {
			_continentID = value;
		}
	}

	public RegionID RegionID {
		get {
			return _regionID;
		}
		set {
			_regionID = value;
		}
	}

	public int BoostMultiplier {
		get {
			return _boostMultiplier;
		}
		set {
			_boostMultiplier = value;
		}
	}

	public int BoostEndTime {
		get {
			return _boostEndTime;
		}
		set {
			_boostEndTime = value;
		}
	}
}
