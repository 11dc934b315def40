/*
 * One row of the VIP list: it describes a VIP level's privileges and lets the player claim that
 * level's army gift. loadData stores the level module, finds the child widgets, builds the colored
 * privilege text and the gift block, then subscribes to player dynamic-variable changes. Claim
 * state comes from the bool dynamic variable "$hasFcdvip" plus the level number. getVipGift sends
 * the claim request, and loginSessionSuccess refreshes the button and flag whenever that variable
 * changes.
 */
using System;
using UnityEngine;
using com.welnora.module.vip;
using static GameData;
using LitJson;
using com.welnora.module.army;

namespace com.welnora.view.vip
{
    public class VipItemSprite : BaseMonoBehaviour
    {

        private UILabel levelLabel, contentLabel, armyNameLabel;
        private UISprite starSprite, getSpriteBtn, getFlgSprite,armySprite;
        private VipLevelModule vipLevelModule;
        private Transform armyGet;
        /**编号**/
        public int num;

        public void getVipGift()
        {
            // Rows above the player's current VIP level cannot be claimed. Equal or lower levels
            // send the request.
            if(vipLevelModule.level>GameData.Instance.playerInfo.vipLevel){
                GameTools.alert("vip等级不足，无法领取!");
                return;
            }
            ServiceManager.Instance().vipService.vipFetchArmyRequest(vipLevelModule.level);
        }

        /**加载数据**/
        public void loadData(VipLevelModule module, int num)
        {
            vipLevelModule = module;
            this.num = num;
            // initData must come before initUI and initEvent, because both use the widgets it
            // finds.
            initData();
            initUI();
            initEvent();
        }

        private void initEvent() {
            // Registered after the widgets exist, so the handler can update them.
            addMessage("player_dynamic_change_notify_response", loginSessionSuccess,gameObject,100000);
        }

        /**初始化**/
        private void initData() {
            levelLabel = transform.Find("levelLabel").GetComponent<UILabel>();
            contentLabel = transform.Find("contentLabel").GetComponent<UILabel>();
            armyGet = transform.Find("armyGet");
            armyNameLabel = armyGet.Find("armyNameLabel").GetComponent<UILabel>();
            starSprite = armyGet.Find("starSprite").GetComponent<UISprite>();
            getSpriteBtn = armyGet.Find("getSpriteBtn").GetComponent<UISprite>();
            getFlgSprite = armyGet.Find("getFlgSprite").GetComponent<UISprite>();
            armySprite = armyGet.Find("armySprite").GetComponent<UISprite>();
        }


        private void initUI() {
            String text = string.Empty;
            if (vipLevelModule.taskTimes > 0)
            {
                // [ffff00] and [-] are NGUI color tags, so each number shows in yellow.
                text += "★ 每天可完成任务次数[ffff00]" + vipLevelModule.taskTimes + "[-]次";
            }
            if (vipLevelModule.tradeTimes > 0)
            {
                text += "\n★ 可同时出售物品数量[ffff00]" + vipLevelModule.tradeTimes + "[-]个";
            }
            if (vipLevelModule.blkmktTimes > 0)
            {
                text += "\n★ 可参加黑市次数[ffff00]" + vipLevelModule.blkmktTimes + "[-]次";
            }
            // The gift block appears only above level 1, and only when the gift list is non-empty
            // and its first id is non-zero.
            if (vipLevelModule.presentArmys.Count > 0 && vipLevelModule.presentArmys[0] != 0 && vipLevelModule.level > 1)
            {
                armyGet.gameObject.SetActive(true);
                int num = vipLevelModule.presentArmys.Count;
                ArmyModule armyModule = null;
                // Every army writes to the same star, name and icon widgets, so with several gifts
                // the last one is what stays on screen.
                for (int i = 0; i < num; i++)
                {
                    armyModule = GameData.Instance.controller.getArmyModuleItem(vipLevelModule.presentArmys[i]);
                    starSprite.spriteName = "army_star" + armyModule.star;
                    armyNameLabel.text = armyModule.name;
                    armySprite.atlas = AtlasManager.getArmyAtlas();
                    armySprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
                    bool isAddArmy = false;
                    // Example: level 4 reads $hasFcdvip4, and a missing key counts as not yet
                    // claimed.
                    string valueKey = "$hasFcdvip" + vipLevelModule.level;
                    if (GameData.Instance.playerInfo.dynamicVar.boolVars.ContainsKey(valueKey))
                    {
                        isAddArmy = GameData.Instance.playerInfo.dynamicVar.boolVars[valueKey];
                    }
                    // A claimed gift shows the flag and hides the button; an unclaimed one does
                    // the reverse.
                    getFlgSprite.gameObject.SetActive(isAddArmy);
                    getSpriteBtn.gameObject.SetActive(!isAddArmy);
                }
            }
            else
            {
                armyGet.gameObject.SetActive(false);
            }

            if (vipLevelModule.buySpTimes > 0) {
                text += "\n★ 可购买体力次数[ffff00]" + vipLevelModule.buySpTimes + "[-]次";
            }
            if (vipLevelModule.buyMilitaryTimes > 0)
            {
                text += "\n★ 购买军衔战场挑战次数[ffff00]" + vipLevelModule.buyMilitaryTimes + "[-]次";
            }
            if (vipLevelModule.level>1) {
                // Example: level 5 gets a line saying it includes all of VIP 4's privileges.
                text += string.Format("\n★ 包含VIP[ffff00]{0}[-]的全部特权", vipLevelModule.level - 1);
            }         
            contentLabel.text =text;           
            levelLabel.text = vipLevelModule.level + string.Empty;
        }

        /// <summary>
        /// 玩家动态变量变化，刷新领取状态
        /// </summary>
        private void loginSessionSuccess(object[] go) {
            // Runs on every dynamic-variable change, not only after this row's claim. The success
            // alert shows only when this row turns from unclaimed to claimed.
            bool wasAddArmy = getFlgSprite.gameObject.activeSelf;
            bool isAddArmy = false;
            string valueKey = "$hasFcdvip" + vipLevelModule.level;
            if (GameData.Instance.playerInfo.dynamicVar.boolVars.ContainsKey(valueKey))
            {
                isAddArmy = GameData.Instance.playerInfo.dynamicVar.boolVars[valueKey];
            }
            // Applies the same claim rule as initUI, so the row matches the stored variable after
            // any change.
            getFlgSprite.gameObject.SetActive(isAddArmy);
            getSpriteBtn.gameObject.SetActive(!isAddArmy);
            if (isAddArmy && !wasAddArmy) {
                GameTools.alert("领取成功!");
            }
        }
    }
}
