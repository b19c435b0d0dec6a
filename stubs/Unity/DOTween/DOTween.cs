// Stand-in for DOTween: move, scale, rotate and jump tweens that really change the transform over their
// duration in the frame loop (game time, or unscaled with SetUpdate(true)); eases are interpolated linearly.
// SetRelative, SetLoops (Restart, Yoyo, -1 forever), SetId with DOTween.Pause(id) and OnComplete hold.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, InCubic, InOutCubic, InOutCirc, OutCirc, InOutFlash, OutFlash, InOutQuad, InOutQuint, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tween
	{
		internal object id;
		internal bool playing = true;
	}

	public class Tweener : Tween
	{
		internal Transform target;
		internal Func<Vector3> getter;
		internal Action<Vector3> setter;
		internal Vector3 endValue, start, end;
		internal float duration, elapsed, jumpPower;
		internal int loops = 1, loopsDone, jumps, frame;
		internal LoopType loopType;
		internal bool relative, unscaled, started;
		internal TweenCallback onComplete;

		internal bool Update()
		{
			if (target == null) return false;
			if (!playing) return true;
			if (!started)
			{
				started = true;
				start = getter();
				end = relative ? start + endValue : endValue;
			}
			if (frame == Time.frameCount) return true; // made this frame: its time starts now, as an Invoke's does
			elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
			bool backwards = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
			float p = backwards ? 1f - t : t;
			Vector3 value = Vector3.LerpUnclamped(start, end, p);
			if (jumps > 0) value.y += jumpPower * Mathf.Abs(Mathf.Sin(p * Mathf.PI * jumps));
			setter(value);
			if (t < 1f) return true;
			loopsDone++;
			if (loops < 0 || loopsDone < loops)
			{
				elapsed = 0f;
				return true;
			}
			onComplete?.Invoke();
			return false;
		}
	}

	public static class DOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static bool hooked;

		internal static Tweener Add(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			if (!hooked) { hooked = true; Engine.Tick += Update; }
			Tweener t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration, frame = Time.frameCount };
			tweens.Add(t);
			return t;
		}

		static void Update()
		{
			foreach (Tweener t in tweens.ToArray())
			{
				bool alive;
				try { alive = t.Update(); }
				catch (Exception e) { Debug.LogError(e); alive = false; }
				if (!alive) tweens.Remove(t);
			}
		}

		public static int Pause(object id)
		{
			Tweener[] matched = tweens.Where(t => Equals(t.id, id)).ToArray();
			foreach (Tweener t in matched) t.playing = false;
			return matched.Length;
		}

		public static void KillAll() { tweens.Clear(); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
		public static T SetRelative<T>(this T t) where T : Tween { return t.SetRelative(true); }
		public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { ((Tweener)(Tween)t).relative = isRelative; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { Tweener w = (Tweener)(Tween)t; w.loops = loops; w.loopType = loopType; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { ((Tweener)(Tween)t).unscaled = isIndependentUpdate; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { ((Tweener)(Tween)t).onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Tweener t = DOTween.Add(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
			if (mode == RotateMode.LocalAxisAdd) t.relative = true;
			return t;
		}
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Tweener t = target.DOMove(endValue, duration);
			t.jumpPower = jumpPower; t.jumps = Math.Max(1, numJumps);
			return t;
		}
		public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			Tweener t = target.DOLocalMove(endValue, duration);
			t.jumpPower = jumpPower; t.jumps = Math.Max(1, numJumps);
			return t;
		}
	}
}
