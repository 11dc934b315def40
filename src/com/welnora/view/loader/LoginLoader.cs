/*
 * Loads the game's config tables at login and then switches to the main screen. Start caches the
 * slider and GameData, requests every path in pathes from ResourceManger with loaderComplete as
 * the callback, and then subscribes to army_list_response. Each callback advances the progress
 * bar, parses the file text as JSON and stores the built modules in the GameData field chosen by
 * path. When the callback count reaches the number of paths, it requests the army list if a player
 * id is set. The army list response requests the activity list and replaces the loader prefab with
 * the main back view and the main view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using com.welnora.module.army;

namespace com.welnora.view.loader
{
    public class LoginLoader : MonoBehaviour
    {
        private UISlider slider;
		/// <summary>
		/// Counts finished file callbacks; it drives both the slider and the completion check.
		/// </summary>
		private int index;
		private GameData gameData;
	private bool isFileLoaded;//标记是否已有文件加载完成
		/// <summary>
		/// 存储文件路径的数组
		/// </summary>
		private string[] pathes = new string[]{
			"data/officer/officerGenius",
			"data/officer/officer",
			"data/army/FederalHurt",
			"data/army/GermanyHurt",
			"data/army/RussiaHurt",
			"data/army/USAHurt",
			"data/army/armyUpgrade",
			"data/army/army",
			"data/army/armyAttackTarget",
			"data/army/armyElement",
			"data/army/armyRefine",
			"data/army/armyType",
			"data/army/armySkill",
			"data/army/armySellConfig",
			"data/army/armyBagConfig",
			"data/army/armyRestraint",
			"data/army/armyRefineAttr",
			"data/army/assembleRule",
			"data/army/armyAction",
			"data/army/armySkillClientConfig",
			"data/commander/commander",
			"data/commander/commanderSkills",
			"data/commander/commanderTalent",
			"data/commander/commanderLvExp",
			"data/exchange/bulletExchange",
			"data/exchange/militaryBuy",
			"data/prop/prop",
			"data/battle/school",
			"data/battle/schoolArmy",
			"data/battle/schoolCommander",
			"data/battle/schoolAward",
			"data/battle/schoolPosition",
			"data/battle/militaryRank",
			"data/draw/drawConfig",
			"data/buff/buffConfig",
			"data/pve/pve",
			"data/vip/diamond",
			"data/vip/VipLevel",
			"data/task/taskList",
			"data/power/buySpCost",
			"data/pk/pkAIConfig"
		};
        /// <summary>
        /// initData must come first because the load callbacks use slider and gameData.
        /// </summary>
        void Start()
        {
            this.initData();
            this.initUI();
			this.initEvent();
        }
        /// <summary>
        /// 初始化基础数据
        /// </summary>
        private void initData()
        {
            this.slider = this.transform.Find("progressBarSprite").GetComponent<UISlider>();
			gameData = GameData.Instance;
        }
        /// <summary>
        /// 初始化UI
        /// </summary>
        private void initUI()
        {
			// Reset before issuing requests, since completion needs exactly one callback per path.
			index = 0;
            for (int i = 0; i < pathes.Length; i++)
            {
                ResourceManger.Instance.loadFile(pathes[i],null, this.loaderComplete);
            }
			print ("-------------读取Module数据完成------------");
			// Sent right after the loop has issued the requests, not from loaderComplete, so it
			// does not wait on any callback.
			MessageManger.sendMessage ("loadFileCompleteEvent");
        }
		/// <summary>
		/// Issues the same requests as initUI but yields between them, so each later request starts
		/// after a short wait of at least one frame.
		/// </summary>
		private IEnumerator resourceLoadCoroutine(){

			index = 0;
			for(int i=0;i<pathes.Length;i++){
				ResourceManger.Instance.loadFile(pathes[i],null, this.loaderComplete);
				yield return new WaitForSeconds(0.001f);
			}
			print ("-------------读取Module数据完成------------");
			MessageManger.sendMessage ("loadFileCompleteEvent");
		}
		/// <summary>
		/// 初始化事件
		/// </summary>
		private void initEvent(){
			// Registers the static response handler under this gameObject so OnDestroy can remove
			// it by the same key.
			MessageManger.addMessage ("army_list_response",getArmyListResponse,this.gameObject);
		}

		private void OnDestroy(){
			MessageManger.remove ("army_list_response",this.gameObject);
		}
        /// <summary>
        /// 单个加载完成
        /// </summary>
        /// <param name="param"></param>
        private void loaderComplete(params object[] param)
        {
			// The float cast avoids integer division, which would hold the bar at zero until the
			// last file. For example, the 10th of 41 paths gives about 0.244.
			index++;
			slider.value = (float)index/pathes.Length;
			// param[0] holds the file text and param[1] the requested path.
			string path = (string)param[1];

			JsonData  table =core.utils.JsonUtil.ToObject(param[0].ToString());
            // The branch order matters because many tests match substrings. "officerGenius" must
            // come before "officer", which it contains. "data/army/army", armyRefine and armySkill
            // use exact Equals because other army paths contain those strings.
            if (path.IndexOf("officerGenius") >= 0)
            {

				gameData.officer.genius = gameData.moduleFactory.createOfficerGeniusData(table);

                
            }
            else if (path.IndexOf("FederalHurt") >= 0)
            {
				gameData.hurt.federalHurt = gameData.moduleFactory.createHurtModuleList(table);

            } 
				else if (path.IndexOf("GermanyHurt") >= 0)
				{
					gameData.hurt.rermanHurt = gameData.moduleFactory.createHurtModuleList(table);

				}else if (path.IndexOf("RussiaHurt") >= 0)
				{
				gameData.hurt.russiaHurt = gameData.moduleFactory.createHurtModuleList(table);

				}else if (path.IndexOf("USAHurt") >= 0)
				{
				
				gameData.hurt.usaHurt = gameData.moduleFactory.createHurtModuleList(table);

				}else if (path.IndexOf("officer") >= 0)
				{
					
				gameData.officerModuleList = gameData.moduleFactory.createOfficerModuleList(table);
				
				}
				else if (path.Equals("data/army/army"))
				{
				
				// The army table builds both a list and an id dictionary in one pass, with the
				// dictionary returned through the out parameter.
				Dictionary<int, ArmyModule> armyModuleDic;
				
				gameData.armyModuleList = gameData.moduleFactory.createArmyModuleModuleList(table,out armyModuleDic);
				
				gameData.armyModuleDic = armyModuleDic;
				
				}
				else if (path.IndexOf("armyAttackTarget") >= 0)
				{
					
				gameData.attackTargetModuleList = gameData.moduleFactory.createAttackTargetModuleList(table);
				
				}else if (path.IndexOf("armyElement") >= 0)
				{
				gameData.armyElementModuleList = gameData.moduleFactory.createArmyElementModuleList(table);
				
				}
				else if (path.Equals("data/army/armyUpgrade"))
				{
				
				gameData.armyUpgradeList = gameData.moduleFactory.createArmyUpgradeModuleList(table);
				
				}
				else if (path.Equals("data/army/armyRefine"))
				{
				
				gameData.armyRefineModuleList = gameData.moduleFactory.createArmyRefineModuleList(table);
				
				}
				else if (path.IndexOf("armyType") >= 0)
				{
				
				gameData.armyTypeList = gameData.moduleFactory.createArmyTypeModuleList(table);

				}else if (path.Equals("data/army/armySkill"))
				{
				gameData.armySkillModuleList = gameData.moduleFactory.createArmySkillModuleList(table);
				
				}else if (path.Equals("data/army/armySellConfig"))
				{
				gameData.armySellModuleList = gameData.moduleFactory.createArmySellModuleList(table);
				
				}else if (path.Equals("data/army/armyBagConfig"))
				{
				gameData.armyBagModuleList = gameData.moduleFactory.createArmyBagModuleList(table);
				
				}else if (path.Equals("data/army/armyRestraint"))
				{
				gameData.armyRestraintModuleList = gameData.moduleFactory.createArmyRestraintModuleList(table);
				}else if (path.Equals("data/army/armyRefineAttr"))
				{
				gameData.armyArmyRefineAttrModule = gameData.moduleFactory.createArmyRefineAttrModule(table);
				}else if (path.Equals("data/army/assembleRule"))
				{
				gameData.assembleRuleModuleList = gameData.moduleFactory.createAssembleRuleModulelist(table);
				}else if (path.Equals("data/army/armyAction"))
				{
				gameData.armyActionModuleDict = gameData.moduleFactory.createArmyActionModuleDict(table);
				}else if (path.Equals("data/army/armySkillClientConfig"))
				{
				gameData.armySkillClientConfigList = gameData.moduleFactory.createArmySkillClientConfigList(table);
				}
				
				else if (path.Equals("data/commander/commander"))
				{
				gameData.commanderModuleList = gameData.moduleFactory.createCommanderModuleList(table);
				
				}else if (path.Equals("data/commander/commanderSkills"))
				{
				gameData.commanderSkillModuleList = gameData.moduleFactory.createCommanderSkillModuleList(table);
				
				}else if (path.Equals("data/commander/commanderTalent"))
				{
				gameData.commanderTalentModuleList = gameData.moduleFactory.createCommanderTalentModuleList(table);
				
				}else if (path.Equals("data/commander/commanderLvExp"))
				{
				gameData.commanderLvExpModuleList = gameData.moduleFactory.createCommanderLvExpModuleList(table);
				
				}
				
				else if (path.Equals("data/exchange/bulletExchange"))
				{
				gameData.bulletExchangeModuleList = gameData.moduleFactory.createBulletExchangeModuleList(table);
				
				}
				
				else if (path.Equals("data/prop/prop"))
				{
				gameData.propModuleList = gameData.moduleFactory.createPropModuleList(table);
				}else if(path.Equals("data/draw/drawConfig"))
				{
				gameData.drawModuleList = gameData.moduleFactory.createDrawModuleList(table);

				}else if(path.Equals("data/pve/pve"))
				{
				}else if(path.Equals("data/vip/diamond"))
				{
				gameData.diamondModuleList = gameData.moduleFactory.createDiamondModuleList(table);
				}else if(path.Equals("data/vip/VipLevel"))
							{
							gameData.vipLevelModuleList = gameData.moduleFactory.createVipLevelModule(table);
							
							}else if(path.Equals("data/task/taskList"))
							{
							gameData.taskModuleList = gameData.moduleFactory.createTaskModuleList(table);

				}else if(path.Equals("data/battle/school"))
				{
				gameData.battleSchoolModuleList = gameData.moduleFactory.createBattleSchoolModuleList(table);

				}else if(path.Equals("data/battle/schoolArmy"))
				{
				gameData.battleSchoolArmyModuleList = gameData.moduleFactory.createBattleSchoolArmyModuleList(table);

				}else if(path.Equals("data/battle/schoolCommander"))
				{
				gameData.battleSchoolCommanderModuleList = gameData.moduleFactory.createBattleSchoolCommanderModuleList(table);

				}else if(path.Equals("data/battle/schoolAward"))
				{
				gameData.battleBattleSchoolAwardModuleList = gameData.moduleFactory.createBattleSchoolAwardModuleList(table);

				}else if(path.Equals("data/battle/schoolPosition"))
				{
				gameData.battleBattleSchoolPositionDict = gameData.moduleFactory.createBattleSchoolPositionModuleDict(table);

				}else if(path.Equals("data/battle/militaryRank"))
				{
				gameData.battleMilitaryRankModuleList = gameData.moduleFactory.createBattleMilitaryRankModuleList(table);
				}else if (path.Equals("data/buff/buffConfig"))
				{
					gameData.buffConfigModuleList = gameData.moduleFactory.createBuffConfigModuleList(table);
				}
				else if (path.Equals("data/exchange/militaryBuy"))
				{
				gameData.battleMilitaryBuyModuleList = gameData.moduleFactory.createBattleMilitaryBuyModuleList(table);

				}else if(path.Equals("data/power/buySpCost"))
				{
					gameData.buyspList=gameData.moduleFactory.createPlayerBySpConstModule(table);
				}
				else if(path.Equals("data/pk/pkAIConfig"))
						{
							gameData.pkAIConfigModuleList=gameData.moduleFactory.createPKAIConfigModuleList(table);
						}
				
		// Checked after storing, so the last table is in GameData before the army list request.
		if (index >= pathes.Length)
			{//文件加载完成
				getArmyList();
			
			}
			this.isFileLoaded = true;
		}

		/// <summary>
		/// 获取军队列表
		/// </summary>
		public static void getArmyList(){
			// Without a non-empty player id no request is sent, and loadComplete, reached only
			// through the response, does not run.
			if (GameData.Instance.playerInfo != null && GameData.Instance.playerInfo.id != null && !GameData.Instance.playerInfo.id.Equals("")) {
			ServiceManager.Instance().armyService.armyListRequest();
			}
		}

		/// <summary>
		/// Ignores the response data; it only starts the activity request and the screen switch.
		/// </summary>
		public static void getArmyListResponse(params object[] data){
			ServiceManager.Instance().activityService.activityListRequest();
		loadComplete();
		}
	/// <summary>
	/// Exits the loader prefab, then enters the back view before the main view, both on the map
	/// layer.
	/// </summary>
	private static void loadComplete(){

		SceneManger.Instance.exit ("prefabs/loginLoader/LoginLoaderPrefab");
		SceneManger.Instance.enter ("prefabs/main/back/MainBackViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false,null,true);
		SceneManger.Instance.enter ("prefabs/main/MainViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false,null,true);
	}
}




}
