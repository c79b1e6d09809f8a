/*
 * Serializable state of one region: name, coins, idle cash per second, a multiplier, a prestige
 * index, a tractor, a mini van and the list of farms. TractorLevel and MiniVanLevel read and write
 * through the nested objects, so they need those objects to be set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class mRegion {
	private string _regionName;
	private double _coin;
	private mPlayerTractor _playerTractor;
	private mPlayerMiniVan _playerMiniVan;
	private List<mPlayerFarm> _playerFarms;
	private double _idleCashPerSecond;

	private float _regionMultiplier;
	private int _regionPrestigeIndex;

	/// <summary>
	/// Defaults give a neutral multiplier of 1, prestige index 0, an empty name, a new tractor and
	/// mini van, and an empty farm list, so the level properties work at once.
	/// </summary>
	public mRegion() {
		_regionName = string.Empty;
		_coin = 0;
		_playerTractor = new mPlayerTractor();
		_playerMiniVan = new mPlayerMiniVan();
		_playerFarms = new List<mPlayerFarm>();
		_idleCashPerSecond = 0;
		_regionMultiplier = 1f;
		_regionPrestigeIndex = 0;
	}

	/// <summary>
	/// Objects and the list are stored by reference; passing a null tractor or mini van makes
	/// TractorLevel or MiniVanLevel throw.
	/// </summary>
	public mRegion(string regionName, double coin,  mPlayerTractor tractor, mPlayerMiniVan miniVan, List<mPlayerFarm> playerFarms, double idleCashPerSecond, float regionMultiplier, int regionPrestigeIndex) {
		_regionName = regionName;
		_coin = coin;
		_playerTractor = tractor;
		_playerMiniVan = miniVan;
		_playerFarms = playerFarms;
		_idleCashPerSecond = idleCashPerSecond;
		_regionMultiplier = regionMultiplier;
		_regionPrestigeIndex = regionPrestigeIndex;
	}

	public double Coin {
		get {
			return _coin;
		}
		set {
			_coin = value;
		}
	}

	/// <summary>
	/// Forwards to the held tractor, so a change is seen by everything that shares that
	/// mPlayerTractor.
	/// </summary>
	public int TractorLevel {
		get {
			return _playerTractor.Level;
		}

		set {
			_playerTractor.Level = value;
		}
	}

	public int MiniVanLevel {
		get {
			return _playerMiniVan.Level;
		}
		set {
			_playerMiniVan.Level = value;
		}
	}

	public List<mPlayerFarm> PlayerFarms {
		get {
			return _playerFarms;
		}
		set {
			_playerFarms = value;
		}
	}

	public double IdleCashPerSecond {
		get {
			return _idleCashPerSecond;
		}
		set {
			_idleCashPerSecond = value;
		}
	}

	public string RegionName {
		get {
			return _regionName;
		}
		set {
			_regionName = value;
		}
	}
	public mPlayerTractor PlayerTractor {
		get {
			return _playerTractor;
		}
		set {
			_playerTractor = value;
		}
	}
	public mPlayerMiniVan PlayerMiniVan {
		get {
			return _playerMiniVan;
		}
		set {
			_playerMiniVan = value;
		}
	}
	public float RegionMultiplier {
		get {
			return _regionMultiplier;
		}
		set {
			_regionMultiplier = value;
		}
	}
	public int RegionPrestigeIndex {
		get {
			return _regionPrestigeIndex;
		}
		set {
			_regionPrestigeIndex = value;
		}
	}
}
