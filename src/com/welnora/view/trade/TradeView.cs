/*
 * Trade screen that switches between a buy tab and a sell tab and owns their child panels. Start
 * looks up the panels, gives each list panel a reference to this view, and loads the buy panel,
 * matching the starting showPanelType of 1. The public filter fields dataType, starType and
 * subType reset whenever a tab is chosen. updateTypeChangeData reloads whichever list is currently
 * showing. Buy tips and the player's own items open as overlays above the current tab.
 */
using UnityEngine;
using static GameData;
using com.welnora.module.trade;
using LitJson;
using com.welnora.module.army;
using com.welnora.module.prop;

namespace com.welnora.view.trade {
    public class TradeView : MonoBehaviour {
        private UIToggle toggle1, toggle2;
        private TradeBuyPanel buyPanel;
        private TradeSellPanel shellPanel;
        private TradeBuyTipPanel tradeBuyTipPanel;
        private TradeMyItemsPanel tradeMyItemsPanel;
        public TradeSellSetMoneyPanel sellSetMoneyPanel;

        /**当前显示的面板**/
        public int showPanelType = 1;
        /**出售时展示的数据类别**/
        public int dataType = (int)DataType.Type_军队;
        /**战舰星级**/
        public int starType;
        /**子类型**/
        public int subType;

        void Start() {
            initData();
            initUI();
        }

        /**初始化数据**/
        private void initData() {
            toggle1= transform.Find("btnBar").Find("toggle1").GetComponent<UIToggle>();
            toggle2=transform.Find("btnBar").Find("toggle2").GetComponent<UIToggle>();
            buyPanel = transform.Find("buyPanel").GetComponent<TradeBuyPanel>();
            shellPanel = transform.Find("shellPanel").GetComponent<TradeSellPanel>();
            tradeBuyTipPanel = transform.Find("buyTipPanel").GetComponent<TradeBuyTipPanel>();
            tradeMyItemsPanel = transform.Find("myItemsPanel").GetComponent<TradeMyItemsPanel>();
            sellSetMoneyPanel = transform.Find("sellSetMoneyPanel").GetComponent<TradeSellSetMoneyPanel>();
        }

        /**初始化UI**/
        private void initUI() {
            // The tip panel is not set here; it gets its parent reference in showTradeBuyTipPanel
            // each time it opens.
            tradeMyItemsPanel.parentTradeView = this;
            shellPanel.parentTradeView = this;
            buyPanel.parentTradeView = this;
            buyPanel.loadData();
        }

        /**点击TAB页**/
        public void onTabClick() {
            GameObject obj = UICamera.currentTouch.current;
            // The tab is matched by the touched object's name. A touch on anything else changes
            // nothing.
            if (obj.name == toggle1.name) {
                // Switching tabs also hides the price panel and the my-items overlay. It resets
                // the filters to armies, with no star or sub type.
                buyPanel.gameObject.SetActive(true);
                shellPanel.gameObject.SetActive(false);
                tradeMyItemsPanel.gameObject.SetActive(false);
                sellSetMoneyPanel.gameObject.SetActive(false);
                buyPanel.loadData();
                showPanelType = 1;
                dataType = (int)DataType.Type_军队;
                starType = 0;
                subType = 0;
            } else if (obj.name == toggle2.name) {
                buyPanel.gameObject.SetActive(false);
                shellPanel.gameObject.SetActive(true);
                tradeMyItemsPanel.gameObject.SetActive(false);
                sellSetMoneyPanel.gameObject.SetActive(false);
                shellPanel.loadData();
                showPanelType = 2;
                dataType = (int)DataType.Type_军队;
                starType = 0;
                subType = 0;
            }
        }

        /**点击关闭按钮**/
        public void onCloseBtnClick() {
            // Enters the main view before exiting this prefab.
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
            Singleton<SceneManger>.Instance.exit("prefabs/trade/TradeViewPrefab");
        }

        /// <summary>
        /// 根据类型更新数据
        /// </summary>
        public void updateTypeChangeData() {
            // 1 means buy and 2 means sell. Any other value reloads nothing.
            if (showPanelType==1){ // 购买区
                buyPanel.loadData();
            } else if (showPanelType == 2) { // 出售区
                shellPanel.loadData();
            }            
        }

        /// <summary>
        /// 显示购买战舰的详细界面
        /// </summary>
        /// <param name="tradeInfoModule">交易信息模块</param>
        /// <param name="showDataType">展示数据的类型，初始展示的是买军队</param>
        public void showTradeBuyTipPanel(TradeInfoModule tradeInfoModule, DataType showDataType) {
            // Activates the panel first and then sets the type and parent, so loadData, which runs
            // last, sees both.
            tradeBuyTipPanel.gameObject.SetActive(true);
            tradeBuyTipPanel.showDataType = showDataType;
            tradeBuyTipPanel.parentTradeView = this;
            tradeBuyTipPanel.loadData(tradeInfoModule);
        }

        /**显示玩家自身物品界面**/
        public void showTradeMyItemsPanel() {
            tradeMyItemsPanel.gameObject.SetActive(true);
            tradeMyItemsPanel.loadData();
        }
    }
}
