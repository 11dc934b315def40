/*
 * Shows the relist-or-unsell dialog for one of the player's listings. loadData stores the listing,
 * finds the widgets and requests the listing's details. The trade_view_response handler registered
 * in Start fills in the price only when the reply's tradeId matches. The unsell button sends an
 * unsell request and then closes the dialog.
 */
using UnityEngine;
using com.welnora.module.trade;
using com.welnora.module.prop;
using com.welnora.module.army;

namespace com.welnora.view.trade{
	public class TradeSellResetTipPanel : Base {
	 
		private UILabel priceLabel;

		public TradeSellPanel parentPanel;

		private TradeSellItemSprite sellItemSprite;
		
		public PropModule propModule;
		public ArmyModule armyModule;
        public ArmyElementModule armyElementModule;

		private ArmyInfoModule armyInfoModule;

		private TradeInfoModule tradeInfoModule;

        public int showDataType;//军队，组件，道具

		void Start () {
			initEvent();
		}
		
		public void loadData(TradeInfoModule infoModule){
			this.tradeInfoModule = infoModule;
			initData();
			initUI();
		}
		
		private void initData(){
			sellItemSprite = transform.Find("sellItemSprite").GetComponent<TradeSellItemSprite>();
            priceLabel = transform.Find("priceSprite").Find("priceLabel").GetComponent<UILabel>();
		}
		
		private void initUI(){
			//请求重新上架或者下架的信息数据
			ServiceManager.Instance().tradeService.tradeViewRequest(tradeInfoModule.tradeId);
		}
		
		private void initEvent(){
			MessageManger.addMessage("trade_view_response",new CallFun(onTradeViewResponse),gameObject,100000);
		}

		private void OnDestroy(){
			MessageManger.remove("trade_view_response",gameObject,100000);
		}

		private void onTradeViewResponse(object[] datas){
			TradeViewItemModule module = datas[0] as TradeViewItemModule;
			// Replies for other listings are ignored, so a late reply for an earlier listing
			// cannot overwrite the price.
			if(tradeInfoModule.tradeId != module.tradeId){
				return;
			}
			armyInfoModule = module.armyInfoModule;
			priceLabel.text = module.price+"";
		}
        
		public void onUnsellBtnClick(){
			//下架
			ServiceManager.Instance().tradeService.tradeUnsellRequest(tradeInfoModule.tradeId);
			// The dialog closes right after the request is sent, without waiting for a reply.
			onCloseBtnClick();
		}
		
		public void onResetBtnClick(){
			gameObject.SetActive(false);
			onCloseBtnClick();
		}

		public void onCloseBtnClick(){
			this.gameObject.SetActive(false);
		}
	}
}
