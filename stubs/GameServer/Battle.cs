// Stand-in for the game's server: the battle hub. The instructor academy (records "school", star
// chests "schoolAward"), the military-rank battles ("military": the fields of the 2105 reply but
// the rank), the exercise rooms (seed "exercise") and the gold battle's generals (seed "gold").
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		private JsonArray rooms;

		/// <summary>The academy records (2202) and claimed star chests (2211), which the academy reads from the start.</summary>
		private void SchoolPushes(Session session)
		{
			session.Send(2202, 1, new JsonObject { ["1"] = true, ["2"] = session.player.List("school").DeepClone() });
			session.Send(2211, 1, new JsonObject { ["1"] = session.player.Counts("schoolAward").DeepClone() });
		}

		/// <summary>An academy level: its stamina is taken (1225) and the fight against its instructor opens.</summary>
		[Code(2200)]
		private void SchoolChallenge(Session session, JsonObject content)
		{
			Player player = session.player;
			int id = Number(content, "id");
			int cost = (int)Row("data/battle/school", "id", id)["spCost"];
			if (player.Int("18") < cost)
			{
				session.Send(2200, 0, null);
				return;
			}
			player.Add("18", -cost);
			session.Send(1225, 1, new JsonObject { ["1"] = -cost, ["2"] = player.Int("18") });
			session.Send(2200, 1, null);
			JsonNode boss = Row("data/battle/schoolCommander", "id", id);
			StartFight(session, 2, TableSide((int)boss["commanderId"], (int)boss["commanderLevel"], (int)boss["skillLevel"], Row("data/battle/schoolArmy", "id", id)), id);
		}

		/// <summary>A star chest of a chapter (10, 20 or 30 stars: bits 1, 2, 4): its gold and item, then the chests claimed (2211).</summary>
		[Code(2210)]
		private void SchoolAward(Session session, JsonObject content)
		{
			int bigId = Number(content, "bigId"), star = Number(content, "star");
			JsonObject awards = session.player.Counts("schoolAward");
			string key = bigId.ToString();
			int bits = awards[key] == null ? 0 : (int)awards[key];
			int bit = star == 30 ? 4 : star / 10;
			foreach (JsonNode row in Table("data/battle/schoolAward").AsArray())
			{
				if ((bits & bit) != 0 || (int)row["bigId"] != bigId || (int)row["star"] != star) continue;
				AddGold(session, (int)row["gold"]);
				Give(session, (int)row["itemCode"], (int)row["itemCount"]);
				awards[key] = bits | bit;
			}
			session.Send(2211, 1, new JsonObject { ["1"] = awards.DeepClone() });
		}

		private static JsonObject Military(Player player)
		{
			if (player.state["military"] == null) player.state["military"] = new JsonObject { ["2"] = 0, ["3"] = 0, ["4"] = 0, ["5"] = 0, ["6"] = 0, ["7"] = 10 };
			return player.state["military"].AsObject();
		}

		private static JsonObject RankInfo(Player player)
		{
			JsonObject info = Military(player).DeepClone().AsObject();
			info["1"] = player.Int("15");
			return info;
		}

		[Code(2105)]
		private void MilitaryInfo(Session session, JsonObject content)
		{
			session.Send(2105, 1, RankInfo(session.player));
		}

		/// <summary>A military-rank battle takes a try and opens the fight against another player's deployed armies.</summary>
		[Code(2100)]
		private void MilitaryChallenge(Session session, JsonObject content)
		{
			JsonObject military = Military(session.player);
			if ((int)military["7"] <= 0) return;
			military["7"] = (int)military["7"] - 1;
			foreach (Player other in players.Values)
			{
				if (other == session.player) continue;
				StartFight(session, 3, PlayerSide(other, 7, true), 0);
				return;
			}
		}

		/// <summary>Buys tries: today's n-th purchase costs the diamonds of row n of exchange/militaryBuy; answered with the rank info (2105).</summary>
		[Code(2110)]
		private void MilitaryBuyTries(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject counter = Counter(player, "$mltybtms");
			JsonNode row = Row("data/exchange/militaryBuy", "buyTimes", (int)counter["2"] + 1);
			if (row == null || player.Int("5") < (int)row["diamond"]) return;
			player.Add("5", -(int)row["diamond"]);
			JsonObject military = Military(player);
			military["7"] = (int)military["7"] + (int)row["gainTimes"];
			counter["2"] = (int)counter["2"] + 1;
			counter["3"] = (int)counter["3"] + 1;
			counter["4"] = (int)counter["4"] + 1;
			session.Send(1201, 1, new JsonObject { ["1"] = (int)row["diamond"], ["2"] = player.Int("5") });
			session.Send(1204, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(counter.DeepClone()) });
			session.Send(2105, 1, RankInfo(player));
		}

		/// <summary>The three generals of the gold battle (level, name, commander, commander level).</summary>
		[Code(2005)]
		private void GoldList(Session session, JsonObject content)
		{
			session.Send(2005, 1, new JsonObject { ["1"] = seed["gold"]?.DeepClone() ?? new JsonArray() });
		}

		/// <summary>A gold battle against the general of the level, with the armies of academy level 100 + level.</summary>
		[Code(2000)]
		private void GoldChallenge(Session session, JsonObject content)
		{
			int level = Number(content, "level");
			foreach (JsonNode general in seed["gold"].AsArray())
			{
				if ((int)general["1"] != level) continue;
				session.Send(2000, 1, null);
				StartFight(session, 1, TableSide((int)general["3"], (int)general["4"], 1, Row("data/battle/schoolArmy", "id", 100 + level)), level);
			}
		}

		/// <summary>The exercise rooms: "1" the room, "2" and "3" the players on its left and right seats.</summary>
		private JsonArray Rooms()
		{
			if (rooms == null) rooms = seed["exercise"]?.DeepClone().AsArray() ?? new JsonArray();
			return rooms;
		}

		[Code(2300)]
		private void ExerciseEnter(Session session, JsonObject content)
		{
		}

		/// <summary>The rooms taken (2306, "1" true: the whole list).</summary>
		[Code(2305)]
		private void ExerciseList(Session session, JsonObject content)
		{
			session.Send(2306, 1, new JsonObject { ["1"] = true, ["2"] = Number(content, "type"), ["3"] = Number(content, "page"), ["4"] = Rooms().Count, ["5"] = Rooms().DeepClone() });
		}

		/// <summary>
		/// Takes a seat: the one asked for, or with isFast the free seat of a room where someone
		/// waits. When both seats are taken the fight against the other player opens.
		/// </summary>
		[Code(2310)]
		private void ExerciseJoin(Session session, JsonObject content)
		{
			LeaveSeat(session);
			JsonObject room = null;
			if (bool.Parse(content["isFast"].ToString()))
			{
				foreach (JsonNode r in Rooms())
				{
					if (room == null && (r["2"] == null) != (r["3"] == null)) room = r.AsObject();
				}
			}
			else
			{
				int roomId = Number(content, "roomId");
				foreach (JsonNode r in Rooms())
				{
					if ((int)r["1"] == roomId) room = r.AsObject();
				}
				if (room == null) Rooms().Add(room = new JsonObject { ["1"] = roomId });
			}
			if (room == null) return;
			string seat = bool.Parse(content["isLeft"].ToString()) ? "2" : "3";
			if (room[seat] != null) seat = seat == "2" ? "3" : "2";
			if (room[seat] != null) return;
			room[seat] = Seat(session.player);
			RoomChanged(session, room);
			if (room["2"] == null || room["3"] == null) return;
			string otherId = room[seat == "2" ? "3" : "2"]["4"].ToString();
			room.Remove("2");
			room.Remove("3");
			RoomChanged(session, room);
			foreach (Player other in players.Values)
			{
				if (other.Info["1"].ToString() == otherId) StartFight(session, 4, PlayerSide(other, 7, true), (int)room["1"]);
			}
		}

		[Code(2315)]
		private void ExerciseCancel(Session session, JsonObject content)
		{
			JsonObject room = LeaveSeat(session);
			if (room != null) RoomChanged(session, room);
		}

		[Code(2301)]
		private void ExerciseLeave(Session session, JsonObject content)
		{
			LeaveSeat(session);
		}

		private static JsonObject Seat(Player player)
		{
			int level = 1;
			foreach (JsonNode c in player.List("commanders"))
			{
				if ((int)c["1"] == player.Int("7")) level = (int)c["2"];
			}
			return new JsonObject { ["1"] = player.Info["2"].ToString(), ["2"] = player.Int("7"), ["3"] = level, ["4"] = player.Info["1"].ToString() };
		}

		/// <summary>Frees the player's seat; the room it was in, or null.</summary>
		private JsonObject LeaveSeat(Session session)
		{
			string id = session.player.Info["1"].ToString();
			foreach (JsonNode r in Rooms())
			{
				foreach (string seat in new[] { "2", "3" })
				{
					if (r[seat] == null || r[seat]["4"].ToString() != id) continue;
					r.AsObject().Remove(seat);
					return r.AsObject();
				}
			}
			return null;
		}

		/// <summary>A room's change (2306, "1" false), to every player online.</summary>
		private void RoomChanged(Session session, JsonObject room)
		{
			foreach (Session s in online)
			{
				s.Send(2306, 1, new JsonObject { ["1"] = false, ["2"] = 0, ["3"] = 1, ["4"] = Rooms().Count, ["5"] = new JsonArray(room.DeepClone()) });
			}
		}

		private void AddGold(Session session, int gold)
		{
			session.player.Add("4", gold);
			session.Send(1200, 1, new JsonObject { ["1"] = gold, ["2"] = session.player.Int("4") });
		}
	}
}
