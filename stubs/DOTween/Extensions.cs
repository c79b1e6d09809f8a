// Stand-in for DOTween's settings and control extensions (TweenSettingsExtensions, TweenExtensions): the ones the
// game chains on its tweens and sequences.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>Waits this long before starting; in a Sequence the delay comes before the tween's place.</summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// <summary>-1 loops for ever (inside a Sequence an endless tween plays once).</summary>
		public static Tweener SetLoops(this Tweener t, int loops, LoopType loopType = LoopType.Restart)
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		/// <summary>The end value is added to the start value (read when the tween starts).</summary>
		public static T SetRelative<T>(this T t) where T : Tweener
		{
			t.relative = true;
			return t;
		}

		/// <summary>The object DOKill finds the tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		/// <summary>The tween is killed when this GameObject is destroyed.</summary>
		public static T SetLink<T>(this T t, UnityEngine.GameObject gameObject) where T : Tween
		{
			t.link = gameObject;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Plays the tween; tweens play from their creation, so a new one is already playing.</summary>
		public static T Play<T>(this T t) where T : Tween { return t; }

		/// <summary>Kills the tween, after bringing it to its end (values and callbacks) when complete is true.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.active) return;
			DOTween.Complete(t, complete);
			DOTween.Kill(t);
		}
	}
}
