// Stand-in for the game's server: the player's own resources.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>
		/// Buys stamina: today's n-th purchase costs the diamonds of row n of power/buySpCost. Pushes
		/// the diamonds (1201), the stamina (1225) and the day's counter (1204), then replies.
		/// </summary>
		[Code(1226)]
		private void BuyStamina(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject counter = Counter(player, "$buySptms");
			JsonNode row = null;
			foreach (JsonNode r in Table("data/power/buySpCost").AsArray())
			{
				if ((int)r["times"] == (int)counter["2"] + 1) row = r;
			}
			if (row == null || player.Int("5") < (int)row["cost"])
			{
				session.Send(1226, 0, null);
				return;
			}
			int cost = (int)row["cost"], gain = (int)row["gainSp"];
			player.Add("5", -cost);
			player.Add("18", gain);
			counter["2"] = (int)counter["2"] + 1;
			counter["3"] = (int)counter["3"] + 1;
			counter["4"] = (int)counter["4"] + 1;
			session.Send(1201, 1, new JsonObject { ["1"] = cost, ["2"] = player.Int("5") });
			session.Send(1225, 1, new JsonObject { ["1"] = gain, ["2"] = player.Int("18") });
			session.Send(1204, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(counter.DeepClone()) });
			session.Send(1226, 1, null);
		}

		/// <summary>The player's period counter of the flag (fields "1" flag, "2" day, "3" week, "4" month), made at 0.</summary>
		private static JsonObject Counter(Player player, string flag)
		{
			foreach (JsonNode c in player.List("counters"))
			{
				if (c["1"].ToString() == flag) return c.AsObject();
			}
			JsonObject made = new JsonObject { ["1"] = flag, ["2"] = 0, ["3"] = 0, ["4"] = 0 };
			player.List("counters").Add(made);
			return made;
		}
	}
}
