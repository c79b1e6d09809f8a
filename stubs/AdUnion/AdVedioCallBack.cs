// Stand-in for the AdUnion SDK's video callback glue (AdUnionPlugin.AdVedioCallBack): holds the game's callback and
// hands it the result of the video when Adunion4Unity's video ends (0 watched, 1 skipped, 2 failed), once.
using System;

namespace AdUnionPlugin
{
	public class AdVedioCallBack
	{
		static AdVedioCallBack instance;
		Action<int> callback;

		public static AdVedioCallBack Instance { get { return instance ?? (instance = new AdVedioCallBack()); } }

		public void SetCallback(Action<int> onResult) { callback = onResult; }

		internal void Report(int result)
		{
			Action<int> call = callback;
			callback = null;
			if (call != null) call(result);
		}
	}
}
