/// <summary>
/// What a mission counts (one per eMissionEvents.Update...Mission). Read as a number from the economy file
/// ([MISSIONS] column 1) and used as the index of the mission texts in the language file.
/// </summary>
public enum MissionCategory
{
    /// <summary>
    /// These numbers are stored in the economy file and index the texts, so they must not change.
    /// </summary>
    AddFarm = 0,
    UpgradeFarm = 1,
    HireManagers = 2,
    CollectionLevel = 3,
    ShippingLevel = 4,
    ApplyManagerBoosts = 5,
    IdleCash = 6,
    BirdTap = 7,
    UnlockCrop = 8
}
