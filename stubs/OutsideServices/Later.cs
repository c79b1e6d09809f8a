// Part of the outside-service stand-ins (ads, PlayFab): their answers come back on the headless frame loop, as a real
// SDK's come back on Unity's main thread some frames after the call, never inside the call itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OutsideServices
{
	internal static class Later
	{
		sealed class Pending
		{
			public float seconds;
			public int frame;
			public Action action;
		}

		static readonly List<Pending> pending = new List<Pending>();

		static Later()
		{
			Headless.FrameUpdaters += Update;
			Headless.ResetHooks += pending.Clear;
		}

		/// <summary>Runs the action once the given seconds of unscaled time have passed, counted from the next frame (0: the next frame).</summary>
		internal static void Run(float seconds, Action action)
		{
			pending.Add(new Pending { seconds = seconds, frame = Time.frameCount, action = action });
		}

		static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Pending p in pending.ToArray())
			{
				if (p.frame == Time.frameCount) continue;
				p.seconds -= unscaledDeltaTime;
				if (p.seconds > 1e-5f) continue;
				pending.Remove(p);
				try { p.action(); }
				catch (Exception e)
				{
					Headless.Exceptions.Add(e);
					Debug.LogException(e);
				}
			}
		}
	}
}
