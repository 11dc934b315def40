// Stand-in for NGUI: NGUITools (children made by cloning, destroying, random numbers, the screen
// size), NGUIDebug (log lines to the console) and RealTime (the unscaled frame time).
using System.Text;
using UnityEngine;

public static class NGUITools
{
	/// <summary>The screen's size in pixels.</summary>
	public static Vector2 screenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	/// <summary>A clone of prefab under parent, on the parent's layer, at the parent's origin with no rotation and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null);
		Transform t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		if (parent != null) go.layer = parent.layer;
		return go;
	}

	/// <summary>Destroys at the end of the frame; an object leaves its parent at once, so its parent no longer counts it.</summary>
	public static void Destroy(Object obj)
	{
		if (!obj) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		GameObject go = obj as GameObject;
		if (go != null && go.transform.parent != null) go.transform.SetParentQuiet(null);
		Object.Destroy(obj);
	}

	/// <summary>An integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>The first component of type T on go, without making one on a placeholder object.</summary>
	internal static T Existing<T>(GameObject go) where T : class
	{
		if (go == null) return null;
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	/// <summary>The first component of type T on go or above it, active or not.</summary>
	internal static T FindInParents<T>(GameObject go) where T : class
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = Existing<T>(t.gameObject);
			if (found != null) return found;
		}
		return null;
	}
}

public static class NGUIDebug
{
	public static void Log(params object[] objs)
	{
		StringBuilder sb = new StringBuilder();
		foreach (object o in objs)
		{
			if (sb.Length > 0) sb.Append(", ");
			sb.Append(o == null ? "null" : o.ToString());
		}
		Debug.Log(sb.ToString());
	}
}

/// <summary>Frame time that does not follow Time.timeScale.</summary>
public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
