/*
 * Stores a level and a manager ID in a serializable object, built with defaults of 1 and -1,
 * copied from another instance, or given explicitly.
 */
using System;
using UnityEngine;

[Serializable]
public class mPlayerMiniVan {
	private int _level;
	private int _managerID;
	
	public mPlayerMiniVan() {
		_level = 1;
		_managerID = -1;
	}

	/// <summary>
	/// A null source throws NullReferenceException.
	/// </summary>
	public mPlayerMiniVan(mPlayerMiniVan miniVan) {
		_level = miniVan.Level;
		_managerID = miniVan.ManagerID;
	}

	public mPlayerMiniVan(int level, int managerID) {
		_level = level;
		_managerID = managerID;
	}

	public int Level {
		get {
			return _level;
		}
		set {
			_level = value;
		}
	}

	public int ManagerID {
		get {
			return _managerID;
		}
		set {
			_managerID = value;
		}
	}

}
