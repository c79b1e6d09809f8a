/*
 * Keeps three separate integer counts, one each for farm, tractor and minivan managers, settable
 * together or one at a time.
 */
using UnityEngine;



public class mManagerCount
{
    private int _farmManagerCount;
    private int _tractorManagerCount;
    private int _minivanManagerCount;


    /// <summary>
    /// Starts all three counts at zero.
    /// </summary>
    public mManagerCount()
    {

    }

    /// <summary>
    /// Accepts any integers, including negatives, without checking them.
    /// </summary>
    public mManagerCount(int farmManagerCount, int tractorManagerCount, int minivanManagerCount)
    {
        _farmManagerCount = farmManagerCount;
        _tractorManagerCount = tractorManagerCount;
        _minivanManagerCount = minivanManagerCount;
    }


    public int FarmManagerCount
    {
        get { return _farmManagerCount; }
        set { _farmManagerCount = value; }
    }

    public int TractorManagerCount
    {
        get { return _tractorManagerCount; }
        set { _tractorManagerCount = value; }
    }

    public int MinivanManagerCount
    {
        get { return _minivanManagerCount; }
        set { _minivanManagerCount = value; }
    }

}
