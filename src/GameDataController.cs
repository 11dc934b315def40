/*
 * Every method here reads or writes the shared GameData.Instance singleton, because the class
 * holds no fields of its own. Most methods scan one of the singleton's lists and return the first
 * entry that matches, or null. Others collect filtered lists, or build asset and config key
 * strings from ids. A smaller group changes shared state: money balances, the fighting army list,
 * commander skill and talent tables, dynamic player variables, and removals from the army, element
 * and trade lists. Money changes broadcast "money_update_message" so that other code can refresh.
 * The unlock check joins commander config, dynamic variables, battle school progress, friends and
 * player rank.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.welnora.module.army;
using com.welnora.module.pve;
using com.welnora.module.prop;
using com.welnora.module.officer;
using com.welnora.module.mail;
using core.utils;
using com.welnora.module.vip;
using com.welnora.module.task;
using com.welnora.module.commander;
using com.welnora.module.battle;
using com.welnora.module.exchange;
using LitJson;
using com.welnora.module.friend;
using com.welnora.module.buff;
using com.welnora.module.trade;
using com.welnora.module.activity;
using Assets.scripts.guide;
using com.welnora.module.guide;
using com.welnora.module.blackMarket;
using UnityEngine.SceneManagement;
using com.welnora.module.assemble;
using com.welnora.module.pk.ai;
using com.welnora.module.player;
using com.welnora.module.user;
using com.welnora.module.atlas;

/// <summary>
/// The class has no fields, so any two instances behave the same. The constructor does nothing. The
/// singleton's lists must already be filled before any method runs, because each method indexes
/// them directly without a null check.
/// </summary>
public class GameDataController {

	public GameDataController () {
	}

    /// <summary>
    /// Subtracts value from gold or diamond without checking the balance first. A value larger than
    /// the balance leaves it negative, and a negative value adds instead. For example, gold 100 and
    /// useMoney(Type_Gold, 30) leaves 70. Any other MoneyType changes nothing.
    /// </summary>
    public void useMoney(PlayerInfo.MoneyType moneyType,int value) {
        PlayerInfo playerInfo = GameData.Instance.playerInfo;
        if(moneyType==PlayerInfo.MoneyType.Type_Gold) {
            playerInfo.gold -= value;
        }else if(moneyType==PlayerInfo.MoneyType.Type_Diamond) {
            playerInfo.diamond -= value;
        }

        // The message is sent after the balance changes, so listeners that reread playerInfo see
        // the new amount. It carries no payload and is sent even when neither branch ran.
        MessageManger.sendMessage("money_update_message", null);
    }
    /// <summary>
    /// Mirror of useMoney with addition. For example, diamond 50 and addMoney(Type_Diamond, 20)
    /// gives 70. Other money types are ignored, but the update message is still broadcast.
    /// </summary>
    public void addMoney(PlayerInfo.MoneyType moneyType, int value) {
        PlayerInfo playerInfo = GameData.Instance.playerInfo;
        if (moneyType == PlayerInfo.MoneyType.Type_Gold) {
            playerInfo.gold += value;
        } else if (moneyType == PlayerInfo.MoneyType.Type_Diamond) {
            playerInfo.diamond += value;
        }
        MessageManger.sendMessage("money_update_message", null);
    }

    /// <summary>
    /// 查找定期道具
    /// </summary>
    /// <param name="itemFlag"></param>
    /// <returns></returns>
    public PeriodCounterItemInfoModule getPeriodCounterItemInfoModule(string itemFlag) {
        // Linear scan by itemFlag that returns the first entry whose flag is equal under ordinal,
        // case-sensitive string ==. Returns null when nothing matches, including when the list is
        // empty.
        List<PeriodCounterItemInfoModule> modules = GameData.Instance.periodCounterItemInfoList;
        PeriodCounterItemInfoModule module=null;
        for (int i = 0; i < modules.Count; i++) {
            module = modules[i];
            if (module.itemFlag == itemFlag) {
                return module;
            }
        }
        return null;
    }

    /// <summary>
    /// The item dictionary is checked first, so a mapped id returns its stored type. Unmapped ids
    /// return 0, except 114 and 115 below. For example, an unmapped 200 gives 0.
    /// </summary>
    public int getItemDataType(int itemId) {
        Dictionary<int, int> itemDictionary = GameData.Instance.itemDictionary;
        if (itemDictionary.ContainsKey(itemId)) {
            return itemDictionary[itemId];
        }
        // Ids 114 and 115 return themselves only when the dictionary has no entry for them. A
        // dictionary entry for either one still wins, because that check runs first.
        if (itemId == 114) {
            return 114;
        }
        if (itemId == 115) {
            return 115;
        }
        return 0;
    }

    /// <summary>
    /// 获取战斗部队模型
    /// </summary>
    /// <param name="armyId"></param>
    /// <returns></returns>
    public ArmyModule getArmyModuleItem(int armyId) {
        // ContainsKey guards the indexer, which would throw KeyNotFoundException for an absent id.
        // A missing armyId gives null instead.
        ArmyModule armyModule=null;
        if (GameData.Instance.armyModuleDic.ContainsKey(armyId)) {
            armyModule = GameData.Instance.armyModuleDic[armyId];
        }
        return armyModule;
    }
    /// <summary>
    /// 更新战斗编制列表
    /// </summary>
    /// <param name="module"></param>
    public void updateMyFightingArmyList(FightingArmyModule module) {
        // Upserts a formation slot keyed by num. At most one existing slot is touched, because the
        // loop breaks on the first match.
        List<FightingArmyModule> myFightingArmyList = GameData.Instance.myFightingArmyList;
        FightingArmyModule fightingArmyModule;
        bool isFind=false;
        for (int i = 0; i < myFightingArmyList.Count; i++) {
            fightingArmyModule = myFightingArmyList[i];
            // On a num match only armyInfoId and armyModule are copied into the stored slot. The
            // passed module object itself is not kept, and its other fields are ignored.
            if (fightingArmyModule.num == module.num) {
                fightingArmyModule.armyInfoId = module.armyInfoId;
                fightingArmyModule.armyModule = module.armyModule;
                isFind = true;
                break;
            }
        }
        if (!isFind) {
            // When no slot has this num, the caller's own object is appended. Later changes to
            // that object therefore show up in the list.
            myFightingArmyList.Add(module);
        }
    }
    /// <summary>
    /// 获取攻击部队,即攻击目标
    /// 配置类型，荷枪实弹
    /// </summary>
    /// <param name="armyType"></param>
    /// <returns></returns>
    public AttackTargetModule getArmyAttackTarget(int armyType) {
        // Finds the attack target entry for an army type. Returns null when no entry has that
        // armyType.
        List<AttackTargetModule> myAttackTargetModuleList = GameData.Instance.attackTargetModuleList;
        AttackTargetModule attackTargetModule = null;
        // The loop never breaks, so when several entries share armyType the last one in list order
        // is returned, not the first.
        foreach (AttackTargetModule module in myAttackTargetModuleList) {
            if (module.armyType == armyType) {
                attackTargetModule = module;
            }
        }
        return attackTargetModule;
    }

    /// <summary>
    /// 获取兵种头像目前用到的部分用此方法
    /// </summary>
    /// <param name="module"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public UISprite getToArmyImgName(ArmyModule module,GameObject parent) {
        UISprite uiSprite = parent.GetComponent<UISprite>();
        return null;
    }
    /// <summary>
    /// 获取兵种类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string getArmyType(int type) {
        // Maps type codes 101 through 110 to display labels. Any other code falls through the
        // switch and returns the empty string set here.
        string typeStr = string.Empty;
        switch (type) {
            case 101://轻装甲
                typeStr ="轻型装甲";
                break;
            case 102://主战装甲
                typeStr ="主战装甲";
                break;
            case 103://重装甲
                typeStr ="重型装甲";
                break;
            case 104://火箭炮
                typeStr ="火箭炮";
                break;
            case 105://自行火炮
                typeStr ="自行火炮";
                break;
            case 106://导弹车
                typeStr ="导弹车";
                break;
            case 107://直升机
                typeStr ="直升机";
                break;
            case 108://热能装甲
                typeStr ="热能装甲";
                break;
            case 109://电磁装甲
                typeStr ="电磁装甲";
                break;
            case 110://激光装甲
                typeStr ="激光装甲";
                break;
         }
            return typeStr;
    }
    /// <summary>
    /// 战斗信息SkillId_Level 转为正常Key
    /// </summary>
    /// <param name="skillId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public string getSkillName(int skillId,int level) {
        // Builds a lookup key from the skill id and level. For example, skillId 5 and level 3 give
        // "118_5_3".
        return "118_" + skillId+"_"+level;
    }
    
    /// <summary>
    /// 获取出售种类模型
    /// </summary>
    /// <param name="star"></param>
    /// <param name="isGoldPrice"></param>
    /// <returns></returns>
    public ArmySellModule getArmySellModule(int star,int isGoldPrice) {
        // Both star and isGoldPrice must equal the arguments. isGoldPrice is compared as an int,
        // so callers must use the same int encoding as the config rows. The first match is
        // returned, or null.
        List<ArmySellModule> armySellModuleList = GameData.Instance.armySellModuleList;
        ArmySellModule armySellModule;
        for(int i = 0; i < armySellModuleList.Count; i++) {
            armySellModule = armySellModuleList[i];
            if(armySellModule.star == star && armySellModule.isGoldPrice == isGoldPrice) {
                return armySellModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取解放背包模型
    /// </summary>
    /// <param name="times"></param>
    /// <returns></returns>
    public ArmyBagModule getArmyBagModule(int times) {
        // Returns the first bag config row whose times equals the argument, or null when no row
        // has that value.
        List<ArmyBagModule> armyBagModuleList = GameData.Instance.armyBagModuleList;
        ArmyBagModule armyBagModule;
        for(int i = 0; i < armyBagModuleList.Count; i++) {
            armyBagModule = armyBagModuleList[i];
            if(armyBagModule.times == times) {
                return armyBagModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取兵种相克模型
    /// </summary>
    /// <param name="armyType"></param>
    /// <returns></returns>
    public ArmyRestraintModule getArmyRestraint(int armyType) {
        // Returns the first restraint row for armyType, or null. Only the first row is seen if the
        // config repeats an armyType.
        List<ArmyRestraintModule> armyRestraintModuleList = GameData.Instance.armyRestraintModuleList;
        ArmyRestraintModule armyRestraintModule;
        for(int i = 0; i < armyRestraintModuleList.Count; i++) {
            armyRestraintModule = armyRestraintModuleList[i];
            if(armyRestraintModule.armyType == armyType) {
                return armyRestraintModule;
            }
        }
        return null;
    }



    /// <summary>
    /// 获取军官天赋数据
    /// </summary>
    /// <param name="officerId">军官id</param>
    /// <param name="armyType">兵种类型</param>
    /// <param name="dataType">军官异能属性类型</param>
    /// <returns></returns>
    public GeniusItem getOfficerGenuisData(int officerId,int armyType,int dataType) {
        // Searches genius groups for one that matches both armyType and dataType, then looks
        // inside that group for the officer.
        List <OfficerGeniusData> listGeniusData =GameData.Instance.officer.genius;
        for(int i = 0; i < listGeniusData.Count; i++) {
            OfficerGeniusData geniusData = listGeniusData[i];
            // When several groups match the armyType and dataType pair, each is searched in list
            // order until one contains officerId. Returns null when no group holds that officer.
            if(geniusData.amryType == armyType && geniusData.dataType==dataType) {
                int num = geniusData.geniusType.Count;
                for(int j = 0; j < num; j++) {
                    GeniusItem geniusItem = geniusData.geniusType[j];
                    if(geniusItem.officerId == officerId) {
                        return geniusItem;
                    }
                }
            }

        }
        return null;
    }
    /// <summary>
    /// 获取兵种伤害配置
    /// </summary>
    /// <param name="armId">我方兵种id</param>
    /// <param name="armType">我方兵种类型</param>
    /// <param name="targetAramyId">目标兵种id</param>
    /// <param name="targetArmyType">目标兵种</param>
    /// <returns></returns>
    public ArmyHurtData getArmyHurtData(int armId, int armType, int targetAramyId, int targetArmyType) {
        List<ArmyHurtData> listArmyHurtData =null;
        // armId picks which table is scanned. 101, 102, 103 and 104 select usaHurt, russiaHurt,
        // rermanHurt and federalHurt in that order.
        if(armId==101) {
            listArmyHurtData = GameData.Instance.hurt.usaHurt;
        }else if(armId==102) {
            listArmyHurtData = GameData.Instance.hurt.russiaHurt;
        } else if (armId == 103) {
            listArmyHurtData = GameData.Instance.hurt.rermanHurt;
        } else if (armId == 104) {
            listArmyHurtData = GameData.Instance.hurt.federalHurt;
        }
        for(int i = 0; i < listArmyHurtData.Count; i++) {
            ArmyHurtData info = listArmyHurtData[i];
            // Inside the chosen table, all four ids must match, armId included. A row with the
            // right target but a different armType is skipped.
            if(info.armId == armId&&info.armType== armType&&info.targetAramyId==targetAramyId&&info.targetArmyType==targetArmyType) {
                return info;
            }

        }
        return null;
    }

    /// <summary>
    /// 通过armyInfoId,从 ArmyInfoModule 中获取 armyId,再从 ArmyModule 获取 ArmyModule.
    /// 该方法效率低下，慎用!
    /// </summary>
    /// <param name="armyInfoId"></param>
    /// <returns></returns>
    [Obsolete("效率太低慎用！请使用getArmyModuleItem方法")]
    public ArmyModule getArmyModuleByArmyInfoId(string armyInfoId) {
        // Two-step lookup. First a linear scan finds the owned unit by its string id, then
        // getArmyModuleItem reads the dictionary with that unit's armyId. Returns null when the id
        // is absent, or when the armyId has no ArmyModule.
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule armyInfoModule = null;
        for (int i = 0; i < armyInfoModuleList.Count; i++) {
            armyInfoModule = armyInfoModuleList[i];
            if (armyInfoModule.id == armyInfoId) {
                return getArmyModuleItem(armyInfoModule.armyId);
            }
        }
        return null;
    }
    /// <summary>
    /// 根据等级与星阶获取 兵种升级配置
    /// </summary>
    /// <param name="level">等级</param>
    /// <param name="star">星阶</param>
    /// <returns></returns>
    public ArmyUpgradeModule getArmyUpgradeModule(int level, int star)
    {
        // Returns the first upgrade row whose level and star both equal the arguments. For
        // example, level 10 star 2 needs a row with exactly those two values, otherwise null.
        List<ArmyUpgradeModule> armyUpgradeList = GameData.Instance.armyUpgradeList;
        for (int i = 0; i < armyUpgradeList.Count; i++) {
            if(armyUpgradeList[i].level == level && armyUpgradeList[i].star == star) {
                return armyUpgradeList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取零件模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ArmyElementModule getArmyElementModule(int id) {
        // Returns the element config whose own id matches, or null.
        List<ArmyElementModule> armyElementModuleList = GameData.Instance.armyElementModuleList;
        ArmyElementModule armyElementModule = null;
        for (int i = 0; i < armyElementModuleList.Count; i++) {
            armyElementModule = armyElementModuleList[i];
            if (armyElementModule.id == id) {
                return armyElementModule;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取部队上的零件模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ArmyElementInfoModule getArmyElementInfoModule(int id) {
        // Matches on elementId rather than an own id, so this returns the first mounted element
        // instance built from element config id.
        List<ArmyElementInfoModule> armyElementInfoModuleList = GameData.Instance.armyElementInfoModuleList;
        ArmyElementInfoModule armyElementInfoModule = null;
        for(int i = 0; i < armyElementInfoModuleList.Count; i++) {
            armyElementInfoModule = armyElementInfoModuleList[i];
            if(armyElementInfoModule.elementId == id) {
                return armyElementInfoModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 移除零件
    /// </summary>
    /// <param name="id"></param>
    public void removeArmyElementInfoModule(int id) {
        // Removes entries whose elementId equals id by calling List.Remove on the found object.
        // This drops the first equal item from the list.
        List<ArmyElementInfoModule> armyElementInfoModuleList = GameData.Instance.armyElementInfoModuleList;
        ArmyElementInfoModule armyElementInfoModule = null;
        for(int i = 0; i < armyElementInfoModuleList.Count; i++) {
            armyElementInfoModule = armyElementInfoModuleList[i];
            if(armyElementInfoModule.elementId == id) {
                armyElementInfoModuleList.Remove(armyElementInfoModule);
            }
        }
    }

    /// <summary>
    /// 获取已拥有的这种类型数量
    /// </summary>
    /// <param name="armyId"></param>
    /// <returns></returns>
    public int getArmyInfoModuleCountByArmyId(int armyId) {
        // Counts owned units of one armyId. For example, three units with armyId 5 give 3, and an
        // armyId with none owned gives 0.
        int countNum = 0;
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule armyInfoModule = null;
        for(int i = 0; i < armyInfoModuleList.Count; i++) {
            armyInfoModule = armyInfoModuleList[i];
            if(armyInfoModule.armyId==armyId) {
                countNum++;
            }
        }
        return countNum;
    }

    /// <summary>
    /// 根据等级与兵种id获取兵种
    /// </summary>
    /// <param name="level">等级</param>
    /// <param name="armyId">兵种id</param>
    /// <returns></returns>
    public ArmyInfoModule getArmyInfoModuleByLevel(int level,int armyId) {
        // Returns the first owned unit whose level and armyId both match. Returns null when no
        // unit of that army is at that level.
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        for (int i = 0; i < armyInfoModuleList.Count; i++) {
            if (armyInfoModuleList[i].level == level&&armyInfoModuleList[i].armyId==armyId) {
                return armyInfoModuleList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取兵种模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ArmyInfoModule getArmyInfoModule(string id) {
        // Owned units are keyed by a string id compared with ordinal ==. Returns null when not
        // found.
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule armyInfoModule = null;
        for (int i = 0; i < armyInfoModuleList.Count; i++) {
            armyInfoModule = armyInfoModuleList[i];
            if (armyInfoModule.id == id) {
                return armyInfoModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 清除兵种
    /// </summary>
    /// <param name="id"></param>
    public void removeArmyInfoModule(string id) {
        // Only the first unit with this id is removed. RemoveAt uses the index already found, so
        // no second search is needed, and the break stops the loop from running over the shifted
        // indexes.
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule armyInfoModule = null;
        for (int i = 0; i < armyInfoModuleList.Count; i++) {
            armyInfoModule = armyInfoModuleList[i];
            if (armyInfoModule.id == id) {
                armyInfoModuleList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 获取指定位置的主力军
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public ArmyInfoModule getMainArmyInfoModule(int pos) {
        // Returns the first owned unit whose position equals pos, or null when no unit sits there.
        List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule armyInfoModule = null;
        for (int i = 0; i < armyInfoModuleList.Count; i++) {
            armyInfoModule = armyInfoModuleList[i];
            if (armyInfoModule.position == pos) {
                return armyInfoModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取兵种改造模型
    /// </summary>
    /// <param name="armyId"></param>
    /// <param name="refineTimes"></param>
    /// <returns></returns>
    public ArmyRefineModule getArmyRefineModule(int armyId, int refineTimes) {
        // Returns the refine row for this armyId at exactly this refineTimes count, or null.
        List<ArmyRefineModule> armyRefineModuleList = GameData.Instance.armyRefineModuleList;
        ArmyRefineModule armyRefineModule = null;
        for (int i = 0; i < armyRefineModuleList.Count; i++) {
            armyRefineModule = armyRefineModuleList[i];
            if (armyRefineModule.armyId == armyId&&armyRefineModule.refineTimes==refineTimes) {
                return armyRefineModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取兵种战斗技能
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public ArmySkillModule getArmySkillModule(int skillId,int armyId,int starLevel) {
        // A skill matches when its skillId equals skillId, its star equals starLevel, and armyId
        // appears anywhere in its armyIds array. The first skill in list order that meets all
        // three is returned.
        List<ArmySkillModule> armySkillModuleList = GameData.Instance.armySkillModuleList;
        for (int i = 0; i < armySkillModuleList.Count; i++) {
            int armyIdLength = armySkillModuleList[i].armyIds.Length;
            for (int j = 0; j < armyIdLength; j++) {
                // The skillId and star tests don't depend on j. They are evaluated together with
                // each armyIds element, so a match is reported as soon as the right element is
                // reached.
                if (armySkillModuleList[i].skillId == skillId&& armySkillModuleList[i].armyIds[j]==armyId && armySkillModuleList[i].star==starLevel) {
                    return armySkillModuleList[i];
                }
            }
            
        }
        return null;
    }
    /// <summary>
    /// 获取兵种战斗技能动态描述
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public ArmySkillClientConfigModule getArmySkillClientConfigModule(int skillId) {
        // Returns the client-side description config for skillId, or null.
        List<ArmySkillClientConfigModule> armySkillClientConfigList = GameData.Instance.armySkillClientConfigList;
        ArmySkillClientConfigModule armySkillClientConfigModule = null;
        for (int i = 0; i < armySkillClientConfigList.Count; i++) {
            armySkillClientConfigModule = armySkillClientConfigList[i];
            if (armySkillClientConfigModule.skillId == skillId) {
                return armySkillClientConfigModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取军衔技能集合
    /// </summary>
    /// <param name="armyId"></param>
    /// <param name="starLevel"></param>
    /// <returns></returns>
    public List<ArmySkillModule> getArmySkillModuleItems(int armyId,int starLevel) {
        // Collects every skill usable by armyId at starLevel. skillId is not checked, so all of
        // that army's skills at that star come back.
        List<ArmySkillModule> skills = GameData.Instance.armySkillModuleList;
        List<ArmySkillModule> armyskills = new List<ArmySkillModule>();
        for (int i = 0; i < skills.Count; i++) {
            int armyIdLength = skills[i].armyIds.Length;
            for (int j = 0; j < armyIdLength; j++) {
                // A skill is added once for each matching element of armyIds. An armyIds array
                // that lists armyId twice therefore yields that skill twice.
                if (skills[i].armyIds[j] == armyId && skills[i].star == starLevel) {
                    armyskills.Add(skills[i]);
                }
            }

        }
        return armyskills;
    }

    #region 指挥大将数据获取
    /// <summary>
    /// 获取指挥官模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CommanderModule getCommanderModule(int id) {
        // Returns the commander config by id, or null.
        List<CommanderModule> commanderModuleList = GameData.Instance.commanderModuleList;
        CommanderModule commanderModule = null;
        for (int i = 0; i < commanderModuleList.Count; i++) {
            commanderModule = commanderModuleList[i];
            if (commanderModule.id == id) {
                return commanderModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取指挥官携带
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CommanderInfoModule getCommanderInfoModule(int id) {
        // Returns the player's commander record, holding learned skills and talents, by id, or
        // null.
        List<CommanderInfoModule> commanderInfoModuleList = GameData.Instance.commanderInfoModuleList;
        CommanderInfoModule commanderInfoModule = null;
        for (int i = 0; i < commanderInfoModuleList.Count; i++) {
            commanderInfoModule = commanderInfoModuleList[i];
            if (commanderInfoModule.id == id) {
                return commanderInfoModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取指挥官技能模型
    /// </summary>
    /// <param name="commanderId"></param>
    /// <param name="skillLevel"></param>
    /// <returns></returns>
    public CommanderSkillModule getCommanderSkillModule(int commanderId, int skillLevel) {
        // Matches on the skill's own level field. getCommanderSkillModuleByGrade below matches
        // needLevel instead.
        List<CommanderSkillModule> commanderSkillModuleList = GameData.Instance.commanderSkillModuleList;
        CommanderSkillModule module = null;
        for (int i = 0; i < commanderSkillModuleList.Count; i++) {
            module = commanderSkillModuleList[i];
            if (module.commanderId == commanderId && module.level == skillLevel) {
                return module;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first skill row for commanderId whose needLevel equals needLevel, or null.
    /// </summary>
    public CommanderSkillModule getCommanderSkillModuleByGrade(int commanderId, int needLevel) {
        List<CommanderSkillModule> commanderSkillModuleList = GameData.Instance.commanderSkillModuleList;
        CommanderSkillModule module = null;
        for (int i = 0; i < commanderSkillModuleList.Count; i++) {
            module = commanderSkillModuleList[i];
            if (module.commanderId == commanderId && module.needLevel == needLevel) {
                return module;
            }
        }
        return null;
    }
    /// <summary>
    /// 更新指挥官技能等级数据
    /// </summary>
    /// <param name="commanderId"></param>
    /// <param name="skillId"></param>
    /// <param name="level"></param>
    public void updateCommanderSkillLevel(int commanderId, int skillId, int level) {
        // Finds the player's commander record by id, then changes one entry in its learnedSkills
        // table.
        List<CommanderInfoModule> commanderInfoModuleList = GameData.Instance.commanderInfoModuleList;
        CommanderInfoModule commanderInfoModule = null;
        for (int i = 0; i < commanderInfoModuleList.Count; i++) {
            commanderInfoModule = commanderInfoModuleList[i];
            if (commanderInfoModule.id == commanderId) {
                break;
            }
        }
        Hashtable hashtable = commanderInfoModule.learnedSkills;
        // Only a skill already present in learnedSkills is updated. A skillId not yet learned is
        // left out. Keys are compared by parsing their text, so string and int keys both match.
        foreach (DictionaryEntry item in hashtable) {
            if (int.Parse(item.Key.ToString()) == skillId) {
                // The entry is removed and added again under an int key with the new level. The
                // break right after is needed because changing a Hashtable during foreach makes
                // the next enumeration step throw InvalidOperationException.
                hashtable.Remove(item.Key);
                hashtable.Add(int.Parse(item.Key.ToString()), level);
                break;
            }
        }
    }
    /// <summary>
    /// 获取天赋模型
    /// </summary>
    /// <param name="armyId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public CommanderTalentModule getCommanderTalentModule(int armyId, int type) {
        // Returns the first talent row where armyId and attType both match, or null.
        List<CommanderTalentModule> commanderTalentModuleList = GameData.Instance.commanderTalentModuleList;
        CommanderTalentModule module = null;
        for (int i = 0; i < commanderTalentModuleList.Count; i++) {
            module = commanderTalentModuleList[i];
            if (module.armyId == armyId&& module.attType == type) {
                return module;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取天赋集合
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<CommanderTalentModule> getCommanderTalentModuleItems(int id) 
    {
        // Collects talent rows for one commander in list order.
        List<CommanderTalentModule> commanderTalentModules = new List<CommanderTalentModule>();
        List<CommanderTalentModule> allCommanderTalentModules = GameData.Instance.commanderTalentModuleList;
        for (int i = 0; i < allCommanderTalentModules.Count; i++) {
            if (allCommanderTalentModules[i].commanderId==id) {
                commanderTalentModules.Add(allCommanderTalentModules[i]);
            }
            // Stops once three talents are collected. For example, five matching rows return only
            // the first three, and a commander with two rows returns two.
            if (commanderTalentModules.Count >= 3) {
                break;
            }
        }
        return commanderTalentModules;
    }

    /// <summary>
    /// Sums the values of learnedTalents by parsing each value's text, and ignores the keys. For
    /// example, {1:2, 4:3} gives 5 and an empty table gives 0. A non-integer value throws
    /// FormatException.
    /// </summary>
    public int getUsedTalentPoints(CommanderInfoModule commanderInfoModule) {
        int pot = 0;
        foreach (System.Collections.DictionaryEntry item in commanderInfoModule.learnedTalents) {
            int pot2 = int.Parse(item.Value.ToString());
            pot += pot2;
        }
        return pot;

    }

    /// <summary>
    /// 获取LV
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public CommanderLvExpModule getCommanderLvExpModule(int level) {
        // Returns the level and experience row for level, or null when level is beyond the
        // configured rows.
        List<CommanderLvExpModule> CommanderLvExpModuleList = GameData.Instance.commanderLvExpModuleList;
        CommanderLvExpModule commanderLvExpModule = null;
        for (int i = 0; i < CommanderLvExpModuleList.Count; i++) {
            commanderLvExpModule = CommanderLvExpModuleList[i];
            if (commanderLvExpModule.level == level) {
                return commanderLvExpModule;
            }
        }
        return null;
    }

    /// <summary>
    /// 更新指挥官天赋祝福影响
    /// </summary>
    /// <param name="data"></param>
    /// <param name="commanderId"></param>
    public void updateCommanderInfoTalent(LitJson.JsonData data,int commanderId) {
        // Replaces learnedTalents with a new Hashtable built from data. Any talent missing from
        // data is dropped rather than kept.
        CommanderInfoModule commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderId);
        commanderInfoModule.learnedTalents = new Hashtable();
        foreach (DictionaryEntry item in (IDictionary)data) {
            // Keys and values are both parsed to int. Two keys that parse to the same number, such
            // as "1" and "01", make Hashtable.Add throw ArgumentException.
            commanderInfoModule.learnedTalents.Add(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
        }
    }
    #endregion
    /// <summary>
    /// 获取弹药配置模型
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public BulletExchangeModule getBulletExchangeModule(int itemId) {
        // Returns the bullet exchange row for itemId, or null.
        List<BulletExchangeModule> bulletExchangeModuleList = GameData.Instance.bulletExchangeModuleList;
        BulletExchangeModule bulletExchangeModule = null;
        for (int i = 0; i < bulletExchangeModuleList.Count; i++) {
            bulletExchangeModule = bulletExchangeModuleList[i];
            if (bulletExchangeModule.itemId == itemId) {
                return bulletExchangeModule;
            }
        }
        return null;
    }
    
    #region 道具
    /// <summary>
    /// 获取道具模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PropModule getPropModule(int id) {
        // Returns the prop config by id. getPropInfoModule below searches the player's owned prop
        // instances instead.
        List<PropModule> propModuleList = GameData.Instance.propModuleList;
        PropModule propModule = null;
        for (int i = 0; i < propModuleList.Count; i++) {
            propModule = propModuleList[i];
            if (propModule.id == id) {
                return propModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取道具实例模型
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public PropInfoModule getPropInfoModule(int propId) {
        // Matches an owned instance by propId, not by its own id, and returns the first instance
        // of that prop.
        List<PropInfoModule> propInfoModuleList = GameData.Instance.propInfoModuleList;
        PropInfoModule propInfoModule = null;
        for (int i = 0; i < propInfoModuleList.Count; i++) {
            propInfoModule = propInfoModuleList[i];
            if (propInfoModule.propId == propId) {
                return propInfoModule;
            }
        }
        return null;
    }
    #endregion
    #region 军官
    /// <summary>
    /// 获取军官模型
    /// </summary>
    /// <param name="officerId"></param>
    /// <returns></returns>
    public OfficerModule getOfficerModule(int officerId) {
        // Returns the first officer config whose officerId matches, or null.
        List<OfficerModule> officers = GameData.Instance.officerModuleList;
        foreach (OfficerModule module in officers) {
            if (module.officerId == officerId) {
                return module;
            }
        }
        return null;
    }
    #endregion
    #region 邮件
    /// <summary>
    /// 获取邮箱模型
    /// </summary>
    /// <param name="mailId"></param>
    /// <returns></returns>
    public MailModule getMailModule(string mailId) {
        // Mail ids are strings compared with ordinal ==. Returns null when the mail isn't in the
        // list.
        List<MailModule> mailModuleList = GameData.Instance.mailModuleList;
        MailModule mailModule = null;
        for (int i = 0; i < mailModuleList.Count; i++) {
            mailModule = mailModuleList[i];
            if (mailModule.mailId == mailId) {
                return mailModule;
            }
        }
        return null;
    }
    #endregion
    #region VIP
    /// <summary>
    /// 获取钻石模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public DiamondModule getDiamondModule(int id) {
        // Returns the diamond config whose id matches, or null.
        foreach (DiamondModule m in GameData.Instance.diamondModuleList) {
            if (m.id == id) {
                return m;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取VIP配置模型
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public VipLevelModule getVipLevelModule(int level) {
        // Returns the VIP config whose level matches, or null.
        foreach (VipLevelModule m in GameData.Instance.vipLevelModuleList) {
            if (m.level == level) {
                return m;
            }
        }
        return null;
    }
    #endregion

    #region 任务
    /// <summary>
    /// 获取任务
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TaskModule getTaskModule(int id) {
        // Matches on taskId. Returns null when the task isn't in the list.
        foreach (TaskModule m in GameData.Instance.taskModuleList) {
            if (m.taskId == id) {
                return m;
            }
        }
        return null;
    }
    #endregion
    #region 副本
    /// <summary>
    /// 获取Pve模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PveModule getPveModule(int id) {
        // Returns the PVE config by id, or null.
        List<PveModule> pveModuleList = GameData.Instance.pveModuleList;
        for (int i = 0; i < pveModuleList.Count; i++) {

            if (pveModuleList[i].id == id) {
                return pveModuleList[i];
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// 获取国家标签名
    /// </summary>
    /// <param name="countryId"></param>
    /// <returns></returns>
    public string getSmallCountryLogoName(int countryId) {
        // Starts with the default sprite name, so countryId 1 and every id other than 2 and 5
        // return it. For example, countryId 3 gives the same name as 1.
        string countryStr = "army_info_zhenying_meiguo_b";
        if (countryId==1) {
            countryStr = "army_info_zhenying_meiguo_b";
        
        }else if(countryId==2) {
            countryStr = "army_info_zhenying_eluosi_b";
        } else if (countryId ==5) {
            countryStr = "army_info_zhenying_zhongguo_b";
        }
        return countryStr;
    }
    /// <summary>
    /// 获取军衔图标名称
    /// </summary>
    /// <param name="needLeve"></param>
    /// <returns></returns>
    public string getCommanderRankIcon(int needLeve) {

        // Appends the number directly to the sprite name. For example, 3 gives
        // "icon_militaryranks_3".
        return "icon_militaryranks_"+ needLeve;
        
    }
    /// <summary>
    /// 获取指挥官界面用的Logo名
    /// </summary>
    /// <param name="type"></param>
    /// <param name="commanderId"></param>
    /// <returns></returns>
    public string getCommanderLogoName(string type,int commanderId) {
        // Builds the sprite key from its parts. For example, type "head" with commanderId 7 gives
        // "102_head_7".
        string name = "102_"+type+"_"+commanderId;
        return name;
    }

   
    /// <summary>
    /// 移除交易行中物品
    /// </summary>
    /// <param name="tradeId"></param>
    public void removeTradeInfoModule(string tradeId) {
        // Removes entries from the market-wide trade list whose tradeId matches, using List.Remove
        // on the found object.
        List<TradeInfoModule> tradeInfoList = GameData.Instance.tradeInfoList;
        TradeInfoModule tradeInfoModule = null;
        for (int i = 0; i < tradeInfoList.Count; i++) {
            tradeInfoModule = tradeInfoList[i];
            if (tradeInfoModule.tradeId == tradeId) {
                tradeInfoList.Remove(tradeInfoModule);
            }
        }
    }
    /// <summary>
    /// 移除我的寄售物品
    /// </summary>
    /// <param name="tradeId"></param>
    public void removeMyTradeInfoModule(string tradeId) {
        // Same removal as above, but on the player's own consignment list. tradeInfoList is left
        // untouched.
        List<TradeInfoModule> myTradeInfoList = GameData.Instance.myTradeInfoList;
        TradeInfoModule tradeInfoModule = null;
        for (int i = 0; i < myTradeInfoList.Count; i++) {
            tradeInfoModule = myTradeInfoList[i];
            if (tradeInfoModule.tradeId == tradeId) {
                myTradeInfoList.Remove(tradeInfoModule);
            }
        }
    }
    /// <summary>
    /// 获取我的寄售物品
    /// </summary>
    /// <param name="tradeId"></param>
    /// <returns></returns>
    public TradeInfoModule getMyTradeInfoModule(string tradeId) {
        // Returns the player's consignment entry with this tradeId, or null.
        List<TradeInfoModule> myTradeInfoList = GameData.Instance.myTradeInfoList;
        TradeInfoModule tradeInfoModule = null;
        for (int i = 0; i < myTradeInfoList.Count; i++) {
            tradeInfoModule = myTradeInfoList[i];
            if (tradeInfoModule.tradeId == tradeId) {
                return tradeInfoModule;
            }
        }
        return null;
    }

    #region 战场学院
    /// <summary>
    /// 获取战场模式演进信息模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BattleSchoolInfoModule getBattleSchoolInfoModule(int id) {
        // Returns the progress record for stage id. A null result means there is no record, which
        // isUnlockConFinished treats as not cleared.
        List<BattleSchoolInfoModule> battleSchoolInfoList = GameData.Instance.battleSchoolInfoList;
        BattleSchoolInfoModule battleSchoolInfoModule = null;
        for (int i = 0; i < battleSchoolInfoList.Count; i++) {
            battleSchoolInfoModule = battleSchoolInfoList[i];
            if (battleSchoolInfoModule.id == id) {
                return battleSchoolInfoModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取战斗学院 ，大关卡下的所有小关卡
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<BattleSchoolInfoModule> getBattleSchoolInfoModuleList(int id) {
        // Collects progress records whose stage belongs to big stage id. bigId comes from each
        // record's config row.
        List<BattleSchoolInfoModule> battleSchoolInfoList = GameData.Instance.battleSchoolInfoList;
        List<BattleSchoolInfoModule> index = new List<BattleSchoolInfoModule>();
        BattleSchoolInfoModule battleSchoolInfoModule = null;
        for (int i = 0; i < battleSchoolInfoList.Count; i++) {
            battleSchoolInfoModule = battleSchoolInfoList[i];
            // Each record's config row is found with getBattleSchoolModule. Records with no config
            // row are skipped. The cost grows with the number of records times the number of
            // config rows.
            BattleSchoolModule battleSchoolModule = getBattleSchoolModule(battleSchoolInfoModule.id);
            if (battleSchoolModule != null && battleSchoolModule.bigId == id) {
                index.Add(battleSchoolInfoModule);
            }
        }
        return index;
    }
    /// <summary>
    /// 获取大关里面 总的星级星数
    /// </summary>
    /// <param name="bigId"></param>
    /// <returns></returns>
    public int getBigBattleSchoolStarNum(int bigId) {
        int star = 0;

        // This sums stars across every progress record whose stage belongs to bigId.
        List<BattleSchoolInfoModule> battleSchoolInfoModule = getBattleSchoolInfoModuleList(bigId);

        // For example, records with 3, 2 and 0 stars give 5. A big stage with no records gives 0.
        for (int i = 0; i < battleSchoolInfoModule.Count; i++) {
            star += battleSchoolInfoModule[i].star;
        }
        return star;
    }
    /// <summary>
    /// 获取战斗模式进化信息关卡，(宝箱信息)
    /// 小关id 多个
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<BattleSchoolAwardInfoModule> getBattleSchoolAwardInfoModule(int id) {
        // Filters award rows by bigId, so the id passed here is compared against the big stage id.
        List<BattleSchoolAwardInfoModule> battleSchoolAwardInfoModuleList = GameData.Instance.battleSchoolAwardInfoModuleList;
        List<BattleSchoolAwardInfoModule> index = new List<BattleSchoolAwardInfoModule>();
        BattleSchoolAwardInfoModule battleSchoolAwardInfoModule = null;
        for (int i = 0; i < battleSchoolAwardInfoModuleList.Count; i++) {
            battleSchoolAwardInfoModule = battleSchoolAwardInfoModuleList[i];
            if (battleSchoolAwardInfoModule.bigId == id) {
                index.Add(battleSchoolAwardInfoModule);
            }
        }
        return index;
    }

    /// <summary>
    /// 获取战斗模式训练官配置模型
    /// (指挥官头像，信息)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BattleSchoolCommanderModule getBattleSchoolCommanderModule(int id) {
        // Returns the trainer config by id, or null.
        List<BattleSchoolCommanderModule> battleSchoolCommanderModuleList = GameData.Instance.battleSchoolCommanderModuleList;
        BattleSchoolCommanderModule battleSchoolCommanderModule = null;
        for (int i = 0; i < battleSchoolCommanderModuleList.Count; i++) {
            battleSchoolCommanderModule = battleSchoolCommanderModuleList[i];
            if (battleSchoolCommanderModule.id == id) {
                return battleSchoolCommanderModule;
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// unlockCon","description":"解锁条件，type：解锁类型，var：详情变量名，val：解锁数值，clientUse：客户端使用类型，多条件，作为开关
    /// 是否解锁
    /// </summary>
    public bool isUnlockConFinished(CommanderModule commanderModule) {
        // unlockCon must be a JSON object, because it is enumerated through an IDictionary cast.
        // Values are parsed with int.Parse, which throws FormatException on non-integer text. For
        // example, {"friendNumGE":3,"vipLevelGE":2} with 4 friends and VIP 1 returns false on the
        // second entry.
        JsonData jsonData = commanderModule.unlockCon;
        int currentNum = 0;
        string varName;
        int requirementNum = 0;
        PlayerDynamicVarModule playerDynamicVarModule = GameData.Instance.playerInfo.dynamicVar;
        bool isUnlockVoid = true;
        bool isUnlockMet = false;
        // Every entry is judged, and the first condition that fails returns false. A condition
        // with an unrecognised key is skipped and moves on to the next entry instead.
        foreach (DictionaryEntry item in (IDictionary)jsonData) {
            // Logs every entry to the Unity console on each call, before it is evaluated.
            Debug.Log(item.Key + "--Key--------------------------Value--" + item.Value);
            isUnlockVoid = false;
            JsonData jsonData2 = item.Value as JsonData;
            // An object value is a group of dynamic int requirements. Each inner key names an
            // intVars entry whose value must be at least its number. For example, {"g":{"varA":3}}
            // with varA 2 returns false.
            if (jsonData2.IsObject) {
                foreach (DictionaryEntry item2 in (IDictionary)jsonData2) {
                    requirementNum = int.Parse(item2.Value.ToString());
                    varName = item2.Key.ToString();

                    // Reset for each inner requirement, so a missing variable reads as 0 and
                    // doesn't inherit the previous variable's value.
                    currentNum = 0;
                    if (playerDynamicVarModule.intVars.ContainsKey(varName)) {
                        currentNum = playerDynamicVarModule.intVars[varName];
                    }
                    // A variable the player has never received counts as 0, so a requirement of 1
                    // or more fails.
                    if (currentNum < requirementNum) {
                        return false;
                    }
                }
            } else {
                // A scalar value is one requirement, and its key selects which check below
                // applies.
                requirementNum = int.Parse(item.Value.ToString());

                varName = item.Key.ToString();
                if (varName.Equals("intVarGE")) {
                    currentNum = 0;
                    if (playerDynamicVarModule.intVars.ContainsKey(varName)) {
                        currentNum = playerDynamicVarModule.intVars[varName];
                    }
                    if (currentNum < requirementNum) {
                        return false;
                    }
                } else if (varName.Equals("clearSchoolId")) {
                    // The number is used as a stage id. A missing progress record and a record
                    // with zero stars both count as not cleared.
                    BattleSchoolInfoModule battleSchoolInfoModule = getBattleSchoolInfoModule(requirementNum);
                    if (battleSchoolInfoModule == null || battleSchoolInfoModule.star <= 0) {
                        return false;
                    }

                } else if (varName.Equals("friendNumGE")) {
                    // Compares the number of friends in the list. For example, a requirement of 3
                    // with 2 friends fails.
                    if (GameData.Instance.friendInfoModuleList.Count < requirementNum) {
                        return false;
                    }
                }else if(varName.Equals("militaryRankGE")) {
                    // Both rank and VIP checks pass when the player's value is equal to or above
                    // the requirement.
                    if (GameData.Instance.playerInfo.militaryRank < requirementNum) {
                        return false;
                    }
                } else if (varName.Equals("vipLevelGE")) {
                    if (GameData.Instance.playerInfo.vipLevel < requirementNum) {
                        return false;
                    }
                } else {
                    continue;
                }
            }
            // Set after any entry that passes, including an object entry whose inner object has no
            // keys.
            isUnlockMet = true;
        }
        // Reached when unlockCon has no entries, which counts as unlocked, or when no entry failed.
        // If every entry has an unrecognised key, it counts as locked.
        return isUnlockVoid || isUnlockMet;
    }



    #region 对战演习
    /// <summary>
    /// 获取作战演习房间模型(房间id)
    /// </summary>
    /// <param name="roomId"></param>
    /// <returns></returns>
    public BattleExerciseRoomInfoModule getBattleExerciseRoomInfoModule(int roomId) {
        // Returns the exercise room by roomId, or null.
        List<BattleExerciseRoomInfoModule> battleExerciseRoomInfoList = GameData.Instance.battleExerciseRoomInfoList;
        BattleExerciseRoomInfoModule battleExerciseRoomInfoModule = null;
        for (int i = 0; i < battleExerciseRoomInfoList.Count; i++) {
            battleExerciseRoomInfoModule = battleExerciseRoomInfoList[i];
            if (battleExerciseRoomInfoModule.roomId == roomId) {
                return battleExerciseRoomInfoModule;
            }
        }
        return null;
    }
    
    /// <summary>
    /// 获取军阶荣誉称号
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BattleMilitaryRankModule getBattleMilitaryRankModule(int id) {
        // Returns the rank title config by id, or null.
        List<BattleMilitaryRankModule> battleMilitaryRank = GameData.Instance.battleMilitaryRankModuleList;
        BattleMilitaryRankModule battleMilitaryRankModule = null;
        for (int i = 0; i < battleMilitaryRank.Count; i++) {
            battleMilitaryRankModule = battleMilitaryRank[i];
            if (battleMilitaryRankModule.id == id) {
                return battleMilitaryRankModule;
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// 获取好友信息
    /// </summary>
    /// <param name="friendId"></param>
    /// <returns></returns>
    public FriendInfoModule getFriendInfoModule(string friendId) {
        // Friend ids are strings compared with ordinal ==. Returns the first match or null.
        List<FriendInfoModule> friendInfoList = GameData.Instance.friendInfoModuleList;
        FriendInfoModule friendInfoModule = null;
        for (int i = 0; i < friendInfoList.Count; i++) {
            friendInfoModule = friendInfoList[i];
            if (friendInfoModule.friendId == friendId) {
                return friendInfoModule;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取活动
    /// </summary>
    /// <returns></returns>
    public ActivityModule getActivityModule(int subType) {
        // Returns the first activity with this subType from activityModuleList, or null.
        List<ActivityModule> activityModuleList = GameData.Instance.activityModuleList;
        ActivityModule activityModule = null;
        for (int i = 0; i < activityModuleList.Count; i++) {
            activityModule = activityModuleList[i];
            if (activityModule.subType == subType) {
                return activityModule;
            }
        }
        return null;
    }

    /// <summary>
    /// 是否可以领取礼物
    /// </summary>
    /// <param name="subType"></param>
    /// <returns></returns>
    public bool getAwardSubType(ActivityModule.SubType subType) {
        // Reads awardActivityModuleList, not activityModuleList. Returns true when any entry's
        // subType equals the enum's int value, and false for an empty list.
        List<ActivityModule> activityModuleList = GameData.Instance.awardActivityModuleList;
        ActivityModule activityModule = null;
        for (int i = 0; i < activityModuleList.Count; i++) {
            activityModule = activityModuleList[i];
            if (activityModule.subType == (int)subType) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Buff 配置
    /// </summary>
    /// <param name="buffId"></param>
    /// <returns></returns>
    public BuffConfigModule getBuffConfigModule(int buffId) {
        // Returns the buff config by buffId, or null.
        List<BuffConfigModule> buffConfigModuleList = GameData.Instance.buffConfigModuleList;
        for (int i = 0; i < buffConfigModuleList.Count; i++) {
            BuffConfigModule buffConfigModule = buffConfigModuleList[i];
            if (buffConfigModule.buffId == buffId) {
                return buffConfigModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 更新动态变量
    /// </summary>
    /// <returns></returns>
    public void updatePlayerDynamicVarModule(LitJson.JsonData data) {
        // Merges a server update into the player's dynamic variables. Group "1" holds bools, "2"
        // ints and "3" strings. A group absent from data is skipped and leaves its variables
        // untouched.
        PlayerDynamicVarModule module = GameData.Instance.playerInfo.dynamicVar;
        LitJson.JsonData dataType1 = JsonUtil.getJsonData(data, "1");
        LitJson.JsonData dataType2 = JsonUtil.getJsonData(data, "2");
        LitJson.JsonData dataType3 = JsonUtil.getJsonData(data, "3");


        if (dataType1!=null) {
            foreach (DictionaryEntry item in (IDictionary)dataType1) {
                // Existing names are overwritten and new names added, so variables not named in
                // this update keep their old values. bool.Parse throws FormatException on text
                // other than true or false in any case.
                if (module.boolVars.ContainsKey(item.Key.ToString())) {
                    module.boolVars[item.Key.ToString()] = bool.Parse(item.Value.ToString());
                } else {
                    module.boolVars.Add(item.Key.ToString(), bool.Parse(item.Value.ToString()));
                }
            }
        }
        if (dataType2!=null) {
            foreach (DictionaryEntry item in (IDictionary)dataType2) {
                // Int values go through int.Parse. For example, "5" stores 5, while non-integer
                // text throws FormatException, and earlier groups in this call stay applied.
                if (module.intVars.ContainsKey(item.Key.ToString())) {
                    module.intVars[item.Key.ToString()] = int.Parse(item.Value.ToString());
                } else {
                    module.intVars.Add(item.Key.ToString(), int.Parse(item.Value.ToString()));
                }
            }
        }
        if (dataType3!=null) {
            foreach (DictionaryEntry item in (IDictionary)dataType3) {
                if (module.strVars.ContainsKey(item.Key.ToString())) {
                    // String values are stored as the JSON value's ToString text.
                    module.strVars[item.Key.ToString()] = item.Value.ToString();
                } else {
                    module.strVars.Add(item.Key.ToString(), item.Value.ToString());
                }
            }
        }
       
    }

    /// <summary>
    /// 从所有关卡里面取出那个，id用到当前关
    /// 目前用途：副官界面，根据当前关取得card信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BattleSchoolModule getBattleSchoolModule(int id) {
        // Returns the stage config by id, or null. Other battle school lookups here use it to read
        // bigId and the output fields.
        List<BattleSchoolModule> battleSchoolModuleList = GameData.Instance.battleSchoolModuleList;

        for (int i = 0; i < battleSchoolModuleList.Count; i++) {
            BattleSchoolModule battleSchoolModule = battleSchoolModuleList[i];
            if (battleSchoolModule.id == id) {
                return battleSchoolModule;
            }
        }
        return null;
    }
    /// <summary>
    /// 从所有关卡里面筛选掉落某propID的关卡
    /// 配置结构约定为output 构成output+整数: output1 ... output5
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public List<BattleSchoolModule> getBattleSchoolModuleByOutputPropId(int propId ,int max = -1) {
        // Collects stages whose output1 to output5 fields name propId. max caps the number of
        // entries returned.
        List<BattleSchoolModule> battleSchoolModuleList = GameData.Instance.battleSchoolModuleList;

        List<BattleSchoolModule> moduleL = new List<BattleSchoolModule>();
        int condmax = max;
        // -1, the default, means no cap. For example, max 2 stops after the second entry is added.
        if (max == -1) {
            condmax = int.MaxValue;
        }
        int count = 0;
        
        for (int i = 0; i < battleSchoolModuleList.Count; i++) {
            BattleSchoolModule battleSchoolModule = battleSchoolModuleList[i];
            // The five output checks have no else, so a stage listing propId in two outputs is
            // added twice. For example, output1 and output3 both "7" add the stage twice for
            // propId 7.
            if (isContainsPropId(battleSchoolModule.output1, propId)) {
                moduleL.Add(battleSchoolModule);
                // This break leaves the whole stage loop, not just the current output. With max 1,
                // only the first match is returned.
                if (moduleL.Count >= condmax) {
                    break;
                }
            } 
            if (isContainsPropId(battleSchoolModule.output2, propId)) {
                moduleL.Add(battleSchoolModule);
                if (moduleL.Count >= condmax) {
                    break;
                }
            }
            if (isContainsPropId(battleSchoolModule.output3, propId)) {
                moduleL.Add(battleSchoolModule);
                if (moduleL.Count >= condmax) {
                    break;
                }
            }
            if (isContainsPropId(battleSchoolModule.output4, propId)) {
                moduleL.Add(battleSchoolModule);
                if (moduleL.Count >= condmax) {
                    break;
                }
            }
            if (isContainsPropId(battleSchoolModule.output5, propId)) {
                moduleL.Add(battleSchoolModule);
                if (moduleL.Count >= condmax) {
                    break;
                }
            }
           

        }
        return moduleL;
    }

    /// <summary>
    /// 判断output是否包含propId
    /// </summary>
    /// <param name="output"></param>
    /// <param name="propId"></param>
    /// <returns></returns>
    private bool isContainsPropId(string output,int propId) {
        // A null or empty output never matches. The comparison is against the decimal text of
        // propId, so "12" matches 12 but not 1.
        if (!string.IsNullOrEmpty(output)) {
            // Each output field holds one prop id, so only the whole id matches.
            if (output.Equals(propId.ToString())) {
                return true;
            }
        }
        return false;
        
    }

    /// <summary>
    /// 获取同一大关所有小关卡配置信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<BattleSchoolModule> getBattleSchoolModuleList(int id) {
        // Filters on the stage's own id, not bigId. getBattleSchoolModuleListByBitId below filters
        // on bigId.
        List<BattleSchoolModule> battleSchoolModuleList = GameData.Instance.battleSchoolModuleList;
        List<BattleSchoolModule> index = new List<BattleSchoolModule>();
        BattleSchoolModule battleSchoolModule=null;

        for (int i = 0; i < battleSchoolModuleList.Count; i++) {
            battleSchoolModule = battleSchoolModuleList[i];
            if (battleSchoolModule.id == id) {
                index.Add(battleSchoolModule);
            }
        }
        return index;
    }
    /// <summary>
    /// 通过bigId 获取大关卡构型所有的小关卡配置信息
   /// </summary>
    /// <param name="bigId"></param>
    /// <returns></returns>
    public List<BattleSchoolModule> getBattleSchoolModuleListByBitId(int bigId) {
        // Collects every stage config that belongs to this bigId, in list order.
        List<BattleSchoolModule> battleSchoolModuleList = GameData.Instance.battleSchoolModuleList;
        List<BattleSchoolModule> index = new List<BattleSchoolModule>();
        BattleSchoolModule battleSchoolModule = null;

        for (int i = 0; i < battleSchoolModuleList.Count; i++) {
            battleSchoolModule = battleSchoolModuleList[i];
            if (battleSchoolModule.bigId == bigId) {
                index.Add(battleSchoolModule);
            }
        }
        return index;
    }
    /// <summary>
    /// 检查当前关卡是否攻克了所有中关卡
    /// </summary>
    /// <param name="bigId"></param>
    /// <returns></returns>
    public bool checkCurrentBattleSchoolFinish(int bigId) {
        // Returns true only when every progress record under bigId has at least one star. A big
        // stage with no records returns true, because the loop never runs.
        BattleSchoolInfoModule battleSchoolInfoModule=null;
        bool flag = true;
        List<BattleSchoolInfoModule> ids = getBattleSchoolInfoModuleList(bigId);
        for (int i = 0; i < ids.Count; i++) {
            battleSchoolInfoModule = ids[i];
            if (battleSchoolInfoModule.star <= 0) {
                flag = false;
                break;
            }
        }
        return flag;
    }

    

    /// <summary>
    /// 获取大关的宝箱
    /// </summary>
    /// <param name="bigId"></param>
    /// <returns></returns>
    public List<BattleSchoolAwardModule> getBattleSchoolAwardModule(int bigId) {
        // Collects reward chest rows for one bigId, in list order.
        List<BattleSchoolAwardModule> battleSchoolModuleList = GameData.Instance.battleBattleSchoolAwardModuleList;
        List<BattleSchoolAwardModule> index = new List<BattleSchoolAwardModule>();
        BattleSchoolAwardModule battleSchoolModule = null;
        for (int i = 0; i < battleSchoolModuleList.Count; i++) {
            battleSchoolModule = battleSchoolModuleList[i];
            if (battleSchoolModule.bigId == bigId) {
                index.Add(battleSchoolModule);
            }
        }
        return index;
    }

  
   

    #region 黑市
    /// <summary>
    /// 获取黑市信息模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BlackMarketInfoModule getBlackMarketInfoModule(int id) {
        // Matches on marketId. Returns null when absent.
        List<BlackMarketInfoModule> blackMarketModuleInfoList = GameData.Instance.blackMarketModuleInfoList;
        for (int i = 0; i < blackMarketModuleInfoList.Count; i++) {
            BlackMarketInfoModule blackMarketInfoModule = blackMarketModuleInfoList[i];
            if (blackMarketInfoModule.marketId == id) {
                return blackMarketInfoModule;
            }
        }
        return null;
    }
    #endregion

    #region 拼装规则
    /// <summary>
    /// 获取拼装规则
    /// </summary>
    /// <param name="itemCode"></param>
    /// <returns></returns>
    public AssembleRuleModule getAssembleRuleModule(int itemCode) {
        // Returns the assemble rule for itemCode, or null.
        List<AssembleRuleModule> assembleRuleModuleList = GameData.Instance.assembleRuleModuleList;
        for (int i = 0; i < assembleRuleModuleList.Count; i++) {
            if (assembleRuleModuleList[i].itemCode == itemCode) {
                return assembleRuleModuleList[i];
            }
        }
        return null;

    }
    #endregion

    /// <summary>
    /// 从军次数配置
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public BattleMilitaryBuyModule getBattleMilitaryBuyModle(int time) {
        // Returns the purchase row whose buyTimes equals time, or null when no row has that count.
        List<BattleMilitaryBuyModule> battleMilitaryBuyModuleList = GameData.Instance.battleMilitaryBuyModuleList;
        for (int i = 0; i < battleMilitaryBuyModuleList.Count; i++) {
            if (battleMilitaryBuyModuleList[i].buyTimes == time) {
                return battleMilitaryBuyModuleList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取购买体力模型
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public PlayerBuySpCostModule getPlayerBuySpConstModule(int time) {
        // Returns the stamina cost row whose times equals time, or null.
        List<PlayerBuySpCostModule> buypsList = GameData.Instance.buyspList;
        for (int i = 0; i < buypsList.Count; i++) {
            if (buypsList[i].times == time) {
                return buypsList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// PK AI 配置
    /// </summary>
    /// <param name="commanderId"></param>
    /// <returns></returns>
    public PKAIConfigModule getPKAIConfigModule(int commanderId) {
        // Returns the PK AI config for commanderId, or null.
        List<PKAIConfigModule> pkAIConfigModuleList = GameData.Instance.pkAIConfigModuleList;

        for (int i = 0; i < pkAIConfigModuleList.Count; i++) {
            PKAIConfigModule pkAIConfigModule = pkAIConfigModuleList[i];
            if (pkAIConfigModule.commanderId == commanderId) {
                return pkAIConfigModule;
            }
        }
        return null;
    }

    
    /// <summary>
    /// 兵种改造加成
    /// </summary>
    /// <param name="refineLevel"></param>
    /// <returns></returns>
    public float getArmyRefineAttr(int refineLevel) {
        // Clamps the level into the array's index range. For example, with 5 entries a level of 7
        // reads index 4 and -2 reads index 0.
        refineLevel=Mathf.Clamp(refineLevel,0, GameData.Instance.armyArmyRefineAttrModule.attrFloats.Length - 1);
        return GameData.Instance.armyArmyRefineAttrModule.attrFloats[refineLevel];
    }


    #region 活动

    /// <summary>
    /// 获取活动界面预设路经
    /// </summary>
    /// <param name="subType"></param>
    /// <returns></returns>
    public string getActivityPrefabPath(int subType) {
        // The int is cast to the enum without validation. Any subType not listed below reaches
        // default and returns null.
        switch ((ActivityModule.SubType)subType) {
            case ActivityModule.SubType.Type_在线送礼:                
                return "prefabs/activity/ActivityNewZXSLPrefab";
            case ActivityModule.SubType.Type_军备竞赛:                
                return "prefabs/activity/ActivityNewJBJSPrefab";
            case ActivityModule.SubType.Type_风暴来袭:               
                return "prefabs/activity/ActivityNewFBLXPrefab";
            case ActivityModule.SubType.Type_超级装甲:                
                return "prefabs/activity/ActivityNewCJZJPrefab";
            case ActivityModule.SubType.Type_军衔飙升:                
                return "prefabs/activity/ActivityNewJXBSPrefab";
            case ActivityModule.SubType.Type_BOSS出没:                
                return "prefabs/activity/ActivityDailyBSCMPrefab";
            case ActivityModule.SubType.Type_金牌卖家:                
                return "prefabs/activity/ActivityDailyJPMJPrefab";
            case ActivityModule.SubType.Type_任务达人:               
                return "prefabs/activity/ActivityDailyRWDRPrefab";
            case ActivityModule.SubType.Type_黑市宝藏:               
                return "prefabs/activity/ActivityDailyHSBZPrefab";
            case ActivityModule.SubType.Type_黄金装甲:                
                return "prefabs/activity/ActivityDailyHJZJPrefab";
            case ActivityModule.SubType.Type_并肩作战:               
                return "prefabs/activity/ActivityOnceBJJZPrefab";
            case ActivityModule.SubType.Type_分享达人:                
                return "prefabs/activity/ActivityOnceFXDRPrefab";
            case ActivityModule.SubType.Type_手有余香:              
                return "prefabs/activity/ActivityOnceSYYXPrefab";
            case ActivityModule.SubType.Type_首充大奖:           
                return "prefabs/activity/ActivityOnceSCDJPrefab";
            default:
                return null;
        }
    }

    /// <summary>
    /// 通过活动类型获取活动列表
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<ActivityModule> getActivitys(int type) {
        // Collects activities whose type equals type, in list order. The result is empty when none
        // match.
        List<ActivityModule> activityModuleList = GameData.Instance.activityModuleList;
        List<ActivityModule> newActivityModuleList = new List<ActivityModule>();
        for (int i = 0; i < activityModuleList.Count; i++) {
            if (activityModuleList[i].type == type) {
                newActivityModuleList.Add(activityModuleList[i]);
            }
        }
        return newActivityModuleList;
    }

    #region 新手引导
    /// <summary>
    /// 从已加载id中获取引导模型 
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SpeakModule getSpeakModule(int id) {
        // The list count is read once into len. Returns the speak step with this id, or null.
        List<SpeakModule> list = GameData.Instance.guideSpeakModuleList;
        for (int i = 0, len = list.Count; i < len; i++) {
            if (list[i].id == id) {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 从已加载id中获取引导模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public MaskModule getMaskModule(int id) {
        // Returns the mask step with this id, or null.
        List<MaskModule> list = GameData.Instance.guideMaskModuleList;
        for (int i = 0, len = list.Count; i < len; i++) {
            if (list[i].id == id) {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 从已加载id中获取引导模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public NewPlayerButtleAnimModule getGuideAnimModule(int id) {
        // Returns the animation step with this id, or null.
        List<NewPlayerButtleAnimModule> list = GameData.Instance.guideAnimModules;
        for (int i = 0, len = list.Count; i < len; i++) {
            if (list[i].id == id) {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据id分类型获取配置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public IGuideModule getGuideModule(int id) {
        // The id range picks the table. 800000 and above is animation, below 20000 is mask, and
        // everything between is speak. For example, 25000 is read as a speak step and 19999 as a
        // mask step.
        if (id >= 800000) {
            return getGuideAnimModule(id);
        } else if (id < 20000) {
            return getMaskModule(id);
        } else {
            return getSpeakModule(id);
        }
    }

    /// <summary>
    /// 获取指挥官相关图集的路径
    /// </summary>
    /// <param name="atlasType"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public string getAltasPathById(AtlasType atlasType, int id, string subType = null) {
        // Returns the atlas path for a commander and atlas type, or an empty string when no entry
        // matches.
        string ret = string.Empty;
        List<AtlasDataModule> list = GameData.Instance.atlasDataModules;
        for (int i = 0, dataLen = list.Count; i < dataLen; i++) {
            // A null subType ignores subTypeStr and takes the first entry matching type and
            // commanderId. A non-null subType must also equal subTypeStr exactly.
            if (subType == null) {
                if (atlasType == list[i].atlasType && list[i].commanderId == id) {
                    ret = list[i].pathOfAltas;
                    break;
                }
            } else {
                if (atlasType == list[i].atlasType && subType == list[i].subTypeStr && list[i].commanderId == id) {
                    ret = list[i].pathOfAltas;                    
                    break;
                }
            }
        }
        return ret;
    }

    #endregion

    #region 战役

    /// <summary>
    /// Stages link through prevId. This returns the first stage whose prevId equals id, or null
    /// when none follows it.
    /// </summary>
    public BattleSchoolModule getNextBattleSchoolModule(int id) {
        List<BattleSchoolModule> listBattleSchoolModule = GameData.Instance.battleSchoolModuleList;
        for (int i = 0; i < listBattleSchoolModule.Count; i++) {
            if(listBattleSchoolModule[i].prevId == id) {
                return listBattleSchoolModule[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取下一关卡信息模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BattleSchoolInfoModule getNextBattleSchoolInfoModule(int id) {
        // Returns the next stage's progress record. It is null when no stage follows, or when the
        // next stage has no record yet.
        BattleSchoolModule bsModule = getNextBattleSchoolModule(id);
        if (bsModule != null) {
            return getBattleSchoolInfoModule(bsModule.id);
        }
        return null;
    }


    #endregion



    #endregion
}
