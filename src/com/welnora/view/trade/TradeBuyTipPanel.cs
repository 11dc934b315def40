/*
 * Shows the detail popup for one trade listing and turns its buttons into buy, resell or unsell
 * requests. Callers set parentTradeView and showDataType, then call loadData, which stores the
 * listing, caches the child widgets and looks up the army, element or prop model for its itemCode.
 * initUI then shows the one item view matching showDataType and picks buttons from
 * parentTradeView.showPanelType and whether the seller's name equals the player's. The button
 * handlers hide the popup first, then either send a trade request or hand the stored models to the
 * shared sellSetMoneyPanel.
 */
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.trade;
using com.welnora.module.prop;

namespace com.welnora.view.trade
{
    public class TradeBuyTipPanel : MonoBehaviour
    {
		private UISprite itemSprite;
		private UISprite itemElementSprite;
		private UISprite itemSkillPropSprite;
		private UISprite itemArmySprite;
		private UILabel moneyLabel;
		private UILabel moneyLabel2;
		private UILabel titleLabel;

		private UIButton sellBtn;
		private UIButton sellBtn2;
		private UIButton unsellBtn;
		private UISprite myBtn;

		public TradeView parentTradeView;
		private TradeSellSetMoneyPanel sellSetMoneyPanel;
		//军队模型
		public ArmyModule armyModule;
		private PropModule propModule;
		//军队信息模型
		private ArmyInfoModule armyInfoModule;
		//组件模型
		public ArmyElementModule armyElementModule;
		//组件信息模型
		private ArmyElementInfoModule armyElementInfoModule;
		public TradeInfoModule tradeInfoModule;
		/// <summary>
		/// Must be set before loadData; a value other than army, element or combined leaves every
		/// item view as the prefab set it and resolves no model.
		/// </summary>
		public GameData.DataType showDataType;

		private static CallFun fk;
		public void loadData(TradeInfoModule tradeInfoModule)
		{
			this.tradeInfoModule = tradeInfoModule;
			initData();
			initUI();
		}
		private void initData()
		{
			itemSprite = this.transform.Find("itemSprite").GetComponent<UISprite>();
			itemElementSprite = itemSprite.transform.Find("itemElementSprite").GetComponent<UISprite>();
			itemArmySprite = itemSprite.transform.Find("itemArmySprite").GetComponent<UISprite>();
			itemSkillPropSprite = itemSprite.transform.Find("itemSkillPropSprite").GetComponent<UISprite>();
			

			titleLabel = transform.Find("titleLabel").GetComponent<UILabel>();

			sellBtn = transform.Find("sellBtn").GetComponent<UIButton>();
			sellBtn2 = transform.Find("sellBtn2").GetComponent<UIButton>();
			unsellBtn = transform.Find("unsellBtn").GetComponent<UIButton>();
			myBtn = transform.Find("myBtn").GetComponent<UISprite>();
			moneyLabel = sellBtn.transform.Find("moneyLabel").GetComponent<UILabel>();
			moneyLabel2 = sellBtn2.transform.Find("moneyLabel").GetComponent<UILabel>();
			// Shared with the parent view, so every tip panel writes into the same price panel.
			sellSetMoneyPanel = parentTradeView.sellSetMoneyPanel;

			if (showDataType == GameData.DataType.Type_军队)
			{
				armyModule = GameData.Instance.controller.getArmyModuleItem(tradeInfoModule.itemCode);
				// Army details come from the listing itself, while the static army data is looked
				// up by itemCode.
				armyInfoModule = tradeInfoModule.itemInfoModule.armyInfoModule;
			}
			else if (showDataType == GameData.DataType.Type_组件)
			{
				armyElementModule = GameData.Instance.controller.getArmyElementModule(tradeInfoModule.itemCode);
				// Element listings carry no info module of their own, so one is built for a single
				// piece of the listed element.
				armyElementInfoModule = new ArmyElementInfoModule();
				armyElementInfoModule.elementId = tradeInfoModule.itemCode;
				armyElementInfoModule.count = 1;
			}
			else if (showDataType == GameData.DataType.Type_综合)
			{
				propModule = GameData.Instance.controller.getPropModule(tradeInfoModule.itemCode);
			}
		}
		private void initUI()
		{
			sellBtn.gameObject.SetActive(true);
			myBtn.gameObject.SetActive(false);

			if (showDataType == GameData.DataType.Type_组件)
			{
				itemElementSprite.gameObject.SetActive(true);
				itemArmySprite.gameObject.SetActive(false);
				itemSkillPropSprite.gameObject.SetActive(false);
				showElementData();
			}
			else if (showDataType == GameData.DataType.Type_军队)
			{
				itemElementSprite.gameObject.SetActive(false);
				itemSkillPropSprite.gameObject.SetActive(false);
				itemArmySprite.gameObject.SetActive(true);
				showArmyData();
			}
			else if (showDataType == GameData.DataType.Type_综合)
			{
				itemSkillPropSprite.gameObject.SetActive(true);
				itemElementSprite.gameObject.SetActive(false);
				itemArmySprite.gameObject.SetActive(false);
				showSkillPropoData();
			}
			
			// Panel type 1 shows others' listings with sellBtn2 only and the player's own listings
			// with sellBtn plus unsell; type 2 always shows sellBtn plus unsell.
			if (parentTradeView.showPanelType == 1)
			{
				sellBtn.normalSprite = "trade_btn_goumai";
				if (tradeInfoModule.playerName == GameData.Instance.playerInfo.playerName)
				{
					unsellBtn.gameObject.SetActive(true);
					sellBtn.gameObject.SetActive(true);
					sellBtn2.gameObject.SetActive(false);
				}
				else
				{
					unsellBtn.gameObject.SetActive(false);
					sellBtn.gameObject.SetActive(false);
					sellBtn2.gameObject.SetActive(true);
				}
			}
			else if (parentTradeView.showPanelType == 2)
			{
				sellBtn.normalSprite = "trade_btn_maijia";
				unsellBtn.gameObject.SetActive(true);
				sellBtn2.gameObject.SetActive(false);
				sellBtn.gameObject.SetActive(true);
			}
		}

