/*
 * Holds the container that cNotifications places notification items in.
 */
using UnityEngine;

public class rNotifications : MonoBehaviour
{
    public RectTransform notificationsContainer;
}
