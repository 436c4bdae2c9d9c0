// Stand-in for DOTween's shortcut extensions (DG.Tweening core, UI and Sprite modules; not DOTween's code): each
// tweens one property of its target, which DOKill can then kill.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float LerpF(float a, float b, float e) { return a + (b - a) * e; }
		static Vector3 LerpV3(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }
		static Vector2 LerpV2(Vector2 a, Vector2 b, float e) { return new Vector2(LerpF(a.x, b.x, e), LerpF(a.y, b.y, e)); }
		static Color LerpC(Color a, Color b, float e) { return new Color(LerpF(a.r, b.r, e), LerpF(a.g, b.g, e), LerpF(a.b, b.b, e), LerpF(a.a, b.a, e)); }

		#region Transform
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, LerpV3, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, LerpF, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, LerpF, endValue, duration);
		}

		// Shakes localPosition through `vibrato` random points (each axis within +-strength, shrinking to the end)
		// and back to where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
		{
			// DOTween's own DOShakePosition also takes randomness, snapping and fadeOut arguments.
			// This stub has none of them: it draws each axis on its own within strength and always
			// fades the shake toward the end.
			int count = Math.Max(vibrato, 1);
			var origin = Vector3.zero;
			var points = new Vector3[count + 1];
			var tween = new Tweener { target = target, duration = duration, ease = Ease.Linear };
			tween.onStart = () =>
			{
				origin = target.localPosition;
				for (int i = 1; i < count; i++)
				{
					float fade = 1f - (float)i / count;
					points[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * fade;
				}
			};
			tween.apply = e =>
			{
				float p = Mathf.Clamp01(e) * count;
				int i = Math.Min((int)p, count - 1);
				target.localPosition = origin + LerpV3(points[i], points[i + 1], p - i);
			};
			return DOTween.Add(tween);
		}

		// Moves localPosition from where it is through the path points at an even speed. CatmullRom is
		// approximated by straight lines through the same points.
		public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
		{
			// DOTween's DOLocalPath also takes a path mode, a resolution and a gizmo colour. This
			// stub has none of them.
			var points = new Vector3[path.Length + 1];
			var lengths = new float[path.Length + 1];
			var tween = new Tweener { target = target, duration = duration };
			tween.onStart = () =>
			{
				points[0] = target.localPosition;
				for (int i = 0; i < path.Length; i++)
				{
					points[i + 1] = path[i];
					lengths[i + 1] = lengths[i] + Vector3.Distance(points[i], points[i + 1]);
				}
			};
			tween.apply = e =>
			{
				if (path.Length == 0) return;
				float d = e * lengths[path.Length];
				int i = 1;
				while (i < path.Length && lengths[i] < d) i++;
				float segment = lengths[i] - lengths[i - 1];
				target.localPosition = LerpV3(points[i - 1], points[i], segment > 0f ? (d - lengths[i - 1]) / segment : 1f);
			};
			return DOTween.Add(tween);
		}
		#endregion

		#region RectTransform
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, LerpV2, endValue, duration);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.anchoredPosition.x, v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, LerpF, endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.anchoredPosition.y, v => { var p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, LerpF, endValue, duration);
		}
		#endregion

		#region Renderers and UI
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, LerpF, endValue, duration);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return DOTween.Make(target, () => target.color, v => target.color = v, LerpC, endValue, duration);
		}

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, LerpF, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Make(target, () => target.alpha, v => target.alpha = v, LerpF, endValue, duration);
		}
		#endregion

		// Kills the tweens started on this component; complete: jump them to their end first.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
