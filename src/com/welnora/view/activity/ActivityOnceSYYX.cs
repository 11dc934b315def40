/*
 * Shows the four rewards of the Type_手有余香 activity and marks whether they are claimed or can be
 * claimed. initUI reads result.results as at least four entries and fills each slot from its
 * doMacro by award type. It then checks the first entry's condition against the player's dynamic
 * variables. The boolVarEQ keys give one claimed flag shared by all four slots, and the intVarGE
 * keys set actEvaltms. showCanGetAward reads actEvaltms, so it must run after that loop; a
 * positive count also swaps the button's normal sprite.
 */
using System.Collections;
using System.Collections.Generic;
using com.welnora.module.activity;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.user;
using core.utils;
using LitJson;
using UnityEngine;

namespace com.welnora.view.activity
{
    public class ActivityOnceSYYX : MonoBehaviour
    {
        /// <summary>
        /// Four reward slots, filled in order from results[0] to results[3]; each slot's children
        /// are looked up by fixed names.
        /// </summary>
        private UISprite itemSprite1;
        private UISprite itemSprite2;
        private UISprite itemSprite3;
        private UISprite itemSprite4;
        private UIButton btnSprite;

        private ActivityModule activityModule;
        private PlayerInfo playerInfo;

        /// <summary>
        /// The player's count for the last intVarGE key found in intVars; it stays 0 when none is
        /// found, which keeps the flash sprites off and the default button sprite.
        /// </summary>
        private int actEvaltms;

        // Use this for initialization
        void Start()
        {
            this.initData();
            this.initUI();
        }

        private void initData()
        {
            // Gets the activity module and the slot children that initUI depends on; Start runs
            // this before initUI.
            this.activityModule = GameData.Instance.controller.getActivityModule((int)ActivityModule.SubType.Type_手有余香);
            this.playerInfo = GameData.Instance.playerInfo;

            this.itemSprite1 = this.transform.Find("itemSprite1").GetComponent<UISprite>();
            this.itemSprite2 = this.transform.Find("itemSprite2").GetComponent<UISprite>();
            this.itemSprite3 = this.transform.Find("itemSprite3").GetComponent<UISprite>();
            this.itemSprite4 = this.transform.Find("itemSprite4").GetComponent<UISprite>();
            this.btnSprite = this.transform.Find("btnSprite").GetComponent<UIButton>();
        }

        private void initUI()
        {
            JsonData result = this.activityModule.result; //入口
            JsonData macros = result["results"];
            // Indexes 0 to 3 directly, so results needs at least four entries, and any further
            // entries are not shown.
            JsonData awardItem1 = macros[0];
            JsonData awardItem2 = macros[1];
            JsonData awardItem3 = macros[2];
            JsonData awardItem4 = macros[3];

            this.showItem(this.itemSprite1, awardItem1);
            this.showItem(this.itemSprite2, awardItem2);
            this.showItem(this.itemSprite3, awardItem3);
            this.showItem(this.itemSprite4, awardItem4);

            // Only the first entry's condition is read, and its result is applied to all four
            // slots.
            JsonData boolVarEQData = awardItem1["condition"]["boolVarEQ"];
            bool boolVarEQ = this.getBoolVarEQ(boolVarEQData);
            this.showBoolVarEQ(this.itemSprite1, boolVarEQ);
            this.showBoolVarEQ(this.itemSprite2, boolVarEQ);
            this.showBoolVarEQ(this.itemSprite3, boolVarEQ);
            this.showBoolVarEQ(this.itemSprite4, boolVarEQ);

            JsonData intVarGE = awardItem1["condition"]["intVarGE"];
            // If several keys are found, the last one iterated wins; the intVarGE values are not
            // used, and the count is only tested for being above 0 below.
            foreach (DictionaryEntry item in (IDictionary) intVarGE)
            {
                if (this.playerInfo.dynamicVar.intVars.ContainsKey(item.Key.ToString()))
                {
                    this.actEvaltms = this.playerInfo.dynamicVar.intVars[item.Key.ToString()];
                }
            }

            this.showCanGetAward(this.itemSprite1, boolVarEQ);
            this.showCanGetAward(this.itemSprite2, boolVarEQ);
            this.showCanGetAward(this.itemSprite3, boolVarEQ);
            this.showCanGetAward(this.itemSprite4, boolVarEQ);

			if (actEvaltms > 0)
			{
				this.btnSprite.normalSprite = "events_fenxiangdaren_btn";
				this.btnSprite.GetComponent<UISprite> ().MakePixelPerfect ();
			}
        }

