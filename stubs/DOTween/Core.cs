// Stand-in for DOTween's DG.Tweening.Core: the getter/setter delegates of DOTween.To and the tweener that moves one
// value of type T (float, Vector2, Vector3 or Color) from its start, read when the tween starts, to its end value.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);

	internal sealed class TweenerCore<T> : Tweener
	{
		static readonly Func<T, T, float, T> straight = (Func<T, T, float, T>)ValueMath.Lerp(typeof(T));
		static readonly Func<T, T, T> plus = (Func<T, T, T>)ValueMath.Add(typeof(T));

		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> way;
		readonly Func<T, T, T> adjustEnd;
		readonly T endValue;
		T startValue, end;

		/// <param name="way">The value at an eased progress, from (start, end, progress); by default the straight line.</param>
		/// <param name="adjustEnd">The end actually used, from (start, end) (a rotation's shortest way); by default the end value.</param>
		internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
			Func<T, T, float, T> way = null, Func<T, T, T> adjustEnd = null)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.way = way ?? straight;
			this.adjustEnd = adjustEnd;
		}

		internal override void Startup()
		{
			if (TargetLost) return;
			startValue = getter();
			end = relative ? plus(startValue, endValue) : endValue;
			if (adjustEnd != null) end = adjustEnd(startValue, end);
		}

		internal override void Render(float to)
		{
			if (TargetLost) return;
			setter(way(startValue, end, Progress(to)));
		}
	}

	/// <summary>Straight-line interpolation (not clamped: Back eases overshoot) and addition for the tweened value types.</summary>
	internal static class ValueMath
	{
		internal static Delegate Lerp(Type type)
		{
			if (type == typeof(float)) return (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t);
			if (type == typeof(Vector2)) return (Func<Vector2, Vector2, float, Vector2>)((a, b, t) => a + (b - a) * t);
			if (type == typeof(Vector3)) return (Func<Vector3, Vector3, float, Vector3>)((a, b, t) => a + (b - a) * t);
			if (type == typeof(Color))
			{
				return (Func<Color, Color, float, Color>)((a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
			}
			throw new NotSupportedException("No tween for values of type " + type);
		}

		internal static Delegate Add(Type type)
		{
			if (type == typeof(float)) return (Func<float, float, float>)((a, b) => a + b);
			if (type == typeof(Vector2)) return (Func<Vector2, Vector2, Vector2>)((a, b) => a + b);
			if (type == typeof(Vector3)) return (Func<Vector3, Vector3, Vector3>)((a, b) => a + b);
			if (type == typeof(Color)) return (Func<Color, Color, Color>)((a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
			throw new NotSupportedException("No tween for values of type " + type);
		}
	}
}
