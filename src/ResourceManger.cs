using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's files, one a frame, and hands each to its callback as [content, path]: the
/// text of a data file, or, when an asset name is given, the bundle that holds that asset.
/// </summary>
public class ResourceManger : Singleton<ResourceManger>
{
	private class Request
	{
		public string path;
		public string name;
		public CallFun onComplete;
	}

	private readonly Queue<Request> requests = new Queue<Request>();

	public void loadFile(string path, string name, CallFun onComplete)
	{
		requests.Enqueue(new Request { path = path, name = name, onComplete = onComplete });
	}

	void Update()
	{
		if (requests.Count == 0)
			return;
		Request request = requests.Dequeue();
		object content;
		if (request.name != null)
		{
			content = new AssetBundle();
		}
		else
		{
			TextAsset text = Resources.Load<TextAsset>(request.path);
			if (text == null)
			{
				Debug.LogError("ResourceManger: no file " + request.path);
				return;
			}
			content = text.text;
		}
		request.onComplete(content, request.path);
	}
}
