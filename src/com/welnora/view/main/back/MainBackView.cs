/*
 * Keeps the main screen's resource bar (diamond, gold and stamina) in step with the shared player
 * info, and reacts to game messages that are broadcast by name. Start first caches child widgets
 * by their transform paths and then registers one handler per message name; dispose removes those
 * same fifteen names for this gameObject and stops the main music. Handlers open prefabs through
 * SceneManger, show alerts, and send a task-finish request whenever the player's dynamic variables
 * meet all of a task's conditions. During PK the currency sprites are hidden, and on request the
 * role data is passed on to the partner platform.
 */
using UnityEngine;
using SingleInstance;
using System.Collections.Generic;
using com.welnora.module.user;
using System.Collections;
using com.welnora.view.task;
using com.welnora.module.task;
using LitJson;
using com.welnora.view.setting;
using com.welnora.view.vip;

namespace com.welnora.view.main.back
{
   

  /// <summary>
  /// Persistent back layer of the main screen, built on Base; its lifetime is bounded by Start,
  /// which wires it up, and dispose, which unhooks it.
  /// </summary>
  public class MainBackView : Base
  {
        /// <summary>
        /// Cached reference taken from GameData.Instance once at init; every label refresh reads
        /// from it rather than from GameData.
        /// </summary>
        PlayerInfo playerInfo;
        UISprite rightSprite;
        UISprite diamondSprite;
        UILabel diamondLabel;
        UISprite goldSprite;
        UILabel goldLabel;
        AudioSource audioSource;
        TweenAlpha powerAlpha;
        UILabel powerLabel;
        UISprite playerBuyPowerSprite;
        UISprite buyPowerSprite;
        UISprite ArmyIconAtlasSaveSprite;        //装甲icon 保存专用 解决收到动态改变资源卸载问题
        UISprite ArmyPkIconAtlasSaveSprite;      //pk装甲icon 保存专用 解决收到动态改变资源卸载问题

        public MainBackView()
        {
        }

        /// <summary>
        /// initData must run before initEvent, because every handler dereferences the widgets that
        /// initData looks up.
        /// </summary>
        void Start()
        {
            initData();
            initEvent();
        }

        private void initData()
        {
            playerInfo = GameData.Instance.playerInfo;
            // These paths must match the prefab hierarchy: if a child is missing, Find returns
            // null and the chained call throws NullReferenceException, which aborts the rest of
            // init.
            rightSprite = transform.Find("rightSprite").Find("Sprite").GetComponent<UISprite>(); 
            diamondSprite = rightSprite.transform.Find("diamondSprite").GetComponent<UISprite>();
            diamondLabel = diamondSprite.transform.Find("diamondLabel").GetComponent<UILabel>();
            goldSprite = rightSprite.transform.Find("goldSprite").GetComponent<UISprite>();
            goldLabel = goldSprite.transform.Find("goldLabel").GetComponent<UILabel>();
            buyPowerSprite = rightSprite.transform.Find("buyPowerSprite").GetComponent<UISprite>();
            powerAlpha = buyPowerSprite.transform.Find("Sprite").GetComponent<TweenAlpha>();
            powerLabel = buyPowerSprite.transform.Find("powerLabel").GetComponent<UILabel>();
            playerBuyPowerSprite = transform.Find("playerBuyPowerSprite").GetComponent<UISprite>();
            ArmyIconAtlasSaveSprite = transform.Find("ArmyIconAtlasSaveSprite").GetComponent<UISprite>();
            ArmyPkIconAtlasSaveSprite = transform.Find("ArmyPkIconAtlasSaveSprite").GetComponent<UISprite>();
            

            // Fills the labels right away so the bar is correct before any money message arrives.
            updateData();
            // Checks at startup for tasks whose conditions were already met before this view
            // existed.
            checkHasTaskFinish();
            SoundManager.instance().playSound(SoundData.MUSIC_MAIN, gameObject, true, true, 128, 0.4f);
            gameObject.AddComponent<MusicListener>();

            // Runs as a coroutine so the atlas assignments happen after the first frame instead of
            // blocking init.
            StartCoroutine(loadArmyAtlas());               //载入Army保险箱 

            //平台数据发送
            if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_YYB) 
            {
                // Balance data is sent only on the YYB platform; every other platform skips it.
                PlatformManager.balance();
            }

            
            //游戏主页签到时间发送
            ServiceManager.Instance().gameDataService.serverTimeRequest();
        }


