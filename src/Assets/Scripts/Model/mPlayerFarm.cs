/*
 * Serializable farm entry holding a level, a farm number and a manager ID, with default, value and
 * copy constructors.
 */
using System;
using UnityEngine;

[Serializable]
public class mPlayerFarm {
	private int _level;
	private int _farmNumber;
	private int _managerID;
	
	/// <summary>
	/// Defaults are level 1, farm number 1 and manager ID -1.
	/// </summary>
	public mPlayerFarm() {
		_level = 1;
		_farmNumber = 1;
		_managerID = -1;
	}

	public mPlayerFarm(int level,int farmNumber, int managerID) {
		_level = level;
		_farmNumber = farmNumber;
		_managerID = managerID;
	}

	/// <summary>
	/// Copies the three ints through the other object's properties; a null argument throws
	/// NullReferenceException.
	/// </summary>
	public mPlayerFarm(mPlayerFarm playerFarm) {
		_level = playerFarm.Level;
		_farmNumber = playerFarm.FarmNumber;
		_managerID = playerFarm.ManagerID;
	}

	public int Level {
		get {
			return _level;
		}
		set {
			_level = value;
		}
	}

	public int FarmNumber {
		get {
			return _farmNumber;
		}
		set {
			_farmNumber = value;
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
