// Stand-in for the game's server: a fight on the 9 by 5 board. Each side has a commander ("base1"
// on 0_2, "base2" on 8_2) and its armies; the fight opens with the init push (5000) and the first
// turn (5051).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>One army on the board, with the values of its row in army/army.</summary>
		private class Unit
		{
			public string id;
			public int armyId, x, y, hp, att, def;
			public JsonObject info;
		}

		/// <summary>One side: the commander ("base1" or "base2") and the armies; byServer when the server plays it.</summary>
		private class Side
		{
			public string name, baseId;
			public int commanderId, skillLevel, hp, maxHp, xp;
			public bool isPlayer, byServer;
			public Player player;
			public List<Unit> units = new List<Unit>();
		}

		private class Fight
		{
			public int type, stage, turn, sn;
			public Side[] sides;
			public bool over;
		}

		private const int MaxXp = 100;
		private readonly Dictionary<Session, Fight> fights = new Dictionary<Session, Fight>();

		/// <summary>The first row of a table whose field has the value.</summary>
		private JsonNode Row(string table, string field, int value)
		{
			foreach (JsonNode row in Table(table).AsArray())
			{
				if ((int)row[field] == value) return row;
			}
			return null;
		}

		/// <summary>A player's side: the commander in use and the armies deployed (position 1…5), in a column of the board.</summary>
		private Side PlayerSide(Player player, int column, bool byServer)
		{
			Side side = new Side { name = player.Info["2"].ToString(), commanderId = player.Int("7"), isPlayer = true, byServer = byServer, player = player, skillLevel = 1 };
			int level = 1;
			foreach (JsonNode c in player.List("commanders"))
			{
				if ((int)c["1"] != side.commanderId) continue;
				level = (int)c["2"];
				foreach (KeyValuePair<string, JsonNode> skill in c["3"].AsObject()) side.skillLevel = (int)skill.Value;
			}
			side.maxHp = (int)Row("data/commander/commanderLvExp", "level", level)["hp" + side.commanderId];
			foreach (JsonNode army in player.List("armies"))
			{
				int position = (int)army["3"];
				if (position > 0) side.units.Add(NewUnit(army["1"].ToString(), (int)army["2"], column, position - 1, army.AsObject()));
			}
			return side;
		}

		/// <summary>A computer side from the tables: a commander and the five armies of a battle/schoolArmy row.</summary>
		private Side TableSide(int commanderId, int level, int skillLevel, JsonNode armies)
		{
			Side side = new Side { name = "", commanderId = commanderId, skillLevel = skillLevel };
			side.maxHp = (int)Row("data/commander/commanderLvExp", "level", level)["hp" + commanderId];
			for (int i = 1; i <= 5; i++)
			{
				JsonObject info = new JsonObject { ["1"] = "npc-" + i, ["2"] = (int)armies["armyId" + i], ["3"] = i, ["4"] = (int)armies["refineTimes" + i], ["5"] = 0, ["6"] = new JsonObject(), ["7"] = 1 };
				side.units.Add(NewUnit("npc-" + i, (int)armies["armyId" + i], 7, i - 1, info));
			}
			return side;
		}

		private Unit NewUnit(string id, int armyId, int x, int y, JsonObject info)
		{
			JsonNode row = Row("data/army/army", "armyId", armyId);
			return new Unit { id = id, armyId = armyId, x = x, y = y, hp = (int)row["life"], att = (int)row["attValue"], def = (int)row["guaValue"], info = info };
		}

		private static JsonObject SideJson(Side side)
		{
			JsonArray members = new JsonArray();
			foreach (Unit u in side.units)
			{
				JsonObject m = u.info.DeepClone().AsObject();
				m["8"] = u.hp;
				m["9"] = u.x;
				m["10"] = u.y;
				members.Add(m);
			}
			return new JsonObject { ["1"] = side.commanderId, ["2"] = side.name, ["3"] = members, ["4"] = side.skillLevel, ["5"] = side.maxHp, ["6"] = MaxXp, ["7"] = side.isPlayer };
		}

		/// <summary>Opens a fight of the type (1 gold, 2 academy, 3 military rank, 4 exercise) between the player and the other side; the player moves first.</summary>
		private void StartFight(Session session, int type, Side other, int stage)
		{
			Side mine = PlayerSide(session.player, 1, false);
			mine.baseId = "base1";
			other.baseId = "base2";
			mine.hp = mine.maxHp;
			other.hp = other.maxHp;
			Fight fight = new Fight { type = type, stage = stage, sides = new[] { mine, other } };
			fights[session] = fight;
			session.Send(5000, 1, new JsonObject { ["1"] = "map1", ["2"] = SideJson(mine), ["3"] = SideJson(other), ["4"] = type });
			Turn(session, fight, 0);
		}

		/// <summary>Gives the turn to a side (5051: its name and the second its turn ends).</summary>
		private void Turn(Session session, Fight fight, int side)
		{
			fight.turn = side;
			session.Send(5051, 1, new JsonObject { ["1"] = fight.sides[side].name, ["2"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 });
		}
	}
}
