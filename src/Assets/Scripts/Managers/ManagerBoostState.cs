/// <summary>
/// State of a manager's boost: Ready to use, Boosting while active, Waiting until it is ready again
/// </summary>
public enum ManagerBoostState
{
    Ready,
    Boosting,
    Waiting
}
