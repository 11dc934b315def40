// Stand-in for the Unity engine: Resources. A text asset is the file Resources/<path>.txt (or
// .json, .bytes) beside the program; a prefab is a view file Resources/<path>.prefab.txt (see
// ViewFile); a texture, atlas, sound, animation or a prefab with no view file is a blank
// placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset()
		{
			data = new byte[0];
		}

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		private static readonly string[] textEndings = { ".txt", ".json", ".bytes", ".xml", ".csv" };

		/// <summary>The folder that holds the resources; by default Resources beside the program.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			lock (loaded)
			{
				Object cached;
				if (loaded.TryGetValue(key, out cached) && cached) return cached;
				Object result = Make(path, systemTypeInstance);
				if (result != null) loaded[key] = result;
				return result;
			}
		}

		private static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string file = TextFile(path);
				if (file != null) return new TextAsset(name, File.ReadAllBytes(file));
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = BuildPrefab(path);
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			Object placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = name;
			return placeholder;
		}

		private static string TextFile(string path)
		{
			foreach (string ending in textEndings)
			{
				string file = Path.Combine(root, path + ending);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		private static GameObject BuildPrefab(string path)
		{
			string file = Path.Combine(root, path + ".prefab.txt");
			string text = File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : "";
			return ViewFile.Build(Path.GetFileName(path), text, path);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

	}
}
