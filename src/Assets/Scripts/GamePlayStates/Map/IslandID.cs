/// <summary>
/// Islands of the world map (rIsland); they only show "Coming Soon!" and no island is named in the code yet
/// </summary>
public enum IslandID
{
}
