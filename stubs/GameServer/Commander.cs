// Stand-in for the game's server: the player's commanders (unlock, use, skill upgrade, talent
// points). A commander is kept as the client reads it: "1" id, "2" level, "3" {skillId: level},
// "4" [{"1" armyId, "2" {slot: points}}], "5" exp, "6"/"7" ranked wins/losses, "8" {slot: points}.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>
		/// Unlocks a commander for the unlockGold of data/commander/commander: pushes the gold (1200)
		/// and the new commander (1310), then replies with its id.
		/// </summary>
		[Code(1300)]
		private void UnlockCommander(Session session, JsonObject content)
		{
			Player player = session.player;
			int id = Number(content, "id");
			JsonNode row = Row("data/commander/commander", "id", id);
			if (row == null || Commander(player, id) != null || player.Int("4") < (int)row["unlockGold"])
			{
				session.Send(1300, 0, null);
				return;
			}
			int cost = (int)row["unlockGold"];
			player.Add("4", -cost);
			session.Send(1200, 1, new JsonObject { ["1"] = cost, ["2"] = player.Int("4") });
			NewCommander(session, id);
			session.Send(1300, 1, new JsonObject { ["1"] = id });
		}

		/// <summary>Gives the player the commander at level 1 with its first skill, and pushes it (1310).</summary>
		private void NewCommander(Session session, int id)
		{
			JsonObject skills = new JsonObject();
			JsonNode skill = Row("data/commander/commanderSkills", "commanderId", id);
			if (skill != null) skills[skill["skillId"].ToString()] = 1;
			JsonObject commander = new JsonObject { ["1"] = id, ["2"] = 1, ["3"] = skills, ["4"] = new JsonArray(), ["5"] = 0, ["6"] = 0, ["7"] = 0, ["8"] = new JsonObject() };
			session.player.List("commanders").Add(commander);
			PushCommander(session, commander);
		}

		/// <summary>Pushes a commander as the client keeps it (1310, "1" false: this one only).</summary>
		private static void PushCommander(Session session, JsonObject commander)
		{
			session.Send(1310, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(commander.DeepClone()) });
		}

		/// <summary>Makes an owned commander the current one (player info "7").</summary>
		[Code(1302)]
		private void UseCommander(Session session, JsonObject content)
		{
			int id = Number(content, "id");
			if (Commander(session.player, id) == null)
			{
				session.Send(1302, 0, null);
				return;
			}
			session.player.Info["7"] = id;
			session.Send(1302, 1, new JsonObject { ["1"] = id });
		}

		/// <summary>
		/// Raises a skill one level for the costGold of its current level's row: pushes the gold
		/// (1200), then replies with the commander, the skill and the new level.
		/// </summary>
		[Code(1304)]
		private void UpgradeCommanderSkill(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject commander = Commander(player, Number(content, "id"));
			string skillId = Text(content, "skillId");
			JsonNode row = null, next = null;
			if (commander != null && commander["3"][skillId] != null)
			{
				int level = (int)commander["3"][skillId];
				foreach (JsonNode r in Table("data/commander/commanderSkills").AsArray())
				{
					if (r["skillId"].ToString() != skillId) continue;
					if ((int)r["level"] == level) row = r;
					if ((int)r["level"] == level + 1) next = r;
				}
			}
			if (row == null || next == null || player.Int("4") < (int)row["costGold"] || (int)commander["2"] < (int)next["needLevel"])
			{
				session.Send(1304, 0, null);
				return;
			}
			int cost = (int)row["costGold"];
			commander["3"][skillId] = (int)next["level"];
			player.Add("4", -cost);
			session.Send(1200, 1, new JsonObject { ["1"] = cost, ["2"] = player.Int("4") });
			session.Send(1304, 1, new JsonObject { ["1"] = commander["1"].DeepClone(), ["2"] = int.Parse(skillId), ["3"] = (int)next["level"] });
		}

		/// <summary>
		/// Clears a commander's talent points for one dog tag (prop 9004): pushes the props (1405),
		/// the points given back (1202) and the commander (1310), then replies with the commander.
		/// </summary>
		[Code(1306)]
		private void ClearCommanderTalents(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject commander = Commander(player, Number(content, "id"));
			JsonObject props = player.Counts("props");
			if (commander == null || props["9004"] == null || (int)props["9004"] < 1)
			{
				session.Send(1306, 0, null);
				return;
			}
			int used = Used(commander);
			props["9004"] = (int)props["9004"] - 1;
			commander["4"] = new JsonArray();
			commander["8"] = new JsonObject();
			session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = new JsonObject { ["9004"] = props["9004"].DeepClone() } });
			session.Send(1202, 1, new JsonObject { ["1"] = commander["1"].DeepClone(), ["2"] = used });
			PushCommander(session, commander);
			session.Send(1306, 1, new JsonObject { ["1"] = commander["1"].DeepClone() });
		}

		/// <summary>
		/// Adds talent points to the slots 1–3 ("point1".."point3"), one point a level: pushes the
		/// commander (1310), replies with it and its slots, then pushes the points spent (1202).
		/// </summary>
		[Code(1308)]
		private void AddCommanderTalentPoint(Session session, JsonObject content)
		{
			JsonObject commander = Commander(session.player, Number(content, "id"));
			int adding = 0;
			for (int slot = 1; slot <= 3; slot++) adding += Number(content, "point" + slot);
			if (commander == null || adding <= 0 || Used(commander) + adding > (int)commander["2"])
			{
				session.Send(1308, 0, null);
				return;
			}
			JsonObject slots = commander["8"].AsObject();
			for (int slot = 1; slot <= 3; slot++)
			{
				int points = Number(content, "point" + slot);
				if (points > 0) slots[slot.ToString()] = (slots[slot.ToString()] == null ? 0 : (int)slots[slot.ToString()]) + points;
			}
			commander["4"] = new JsonArray(new JsonObject { ["1"] = Number(content, "armyId"), ["2"] = slots.DeepClone() });
			PushCommander(session, commander);
			session.Send(1308, 1, new JsonObject { ["1"] = commander["1"].DeepClone(), ["2"] = slots.DeepClone() });
			session.Send(1202, 1, new JsonObject { ["1"] = commander["1"].DeepClone(), ["2"] = -adding });
		}

		private static JsonObject Commander(Player player, int id)
		{
			foreach (JsonNode c in player.List("commanders"))
			{
				if ((int)c["1"] == id) return c.AsObject();
			}
			return null;
		}

		/// <summary>The talent points a commander has spent (the sum of its slots).</summary>
		private static int Used(JsonObject commander)
		{
			int used = 0;
			foreach (var slot in commander["8"].AsObject()) used += (int)slot.Value;
			return used;
		}
	}
}
