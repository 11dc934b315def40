/*
 * Builds and pages a horizontal list of commander cards. It clones a hidden card template once per
 * displayed commander, numbers the cards from 0, and keeps one card centred, moved by left and
 * right buttons or by dragging. It also owns the shared skill-upgrade and talent-reset panels that
 * cards open through it. When a commander info or use response arrives, it refreshes every card's
 * button. The first loadData builds everything, and later calls only re-centre on the requested
 * card.
 */
using System.Collections.Generic;
using com.welnora.module.commander;
using com.welnora.module.prop;
using com.welnora.view.commander;
using UnityEngine;

namespace com.welnora.view.commander
{
    /// <summary>
    /// 指挥官界面的管理类
    /// </summary>
    public class CommanderItemsPanel : MonoBehaviour
    {
        /*****************************变量区域*************************************/
        //左按钮
        private UISprite leftBtn;
        //右按钮
        private UISprite rightBtn;
        //UI滚动区域
        private UIScrollView uiScrollView;
        //UI包裹区域
        private UIWrapContent uiWrapContent;
        //UIGrid
        private UIGrid grid;
        //移动焦点
        private UICenterOnChild centerOnChild;
        //指挥官模型
        private CommanderItem commanderItemSprite;
        //指挥官列表
        private List<CommanderModule> commanderModuleList;
        //指挥官有等级部分的数据列表
        private List<CommanderInfoModule> commanderInfoModuleList;

        //当前指挥官条目模块列表
        public List<CommanderItem> commanderItemList;

        //技能升级的面板
        private CommanderSkillUpgradePanel commanderSkillUpgradePanel;

        //洗天赋的面板
        private CommanderCleanTalentPanel commanderCleanTalentPanel;
        //当前条目
        private int currentItemNum = 3;

        /*****************************变量区域*************************************/

        /// <summary>
        /// 指挥官界面的父类
        /// </summary>
        public CommanderView parentCommanderView;

        public CommanderItemsPanel()
        {
        }

