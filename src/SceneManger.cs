using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's screens: enter makes a prefab's view under the object of its layer (a child
/// of "UI Root" named after the layer) and remembers it by its path, exit closes it again.
/// </summary>
public class SceneManger : Singleton<SceneManger>
{
	private readonly List<KeyValuePair<string, GameObject>> scenes = new List<KeyValuePair<string, GameObject>>();
	private GameObject uiRoot;

	/// <summary>
	/// Makes the view of the prefab at path. A view that is open already is shown and handed back,
	/// unless isAddMore asks for one more, or isRefresh for a new one in its place. parent, when
	/// given, holds the view instead of the layer.
	/// </summary>
	public GameObject enter(string path, int layer, bool isAddMore = false, GameObject parent = null, bool isRefresh = false)
	{
		GameObject open = getScene(path);
		if (open != null && !isAddMore)
		{
			if (!isRefresh)
			{
				open.SetActive(true);
				return open;
			}
			exitImmediate(path);
		}
		GameObject prefab = Resources.Load<GameObject>(path);
		Transform holder = parent != null ? parent.transform : layerObject(layer);
		GameObject view = (GameObject)Instantiate(prefab, holder);
		view.name = prefab.name;
		scenes.Add(new KeyValuePair<string, GameObject>(path, view));
		return view;
	}

	/// <summary>
	/// Enters the prefab on the next frame and hands the view to onLoaded.
	/// </summary>
	public void enterAsync(string path, int layer, Callback<GameObject> onLoaded)
	{
		StartCoroutine(enterLater(path, layer, onLoaded));
	}

	private IEnumerator enterLater(string path, int layer, Callback<GameObject> onLoaded)
	{
		yield return null;
		GameObject view = enter(path, layer);
		if (onLoaded != null)
			onLoaded(view);
	}

	public void exit(string path)
	{
		foreach (GameObject view in forget(path))
			Destroy(view);
	}

	public void exitImmediate(string path)
	{
		foreach (GameObject view in forget(path))
			DestroyImmediate(view);
	}

	/// <summary>
	/// Closes every screen on the way back to the login view; the alert screen drops the
	/// session's guide prompts without running them.
	/// </summary>
	public void exitAllScene()
	{
		exitAllButThese();
		GameObject alert = getScene("prefabs/components/AlertPrefab");
		if (alert != null)
			alert.GetComponent<AlertView>().dropGuides();
	}

	/// <summary>
	/// Closes every screen but the resource bar of the main city.
	/// </summary>
	public void exitAllBugMainBack()
	{
		exitAllButThese("prefabs/main/back/MainBackViewPrefab");
	}

	/// <summary>
	/// Closes every screen but those given. The alerts stay: the screens that close all others
	/// still alert afterwards (the newbie guide's name view, the main city after its tips).
	/// </summary>
	public void exitAllButThese(params string[] paths)
	{
		List<string> keep = new List<string>(paths) { "prefabs/components/AlertPrefab" };
		foreach (KeyValuePair<string, GameObject> scene in scenes.ToArray())
		{
			if (!keep.Contains(scene.Key))
				exit(scene.Key);
		}
	}

	public bool hasScene(string path)
	{
		return getScene(path) != null;
	}

	/// <summary>
	/// The view of the prefab at path that was entered last and is still there, or null.
	/// </summary>
	public GameObject getScene(string path)
	{
		scenes.RemoveAll(scene => scene.Value == null);
		for (int i = scenes.Count - 1; i >= 0; i--)
		{
			if (scenes[i].Key == path)
				return scenes[i].Value;
		}
		return null;
	}

	private List<GameObject> forget(string path)
	{
		List<GameObject> views = new List<GameObject>();
		foreach (KeyValuePair<string, GameObject> scene in scenes.ToArray())
		{
			if (scene.Key != path)
				continue;
			scenes.Remove(scene);
			if (scene.Value != null)
				views.Add(scene.Value);
		}
		return views;
	}

	private Transform layerObject(int layer)
	{
		if (uiRoot == null)
		{
			uiRoot = GameObject.Find("UI Root") ?? new GameObject("UI Root", typeof(UIRoot), typeof(UIPanel));
			DontDestroyOnLoad(uiRoot);
		}
		string name = ((GameLayer)layer).ToString();
		Transform holder = uiRoot.transform.Find(name);
		if (holder == null)
		{
			GameObject go = new GameObject(name);
			go.layer = layer;
			go.transform.SetParent(uiRoot.transform, false);
			holder = go.transform;
		}
		return holder;
	}
}
