/*
 * Purchase dialog for one exchange-shop item paid in bullets. The caller sets showType, the module
 * that matches it, bulletExchangeModule and exchangeView, then calls loadData. initUI turns on one
 * of three sub-displays (prop, element or army) and fills it: icon, name, owned count and title.
 * It then colours the price by affordability. The show method also records itemId, which
 * onBuyBtnClick sends in the exchange request before it hides the panel. Closing goes through the
 * owning ExchangeView.
 */
using UnityEngine;
using com.welnora.module.prop;
using com.welnora.module.exchange;
using com.welnora.view.exchange;
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;

namespace com.welnora.view.exchange
{
    public class ExchangeBuyPanel : MonoBehaviour
    {
        private UISprite exchangeSprite;
        private UISprite itemSprite;
        private UISprite itemElementSprite;
        private UISprite itemArmySprite;
        private UISprite itemPropSprite;
        private UILabel itemCountLabel;
        private UILabel titleLabel;
        private UILabel moneyLabel;
        public PropModule propModule;//物品
        public ArmyModule armyModule;
        public ArmyElementModule armyElementModule;
        public BulletExchangeModule bulletExchangeModule;
        /// <summary>
        /// Chooses which sub-display initUI fills, and which sprite-name branch showPropData takes.
        /// </summary>
        public ExchangePanel.ShowType showType;
        /// <summary>
        /// Id of the shown item, written by the show method; onBuyBtnClick sends it.
        /// </summary>
        private int itemId;
        public ExchangeView exchangeView;
        private UIButton buyBtn;

        void Start()
        {

        }

        /// <summary>
        /// The public fields must be set before this call. initData must run before initUI, because
        /// it finds every sprite and label that initUI uses.
        /// </summary>
        public void loadData()
        {
            initData();
            initUI();
        }

        void initData()
        {
            exchangeSprite = transform.Find("exchangeSprite").GetComponent<UISprite>();
            itemSprite = exchangeSprite.transform.Find("itemSprite").GetComponent<UISprite>();
            itemElementSprite = itemSprite.transform.Find("itemElementSprite").GetComponent<UISprite>();
            itemArmySprite = itemSprite.transform.Find("itemArmySprite").GetComponent<UISprite>();
            itemPropSprite = itemSprite.transform.Find("itemPropSprite").GetComponent<UISprite>();
            itemCountLabel = itemSprite.transform.Find("countSprite").Find("countLabel").GetComponent<UILabel>();
            buyBtn = transform.Find("buySprite").GetComponent<UIButton>();
            moneyLabel = buyBtn.transform.Find("moneyLabel").GetComponent<UILabel>();
            titleLabel = transform.Find("titleLabel").GetComponent<UILabel>();
        }

        void initUI()
        {
            // Type_综合 and Type_技能道具 share the prop display. Each branch turns on only its own
            // sprite and hides the other two.
            if (showType == ExchangePanel.ShowType.Type_综合 || showType == ExchangePanel.ShowType.Type_技能道具)
            {//技能和道具
                itemPropSprite.gameObject.SetActive(true);
                itemElementSprite.gameObject.SetActive(false);
                itemArmySprite.gameObject.SetActive(false);
                showPropData();
            }
            else if (showType == ExchangePanel.ShowType.Type_组件)
            {//组件
                itemPropSprite.gameObject.SetActive(false);
                itemElementSprite.gameObject.SetActive(true);
                itemArmySprite.gameObject.SetActive(false);
                showElementData();
            }
            else if (showType == ExchangePanel.ShowType.Type_军队)
            {//军队
                itemPropSprite.gameObject.SetActive(false);
                itemElementSprite.gameObject.SetActive(false);
                itemArmySprite.gameObject.SetActive(true);
                showArmyData();
            }
            // Runs after the show method, so this coloured text replaces the plain price they
            // wrote. It uses NGUI colour markup: red when bullets are short (e.g. 50 owned against
            // a price of 80), yellow otherwise, and [-] ends the colour.
            if (GameData.Instance.playerInfo.bullet < bulletExchangeModule.price)
            {//限时商城价格上差异
                moneyLabel.text = "[ff0000]" + bulletExchangeModule.price + "[-]";
            }
            else
            {
                moneyLabel.text = "[FFF04D]" + bulletExchangeModule.price + "[-]";
            }

        }

