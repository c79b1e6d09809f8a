// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, the UI module): the DOxxx tweens the game starts on
// Transform, RectTransform, Graphic, Image and ScrollRect (moves, scales, rotations, colours, punch, shake), and DOKill.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Transform

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
		}

		/// <summary>Turns the local Euler angles to endValue: the shortest way per axis (Fast), or exactly as given (FastBeyond360).</summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Add(new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v),
				endValue, duration, null, mode == RotateMode.Fast ? ShortestAngles : (System.Func<Vector3, Vector3, Vector3>)null));
		}

		static Vector3 ShortestAngles(Vector3 from, Vector3 to)
		{
			return new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
		}

		static float DeltaAngle(float from, float to)
		{
			float d = Mathf.Repeat(to - from, 360f);
			return d > 180f ? d - 360f : d;
		}

		/// <summary>
		/// Punches the scale by punch and lets it swing back: vibrato + 1 swings, each one smaller, those that go below the
		/// start scaled by elasticity (0 none, 1 as far as the others); it ends at the scale it started with.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			int swings = Mathf.Max(1, vibrato) + 1;
			return DOTween.Add(new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, punch, duration,
				(start, p, t) => start + p * Swing(t, swings, elasticity)));
		}

		static float Swing(float t, int swings, float elasticity)
		{
			if (t <= 0f || t >= 1f) return 0f;
			float at = t * swings;
			int k = (int)at;
			float amplitude = 1f - (float)k / swings;
			if (k % 2 == 1) amplitude *= -elasticity;
			return amplitude * Mathf.Sin(Mathf.PI * (at - k));
		}

		#endregion

		#region RectTransform

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return Float(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
		}

		/// <summary>
		/// Shakes the anchored position: ten jumps a second to points up to strength away, each one turning back from the
		/// last by up to 90 degrees either way and smaller than the one before; it ends where it started.
		/// </summary>
		public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength)
		{
			const int vibrato = 10;
			const float randomness = 90f;
			int jumps = Mathf.Max(2, Mathf.RoundToInt(vibrato * duration));
			List<Vector2> points = new List<Vector2> { Vector2.zero };
			float angle = Random.Range(0f, 360f);
			for (int k = 0; k < jumps; k++)
			{
				float size = strength * (1f - (float)k / jumps);
				points.Add(new Vector2(Mathf.Cos(angle * Mathf.PI / 180f), Mathf.Sin(angle * Mathf.PI / 180f)) * size);
				angle += 180f + Random.Range(-randomness, randomness);
			}
			points.Add(Vector2.zero);
			return DOTween.Add(new TweenerCore<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, Vector2.zero, duration,
				(start, unused, t) => start + Along(points, t)));
		}

		static Vector2 Along(List<Vector2> points, float t)
		{
			float at = Mathf.Clamp01(t) * (points.Count - 1);
			int i = Mathf.Min((int)at, points.Count - 2);
			return Vector2.Lerp(points[i], points[i + 1], at - i);
		}

		#endregion

		#region UI

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration));
		}

		/// <summary>Fades the colour's alpha.</summary>
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
		}

		public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Vector2>(target, () => target.normalizedPosition, v => target.normalizedPosition = v, endValue, duration));
		}

		public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
		{
			return Float(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration);
		}

		#endregion

		/// <summary>Kills the tweens that have this target (bringing them to their end first when complete is true).</summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.KillTarget(target, complete); }

		static Tweener Float(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<float>(target, getter, setter, endValue, duration));
		}

		static Tweener Vector(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Vector3>(target, getter, setter, endValue, duration));
		}
	}

	public enum RotateMode { Fast, FastBeyond360 }
}
