// Stand-in for DOTween (DG.Tweening): tweens, sequences and the DOTween manager, run on the headless frame loop:
// values move with their ease after their delay, for their loops, at their timeScale; callbacks fire when due.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	/// <summary>Anything that runs over time: a tweener or a sequence. Its position is its elapsed time after the delay.</summary>
	public abstract class Tween
	{
		public float timeScale = 1f;
		internal object target;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool active = true, started, completed;
		internal Sequence parent;
		internal UnityEngine.Object link;
		internal float elapsedDelay, position;

		/// <summary>The length of one loop.</summary>
		internal abstract float Duration { get; }

		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : Duration * loops; } }

		/// <summary>Moves a root tween on by a frame's time.</summary>
		internal void Advance(float deltaTime)
		{
			if (!active) return;
			if (this is Tweener && TargetLost || !ReferenceEquals(link, null) && link == null)
			{
				DOTween.Kill(this);
				return;
			}
			float dt = deltaTime * timeScale;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			Goto(position + dt);
			if (active && completed) DOTween.Kill(this);
		}

		/// <summary>Goes forward to the given position: applies the values there and fires what lies on the way.</summary>
		internal void Goto(float to)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			float full = FullDuration;
			if (to > full) to = full;
			position = to;
			Render(to);
			if (!active || completed || to < full) return;
			completed = true;
			Fire(onComplete);
		}

		internal abstract void Startup();

		/// <summary>Applies the state at a position reached going forward.</summary>
		internal abstract void Render(float to);

		internal void Deactivate() { active = false; }

		/// <summary>A target destroyed in the meantime (as DOTween's safe mode finds it: the tween can no longer set it).</summary>
		internal bool TargetLost { get { return target is UnityEngine.Object o && o == null; } }

		/// <summary>Runs a callback; an exception in it is logged and the tweens go on, as in DOTween's safe mode (which takes
		/// care of a callback that meets a destroyed object with a warning).</summary>
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (MissingReferenceException e) { Debug.LogWarning("DOTween safe mode: an error inside a tween callback was taken care of: " + e.Message); }
			catch (Exception e)
			{
				Headless.Exceptions.Add(e);
				Debug.LogException(e);
			}
		}
	}

	/// <summary>A tween that moves one value from where it is at its start to an end value.</summary>
	public abstract class Tweener : Tween
	{
		internal float duration;
		internal bool relative;

		internal override float Duration { get { return duration; } }

		/// <summary>Where in its way (0 start .. 1 end, eased) the value is at a position, with loops.</summary>
		internal float Progress(float at)
		{
			if (duration <= 0f) return 1f;
			float full = FullDuration;
			int loop;
			float inLoop;
			if (at >= full)
			{
				loop = loops - 1;
				inLoop = duration;
			}
			else
			{
				loop = (int)Math.Floor(at / duration);
				inLoop = at - loop * duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1) inLoop = duration - inLoop;
			return Eases.Evaluate(ease, inLoop / duration);
		}
	}

	/// <summary>A timeline of tweens, intervals and callbacks, played as one tween.</summary>
	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> items = new List<Item>();
		float duration, lastInsert;

		internal Sequence() { ease = Ease.Linear; }

		internal override float Duration { get { return duration; } }

		public Sequence Append(Tween t) { return Insert(duration, t); }

		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence AppendInterval(float interval)
		{
			if (CanAdd()) duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			if (CanAdd() && callback != null) items.Add(new Item { at = duration, callback = callback });
			return this;
		}

		Sequence Insert(float at, Tween t)
		{
			if (!CanAdd()) return this;
			if (t == null || !t.active || t.parent != null || t.started)
			{
				Debug.LogWarning("DOTween: a tween that is killed, nested or already started can't be added to a Sequence");
				return this;
			}
			t.parent = this;
			if (t.loops < 0) t.loops = 1;
			lastInsert = at;
			Item item = new Item { at = at + t.delay, tween = t };
			items.Add(item);
			duration = Math.Max(duration, item.at + t.FullDuration);
			return this;
		}

		/// <summary>A sequence takes new elements only until it starts.</summary>
		bool CanAdd()
		{
			if (active && !started) return true;
			Debug.LogWarning("DOTween: a Sequence that is killed or has started can't take new elements");
			return false;
		}

		internal override void Startup()
		{
			List<Item> ordered = items.OrderBy(i => i.at).ToList();
			items.Clear();
			items.AddRange(ordered);
		}

		internal override void Render(float to)
		{
			float at = duration > 0f ? duration * Eases.Evaluate(ease, to / duration) : 0f;
			foreach (Item item in items)
			{
				if (at < item.at) continue;
				if (item.callback != null)
				{
					if (item.fired) continue;
					item.fired = true;
					Fire(item.callback);
				}
				else if (item.tween.active && !item.tween.completed)
				{
					item.tween.Goto(at - item.at);
				}
				if (!active) return;
			}
		}

		internal void KillNested()
		{
			foreach (Item item in items)
			{
				if (item.tween == null) continue;
				if (item.tween is Sequence s) s.KillNested();
				item.tween.Deactivate();
			}
		}
	}

	/// <summary>The manager: every root tween, moved once a frame after LateUpdate.</summary>
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Headless.FrameUpdaters += Update;
			Headless.ResetHooks += KillEverything;
		}

		public static Sequence Sequence() { return Add(new Sequence()); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float>(null, getter, setter, endValue, duration));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3>(null, getter, setter, endValue, duration));
		}

		internal static T Add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		/// <summary>Kills (completing first, when asked) the root tweens that have this target; returns how many.</summary>
		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.parent != null || !ReferenceEquals(t.target, target)) continue;
				Complete(t, complete);
				Kill(t);
				count++;
			}
			return count;
		}

		internal static void Complete(Tween t, bool complete)
		{
			if (complete && t.active && t.loops >= 0 && !t.completed) t.Goto(t.FullDuration);
		}

		internal static void Kill(Tween t)
		{
			if (t is Sequence s) s.KillNested();
			t.Deactivate();
		}

		static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active && t.parent == null) t.Advance(deltaTime);
			}
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		static void KillEverything()
		{
			foreach (Tween t in tweens.ToArray()) Kill(t);
			tweens.Clear();
		}
	}
}
