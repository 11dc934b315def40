/*
 * Handles player-state messages. onReceiveData routes incoming codes to handlers that write gold,
 * diamond, VIP level, sp, period counters and dynamic variables into GameData.Instance, then
 * mostly broadcasts a message for listeners. Requests for a player view, a share and an sp
 * purchase are built as RequestData and passed to sendData.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.player;
using com.welnora.module.user;
namespace com.welnora.service.player{
public class PlayerService :  BaseService{
	/// <summary>
	/// 1210 is sent by playerShareRequest but has no branch in onReceiveData.
	/// </summary>
	public PlayerService() : base() {
		codes[0] = 1205;
		codes[1] = 1204;
		codes[2] = 1200;
		codes[3] = 1201;
		codes[4] = 1209;
		codes[5] = 1207;
		codes[6] = 1210;
		codes[8] = 1225;
		codes[9] = 1226;
	}
	/// <summary>
	/// 1226 is also the buy-sp request code. An incoming 1226 only broadcasts buy_player_sp_succeed
	/// with an empty argument array. 1209 runs its handler with no broadcast.
	/// </summary>
	public override void onReceiveData(LitJson.JsonData data) {
		string code = data["code"].ToString();
		if(code == (1205).ToString()){
			PlayerViewInfoModule module = onPlayerInfoViewResponse(data);
			MessageManger.sendMessage("player_info_view_response",module);
		}else if(code == (1204).ToString()){
			onPlayerCheckNotifyResponse(data);
			MessageManger.sendMessage("player_counter_check_notify_response",null);
		}else if(code == (1200).ToString()){
			onGoldChangeNotifyResponse(data);
			MessageManger.sendMessage("money_update_message",null);
		}else if(code == (1201).ToString()){
			onDiamondChangeNotifyResponse(data);
			MessageManger.sendMessage("money_update_message",null);
		}else if(code == (1209).ToString()){
			onPlayerVipChangeNotifyResponse(data);
		}else if(code == (1207).ToString()){
			onPlayerDynamicVarChangeNotifyResponse(data);
			MessageManger.sendMessage("player_dynamic_change_notify_response",null);
		}else if(code == (1225).ToString()){
			onPlayeSpChangeNotify(data);
		}else if(code == (1226).ToString()){
			MessageManger.sendMessage("buy_player_sp_succeed",new object[0]);
		}
	}

	//玩家信息
	public void playerInfoViewRequest(string playerId) {
		RequestData requestData = new RequestData();
		requestData.param.Add("playerId",playerId); 
		
		requestData.code = (1205).ToString(); ;
		sendData(requestData);
	}

	public void playerShareRequest() {
		// Sends nothing while player info or its dynamic variables are not loaded.
		if(GameData.Instance.playerInfo == null || GameData.Instance.playerInfo.dynamicVar == null) return;
		RequestData requestData = new RequestData();
		// The share count defaults to 0 when actSharetms is absent.
		int tms = 0;
		if(GameData.Instance.playerInfo.dynamicVar.intVars.ContainsKey("actSharetms")){
			tms = GameData.Instance.playerInfo.dynamicVar.intVars["actSharetms"];
		}
		// The sign is the MD5 of an expression built from the player id, the share count and a
		// fixed suffix string, and it is the only parameter sent.
		string sign = SecurityUtil.Md5String(GameData.Instance.playerInfo.id + tms + "SHARE_SIGN_SALT_PLACEHOLDER");
		
		requestData.param.Add("sign",sign); 
		
		requestData.code = (1210).ToString(); ;
		sendData(requestData);
	}
	
	public void playerBuySpRequest() {
		//vip购买体力请求
		RequestData requestData = new RequestData();
		
		requestData.code = (1226).ToString(); ;
		sendData(requestData);
	}
#region 玩家响应处理
	/// <summary>
	/// The module is built from content "1" and returned, so onReceiveData can broadcast it.
	/// </summary>
	private PlayerViewInfoModule onPlayerInfoViewResponse(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];
		LitJson.JsonData inJD = jd["1"];
		PlayerViewInfoModule playerViewInfoModule = GameData.Instance.moduleFactory.createPlayerViewInfoModule(inJD);

		return playerViewInfoModule;
	}

	/// <summary>
	/// Stores content "1" as the player's guide step and logs it.
	/// </summary>
	private void onPlayerGuideResponse(LitJson.JsonData data){
		LitJson.JsonData guideJD = data["content"];
		int guideJD_0 = System.Int32.Parse(guideJD["1"].ToString());
		Debug.Log("*********玩家引导响应***************************"+guideJD_0);
		GameData.Instance.playerInfo.step = guideJD_0;
	}

	/// <summary>
	/// If content "1" is true, the whole counter list is replaced. Otherwise each incoming counter
	/// replaces the entry the controller returns for its itemFlag, or is appended when none is
	/// found.
	/// </summary>
	private void onPlayerCheckNotifyResponse(LitJson.JsonData data){
		//系统跨天请求响应

		bool isInit = (bool)data["content"]["1"];
		LitJson.JsonData counterListJD = data["content"]["2"];
		List<PeriodCounterItemInfoModule> counterList =  GameData.Instance.moduleFactory.createPeriodCounterItemInfoModuleList(counterListJD);

		if(isInit ){
			GameData.Instance.periodCounterItemInfoList = counterList;
		}else{
			for(int i=0;i<counterList.Count;i++){
				PeriodCounterItemInfoModule module = counterList[i];
				PeriodCounterItemInfoModule counter = GameData.Instance.controller.getPeriodCounterItemInfoModule(module.itemFlag);
				if(counter != null){
					GameData.Instance.periodCounterItemInfoList.Remove(counter);
				}
				GameData.Instance.periodCounterItemInfoList.Add(module);
			}
		}
	}

	/// <summary>
	/// The gold total in "2" is stored as is, and the cost in "1" is not applied to it. Then
	/// isShowGuide is set and the three tipLogo messages are sent with no argument.
	/// </summary>
	private void onGoldChangeNotifyResponse(LitJson.JsonData data){
		//金币变更通知
		int costGold = (int)data["content"]["1"];
		int gold = (int)data["content"]["2"];
		GameData.Instance.playerInfo.gold = gold;
		GameData.Instance.gameState.isShowGuide = true;
		MessageManger.sendMessage("tipLogoCommanderCall",null);
		MessageManger.sendMessage("tipLogoArmyAssembleCall",null);
		MessageManger.sendMessage("tipLogoArmyRefineCall",null);
	}
	/// <summary>
	/// Stores the diamond total from "2"; the cost in "1" plays no part in it.
	/// </summary>
	private void onDiamondChangeNotifyResponse(LitJson.JsonData data){
		//钻石变更通知
		int costDiamond = (int)data["content"]["1"];
		int diamond = (int)data["content"]["2"];
		GameData.Instance.playerInfo.diamond = diamond;
	}

	private void onPlayerVipChangeNotifyResponse(LitJson.JsonData data){
		LitJson.JsonData vipJD = data["content"];
		int vipInt = int.Parse(vipJD["1"].ToString());
		GameData.Instance.playerInfo.vipLevel = vipInt;
	}

	/// <summary>
	/// The controller merges the content into the dynamic variables. Then isShowGuide is set and
	/// only tipLogoCommanderCall is sent.
	/// </summary>
	private void onPlayerDynamicVarChangeNotifyResponse(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];
		GameData.Instance.controller.updatePlayerDynamicVarModule(jd);
		GameData.Instance.gameState.isShowGuide = true;
		MessageManger.sendMessage("tipLogoCommanderCall",null);
	}

	/// <summary>
	/// Stores the sp total from "2" and broadcasts it; the amount added in "1" is parsed, but only
	/// the total is kept.
	/// </summary>
	private void onPlayeSpChangeNotify(LitJson.JsonData data){
		//体力变化通知
		LitJson.JsonData jd = data["content"];
		int addValue = int.Parse(jd["1"].ToString());
		int sp = int.Parse(jd["2"].ToString());
		GameData.Instance.playerInfo.sp = sp;
		MessageManger.sendMessage("chanage_player_sp",sp);
	}
#endregion
}
}
