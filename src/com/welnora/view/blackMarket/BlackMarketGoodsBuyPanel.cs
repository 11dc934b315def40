/*
 * Pop-up for buying one black-market item. loadData receives the item info, and its data type
 * selects which of three display layouts (prop, army element or army) is filled in. Its currency
 * value decides whether the diamond or the gold price button is shown. When the buy button is
 * clicked, it checks the player's balance, checks whether that slot is already sold on the parent
 * goods panel, and checks whose turn it is. Only then does it send a buy request for the item's
 * position and hide itself. It depends on being a direct child of a BlackMarketGoodsPanel and on
 * the buy order stored in the game state by the selection screen.
 */
namespace com.welnora.view.blackMarket
{
	using System;
	using System.Collections.Generic;
	using com.welnora;
	using com.welnora.module.army;
	using com.welnora.module.blackMarket;
	using com.welnora.module.prop;
	using com.welnora.view.army.armyDetail;
	using UnityEngine;

	public class BlackMarketGoodsBuyPanel : MonoBehaviour
	{
		private void Start()
		{
		}

		/// <summary>
		/// showType is copied from the item before initUI branches on it. Widgets are looked up
		/// again on every load.
		/// </summary>
		public void loadData(BlackMarketItemInfoModule itemInfoModule)
		{
			this.blackMarketItemInfoModule = itemInfoModule;
			this.showType = this.blackMarketItemInfoModule.dataType;
			this.initData();
			this.initUI();
		}

		private void initData()
		{
			this.exchangeSprite = base.transform.Find("exchangeSprite").GetComponent<UISprite>();
			this.itemSprite = this.exchangeSprite.transform.Find("itemSprite").GetComponent<UISprite>();
			this.itemElementSprite = this.itemSprite.transform.Find("itemElementSprite").GetComponent<UISprite>();
			this.itemArmySprite = this.itemSprite.transform.Find("itemArmySprite").GetComponent<UISprite>();
			this.itemPropSprite = this.itemSprite.transform.Find("itemPropSprite").GetComponent<UISprite>();
			this.itemCountLabel = this.itemSprite.transform.Find("countSprite").Find("countLabel").GetComponent<UILabel>();
			this.diamondBtn = base.transform.Find("diamondBtn").GetComponent<UISprite>();
			this.goldBtn = base.transform.Find("goldBtn").GetComponent<UISprite>();
			this.diamondLabel = this.diamondBtn.transform.Find("moneyLabel").GetComponent<UILabel>();
			this.goldLabel = this.goldBtn.transform.Find("moneyLabel").GetComponent<UILabel>();
			// The parent transform must carry BlackMarketGoodsPanel; its sold-slot list is read
			// when buying.
			this.parentGoodsPanel = base.transform.parent.GetComponent<BlackMarketGoodsPanel>();
		}

		private void initUI()
		{
			// Types 118 and 0 use the prop layout, 107 uses the element layout and 103 uses the
			// army layout. Any other type leaves the three layouts as a previous load set them.
			if (this.showType == 118 || this.showType == 0)
			{
				this.itemPropSprite.gameObject.SetActive(true);
				this.itemElementSprite.gameObject.SetActive(false);
				this.itemArmySprite.gameObject.SetActive(false);
				this.propModule = GameData.Instance.controller.getPropModule(this.blackMarketItemInfoModule.itemId);
				this.showPropData();
			}
			else if (this.showType == 107)
			{
				this.itemPropSprite.gameObject.SetActive(false);
				this.itemElementSprite.gameObject.SetActive(true);
				this.itemArmySprite.gameObject.SetActive(false);
				this.armyElementModule = GameData.Instance.controller.getArmyElementModule(this.blackMarketItemInfoModule.itemId);
				this.showElementData();
			}
			else if (this.showType == 103)
			{
				this.itemPropSprite.gameObject.SetActive(false);
				this.itemElementSprite.gameObject.SetActive(false);
				this.itemArmySprite.gameObject.SetActive(true);
				this.armyModule = GameData.Instance.controller.getArmyModuleItem(this.blackMarketItemInfoModule.itemId);
				this.showArmyData();
			}
			// Currency 1 shows only the diamond button and 2 shows only the gold button. Any other
			// value leaves both buttons unchanged.
			if (this.blackMarketItemInfoModule.currency == 1)
			{
				this.diamondBtn.gameObject.SetActive(true);
				this.goldBtn.gameObject.SetActive(false);
			}
			else if (this.blackMarketItemInfoModule.currency == 2)
			{
				this.diamondBtn.gameObject.SetActive(false);
				this.goldBtn.gameObject.SetActive(true);
			}
		}

		private void showPropData()
		{
			UISprite component = this.itemPropSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel component2 = this.itemPropSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel component3 = this.itemElementSprite.transform.Find("descLabel").GetComponent<UILabel>();
			this.itemId = this.propModule.id;
			component.atlas = AtlasManager.getPropItemAtlas(this.propModule.id);
			component.spriteName = AtlasManager.getPropItemName(this.propModule.id);
			component2.text = this.propModule.name;
			// Both price labels get the same value, so whichever button is visible shows the right
			// amount.
			this.diamondLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
			this.goldLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
			component3.text = this.propModule.remark;
		}

