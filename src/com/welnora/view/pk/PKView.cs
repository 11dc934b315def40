/*
 * Runs one battle screen. On Start it resets the shared battle lists in GameData, builds a grid of
 * cell positions and attaches panel and robot components to named children. It also picks the map
 * and music, and registers message handlers that OnDestroy removes again. Rounds advance through
 * the countdown notify or pkGoNextRoundEvent: both choose the current team, reset per-round state,
 * then start the next round, replay the opening banner or send pkFinishEvent once. Request flags
 * let at most one cooldown request out per round, and runRobot schedules PKRobot for non-player
 * teams.
 */
namespace com.welnora.view.pk {
	using System;
	using System.Collections.Generic;
	using com.welnora.module.battle;
	using com.welnora.module.commander;
	using com.welnora.module.pk;
	using com.welnora.module.pk.finish;
	using com.welnora.view.pk.animation;
	using com.welnora.view.pk.armySkill;
	using com.welnora.view.pk.bottomBar;
	using com.welnora.view.pk.finish;
	using com.welnora.view.pk.setting;
	using com.welnora.view.pk.topBar;
	using DG.Tweening;
	using LitJson;
	using UnityEngine;
	
	public class PKView : MonoBehaviour {
		
		/// <summary>
		/// Grid spacing in local units; initPos multiplies cell indices by these, so cell 3_2 sits
		/// at (300, 200, 0).
		/// </summary>
		private const float ITEM_WIDTH = 100f;
		
		private const float ITEM_HEIGHT = 100f;
		
		public const int MAX_ROUND = 30;
		
		/// <summary>
		/// Only its dimensions are read here: 9 columns by 5 rows give the 45 keys that initPos
		/// puts into posDict.
		/// </summary>
		public int[,] posArray = new int[9, 5];
		
		private Camera mycamera;
		
		private UITexture backgroundTexture;
		
		private UIPanel topBarPanel;
		
		private UIPanel bottomBarPanel;
		
		private UIPanel floorPanel;
		
		private UIPanel areaPanel;
		
		private UIPanel armysPanel;
		
		private UIPanel settingPanel;
		
		private UIPanel armySkillPanel;
		
		public PKTopBarPanel pkTopBarPanel;
		
		public PKBottomBarPanel pkBottomBarPanel;
		
		public PKFloorPanel pkFloorPanel;
		
		public PKAreaPanel pkAreaPanel;
		
		public PKArmysPanel pkArmysPanel;
		
		public PKSettingPanel pkSettingPanel;
		
		public PKArmySkillPanel pkArmySkillPanel;
		
		public PKRobot robot;
		
		/// <summary>
		/// Set when beginRobot is scheduled so showTopBar cannot schedule it twice in one turn;
		/// onCountdownNotifyResponse clears it at each round change.
		/// </summary>
		private bool robotIsRunning;
		
		/// <summary>
		/// Maps "column_row" keys such as "3_2" to cell positions; filled once by initPos.
		/// </summary>
		public Dictionary<String, Vector3> posDict;
		
		private FightInfoModule fightInfoModule;
		
		public PKSchoolFinishInfoModule schoolFinishInfoModule;
		
		public PKMilitaryFinishInfoModule militaryFinishInfoModule;
		
		/// <summary>
		/// Set once a cooldown request is sent, blocking further requests and beginRobot until
		/// onGoNextRoundEvent clears it.
		/// </summary>
		public bool hasCooldownRequest;
		
		/// <summary>
		/// While true, fightCoolDownRequest sends nothing; onGoNextRoundEvent clears it.
		/// </summary>
		public bool hasArrackRequest;
		
		/// <summary>
		/// True from the commander skill notify until its banner is removed three seconds later.
		/// </summary>
		public bool isPlayingCommanderSkill;
		
		/// <summary>
		/// Records that a cooldown request was dropped because armies were still moving; this class
		/// never resets it.
		/// </summary>
		public bool isMovingStopCoolDownRequest;
		
		/// <summary>
		/// Keeps pkFinishEvent and the shake to a single run even when several countdown notifies
		/// report the end state.
		/// </summary>
		private bool hasSendPkFinishEvent;
		
