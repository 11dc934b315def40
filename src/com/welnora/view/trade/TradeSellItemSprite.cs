/*
 * Renders one trade listing row, either on the buy side or, when isSell is set, in the player's
 * own sell list. The owner sets showDataType, isSell and a parent reference, then calls loadData
 * with the listing. initData looks up the army, element or prop definition by the listing's
 * itemCode. initUI then starts the expiry countdown, shows the price and fills the matching
 * sub-sprite. onClick and onBtnClick require VIP level 3, then open the buy tip, open the
 * relist/unsell panel, or send a buy request.
 */
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.trade;

namespace com.welnora.view.trade{
	public class TradeSellItemSprite : MonoBehaviour {
		
		//组件
		private UISprite elementSprite;
		//军队
		private UISprite armySprite;
		//技能
		private UISprite skillSprite;
		
		private UILabel descLabel;
		
		//剩余时间
		private UILabel cdLabel;

		private UISprite buyBtn;
		private UILabel moneyLabel;

		public ArmyModule armyModule;
		public ArmyElementModule armyElementModule;
		/// <summary>
		/// Set by loadData. Its itemCode, expireTime, diamond, playerName and tradeId drive the
		/// lookups, the display and the requests.
		/// </summary>
		public TradeInfoModule tradeInfoModule;
		private PropModule propModule;
		
		/// <summary>
		/// Decides both which definition initData fetches and which sub-sprite initUI shows, so it
		/// must be set before loadData. Any value other than the three handled ones leaves every
		/// definition null and switches no sub-sprite on.
		/// </summary>
		public GameData.DataType showDataType;

		public TradeView parentTradeView;			//购买面板
		public TradeSellPanel parentSellPanel; 		//出售面板

		/// <summary>
		/// True in the seller's own list. The button then stays visible and goes to parentSellPanel
		/// instead of buying.
		/// </summary>
		public bool isSell;
		
		private TimerUtil timeUtil;
		
		void Start () {
			
		}

		void Update () {
			
		}

		public void loadData(TradeInfoModule tradeInfoModule){
			this.tradeInfoModule = tradeInfoModule;
			initData();
			initUI();
		}
		
		private void initData(){
			elementSprite = transform.Find("elementSprite").GetComponent<UISprite>();
			armySprite = transform.Find("armySprite").GetComponent<UISprite>();
			skillSprite = transform.Find("skillSprite").GetComponent<UISprite>();
			descLabel = transform.Find("descLabel").GetComponent<UILabel>();
			cdLabel = transform.Find("cdLabel").GetComponent<UILabel>();
			buyBtn = transform.Find("buyBtn").GetComponent<UISprite>();
			moneyLabel = buyBtn.transform.Find("moneyLabel").GetComponent<UILabel>();

			if(showDataType == GameData.DataType.Type_军队){
				armyModule = GameData.Instance.controller.getArmyModuleItem(tradeInfoModule.itemCode);
			}else if(showDataType == GameData.DataType.Type_组件){
				armyElementModule = GameData.Instance.controller.getArmyElementModule(tradeInfoModule.itemCode);
			}else if(showDataType == GameData.DataType.Type_综合){
				propModule = GameData.Instance.controller.getPropModule(tradeInfoModule.itemCode);
			}
		}
		
		private void initUI(){
			//剩余时间
			timeUtil = cdLabel.transform.GetComponent<TimerUtil>();
			// The countdown length is expireTime minus the current server time. For example,
			// expireTime 7200 and server time 3600 give 3600, shown as hours and minutes.
			timeUtil.countDown(tradeInfoModule.expireTime - GameData.Instance.serverIime , TimerUtil.ShowType.HH_MM);
			//货币
			moneyLabel.text = tradeInfoModule.diamond + "";

			// On the buy side, the player's own listings hide the buy button.
			if (!isSell && tradeInfoModule.playerName == GameData.Instance.playerInfo.playerName) {
				buyBtn.gameObject.SetActive(false);
			}

			if(showDataType == GameData.DataType.Type_组件){
				elementSprite.gameObject.SetActive(true);
				armySprite.gameObject.SetActive(false);
				skillSprite.gameObject.SetActive(false);
				showElementData();
			}else if(showDataType == GameData.DataType.Type_军队){
				elementSprite.gameObject.SetActive(false);
				skillSprite.gameObject.SetActive(false);
				armySprite.gameObject.SetActive(true);
				showArmyData();
			}else if(showDataType == GameData.DataType.Type_综合){
				elementSprite.gameObject.SetActive(false);
				armySprite.gameObject.SetActive(false);
				skillSprite.gameObject.SetActive(true);
				showPropData();
			}
		}
		
