/*
 * Serializable tractor state with a level and a manager ID that default to 1 and -1; the copy
 * constructor reads both values from another instance, which must not be null.
 */
using System;
using UnityEngine;

[Serializable]
public class mPlayerTractor {

	private int _level;
	private int _managerID;
	
	public mPlayerTractor() {
		_level = 1;
		_managerID = -1;
	}

	public mPlayerTractor(mPlayerTractor tractor) {
		_level = tractor.Level;
		_managerID = tractor.ManagerID;
	}

	public mPlayerTractor(int level, int managerID) {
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
