/*
 * Pairs a whole-number manager number with three float multipliers, one for each of the farm,
 * tractor and minivan manager kinds. Each value can be set at construction or through its property
 * and is stored unchanged.
 */
using UnityEngine;


public class mManagerCost
{
    private int _managerNumber;
    private float _farmManagerMultiplier;
    private float _tractorManagerMultiplier;
    private float _minivanManagerMultiplier;

    public mManagerCost()
    {

    }

    /// <summary>
    /// Takes no validation step, so a zero or negative multiplier is kept as given.
    /// </summary>
    public mManagerCost(int managerNumber, float farmManagerMultiplier, float tractorManagerMultiplier, float minivanManagerMultiplier)
    {
        _managerNumber = managerNumber;
        _farmManagerMultiplier = farmManagerMultiplier;
        _tractorManagerMultiplier = tractorManagerMultiplier;
        _minivanManagerMultiplier = minivanManagerMultiplier;
    }

    #region PROPERTIES
    /// <summary>
    /// Plain accessors with no side effects; reading or writing one multiplier leaves the others
    /// untouched.
    /// </summary>
    public int ManagerNumber
    {
        get { return _managerNumber; }
        set { _managerNumber = value; }
    }

    public float FarmManagerMultiplier
    {
        get { return _farmManagerMultiplier; }
        set { _farmManagerMultiplier = value; }
    }

    public float TractorManagerMultiplier
    {
        get { return _tractorManagerMultiplier; }
        set { _tractorManagerMultiplier = value; }
    }

    public float MinivanManagerMultiplier
    {
        get { return _minivanManagerMultiplier; }
        set { _minivanManagerMultiplier = value; }
    }
    #endregion
}
