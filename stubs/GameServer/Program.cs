// Stand-in for the game's server, loopback only, state in memory. It serves the server list and
// the yyb channel's balance over HTTP (GET /serverlist, /yyb/balance) and speaks the client's
// socket protocol on the login port and the game port: a request is one line
// {"code":"N","content":{...}}, a reply one line {"code":N,"status":S,"content":{...}}. Accounts
// and their players come from seed.json. Lines typed at its console push chat messages (see
// World.Command).
//   dotnet run --project stubs/GameServer [--http 8480] [--login 8470] [--game 8471] [--seed seed.json]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int http = 8480, login = 8470, game = 8471;
			string seed = Path.Combine(AppContext.BaseDirectory, "seed.json");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--http") http = int.Parse(args[i + 1]);
				else if (args[i] == "--login") login = int.Parse(args[i + 1]);
				else if (args[i] == "--game") game = int.Parse(args[i + 1]);
				else if (args[i] == "--seed") seed = args[i + 1];
			}
			World world = new World(File.ReadAllText(seed), game);
			Start(world, http, login, game);
			Console.WriteLine("server list http://127.0.0.1:" + http + "/serverlist, login port " + login + ", game port " + game);
			string line;
			while ((line = Console.ReadLine()) != null) world.Command(line);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Opens the three listeners on 127.0.0.1; each serves on background threads.</summary>
		public static void Start(World world, int http, int login, int game)
		{
			HttpListener web = new HttpListener();
			web.Prefixes.Add("http://127.0.0.1:" + http + "/");
			web.Start();
			new Thread(() => ServeWeb(web, world)) { IsBackground = true }.Start();
			foreach (int port in new[] { login, game })
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, port);
				listener.Start();
				new Thread(() => Accept(listener, world)) { IsBackground = true }.Start();
			}
		}

		private static void ServeWeb(HttpListener web, World world)
		{
			while (true)
			{
				HttpListenerContext context = web.GetContext();
				string path = context.Request.Url.AbsolutePath;
				// The yyb channel's balance is what was paid through it: nothing, as its billing answers unpaid.
				byte[] body = Encoding.UTF8.GetBytes(path == "/serverlist" ? world.ServerList() : path == "/yyb/balance" ? "0" : "");
				context.Response.StatusCode = body.Length > 0 ? 200 : 404;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		private static void Accept(TcpListener listener, World world)
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				new Thread(() => new Session(world, client).Run()) { IsBackground = true }.Start();
			}
		}
	}
}
