/*
 * Exercises buying, selling, repricing and withdrawing on the trade screen, whose market starts
 * with three player1 offers. Open enters the main city, opens trade and waits for those three
 * rows. The local Click sends OnClick straight to a row or one of its children, since rows are
 * addressed by index rather than by unique path. Sell waits in real time before typing a price and
 * pressing sell.
 */
using System.Linq;
using System.Diagnostics;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The trade screen, opened from the main city. The market starts with three offers of player1
	/// (part 5005 for 30, prop 9002 for 60, part 5021 for 900); bob is VIP 3 with 120 diamonds.
	/// </summary>
	public class TradeTests
	{
		private const string View = "TradeViewPrefab/";
		private const string Market = View + "buyPanel/scrollPanel/Scroll View/UIGrid";
		private const string Mine = View + "shellPanel/scrollPanel/Scroll View/UIGrid";
		private const string Price = View + "sellSetMoneyPanel/";

		private static Transform Open(Client client, string account)
		{
			client.EnterMainCity(account);
			client.Click("MainViewPrefab/rightBtnSprite/tradeBtn");
			Transform rows = client.Find(Market).transform;
			client.RunUntil(() => rows.childCount == 3);
			return rows;
		}

		private static void Click(Transform t, string path)
		{
			(path == "" ? t : t.Find(path)).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Types the price once the panel has set its wheels, then clicks sell.</summary>
		private static void Sell(Client client, string price)
		{
			// A Stopwatch measures wall time rather than frames, so RunUntil keeps pumping frames
			// for at least 500 ms.
			Stopwatch shown = Stopwatch.StartNew();
			client.RunUntil(() => shown.ElapsedMilliseconds > 500);
			client.Find(Price + "inputPriceLabel").GetComponent<UIInput>().value = price;
			client.Click(Price + "sellBtn");
		}

		[Fact]
		public void AnOfferOfAnotherAccountIsBought()
		{
			using (Client client = new Client())
			{
				Transform rows = Open(client, "bob");
				Assert.Equal("30", rows.GetChild(0).Find("buyBtn/moneyLabel").GetComponent<UILabel>().text);
				Assert.Equal("加固电路板", rows.GetChild(0).Find("elementSprite/nameLabel").GetComponent<UILabel>().text);
				Click(rows.GetChild(0), "buyBtn");
				client.RunUntil(() => rows.childCount == 2);
				Assert.Equal("恭喜您购买成功！", client.Alerts().Last());
				// 120 diamonds minus the 30 paid leaves 90.
				Assert.Equal(90, GameData.Instance.playerInfo.diamond);
				Assert.Equal(3, GameData.Instance.controller.getArmyElementInfoModule(5005).count);
				// After the purchase the rows are the 60 and 900 offers; 900 exceeds the 90 left,
				// so the diamond shortage alert shows.
				Click(rows.GetChild(1), "buyBtn");
				Assert.Equal("钻石不足！", client.Alerts().Last());
			}
		}

		[Fact]
		public void AnItemIsPutOnSaleRepricedAndWithdrawn()
		{
			using (Client client = new Client())
			{
				Open(client, "bob");
				client.Click(View + "btnBar/toggle2");
				Transform mine = client.Find(Mine).transform;
				// Five rows are slots for the account's own offers. Row 0 starts as an empty slot
				// and turns into itemSprite(Clone) once an offer fills it.
				client.RunUntil(() => mine.childCount == 5);
				Click(mine.GetChild(0), "");
				client.Click(View + "myItemsPanel/toggle2");
				Click(client.Find(View + "myItemsPanel/Scroll View/UIGrid").transform.GetChild(0), "");
				Assert.Equal("军用电路板", client.Label(Price + "nameLabel"));
				// A price of 0 is refused with an alert asking for a price.
				Sell(client, "0");
				Assert.Equal("请设置出售价格！", client.Alerts().Last());
				Sell(client, "120");
				client.RunUntil(() => mine.GetChild(0).name == "itemSprite(Clone)");
				Transform offer = mine.GetChild(0);
				Assert.Equal("120", offer.Find("buyBtn/moneyLabel").GetComponent<UILabel>().text);
				Assert.Equal("1", client.Label(View + "shellPanel/detailSprite/countLabel"));

				Click(offer, "");
				client.Click(View + "buyTipPanel/sellBtn");
				Sell(client, "150");
				// The new price is checked in GameData, and row 0 is fetched again rather than
				// reusing offer, as the grid may have replaced it.
				client.RunUntil(() => GameData.Instance.myTradeInfoList[0].diamond == 150);
				offer = mine.GetChild(0);
				Assert.Equal("150", offer.Find("buyBtn/moneyLabel").GetComponent<UILabel>().text);

				Click(offer, "buyBtn");
				// Pressing buy on one's own offer opens the reset tip showing its price instead of
				// buying.
				client.RunUntil(() => client.Label(View + "shellPanel/resetTipPanel/priceSprite/priceLabel") == "150");
				client.Click(View + "shellPanel/resetTipPanel/unsellBtn");
				client.RunUntil(() => GameData.Instance.myTradeInfoList.Count == 0 && mine.GetChild(0).name == "emptyItemSprite(Clone)");
				// The withdrawn part goes back to the stock, which then holds 6.
				Assert.Equal(6, GameData.Instance.controller.getArmyElementInfoModule(5002).count);
			}
		}

		[Fact]
		public void BelowVipThreeTradingShowsItsAlert()
		{
			using (Client client = new Client())
			{
				Transform rows = Open(client, "player1");
				Click(rows.GetChild(0), "");
				Assert.Equal("达到VIP3可以参与交易", client.Alerts().Last());
				// Below VIP 3 the buy tip stays hidden and only the alert shows.
				Assert.False(client.Find("TradeViewPrefab").transform.Find("buyTipPanel").gameObject.activeSelf);
			}
		}
	}
}
