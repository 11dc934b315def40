/*
 * Top-level black-market screen that switches between the registration panel and the choose panel
 * according to the player's black-market status. Start resolves the child panels and shows the
 * remaining daily joins. It jumps to the choose panel when the status is 3 or 4, sends the enter
 * request and then adds the listeners. Info notifications rerun showPanel, which skips the work
 * when the player is registered and the status has not changed. Leaving clears the shared choose
 * list, replaces this prefab with the main view and sends leave and abstain requests.
 */
using UnityEngine;
using com.welnora.module.user;
using com.welnora.module.vip;
using System.Collections.Generic;

namespace com.welnora.view.blackMarket
{
    public class BlackMarketView : Base
    {
        private UIPanel registerPanel;
        private UIPanel choosePanel;
        private UIPanel leaveTipPanel;
		private UIPanel finishTipPanel;
		private Transform tipPanel;
        private UISprite detailSprite2;
        private UILabel countLabel;
        /// <summary>
        /// Remaining joins: the VIP allowance minus the used count, where a missing counter counts
        /// as 0.
        /// </summary>
        private int remainTime;

        private BlackMarketRigisterPanel blackMarketRigisterPanel;
        private BlackMarketChoosePanel blackMarketChoosePanel;
        /// <summary>
        /// Last status handled by showPanel. It starts at -1 so that the first call is not treated
        /// as a repeat.
        /// </summary>
        private int blackMarketStatus=-1;

        /// <summary>
        /// initData must come first, because initUI and the message handlers use the panels it
        /// resolves.
        /// </summary>
        void Start()
        {
            initData();
            initUI();
            initEvent();
        }

        private void initData() {
			registerPanel = transform.Find ("registerPanel").GetComponent<UIPanel> ();
			choosePanel = transform.Find ("choosePanel").GetComponent<UIPanel> ();
			leaveTipPanel = transform.Find ("leaveTipPanel").GetComponent<UIPanel> ();
			finishTipPanel = transform.Find ("finishTipPanel").GetComponent<UIPanel> ();
			tipPanel = transform.Find ("tipPanel");
            detailSprite2 = transform.Find("detailSprite2").Find("Sprite").GetComponent<UISprite>();
            countLabel = detailSprite2.transform.Find("countLabel").GetComponent<UILabel>();

            blackMarketRigisterPanel = registerPanel.transform.GetComponent<BlackMarketRigisterPanel>();
            blackMarketChoosePanel = choosePanel.transform.GetComponent<BlackMarketChoosePanel>();
        }

        private void initUI() {
            PlayerInfo playerInfo = GameData.Instance.playerInfo;
            VipLevelModule vipLevelModule = GameData.Instance.controller.getVipLevelModule(playerInfo.vipLevel);
            PeriodCounterItemInfoModule counterItemInfo = GameData.Instance.controller.getPeriodCounterItemInfoModule("$blkmktjtimes");
            int hasUsedTimes = counterItemInfo == null ? 0 : counterItemInfo.numOfDay;
            remainTime = vipLevelModule.blkmktTimes - hasUsedTimes;
            countLabel.text = remainTime.ToString();

            //这里判断如果是交易状态,直接从注册界面跳转到选择界面
            if (playerInfo.blackMarketStatus == 3 || playerInfo.blackMarketStatus == 4)
            {
                // Only status 3 or 4 calls showPanel here; for other statuses the panels stay as
                // the scene laid them out until a notification arrives.
                showPanel();
            }

            ServiceManager.Instance().blackMarketService.blackMarketEnterRequest();
        }