        void Start ()
        {
            initEvent();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void loadData(int initNum)
        {
            currentItemNum = initNum;
            //判断数据是否存在
            if (!grid)
            {
                initData();
                initUI();
            }
            else
            {
                showItemPosition();
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            UIPanel btnPanel = transform.Find("btnPanel").GetComponent<UIPanel>();
            leftBtn = btnPanel.transform.Find("leftBtn").GetComponent<UISprite>();
            rightBtn = btnPanel.transform.Find("rightBtn").GetComponent<UISprite>();

            commanderItemSprite = transform.Find("commanderItemSprite").GetComponent<CommanderItem>();
            // The template stays hidden; clones are activated in showItems.
            commanderItemSprite.gameObject.SetActive(false);
            uiScrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
            uiWrapContent = uiScrollView.transform.Find("UIWrap Content").GetComponent<UIWrapContent>();
            grid = uiScrollView.transform.Find("Grid").GetComponent<UIGrid>();
            centerOnChild = grid.GetComponent<UICenterOnChild>();
            commanderSkillUpgradePanel = transform.Find("commanderSkillUpgradePanel").GetComponent<CommanderSkillUpgradePanel>();
            commanderCleanTalentPanel = transform.Find("commanderCleanTalentPanel").GetComponent<CommanderCleanTalentPanel>();

            commanderModuleList = GameData.Instance.commanderModuleList;
            commanderInfoModuleList = GameData.Instance.commanderInfoModuleList;
            commanderItemList = new List<CommanderItem>();

            // Momentum movement reports the card that ends up centred, which keeps currentItemNum
            // in step with drags.
            uiScrollView.onMomentumMove = OnDraging;
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void initUI()
        {
            showItems();
            MessageManger.sendMessage("tipLogoCommanderCall", null);
        }

        private void initEvent()
        {
            MessageManger.addMessage("commander_info_notify_response", onCommanderInfoNotify, gameObject, 100000);
            // Both messages lead to the same refresh of every card's button state.
            MessageManger.addMessage("commander_use_response", onCommanderInfoNotify, gameObject, 100000);
        }

        private void OnDestroy()
        {
            MessageManger.remove("commander_info_notify_response", gameObject, 100000);
            MessageManger.remove("commander_use_response", gameObject, 100000);
        }

        /// <summary>
        /// 展示所有的指挥官
        /// </summary>
        private void showItems()
        {
            CommanderModule module;
            int num = 0;
            for (int i = 0; i < commanderModuleList.Count; i++)
            {
                module = commanderModuleList[i];
                // Commanders with isShow 0 get no card, so num counts only shown cards; with five
                // definitions where the second is hidden, the cards are numbered 0 to 3.
                if(module.isShow == 0)
                {
                    continue;
                }
                GameObject temp = NGUITools.AddChild(grid.gameObject, commanderItemSprite.gameObject);
                temp.SetActive(true);
                CommanderItem partTemp = temp.transform.GetComponent<CommanderItem>();
                // The panel reference is set before loadData because the card passes it on to its
                // talent entries while loading.
                partTemp.commanderItemsPanel = this;
                partTemp.loadData(module,num);
                commanderItemList.Add(partTemp);
                num++;
            }
            // Centring is deferred by 0.1 s through Invoke, which calls by method name, so
            // renaming showItemPosition would stop it without a compile error.
            Invoke("showItemPosition",0.1f);
            
        }


        /// <summary>
        /// 指挥官信息推送
        /// </summary>
        private void onCommanderInfoNotify(object[] datas)
        {
            CommanderItem item = null;
            for (int i = 0; i < commanderItemList.Count; i++)
            {
                item = commanderItemList[i];
                item.updateBtnState();
            }
        }

        /// <summary>
        /// 指挥官技能升级面板
        /// </summary>
        public void showCommanderSkillPanel(CommanderSkillModule module)
        {
            commanderSkillUpgradePanel.loadData(module);
            commanderSkillUpgradePanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// 清理天赋的面板
        /// </summary>
        public void showCleanTalentSprite(int commanderId)
        {
            commanderCleanTalentPanel.loadData(commanderId);
            commanderCleanTalentPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// 展示条目位置
        /// </summary>
        private void showItemPosition()
        {
            // Looks the card up by num rather than by list index; the two agree because cards are
            // appended in num order.
            Transform target = getCommanderItem(currentItemNum).transform;
            centerOnChild.CenterOn(target);
            showHideBtns();
        }

        /// <summary>
        /// 获取当前的指挥官条目
        /// </summary>
        /// <returns></returns>
        private CommanderItem getCommanderItem(int num)
        {
            CommanderItem item;
            int count = commanderItemList.Count;
            for (int i = 0; i < count; i++)
            {
                item = commanderItemList[i];
                if(item.num == num)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 页面中的按钮
        /// </summary>
        public void onPageBtnClick()
        {
            // The touched object is identified by comparing its name with the two button names.
            GameObject target = UICamera.currentTouch.current;
            if (target.name == leftBtn.name)
            {
                // Clamped at 0 and at the last card: with 5 cards, left from 0 stays at 0 and
                // right from 4 stays at 4.
                currentItemNum = currentItemNum - 1 <= 0 ? 0 : currentItemNum - 1;
            }
            else if(target.name == rightBtn.name)
            {
                currentItemNum = currentItemNum >= commanderItemList.Count - 1 ? commanderItemList.Count - 1 : currentItemNum + 1;
            }
            showItemPosition();
            
        }

        private void OnDraging()
        {
            // Takes the centred card's num so the buttons match where the drag stopped.
            currentItemNum = centerOnChild.centeredObject.transform.GetComponent<CommanderItem>().num;
            showHideBtns();
        }

        /// <summary>
        /// 隐藏左右按钮
        /// </summary>
        private void showHideBtns()
        {
            // With a single card both buttons are hidden, because right is shown here only when
            // more than one card exists.
            if (currentItemNum == 0)//当为最开始的指挥官隐藏
            {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(commanderItemList.Count > 1);
            }
            else if (currentItemNum == commanderItemList.Count -1)//当为最后一个指挥官隐藏
            {
                leftBtn.gameObject.SetActive(true);
                rightBtn.gameObject.SetActive(false);
            }
            else//其它情况开启
            {
                leftBtn.gameObject.SetActive(true);
                rightBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        public void onReturnBtnClick()
        {
            SceneManger.Instance.exit("prefabs/commander/CommanderViewPrefab");
            SceneManger.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
        }

    }
}
