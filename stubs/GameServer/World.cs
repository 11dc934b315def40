// Stand-in for the game's server: the accounts and their players, kept in memory, and the
// handlers of the request codes (the methods marked [Code]).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>Marks a method (Session, JsonObject content) as the handler of a request code.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class CodeAttribute : Attribute
	{
		public readonly int code;

		public CodeAttribute(int code)
		{
			this.code = code;
		}
	}

	/// <summary>A player's state in the shapes the client reads: "info" is the player info (fields "1"…"19").</summary>
	public class Player
	{
		public readonly string account;
		public readonly JsonObject state;

		public Player(string account, JsonObject state)
		{
			this.account = account;
			this.state = state;
		}

		public JsonObject Info
		{
			get { return state["info"].AsObject(); }
		}

		public JsonArray List(string name)
		{
			if (state[name] == null) state[name] = new JsonArray();
			return state[name].AsArray();
		}

		/// <summary>A map of ids to counts ("elements", "props").</summary>
		public JsonObject Counts(string name)
		{
			if (state[name] == null) state[name] = new JsonObject();
			return state[name].AsObject();
		}

		public int Int(string field)
		{
			return (int)Info[field];
		}

		public void Add(string field, int amount)
		{
			Info[field] = Int(field) + amount;
		}
	}

	public partial class World
	{
		private static readonly Dictionary<int, MethodInfo> handlers = new Dictionary<int, MethodInfo>();
		private readonly JsonObject seed;
		private readonly int gamePort;
		private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		private readonly Dictionary<string, string> sessionAccounts = new Dictionary<string, string>();
		private readonly List<Session> online = new List<Session>();
		private readonly Dictionary<string, JsonNode> tables = new Dictionary<string, JsonNode>();

		static World()
		{
			foreach (MethodInfo m in typeof(World).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			{
				foreach (CodeAttribute c in m.GetCustomAttributes<CodeAttribute>()) handlers[c.code] = m;
			}
		}

		public World(string seedText, int gamePort)
		{
			seed = JsonNode.Parse(seedText).AsObject();
			this.gamePort = gamePort;
			foreach (KeyValuePair<string, JsonNode> account in seed["accounts"].AsObject())
				players[account.Key] = new Player(account.Key, account.Value.DeepClone().AsObject());
		}

		public string ServerList()
		{
			JsonArray list = seed["servers"].DeepClone().AsArray();
			foreach (JsonNode server in list)
			{
				if (server["port"] == null) server["port"] = gamePort;
			}
			return list.ToJsonString();
		}

		public void Handle(Session session, int code, JsonObject content)
		{
			lock (this)
			{
				MethodInfo handler;
				if (!handlers.TryGetValue(code, out handler))
				{
					Console.WriteLine("no handler for " + code);
					return;
				}
				try
				{
					handler.Invoke(this, new object[] { session, content });
				}
				catch (TargetInvocationException ex)
				{
					Console.WriteLine("error in " + code + ": " + ex.InnerException);
				}
			}
		}

		public void Left(Session session)
		{
			lock (this) online.Remove(session);
		}

		/// <summary>A table of the client's data (data/…), as the client reads it.</summary>
		public JsonNode Table(string path)
		{
			JsonNode table;
			if (!tables.TryGetValue(path, out table))
				tables[path] = table = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path + ".txt")));
			return table;
		}

		/// <summary>The first row of a data table whose field has the value, or null.</summary>
		private JsonNode Row(string table, string field, int value)
		{
			foreach (JsonNode row in Table(table).AsArray())
			{
				if ((int)row[field] == value) return row;
			}
			return null;
		}

		/// <summary>
		/// Gives an item and pushes it: a prop (1405) or an army part (1110) with its new count, or
		/// a new army (1108).
		/// </summary>
		private void Give(Session session, int itemId, int count)
		{
			Player player = session.player;
			string key = itemId.ToString();
			if (Row("data/prop/prop", "id", itemId) != null || Row("data/army/armyElement", "id", itemId) != null)
			{
				bool prop = Row("data/prop/prop", "id", itemId) != null;
				JsonObject counts = player.Counts(prop ? "props" : "elements");
				counts[key] = (counts[key] == null ? 0 : (int)counts[key]) + count;
				session.Send(prop ? 1405 : 1110, 1, new JsonObject { ["1"] = false, ["2"] = new JsonObject { [key] = (int)counts[key] } });
				return;
			}
			JsonArray armies = new JsonArray();
			for (int i = 0; i < count; i++)
			{
				JsonObject army = new JsonObject
				{
					["1"] = player.Info["1"] + "-a" + (player.List("armies").Count + 1),
					["2"] = itemId, ["3"] = 0, ["4"] = 0, ["5"] = 0, ["6"] = new JsonObject(), ["7"] = 1
				};
				player.List("armies").Add(army);
				armies.Add(army.DeepClone());
			}
			session.Send(1108, 1, new JsonObject { ["1"] = armies });
		}

		private static string Text(JsonObject content, string key)
		{
			return content[key] == null ? null : content[key].ToString();
		}

		private static int Number(JsonObject content, string key)
		{
			return int.Parse(content[key].ToString());
		}
	}
}
