// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with coroutines,
// Invoke and the life-cycle messages that the frame loop (Scene) delivers.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component is tied to one GameObject through Attach and forwards its lookups, tag and
	/// messages to that owner. Behaviour keeps the enabled flag and, for a MonoBehaviour, reports
	/// each real change to Scene; SetEnabledQuiet sets the flag without that report. MonoBehaviour
	/// hands its coroutines and Invoke calls to Scene, keyed by the behaviour itself. Coroutine
	/// holds a stack of enumerators together with the state of its current wait.
	/// </summary>
	public class Component : Object
	{
		private GameObject owner;

		internal virtual void Attach(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		/// <summary>The object's Renderer (Unity 4's shortcut).</summary>
		public Renderer renderer
		{
			get { return owner.GetComponent<Renderer>(); }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string t)
		{
			return owner.tag == t;
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return owner.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return owner.GetComponentInChildren(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return owner.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			owner.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			owner.BroadcastMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour) Scene.EnabledChanged((MonoBehaviour)(object)this);
			}
		}

		internal void SetEnabledQuiet(bool value)
		{
			isEnabled = value;
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scene.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Scene.CallMethod(this, methodName, value) as IEnumerator;
			return routine == null ? null : Scene.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Scene.StopCoroutines(this, c => c.Runs(routine));
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scene.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Scene.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Scene.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			Scene.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Scene.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Scene.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Scene.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Scene.IsInvoking(this, methodName);
		}

		public bool IsInvoking()
		{
			return Scene.IsInvoking(this, null);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }

		public AsyncOperation()
		{
			// Every operation made here is finished from the start, with progress 1, whereas in
			// Unity an operation such as an async load runs over several frames before isDone
			// turns true.
			isDone = true;
			progress = 1f;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal string methodName;
		internal bool done;
		internal int readyFrame;
		internal float readyTime;
		internal bool endOfFrame;
		internal object waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Runs(IEnumerator routine)
		{
			foreach (IEnumerator e in stack)
			{
				if (e == routine) return true;
			}
			return false;
		}
	}
}