        private void showItem(UISprite itemSprite, JsonData itemData)
        {
            // awardType comes from doMacro; receiveID stays 0 for gold, and for other types it is
            // the last key of receiveItems parsed as an int, or 0 when receiveItems is absent.
            int awardType = JsonUtil.getInt(itemData["doMacro"], "awardType");
            int receiveID = 0;
            if (awardType != (int) GameData.DataType.Type_金币)
            {
                JsonData receiveItems = JsonUtil.getJsonData(itemData["doMacro"], "receiveItems");
                if (receiveItems != null)
                {
                    foreach (DictionaryEntry item in (IDictionary) receiveItems)
                    {
                        receiveID = int.Parse(item.Key.ToString());
                    }
                }
            }

            // Only the child matching the award type is activated; the others keep their prefab
            // state, and an award type outside these four activates nothing.
            if (awardType == (int) GameData.DataType.Type_金币)
            {
                UISprite goldSprite =
                    itemSprite.transform.Find("goldSprite").GetComponent<UISprite>();
                goldSprite.gameObject.SetActive(true);
                int addGold = JsonUtil.getInt(itemData["doMacro"], "addGold");
                this.showGoldData(goldSprite, addGold);
            }
            else if (awardType == (int) GameData.DataType.Type_军队)
            {
                // A receiveID of 0 shows the randomArmySprite child instead of looking up an army.
                if (receiveID == 0)
                {
                    UISprite randomArmySprite =
                        itemSprite.transform.Find("randomArmySprite").GetComponent<UISprite>();
                    randomArmySprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite armySprite =
                        itemSprite.transform.Find("armySprite").GetComponent<UISprite>();
                    armySprite.gameObject.SetActive(true);
                    ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(receiveID);
                    this.showArmyData(armySprite, armyModule);
                }
            }
            else if (awardType == (int) GameData.DataType.Type_组件)
            {
                // Same pattern as the army branch: randomElementSprite for 0, otherwise
                // elementSprite filled from getArmyElementModule.
                if (receiveID == 0)
                {
                    UISprite randomElementSprite =
                        itemSprite.transform.Find("randomElementSprite").GetComponent<UISprite>();
                    randomElementSprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite elementSprite =
                        itemSprite.transform.Find("elementSprite").GetComponent<UISprite>();
                    elementSprite.gameObject.SetActive(true);
                    ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(receiveID);
                    this.showElementData(elementSprite, armyElementModule);
                }
            }
            else if (awardType == (int) GameData.DataType.Type_综合)
            {
                //道具
                if (receiveID == 0)
                {
                    UISprite randomPropSprite =
                        itemSprite.transform.Find("randomPropSprite").GetComponent<UISprite>();
                    randomPropSprite.gameObject.SetActive(true);
                }
                else
                {
                    UISprite propSprite =
                        itemSprite.transform.Find("propSprite").GetComponent<UISprite>();
                    propSprite.gameObject.SetActive(true);
                    PropModule armyElementModule = GameData.Instance.controller.getPropModule(receiveID);
                    this.showPropData(propSprite, armyElementModule);
                }
            }
        }

        private void showPropData(UISprite propSprite, PropModule propModule)
        {
            // Children are found by name under the slot; the logo name is icon_ plus the prop id,
            // e.g. id 7 gives icon_7.
            UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel =
                propSprite.transform.Find("nameLabel").GetComponent<UILabel>();

            logoSprite.spriteName = "icon_" + propModule.id;
            nameLabel.text = propModule.name;
        }

        private void showElementData(UISprite elementSprite, ArmyElementModule armyElementModule)
        {
            UISprite logoSprite =
                elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel =
                elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();

            // The slot background is picked by quality, e.g. quality 3 gives exchange_icon_bg02_3.
            elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
            logoSprite.spriteName = "icon_" + armyElementModule.id;
            nameLabel.text = armyElementModule.name;
        }

        private void showArmyData(UISprite armySprite, ArmyModule armyModule)
        {
            UISprite logoSprite =
                armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite starSprite =
                armySprite.transform.Find("starSprite").GetComponent<UISprite>();
            UISprite countrySprite =
                armySprite.transform.Find("countrySprite").GetComponent<UISprite>();
            UILabel nameLabel =
                armySprite.transform.Find("nameLabel").GetComponent<UILabel>();

            logoSprite.spriteName = "103_" + armyModule.armyId;
            starSprite.spriteName = "army_star" + armyModule.star;
            nameLabel.text = armyModule.name;
            // The country logo name comes from the controller rather than from a fixed prefix.
            countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(armyModule.country);
        }

        private void showGoldData(UISprite goldSprite, int gold)
        {
            // Writes the gold amount from doMacro.addGold as plain digits.
            UILabel moneyLabel = goldSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
            moneyLabel.text = gold.ToString();
        }

        private bool getBoolVarEQ(JsonData data)
        {
            bool boorEQ = false;
            // Returns the player's value for the last key of data that exists in boolVars, or
            // false when none exists; only the keys of data are used.
            foreach (DictionaryEntry item in (IDictionary) data)
            {
                if (this.playerInfo.dynamicVar.boolVars.ContainsKey(item.Key.ToString()))
                {
                    boorEQ = this.playerInfo.dynamicVar.boolVars[item.Key.ToString()];
                }
            }

            return boorEQ;
        }

        private void showBoolVarEQ(UISprite itemSprite, bool boolVarEQ)
        {
            // Shows the slot's hasGetAwardSprite when the shared claimed flag is true, and hides
            // it otherwise.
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

        private void showCanGetAward(UISprite itemSprite, bool boolVarEQ)
        {
            UISprite awardLogoSprite = itemSprite.transform.Find("awardLogoSprite").GetComponent<UISprite>();
            UISprite flashSprite1 = itemSprite.transform.Find("flashSprite1").GetComponent<UISprite>();
            UISprite flashSprite2 = itemSprite.transform.Find("flashSprite2").GetComponent<UISprite>();
            // Flashes only when the reward is not yet claimed and the count is positive; e.g.
            // claimed false with actEvaltms 1 shows both flash sprites, while claimed true hides
            // them at any count.
            if (!boolVarEQ && this.actEvaltms > 0)
            {
                flashSprite1.gameObject.SetActive(true);
                flashSprite2.gameObject.SetActive(true);
            }
            else
            {
                flashSprite1.gameObject.SetActive(false);
                flashSprite2.gameObject.SetActive(false);
            }
        }

        public void onBtnClick()
        {
            GameTools.alert("评价功能未完成！");
        }
    }
}
