/// <summary>
/// Mission as the economy file describes it ([MISSIONS]); its ID is its row index
/// </summary>
public class mGameMission
{
    /// <summary>
    /// What the mission counts
    /// </summary>
    public MissionCategory Category { get; set; }

    /// <summary>
    /// Value to reach
    /// </summary>
    public double PrimaryTargetValue { get; set; }

    /// <summary>
    /// Value the counted event must carry (e.g. the farm number), -1 when the mission has none
    /// </summary>
    public double SecondaryTargetValue { get; set; }

    /// <summary>
    /// When the progress is counted
    /// </summary>
    public MissionType Type { get; set; }

    /// <summary>
    /// Reward given when the mission is claimed
    /// </summary>
    public ICurrencyReward Reward { get; set; }
}