		private void showSkillPropoData()
		{
			UISprite logoSprite = itemSkillPropSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel descLabel = itemSkillPropSprite.transform.Find("descLabel").GetComponent<UILabel>();
			// Icon atlas and sprite name are both looked up by the prop's id.
			logoSprite.atlas = AtlasManager.getPropItemAtlas(propModule.id);
			logoSprite.spriteName = AtlasManager.getPropItemName(propModule.id);
			descLabel.text = propModule.remark;
			moneyLabel.text = tradeInfoModule.diamond + string.Empty;
			moneyLabel2.text = tradeInfoModule.diamond + string.Empty;
			titleLabel.text = "技能道具兑换";
			TimerUtil timeUtil = titleLabel.transform.GetComponent<TimerUtil>();
			// The countdown is given the difference between expireTime and
			// GameData.Instance.serverIime, shown as hours and minutes.
			timeUtil.countDown((tradeInfoModule.expireTime - GameData.Instance.serverIime), TimerUtil.ShowType.HH_MM);
		}

		/// <summary>
		/// 组件
		/// </summary>
		private void showElementData()
		{
			UISprite logoSprite = itemElementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = itemElementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel descLabel = itemElementSprite.transform.Find("descLabel").GetComponent<UILabel>();
			titleLabel.text = "组件兑换";
			// Frame sprite is picked by quality, e.g. quality 3 selects "exchange_icon_bg02_3".
			itemElementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;

			logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
			logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);
			nameLabel.text = armyElementModule.name;
			moneyLabel.text = tradeInfoModule.diamond + string.Empty;
			moneyLabel2.text = tradeInfoModule.diamond + string.Empty;

			descLabel.text = "组件、改装军队必需品";

			ArmyElementInfoModule armyElementInfoModule = GameData.Instance.controller.getArmyElementInfoModule(armyElementModule.id);

