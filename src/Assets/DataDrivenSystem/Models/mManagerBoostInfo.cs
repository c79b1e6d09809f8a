/*
 * Holds one boost definition: a manager type and rank, two whole-number timings, and four float
 * effect values. Objects are built either with every value at once or empty and then filled
 * through the setters. Each property reads and writes its field directly, with no checks or
 * derived values.
 */
using UnityEngine;

public class mManagerBoostInfo
{
    private ManagerType _managerType;
    private ManagerRank _managerRank;
    private int _boostTime;
    private int _readyTime;
    private float _upgradeCostDeduction;
    private float _workingSpeedMultiplier;
    private float _walkingSpeedMultiplier;
    private float _loadExpensionIncrease;

    /// <summary>
    /// Leaves every field at its default, so both enums hold their zero value and all numbers are
    /// zero until the setters are used.
    /// </summary>
    public mManagerBoostInfo()
    {

    }

    /// <summary>
    /// Copies the arguments into the fields in the order given, with no range or sign checks, so
    /// negative times or multipliers are stored unchanged.
    /// </summary>
    public mManagerBoostInfo(ManagerType managerType, ManagerRank managerRank, int boostTime, int readyTime, float upgradeCostDeduction, float workingSpeedMultiplier, float walkingSpeedMultiplier, float loadExpensionIncrease)
    {
        _managerType = managerType;
        _managerRank = managerRank;
        _boostTime = boostTime;
        _readyTime = readyTime;
        _upgradeCostDeduction = upgradeCostDeduction;
        _workingSpeedMultiplier = workingSpeedMultiplier;
        _walkingSpeedMultiplier = walkingSpeedMultiplier;
        _loadExpensionIncrease = loadExpensionIncrease;
    }
    public ManagerType ManagerType
    {
        get { return _managerType; }
        set { _managerType = value; }
    }

    public ManagerRank ManagerRank
    {
        get { return _managerRank; }
        set { _managerRank = value; }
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

    public float UpgradeCostDeduction
    {
        get { return _upgradeCostDeduction; }
        set { _upgradeCostDeduction = value; }
    }

    public float WorkingSpeedMultiplier
    {
        get { return _workingSpeedMultiplier; }
        set { _workingSpeedMultiplier = value; }
    }

    public float WalkingSpeedMultiplier
    {
        get { return _walkingSpeedMultiplier; }
        set { _walkingSpeedMultiplier = value; }
    }

    public float LoadExpensionIncrease
    {
        get { return _loadExpensionIncrease; }
        set { _loadExpensionIncrease = value; }
    }


}
