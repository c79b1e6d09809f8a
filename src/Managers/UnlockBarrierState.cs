/// <summary>
/// State of the bridge (barrier) before a group of farms
/// </summary>
public enum UnlockBarrierState
{
	Inactive,
	Active,
	Complete
}
