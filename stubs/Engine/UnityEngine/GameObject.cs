// Stand-in for the Unity engine: UnityEngine.GameObject, a named node with components, active
// state and messages. Objects made from a view file (autoMake) make a missing child or a missing
// concrete component on first lookup: that is the placeholder for the art that is not here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool autoMake;
		private bool active = true;
		private readonly Transform ownTransform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			inScene = Scene.assetDepth == 0;
			autoMake = Scene.assetDepth > 0 && Scene.buildingView;
			ownTransform = new Transform();
			ownTransform.Attach(this);
			components.Add(ownTransform);
			if (inScene) Scene.AddRoot(ownTransform);
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!active) return false;
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasLive = Scene.IsLive(this);
			active = value;
			bool isLive = Scene.IsLive(this);
			if (isLive && !wasLive) Scene.Wake(this);
			else if (wasLive && !isLive) Scene.Sleep(this);
		}

		internal void SetActiveQuiet(bool value)
		{
			active = value;
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in new List<Transform>(ownTransform.children))
				child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AttachQuiet(componentType);
			if (Scene.IsLive(this) && Scene.holdLifeCycle == 0) Scene.EnterActive(c);
			return c;
		}

		internal Component AttachQuiet(Type componentType)
		{
			// Asking for a Transform gives back the object's own Transform in this stub. Unity
			// refuses to add a second Transform, logs an error and returns null.
			if (componentType == typeof(Transform)) return ownTransform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour) Scene.Register((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			if (autoMake && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
				return AddComponent(type);
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, false, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, typeof(T), includeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}

		private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			foreach (Transform child in go.ownTransform.children) Collect(child.gameObject, type, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = ownTransform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components)
				{
					if (c is T && !c.destroyed) return (T)(object)c;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed && Scene.CallMessage((MonoBehaviour)c, methodName, value))
						received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// The options argument is ignored, and every object gets the message with
		/// DontRequireReceiver. So a message that no component handles is never reported here,
		/// whereas Unity logs an error for it under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in ownTransform.children.ToArray())
				child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			bool path = name.Contains("/");
			foreach (Transform root in Scene.Roots())
			{
				if (!root.gameObject.activeInHierarchy) continue;
				if (path)
				{
					string trimmed = name.TrimStart('/');
					int slash = trimmed.IndexOf('/');
					string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
					if (root.name != first) continue;
					if (slash < 0) return root.gameObject;
					Transform t = root.FindExisting(trimmed.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				else
				{
					GameObject found = FindActive(root, name);
					if (found != null) return found;
				}
			}
			return null;
		}

		private static GameObject FindActive(Transform t, string name)
		{
			if (!t.gameObject.activeInHierarchy) return null;
			if (t.name == name) return t.gameObject;
			foreach (Transform child in t.children)
			{
				GameObject found = FindActive(child, name);
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (Object o in Scene.AllObjects(typeof(Transform)))
			{
				GameObject go = ((Transform)o).gameObject;
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			}
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
