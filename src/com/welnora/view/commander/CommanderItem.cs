/*
 * Drives one card in the commander carousel. From a commander's static definition it looks up the
 * player's record for that commander, the level rows for experience and HP, and the current skill
 * row. It then fills the name, level, experience bar, HP, skill and talent widgets. The parent
 * panel calls loadData right after cloning the card, before Start registers the server-response
 * handlers; those handlers ignore responses for other commanders and refresh only the affected
 * parts. A null record means the commander is not unlocked, and several paths treat that as level
 * 1 with nothing spent. The bottom button's state decides what a click does.
 */
using System.Collections.Generic;
using System.Collections;
using com.welnora.module.commander;
using com.welnora.view.commander;
using UnityEngine;

namespace com.welnora.view.commander
{
    public class CommanderItem : Base
    {
        /*****************************变量区域*************************************/

        /// <summary>
        /// 指挥官信息
        /// </summary>
        public CommanderInfoModule commanderInfoModule;

        //当前指挥官模型
        private CommanderModule commanderModule;
        //当前技能模型
        private CommanderSkillModule commanderSkillModule;
        //获取当前等级的指挥官模型
        private CommanderLvExpModule currentCommanderLvExpModule;
        //获取升一级前的当前指挥官模型
        private CommanderLvExpModule upCommanderLvExpModule;

        //logoSprite
        private UISprite logoSprite;
        //技能图片
        private UISprite skillSprite;
        //天赋图片
        private UISprite talentSprite;
        //解锁统一为任命
        private UIButton okBtnSprite;
        //解锁后的红点
        private UISprite redTipSprite;
        //阵容天赋子项目列表
        public List<CommanderTalentArmyItem> commanderTalentArmyItemList;
        //各种名字Label
        private UILabel nameLabel;
        private UILabel enNameLabel;
        private UILabel firstNameLabel;
        //等级label
        private UILabel levelLabel;
        //等级经验点
        private UISprite expBarSprite;
        //血量Label
        private UILabel hpLabel;
        //天赋Grid
        private UIGrid talentGrid;
        //技能名字label
        private UILabel skillNameLabel;
        //技能描述label
        private UILabel skillDescLabel;
        //技能按钮
        private UISprite skillBtnSprite;
        //技能等级label
        private UILabel skillLevelLabel;
        //使天赋label
        private UILabel talentNumLabel;
        //清除按钮
        private UISprite cleanTalentBtn;
        //士兵条目
        private UISprite armyTalentItemSprite;
        //所有指挥官Item的父亲
        public CommanderItemsPanel commanderItemsPanel;


        //当前可以解锁红点
        private UnityEngine.Transform unlockRedTipSprite;
        //当前已使用的天赋
        private int usedTalentPoints;
        //当前技能等级
        private int currentSkillLevel = 1;
        //当前指挥官状态
        private CommanderState state = CommanderState.Type_解锁;
        //当前指挥官的所在的位置
        public int num;
        //指挥官列表
        private List<CommanderInfoModule> commanderInfoList;

        /*****************************变量区域*************************************/
        public CommanderItem()
        {
        }

