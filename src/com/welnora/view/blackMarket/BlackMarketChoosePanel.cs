/*
 * Shows the black-market selection screen for the player's turn order: it fills in the player's
 * queue number, starts a 30-second countdown, and either reveals eight choice cards with an
 * animation or, after a delay, switches to the goods panel, depending on the player's black-market
 * status. A caller must invoke loadData, which caches child widgets and then draws the screen. Buy
 * notifications registered in Start arrive at onBuyNotify. It reads the newest entry in the shared
 * GameData buy list, stores whose turn is next in the game state that the buy panel checks,
 * updates the prompt text and number highlight, and restarts the countdown.
 */
namespace com.welnora.view.blackMarket
{
	using System.Collections.Generic;
	using com.welnora;
	using com.welnora.module.blackMarket;
	using com.welnora.module.user;
	using UnityEngine;

	public class BlackMarketChoosePanel : MonoBehaviour
	{
		private void Start()
		{
			this.initEvent();
		}

		/// <summary>
		/// initData must run before initUI, because initUI and the delayed methods use the widget
		/// references that initData fills in.
		/// </summary>
		public void loadData()
		{
			this.initData();
			this.initUI();
		}

		private void initData()
		{
			// A new list is created on every load, so calling loadData again does not keep card
			// entries from an earlier load.
			this.blackMarketChooseItemList = new List<BlackMarketChooseItem>();
			// Each lookup follows a fixed child path. Transform.Find returns null when a name is
			// missing, so the next call in the chain throws on any renamed node in the prefab.
			this.orderNumLabel = base.transform.Find("detailSprite").Find("Sprite").Find("orderNumLabel").GetComponent<UILabel>();
			this.countDownLabel = base.transform.Find("detailSprite2").Find("Sprite").Find("countDownLabel").GetComponent<UILabel>();
			this.grid1 = base.transform.Find("Grid1").GetComponent<UIGrid>();
			this.grid2 = base.transform.Find("Grid2").GetComponent<UIGrid>();
			this.numSprite = base.transform.Find("numSprite").GetComponent<UISprite>();
			this.numGrid = this.numSprite.transform.Find("numGrid").GetComponent<UIGrid>();
			this.goodsPanel = base.transform.Find("goodsPanel").GetComponent<UIPanel>();
			this.girlTalkLabel = base.transform.Find("showGirlSprite").Find("tipSprite").Find("girlTalkLabel").GetComponent<UILabel>();
			this.item1 = this.grid1.transform.Find("item1").GetComponent<UISprite>();
			this.item2 = this.grid1.transform.Find("item2").GetComponent<UISprite>();
			this.item3 = this.grid1.transform.Find("item3").GetComponent<UISprite>();
			this.item4 = this.grid1.transform.Find("item4").GetComponent<UISprite>();
			this.item5 = this.grid2.transform.Find("item5").GetComponent<UISprite>();
			this.item6 = this.grid2.transform.Find("item6").GetComponent<UISprite>();
			this.item7 = this.grid2.transform.Find("item7").GetComponent<UISprite>();
			this.item8 = this.grid2.transform.Find("item8").GetComponent<UISprite>();
			// The countdown timer is the TimerUtil component on the same GameObject as the
			// countdown label.
			this.timeUtil = this.countDownLabel.transform.GetComponent<TimerUtil>();
			// Replaces the shared buy history with an empty list on each load, so onBuyNotify only
			// sees entries added after this point.
			GameData.Instance.blackMarketBuyInfoList = new List<BlackMarketBuyInfoModule>();
		}

		private void initUI()
		{
			PlayerInfo playerInfo = GameData.Instance.playerInfo;
			// An order of 0 shows "?"; an order of 5 shows "No.5".
			this.orderNumLabel.text = ((playerInfo.blackMarketMyOrder != 0) ? ("No." + playerInfo.blackMarketMyOrder) : "?");
			// Status 3 shows the eight cards and hides the goods panel and the number strip.
			// Status 4 only schedules the goods panel. Any other status changes neither.
			if (playerInfo.blackMarketStatus == 3)
			{
				// The cards start fully transparent so that they are not visible before
				// showAnimation starts 0.3 seconds later.
				this.item1.alpha = 0f;
				this.item2.alpha = 0f;
				this.item3.alpha = 0f;
				this.item4.alpha = 0f;
				this.item5.alpha = 0f;
				this.item6.alpha = 0f;
				this.item7.alpha = 0f;
				this.item8.alpha = 0f;
				this.grid1.gameObject.SetActive(true);
				this.grid2.gameObject.SetActive(true);
				this.goodsPanel.gameObject.SetActive(false);
				this.numSprite.gameObject.SetActive(false);
				this.showChooseItem();
				// Invoke finds the method by its string name, so renaming showAnimation or
				// showGoodsPanel silently stops these delayed calls.
				base.Invoke("showAnimation", 0.3f);
			}
			else if (playerInfo.blackMarketStatus == 4)
			{
				base.Invoke("showGoodsPanel", 2f);
			}
			// The countdown starts for every status, including the ones that change no widgets.
			this.showCD();
		}

