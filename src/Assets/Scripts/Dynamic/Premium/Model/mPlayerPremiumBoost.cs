/// <summary>
/// Holds a boost multiplier and an end time, and works out the remaining time against the current
/// system time.
/// </summary>
public class mPlayerPremiumBoost
{
	public mPlayerPremiumBoost()
	{
		BoostMultiplier = 1;
	}

	public mPlayerPremiumBoost(int boostMultiplier, int boostEndTime)
	{
		BoostMultiplier = boostMultiplier;
		BoostEndTime = boostEndTime;
	}

	public int BoostMultiplier { get; set; }
	public int BoostEndTime { get; set; }
	public int BoostRemainingTime
	{
		get
		{
			int result = Singleton<cUtils>.Instance.GetTimeDifference(BoostEndTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
			// An end time already passed gives 0, never a negative value.
			return result <= 0 ? 0 : result;
		}
	}
}
