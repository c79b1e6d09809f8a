/*
 * Pairs a manager type with three float chances for the executive, senior and junior levels,
 * stored as given with no checks on range or sum.
 */
using UnityEngine;

public class mManagerLevel
{
    private ManagerType _managerType;
    private float _exectiveChances;
    private float _seniorChances;
    private float _juniorChances;


    /// <summary>
    /// Leaves the type at its zero enum value and every chance at zero.
    /// </summary>
    public mManagerLevel()
    {

    }

	/// <summary>
	/// Assigns the chances in executive, senior, junior order, matching the parameter order.
	/// </summary>
	public mManagerLevel(ManagerType managerType, float exectiveChances, float seniorChances, float juniorChances)
    {
            _managerType = managerType;
            _exectiveChances = exectiveChances;
            _seniorChances = seniorChances;
            _juniorChances = juniorChances;
	}

    public ManagerType ManagerType
    {
        get { return _managerType; }
        set { _managerType = value; }
    }

    public float ExectiveChances
    {
        get { return _exectiveChances; }
        set { _exectiveChances = value; }
    }

    public float SeniorChances
    {
        get { return _seniorChances; }
        set { _seniorChances = value; }
    }

    public float JuniorChances
    {
        get { return _juniorChances; }
        set { _juniorChances = value; }
    }
}
