/*
 * Holds the data of one manager the player owns (identity, rank, role, assignment, cost, boost
 * kind and two stored time values) as plain get/set properties over private fields. Three
 * constructors build it: with defaults, as a field-by-field copy of another instance, or with
 * every field taken from arguments. The two Remaining… properties pass a stored time and cUtils'
 * current system time to GetTimeDifference, and they never return a negative result.
 */
using System;
using UnityEngine;

public class mPlayerManager
{
    int _id;
    string _name;
    ManagerRank _rank;
    ManagerType _type;
    bool _isAssigned;
    private double _purchaseCost;
    ManagerBoostType _boostType;
    int _boostTime;
    int _readyTime;
    private ContinentID _continentsID;
    private RegionID _regionID;

    public mPlayerManager()
    {
        _id = 0;
        _name = string.Empty;
        _rank = ManagerRank.Junior;
        _type = ManagerType.Farmer;
        _isAssigned = false;
        _purchaseCost = 0;
        _boostType = ManagerBoostType.WorkingSpeed;
        _boostTime = 0;
        _readyTime = 0;
        _continentsID = ContinentID.Crops;
        _regionID = RegionID.Corn;
    }

    /// <summary>
    /// Copies every field and also CurrentState. The fields are value types or a string, so
    /// reassigning a field on the copy later leaves the source unchanged. A null argument throws
    /// NullReferenceException on the first field read.
    /// </summary>
    public mPlayerManager(mPlayerManager playerManager)
    {
        _id = playerManager._id;
        _name = playerManager._name;
        _rank = playerManager._rank;
        _type = playerManager._type;
        _isAssigned = playerManager._isAssigned;
        _purchaseCost = playerManager._purchaseCost;
        _boostType = playerManager._boostType;
        _boostTime = playerManager._boostTime;
        _readyTime = playerManager._readyTime;
        _continentsID = playerManager._continentsID;
        _regionID = playerManager._regionID;
        CurrentState = playerManager.CurrentState;

    }

    /// <summary>
    /// Sets every backing field from the arguments. CurrentState is not among them, so it keeps its
    /// enum default until it is assigned.
    /// </summary>
    public mPlayerManager(int id, string name, ManagerRank rank, ManagerType type, bool isAssigned, double purchaseCost, ManagerBoostType boostType, int boostTime, int readyTime, ContinentID continentsID, RegionID regionID)
    {
        _id = id;
        _name = name;
        _rank = rank;
        _type = type;
        _isAssigned = isAssigned;
        _purchaseCost = purchaseCost;
        _boostType = boostType;
        _boostTime = boostTime;
        _readyTime = readyTime;
        _continentsID = continentsID;
        _regionID = regionID;
    }



    public int ID
    {
        get { return _id; }
        set { _id = value; }
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public ManagerRank Rank
    {
        get { return _rank; }
        set { _rank = value; }
    }

    public ManagerType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public bool IsAssigned
    {
        get { return _isAssigned; }
        set { _isAssigned = value; }
    }

    public double PurchaseCost
    {
        get { return _purchaseCost; }
        set { _purchaseCost = value; }
    }

    public ManagerBoostType BoostType
    {
        get { return _boostType; }
        set { _boostType = value; }
    }

    public int BoostTime
    {
        get { return _boostTime; }
        set { _boostTime = value; }
    }

    public int ReadyTime
    {
        get { return _readyTime; }
        set { _readyTime = value; }
    }

    public ContinentID ContinentsID
    {
        get { return _continentsID; }
        set { _continentsID = value; }
    }

    public RegionID RegionID
    {
        get { return _regionID; }
        set { _regionID = value; }
    }

    public int RemainingBoostTime
    {
        get
        {
            // Clamps the difference between BoostTime and now at zero, so a stored time that has
            // already passed reads 0 rather than a negative count. For example, a difference of
            // -40 returns 0 and a difference of 25 returns 25.
            int remainingTime = Singleton<cUtils>.Instance.GetTimeDifference(BoostTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
            if (remainingTime <= 0)
            {
                return 0;
            }
            else
            {
                return remainingTime;
            }
        }
    }

    public int RemainingReadyTime
    {
        get
        {
            // Uses the same clamp for ReadyTime: any difference of zero or below returns 0.
            int remainingTime = Singleton<cUtils>.Instance.GetTimeDifference(ReadyTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
            if (remainingTime <= 0)
            {
                return 0;
            }
            else
            {
                return remainingTime;
            }
        }
    }

    /// <summary>
    /// This is an auto-property kept apart from the backing fields. The copy constructor carries it
    /// over, but the full-argument constructor does not set it.
    /// </summary>
    public ManagerBoostState CurrentState { get; set; }
}