			TimerUtil timeUtil = titleLabel.transform.GetComponent<TimerUtil>();
			timeUtil.countDown((tradeInfoModule.expireTime - GameData.Instance.serverIime), TimerUtil.ShowType.HH_MM);
		}

		/// <summary>
		/// 军队
		/// </summary>
		private void showArmyData()
		{
			UISprite itemSprite = itemArmySprite.transform.Find("selectItemSprite").GetComponent<UISprite>();
			UISprite armyIconSprite = itemSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite starSprite = itemSprite.transform.Find("starSprite").GetComponent<UISprite>();
			UILabel nameLabel = itemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			
			armyIconSprite.atlas = AtlasManager.getArmyAtlas();
			armyIconSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
			// Star sprite is picked by the army's star count, e.g. 4 stars selects "army_star4".
			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;
			moneyLabel.text = tradeInfoModule.diamond + string.Empty;
			moneyLabel2.text = tradeInfoModule.diamond + string.Empty;
			print("==========tradeInfoModule.diamond==================" + tradeInfoModule.diamond);
			//显示出该军队详细信息
			titleLabel.text = "军队兑换";
			TimerUtil timeUtil = titleLabel.transform.GetComponent<TimerUtil>();
			timeUtil.countDown((tradeInfoModule.expireTime - GameData.Instance.serverIime), TimerUtil.ShowType.HH_MM);
			com.welnora.view.army.armyDetail.ArmyDetailPanel armyDetailPanel = itemArmySprite.transform.Find("armyDetailPanel").GetComponent<com.welnora.view.army.armyDetail.ArmyDetailPanel>();
		    // The detail panel gets the listing's own army info, so refine data and skills reflect
		    // the traded army rather than a base template.
		    armyDetailPanel.loadData(com.welnora.view.army.armyDetail.ArmyDetailType.Type_信息,armyModule ,armyInfoModule);
		    armyDetailPanel.showRefineData(armyInfoModule);
		    armyDetailPanel.showSkills(armyInfoModule);

		}
		public void onSellBtnClick()
		{
			this.gameObject.SetActive(false);
			// Buying is only possible in panel type 1 on another player's listing; every other
			// case opens the price panel to resell.
			if (parentTradeView.showPanelType == 1 && tradeInfoModule.playerName != GameData.Instance.playerInfo.playerName)
			{
				// A price above the player's diamonds sends no request and offers a guide that
				// returns to the main view and opens the VIP view.
				if (GameData.Instance.playerInfo.diamond < tradeInfoModule.diamond)
				{
					GameTools.alert("钻石不足！");
					GameTools.alertGuide("购买钻石", (senders) => {
						Singleton<SceneManger>.Instance.exitAllBugMainBack();
						Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
						Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
					});
					return;
				}
				ServiceManager.Instance().tradeService.tradeBuyRequest(tradeInfoModule.tradeId);
			}
			else
			{
				sellSetMoneyPanel.gameObject.SetActive(true);
				sellSetMoneyPanel.armyModule = this.armyModule;
				sellSetMoneyPanel.armyElementModule = this.armyElementModule;
				sellSetMoneyPanel.armyInfoModule = this.armyInfoModule;
				sellSetMoneyPanel.elementInfoModule = armyElementInfoModule;
				sellSetMoneyPanel.resetTradeInfoModule = tradeInfoModule;
				sellSetMoneyPanel.showDataType = showDataType;
				// isReset with resetTradeInfoModule marks this as a new price for an existing
				// listing, starting from its current price.
				sellSetMoneyPanel.isReset = true;
				sellSetMoneyPanel.sellMoney = tradeInfoModule.diamond;
				sellSetMoneyPanel.loadData();
			}
		}
		public void onUnsellBtnClick()
		{
			this.gameObject.SetActive(false);
			// The popup hides before the reply; TradeBuyPanel removes the item when the unsell
			// response arrives.
			ServiceManager.Instance().tradeService.tradeUnsellRequest(tradeInfoModule.tradeId);
		}
		public void onCloseBtnClick()
		{
			this.gameObject.SetActive(false);
		}
	}
}
