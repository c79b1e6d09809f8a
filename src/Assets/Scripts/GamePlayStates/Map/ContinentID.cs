/// <summary>
/// Continents of the world map. The value is the continent's index in mPlayer.ContinentsList (first = 0).
/// None ("not set") is above every index, so it is never taken for an unlocked continent.
/// </summary>
public enum ContinentID
{
    Crops = 0,
    GreenCrops = 1,
    MudCrops = 2,

    None = int.MaxValue
}
