/*
 * Handles army traffic with the server. Public request methods each build a RequestData with a
 * numeric code and parameters and send it, and onReceiveData matches the reply's code text to pick
 * a private handler. Handlers parse the JSON content, update shared state on GameData.Instance
 * (army info list, fighting army list, element list, bag capacity fields) and then broadcast
 * through MessageManger. The skill-upgrade reply depends on curentID, which
 * armySkillUpgradeRequest sets, so that request must come before its reply.
 */
namespace com.welnora.service.army
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using LitJson;
	using core.utils;
	using com.welnora.module.army;
	using com.welnora.module.message;
	using com.welnora.service;
	
	public class ArmyService : BaseService {
	
		/// <summary>
		/// Item id of the latest skill-upgrade request. armySkillUpgradeResponse uses it to find
		/// the army to update, because that reply carries only the skill id and level.
		/// </summary>
		private string curentID ; 
		
		/// <summary>
		/// Pairs each of the ten codes with its own index in the inherited codes collection. The
		/// index order differs from numeric order (1110 at 4, 1108 at 5).
		/// </summary>
		public ArmyService() {
			codes.SetValue(1100, 0);
			codes.SetValue(1102, 1);
			codes.SetValue(1104, 2);
			codes.SetValue(1106, 3);
			codes.SetValue(1110, 4);
			codes.SetValue(1108, 5);
			codes.SetValue(1115, 6);
			codes.SetValue(1120, 7);
			codes.SetValue(1121, 8);
			codes.SetValue(1125, 9);
		}
	
		/// <summary>
		/// 服务器返回处理
		/// </summary>
		/// <param name="data">返回数据</param>
		public override void onReceiveData(JsonData data) {
			// Each branch compares text, so the code field must match the decimal string exactly.
			// A registered code with no branch, such as 1121, falls through with no action.
			if (data["code"].ToString() == 1100.ToString()) {
				ArmyInfoModule currArmyInfo = onArmyAssembleResponse(data);
				MessageManger.sendMessage("army_assemble_response", currArmyInfo);
			}
			else if (data["code"].ToString() == 1104.ToString()) {
				// State is updated before the broadcast, so listeners of army_list_response
				// already see the rebuilt lists.
				onArmyListResponse(data);
				MessageManger.sendMessage("army_list_response", data);
			}
			else if (data["code"].ToString() == 1102.ToString()) {
				// There is no broadcast here because onArmyUseResponse sends army_use_response
				// itself after rebuilding the fighting entry.
				onArmyUseResponse(data);
			}
			else if (data["code"].ToString() == 1106.ToString()) {
				onArmyRefineResponse(data);
				MessageManger.sendMessage("army_refine_response", data);
			}
			else if (data["code"].ToString() == 1110.ToString()) {
				onArmyElementNotify(data);
				MessageManger.sendMessage("army_element_notify_response", data);
			}
			else if (data["code"].ToString() == 1108.ToString()) {
				onArmyListNotify(data);
				MessageManger.sendMessage("army_list_notify_response", data);
			}
			else if (data["code"].ToString() == 1115.ToString()) {
				onArmyBagOpenResponse(data);
				MessageManger.sendMessage("army_bag_open_response", data, true);
			}
			else if (data["code"].ToString() == 1120.ToString()) {
				armyUpgradeResponse(data);
			}
			else if (data["code"].ToString() == 1125.ToString()) {
				armySkillUpgradeResponse(data);
			}
		}
		
		public void armyAssembleRequest(int armyId) {
			RequestData requestData = new RequestData();
			requestData.code = 1100.ToString();
			requestData.param.Add("armyCode", armyId);
			sendData(requestData);
		}
		
		public void useArmyRequest(string id, int pos) {
			RequestData requestData = new RequestData();
			requestData.code = 1102.ToString();
			requestData.param.Add("id", id);
			requestData.param.Add("position", pos);
			sendData(requestData);
		}
		
		public void armyRefineRequest(string id) {
			RequestData requestData = new RequestData();
			requestData.code = 1106.ToString();
			requestData.param.Add("id", id);
			sendData(requestData);
		}
		
		public void armyListRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 1104.ToString();
			sendData(requestData);
		}
		
		public void armyBagOpenRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 1115.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// times defaults to 1. The reply sets the level to the server's value rather than adding
		/// to it.
		/// </summary>
		public void armyUpgradeRequest(string id, int times = 1) {
			RequestData requestData = new RequestData();
			requestData.code = 1120.ToString();
			requestData.param.Add("id", id);
			requestData.param.Add("times", times);
			sendData(requestData);
		}
		
		public void armySkillUpgradeRequest(string id, int skillId) {
			// The id is remembered before sending because the reply names only the skill and
			// level. Calling again before that reply arrives retargets the pending update.
			curentID = id;
			RequestData requestData = new RequestData();
			requestData.code = 1125.ToString();
			requestData.param.Add("itemId", id);
			requestData.param.Add("skillId", skillId);
			sendData(requestData);
		}
		
		private void armySkillUpgradeResponse(JsonData data) {
			JsonData jsonContent = data["content"];
			int skillid = int.Parse(jsonContent["1"].ToString());
			int level = int.Parse(jsonContent["2"].ToString());
			// If no army matches curentID, the skills table is untouched but the success message
			// is still sent with the server's values.
			ArmyInfoModule armyModule =GameData.Instance.controller.getArmyInfoModule(curentID);
			if(armyModule != null)
			{
				if(armyModule.skills == null)
				{
					armyModule.skills = new Hashtable();
				}
				
				// Keys are matched by parsing their text. The loop breaks right after Remove,
				// because continuing to enumerate a modified Hashtable throws.
				foreach (DictionaryEntry item in armyModule.skills) {
					int key = int.Parse(item.Key.ToString()); 
					if(key == skillid)
					{
						armyModule.skills.Remove(skillid);
						break;
					}
				}
				
				// Hashtable.Add throws on an existing key, which is why the old entry for this
				// skill was removed first. For example, skills {3:1} with reply (3, 2) end as
				// {3:2}.
				armyModule.skills.Add(skillid, level);
			}
			MessageManger.sendMessage("army_skill_activate_succeed", skillid, level);
        }
		
		
		/// <summary>
    		///  军器组装响应
    		/// </summary>
    		private ArmyInfoModule onArmyAssembleResponse(JsonData data) {
			// Only content key "1" is used. The tip-logo hint is sent here, and the built module
			// is returned for onReceiveData to broadcast.
			JsonData jsonContent = data["content"]["1"];
			ArmyInfoModule armyInfoModule = GameData.Instance.moduleFactory.createArmyInfoModule(jsonContent);
			MessageManger.sendMessage("tipLogoArmyAssembleCall", null);
			return armyInfoModule;
		}
		
		/// <summary>
    		///  军器强化响应
    		/// </summary>
    		private void armyUpgradeResponse(JsonData data) {
			JsonData jsonContent = data["content"];
			string id = jsonContent["1"].ToString();
			int level = int.Parse(jsonContent["2"].ToString());
			// The army is found by the id in the reply, so this handler needs no remembered state.
			ArmyInfoModule currArmyInfo = GameData.Instance.controller.getArmyInfoModule(id);  
			if(currArmyInfo != null)
			{
				currArmyInfo.level = level;
				MessageManger.sendMessage("army_up_grade_succeed", currArmyInfo);
			}
			else
			{
				Debug.LogError("ArmyInfoModule not found!");
			}
		}

		/// <summary>
		/// 军器列表返回
		/// </summary>
		private void onArmyListResponse(JsonData data) {
			JsonData jsonContent = data["content"]["1"];
			// Both lists are rebuilt from the same JSON array, replacing their previous contents
			// wholesale.
			GameData.Instance.armyInfoModuleList = GameData.Instance.moduleFactory.createArmyInfoModuleList(jsonContent);
			GameData.Instance.myFightingArmyList = GameData.Instance.moduleFactory.createFightingArmyModuleList(jsonContent);
		}
		
		/// <summary>
		/// 上阵返回
		/// </summary>
		private void onArmyUseResponse(JsonData data) {
			// Key "1" is this army's id, key "2" names an army whose position is reset to 0, and
			// key "3" is the new position.
			JsonData armySelf = data["content"]["1"]; //本军器ID
			JsonData armyElse = data["content"]["3"];
			// Any exception while reading key "2" or resetting that army is swallowed, so this
			// army's own move still applies.
			try {
				JsonData armyElseID = data["content"]["2"];
				ArmyInfoModule currArmyElseInfo = GameData.Instance.controller.getArmyInfoModule(armyElseID.ToString());
				currArmyElseInfo.position = 0;
			}catch (Exception e) {
			}
			ArmyInfoModule currArmyInfo = GameData.Instance.controller.getArmyInfoModule(armySelf.ToString());
			// Unlike the block above, an unknown id here throws out of the handler, and no
			// army_use_response is sent.
			currArmyInfo.position = int.Parse(armyElse.ToString());

			//重组数据对象
			FightingArmyModule fightingArmyModule = new FightingArmyModule();
            fightingArmyModule.armyInfoId  = JsonUtil.getString(data["content"], "1");
			fightingArmyModule.armyInfoId = armySelf.ToString();
			fightingArmyModule.armyModule = GameData.Instance.controller.getArmyModuleItem(currArmyInfo.armyId);
            fightingArmyModule.armyModule.armyId = currArmyInfo.armyId;
			fightingArmyModule.num = int.Parse(armyElse.ToString());
			
			GameData.Instance.controller.updateMyFightingArmyList(fightingArmyModule);
			MessageManger.sendMessage("army_use_response", fightingArmyModule.armyModule, currArmyInfo);
		}

		/// <summary>
    		///  军器改造响应
    		/// </summary>
    		private void onArmyRefineResponse(JsonData data) {
			JsonData jsonContent = data["content"]["1"];
			ArmyInfoModule armyInfoModule = GameData.Instance.moduleFactory.createArmyInfoModule(jsonContent);
			ArmyInfoModule currArmyInfo = GameData.Instance.controller.getArmyInfoModule(armyInfoModule.id);
			if(armyInfoModule != null && currArmyInfo != null)
			{
				currArmyInfo.refineLevel = armyInfoModule.refineLevel;
				currArmyInfo.skills = armyInfoModule.skills;
				currArmyInfo.level = armyInfoModule.level;
				currArmyInfo.refineLevel = armyInfoModule.refineLevel;
				MessageManger.sendMessage("army_equ_succeed", armyInfoModule);
			}
		}

		/// <summary>
    		/// 军器背包打开响应
    		/// </summary>
    		private void onArmyBagOpenResponse(JsonData data) {
			JsonData jsonContent = data["content"]["1"];
			JsonData jsonContent2 = data["content"]["2"];
			// The explicit int casts throw if these JSON values are not integers.
			GameData.Instance.playerInfo.armyBagCapacity = (int)jsonContent;
			GameData.Instance.playerInfo.armyBagOpenTimes = (int)jsonContent2;
		}

		/// <summary>
    		/// 名将魂变化通知
    		/// </summary>
    		private void onArmyElementNotify(JsonData data) {
			// Flag "1" chooses between full replacement of the element list (true) and a delta
			// merge (false).
			bool isAdd = (bool)data["content"]["1"];
			JsonData jsonContent = data["content"]["2"];
			List<ArmyElementInfoModule> unionList = GameData.Instance.moduleFactory.createArmyElementInfoModuleList(jsonContent);
			if (isAdd) {
				GameData.Instance.armyElementInfoModuleList = unionList;
			}else {
				List<ArmyElementInfoModule> elementList = GameData.Instance.armyElementInfoModuleList;
				// In a merge, each incoming element is matched by elementId. A match with count 0
				// is removed through the controller, a match with any other count takes the new
				// count, and an unmatched element is appended even if its count is 0. For example,
				// local {7:2, 8:1} with incoming {8:5, 9:4} ends as {7:2, 8:5, 9:4}.
				for (int i=0 ;i < unionList.Count;i++) {
					ArmyElementInfoModule element1 = unionList[i];
					ArmyElementInfoModule element2 = null;
					bool isExist = false;
					for (int j=0 ;j < elementList.Count;j++) {
						element2 = elementList[j];
						if (element2.elementId == element1.elementId) {
							isExist = true;
							break;
						}
					}
					if (isExist) {
						if(element1.count == 0){
							GameData.Instance.controller.removeArmyElementInfoModule(element1.elementId);
						}else{
							element2.count = element1.count;
						}
					}else {
						GameData.Instance.armyElementInfoModuleList.Add(element1);
					}
				}
				// The tip-logo refreshes go out only after a merge, while ARMY_ELEMENT_NOTIFY
				// below is sent in both modes.
				MessageManger.sendMessage("tipLogoArmyAssembleCall", null);
				MessageManger.sendMessage("tipLogoArmyRefineCall", null);
			}
			MessageManger.sendMessage(GameEvent.ARMY_ELEMENT_NOTIFY, null);
		}

		/// <summary>
    		/// 名将变化通知
    		/// </summary>
    		private void onArmyListNotify(JsonData data) {
			JsonData jsonContent = data["content"]["1"];
			List<ArmyInfoModule> armyList = GameData.Instance.armyInfoModuleList;
			List<ArmyInfoModule> unionList = GameData.Instance.moduleFactory.createArmyInfoModuleList(jsonContent);
			ArmyInfoModule currArmyInfoModule = null;
			// Entries flagged removed == 1 are deleted by id through the controller. All others
			// are appended without checking for an existing id. onReceiveData sends the broadcast
			// afterwards.
			for (int i=0 ;i < unionList.Count;i++) {
				currArmyInfoModule = unionList[i];
				if (currArmyInfoModule.removed == 1) {
					GameData.Instance.controller.removeArmyInfoModule(currArmyInfoModule.id);
				}else {
					armyList.Add(currArmyInfoModule);
				}
			}
		}
	}
}
