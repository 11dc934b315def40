// Stand-in for the game's server: the exchange centre (bullet exchange 1402, lucky draw 1400) and
// the handing out of bought or won items.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		/// <summary>What the lucky draw hands out, in turn: props, army parts and an army.</summary>
		private static readonly int[] drawPrizes = { 9246, 5005, 9101, 1102, 9245, 5021 };

		/// <summary>
		/// Exchanges bullets ("9") for the item of the row of exchange/bulletExchange: pushes the
		/// bullets (1203) and the item, then replies with the item id ("1").
		/// </summary>
		[Code(1402)]
		private void Exchange(Session session, JsonObject content)
		{
			Player player = session.player;
			int itemId = Number(content, "itemId"), count = Number(content, "itemCount");
			JsonNode row = Row("data/exchange/bulletExchange", "itemId", itemId);
			int cost = row == null ? 0 : (int)row["price"] * count;
			if (row == null || player.Int("9") < cost)
			{
				session.Send(1402, 0, null);
				return;
			}
			player.Add("9", -cost);
			session.Send(1203, 1, new JsonObject { ["1"] = -cost, ["2"] = player.Int("9") });
			Give(session, itemId, count);
			Raise(session, "$tsk_exchange");
			session.Send(1402, 1, new JsonObject { ["1"] = itemId });
		}

		/// <summary>
		/// Draws with the row of draw/drawConfig: takes its price in gold (currency 115) or diamonds
		/// (114), gives its bullets and drawTimes prizes, then replies with the buy type ("1"), the
		/// draw id ("2") and the prizes ("3").
		/// </summary>
		[Code(1400)]
		private void Draw(Session session, JsonObject content)
		{
			Player player = session.player;
			JsonNode row = Row("data/draw/drawConfig", "id", Number(content, "drawId"));
			string money = row != null && (int)row["currency"] == 114 ? "5" : "4";
			if (row == null || player.Int(money) < (int)row["price"])
			{
				session.Send(1400, 0, null);
				return;
			}
			int price = (int)row["price"], amount = (int)row["amount"];
			player.Add(money, -price);
			session.Send(money == "5" ? 1201 : 1200, 1, new JsonObject { ["1"] = price, ["2"] = player.Int(money) });
			player.Add("9", amount);
			session.Send(1203, 1, new JsonObject { ["1"] = amount, ["2"] = player.Int("9") });
			JsonArray prizes = new JsonArray();
			for (int i = 0; i < (int)row["drawTimes"]; i++)
			{
				JsonNode draws = player.state["draws"] ?? 0;
				int prize = drawPrizes[(int)draws % drawPrizes.Length];
				player.state["draws"] = (int)draws + 1;
				Give(session, prize, 1);
				prizes.Add(prize);
			}
			Raise(session, "$tsk_draw");
			session.Send(1400, 1, new JsonObject { ["1"] = (int)row["buyType"], ["2"] = (int)row["id"], ["3"] = prizes });
		}
	}
}
