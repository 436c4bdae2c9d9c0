// Stand-in for DOTween (DG.Tweening; not DOTween's code): tweens that advance on the engine's frames, in scaled time
// unless SetUpdate(true), with the eases, delay, loops, OnComplete and Kill the game uses. A tween reads its start
// value when it starts (after its delay); a tween whose target object was destroyed stops without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();

	// OutQuad is the default ease of a new tween.
	public enum Ease { Linear, OutSine, InOutSine, OutQuad, OutBounce }

	public enum LoopType { Restart, Yoyo }

	public enum PathType { Linear, CatmullRom }

	public class Tween
	{
		internal object target;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;
		internal Action onStart;
		internal Action<float> apply;
		internal bool started;
		internal bool killed;
		float elapsed;

		// complete: jump to the end value and call OnComplete before killing.
		public void Kill(bool complete = false)
		{
			if (killed) return;
			killed = true;
			DOTween.tweens.Remove(this);
			if (!complete) return;
			if (!started) Begin();
			apply(Evaluate(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f));
			if (onComplete != null) onComplete();
		}

		void Begin()
		{
			started = true;
			if (onStart != null) onStart();
		}

		internal void Step(float dt)
		{
			var unityObject = target as UnityEngine.Object;
			if (unityObject is UnityEngine.Object && unityObject == null)
			{
				Kill();
				return;
			}
			if (delay > 0f)
			{
				delay -= dt;
				if (delay > 0f) return;
				dt = -delay;
				delay = 0f;
			}
			if (!started) Begin();
			elapsed += dt;
			bool done = loops > 0 && elapsed >= duration * loops;
			int loop;
			float t;
			if (done || duration <= 0f)
			{
				loop = Math.Max(loops, 1) - 1;
				t = 1f;
				done = done || loops > 0;
			}
			else
			{
				loop = (int)(elapsed / duration);
				t = (elapsed - loop * duration) / duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			apply(Evaluate(t));
			if (!done) return;
			killed = true;
			DOTween.tweens.Remove(this);
			if (onComplete != null) onComplete();
		}

		float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
				case Ease.OutBounce:
					const float n = 7.5625f, d = 2.75f;
					if (t < 1f / d) return n * t * t;
					if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
					if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
					t -= 2.625f / d;
					return n * t * t + 0.984375f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Engine.onFrame += (dt, unscaledDt) =>
			{
				foreach (var tween in tweens.ToArray())
				{
					if (!tween.killed) tween.Step(tween.isIndependentUpdate ? unscaledDt : dt);
				}
			};
			Engine.onReset += () => { tweens.Clear(); };
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Make(null, getter, setter, (a, b, e) => a + (b - a) * e, endValue, duration);
		}

		// A tween of one value from where it is when the tween starts to endValue.
		internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
		{
			T start = default(T);
			return Add(new Tweener
			{
				target = target,
				duration = duration,
				onStart = () => { start = getter(); },
				apply = e => setter(lerp(start, endValue, e))
			});
		}

		internal static Tweener Add(Tweener tween)
		{
			tweens.Add(tween);
			return tween;
		}

		// Kills the tweens whose target is that object; returns how many.
		internal static int Kill(object target, bool complete)
		{
			int count = 0;
			foreach (var tween in tweens.ToArray())
			{
				if (tween.target != null && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }

		// loops -1: for ever.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
