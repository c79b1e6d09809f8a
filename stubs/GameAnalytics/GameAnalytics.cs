// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): keeps each design and resource event it is asked to send and
// prints one line; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Source = 1, Sink = 2 }

	public static class GameAnalytics
	{
		/// <summary>Every event sent, one line each as printed, in order (cleared by Headless.Reset).</summary>
		public static readonly List<string> Sent = new List<string>();

		static GameAnalytics() { UnityEngine.Headless.ResetHooks += Sent.Clear; }

		public static void NewDesignEvent(string eventName) { Keep("design " + eventName); }

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Keep("design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Keep("resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
		}

		static void Keep(string line)
		{
			Sent.Add(line);
			Console.WriteLine("[GameAnalytics] " + line);
		}
	}
}
