/*
 * Plain data holder for a tractor's state: level, load, movement and loading speeds, and the next
 * and last boost levels, with a copy constructor for independent snapshots.
 */
using UnityEngine;

public class mTractor
{
    private int _level;
    private double _load;
    private double _movementSpeed;
    private double _loadingSpeed;
    private int _nextBoostLevel;
    private int _lastBoostLevel;

    /// <summary>
    /// Leaves every field at zero.
    /// </summary>
    public mTractor()
    {
    }

    /// <summary>
    /// All six fields are value types, so the copy shares nothing with the source; a null source
    /// throws NullReferenceException.
    /// </summary>
    public mTractor(mTractor tractor)
    {
        _level = tractor.Level;
        _load = tractor.Load;
        _movementSpeed = tractor.MovementSpeed;
        _loadingSpeed = tractor.LoadingSpeed;
        _nextBoostLevel = tractor.NextBoostLevel;
        _lastBoostLevel = tractor.LastBoostLevel;
    }

    /// <summary>
    /// Arguments are taken in field order; swapping the two speeds or the two boost levels still
    /// compiles because their types match.
    /// </summary>
    public mTractor(int level, double load, double movementSpeed, double loadingSpeed, int nextBoostLevel, int lastBoostLevel)
    {
        _level = level;
        _load = load;
        _movementSpeed = movementSpeed;
        _loadingSpeed = loadingSpeed;
        _nextBoostLevel = nextBoostLevel;
        _lastBoostLevel = lastBoostLevel;
    }

    #region Properties
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

    public double Load
    {
        get
        {
            return _load;
        }
        set
        {
            _load = value;
        }
    }

    public double MovementSpeed
    {
        get
        {
            return _movementSpeed;
        }
        set
        {
            _movementSpeed = value;
        }
    }

    public double LoadingSpeed
    {
        get
        {
            return _loadingSpeed;
        }
        set
        {
            _loadingSpeed = value;
        }
    }

    /// <summary>
    /// No check keeps NextBoostLevel above LastBoostLevel or Level; callers set both freely.
    /// </summary>
    public int NextBoostLevel
    {
        get
        {
            return _nextBoostLevel;
        }
        set
        {
            _nextBoostLevel = value;
        }
    }

    public int LastBoostLevel
    {
        get
        {
            return _lastBoostLevel;
        }
        set
        {
            _lastBoostLevel = value;
        }
    }
    #endregion
}
