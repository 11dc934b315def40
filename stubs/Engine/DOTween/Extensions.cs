// Stand-in for DOTween (DG.Tweening): the shortcut tweens on Transform (DOMove, DOMoveX, DOMoveY,
// DORotate, DOScaleY) and the settings that the game chains on a tween (SetRelative, SetLoops).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Single(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Single(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
		}

		/// <summary>Turns to the given Euler angles by the shortest way (relative: by the angles given).</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Start(new TweenerCore<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped,
				(s, e, rel) => rel ? s + e : s + new Vector3(Turn(s.x, e.x), Turn(s.y, e.y), Turn(s.z, e.z))));
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Single(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
		}

		private static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return DOTween.Start(new TweenerCore<Vector3>(target, getter, setter, endValue, duration, Vector3.LerpUnclamped, (s, e, rel) => rel ? s + e : e));
		}

		private static Tweener Single(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTween.Start(new TweenerCore<float>(target, getter, setter, endValue, duration, Mathf.LerpUnclamped, (s, e, rel) => rel ? s + e : e));
		}

		/// <summary>The shortest turn, in degrees, from one angle to another.</summary>
		private static float Turn(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>The end value is taken as an offset from the start value (no effect on a sequence).</summary>
		public static T SetRelative<T>(this T t) where T : Tween
		{
			if (t != null && !t.started) t.relative = true;
			return t;
		}

		/// <summary>Loops: -1 plays for ever; Yoyo plays every second loop backwards.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t == null || t.started) return t;
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			if (t.owner != null) t.owner.Refit();
			return t;
		}
	}
}
