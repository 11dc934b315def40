/*
 * Shows the offer for buying extra military-rank battle attempts and sends the purchase request.
 * loadData must run first. It stores the rank info and VIP level modules and reads today's
 * purchase count from the "$mltybtms" period counter. It then uses that count + 1 to fetch the
 * price row shown on the panel. onBuyCount checks the VIP limit and that row before calling the
 * battle service.
 */
using UnityEngine;
using com.welnora.module.battle;
using com.welnora.module.vip;
using com.welnora.module.user;
using com.welnora.view.army;

namespace com.welnora.view.battle
{
    public class BattleByMilitaryCountPanel : MonoBehaviour {

        private UILabel countLabel;
        private UILabel docLabel;
        private UILabel goldLanel;

        private BattleMilitaryrankInfoModule militaryrankInfoModule;

        private BattleMilitaryBuyModule buyModule;

        private int currentTime;
        private int currentCount;
        public bool isInit = false;

        private VipLevelModule vipModule;
        private PeriodCounterItemInfoModule periodCounterItemInfo;

        private SelectArmyPanel selectArmyPanel;
        public void onClickClose()
        {
            gameObject.SetActive(false);
        }


        public void onBuyCount()
        {
            // Purchases left is the VIP allowance minus purchases already made. With
            // buyMilitaryTimes 3 and currentCount 3 this is 0, so the alert shows and no request
            // is sent.
            int canBuyCount = vipModule.buyMilitaryTimes - currentCount;
            if (canBuyCount <= 0)
            {
                GameTools.alert("购买次数达到上限!");
                return;
            }
            // buyModule is only set in initUI, so this check needs loadData to have run; it
            // compares the player's diamonds with the price of the next purchase.
            if (GameData.Instance.playerInfo.diamond < buyModule.diamond)
            {
                GameTools.alert("钻石不足");
                return;
            }

            ServiceManager.Instance().battleService.battleMilitaryrankBuyTimesRequest();
        }


        public void loadData(BattleMilitaryrankInfoModule militaryrankInfoModule, VipLevelModule vipModule)
        {
            isInit = true;
            this.militaryrankInfoModule = militaryrankInfoModule;
            this.vipModule = vipModule;
            initData();
            initUi();
        }

        private void initData()
        {
            countLabel = transform.Find("countLabel").GetComponent<UILabel>();
            docLabel = transform.Find("docLabel").GetComponent<UILabel>();
            goldLanel = transform.Find("buySpriteBtn").transform.Find("Label").GetComponent<UILabel>();

            periodCounterItemInfo = GameData.Instance.controller.getPeriodCounterItemInfoModule("$mltybtms");
            // With no counter record nothing counts as bought yet, so the count falls back to 0.
            currentCount = periodCounterItemInfo == null ? 0 : periodCounterItemInfo.numOfDay;

            
        }

        private void initUi()
        {
            gameObject.SetActive(true);
            // Price rows are looked up by purchase number: with 2 purchases already made, row 3
            // supplies the gain and the diamond cost shown.
            int nextCount = currentCount + 1;
            buyModule = GameData.Instance.controller.getBattleMilitaryBuyModle(nextCount);

            countLabel.text = "+" + buyModule.gainTimes;
            goldLanel.text = buyModule.diamond + string.Empty;

            docLabel.text = "提升VIP等级可以获得更多的购买次数";
        }

 

    }
}
