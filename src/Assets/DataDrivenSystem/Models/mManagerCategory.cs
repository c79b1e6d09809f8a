/*
 * Pairs a manager type with four float chance values, one per boost kind. Nothing here checks that
 * the chances fall in a range or add up to any total, so any rule of that kind has to be kept by
 * whoever fills them.
 */
using UnityEngine;

public class mManagerCategory
{
    private ManagerType _managerType;
    private float _upgradeCostChance;
    private float _workingSpeedBoostChance;
    private float _movementSpeedBoostChance;
    private float _loadExpansionChance;


    /// <summary>
    /// Leaves the type at its zero enum value and all four chances at zero.
    /// </summary>
    public mManagerCategory()
    {

    }


    /// <summary>
    /// Stores the four chances exactly as passed, in the same order as the properties below.
    /// </summary>
    public mManagerCategory(ManagerType managerType, float upgradeCostChance, float workingSpeedBoostChance, float movementSpeedBoostChance, float loadExpansionChance)
	{
        _managerType = managerType;
        _upgradeCostChance = upgradeCostChance;
        _workingSpeedBoostChance = workingSpeedBoostChance;
        _movementSpeedBoostChance = movementSpeedBoostChance;
        _loadExpansionChance = loadExpansionChance;
	}
    public ManagerType ManagerType
    {
        get { return _managerType; }
        set { _managerType = value; }
    }

    public float UpgradeCostChance
    {
        get { return _upgradeCostChance; }
        set { _upgradeCostChance = value; }
    }

    public float WorkingSpeedBoostChance
    {
        get { return _workingSpeedBoostChance; }
        set { _workingSpeedBoostChance = value; }
    }

    public float MovementSpeedBoostChance
    {
        get { return _movementSpeedBoostChance; }
        set { _movementSpeedBoostChance = value; }
    }

    public float LoadExpansionChance
    {
        get { return _loadExpansionChance; }
        set { _loadExpansionChance = value; }
    }

}
