/// <summary>
/// Holds one row of farm level data: level number, farmer count, walking speed and time, worker
/// capacity, farming speed and the neighbouring boost milestones. cFarm keeps a list of these
/// indexed by level minus one and uses the copy constructor to derive per-farm copies whose
/// capacity and speed it overwrites without touching the shared row.
/// </summary>
public class mFarm
{
    int _level;
    int _farmersCount;
    int _walkingSpeed;
    
    double _farmingSpeed;
    double _workerCapacity;
    double _walkingTime;
    int _nextBoostLevel;
    int _lastBoostLevel;

    public mFarm() { }

    public mFarm(int level, int farmersCount, int walkingSpeed, double farmingSpeed, double workerCapacity, double walkingTime, int nextBoostLevel, int lastBoostLevel)
    {
        _level = level;
        _farmersCount = farmersCount;
        _walkingSpeed = walkingSpeed;
        _farmingSpeed = farmingSpeed;
        _workerCapacity = workerCapacity;
        _walkingTime = walkingTime;
        _nextBoostLevel = nextBoostLevel;
        _lastBoostLevel = lastBoostLevel;
    }

    /// <summary>
    /// Field-for-field copy; cFarm relies on it so edits to the copy never reach the cached level
    /// list.
    /// </summary>
    public mFarm (mFarm farm)
    {
        _level = farm.Level;
        _farmersCount = farm.FarmersCount;
        _walkingSpeed = farm.WalkingSpeed;
        _farmingSpeed = farm.FarmingSpeed;
        _workerCapacity = farm.WorkerCapacity;
        _walkingTime = farm.WalkingTime;
        _nextBoostLevel = farm.NextBoostLevel;
        _lastBoostLevel = farm._lastBoostLevel;
    }

    public int Level { get { return _level; } set { _level = value; } }
    public int FarmersCount { get { return _farmersCount; } set { _farmersCount = value; } }
    public int WalkingSpeed { get { return _walkingSpeed; } set { _walkingSpeed = value; } }
    public double WorkerCapacity { get { return _workerCapacity; } set { _workerCapacity = value; } }
    public double WalkingTime { get { return _walkingTime; } set { _walkingTime = value; } }
    /// <summary>
    /// Level of the next boost milestone; cFarm.UpdateSuperCashOnUpgrade follows these links from
    /// row to row.
    /// </summary>
    public int NextBoostLevel { get { return _nextBoostLevel; } set { _nextBoostLevel = value; } }
    public double FarmingSpeed { get { return _farmingSpeed; } set { _farmingSpeed = value; } }
    public int LastBoostLevel { get { return _lastBoostLevel; } set { _lastBoostLevel = value; } }
}
