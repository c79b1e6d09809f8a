/// <summary>
/// What a manager runs. Saved and read from the economy file by name.
/// </summary>
public enum ManagerType
{
    Farmer,
    Tractor,
    MiniVan
}
