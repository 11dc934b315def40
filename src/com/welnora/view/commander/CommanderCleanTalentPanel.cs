/*
 * Shows a confirmation tip for resetting one commander's talent points. It fills in how many
 * points are spent, the commander's emblem and how many of the required prop the player holds. On
 * confirm it either sends the reset request or, when that prop is missing, opens the item info
 * view for it. loadData must run before the panel is shown, because it locates the child widgets
 * and looks up the commander record. The held count is refreshed again on every player prop
 * notification, and that cached prop record decides which path the confirm button takes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace com.welnora.view.commander
{
    /// <summary>
    /// 天赋洗点的tips
    /// </summary>
    public class CommanderCleanTalentPanel : MonoBehaviour
    {
        /*******************************变量***********************************/
        //底图
        private UISprite bgSprite;
        //logo
        private UISprite logoSprite;
        //有效天赋值显示
        private UILabel returnTalentValueLabel;
        //狗牌的数量
        private UILabel dogLabel;
        //消除按钮
        private UISprite cleanBtn;
        //消除按钮显示
        private UILabel cleanProplabel;
        //花费金币
        private UILabel costLabel;
        //狗牌道具信息
        private com.welnora.module.prop.PropInfoModule propInfoModule;
        //指挥官的ID
        private int commanderId;
        //背包中狗牌的数量
        private int dogPropCount;
        //指挥官信息
        private com.welnora.module.commander.CommanderInfoModule commanderInfoModule;

        /*******************************变量***********************************/
        public CommanderCleanTalentPanel()
        {
        }

        void Start()
        {
            // Registration happens once in Start, not in loadData, so reopening the panel through
            // loadData adds no second handler; OnDestroy removes it with the same name, object and
            // number.
            initEvent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void loadData(int commanderId)
        {
            this.commanderId = commanderId;

            // initData must run first: initUI writes into the labels it locates and reads the
            // commander record it looks up.
            initData();
            initUI();
        }

        private void initData()
        {
            //初始化变量数据
            bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
            logoSprite = bgSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            returnTalentValueLabel = bgSprite.transform.Find("returnTalentValueLabel").GetComponent<UILabel>();
            costLabel = bgSprite.transform.Find("costLabel").GetComponent<UILabel>();
            dogLabel = bgSprite.transform.Find("dogLabel").GetComponent<UILabel>();
            cleanBtn = bgSprite.transform.Find("cleanBtn").GetComponent<UISprite>();
            cleanProplabel = cleanBtn.transform.Find("Label").GetComponent<UILabel>();

            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderId);
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void initUI()
        {
            returnTalentValueLabel.text = "[b]" + getUsedTalents() + "[/b]";
            costLabel.text = "1";
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("e", commanderId);
            showPropCount();
        }

        private void showPropCount()
        {
            //狗牌道具模型
            propInfoModule = GameData.Instance.controller.getPropInfoModule(9004);
            // A missing prop record counts as zero held, which also sends the confirm click down
            // the obtain-prop path.
            dogPropCount = propInfoModule == null ? 0 : propInfoModule.count;
            dogLabel.text = dogPropCount.ToString();
            // The fixed cost of one is drawn red when none is held and white otherwise.
            if (dogPropCount <= 0)
            {
                cleanProplabel.text = "[ff0000]1[-]";
            }
            else
            {
                cleanProplabel.text = "[ffffff]1[-]";
            }
        }

        private void initEvent()
        {
            MessageManger.addMessage("player_prop_notify_response", onPlayerPropNotify, gameObject, 100000);
        }

        private void OnDestroy()
        {
            MessageManger.remove("player_prop_notify_response", gameObject, 100000);
        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        public void onCloseBtnClick()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 清理天赋点的按钮
        /// </summary>
        public void onCleanPointsBtnClick()
        {
            // Decides from the prop record cached by the last showPropCount, not from a fresh
            // lookup.
            if (propInfoModule == null || propInfoModule.count < 1)
            {
                //道具模型
                com.welnora.module.prop.PropModule tempPropModule = GameData.Instance.controller.getPropModule(9004);
                //打开道具信息界面
                GameObject view = SceneManger.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
                com.welnora.view.itemInfo.ItemInfoView currentView = view.GetComponent<com.welnora.view.itemInfo.ItemInfoView>();
                //弹出道具的具体信息
                currentView.propModule = tempPropModule;
                currentView.loadData(GameData.DataType.Type_综合, com.welnora.view.itemInfo.ItemInfoView.ItemInfoType.Type_兑换物品);
                
            }
            else
            {
                //发送包
                ServiceManager.Instance().commanderService.commanderClearPointRequest(commanderId);
                // Hides the panel right after sending; the visible result comes from
                // CommanderItem's clear-point response handler, not from this panel.
                onCloseBtnClick();
            }
        }

        private int getUsedTalents()
        {
            // A commander with no record reports zero spent points.
            if(commanderInfoModule == null)
            {
                return 0;
            }

            int retValue = 0;
            List<com.welnora.module.commander.CommanderTalentInfoModule> temList = commanderInfoModule.talentInfoModuleList;
            com.welnora.module.commander.CommanderTalentInfoModule infoModule = null;
            for (int i = 0; i < temList.Count; i++)
            {
                infoModule = temList[i];
                Hashtable temHash = infoModule.points;
                // Sums every value of each talent's points table, converting through text. For
                // example, two talents holding {2, 1} and {3} give 6. An empty list gives 0, and a
                // value that is not integer text makes int.Parse throw.
                foreach (DictionaryEntry p in temHash)
                {
                    retValue += int.Parse(p.Value.ToString());
                }
                
            }
            return retValue;
        }

        private void onPlayerPropNotify(object[] datas)
        {
            // Keeps the held count and the confirm path current if the prop is gained or used
            // while the panel is open.
            showPropCount();
        }
    }
}
