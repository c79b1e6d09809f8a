using System;

/// <summary>
/// A mission: its economy data together with the player's state of it
/// </summary>
public class mMission
{
    /// <summary>
    /// Neither argument is checked. ID needs State and Category needs Data, so both must be
    /// non-null before those are read.
    /// </summary>
    public mMission(mGameMission data, mPlayerMission state)
    {
        Data = data;
        State = state;
    }

    /// <summary>
    /// Economy data of the mission
    /// </summary>
    public mGameMission Data { get; private set; }

    /// <summary>
    /// Player's state of the mission
    /// </summary>
    public mPlayerMission State { get; private set; }

    public int ID
    {
        get { return State.ID; }
    }

    public MissionCategory Category
    {
        get { return Data.Category; }
    }

    /// <summary>
    /// Share of the target reached, 1 or more when the target is reached
    /// </summary>
    public float Progress
    {
        // This is plain double division, e.g. 30 of 120 gives 0.25. A target of 0 gives infinity,
        // or NaN when the current value is also 0.
        get { return (float)(State.CurrentPrimaryValue / Data.PrimaryTargetValue); }
    }

    /// <summary>
    /// What is still missing to reach the target
    /// </summary>
    public double RemainingPrimaryTargetValue
    {
        // Clamped at 0, so overshooting gives 0: target 100, current 130 gives 0, not -30.
        get { return Math.Max(0d, Data.PrimaryTargetValue - State.CurrentPrimaryValue); }
    }
}
