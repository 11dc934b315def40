// Stand-in for the game's server: the VIP privileges.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>
		/// Claims the gift armies of a VIP level ("vipLevel") the player has reached, once: pushes the
		/// armies (1108) and the dynamic flag "$hasFcdvip" + level (1207), which the client reads as
		/// claimed.
		/// </summary>
		[Code(3000)]
		private void VipFetchArmy(Session session, JsonObject content)
		{
			Player player = session.player;
			int level = Number(content, "vipLevel");
			JsonObject flags = player.Info["13"]["1"].AsObject();
			string flag = "$hasFcdvip" + level;
			JsonNode row = null;
			foreach (JsonNode r in Table("data/vip/VipLevel").AsArray())
			{
				if ((int)r["level"] == level) row = r;
			}
			if (row == null || level > player.Int("8") || flags[flag] != null) return;
			JsonArray armies = new JsonArray();
			foreach (string armyId in row["presentArmys"].ToString().Split(','))
			{
				if (armyId == "0") continue;
				JsonObject army = new JsonObject { ["1"] = player.Info["1"] + "-vip" + level + "-" + armyId, ["2"] = int.Parse(armyId), ["3"] = 0, ["4"] = 0, ["5"] = 0, ["6"] = new JsonObject(), ["7"] = 1 };
				player.List("armies").Add(army);
				armies.Add(army.DeepClone());
			}
			flags[flag] = true;
			session.Send(1108, 1, new JsonObject { ["1"] = armies });
			session.Send(1207, 1, new JsonObject { ["1"] = new JsonObject { [flag] = true } });
		}
	}
}
