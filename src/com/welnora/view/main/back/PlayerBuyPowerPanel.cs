/*
 * Shows the price and SP gain of the player's next SP purchase and sends the buy request. Start
 * reads the VIP level module, today's purchase count from the "$buySptms" period counter and the
 * cost row for that count plus one, then fills the two labels. onClickBuyPower checks the
 * remaining purchases and the diamonds before calling playerService.
 */
using UnityEngine;
using core.utils;
using LitJson;
using SingleInstance;
using com.welnora.module.prop;
using com.welnora.module.vip;
using com.welnora.module.user;

namespace com.welnora.view.main.back
{
    /**
    * 体力购买界面
    */
    public class PlayerBuyPowerPanel : MonoBehaviour
    {

        private VipLevelModule vipModule;
        private PeriodCounterItemInfoModule periodCounterItemInfo;
        private PlayerBuySpCostModule buyModule;
        private int currentCount;
        private UILabel goldLabel;
        private UILabel spLabel;

        void Start()
        {
            vipModule = GameData.Instance.controller.getVipLevelModule(GameData.Instance.playerInfo.vipLevel);
            periodCounterItemInfo = GameData.Instance.controller.getPeriodCounterItemInfoModule("$buySptms");
            // When no counter module exists, no purchases are recorded, so the count starts at 0
            // and the first cost row is used.
            currentCount = periodCounterItemInfo == null ? 0 : periodCounterItemInfo.numOfDay;
            int orderCount = currentCount + 1;//本次购买次数;
            buyModule = GameData.Instance.controller.getPlayerBuySpConstModule(orderCount);
            goldLabel = this.transform.Find("buySpriteBtn").transform.Find("goldLabel").GetComponent<UILabel>();
            spLabel = this.transform.Find("spLabel").GetComponent<UILabel>();
            goldLabel.text = buyModule.cost.ToString();
            spLabel.text = "是否确定购买"+buyModule.gainSp+"体力？";
        }

        public void onClickBuyPower()
        {
            // The limit comes from the VIP level's buyMilitaryTimes. Example: a limit of 3 with 3
            // bought leaves 0, which blocks the request.
            int leftCount = vipModule.buyMilitaryTimes - currentCount;
            if (leftCount <= 0)
            {
                GameTools.alert("购买次数达到上限!");
                return;
            }
            // The price is buyModule.cost paid in diamonds, the same value shown on goldLabel.
            if (GameData.Instance.playerInfo.diamond < buyModule.cost)
            {
                GameTools.alert("钻石不足");
                return;
            }
            ServiceManager.Instance().playerService.playerBuySpRequest();
        }
    }
}
