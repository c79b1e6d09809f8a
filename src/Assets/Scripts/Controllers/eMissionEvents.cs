/// <summary>
/// What happens in the game, reported to the missions (cMissions.UpdateMissions) under its MissionCategory.
/// A mission's target is its primary value; where a mission also names a thing (the farm to upgrade),
/// that is its secondary value.
/// </summary>
public static class eMissionEvents
{
    /// <summary>
    /// Number of farms the region now has
    /// </summary>
    public static void UpdateAddFarmMission(int farmCount)
    {
        // Absolute count, so it replaces the mission's progress rather than adding to it.
        cMissions.Instance.UpdateMissions(MissionCategory.AddFarm, farmCount);
    }

    /// <summary>
    /// Farm farmNumber reached level
    /// </summary>
    public static void UpdateUpgradeFarmMission(int farmNumber, int level)
    {
        // The farm number goes in as the secondary value, so only missions naming this farm move.
        cMissions.Instance.UpdateMissions(MissionCategory.UpgradeFarm, level, farmNumber);
    }

    /// <summary>
    /// count more managers hired
    /// </summary>
    public static void UpdateHireManagersMission(int count)
    {
        // Incremental: each call adds count to the stored progress.
        cMissions.Instance.UpdateMissions(MissionCategory.HireManagers, count, true);
    }

    /// <summary>
    /// Tractor (collection) level reached
    /// </summary>
    public static void UpdateCollectionLevelMission(int tractorLevel)
    {
        cMissions.Instance.UpdateMissions(MissionCategory.CollectionLevel, tractorLevel);
    }

    /// <summary>
    /// Mini-van (shipping) level reached
    /// </summary>
    public static void UpdateShippingLevelMission(int miniVanLevel)
    {
        cMissions.Instance.UpdateMissions(MissionCategory.ShippingLevel, miniVanLevel);
    }

    /// <summary>
    /// count more manager boosts applied
    /// </summary>
    public static void UpdateApplyManagerBoostsMission(int count)
    {
        cMissions.Instance.UpdateMissions(MissionCategory.ApplyManagerBoosts, count, true);
    }

    /// <summary>
    /// The idle income per second changed
    /// </summary>
    public static void UpdateIdleCashMission()
    {
        cMissions.Instance.UpdateMissions(MissionCategory.IdleCash, cPlayer.Instance.GetIdleCash());
    }

    /// <summary>
    /// count more birds tapped
    /// </summary>
    public static void UpdateBirdTapMission(int count)
    {
        cMissions.Instance.UpdateMissions(MissionCategory.BirdTap, count, true);
    }

    /// <summary>
    /// The player is in this crop (region); a crop counts as continent * 5 + region, as the mission texts read it
    /// </summary>
    public static void UpdateUnlockCropMission(ContinentID continentID, RegionID regionID)
    {
        // For example, continent 2 region 3 gives 13. Decoding needs every RegionID below 5.
        cMissions.Instance.UpdateMissions(MissionCategory.UnlockCrop, (int)continentID * 5 + (int)regionID);
    }
}