        /// <summary>
        /// Waits for the end of a frame before each assignment, so the two atlases are loaded in
        /// separate frames. Holding them on the holder sprites keeps them referenced.
        /// </summary>
        IEnumerator loadArmyAtlas()
        {

            yield return new WaitForEndOfFrame();
            ArmyIconAtlasSaveSprite.atlas = AtlasManager.getArmyAtlas();

            yield return new WaitForEndOfFrame();
            ArmyPkIconAtlasSaveSprite.atlas = AtlasManager.getPkArmyAtlas();   
        }


        /// <summary>
        /// Each name is paired with one handler and tied to gameObject; any name added here must
        /// also be removed in dispose.
        /// </summary>
        private void initEvent()
        {
            MessageManger.addMessage("money_update_message", onMoneyUpdate, gameObject);
            MessageManger.addMessage("main_update_fight", onMainUpdateFight, gameObject);
            MessageManger.addMessage("task_finish_response", onTaskFinish, gameObject);
            MessageManger.addMessage("army_bag_open_response", onArmyBagOpenResponse, gameObject);
            MessageManger.addMessage("player_dynamic_change_notify_response", onPlayerDinamicChangeNotifyResponse, gameObject);
            MessageManger.addMessage("mail_army_bag_not_enough", onMailArmyBagNotEnough, gameObject);
            MessageManger.addMessage("fight_init_notify_response", onFightInitNotifyResponse, gameObject);
            MessageManger.addMessage("hid_player_buy_sp", onHidAndShowBuySp, gameObject);
            MessageManger.addMessage("tipLogoMailNotice", onTipLogoMailNotic, gameObject);
            MessageManger.addMessage("buy_player_sp_succeed", onChanagePlayerSpValue, gameObject);
            MessageManger.addMessage("pkEnterEvent", onPKEnterEvent, gameObject);
            MessageManger.addMessage("pkOutEvent", onPKOutEvent, gameObject);
            MessageManger.addMessage("chanage_player_sp", onChangePlayerSpValue, gameObject);
            MessageManger.addMessage("platform_role_data", platformRoleData, gameObject);
            MessageManger.addMessage("radio_world_msg_notify_response", onRadioWorldMsgNotify, gameObject);
        }

     /// <summary>
     /// Mirrors initEvent name for name; a name left out would keep its handler registered after
     /// this view is gone.
     /// </summary>
     public override   void dispose(){
         MessageManger.remove("money_update_message", gameObject);
         MessageManger.remove("main_update_fight", gameObject);
         MessageManger.remove("task_finish_response", gameObject);
         MessageManger.remove("army_bag_open_response", gameObject);
         MessageManger.remove("player_dynamic_change_notify_response", gameObject);
         MessageManger.remove("mail_army_bag_not_enough", gameObject);
         MessageManger.remove("fight_init_notify_response", gameObject);
         MessageManger.remove("hid_player_buy_sp", gameObject);
         MessageManger.remove("tipLogoMailNotice", gameObject);
         MessageManger.remove("buy_player_sp_succeed", gameObject);
         MessageManger.remove("pkEnterEvent", gameObject);
         MessageManger.remove("pkOutEvent", gameObject);
         MessageManger.remove("chanage_player_sp", gameObject);
         MessageManger.remove("platform_role_data",  gameObject);
         MessageManger.remove("radio_world_msg_notify_response", gameObject);
         SoundManager.instance().removeSound(SoundData.MUSIC_MAIN);

     }

        /// <summary>
        /// Runs after a stamina purchase. It refreshes the stamina display, records the type of the
        /// last bought item, alerts success unless the army bag is full and that item was an army,
        /// and always closes the current popup.
        /// </summary>
        private  void onChanagePlayerSpValue(object[] go)
        {
            powerLabel.text = playerInfo.sp.ToString();
            // The tween runs only while stamina is empty: sp 0 enables it and sp 5 disables it.
            powerAlpha.enabled = playerInfo.sp <= 0 ? true : false;
            GameData.Instance.lastBuyItemType = (GameData.DataType)GameData.Instance.controller.getItemDataType(-1);


            //装备满了.无其它提示
            if (GameData.Instance.armyBagModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity || GameData.Instance.lastBuyItemType != GameData.DataType.Type_军队)
                GameTools.alert("购买成功!");

            PopUpManager.closeCurrentPop();

        }

        
        private void onHidAndShowBuySp(object[] go)
        {
            // The sender must pass a bool at index 0; an empty array throws
            // IndexOutOfRangeException and a non-bool throws InvalidCastException.
            bool isShow = (bool)go[0];
            buyPowerSprite.gameObject.SetActive(isShow);
        }

