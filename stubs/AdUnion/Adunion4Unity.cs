// Stand-in for the AdUnion ad SDK's Unity bridge (Adunion4Unity): a video is ready, plays 2 s on the frame loop, then
// reports VideoResult (0 watched) through AdVedioCallBack; banner/full-screen ads record state. One line per ad shown.
using System;
using AdUnionPlugin;
using UnityEngine;

public class Adunion4Unity
{
	const float VideoSeconds = 2f;
	static Adunion4Unity instance;

	static Adunion4Unity()
	{
		Headless.ResetHooks += () =>
		{
			instance = null;
			VideoResult = 0;
			VideoReady = true;
			AdVedioCallBack.Instance.SetCallback(null);
		};
	}

	/// <summary>What the player does with the next videos: 0 watches to the end, 1 skips, 2 the video fails. Host/tests may
	/// set it; Headless.Reset puts it back to 0.</summary>
	public static int VideoResult = 0;

	/// <summary>Whether a video is ready (the SDK has one loaded). Host/tests may set it; Headless.Reset puts it back to true.</summary>
	public static bool VideoReady = true;

	/// <summary>The banner's placement while one is shown, else null.</summary>
	public string BannerPlacement { get; private set; }

	/// <summary>The full-screen ad's placement while one is open, else null.</summary>
	public string FullAdPlacement { get; private set; }

	/// <summary>The video being played, else null.</summary>
	public string VideoPlacement { get; private set; }

	public static Adunion4Unity Instance { get { return instance ?? (instance = new Adunion4Unity()); } }

	public bool IsVideoReadyPlay() { return VideoReady; }

	public void ShowVideoAd(string placement)
	{
		VideoPlacement = placement;
		int result = VideoReady ? VideoResult : 2;
		OutsideServices.Later.Run(VideoSeconds, () =>
		{
			VideoPlacement = null;
			Console.WriteLine("[Ad] video " + placement + " " + (result == 0 ? "watched" : result == 1 ? "skipped" : "failed"));
			AdVedioCallBack.Instance.Report(result);
		});
	}

	/// <summary>A standard 50 dp banner, in pixels; 0 while no banner is shown.</summary>
	public float GetBannerHeight() { return BannerPlacement != null ? 50f * Screen.dpi / 160f : 0f; }

	public void ShowBanner(string placement)
	{
		if (BannerPlacement == null) Console.WriteLine("[Ad] banner " + placement + " shown");
		BannerPlacement = placement;
	}

	public void CloseBanner() { BannerPlacement = null; }

	public void AndroidFullAd(string placement)
	{
		FullAdPlacement = placement;
		Console.WriteLine("[Ad] full-screen ad " + placement + " shown");
	}

	public void CloseWindow() { FullAdPlacement = null; }
}
