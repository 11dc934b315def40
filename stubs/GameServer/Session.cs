// Stand-in for the game's server: one client connection, a line in, lines out.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Session
	{
		private readonly World world;
		private readonly TcpClient client;
		private readonly Stream stream;

		/// <summary>The player this connection plays, once the session login has named it.</summary>
		public Player player;

		public Session(World world, TcpClient client)
		{
			this.world = world;
			this.client = client;
			stream = client.GetStream();
		}

		public void Run()
		{
			StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0) continue;
					Console.WriteLine("<- " + line);
					JsonObject request = JsonNode.Parse(line).AsObject();
					world.Handle(this, int.Parse(request["code"].ToString()), request["content"] as JsonObject ?? new JsonObject());
				}
			}
			catch (IOException)
			{
			}
			finally
			{
				world.Left(this);
				client.Close();
			}
		}

		/// <summary>Sends one reply or push line.</summary>
		public void Send(int code, int status, JsonObject content)
		{
			JsonObject reply = new JsonObject { ["code"] = code, ["status"] = status, ["content"] = content ?? new JsonObject() };
			string line = reply.ToJsonString();
			Console.WriteLine("-> " + line);
			byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
			lock (stream)
			{
				try
				{
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (IOException)
				{
				}
			}
		}
	}
}
