// Stand-in for the Unity engine: Transform, the parent/child tree with position, rotation and
// scale kept as numbers. Find on an object made from a view file makes the missing child.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list; Unity throws
			// its own out-of-bounds exception.
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			// Walks a copy of the children, so reparenting inside the loop doesn't change it;
			// Unity's enumerator reads the live list by index.
			return new List<Transform>(children).GetEnumerator();
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasLive = Scene.IsLive(gameObject);
			SetParentQuiet(newParent);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			bool isLive = Scene.IsLive(gameObject);
			if (isLive && !wasLive) Scene.Wake(gameObject);
			else if (wasLive && !isLive) Scene.Sleep(gameObject);
		}

		internal void SetParentQuiet(Transform newParent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Scene.RemoveRoot(this);
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				if (newParent.gameObject.inScene != gameObject.inScene) SetInScene(this, newParent.gameObject.inScene);
			}
			else if (gameObject.inScene) Scene.AddRoot(this);
		}

		private static void SetInScene(Transform t, bool inScene)
		{
			t.gameObject.inScene = inScene;
			foreach (Component c in t.gameObject.components)
			{
				if (c is MonoBehaviour) Scene.Register((MonoBehaviour)c);
			}
			foreach (Transform child in t.children) SetInScene(child, inScene);
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray()) child.SetParent(null, true);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void SetSiblingIndex(int index)
		{
			// A root keeps its place; Unity would move it among the scene's root objects.
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}

		/// <summary>A child by name or by path "a/b"; null when there is none.</summary>
		internal Transform FindExisting(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.name == part && !child.gameObject.destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform Find(string path)
		{
			Transform found = FindExisting(path);
			if (found != null || !gameObject.autoMake) return found;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = t.FindExisting(part);
				if (next == null)
				{
					bool asset = !t.gameObject.inScene;
					if (asset) Scene.assetDepth++;
					GameObject go;
					try
					{
						go = new GameObject(part);
					}
					finally
					{
						if (asset) Scene.assetDepth--;
					}
					go.autoMake = true;
					go.layer = t.gameObject.layer;
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path)
		{
			return Find(path);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void Translate(Vector3 translation)
		{
			// Adds straight to localPosition; Unity's Translate moves along the transform's own
			// axes in world units, so the two agree only when it and its parents are unrotated and
			// unscaled.
			localPosition += translation;
		}

		public void Translate(float x, float y, float z)
		{
			localPosition += new Vector3(x, y, z);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

	}
}
