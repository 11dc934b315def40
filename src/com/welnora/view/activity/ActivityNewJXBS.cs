/*
 * Drives a four-tier reward panel for the activity fetched by code 1005. On Start it registers for
 * the player dynamic-change notification, caches child widgets by name, then builds the display
 * from the activity's JSON result. Each of the first four entries in "results" supplies a
 * military-rank threshold, an award description under doMacro and a boolVarEQ set of flag names.
 * initUI reads those flags from the player's dynamic bool variables and marks each tier as already
 * claimed, or as claimable when it is unclaimed and the player's rank is high enough. A click on a
 * tier sends an operate request with that tier's index, and every change notification rebuilds the
 * display through initUI.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using com.welnora.module.activity;

namespace com.welnora.view.activity
{
    /// <summary>
    /// Must sit on the panel's root object, because every widget is found by its exact child name
    /// under this transform.
    /// </summary>
    public class ActivityNewJXBS : MonoBehaviour
    {
        /// <summary>
        /// button
        /// </summary>
        private UISprite btn;
        /// <summary>
        /// label
        /// </summary>
        private UILabel openLabel;
        /// <summary>
        /// item
        /// </summary>
        private UISprite itemSprite1;
        /// <summary>
        /// Each item sprite is one tier's container. Its children (awardLogoSprite, the two flash
        /// sprites, hasGetAwardSprite and the award-kind sprites) are looked up by name while
        /// drawing. Its GameObject name is compared with the clicked object in onAwardBtnClick.
        /// </summary>
        private UISprite itemSprite2;
        private UISprite itemSprite3;
        private UISprite itemSprite4;

        /// <summary>
        /// rankLabel
        /// </summary>
        private UILabel rankLabel1;
        /// <summary>
        /// Each label shows the name of its tier's required military rank.
        /// </summary>
        private UILabel rankLabel2;
        private UILabel rankLabel3;
        private UILabel rankLabel4;
        //-----------------------------
        ActivityModule activityModule;
        welnora.module.user.PlayerInfo playerInfo;
        /// <summary>
        /// Resolved in initUI from each result's condition.militaryRankGE. showCanGetAward compares
        /// their id with playerInfo.militaryRank.
        /// </summary>
        com.welnora.module.battle.BattleMilitaryRankModule militaryRankModule1;
        com.welnora.module.battle.BattleMilitaryRankModule militaryRankModule2;
        com.welnora.module.battle.BattleMilitaryRankModule militaryRankModule3;
        com.welnora.module.battle.BattleMilitaryRankModule militaryRankModule4;

        //------------------------------
        void Start()
        {
            // initData has to run before initUI, since initUI dereferences the cached widgets and
            // activityModule.
            initEvent();
            initData();
            initUI();
        }
        /// <summary>
        /// event
        /// </summary>
        private void initEvent()
        {
            // The handler only calls initUI. OnDestroy removes the listener with the same name,
            // gameObject and 100000, so any change here must be made there as well.
            MessageManger.addMessage("player_dynamic_change_notify_response",
                                 new CallFun(onPlayerDinamicChangeNotifyResponse),
                                 gameObject, 100000);
        }
        /// <summary>
        /// ondestroy
        /// </summary>
        void OnDestroy()
        {
            // Matches the registration in initEvent exactly, so a destroyed panel no longer
            // receives notifications.
            MessageManger.remove("player_dynamic_change_notify_response",
                                gameObject, 100000);
        }

        /// <summary>
        /// data
        /// </summary>
        private void initData()
        {
            // transform.Find returns null for a missing child, and calling GetComponent on that
            // null throws, so these names must match the prefab's hierarchy.
            btn = transform.Find("btn").GetComponent<UISprite>();

            openLabel = transform.Find("openLabel").GetComponent<UILabel>();

            itemSprite1 = transform.Find("itemSprite1").GetComponent<UISprite>();
            itemSprite2 = transform.Find("itemSprite2").GetComponent<UISprite>();
            itemSprite3 = transform.Find("itemSprite3").GetComponent<UISprite>();
            itemSprite4 = transform.Find("itemSprite4").GetComponent<UISprite>();

            rankLabel1 = transform.Find("rankLabel1").GetComponent<UILabel>();
            rankLabel2 = transform.Find("rankLabel2").GetComponent<UILabel>();
            rankLabel3 = transform.Find("rankLabel3").GetComponent<UILabel>();
            rankLabel4 = transform.Find("rankLabel4").GetComponent<UILabel>();

            playerInfo = GameData.Instance.playerInfo;
            // initUI assumes the activity found for code 1005 is non-null and that its result
            // holds a "results" array.
            activityModule = GameData.Instance.controller.getActivityModule(1005);
        }
        /// <summary>
        /// ui
        /// </summary>
        private void initUI()
        {
            // results must contain at least four entries, because indexes 0 to 3 are read
            // directly. Any entries beyond the fourth are ignored.
            JsonData jsonData = activityModule.result;
            JsonData resultsData = jsonData["results"];
            JsonData resultsData1 = resultsData[0];
            JsonData resultsData2 = resultsData[1];
            JsonData resultsData3 = resultsData[2];
            JsonData resultsData4 = resultsData[3];
            // militaryRankGE goes through ToString and int.Parse, so it must hold an integer. For
            // example, a value of 5 looks up getBattleMilitaryRankModule(5).
            militaryRankModule1 = GameData.Instance.controller.getBattleMilitaryRankModule(int.Parse(resultsData1["condition"]["militaryRankGE"].ToString()));
            militaryRankModule2 = GameData.Instance.controller.getBattleMilitaryRankModule(int.Parse(resultsData2["condition"]["militaryRankGE"].ToString()));
            militaryRankModule3 = GameData.Instance.controller.getBattleMilitaryRankModule(int.Parse(resultsData3["condition"]["militaryRankGE"].ToString()));
            militaryRankModule4 = GameData.Instance.controller.getBattleMilitaryRankModule(int.Parse(resultsData4["condition"]["militaryRankGE"].ToString()));

            // [b]...[/b] is NGUI bold markup around the activity's time remark.
            openLabel.text = "[b]" + activityModule.timeRemark + "[/b]";
            //showAward
            showItem(itemSprite1, resultsData1);
            showItem(itemSprite2, resultsData2);
            showItem(itemSprite3, resultsData3);
            showItem(itemSprite4, resultsData4);

            //show
            JsonData boolVarEQData1 = resultsData1["condition"]["boolVarEQ"];
            JsonData boolVarEQData2 = resultsData2["condition"]["boolVarEQ"];
            JsonData boolVarEQData3 = resultsData3["condition"]["boolVarEQ"];
            JsonData boolVarEQData4 = resultsData4["condition"]["boolVarEQ"];

            // Each flag is true when the player has already claimed that tier, according to
            // getBoolVarEQ.
            bool b1 = getBoolVarEQ(boolVarEQData1);
            bool b2 = getBoolVarEQ(boolVarEQData2);
            bool b3 = getBoolVarEQ(boolVarEQData3);
            bool b4 = getBoolVarEQ(boolVarEQData4);

            // The claimed marker and the claim state are both driven by the same flag, so one tier
            // is never shown as both claimed and claimable.
            showBoolVarEQ(itemSprite1, b1);
            showBoolVarEQ(itemSprite2, b2);
            showBoolVarEQ(itemSprite3, b3);
            showBoolVarEQ(itemSprite4, b4);

            // A tier becomes claimable only when its flag is false and the player's rank is at
            // least the threshold rank's id.
            showCanGetAward(itemSprite1, militaryRankModule1, b1);
            showCanGetAward(itemSprite2, militaryRankModule2, b2);
            showCanGetAward(itemSprite3, militaryRankModule3, b3);
            showCanGetAward(itemSprite4, militaryRankModule4, b4);
            //----------------------
            rankLabel1.text = militaryRankModule1.name;
            rankLabel2.text = militaryRankModule2.name;
            rankLabel3.text = militaryRankModule3.name;
            rankLabel4.text = militaryRankModule4.name;
        }
        /// <summary>
        /// 显示道具的数据
        /// </summary>
        /// <param name="propSprite"></param>
        /// <param name="propModule"></param>
        private void showPropData(UISprite propSprite, com.welnora.module.prop.PropModule propModule)
        {
            // Both children are looked up under the given container, not under this panel.
            UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            // The atlas sprite name is the prop id with an "icon_" prefix; for example, id 2001
            // gives "icon_2001".
            logoSprite.spriteName = "icon_" + propModule.id + "";
            nameLabel.text = propModule.name;
        }
        /// <summary>
        /// 显示兵种的数据
        /// </summary>
        /// <param name="elementSprite"></param>
        /// <param name="armyElementModule"></param>
        private void showElementData(UISprite elementSprite, com.welnora.module.army.ArmyElementModule armyElementModule)
        {
            UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            // The container's background varies with quality; for example, quality 3 selects
            // "exchange_icon_bg02_3".
            elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality + "";
            logoSprite.spriteName = "icon_" + armyElementModule.id + "";
            nameLabel.text = armyElementModule.name;
        }
        /// <summary>
        /// 显示兵种的数据
        /// </summary>
        /// <param name="armySprite"></param>
        /// <param name="armyModule"></param>
        private void showArmyData(UISprite armySprite, com.welnora.module.army.ArmyModule armyModule)
        {
            UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
            UISprite countrySprite = armySprite.transform.Find("countrySprite").GetComponent<UISprite>();
            UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
            // The logo name is armyId with a "103_" prefix, and the star sprite is "army_star"
            // followed by the star count.
            logoSprite.spriteName = "103_" + armyModule.armyId + "";
            starSprite.spriteName = "army_star" + armyModule.star + "";
            nameLabel.text = armyModule.name;
            // The controller maps the army's country to the small flag sprite name.
            countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
        }
        /// <summary>
        /// 显示金币的数据
        /// </summary>
        /// <param name="goldSprite"></param>
        /// <param name="gold"></param>
        private void showGoldData(UISprite goldSprite, int gold)
        {
            // Only the amount label is set; the gold sprite itself is activated by the caller,
            // showItem.
            UILabel guanxi = goldSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
            guanxi.text = gold + "";
        }
        /// <summary>
        /// 显示是否可以领取奖励
        /// </summary>
        /// <param name="itemSprite"></param>
        /// <param name="militaryRankModule"></param>
        /// <param name="boolVarEQ"></param>
        private void showCanGetAward(UISprite itemSprite, com.welnora.module.battle.BattleMilitaryRankModule militaryRankModule, bool boolVarEQ)
        {
            UISprite awardLogoSprite = itemSprite.transform.Find("awardLogoSprite").GetComponent<UISprite>();
            UISprite flashSprite1 = itemSprite.transform.Find("flashSprite1").GetComponent<UISprite>();
            UISprite flashSprite2 = itemSprite.transform.Find("flashSprite2").GetComponent<UISprite>();

            // Example: the flag is false, the threshold id is 4 and the player's rank is 6. The
            // tier gets the click-to-claim sprite and both flashes. If the flag is true, or the
            // rank is below 4, it gets the plain prize icon and no flashes.
            if (boolVarEQ == false && militaryRankModule.id <= playerInfo.militaryRank)
            {
                // onAwardBtnClick tests for this exact sprite name to decide whether a click may
                // claim, so the two strings must stay identical.
                awardLogoSprite.spriteName = "events_icon_dianjilingjiang";
                flashSprite1.gameObject.SetActive(true);
                flashSprite2.gameObject.SetActive(true);
            }
            else
            {
                awardLogoSprite.spriteName = "events_icon_jiangpin";
                flashSprite1.gameObject.SetActive(false);
                flashSprite2.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 显示领取奖励
        /// </summary>
        /// <param name="itemSprite"></param>
        /// <param name="boolVarEQ"></param>
        private void showBoolVarEQ(UISprite itemSprite, bool boolVarEQ)
        {
            // The marker's visibility simply mirrors the claimed flag.
            UISprite hasGetAwardSprite = itemSprite.transform.Find("hasGetAwardSprite").GetComponent<UISprite>();
            if (boolVarEQ)
            {
                hasGetAwardSprite.gameObject.SetActive(true);
            }
            else
            {
                hasGetAwardSprite.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 获得是否领取过奖励
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool getBoolVarEQ(JsonData data)
        {
            // Returns the value, in the player's boolVars, of the last key of data that exists
            // there. The JSON values themselves are never read, and keys absent from boolVars are
            // skipped. Example: for keys a and b where only b=true exists, the result is true.
            // With no matching key the result is false.
            bool boolVarEQ = false;
            // data must be a JSON object, because its keys are enumerated through the IDictionary
            // cast.
            foreach (DictionaryEntry key in (IDictionary)data)
            {
                if (playerInfo.dynamicVar.boolVars.ContainsKey(key.Key.ToString()))
                {
                    boolVarEQ = playerInfo.dynamicVar.boolVars[key.Key.ToString()];
                }
            }
            return boolVarEQ;
        }
        /// <summary>
        /// 显示奖励
        /// </summary>
        /// <param name="itemSprite"></param>
        /// <param name="itemData"></param>
        private void showItem(UISprite itemSprite, JsonData itemData)
        {
            // doMacro.awardType selects which child of the tier is shown.
            int awardType = core.utils.JsonUtil.getInt(itemData["doMacro"], "awardType");
            // receiveItems stays 0 for type 115 or when doMacro has no receiveItems. A value of 0
            // makes the branches below show the random variant.
            int receiveItems = 0;
            if (awardType != 115)
            {
                JsonData receiveItemsData = core.utils.JsonUtil.getJsonData(itemData["doMacro"], "receiveItems");
                if (receiveItemsData != null)
                {
                    // Only the last key is kept; for example, keys "12" and "34" leave
                    // receiveItems at 34. Every key must parse as an int.
                    foreach (DictionaryEntry key in (IDictionary)receiveItemsData)
                    {
                        receiveItems = int.Parse(key.Key.ToString());//可能存在的奖励兵种id
                    }
                }
            }
            // Types 115, 103, 107 and 118 each show a child; any other award type activates no
            // child.
            if (awardType == 115)
            {
                UISprite goldSprite = itemSprite.transform.Find("goldSprite").GetComponent<UISprite>();
                goldSprite.gameObject.SetActive(true);
                // The gold amount comes from doMacro.addGold.
                int gold = core.utils.JsonUtil.getInt(itemData["doMacro"], "addGold");
                showGoldData(goldSprite, gold);
            }
            else if (awardType == 103)
            {
                // A zero id shows the random-army placeholder; otherwise the army's logo, star,
                // country and name are filled in.
                if (receiveItems == 0)//随机兵种
                {
                    UISprite randomArmySprite = itemSprite.transform.Find("randomArmySprite").GetComponent<UISprite>();
                    randomArmySprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite armySprite = itemSprite.transform.Find("armySprite").GetComponent<UISprite>();
                    armySprite.gameObject.SetActive(true);
                    com.welnora.module.army.ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(receiveItems);
                    showArmyData(armySprite, armyModule);
                }
            }
            else if (awardType == 107)
            {
                // A zero id shows the random-element placeholder; otherwise the element's quality
                // background, logo and name are filled in.
                if (receiveItems == 0)//随机兵力
                {
                    UISprite randomElementSprite = itemSprite.transform.Find("randomElementSprite").GetComponent<UISprite>();
                    randomElementSprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite elementSprite = itemSprite.transform.Find("elementSprite").GetComponent<UISprite>();
                    elementSprite.gameObject.SetActive(true);
                    com.welnora.module.army.ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(receiveItems);
                    showElementData(elementSprite, armyElementModule);
                }
            }
            else if (awardType == 118)
            {
                // A zero id shows the random-prop placeholder; otherwise the prop's icon and name
                // are filled in.
                if (receiveItems == 0)//随机道具
                {
                    UISprite randomPropSprite = itemSprite.transform.Find("randomPropSprite").GetComponent<UISprite>();
                    randomPropSprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite propSprite = itemSprite.transform.Find("propSprite").GetComponent<UISprite>();
                    propSprite.gameObject.SetActive(true);
                    com.welnora.module.prop.PropModule propModule = GameData.Instance.controller.getPropModule(receiveItems);
                    showPropData(propSprite, propModule);
                }
            }
        }
        /// <summary>
        /// public
        /// </summary>
        public void onBtnClick()
        {
          // The battle opens only when battle school info 106 exists and has more than 0 stars;
          // otherwise an alert is shown and the method returns.
          com.welnora.module.battle.BattleSchoolInfoModule battleSchoolInfoModule1 = GameData.Instance.controller.getBattleSchoolInfoModule(106);
          if (battleSchoolInfoModule1 == null || battleSchoolInfoModule1.star <= 0)
          {
            GameTools.alert("通关任务关卡1-f开启军衔战场");
            return;
          }
          // The battle type is set before the battle view is entered. The main view and the
          // activity view are exited afterwards.
          GameData.Instance.gameState.battleType = com.welnora.module.battle.BattleConfigModule.BattleType.Type_军衔战场;
          SceneManger.Instance.enter("prefabs/battle/BattleViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
          SceneManger.Instance.exit("prefabs/main/MainViewPrefab");
          SceneManger.Instance.exit("prefabs/activity/ActivityViewPrefab");
        }

        public void onAwardBtnClick()
        {
            // The handler must be wired to the tier containers themselves, because awardLogoSprite
            // is looked up directly under the touched object.
            GameObject clickGameObject = UICamera.currentTouch.current;
            UISprite awardLogoSprite = clickGameObject.transform.Find("awardLogoSprite").GetComponent<UISprite>();
            // Only tiers that showCanGetAward marked as claimable send a request.
            if (awardLogoSprite.spriteName != "events_icon_dianjilingjiang")
            {
                return;
            }
            // Tiers are matched by GameObject name, so the four item sprites need distinct names.
            // The tier index, 0 to 3, is the second argument of the request.
            if (clickGameObject.name == itemSprite1.name)
            {
                ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 0, 0, 0, 0, string.Empty, string.Empty);
            }
            else if (clickGameObject.name == itemSprite2.name)
            {
                ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 1, 0, 0, 0, string.Empty, string.Empty);
            }
            else if (clickGameObject.name == itemSprite3.name)
            {
                ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 2, 0, 0, 0, string.Empty, string.Empty);
            }
            else if (clickGameObject.name == itemSprite4.name)
            {
                ServiceManager.Instance().activityService.activityOperateRequest(activityModule.activityCode, 3, 0, 0, 0, string.Empty, string.Empty);
            }
        }
        //deal***********************************
        /// <summary>
        /// OnPlayerDinamicChangeNotifyResponse
        /// </summary>
        /// <param name="data"></param>
        private void onPlayerDinamicChangeNotifyResponse(object[] data)
        {
            // Any dynamic-variable change rebuilds the whole panel, which re-reads the claimed
            // flags and the player's rank.
            initUI();
        }
    }
}
