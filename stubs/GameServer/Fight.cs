// Stand-in for the game's server: a fight on the 9 by 5 board. Each side has a commander ("base1"
// on 0_2, "base2" on 8_2) and its armies; the fight opens with the init push (5000) and the first
// turn (5051). The client moves and attacks for its own side and for a computer side (its robot);
// a side that another player plays is played here, plainly: attack what is in reach, else drive
// along its row towards the other commander. The fight ends with the report push when a
// commander falls or a side has no armies left.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public partial class World
	{
		/// <summary>One army on the board, with the values of its row in army/army.</summary>
		private class Unit
		{
			public string id;
			public int armyId, x, y, hp, max, att, move, range;
			public JsonObject info;
		}

		/// <summary>One side: the commander ("base1" or "base2") and the armies; byServer when the server plays it.</summary>
		private class Side
		{
			public string name, baseId;
			public int commanderId, skillLevel, hp, maxHp, xp;
			public bool isPlayer, byServer;
			public List<Unit> units = new List<Unit>();
		}

		private class Fight
		{
			public int type, stage, turn, sn;
			public Side[] sides;
			public bool over;
			public JsonObject drops = new JsonObject();
			public HashSet<string> skilled = new HashSet<string>();
		}

		private const int MaxXp = 100;

		/// <summary>A hit takes this many times the attacker's attack value, so that a fight ends in a few rounds.</summary>
		private const int HitScale = 3;
		private readonly Dictionary<Session, Fight> fights = new Dictionary<Session, Fight>();

		/// <summary>A player's side: the commander in use and the armies deployed (position 1…5), in a column of the board.</summary>
		private Side PlayerSide(Player player, int column, bool byServer)
		{
			Side side = new Side { name = player.Info["2"].ToString(), commanderId = player.Int("7"), isPlayer = true, byServer = byServer, skillLevel = 1 };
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
			string[] range = row["range"].ToString().Split('-');
			return new Unit { id = id, armyId = armyId, x = x, y = y, hp = (int)row["life"], max = (int)row["life"], att = (int)row["attValue"], move = (int)row["move"], range = int.Parse(range[range.Length - 1]), info = info };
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

		/// <summary>Gives the turn to a side (5051: its name and the second its turn ends); the server plays a side it holds.</summary>
		private void Turn(Session session, Fight fight, int side)
		{
			fight.turn = side;
			session.Send(5051, 1, new JsonObject { ["1"] = fight.sides[side].name, ["2"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 });
			if (fight.sides[side].byServer) Later(session, fight, 3000, () => ServerMove(session, fight));
		}

		/// <summary>Runs a step of the server's side after a delay, while the fight goes on.</summary>
		private void Later(Session session, Fight fight, int milliseconds, Action step)
		{
			Task.Delay(milliseconds).ContinueWith(t =>
			{
				lock (this)
				{
					Fight current;
					if (!fight.over && fights.TryGetValue(session, out current) && current == fight) step();
				}
			});
		}

		private Fight FightOf(Session session)
		{
			Fight fight;
			return fights.TryGetValue(session, out fight) && !fight.over ? fight : null;
		}

		private static Unit UnitOf(Fight fight, string id, out Side side)
		{
			foreach (Side s in fight.sides)
			{
				side = s;
				foreach (Unit u in s.units)
				{
					if (u.id == id) return u;
				}
			}
			side = null;
			return null;
		}

		/// <summary>Moves an army along the path sent ("[x,y,x,y…]"); it ends on the last cell.</summary>
		[Code(5005)]
		private void Move(Session session, JsonObject content)
		{
			Fight fight = FightOf(session);
			Side side = null;
			Unit unit = fight == null ? null : UnitOf(fight, Text(content, "id"), out side);
			JsonArray path = JsonNode.Parse(Text(content, "paths") ?? "[]") as JsonArray;
			if (unit == null || path == null || path.Count < 2) return;
			unit.x = (int)path[path.Count - 2];
			unit.y = (int)path[path.Count - 1];
		}

		/// <summary>An attack: the target loses hit points by the attacker's attack value (5012), the attacker's side gains XP (5060); then the other side's turn.</summary>
		[Code(5010)]
		private void Attack(Session session, JsonObject content)
		{
			Fight fight = FightOf(session);
			Side side = null;
			Unit attacker = fight == null ? null : UnitOf(fight, Text(content, "attackId"), out side);
			if (attacker == null) return;
			Hit(session, fight, side, attacker, Text(content, "targetId"));
			if (!fight.over) Turn(session, fight, fight.turn == 0 ? 1 : 0);
		}

		private void Hit(Session session, Fight fight, Side side, Unit attacker, string targetId)
		{
			Side enemy = fight.sides[side == fight.sides[0] ? 1 : 0];
			Side targetSide;
			Unit target = UnitOf(fight, targetId, out targetSide);
			Skill(session, fight, attacker, targetId);
			int damage = attacker.att * HitScale;
			if (target != null) target.hp -= damage;
			else enemy.hp -= damage;
			session.Send(5012, 1, new JsonObject { ["1"] = attacker.id, ["2"] = targetId, ["3"] = -damage, ["4"] = 0, ["5"] = 0, ["6"] = ++fight.sn });
			int xp = Math.Min(MaxXp, side.xp + MaxXp / 2);
			session.Send(5060, 1, new JsonObject { ["1"] = side.baseId, ["2"] = xp - side.xp, ["3"] = xp });
			side.xp = xp;
			if (target != null && target.hp <= 0)
			{
				targetSide.units.Remove(target);
				if (fight.type == 2 && side == fight.sides[0])
				{
					string drop = Row("data/battle/school", "id", fight.stage)["output1"].ToString();
					fight.drops[drop] = (fight.drops[drop] == null ? 0 : (int)fight.drops[drop]) + 1;
					session.Send(5065, 1, new JsonObject { ["1"] = new JsonObject { [drop] = 1 }, ["2"] = target.id });
				}
			}
			if (enemy.hp <= 0 || enemy.units.Count == 0) Finish(session, fight, side == fight.sides[0]);
		}

		/// <summary>An army's first attack of the fight sets off its skill (5030) and the skill's buff on it (5020).</summary>
		private void Skill(Session session, Fight fight, Unit attacker, string targetId)
		{
			if (!fight.skilled.Add(attacker.id)) return;
			foreach (KeyValuePair<string, JsonNode> skill in attacker.info["6"].AsObject())
			{
				foreach (JsonNode row in Table("data/army/armySkill").AsArray())
				{
					if (row["skillId"].ToString() != skill.Key || (int)row["star"] != (int)skill.Value) continue;
					session.Send(5030, 1, new JsonObject { ["1"] = int.Parse(skill.Key), ["2"] = attacker.id, ["3"] = attacker.id, ["4"] = targetId, ["5"] = ++fight.sn });
					if ((int)row["lastBuff1"] > 0) session.Send(5020, 1, new JsonObject { ["1"] = attacker.id, ["2"] = (int)row["lastBuff1"] });
					return;
				}
			}
		}

		/// <summary>Ends the turn of the side named.</summary>
		[Code(5025)]
		private void EndTurn(Session session, JsonObject content)
		{
			Fight fight = FightOf(session);
			if (fight != null) Turn(session, fight, fight.turn == 0 ? 1 : 0);
		}

		/// <summary>
		/// A commander skill, once the side's XP is full: the XP is spent (5060), the skill shown
		/// (5016), and its "addHp:N" heals the side's armies (up to their life), or its "dmg:N" hurts the other's
		/// (5012 with the skill, 5031 naming those it touched).
		/// </summary>
		[Code(5015)]
		private void CommanderSkill(Session session, JsonObject content)
		{
			Fight fight = FightOf(session);
			if (fight == null) return;
			string name = Text(content, "name") ?? "";
			Side side = fight.sides[0].name == name ? fight.sides[0] : fight.sides[1];
			if (side.xp < MaxXp) return;
			int skillId = Number(content, "skillId");
			JsonNode skill = null;
			foreach (JsonNode row in Table("data/commander/commanderSkills").AsArray())
			{
				if ((int)row["commanderId"] == side.commanderId && (int)row["level"] == side.skillLevel) skill = row;
			}
			session.Send(5060, 1, new JsonObject { ["1"] = side.baseId, ["2"] = -side.xp, ["3"] = 0 });
			side.xp = 0;
			session.Send(5016, 1, new JsonObject { ["1"] = name, ["2"] = side.baseId, ["3"] = skillId });
			string[] effect = skill["specialResult"].ToString().Split(':');
			int amount = effect.Length == 2 ? int.Parse(effect[1]) : 0;
			Side touched = effect[0] == "addHp" ? side : fight.sides[side == fight.sides[0] ? 1 : 0];
			JsonArray ids = new JsonArray();
			foreach (Unit u in touched.units)
			{
				int change = touched == side ? Math.Min(amount, u.max - u.hp) : -amount;
				u.hp += change;
				ids.Add(u.id);
				session.Send(5012, 1, new JsonObject { ["1"] = "", ["2"] = u.id, ["3"] = change, ["4"] = skillId, ["5"] = 0, ["6"] = ++fight.sn });
			}
			session.Send(5031, 1, new JsonObject { ["1"] = skillId, ["2"] = side.baseId, ["3"] = ids });
		}

		[Code(5045)]
		private void Surrender(Session session, JsonObject content)
		{
			Fight fight = FightOf(session);
			if (fight != null) Finish(session, fight, false);
		}

		/// <summary>The server's side: an army with something in reach attacks it; otherwise the first army that can drives along its row (5007), and attacks from there if it can.</summary>
		private void ServerMove(Session session, Fight fight)
		{
			Side side = fight.sides[fight.turn], enemy = fight.sides[fight.turn == 0 ? 1 : 0];
			if (!Strike(session, fight, side, enemy))
			{
				int ex = enemy.baseId == "base1" ? 0 : 8;
				foreach (Unit u in side.units)
				{
					JsonArray path = new JsonArray();
					int step = ex < u.x ? -1 : 1, x = u.x;
					while (path.Count < 2 * u.move && x + step != ex && !Taken(fight, x + step, u.y))
					{
						x += step;
						path.Add(x);
						path.Add(u.y);
					}
					if (path.Count == 0) continue;
					u.x = x;
					session.Send(5007, 1, new JsonObject { ["1"] = u.id, ["2"] = path });
					break;
				}
			}
			Later(session, fight, 2000, () =>
			{
				Strike(session, fight, side, enemy);
				if (!fight.over) Turn(session, fight, fight.turn == 0 ? 1 : 0);
			});
		}

		/// <summary>The first army of the side with an enemy army or commander in reach (rows and columns, up to its range) hits it.</summary>
		private bool Strike(Session session, Fight fight, Side side, Side enemy)
		{
			if (fight.over) return true;
			foreach (Unit u in side.units)
			{
				foreach (Unit e in enemy.units)
				{
					if ((e.x == u.x || e.y == u.y) && Math.Abs(e.x - u.x) + Math.Abs(e.y - u.y) <= u.range)
					{
						Hit(session, fight, side, u, e.id);
						return true;
					}
				}
				int ex = enemy.baseId == "base1" ? 0 : 8;
				if (u.y == 2 && Math.Abs(ex - u.x) <= u.range)
				{
					Hit(session, fight, side, u, enemy.baseId);
					return true;
				}
			}
			return false;
		}

		private static bool Taken(Fight fight, int x, int y)
		{
			if (y == 2 && (x == 0 || x == 8)) return true;
			foreach (Side s in fight.sides)
			{
				foreach (Unit u in s.units)
				{
					if (u.x == x && u.y == y) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ends the fight: the report of its type (2205 academy: stars, gold, the armies' drops;
		/// 2115 military rank; 2320 exercise), the end (5040) and a last turn push with no time (5051).
		/// </summary>
		private void Finish(Session session, Fight fight, bool won)
		{
			fight.over = true;
			Player player = session.player;
			Side mine = fight.sides[0];
			if (fight.type == 2)
			{
				JsonNode level = Row("data/battle/school", "id", fight.stage);
				int star = !won ? 0 : mine.hp * 3 > mine.maxHp * 2 ? 3 : mine.hp * 3 > mine.maxHp ? 2 : 1;
				int gold = won ? (int)level["winGold"] : 0;
				JsonObject record = null;
				foreach (JsonNode r in player.List("school"))
				{
					if ((int)r["1"] == fight.stage) record = r.AsObject();
				}
				if (record == null) player.List("school").Add(record = new JsonObject { ["1"] = fight.stage, ["2"] = 0 });
				record["2"] = Math.Max((int)record["2"], star);
				session.Send(2202, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(record.DeepClone()) });
				if (gold > 0) AddGold(session, gold);
				if (won) Raise(session, "$tsk_schoolWin");
				if (!won) fight.drops = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> drop in fight.drops) Give(session, int.Parse(drop.Key), (int)drop.Value);
				CommanderExp(session, (int)level[won ? "winCommanderExp" : "failCommanderExp"]);
				session.Send(2205, 1, new JsonObject { ["1"] = fight.stage, ["2"] = (int)level["diffcult"], ["3"] = star, ["4"] = won, ["5"] = gold, ["6"] = fight.drops.DeepClone() });
			}
			else if (fight.type == 3)
			{
				JsonObject m = Military(player);
				m[won ? "3" : "4"] = (int)m[won ? "3" : "4"] + 1;
				m["5"] = won ? (int)m["5"] + 1 : 0;
				if (won) m["2"] = (int)m["2"] + 1;
				if ((int)m["2"] >= 5 && player.Int("15") < 8)
				{
					player.Add("15", 1);
					m["2"] = 0;
				}
				int gold = won ? 200 : 0;
				if (gold > 0) AddGold(session, gold);
				if (won) Raise(session, "$tsk_militaryWin");
				session.Send(2115, 1, new JsonObject { ["1"] = won, ["2"] = player.Int("15"), ["3"] = m["2"].DeepClone(), ["4"] = m["3"].DeepClone(), ["5"] = m["4"].DeepClone(), ["6"] = m["5"].DeepClone(), ["7"] = m["6"].DeepClone(), ["8"] = won ? 1 : 0, ["9"] = gold, ["10"] = m["7"].DeepClone() });
			}
			else if (fight.type == 4)
			{
				JsonObject counter = Counter(player, "$exgdtms");
				counter["2"] = (int)counter["2"] + 1;
				session.Send(1204, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(counter.DeepClone()) });
				int gold = won ? 100 : 0;
				if (gold > 0) AddGold(session, gold);
				session.Send(2320, 1, new JsonObject { ["1"] = won, ["3"] = gold });
			}
			string winner = fight.sides[won ? 0 : 1].name;
			session.Send(5040, 1, new JsonObject { ["1"] = winner });
			session.Send(5051, 1, new JsonObject { ["1"] = winner, ["2"] = 0 });
		}

		/// <summary>The commander in use gains experience (1310, its new record).</summary>
		private void CommanderExp(Session session, int exp)
		{
			foreach (JsonNode c in session.player.List("commanders"))
			{
				if ((int)c["1"] != session.player.Int("7")) continue;
				c["5"] = (int)c["5"] + exp;
				session.Send(1310, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(c.DeepClone()) });
			}
		}
	}
}
