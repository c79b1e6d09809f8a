/*
 * Holds cost data for one level range: a start and end level plus parallel arrays of float
 * multipliers and double initial costs.
 */
using UnityEngine;

public class mCostFactors
{
    private int _startLevel;
    private int _endLevel;
    private float[] _costMultiplier;
    private double[] _initialCost;

    public mCostFactors()
    {
        // The default arrays have one slot each, and both levels stay zero.
        _costMultiplier = new float[1];
        _initialCost = new double[1];
    }

    public mCostFactors(int factorsCount)
    {
        // Both arrays get the same length, so index i pairs a multiplier with an initial cost.
        _costMultiplier = new float[factorsCount];
        _initialCost = new double[factorsCount];
    }

    public mCostFactors(int startLevel, int endLevel, float[] costMultiplier, double[] initialCost)
    {
        _startLevel = startLevel;
        _endLevel = endLevel;
        // The array references are stored as given, not copied, so later changes by the caller
        // show up here, and the getters hand out the same arrays.
        _costMultiplier = costMultiplier;
        _initialCost = initialCost;
    }

    #region Properties
    public float[] CostMultiplier
    {
        get
        {
            return _costMultiplier;
        }
        set
        {
            _costMultiplier = value;
        }
    }

    public double[] InitialCost
    {
        get
        {
            return _initialCost;
        }
        set
        {
            _initialCost = value;
        }
    }

    public int StartLevel
    {
        get
        {
            return _startLevel;
        }
        set
        {
            _startLevel = value;
        }
    }

    public int EndLevel
    {
        get
        {
            return _endLevel;
        }
        set
        {
            _endLevel = value;
        }
    }
    #endregion
}
