/*
 * Item of the notifications panel: it holds its model and label, and hands its button's taps back
 * to cNotifications.
 */
using UnityEngine;
using UnityEngine.UI;

public class rNotificationItem : MonoBehaviour
{
    public Button notificationButton;
    public Image notificationIcon;
    public Text notificationText;

    private mNotification notification;

    public void Awake()
    {
        // The listener is added once on wake. SetNotification may later swap the model it reports.
        notificationButton.onClick.AddListener(NotificationButtonClicked);
    }

    public void SetNotification(mNotification notificationModel, string text, Sprite icon)
    {
        notification = notificationModel;
        notificationText.text = text;
        if (icon != null)
        {
            notificationIcon.sprite = icon;
        }
    }

    public void NotificationButtonClicked()
    {
        Singleton<cNotifications>.Instance.NotificationClicked(notification);
    }
}