		/// <summary>
		/// Order matters: initData resolves the camera, panels and fightInfoModule that
		/// correctCamera, initUI and initMusic read. runInBackground stays on for the whole battle
		/// and OnDestroy turns it off.
		/// </summary>
		private void Start() {
			this.initData();
			this.correctCamera();
			this.initUI();
			this.initEvent();
			this.initMusic();
			Application.runInBackground = true;
		}
		
		/// <summary>
		/// Screens narrower than about 4:3 get a wider field of view: 1024x768 gives 1.333 and
		/// switches to 65, while 1920x1080 gives 1.78 and keeps the scene's value.
		/// </summary>
		private void correctCamera() {
			float aspect = (float)Screen.width / (float)Screen.height;
			if (aspect < 1.34f) {
				this.mycamera.fieldOfView = 65f;
			}
		}
		
		/// <summary>
		/// cleanDatas runs first so lists from a previous battle are gone before any handler fills
		/// them. Each panel object gets its controller component added and then read back into a
		/// public field for other code.
		/// </summary>
		private void initData() {
			this.cleanDatas();
			// initPos uses Add, which throws on a duplicate key, so the dictionary must be fresh
			// before it runs.
			this.posDict = new Dictionary<String, Vector3>();
			this.initPos();
			GameData.Instance.gameState.pkMilitaryRank = GameData.Instance.playerInfo.militaryRank;
			this.mycamera = base.transform.Find("Camera").GetComponent<Camera>();
			this.backgroundTexture = base.transform.Find("backgroundTexture").GetComponent<UITexture>();
			this.topBarPanel = base.transform.Find("topBarPanel").GetComponent<UIPanel>();
			this.bottomBarPanel = base.transform.Find("bottomBarPanel").GetComponent<UIPanel>();
			this.floorPanel = base.transform.Find("floorPanel").GetComponent<UIPanel>();
			this.areaPanel = base.transform.Find("areaPanel").GetComponent<UIPanel>();
			this.armysPanel = base.transform.Find("armysPanel").GetComponent<UIPanel>();
			this.settingPanel = base.transform.Find("settingPanel").GetComponent<UIPanel>();
			this.armySkillPanel = base.transform.Find("armySkillPanel").GetComponent<UIPanel>();
			this.topBarPanel.gameObject.AddComponent<PKTopBarPanel>();
			this.bottomBarPanel.gameObject.AddComponent<PKBottomBarPanel>();
			this.floorPanel.gameObject.AddComponent<PKFloorPanel>();
			this.areaPanel.gameObject.AddComponent<PKAreaPanel>();
			this.armysPanel.gameObject.AddComponent<PKArmysPanel>();
			this.settingPanel.gameObject.AddComponent<PKSettingPanel>();
			this.armySkillPanel.gameObject.AddComponent<PKArmySkillPanel>();
			this.pkTopBarPanel = this.topBarPanel.GetComponent<PKTopBarPanel>();
			this.pkBottomBarPanel = this.bottomBarPanel.GetComponent<PKBottomBarPanel>();
			this.pkFloorPanel = this.floorPanel.GetComponent<PKFloorPanel>();
			this.pkAreaPanel = this.areaPanel.GetComponent<PKAreaPanel>();
			this.pkArmysPanel = this.armysPanel.GetComponent<PKArmysPanel>();
			this.pkSettingPanel = this.settingPanel.GetComponent<PKSettingPanel>();
			this.pkArmySkillPanel = this.armySkillPanel.GetComponent<PKArmySkillPanel>();
			this.fightInfoModule = GameData.Instance.fightInfoModule;
			this.gameObject.AddComponent<PKRobot>();
			this.robot = this.gameObject.GetComponent<PKRobot>();
			MessageManger.sendMessage("pkEnterEvent", new object[0]);
			ServiceManager.Instance().gameDataService.serverTimeRequest();
		}
		
		private void cleanDatas() {
			GameData.Instance.fightRoundDataList = new List<JsonData>();
			GameData.Instance.fightHpChangeModuleList = new List<FightHpChangeModule>();
			GameData.Instance.fightTriggerSkillInfoList = new List<FightTriggerSkillInfoModule>();
			GameData.Instance.pkGiftItemInfoModule = null;
		}
		
