// Stand-in for the Unity engine: UnityEngine.Object, with the null test of destroyed objects,
// Instantiate (a whole hierarchy, serialized fields copied, references inside pointing into the
// clone) and Destroy (at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int lastId;
		private readonly int instanceId = Interlocked.Increment(ref lastId);
		private string objectName = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null) return false;
			return this == o;
		}

		private static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Scene.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Scene.DestroyNow(obj);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub. Unity refuses to destroy an asset and
		/// logs an error unless this is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Scene.DestroyNow(obj);
		}

		/// <summary>
		/// The body is empty, so nothing is marked. Unity keeps the target's root GameObject alive
		/// when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Scene.AllObjects(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Scene.AllObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Cloner.Clone(original, null);
			Transform t = TransformOf(o);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone(original, parent);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Clone(original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		private static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}
	}

	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSave = 52,
		HideAndDontSave = 61
	}

	/// <summary>
	/// Copies a GameObject hierarchy the way Unity's Instantiate does: each component is made anew
	/// (its constructor and field initializers run) and its serialized fields are copied; a
	/// reference to an object inside the original hierarchy points at its copy.
	/// </summary>
	internal static class Cloner
	{
		public static Object Clone(Object original, Transform parent)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject;
			Component sourceComp = original as Component;
			if (sourceGo == null && sourceComp == null)
			{
				// An asset (texture, atlas data, clip): a shallow copy.
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (sourceGo == null) sourceGo = sourceComp.gameObject;

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			Scene.holdLifeCycle++;
			try
			{
				clone = CopyObject(sourceGo, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				}
				clone.name = sourceGo.name + "(Clone)";
				if (parent != null) clone.transform.SetParent(parent, false);
			}
			finally
			{
				Scene.holdLifeCycle--;
			}
			Scene.EnterScene(clone);
			if (sourceComp != null) return (Object)map[sourceComp];
			return clone;
		}

		private static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.autoMake = source.autoMake;
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActiveQuiet(source.activeSelf);
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = copy.AttachQuiet(c.GetType());
				if (c is Behaviour) ((Behaviour)cc).SetEnabledQuiet(((Behaviour)c).enabled);
				map[c] = cc;
			}
			foreach (Transform child in st.children)
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				childCopy.transform.SetParentQuiet(ct);
			}
			return copy;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !t.IsGenericType && t.Namespace != "System" && t.Namespace != "System.Collections";
		}

		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
				return dst;
			}
			if (value is IList && t.IsGenericType)
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) dst.Add(CopyValue(item, map));
				return dst;
			}
			if (t.IsValueType) return value;
			object copy = Activator.CreateInstance(t, true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
