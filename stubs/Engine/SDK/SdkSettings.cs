// Stand-in for what the channel SDKs share on a device: the account that signs in (a setting of
// the host, as there is no sign-in service here) and the delivery of their answers, which reach
// the game on a later frame on the main thread, by name (as a native SDK's message to a
// GameObject does) or through a delegate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>The setting that the host (the Player, a test) gives the channel SDK stand-ins.</summary>
public static class SdkSettings
{
	/// <summary>The account that every channel SDK signs in; also its session token here.</summary>
	public static string account = "player1";
}

internal static class SdkCallbacks
{
	internal const string Success = "112501";
	internal const string LoggedOut = "160105";
	internal const string ExitGame = "112107";
	internal const int PayFailed = -1;

	private static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
	private static SdkCallbackRunner runner;

	internal static void Log(string sdk, string text)
	{
		Debug.Log("[" + sdk + "] " + text);
	}

	/// <summary>Runs an answer on a later frame.</summary>
	internal static void Later(Action answer)
	{
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
		EnsureRunner();
	}

	/// <summary>Sends a message to the named GameObject's method on a later frame.</summary>
	internal static void Send(string objectName, string method, string message)
	{
		Later(() =>
		{
			GameObject go = string.IsNullOrEmpty(objectName) ? null : GameObject.Find(objectName);
			if (go == null) Debug.LogWarning("SDK message " + method + " not delivered: no GameObject named " + objectName);
			else go.SendMessage(method, message);
		});
	}

	/// <summary>Sends a message, on a later frame, to the first object whose behaviour has that method.</summary>
	internal static void SendToReceiver(string method, string message)
	{
		Later(() =>
		{
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) continue;
				mb.gameObject.SendMessage(method, message);
				return;
			}
			Debug.LogWarning("SDK message " + method + " not delivered: no receiver");
		});
	}

	internal static void Pump()
	{
		List<Action> due = new List<Action>();
		foreach (KeyValuePair<int, Action> p in queue.ToArray())
		{
			if (p.Key >= Time.frameCount) continue;
			queue.Remove(p);
			due.Add(p.Value);
		}
		foreach (Action a in due)
		{
			try
			{
				a();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
	}

	private static void EnsureRunner()
	{
		if (runner == null) runner = Scene.MakeHidden<SdkCallbackRunner>("[SDK]");
	}
}

internal sealed class SdkCallbackRunner : MonoBehaviour
{
	private void Update()
	{
		SdkCallbacks.Pump();
	}
}
