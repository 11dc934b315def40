// Stand-in for the game's server: the activity list (2800 → push 2801) and the claims (2805). The
// activities are the rows of seed.json's "activities"; each page's state is in the player's dynamic
// variables (info "13": "1" bools, "2" ints), pushed with 1207 when a claim changes them.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>When each account first asked for the activities: the online gift counts from there.</summary>
		private readonly Dictionary<string, long> onlineSince = new Dictionary<string, long>();

		/// <summary>The activity list (push 2801): the seed's rows, each "result" as the JSON text the client parses, with the player's online seconds.</summary>
		[Code(2800)]
		private void ActivityList(Session session, JsonObject content)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			if (!onlineSince.ContainsKey(session.player.account)) onlineSince[session.player.account] = now;
			JsonArray list = new JsonArray();
			foreach (JsonNode row in seed["activities"]?.AsArray() ?? new JsonArray())
			{
				JsonObject a = row.DeepClone().AsObject();
				a["result"] = a["result"].ToJsonString();
				a["onlineActTime"] = now - onlineSince[session.player.account];
				list.Add(a);
			}
			session.Send(2801, 1, new JsonObject { ["1"] = list });
		}

		/// <summary>
		/// A claim: the online gift (1001) gives the next award once its minute is reached; the
		/// challenges (1002) use up one try of the drop group "index"; the others give result
		/// "index" (or the result itself) once, setting its boolVarEQ flag. The reply carries the
		/// goods given ("1": id → count); a claim refused is answered with status 0.
		/// </summary>
		[Code(2805)]
		private void ActivityClaim(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject row = null;
			foreach (JsonNode r in seed["activities"]?.AsArray() ?? new JsonArray())
			{
				if ((int)r["activityCode"] == Number(content, "activityCode")) row = r.AsObject();
			}
			if (row == null)
			{
				session.Send(2805, 0, null);
				return;
			}
			JsonObject result = row["result"].AsObject(), bools = Vars(player, "1"), ints = Vars(player, "2");
			JsonObject changed, macro;
			int index = Number(content, "index");
			if ((int)row["subType"] == 1001)
			{
				string counter = result["fetchVarName"].ToString();
				int fetched = ints[counter] == null ? 0 : (int)ints[counter];
				JsonArray awards = result["awards"].AsArray();
				long online = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (onlineSince.ContainsKey(player.account) ? onlineSince[player.account] : 0);
				if (fetched >= awards.Count || (int)awards[fetched]["minute"] * 60 > online)
				{
					session.Send(2805, 0, null);
					return;
				}
				macro = awards[fetched].AsObject();
				ints[counter] = fetched + 1;
				changed = new JsonObject { ["2"] = new JsonObject { [counter] = fetched + 1 } };
			}
			else if ((int)row["subType"] == 1002)
			{
				macro = result["dropGroups"][index].AsObject();
				string tries = macro["varName"].ToString();
				if (ints[tries] == null || (int)ints[tries] <= 0)
				{
					session.Send(2805, 0, null);
					return;
				}
				ints[tries] = (int)ints[tries] - 1;
				changed = new JsonObject { ["2"] = new JsonObject { [tries] = (int)ints[tries] } };
			}
			else
			{
				JsonObject claim = result["results"] != null ? result["results"][index].AsObject() : result;
				string flag = null;
				foreach (KeyValuePair<string, JsonNode> f in claim["condition"]["boolVarEQ"].AsObject()) flag = f.Key;
				if (bools[flag] != null && (bool)bools[flag])
				{
					session.Send(2805, 0, null);
					return;
				}
				macro = claim["doMacro"].AsObject();
				bools[flag] = true;
				changed = new JsonObject { ["1"] = new JsonObject { [flag] = true } };
			}
			session.Send(1207, 1, changed);
			session.Send(2805, 1, new JsonObject { ["1"] = Give(session, macro) });
		}

		/// <summary>The player's dynamic variables of a kind ("1" bools, "2" ints, "3" texts).</summary>
		private static JsonObject Vars(Player player, string kind)
		{
			JsonObject all = player.Info["13"].AsObject();
			if (all[kind] == null) all[kind] = new JsonObject();
			return all[kind].AsObject();
		}

		/// <summary>
		/// Gives a reward ("addGold", "receiveItems" of props, army parts, armies and commanders),
		/// pushing the new gold (1200), props (1405), parts (1110), armies (1108) and commanders
		/// (1310); returns the goods given, gold as id 115.
		/// </summary>
		private JsonObject Give(Session session, JsonObject macro)
		{
			Player player = session.player;
			JsonObject given = new JsonObject();
			int gold = macro["addGold"] == null ? 0 : (int)macro["addGold"];
			if (gold > 0)
			{
				player.Add("4", gold);
				given["115"] = gold;
				session.Send(1200, 1, new JsonObject { ["1"] = -gold, ["2"] = player.Int("4") });
			}
			foreach (KeyValuePair<string, JsonNode> item in macro["receiveItems"]?.AsObject() ?? new JsonObject())
			{
				int id = int.Parse(item.Key);
				if (Row("data/commander/commander", "id", id) != null) NewCommander(session, id);
				else if (IsRow("data/prop/prop", item.Key) || IsRow("data/army/armyElement", item.Key) || Row("data/army/army", "armyId", id) != null) Give(session, id, (int)item.Value);
				else continue;
				given[item.Key] = (int)item.Value;
			}
			return given;
		}

		private bool IsRow(string table, string id)
		{
			foreach (JsonNode row in Table(table).AsArray())
			{
				if (row["id"].ToString() == id) return true;
			}
			return false;
		}
	}
}
