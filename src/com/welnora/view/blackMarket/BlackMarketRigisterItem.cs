/*
 * Drives one market slot button on the registration screen. The slot takes its market id from its
 * GameObject name: itemSprite1 to itemSprite6 give 1 to 6, and any other name gives 0. loadData
 * stores the market record and the parent panel, resolves the labels, sets label visibility and
 * button colour from the market status, and starts a countdown to the expiry time. A click records
 * the slot on the parent, then runs a chain of checks. It ends by either opening the exchange
 * dialog for prop 9002 or asking the parent to show its confirmation panel.
 */
using UnityEngine;
using com.welnora.module.blackMarket;
using com.welnora.module.vip;
using com.welnora.module.user;
using com.welnora.module.prop;

namespace com.welnora.view.blackMarket
{
    public class BlackMarketRigisterItem : MonoBehaviour
    {
        private UILabel countLabel;
        private UILabel macCountLabel;
        private UILabel cdLabel;
        private UILabel nameLabel;
        private UIButton btn;
        /// <summary>
        /// This text is appended after the current count in countLabel.
        /// </summary>
        private string fontSpriteName = string.Empty;
        /// <summary>
        /// setData fills this from the object name; it stays 0 when the name matches no slot.
        /// </summary>
        private int marketId;
        private BlackMarketInfoModule blackInfoModule;
        private BlackMarketRigisterPanel registerPanel;
        private TimerUtil timeUtil;

        void Start()
        {
            
        }

        void Update()
        {

        }

        /// <summary>
        /// The parent panel is required because onClick writes currentSelectMarketId on it and
        /// calls its showRegisterTipPanel.
        /// </summary>
        public void loadData(BlackMarketInfoModule infoModule, BlackMarketRigisterPanel parentPanel) {
            blackInfoModule = infoModule;
            registerPanel = parentPanel;
            initData();
            initUI();
        }

        private void initData()
        {
            countLabel = transform.Find("countLabel").GetComponent<UILabel>();
            macCountLabel = transform.Find("macCountLabel").GetComponent<UILabel>();
            cdLabel = transform.Find("cdLabel").GetComponent<UILabel>();
            nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
            btn = gameObject.GetComponent<UIButton>();

            // setData runs before showData so that marketId is already known when the status 2
            // branch compares it with the player's registered market.
            setData();
        }

        private void initUI() {
            showData();
        }

        /// <summary>
        /// All four labels are first reset to a default visibility, and each status branch then
        /// overrides some of them. A status outside 1 to 4 keeps the defaults and the button's
        /// existing colour.
        /// </summary>
        private void showData() {
            countLabel.text = blackInfoModule.currCount + fontSpriteName;
            nameLabel.gameObject.SetActive(true);
            countLabel.gameObject.SetActive(true);
            macCountLabel.gameObject.SetActive(true);
            cdLabel.gameObject.SetActive(false);

            if (blackInfoModule.status == 2)
            {//报名中
                // Each colour channel is divided by 255 to give Unity's 0 to 1 range; for example,
                // 153/255 is about 0.6.
                btn.defaultColor = new Color(153 / (float)255, 84 / (float)255, 85 / (float)255);
                cdLabel.gameObject.SetActive(true);
                // This compares against the id taken from the object name, so the name label is
                // hidden only on the slot the player registered for.
                if (GameData.Instance.playerInfo.blackMarketId == marketId)
                {//已报名
                    nameLabel.gameObject.SetActive(false);
                }
                else {//未报名
                    nameLabel.gameObject.SetActive(true);
                }
            }
            else if(blackInfoModule.status == 1){//等待中
                btn.defaultColor = new Color(45 / (float)255, 69 / (float)255, 115 / (float)255);
                countLabel.gameObject.SetActive(false);
                macCountLabel.gameObject.SetActive(false);
                cdLabel.gameObject.SetActive(true);
                nameLabel.gameObject.SetActive(false);
            }
            else if (blackInfoModule.status == 3 || blackInfoModule.status == 4)
            {//交易中,已结束
                btn.defaultColor = new Color(42 / (float)255, 86 / (float)255, 51 / (float)255);
                nameLabel.gameObject.SetActive(false);
                cdLabel.gameObject.SetActive(true);
            }

            // The countdown starts from expireTime minus the current server time, both read at
            // this moment. For example, 600 and 480 start a countdown from 120 in the MM_SS
            // display type.
            timeUtil = cdLabel.transform.GetComponent<TimerUtil>();
            timeUtil.countDown(blackInfoModule.expireTime - GameData.Instance.serverIime,TimerUtil.ShowType.MM_SS);
        }

        private void setData() {
            int fontId = 0;

            // Matching is exact and case-sensitive, so renaming a slot object changes its market
            // id to 0.
            string sprName = this.gameObject.name;
            if (sprName == "itemSprite1")
            {
                fontId = 1;
            }
            else if (sprName == "itemSprite2")
            {
                fontId = 2;
            }
            else if (sprName == "itemSprite3")
            {
                fontId = 3;
            }
            else if (sprName == "itemSprite4")
            {
                fontId = 4;
            }
            else if (sprName == "itemSprite5")
            {
                fontId = 5;
            }
            else if (sprName == "itemSprite6")
            {
                fontId = 6;
            }

            marketId = fontId;
        }

        /// <summary>
        /// The selection is written to the parent before any check runs, so even a rejected click
        /// changes which market the parent's confirmation and buy actions use.
        /// </summary>
        public void onClick() {
            registerPanel.currentSelectMarketId = marketId;

            if (blackInfoModule.status != 2)  {//暂未开启报名
                GameTools.alert("暂未开启！");
                return;
            }

            if (GameData.Instance.playerInfo.blackMarketId != 0) {//已报名
                GameTools.alert("您已报名！");
                return;
            }

            // Remaining joins are the VIP level's blkmktTimes minus the counter's numOfDay, where
            // a missing counter counts as 0. For example, 3 allowed and 3 used leaves 0, and the
            // click stops here.
            VipLevelModule vipLevelModule = GameData.Instance.controller.getVipLevelModule (GameData.Instance.playerInfo.vipLevel);
			PeriodCounterItemInfoModule periodCounterItemInfoModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("$blkmktjtimes");
			int hasUsedTimes = periodCounterItemInfoModule == null ? 0 : periodCounterItemInfoModule .numOfDay;
            int surplusTimes = vipLevelModule.blkmktTimes - hasUsedTimes;
            if (surplusTimes <= 0) {//剩余报名次数为零
                GameTools.alert("您今日可参加次数已用完！");
                return;
            }

            // With no prop 9002 or a count below 1, the exchange dialog opens and receives this
            // slot's market id; otherwise the parent's confirmation panel is shown.
            PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(9002);
            if (propInfoModule == null || propInfoModule.count < 1)  {
                PropModule propModule = GameData.Instance.controller.getPropModule(9002);
                GameObject dialogPanelPrefab = Singleton<SceneManger>.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false,null,true);
                var theView = dialogPanelPrefab.GetComponent <com.welnora.view.itemInfo.ItemInfoView>();
                theView.propModule = propModule;
                theView.currentSelectMarketId = marketId;
                theView.loadData(GameData.DataType.Type_综合,com.welnora.view.itemInfo.ItemInfoView.ItemInfoType.Type_兑换物品);
            }
            else {
                registerPanel.showRegisterTipPanel();
            }
        }
    }
}