        void showPropData()
        {
            UISprite logoSprite = itemPropSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = itemPropSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel descLabel = itemPropSprite.transform.Find("descLabel").GetComponent<UILabel>();
            // The prop id becomes the purchase id.
            itemId = propModule.id;
            logoSprite.atlas = AtlasManager.getItemAtlas(itemId);
            if (showType == ExchangePanel.ShowType.Type_综合)
            {
                logoSprite.spriteName = "icon_" + propModule.id;
            }
            else if (showType == ExchangePanel.ShowType.Type_技能道具)
            {
                logoSprite.spriteName = propModule.id.ToString();
            }
            logoSprite.atlas = AtlasManager.getItemAtlas(itemId);
            

            logoSprite.spriteName = AtlasManager.getPropItemName(propModule.id);
            nameLabel.text = propModule.name;
            moneyLabel.text = bulletExchangeModule.price + string.Empty;
            descLabel.text = propModule.remark;
            PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(propModule.id);
            // Owned count, or "0" when the player has no record.
            itemCountLabel.text = propInfoModule == null ? "0" : propInfoModule.count + string.Empty;
            titleLabel.text = "兑换" + propModule.name;

        }

        void showElementData()
        {
            UISprite logoSprite = itemElementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = itemElementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel descLabel = itemElementSprite.transform.Find("descLabel").GetComponent<UILabel>();
            itemId = armyElementModule.id;
            // The background frame is chosen by adding the element's quality to the sprite name.
            itemElementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
            logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
            logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);
            nameLabel.text = armyElementModule.name;
            moneyLabel.text = bulletExchangeModule.price + string.Empty;
            descLabel.text = "组件、改装军队必需品";//暂无描述
            ArmyElementInfoModule armyElementInfoModule = GameData.Instance.controller.getArmyElementInfoModule(armyElementModule.id);
            itemCountLabel.text = armyElementInfoModule == null ? "0" : armyElementInfoModule.count + string.Empty;
            titleLabel.text = "兑换组件";

        }

        void showArmyData()
        {
            UISprite itemSprite = itemArmySprite.transform.Find("selectItemSprite").GetComponent<UISprite>();
            UISprite logoSprite = itemSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite starSprite = itemSprite.transform.Find("starSprite").GetComponent<UISprite>();
            UILabel nameLabel = itemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            // Armies are bought by armyId.
            itemId = armyModule.armyId;
            logoSprite.atlas = AtlasManager.getArmyAtlas();
            logoSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
            starSprite.spriteName = "army_star" + armyModule.star;
            nameLabel.text = armyModule.name;
            moneyLabel.text = bulletExchangeModule.price + string.Empty;
            titleLabel.text = "兑换军队";
            ArmyDetailPanel armyDetailPanel = itemArmySprite.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
            armyDetailPanel.loadData(ArmyDetailType.Type_信息, armyModule, null);//加载武器图标
            armyDetailPanel.showRefineData(null);//拥有的数量才显示
            // Counts the owned armies that have this armyId.
            itemCountLabel.text = GameData.Instance.controller.getArmyInfoModuleCountByArmyId(armyModule.armyId) + string.Empty;

        }

        public void onBuyBtnClick()
        {//点击购买物品
            // Uses the same rule as the red price: with too few bullets it only alerts, and no
            // request is sent.
            if (GameData.Instance.playerInfo.bullet < bulletExchangeModule.price)
            {//判断玩家是否够钱
                GameTools.alert("子弹不足！");
                return;
            }
            // The request goes out, the panel hides and the bought type is recorded before any bag
            // check. The checks below only decide whether the success alert is shown.
            ServiceManager.Instance().exchangeService.playerExchangeRequest(itemId);
            gameObject.SetActive(false);
            GameData.Instance.lastBuyItemType = (GameData.DataType)GameData.Instance.controller.getItemDataType(itemId);
            // When army bag capacity equals the army info list count, the method returns with no
            // alert, although the request has already been sent.
            if (GameData.Instance.playerInfo.armyBagCapacity == GameData.Instance.armyInfoModuleList.Count)
            {
                //军队背包已满，无法加入
                return;
            }
            // Otherwise the alert shows if armyBagModuleList is below capacity, or if the bought
            // item is an army.
            if (GameData.Instance.armyBagModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity || GameData.Instance.lastBuyItemType == GameData.DataType.Type_军队)
            {
                GameTools.alert("兑换成功");
            }

        }

        public void onCloseBtnClick()
        {//关闭购买模块表
            // Hiding is left to the owning ExchangeView, so that field must be set.
            exchangeView.hideBuyPanel();
        }
    }
}
