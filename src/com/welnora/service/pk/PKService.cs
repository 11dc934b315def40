/*
 * Handles battle messages in both directions. Each request method builds a RequestData with named
 * parameters and a numeric code, then passes it to sendData. onReceiveData compares the incoming
 * "code" with fixed numbers and routes the message to a handler. Each handler reads the positional
 * keys "1", "2", … of the "content" object and updates the shared GameData.Instance state:
 * fightInfoModule with its two teams, and the round lists fightRoundDataList,
 * fightHpChangeModuleList and fightTriggerSkillInfoList. Skill notifies (5016, 5030) append a
 * trigger record. Later HP, buff and influence notifies attach to whichever record is last in that
 * list, so arrival order decides how effects are grouped.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.pk;
using core.utils;
using com.welnora.module.buff;
using com.welnora.module.item;

namespace com.welnora.service.pk{
public class PKService :  BaseService{
	/// <summary>
	/// Fills slots of the inherited codes array. The slots hold both the notify codes that
	/// onReceiveData handles and the request codes 5005, 5010, 5015, 5025 and 5045 that the request
	/// methods send. 5006 appears only here.
	/// </summary>
	public PKService() : base() {
		codes[0] = 5000;
		codes[1] = 5005;
		codes[2] = 5006;
		codes[3] = 5007;
		codes[4] = 5010;
		codes[6] = 5025;
		codes[7] = 5012;
		codes[9] = 5030;
		codes[10] = 5015;
		codes[11] = 5016;
		codes[12] = 5045;
		codes[13] = 5040;
		codes[14] = 5051;
		codes[15] = 5035;
		codes[16] = 5060;
		codes[17] = 5065;
		codes[18] = 5020;
		codes[19] = 5031;
		codes[20] = 5070;
	}
		/// <summary>
		/// The code is compared as a string with each number's ToString() form. Codes without a
		/// branch, such as the request codes 5005 or 5010, fall through and are ignored. Only the
		/// 5000 branch broadcasts the whole message itself; the other handlers broadcast on their
		/// own or only update state.
		/// </summary>
		public override void onReceiveData(LitJson.JsonData data) {
			string code = data["code"].ToString();
			
			if(code == (5000).ToString()){
				onFightInfoNotify(data);
				// Sent after onFightInfoNotify, so listeners already find the new fightInfoModule
				// in GameData.
				MessageManger.sendMessage("fight_init_notify_response",data);
			}else if(code == (5007).ToString()){
				onFightMoveNotify(data);
			}else if(code == (5051).ToString()){
				onFightCountdownNotify(data);
			}else if(code == (5012).ToString()){
				onHpChangeNotify(data);
			}else if(code == (5060).ToString()){
				onFightXpChangeNotify(data);
			}else if(code == (5016).ToString()){
				onCommanderSkillUseNotify(data);
			}else if(code == (5040).ToString()){
				onFightOverNotify(data);
			}else if(code == (5065).ToString()){
				onFightItemsNotify(data);
			}else if(code == (5030).ToString()){
				onTriggleSkillNotify(data);
			}else if(code==(5020).ToString()){
				onBuffChangeNotify(data);
			}else if(code== (5031).ToString()){
				onSkillInfluenceNotify(data);
			}else if(code == (5070).ToString()){
				onMemberChangeNotify(data);
			}else if(code == (5035).ToString()){
				onPositionNotify(data);
			}
	}

	/// <summary>
	/// paths is forwarded unchanged as one string under code 5005.
	/// </summary>
	public void fightMoveRequest(string id , string paths ) {
		//战场移动
		RequestData requestData = new RequestData();
		requestData.param.Add("id",id); 
		requestData.param.Add("paths",paths); 

		requestData.code = (5005).ToString(); ;
		sendData(requestData);
	}
	
	public void fightAttackRequest(string attackId , string targetId ) {
			//攻击
		RequestData requestData = new RequestData();
		requestData.param.Add("attackId",attackId); 
		requestData.param.Add("targetId",targetId); 

		requestData.code = (5010).ToString(); ;
		sendData(requestData);
	}
	
	/// <summary>
	/// targetId is always sent empty, so only name and skillId describe the skill use.
	/// </summary>
	public void commanderSkillUseRequest(string name , int skillId) {
			//指挥官使用技能
		RequestData requestData = new RequestData();
		requestData.param.Add("name",name); 
		requestData.param.Add("targetId",string.Empty); 
		requestData.param.Add("skillId",skillId); 


		requestData.code = (5015).ToString(); ;
		sendData(requestData);
	}

	public void fightCoolDownRequest(string targetId){
		// A null, empty or 电脑 target is rewritten to "base2", the id the HP and XP handlers use
		// for team 2. For example, fightCoolDownRequest("电脑") sends targetId "base2".
		targetId = (targetId == null || targetId == string.Empty || targetId == "电脑") ? "base2" :  targetId;
		RequestData requestData = new RequestData();
		requestData.param.Add("targetId",targetId); 
		
		requestData.code = (5025).ToString(); ;
		sendData(requestData);
	}

	/// <summary>
	/// Surrender carries no parameters, only code 5045.
	/// </summary>
	public void fightSurrenderRequest(){
		//认输
		RequestData requestData = new RequestData();
		requestData.code = (5045).ToString(); ;
		sendData(requestData);
	}


#region 战报接收
	/// <summary>
	/// Builds a fresh FightInfoModule from the content and replaces
	/// GameData.Instance.fightInfoModule, so a previous battle's teams and counters are discarded.
	/// A team whose name is null or empty is named 电脑. onMemberChangeNotify matches uids against
	/// that name.
	/// </summary>
	void onFightInfoNotify(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];
		FightInfoModule module = GameData.Instance.moduleFactory.createFightInfoModule(jd);
		string name1 = module.teamInfo1.name;
		string name2 = module.teamInfo2.name;
		module.teamInfo1.name = ((name1 == string.Empty) || (name1 == null)) ? "电脑" : name1;
		module.teamInfo2.name = ((name2 == string.Empty) || (name2 == null)) ? "电脑" : name2;

		module.fightState = FightInfoModule.FightState.Type_进行中;
		GameData.Instance.fightInfoModule = module;
	}

	/// <summary>
	/// Forwards only the content object, not the full message.
	/// </summary>
	void onFightMoveNotify(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];//战斗移动消息
		MessageManger.sendMessage("fight_move_notify_response",jd);
	}

	/// <summary>
	/// Applies one HP change. Content "1" to "6" are attacker id, target id, signed HP delta, skill
	/// id, a special flag and a sequence number. The delta is added, so a negative value lowers HP:
	/// currentHp 500 with "3" = -120 becomes 380.
	/// </summary>
	void onHpChangeNotify(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];//HP变化消息

		// attackId comes through JsonUtil.getString and is tested for null below. The other keys
		// are read directly, and int.Parse throws FormatException on a non-numeric value.
		string attackId = JsonUtil.getString(jd , "1");
		string targetId = jd["2"].ToString() ;
		int hpChanged = int.Parse(jd["3"].ToString()) ;
		int skillId = int.Parse(jd["4"].ToString()) ;
		int special = int.Parse(jd["5"].ToString()) ;
		int sn = int.Parse(jd["6"].ToString()) ;

		FightHpChangeModule module = new FightHpChangeModule();
		module.attackId = attackId;
		module.targetId = targetId ;
		module.hpChanged = hpChanged ;
		module.skillId = skillId ;
		module.special = special ;
		module.sn = sn ;

		FightInfoModule fightInfoModule = GameData.Instance.fightInfoModule;
		FightTeamInfoModule team1 = fightInfoModule.teamInfo1;
		FightTeamInfoModule team2 = fightInfoModule.teamInfo2;

		// base1 and base2 are the two commanders. Their HP lives on the team objects, and only
		// these two targets raise pkCommanderHpChangeEvent.
		if(targetId == "base1"){
			team1.currentHp += module.hpChanged;
			MessageManger.sendMessage("pkCommanderHpChangeEvent",module);
		}else if(targetId == "base2"){
			team2.currentHp += module.hpChanged;
			MessageManger.sendMessage("pkCommanderHpChangeEvent",module);
		}else{
			// Any other id is searched in team 1's armys first, then in team 2's.
			FightMemberInfoModule member = getFightMemberInfoModule(targetId , team1.armys);
			if(member == null){
				member = getFightMemberInfoModule(targetId , team2.armys);
			}
			member.currentHp += module.hpChanged;
		}
		// Three cases. A plain hit (skillId 0) with an attacker is recorded in both round lists. A
		// skillId 0 change without an attacker is recorded only when the target is a unit, not
		// base1 or base2. A non-zero skillId attaches the change to the latest trigger-skill
		// record instead; with no record yet, the HP is still applied above but the change is not
		// recorded anywhere.
		if(module.skillId == 0 && attackId != null){
			// The raw message joins fightRoundDataList beside the trigger-skill messages, while
			// the parsed module also goes to fightHpChangeModuleList.
			GameData.Instance.fightRoundDataList.Add(data);
			GameData.Instance.fightHpChangeModuleList.Add(module);
		}else if(module.skillId == 0 && attackId == null){
			if(targetId != "base1" && targetId != "base2"){
				GameData.Instance.fightRoundDataList.Add(data);
				GameData.Instance.fightHpChangeModuleList.Add(module);
			}
		}else{
			List<FightTriggerSkillInfoModule> fightTriggerSkillInfoModuleList = GameData.Instance.fightTriggerSkillInfoList;
			if(fightTriggerSkillInfoModuleList.Count > 0){
				FightTriggerSkillInfoModule fightTriggerSkillInfoModule2 = fightTriggerSkillInfoModuleList[fightTriggerSkillInfoModuleList.Count-1];
				fightTriggerSkillInfoModule2.fightHpChanges.Add(module);
			}
		}
	}

	/// <summary>
	/// Linear search by id. Returns the first match, or null when no member has that id or the list
	/// is empty.
	/// </summary>
	FightMemberInfoModule getFightMemberInfoModule(string targetId , List<FightMemberInfoModule> armys){
		for(int i=0;i<armys.Count;i++){
			FightMemberInfoModule module = armys[i];
			if(targetId == module.id){
				return module;
			}
		}
			return null;
	}

	void onFightCountdownNotify(LitJson.JsonData data){
		LitJson.JsonData jd = data["content"];//战斗倒计时
		FightInfoModule module = GameData.Instance.fightInfoModule;
		module.currentPlayerName = JsonUtil.getString(jd , "1");
		// Content "2" is an absolute time, and subtracting GameData.Instance.serverIime gives the
		// remaining count. For example, "2" = 1030 with serverIime 1000 stores 30.
		module.currentCountdownTime = int.Parse(jd["2"].ToString()) - GameData.Instance.serverIime;
		module.currentRound ++;
		// A "2" of exactly 0 marks the fight as ended; any other value keeps it in progress.
		if(int.Parse(jd["2"].ToString()) == 0){
			module.fightState = FightInfoModule.FightState.Type_结束;
		}else{
			module.fightState = FightInfoModule.FightState.Type_进行中;
		}
		// A null or empty current player becomes 电脑, matching the default team name.
		module.currentPlayerName = ((module.currentPlayerName == string.Empty) || (module.currentPlayerName == null)) ? "电脑" : module.currentPlayerName;
		// currentRound rises on every notify, so the countdown response is sent only on the notify
		// that brings it to 1. pkBeginRoundEffectEvent is sent on every notify.
		if(module.currentRound == 1){
			MessageManger.sendMessage("fight_countdown_notify_response",jd);
		}

		MessageManger.sendMessage("pkBeginRoundEffectEvent", null);
	}

	/// <summary>
	/// Content "1" names base1 or base2, "2" the change and "3" the new total. Only the total is
	/// stored on the team, which is then broadcast.
	/// </summary>
	void onFightXpChangeNotify(LitJson.JsonData data){
		//士气值变动结果通知
		LitJson.JsonData jd = data["content"];

		string targetId = jd["1"].ToString();
		int xpChanged = int.Parse(jd["2"].ToString());
		int xp = int.Parse(jd["3"].ToString());

		FightInfoModule fightInfoModule = GameData.Instance.fightInfoModule;
		FightTeamInfoModule team1 = fightInfoModule.teamInfo1;
		FightTeamInfoModule team2 = fightInfoModule.teamInfo2;
		FightTeamInfoModule team = null;
		
		if(targetId == "base1"){
			team = team1;
		}else if(targetId == "base2"){
			team = team2;
		}

		team.currentXp = xp;

		MessageManger.sendMessage("fight_xp_change_notify_response" , team );
	}

	/// <summary>
	/// Opens a new trigger-skill record for a commander skill, with "1" as the user id and "3" as
	/// the skill id. Later HP, buff and influence notifies join this record only if they arrive
	/// after it and before the next record.
	/// </summary>
	void onCommanderSkillUseNotify(LitJson.JsonData data){
		//触发技能详情通知
		LitJson.JsonData jd = data["content"];
		
		FightTriggerSkillInfoModule moudle = new FightTriggerSkillInfoModule();
		moudle.selfId = jd["1"].ToString();
		moudle.skillId = int.Parse(jd["3"].ToString());
		moudle.dataType = GameData.DataType.Type_指挥官;
		GameData.Instance.fightTriggerSkillInfoList.Add(moudle);
		GameData.Instance.fightRoundDataList.Add(data);

		MessageManger.sendMessage("fight_commander_skill_use_notify_response" , jd);
	}
	
	/// <summary>
	/// Only the state flag changes; team and member HP are left as they are.
	/// </summary>
	void onFightOverNotify(LitJson.JsonData data){
		//战斗结束推送
		LitJson.JsonData jd = data["content"];

		FightInfoModule fightInfoModule = GameData.Instance.fightInfoModule;
		fightInfoModule.fightState = FightInfoModule.FightState.Type_结束;

		MessageManger.sendMessage("fight_over_notify_response" , jd);
	}
	
	/// <summary>
	/// Content "1" is the dropped item list and "2" its source id. The result replaces
	/// pkGiftItemInfoModule, so only the latest drop is kept, and nothing is broadcast.
	/// </summary>
	void onFightItemsNotify(LitJson.JsonData data){
		//战场中掉落物品订阅通知
		LitJson.JsonData jd = data["content"];

		LitJson.JsonData itemJD = jd["1"];//掉落的物品
		string targetId = jd["2"].ToString();//物品的来源
		List<ItemInfoModule> itemList = GameData.Instance.moduleFactory.createItemInfoModuleList(itemJD);
		PKGiftItemModule moudle = new PKGiftItemModule();
		moudle.targetId = targetId;
		moudle.items = itemList;

		GameData.Instance.pkGiftItemInfoModule = moudle;
	}
	
	/// <summary>
	/// Army counterpart of the commander skill notify. The factory builds the record, which becomes
	/// the last entry for following attachments, and the raw message is logged to
	/// fightRoundDataList.
	/// </summary>
	void onTriggleSkillNotify(LitJson.JsonData data){
		//触发技能详情通知
		LitJson.JsonData jd = data["content"];

		FightTriggerSkillInfoModule moudle = GameData.Instance.moduleFactory.createFightTriggerSkillInfoModule(jd);
		moudle.dataType = GameData.DataType.Type_军队;
		GameData.Instance.fightTriggerSkillInfoList.Add(moudle);
		GameData.Instance.fightRoundDataList.Add(data);
	}

	/// <summary>
	/// The target in "1" and the buff id in "2" are appended to the last trigger-skill record. With
	/// no record yet, the change is discarded.
	/// </summary>
	void onBuffChangeNotify(LitJson.JsonData data){
		//buff变更推送
		LitJson.JsonData jd = data["content"];

		string targetId = jd["1"].ToString();
		int buffId = int.Parse(jd["2"].ToString());

		BuffChangeInfoModule moudle = new BuffChangeInfoModule();
		moudle.buffId = buffId;
		moudle.targetId = targetId;
		
		List<FightTriggerSkillInfoModule> fightTriggerSkillInfoModuleList = GameData.Instance.fightTriggerSkillInfoList;
		if(fightTriggerSkillInfoModuleList.Count > 0){
			FightTriggerSkillInfoModule fightTriggerSkillInfoModule = fightTriggerSkillInfoModuleList[fightTriggerSkillInfoModuleList.Count-1];
			fightTriggerSkillInfoModule.buffChangeInfos.Add(moudle);
		}

	}
	
	/// <summary>
	/// Unlike buffs, which accumulate, the influence is assigned. A second influence notify before
	/// the next record therefore replaces the first.
	/// </summary>
	void onSkillInfluenceNotify(LitJson.JsonData data){
		//技能影响
		LitJson.JsonData jd = data["content"];
		
		SkillInfluenceModule skillInfluenceModule =  GameData.Instance.moduleFactory.createSkillInfluenceModule(jd);

		List<FightTriggerSkillInfoModule> fightTriggerSkillInfoModuleList = GameData.Instance.fightTriggerSkillInfoList;

		if(fightTriggerSkillInfoModuleList.Count > 0){
			FightTriggerSkillInfoModule fightTriggerSkillInfoModule = fightTriggerSkillInfoModuleList[fightTriggerSkillInfoModuleList.Count-1];
			fightTriggerSkillInfoModule.skillInfluenceModule = skillInfluenceModule;
		}

	}
	
	/// <summary>
	/// Content "1" and "2" describe an added member (owner uid and member data); "3" and "4"
	/// describe a removed one (owner uid and member id). When member data is present, the add
	/// branch runs and the removal keys are ignored.
	/// </summary>
	void onMemberChangeNotify(LitJson.JsonData data){
		//成员变化通知
		LitJson.JsonData jd = data["content"];

		string uid = JsonUtil.getString(jd , "1");
		LitJson.JsonData memberJd = JsonUtil.getJsonData(jd , "2");
		string delUid = JsonUtil.getString(jd , "3");
		string delId = JsonUtil.getString(jd , "4");
		
		// An empty uid becomes 电脑 so it matches a computer team named in onFightInfoNotify.
		if(uid == null || uid == string.Empty)uid = "电脑";
		FightInfoModule fightInfoModule = GameData.Instance.fightInfoModule;
		if(memberJd != null){
			//成员信息
			FightMemberInfoModule module = GameData.Instance.moduleFactory.createFightMemberInfoModule(memberJd);
			FightTeamInfoModule team;
			// The team is chosen by name alone. Any uid that differs from team 1's name, an
			// unknown one included, is added to team 2.
			if(fightInfoModule.teamInfo1.name == uid){
				team= fightInfoModule.teamInfo1;
			}else{
				team= fightInfoModule.teamInfo2;
			}

			team.armys.Add(module);
			MessageManger.sendMessage("fight_member_change_add_notify_response" , uid , module);
		}else if(delId != null){
			if(delUid == null || delUid == string.Empty)delUid = "电脑";
			MessageManger.sendMessage("fight_member_change_remove_notify_response" , delUid , delId);
		}


	}
	
	void onPositionNotify(LitJson.JsonData data){
		//反占通知
		LitJson.JsonData jd = data["content"];
		// Forwards the content and also logs it with NGUIDebug.
		MessageManger.sendMessage("fight_position_notify_response" , jd);
		NGUIDebug.Log("content："+jd);

	}

#endregion
}
}