		private void showPropData(){
			UISprite logoSprite = skillSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = skillSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			logoSprite.atlas = AtlasManager.getPropItemAtlas(propModule.id);
			logoSprite.spriteName = AtlasManager.getPropItemName(propModule.id);
			
			descLabel.text = propModule.remark;
			nameLabel.text = string.Empty;
		}
		
		private void showElementData(){
			UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			
			// The background sprite name carries the quality: quality 3 gives
			// exchange_icon_bg02_3.
			elementSprite.spriteName = "exchange_icon_bg02_"+armyElementModule.quality;
			logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
			logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);
			
			nameLabel.text = armyElementModule.name;
			descLabel.text = "组装、改装军队必须品";
		}
		
		private void showArmyData(){
			UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
			UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			
			logoSprite.atlas = AtlasManager.getArmyAtlas();
			logoSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
			// The star sprite name is army_star followed by the star count, for example
			// army_star5.
			starSprite.spriteName = "army_star"+armyModule.star;
			nameLabel.text = armyModule.name;
			
			descLabel.text = getArmyDesc();
		}
		
		/// <summary>
		/// Builds the description from the army's type name and the types its group restrains. It
		/// returns an empty string if there is no restraint data and the no-target text if the list
		/// is empty or starts with 0. Otherwise it lists the type names separated by commas, so
		/// types [2,5] give the type name, then 克制, then both names.
		/// </summary>
		private string getArmyDesc(){
			string desc = string.Empty;
			string type = GameData.Instance.controller.getArmyType(armyModule.armyType);
			ArmyRestraintModule module = GameData.Instance.controller.getArmyRestraint(armyModule.armyGroupType);
			if(module == null){
				return desc;
			}
			System.Collections.Generic.List<int> typeIds = module.restraintTypes;
			if(typeIds.Count == 0 || typeIds[0] == 0){
				return type + "，无克制对象";
			}
			desc = type + "，克制";
			for(int i = 0;i<typeIds.Count;i++){
				string name = GameData.Instance.controller.getArmyType(typeIds[i]);
				desc += name;
				// A comma goes only between names, never after the last one.
				if(i<typeIds.Count -1){
					desc += ",";
				}
			}
			return desc;
		}

		public void onClick(){
			// Tapping the row opens the buy tip through parentTradeView, so that reference must be
			// set. Below VIP 3 only an alert is shown.
			if(GameData.Instance.playerInfo.vipLevel < 3){
				GameTools.alert("达到VIP3可以参与交易");
				return;
			}
			parentTradeView.showTradeBuyTipPanel(tradeInfoModule,showDataType);
		}

		public void onBtnClick(){
			if(GameData.Instance.playerInfo.vipLevel < 3){
				GameTools.alert("达到VIP3可以参与交易");
				return;
			}
			// In the sell list the button opens the relist/unsell panel instead of buying, so
			// parentSellPanel must be set.
			if(isSell){
				parentSellPanel.showResetTipPanel(tradeInfoModule);
				return;
			}
			// The buy is refused locally when the player has fewer diamonds than the price; an
			// equal amount is enough.
			if(GameData.Instance.playerInfo.diamond < tradeInfoModule.diamond){
				GameTools.alert("钻石不足！");
				return;
			}
			// Sends the buy request for this listing's tradeId. Nothing here changes the row.
			ServiceManager.Instance().tradeService.tradeBuyRequest(tradeInfoModule.tradeId);
		}
	}
}
