/*
 * Keeps the tip-logo flags in GameData's gameState current for private chat, commanders, army
 * assembly, army refining and activities. Start registers five message handlers on this object,
 * caches the GameData parts, and then runs four of the handlers once so their flags start filled;
 * OnDestroy removes the same five listeners. Each handler recomputes its flag from GameData lists
 * and player values, may pop a guide whose button opens the commander view, and then sends a
 * matching "...Notice" message so listeners can redraw. The activity handler also stores the
 * activities with claimable rewards in gameData.awardActivityModuleList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LitJson;
using com.welnora.module.commander;
using core.utils;
using SingleInstance;
using com.welnora.view.commander;
using com.welnora.module.army;
using com.welnora.module.activity;
using com.welnora.module.common;
using com.welnora.module.user;
using com.welnora.module.prop;

/// <summary>
/// 功能提示标记控制器
/// </summary>
public class NewTipController : MonoBehaviour
{
    private GameData gameData;
    private GameDataController gameDataController;
    private GameState gameState;
    private PlayerInfo playerInfo;

    /// <summary>
    /// Lets the first checkActivityZXSLFinish call compute even when GameData already marks that
    /// activity finished.
    /// </summary>
    private bool isFirst = true;

    void Start()
    {
        initEvent();
        // initData must run before initUI, because the handlers called there read gameState,
        // playerInfo and gameDataController.
        initData();
        initUI();
    }

    private void initData()
    {
        gameData = GameData.Instance;
        gameDataController = gameData.controller;
        gameState = gameData.gameState;
        playerInfo = gameData.playerInfo;
    }

    /**
     * UI的初始化
     */
    private void initUI()
    {
        // The private chat handler is not run here, so its flag keeps whatever gameState holds
        // until the first tipLogoPrivateChatCall message.
        onCommanderCall(null);
        onArmyAssembleCall(null);
        onArmyRefineCall(null);
        onActivityCall(null);
    }

    /**
     * 监听事件初始化
     */
    private void initEvent()
    {
        MessageManger.addMessage("tipLogoPrivateChatCall", onChatPrivateCall, gameObject);
        MessageManger.addMessage("tipLogoCommanderCall", onCommanderCall, gameObject);
        MessageManger.addMessage("tipLogoArmyAssembleCall", onArmyAssembleCall, gameObject);
        MessageManger.addMessage("tipLogoArmyRefineCall", onArmyRefineCall, gameObject);
        MessageManger.addMessage("tipLogoActivityCall", onActivityCall, gameObject);
    }

    /// <summary>
    /// Removes the five listeners that initEvent registered, keyed by this gameObject.
    /// </summary>
    private void OnDestroy()
    {
        MessageManger.remove("tipLogoPrivateChatCall", gameObject);
        MessageManger.remove("tipLogoCommanderCall", gameObject);
        MessageManger.remove("tipLogoArmyAssembleCall", gameObject);
        MessageManger.remove("tipLogoArmyRefineCall", gameObject);
        MessageManger.remove("tipLogoActivityCall", gameObject);
    }

    private void onChatPrivateCall( params System.Object[] datas )
    {
        // The flag is set only while the chat view is not open.
        GameObject scene = Singleton<SceneManger>.Instance.getScene("prefabs/chat/ChatViewPrefab");
        if (scene == null)
        {
            gameState.isFriendNewTipLogoShow = true;
        }
        else
        {
            gameState.isFriendNewTipLogoShow = false;
        }
        MessageManger.sendMessage("tipLogoPrivateChatNotice", null);
    }

    /**
     *  指挥官提示
     */
    private void onCommanderCall(params System.Object[] datas)
    {
        GameObject commanderViewObject = Singleton<SceneManger>.Instance.getScene("prefabs/commander/CommanderViewPrefab");

        // Both checks run before the view test, so their guide popups can appear even while the
        // commander view is open, as long as isShowGuide is set.
        bool isUnlock = checkUnlockCommander();
        bool isUsedTalent = checkTalentPointsAndSkillUpgrade();

        if (commanderViewObject != null)
        {
            
            gameState.isCommanderTipLogoShow = false;
        }
        else
        {
            if (isUnlock)
            {
                gameState.isCommanderTipLogoShow = true;
            }else if (isUsedTalent) {
                gameState.isCommanderTipLogoShow = true;
            }
            else
            {
                gameState.isCommanderTipLogoShow = false;
            }
        }
        // isShowGuide is cleared after the checks, so the commander guides appear only on a call
        // made while it is true, and that call turns it off.
        GameData.Instance.gameState.isShowGuide = false;
        MessageManger.sendMessage("tipLogoCommanderNotice", null);
    }

    /**
     * 是否存在可以解锁的角色
     */
    private bool checkUnlockCommander() {
        List<CommanderModule> commanderModuleList = GameData.Instance.commanderModuleList;
        for (int i = 0; i < commanderModuleList.Count; i++) {
            CommanderModule commanderModule = commanderModuleList[i];
            // Only commanders the player does not own yet and whose unlockGold is within the
            // player's gold are checked. The first one whose condition passes returns true.
            if (commanderModule.unlockGold <= gameData.playerInfo.gold &&
                gameDataController.getCommanderInfoModule(commanderModule.id) == null) {
                JsonData unlocks = commanderModule.unlockCon;
                int needValue = 0;
                int currentValue = 0;
                // needValue and currentValue are overwritten for each entry, so the final
                // comparison uses the values from the last entry visited. An object entry uses its
                // last inner value as the target, still compared with intVars under the outer key;
                // for example, {"a":{"x":4}} with intVars a = 5 passes. A key missing from intVars
                // leaves currentValue at its earlier value, which starts at 0.
                foreach (DictionaryEntry q in (IDictionary)unlocks)
                {
                    JsonData unlockValue = q.Value as JsonData;
                    if (unlockValue.IsObject)
                    {
                        foreach (DictionaryEntry q2 in (IDictionary)unlockValue)
                        {
                            needValue = int.Parse(q2.Value.ToString());
                            if (playerInfo.dynamicVar.intVars.ContainsKey(q.Key.ToString()))
                            {
                                currentValue = playerInfo.dynamicVar.intVars[q.Key.ToString()];
                            }
                        }

                    }
                    else
                    {
                        needValue = int.Parse(q.Value.ToString());
                        if (playerInfo.dynamicVar.intVars.ContainsKey(q.Key.ToString()))
                        {
                            currentValue = playerInfo.dynamicVar.intVars[q.Key.ToString()];
                        }
                    }
                 
                }
                if (currentValue >= needValue)
                {
                    if (GameData.Instance.gameState.isShowGuide) {
                        GameTools.alertGuide("您有指挥官满足解锁条件",(senders)=>{
                            Singleton<SceneManger>.Instance.exitAllBugMainBack();
                            Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab",GameLayer.MAPLAYER.GetHashCode());
                        });
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /**
     * 是否存在剩余的天赋点数可以使用
     */
    private bool checkTalentPointsAndSkillUpgrade()
    {
        List<CommanderInfoModule> commanderInfoModuleList = GameData.Instance.commanderInfoModuleList;
        for (int i = 0; i < commanderInfoModuleList.Count; i++)
        {
            CommanderInfoModule commanderInfoModule = commanderInfoModuleList[i];
            // Remaining talent points are the level minus the points used. Example: level 5 with 3
            // used leaves 2, which returns true. Otherwise the commander's skill upgrade is
            // checked before moving on.
            int leftTelantPoints = commanderInfoModule.level - GameData.Instance.controller.getUsedTalentPoints(commanderInfoModule);
            if (leftTelantPoints > 0) {
                if (GameData.Instance.gameState.isShowGuide) {
                    GameTools.alertGuide("您有指挥官天赋点数可以使用", (senders) => {
                        Singleton<SceneManger>.Instance.exitAllBugMainBack();
                        Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab",GameLayer.MAPLAYER.GetHashCode());
                    });
                }
                return true;
            }
            bool isUpgradeEnough = checkSkillUpgrade(commanderInfoModule);
            if (isUpgradeEnough) {
                if (GameData.Instance.gameState.isShowGuide) {
                    GameTools.alertGuide("您的指挥官满足技能升级条件", (senders) => {
                        Singleton<SceneManger>.Instance.exitAllBugMainBack();
                        Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab",GameLayer.MAPLAYER.GetHashCode());
                    });
                }
                return true;
            }
        }
        return false;
    }

    private bool checkSkillUpgrade(CommanderInfoModule commanderInfoModule) {
        if (commanderInfoModule == null) {
            return false;
        }
        int id = 0;
        Hashtable hashtable = commanderInfoModule.learnedSkills;
        // id ends as the value of the last learnedSkills entry enumerated, or 0 when the table is
        // empty.
        foreach (DictionaryEntry o in hashtable)
        {
            id = int.Parse(o.Value.ToString());
        }
        CommanderSkillModule commanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(commanderInfoModule.id, id);

        if (commanderSkillModule.level >= 7)
        {
            return false; //技能已达允许的最大等级，不再考虑升级条件
        }
        // Below that level, the module for level + 1 is fetched and its needLevel is compared with
        // the commander's level. Example: needLevel 10 with commander level 12 returns true.
        CommanderSkillModule nextCommanderSkillModule = GameData.Instance.controller.getCommanderSkillModule(commanderSkillModule.commanderId, commanderSkillModule.level + 1);
        if (commanderInfoModule.level >= nextCommanderSkillModule.needLevel)
        {
            return true;
        }
        return false;
    }

    /**
     * 军队解锁提示
     */
    public void onArmyAssembleCall(params System.Object[] datas)
    {
        List<ArmyModule> listData = this.gameData.armyModuleList;
        for (int i = 0; i < listData.Count; i++)
        {
            ArmyModule templateModule = listData[i];
            // Armies with isAssemble 0 are skipped and leave the flag untouched. If no army is
            // checked, the flag keeps its earlier value.
            if (templateModule.isAssemble == 0)
            {
                continue;
            }
            // isEnough counts the elements whose owned count meets the requirement while gold also
            // covers the army's gold cost, so short gold makes every element fail. Example:
            // elements {"1":2,"2":3} with owned counts 2 and 5 and enough gold give 2, which
            // matches items.Count. An army with no elements passes, since 0 equals 0.
            int isEnough = 0;
            Hashtable items = templateModule.elements;
            foreach (DictionaryEntry  o in items)
            {
                ArmyElementInfoModule armyElement = GameData.Instance.controller.getArmyElementInfoModule(int.Parse(o.Key.ToString()));
                int count = 0;
                if (armyElement != null) {
                    count = armyElement.count;
                }
                if (count >= int.Parse(o.Value.ToString()) &&

                    GameData.Instance.playerInfo.gold >= templateModule.gold)
                {
                    isEnough ++;
                }
            }
            // The flag is set by the first army whose elements and gold are all met while
            // armyInfoModuleList is below armyBagCapacity. The guide here does not check isShowGuide.
            if (isEnough == items.Count &&
                GameData.Instance.armyInfoModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity)
            {
                gameState.isArmyAssembleTipLogoShow = true;
                GameTools.alertGuide("军队满足组装条件", (senders) =>
                {
                    Singleton<SceneManger>.Instance.exitAllBugMainBack();
                    Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab", GameLayer.MAPLAYER.GetHashCode());
                });
                break;
            }
            else
            {


                gameState.isArmyAssembleTipLogoShow = false;
            }
        }
        MessageManger.sendMessage("tipLogoArmyAssembleNotice", null);
    }
    /**
     * 军队精炼提示
     */
    public void onArmyRefineCall(params System.Object[] datas)
    {
        List<ArmyInfoModule> listData = GameData.Instance.armyInfoModuleList;
        ArmyInfoModule templateModule = null;
        for (int i = 0; i < listData.Count; i++)
        {
            templateModule = listData[i];
            int isEnough = 0;
            ArmyRefineModule armyRefineModule = null;
            int refineLevel = templateModule.refineLevel;
            // Refine level 5 is treated as the top: that army clears the flag and is not checked
            // further. For lower levels, the module for the next refine level supplies the
            // elements and gold.
            if (refineLevel == 5) {
                gameState.isArmyRefineTipLogoShow = false;
            }
            else
            {
                armyRefineModule = GameData.Instance.controller.getArmyRefineModule(templateModule.armyId, refineLevel + 1);
                Hashtable elementes = armyRefineModule.elementes;
                // Counting works as in onArmyAssembleCall. Without a break, the flag ends as the
                // last army in the list set it, and an empty list leaves it unchanged.
                foreach (DictionaryEntry o in elementes)
                {
                    ArmyElementInfoModule armyElement = GameData.Instance.controller.getArmyElementInfoModule(int.Parse(o.Key.ToString()));
                    int count = 0;
                    if (armyElement != null)
                    {
                        count = armyElement.count;
                    }
                    if (count >= int.Parse(o.Value.ToString()) &&
                        GameData.Instance.playerInfo.gold >= armyRefineModule.gold)
                    {
                        isEnough ++;
                    }
                }
                if (isEnough == elementes.Count)
                {
                    gameState.isArmyRefineTipLogoShow = true;
                    GameTools.alertGuide("军队满足强化条件", (senders) =>
                    {
                        Singleton<SceneManger>.Instance.exitAllBugMainBack();
                        Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab", GameLayer.MAPLAYER.GetHashCode());
                    });
                    break;
                }
                else
                {
                    gameState.isArmyRefineTipLogoShow = false;
                }
            }
        }
        MessageManger.sendMessage("tipLogoArmyRefineNotice", null);
    }


    public void onActivityCall(params System.Object[] datas)
    {
        List<ActivityModule> activityModuleList = this.gameData.activityModuleList;
        List<ActivityModule> awardActivityCodeList = new List<ActivityModule>();

        for (int i = 0; i < activityModuleList.Count; i++)
        {
            ActivityModule activityModule = activityModuleList[i];
            // Inactive activities are skipped. Subtypes 1001 and 1003 have their own checks; the
            // others are read from the result JSON.
            if (!activityModule.isActive)
            {
                continue;
            }
            if (activityModule.subType == 1001)
            {
                if (checkActivityZXSLFinish())
                {
                    awardActivityCodeList.Add(activityModule);
                }
                continue;
            }
            if (activityModule.subType == 1003)
            {
                if (checkActivityFBLX(activityModule))
                {
                    awardActivityCodeList.Add(activityModule);
                }
                continue;
            }
            JsonData json = activityModule.result;
            // With a "results" array, each entry's condition is tested, and the activity is added
            // once per passing test, so it can appear more than once in the list. A top-level
            // "condition" is used only when "results" is absent.
            JsonData results = JsonUtil.getJsonData(json, "results");
            JsonData json4 = JsonUtil.getJsonData(json, "condition");
            if (results != null)
            {
                for (int m = 0; m < results.Count; m++)
                {
                    JsonData json5 = results[m];
                    for (int n = 0; n < json5.Count; n++)
                    {
                        JsonData json6 = JsonUtil.getJsonData(json5, "condition");
                        if (json6 == null)
                        {
                            continue;
                        }
                        bool checkActivityCondition = this.checkActivityCondition(json6);
                        if (checkActivityCondition)
                        {
                            awardActivityCodeList.Add(activityModule);
                        }
                    }
                }
            }
            else if (json4 != null)
            {
                bool conditionFinished = this.checkActivityCondition(json4);
                if (conditionFinished)
                {
                    awardActivityCodeList.Add(activityModule);
                }
            }      
        }
        // Only whether the list is empty decides the flag; the list itself is handed to gameData.
        if (awardActivityCodeList.Count > 0) {
            gameState.isActivityTipLogoShow = true;
        }else
        {
            gameState.isActivityTipLogoShow = false;
        }
        gameData.awardActivityModuleList = awardActivityCodeList;
        MessageManger.sendMessage("tipLogoActivityNotice", null);
    }

    private bool checkActivityCondition(JsonData conditionData)
    {
        // The condition object must carry boolVarEQ. The last of its keys found in boolVars
        // decides, and when that value is true the condition fails regardless of the rest.
        JsonData boolVarEQ = conditionData["boolVarEQ"];
        bool boolVarEQFinished = false;
        foreach (DictionaryEntry q in (IDictionary)boolVarEQ)
        {
            if (this.playerInfo.dynamicVar.boolVars.ContainsKey(q.Key.ToString()))
            {
                boolVarEQFinished = this.playerInfo.dynamicVar.boolVars[q.Key.ToString()];
            }
        }
        if (boolVarEQFinished)
        {
            return false;
        }
        // The other keys are ORed. militaryRankGE passes when the rank is at least the value, and
        // any key other than boolVarEQ is passed to checkActivityFinish. Example: militaryRankGE 3
        // with rank 4 returns true.
        foreach (DictionaryEntry o in (IDictionary)conditionData)
        {
            if (o.Key.ToString() == "militaryRankGE")
            {
                if (int.Parse(o.Value.ToString()) <= playerInfo.militaryRank)
                {
                    return true;
                }
            }
            else if (o.Key.ToString() != "boolVarEQ")
            {
                bool conditionFinished = this.checkActivityFinish(o.Value as JsonData);
                if (conditionFinished)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool checkActivityFinish(JsonData data)
    {
        bool isFinished = false;
        // A key that passes sets isFinished and nothing resets it, so one met key is enough.
        // hasItems passes only when every listed item has item type 118 and a prop count of at
        // least the value; any item of another type never counts, so hasItems cannot pass. Other
        // keys compare the intVars value with the target, and keys absent from intVars are
        // ignored.
        foreach (DictionaryEntry o in (IDictionary)data)
        {
            if (o.Key.ToString() == "hasItems")
            {
                int num = 0;
                JsonData hasData = o.Value as JsonData;
                foreach (DictionaryEntry q in (IDictionary)hasData)
                {
                    int itemId = int.Parse(q.Key.ToString());
                    int itemType = this.gameDataController.getItemDataType(itemId);
                    if (itemType == 118)
                    {
                        PropInfoModule propInfoModule = this.gameDataController.getPropInfoModule(itemId);
                        if (propInfoModule != null && propInfoModule.count >= int.Parse(q.Value.ToString()))
                        {
                            num ++;
                        }
                    }
                }
                if (num == hasData.Count)
                {
                    isFinished = true;
                }
            }
            else if (this.playerInfo.dynamicVar.intVars.ContainsKey(o.Key.ToString()))
            {
                int currentNum = this.playerInfo.dynamicVar.intVars[o.Key.ToString()];
                if (currentNum >= int.Parse(o.Value.ToString()))
                {
                    isFinished = true;
                }
            }
        }
        return isFinished;
    }


    /// <summary>
    /// Hold the owned counts of items 9005 to 9008. checkActivityFBLX writes them right before
    /// checkCanGetAward reads them.
    /// </summary>
    private int propCount1;
    private int propCount2;
    private int propCount3;
    private int propCount4;

    private bool checkActivityFBLX(ActivityModule activityModule)
    {
        JsonData json = activityModule.result;
        // The result needs at least four "results" entries, each with condition.hasItems holding
        // the matching item id and a boolVarEQ object.
        JsonData results = json["results"];
        JsonData json2 = results[0];
        JsonData json3 = results[1];
        JsonData json4 = results[2];
        JsonData json5 = results[3];
        int per1 = int.Parse(json2["condition"]["hasItems"][9005.ToString()].ToString());
        int per2 = int.Parse(json3["condition"]["hasItems"][9006.ToString()].ToString());
        int per3 = int.Parse(json4["condition"]["hasItems"][9007.ToString()].ToString());
        int per4 = int.Parse(json5["condition"]["hasItems"][9008.ToString()].ToString());
        JsonData boolVarEQ1 = json2["condition"]["boolVarEQ"];
        JsonData boolVarEQ2 = json3["condition"]["boolVarEQ"];
        JsonData boolVarEQ3 = json4["condition"]["boolVarEQ"];
        JsonData boolVarEQ4 = json5["condition"]["boolVarEQ"];
        bool isOneFinished = getBoolVarEQ(boolVarEQ1);
        bool isTwoFinished = getBoolVarEQ(boolVarEQ2);
        bool isThreeFinished = getBoolVarEQ(boolVarEQ3);
        bool isFourFinished = getBoolVarEQ(boolVarEQ4);
        PropInfoModule prop1 = GameData.Instance.controller.getPropInfoModule(9005);
        PropInfoModule prop2 = GameData.Instance.controller.getPropInfoModule(9006);
        PropInfoModule prop3 = GameData.Instance.controller.getPropInfoModule(9007);
        PropInfoModule prop4 = GameData.Instance.controller.getPropInfoModule(9008);
        propCount1 = prop1 == null ? 0 : prop1.count;
        propCount2 = prop2 == null ? 0 : prop2.count;
        propCount3 = prop3 == null ? 0 : prop3.count;
        propCount4 = prop4 == null ? 0 : prop4.count;
        // A tier's award is claimable when its boolVarEQ is false and all four items are held at
        // that tier's count or more. Example: with counts 3, 5, 2 and 4, a tier needing 2 passes
        // and a tier needing 3 fails because of the 2.
        return checkCanGetAward(per1, isOneFinished) ||
        checkCanGetAward(per2, isTwoFinished) ||
        checkCanGetAward(per3, isThreeFinished) ||
        checkCanGetAward(per4, isFourFinished);
    }

    private bool getBoolVarEQ(JsonData data)
    {
        bool isFinished = false;
        // The last key present in boolVars decides; the result is false when none is present.
        foreach (DictionaryEntry q in (IDictionary)data)
        {
            if (this.playerInfo.dynamicVar.boolVars.ContainsKey(q.Key.ToString()))
            {
                isFinished = this.playerInfo.dynamicVar.boolVars[q.Key.ToString()];
            }
        }
        return isFinished;
    }

    private bool checkCanGetAward(int per, bool boolVarEQ)
    {
        int num = 0;
        num += (propCount1 >= per ? 1 : 0);
        num += (propCount2 >= per ? 1 : 0);
        num += (propCount3 >= per ? 1 : 0);
        num += (propCount4 >= per ? 1 : 0);
        if (!boolVarEQ && num == 4)
        {
            return true;
        }
        return false;
    }

    private bool checkActivityZXSLFinish() {
        // After the first call, a finished flag in GameData skips the computation and returns
        // false. The first call always computes.
        if (!isFirst) {
            if (GameData.Instance.isZXSL_Finish) {
                return false;
            }
        }
        isFirst = false;
        ActivityModule activityModule =GameData.Instance.controller.getActivityModule(1001);
        if (activityModule != null) {
            JsonData result = activityModule.result;
            JsonData awards = result["awards"];
            string fetchVarName = result["fetchVarName"].ToString();
            int needNum = 0;
            if (playerInfo.dynamicVar.intVars.ContainsKey(fetchVarName)) {
                needNum = playerInfo.dynamicVar.intVars[fetchVarName];
            }
            // needNum is read from the intVar named by fetchVarName and subtracted from the award
            // count. A result of zero or less marks the activity finished in GameData.
            int finishedNum = awards.Count - needNum;
            if (finishedNum <= 0) {
                GameData.Instance.isZXSL_Finish = true;
            }
            int canFetchCount = finishedNum;
            int nextCount = 0;
            int needMinute = 0;
            // gameTime adds the activity's onlineActTime to Time.time minus the login time, and
            // each award's minute * 60 is compared with it.
            float gameTime = activityModule.onlineActTime + (Time.time - gameData.playerInfo.loginTime);
            List<int> minuteList = new List<int>(awards.Count);
            for (int i=0; i<awards.Count; i++) {
                JsonData awardJson = awards[i];
                int minute = int.Parse(awardJson["minute"].ToString());
                minuteList.Add(minute);
                needMinute = minute * 60;
                // Each award not yet reached lowers canFetchCount, and nextCount becomes the
                // position just past the last award reached. Example: awards at 5, 10, 20 and 30
                // minutes, needNum 1 and gameTime 900 give finishedNum 3. The 20 and 30 entries
                // subtract 2, so canFetchCount is 1, nextCount is 2 and the method returns true.
                if (needMinute < gameTime) {
                    nextCount = minuteList.Count;
                   
                } else {
                    canFetchCount--;
                }
            }
            // Both counts are handed back through GameData fields.
            GameData.Instance.ZXSL_canFetchCount = canFetchCount;
            GameData.Instance.ZXSL_nextCount = nextCount;
            return canFetchCount > 0;
        }
        return false;
    }


}
