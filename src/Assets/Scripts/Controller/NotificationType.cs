/// <summary>
/// Kinds of entries in the in-game notifications panel (cNotifications)
/// </summary>
public enum NotificationType
{
    VideoAd,
    DailyBonus,
    MissionComplete
}