		private void initUI() {
			// Only the first round shows the opening banner here; later rounds start through
			// onCountdownNotifyResponse. The current team is teamInfo1 when its name equals
			// currentPlayerName, otherwise teamInfo2.
			if (this.fightInfoModule.currentRound == 1) {
				FightInfoModule fightInfoModule = this.fightInfoModule;
				FightInfoModule fightInfoModule2 = this.fightInfoModule;
				string name = this.fightInfoModule.teamInfo1.name;
				fightInfoModule.currentTeamInfo = (name == fightInfoModule2.currentPlayerName ? this.fightInfoModule.teamInfo1 : this.fightInfoModule.teamInfo2);
				this.showOpenAnimation();
			}
			this.initMap();
		}
		
		/// <summary>
		/// Every handler is keyed by this game object and 100000; OnDestroy removes the same eight
		/// pairs, so a new message must be added to both lists.
		/// </summary>
		private void initEvent() {
			MessageManger.addMessage("fight_countdown_notify_response", new CallFun(this.onCountdownNotifyResponse), base.gameObject, 100000);
			MessageManger.addMessage("fight_commander_skill_use_notify_response", new CallFun(this.onCommanderSkillUseNotifyResponse), base.gameObject, 100000);
			MessageManger.addMessage("fight_over_notify_response", new CallFun(this.onOverNotifyResponse), base.gameObject, 100000);
			MessageManger.addMessage("battle_school_report_notify_response", new CallFun(this.onSchoolReportNotifyResponse), base.gameObject, 100000);
			MessageManger.addMessage("battle_military_report_notify_response", new CallFun(this.onMilitaryReportNotifyResponse), base.gameObject, 100000);
			MessageManger.addMessage("pkFloorItemClickEvent", new CallFun(this.onPKFloorItemClickEvent), base.gameObject, 100000);
			MessageManger.addMessage("pkGoNextRoundEvent", new CallFun(this.onGoNextRoundEvent), base.gameObject, 100000);
			MessageManger.addMessage("pkShowFinishPanelEvent", new CallFun(this.onShowFinishPanelEvent), base.gameObject, 100000);
		}
		
