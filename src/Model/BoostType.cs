/// <summary>
/// Type of a premium boost; read as a number from the economy file ([PREMIUM BOOSTS] column 0) and the saved inventory
/// </summary>
public enum BoostType
{
	InstantCash = 0,
	EarningMultiplier = 1
}
