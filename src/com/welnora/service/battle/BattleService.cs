/*
 * Handles battle-mode traffic. Public methods send requests for the school challenge, the gold
 * challenge and its ranking, the exercise arena rooms, and the military-rank challenge and info.
 * onReceiveData routes replies and notifications by the text of their code field. Handlers build
 * modules through GameData.Instance.moduleFactory, store lists or player fields on
 * GameData.Instance, and broadcast through MessageManger. Several notifies carry a flag in content
 * key "1" that either replaces a stored list or merges entries into it, so a merge only finds
 * entries after a full list has arrived.
 */
namespace com.welnora.service.battle
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using LitJson;
	using core.utils;
	using com.welnora.module.battle;
	using com.welnora.module.pk.finish;
	using com.welnora.service;
	using com.welnora.service.pk;
	
	public class BattleService : BaseService {
		
		/// <summary>
		/// Registers fourteen codes at indexes 0 to 13.
		/// </summary>
		public BattleService() {
			codes.SetValue(2201, 0);
			codes.SetValue(2202, 1);
			codes.SetValue(2000, 2);			//名将战
			codes.SetValue(2005, 3);
			codes.SetValue(2306, 4);		//擂台赛房间变化通知
			codes.SetValue(2105, 5);		//军衔赛
			codes.SetValue(2200, 6);
            		codes.SetValue(2205, 7);
			codes.SetValue(2115, 8);
			codes.SetValue(2106, 9);
			codes.SetValue(2100, 10);
			codes.SetValue(2110, 11);
			codes.SetValue(2211, 12);
			codes.SetValue(2320, 13);	//擂台赛战斗报告
		}
		
		/// <summary>
		/// 服务器返回处理
		/// </summary>
		/// <param name="data">返回数据</param>
		public override void onReceiveData(LitJson.JsonData data) {
			// Codes 2100, 2106 and 2110 are registered but have no branch below, so replies with
			// those codes produce no action.
			string code = data["code"].ToString();
			if (code == 2200.ToString()) {
				// The challenge reply is forwarded raw, with no state change.
				MessageManger.sendMessage("battle_school_challenge_response", data);
			}
			else if (code == 2201.ToString()) {
				onBattleSchoolInfoResponse(data);
			}
			else if (code == 2202.ToString()) {
				onBattleSchoolInfoNotify(data);
				MessageManger.sendMessage("battle_school_info_notify_response", data);
			}
			else if (code == 2000.ToString()) {
				// There is no broadcast here because the handler sends only when status is "1".
				onBattleGoldChallengeResponse(data);
			}
			else if (code == 2005.ToString()) {
				onBattleGoldListResponse(data);
				MessageManger.sendMessage("battle_gold_list_response", data);
			}
			else if (code == 2306.ToString()) {
				onBattleExerciseListNotify(data);
			}
			else if (code == 2105.ToString()) {
				BattleMilitaryrankInfoModule battleMilitaryrankInfoModule = onBattleMilitaryrankInfoResponse(data);
				// battleMilitary_buy_times_succeed is sent on every 2105 reply, whether or not a
				// purchase preceded it.
				MessageManger.sendMessage("battle_militaryrank_info_response", battleMilitaryrankInfoModule);
				MessageManger.sendMessage("battleMilitary_buy_times_succeed");
			}
			else if (code == 2205.ToString()) {
				onBattleSchoolReportNotify(data);
			}
			else if (code == 2115.ToString()) {
				onBattleMilitaryrankReportNotify(data);
			}
			else if (code == 2211.ToString()) {
				onBattleSchoolAwardNotify(data);
			}
			else if (code == 2320.ToString()) {
				onBattleExerciseReportNotify(data);
			}
		}

		/// <summary>
    		/// 挑战学堂录请求
    		/// </summary>
		public void battleSchoolChallengeRequest(int id) {
			RequestData requestData = new RequestData();
			requestData.param.Add("id", id);
			requestData.code = 2200.ToString();
			sendData(requestData);
		}
		
		/// <summary>
    		/// 名将战挑战请求
    		/// </summary>
		public void battleGoldChallengeRequest(int level) {
			RequestData requestData = new RequestData();
			requestData.param.Add("level", level);
			requestData.code = 2000.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 名将战排行请求
		/// </summary>
		public void battleGoldListRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2005.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 擂台进入请求
		/// </summary>
		public void battleExerciseEnterRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2300.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 擂台退出请求
		/// </summary>
		public void battleExerciseLeaveRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2301.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 擂台房间列表请求
		/// </summary>
		public void battleExerciseListRequest(int page, int type) {
			RequestData requestData = new RequestData();
			requestData.param.Add("page", page);
			requestData.param.Add("type", type);
			requestData.code = 2305.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// Sends code 2310 with the fast-join flag, the target room id and the side flag.
		/// </summary>
		public void battleExerciseJohnRequest(bool isFast, int roomId, bool isLeft) {
			RequestData requestData = new RequestData();
			requestData.param.Add("isFast", isFast);
			requestData.param.Add("roomId", roomId);
			requestData.param.Add("isLeft", isLeft);
			requestData.code = 2310.ToString();
			sendData(requestData);
		}
		
		public void battleExerciseCancelRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2315.ToString();
			sendData(requestData);
		}
		
		public void battleMilitaryrankChallengeRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2100.ToString();
			sendData(requestData);
		}
		
		public void battleMilitaryrankInfoRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2105.ToString();
			sendData(requestData);
		}
		
		public void battleMilitaryrankBuyTimesRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 2110.ToString();
			// Prints the code to the Unity console before sending.
			MonoBehaviour.print(requestData.code);
			sendData(requestData);
		}
		
		public void battleSchoolFetchAwardRequest(int bigId, int star) {
			RequestData requestData = new RequestData();
			requestData.code = 2210.ToString();
			MonoBehaviour.print(requestData.code);
			requestData.param.Add("bigId", bigId);
			requestData.param.Add("star", star);
			sendData(requestData);
		}
		
		private void onBattleSchoolInfoResponse(LitJson.JsonData data) {
		}
		
		private void onBattleGoldChallengeResponse(LitJson.JsonData data) {
			// Only status "1" is forwarded. Any other status ends here with no message sent.
			if(data["status"].ToString() == "1")
			{
				MessageManger.sendMessage("battle_gold_challenge_response", data);
			}
		}

		private void onBattleGoldListResponse(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			
			JsonData jsonContent1 = jsonContent["1"];
			List<BattleGoldInfoModule> battleGoldInfoModuleList = GameData.Instance.moduleFactory.createBattleGoldInfoModuleList(jsonContent1);
			// Replaces the stored ranking list each time. onReceiveData broadcasts the raw data
			// after this returns.
			GameData.Instance.battleGoldInfoList = battleGoldInfoModuleList;
		}

		private BattleMilitaryrankInfoModule onBattleMilitaryrankInfoResponse(LitJson.JsonData data1) {
			JsonData jsonContent = data1["content"];
			BattleMilitaryrankInfoModule newBattleMilitaryrankInfoModule = GameData.Instance.moduleFactory.createBattleMilitaryrankInfoModule(jsonContent);

			// The rank is compared before it is overwritten, so platform_role_data is sent only
			// when the rank changes (for example from 3 to 4), not on every info reply.
			if(GameData.Instance.playerInfo.militaryRank != newBattleMilitaryrankInfoModule.militaryRank)
			{
				MessageManger.sendMessage("platform_role_data");
			}

			GameData.Instance.playerInfo.militaryRank = newBattleMilitaryrankInfoModule.militaryRank;
			
			return newBattleMilitaryrankInfoModule;
		}
		
		private void onBattleSchoolInfoNotify(LitJson.JsonData data) {
			// This cast throws if key "1" is missing or not a bool, before the try block below is
			// reached.
			bool isAdd = (bool)data["content"]["1"];
				
			JsonData jsonContent2 = null;
			// If reading key "2" throws, the handler ends with no change. onReceiveData still
			// broadcasts battle_school_info_notify_response afterwards.
			try {
				jsonContent2 = data["content"]["2"];
			}catch(Exception e) {
				return ;
			}
			
			List<BattleSchoolInfoModule> unionList = GameData.Instance.moduleFactory.createBattleSchoolInfoModuleList(jsonContent2);
			if(isAdd) {
				GameData.Instance.battleSchoolInfoList = unionList;
			} else {
				// In a merge, entries found by id through the controller take only the new star,
				// and unknown ids are appended. For example, stored ids {1, 2} with incoming {2
				// with star 3, 5} update 2's star to 3 and append 5.
				for (int i = 0; i < unionList.Count; i++) {
					BattleSchoolInfoModule union = unionList[i];
					BattleSchoolInfoModule battleSchoolInfoModule = GameData.Instance.controller.getBattleSchoolInfoModule(union.id);
					
					if(battleSchoolInfoModule == null) {
						GameData.Instance.battleSchoolInfoList.Add(union);
					} else {
						battleSchoolInfoModule.star = union.star;
					}
				}
			}
		}

		private void onBattleSchoolReportNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			PKSchoolFinishInfoModule pkSchoolFinishInfoModule = GameData.Instance.moduleFactory.createPKSchoolFinishInfoModule(jsonContent);
			MessageManger.sendMessage("battle_school_report_notify_response", pkSchoolFinishInfoModule);
		}

	    	private void onBattleSchoolAwardNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			// The stored award list is replaced, then one message is sent per award. N awards
			// produce N messages, and an empty list produces none.
			List<BattleSchoolAwardInfoModule> battleSchoolAwardInfoModuleList = GameData.Instance.moduleFactory.createBattleSchoolAwardInfoModule(jsonContent);
			
			GameData.Instance.battleSchoolAwardInfoModuleList = battleSchoolAwardInfoModuleList;
			
			for(int i = 0; i < battleSchoolAwardInfoModuleList.Count; i++) {
				BattleSchoolAwardInfoModule battleSchoolAwardInfoModule = battleSchoolAwardInfoModuleList[i];
				MessageManger.sendMessage("battle_school_award_info_notify_response", battleSchoolAwardInfoModule);
			}
		}

		private void onBattleMilitaryrankReportNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			PKMilitaryFinishInfoModule pkMilitaryFinishInfoModule = GameData.Instance.moduleFactory.createPKMilitaryFinishInfoModule(jsonContent);
			MessageManger.sendMessage("battle_military_report_notify_response", pkMilitaryFinishInfoModule);
		}
		
		private void onBattleExerciseListNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			// Key "1" is the replace flag, and keys "2" to "4" hold type, page and total count.
			// Keys "2" to "4" must be numeric text, or int.Parse throws before the room list is
			// read.
			bool isAdd = (bool)jsonContent["1"];
			int type = int.Parse(jsonContent["2"].ToString());
			int page = int.Parse(jsonContent["3"].ToString());
			int totalCount = int.Parse(jsonContent["4"].ToString());
			
			JsonData jsonContent2 = null;
			// If reading the room list in key "5" throws, the handler ends silently.
			try {
				jsonContent2 = data["content"]["5"];
			}catch(Exception e) {
				return ;
			}
			
			List<BattleExerciseRoomInfoModule> unionList = GameData.Instance.moduleFactory.createBattleExerciseRoomInfoModuleList(jsonContent2);
			// Replace mode stores the list and broadcasts the raw data once. Merge mode broadcasts
			// battle_exercise_info_notify_response once per room instead.
			if(isAdd) {
				GameData.Instance.battleExerciseRoomInfoList = unionList;
				MessageManger.sendMessage("battle_exercise_list_notify_response", data);
			} else {
				for (int i = 0; i < unionList.Count;i++) {
					BattleExerciseRoomInfoModule battleExerciseRoomInfoModule = unionList[i];
					BattleExerciseRoomInfoModule battleExerciseRoomInfoModuleDest = GameData.Instance.controller.getBattleExerciseRoomInfoModule(battleExerciseRoomInfoModule.roomId);
					
					battleExerciseRoomInfoModuleDest = battleExerciseRoomInfoModule;
					MessageManger.sendMessage("battle_exercise_info_notify_response", battleExerciseRoomInfoModule);
				}
			}
		}
		
		private void onBattleExerciseReportNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			
			// The arena report is built as a school-style result with fixed id 0, diffcult 1 and
			// star 3. It is sent with the same message as school reports.
			PKSchoolFinishInfoModule pkSchoolFinishInfoModule = new PKSchoolFinishInfoModule();
			pkSchoolFinishInfoModule.id = 0;
			pkSchoolFinishInfoModule.diffcult = 1;
			pkSchoolFinishInfoModule.star = 3;
			// bool.Parse accepts only "True" or "False" text, ignoring case. Key "3" holds the
			// gold amount and key "2" the optional item list.
			pkSchoolFinishInfoModule.isWin = bool.Parse(jsonContent["1"].ToString());
			pkSchoolFinishInfoModule.gold = int.Parse(jsonContent["3"].ToString());
			
			JsonData jsonConttnt4 = JsonUtil.getJsonData(jsonContent, "2");
			// When getJsonData returns null, items stays null rather than becoming an empty list.
			pkSchoolFinishInfoModule.items = jsonConttnt4 == null ? null : GameData.Instance.moduleFactory.createItemInfoModuleList(jsonConttnt4);
			
			MessageManger.sendMessage("battle_school_report_notify_response", pkSchoolFinishInfoModule);
		}
	}
}
