using UnityEngine;

/// <summary>
/// Opened with the other services at loading. The game's own notifications are local ones, scheduled and
/// cancelled by cLocalNotification, so there is nothing more to set up here.
/// </summary>
public class cGameNotificationHandler : Singleton<cGameNotificationHandler>
{
    public void Open()
    {
    }
}
