// Stand-in for the Adjust SDK (com.adjust.sdk): trackEvent keeps each event's token and prints one line; nothing leaves
// the machine.
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		internal readonly string eventToken;

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
	}

	public static class Adjust
	{
		/// <summary>The token of every event tracked, in order (cleared by Headless.Reset).</summary>
		public static readonly List<string> Tracked = new List<string>();

		static Adjust() { UnityEngine.Headless.ResetHooks += Tracked.Clear; }

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Tracked.Add(adjustEvent.eventToken);
			Console.WriteLine("[Adjust] " + adjustEvent.eventToken);
		}
	}
}
