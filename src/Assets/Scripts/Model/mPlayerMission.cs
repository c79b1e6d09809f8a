/// <summary>
/// Player's saved state of one mission (cMasterPrefs.SaveMissionState / LoadMissionState)
/// </summary>
public class mPlayerMission
{
    /// <summary>
    /// ID of the mission (row index in the economy file)
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// Value reached so far
    /// </summary>
    public double CurrentPrimaryValue { get; set; }

    /// <summary>
    /// Kept apart from Claimed. vMissions shows Claim only while Completed is set and Claimed is
    /// not.
    /// </summary>
    public bool Completed { get; set; }

    public bool Claimed { get; set; }
}
