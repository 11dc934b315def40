// Stand-in for the Unity engine's player loop: the objects of the running scene, the life-cycle
// messages in Unity's order (Awake and OnEnable on add or activation, Start before the first
// Update, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, and Destroy at the end of
// the frame. EngineLoop is what the Player and the tests call to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>Runs the game's frames: the host (the Player, a test) calls it.</summary>
	public static class EngineLoop
	{
		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Scene.Frame();
		}

		/// <summary>Runs frames in real time for the given seconds.</summary>
		public static void Run(float seconds)
		{
			RunUntil(() => false, seconds);
		}

		/// <summary>Runs frames in real time until the condition holds or the time is up; tells which.</summary>
		public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
			while (true)
			{
				Scene.Frame();
				if (condition()) return true;
				if (DateTime.UtcNow >= end) return false;
				Thread.Sleep(15);
			}
		}

		/// <summary>The root objects of the running scene.</summary>
		public static GameObject[] Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Transform t in Scene.Roots()) list.Add(t.gameObject);
			return list.ToArray();
		}
	}

	internal static class Scene
	{
		internal static readonly object gate = new object();
		/// <summary>Above 0 while an asset (a prefab from Resources) is being built: its objects are not in the scene.</summary>
		internal static int assetDepth;
		/// <summary>True while a view file is being built: its objects make missing children and components.</summary>
		internal static bool buildingView;
		/// <summary>Above 0 while Instantiate copies: life-cycle messages wait until the copy is whole.</summary>
		internal static int holdLifeCycle;

		private static readonly List<Transform> roots = new List<Transform>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

		private class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
			public float repeat;
		}

		/// <summary>A hidden object of the scene with a component of the type, made in the scene even while an asset is being built.</summary>
		internal static T MakeHidden<T>(string name) where T : Component
		{
			int depth = assetDepth;
			assetDepth = 0;
			try
			{
				GameObject go = new GameObject(name);
				go.hideFlags = HideFlags.HideAndDontSave;
				return go.AddComponent<T>();
			}
			finally
			{
				assetDepth = depth;
			}
		}

		internal static void AddRoot(Transform t)
		{
			if (!roots.Contains(t)) roots.Add(t);
		}

		internal static void RemoveRoot(Transform t)
		{
			roots.Remove(t);
		}

		internal static Transform[] Roots()
		{
			return roots.ToArray();
		}

		internal static IEnumerable<Object> AllObjects(Type type)
		{
			foreach (Transform root in Roots())
			{
				foreach (Object o in Walk(root, type)) yield return o;
			}
		}

		private static IEnumerable<Object> Walk(Transform t, Type type)
		{
			GameObject go = t.gameObject;
			if (go.destroyed || !go.activeInHierarchy) yield break;
			if (type.IsInstanceOfType(go)) yield return go;
			foreach (Component c in go.components.ToArray())
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
			foreach (Transform child in t.children.ToArray())
			{
				foreach (Object o in Walk(child, type)) yield return o;
			}
		}

		internal static bool IsLive(GameObject go)
		{
			return go.inScene && !go.destroyed && go.activeInHierarchy;
		}

		internal static void Register(MonoBehaviour mb)
		{
			if (mb.gameObject.inScene && !behaviours.Contains(mb)) behaviours.Add(mb);
		}

		internal static void EnterScene(GameObject go)
		{
			if (IsLive(go)) Wake(go);
		}

		internal static void Wake(GameObject go)
		{
			if (!IsLive(go)) return;
			foreach (Component c in go.components.ToArray()) EnterActive(c);
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Wake(child.gameObject);
			}
		}

		internal static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (mb.enableCalled)
				{
					mb.enableCalled = false;
					Life(mb, "OnDisable");
				}
				StopCoroutines(mb, co => true);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) Sleep(child.gameObject);
			}
		}

		internal static void EnterActive(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			Register(mb);
			if (!mb.awoken)
			{
				mb.awoken = true;
				Life(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && IsLive(mb.gameObject))
			{
				mb.enableCalled = true;
				Life(mb, "OnEnable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.gameObject == null || !IsLive(mb.gameObject) || !mb.awoken) return;
			if (mb.enabled && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Life(mb, "OnEnable");
			}
			else if (!mb.enabled && mb.enableCalled)
			{
				mb.enableCalled = false;
				Life(mb, "OnDisable");
			}
		}

		private static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			var key = (type, name, withArgument);
			MethodInfo found;
			lock (methodCache)
			{
				if (methodCache.TryGetValue(key, out found)) return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int count = m.GetParameters().Length;
					if (count == 0 || (withArgument && count == 1))
					{
						found = m;
						if (count == (withArgument ? 1 : 0)) break;
					}
				}
			}
			lock (methodCache)
			{
				methodCache[key] = found;
			}
			return found;
		}

		/// <summary>Calls a message method by name, as Unity does; an exception is logged and the loop goes on.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			return Call(mb, name, value, true);
		}

		private static bool Life(MonoBehaviour mb, string name)
		{
			return Call(mb, name, null, false);
		}

		private static bool Call(MonoBehaviour mb, string name, object value, bool withArgument)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArgument);
			if (m == null) return false;
			object result = Invoke(mb, m, value);
			// Awake and OnEnable that return an IEnumerator also start a coroutine here; of these
			// three, Unity lets only Start act as a coroutine.
			if (result is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable"))
				StartCoroutine(mb, (IEnumerator)result);
			return true;
		}

		internal static object CallMethod(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value != null);
			if (m == null)
			{
				Debug.LogError("Method " + name + " not found on " + mb.GetType().Name);
				return null;
			}
			return Invoke(mb, m, value);
		}

		private static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
			}
			catch (ArgumentException ex)
			{
				Debug.LogException(ex);
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine co = new Coroutine(mb, routine);
			if (routine == null) return co;
			if (!IsLive(mb.gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			co.methodName = routine.GetType().Name;
			lock (coroutines) coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			lock (coroutines)
			{
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.owner == mb && which(co))
					{
						co.done = true;
						coroutines.Remove(co);
					}
				}
			}
		}

		private static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.done) return false;
			if (co.endOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (Time.frameCount < co.readyFrame || Time.time < co.readyTime) return false;
			object w = co.waitFor;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		private static void Step(Coroutine co)
		{
			co.endOfFrame = false;
			co.waitFor = null;
			co.readyTime = 0f;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					moved = false;
					co.stack.Clear();
				}
				if (!moved)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						lock (coroutines) coroutines.Remove(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.readyFrame = Time.frameCount + 1;
				// Time.time here ignores timeScale, so WaitForSeconds waits real seconds; Unity's
				// wait stretches or stops with timeScale.
				if (y is WaitForSeconds) co.readyTime = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine || y is WWW || y is AsyncOperation)
				{
					co.waitFor = y;
					co.readyFrame = 0;
				}
				return;
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			Coroutine[] list;
			lock (coroutines) list = coroutines.ToArray();
			foreach (Coroutine co in list)
			{
				if (co.owner.destroyed || !Ready(co, endOfFrame)) continue;
				Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			// The delay counts on Time.time, which here ignores timeScale, so an Invoke still
			// fires while timeScale is 0, where Unity's waits.
			lock (invocations) invocations.Add(new Invocation { target = mb, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			lock (invocations) invocations.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			lock (invocations) return invocations.Exists(i => i.target == (object)mb && (method == null || i.method == method));
		}

		private static void RunInvocations()
		{
			Invocation[] list;
			lock (invocations) list = invocations.ToArray();
			foreach (Invocation i in list)
			{
				if (i.target.destroyed)
				{
					lock (invocations) invocations.Remove(i);
					continue;
				}
				if (Time.time < i.due) continue;
				if (i.repeat > 0f) i.due += i.repeat;
				else lock (invocations) invocations.Remove(i);
				CallMethod(i.target, i.method, null);
			}
		}

		internal static void QueueDestroy(Object obj, float due)
		{
			lock (destroyQueue) destroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else RemoveRoot(go.transform);
				TearDown(go, IsLive(go));
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				EndBehaviour(c, c.gameObject != null && IsLive(c.gameObject));
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		private static void TearDown(GameObject go, bool live)
		{
			foreach (Component c in go.components.ToArray()) EndBehaviour(c, live);
			foreach (Transform child in go.transform.children.ToArray()) TearDown(child.gameObject, live && child.gameObject.activeSelf);
			go.destroyed = true;
		}

		private static void EndBehaviour(Component c, bool live)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.enableCalled)
				{
					mb.enableCalled = false;
					Life(mb, "OnDisable");
				}
				if (mb.awoken) Life(mb, "OnDestroy");
				StopCoroutines(mb, co => true);
				CancelInvoke(mb, null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void Frame()
		{
			// Only Start, Update and LateUpdate are sent; unlike Unity's player loop, there is no
			// FixedUpdate, OnGUI or rendering step.
			Time.BeginFrame();
			// A behaviour made by another's Start starts in the same frame, as in Unity.
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
					mb.started = any = true;
					Life(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Life(mb, "Update");
			}
			RunInvocations();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Life(mb, "LateUpdate");
			}
			RunCoroutines(true);
			KeyValuePair<Object, float>[] due;
			lock (destroyQueue)
			{
				due = destroyQueue.FindAll(p => p.Value <= Time.time).ToArray();
				destroyQueue.RemoveAll(p => p.Value <= Time.time);
			}
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}
	}
}
