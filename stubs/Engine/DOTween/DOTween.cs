// Stand-in for DOTween (DG.Tweening): the DOTween entry point (Init, To, Sequence) and the hidden
// "[DOTween]" object whose behaviour moves every running tween each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public static class DOTween
	{
		private static readonly List<Tween> running = new List<Tween>();
		private static DOTweenRunner runner;

		/// <summary>Tweens need no setting up here: this only makes the runner.</summary>
		public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
		{
			EnsureRunner();
		}

		public static Sequence Sequence()
		{
			return Start(new Sequence());
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Start(new TweenerCore<Vector3>(null, getter, setter, endValue, duration, Vector3.LerpUnclamped, (s, e, rel) => rel ? s + e : e));
		}

		/// <summary>A new tween plays from the next frame on.</summary>
		internal static T Start<T>(T t) where T : Tween
		{
			t.bornFrame = Time.frameCount;
			running.Add(t);
			EnsureRunner();
			return t;
		}

		/// <summary>A tween put in a sequence is moved by the sequence only.</summary>
		internal static void Detach(Tween t)
		{
			running.Remove(t);
		}

		internal static void Tick(float deltaTime)
		{
			foreach (Tween t in running.ToArray())
			{
				if (!t.killed && t.bornFrame != Time.frameCount) t.Advance(deltaTime);
				if (t.killed) running.Remove(t);
			}
		}

		private static void EnsureRunner()
		{
			if (runner == null) runner = Scene.MakeHidden<DOTweenRunner>("[DOTween]");
		}
	}

	internal sealed class DOTweenRunner : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Tick(Time.deltaTime);
		}
	}
}
