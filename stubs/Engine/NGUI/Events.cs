// Stand-in for NGUI: event delegates, the UI camera's touch state, event listeners, buttons,
// toggles and input fields. A click arrives the way NGUI's camera sends it: the host calls
// go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver) on the object, and its
// UIEventListener, UIButton and UIToggle answer with UICamera.currentTouch.current set to it.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A call to make later: either a callback, or a method by name on a target behaviour (the
/// inspector-wired form, which Instantiate copies with the target pointing into the copy).
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] private MonoBehaviour mTarget;
	[SerializeField] private string mMethodName;
	[NonSerialized] private Callback mCallback;

	private EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	private bool Matches(Callback call)
	{
		return mCallback != null && mCallback.Equals(call);
	}

	/// <summary>Makes the call; false when there is nothing to call (no callback, or the target is gone).</summary>
	internal bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			UnityEngine.Scene.CallMethod(mTarget, mMethodName, null);
			return true;
		}
		return false;
	}

	/// <summary>Makes every call of the list, in order; the list may change meanwhile.</summary>
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	/// <summary>Adds the callback unless the list already holds it; returns its delegate.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Matches(callback)) return del;
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>Makes the callback the only one of the list.</summary>
	internal static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}

/// <summary>NGUI's event camera: here only the touch that is being delivered and the selected object.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>A touch or mouse press; current is the object it is on.</summary>
	public class MouseOrTouch
	{
		public GameObject current;
	}

	/// <summary>The touch being delivered; null outside a click.</summary>
	public static MouseOrTouch currentTouch;

	private static GameObject mSelected;

	/// <summary>The object with the focus (an input field); changing it sends OnSelect(false) and OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Runs a receiver's answer to a click on go with the current touch on go.</summary>
	internal static void Touch(GameObject go, Action action)
	{
		MouseOrTouch previous = currentTouch;
		if (previous == null || previous.current != go) currentTouch = new MouseOrTouch { current = go };
		try
		{
			action();
		}
		finally
		{
			currentTouch = previous;
		}
	}
}

/// <summary>Per-object event callbacks set from code; Get adds the listener when it is missing.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = NGUITools.Existing<UIEventListener>(go);
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	private void OnClick()
	{
		if (onClick != null) UICamera.Touch(gameObject, () => onClick(gameObject));
	}
}

/// <summary>A button: a click runs its onClick list while it is enabled. Its normal sprite and colour go to the sprite on its object.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] private string mNormalSprite = "";
	[SerializeField] private Color mDefaultColor = Color.white;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			UIWidget widget = NGUITools.Existing<UIWidget>(gameObject);
			if (widget != null) widget.color = value;
		}
	}

	private void OnClick()
	{
		if (enabled) UICamera.Touch(gameObject, () => EventDelegate.Execute(onClick));
	}
}

/// <summary>
/// A check box or a radio button: a click flips it (a toggle of a group other than 0 only turns
/// on, and turns the others of its group off). A change runs onChange with current set to the
/// toggle. Until Start, value is startsActive; Start applies it without running onChange. The
/// state is kept in startsActive too, so that a copy starts as the original is.
/// </summary>
public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> active = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool mIsActive;
	private bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { Set(value); }
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			if (state) TurnOffOthers(false);
			return;
		}
		if (mIsActive == state) return;
		mIsActive = startsActive = state;
		if (state) TurnOffOthers(true);
		UIToggle previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}

	private void TurnOffOthers(bool notify)
	{
		if (group == 0) return;
		foreach (UIToggle t in active.ToArray())
		{
			if (t == this || t.group != group || !t.value) continue;
			if (notify) t.Set(false);
			else t.mIsActive = t.startsActive = false;
		}
	}

	private void OnEnable()
	{
		if (!active.Contains(this)) active.Add(this);
	}

	private void OnDisable()
	{
		active.Remove(this);
	}

	private void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
		if (mIsActive) TurnOffOthers(false);
	}

	private void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value) return;
		UICamera.Touch(gameObject, () => value = !value);
	}
}

/// <summary>
/// A text field: value is shown by its label; a change of value runs onChange, Submit (the Enter
/// key, which the host sends) runs onSubmit. It is selected while UICamera.selectedObject is its object.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default = 0,
		NamePhonePad = 6
	}

	public UILabel label;
	public KeyboardType keyboardType = KeyboardType.Default;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			ShowValue();
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	/// <summary>Ends the typing as the Enter key does: runs onSubmit.</summary>
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}

	/// <summary>A click on the field gives it the focus, as NGUI's camera selects what is pressed.</summary>
	private void OnClick()
	{
		isSelected = true;
	}

	private void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>(true);
		if (mValue.Length > 0) ShowValue();
	}

	private void ShowValue()
	{
		if (label != null) label.text = mValue;
	}
}
