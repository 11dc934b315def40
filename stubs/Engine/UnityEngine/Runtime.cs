// Stand-in for the Unity engine's runtime services: Time (the real clock), Debug (the console),
// Application, Screen, Input (no device: nothing is pressed) and PlayerPrefs (a file
// under Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch clock = Stopwatch.StartNew();
		private static float frameTime;
		private static float lastFrameTime;

		internal static void BeginFrame()
		{
			lastFrameTime = frameTime;
			frameTime = (float)clock.Elapsed.TotalSeconds;
			frameCount++;
		}

		/// <summary>Seconds since start, read at the beginning of the frame.</summary>
		public static float time
		{
			// Read from the real clock, so timeScale does not touch it; in Unity, Time.time is
			// scaled and Time.unscaledTime is the real one.
			get { return frameCount == 0 ? realtimeSinceStartup : frameTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)clock.Elapsed.TotalSeconds; }
		}

		public static float deltaTime
		{
			get { return (frameTime - lastFrameTime) * timeScale; }
		}

		public static float unscaledDeltaTime
		{
			get { return frameTime - lastFrameTime; }
		}

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		private static readonly object gate = new object();

		private static void Write(string level, object message)
		{
			lock (gate) Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context is ignored; Unity uses it to point at the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public static class Application
	{
		private static string dataFolder;

		/// <summary>The platform the game believes it runs on; the host may set it.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0";

		/// <summary>A writable folder; the host (the Player, a test) sets it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null) dataFolder = Path.Combine(Path.GetTempPath(), "game-client-data");
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			// Unity's persistentDataPath can't be set; here setting it also makes PlayerPrefs read
			// their values again from the new folder.
			set
			{
				dataFolder = value;
				PlayerPrefs.Reload();
			}
		}

		public static string dataPath
		{
			// The program's own folder, where a Unity player gives its game data folder.
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		/// <summary>Set when the game asks to quit; the host ends its loop.</summary>
		public static bool quitRequested { get; private set; }

		public static void Quit()
		{
			// Only sets the flag and logs; Unity closes the player.
			quitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			// Only logs the address; Unity opens it in the browser.
			Debug.Log("OpenURL " + url);
		}

		/// <summary>
		/// Writes no file; Unity saves a PNG of the screen.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		Home = 278,
		Menu = 319,
		Mouse0 = 323
	}

	/// <summary>No device here: no key, button or touch is ever down.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	/// <summary>Kept in one file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		internal static void Reload()
		{
			values = null;
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
				return values;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		private static void Set(string key, string value)
		{
			lock (typeof(PlayerPrefs))
			{
				Values[key] = value;
				Save();
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values) lines.Add(Escape(p.Key) + "\t" + Escape(p.Value));
			File.WriteAllLines(FilePath, lines, Encoding.UTF8);
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}
}
