/*
 * Handles the trading market. The request methods send list, buy, sell, average-price, view,
 * unsell and resell requests. onReceiveData routes replies to handlers that update
 * GameData.Instance.tradeInfoList, tradeDataInfo and myTradeInfoList through the module factory
 * and the controller, then broadcasts. The player's own listings are replaced or patched entry by
 * entry by the my-list notify, and entries already in that list are edited by the unsell and
 * resell replies.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.player;
using com.welnora.module.trade;
using com.welnora.module.item;
using com.welnora.module.army;



namespace com.welnora.service.trade{
public class TradeService :  BaseService{
		/// <summary>
		/// 1720 is listed here and sent by tradeSellRequest, but onReceiveData has no branch for
		/// it.
		/// </summary>
		public TradeService() : base() {
				codes[0] = 1700;
				codes[1] = 1702;
				codes[2] = 1710;
				codes[3] = 1720;
				codes[4] = 1730;
				codes[5] = 1750;
				codes[6] = 1770;
				codes[7] = 1760;
		}
		/// <summary>
		/// A buy reply (1710) is broadcast under the same name as a list reply,
		/// trace_list_response, after its handler has removed the bought listing. An average-price
		/// reply (1730) is broadcast without any parsing.
		/// </summary>
		public override void onReceiveData(LitJson.JsonData data) {
				string code = data["code"].ToString();
				if(code == (1700).ToString()){
						//商品检索

					onTradeListResponse(data);

						MessageManger.sendMessage("trace_list_response" , data);
				}else if(code == (1750).ToString()){
					TradeViewItemModule module = onTradeViewResponse(data);
						MessageManger.sendMessage("trade_view_response" , module);
				}else if(code == (1730).ToString()){

						MessageManger.sendMessage("trace_average_price_response" , data);
				}else if(code == (1702).ToString()){
						onTradeMyListNotify(data);
						MessageManger.sendMessage("trace_my_list_notify_response" , data);
						
				}else if(code == (1710).ToString()){
						
            onTradeBuyResponse(data);
						MessageManger.sendMessage("trace_list_response" , data);

				}else if(code == (1770).ToString()){
            string id = onTraceUnsellResponse(data);
						MessageManger.sendMessage("trace_unsell_response" , id);
				}else if(code == (1760).ToString()){
            TradeInfoModule module = onTraceResellResponse(data);
						MessageManger.sendMessage("trace_resell_response" , module);
				}

		}

		// 获取商城列表
		public void tradeListRequest(int page , int type , int star , int subType) {
		RequestData requestData = new RequestData();
		requestData.param.Add("page",page); 
		requestData.param.Add("type",type); 
		requestData.param.Add("subType",subType); 
		requestData.param.Add("star",star); 

		
		requestData.code = (1700).ToString(); ;
		sendData(requestData);
    }
    
    public void tradeBuyRequest(string tradeId) {
		RequestData requestData = new RequestData();
		requestData.param.Add("tradeId",tradeId); 
		
		requestData.code = (1710).ToString(); ;
		sendData(requestData);
    }
    
    /// <summary>
    /// Offers the item at the given diamond price under code 1720.
    /// </summary>
    public void tradeSellRequest(string itemId , int itemCode , int diamond) {
		RequestData requestData = new RequestData();
		requestData.param.Add("itemId",itemId); 
		requestData.param.Add("itemCode",itemCode); 
		requestData.param.Add("diamond",diamond); 
		
		requestData.code = (1720).ToString(); ;
		sendData(requestData);
    }
    
    public void tradeAveragePriceRequest(int itemCode) {
		RequestData requestData = new RequestData();
		requestData.param.Add("itemCode",itemCode); 
		
		requestData.code = (1730).ToString(); ;
		sendData(requestData);
    }
    
    public void tradeViewRequest(string tradeId) {
		RequestData requestData = new RequestData();
		requestData.param.Add("tradeId",tradeId); 
		
		requestData.code = (1750).ToString(); ;
		sendData(requestData);
    }
    
    public void tradeUnsellRequest(string tradeId) {
		RequestData requestData = new RequestData();
		requestData.param.Add("tradeId",tradeId); 
		
		requestData.code = (1770).ToString(); ;
		sendData(requestData);
    }
    
    public void tradeResellRequest(string tradeId , int diamond) {
		RequestData requestData = new RequestData();
		requestData.param.Add("tradeId",tradeId); 
		requestData.param.Add("diamond",diamond); 

		
		requestData.code = (1760).ToString(); ;
		sendData(requestData);
    }

    //商品检索
    void onTradeListResponse(LitJson.JsonData data) {
				LitJson.JsonData contentJD = data["content"];
				LitJson.JsonData total_jd = contentJD["1"];
				LitJson.JsonData lohas_jd = contentJD["2"];
				int total = int.Parse(total_jd.ToString());
				int lohas = int.Parse(lohas_jd.ToString());

				LitJson.JsonData tradeListJD = contentJD["3"];
				List<TradeInfoModule> list = GameData.Instance.moduleFactory.createTradeInfoModuleList(tradeListJD);

			   
				GameData.Instance.tradeInfoList = list;
				TradeDataInfo totalModule = GameData.Instance.moduleFactory.createTradeDataInfo(total , lohas);
				GameData.Instance.tradeDataInfo = totalModule;
    }
    
    //购买
    void onTradeBuyResponse(LitJson.JsonData data) {
				// trade_buy_success goes out only when status is 1. The listing in "1" is removed
				// from the market list whatever the status, and the cost in "2" is parsed but not
				// stored.
				if(int.Parse(data["status"].ToString()) == 1){
					MessageManger.sendMessage("trade_buy_success" , data);
				}
				LitJson.JsonData jd = data["content"];
				string tradeId = jd["1"].ToString();
				int costDiamond = int.Parse(jd["2"].ToString());
				GameData.Instance.controller.removeTradeInfoModule(tradeId);
    }
    
    //卖出
    void onTradeSellResponse(LitJson.JsonData data) {
			
    }

    //卸下
    string onTraceUnsellResponse(LitJson.JsonData data) {
				// Removes the listing from the player's own list and returns its id for the
				// broadcast.
				LitJson.JsonData jd = data["content"];
				string tradeId = jd["1"].ToString();
				GameData.Instance.controller.removeMyTradeInfoModule(tradeId);
				return tradeId;
    }

    /// <summary>
    /// Content "1" is the listing object: its "1" is the trade id, "4" the new price and "6" the
    /// new expiry. Both values are written into the existing entry from the player's own list,
    /// which is returned.
    /// </summary>
    TradeInfoModule onTraceResellResponse(LitJson.JsonData data) {
				LitJson.JsonData jd = data["content"];
				LitJson.JsonData inJD = jd["1"];
				string tradeId = inJD["1"].ToString();
				TradeInfoModule module = GameData.Instance.controller.getMyTradeInfoModule(tradeId);
				module.diamond = int.Parse(inJD["4"].ToString());

				module.expireTime = int.Parse(inJD["6"].ToString());
				return module;
    }

    TradeViewItemModule onTradeViewResponse(LitJson.JsonData data) {
				
				LitJson.JsonData jd = data["content"];
				string tradeId = jd["1"].ToString();
				int type = int.Parse(jd["2"].ToString());
				int price = int.Parse(jd["4"].ToString());

				// Content "3" arrives as a JSON string and is parsed again.
				LitJson.JsonData valueJD = core.utils.JsonUtil.ToObject(jd["3"].ToString());
				
				ArmyInfoModule armyInfoModule = null;
            	ArmyElementInfoModule armyElementInfoModule = null;
				// Type 103 is built with createArmyInfoModule, and type 107 with the element list
				// of which only the first entry is kept. Any other type leaves both modules null
				// in the result.
				if(type == 103){
					//军队信息
					armyInfoModule = GameData.Instance.moduleFactory.createArmyInfoModule(valueJD);
				}else if(type == 107){
					List<ArmyElementInfoModule> armys = GameData.Instance.moduleFactory.createArmyElementInfoModuleList(valueJD);
					armyElementInfoModule = armys[0];
				}
				return new TradeViewItemModule(){tradeId=tradeId,numType=type,price=price,armyInfoModule = armyInfoModule , armyElementInfoModule = armyElementInfoModule};
    }

		//交易通知
    private void onTradeMyListNotify(LitJson.JsonData data){
				// When "1" is true, the list in "2" replaces myTradeInfoList. Otherwise each entry
				// with status 0 is appended, status 1 removes the listing with that tradeId, and
				// other statuses are ignored.
				bool isInit = (bool)data["content"]["1"];
				LitJson.JsonData tradeInfoJD = data["content"]["2"];

				List<TradeInfoModule> tradeInfoModuleList = GameData.Instance.moduleFactory.createTradeInfoModuleList(tradeInfoJD);

				if(isInit){
						//初始化
						GameData.Instance.myTradeInfoList = tradeInfoModuleList;
				}else{
						for(int i = 0 ; i < tradeInfoModuleList.Count;i++){
								TradeInfoModule tradeInfoModule = tradeInfoModuleList[i];
								if(tradeInfoModule.status == 0){
										//添加
											GameData.Instance.myTradeInfoList.Add(tradeInfoModule);

								}else if(tradeInfoModule.status == 1){
										//删除
										GameData.Instance.controller.removeMyTradeInfoModule(tradeInfoModule.tradeId);
								}
						}
						
						
				}
    }

}
}
