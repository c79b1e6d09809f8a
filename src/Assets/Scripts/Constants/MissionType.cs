/// <summary>
/// When a mission's progress is counted (cMissions.UpdateMissions). Read as a number from the economy file
/// ([MISSIONS] column 3).
/// </summary>
public enum MissionType
{
    /// <summary>counted at any time, also before the mission is the current one</summary>
    NONE = 0,
    /// <summary>counted only while it is the current mission</summary>
    CurrentOnly = 1
}
