/// <summary>
/// Regions (crops) of a continent, five per continent on the map.
/// The value is the region's index in mContinent.RegionList (first = 0).
/// None ("not set") is above every index: loops over Enum.GetValues(typeof(RegionID)) meet it last,
/// and cPlayer's "index < RegionList.Count" checks treat it as a region not unlocked.
/// </summary>
public enum RegionID
{
    Corn = 0,
    Tomatto = 1,
    Wheat = 2,
    Potato = 3,
    Carrot = 4,

    None = int.MaxValue
}
