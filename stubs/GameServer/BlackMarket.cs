// Stand-in for the game's server: the black market. The player is its only bidder: signing up
// (1500) starts the trade at once, choosing a card (1510) opens the goods, and the player keeps the
// turn to buy (1520) until leaving.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>The goods of a market: item id, currency (1 diamonds, 2 gold), price, data type, position.</summary>
		private static readonly int[][] marketGoods =
		{
			new[] { 9101, 2, 3000, 118, 1 },
			new[] { 9247, 1, 120, 118, 2 },
			new[] { 5033, 2, 2000, 107, 3 },
			new[] { 9248, 1, 5000, 118, 4 }
		};

		/// <summary>
		/// The player's market state: "markets" (fields "1" id, "2" status: 1 waiting, 2 signing up,
		/// 3 choosing, 4 buying; "3" bidders, "4" end time), "id" and "order" of the player's own
		/// market; made on first entry with markets 1 and 2 signing up.
		/// </summary>
		private static JsonObject Market(Player player)
		{
			if (player.state["blackMarket"] == null)
			{
				JsonArray markets = new JsonArray();
				long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
				for (int id = 1; id <= 6; id++)
					markets.Add(new JsonObject { ["1"] = id, ["2"] = id <= 2 ? 2 : 1, ["3"] = 0, ["4"] = end });
				player.state["blackMarket"] = new JsonObject { ["markets"] = markets, ["id"] = 0, ["order"] = 0 };
			}
			return player.state["blackMarket"].AsObject();
		}

		/// <summary>The market of the id, or null.</summary>
		private static JsonObject MarketOf(JsonObject market, int id)
		{
			foreach (JsonNode m in market["markets"].AsArray())
			{
				if ((int)m["1"] == id) return m.AsObject();
			}
			return null;
		}

		/// <summary>Pushes the player's market ("1" id, "2" status, "3" order: 1543) and that market's state (1542).</summary>
		private static void SendMyMarket(Session session, JsonObject market)
		{
			JsonObject mine = MarketOf(market, (int)market["id"]);
			session.Send(1543, 1, new JsonObject { ["1"] = (int)market["id"], ["2"] = mine == null ? 0 : (int)mine["2"], ["3"] = (int)market["order"] });
			if (mine != null) session.Send(1542, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(mine.DeepClone()) });
		}

		/// <summary>Pushes the goods of the player's market (1507).</summary>
		private static void SendGoods(Session session, JsonObject mine)
		{
			JsonArray goods = new JsonArray();
			foreach (int[] g in marketGoods)
				goods.Add(new JsonObject { ["1"] = g[0], ["2"] = g[1], ["3"] = g[2], ["4"] = g[3], ["5"] = g[4] });
			session.Send(1507, 1, new JsonObject { ["1"] = (int)mine["1"], ["2"] = goods });
		}

		/// <summary>Entering: all markets (1542), the goods while buying (1507), the player's own market (1543), then the reply.</summary>
		[Code(1530)]
		private void BlackMarketEnter(Session session, JsonObject content)
		{
			JsonObject market = Market(session.player);
			JsonObject mine = MarketOf(market, (int)market["id"]);
			session.Send(1542, 1, new JsonObject { ["1"] = true, ["2"] = market["markets"].DeepClone() });
			if (mine != null && (int)mine["2"] == 4) SendGoods(session, mine);
			SendMyMarket(session, market);
			session.Send(1530, 1, null);
		}

		/// <summary>
		/// Signing up for a market that signs up, with a ticket (prop 9002): takes the ticket (1405),
		/// counts the day's sign-up ($blkmktjtimes, 1204), replies 1 and starts the trade (1543, 1542).
		/// </summary>
		[Code(1500)]
		private void BlackMarketRegister(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject market = Market(player);
			JsonObject chosen = MarketOf(market, Number(content, "marketId"));
			JsonObject props = player.Counts("props");
			if (chosen == null || (int)chosen["2"] != 2 || (int)market["id"] != 0 || props["9002"] == null || (int)props["9002"] < 1)
			{
				session.Send(1500, 0, null);
				return;
			}
			props["9002"] = (int)props["9002"] - 1;
			JsonObject counter = Counter(player, "$blkmktjtimes");
			counter["2"] = (int)counter["2"] + 1;
			session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = new JsonObject { ["9002"] = (int)props["9002"] } });
			session.Send(1204, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(counter.DeepClone()) });
			session.Send(1500, 1, null);
			market["id"] = (int)chosen["1"];
			chosen["2"] = 3;
			chosen["3"] = (int)chosen["3"] + 1;
			SendMyMarket(session, market);
		}

		/// <summary>
		/// Choosing a card: the player gets the first order (1512); the goods open (1507, 1543,
		/// 1542) and the first order is to buy (1522).
		/// </summary>
		[Code(1510)]
		private void BlackMarketChoose(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject market = Market(player);
			JsonObject mine = MarketOf(market, (int)market["id"]);
			if (mine == null || (int)mine["2"] != 3)
			{
				session.Send(1510, 0, null);
				return;
			}
			string name = player.Info["2"].ToString();
			market["order"] = 1;
			session.Send(1512, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(new JsonObject { ["1"] = name, ["2"] = Number(content, "position"), ["3"] = 1 }) });
			session.Send(1510, 1, null);
			SendGoods(session, mine);
			mine["2"] = 4;
			SendMyMarket(session, market);
			session.Send(1522, 1, new JsonObject { ["1"] = true, ["2"] = new JsonArray(new JsonObject { ["1"] = "", ["2"] = 0, ["3"] = 1, ["4"] = name, ["5"] = marketGoods.Length }) });
		}

		/// <summary>
		/// Buying the goods at a position: takes the price in diamonds (1201) or gold (1200), gives
		/// the item, announces the buy (1522) and replies.
		/// </summary>
		[Code(1520)]
		private void BlackMarketBuy(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonObject market = Market(player);
			JsonObject mine = MarketOf(market, (int)market["id"]);
			int position = Number(content, "position");
			int[] good = Array.Find(marketGoods, g => g[4] == position);
			string money = good != null && good[1] == 1 ? "5" : "4";
			if (market["bought"] == null) market["bought"] = new JsonArray();
			JsonArray bought = market["bought"].AsArray();
			bool sold = false;
			foreach (JsonNode p in bought) sold |= (int)p == position;
			if (mine == null || (int)mine["2"] != 4 || good == null || sold || player.Int(money) < good[2])
			{
				session.Send(1520, 0, null);
				return;
			}
			bought.Add(position);
			player.Add(money, -good[2]);
			session.Send(money == "5" ? 1201 : 1200, 1, new JsonObject { ["1"] = good[2], ["2"] = player.Int(money) });
			Give(session, good[0], 1);
			string name = player.Info["2"].ToString();
			session.Send(1522, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(new JsonObject { ["1"] = name, ["2"] = position, ["3"] = 1, ["4"] = name, ["5"] = marketGoods.Length - bought.Count }) });
			session.Send(1520, 1, null);
		}

		/// <summary>Leaving the market's screen.</summary>
		[Code(1532)]
		private void BlackMarketLeave(Session session, JsonObject content)
		{
			session.Send(1532, 1, null);
		}

		/// <summary>Giving up the market: the player's sign-up and the markets start over.</summary>
		[Code(1550)]
		private void BlackMarketAbstain(Session session, JsonObject content)
		{
			session.player.state.Remove("blackMarket");
			session.Send(1550, 1, null);
		}
	}
}
