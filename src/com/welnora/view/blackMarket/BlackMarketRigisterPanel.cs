/*
 * Hosts the six market slots of the registration screen, the confirmation panel, the prop 9002
 * count and the closing animation. loadData resolves the six slot sprites from the grid, then
 * hands each record in the shared market list to the slot with the same marketId. Slots report
 * clicks back through currentSelectMarketId and showRegisterTipPanel. The confirmation's buy
 * button then either opens the exchange dialog or sends a register request for that market. Prop
 * notifications refresh the displayed count, and the owning view calls closeAnimation before it
 * switches screens.
 */
using UnityEngine;
using com.welnora.module.blackMarket;
using com.welnora.module.prop;
using System.Collections.Generic;

namespace com.welnora.view.blackMarket
{
    public class BlackMarketRigisterPanel : Base
    {
        private UISprite detailSprite1;
        private UISprite itemSprite1;
        private UISprite itemSprite2;
        private UISprite itemSprite3;
        private UISprite itemSprite4;
        private UISprite itemSprite5;
        private UISprite itemSprite6;
        private UIPanel registerTipPanel;
        private UILabel blackCarkCountLabel;
        private UILabel registerTipTitleLabel;
        private UISprite manSprite;
        private UISprite addBlackCardBtn;
        private TweenPosition[] itemSpriteTP1;
        private TweenPosition[] itemSpriteTP2;
        private TweenPosition[] itemSpriteTP3;
        private TweenPosition[] itemSpriteTP4;
        private TweenPosition[] itemSpriteTP5;
        private TweenPosition[] itemSpriteTP6;
        /// <summary>
        /// initData fills this with every TweenPosition on the man sprite; closeAnimation plays the
        /// second one.
        /// </summary>
        private TweenPosition[] manSpriteTP;

        private List<BlackMarketInfoModule> blackMarketInfoModuleList;
        private List<UISprite> itemSpriteList;
        /// <summary>
        /// showPropCount caches this and onRegisterTipPanelBuyBtnClick reads it, so the buy
        /// decision uses the count from the last refresh rather than a fresh lookup.
        /// </summary>
        private PropInfoModule propInfoModule;
        /// <summary>
        /// Each slot's onClick writes this value. It picks the confirmation title and the market to
        /// register for, and nothing in this class resets it.
        /// </summary>
        public int currentSelectMarketId;

        /// <summary>
        /// Listeners are registered here rather than in loadData, so calling loadData again does
        /// not repeat the registration.
        /// </summary>
        void Start()
        {
            initEvent();
        }

        /// <summary>
        /// initData must come before initUI, which needs the slot sprites and the count label that
        /// initData resolves.
        /// </summary>
        public void loadData() {
            initData();
            initUI();
        }

        private void initData() {
            UIGrid grid = transform.Find("Grid").GetComponent <UIGrid>();
            itemSprite1 = grid.transform.Find("itemSprite1").GetComponent<UISprite>();
            itemSprite2 = grid.transform.Find("itemSprite2").GetComponent<UISprite>();
            itemSprite3 = grid.transform.Find("itemSprite3").GetComponent<UISprite>();
            itemSprite4 = grid.transform.Find("itemSprite4").GetComponent<UISprite>();
            itemSprite5 = grid.transform.Find("itemSprite5").GetComponent<UISprite>();
            itemSprite6 = grid.transform.Find("itemSprite6").GetComponent<UISprite>();

            registerTipPanel = transform.Find("registerTipPanel").GetComponent<UIPanel>();
            registerTipTitleLabel = registerTipPanel.transform.Find("titleLabel").GetComponent<UILabel>();

            detailSprite1 = transform.Find("detailSprite1").GetComponent<UISprite>();
            blackCarkCountLabel = detailSprite1.transform.Find("countLabel").GetComponent<UILabel>();
            addBlackCardBtn = detailSprite1.transform.Find("addBlackCardBtn").GetComponent<UISprite>();

            manSprite = transform.Find("manSprite").GetComponent<UISprite>();

            manSpriteTP = manSprite.GetComponents<TweenPosition>();

            // The list is ordered slot 1 to slot 6, and closeAnimation relies on this by treating
            // index i as market id i + 1.
            itemSpriteList = new List<UISprite>();
            itemSpriteList.Add(itemSprite1);
            itemSpriteList.Add(itemSprite2);
            itemSpriteList.Add(itemSprite3);
            itemSpriteList.Add(itemSprite4); 
            itemSpriteList.Add(itemSprite5); 
            itemSpriteList.Add(itemSprite6);

            // Assigning with = replaces any earlier click handler on this button instead of adding
            // another, so repeated initData calls leave a single handler.
            UIEventListener.Get(addBlackCardBtn.gameObject).onClick = go=> {
                onAddBlackCardBtnClick();
            };
        }

