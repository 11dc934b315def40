/*
 * Plays one team's turn in a PK battle by clicking the same board items a player would. begin
 * records the team, rebuilds the team's army list and each army's attack reach, may fire the
 * commander skill, and then runs doAttack either at once or after a 9-second Invoke delay.
 * doAttack collects the enemies in range and sorts attacker-target pairs into three dictionaries:
 * kill, restraint and any hit. doConfigData then tries up to three rules from the commander's AI
 * config to pick one pair. When no rule gives a pair, one army is chosen by random or by its x
 * position, and after a 0.5-second Invoke it is moved to a free cell or the turn is passed on
 * through fightCoolDownRequest. Fields filled in begin are read by every later step, and
 * lastArmyItem and commonArmyItem carry state across delayed calls and turns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using com.welnora.module.pk;
using com.welnora.module.pk.ai;
using com.welnora.module.army;
using com.welnora.module;
using com.welnora.module.item;

namespace com.welnora.view.pk
{

    /// <summary>
    /// Must sit under a PKView in the hierarchy, because initData finds that view with
    /// GetComponentInParent. begin is the only public entry point.
    /// </summary>
    public class PKRobot : MonoBehaviour
    {
        /// <summary>
        /// Name given to this GameObject in Start. The same GameObject is passed as the source of
        /// every click the robot makes.
        /// </summary>
        public const string NAME_ROBOT = "{Robot}$";

        /// <summary>
        /// A value of 1 selects teamInfo1 and the left commander; any other value selects
        /// teamInfo2. Enemies are looked up under the other number: 1 becomes 2, and anything else
        /// becomes 1.
        /// </summary>
        private int teamNum;

        private FightInfoModule fightInfoModule;
        private FightTeamInfoModule teamInfo1;
        private FightTeamInfoModule teamInfo2;
        /// <summary>
        /// Points at teamInfo1 or teamInfo2 depending on teamNum. Its XP drives the commander skill
        /// check, and its commanderId selects the AI config.
        /// </summary>
        private FightTeamInfoModule teamInfo;
        private PKView parentPKView;

        private PKAreaPanel areaPanel;
        private PKArmysPanel armysPanel;

        private PKCommanderItem currentTeamCommanderItem;
        /// <summary>
        /// Rebuilt on each begin from the board. It holds only this team's armies, in armysPanel
        /// order.
        /// </summary>
        private List<PKArmyItem> teamArmyItemList;

        /// <summary>
        /// Keyed by memberInfoModule.id. Cells of areaItemType 2 are searched for enemies in
        /// getAttackArmys, and the remaining cells are move candidates in clickAreaItem.
        /// </summary>
        private Dictionary<string,List<PKAreaItemModule>> areaDict;

        /// <summary>
        /// Holds only armies with at least one visible enemy in range, keyed by
        /// memberInfoModule.id.
        /// </summary>
        private Dictionary<string, List<PKBaseItem>> attackArmyDict;

        /// <summary>
        /// Maps each attacker to the targets it can finish this hit, meaning its attack value, less
        /// an army target's guard value, reaches the target's current HP.
        /// </summary>
        private Dictionary<PKArmyItem,List<PKBaseItem>> seckillArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();
        /// <summary>
        /// Maps each attacker to army targets whose group type ArmyModule.isRestraint reports as
        /// restrained by it. Commander targets never enter this dictionary.
        /// </summary>
        private Dictionary<PKArmyItem,List<PKBaseItem>> restraintArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();
        /// <summary>
        /// Maps each attacker to every target in range, so it also holds all pairs found in the
        /// other two dictionaries.
        /// </summary>
        private Dictionary<PKArmyItem,List<PKBaseItem>> hurtArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();

        /// <summary>
        /// Army that last attacked or moved. It is kept across turns so that a rule with shh set to
        /// 1 can skip it.
        /// </summary>
        private PKArmyItem lastArmyItem;
        /// <summary>
        /// Loaded per commanderId in initData. It supplies the skill flag, up to three ordered
        /// rules (data1 to data3) and the fallback move type.
        /// </summary>
        private PKAIConfigModule aiConfigModule;

 
        /// <summary>
        /// Army chosen by the fallback move. It is set before the 0.5-second Invoke so that
        /// clickAreaItem knows which army to move.
        /// </summary>
        private PKArmyItem commonArmyItem;

        private void Start()
        {
            name = NAME_ROBOT;
        }

        /// <summary>
        /// Entry point for a turn. initData has to run first, because the commander check and
        /// doAttack read the fields it fills.
        /// </summary>
        public void begin(int teamNum)
        {
            this.teamNum = teamNum;
            initData();

            // The skill fires only when the config flag is 1 and XP is full. The commander item is
            // clicked with a null source, and the attack is then delayed 9 seconds. Invoke finds
            // doAttack by its name string, so renaming that method breaks this call silently.
            if(aiConfigModule.useCommanderSkill == 1 && checkReleaseCommanderSkill()){
                currentTeamCommanderItem.onItemClick(null);
                print("========使用指挥官技能================teamNum:=="+currentTeamCommanderItem.teamNum);
                Invoke("doAttack",9f);
            }else{
                doAttack();
            }
            
        }

        private void doAttack(){
             // Returns without acting while the view has a cooldown request outstanding.
             if (parentPKView.hasCooldownRequest)
            {
                return;
            }

            // A team with no armies left cannot act, so the turn goes straight to
            // fightCoolDownRequest.
            if (teamArmyItemList.Count == 0)
            {
                parentPKView.fightCoolDownRequest();
                return;
            }

            // The order of these steps matters: checkAttackArmy reads attackArmyDict, and
            // doConfigData reads the three dictionaries that checkAttackArmy builds.
            attackArmyDict = getAllAttackArmys();

            checkAttackArmy();

            doConfigData();
        }

        private void initData()
        {
            // The panels are fetched again each turn from the parent PKView, so all later steps
            // share the same panels.
            parentPKView = GetComponentInParent<PKView>();
            areaPanel = parentPKView.pkAreaPanel;
            armysPanel = parentPKView.pkArmysPanel;

            fightInfoModule = GameData.Instance.fightInfoModule;

            teamInfo1 = fightInfoModule.teamInfo1;
            teamInfo2 = fightInfoModule.teamInfo2;
            teamInfo = teamNum == 1 ? teamInfo1 : teamInfo2;
            // A fresh list each turn, so armies lost since the previous turn drop out.
            teamArmyItemList = new List<PKArmyItem>();

            print("========AI=指挥官id============="+teamInfo.commanderId);
            // AI behaviour is looked up per commander id, so each commander can play by its own
            // rules.
            aiConfigModule = GameData.Instance.controller.getPKAIConfigModule(teamInfo.commanderId);

            // Armies must be collected before initAreaDatas, because that method walks
            // teamArmyItemList.
            initTeamArmyDatas();
            initAreaDatas();

            // Only team numbers 1 and 2 set the commander item. Any other value leaves the
            // previous item in place.
            if (teamNum == 1)
            {
                currentTeamCommanderItem = parentPKView.pkArmysPanel.leftCommanderItem;
            }
            else if (teamNum == 2)
            {
                currentTeamCommanderItem = parentPKView.pkArmysPanel.rightCommanderItem;
            }
        }

        private void initTeamArmyDatas()
        {
            // Keeps board order from armysPanel.armyItemList. checkRandomArmy picks from this list
            // by index.
            List<PKArmyItem> list = armysPanel.armyItemList;
            foreach (var item in list)
            {
                if (item.teamNum == teamNum)
                {
                    teamArmyItemList.Add(item);
                }
            }

       
        }

        /// <summary>
        /// Builds each army's attack reach in three steps: the cells it can move to, then those
        /// that pass checkIsFixAStar, then the cells in range of those.
        /// </summary>
        private void initAreaDatas()
        {
            Dictionary<string, List<PKAreaItemModule>> dict = new Dictionary<string, List<PKAreaItemModule>>();
            PKArmyItem pkArmyItem = null;
            for (int i = 0, n = teamArmyItemList.Count; i < n; i++)
            {
                pkArmyItem = teamArmyItemList[i];
                List<PKAreaItemModule> moveList = areaPanel.getMoveAreaData(pkArmyItem);
                List<PKAreaItemModule> fixList=  areaPanel.checkIsFixAStar(moveList,pkArmyItem);
                List<PKAreaItemModule> attackList = areaPanel.getRangeAreaData(pkArmyItem,fixList);
                // Add throws if two armies share a memberInfoModule.id, so ids must be unique
                // within the team.
                dict.Add(pkArmyItem.memberInfoModule.id,attackList);
            }

            // The new dictionary is built completely before it replaces the old one, which is
            // cleared first.
            if (areaDict != null)
            {
                areaDict.Clear();
                areaDict = null;
            }

            areaDict = dict;
        }

        private void showCommanderSkillEffect()
        {

        }

        private bool checkReleaseCommanderSkill()
        {
            int maxXp = teamInfo.maxXp;
            int currentP = teamInfo.currentXp;
            // The skill is ready when XP equals or exceeds the cap. For example, currentXp 100
            // with maxXp 100 returns true. A cap of 0 means the base has no skill.
            if (maxXp != 0 && currentP >= maxXp)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Leaves out armies that have nothing to hit, so the result's count is the number of
        /// armies able to attack now.
        /// </summary>
        private Dictionary<string, List<PKBaseItem>> getAllAttackArmys()
        {
            Dictionary<string, List<PKBaseItem>> resultDict = new Dictionary<string, List<PKBaseItem>>();
            List<PKBaseItem> armyItemList;
            List<PKAreaItemModule> areaItemList = null;
            foreach (var key in areaDict.Keys)
            {
                areaItemList = areaDict[key];
                armyItemList = getAttackArmys(areaItemList);
                if (armyItemList.Count > 0)
                {
                    resultDict.Add(key, armyItemList);
                }
            }
           print("=========获取机器人军队可攻击敌方军队数组===================== "+resultDict.Count);

            return resultDict;
        }

        /// <summary>
        /// Scans the given cells for enemies. A single cell may yield both an army and a commander,
        /// and results follow cell order.
        /// </summary>
        private List<PKBaseItem> getAttackArmys(List<PKAreaItemModule> list)
        {
            List<PKBaseItem> resultList = new List<PKBaseItem>();
            PKAreaItemModule item;
            PKBaseItem targetItem;
            for (int i = 0, n = list.Count; i < n; i++)
            {
                item = list[i];
                // Only cells of areaItemType 2 are searched for enemies.
                if (item.areaItemType != 2)
                {
                    continue;
                }
                int targetTeamNum = teamNum == 1 ? 2 : 1;
               
                targetItem = armysPanel.getPKArmyItem(targetTeamNum, item.coordinate);
                if (targetItem != null)
                {

                    PKArmyItem enemyArmy = targetItem as PKArmyItem;

                    // Enemies in the Type_Hide skill state are not targeted. The continue also
                    // skips the commander lookup on that cell.
                    if(enemyArmy.skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide) continue;

                    resultList.Add(targetItem);
                }

                targetItem = armysPanel.getPKCommanderItem(targetTeamNum, item.coordinate);
                if (targetItem != null)
                {
                    resultList.Add(targetItem);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Rebuilds the three dictionaries from scratch each turn and classifies every
        /// attacker-target pair in attackArmyDict.
        /// </summary>
        private void checkAttackArmy()
        {
            seckillArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();
            restraintArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();
            hurtArmyDict = new Dictionary<PKArmyItem, List<PKBaseItem>>();
            List<PKBaseItem> targetItemList;
            foreach (var key in attackArmyDict.Keys)
            {
               
                targetItemList = attackArmyDict[key];
                // attackArmyDict is keyed by id, so the attacker item is fetched back from the
                // panel by that id.
                PKArmyItem fightArmy = armysPanel.getPKArmyItemById(key);
                PKBaseItem targetItem = null;
                for (int i = 0; i < targetItemList.Count; i++)
                {
                    targetItem = targetItemList[i];
                    PKArmyItem armyTargetItem = null;
                    PKCommanderItem commanderTargetItem = null;

                    // value1 is the attacker's attack value, less the guard value for an army
                    // target. value2 is the target's current HP. itemType 1 is an army and 2 is a
                    // commander.
                    float value1 = 0;
                    float value2 = 0;
                    if (targetItem.itemType == 1)
                    {
                        armyTargetItem = targetItem as PKArmyItem;
                        value1 = fightArmy.armyModule.attValue  - armyTargetItem.armyModule.guaValue;
                        value2 = armyTargetItem.memberInfoModule.currentHp;
                    }
                    else if (targetItem.itemType == 2)
                    {
                        commanderTargetItem = targetItem as PKCommanderItem;
                        value1 = fightArmy.armyModule.attValue;
                        value2 = commanderTargetItem.teamInfo.currentHp;
                    }

                    // Example: attack 50 against guard 20 gives 30, which kills a 30 HP army but
                    // not a 31 HP one. A commander target has no guard subtracted.
                    if (value1 >= value2)
                    {
                        //可以刺杀的加入刺杀字典
                        if (seckillArmyDict.ContainsKey(fightArmy))
                        {
                            List<PKBaseItem> backList = seckillArmyDict[fightArmy];
                            backList.Add(targetItem);
                        }
                        else
                        {
                            List<PKBaseItem> backList = new List<PKBaseItem>();
                            backList.Add(targetItem);
                            seckillArmyDict.Add(fightArmy,backList);
                        }
                        
                    }

                    // Only army targets are checked for restraint, by comparing the two group
                    // types.
                    if (armyTargetItem != null && ArmyModule.isRestraint(fightArmy.armyModule.armyGroupType, armyTargetItem.armyModule.armyGroupType))
                    {
                        if (restraintArmyDict.ContainsKey(fightArmy))
                        {
                            List<PKBaseItem> backList = restraintArmyDict[fightArmy];
                            backList.Add(targetItem);
                        }
                        else
                        {
                            List<PKBaseItem> backList = new List<PKBaseItem>();
                            backList.Add(targetItem);
                            restraintArmyDict.Add(fightArmy,backList);
                        }
                    }
                    // Every pair lands here, whatever the two tests above decided.
                    if (hurtArmyDict.ContainsKey(fightArmy))
                    {
                        List<PKBaseItem> backList = hurtArmyDict[fightArmy];
                        backList.Add(targetItem);
                    }
                    else
                    {
                        List<PKBaseItem> backList = new List<PKBaseItem>();
                        backList.Add(targetItem);
                        hurtArmyDict.Add(fightArmy,backList);
                    }
                }
            }
        }
        
        /// <summary>
        /// Picks one attacker-target pair across all armies by the target's armyModule.star.
        /// attributeType 1 keeps the highest, 2 the lowest, and any other value keeps the first
        /// soldier met. The best pair is tracked across all keys, not per army, and ties keep the
        /// earlier pair. commanderType 1 returns the first commander target found; otherwise
        /// commanders are skipped. lastRoundTpe 1 leaves out the army recorded in lastArmyItem.
        /// Returns null when nothing qualifies, else a one-entry dictionary.
        /// </summary>
        private Dictionary<PKArmyItem, PKBaseItem> getItemPZ(Dictionary<PKArmyItem, List<PKBaseItem>> armyDict, int attributeType, int commanderType, int lastRoundTpe = 0)
        {
            PKArmyItem fightArmy = null;
            PKArmyItem selectFightArmy = null;
            PKBaseItem selectTargetItem = null;
            foreach (var key in armyDict.Keys)
            {
                fightArmy = key;
                if (lastArmyItem != null && lastRoundTpe == 1 && lastArmyItem.memberInfoModule.id == fightArmy.memberInfoModule.id)
                {
                    continue;
                }

                List<PKBaseItem> targetItemList = armyDict[key];
                PKBaseItem targetItem;
                bool isCommander = false;
                for (int i = 0; i < targetItemList.Count; i++)
                {
                    targetItem = targetItemList[i];
                    if (commanderType == 1 && targetItem.itemType == 2)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                        isCommander = true;
                        break;
                    }
                    if (targetItem.itemType == 2)
                    {
                        continue;
                    }

                    // The first soldier seeds the selection and is then compared with itself,
                    // which changes nothing. Example with attributeType 1: army A reaches targets
                    // of star 2 and 4, and army B one of star 3, so the pair of A with the star-4
                    // target wins.
                    if (selectTargetItem == null)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }
                    
                    //都是士兵
                    PKArmyItem selectArmyItem = selectTargetItem as PKArmyItem;
                    PKArmyItem currentArmyItem = targetItem as PKArmyItem;

                    if (attributeType == 1 && currentArmyItem.armyModule.star > selectArmyItem.armyModule.star)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                    else if (attributeType == 2 && currentArmyItem.armyModule.star < selectArmyItem.armyModule.star)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                }

                // The inner break only ends this army's list, and this check ends the outer loop.
                // A commander found this way therefore overrides any soldier chosen before it.
                if (isCommander)
                {
                    break;
                }
            }

            if (selectFightArmy == null || selectTargetItem == null)
            {
                return null;
            }

            Dictionary<PKArmyItem, PKBaseItem> result = new Dictionary<PKArmyItem, PKBaseItem>();
            result.Add(selectFightArmy,selectTargetItem);

            return result;

        }

        /// <summary>
        /// Same walk as getItemPZ, but it compares current HP: memberInfoModule.currentHp for
        /// armies and teamInfo.currentHp for commanders. Unlike the other selectors, commanders are
        /// skipped only when commanderType is 2. With any value other than 1 or 2, commanders
        /// compete on HP with soldiers.
        /// </summary>
        private Dictionary<PKArmyItem, PKBaseItem> getItemSM(Dictionary<PKArmyItem, List<PKBaseItem>> armyDict, int attributeType, int commanderType, int lastRoundTpe = 0)
        {
            PKArmyItem fightArmy = null;
            PKArmyItem selectFightArmy = null;
            PKBaseItem selectTargetItem = null;
            foreach (var key in armyDict.Keys)
            {
                fightArmy = key;
                print(key.armyModule.name+"=============生命。key============================");
                if (lastArmyItem != null && lastRoundTpe == 1 && lastArmyItem.memberInfoModule.id == fightArmy.memberInfoModule.id)
                {
                    continue;
                }

                List<PKBaseItem> targetItemList = armyDict[key];
                PKBaseItem targetItem;
                bool isCommander = false;
                for (int i = 0; i < targetItemList.Count; i++)
                {
                    targetItem = targetItemList[i];
                    if (commanderType == 1 && targetItem.itemType == 2)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                        isCommander = true;
                        break;
                    }
                    if (commanderType == 2 && targetItem.itemType == 2)
                    {
                        continue;
                    }

                    if (selectTargetItem == null)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }

                    // Example with attributeType 2: targets at 40, 25 and 60 HP leave the 25 HP
                    // target selected.
                    int selectHp = 0;
                    int currentHp = 0;
                    if (selectTargetItem.itemType == 2)
                    {
                        PKCommanderItem commanderItem = selectTargetItem as PKCommanderItem;
                        selectHp = commanderItem.teamInfo.currentHp;
                    }
                    else if (selectTargetItem.itemType == 1)
                    {
                        PKArmyItem armyItem = selectTargetItem as PKArmyItem;
                        selectHp = armyItem.memberInfoModule.currentHp;
                    }

                    if (targetItem.itemType == 2)
                    {
                        PKCommanderItem commanderItem = targetItem as PKCommanderItem;
                        currentHp = commanderItem.teamInfo.currentHp;
                    }
                    else if (targetItem.itemType == 1)
                    {
                        PKArmyItem armyItem = targetItem as PKArmyItem;
                        currentHp = armyItem.memberInfoModule.currentHp;
                    }

                    if (attributeType == 1 && currentHp > selectHp)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                    else if (attributeType == 2 && currentHp < selectHp)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                }

                if (isCommander)
                {
                    break;
                }
            }
            print(selectFightArmy+"=============生命====11========================"+selectTargetItem);
            if (selectFightArmy == null || selectTargetItem == null)
            {
                return null;
            }
            print(selectFightArmy.armyModule.name+"=============生命====22========================"+selectTargetItem.coordinate);
            Dictionary<PKArmyItem, PKBaseItem> result = new Dictionary<PKArmyItem, PKBaseItem>();
            result.Add(selectFightArmy,selectTargetItem);

            return result;

        }

        /// <summary>
        /// Same selection as getItemPZ, but soldier targets are ranked by armyModule.boJiValue
        /// instead of star.
        /// </summary>
        private Dictionary<PKArmyItem, PKBaseItem> getItemBJ(Dictionary<PKArmyItem, List<PKBaseItem>> armyDict, int attributeType, int commanderType, int lastRoundTpe = 0)
        {
            PKArmyItem fightArmy = null;
            PKArmyItem selectFightArmy = null;
            PKBaseItem selectTargetItem = null;
            foreach (var key in armyDict.Keys)
            {
                fightArmy = key;
                if (lastArmyItem != null && lastRoundTpe == 1 && lastArmyItem.memberInfoModule.id == fightArmy.memberInfoModule.id)
                {
                    continue;
                }

                List<PKBaseItem> targetItemList = armyDict[key];
                PKBaseItem targetItem;
                bool isCommander = false;
                for (int i = 0; i < targetItemList.Count; i++)
                {
                    targetItem = targetItemList[i];
                    if (commanderType == 1 && targetItem.itemType == 2)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                        isCommander = true;
                        break;
                    }
                    if (targetItem.itemType == 2)
                    {
                        continue;
                    }

                    if (selectTargetItem == null)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }

                    //都是士兵
                    PKArmyItem selectArmyItem = selectTargetItem as PKArmyItem;
                    PKArmyItem currentArmyItem = targetItem as PKArmyItem;

                    if (attributeType == 1 && currentArmyItem.armyModule.boJiValue > selectArmyItem.armyModule.boJiValue)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                    else if (attributeType == 2 && currentArmyItem.armyModule.boJiValue < selectArmyItem.armyModule.boJiValue)
                    {
                        selectTargetItem = targetItem;
                        selectFightArmy = fightArmy;
                    }
                }

                if (isCommander)
                {
                    break;
                }
            }

            if (selectFightArmy == null || selectTargetItem == null)
            {
                return null;
            }

            Dictionary<PKArmyItem, PKBaseItem> result = new Dictionary<PKArmyItem, PKBaseItem>();
            result.Add(selectFightArmy,selectTargetItem);

            return result;

        }

        /// <summary>
        /// Same selection as getItemPZ, but soldier targets are ranked by their own
        /// armyModule.attValue, not the attacker's.
        /// </summary>
        private Dictionary<PKArmyItem, PKBaseItem> getItemGJ(Dictionary<PKArmyItem, List<PKBaseItem>> armyDict, int attributeType, int commanderType, int lastRoundTpe = 0)
        {
            PKArmyItem fightArmy = null;
            PKArmyItem selectFightArmy = null;
            PKBaseItem selectTargetItem = null;
            foreach (var key in armyDict.Keys)
            {
                fightArmy = key;
                if (lastArmyItem != null && lastRoundTpe == 1 && lastArmyItem.memberInfoModule.id == fightArmy.memberInfoModule.id)
                {
                    continue;
                }

                List<PKBaseItem> targetItemList = armyDict[key];
                PKBaseItem targetItem;
                bool isCommander = false;
                for (int i = 0; i < targetItemList.Count; i++)
                {
                    targetItem = targetItemList[i];
                    if (commanderType == 1 && targetItem.itemType == 2)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                        isCommander = true;
                        break;
                    }
                    if (targetItem.itemType == 2)
                    {
                        continue;
                    }

                    if (selectTargetItem == null)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }

                    //都是士兵
                    PKArmyItem selectArmyItem = selectTargetItem as PKArmyItem;
                    PKArmyItem currentArmyItem = targetItem as PKArmyItem;

                    if (attributeType == 1 && currentArmyItem.armyModule.attValue > selectArmyItem.armyModule.attValue)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }
                    else if (attributeType == 2 && currentArmyItem.armyModule.attValue < selectArmyItem.armyModule.attValue)
                    {
                        selectFightArmy = fightArmy;
                        selectTargetItem = targetItem;
                    }
                }

                if (isCommander)
                {
                    break;
                }
            }

            if (selectFightArmy == null || selectTargetItem == null)
            {
                return null;
            }

            Dictionary<PKArmyItem, PKBaseItem> result = new Dictionary<PKArmyItem, PKBaseItem>();
            result.Add(selectFightArmy,selectTargetItem);

            return result;

        }

        /// <summary>
        /// Rules are tried in the order data1, data2, data3. A later rule runs only if every
        /// earlier one is missing or returned null, for example because its probability roll
        /// failed.
        /// </summary>
        private void doConfigData()
        {
            Dictionary<PKArmyItem, PKBaseItem> faBaoDict = null;
            if(aiConfigModule.data1 != null){
                faBaoDict = goConfig(aiConfigModule.data1);
            }

            if(faBaoDict == null && aiConfigModule.data2 != null){
                faBaoDict = goConfig(aiConfigModule.data2);
            }

            if(faBaoDict == null && aiConfigModule.data3 != null){
                faBaoDict = goConfig(aiConfigModule.data3);
            }

            PKArmyItem attackItem = null;
            PKBaseItem targetItem = null;
            if (faBaoDict != null && faBaoDict.Count > 0)
            {
                // Rule results hold a single entry, so this loop only unpacks that pair.
                foreach (var key in faBaoDict.Keys)
                {
                    attackItem = key;
                    targetItem = faBaoDict [key];
                }
            }

            if (attackItem != null && targetItem != null)
            {

                print(faBaoDict.Count+"======可攻击目标==========="+targetItem.coordinate);
                
                showMoveAndAttack(attackItem,targetItem);

            }
            else
            {
                // Fallback when no rule gave a pair: type 2 advances the team's leading army, type
                // 1 a random one, and any other type takes neither branch.
                GameData.Instance.gameState.isAINotAttack = true;
                if (aiConfigModule.defaultMoveArmyType == 2)
                {
                    checkCloseCommanderArmy();
                }
                else if (aiConfigModule.defaultMoveArmyType == 1)
                {
                    checkRandomArmy();
                }
            }
        }
        
        
		/// <summary>
		/// Runs one AI rule: a probability roll, then the Hashtable of settings, then a selector
		/// over the chosen dictionary. Returns null when the roll fails, when dataType is not 1 to
		/// 3, or when the selector key is not pz, sm, bj or gj.
		/// </summary>
		private Dictionary<PKArmyItem, PKBaseItem> goConfig(PKAIConfigDataModule aiConfigDataModule){
			int randomNum = getRandomNum();
            print(aiConfigDataModule.probability+"----randomNum---随机一个数-----------------"+randomNum);
            // The roll runs from 0 to 99 and is checked against probability times 100. With 0.3
            // the limit is 30, so rolls 0 to 30 pass, 31 of 100 values. A probability of 1 or more
            // always passes, and 0 or less skips the roll entirely.
            if(aiConfigDataModule.probability > 0){
                if(randomNum > aiConfigDataModule.probability * 100){
                    return null;
                } 
            }
            

			Hashtable ht = aiConfigDataModule.configData;

			string key = string.Empty;
            int value = 0;
            int lastRoundType = 0;
			int commanderType = 0;
			// Keys zhg and shh set commanderType and lastRoundType. Any other key names the
			// selector, and its value becomes attributeType. With more than one such key, the last
			// one the Hashtable yields wins, and that order is not defined. int.Parse throws on a
			// value that is not an integer.
			foreach (DictionaryEntry de in ht)
			{
				string keyItem = de.Key.ToString ();
				if(keyItem == "zhg"){
					commanderType = int.Parse(de.Value.ToString ());
				}else if(keyItem == "shh"){
					lastRoundType = int.Parse(de.Value.ToString ());
				}else{
                    key = keyItem;
					value = int.Parse(de.Value.ToString ());
				}
			}

			// dataType 1 uses the kill dictionary, 2 the restraint dictionary, and 3 every pair in
			// range.
			Dictionary<PKArmyItem, List<PKBaseItem>> armyDict = null;
			if(aiConfigDataModule.dataType == 1){
                print("****************秒杀********************************"+hurtArmyDict.Count);
				armyDict = seckillArmyDict;
			}else if(aiConfigDataModule.dataType == 2){
                print("****************克制********************************"+hurtArmyDict.Count);
				armyDict = restraintArmyDict;
			}else if(aiConfigDataModule.dataType == 3){
                print("****************攻击********************************"+hurtArmyDict.Count);
				armyDict = hurtArmyDict;
			}

            if(armyDict == null){
                return null;
            }

            if(key == "pz"){
                return getItemPZ(armyDict,value,commanderType,lastRoundType);
            }else if(key == "sm"){
                return getItemSM(armyDict,value,commanderType,lastRoundType);
            }else if(key == "bj"){
                return getItemBJ(armyDict,value,commanderType,lastRoundType);
            }else if(key == "gj"){
                return getItemGJ(armyDict,value,commanderType,lastRoundType);
            }
            
            return null;
		}

        /// <summary>
        /// Plays the pair the way a player would: it selects the attacker first, then clicks the
        /// target's attack logo, passing the robot's GameObject as the source both times. The
        /// attacker is recorded for the next turn's shh check.
        /// </summary>
        private void showMoveAndAttack(PKArmyItem attackItem, PKBaseItem targetItem)
        {
              
                attackItem.onItemClick(this.gameObject);
                if (targetItem.itemType == 1)
                {

                    print("---显示移动和攻击------"+(targetItem as PKArmyItem).armyModule.name);
                    (targetItem as PKArmyItem).onAttackLogoClick(gameObject);
                }
                else if (targetItem.itemType == 2)
                {
                    (targetItem as PKCommanderItem).onAttackLogoClick(gameObject);
                }


             lastArmyItem = attackItem;
        }

       

        private void checkRandomArmy()
        {
            
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Count minus 1. areaDict has one entry per team army, so its count matches
            // teamArmyItemList, and doAttack has already returned when that list is empty.
            int randomNum = UnityEngine.Random.Range(0,areaDict.Count);
            commonArmyItem = teamArmyItemList[randomNum];
            commonArmyItem.onItemClick(gameObject);
            print("===robot====随机可移动的军队==========="+"randomNum:==="+randomNum);
            
           
            // Waits 0.5 seconds after selecting the army before picking a cell. Invoke looks the
            // method up by name, so clickAreaItem must keep that name.
            Invoke("clickAreaItem", 0.5f);
            
        }

        /// <summary>
        /// 检测离敌方兵种最近的兵
        /// </summary>
        private void checkCloseCommanderArmy()
        {
            // Team 1 keeps the army with the largest x and team 2 the smallest, reading x as the
            // part before '_' in the coordinate. Ties keep the earlier army. Example for team 1:
            // armies at 3_5 and 6_2 give 6_2.
            print("====robot===接近敌方指挥官的军队==============");
            PKArmyItem tempArmyItem = null;
            PKArmyItem selectArmyItem = null;
            for (int i = 0; i < teamArmyItemList.Count; i++)
            {
                selectArmyItem = teamArmyItemList[i];
                if (tempArmyItem == null)
                {
                    tempArmyItem = selectArmyItem;
                }
                string[] tempCoors = tempArmyItem.coordinate.Split('_');
                string[] selectCoors = selectArmyItem.coordinate.Split('_');
                if (teamNum == 1)
                {
                    if (int.Parse(selectCoors[0]) > int.Parse(tempCoors[0]))
                    {
                        tempArmyItem = selectArmyItem;
                    }
                }
                else if (teamNum == 2)
                {
                    if (int.Parse(selectCoors[0]) < int.Parse(tempCoors[0]))
                    {
                        tempArmyItem = selectArmyItem;
                    }
                }

                // Assigned on every pass, so after the loop it holds the winner. The list is never
                // empty here, because doAttack returns on an empty one.
                commonArmyItem = tempArmyItem;
            }

            commonArmyItem.onItemClick(gameObject);
            Invoke("clickAreaItem",0.5f);
        }

        /// <summary>
        /// Reads areaDict as built at the start of the turn. It skips attack cells (type 2) and
        /// cells where an army or either commander now stands, then takes the cell furthest along x
        /// in the team's direction: the largest for team 1, the smallest for team 2. A value of -1
        /// means no cell has been found yet.
        /// </summary>
        private void clickAreaItem()
        {
            List<PKAreaItemModule> areaList = areaDict[commonArmyItem.memberInfoModule.id];
            PKAreaItemModule item = null;
            int tempX = -1;
            int tempY = -1;
            for (int i = 0,n = areaList.Count; i < n; i++)
            {
                item = areaList[i];
                if (item.areaItemType == 2)
                {
                    continue;
                }

                string[] tempCoors = item.coordinate.Split('_');
                int selectX = int.Parse(tempCoors[0]);
                int selectY = int.Parse(tempCoors[1]);
                if(areaHasArmy(selectX,selectY)) continue;
                // The first free cell seeds the choice. Later cells replace it only with a
                // strictly better x, so ties keep the earlier cell and y never decides.
                if (tempX==-1 && tempY == -1)
                {
                    tempX = selectX;
                    tempY = selectY;
                }
                if (teamNum == 1)
                {
                    if (selectX > tempX)
                    {
                        tempX = selectX;
                        tempY = selectY;
                    }
                }
                else if (teamNum == 2)
                {
                    if (selectX < tempX)
                    {
                        tempX = selectX;
                        tempY = selectY;
                    }
                }
            }

            // An army in the Type_NoMove or Type_NoMoveAndAttack state ends the turn here, even
            // though it was already selected and a cell may have been found.
            if(commonArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMove || 
            commonArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMoveAndAttack){
                
                parentPKView.fightCoolDownRequest();
                return;
            }

            if (tempX != -1 && tempY != -1)
            {
                print(commonArmyItem.teamNum + " :机器人("+commonArmyItem.armyModule.name+")选中 areaItem============= " + tempX + "_" + tempY);
                // The cell is fetched from pkAreaItemDict by its x_y key, the same format the area
                // data uses.
                PKAreaItem pkAreaItem = areaPanel.pkAreaItemDict[tempX + "_" + tempY];
                pkAreaItem.onItemClick(gameObject);
                lastArmyItem = commonArmyItem;
            }
            else
            {
                print("========没有可走的路了！！！！=====下回合=====");
                // With no free cell left, the turn is passed on through fightCoolDownRequest.
                parentPKView.fightCoolDownRequest();
            }
        }
        
        #region 检查特殊情况

        /// <summary>
        /// A cell counts as taken when getPKArmyItemByCoordinate finds an army there, or when
        /// either team's commander stands on it.
        /// </summary>
        private bool areaHasArmy(int areaItemX, int areaItemY)
        {
            PKArmyItem armyItem = parentPKView.pkArmysPanel.getPKArmyItemByCoordinate(areaItemX + "_" + areaItemY);
            if (armyItem != null)
            {
                return true;
            }

            PKCommanderItem commanderLeft = parentPKView.pkArmysPanel.getPKCommanderItem(1,areaItemX + "_" + areaItemY);
            PKCommanderItem commanderRight = parentPKView.pkArmysPanel.getPKCommanderItem(2,areaItemX + "_" + areaItemY);

            if (commanderLeft != null)
            {
                return true;
            }
            
            if (commanderRight != null)
            {
                return true;
            }

            return false;
        }

		private int getRandomNum()
		{
			// Random.Range with int bounds excludes the upper bound, so this returns 0 to 99.
			int getRandom = UnityEngine.Random.Range(0,100);
			return getRandom;
		}

        #endregion

    }
}
