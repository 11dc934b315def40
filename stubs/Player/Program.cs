// Stand-in for the Unity player: it loads the game's first scene (one object with the start
// class, GameStart), runs frames in real time and reads commands, one a line:
//   tree [path]          the active objects, each with what a player sees (and hears) on it
//   click <path>         clicks the object there, as NGUI's camera does
//   type <path> <text>   types the text into the input field there
//   wait <seconds>       lets the game run
//   quit
// Options: --data <folder> (where PlayerPrefs are kept, default ./player-data) and
// --account <name> (the account that the channel SDK stand-ins sign in).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	private static readonly BlockingCollection<string> commands = new BlockingCollection<string>();

	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		string data = "player-data";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--account") SdkSettings.account = args[i + 1];
		}
		Application.persistentDataPath = Path.GetFullPath(data);

		new GameObject("Main").AddComponent<GameStart>();
		new Thread(ReadCommands) { IsBackground = true }.Start();

		DateTime waitUntil = DateTime.MinValue;
		while (!Application.quitRequested)
		{
			EngineLoop.Frame();
			Thread.Sleep(15);
			if (DateTime.UtcNow < waitUntil) continue;
			string line;
			if (!commands.TryTake(out line)) continue;
			if (line == null) break;
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			string word = line.Split(' ')[0], rest = line.Substring(word.Length).Trim();
			try
			{
				if (word == "quit") break;
				else if (word == "wait") waitUntil = DateTime.UtcNow.AddSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				else if (word == "tree") Tree(rest);
				else if (word == "click") Find(rest).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				else if (word == "type") Type(rest);
				else Console.WriteLine("commands: tree [path], click <path>, type <path> <text>, wait <seconds>, quit");
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}
		Environment.Exit(0);
	}

	private static void ReadCommands()
	{
		string line;
		while ((line = Console.ReadLine()) != null) commands.Add(line);
		commands.Add(null);
	}

	/// <summary>The children of a transform as the paths name them: a name that stands again among its siblings gets #2, #3…</summary>
	private static List<KeyValuePair<string, Transform>> Named(IEnumerable<Transform> list)
	{
		List<KeyValuePair<string, Transform>> named = new List<KeyValuePair<string, Transform>>();
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (Transform t in list)
		{
			if (t.gameObject.hideFlags != HideFlags.None) continue;
			int n;
			seen[t.name] = n = seen.TryGetValue(t.name, out n) ? n + 1 : 1;
			named.Add(new KeyValuePair<string, Transform>(n == 1 ? t.name : t.name + "#" + n, t));
		}
		return named;
	}

	private static IEnumerable<Transform> Roots()
	{
		foreach (GameObject go in EngineLoop.Roots()) yield return go.transform;
	}

	private static IEnumerable<Transform> Children(Transform t)
	{
		foreach (Transform child in t) yield return child;
	}

	private static GameObject Find(string path)
	{
		GameObject found = TryFind(path);
		if (found == null) throw new ArgumentException("no object at " + path);
		return found;
	}

	private static GameObject TryFind(string path)
	{
		IEnumerable<Transform> level = Roots();
		Transform at = null;
		foreach (string part in path.Split('/'))
		{
			at = null;
			foreach (KeyValuePair<string, Transform> pair in Named(level))
			{
				if (pair.Key == part) at = pair.Value;
			}
			if (at == null) return null;
			level = Children(at);
		}
		return at == null ? null : at.gameObject;
	}

	private static void Tree(string path)
	{
		if (path.Length == 0)
		{
			foreach (KeyValuePair<string, Transform> pair in Named(Roots())) Print(pair.Key, pair.Value);
		}
		else Print(path, Find(path).transform);
	}

	private static void Print(string path, Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Console.WriteLine(path + Shows(t.gameObject));
		foreach (KeyValuePair<string, Transform> pair in Named(Children(t))) Print(path + "/" + pair.Key, pair.Value);
	}

	/// <summary>What a player sees on the object: a label's text, a sprite's name, an input's, toggle's or slider's value; and what it hears: a sound's clip, playing or silent.</summary>
	private static string Shows(GameObject go)
	{
		StringBuilder sb = new StringBuilder();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is UILabel) sb.Append("  label=\"" + ((UILabel)c).text + "\"");
			else if (c is UISprite) sb.Append("  sprite=" + ((UISprite)c).spriteName);
			else if (c is UIInput) sb.Append("  input=\"" + ((UIInput)c).value + "\"");
			else if (c is UIToggle) sb.Append("  toggle=" + ((UIToggle)c).value);
			else if (c is UISlider) sb.Append("  slider=" + ((UISlider)c).value.ToString("0.##"));
			else if (c is AudioSource) sb.Append("  audio=" + Sound((AudioSource)c));
		}
		return sb.ToString();
	}

	private static string Sound(AudioSource a)
	{
		return (a.clip == null ? "" : a.clip.name) + (a.isPlaying ? " playing" : " silent");
	}

	/// <summary>The path ends where the rest, the text, begins: the longest leading words that name an object.</summary>
	private static void Type(string rest)
	{
		for (int cut = rest.Length; cut > 0; cut = rest.LastIndexOf(' ', cut - 1))
		{
			GameObject go = TryFind(rest.Substring(0, cut));
			if (go == null) continue;
			go.GetComponent<UIInput>().value = cut < rest.Length ? rest.Substring(cut + 1) : "";
			return;
		}
		throw new ArgumentException("no object at " + rest);
	}
}