		private void showElementData()
		{
			UISprite component = this.itemElementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel component2 = this.itemElementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel component3 = this.itemElementSprite.transform.Find("descLabel").GetComponent<UILabel>();
			this.itemId = this.armyElementModule.id;
			this.itemElementSprite.spriteName = "exchange_icon_bg02_" + this.armyElementModule.quality;
			component.atlas = AtlasManager.getElementAtlas(this.armyElementModule.id);
			component.spriteName = AtlasManager.getElementIconName(this.armyElementModule.id);
			component3.text = "组件、改装军队必需品";
			component2.text = this.armyElementModule.name;
			this.diamondLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
			this.goldLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
		}

		private void showArmyData()
		{
			UISprite component = this.itemArmySprite.transform.Find("selectItemSprite").GetComponent<UISprite>();
			UISprite component2 = component.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite component3 = component.transform.Find("starSprite").GetComponent<UISprite>();
			UISprite component4 = component.transform.Find("countrySprite").GetComponent<UISprite>();
			UILabel component5 = component.transform.Find("nameLabel").GetComponent<UILabel>();
			UISprite component6 = component.transform.Find("armyTypeSprite").GetComponent<UISprite>();
			this.itemId = this.armyModule.armyId;
			component2.atlas = AtlasManager.getArmyAtlas();
			component2.spriteName = AtlasManager.getArmySpriteName(this.armyModule.armyId);
			component3.spriteName = "army_star" + this.armyModule.star;
			component6.spriteName = "icon_armytype_" + this.armyModule.armyType;
			component5.text = this.armyModule.name;
			this.diamondLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
			this.goldLabel.text = this.blackMarketItemInfoModule.price + string.Empty;
			ArmyDetailPanel component7 = this.itemArmySprite.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
			// The army layout embeds a detail panel. It is loaded in its info mode with this army
			// and no extra data, and then given no refine data.
			component7.loadData(ArmyDetailType.Type_信息, this.armyModule, null);
			component7.showRefineData(null);
		}

		/// <summary>
		/// The checks run in this order and the first one that fails shows an alert and returns:
		/// balance for the item's currency, already-sold slot, then turn order.
		/// </summary>
		public void onBuyBtnClick()
		{
			// The price is widened to long before it is compared with the balance. For example,
			// price 500 with 300 diamonds fails here.
			if (this.blackMarketItemInfoModule.currency == 1 && (long)this.blackMarketItemInfoModule.price > GameData.Instance.playerInfo.diamond)
			{
				GameTools.alert("钻石不足！");
				return;
			}
			if (this.blackMarketItemInfoModule.currency == 2 && (long)this.blackMarketItemInfoModule.price > GameData.Instance.playerInfo.gold)
			{
				GameTools.alert("金币不足！");
				return;
			}
			// A slot counts as sold when its position is in the parent panel's list.
			List<int> hasBuyPosList = this.parentGoodsPanel.hasBuyPosList;
			for (int i = 0; i < hasBuyPosList.Count; i++)
			{
				if (hasBuyPosList[i] == this.blackMarketItemInfoModule.position)
				{
					GameTools.alert("该商品已被购买！");
					return;
				}
			}
			int currentBlackMarketBuyOrder = GameData.Instance.gameState.currentBlackMarketBuyOrder;
			// For example, if the player's order is 4 but the current order is 2, the alert names
			// order 2 and no request is sent.
			if (GameData.Instance.playerInfo.blackMarketMyOrder != currentBlackMarketBuyOrder)
			{
				GameTools.alert("当前轮到第" + currentBlackMarketBuyOrder + "顺位购买！");
				return;
			}
			// The request sends only the slot position; the item and price are not part of the
			// request.
			ServiceManager.Instance().blackMarketService.blackMarketBuyRequest(this.blackMarketItemInfoModule.position);
			GameData.Instance.lastBuyItemType = (GameData.DataType)GameData.Instance.controller.getItemDataType(this.blackMarketItemInfoModule.itemId);
			// Shows the success alert right after the request is sent. It is skipped only when the
			// item is an army and the army bag count has reached its capacity.
			if (GameData.Instance.armyBagModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity || GameData.Instance.lastBuyItemType != GameData.DataType.Type_军队)
			{
				GameTools.alert("购买成功");
			}
			// The panel hides itself whether or not the success alert was shown.
			base.gameObject.SetActive(false);
		}

		public void onCloseBtnClick()
		{
			base.gameObject.SetActive(false);
		}

		private UISprite exchangeSprite;

		private UISprite itemSprite;

		private UISprite itemElementSprite;

		private UISprite itemArmySprite;

		private UISprite itemPropSprite;

		private UILabel itemCountLabel;

		private UISprite diamondBtn;

		private UISprite goldBtn;

		private UILabel diamondLabel;

		private UILabel goldLabel;

		private BlackMarketGoodsPanel parentGoodsPanel;

		private PropModule propModule;

		private ArmyModule armyModule;

		private ArmyElementModule armyElementModule;

		/// <summary>
		/// Set by loadData; its position, price, currency and item id drive every check and display
		/// step here.
		/// </summary>
		public BlackMarketItemInfoModule blackMarketItemInfoModule;

		public int showType;

		private int itemId;
	}
}