        private void initUI() {
            blackMarketInfoModuleList = GameData.Instance.blackMarketModuleInfoList;

            // Each market record is given to the slot with the same id; slots with no record are
            // not loaded.
            for (int i = 0; i < blackMarketInfoModuleList.Count; i++) {
                BlackMarketInfoModule blackInfoModule = blackMarketInfoModuleList[i];
                BlackMarketRigisterItem blackMarketRigisterItem = getRigisterItem(blackInfoModule.marketId);
                blackMarketRigisterItem.loadData(blackInfoModule,this);
            }

            showPropCount();
        }

        private void initEvent() {
            MessageManger.addMessage("black_market_info_notify_response",onBlackMarketInfoNotify,this.gameObject);
            MessageManger.addMessage("player_prop_notify_response", onPlayerPropNotify, this.gameObject);
        }

        void OnDestroy()
        {
            MessageManger.remove("black_market_info_notify_response", this.gameObject);
            MessageManger.remove("player_prop_notify_response", this.gameObject);
        }

        private void showPropCount() {
            propInfoModule = GameData.Instance.controller.getPropInfoModule(9002);
            // Shows 0 when the player has no entry for prop 9002.
            blackCarkCountLabel.text = propInfoModule == null ? "0" : propInfoModule.count+ "";
        }

        private void onBlackMarketInfoNotify(params object[] datas) {
            
        }

        /// <summary>
        /// Maps ids 1 to 6 onto the matching slot sprite and returns that sprite's
        /// BlackMarketRigisterItem component.
        /// </summary>
        private BlackMarketRigisterItem getRigisterItem(int marketId) {
            UISprite blackMarketRigisterItem = null;
            switch (marketId) {
                case 1:
                    blackMarketRigisterItem = itemSprite1;
                    break;
                case 2:
                    blackMarketRigisterItem = itemSprite2;
                    break;
                case 3:
                    blackMarketRigisterItem = itemSprite3;
                    break;
                case 4:
                    blackMarketRigisterItem = itemSprite4;
                    break;
                case 5:
                    blackMarketRigisterItem = itemSprite5;
                    break;
                case 6:
                    blackMarketRigisterItem = itemSprite6;
                    break;        
            }
            return blackMarketRigisterItem.GetComponent<BlackMarketRigisterItem>();
        }

        /// <summary>
        /// Returns an empty title for any currentSelectMarketId outside 1 to 6.
        /// </summary>
        private string getTitleName() {
            string titleName = string.Empty;
            switch (currentSelectMarketId) {
                case 1:
                    titleName = "报名M黑市";
                    break;
                case 2:
                    titleName = "报名A黑市";
                    break;
                case 3:
                    titleName = "报名R黑市";
                    break;
                case 4:
                    titleName = "报名K黑市";
                    break;
                case 5:
                    titleName = "报名E黑市";
                    break;
                case 6:
                    titleName = "报名T黑市";
                    break;      
            }
            return titleName;
        }

