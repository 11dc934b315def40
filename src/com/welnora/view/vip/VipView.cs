/*
 * Shows the VIP screen, with two tabs: toggle1 shows the diamond panel and toggle2 shows the VIP
 * panel. Start does nothing, so a caller must call loadData. loadData records the current level,
 * finds the widgets, wires the handlers, selects a tab and fills the level labels. A pay-success
 * message reruns updataData, which refreshes the labels and compares the level with the one seen
 * last time. OnDestroy removes the message listener that initEvent added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.vip;
using com.welnora.module.user;

namespace com.welnora.view.vip
{
    public class VipView:Base
    {
        private UIPanel panel;
        private UIToggle toggle1;
        private UIToggle toggle2;
        private UISprite background1;
        private UISprite diamondPanel;
        private UISprite vipPanel;
        
        private UILabel vipLevelLabel;
        private UILabel moneyLabel;
        private UILabel nextVipLevelLabel;
		
        private List <VipLevelModule> vipLevelModuleList;
        private PlayerInfo playerInfo;

        private GameObject currentToggle;
        private Transform vipCommonTitle;
        private Transform vipMaxLevelTitle;
        private Transform closeBtn;

        /// <summary>
        /// This is the VIP level seen at the previous refresh; updataData compares it with the
        /// current level and then overwrites it.
        /// </summary>
        private int lastVipLevel;

        /// <summary>
        /// Empty, because all setup happens in loadData.
        /// </summary>
        void Start() {


        }

        private bool isVipTab=true;
        /// <summary>
        /// The order matters: initData finds the widgets that initEvent and initUI use, and it sets
        /// the level list and player that updataData reads.
        /// </summary>
        public void  loadData(bool isVipTab){
        	this.isVipTab = isVipTab;
            // Set before the first updataData so that refresh sees no level change and shows no
            // alert.
            lastVipLevel = GameData.Instance.playerInfo.vipLevel;
			initData ();
			initEvent ();
			initUI ();
			updataData ();
		}

        void initData()
        {
            panel = this.transform.Find("Panel").GetComponent<UIPanel>();
            toggle1 = panel.transform.Find("toggle1").GetComponent<UIToggle>();
            toggle2 = panel.transform.Find("toggle2").GetComponent<UIToggle>();
            background1 = toggle1.transform.Find("background").GetComponent<UISprite>();

            diamondPanel = panel.transform.Find("diamondPanel").GetComponent<UISprite>();
            vipPanel = panel.transform.Find("vipPanel").GetComponent<UISprite>();

            vipLevelLabel = panel.transform.Find("vipLevelLabel").GetComponent<UILabel>();

            vipCommonTitle = panel.transform.Find("vipCommonTitle");
            vipMaxLevelTitle = panel.transform.Find("vipMaxLevelTitle");
            // The normal title is shown by default, and updataData switches to the max-level title
            // when needed.
            vipCommonTitle.gameObject.SetActive(true);
            vipMaxLevelTitle.gameObject.SetActive(false);
            moneyLabel = vipCommonTitle.Find("moneyLabel").GetComponent<UILabel>();
            nextVipLevelLabel = vipCommonTitle.Find("nextVipLevelLabel").GetComponent<UILabel>();

            closeBtn = panel.transform.Find("closeBtn");


            vipLevelModuleList = GameData.Instance.vipLevelModuleList;
            playerInfo = GameData.Instance.playerInfo;

		}

		void initUI(){
			// Only this VIP branch calls updateToggleState; in the other branch the panels keep
			// whatever active state they already have.
			if(isVipTab){
				toggle1.value = false;
				toggle2.value = true;
                currentToggle = toggle2.gameObject;
                updateToggleState();
			}else{
				toggle1.value = true;
				toggle2.value = false;
                currentToggle = toggle1.gameObject;
            }
            
		}
		
		void initEvent () {
            // The game object and the 100000 passed here must match the remove call in OnDestroy.
            MessageManger.addMessage("pay_success_message", msgPaySuccess, this.gameObject, 100000);

            // These handlers are assigned with =, so they replace any earlier onClick on these
            // objects.
            UIEventListener.Get(closeBtn.gameObject).onClick = (GameObject go) =>
            {
                onCloseBtnClick();
            };
            UIEventListener.Get(toggle1.gameObject).onClick = (GameObject go) =>
            {
                onToggleClick();
            };
            UIEventListener.Get(toggle2.gameObject).onClick = (GameObject go) =>
            {
                onToggleClick();
            };
        }

        void OnDestroy()
        {
            MessageManger.remove("pay_success_message", this.gameObject, 100000);
        }

        public void onToggleClick()
        {
            // The touched object becomes the current tab. updateToggleState tells the tabs apart
            // by name, so the two toggles need different names.
            currentToggle = UICamera.currentTouch.current;
            updateToggleState();
        }

        void updateToggleState()
        {
            
            // Any object not named like toggle1 selects the VIP panel.
            if (currentToggle.name == toggle1.name)
            {
                diamondPanel.gameObject.SetActive(true);
                vipPanel.gameObject.SetActive(false);
                background1.gameObject.SetActive(false);
            }
            else 
            {
                diamondPanel.gameObject.SetActive(false);
                vipPanel.gameObject.SetActive(true);
                background1.gameObject.SetActive(true);
            }
            
        }

        public void onCloseBtnClick()
        {
            Singleton<SceneManger>.Instance.exit("prefabs/vip/VipViewPrefab");
        }

        void updataData(){
            // The next level is vipLevel + 1, capped at the list size. With 10 levels, level 4
            // gives 5 and level 10 gives 10.
            int nextLevel = playerInfo.vipLevel < vipLevelModuleList.Count ? playerInfo.vipLevel + 1 : vipLevelModuleList.Count;
            VipLevelModule nextVipLevelInfo = GameData.Instance.controller.getVipLevelModule(nextLevel);
			
			vipLevelLabel.text = "[b]"+playerInfo.vipLevel+"[/b]";
            // At the top level, where vipLevel equals the list count, the next-level title is
            // hidden and its labels are left as they were.
            if (playerInfo.vipLevel == vipLevelModuleList.Count)
            {
                vipCommonTitle.gameObject.SetActive(false);
                vipMaxLevelTitle.gameObject.SetActive(true);
            }else
            {
                vipCommonTitle.gameObject.SetActive(true);
                vipMaxLevelTitle.gameObject.SetActive(false);
                nextVipLevelLabel.text = "[b]"+nextVipLevelInfo.level + "[/b]";
                // Remaining spend to the next level, floored at 0: with needCash 500 and 620
                // already paid, the result is -120, which is shown as 0.
                int needMoney = nextVipLevelInfo.needCash - playerInfo.totalPayMoney;
                needMoney = needMoney < 0 ? 0 : needMoney;
                moneyLabel.text = "[b]" + needMoney + "[/b]";
            }

            // The alert shows only on a refresh where the level goes from exactly 2 to 3. A jump
            // from 1 to 3, or a later refresh at level 3, shows nothing.
            if (lastVipLevel == 2&&playerInfo.vipLevel==3)
            {
                GameTools.alert("交易功能开启！");
            }
            lastVipLevel = playerInfo.vipLevel;
		}

		/// <summary>
		/// Handles the pay-success message; obj is not used, and the labels are rebuilt from
		/// playerInfo.
		/// </summary>
		void msgPaySuccess(object[] obj){
			updataData ();
		}
    }
}
