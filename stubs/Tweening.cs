// Stand-in for the tweening library (DG.Tweening): fades of UI graphics, moves and shakes of a
// transform. Tweens run on the player loop's game time, linearly, end on their end value (a
// shake where it began), then call their OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration;
		internal float elapsed;
		internal Action<float> apply;
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween
	{
	}

	public static class DOTween
	{
		static List<Tween> running = new List<Tween>();

		public static void Init()
		{
		}

		internal static Tweener Run(UnityEngine.Object target, float duration, Action<float> apply)
		{
			var tween = new Tweener { target = target, duration = duration, apply = apply };
			running.Add(tween);
			return tween;
		}

		/// <summary>Called by the player loop once a frame.</summary>
		internal static void Step(float deltaTime)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (!tween.target)
				{
					running.Remove(tween);
					continue;
				}
				tween.elapsed += deltaTime;
				// Progress goes straight into t, where DOTween eases with OutQuad by default.
				float t = tween.duration > 0 ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
				tween.apply(t);
				if (t >= 1f)
				{
					running.Remove(tween);
					if (tween.onComplete != null)
					{
						tween.onComplete();
					}
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float start = target.color.a;
			return DOTween.Run(target, duration, t =>
			{
				Color c = target.color;
				c.a = start + (endValue - start) * t;
				target.color = c;
			});
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			return DOTween.Run(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
		}

		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
		{
			Vector3 start = target.position;
			return DOTween.Run(target, duration, t =>
			{
				// vibrato and randomness are ignored here. Each frame draws a fresh random offset
				// on every axis, scaled down linearly to zero, where DOTween uses them for the
				// shake's frequency and changes of direction.
				float fade = 1 - t;
				target.position = start + new Vector3(
					UnityEngine.Random.Range(-1f, 1f) * strength.x * fade,
					UnityEngine.Random.Range(-1f, 1f) * strength.y * fade,
					UnityEngine.Random.Range(-1f, 1f) * strength.z * fade);
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween.onComplete = action;
			return tween;
		}
	}
}