		/// <summary>
		/// Unregisters the handlers so no message reaches a destroyed view, unloads every battle
		/// sound, then lets the main view resume its music.
		/// </summary>
		private void OnDestroy() {
			Application.runInBackground = false;
			MessageManger.@remove("fight_countdown_notify_response", base.gameObject, 100000);
			MessageManger.@remove("fight_commander_skill_use_notify_response", base.gameObject, 100000);
			MessageManger.@remove("fight_over_notify_response", base.gameObject, 100000);
			MessageManger.@remove("battle_school_report_notify_response", base.gameObject, 100000);
			MessageManger.@remove("battle_military_report_notify_response", base.gameObject, 100000);
			MessageManger.@remove("pkFloorItemClickEvent", base.gameObject, 100000);
			MessageManger.@remove("pkGoNextRoundEvent", base.gameObject, 100000);
			MessageManger.@remove("pkShowFinishPanelEvent", base.gameObject, 100000);
			SoundManager.instance().removeSound(SoundData.MUSIC_PK_1);
			SoundManager.instance().removeSound(SoundData.MUSIC_PK_2);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ARMY_BOOM);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_BOOM);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ARMY_SELECT);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ARMY_SKILL);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_HY);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_JG);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_PLANE_SD);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_ROBOT);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_ATT_TANK);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_BEATTACK);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_BUFF);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_SKILL);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_COMMANDER_XP_FULL);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_DEBUFF);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_FAIL);
			SoundManager.instance().removeSound(SoundData.SOUND_PK_WIN);
			GameData.Instance.gameState.isShowMainBackViewMusic = true;
		}
		
		/// <summary>
		/// Losing focus while the fight is in state Type_进行中 sends a surrender request; in any
		/// other state focus changes are ignored.
		/// </summary>
		private void OnApplicationFocus(bool focusStatus) {
			if (!focusStatus && this.fightInfoModule.fightState == FightInfoModule.FightState.Type_进行中) {
				ServiceManager.Instance().pkService.fightSurrenderRequest();
			}
		}
		
		/// <summary>
		/// The main view music flag is switched off here and restored in OnDestroy. Type 2 fights
		/// pick the track from the current battle school: clgTimes 0 plays MUSIC_PK_1, any other
		/// count MUSIC_PK_2; every other fight type plays MUSIC_PK_1.
		/// </summary>
		private void initMusic() {
			GameData.Instance.gameState.isShowMainBackViewMusic = false;
			if (this.fightInfoModule.fightType == 2) {
				int currentBattleSchoolId = GameData.Instance.gameState.currentBattleSchoolId;
				BattleSchoolModule battleSchoolModule = GameData.Instance.controller.getBattleSchoolModule(currentBattleSchoolId);
				if (battleSchoolModule.clgTimes == 0) {
					SoundManager.instance().playSound(SoundData.MUSIC_PK_1, base.gameObject, true, true, 128, 0.4f);
				    } else {
					SoundManager.instance().playSound(SoundData.MUSIC_PK_2, base.gameObject, true, true, 128, 0.4f);
				}
			    } else {
				SoundManager.instance().playSound(SoundData.MUSIC_PK_1, base.gameObject, true, true, 128, 0.4f);
			}
		}
		
		private void initMap() {
			string path = "textures/pk/background/";
			if (this.fightInfoModule.fightType == 2) {
				// The last digit of the battle id is reduced mod 5 to pick one of five maps: id 23
				// gives 3 and core_map_03, id 27 gives 7 then 2 and core_map_02, id 15 gives 0 and
				// core_map_05. A negative id keeps its sign under %, falls to the final else and
				// uses core_map_01.
				int mapNumber = GameData.Instance.gameState.currentBattleId % 10;
				mapNumber %= 5;
				if (mapNumber == 1) {
					path += "core_map_01";
				} else if (mapNumber == 2) {
					path += "core_map_02";
				} else if (mapNumber == 3) {
					path += "core_map_03";
				} else if (mapNumber == 4) {
					path += "core_map_04";
				} else if (mapNumber == 0) {
					path += "core_map_05";
				} else {
					path += "core_map_01";
				}
			    } else {
				path += "core_map_01";
			}
			// Resources.Load returns null when no texture exists at the path, leaving the
			// background without a texture.
			Texture mainTexture = Resources.Load<Texture2D>(path);
			this.backgroundTexture.mainTexture = mainTexture;
		}
		
		private void initPos() {
			for (int i = 0; i < this.posArray.GetLength(0); i++) {
				for (int j = 0; j < this.posArray.GetLength(1); j++) {
					String key = i + "_" + j;
					Vector3 value = new Vector3(i * ITEM_WIDTH, j * ITEM_HEIGHT, 0f);
					this.posDict.Add(key, value);
				}
			}
		}
		
		/// <summary>
		/// Ends the current turn at most once per round. It returns without sending while a
		/// cooldown or attack request is pending, while armies move (noting this in
		/// isMovingStopCoolDownRequest), or when the acting team is a human other than the local
		/// player. A team without isPlayer passes the last check, so the robot path can end its own
		/// turn.
		/// </summary>
		public void fightCoolDownRequest() {
			if (this.hasCooldownRequest) {
				return;
			}
			if (this.hasArrackRequest) {
				return;
			}
			if (this.pkArmysPanel.isMoveFinish == 1) {
				this.isMovingStopCoolDownRequest = true;
				return;
			}
			MonoBehaviour.print(this.fightInfoModule.currentTeamInfo.name + "=============request cool down ===========" + GameData.Instance.playerInfo.playerName);
			if (this.fightInfoModule.currentTeamInfo.name != GameData.Instance.playerInfo.playerName && this.fightInfoModule.currentTeamInfo.isPlayer) {
				return;
			}
			// Stops the local countdown before sending, then tells listeners the round is over;
			// the flag set last is what blocks repeat calls.
			this.pkTopBarPanel.stopCountDown();
			ServiceManager.Instance().pkService.fightCoolDownRequest(GameData.Instance.fightInfoModule.currentPlayerName);
			MessageManger.sendMessage("pkCurrentRoundOverEvent", new object[]{
				this
			});
			this.hasCooldownRequest = true;
		}
		
		/// <summary>
		/// Called for the server notify and, with null data, from onGoNextRoundEvent. Both paths
		/// reset the current team, the robot flag and the move state before branching on fight
		/// state and round number.
		/// </summary>
		private void onCountdownNotifyResponse(object[] datas) {
			FightInfoModule fightInfoModule = this.fightInfoModule;
			FightInfoModule fightInfoModule2 = this.fightInfoModule;
			string name = this.fightInfoModule.teamInfo1.name;
			fightInfoModule.currentTeamInfo = (name == fightInfoModule2.currentPlayerName ? this.fightInfoModule.teamInfo1 : this.fightInfoModule.teamInfo2);
			GameData.Instance.gameState.isAINotAttack = false;
			this.robotIsRunning = false;
			this.pkArmysPanel.isMoveFinish = 0;
			MonoBehaviour.print("下回合,重置移动状态==================" + this.pkArmysPanel.isMoveFinish);
			// End state: fire pkFinishEvent and the shake only on the first pass.
			if (this.fightInfoModule.fightState == FightInfoModule.FightState.Type_结束) {
				MonoBehaviour.print("Type_结束!!!!!!!!!!!!!!!!!! " + datas);
				if (this.hasSendPkFinishEvent) {
					return;
				}
				this.hasSendPkFinishEvent = true;
				MessageManger.sendMessage("pkFinishEvent", null);
				this.beginShake();
				} else if (this.fightInfoModule.currentRound > 1 && this.fightInfoModule.fightState != FightInfoModule.FightState.Type_结束) {
				MonoBehaviour.print("================下回合=====了了了===============");
				this.pkArmysPanel.currentSelectArmyItem = null;
				this.pkArmysPanel.beAttackItem = null;
				this.pkArmysPanel.autoRangeItem = null;
				this.showTopBar();
				MessageManger.sendMessage("pkWordsStartRoundEvent", new object[]{
					this
				});
				} else {
				// Round 1 and earlier: a null call from onGoNextRoundEvent stops after the resets,
				// while a real notify replays the opening banner, whose removal starts the round.
				if (datas == null) {
					return;
				}
				this.showOpenAnimation();
				this.pkArmysPanel.currentSelectArmyItem = null;
			}
		}
		
		/// <summary>
		/// Fired once attack and skill animations finish; clears both request flags so the next
		/// turn can request a cooldown, then runs the round handling with null data.
		/// </summary>
		private void onGoNextRoundEvent(object[] datas) {
			MonoBehaviour.print("击动画，技能动画播放完可以下一回合了");
			this.hasCooldownRequest = false;
			this.hasArrackRequest = false;
			this.onCountdownNotifyResponse(null);
		}
		
		/// <summary>
		/// Types 2 and 4 show the school report and type 3 the military report; other types show
		/// nothing. The report's notify must have arrived before this event.
		/// </summary>
		private void onShowFinishPanelEvent(object[] datas) {
			if (this.fightInfoModule.fightType == 2) {
				this.showSchoolReport();
				} else if (this.fightInfoModule.fightType == 3) {
				this.showMilitaryReport();
				} else if (this.fightInfoModule.fightType == 4) {
				this.showSchoolReport();
			}
		}
		
		/// <summary>
		/// Refreshes the top bar for the current team, then gives the robot a chance to act.
		/// </summary>
		private void showTopBar() {
			MonoBehaviour.print("----showTopBar  showTopBar  showTopBar--------------------");
			this.pkTopBarPanel.setData();
			if (this.robot != null) {
				this.runRobot();
			}
		}
		
		/// <summary>
		/// Only teams without isPlayer get the robot. Any pending beginRobot invoke is cancelled
		/// before rescheduling, so at most one is queued, and it runs 2.5 seconds later.
		/// </summary>
		public void runRobot() {
			if (this.robotIsRunning) {
				return;
			}
			if (!this.fightInfoModule.currentTeamInfo.isPlayer) {
				this.robotIsRunning = true;
				if (base.IsInvoking("beginRobot")) {
					base.CancelInvoke("beginRobot");
				}
				base.Invoke("beginRobot", 2.5f);
			}
		}
		
		/// <summary>
		/// Checked again at run time because the fight may have ended, or the turn been ended,
		/// during the delay. The robot gets side 1 or 2 by matching the current team's name; a name
		/// matching neither team does nothing.
		/// </summary>
		private void beginRobot() {
			MonoBehaviour.print("&&&&&&&&&&&&&&&&&&&====开始机器人了!!!: " + this.fightInfoModule.fightState);
			if (this.fightInfoModule.fightState == FightInfoModule.FightState.Type_结束) {
				return;
			}
			if (this.hasCooldownRequest) {
				return;
			}
			if (this.fightInfoModule.currentTeamInfo.name == this.fightInfoModule.teamInfo1.name) {
				this.robot.begin(1);
				} else if (this.fightInfoModule.currentTeamInfo.name == this.fightInfoModule.teamInfo2.name) {
				this.robot.begin(2);
			}
		}
		
		/// <summary>
		/// Shows the banner for the team named by currentPlayerName, marked as own when that is the
		/// local player, and removes it after two seconds; destroyOpenAnimation then starts the
		/// round.
		/// </summary>
		private void showOpenAnimation() {
			GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/pk/animation/PKOpenAnimationPrefab", GameLayer.POPLAYER.GetHashCode(), false, null, true);
			PKOpenAnimation component = gameObject.GetComponent<PKOpenAnimation>();
			FightTeamInfoModule fightTeamInfoModule = (this.fightInfoModule.currentPlayerName == this.fightInfoModule.teamInfo1.name) ? this.fightInfoModule.teamInfo1 : this.fightInfoModule.teamInfo2;
			if (this.fightInfoModule.currentPlayerName == GameData.Instance.playerInfo.playerName) {
				component.loadData(fightTeamInfoModule, true);
				} else {
				component.loadData(fightTeamInfoModule, false);
			}
			base.Invoke("destroyOpenAnimation", 2f);
		}
		
		/// <summary>
		/// Exits the banner by the same prefab path used to enter it, then refreshes the top bar
		/// and announces the round start.
		/// </summary>
		private void destroyOpenAnimation() {
			Singleton<SceneManger>.Instance.exit("prefabs/pk/animation/PKOpenAnimationPrefab");
			this.showTopBar();
			MessageManger.sendMessage("pkWordsStartRoundEvent", new object[]{
				this
			});
		}
		
		/// <summary>
		/// Key "1" of the notify carries the name of the team using the skill; it chooses the team
		/// shown and whether the banner is marked as own. Listeners get the start event before the
		/// banner and the raw notify data after it.
		/// </summary>
		private void onCommanderSkillUseNotifyResponse(object[] datas) {
			JsonData jsonData = datas[0] as JsonData;
			string str = jsonData["1"].ToString();
			MessageManger.sendMessage("pkCommanderSkillStartEvent", new object[]{
				this
			});
			this.isPlayingCommanderSkill = true;
			GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/pk/animation/PKCommanderSkillAnimationPrefab", GameLayer.POPLAYER.GetHashCode(), false, null, true);
			PKCommanderSkillAnimation component = gameObject.GetComponent<PKCommanderSkillAnimation>();
			FightTeamInfoModule fightTeamInfoModule = (str == this.fightInfoModule.teamInfo1.name) ? this.fightInfoModule.teamInfo1 : this.fightInfoModule.teamInfo2;
			if (str == GameData.Instance.playerInfo.playerName) {
				component.loadData(fightTeamInfoModule, true);
				} else {
				component.loadData(fightTeamInfoModule, false);
			}
			// The banner stays three seconds, during which isPlayingCommanderSkill stays true.
			base.Invoke("destroyCommanderSkillAnimation", 3f);
			MessageManger.sendMessage("pkWordsUseCommanderSkillEvent", datas);
		}
		
		/// <summary>
		/// Hands the first triggered-skill entry to the army panel and signals pkSkillFinishEvent;
		/// fightTriggerSkillInfoList needs at least one entry by now, or the index throws.
		/// </summary>
		private void destroyCommanderSkillAnimation() {
			this.isPlayingCommanderSkill = false;
			Singleton<SceneManger>.Instance.exit("prefabs/pk/animation/PKCommanderSkillAnimationPrefab");
			MessageManger.sendMessage("pkCommanderSkillEndEvent", new object[]{
				this
			});
			this.pkArmysPanel.currentTriggerSkillInfoModule = GameData.Instance.fightTriggerSkillInfoList[0];
			MessageManger.sendMessage("pkSkillFinishEvent", null);
		}
		
		private void onOverNotifyResponse(object[] datas) {
			JsonData jsonData = datas[0] as JsonData;
			string arg = jsonData["1"].ToString();
		}
		
		private void onPKFloorItemClickEvent(object[] datas) {
			this.fightCoolDownRequest();
		}
		
		/// <summary>
		/// Stores the school report (null if the data is another type) until pkShowFinishPanelEvent
		/// shows it; a later notify replaces it.
		/// </summary>
		private void onSchoolReportNotifyResponse(object[] datas) {
			this.schoolFinishInfoModule = (datas[0] as PKSchoolFinishInfoModule);
		}
		
		private void showSchoolReport() {
			// Skips when the finish view is already open, so repeated finish events open one
			// panel.
			if (Singleton<SceneManger>.Instance.hasScene("prefabs/pk/finish/PKFinishViewPrefab")) {
				return;
			}
			GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/pk/finish/PKFinishViewPrefab", GameLayer.POPLAYER.GetHashCode(), false, null, true);
			PKFinishView component = gameObject.GetComponent<PKFinishView>();
			component.loadSchoolFinishData(this.schoolFinishInfoModule);
		}
		
		/// <summary>
		/// Stores the military report (null if the data is another type) for showMilitaryReport; a
		/// later notify replaces it.
		/// </summary>
		private void onMilitaryReportNotifyResponse(object[] datas) {
			this.militaryFinishInfoModule = (datas[0] as PKMilitaryFinishInfoModule);
		}
		
		private void showMilitaryReport() {
			GameObject gameObject = Singleton<SceneManger>.Instance.enter("prefabs/pk/finish/PKFinishViewPrefab", GameLayer.POPLAYER.GetHashCode(), false, null, true);
			PKFinishView component = gameObject.GetComponent<PKFinishView>();
			component.loadMilitaryFinishData(this.militaryFinishInfoModule);
		}
		
		/// <summary>
		/// Zooms the background, armies and skill panel to 1.5x over 0.1 seconds and shifts all
		/// three by one offset computed from the skill item's position, so they stay aligned.
		/// hideArmySkillPanel undoes this two seconds later.
		/// </summary>
		public void showArmySkillPanel(PKBaseItem skillItem, int skillId) {
			TweenScale.Begin(this.backgroundTexture.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1f));
			TweenScale.Begin(this.armysPanel.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1f));
			TweenScale.Begin(this.pkArmySkillPanel.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1f));
			float offsetX = 0f;
			float offsetY = 0f;
			Vector3 localPosition = skillItem.transform.localPosition;
			// Horizontally the offset is 400 - x clamped to plus or minus 200: x = 500 gives -100,
			// x = 700 gives -200, x = 150 gives +200.
			if (localPosition.x > 600f) {
				offsetX = -200f;
				} else if (localPosition.x < 200f) {
				offsetX = 200f;
				} else {
				offsetX = 400f - localPosition.x;
			}
			// Vertically it is 200 - y clamped to plus or minus 100: y = 250 gives -50, y = 50
			// gives +100.
			if (localPosition.y > 300f) {
				offsetY = -100f;
				} else if (localPosition.y < 100f) {
				offsetY = 100f;
				} else {
				offsetY = 200f - localPosition.y;
			}
			Vector3 fieldOffset = new Vector3(offsetX, offsetY, 0f);
			this.backgroundTexture.transform.localPosition = fieldOffset;
			this.armysPanel.transform.localPosition = fieldOffset;
			this.pkArmySkillPanel.transform.localPosition = fieldOffset;
			this.pkArmySkillPanel.loadData(skillItem, skillId);
			
			this.pkArmySkillPanel.gameObject.SetActive(true);
			base.Invoke("hideArmySkillPanel", 2f);
		}
		
		/// <summary>
		/// Moves the three layers back to zero, scales them back to 1 over 0.1 seconds, hides the
		/// panel and sends pkSkillFinishEvent.
		/// </summary>
		private void hideArmySkillPanel() {
			Vector3 localPosition = new Vector3(0f, 0f, 0f);
			this.backgroundTexture.transform.localPosition = localPosition;
			this.armysPanel.transform.localPosition = localPosition;
			this.pkArmySkillPanel.transform.localPosition = localPosition;
			TweenScale.Begin(this.backgroundTexture.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenScale.Begin(this.armysPanel.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			TweenScale.Begin(this.pkArmySkillPanel.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			this.pkArmySkillPanel.gameObject.SetActive(false);
			MessageManger.sendMessage("pkSkillFinishEvent", null);
		}
		
		/// <summary>
		/// Only fight type 2 renames: teams named "电脑" or "base2" show the commander name of the
		/// current battle school. Every other name, "base1" included, is returned unchanged.
		/// </summary>
		public string getPlayerName(FightTeamInfoModule teamInfoModule) {
			if (this.fightInfoModule.fightType != 2) {
				return teamInfoModule.name;
		    }
			if (teamInfoModule.name == "电脑" || teamInfoModule.name == "base2") {
				return GameData.Instance.controller.getBattleSchoolCommanderModule(GameData.Instance.gameState.currentBattleSchoolId).commanderName;
			}
			if (teamInfoModule.name == "base1") {
				return teamInfoModule.name;
			}
			return teamInfoModule.name;
		}
		
		/// <summary>
		/// Shakes armies, floor and background together; each tweens around its own current
		/// position.
		/// </summary>
		public void beginShake() {
			this.doShake(this.pkArmysPanel.gameObject);
			this.doShake(this.pkFloorPanel.gameObject);
			this.doShake(this.backgroundTexture.gameObject);
		}
		
		/// <summary>
		/// Chains five 0.1 second linear tweens by delays 0 to 0.4: right 20, right 20 again, left
		/// 20, up 20, then back to the position captured at the start, so the shake lasts half a
		/// second. Each call adds five new TweenPosition components to the object.
		/// </summary>
		private void doShake(GameObject obj) {
			Vector3 localPosition = obj.transform.localPosition;
			Vector3 to = new Vector3(localPosition.x + 20f, localPosition.y, localPosition.z);
			TweenPosition tweenPosition1 = obj.gameObject.AddComponent<TweenPosition>();
			tweenPosition1.to = to;
			tweenPosition1.duration = 0.1f;
			tweenPosition1.method = UITweener.Method.Linear;
			Vector3 to2 = new Vector3(localPosition.x + 20f, localPosition.y, localPosition.z);
			TweenPosition tweenPosition2 = obj.gameObject.AddComponent<TweenPosition>();
			tweenPosition2.to = to2;
			tweenPosition2.delay = 0.1f;
			tweenPosition2.duration = 0.1f;
			tweenPosition2.method = UITweener.Method.Linear;
			Vector3 to3 = new Vector3(localPosition.x - 20f, localPosition.y, localPosition.z);
			TweenPosition tweenPosition3 = obj.gameObject.AddComponent<TweenPosition>();
			tweenPosition3.to = to3;
			tweenPosition3.delay = 0.2f;
			tweenPosition3.duration = 0.1f;
			tweenPosition3.method = UITweener.Method.Linear;
			Vector3 to4 = new Vector3(localPosition.x, localPosition.y + 20f, localPosition.z);
			TweenPosition tweenPosition4 = obj.gameObject.AddComponent<TweenPosition>();
			tweenPosition4.to = to4;
			tweenPosition4.delay = 0.3f;
			tweenPosition4.duration = 0.1f;
			tweenPosition4.method = UITweener.Method.Linear;
			TweenPosition tweenPosition5 = obj.gameObject.AddComponent<TweenPosition>();
			tweenPosition5.to = localPosition;
			tweenPosition5.delay = 0.4f;
			tweenPosition5.duration = 0.1f;
			tweenPosition5.method = UITweener.Method.Linear;
		}
	}
}
