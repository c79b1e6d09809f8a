// Stand-in for the device's local notifications (Unity Mobile Notifications, Unity.Notifications.Android): keeps what
// the game schedules (on a registered channel, as Android needs) and cancels, and prints one line for each.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
	public enum Importance { Default = 3 }

	public struct AndroidNotificationChannel
	{
		public string Id;
		public string Name;

		public AndroidNotificationChannel(string id, string name, string description, Importance importance)
		{
			Id = id;
			Name = name;
		}
	}

	public struct AndroidNotification
	{
		public string Title;
		public string Text;
		public DateTime FireTime;
		public string SmallIcon;
		public string LargeIcon;

		public AndroidNotification(string title, string text, DateTime fireTime)
		{
			Title = title;
			Text = text;
			FireTime = fireTime;
			SmallIcon = null;
			LargeIcon = null;
		}
	}

	public static class AndroidNotificationCenter
	{
		static readonly HashSet<string> channels = new HashSet<string>();

		/// <summary>The notifications waiting on the device, by id (cleared by Headless.Reset).</summary>
		public static readonly SortedDictionary<int, AndroidNotification> Scheduled = new SortedDictionary<int, AndroidNotification>();

		static AndroidNotificationCenter()
		{
			UnityEngine.Headless.ResetHooks += () => { channels.Clear(); Scheduled.Clear(); };
		}

		public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
		{
			channels.Add(channel.Id);
		}

		public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
		{
			if (!channels.Contains(channelId))
			{
				Console.WriteLine("[Notification] #" + id + " not scheduled: no channel " + channelId);
				return;
			}
			Scheduled[id] = notification;
			Console.WriteLine("[Notification] #" + id + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.Title + ": " + notification.Text);
		}

		public static void CancelAllNotifications()
		{
			Console.WriteLine("[Notification] cancelled " + Scheduled.Count);
			Scheduled.Clear();
		}
	}
}
