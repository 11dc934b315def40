// Stand-in for NGUI: layout and scrolling (UIGrid, UIScrollView, UICenterOnChild, UIWrapContent)
// and value bars (UIProgressBar, UISlider, UIScrollBar). A grid places its children in cells; a
// scroll view moves its content by moving its own transform, and its horizontal scroll bar's
// value maps to that movement across the extent of the widgets below it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places its children in cells of cellWidth x cellHeight, left to right and top to bottom from
/// its own origin (or top to bottom first when arranged vertically), maxPerLine to a line (0: one
/// line). Inactive children are left out when hideInactive is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public Comparison<Transform> onCustomSort;

	private bool mStarted;

	private void Start()
	{
		if (!mStarted) Reposition();
	}

	/// <summary>The children that the grid places, in their placing order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child && (!hideInactive || child.gameObject.activeSelf)) list.Add(child);
		}
		Comparison<Transform> compare = null;
		switch (sorting)
		{
			case Sorting.Alphabetic:
				compare = (a, b) => string.CompareOrdinal(a.name, b.name);
				break;
			case Sorting.Horizontal:
				compare = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x);
				break;
			case Sorting.Vertical:
				compare = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y);
				break;
			case Sorting.Custom:
				compare = onCustomSort;
				break;
		}
		if (compare != null) StableSort(list, compare);
		return list;
	}

	private static void StableSort(List<Transform> list, Comparison<Transform> compare)
	{
		for (int i = 1; i < list.Count; i++)
		{
			Transform t = list[i];
			int j = i - 1;
			while (j >= 0 && compare(list[j], t) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = t;
		}
	}

	/// <summary>Makes trans a child of the grid and places the children again.</summary>
	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	/// <summary>Takes trans out of the grid (it becomes a root object); false when it was not a child.</summary>
	public bool RemoveChild(Transform trans)
	{
		if (!trans || trans.parent != transform) return false;
		trans.parent = null;
		return true;
	}

	public void Reposition()
	{
		mStarted = true;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -across * cellHeight, z)
				: new Vector3(across * cellWidth, -along * cellHeight, z);
		}
	}
}

/// <summary>
/// Content that scrolls: the scroll view moves its own transform (its start position is the
/// reset one). ResetPosition goes back there; the horizontal scroll bar's value (0 to 1) maps to
/// a move to the left across the part of the content's width that the panel's clip does not show.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIProgressBar horizontalScrollBar;
	public OnDragNotification onDragStarted;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	private Vector3 mStart;
	private bool mStartKnown;
	private UIProgressBar mHooked;

	private void Start()
	{
		Hook();
		UpdateScrollbars();
	}

	/// <summary>Where the content rests: the scroll view's position when it was first used.</summary>
	internal Vector3 StartPosition()
	{
		if (!mStartKnown)
		{
			mStart = transform.localPosition;
			mStartKnown = true;
		}
		return mStart;
	}

	private void Hook()
	{
		if (mHooked == horizontalScrollBar) return;
		if (mHooked != null) mHooked.changed -= OnScrollBar;
		mHooked = horizontalScrollBar;
		if (mHooked != null) mHooked.changed += OnScrollBar;
	}

	/// <summary>Puts the content back at its start.</summary>
	public void ResetPosition()
	{
		transform.localPosition = StartPosition();
		UpdateScrollbars();
	}

	/// <summary>Moves the content to where the horizontal scroll bar's value says.</summary>
	public void OnScrollBar()
	{
		Hook();
		if (horizontalScrollBar == null) return;
		Vector3 start = StartPosition();
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(start.x - horizontalScrollBar.value * ScrollRange(), p.y, p.z);
	}

	/// <summary>The content's width beyond what the panel shows.</summary>
	private float ScrollRange()
	{
		float min = float.MaxValue, max = float.MinValue;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (w.gameObject == gameObject) continue;
			float x = transform.InverseTransformPoint(w.transform.position).x;
			min = Math.Min(min, x - w.width * 0.5f);
			max = Math.Max(max, x + w.width * 0.5f);
		}
		if (min > max) return 0f;
		UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
		float view = panel != null ? panel.clipSize.x : 0f;
		return Math.Max(0f, max - min - view);
	}

	/// <summary>Sets the scroll bar's value from where the content is.</summary>
	internal void UpdateScrollbars()
	{
		Hook();
		if (horizontalScrollBar == null) return;
		float range = ScrollRange();
		float v = range > 0f ? (StartPosition().x - transform.localPosition.x) / range : 0f;
		horizontalScrollBar.SetQuiet(v);
	}

	/// <summary>Moves the content over real time towards a position (UICenterOnChild's spring), then tells onStoppedMoving.</summary>
	internal void MoveTowards(Vector3 target, float strength)
	{
		StopAllCoroutines();
		if (!UnityEngine.Scene.IsLive(gameObject))
		{
			transform.localPosition = target;
			UpdateScrollbars();
			return;
		}
		StartCoroutine(Spring(target, strength));
	}

	private System.Collections.IEnumerator Spring(Vector3 target, float strength)
	{
		float last = Time.realtimeSinceStartup;
		while (true)
		{
			yield return null;
			float now = Time.realtimeSinceStartup;
			float k = 1f - (float)Math.Exp(-strength * (now - last));
			last = now;
			Vector3 p = transform.localPosition;
			Vector3 next = Vector3.Lerp(p, target, k);
			bool done = (next - target).magnitude < 0.5f;
			transform.localPosition = done ? target : next;
			UpdateScrollbars();
			if (done) break;
			if (onMomentumMove != null) onMomentumMove();
		}
		if (onStoppedMoving != null) onStoppedMoving();
	}
}

/// <summary>Centres its scroll view on one of its children: the scroll view glides there over real time.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	[SerializeField] private float springStrength = 8f;

	private GameObject mCentered;

	public GameObject centeredObject
	{
		get { return mCentered; }
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		mCentered = target.gameObject;
		if (view != null)
		{
			Transform vt = view.transform;
			// The target's offset from the scroll view, in the space the scroll view moves in; the
			// view goes to where that offset lands on its rest position.
			Vector3 now = vt.localPosition;
			Vector3 at = vt.parent != null ? vt.parent.InverseTransformPoint(target.position) : target.position;
			Vector3 goal = view.StartPosition() - (at - now);
			view.MoveTowards(new Vector3(goal.x, goal.y, now.z), springStrength);
		}
		if (onCenter != null) onCenter(mCentered);
	}
}

/// <summary>NGUI's endless-list helper; the game only looks it up.</summary>
public class UIWrapContent : MonoBehaviour
{
}

/// <summary>A bar with a value from 0 to 1.</summary>
public class UIProgressBar : MonoBehaviour
{
	[SerializeField] private float mValue = 1f;

	/// <summary>Told when code changes the value (a scroll view follows its scroll bar).</summary>
	internal event Action changed;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (changed != null) changed();
		}
	}

	internal void SetQuiet(float v)
	{
		mValue = Mathf.Clamp01(v);
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
