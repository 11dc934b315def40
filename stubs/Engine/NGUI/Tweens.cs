// Stand-in for NGUI: tweens (UITweener and TweenPosition, TweenScale, TweenRotation, TweenAlpha,
// TweenColor). An enabled tween moves its value from 'from' to 'to' over real time in Update,
// after its delay, eased by its method, once, looping or ping-ponging; a tween played once stops
// at its end, disables itself and runs onFinished with UITweener.current set to it.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mStartTime;
	private float mLast;

	/// <summary>The clock of tweens: real seconds, as NGUI's tweens ignore the time scale.</summary>
	private static float Now
	{
		get { return Time.realtimeSinceStartup; }
	}

	private void OnEnable()
	{
		mLast = Now;
	}

	private void Start()
	{
		Update();
	}

	private void Update()
	{
		float now = Now;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
			mLast = now;
		}
		if (now < mStartTime) return;
		float delta = now - Math.Max(mLast, mStartTime);
		mLast = now;
		float step = duration > 0f ? delta / duration : 1000f;
		mFactor += step * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = -mDirection;
			}
		}
		if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = previous;
			}
		}
		else Sample(mFactor, false);
	}

	private void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
				break;
			case Method.EaseOut:
				f = Mathf.Sin(0.5f * Mathf.PI * f);
				break;
			case Method.EaseInOut:
				f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
				break;
		}
		OnUpdate(f, isFinished);
	}

	/// <summary>Sets the tweened value for an eased factor between 0 (from) and 1 (to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays from where the tween is, forward or back.</summary>
	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) mStarted = false;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Goes back to the start of the current direction (from when forward, to when reversed), waiting for the delay again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	/// <summary>The tween of type T on go (added when missing), set to play once from the start over the duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = NGUITools.Existing<T>(go);
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>Ends a Begin: with no duration the value is set at once and the tween finishes on its next update.</summary>
	protected void Settle()
	{
		if (duration > 0f) return;
		Sample(1f, true);
	}
}

/// <summary>Moves the object's local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.Settle();
		return comp;
	}
}

/// <summary>Scales the object.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.Settle();
		return comp;
	}
}

/// <summary>Turns the object: from and to are Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

/// <summary>Fades the rect (widget or panel) on the object, or else the first one below it.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIRect Target
	{
		get
		{
			UIRect rect = NGUITools.Existing<UIRect>(gameObject);
			return rect != null ? rect : GetComponentInChildren<UIRect>(true);
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = Target;
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIRect rect = comp.Target;
		comp.from = rect != null ? rect.alpha : 1f;
		comp.to = alpha;
		comp.Settle();
		return comp;
	}
}

/// <summary>Changes the colour of the widget on the object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget w = NGUITools.Existing<UIWidget>(go);
		comp.from = w != null ? w.color : Color.white;
		comp.to = color;
		comp.Settle();
		return comp;
	}
}
