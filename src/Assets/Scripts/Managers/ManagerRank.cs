/// <summary>
/// Rank of a manager, ascending (managers are listed OrderByDescending(Rank), executives first).
/// Saved and read from the economy file by name.
/// </summary>
public enum ManagerRank
{
    Junior,
    Senior,
    Executive
}
