// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. A tween takes its start value
// when it first plays, eases out (quad, DOTween's default), loops (Restart or Yoyo) and is killed
// at its end; a tween whose target object is destroyed is killed. A sequence places its tweens
// on its own timeline (Append, Join, Insert) and moves them as it plays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool relative;
		internal bool started;
		internal bool killed;
		internal Sequence owner;
		internal float elapsed;
		internal int bornFrame;

		/// <summary>The length in seconds, by default with all loops (infinity for endless loops).</summary>
		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops) return duration;
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		/// <summary>The length inside a sequence, where endless loops count once.</summary>
		internal float NestedDuration
		{
			get { return loops < 0 ? duration : duration * loops; }
		}

		internal virtual void Startup()
		{
		}

		/// <summary>Shows the tween at progress p (0..1) of one loop.</summary>
		internal abstract void Render(float p);

		/// <summary>Moves a playing tween on by the frame's time; kills it at its end.</summary>
		internal void Advance(float deltaTime)
		{
			if (target is UnityEngine.Object && (UnityEngine.Object)target == null)
			{
				killed = true;
				return;
			}
			elapsed += deltaTime;
			try
			{
				if (Goto(elapsed)) killed = true;
			}
			catch (Exception ex)
			{
				Debug.LogWarning("DOTween: a tween's target failed and the tween is killed: " + ex.Message);
				killed = true;
			}
		}

		/// <summary>Shows the tween at a time over all its loops; tells whether that is its end.</summary>
		internal bool Goto(float time)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			float full = owner != null ? NestedDuration : Duration();
			int count = owner != null && loops < 0 ? 1 : loops;
			bool end = duration <= 0f || time >= full;
			int loop;
			float p;
			if (end)
			{
				loop = Math.Max(count, 1) - 1;
				p = 1f;
			}
			else
			{
				loop = (int)(time / duration);
				p = (time - loop * duration) / duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			Render(p);
			return end;
		}
	}

	public abstract class Tweener : Tween
	{
	}

	/// <summary>A tween of one value read by a getter and written by a setter.</summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		private readonly DOGetter<T> getter;
		private readonly DOSetter<T> setter;
		private readonly T endValue;
		private readonly Func<T, T, float, T> lerp;
		private readonly Func<T, T, bool, T> resolveEnd;
		private T from;
		private T to;

		/// <summary>resolveEnd gives the value to reach from the start value, the end value given and whether it is relative.</summary>
		internal TweenerCore(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, bool, T> resolveEnd)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.resolveEnd = resolveEnd;
		}

		internal override void Startup()
		{
			from = getter();
			to = resolveEnd(from, endValue, relative);
		}

		internal override void Render(float p)
		{
			setter(lerp(from, to, p * (2f - p)));
		}
	}

	public sealed class Sequence : Tween
	{
		private readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		private float lastAt;
		private float lastTime;

		internal Sequence()
		{
		}

		/// <summary>Adds a tween after everything already in the sequence.</summary>
		public Sequence Append(Tween t)
		{
			return Add(duration, t);
		}

		/// <summary>Adds a tween at the start of the one added last.</summary>
		public Sequence Join(Tween t)
		{
			return Add(lastAt, t);
		}

		/// <summary>Adds a tween at a time of the sequence.</summary>
		public Sequence Insert(float atPosition, Tween t)
		{
			return Add(atPosition, t);
		}

		private Sequence Add(float at, Tween t)
		{
			if (t == null || t.killed || t.owner != null || t == this || started)
			{
				Debug.LogWarning("DOTween: this tween can't be added to the sequence (null, killed, nested already, or the sequence has started)");
				return this;
			}
			DOTween.Detach(t);
			t.owner = this;
			items.Add(new KeyValuePair<float, Tween>(at, t));
			lastAt = at;
			duration = Math.Max(duration, at + t.NestedDuration);
			return this;
		}

		/// <summary>Sets the length again after a nested tween's loops change.</summary>
		internal void Refit()
		{
			duration = 0f;
			foreach (KeyValuePair<float, Tween> item in items) duration = Math.Max(duration, item.Key + item.Value.NestedDuration);
		}

		/// <summary>Each tween that has begun is shown at its own time; going back, the later ones go first.</summary>
		internal override void Render(float p)
		{
			float time = p * duration;
			bool forward = time >= lastTime;
			lastTime = time;
			int count = items.Count;
			for (int i = 0; i < count; i++)
			{
				KeyValuePair<float, Tween> item = items[forward ? i : count - 1 - i];
				Tween t = item.Value;
				if (!t.started && time < item.Key) continue;
				t.Goto(Math.Min(Math.Max(time - item.Key, 0f), t.NestedDuration));
			}
		}
	}
}
