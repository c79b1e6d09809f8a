/*
 * Builds the panel once through cViewStack in Open, then puts item prefabs into its container and
 * tracks each shown model with its item. Open must come before adding, showing, hiding or
 * AdjustForIPhoneX, because they all use notificationsView. An item's button calls
 * NotificationClicked, which plays the click sound, removes the entry if the model asks for it,
 * and then runs the model's callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game notifications side panel (gift video, daily bonus, completed mission...): one entry per kind,
/// tapping an entry runs its callback.
/// </summary>
public class cNotifications : Singleton<cNotifications>
{
    private rNotifications notificationsView;
    /// <summary>
    /// Keyed by the model object itself. One entry per kind is kept by AddNotification, not by the
    /// map.
    /// </summary>
    private Dictionary<mNotification, rNotificationItem> notificationItems = new Dictionary<mNotification, rNotificationItem>();

    public void Open()
    {
        notificationItems = new Dictionary<mNotification, rNotificationItem>();

        GameObject notificationsObject = Singleton<cViewStack>.Instance.CreateView("Notifications", GameState.HUD, null, ViewScreenType.FullScreenMenu, Layer.Medium);
        cUtils.ResetRectTranformOffset(notificationsObject);
        notificationsView = notificationsObject.GetComponent<rNotifications>();
    }

    public void AddNotification(NotificationType type, System.Action<mNotification> onClick, bool removeOnClick)
    {
        AddNotification(new mNotification(type, onClick, removeOnClick));
    }

    /// <summary>
    /// Shows the notification in the panel, in place of an entry of the same kind
    /// </summary>
    public void AddNotification(mNotification notification)
    {
        // Adding a second DailyBonus first removes and destroys the first one, so the newer entry
        // takes its place.
        RemoveNotification(notification.Type);

        rNotificationItem item = Object.Instantiate(Resources.Load<rNotificationItem>("NotificationItem"), notificationsView.notificationsContainer, false);
        item.name = "Notification" + notification.Type;
        // The icon is loaded by the kind's name, e.g. NotificationIcon_DailyBonus. If none loads,
        // the prefab's own icon stays.
        item.SetNotification(notification, GetNotificationText(notification.Type), Resources.Load<Sprite>("NotificationIcon_" + notification.Type));

        notificationItems[notification] = item;
    }

    public void RemoveNotification(NotificationType type)
    {
        // Iterates a copy of the keys because removing from the dictionary while enumerating it
        // would throw.
        List<mNotification> notifications = new List<mNotification>(notificationItems.Keys);
        foreach (mNotification notification in notifications)
        {
            if (notification.Type == type)
            {
                RemoveNotification(notification);
            }
        }
    }

    private void RemoveNotification(mNotification notification)
    {
        rNotificationItem item;
        if (notificationItems.TryGetValue(notification, out item))
        {
            notificationItems.Remove(notification);
            // Unity's null check: an item that is already destroyed is only dropped from the map.
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
    }

    public void NotificationClicked(mNotification notification)
    {
        // Taps on entries no longer tracked are ignored, such as one already removed on its first
        // tap.
        if (!notificationItems.ContainsKey(notification))
        {
            return;
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);

        if (notification.RemoveOnClick)
        {
            // Removed before the callback runs, so the callback already sees the panel without
            // this entry.
            RemoveNotification(notification);
        }

        notification.Click();
    }

    public void ShowNotificationsPanel()
    {
        notificationsView.gameObject.SetActive(true);
    }

    public void HideNotificationsPanel()
    {
        notificationsView.gameObject.SetActive(false);
    }

    public void AdjustForIPhoneX()
    {
        Vector2 position = notificationsView.notificationsContainer.anchoredPosition;
        // Each call moves the container 45 units further down, so two calls move it 90.
        position.y -= 45.0f;
        notificationsView.notificationsContainer.anchoredPosition = position;
    }

    private string GetNotificationText(NotificationType type)
    {
        switch (type)
        {
            case NotificationType.VideoAd:
                return "Free Gift!";
            case NotificationType.DailyBonus:
                return "Daily Bonus!";
            case NotificationType.MissionComplete:
                return "Mission Complete!";
        }
        return string.Empty;
    }
}
