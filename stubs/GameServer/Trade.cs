// Stand-in for the game's server: the trade market, kept in memory and shared by every account.
// An offer is kept as the client reads it: "1" trade id, "2" seller's name, "3" item code,
// "4" price in diamonds, "5" status, "6" expiry (seconds), "7" data type (103 army, 107 army
// part, 118 prop), "8" the army as a JSON string (armies only).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class World
	{
		private sealed class Offer
		{
			public Player seller;
			public JsonObject data;
		}

		private const int PageSize = 8;
		private List<Offer> market;
		private int lastTradeId;

		/// <summary>The market, made on first use with a few offers of the seeded player1.</summary>
		private List<Offer> Market()
		{
			if (market != null) return market;
			market = new List<Offer>();
			Player seller;
			if (players.TryGetValue("player1", out seller))
			{
				market.Add(NewOffer(seller, 5005, 30, 107, null));
				market.Add(NewOffer(seller, 9002, 60, 118, null));
				market.Add(NewOffer(seller, 5021, 900, 107, null));
			}
			return market;
		}

		private Offer NewOffer(Player seller, int itemCode, int diamond, int dataType, JsonObject army)
		{
			JsonObject data = new JsonObject
			{
				["1"] = "t" + (++lastTradeId), ["2"] = seller.Info["2"].DeepClone(), ["3"] = itemCode, ["4"] = diamond,
				["5"] = 1, ["6"] = Expiry(), ["7"] = dataType
			};
			if (army != null) data["8"] = army.ToJsonString();
			return new Offer { seller = seller, data = data };
		}

		private static int Expiry()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 24 * 3600;
		}

		private Offer FindOffer(JsonObject content)
		{
			return Market().Find(o => o.data["1"].ToString() == Text(content, "tradeId"));
		}

		/// <summary>The offer with the status the client's own list reads (0 added, 1 removed).</summary>
		private static JsonObject WithStatus(Offer offer, int status)
		{
			JsonObject data = offer.data.DeepClone().AsObject();
			data["5"] = status;
			return data;
		}

		/// <summary>The player's own offers, as 1702 carries them.</summary>
		private JsonArray MyOffers(Player player)
		{
			JsonArray list = new JsonArray();
			foreach (Offer o in Market())
			{
				if (o.seller == player) list.Add(o.data.DeepClone());
			}
			return list;
		}

		/// <summary>A page of the offers of a type (0: all): "1" the page, "2" the number of pages, "3" the offers.</summary>
		[Code(1700)]
		private void TradeList(Session session, JsonObject content)
		{
			int type = Number(content, "type");
			List<Offer> found = Market().FindAll(o => type == 0 || (int)o.data["7"] == type);
			int pages = Math.Max(1, (found.Count + PageSize - 1) / PageSize);
			int page = Math.Min(Math.Max(1, Number(content, "page")), pages);
			JsonArray list = new JsonArray();
			for (int i = (page - 1) * PageSize; i < found.Count && i < page * PageSize; i++) list.Add(found[i].data.DeepClone());
			session.Send(1700, 1, new JsonObject { ["1"] = page, ["2"] = pages, ["3"] = list });
		}

		/// <summary>
		/// Buys another player's offer: the buyer pays its price (1201) and gets the item; the seller
		/// is paid and, when online, told that the offer is gone (1702). Replies with the trade id and the price.
		/// </summary>
		[Code(1710)]
		private void TradeBuy(Session session, JsonObject content)
		{
			Player buyer = session.player;
			Offer offer = FindOffer(content);
			int price = offer == null ? 0 : (int)offer.data["4"];
			if (offer == null || offer.seller == buyer || buyer.Int("5") < price)
			{
				session.Send(1710, 0, null);
				return;
			}
			market.Remove(offer);
			buyer.Add("5", -price);
			offer.seller.Add("5", price);
			session.Send(1201, 1, new JsonObject { ["1"] = price, ["2"] = buyer.Int("5") });
			GiveItem(session, offer);
			foreach (Session s in online)
			{
				if (s.player != offer.seller) continue;
				s.Send(1201, 1, new JsonObject { ["1"] = -price, ["2"] = offer.seller.Int("5") });
				s.Send(1702, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(WithStatus(offer, 1)) });
			}
			session.Send(1710, 1, new JsonObject { ["1"] = offer.data["1"].DeepClone(), ["2"] = price });
		}

		/// <summary>
		/// Puts an army (itemId its id), an army part (itemId "0") or a prop (itemId "") on sale for
		/// one trade licence (prop 9001): the item and the licence are taken (1108, 1110, 1405) and the
		/// new offer comes in the seller's list (1702), which is the reply the client reads.
		/// </summary>
		[Code(1720)]
		private void TradeSell(Session session, JsonObject content)
		{
			Player player = session.player;
			string itemId = Text(content, "itemId") ?? "";
			int itemCode = Number(content, "itemCode"), diamond = Number(content, "diamond");
			JsonObject props = player.Counts("props");
			JsonObject army = null;
			int dataType = itemId == "" ? 118 : itemId == "0" ? 107 : 103;
			if (dataType == 103)
			{
				foreach (JsonNode a in player.List("armies"))
				{
					if (a["1"].ToString() == itemId && (int)a["3"] == 0) army = a.AsObject();
				}
			}
			JsonObject counts = dataType == 107 ? player.Counts("elements") : props;
			bool owned = dataType == 103 ? army != null : Count(counts, itemCode) >= (itemCode == 9001 ? 2 : 1);
			if (diamond <= 0 || Count(props, 9001) < 1 || !owned)
			{
				session.Send(1720, 0, null);
				return;
			}
			props["9001"] = Count(props, 9001) - 1;
			JsonObject propsChanged = new JsonObject { ["9001"] = props["9001"].DeepClone() };
			if (dataType == 103)
			{
				player.List("armies").Remove(army);
				JsonObject removed = army.DeepClone().AsObject();
				removed["5"] = 1;
				session.Send(1108, 1, new JsonObject { ["1"] = new JsonArray(removed) });
			}
			else
			{
				counts[itemCode.ToString()] = Count(counts, itemCode) - 1;
				if (dataType == 107) session.Send(1110, 1, new JsonObject { ["1"] = false, ["2"] = new JsonObject { [itemCode.ToString()] = counts[itemCode.ToString()].DeepClone() } });
				else propsChanged[itemCode.ToString()] = props[itemCode.ToString()].DeepClone();
			}
			session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = propsChanged });
			Offer offer = NewOffer(player, itemCode, diamond, dataType, army);
			market.Add(offer);
			session.Send(1702, 1, new JsonObject { ["1"] = false, ["2"] = new JsonArray(WithStatus(offer, 0)) });
		}

		/// <summary>The average price of the item's offers on the market (0 with none): "1" the item code, "2" the price.</summary>
		[Code(1730)]
		private void TradeAveragePrice(Session session, JsonObject content)
		{
			int itemCode = Number(content, "itemCode"), sum = 0, n = 0;
			foreach (Offer o in Market())
			{
				if ((int)o.data["3"] != itemCode) continue;
				sum += (int)o.data["4"];
				n++;
			}
			session.Send(1730, 1, new JsonObject { ["1"] = itemCode, ["2"] = n == 0 ? 0 : sum / n });
		}

		/// <summary>An offer's item: "1" trade id, "2" data type, "3" the item as a JSON string, "4" the price.</summary>
		[Code(1750)]
		private void ViewOffer(Session session, JsonObject content)
		{
			Offer offer = FindOffer(content);
			if (offer == null)
			{
				session.Send(1750, 0, null);
				return;
			}
			string value = offer.data["8"] != null ? offer.data["8"].ToString() : new JsonObject { [offer.data["3"].ToString()] = 1 }.ToJsonString();
			session.Send(1750, 1, new JsonObject { ["1"] = offer.data["1"].DeepClone(), ["2"] = offer.data["7"].DeepClone(), ["3"] = value, ["4"] = offer.data["4"].DeepClone() });
		}

		/// <summary>The seller sets a new price on an offer, which runs again from now: replies with the offer ("1").</summary>
		[Code(1760)]
		private void TradeResell(Session session, JsonObject content)
		{
			Offer offer = FindOffer(content);
			int diamond = Number(content, "diamond");
			if (offer == null || offer.seller != session.player || diamond <= 0)
			{
				session.Send(1760, 0, null);
				return;
			}
			offer.data["4"] = diamond;
			offer.data["6"] = Expiry();
			session.Send(1760, 1, new JsonObject { ["1"] = offer.data.DeepClone() });
		}

		/// <summary>The seller takes an offer off the market and gets the item back: replies with the trade id ("1").</summary>
		[Code(1770)]
		private void TradeUnsell(Session session, JsonObject content)
		{
			Offer offer = FindOffer(content);
			if (offer == null || offer.seller != session.player)
			{
				session.Send(1770, 0, null);
				return;
			}
			market.Remove(offer);
			GiveItem(session, offer);
			session.Send(1770, 1, new JsonObject { ["1"] = offer.data["1"].DeepClone() });
		}

		/// <summary>Gives the offer's item to the session's player, pushing the army (1108), part (1110) or prop (1405).</summary>
		private void GiveItem(Session session, Offer offer)
		{
			Player player = session.player;
			int dataType = (int)offer.data["7"];
			string code = offer.data["3"].ToString();
			if (dataType == 103)
			{
				JsonObject army = JsonNode.Parse(offer.data["8"].ToString()).AsObject();
				player.List("armies").Add(army);
				session.Send(1108, 1, new JsonObject { ["1"] = new JsonArray(army.DeepClone()) });
				return;
			}
			JsonObject counts = player.Counts(dataType == 107 ? "elements" : "props");
			counts[code] = Count(counts, int.Parse(code)) + 1;
			JsonObject changed = new JsonObject { [code] = counts[code].DeepClone() };
			if (dataType == 107) session.Send(1110, 1, new JsonObject { ["1"] = false, ["2"] = changed });
			else session.Send(1405, 1, new JsonObject { ["1"] = false, ["2"] = changed });
		}

		private static int Count(JsonObject counts, int id)
		{
			JsonNode n = counts[id.ToString()];
			return n == null ? 0 : (int)n;
		}
	}
}
