using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game as the Player starts it (one object with GameStart), against the server stand-in
	/// on free loopback ports. Each client begins with a new scene, GameData and PlayerPrefs; the
	/// socket and its services live on, as they do in the program.
	/// </summary>
	internal sealed class Client : IDisposable
	{
		public readonly GameServer.World server;

		public Client(string channel = "none", bool withServer = true, string seed = null)
		{
			Clear();
			// PlatformManager keeps the channel adapter it found on the camera of an earlier scene.
			typeof(PlatformManager).GetField("adapter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			GameData.Instance = new GameData();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			int[] ports;
			// A free port may be taken again before the server binds it; then it takes new ones, five times at most.
			for (int tries = 1; ; tries++)
			{
				ports = FreePorts();
				if (!withServer) break;
				server = new GameServer.World(seed ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), ports[2]);
				try
				{
					GameServer.Program.Start(server, ports[0], ports[1], ports[2]);
					break;
				}
				catch (Exception e) when ((e is SocketException || e is HttpListenerException) && tries < 5)
				{
				}
			}
			new GameObject("Main").AddComponent<GameStart>();
			GameData.serverList = "http://127.0.0.1:" + ports[0] + "/serverlist";
			GameData.loginPort = ports[1];
			YingYongBaoPlatform.yybBalance = "http://127.0.0.1:" + ports[0] + "/yyb/balance";
			GameData.Instance.partnerPlatform = channel;
		}

		/// <summary>Three different free loopback ports: the probes stay open until all three are had.</summary>
		private static int[] FreePorts()
		{
			TcpListener[] probes = new TcpListener[3];
			for (int i = 0; i < probes.Length; i++)
			{
				probes[i] = new TcpListener(IPAddress.Loopback, 0);
				probes[i].Start();
			}
			int[] ports = probes.Select(p => ((IPEndPoint)p.LocalEndpoint).Port).ToArray();
			foreach (TcpListener probe in probes) probe.Stop();
			return ports;
		}

		private static void Clear()
		{
			foreach (GameObject root in EngineLoop.Roots())
			{
				if (root.GetComponent<GameSocket>() == null) UnityEngine.Object.DestroyImmediate(root);
			}
		}

		/// <summary>Runs frames until the condition holds; fails after the seconds given.</summary>
		public void RunUntil(Func<bool> condition, float seconds = 10f)
		{
			Assert.True(EngineLoop.RunUntil(condition, seconds), "timed out");
		}

		public GameObject Find(string path)
		{
			return GameObject.Find("UI Root/MAPLAYER/" + path);
		}

		public string Label(string path)
		{
			return Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>The texts of the alerts and toasts now on screen, oldest first.</summary>
		public string[] Alerts()
		{
			return Find("AlertPrefab").GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
		}

		public void Click(string path)
		{
			Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Logs in with a typed name on the login screen.</summary>
		public void LogIn(string account)
		{
			RunUntil(() => Find("LoginPrefab/testInputUsernamePanel/Input Field") != null);
			Find("LoginPrefab/testInputUsernamePanel/Input Field").GetComponent<UIInput>().value = account;
			Click("LoginPrefab/testInputUsernamePanel/loginBtn");
			RunUntil(() => Label("LoginPrefab/userInfoBgSprite/serverLabel") != "");
			RunUntil(() => Find("LoginPrefab/chanageServerSpriteBtn") != null);
		}

		/// <summary>Logs in and enters the server chosen, up to the main city.</summary>
		public void EnterMainCity(string account)
		{
			LogIn(account);
			Click("LoginPrefab/startBgSpriteBtn");
			RunUntil(() => Find("MainViewPrefab") != null && Find("MainBackViewPrefab") != null);
			EngineLoop.Frame();
		}

		/// <summary>
		/// Lets the replies still on their way land in this client's scene, closes the socket, then
		/// clears the scene.
		/// </summary>
		public void Dispose()
		{
			EngineLoop.Run(0.5f);
			ServiceManager.Instance().loginService.socketClose();
			EngineLoop.Run(0.2f);
			Clear();
			EngineLoop.Frame();
		}
	}
}
