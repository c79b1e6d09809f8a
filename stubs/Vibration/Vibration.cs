// Stand-in for the vibration plugin (Vibration.Vibrate, here in gs.sx2, the namespace that cGameAudio imports for it)
// and the Taptic plugin's ImpactFeedback: records every vibration asked for; nothing shakes.
using System.Collections.Generic;

namespace gs.sx2
{
	public static class Vibration
	{
		/// <summary>Every vibration asked for, in order: (milliseconds, iOS impact feedback); cleared by Headless.Reset.</summary>
		public static readonly List<KeyValuePair<long, TapticPlugin.ImpactFeedback>> Vibrations = new List<KeyValuePair<long, TapticPlugin.ImpactFeedback>>();

		static Vibration() { UnityEngine.Headless.ResetHooks += Vibrations.Clear; }

		public static void Vibrate(long milliseconds, TapticPlugin.ImpactFeedback feedback)
		{
			Vibrations.Add(new KeyValuePair<long, TapticPlugin.ImpactFeedback>(milliseconds, feedback));
		}
	}
}

namespace TapticPlugin
{
	public enum ImpactFeedback { Light }
}
