/*
 * Fills a scrolling grid with one cloned goods entry per record in the shared black-market item
 * list and keeps each entry's bought state current. The owner must call loadData. It registers for
 * the buy notification, resolves the child widgets and the tip panel, builds the entries and then
 * shows the tip panel. Each entry receives this panel as its parent. When a buy notification
 * arrives, each buy record is matched to an entry by position, that entry is told to update, and
 * the position is added to hasBuyPosList.
 */
using UnityEngine;
using com.welnora.module.blackMarket;
using System.Collections.Generic;

namespace com.welnora.view.blackMarket
{
    public class BlackMarketGoodsPanel : Base
    {
        private UIScrollView scrollView;
        private UIGrid grid;
        private UISprite goodsItemSprite;
        public UIPanel buyTipPanel;
        private UIPanel tipPanel;
        private UIButton tipPanelCloseButon;
        private List<BlackMarketItemInfoModule> itemInfoModuleList;
        private List<BlackMarketGoodsItem> blackMarketGoodsItemList;

        /// <summary>
        /// Only onBuyNotify fills this list. initData recreates it empty, so it holds only the
        /// positions from notifications received since the last loadData.
        /// </summary>
        public List<int> hasBuyPosList;


        void Start()
        {
           
        }

        /// <summary>
        /// initData must run before initUI, because initUI uses the grid, the template sprite and
        /// the tip panel that initData resolves.
        /// </summary>
        public void loadData() {
            initEvent();
            initData();
            initUI();
        }

        private void initData() {
            scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
            grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            goodsItemSprite = transform.Find("goodsItemSprite").GetComponent<UISprite>();
			buyTipPanel = transform.Find ("buyTipPanel").GetComponent<UIPanel> ();
			// The tip panel is not a child of this panel but is found on the grandparent
			// transform, so this panel must sit exactly two levels below the object that holds
			// tipPanel.
			tipPanel = transform.parent.parent.Find("tipPanel").GetComponent<UIPanel>();
			tipPanelCloseButon = tipPanel.transform.Find("closeBtn").GetComponent<UIButton>();
            blackMarketGoodsItemList = new List<BlackMarketGoodsItem>();
            hasBuyPosList = new List<int>();

			// This keeps a reference to the shared list, so onRefreshItems reads whatever the list
			// holds when it runs.
			itemInfoModuleList = GameData.Instance.blackMarketItemInfoList;
			UIEventListener.Get(tipPanelCloseButon.gameObject).onClick+=tipPanelCloseButonClick;
        }

        private void initUI() {
			onRefreshItems ();

			tipPanel.gameObject.SetActive(true);
        }

        private void initEvent() {
            MessageManger.addMessage("black_market_buy_notify_response", onBuyNotify, this.gameObject);
        }

        void OnDestroy()
        {
            MessageManger.remove("black_market_buy_notify_response", this.gameObject);
        }

        /// <summary>
        /// Each call adds new clones to the grid without removing earlier ones.
        /// </summary>
        private void onRefreshItems() {
            for (int i = 0; i < itemInfoModuleList.Count; i++) {
                BlackMarketItemInfoModule itemInfoModule = itemInfoModuleList[i];

                // The template sprite is cloned under the grid and the clone is activated, so the
                // template itself can stay hidden in the scene.
                GameObject obj = NGUITools.AddChild(this.grid.gameObject, this.goodsItemSprite.gameObject);
                obj.gameObject.SetActive(true);
                BlackMarketGoodsItem blackMarketGoodsItem = obj.transform.GetComponent<BlackMarketGoodsItem>();
                blackMarketGoodsItem.loadData(itemInfoModule,this);
                this.blackMarketGoodsItemList.Add(blackMarketGoodsItem);
            }

            // Reposition lays out the newly added children, and ResetPosition scrolls the view
            // back to its start.
            this.grid.Reposition();
            this.scrollView.ResetPosition();
        }

        /// <summary>
        /// For each buy record, the first entry whose item position equals the record's itemPos is
        /// updated, and the search for that record stops there. Records with no matching entry are
        /// ignored. Example: records at positions 2 and 5, with entries at positions 1 to 6, update
        /// two entries and add 2 and 5 to hasBuyPosList.
        /// </summary>
        private void onBuyNotify(params object[] datas) {

            List<BlackMarketBuyInfoModule> blackMarketBuyInfoList = GameData.Instance.blackMarketBuyInfoList;
            for (int i = 0; i < blackMarketBuyInfoList.Count; i++) {
                var blackMarketBuyInfo = blackMarketBuyInfoList[i];

                for (int j = 0; j < blackMarketGoodsItemList.Count; j++) {
                    BlackMarketGoodsItem blackMarketGoodsItem = blackMarketGoodsItemList[j];
                    if (blackMarketBuyInfo.itemPos == blackMarketGoodsItem.itemInfoModule.position) {
                        blackMarketGoodsItem.updataBuyState();
                        hasBuyPosList.Add(blackMarketBuyInfo.itemPos);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only hides the tip panel. The click listener for it is attached in initData.
        /// </summary>
        private void tipPanelCloseButonClick(GameObject go) {
            tipPanel.gameObject.SetActive(false);
        }
    }
}
