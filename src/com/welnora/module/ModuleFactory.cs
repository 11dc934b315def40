/*
 * Turns LitJson JsonData from server replies and config tables into the client's module objects,
 * one create method per model type. Server payloads use numbered string keys ("1", "2", …), while
 * config tables use named column keys. List creators walk a JSON array by index and hand each
 * element to a single-item creator, and key/value maps are read by casting JsonData to
 * IDictionary. Some creators write into shared collections on GameData.Instance, or look up armies
 * and item types through GameData.Instance.controller, so GameData and its army and item config
 * must be loaded before those calls. Most fields go through int.Parse, bool.Parse or float.Parse,
 * which throw on a missing key or bad text, and some optional sections are wrapped in try/catch so
 * a failure there does not stop the rest.
 */
namespace com.welnora.module
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using com.welnora.module.activity;
    using com.welnora.module.assemble;
    using com.welnora.module.atlas;
    using com.welnora.module.battle;
    using com.welnora.module.blackMarket;
    using com.welnora.module.buff;
    using com.welnora.module.commander;
    using com.welnora.module.draw;
    using com.welnora.module.exchange;
    using com.welnora.module.friend;
    using com.welnora.module.guide;
    using com.welnora.module.mail;
    using com.welnora.module.item;
    using com.welnora.module.message;
    using com.welnora.module.officer;
    using com.welnora.module.pk;
    using com.welnora.module.pk.ai;
    using com.welnora.module.pk.finish;
    using com.welnora.module.player;
    using com.welnora.module.prop;
    using com.welnora.module.pve;
    using com.welnora.module.task;
    using com.welnora.module.trade;
    using com.welnora.module.user;
    using com.welnora.module.vip;

    using core.utils;

    using LitJson;

    using UnityEngine;

    using com.welnora.module.common;


    using army;

    /// <summary>
    /// Holds no per-instance state, so any instance gives the same results. The shared side effects
    /// all go through GameData.Instance: the item-type dictionary, the army upgrade list and the
    /// assemble rule list.
    /// </summary>
    public class ModuleFactory
    {
        private static System.Collections.Generic.Dictionary<string, int> ef = null;
        public ModuleFactory()
        {

        }
        #region user
        /// <summary>
        /// Reads the player record from numbered keys "1" to "19". "1" to "3" stay strings and the
        /// rest are parsed as int or bool. Key "13" goes to createPlayerDynamicVarModule and "14"
        /// to createTaskInfoModule, so a fault in those nested objects can come back up through
        /// this call. Any other missing key or unparsable value throws, and no partial PlayerInfo
        /// is returned.
        /// </summary>
        public PlayerInfo createPlayerInfoModule(JsonData obj)
        {
            PlayerInfo moule = new PlayerInfo();

            moule.id = obj["1"].ToString();

            moule.playerName = obj["2"].ToString();
            moule.nickName = obj["3"].ToString();
            moule.gold = int.Parse(obj["4"].ToString());
            moule.diamond = int.Parse(obj["5"].ToString());
            moule.totalPayMoney = int.Parse(obj["6"].ToString());
            moule.currentOfficerId = int.Parse(obj["7"].ToString());
            moule.vipLevel = int.Parse(obj["8"].ToString());
            moule.bullet = int.Parse(obj["9"].ToString());
            moule.armyBagCapacity = int.Parse(obj["10"].ToString());
            moule.shieldMsg = bool.Parse(obj["11"].ToString());
            moule.newMailCount = int.Parse(obj["12"].ToString());
            moule.dynamicVar = createPlayerDynamicVarModule(obj["13"]);
            moule.taskInfoMoudle = createTaskInfoModule(obj["14"]);
            moule.militaryRank = int.Parse(obj["15"].ToString());
            moule.armyBagOpenTimes = int.Parse(obj["16"].ToString());
            moule.step = int.Parse(obj["17"].ToString());
            moule.sp = int.Parse(obj["18"].ToString());
            moule.createTime = int.Parse(obj["19"].ToString());
            return moule;
        }

        /// <summary>
        /// Walks the JSON array by index and builds each entry with createPlayerSimpleInfoModule,
        /// keeping the server's order. An empty array gives an empty list.
        /// </summary>
        public List<PlayerSimpleInfoModule> createPlayerSimpleInfoModuleList(JsonData obj)
        {
            List<PlayerSimpleInfoModule> list = new List<PlayerSimpleInfoModule>();

            int max = obj.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData data = obj[i];
                PlayerSimpleInfoModule moduleItem = createPlayerSimpleInfoModule(data);
                list.Add(moduleItem);
            }
            return list;
        }

        /// <summary>
        /// Reads four numbered keys: "1" is the name, "2" and "3" are the commander id and level
        /// parsed as int, and "4" is the player id kept as a string.
        /// createBattleExerciseRoomInfoModuleList calls this once for each room seat.
        /// </summary>
        public PlayerSimpleInfoModule createPlayerSimpleInfoModule(JsonData obj)
        {
            PlayerSimpleInfoModule moule = new PlayerSimpleInfoModule();

            moule.name = obj["1"].ToString();
            moule.commanderId = int.Parse(obj["2"].ToString());
            moule.commanderLevel = int.Parse(obj["3"].ToString());
            moule.playerId = obj["4"].ToString();
            return moule;
        }

        /// <summary>
        /// Builds the view of another player. Key "4" is an array of army records parsed by
        /// createArmyInfoModuleList, and key "9" must hold text that bool.Parse accepts, such as
        /// "true" or "false".
        /// </summary>
        public PlayerViewInfoModule createPlayerViewInfoModule(JsonData obj)
        {
            PlayerViewInfoModule module = new PlayerViewInfoModule();
            module.name = obj["1"].ToString();
            module.commanderId = int.Parse(obj["2"].ToString());
            module.commanderLevel = int.Parse(obj["3"].ToString());
            JsonData armyInfoListData = obj["4"];
            module.fightArmys = createArmyInfoModuleList(armyInfoListData);
            module.militaryRank = int.Parse(obj["5"].ToString());
            module.rankWinTimes = int.Parse(obj["6"].ToString());
            module.rankFailTimes = int.Parse(obj["7"].ToString());
            module.playerId = obj["8"].ToString();
            module.isFriend = bool.Parse(obj["9"].ToString());
            return module;
        }

        /// <summary>
        /// Builds each counter entry inline instead of through a single-item creator. Key "1" is
        /// the item flag, and keys "2" to "4" are the day, week and month counts, all parsed as
        /// int.
        /// </summary>
        public List<PeriodCounterItemInfoModule> createPeriodCounterItemInfoModuleList(JsonData obj)
        {
            List<PeriodCounterItemInfoModule> list = new List<PeriodCounterItemInfoModule>();

            int max = obj.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData itemData = obj[i];
                PeriodCounterItemInfoModule module = new PeriodCounterItemInfoModule();
                module.itemFlag = itemData["1"].ToString();
                module.numOfDay = int.Parse(itemData["2"].ToString());
                module.numOfWeek = int.Parse(itemData["3"].ToString());
                module.numOfMonth = int.Parse(itemData["4"].ToString());
                list.Add(module);
            }

            return list;
        }

        /// <summary>
        /// Fills three maps on the module from keys "1" (bool values), "2" (int values) and "3"
        /// (string values).
        /// </summary>
        public PlayerDynamicVarModule createPlayerDynamicVarModule(JsonData obj)
        {
            PlayerDynamicVarModule module = new PlayerDynamicVarModule();

            JsonData boolVarData = obj["1"];
            JsonData intVarData = obj["2"];
            JsonData strVarData = obj["3"];

            // Each map has its own try block, so a bad entry in one map stops only that map.
            // Entries added before the failure stay in place, and the other maps are still read.
            try
            {
                // Each JSON property name becomes the dictionary key. A repeated key would make
                // Add throw, which the catch below turns into an early end for this map.
                foreach (DictionaryEntry item in (IDictionary)boolVarData)
                {
                    module.boolVars.Add(item.Key.ToString(), bool.Parse(item.Value.ToString()));
                }
            }
            catch (Exception)
            {


            }


            try
            {
                foreach (DictionaryEntry item in (IDictionary)intVarData)
                {
                    module.intVars.Add(item.Key.ToString(), int.Parse(item.Value.ToString()));
                }
            }
            catch (Exception)
            {


            }


            try
            {
                foreach (DictionaryEntry item in (IDictionary)strVarData)
                {
                    module.strVars.Add(item.Key.ToString(), item.Value.ToString());
                }
            }
            catch (Exception)
            {


            }

            return module;
        }
        #endregion
        #region findArmy

        #region armyModule
        /// <summary>
        /// Maps one army config row through NumBerUtil instead of int.Parse. Several fields take
        /// their values from columns with other names: weaponId and weaponType both come from
        /// "weaponType", boJiValue comes from "luckyValue", and dodgeValue comes from "dodge".
        /// </summary>
        public ArmyModule createArmyModuleModule(JsonData obj)
        {
            ArmyModule module = new ArmyModule();
            module.armyGroupType = NumBerUtil.StringToInt(obj["armyGroupType"].ToString());
            module.armyType = NumBerUtil.StringToInt(obj["armyType"].ToString());
            module.armyId = NumBerUtil.StringToInt(obj["armyId"].ToString());
            module.weaponId = NumBerUtil.StringToInt(obj["weaponType"].ToString());
            module.attType = NumBerUtil.StringToInt(obj["attType"].ToString());
            module.hitType = NumBerUtil.StringToInt(obj["hitType"].ToString());
            module.name = obj["name"].ToString();
            module.gold = NumBerUtil.StringToInt(obj["gold"].ToString());
            module.life = NumBerUtil.StringToInt(obj["life"].ToString());
            module.move = NumBerUtil.StringToInt(obj["move"].ToString());
            module.star = NumBerUtil.StringToInt(obj["star"].ToString());
            module.range = obj["range"].ToString();
            module.attValue = NumBerUtil.StringToFloat(obj["attValue"].ToString());
            module.guaValue = NumBerUtil.StringToFloat(obj["guaValue"].ToString());
            module.country = NumBerUtil.StringToInt(obj["country"].ToString());
            module.mgcGuaValue = NumBerUtil.StringToInt(obj["mgcGuaValue"].ToString());
            module.boJiValue = NumBerUtil.StringToInt(obj["luckyValue"].ToString());
            module.dodgeValue = NumBerUtil.StringToInt(obj["dodge"].ToString());
            module.tough = NumBerUtil.StringToInt(obj["tough"].ToString());
            module.attType = NumBerUtil.StringToInt(obj["attType"].ToString());
            module.isAssemble = NumBerUtil.StringToInt(obj["isAssemble"].ToString());
            module.armyTypeEnglish = obj["armyTypeEnglish"].ToString();
            module.weaponType = NumBerUtil.StringToInt(obj["weaponType"].ToString());
            module.description = obj["description"].ToString();
            // Only armies with isAssemble equal to 1 read the four element columns. Every other
            // army keeps an empty elements collection.
            if (module.isAssemble == 1)//可组装出兵
            {
                // Each element column has the form id*count. For example, "101*3" splits into
                // ["101","3"] and adds element 101 with count 3. A column without '*' has no index
                // 1 and throws.
                string[] element1 = obj["element1"].ToString().Split('*');
                string[] element2 = obj["element2"].ToString().Split('*');
                string[] element3 = obj["element3"].ToString().Split('*');
                string[] element4 = obj["element4"].ToString().Split('*');

                module.elements.Add(NumBerUtil.StringToInt(element1[0]), NumBerUtil.StringToInt(element1[1]));
                module.elements.Add(NumBerUtil.StringToInt(element2[0]), NumBerUtil.StringToInt(element2[1]));
                module.elements.Add(NumBerUtil.StringToInt(element3[0]), NumBerUtil.StringToInt(element3[1]));
                module.elements.Add(NumBerUtil.StringToInt(element4[0]), NumBerUtil.StringToInt(element4[1]));
            }


            return module;
        }

        /// <summary>
        /// Returns the rows in file order and also fills the out dictionary keyed by armyId so
        /// callers can look rows up. The dictionary is created fresh on every call.
        /// </summary>
        public List<ArmyModule> createArmyModuleModuleList(JsonData obj, out Dictionary<int, ArmyModule> armyModuleDic)
        {
            JsonData data = obj;
            List<ArmyModule> list = new List<ArmyModule>();
            armyModuleDic = new Dictionary<int, ArmyModule>();
            int max = data.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData itemData = data[i];
                ArmyModule moduleItem = createArmyModuleModule(itemData);
                list.Add(moduleItem);

                // If two rows share an armyId, both stay in the list, but the dictionary keeps the
                // first one.
                if (!armyModuleDic.ContainsKey(moduleItem.armyId))
                    armyModuleDic.Add(moduleItem.armyId, moduleItem);
            }

            return list;




        }
        #region AttackTargetModule
        /// <summary>
        /// Each row gives an armyType and a dash-separated target string.
        /// </summary>
        public List<AttackTargetModule> createAttackTargetModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<AttackTargetModule> list = new List<AttackTargetModule>();


            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                AttackTargetModule moduleItem = new AttackTargetModule();
                moduleItem.armyType = int.Parse(itemData["armyType"].ToString());
                // For example, "2-3-5" fills target[0..2] with 2, 3 and 5. The values are written
                // into the target array the new module already holds, so a string with more parts
                // than that array's length throws.
                string[] targets = itemData["target"].ToString().Split('-');
                for (int j = 0; j < targets.Length; j++)
                {
                    moduleItem.target[j] = int.Parse(targets[j]);
                }
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyElementModule
        /// <summary>
        /// Besides building the list, this registers every element id in the shared
        /// GameData.Instance.itemDictionary with the value 107.
        /// </summary>
        public List<ArmyElementModule> createArmyElementModuleList(JsonData obj)
        {
            JsonData data = obj;
            Dictionary<int, int> dataDic = GameData.Instance.itemDictionary;
            List<ArmyElementModule> list = new List<ArmyElementModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                ArmyElementModule moduleItem = new ArmyElementModule();
                moduleItem.id = int.Parse(itemData["id"].ToString());
                moduleItem.name = itemData["name"].ToString();
                moduleItem.quality = int.Parse(itemData["quality"].ToString());
                list.Add(moduleItem);
                // An id that is already present keeps its earlier value, so the first table to
                // register an id wins.
                if (!dataDic.ContainsKey(moduleItem.id))
                    dataDic.Add(moduleItem.id, 107);

            }
            return list;
        }
        #endregion
        #region ArmyUpgradeModule
        /// <summary>
        /// Appends to GameData.Instance.armyUpgradeList and returns that same shared list, not a
        /// new one. Calling it twice appends the rows twice.
        /// </summary>
        public List<ArmyUpgradeModule> createArmyUpgradeModuleList(JsonData data)
        {
            List<ArmyUpgradeModule> list = GameData.Instance.armyUpgradeList;
            // beforeModule carries the running totals from one row to the next. The rows must
            // therefore come grouped per army in rising level order, with level 2 first.
            ArmyUpgradeModule beforeModule = new ArmyUpgradeModule();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                ArmyUpgradeModule moduleItem = new ArmyUpgradeModule();
                moduleItem.level = System.Int32.Parse(itemData["level"].ToString());
                moduleItem.needGold = System.Int32.Parse(itemData["needGold"].ToString());
                moduleItem.star = System.Int32.Parse(itemData["star"].ToString());
                moduleItem.needRefineLv = System.Int32.Parse(itemData["needRefineLv"].ToString());
                moduleItem.attack = System.Int32.Parse(itemData["attack"].ToString());
                moduleItem.hp = System.Int32.Parse(itemData["hp"].ToString());
                moduleItem.fireDefense = System.Int32.Parse(itemData["fireDefense"].ToString());
                moduleItem.magicDefense = System.Int32.Parse(itemData["magicDefense"].ToString());
                moduleItem.crit = System.Int32.Parse(itemData["crit"].ToString());
                moduleItem.tough = System.Int32.Parse(itemData["tough"].ToString());
                moduleItem.dodge = System.Int32.Parse(itemData["dodge"].ToString());


                // A level-2 row starts a new running total from its own values. For example, with
                // attack 10 at level 2 and 5 at level 3, sumAttack becomes 10 and then 15.
                if (moduleItem.level == 2)//此处传入数据为2表明该兵种非1级兵种而为2级兵种,用其自身初始化每一级的属性.
                {
                    beforeModule = new ArmyUpgradeModule();
                    moduleItem.sumAttack = beforeModule.sumAttack = moduleItem.attack;
                    moduleItem.sumCrit = beforeModule.sumCrit = moduleItem.crit;
                    moduleItem.sumDodge = beforeModule.sumDodge = moduleItem.dodge;
                    moduleItem.sumFireDefense = beforeModule.sumFireDefense = moduleItem.fireDefense;
                    moduleItem.sumHp = beforeModule.sumHp = moduleItem.hp;
                    moduleItem.sumMagicDefense = beforeModule.sumMagicDefense = moduleItem.magicDefense;
                    moduleItem.sumTough = beforeModule.sumTough = moduleItem.tough;
                }
                else
                {
                    // Every other row adds its own value to the running total and stores the
                    // result both on the row and on beforeModule. Rows that come before any
                    // level-2 row add onto the first beforeModule made above the loop.
                    moduleItem.sumAttack = beforeModule.sumAttack = beforeModule.sumAttack + moduleItem.attack;
                    moduleItem.sumCrit = beforeModule.sumCrit = beforeModule.sumCrit + moduleItem.crit;
                    moduleItem.sumDodge = beforeModule.sumDodge = beforeModule.sumDodge + moduleItem.dodge;
                    moduleItem.sumFireDefense = beforeModule.sumFireDefense = beforeModule.sumFireDefense + moduleItem.fireDefense;
                    moduleItem.sumMagicDefense = beforeModule.sumMagicDefense = beforeModule.sumMagicDefense + moduleItem.magicDefense;
                    moduleItem.sumHp = beforeModule.sumHp = beforeModule.sumHp + moduleItem.hp;
                    moduleItem.sumTough = beforeModule.sumTough = beforeModule.sumTough + moduleItem.tough;
                }
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyElementInfoModule
        /// <summary>
        /// Reads a JSON object whose keys are element ids and whose values are counts. For example,
        /// {"101": 4} gives elementId 101 with count 4.
        /// </summary>
        public List<ArmyElementInfoModule> createArmyElementInfoModuleList(JsonData obj)
        {
            List<ArmyElementInfoModule> retList = new List<ArmyElementInfoModule>();

            // An empty object returns at once with an empty list, before the IDictionary cast.
            if (obj.Count == 0)
                return retList;



            // A parse failure ends the loop early but keeps the entries already added, so callers
            // can get a partial list.
            try
            {

                foreach (DictionaryEntry item in (IDictionary)obj)
                {
                    ArmyElementInfoModule module = new ArmyElementInfoModule();

                    module.elementId = int.Parse(item.Key.ToString());
                    module.count = int.Parse(item.Value.ToString());
                    retList.Add(module);
                }
            }
            catch (Exception)
            {


            }


            return retList;

        }
        #endregion
        #region ArmyRefineModule
        /// <summary>
        /// Each refine row carries four element costs in id*count form, parsed the same way as the
        /// army row elements but with int.Parse.
        /// </summary>
        public List<ArmyRefineModule> createArmyRefineModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmyRefineModule> list = new List<ArmyRefineModule>();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                ArmyRefineModule moduleItem = new ArmyRefineModule();
                moduleItem.armyId = int.Parse(itemData["armyId"].ToString());
                moduleItem.refineTimes = int.Parse(itemData["refineTimes"].ToString());
                moduleItem.gold = int.Parse(itemData["gold"].ToString());
                string[] element1 = itemData["element1"].ToString().Split('*');
                string[] element2 = itemData["element2"].ToString().Split('*');
                string[] element3 = itemData["element3"].ToString().Split('*');
                string[] element4 = itemData["element4"].ToString().Split('*');

                // A column without '*' throws here, and no try block is around it, so one bad row
                // fails the whole table.
                moduleItem.elementes.Add(int.Parse(element1[0]), int.Parse(element1[1]));
                moduleItem.elementes.Add(int.Parse(element2[0]), int.Parse(element2[1]));
                moduleItem.elementes.Add(int.Parse(element3[0]), int.Parse(element3[1]));
                moduleItem.elementes.Add(int.Parse(element4[0]), int.Parse(element4[1]));
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyTypeModule
        /// <summary>
        /// Maps each armyType code to its display name. The list keeps file order and does not
        /// check for repeated codes.
        /// </summary>
        public List<ArmyTypeModule> createArmyTypeModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmyTypeModule> list = new List<ArmyTypeModule>();
            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                ArmyTypeModule moduleItem = new ArmyTypeModule();
                moduleItem.armyType = int.Parse(itemData["armyType"].ToString());
                moduleItem.armyName = itemData["armyName"].ToString();
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyInfoModule
        /// <summary>
        /// Builds each owned army with createArmyInfoModule. createPlayerViewInfoModule reuses this
        /// for a viewed player's fighting armies.
        /// </summary>
        public List<ArmyInfoModule> createArmyInfoModuleList(JsonData obj)
        {
            List<ArmyInfoModule> list = new List<ArmyInfoModule>();

            ArmyInfoModule module;
            for (int i = 0; i < obj.Count; i++)
            {
                JsonData itemData = obj[i];
                module = createArmyInfoModule(itemData);
                list.Add(module);
            }
            return list;
        }

        /// <summary>
        /// Reads one owned army from numbered keys. "1" stays a string id, "2" to "5" and "7" are
        /// ints, and "6" is the skill map read below.
        /// </summary>
        public ArmyInfoModule createArmyInfoModule(JsonData data)
        {
            ArmyInfoModule module = new ArmyInfoModule();

            module.id = data["1"].ToString();
            module.armyId = int.Parse(data["2"].ToString());
            module.position = int.Parse(data["3"].ToString());
            module.refineLevel = int.Parse(data["4"].ToString());
            module.removed = int.Parse(data["5"].ToString());
           
            module.level = int.Parse(data["7"].ToString());


            // skills is replaced with a new Hashtable that maps skillId to star, for example
            // {"12": 3} becomes 12 → 3. If reading or walking key "6" throws, the exception is
            // dropped and the module is still returned with whatever skills were added.
            try
            {
                JsonData skillsListItem = data["6"];
                module.skills = new Hashtable();
                foreach (DictionaryEntry item in (IDictionary)skillsListItem)
                {
                    int skillId = int.Parse(item.Key.ToString());
                    int star = int.Parse(item.Value.ToString());
                    module.skills.Add(skillId, star);
                }
            }
            catch (Exception)
            {


            }



            return module;
        }
        #endregion
        #region ArmySkillModule
        /// <summary>
        /// Builds skill config rows. The skill's army list is a comma-separated armyId column, such
        /// as "101,102", which becomes the armyIds array [101,102].
        /// </summary>
        public List<ArmySkillModule> createArmySkillModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmySkillModule> list = new List<ArmySkillModule>();

            char[] charAry = new char[] { ',' };
            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                int id = NumBerUtil.StringToInt(itemData["skillId"].ToString());
                // A skillId of zero or less ends the whole loop, not just this row, so any rows
                // after it are never read.
                if (id <= 0)
                    break;
                ArmySkillModule moduleItem = new ArmySkillModule();
                moduleItem.skillId = id;
                moduleItem.skillName = itemData["skillName"].ToString();            //名称
                moduleItem.star = NumBerUtil.StringToInt(itemData["star"].ToString());               //星级
                moduleItem.eId = NumBerUtil.StringToInt(itemData["eId"].ToString());                 //特效Id
                moduleItem.trigger = NumBerUtil.StringToInt(itemData["trigger"].ToString());             //触发方式 0 固定触发 1 攻击前触发  2 攻击后触发  3  被攻击前触发  4 被攻击后触发
                moduleItem.remark = itemData["remark"].ToString();               //显示提示
                moduleItem.selfCon = itemData["selfCon"].ToString();              //自身条件    属性列名-属性列値;属性列名-属性列値;枚举直接写枚列枚

                moduleItem.attackerCon = itemData["attackerCon"].ToString();          //攻击者条件
                moduleItem.targetCon = itemData["targetCon"].ToString();             //被攻击者条件
                moduleItem.statusTarget = NumBerUtil.StringToInt(itemData["statusTarget"].ToString());                   //1 全体人员  2 攻击者  3 被攻击者                 
               
                moduleItem.status = NumBerUtil.StringToInt(itemData["status"].ToString());       //buff状态
                moduleItem.specialResult = itemData["specialResult"].ToString();           //buff本身的特殊处理( 枚列$属性或枚列 ) 枚列后跟要处理的buff编号 再跟( + - = $属性 $属性 )
                moduleItem.target1 = NumBerUtil.StringToInt(itemData["target1"].ToString());              //作用目标1  1 全体人员  2 攻击者  3 被攻击者

                moduleItem.lastTarget1 = NumBerUtil.StringToInt(itemData["lastTarget1"].ToString());         //光环作用目标类型1
                moduleItem.lastBuff1 = NumBerUtil.StringToInt(itemData["lastBuff1"].ToString());       //兵种技能必有一个buffId
                moduleItem.nextAttTarget1 = NumBerUtil.StringToInt(itemData["nextAttTarget1"].ToString());        //下次攻击作用目标类型1
                moduleItem.nextAttResult1 = itemData["nextAttResult1"].ToString();           //下次攻击表达式计算  $Av类型是 att类型系数  $CritRate是 暴击率系数     最后的结果是 { a + (b * c) } 这样的数
                moduleItem.nextBeAttTarget1 = NumBerUtil.StringToInt(itemData["nextBeAttTarget1"].ToString());       //下次被攻击作用目标类型1
                moduleItem.nextBeAttResult1 = itemData["nextBeAttResult1"].ToString();        //下次被攻击表达式计算  $Av类型是 att类型系数  $CritRate是 暴击率系数     最后的结果是 { a + (b * c) } 这样的数
                moduleItem.nextAttackResult = itemData["nextAttackResult"].ToString();      //下次攻击的结果列名-結果値;                  (作用于攻击单位)
                moduleItem.isDebuff = NumBerUtil.StringToInt(itemData["isDebuff"].ToString());       //是否是负面状态0影响自己、1影响敌人

                moduleItem.needGold = NumBerUtil.StringToInt(itemData["needGold"].ToString());         //解锁花费金币
                // These two fields use int.Parse instead of NumBerUtil, so an empty cell here
                // throws while the NumBerUtil fields above are read through that helper.
                moduleItem.needItem1 = int.Parse(itemData["needItem1"].ToString());        //解锁消耗物品编号
                moduleItem.itemCount1 = int.Parse(itemData["itemCount1"].ToString());        //解锁消耗物品数量
                moduleItem.targetResult1 = itemData["targetResult1"].ToString();         //作用目标属性1
                // The column is split on commas and every piece goes through int.Parse. An empty
                // column splits into one empty string and throws.
                string armyIds = itemData["armyId"].ToString();
                string[] armyIdList = armyIds.Split(charAry);
                moduleItem.armyIds = new int[armyIdList.Length];
                for (int j = 0; j < armyIdList.Length; j++)
                {
                    moduleItem.armyIds[j] = int.Parse(armyIdList[j]);
                }
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmySellModule
        /// <summary>
        /// Maps each sell price row with four int columns and no cross-row checks.
        /// </summary>
        public List<ArmySellModule> createArmySellModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmySellModule> list = new List<ArmySellModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];

                ArmySellModule moduleItem = new ArmySellModule();
                moduleItem.star = int.Parse(itemData["star"].ToString());
                moduleItem.isGoldPrice = int.Parse(itemData["isGoldPrice"].ToString());
                moduleItem.currency = int.Parse(itemData["currency"].ToString());
                moduleItem.price = int.Parse(itemData["price"].ToString());

                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyBagModule
        /// <summary>
        /// Maps each army bag purchase row: the purchase count "times", the currency type, the
        /// price and the capacity gained, all parsed as int.
        /// </summary>
        public List<ArmyBagModule> createArmyBagModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmyBagModule> list = new List<ArmyBagModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];

                ArmyBagModule moduleItem = new ArmyBagModule();
                moduleItem.times = int.Parse(itemData["times"].ToString());
                moduleItem.type = int.Parse(itemData["type"].ToString());
                moduleItem.price = int.Parse(itemData["price"].ToString());
                moduleItem.count = int.Parse(itemData["count"].ToString());
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyRestraintModule
        /// <summary>
        /// Each row lists the army types this armyType counters, as a comma-separated string, along
        /// with a float damageRate.
        /// </summary>
        public List<ArmyRestraintModule> createArmyRestraintModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<ArmyRestraintModule> list = new List<ArmyRestraintModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];

                ArmyRestraintModule moduleItem = new ArmyRestraintModule();
                moduleItem.armyType = int.Parse(itemData["armyType"].ToString());
                moduleItem.damageRate = float.Parse(itemData["damageRate"].ToString());
                List<int> types = new List<int>();
                // For example, "2,4" gives restraintTypes [2,4]. An empty cell throws, because the
                // single empty piece fails int.Parse.
                string[] restraintType = itemData["restraintType"].ToString().Split(',');
                for (int j = 0; j < restraintType.Length; j++)
                {
                    types.Add(int.Parse(restraintType[j]));
                }
                moduleItem.restraintTypes = types;


                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #endregion
        #endregion


        #region commander

        #region CommanderModule

        /// <summary>
        /// Maps commander config rows. The "unlockCon" cell holds JSON text that is parsed again
        /// with JsonUtil.ToObject, and the "show" column fills isShow.
        /// </summary>
        public List<CommanderModule> createCommanderModuleList(JsonData obj)
        {
            List<CommanderModule> list = new List<CommanderModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                CommanderModule module = new CommanderModule();
                module.id = int.Parse(data["id"].ToString());
                module.name = data["name"].ToString();
                module.firstName = data["firstName"].ToString();
                module.englishName = data["englishName"].ToString();
                module.sex = data["sex"].ToString();
                module.special = data["special"].ToString();
                module.star = int.Parse(data["star"].ToString());
                module.unlockGold = int.Parse(data["unlockGold"].ToString());
                module.unlockCon = JsonUtil.ToObject(data["unlockCon"].ToString());
                module.unlockConDis = data["unlockConDis"].ToString();
                module.isShow = int.Parse(data["show"].ToString());

                list.Add(module);


            }

            return list;
        }
        #endregion


        #region ArmyRefineAttrModule
        /// <summary>
        /// Reads only the first row of the table. Its comma list of rates becomes attrFloats,
        /// shifted one place so that index 0 is always 0. For example, "0.1,0.2" gives [0, 0.1,
        /// 0.2], so the value at index n matches the nth entry in the list.
        /// </summary>
        public ArmyRefineAttrModule createArmyRefineAttrModule(JsonData obj)
        {

            ArmyRefineAttrModule module = new ArmyRefineAttrModule();

            char[] charAry = new char[] { ',' };
            string atts = obj[0]["refineAttrRates"].ToString();
            module.atts = atts.Split(charAry);
            module.attrFloats = new float[module.atts.Length+1];
            module.attrFloats[0] = 0;
            for (int i = 1; i < module.attrFloats.Length;i++ )
            {
                module.attrFloats[i] = float.Parse(module.atts[i-1]);
            }
            return module;
        }

        #endregion
        #region ArmyActionModuleDict
        /// <summary>
        /// Keys the result by armyId. A repeated armyId makes Dictionary.Add throw and stops the
        /// load. The two path fields are read with JsonUtil.getString instead of the indexer.
        /// </summary>
        public Dictionary<int, ArmyActionModule> createArmyActionModuleDict(JsonData obj)
        {

            Dictionary<int, ArmyActionModule> list = new Dictionary<int, ArmyActionModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                ArmyActionModule module = new ArmyActionModule();
                module.armyId = int.Parse(data["armyId"].ToString());
                module.animation = int.Parse(data["animation"].ToString());
                module.attackAnimation = int.Parse(data["attackAnimation"].ToString());
                module.attackScale = float.Parse(data["attackScale"].ToString());
                module.attackFinishAnimation = int.Parse(data["attackFinishAnimation"].ToString());
                module.attackFinishScale = float.Parse(data["attackFinishScale"].ToString());
                module.attackPath = JsonUtil.getString(data, "attackPath");
                module.beAttackPath = JsonUtil.getString(data, "beAttackPath");
                list.Add(module.armyId, module);


            }

            return list;
        }


        #endregion

        #region ArmySkillClientConfigModule
        /// <summary>
        /// Reads three int columns per skill and keeps file order.
        /// </summary>
        public List<ArmySkillClientConfigModule> createArmySkillClientConfigList(JsonData obj)
        {

            List<ArmySkillClientConfigModule> list = new List<ArmySkillClientConfigModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                ArmySkillClientConfigModule module = new ArmySkillClientConfigModule();
                module.skillId = int.Parse(data["skillId"].ToString());
                module.showType = int.Parse(data["showType"].ToString());
                module.dataType = int.Parse(data["dataType"].ToString());



                list.Add(module);


            }

            return list;
        }


        #endregion

        #region BattleSchoolPositionModuleDict

        /// <summary>
        /// Each "position" cell has the form x-y. For example, "3-5" gives posX 3 and posY 5. A
        /// repeated id throws on Add, and a cell without '-' throws on p[1].
        /// </summary>
        public Dictionary<int, BattleSchoolPositionModule> createBattleSchoolPositionModuleDict(JsonData obj)
        {

            Dictionary<int, BattleSchoolPositionModule> list = new Dictionary<int, BattleSchoolPositionModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolPositionModule module = new BattleSchoolPositionModule();
                module.id = int.Parse(data["id"].ToString());
                string[] p = data["position"].ToString().Split('-');
                module.posX = int.Parse(p[0]);
                module.posY = int.Parse(p[1]);
                list.Add(module.id, module);


            }

            return list;
        }


        #endregion
        #region CommanderSkillModule

        /// <summary>
        /// Maps commander skill rows through NumBerUtil. The display text in result comes from the
        /// "remark" column.
        /// </summary>
        public List<CommanderSkillModule> createCommanderSkillModuleList(JsonData obj)
        {

            List<CommanderSkillModule> list = new List<CommanderSkillModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                CommanderSkillModule module = new CommanderSkillModule();
                module.commanderId = NumBerUtil.StringToInt(data["commanderId"].ToString());
                module.skillId = NumBerUtil.StringToInt(data["skillId"].ToString());
                module.star = NumBerUtil.StringToInt(data["star"].ToString());
                module.name = data["name"].ToString();            //名称
                module.needLevel = NumBerUtil.StringToInt(data["needLevel"].ToString());        //需要等级
                module.level = NumBerUtil.StringToInt(data["level"].ToString());            //技能等级
                module.costGold = NumBerUtil.StringToInt(data["costGold"].ToString());         //花费金币
                module.result = data["remark"].ToString();          //显示提示（作用的结果）
                module.specialResult = data["specialResult"].ToString(); //作用本身的特殊处理( 枚列$属性或枚列 ) 枚列后跟要处理的buff编号 再跟( + - = $属性 $属性 )
                module.target1 = NumBerUtil.StringToInt(data["target1"].ToString());        //作用目标1  0 全体人员  1自己  2 除此之外的人 
                module.buffId1 = NumBerUtil.StringToInt(data["buffId1"].ToString());        //buffId
                module.buffId2 = NumBerUtil.StringToInt(data["buffId2"].ToString());        //次级buffId
                module.target2 = NumBerUtil.StringToInt(data["target2"].ToString());        //作用目标2
                module.isDebuff = NumBerUtil.StringToInt(data["isDebuff"].ToString());        //是否是负面状态0影响自己、1影响敌人
                // cdTime is optional. If reading it throws, the row is still added and cdTime
                // keeps its default value.
                try
                {
                    module.cdTime = NumBerUtil.StringToInt(data["cdTime"].ToString());        //cd时间
                }
                catch (Exception)
                {


                }
                list.Add(module);


            }

            return list;
        }

        #endregion

        #region CommanderInfoModule
        /// <summary>
        /// Builds every commander the player owns with createCommanderInfoModule, in array order.
        /// </summary>
        public List<CommanderInfoModule> createCommanderInfoModuleList(JsonData obj)
        {
            List<CommanderInfoModule> list = new List<CommanderInfoModule>();

            CommanderInfoModule module;
            for (int i = 0; i < obj.Count; i++)
            {
                JsonData itemData = obj[i];
                module = createCommanderInfoModule(itemData);
                list.Add(module);
            }
            return list;
        }

        /// <summary>
        /// Reads level, exp and rank counts from keys "1", "2" and "5" to "7". Key "3" holds
        /// learned skills, "4" holds talents per army and "8" holds learned talents, and each is
        /// read in its own try block.
        /// </summary>
        public CommanderInfoModule createCommanderInfoModule(JsonData data)
        {
            CommanderInfoModule module = new CommanderInfoModule();

            module.id = int.Parse(data["1"].ToString());
            module.level = int.Parse(data["2"].ToString());
            module.exp = int.Parse(data["5"].ToString());
            module.rankWinTimes = int.Parse(data["6"].ToString());
            module.rankFailTimes = int.Parse(data["7"].ToString());

            // Entries from key "3" are added with skill id as the key and level as the value. Any
            // exception ends this block and keeps the entries already added.
            try
            {
                JsonData learnedSkillsListItem = data["3"];

                for (int j = 0; j < learnedSkillsListItem.Count; j++)
                {
                    foreach (DictionaryEntry item in (IDictionary)learnedSkillsListItem)
                    {
                        module.learnedSkills.Add(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
                    }
                }

            }
            catch (Exception)
            {


            }

            // Each talent entry is an object: "1" is an armyId and "2" maps point ids to values. A
            // failure stops the remaining entries, but talents already added to
            // talentInfoModuleList stay.
            try
            {
                JsonData talentInfosData = data["4"];
                JsonData talentInfoItemData = null;
                for (int j = 0; j < talentInfosData.Count; j++)
                {
                    talentInfoItemData = talentInfosData[j];
                    CommanderTalentInfoModule disTalent = new CommanderTalentInfoModule();
                    disTalent.armyId = int.Parse(talentInfoItemData["1"].ToString());
                    JsonData disTalentInfoItemData = talentInfoItemData["2"];

                    foreach (DictionaryEntry item in (IDictionary)disTalentInfoItemData)
                    {
                        disTalent.points.Add(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
                    }
                    module.talentInfoModuleList.Add(disTalent);

                }
            }
            catch (Exception)
            {


            }
           


            // Fills learnedTalents from key "8" with the same pattern as the learned skills above.
            try
            {
                JsonData learnedTalents = data["8"];

                for (int j = 0; j < learnedTalents.Count; j++)
                {
                    foreach (DictionaryEntry item in (IDictionary)learnedTalents)
                    {
                        module.learnedTalents.Add(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
                    }
                }

            }
            catch (Exception)
            {


            }


            return module;
        }


        #endregion
        #region CommanderTalentModule

        /// <summary>
        /// Maps talent rows. attType is read from the "attrType" column, and attrRate is parsed as
        /// a float.
        /// </summary>
        public List<CommanderTalentModule> createCommanderTalentModuleList(JsonData obj)
        {
            List<CommanderTalentModule> list = new List<CommanderTalentModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                CommanderTalentModule module = new CommanderTalentModule();
                module.commanderId = int.Parse(data["commanderId"].ToString());
                module.armyGroupType = int.Parse(data["armyGroupType"].ToString());
                module.attType = int.Parse(data["attrType"].ToString());
                module.attrRate = float.Parse(data["attrRate"].ToString());
                module.talentId = int.Parse(data["talentId"].ToString());



                list.Add(module);


            }

            return list;
        }


        #endregion
        #region AssembleRuleModule

        /// <summary>
        /// Appends to the shared GameData.Instance.assembleRuleModuleList and returns that same
        /// list, so calling it again adds the rows again.
        /// </summary>
        public List<AssembleRuleModule> createAssembleRuleModulelist(JsonData obj)
        {
            List<AssembleRuleModule> list = GameData.Instance.assembleRuleModuleList;
            AssembleRuleModule module = null;
            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                module = new AssembleRuleModule();
                // Add is the last step in the try block, so a row with any unparsable column is
                // skipped completely instead of being added half-filled.
                try
                {
                    module.itemCode = int.Parse(data["itemCode"].ToString());
                    module.costGold = int.Parse(data["costGold"].ToString());
                    module.needItem1 = int.Parse(data["needItem1"].ToString());
                    module.itemCount1 = int.Parse(data["itemCount1"].ToString());
                    list.Add(module);
                }
                catch (Exception)
                {


                }



            }

            return list;
        }


        #endregion
        #region CommanderLvExpModule

        /// <summary>
        /// Reads a level, its exp and ten fixed hp columns, hp101 to hp110, per row. A table
        /// missing any of these columns throws.
        /// </summary>
        public List<CommanderLvExpModule> createCommanderLvExpModuleList(JsonData obj)
        {
            List<CommanderLvExpModule> list = new List<CommanderLvExpModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                CommanderLvExpModule module = new CommanderLvExpModule();

                module.level = int.Parse(data["level"].ToString());
                module.exp = int.Parse(data["exp"].ToString());
                module.hp101 = int.Parse(data["hp101"].ToString());
                module.hp102 = int.Parse(data["hp102"].ToString());
                module.hp103 = int.Parse(data["hp103"].ToString());
                module.hp104 = int.Parse(data["hp104"].ToString());
                module.hp105 = int.Parse(data["hp105"].ToString());
                module.hp106 = int.Parse(data["hp106"].ToString());
                module.hp107 = int.Parse(data["hp107"].ToString());
                module.hp108 = int.Parse(data["hp108"].ToString());
                module.hp109 = int.Parse(data["hp109"].ToString());
                module.hp110 = int.Parse(data["hp110"].ToString());


                list.Add(module);


            }

            return list;
        }


        #endregion
        #endregion


        #region exchange
        /// <summary>
        /// Maps each exchange row with four int columns and keeps file order.
        /// </summary>
        public List<BulletExchangeModule> createBulletExchangeModuleList(JsonData obj)
        {
            List<BulletExchangeModule> list = new List<BulletExchangeModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BulletExchangeModule module = new BulletExchangeModule();
                module.itemId = int.Parse(data["itemId"].ToString());
                module.star = int.Parse(data["star"].ToString());
                module.type = int.Parse(data["type"].ToString());
                module.price = int.Parse(data["price"].ToString());


                list.Add(module);


            }

            return list;
        }
        #endregion
        #region item
        #region prop
        /// <summary>
        /// Like createArmyElementModuleList, this registers every prop id in
        /// GameData.Instance.itemDictionary, here with the value 118. Ids that are already present
        /// keep their earlier value.
        /// </summary>
        public List<PropModule> createPropModuleList(JsonData obj)
        {
            Dictionary<int, int> dataDic = GameData.Instance.itemDictionary;
            List<PropModule> list = new List<PropModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                PropModule module = new PropModule();
                module.id = int.Parse(data["id"].ToString());
                module.star = int.Parse(data["star"].ToString());
                module.name = data["name"].ToString();
                module.remark = data["remark"].ToString();
                module.subType = int.Parse(data["subType"].ToString());

                list.Add(module);

                if (!dataDic.ContainsKey(module.id))
                    dataDic.Add(module.id, 118);

            }

            return list;
        }


        #endregion


        #region drawModule
        /// <summary>
        /// Maps draw config rows with six int columns each.
        /// </summary>
        public List<DrawModule> createDrawModuleList(JsonData obj)
        {
            List<DrawModule> list = new List<DrawModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                DrawModule module = new DrawModule();
                module.id = int.Parse(data["id"].ToString());
                module.buyType = int.Parse(data["buyType"].ToString());
                module.currency = int.Parse(data["currency"].ToString());
                module.amount = int.Parse(data["amount"].ToString());
                module.price = int.Parse(data["price"].ToString());
                module.drawTimes = int.Parse(data["drawTimes"].ToString());
                list.Add(module);


            }

            return list;
        }


        #endregion


        #region PropInfoModule
        /// <summary>
        /// Reads a JSON object that maps prop id to count. An empty object returns an empty list
        /// straight away, and a parse failure keeps the entries read so far.
        /// </summary>
        public List<PropInfoModule> createPropInfoModuleList(JsonData obj)
        {
            List<PropInfoModule> retList = new List<PropInfoModule>();

            if (obj.Count == 0)
                return retList;

            try
            {
                foreach (DictionaryEntry item in (IDictionary)obj)
                {
                    PropInfoModule module = new PropInfoModule();
                    module.propId = int.Parse(item.Key.ToString());
                    module.count = int.Parse(item.Value.ToString());
                    retList.Add(module);
                }
            }
            catch (Exception)
            {


            }


            return retList;

        }
        #endregion
        #endregion


        #region fight

        /// <summary>
        /// Each element holds "1" the army info id, "2" the armyId and "3" the number of units.
        /// </summary>
        public List<FightingArmyModule> createFightingArmyModuleList(JsonData obj)
        {
            List<FightingArmyModule> list = new List<FightingArmyModule>();

            FightingArmyModule armyModule;
            for (int i = 0; i < obj.Count; i++)
            {

                JsonData itemData = obj[i];
                // Entries with a count of 0 are skipped, so the list holds only armies that
                // actually have units.
                if (int.Parse(itemData["3"].ToString()) == 0)
                    continue;
                armyModule = createFightingArmyModule(int.Parse(itemData["3"].ToString()), itemData["1"].ToString(), int.Parse(itemData["2"].ToString()));
                list.Add(armyModule);

            }
            return list;
        }


        /// <summary>
        /// The army config is looked up by armyId through GameData.Instance.controller, so the army
        /// table must be loaded first. The result of that lookup is stored as it is.
        /// </summary>
        public FightingArmyModule createFightingArmyModule(int num, string armyInfoId, int armyId)
        {
            FightingArmyModule module = new FightingArmyModule()
            {
                num = num,
                armyInfoId = armyInfoId,
                armyModule = GameData.Instance.controller.getArmyModuleItem(armyId)
            };

            return module;
        }
        #endregion
        #region blackMarket
        #region BlackMarketInfoModule
        /// <summary>
        /// Maps the black market slots from numbered keys: market id, status, current count and
        /// expire time.
        /// </summary>
        public List<BlackMarketInfoModule> createBlackMarketInfoModuleList(JsonData obj)
        {
            List<BlackMarketInfoModule> list = new List<BlackMarketInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BlackMarketInfoModule module = new BlackMarketInfoModule();
                module.marketId = int.Parse(data["1"].ToString());
                module.status = int.Parse(data["2"].ToString());
                module.currCount = int.Parse(data["3"].ToString());
                module.expireTime = int.Parse(data["4"].ToString());
                list.Add(module);


            }

            return list;
        }
        #endregion
        #region BlackMarketChooseInfoModule
        /// <summary>
        /// Maps who chose which slot and in what order: "1" is the player name, "2" the position
        /// and "3" the order.
        /// </summary>
        public List<BlackMarketChooseInfoModule> createBlackMarketChooseInfoModuleList(JsonData obj)
        {
            List<BlackMarketChooseInfoModule> list = new List<BlackMarketChooseInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BlackMarketChooseInfoModule module = new BlackMarketChooseInfoModule();
                module.playerName = data["1"].ToString();
                module.position = int.Parse(data["2"].ToString());
                module.order = int.Parse(data["3"].ToString());
                list.Add(module);


            }

            return list;
        }
        #endregion
        #region BlackMarketItemInfoModule
        /// <summary>
        /// Maps the goods on offer. Key "4" gives the item's data type.
        /// </summary>
        public List<BlackMarketItemInfoModule> createBlackMarketItemInfoModuleList(JsonData obj)
        {
            List<BlackMarketItemInfoModule> list = new List<BlackMarketItemInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BlackMarketItemInfoModule module = new BlackMarketItemInfoModule();
                module.itemId = int.Parse(data["1"].ToString());
                module.currency = int.Parse(data["2"].ToString());
                module.price = int.Parse(data["3"].ToString());
                module.dataType = int.Parse(data["4"].ToString());
                // A dataType of 0 means the server sent none, so it is looked up for the itemId
                // through the controller instead.
                if (module.dataType == 0)
                    module.dataType = GameData.Instance.controller.getItemDataType(module.itemId);

                module.position = int.Parse(data["5"].ToString());

                list.Add(module);


            }

            return list;
        }
        #endregion


        #region BlackMarketBuyInfoModule
        /// <summary>
        /// Maps a purchase result: "1" is the buyer, "2" the item position, "3" and "4" the next
        /// order and player, and "5" the times left.
        /// </summary>
        public List<BlackMarketBuyInfoModule> createBlackMarketBuyInfoModuleList(JsonData obj)
        {
            List<BlackMarketBuyInfoModule> list = new List<BlackMarketBuyInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BlackMarketBuyInfoModule module = new BlackMarketBuyInfoModule();
                module.player = data["1"].ToString();
                module.itemPos = int.Parse(data["2"].ToString());
                module.nextOrder = int.Parse(data["3"].ToString());
                module.nextPlayer = data["4"].ToString();
                module.leftTimes = int.Parse(data["5"].ToString());
                list.Add(module);

            }

            return list;
        }
        #endregion

        #endregion

        #region officer


        #region OfficerModule

        /// <summary>
        /// The "luckyVal" cell has the form min-max. For example, "10-20" gives minLuckyVal 10 and
        /// maxLuckyVal 20. A cell without '-' throws.
        /// </summary>
        public OfficerModule createOfficerModule(JsonData obj)
        {
            OfficerModule module = new OfficerModule();

            module.officerId = int.Parse(obj["officerId"].ToString());
            module.name = obj["name"].ToString();
            module.enName = obj["enName"].ToString();
            module.sex = obj["sex"].ToString();
            module.country = obj["country"].ToString();
            module.needGold = int.Parse(obj["needGold"].ToString());
            module.needDiamond = int.Parse(obj["needDiamond"].ToString());
            string[] p = obj["luckyVal"].ToString().Split('-');
            module.minLuckyVal = int.Parse(p[0]);
            module.maxLuckyVal = int.Parse(p[1]);
            module.maxPower = int.Parse(obj["maxPower"].ToString());
            module.desc = obj["desc"].ToString();
            return module;
        }

        /// <summary>
        /// Builds each officer with createOfficerModule, in array order.
        /// </summary>
        public List<OfficerModule> createOfficerModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<OfficerModule> list = new List<OfficerModule>();
            int max = data.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData itemData = data[i];
                OfficerModule moduleItem = createOfficerModule(itemData);
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region ArmyHurtModule
        /// <summary>
        /// Maps each damage row to an ArmyHurtData with five int columns, using the key names
        /// exactly as they appear in the data.
        /// </summary>
        public List<ArmyHurtData> createHurtModuleList(JsonData jsData)
        {
            List<ArmyHurtData> list = new List<ArmyHurtData>();
            for (int i = 0; i < jsData.Count; i++)
            {
                JsonData itemData = jsData[i];

                ArmyHurtData dd = new ArmyHurtData();
                dd.armId = int.Parse(itemData["armId"].ToString());
                dd.armType = int.Parse(itemData["armType"].ToString());
                dd.targetAramyId = int.Parse(itemData["targetAramyId"].ToString());
                dd.targetArmyType = int.Parse(itemData["targetArmyType"].ToString());
                dd.value = int.Parse(itemData["value"].ToString());
                list.Add(dd);

            }
            return list;
        }
        #endregion
        #region OfficerGeniusData
        /// <summary>
        /// Each row has "amryType", "dataType" and numbered officer columns "101", "102" and so on.
        /// Each officer column lists entries separated by commas, each in the form type:value or
        /// just type.
        /// </summary>
        public List<OfficerGeniusData> createOfficerGeniusData(JsonData jsData)
        {
            List<OfficerGeniusData> list = new List<OfficerGeniusData>();
            for (int i = 0; i < jsData.Count; i++)
            {
                JsonData itemData = jsData[i];

                OfficerGeniusData dd = new OfficerGeniusData();
                // The entry is added to the list before it is filled. Because of that, a parse
                // failure later in the row throws out of the method with a half-filled entry
                // already in the local list.
                list.Add(dd);

                dd.amryType = int.Parse(itemData["amryType"].ToString());
                dd.dataType = int.Parse(itemData["dataType"].ToString());
                char[] split = new char[] { ',' };

                char[] split2 = new char[] { ':' };

                // endPos is Count − 2 because the two type columns are not officer columns. For
                // example, Count 12 lets j run from 1 to 10, which reads keys "101" to "110".
                int endPos = itemData.Count - 2;
                dd.geniusType.Clear();

                for (int j = 1; j < itemData.Count; j++)
                {
                    if (j > endPos)
                        break;
                    string keyValue = "";
                    // For j below 10 the key is "10" plus j, such as "109". From 10 on it is "1"
                    // plus j, such as "110", so both forms give three digits for j up to 99.
                    if (j < 10)
                        keyValue = "10" + j;
                    else
                        keyValue = "1" + j;

                    string[] inData = itemData[keyValue].ToString().Split(split);
                    for (int k = 0; k < inData.Length; k++)
                    {
                        string[] geData = inData[k].ToString().Split(split2);
                        GeniusItem gi = new GeniusItem();
                        gi.officerId = int.Parse(keyValue.ToString());
                        // "3:0.5" gives geniusType 3 with value 0.5. A plain "7" gives geniusType
                        // 7 and reuses 7 as its value. Each item's officerId is the column key as
                        // an int, such as 101.
                        if (geData.Length > 1)
                        {
                            gi.geniusType = int.Parse(geData[0].ToString());
                            gi.value = float.Parse(geData[1].ToString());
                        }
                        else
                        {
                            gi.geniusType = int.Parse(geData[0].ToString());
                            gi.value = gi.geniusType;
                        }

                        dd.geniusType.Add(gi);

                    }
                }


            }

            return list;

        }
        #endregion
        #endregion
        #region pve
        /// <summary>
        /// Maps a PVE level row with its three star descriptions and rewards.
        /// </summary>
        public PveModule createPveModule(JsonData obj)
        {
            PveModule module = new PveModule();

            module.id = int.Parse(obj["id"].ToString());
            module.levelName = obj["levelName"].ToString();
            module.fontId = int.Parse(obj["fontId"].ToString());
            module.firstAward = int.Parse(obj["firstAward"].ToString());
            module.officerWinExp = int.Parse(obj["officerWinExp"].ToString());
            module.officerLoseExp = int.Parse(obj["officerLoseExp"].ToString());

            module.oneDesc = obj["oneDesc"].ToString();
            module.oneAward = int.Parse(obj["oneAward"].ToString());

            module.twoDesc = obj["twoDesc"].ToString();
            module.twoAward = int.Parse(obj["twoAward"].ToString());

            module.threeDesc = obj["threeDesc"].ToString();
            module.threeAward = int.Parse(obj["threeAward"].ToString());


            // Builds exactly five fighting armies from the columns armyInfoId1..5 and armyId1..5.
            // The slot number 1 to 5 is passed as num, and each army is looked up through the
            // controller as in createFightingArmyModule.
            List<FightingArmyModule> fmList = new List<FightingArmyModule>();


            fmList.Add(createFightingArmyModule(1, obj["armyInfoId1"].ToString(), int.Parse(obj["armyId1"].ToString())));
            fmList.Add(createFightingArmyModule(2, obj["armyInfoId2"].ToString(), int.Parse(obj["armyId2"].ToString())));
            fmList.Add(createFightingArmyModule(3, obj["armyInfoId3"].ToString(), int.Parse(obj["armyId3"].ToString())));
            fmList.Add(createFightingArmyModule(4, obj["armyInfoId4"].ToString(), int.Parse(obj["armyId4"].ToString())));
            fmList.Add(createFightingArmyModule(5, obj["armyInfoId5"].ToString(), int.Parse(obj["armyId5"].ToString())));
            module.fightModuleList = fmList;





            return module;
        }

        /// <summary>
        /// Builds each level with createPveModule. Because each call looks up armies, the army
        /// config must already be loaded.
        /// </summary>
        public List<PveModule> createPveModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<PveModule> list = new List<PveModule>();
            int max = data.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData itemData = data[i];
                PveModule moduleItem = createPveModule(itemData);
                list.Add(moduleItem);
            }
            return list;
        }
        #endregion
        #region payDiamond
        /// <summary>
        /// Builds each diamond pack with createDiamondModule, in array order.
        /// </summary>
        public List<DiamondModule> createDiamondModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<DiamondModule> list = new List<DiamondModule>();
            int max = data.Count;
            for (int i = 0; i < max; i++)
            {
                JsonData itemData = data[i];
                DiamondModule moduleItem = createDiamondModule(itemData);
                list.Add(moduleItem);
            }
            return list;
        }
        /// <summary>
        /// Uses an object initializer. Any of the five int columns failing to parse throws before
        /// the module exists.
        /// </summary>
        public DiamondModule createDiamondModule(JsonData obj)
        {
            DiamondModule module = new DiamondModule()
            {
                id = int.Parse(obj["id"].ToString()),
                price = int.Parse(obj["price"].ToString()),
                diamond = int.Parse(obj["diamond"].ToString()),
                firstGift = int.Parse(obj["firstGift"].ToString()),
                otherGift = int.Parse(obj["otherGift"].ToString())
            };

            return module;
        }
        #endregion

        #region VipLevel
        /// <summary>
        /// Maps VIP level rows. Besides the scalar limits, each row holds two comma-separated id
        /// lists.
        /// </summary>
        public List<VipLevelModule> createVipLevelModule(JsonData obj)
        {
            JsonData data = obj;
            List<VipLevelModule> list = new List<VipLevelModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                VipLevelModule module = new VipLevelModule();
                module.level = int.Parse(itemData["level"].ToString());
                module.needCash = int.Parse(itemData["needCash"].ToString());
                module.taskTimes = int.Parse(itemData["taskTimes"].ToString());
                module.openTrade = int.Parse(itemData["openTrade"].ToString());
                module.tradeTimes = int.Parse(itemData["tradeTimes"].ToString());
                module.blkmktTimes = int.Parse(itemData["blkmktTimes"].ToString());
                module.mltyrkgnGdTimes = int.Parse(itemData["mltyrkgnGdTimes"].ToString());
                module.fstMarshalDmd = int.Parse(itemData["fstMarshalDmd"].ToString());
                module.buySpTimes = int.Parse(itemData["buySpTimes"].ToString());
                module.buyMilitaryTimes = int.Parse(itemData["buyMilitaryTimes"].ToString());
                // For example, "101,102" gives presentArmys [101,102]. An empty cell splits to one
                // empty string and throws in int.Parse, and the same applies to unlockCommanders
                // below.
                string[] presentArmysAry = itemData["presentArmys"].ToString().Split(',');
                List<int> pArmyInfoModule = new List<int>();
                for (int j = 0; j < presentArmysAry.Length; j++)
                {
                    pArmyInfoModule.Add(int.Parse(presentArmysAry[j].ToString()));
                }

                module.presentArmys = pArmyInfoModule;

                string[] unlockCommanderAry = itemData["unlockCommanders"].ToString().Split(',');
                List<int> unlockModuleList = new List<int>();
                for (int j = 0; j < unlockCommanderAry.Length; j++)
                {
                    unlockModuleList.Add(int.Parse(unlockCommanderAry[j].ToString()));
                }

                module.unlockCommanders = unlockModuleList;

                list.Add(module);

            }

            return list;
        }
        #endregion
        #region task
        #region taskModule
        /// <summary>
        /// Builds each task with createTaskModule and keeps file order.
        /// </summary>
        public List<TaskModule> createTaskModuleList(JsonData obj)
        {
            JsonData data = obj;
            List<TaskModule> list = new List<TaskModule>();

            for (int i = 0; i < data.Count; i++)
            {
                JsonData itemData = data[i];
                TaskModule module = createTaskModule(itemData);
                list.Add(module);
            }

            return list;
        }

        /// <summary>
        /// The display name comes from the "title" column, and kind is always set to 2.
        /// </summary>
        public TaskModule createTaskModule(JsonData obj)
        {
            TaskModule module = new TaskModule();


            module.taskId = int.Parse(obj["taskId"].ToString());
            module.name = obj["title"].ToString();
            module.remark = obj["remark"].ToString();
            module.kind = 2;
            module.quality = int.Parse(obj["quality"].ToString());
            module.finishDiamond = int.Parse(obj["finishDiamond"].ToString());

            PlayerConditionSetModule condition = new PlayerConditionSetModule();
            // finishCondition and finishMacro are cells that hold JSON text, so each is parsed
            // again before it is read.
            JsonData finishConditionData = JsonUtil.ToObject(obj["finishCondition"].ToString());
            JsonData intVarGE = finishConditionData["intVarGE"];

            // The intVarGE dictionary is created only when there is at least one condition. An
            // empty intVarGE object leaves that field as the new PlayerConditionSetModule had it.
            foreach (DictionaryEntry item in (IDictionary)intVarGE)
            {
                if (condition.intVarGE == null)
                    condition.intVarGE = new Dictionary<string, int>();
                condition.intVarGE.Add(item.Key.ToString(), int.Parse(item.Value.ToString()));
            }

            module.conditionSet = condition;

            PlayerMacroSetModule pm = new PlayerMacroSetModule();
            JsonData finishMacro = JsonUtil.ToObject(obj["finishMacro"].ToString());
            // Only addGold is read from the macro, and it must be present or the call throws.
            pm.addGold = int.Parse(finishMacro["addGold"].ToString());
            module.macroSet = pm;
            return module;
        }
        #endregion
        #region taskInfoModule
        /// <summary>
        /// Key "1" is an array of task ids in progress. Key "2" maps finished task ids to an int,
        /// and key "3" maps ids to strings. These fill doingTasks, doneTasks and doingCommanders.
        /// </summary>
        public TaskInfoModule createTaskInfoModule(JsonData obj)
        {
            TaskInfoModule taskInfo = new TaskInfoModule();
            JsonData doingTaskData = obj["1"];
            JsonData doneTaskData = obj["2"];
            JsonData doingCommanderData = obj["3"];
            // This array is read outside any try block, so a bad task id here throws out of
            // createTaskInfoModule and out of createPlayerInfoModule.
            for (int i = 0; i < doingTaskData.Count; i++)
            {
                taskInfo.doingTasks.Add(int.Parse(doingTaskData[i].ToString()));

            }

            // Each of the two maps is read in its own try block, so a failure in one map does not
            // stop the other.
            try
            {
                foreach (DictionaryEntry item in (IDictionary)doneTaskData)
                {
                    taskInfo.doneTasks.Add(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
                }

            }
            catch (Exception)
            {


            }


            try
            {
                foreach (DictionaryEntry item in (IDictionary)doingCommanderData)
                {
                    taskInfo.doingCommanders.Add(int.Parse(item.Key.ToString()), item.Value.ToString());
                }

            }
            catch (Exception)
            {


            }
            return taskInfo;
        }
        #endregion
        #endregion
        #region trade

        #region TradeInfoModuleList
        /// <summary>
        /// Maps trade listings from numbered keys "1" to "7". tradeId stays a string.
        /// </summary>
        public List<TradeInfoModule> createTradeInfoModuleList(JsonData obj)
        {
            List<TradeInfoModule> list = new List<TradeInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                TradeInfoModule module = new TradeInfoModule();
                module.tradeId = data["1"].ToString();
                module.playerName = data["2"].ToString();
                module.itemCode = int.Parse(data["3"].ToString());
                module.diamond = int.Parse(data["4"].ToString());
                module.status = int.Parse(data["5"].ToString());
                module.expireTime = int.Parse(data["6"].ToString());
                module.dataType = int.Parse(data["7"].ToString());
                // Only listings with dataType 103 carry an army in key "8". That key holds JSON
                // text, which is parsed again and read with createArmyInfoModule, and the wrapping
                // item always has count 1.
                if (module.dataType == 103)//道具兵种
                {
                    JsonData itemData = JsonUtil.ToObject(data["8"].ToString());
                    ItemInfoModule itemModule = new ItemInfoModule();
                    itemModule.itemId = module.itemCode;
                    itemModule.dataType = module.dataType;
                    itemModule.count = 1;
                    itemModule.armyInfoModule = createArmyInfoModule(itemData);
                    module.itemInfoModule = itemModule;

                }

                list.Add(module);
            }

            return list;
        }

        #endregion

        #region TradeDataInfo

        /// <summary>
        /// Only packages the two paging numbers. Nothing here checks that page is within totalPage.
        /// </summary>
        public TradeDataInfo createTradeDataInfo(int page, int totalPage)
        {
            TradeDataInfo info = new TradeDataInfo()
            {
                page = page,
                totalPage = totalPage
            };
            return info;
        }
        #endregion


        #endregion


        #region battle

        #region battleSchoolModule
        /// <summary>
        /// Maps battle school stages. leveNum goes through NumBerUtil, while the other numbers use
        /// int.Parse, and output1 to output5 stay raw strings.
        /// </summary>
        public List<BattleSchoolModule> createBattleSchoolModuleList(JsonData obj)
        {
            List<BattleSchoolModule> list = new List<BattleSchoolModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolModule module = new BattleSchoolModule();
                module.dataType = int.Parse(data["dataType"].ToString());
                module.bigId = int.Parse(data["bigId"].ToString());
                module.id = int.Parse(data["id"].ToString());
                module.prevId = int.Parse(data["prevId"].ToString());
                module.name = data["name"].ToString();
                module.diffcult = int.Parse(data["diffcult"].ToString());
                module.leveNum = NumBerUtil.StringToInt(data["leveNum"].ToString());
                module.winCommanderExp = int.Parse(data["winCommanderExp"].ToString());
                module.failCommanderExp = int.Parse(data["failCommanderExp"].ToString());
                module.output1 = data["output1"].ToString();
                module.output2 = data["output2"].ToString();
                module.output3 = data["output3"].ToString();
                module.output4 = data["output4"].ToString();
                module.output5 = data["output5"].ToString();
                module.spCost = int.Parse(data["spCost"].ToString());
                module.winGold = int.Parse(data["winGold"].ToString());
                module.clgTimes = int.Parse(data["clgTimes"].ToString());

                list.Add(module);

            }
            return list;
        }
        #endregion
        #region battleSchoolCommanderModule
        /// <summary>
        /// Maps the enemy commander for each stage id with int.Parse on every numeric column.
        /// </summary>
        public List<BattleSchoolCommanderModule> createBattleSchoolCommanderModuleList(JsonData obj)
        {
            List<BattleSchoolCommanderModule> list = new List<BattleSchoolCommanderModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolCommanderModule module = new BattleSchoolCommanderModule();
                module.id = int.Parse(data["id"].ToString());
                module.commanderId = int.Parse(data["commanderId"].ToString());
                module.commanderName = data["commanderName"].ToString();
                module.commanderLevel = int.Parse(data["commanderLevel"].ToString());
                module.skillLevel = int.Parse(data["skillLevel"].ToString());

                list.Add(module);
            }

            return list;
        }

        #endregion

        #region battleSchoolArmyModule

        /// <summary>
        /// Maps five armyId and refineTimes column pairs per row into fixed numbered fields.
        /// </summary>
        public List<BattleSchoolArmyModule> createBattleSchoolArmyModuleList(JsonData obj)
        {
            List<BattleSchoolArmyModule> list = new List<BattleSchoolArmyModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolArmyModule module = new BattleSchoolArmyModule();
                module.id = int.Parse(data["id"].ToString());
                module.armyId1 = int.Parse(data["armyId1"].ToString());
                module.refineTimes1 = int.Parse(data["refineTimes1"].ToString());
                module.armyId2 = int.Parse(data["armyId2"].ToString());
                module.refineTimes2 = int.Parse(data["refineTimes2"].ToString());
                module.armyId3 = int.Parse(data["armyId3"].ToString());
                module.refineTimes3 = int.Parse(data["refineTimes3"].ToString());
                module.armyId4 = int.Parse(data["armyId4"].ToString());
                module.refineTimes4 = int.Parse(data["refineTimes4"].ToString());
                module.armyId5 = int.Parse(data["armyId5"].ToString());
                module.refineTimes5 = int.Parse(data["refineTimes5"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion

        #region battleSchoolAwardModule
        /// <summary>
        /// Maps star rewards per big stage: item, count and gold.
        /// </summary>
        public List<BattleSchoolAwardModule> createBattleSchoolAwardModuleList(JsonData obj)
        {
            List<BattleSchoolAwardModule> list = new List<BattleSchoolAwardModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolAwardModule module = new BattleSchoolAwardModule();
                module.bigId = int.Parse(data["bigId"].ToString());
                module.star = int.Parse(data["star"].ToString());
                module.itemCode = int.Parse(data["itemCode"].ToString());
                module.itemCount = int.Parse(data["itemCount"].ToString());
                module.gold = int.Parse(data["gold"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion

        #region BattleSchoolInfoModule
        /// <summary>
        /// Maps the player's progress per stage: key "1" is the stage id and "2" the stars earned.
        /// </summary>
        public List<BattleSchoolInfoModule> createBattleSchoolInfoModuleList(JsonData obj)
        {
            List<BattleSchoolInfoModule> list = new List<BattleSchoolInfoModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleSchoolInfoModule module = new BattleSchoolInfoModule();
                module.id = int.Parse(data["1"].ToString());
                module.star = int.Parse(data["2"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion
        #region BattleGoldInfoModule
        /// <summary>
        /// Maps rows from numbered keys: level, name, commander id and commander level.
        /// </summary>
        public List<BattleGoldInfoModule> createBattleGoldInfoModuleList(JsonData obj)
        {
            List<BattleGoldInfoModule> list = new List<BattleGoldInfoModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleGoldInfoModule module = new BattleGoldInfoModule();
                module.level = int.Parse(data["1"].ToString());
                module.name = data["2"].ToString();
                module.commanderId = int.Parse(data["3"].ToString());
                module.commanderLevel = int.Parse(data["4"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion
        #region BattleExerciseRoomInfoModule
        /// <summary>
        /// Each room has a roomId in "1" and up to two players in "2" and "3".
        /// </summary>
        public List<BattleExerciseRoomInfoModule> createBattleExerciseRoomInfoModuleList(JsonData obj)
        {
            List<BattleExerciseRoomInfoModule> list = new List<BattleExerciseRoomInfoModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleExerciseRoomInfoModule module = new BattleExerciseRoomInfoModule();
                module.roomId = int.Parse(data["1"].ToString());
                // A seat that is missing or fails to parse is left unset instead of failing the
                // room, so player1 or player2 can be null.
                try
                {
                    module.player1 = createPlayerSimpleInfoModule(data["2"]);
                }
                catch (Exception)
                {


                }

                try
                {
                    module.player2 = createPlayerSimpleInfoModule(data["3"]);
                }
                catch (Exception)
                {


                }
                list.Add(module);
            }

            return list;
        }

        #endregion
        #region BattleMilitaryRankModule

        /// <summary>
        /// Maps military rank config with the star thresholds needed, rewarded and cleared for each
        /// rank.
        /// </summary>
        public List<BattleMilitaryRankModule> createBattleMilitaryRankModuleList(JsonData obj)
        {
            List<BattleMilitaryRankModule> list = new List<BattleMilitaryRankModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BattleMilitaryRankModule module = new BattleMilitaryRankModule();
                module.id = int.Parse(data["id"].ToString());
                module.name = data["name"].ToString();
                module.needStar = int.Parse(data["needStar"].ToString());
                module.rewardStar = int.Parse(data["rewardStar"].ToString());
                module.clearStar = int.Parse(data["clearStar"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion
        #region BattleMilitaryBuyModule
        /// <summary>
        /// A row that fails to parse is skipped. Because the module is built and added inside the
        /// try block, no half-filled row is added.
        /// </summary>
        public List<BattleMilitaryBuyModule> createBattleMilitaryBuyModuleList(JsonData obj)
        {
            List<BattleMilitaryBuyModule> list = new List<BattleMilitaryBuyModule>();


            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                try
                {
                    BattleMilitaryBuyModule module = new BattleMilitaryBuyModule();
                    module.buyTimes = int.Parse(data["buyTimes"].ToString());
                    module.diamond = int.Parse(data["diamond"].ToString());
                    module.gainTimes = int.Parse(data["gainTimes"].ToString());
                    list.Add(module);
                }
                catch (System.Exception)
                {


                }


            }

            return list;
        }

        #endregion
        #region BattleMilitaryrankInfoModule
        /// <summary>
        /// Reads seven numbered keys into the rank summary with an object initializer, so any bad
        /// value throws.
        /// </summary>
        public BattleMilitaryrankInfoModule createBattleMilitaryrankInfoModule(JsonData obj)
        {
            BattleMilitaryrankInfoModule module = new BattleMilitaryrankInfoModule()
            {
                militaryRank = int.Parse(obj["1"].ToString()),
                star = int.Parse(obj["2"].ToString()),
                rankWinTimes = int.Parse(obj["3"].ToString()),
                rankFailTimes = int.Parse(obj["4"].ToString()),
                continuousWinTimes = int.Parse(obj["5"].ToString()),
                myRank = int.Parse(obj["6"].ToString()),
                leftClgTimes = int.Parse(obj["7"].ToString())
            };
            return module;
        }

        #endregion
        #endregion
        #region pk

        #region pkSchoolFinish
        /// <summary>
        /// Reads the school battle result. Key "4" must be text that bool.Parse accepts.
        /// </summary>
        public PKSchoolFinishInfoModule createPKSchoolFinishInfoModule(JsonData obj)
        {
            PKSchoolFinishInfoModule module = new PKSchoolFinishInfoModule();
            module.id = int.Parse(obj["1"].ToString());
            module.diffcult = int.Parse(obj["2"].ToString());
            module.star = int.Parse(obj["3"].ToString());
            module.isWin = bool.Parse(obj["4"].ToString());
            module.gold = int.Parse(obj["5"].ToString());
            JsonData itemData = JsonUtil.getJsonData(obj, "6");

            // Items are optional: when JsonUtil.getJsonData gives null for key "6", items stays
            // null instead of being set to an empty list.
            module.items = itemData == null ? null : createItemInfoModuleList(itemData);
            return module;
        }

        /// <summary>
        /// Key "1" maps big stage ids to an awardBit int. A failure, including a missing key,
        /// returns the entries read so far.
        /// </summary>
        public List<BattleSchoolAwardInfoModule> createBattleSchoolAwardInfoModule(JsonData obj)
        {

            List<BattleSchoolAwardInfoModule> retData = new List<BattleSchoolAwardInfoModule>();
            try
            {
                BattleSchoolAwardInfoModule module;
                foreach (DictionaryEntry item in (IDictionary)obj["1"])
                {
                    module = new BattleSchoolAwardInfoModule();
                    module.bigId = int.Parse(item.Key.ToString());
                    module.awardBit = int.Parse(item.Value.ToString());
                    retData.Add(module);
                }
            }
            catch (System.Exception)
            {


            }


            return retData;
        }


        #endregion
        #region pkMilitaryFinish
        /// <summary>
        /// Reads ten numbered keys from the rank battle result. "1" is the win flag and must be
        /// text that bool.Parse accepts.
        /// </summary>
        public PKMilitaryFinishInfoModule createPKMilitaryFinishInfoModule(JsonData obj)
        {
            PKMilitaryFinishInfoModule module = new PKMilitaryFinishInfoModule()
            {
                isWin = bool.Parse(obj["1"].ToString()),
                militaryRank = int.Parse(obj["2"].ToString()),
                star = int.Parse(obj["3"].ToString()),
                rankWinTimes = int.Parse(obj["4"].ToString()),
                rankFailTimes = int.Parse(obj["5"].ToString()),
                continuousWinTimes = int.Parse(obj["6"].ToString()),
                myRank = int.Parse(obj["7"].ToString()),
                winTimesToday = int.Parse(obj["8"].ToString()),
                gold = int.Parse(obj["9"].ToString()),
                leftClgTimes = int.Parse(obj["10"].ToString())
            };
            return module;
        }
        #endregion


        #endregion

        #region activity
        #region ActivityModuleList
        /// <summary>
        /// Maps activity rows. isDisabled is true only when the column reads as 1, and the "result"
        /// cell holds JSON text that is parsed again.
        /// </summary>
        public List<ActivityModule> createActivityModuleList(JsonData obj)
        {
            List<ActivityModule> list = new List<ActivityModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                ActivityModule module = new ActivityModule();
                module.activityName = data["activityName"].ToString();
                module.activityCode = int.Parse(data["activityCode"].ToString());
                module.type = int.Parse(data["type"].ToString());
                module.subType = int.Parse(data["subType"].ToString());
                module.isActive = bool.Parse(data["isActive"].ToString());
                module.version = int.Parse(data["version"].ToString());
                module.isDisabled = JsonUtil.getInt(data, "isDisabled") == 1;
                module.onlineActTime = JsonUtil.getInt(data, "onlineActTime");
                GameData.Instance.playerInfo.loginTime = Time.time;
                module.timeRemark = JsonUtil.getString(data, "timeRemark");
                module.result = JsonUtil.ToObject(data["result"].ToString());
                list.Add(module);

            }
            return list;
        }

        #endregion

        #region OnlineGiftGivingModuleList
        /// <summary>
        /// Reads an object that maps goods ids to counts. goodsId keeps the key as a string instead
        /// of an int, and a parse failure keeps the gifts read so far.
        /// </summary>
        public List<OnlineGiftGivingModule> createOnlineGiftGivingModuleList(JsonData obj)
        {
            List<OnlineGiftGivingModule> retList = new List<OnlineGiftGivingModule>();

            OnlineGiftGivingModule module = null;
            try
            {
                foreach (DictionaryEntry item in (IDictionary)obj)
                {
                    module = new OnlineGiftGivingModule();
                    module.goodsId = item.Key.ToString();
                    module.num = int.Parse(item.Value.ToString());
                    retList.Add(module);
                }
            }
            catch (Exception)
            {


            }


            return retList;



        }

        #endregion
        #endregion

        #region mail
        #region MailModuleList
        /// <summary>
        /// Key "3" holds the mail body as JSON text. Its "content" field is required, and a missing
        /// one throws and stops the whole list.
        /// </summary>
        public List<MailModule> createMailModuleList(JsonData obj)
        {
            List<MailModule> list = new List<MailModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                MailModule module = new MailModule();
                module.mailId = data["1"].ToString();
                module.sendTime = int.Parse(data["2"].ToString());
                module.expireTime = int.Parse(data["4"].ToString());
                module.isRead = bool.Parse(data["5"].ToString());
                module.mailType = int.Parse(data["6"].ToString());
                JsonData contentData = JsonUtil.ToObject(data["3"].ToString());
                module.content = contentData["content"].ToString();

                // title, diamond, gold and items are each optional and each read in its own try
                // block, so a missing one keeps the module's default and the mail is still added.
                try
                {
                    module.title = contentData["title"].ToString();
                }
                catch (Exception)
                {


                }


                try
                {
                    module.diamond = int.Parse(contentData["diamond"].ToString());
                }
                catch (Exception)
                {


                }


                try
                {
                    module.gold = int.Parse(contentData["gold"].ToString());
                }
                catch (Exception)
                {


                }


                try
                {
                    module.itemList = createItemInfoModuleList(contentData["items"]);
                }
                catch (Exception)
                {


                }


                list.Add(module);
            }

            return list;
        }

        #endregion


        #region ItemInfoModuleList
        /// <summary>
        /// Reads an object that maps item id to count, and looks up each item's data type through
        /// the controller. A failure ends the loop but keeps the items read so far.
        /// </summary>
        public List<ItemInfoModule> createItemInfoModuleList(JsonData obj)
        {
            List<ItemInfoModule> retList = new List<ItemInfoModule>();

            try
            {
                ItemInfoModule module;
                foreach (DictionaryEntry item in (IDictionary)obj)
                {

                    module = new ItemInfoModule();
                    module.itemId = int.Parse(item.Key.ToString());
                    module.count = int.Parse(item.Value.ToString());
                    module.dataType = GameData.Instance.controller.getItemDataType(module.itemId);
                    retList.Add(module);
                }
            }
            catch (Exception)
            {


            }


            return retList;
        }
        #endregion


        #endregion

        #region firend



        #region FriendInfoModuleList
        /// <summary>
        /// Maps each friend from numbered keys. friendId stays a string, and "3" must be text that
        /// bool.Parse accepts.
        /// </summary>
        public List<FriendInfoModule> createFriendInfoModuleList(JsonData obj)
        {
            List<FriendInfoModule> list = new List<FriendInfoModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                FriendInfoModule module = new FriendInfoModule();
                module.friendName = data["1"].ToString();
                module.friendId = data["2"].ToString();
                module.isOnline = bool.Parse(data["3"].ToString());
                module.militaryRank = int.Parse(data["4"].ToString());
                list.Add(module);
            }

            return list;
        }

        #endregion
        #endregion
        #region message

        #region MessageModule
        /// <summary>
        /// Builds a chat message from sender, scope and content. It is always marked unread, since
        /// the data carries no read flag.
        /// </summary>
        public MessageModule createMessageModule(JsonData obj)
        {
            MessageModule module = new MessageModule();
            module.formName = obj["1"].ToString();
            module.scope = int.Parse(obj["2"].ToString());
            module.content = obj["3"].ToString();
            module.isRead = false;
            return module;
        }


        #endregion


        #endregion
        #region fightModule

        #region FightModule
        /// <summary>
        /// Key "1" is the map id, "4" the fight type, and "2" and "3" the two teams, each built
        /// with createFightTeamInfoModule.
        /// </summary>
        public FightInfoModule createFightInfoModule(JsonData obj)
        {
            FightInfoModule module = new FightInfoModule();
            module.mapId = obj["1"].ToString();
            module.fightType = int.Parse(obj["4"].ToString());
            JsonData team1Data = obj["2"];
            JsonData team2Data = obj["3"];
            module.teamInfo1 = createFightTeamInfoModule(team1Data);
            module.teamInfo2 = createFightTeamInfoModule(team2Data);
            return module;
        }

        /// <summary>
        /// The team name is read through JsonUtil.getString. currentHp starts equal to maxHp, so
        /// every team begins at full health.
        /// </summary>
        public FightTeamInfoModule createFightTeamInfoModule(JsonData obj)
        {
            FightTeamInfoModule module = new FightTeamInfoModule();
            module.commanderId = int.Parse(obj["1"].ToString());
            module.name = JsonUtil.getString(obj, "2");
            module.armys = createFightMemberInfoMoudleList(obj["3"]);
            module.cmdSkillLv = int.Parse(obj["4"].ToString());
            module.maxHp = int.Parse(obj["5"].ToString());
            module.currentHp = module.maxHp;
            module.maxXp = int.Parse(obj["6"].ToString());
            module.isPlayer = bool.Parse(obj["7"].ToString());
            return module;
        }
        #endregion



        #region FightMemberInfoMoudle
        /// <summary>
        /// Builds each army in a fight with createFightMemberInfoModule, in array order.
        /// </summary>
        public List<FightMemberInfoModule> createFightMemberInfoMoudleList(JsonData obj)
        {
            List<FightMemberInfoModule> list = new List<FightMemberInfoModule>();

            FightMemberInfoModule module;
            for (int i = 0; i < obj.Count; i++)
            {
                JsonData itemData = obj[i];
                module = createFightMemberInfoModule(itemData);
                list.Add(module);
            }
            return list;
        }

        /// <summary>
        /// Uses the same numbered layout as createArmyInfoModule, plus max hp in "8", start
        /// coordinates in "9" and "10", and an isCopy flag in "11" read with JsonUtil.getBool.
        /// </summary>
        public FightMemberInfoModule createFightMemberInfoModule(JsonData data)
        {
            FightMemberInfoModule module = new FightMemberInfoModule();

            module.id = data["1"].ToString();
            module.armyId = int.Parse(data["2"].ToString());
            module.position = int.Parse(data["3"].ToString());
            module.refineLevel = int.Parse(data["4"].ToString());
            module.removed = int.Parse(data["5"].ToString());
            module.maxHp = int.Parse(data["8"].ToString());
            module.initX = int.Parse(data["9"].ToString());
            module.initY = int.Parse(data["10"].ToString());
            module.isCopy = JsonUtil.getBool(data, "11");
            // currentHp is set from maxHp, so every member enters the fight at full health.
            module.currentHp = module.maxHp;

            // The skills map from key "6" is read the same way as in createArmyInfoModule, and any
            // failure is dropped here too.
            try
            {
                JsonData skillsListItem = data["6"];
                module.skills = new Hashtable();
                foreach (DictionaryEntry item in (IDictionary)skillsListItem)
                {
                    int skillId = int.Parse(item.Key.ToString());
                    int star = int.Parse(item.Value.ToString());
                    module.skills.Add(skillId, star);
                }
            }
            catch (Exception)
            {


            }



            return module;
        }
        #endregion

        #region PlayerBuySpCostModuleList
        /// <summary>
        /// Maps the stamina purchase price per purchase count. It indexes obj[i] once for each
        /// field instead of keeping a local copy.
        /// </summary>
        public List<PlayerBuySpCostModule> createPlayerBySpConstModule(JsonData obj)
        {
            List<PlayerBuySpCostModule> list = new List<PlayerBuySpCostModule>();
            PlayerBuySpCostModule module = null;
            for (int i = 0; i < obj.Count; i++)
            {
                module = new PlayerBuySpCostModule();
                module.times = int.Parse(obj[i]["times"].ToString());
                module.gainSp = int.Parse(obj[i]["gainSp"].ToString());
                module.cost = int.Parse(obj[i]["cost"].ToString());
                list.Add(module);
            }

            return list;
        }
        #endregion
        #region FightInfo
        public List<FightMemberInfo> createFightInfoModuleList(JsonData obj)
        {
            List<FightMemberInfo> list = new List<FightMemberInfo>();


            return list;
        }
        #endregion

        #region FightTriggerSkillByPosModule
        /// <summary>
        /// Reads a triggered skill event. The ids for self, attacker and target stay strings, and
        /// "5" is parsed as the int sn.
        /// </summary>
        public FightTriggerSkillInfoModule createFightTriggerSkillInfoModule(JsonData data)
        {
            FightTriggerSkillInfoModule module = new FightTriggerSkillInfoModule();

            module.skillId = int.Parse(data["1"].ToString());
            module.selfId = data["2"].ToString();
            module.attackerId = data["3"].ToString();
            module.targetId = data["4"].ToString();
            module.sn = int.Parse(data["5"].ToString());
            return module;
        }

        #endregion
        #region FightBuffInfuByPosModule
        /// <summary>
        /// Key "3" is an array of target ids. Each element is turned into a string with ToString
        /// and kept in order.
        /// </summary>
        public SkillInfluenceModule createSkillInfluenceModule(JsonData data)
        {
            SkillInfluenceModule module = new SkillInfluenceModule();
            module.skillId = int.Parse(data["1"].ToString());
            module.selfId = data["2"].ToString();

            JsonData itemData = data["3"];



            List<string> list = new List<string>();
            for (int i = 0; i < itemData.Count; i++)
            {
                string targetIdItem = itemData[i].ToString();

                list.Add(targetIdItem);
            }
            module.targetIds = list;

            return module;
        }
        #endregion
        #endregion
        #region BuffModule

        #region BuffConfigModuleList
        /// <summary>
        /// An empty status cell becomes 0 instead of going through int.Parse. The other text
        /// columns are kept raw.
        /// </summary>
        public List<BuffConfigModule> createBuffConfigModuleList(JsonData obj)
        {

            List<BuffConfigModule> list = new List<BuffConfigModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                BuffConfigModule module = new BuffConfigModule();
                module.buffId = int.Parse(data["buffId"].ToString());
                module.isDebuff = int.Parse(data["isDebuff"].ToString());
                module.status = data["status"].ToString() == string.Empty ? 0 : int.Parse(data["status"].ToString());
                module.durationInSec = int.Parse(data["durationInSec"].ToString());
                module.resultAttr = data["resultAttr"].ToString();
                module.rebirth = data["rebirth"].ToString();
                module.blastOnDie = data["blastOnDie"].ToString();


                list.Add(module);
            }

            return list;
        }
        #endregion
        #endregion
        #region PKAIModule
        /// <summary>
        /// The three data columns are each optional. They are read with JsonUtil.getJsonData, and
        /// createPKAIConfigDataModule turns a missing or empty cell into null.
        /// </summary>
        public List<PKAIConfigModule> createPKAIConfigModuleList(JsonData obj)
        {
            List<PKAIConfigModule> list = new List<PKAIConfigModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                PKAIConfigModule module = new PKAIConfigModule();
                module.commanderId = int.Parse(data["commanderId"].ToString());
                module.defaultMoveArmyType = int.Parse(data["defaultMoveArmyType"].ToString());
                module.useCommanderSkill = JsonUtil.getInt(data, "useCommanderSkill");
                module.data1 = createPKAIConfigDataModule(JsonUtil.getJsonData(data, "data1"));
                module.data2 = createPKAIConfigDataModule(JsonUtil.getJsonData(data, "data2"));
                module.data3 = createPKAIConfigDataModule(JsonUtil.getJsonData(data, "data3"));
                list.Add(module);
            }

            return list;
        }

        /// <summary>
        /// Returns null for a null or empty cell. Otherwise the cell's text is parsed as JSON
        /// holding a dataType, a probability and a config object.
        /// </summary>
        private PKAIConfigDataModule createPKAIConfigDataModule(JsonData obj)
        {
            if (obj== null || obj.ToString() == string.Empty)
                return null;
            PKAIConfigDataModule configData = new PKAIConfigDataModule();
            JsonData data = JsonUtil.ToObject(obj.ToString());
            configData.dataType = int.Parse(data["dataType"].ToString());
            configData.probability = JsonUtil.getFloat(data, "probability");
            JsonData itemData = data["config"];
            Hashtable configHash = new Hashtable();

            // Each config entry is stored as a string key with an int value, such as {"move": 2}
            // becoming "move" → 2. A repeated key throws.
            foreach (DictionaryEntry item in (IDictionary)itemData)
            {
                configHash.Add(item.Key.ToString(), int.Parse(item.Value.ToString()));
            }

            configData.configData = configHash;



            return configData;
        }
        #region GuideModule

        #region MaskModuleList
        /// <summary>
        /// Maps guide mask rectangles along with the screen size they were laid out for. isCorrect
        /// is true only when the column equals 1.
        /// </summary>
        public List<MaskModule> createGuideMaskModuleList(JsonData obj)
        {
            List<MaskModule> list = new List<MaskModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                MaskModule module = new MaskModule();
                module.id = int.Parse(data["id"].ToString());
                module.x = int.Parse(data["x"].ToString());
                module.y = int.Parse(data["y"].ToString());
                module.width = int.Parse(data["width"].ToString());
                module.height = int.Parse(data["height"].ToString());
                module.screenHeight = int.Parse(data["screenHeight"].ToString());
                module.screenWidth = int.Parse(data["screenWidth"].ToString());
                module.speakId = int.Parse(data["speakId"].ToString());
                module.isCorrect = int.Parse(data["isCorrect"].ToString()) == 1;
                list.Add(module);
            }

            return list;
        }
        #endregion
        #region SpeakModuleList
        /// <summary>
        /// Maps guide speech rows with speaker id, corner position, name and text.
        /// </summary>
        public List<SpeakModule> createGuideSpeakModuleList(JsonData obj)
        {
            List<SpeakModule> list = new List<SpeakModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                SpeakModule module = new SpeakModule();
                module.id = int.Parse(data["id"].ToString());
                module.personId = int.Parse(data["personId"].ToString());
                module.cornerPos = int.Parse(data["cornerPos"].ToString());
                module.personName = data["personName"].ToString();
                module.speakContent = data["speakContent"].ToString();
                list.Add(module);
            }
            return list;
        }
        #endregion
        #endregion


        #region atlasModule

        #region AltasDataModuleList
        /// <summary>
        /// Maps each "type" string to an AtlasType. A string other than the four listed leaves
        /// atlasType at the default of a new AtlasDataModule.
        /// </summary>
        public List<AtlasDataModule> createAltasDataModuleList(JsonData obj)
        {
            List<AtlasDataModule> list = new List<AtlasDataModule>();
            AtlasDataModule module = null;

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                module = new AtlasDataModule();
                switch (data["type"].ToString())
                {
                    case "commander":
                        module.atlasType = AtlasType.Commander;
                        break;
                    case "element":
                        module.atlasType = AtlasType.Element;
                        break;
                    case "skill":
                        module.atlasType = AtlasType.Skill;
                        break;
                    case "skillProp":
                        module.atlasType = AtlasType.skillProp;
                        break;
                    default:
                        break;
                }
                module.subTypeStr = data["subType"].ToString();
                module.commanderId = int.Parse(data["commanderId"].ToString());
                module.pathOfAltas = data["pathOfAltas"].ToString();

                list.Add(module);
            }

            return list;
        }
        #endregion

        #endregion
        #region version
        /// <summary>
        /// Keys each entry by its name along with its md5 and version. A repeated name makes
        /// Dictionary.Add throw and stops the load.
        /// </summary>
        public Dictionary<string, VersionModule> createVersionModuleDict(JsonData obj)
        {
            Dictionary<string, VersionModule> dict = new Dictionary<string, VersionModule>();

            for (int i = 0; i < obj.Count; i++)
            {
                JsonData data = obj[i];
                VersionModule module = new VersionModule();
                module.name = data["name"].ToString();
                module.md5 = data["md5"].ToString();
                module.version = int.Parse(data["version"].ToString());
                dict.Add(module.name, module);
            }

            return dict;
        }
        #endregion
        #endregion
    }
}
