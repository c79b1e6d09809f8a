/// <summary>
/// Kind of reward given (cHUD.AnimateReward, spin wheel slots)
/// </summary>
public enum RewardType
{
    Cash,
    SuperCash,
    Multiplier
}