		private void initEvent()
		{
			// The same message name, GameObject and 100000 value are passed again in OnDestroy to
			// remove this handler.
			MessageManger.addMessage("black_market_buy_notify_response", new CallFun(this.onBuyNotify), base.gameObject, 100000);
		}

		private void OnDestroy()
		{
			MessageManger.remove("black_market_buy_notify_response", base.gameObject, 100000);
		}

		/// <summary>
		/// Gives each card a position from 1 to 8 that matches its child name: item1–item4 come
		/// from grid1 and item5–item8 from grid2. Each card also gets a back-reference to this
		/// panel.
		/// </summary>
		private void showChooseItem()
		{
			BlackMarketChooseItem blackMarketChooseItem = null;
			for (int i = 1; i <= 4; i++)
			{
				blackMarketChooseItem = this.grid1.transform.Find("item" + i).GetComponent<BlackMarketChooseItem>();
				blackMarketChooseItem.position = i;
				blackMarketChooseItem.parentPanel = this;
				this.blackMarketChooseItemList.Add(blackMarketChooseItem);
			}
			for (int j = 5; j <= 8; j++)
			{
				blackMarketChooseItem = this.grid2.transform.Find("item" + j).GetComponent<BlackMarketChooseItem>();
				blackMarketChooseItem.position = j;
				blackMarketChooseItem.parentPanel = this;
				this.blackMarketChooseItemList.Add(blackMarketChooseItem);
			}
		}

		/// <summary>
		/// Hides both card grids, shows the goods panel and number strip, and then has the goods
		/// panel load its own data before the number opacities are set.
		/// </summary>
		private void showGoodsPanel()
		{
			this.grid1.gameObject.SetActive(false);
			this.grid2.gameObject.SetActive(false);
			this.goodsPanel.gameObject.SetActive(true);
			this.numSprite.gameObject.SetActive(true);
			this.goodsPanel.transform.GetComponent<BlackMarketGoodsPanel>().loadData();
			this.updateNumSpriteState();
		}

		/// <summary>
		/// Asks for a 30-second countdown shown as minutes and seconds. It is called again on every
		/// buy notification.
		/// </summary>
		private void showCD()
		{
			this.timeUtil.countDown(30, TimerUtil.ShowType.MM_SS, null, null);
		}

		/// <summary>
		/// Needs loadData to have run, because it uses girlTalkLabel and numGrid.
		/// </summary>
		private void onBuyNotify(object[] datas)
		{
			List<BlackMarketBuyInfoModule> blackMarketBuyInfoList = GameData.Instance.blackMarketBuyInfoList;
			// Uses only the most recent entry, so the list must have at least one entry when this
			// notification arrives.
			BlackMarketBuyInfoModule blackMarketBuyInfoModule = blackMarketBuyInfoList[blackMarketBuyInfoList.Count - 1];
			// The buy panel compares this value with the player's own order to decide whether the
			// player may buy now.
			GameData.Instance.gameState.currentBlackMarketBuyOrder = blackMarketBuyInfoModule.nextOrder;
			this.girlTalkLabel.text = string.Concat(new object[]
			{
				"[5397E2]请[FFFFFF]No.",
				blackMarketBuyInfoModule.nextOrder,
				"[-]购买者[FFBB1B]",
				blackMarketBuyInfoModule.nextPlayer,
				"[-]挑选商品，过时未买的视为放弃哦~[-]"
			});
			UISprite uISprite = null;
			// Shows the background only under the number that matches nextOrder. For example,
			// nextOrder 3 shows numSprite3's background and hides the other seven. A value outside
			// 1–8 hides all of them.
			for (int i = 1; i <= 8; i++)
			{
				uISprite = this.numGrid.transform.Find("numSprite" + i).Find("bgSprite").GetComponent<UISprite>();
				if (i == blackMarketBuyInfoModule.nextOrder)
				{
					uISprite.gameObject.SetActive(true);
				}
				else
				{
					uISprite.gameObject.SetActive(false);
				}
			}
			this.showCD();
		}