        public void showRegisterTipPanel() {//兑换物品提示界面
            registerTipTitleLabel.text = getTitleName();
            registerTipPanel.gameObject.SetActive(true);
        }

        private void onPlayerPropNotify(params object[] datas) {
            showPropCount();
        }

        public void onRegisterTipPanelCloseBtnClick() {//关闭兑换物品界面
            registerTipPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// With no cached prop 9002 or a count below 1, the exchange dialog opens carrying the
        /// selected market. Otherwise the market record is fetched again from the controller. A
        /// register request is sent only while its status is 2, and the confirmation closes in
        /// either case.
        /// </summary>
        public void onRegisterTipPanelBuyBtnClick() {//兑换物品,打通道具使用服务
            if (propInfoModule == null || propInfoModule.count < 1)  {
                PropModule propModule = GameData.Instance.controller.getPropModule(9002);
                GameObject dialogPanelPrefab = Singleton<SceneManger>.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
                var theView = dialogPanelPrefab.GetComponent<com.welnora.view.itemInfo.ItemInfoView>();
                theView.propModule = propModule;
                theView.currentSelectMarketId = currentSelectMarketId;
                theView.loadData(GameData.DataType.Type_综合, com.welnora.view.itemInfo.ItemInfoView.ItemInfoType.Type_兑换物品);
            }
            else {
                BlackMarketInfoModule blackMarketInfoModule = GameData.Instance.controller.getBlackMarketInfoModule(currentSelectMarketId);
                if (blackMarketInfoModule.status == 2)
                {
                    ServiceManager.Instance().blackMarketService.onBlackMarketRegisterRequest(currentSelectMarketId);
                }
                else {
                    GameTools.alert("黑市报名已结束！");
                }
                
                onRegisterTipPanelCloseBtnClick();
            }
        }

        /// <summary>
        /// Opens the VIP view on the map layer and loads it with true.
        /// </summary>
        public void onAddBtnClick() {//装逼按钮
            GameObject playerVipPanelPrefab = Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            var playerVipView = playerVipPanelPrefab.transform.GetComponent<com.welnora.view.vip.VipView>();
            playerVipView.loadData(true);
        }

        /// <summary>
        /// Plays the exit animation. The slot matching the player's registered market scales and
        /// fades, every other slot plays its second position tween, and the man sprite plays its
        /// second tween. If loadData never ran, itemSpriteList is still null and the method returns
        /// early. Example: with blackMarketId 3, the slot at index 2 fades and the other five
        /// slide.
        /// </summary>
        public void closeAnimation() {
            int selfMarketId = GameData.Instance.playerInfo.blackMarketId;
            if (itemSpriteList == null)
                return;

            for (int i = 0; i < itemSpriteList.Count; i++) {
                UISprite itemSprite = itemSpriteList[i];

                if (selfMarketId == i + 1)
                {
                    TweenScale ts = itemSprite.GetComponent<TweenScale>();
                    TweenAlpha ta = itemSprite.GetComponent<TweenAlpha>();
                    ts.PlayForward();
                    ta.PlayForward();
                }
                else {
                    TweenPosition[] tp = itemSprite.GetComponents<TweenPosition>();
                    tp[1].PlayForward();
                }
            }

            manSpriteTP[1].PlayForward();
        }

        /// <summary>
        /// Matches the no-prop branch of the buy button, except that no selected market is passed
        /// to the dialog.
        /// </summary>
        private void onAddBlackCardBtnClick() {
            PropModule propModule = GameData.Instance.controller.getPropModule(9002);
            GameObject dialogPanelPrefab = Singleton<SceneManger>.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            var theView = dialogPanelPrefab.GetComponent<com.welnora.view.itemInfo.ItemInfoView>();
            theView.propModule = propModule;
            theView.loadData(GameData.DataType.Type_综合, com.welnora.view.itemInfo.ItemInfoView.ItemInfoType.Type_兑换物品);
        }
    }
}
