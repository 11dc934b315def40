// Stand-in for the game's server: the player's armies (assemble, deploy, refit, upgrade, skills,
// armory places, sale) and material assembly. Each handler takes the cost, pushes what changed
// (gold 1200, diamonds 1201, parts 1110, props 1405, armies 1108), then replies; a request the
// player cannot pay gets status 0.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>Assembles army "armyCode": its gold and parts (army/army element1..4) are taken; the reply carries the new army.</summary>
		[Code(1100)]
		private void AssembleArmy(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonNode army = Row("data/army/army", "armyId", Number(content, "armyCode"));
			JsonObject parts = Parts(army);
			if (army == null || !Has(player, "4", (int)army["gold"]) || !Has(player.Counts("elements"), parts))
			{
				session.Send(1100, 0, null);
				return;
			}
			PayGold(session, (int)army["gold"]);
			session.Send(1110, 1, new JsonObject { ["1"] = false, ["2"] = Take(player.Counts("elements"), parts) });
			JsonObject made = NewArmy(player, (int)army["armyId"]);
			session.Send(1108, 1, new JsonObject { ["1"] = new JsonArray(made.DeepClone()) });
			session.Send(1100, 1, new JsonObject { ["1"] = made.DeepClone() });
		}

		/// <summary>Puts army "id" in slot "position"; the army there before ("2") leaves the slot.</summary>
		[Code(1102)]
		private void DeployArmy(Session session, JsonObject content)
		{
			JsonObject army = Army(session.player, Text(content, "id"));
			int position = Number(content, "position");
			JsonObject reply = new JsonObject { ["1"] = Text(content, "id"), ["3"] = position };
			foreach (JsonNode other in session.player.List("armies"))
			{
				if ((int)other["3"] == position && other != army)
				{
					other["3"] = 0;
					reply["2"] = other["1"].ToString();
				}
			}
			army["3"] = position;
			session.Send(1102, 1, reply);
		}

		/// <summary>Refits army "id" once: the gold and parts of its next row of army/armyRefine; the reply carries the army.</summary>
		[Code(1106)]
		private void RefineArmy(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject army = Army(player, Text(content, "id"));
			JsonNode row = null;
			foreach (JsonNode r in Table("data/army/armyRefine").AsArray())
			{
				if ((int)r["armyId"] == (int)army["2"] && (int)r["refineTimes"] == (int)army["4"] + 1) row = r;
			}
			JsonObject parts = Parts(row);
			if (row == null || !Has(player, "4", (int)row["gold"]) || !Has(player.Counts("elements"), parts))
			{
				session.Send(1106, 0, null);
				return;
			}
			PayGold(session, (int)row["gold"]);
			session.Send(1110, 1, new JsonObject { ["1"] = false, ["2"] = Take(player.Counts("elements"), parts) });
			army["4"] = (int)army["4"] + 1;
			session.Send(1106, 1, new JsonObject { ["1"] = army.DeepClone() });
		}

		/// <summary>Opens the next armory places: row openTimes+1 of army/armyBagConfig (its last row once all are open), paid in gold (115) or diamonds (114).</summary>
		[Code(1115)]
		private void OpenArmyBag(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonArray rows = Table("data/army/armyBagConfig").AsArray();
			JsonNode row = rows[System.Math.Min(player.Int("16"), rows.Count - 1)];
			int price = (int)row["price"];
			bool diamonds = (int)row["type"] == 114;
			if (!Has(player, diamonds ? "5" : "4", price))
			{
				session.Send(1115, 0, null);
				return;
			}
			if (diamonds)
			{
				player.Add("5", -price);
				session.Send(1201, 1, new JsonObject { ["1"] = price, ["2"] = player.Int("5") });
			}
			else
				PayGold(session, price);
			player.Add("10", (int)row["count"]);
			player.Add("16", 1);
			session.Send(1115, 1, new JsonObject { ["1"] = player.Int("10"), ["2"] = player.Int("16") });
		}

		/// <summary>Raises army "id" one level for the gold of that level's row of army/armyUpgrade (by the army's star).</summary>
		[Code(1120)]
		private void UpgradeArmy(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject army = Army(player, Text(content, "id"));
			int star = (int)Row("data/army/army", "armyId", (int)army["2"])["star"];
			JsonNode row = null;
			foreach (JsonNode r in Table("data/army/armyUpgrade").AsArray())
			{
				if ((int)r["level"] == (int)army["7"] + 1 && (int)r["star"] == star) row = r;
			}
			if (row == null || !Has(player, "4", (int)row["needGold"]))
			{
				session.Send(1120, 0, null);
				return;
			}
			PayGold(session, (int)row["needGold"]);
			army["7"] = (int)army["7"] + 1;
			Raise(session, "$tsk_armyUpgrade");
			session.Send(1120, 1, new JsonObject { ["1"] = army["1"].ToString(), ["2"] = (int)army["7"] });
		}

		/// <summary>
		/// Activates (level 0) or raises skill "skillId" of army "itemId", for what the skill view
		/// shows: the gold, book and count of the next level's row (level 1 to activate).
		/// </summary>
		[Code(1125)]
		private void UpgradeArmySkill(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject army = Army(player, Text(content, "itemId"));
			string skillId = Text(content, "skillId");
			JsonObject skills = army["6"].AsObject();
			int level = skills[skillId] == null ? 0 : (int)skills[skillId];
			JsonNode next = SkillRow(skillId, level + 1);
			JsonObject books = new JsonObject();
			if (next != null) books[next["needItem1"].ToString()] = (int)next["itemCount1"];
			if (next == null || !Has(player, "4", (int)next["needGold"]) || !Has(player.Counts("props"), books))
			{
				session.Send(1125, 0, null);
				return;
			}
			PayGold(session, (int)next["needGold"]);
			session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = Take(player.Counts("props"), books) });
			skills[skillId] = level + 1;
			Raise(session, "$tsk_armySkill");
			session.Send(1125, 1, new JsonObject { ["1"] = int.Parse(skillId), ["2"] = level + 1 });
		}

		/// <summary>Assembles one prop "itemCode" by its rule in army/assembleRule: gold and needItem1 × itemCount1.</summary>
		[Code(3100)]
		private void AssembleProp(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonNode rule = Row("data/army/assembleRule", "itemCode", Number(content, "itemCode"));
			JsonObject need = new JsonObject();
			if (rule != null) need[rule["needItem1"].ToString()] = (int)rule["itemCount1"];
			if (rule == null || !Has(player, "4", (int)rule["costGold"]) || !Has(player.Counts("props"), need))
			{
				session.Send(3100, 0, null);
				return;
			}
			PayGold(session, (int)rule["costGold"]);
			JsonObject changed = Take(player.Counts("props"), need);
			string made = rule["itemCode"].ToString();
			JsonObject props = player.Counts("props");
			props[made] = (props[made] == null ? 0 : (int)props[made]) + 1;
			changed[made] = (int)props[made];
			session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = changed });
			session.Send(3100, 1, new JsonObject { ["1"] = (int)rule["itemCode"] });
		}

		/// <summary>Sells army "itemId" for its price in army/armySellConfig (by star and isAssemble, as the sale view shows it).</summary>
		[Code(2500)]
		private void SellArmy(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject army = Army(player, Text(content, "itemId"));
			JsonNode type = Row("data/army/army", "armyId", (int)army["2"]);
			int price = 0;
			foreach (JsonNode r in Table("data/army/armySellConfig").AsArray())
			{
				if ((int)r["star"] == (int)type["star"] && (int)r["isGoldPrice"] == (int)type["isAssemble"]) price = (int)r["price"];
			}
			player.List("armies").Remove(army);
			player.Add("4", price);
			session.Send(1200, 1, new JsonObject { ["1"] = -price, ["2"] = player.Int("4") });
			army["5"] = 1;
			session.Send(1108, 1, new JsonObject { ["1"] = new JsonArray(army) });
			session.Send(2500, 1, new JsonObject { ["1"] = Text(content, "itemId") });
		}

		private JsonNode SkillRow(string skillId, int level)
		{
			foreach (JsonNode r in Table("data/army/armySkill").AsArray())
			{
				if (r["skillId"].ToString() == skillId && (int)r["star"] == level) return r;
			}
			return null;
		}

		private static JsonObject Army(Player player, string id)
		{
			foreach (JsonNode a in player.List("armies"))
			{
				if (a["1"].ToString() == id) return a.AsObject();
			}
			return null;
		}

		/// <summary>A new army of the type, level 1, in no slot, with its first skill (army/armySkill) not yet active.</summary>
		private JsonObject NewArmy(Player player, int armyId)
		{
			JsonObject skills = new JsonObject();
			foreach (JsonNode r in Table("data/army/armySkill").AsArray())
			{
				if (skills.Count == 0 && ("," + r["armyId"] + ",").Contains("," + armyId + ",")) skills[r["skillId"].ToString()] = 0;
			}
			int n = player.List("armies").Count + 1;
			while (Army(player, player.Info["1"] + "-a" + n) != null) n++;
			JsonObject army = new JsonObject { ["1"] = player.Info["1"] + "-a" + n, ["2"] = armyId, ["3"] = 0, ["4"] = 0, ["5"] = 0, ["6"] = skills, ["7"] = 1 };
			player.List("armies").Add(army);
			return army;
		}

		/// <summary>The parts of a row's element1..4 ("5002*3"), as ids to counts.</summary>
		private static JsonObject Parts(JsonNode row)
		{
			JsonObject parts = new JsonObject();
			for (int i = 1; row != null && i <= 4; i++)
			{
				string[] part = (row["element" + i] ?? "").ToString().Split('*');
				if (part.Length == 2) parts[part[0]] = int.Parse(part[1]);
			}
			return parts;
		}

		private static bool Has(Player player, string field, int amount)
		{
			return player.Int(field) >= amount;
		}

		private static bool Has(JsonObject counts, JsonObject need)
		{
			foreach (var n in need)
			{
				if (counts[n.Key] == null || (int)counts[n.Key] < (int)n.Value) return false;
			}
			return true;
		}

		/// <summary>Takes the counts needed; returns the new counts of what changed.</summary>
		private static JsonObject Take(JsonObject counts, JsonObject need)
		{
			JsonObject changed = new JsonObject();
			foreach (var n in need)
			{
				counts[n.Key] = (int)counts[n.Key] - (int)n.Value;
				changed[n.Key] = (int)counts[n.Key];
			}
			return changed;
		}

		private static void PayGold(Session session, int cost)
		{
			session.player.Add("4", -cost);
			session.Send(1200, 1, new JsonObject { ["1"] = cost, ["2"] = session.player.Int("4") });
		}
	}
}