        private void showPanel() {
            PlayerInfo playerInfo = GameData.Instance.playerInfo;
            // Repeat guard: a registered player whose status equals the last handled status causes
            // no reload, while an unregistered player (id 0) always reloads.
            if (playerInfo.blackMarketId != 0 && playerInfo.blackMarketStatus == blackMarketStatus) {
                return;
            }

            blackMarketStatus = playerInfo.blackMarketStatus;

            if (playerInfo.blackMarketStatus == 0 ||
                playerInfo.blackMarketStatus == 1 ||
                playerInfo.blackMarketStatus == 2)
            {//等待,报名中,尚未开始
                registerPanel.gameObject.SetActive(true);
                choosePanel.gameObject.SetActive(false);
                blackMarketRigisterPanel.loadData();
            }
            else if (playerInfo.blackMarketStatus == 3 ||
                     playerInfo.blackMarketStatus == 4)
            {//交易,结束
                // Coming from registration, the slot animation plays first and the choose panel
                // opens one second later. Invoke finds showChoosePanel by its name, so renaming
                // that method breaks the delayed switch.
                if (registerPanel.gameObject.activeSelf)
                {//如果报名界面是开启状态
                    blackMarketRigisterPanel.closeAnimation();
                    Invoke("showChoosePanel",1);
                }
                else
                {//否则直接开启选择界面
                    showChoosePanel();
                }
            }
        }

        private void showChoosePanel() {
            registerPanel.gameObject.SetActive(false);
            choosePanel.gameObject.SetActive(true);
            blackMarketChoosePanel.loadData();
        }
        
        private void initEvent() {
            MessageManger.addMessage("black_market_my_info_notify_response", onMyInfoNotify, this.gameObject);
            MessageManger.addMessage("black_market_info_notify_response", onMyInfoNotify, this.gameObject);
            MessageManger.addMessage("black_market_register_response", onRegisterResponse, this.gameObject);
        }

        void OnDestroy()
        {
            MessageManger.remove("black_market_my_info_notify_response", this.gameObject);
            MessageManger.remove("black_market_info_notify_response", this.gameObject);
            MessageManger.remove("black_market_register_response",this.gameObject);
        }

        /// <summary>
        /// A player with no registered market leaves at once; otherwise the leave confirmation is
        /// shown first.
        /// </summary>
        public void onCloseBtnClick() {

            if (GameData.Instance.playerInfo.blackMarketId == 0)
            {
                onLeaveTipLeaveBtnClick();
            }
            else {
                leaveTipPanel.gameObject.SetActive(true);   
            }
        }

        /// <summary>
        /// The shared choose list is reset before leaving so that a later visit starts empty. Then
        /// the prefabs are swapped and the server gets a leave request and an abstain request.
        /// </summary>
        public void onLeaveTipLeaveBtnClick() {
            GameData.Instance.blackMarketChooseInfoList = new List<com.welnora.module.blackMarket.BlackMarketChooseInfoModule>();
            Singleton<SceneManger>.Instance.exit("prefabs/blackmarket/BlackMarketViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab",GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            ServiceManager.Instance().blackMarketService.blackMarketLeaveRequest();
            ServiceManager.Instance().blackMarketService.blackMarketAbstainRequest();
        }

        public void onLeaveTipCloseBtnClick() {
            leaveTipPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both the my-info and the market-info notifications arrive here. With the choose panel
        /// open and status 1, the finish tip is shown and the player's market fields are reset
        /// locally, and showPanel is skipped. Otherwise any open leave confirmation is closed and
        /// the panel choice is refreshed.
        /// </summary>
        private void onMyInfoNotify(params object[] datas) {
            if (choosePanel.gameObject.activeSelf && 
                GameData.Instance.playerInfo.blackMarketStatus == 1) {//交易结束,交易结束信息提醒
				finishTipPanel.gameObject.SetActive (true);
				tipPanel.gameObject.SetActive (false);
				PlayerInfo playerInfo = GameData.Instance.playerInfo;
                playerInfo.blackMarketStatus = 0;
                playerInfo.blackMarketId = 0;
                playerInfo.blackMarketMyOrder = 0;
                return;
            }
            leaveTipPanel.gameObject.SetActive(false);  
            showPanel();
        }

        private void onRegisterResponse(params object[] datas) {
            // The first payload entry is parsed as an integer. The values 1 and 0 each raise an
            // alert, and any other value shows nothing.
            int success = int.Parse(datas[0].ToString());
            if (success == 1)
            {//报名成功
                GameTools.alert("报名成功！");
            }
            else if(success == 0){
                GameTools.alert("您今日可参加次数已用完！");
            }
        }
    }
}