        void Start()
        {
            // The five removals in OnDestroy use the same names, object and number, so each
            // registration made here is undone when the card is destroyed.
            initEvent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void loadData(CommanderModule module, int num)
        {
            commanderModule = module;
            this.num = num;
            initData();
            initUI();
        }
       
        private void initEvent()
        {
            MessageManger.addMessage("commander_upgrade_skill_response", onCommandUpgradeSkill, gameObject, 100000);
            MessageManger.addMessage("commander_clear_point_response", onCommandCleanPointSkill, gameObject, 100000);
            MessageManger.addMessage("commander_add_point_response", onCommandAddPointSkill, gameObject, 100000);
            MessageManger.addMessage("player_talent_point_change_notify_response", onPlayerTalentPointChangeNotify, gameObject, 100000);
            MessageManger.addMessage("commander_unlock_response", onCommanderUnlockResponse, gameObject, 100000);
        }

        private void OnDestroy()
        {
            MessageManger.remove("commander_upgrade_skill_response", gameObject, 100000);
            MessageManger.remove("commander_clear_point_response", gameObject, 100000);
            MessageManger.remove("commander_add_point_response", gameObject, 100000);
            MessageManger.remove("player_talent_point_change_notify_response", gameObject, 100000);
            MessageManger.remove("commander_unlock_response", gameObject, 100000);
        }

        private void initData()
        {
            commanderInfoList = GameData.Instance.commanderInfoModuleList;
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderModule.id);
            if (commanderInfoModule == null)
            {
                currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);
                upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);
            }
            else
            {
                //当前等级
                currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level);
                // Only its existence matters to getExp.
                upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level - 1);
            }
            //获取当前技能等级
            if (commanderInfoModule != null)
            {
                Hashtable Temp = commanderInfoModule.learnedSkills;
                //获取当前技能等级
                foreach (DictionaryEntry p in Temp)
                {
                    currentSkillLevel = int.Parse(p.Value.ToString());
                }
            }

            //由当前等级获取
            commanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(commanderModule.id, currentSkillLevel);
            //初始化变量
            logoSprite = transform.Find("logoSprite").GetComponent<UISprite>();
            skillSprite = transform.Find("skillSprite").GetComponent<UISprite>();
            talentSprite = transform.Find("talentSprite").GetComponent<UISprite>();
            okBtnSprite = transform.Find("okBtnSprite").GetComponent<UIButton>();
            unlockRedTipSprite = okBtnSprite.transform.Find("redTipSprite");
            // The unlock red dot starts hidden; updateBtnState decides whether to show it.
            unlockRedTipSprite.gameObject.SetActive(false);

            nameLabel = logoSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            enNameLabel = logoSprite.transform.Find("enNameLabel").GetComponent<UILabel>();
            firstNameLabel = logoSprite.transform.Find("firstNameLabel").GetComponent<UILabel>();
            levelLabel = logoSprite.transform.Find("levelLabel").GetComponent<UILabel>();
            expBarSprite = logoSprite.transform.Find("expBarSprite").Find("forgroundSprite").GetComponent<UISprite>();
            hpLabel = logoSprite.transform.Find("hpSprite").Find("hpLabel").GetComponent<UILabel>();
            skillNameLabel = skillSprite.transform.Find("skillNameLabel").GetComponent<UILabel>();
            skillDescLabel = skillSprite.transform.Find("skillDescLabel").GetComponent<UILabel>();
            skillBtnSprite = skillSprite.transform.Find("skillBtnSprite").GetComponent<UISprite>();
            redTipSprite = skillBtnSprite.transform.Find("redTipSprite").GetComponent<UISprite>();
            skillLevelLabel = skillSprite.transform.Find("skillBtnSprite").Find("skillLevelLabel").GetComponent<UILabel>();
            talentNumLabel = talentSprite.transform.Find("talentNumLabel").GetComponent<UILabel>();
            cleanTalentBtn = talentSprite.transform.Find("cleanTalentBtn").GetComponent<UISprite>();
            talentGrid = talentSprite.transform.Find("talentGrid").GetComponent<UIGrid>();
            armyTalentItemSprite = talentSprite.transform.Find("armyItemSprite").GetComponent<UISprite>();

            // Only the card for the commander currently in use registers its skill button under
            // key 10302 in the shared mask position table.
            if (commanderModule.id == GameData.Instance.playerInfo.currentOfficerId)
            {
                GameData.Instance.maskPosDic[10302] = skillBtnSprite.transform;
            }
        }

        private void initUI()
        {
            redTipSprite.gameObject.SetActive(false);
            nameLabel.text = commanderModule.name;
            enNameLabel.text = commanderModule.englishName;
            firstNameLabel.text = commanderModule.firstName;

          


            skillNameLabel.text = commanderSkillModule.name;
            skillDescLabel.text = commanderSkillModule.result;
            // Depends on initData having set the record and level rows that getExp reads.
            expBarSprite.fillAmount = getExp();
            logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, commanderModule.id, "a");
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", commanderModule.id);
            // HP comes from the current level row even for a locked commander, using the level 1
            // fallback.
            hpLabel.text = currentCommanderLvExpModule.getHp(commanderModule.id).ToString();
            if (currentSkillLevel == 7)
            {
                skillLevelLabel.text = "[b]MAX[/b]";
            }
            else
            {
                skillLevelLabel.text = "[b]" + currentSkillLevel.ToString() + "[/b]";
            }
            // Order matters: showRemainTalentValue refreshes the record and usedTalentPoints
            // before showTalentItems hands that record to each talent entry.
            showRemainTalentValue();
            updateBtnState();
            showTalentItems();
            showRedTipSprite();
        }

        private void showRedTipSprite()
        {
            // The dot lights only when a next skill level exists, the commander is unlocked, gold
            // covers the current row's costGold, and the commander level reaches the next row's
            // needLevel. These are the same checks CommanderSkillUpgradePanel makes before
            // sending. For example, gold 500 against cost 300 and level 12 against needLevel 10
            // light it, while level 9 does not.
            CommanderSkillModule skillModule = GameData.Instance.controller.getCommanderSkillModule(commanderSkillModule.commanderId,commanderSkillModule.level +1);
            if (skillModule != null && commanderInfoModule!=null && GameData.Instance.playerInfo.gold >= commanderSkillModule.costGold && commanderInfoModule.level >= skillModule.needLevel)
            {
                redTipSprite.gameObject.SetActive(true);
            }
            else
            {
                redTipSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 根据解锁按钮的状态
        /// </summary>
         public void updateBtnState()
        {
           // There are three states. The commander in use shows the current sprite. Any other
           // commander with a player record shows the appoint sprite. The rest show the unlock
           // sprite, with the red dot lit only when isUnlockConFinished reports the conditions
           // met. The parent panel calls this on every card after commander info and use
           // responses.
           com.welnora.module.user.PlayerInfo playInfo = GameData.Instance.playerInfo;
           if (playInfo.currentOfficerId == commanderModule.id)
           {
               okBtnSprite.normalSprite = "co_btn_back_dangqian";
               unlockRedTipSprite.gameObject.SetActive(false);
               state = CommanderState.Type_当前;
           }
           else
           {
               for (int i = 0; i < commanderInfoList.Count; i++)
               {
                   com.welnora.module.commander.CommanderInfoModule module = commanderInfoList[i];
                   if (module.id == commanderModule.id)
                   {
                       okBtnSprite.normalSprite = "co_btn_back_renming";
                       unlockRedTipSprite.gameObject.SetActive(false);
                       state = CommanderState.Type_任命;
                       // Returns early so the unlock sprite and state below are not applied to an
                       // owned commander.
                       return;
                   }
               }
               //状态为解锁状态
               okBtnSprite.normalSprite = "co_btn_back_jiesuo";
               if (GameData.Instance.controller.isUnlockConFinished(commanderModule))
               {
                   unlockRedTipSprite.gameObject.SetActive(true);
               }
               else
               {
                   unlockRedTipSprite.gameObject.SetActive(false);
               }
               state = CommanderState.Type_解锁;
           }
        }

        /// <summary>
        /// 展示天赋的数量
        /// </summary>
        private void showTalentItems()
        {
            // Starts a new list on each call; cleanTalentItemPoints destroys the old entries
            // before calling this, otherwise earlier clones would stay in the grid.
            commanderTalentArmyItemList = new List<CommanderTalentArmyItem>();
            List<com.welnora.module.commander.CommanderTalentModule> list = GameData.Instance.controller.getCommanderTalentModuleItems(commanderModule.id);
            for (int i = 0; i < list.Count; i++)
            {
                //显示天赋图标
                GameObject temp = NGUITools.AddChild(talentGrid.gameObject, armyTalentItemSprite.gameObject);
                temp.SetActive(true);
                CommanderTalentArmyItem talentItem = temp.transform.GetComponent<CommanderTalentArmyItem>();
                talentItem.commanderItemsPanel = commanderItemsPanel;
                talentItem.loadData(commanderInfoModule, list[i],i + 1);
                commanderTalentArmyItemList.Add(talentItem);
            }
            // Lays out all the new children once they have been added.
            talentGrid.Reposition();
        }

        private void showRemainTalentValue()
        {
            // A commander push (1310) makes the record anew, so the current one is looked up.
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderModule.id);
            if (commanderInfoModule == null)
            {
                levelLabel.text = "Lv.1";
                talentNumLabel.text = "0";
            }
            else
            {
                levelLabel.text = "Lv."+commanderInfoModule.level;
                usedTalentPoints = GameData.Instance.controller.getUsedTalentPoints(commanderInfoModule);
                // Remaining points are level minus spent points, so a level 10 commander with 4
                // spent shows 6.
                talentNumLabel.text = (commanderInfoModule.level - usedTalentPoints).ToString();
            }
        }

        /// <summary>
        /// 获取经验
        /// </summary>
        private float getExp()
        {
            // A locked commander shows an empty bar.
            if(commanderInfoModule == null)
            {
                return 0f;
            }
            float retValue = 0f;
            if (upCommanderLvExpModule == null)
            {
                // The fill is the record's exp over the current row's exp; for example, 30 over
                // 120 gives 0.25.
                retValue = (float)commanderInfoModule.exp / (float)currentCommanderLvExpModule.exp;
            }
            else if (currentCommanderLvExpModule.exp == 0)
            {
                // When a previous-level row exists and the current row's exp is 0, the bar is
                // shown full instead of dividing by zero.
                retValue = 1f;
            }
            else
            {
                retValue = (float)commanderInfoModule.exp / (float)currentCommanderLvExpModule.exp;
            }
            return retValue;
        }
        //接受服务器升级的消息
        private void onCommandUpgradeSkill(object[] data)
        {
            // The commander id comes first in the data; every card receives each response, so the
            // others return here.
            if (commanderModule.id != int.Parse(data[0].ToString()))
            {
                return;
            }
            GameTools.alert("技能升级成功!");
            // The level is advanced locally, not reread from the record, and the skill row for the
            // new level is then looked up.
            currentSkillLevel++;
            skillLevelLabel.text = "[b]" + currentSkillLevel + "[/b]";
            commanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(commanderModule.id,currentSkillLevel);
            // Overwrites the number just written once the cap of 7 is reached.
            if (currentSkillLevel == 7)
            {
                skillLevelLabel.text = "[b]MAX[/b]";

            }
            skillDescLabel.text = commanderSkillModule.result;
            // Rechecks the dot against the new row's cost and the following level's requirement.
            showRedTipSprite();
        }
        //接受服务器清除天赋点消息
        private void onCommandCleanPointSkill(object[] data)
        {
            if (commanderModule.id != int.Parse(data[0].ToString()))
            {
                return;
            }
            GameTools.alert("洗点成功!");
            // Refreshes the level and remaining points, then rebuilds every talent entry so it
            // shows the new allocation from the refreshed record.
            showRemainTalentValue();
            cleanTalentItemPoints();
        }
        //接受服务器天赋加点消息
        private void onCommandAddPointSkill(object[] data)
        {
            if (commanderModule.id != int.Parse(data[0].ToString()))
            {
                return;
            }
            GameTools.alert("天赋加点成功!");
            // Same refresh as after a reset.
            showRemainTalentValue();
            cleanTalentItemPoints();
        }

        private void onCommanderUnlockResponse( object[] data)
        {
            int tempId = int.Parse(data[0].ToString());
            if (tempId != commanderModule.id)
                return;
            // Refetches the record created by the unlock and gives it to the existing talent
            // entries without rebuilding them.
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(tempId);
            //重新初始化天赋
            foreach(CommanderTalentArmyItem item in commanderTalentArmyItemList)
            {
                item.commanderInfoModule = commanderInfoModule;
            }
        }

        //洗掉该指挥官相应的天赋
        private void cleanTalentItemPoints()
        {
            CommanderTalentArmyItem item = null;
            for (int i = 0; i < commanderTalentArmyItemList.Count; i++)
            {
                item = commanderTalentArmyItemList[i];
                if (item != null)
                {
                    // Each clone is destroyed through NGUITools; null entries are skipped.
                    NGUITools.Destroy(item.gameObject);
                }
            }
            // The list is dropped, and showTalentItems builds a fresh one from the current record.
            commanderTalentArmyItemList = null;
            showTalentItems();
        }

        /// <summary>
        /// 任命的点击事件
        /// </summary>
        public void onOkBtnClick()
        {
            // In the current state a click does nothing.
            if (state == CommanderState.Type_解锁)
            {
                // Unlocking is handed to the parent view's unlock panel.
                commanderItemsPanel.parentCommanderView.showCommanderUnlockPanel(commanderModule);
            }
            else if (state == CommanderState.Type_任命)
            {
                //发送指挥官使用请求
                GameData.Instance.gameState.isShowCommanderAnimation = true;
                ServiceManager.Instance().commanderService.commanderUseRequest(commanderModule.id);
                // The in-use id is set locally right after the request, without waiting for a
                // response. The commander view is then swapped for the main view, which also tears
                // down this card.
                GameData.Instance.playerInfo.currentOfficerId = commanderModule.id;
                SceneManger.Instance.exit("prefabs/commander/CommanderViewPrefab");
                SceneManger.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            }
        }


        /// <summary>
        /// 技能按钮的点击事件
        /// </summary>
        public void onSkillBtnClick()
        {
            // Refuses at the level 7 cap or when the commander is locked, in that order.
            if (currentSkillLevel == 7)
            {
                GameTools.alert("指挥官" + commanderModule.name + "的技能等级已满!");
                return;
            }
            if (commanderInfoModule == null)
            {
                GameTools.alert("该指挥官未解锁！");
                return;
            }
            // Opens the shared upgrade panel for the current skill row; only this path goes on to
            // send guideUpdate.
            commanderItemsPanel.showCommanderSkillPanel(commanderSkillModule);

            //检查UI点击的引导
            MessageManger.sendMessage("guideUpdate");
        }

        /// <summary>
        /// 清洗天赋
        /// </summary>
        public void onCleanPointsClick()
        {
            if (commanderInfoModule == null)
            {
                GameTools.alert("该指挥官未解锁！");
                return;
            }
            // usedTalentPoints comes from the last showRemainTalentValue, so a commander with
            // nothing spent never opens the confirmation panel.
            if (usedTalentPoints == 0)
            {
                GameTools.alert("您未使用天赋点，无需洗点！");
                return;
            }
            commanderItemsPanel.showCleanTalentSprite(commanderModule.id);
        }

        public void onPlayerTalentPointChangeNotify(object[] data)
        {
            
        }
    }
}
