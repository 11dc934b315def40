/*
 * Opens the exchange centre or the black market from the main city and drives them by clicks,
 * checking labels, the alert text and GameData. Row is the first cloned row of the exchange grid,
 * so buys and reads without a search act on the row the grid placed first. Bullet figures start
 * from the 30 the seeded account shows. A 20-bullet exchange leaves 10, two 10-bullet buys leave
 * 20 and then 10, and a draw that yields 20 shows 50.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The exchange centre (bullet exchange, lucky draw) and the black market, from the main city.</summary>
	public class ExchangeTests
	{
		private const string View = "ExchangeViewPrefab/";
		/// <summary>
		/// The path ends at the first cloned row. Checks on other rows walk its parent instead.
		/// </summary>
		private const string Row = View + "exchangePanel/scrollPanel/Scroll View/UIGrid/itemSprite(Clone)";
		private const string Market = "BlackMarketViewPrefab/";
		private const string Alert = "AlertPrefab/alertPanel(Clone)/contentLabel";

		private static Client OpenExchange()
		{
			Client client = new Client();
			client.EnterMainCity("player1");
			// Nothing is awaited here, because each test waits for the tab it opens.
			client.Click("MainViewPrefab/rightBtnSprite/exchangeBtn");
			return client;
		}

		[Fact]
		public void AnItemIsExchangedForBullets()
		{
			using (Client client = OpenExchange())
			{
				client.Click(View + "btnBar/toggle2");
				client.RunUntil(() => client.Find(Row) != null);
				Assert.Equal("30", client.Label(View + "detailSprite/bulletCountLabel"));
				Assert.Equal("世界喇叭", client.Label(Row + "/propSprite/nameLabel"));
				// The price is coloured FFF04D while the 30 bullets held cover it.
				Assert.Equal("[FFF04D]20[-]", client.Label(Row + "/buyBtn/moneyLabel"));
				client.Click(Row + "/buyBtn");
				Assert.Equal("兑换成功", client.Label(Alert));
				// The held count x1 shows once the server result arrives, and 30 - 20 = 10 bullets
				// remain.
				client.RunUntil(() => client.Label(Row + "/numLabel") == "[b]x1[/b]");
				Assert.Equal("10", client.Label(View + "detailSprite/bulletCountLabel"));
			}
		}

		[Fact]
		public void ABulletChangeRecoloursEveryRow()
		{
			using (Client client = OpenExchange())
			{
				client.Click(View + "btnBar/toggle2");
				client.Click(View + "exchangePanel/typeBtnPanel/Sprite/btn2");
				client.RunUntil(() => client.Find(Row) != null);
				Transform price = null;
				// The row priced 25 is found by scanning every sibling of the first row, because
				// it need not be first.
				foreach (Transform row in client.Find(Row).transform.parent)
					if (row.Find("buyBtn/moneyLabel").GetComponent<UILabel>().text.Contains("]25[")) price = row.Find("buyBtn/moneyLabel");
				Assert.Equal("[FFF04D]25[-]", price.GetComponent<UILabel>().text);
				// The first row costs 10 each time: 30 to 20, then to 10. Once 10 is below 25, the
				// 25 price turns ff0000 without that row being touched.
				client.Click(Row + "/buyBtn");
				client.RunUntil(() => client.Label(View + "detailSprite/bulletCountLabel") == "20");
				client.Click(Row + "/buyBtn");
				client.RunUntil(() => client.Label(View + "detailSprite/bulletCountLabel") == "10");
				Assert.Equal("[ff0000]25[-]", price.GetComponent<UILabel>().text);
			}
		}

		[Fact]
		public void TooFewBulletsAlertAndNothingIsExchanged()
		{
			using (Client client = OpenExchange())
			{
				client.Click(View + "btnBar/toggle2");
				client.Click(View + "exchangePanel/typeBtnPanel/Sprite/btn3");
				client.RunUntil(() => client.Find(Row) != null);
				Assert.Equal("猎豹轻型坦克", client.Label(Row + "/armySprite/nameLabel"));
				// 500 exceeds the 30 bullets held, so the price is already red before the click.
				Assert.Equal("[ff0000]500[-]", client.Label(Row + "/buyBtn/moneyLabel"));
				client.Click(Row + "/buyBtn");
				Assert.Equal("子弹不足!", client.Label(Alert));
				// The condition never holds, so the loop runs the full 0.5 limit, giving any late
				// response time to arrive before checking that nothing changed.
				EngineLoop.RunUntil(() => false, 0.5f);
				Assert.Equal("30", client.Label(View + "detailSprite/bulletCountLabel"));
				Assert.Equal("[b]x1[/b]", client.Label(Row + "/numLabel"));
			}
		}

		[Fact]
		public void ADrawShowsItsBulletsThenItsPrize()
		{
			using (Client client = OpenExchange())
			{
				// The draw price is 100 diamonds. The balance left afterwards is 580.
				Assert.Equal("[F9BDFF]100[-]", client.Label(View + "newShopPanel/itemSprite3/goldLabel"));
				client.Click(View + "newShopPanel/itemSprite3");
				client.RunUntil(() => client.Find(View + "getGoodsPanel/Panel/ziDanSprite/numLabel") != null);
				Assert.Equal("20", client.Label(View + "getGoodsPanel/Panel/ziDanSprite/numLabel"));
				Assert.Equal("50", client.Label(View + "detailSprite/bulletCountLabel"));
				// The goods panel first shows the 20 bullets won, taking the balance to 50.
				// Tapping its background moves on to the prize.
				client.Click(View + "getGoodsPanel/backPanel/blackBgSprite");
				Assert.Equal("中级战术手册", client.Label(View + "getGoodsPanel/Panel/goodsSprite/nameLabel"));
				Assert.Equal(580, GameData.Instance.playerInfo.diamond);
			}
		}

		[Fact]
		public void TheBlackMarketSignsUpChoosesACardAndSells()
		{
			using (Client client = new Client())
			{
				client.EnterMainCity("player1");
				client.Click("MainViewPrefab/rightBtnSprite/blackMarketBtn");
				// The market lists six entries once its data has loaded, and registration is only
				// clicked after that.
				client.RunUntil(() => GameData.Instance.blackMarketModuleInfoList.Count == 6);
				client.Click(Market + "registerPanel/Grid/itemSprite1");
				client.Click(Market + "registerPanel/registerTipPanel/okBtn");
				client.RunUntil(() => client.Find(Market + "choosePanel/Grid1/item3") != null);
				Assert.Equal("报名成功！", client.Label(Alert));
				client.Click(Market + "choosePanel/Grid1/item3");
				// Choosing card item3 gives order No.1, after which the goods grid is built.
				client.RunUntil(() => client.Label(Market + "choosePanel/detailSprite/Sprite/orderNumLabel") == "No.1");
				string goods = Market + "choosePanel/goodsPanel/Scroll View/UIGrid/goodsItemSprite(Clone)";
				client.RunUntil(() => client.Find(goods) != null);
				Assert.Equal("军需补给箱", client.Label(goods + "/propSprite/nameLabel"));
				client.Click(goods);
				client.Click(Market + "choosePanel/goodsPanel/buyTipPanel/goldBtn");
				client.RunUntil(() => client.Find(goods + "/soldedSprite") != null);
				// The goods are bought with gold, leaving 49000, which is 3000 less than the 52000
				// the army tests start from.
				Assert.Equal(49000, GameData.Instance.playerInfo.gold);
			}
		}

		[Fact]
		public void TheBlackMarketStaysShutBelowItsRank()
		{
			using (Client client = new Client())
			{
				// This account is below the market's rank, so the button only shows the alert and
				// no market view is created.
				client.EnterMainCity("alice");
				client.Click("MainViewPrefab/rightBtnSprite/blackMarketBtn");
				Assert.Equal("黑市对下士以上军衔开放", client.Label(Alert));
				Assert.Null(client.Find("BlackMarketViewPrefab"));
			}
		}
	}
}
