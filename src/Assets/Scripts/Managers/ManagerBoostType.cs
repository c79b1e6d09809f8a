/// <summary>
/// What a manager's boost improves. Saved by name.
/// </summary>
public enum ManagerBoostType
{
    UpgradeCost,
    WorkingSpeed,
    MovementSpeed,
    LoadExpansion
}