		private void updateNumSpriteState()
		{
			BlackMarketInfoModule blackMarketInfoModule = GameData.Instance.controller.getBlackMarketInfoModule(GameData.Instance.playerInfo.blackMarketId);
			// With currCount 5, numSprite1–numSprite5 are fully opaque and numSprite6–numSprite8
			// are dimmed to 0.2 alpha.
			int currCount = blackMarketInfoModule.currCount;
			UISprite uISprite = null;
			for (int i = 1; i <= 8; i++)
			{
				uISprite = this.numGrid.transform.Find("numSprite" + i).GetComponent<UISprite>();
				if (i > currCount)
				{
					uISprite.alpha = 0.2f;
				}
				else
				{
					uISprite.alpha = 1f;
				}
			}
		}

		/// <summary>
		/// For each card, plays the first TweenRotation, the first TweenScale and the TweenAlpha
		/// forward. Each card object must carry at least one of each.
		/// </summary>
		private void showAnimation()
		{
			this.itemTR1 = this.item1.GetComponents<TweenRotation>();
			this.itemTR2 = this.item2.GetComponents<TweenRotation>();
			this.itemTR3 = this.item3.GetComponents<TweenRotation>();
			this.itemTR4 = this.item4.GetComponents<TweenRotation>();
			this.itemTR5 = this.item5.GetComponents<TweenRotation>();
			this.itemTR6 = this.item6.GetComponents<TweenRotation>();
			this.itemTR7 = this.item7.GetComponents<TweenRotation>();
			this.itemTR8 = this.item8.GetComponents<TweenRotation>();
			TweenScale[] components = this.item1.transform.GetComponents<TweenScale>();
			TweenScale[] components2 = this.item2.transform.GetComponents<TweenScale>();
			TweenScale[] components3 = this.item3.transform.GetComponents<TweenScale>();
			TweenScale[] components4 = this.item4.transform.GetComponents<TweenScale>();
			TweenScale[] components5 = this.item5.transform.GetComponents<TweenScale>();
			TweenScale[] components6 = this.item6.transform.GetComponents<TweenScale>();
			TweenScale[] components7 = this.item7.transform.GetComponents<TweenScale>();
			TweenScale[] components8 = this.item8.transform.GetComponents<TweenScale>();
			TweenAlpha component = this.item1.transform.GetComponent<TweenAlpha>();
			TweenAlpha component2 = this.item2.transform.GetComponent<TweenAlpha>();
			TweenAlpha component3 = this.item3.transform.GetComponent<TweenAlpha>();
			TweenAlpha component4 = this.item4.transform.GetComponent<TweenAlpha>();
			TweenAlpha component5 = this.item5.transform.GetComponent<TweenAlpha>();
			TweenAlpha component6 = this.item6.transform.GetComponent<TweenAlpha>();
			TweenAlpha component7 = this.item7.transform.GetComponent<TweenAlpha>();
			TweenAlpha component8 = this.item8.transform.GetComponent<TweenAlpha>();
			this.itemTR1[0].PlayForward();
			this.itemTR2[0].PlayForward();
			this.itemTR3[0].PlayForward();
			this.itemTR4[0].PlayForward();
			this.itemTR5[0].PlayForward();
			this.itemTR6[0].PlayForward();
			this.itemTR7[0].PlayForward();
			this.itemTR8[0].PlayForward();
			components[0].PlayForward();
			components2[0].PlayForward();
			components3[0].PlayForward();
			components4[0].PlayForward();
			components5[0].PlayForward();
			components6[0].PlayForward();
			components7[0].PlayForward();
			components8[0].PlayForward();
			component.PlayForward();
			component2.PlayForward();
			component3.PlayForward();
			component4.PlayForward();
			component5.PlayForward();
			component6.PlayForward();
			component7.PlayForward();
			component8.PlayForward();
		}

		private const int TOTAL_CD_TIME = 30;

		public UILabel orderNumLabel;

		private UIGrid grid1;

		private UIGrid grid2;

		private UILabel girlTalkLabel;

		private UIPanel goodsPanel;

		private UISprite numSprite;

		private UIGrid numGrid;

		private UILabel countDownLabel;

		private UISprite item1;

		private UISprite item2;

		private UISprite item3;

		private UISprite item4;

		private UISprite item5;

		private UISprite item6;

		private UISprite item7;

		private UISprite item8;

		/// <summary>
		/// Filled by showChooseItem with the eight cards in position order.
		/// </summary>
		private List<BlackMarketChooseItem> blackMarketChooseItemList;

		private TimerUtil timeUtil;

		/// <summary>
		/// Stored as fields, unlike the scale and alpha tweens, which are only kept as locals
		/// inside showAnimation.
		/// </summary>
		private TweenRotation[] itemTR1;

		private TweenRotation[] itemTR2;

		private TweenRotation[] itemTR3;

		private TweenRotation[] itemTR4;

		private TweenRotation[] itemTR5;

		private TweenRotation[] itemTR6;

		private TweenRotation[] itemTR7;

		private TweenRotation[] itemTR8;
	}
}
