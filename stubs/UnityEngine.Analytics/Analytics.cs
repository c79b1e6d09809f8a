// Stand-in for Unity Analytics (UnityEngine.Analytics): CustomEvent records each event it is asked to send (name and
// a copy of its data) and prints one line; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>Every custom event sent, in order (cleared by Headless.Reset).</summary>
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Sent = new List<KeyValuePair<string, Dictionary<string, object>>>();

		static Analytics() { Headless.ResetHooks += Sent.Clear; }

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> data = eventData != null ? new Dictionary<string, object>(eventData) : new Dictionary<string, object>();
			Sent.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
			Console.WriteLine("[Analytics] " + customEventName + string.Concat(data.Select(p => " " + p.Key + "=" + p.Value)));
		}
	}
}
