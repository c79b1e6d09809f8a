/// <summary>
/// An empty class that declares no fields, properties or methods at all.
/// </summary>
public class kMissions
{
}