        private void onMainUpdateFight(object[] sender)
        {
            // The loading scene is entered before the current module exits, and moduleName is then
            // cleared so the same module is not exited again.
            SceneManger.Instance.enter("prefabs/fighting/FightLoading",GameLayer.MAPLAYER.GetHashCode());
            SceneManger.Instance.exit(GameData.Instance.moduleName);
            GameData.Instance.moduleName = string.Empty;
        }

        /// <summary>
        /// Shared by init and onMoneyUpdate, and applies the same empty-stamina tween rule as the
        /// purchase handler.
        /// </summary>
        private void updateData()
        {
            diamondLabel.text = playerInfo.diamond.ToString();
            goldLabel.text = playerInfo.gold.ToString();
            powerLabel.text = playerInfo.sp.ToString();
            powerAlpha.enabled = playerInfo.sp <= 0 ? true : false;
        }

        private void onMoneyUpdate(object obj)
        {
            updateData();
        }

        //添加钻石
        public void onAddDiamondBtnClick()
        {
            GameObject go = SceneManger.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode());
            VipView vipView = go.transform.GetComponent<VipView>();
            vipView.loadData(false);

        }

        //购买体力
        public void onAddBuyPowerClick()
        {
            // Today's purchase count comes from the "$buySptms" period counter; when no counter
            // module exists yet, the count is taken as 0.
            PeriodCounterItemInfoModule periodCounterItemInfoModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("$buySptms");
            int num = periodCounterItemInfoModule == null ? 0 : periodCounterItemInfoModule.numOfDay;

            // Buying is allowed while the count is below the length of buyspList: with 3 entries,
            // a count of 2 opens the popup and a count of 3 shows the used-up alert.
            if (num<GameData.Instance.buyspList.Count)
                PopUpManager.addPopUp(playerBuyPowerSprite.gameObject, "购买", 0, -35);
            else
                GameTools.alert("购买次数已用完!");
        }

        private void onTipLogoMailNotic(object[] datas)
        {
            //点击小邮件角标提示
            if (playerInfo.newMailCount > 0)
            {
                GameTools.alertGuide("您有新的邮件", (object[] senders) =>
                {
                    // The callback clears views through exitAllBugMainBack, then opens the main
                    // view and the social view on top of it, in that order.
                    SceneManger.Instance.exitAllBugMainBack();
                    SceneManger.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode());
                    SceneManger.Instance.enter("prefabs/social/SocialViewPrefab", GameLayer.MAPLAYER.GetHashCode());
                });
            }
        }

        private void onPlayerDinamicChangeNotifyResponse(object[] datas)
        {
            checkHasTaskFinish();
        }

        private void onRadioWorldMsgNotify(object[] datas)
        {
            // The ticker plays the queued broadcasts and closes itself once they are done; an open
            // one takes the new broadcast from the same queue.
            SceneManger.Instance.enter("prefabs/worldRadio/WorldRadioViewPrefab", GameLayer.POPLAYER.GetHashCode());
        }

        private void onMailArmyBagNotEnough(object[] datas)
        {
            GameTools.alert("装甲栏位已满，新的装甲将暂存在邮箱");
        }

        private void checkHasTaskFinish()
        { 
            // Only intVarGE conditions are checked. A task with an empty condition set leaves
            // hasCondition false, so it never triggers a request.
            List<TaskModule> allTaskTemplate = GameData.Instance.taskModuleList;
            for (int i = 0; i < allTaskTemplate.Count; i++)
            {
                TaskModule taskModule = allTaskTemplate[i];
                var conditionSet = taskModule.conditionSet.intVarGE;
                bool hasCondition = false;
                bool allReached = true;
                foreach (KeyValuePair<string, int> pair in conditionSet)
                {
                    // ContainsKey is checked first so a variable the player lacks counts as not
                    // reached instead of throwing. One finish request is sent per task, and only
                    // when every condition is satisfied.
                    hasCondition = true;
                    if (!(playerInfo.dynamicVar.intVars.ContainsKey(pair.Key) && playerInfo.dynamicVar.intVars[pair.Key + string.Empty] >= pair.Value))
                    {
                        allReached = false;
                        break;
                    }
                }
                // Example: for the condition kills>=10, a player value of 12 sends the request,
                // while 9 or a missing key does not.
                if (hasCondition && allReached)
                {
                    ServiceManager.Instance().taskService.taskFinishRequest(taskModule.taskId,false);
                }
            }
            
        }

        private void onTaskFinish(object[] datas)
        {
            // Opens one TaskFinishPrefab per finished task id, then passes each award index and
            // its value in that task's entry to that view.
            Dictionary<int, Dictionary<int, int>> finishTaskAwards = playerInfo.taskInfoMoudle.finishTaskAwards;
            foreach (int taskId in finishTaskAwards.Keys)
            {
                GameObject go = SceneManger.Instance.enter("prefabs/task/finish/TaskFinishPrefab", GameLayer.MAPLAYER.GetHashCode());
                TaskFinishView view = go.GetComponent<TaskFinishView>();
                Dictionary<int, int> dataIndex = finishTaskAwards[taskId];
                foreach (int index in dataIndex.Keys)
                {
                    view.loadData(taskId, index, dataIndex[index]);
                }
            }
        }

		private void onArmyBagOpenResponse(object[] datas) {
            GameTools.alert("扩充成功，装甲栏位+5");
		}

		private void onFightInitNotifyResponse(object [] datas) {
			// The flag is set for every fight init; onPKOutEvent is where it is cleared.
			GameData.Instance.gameState.isPKBegin = true;
			// Fight types 2 and 3 keep the current screen; any other type closes the open views
			// and opens the PK view on the pop layer.
			if (GameData.Instance.fightInfoModule.fightType != 3 && GameData.Instance.fightInfoModule.fightType != 2) {
				//在此进入PK场景
				SceneManger.Instance.exitAllBugMainBack();
				GameObject go = SceneManger.Instance.enter("prefabs/pk/PKViewPrefab",GameLayer.POPLAYER.GetHashCode());
			}

		}

		private void onPKEnterEvent(object[] datas) {
			// Hides the currency sprites while PK is active; onPKOutEvent shows them again.
			diamondSprite.gameObject.SetActive(false);
			goldSprite.gameObject.SetActive(false);
		}

		private void onPKOutEvent(object[] datas) {
			GameData.Instance.gameState.isPKBegin = false;
			diamondSprite.gameObject.SetActive(true);
			goldSprite.gameObject.SetActive(true);
		}
		
        private void onChangePlayerSpValue(object[] senders)
        {
            // Copies stamina from GameData into the cached info before relabelling, but unlike
            // updateData it leaves the empty-stamina tween unchanged.
            playerInfo.sp = GameData.Instance.playerInfo.sp;
            powerLabel.text = GameData.Instance.playerInfo.sp.ToString();
        }


        //将角色信息传递给第三方平台
        private void platformRoleData(object[] datas)
        {
            Debug.Log("合作方平台扩展数据================");
            // Nothing is sent when no partner platform is set. The payload is a JSON object whose
            // "id" is always "enterServer", together with the player's current name, rank, server,
            // diamonds, VIP level and creation time.
            if (GameData.Instance.partnerPlatform != PlatformInfo.PLATFORM_NONE)
            {
                JsonData roleData = new JsonData();
                roleData["id"] = "enterServer";
                roleData["name"] = GameData.Instance.playerInfo.playerName;
                roleData["level"] = GameData.Instance.playerInfo.militaryRank;
                roleData["sId"] = GameData.Instance.serverId;
                roleData["sName"] = GameData.Instance.serverName;
                roleData["diamond"] = GameData.Instance.playerInfo.diamond;
                roleData["vip"] = GameData.Instance.playerInfo.vipLevel;
                roleData["createTime"] = GameData.Instance.playerInfo.createTime;
                PlatformManager.setRoleData(roleData);
            }
        }
   
  }
}
