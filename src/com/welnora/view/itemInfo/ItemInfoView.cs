/*
 * A popup that shows one item, a prop, a component or an army, in one of four modes: selling,
 * showing a newly assembled army, exchanging for bullets, or plain information. Before calling
 * loadData, the caller sets whichever public module field matches the data type. loadData then
 * caches the child widgets, subscribes to the exchange-success message and builds the UI. In
 * initUI, the content step sets itemId, which showBtnValue uses to find the price, stored in
 * btnValue. exchangeBtnState and the click handlers then read both fields. An exchange click sends
 * a request; the success message closes the view and can go on to register for a black market.
 */
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.blackMarket;
using com.welnora.view.army.armyDetail;
using com.welnora.module;

namespace com.welnora.view.itemInfo
{
    public class ItemInfoView:MonoBehaviour
    {
        private UIPanel panel;
        private UISprite itemSprite;//右上图片
        private UISprite itemElementSprite;//组件揭露
        private UISprite itemArmySprite;//军队揭露
        private UISprite itemPropSprite;//王冠揭露
        private UILabel itemCountLabel;//物品数量
        private UILabel titleLabel;//title
        private UISprite btnSprite;//交易按钮
        public Transform selectItemValueSprite;
        public Transform selectItemValueLabel;
        public UILabel valueLabel;//子弹价格
        private UISprite okBtnSprite;//ok按钮
        private UISprite exchangeBtnSprite;
        private UILabel exchangeMoneyLabel;//兑换所需金钱数量

        public PropModule propModule;
        public ArmyModule armyModule;
        public ArmyElementModule armyElementModule;

        public ArmyInfoModule armyInfoModule;
        private GameData.DataType dataType;
        private ItemInfoType itemInfoType;
        /// <summary>
        /// Set only by the show*Data method matching dataType; it stays at its previous value if no
        /// data type branch runs.
        /// </summary>
        private int itemId;//兑换该物品的id
        /// <summary>
        /// The sell price or the bullet cost for the current mode; exchangeBtnState and
        /// onExchangeBtnClick compare the player's bullets against it.
        /// </summary>
        private int btnValue;//按钮值
        /// <summary>
        /// When above zero, the exchange-success handler registers for this market after closing
        /// the view, then resets the field to zero.
        /// </summary>
        public int currentSelectMarketId = 0;//需要兑换后动特定黑市的市id


        public enum ItemInfoType
        {
            Type_卖出装甲=1,
            Type_组装新军动画=2,
            Type_兑换物品=3,
            Type_物品信息=4
        }

        /// <summary>
        /// The steps must run in this order: initUI reads the widgets cached by initData. With the
        /// default type 0, no mode branch matches, so the title, buttons and prices keep their
        /// prefab state.
        /// </summary>
        public void loadData(GameData.DataType dataType,ItemInfoType type = 0)
        {
            this.dataType = dataType;
            this.itemInfoType = type;
            initData();
            initEvent();
            initUI();
        }
        private void initData()
        {
            // Every later lookup walks down from this Panel child, so renamed prefab children make
            // Find return null here.
            panel = this.transform.Find("Panel").GetComponent<UIPanel>();
            itemSprite = panel.transform.Find("itemSprite").GetComponent<UISprite>();
            itemElementSprite = itemSprite.transform.Find("itemElementSprite").GetComponent<UISprite>();
            itemArmySprite = itemSprite.transform.Find("itemArmySprite").GetComponent<UISprite>();
            itemPropSprite = itemSprite.transform.Find("itemPropSprite").GetComponent<UISprite>();
            okBtnSprite = panel.transform.Find("okBtnSprite").GetComponent<UISprite>();
            btnSprite = panel.transform.Find("btnSprite").GetComponent<UISprite>();
            selectItemValueSprite = itemArmySprite.transform.Find("selectItemSprite/selectItemSprite");
            selectItemValueLabel = itemArmySprite.transform.Find("selectItemSprite/valueLabel");
            // The sell button's price label; showArmyData declares a local valueLabel for the card
            // price, which hides this field inside that method.
            valueLabel = btnSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            titleLabel = panel.transform.Find("titleLabel").GetComponent<UILabel>();

            exchangeBtnSprite = panel.transform.Find("exchangeBtnSprite").GetComponent<UISprite>();
            exchangeMoneyLabel = exchangeBtnSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            // Assigning onClick replaces any earlier handler, so calling loadData again does not
            // stack exchange clicks.
            UIEventListener.Get(exchangeBtnSprite.gameObject).onClick = go => {
                this.onExchangeBtnClick();
            };
        }
        private void initEvent()
        {
            MessageManger.addMessage("exchange_success_notify_response", onExchangeSuccessEventResponce, this.gameObject);
        }
        private void OnDestroy()
        {
            // Unsubscribes using the same gameObject key that initEvent passed to addMessage.
            MessageManger.remove("exchange_success_notify_response", this.gameObject);
        }
        private void initUI()
        {
           print("-------"+this.dataType+"-------");
            // Exactly one content panel is shown for the three known data types; any other type
            // leaves all three panels as they are in the prefab.
            if (dataType == GameData.DataType.Type_综合)
            {
                itemPropSprite.gameObject.SetActive(true);
                itemElementSprite.gameObject.SetActive(false);
                itemArmySprite.gameObject.SetActive(false);
                showPropData();
            }
            else if (dataType == GameData.DataType.Type_组件)
            {
                itemPropSprite.gameObject.SetActive(false);
                itemElementSprite.gameObject.SetActive(true);
                itemArmySprite.gameObject.SetActive(false);
                showElementData();
            }
            else if (dataType == GameData.DataType.Type_军队)
            {
                itemPropSprite.gameObject.SetActive(false);
                itemElementSprite.gameObject.SetActive(false);
                itemArmySprite.gameObject.SetActive(true);
                showArmyData();
            }
            // The assembly and info modes show only the OK button and also hide the price overlay
            // on the army card. The sell mode shows only the sell button, and the exchange mode
            // shows only the exchange button.
            if (itemInfoType == ItemInfoType.Type_组装新军动画 || itemInfoType == ItemInfoType.Type_物品信息)
            {
                btnSprite.gameObject.SetActive(false);
                okBtnSprite.gameObject.SetActive(true);
                exchangeBtnSprite.gameObject.SetActive(false);
                selectItemValueSprite.gameObject.SetActive(false);
                selectItemValueLabel.gameObject.SetActive(false);
            }
            else if (itemInfoType == ItemInfoType.Type_卖出装甲)
            {
                btnSprite.gameObject.SetActive(true);
                okBtnSprite.gameObject.SetActive(false);
                exchangeBtnSprite.gameObject.SetActive(false);
            }
            else if (itemInfoType == ItemInfoType.Type_兑换物品)
            {
                btnSprite.gameObject.SetActive(false);
                okBtnSprite.gameObject.SetActive(false);
                exchangeBtnSprite.gameObject.SetActive(true);
            }
            showTitle();
            showBtnValue();
            exchangeBtnState();


        }
        private void showPropData()
        {
            UISprite logoSprite = itemPropSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = itemPropSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel descLabel = itemPropSprite.transform.Find("descLabel").GetComponent<UILabel>();
            // itemId selects both the atlas and the sprite, for example id 1001 gives the sprite
            // "icon_1001" from that id's atlas.
            itemId = propModule.id;
            logoSprite.atlas = AtlasManager.getItemAtlas(itemId);
            logoSprite.spriteName = "icon_" + propModule.id;
            nameLabel.text = propModule.name;
            descLabel.text = propModule.remark;

        }
        private void showElementData()
        {
            UISprite logoSprite = itemElementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = itemElementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel descLabel = itemElementSprite.transform.Find("descLabel").GetComponent<UILabel>();
            itemId = armyElementModule.id;
            // The panel background follows quality, for example quality 3 gives
            // "exchange_icon_bg02_3".
            itemElementSprite.spriteName = "exchange_icon_bg02_"+armyElementModule.quality;
            logoSprite.atlas = AtlasManager.getItemAtlas(itemId);
            logoSprite.spriteName=  "icon_" + armyElementModule.id;
            nameLabel.text = armyElementModule.name;
            descLabel.text = "组件、改装军队必需品";
          ArmyElementInfoModule tmpInfo=  GameData.Instance.controller.getArmyElementInfoModule(armyElementModule.id);
        }
        private void showArmyData()
        {
            // The army card widgets sit under selectItemSprite; the same card's value children are
            // the ones initUI hides in the assembly and info modes.
            UISprite thisLogoSprite = itemArmySprite.transform.Find("selectItemSprite").GetComponent<UISprite>();
            UISprite logoSprite = thisLogoSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite starSprite = thisLogoSprite.transform.Find("starSprite").GetComponent<UISprite>();
            UILabel nameLabel = thisLogoSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel valueLabel = thisLogoSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            itemId = armyModule.armyId;
            logoSprite.atlas = AtlasManager.getArmyAtlas();
            logoSprite.spriteName = AtlasManager.getArmySpriteName(itemId);
            starSprite.spriteName = "army_star" + armyModule.star;
            nameLabel.text = armyModule.name;
            // In sell mode the sell table is keyed by star and isAssemble, as the server pays.
            // Other modes show the army's own list price.
            if (itemInfoType == ItemInfoType.Type_卖出装甲)
            {
                ArmySellModule tmp = GameData.Instance.controller.getArmySellModule(armyModule.star,armyModule.isAssemble);
                valueLabel.text = tmp.price.ToString();
            }
            else {
                valueLabel.text = armyModule.price.ToString();
            }
        
            // Filled after the card so the detail panel is built from the same armyModule.
            this.showArmyDetailPanel();
        }
        /// <summary>
        /// Sell and assembly titles are fixed. The exchange and info titles depend on dataType, and
        /// prop titles read propModule.name.
        /// </summary>
        private void showTitle()
        {
            if (itemInfoType == ItemInfoType.Type_卖出装甲)
            {
                titleLabel.text = "出售装甲";
            }
            else if (itemInfoType == ItemInfoType.Type_组装新军动画 )
            {
                titleLabel.text = "组装新军";
            }
            else if (itemInfoType == ItemInfoType.Type_兑换物品) {
                if (dataType == GameData.DataType.Type_综合)
                {
                    titleLabel.text = "兑换" +propModule.name;
                }
                else if (dataType == GameData.DataType.Type_组件)
                {
                    titleLabel.text = "兑换组件";
                }
                else if (dataType == GameData.DataType.Type_军队)
                {
                    titleLabel.text = "兑换军队";
                }
        }
            else if (itemInfoType == ItemInfoType.Type_物品信息)
            {
                if (dataType == GameData.DataType.Type_综合)
                {
                    titleLabel.text = propModule.name ;
                }
                else if (dataType == GameData.DataType.Type_组件)
                {
                    titleLabel.text = "组件信息";
                }
                else if (dataType == GameData.DataType.Type_军队)
                {
                    titleLabel.text = "军队信息" ;
                }
            }
        }
        private void showBtnValue()
        {
            if (itemInfoType == ItemInfoType.Type_卖出装甲)
            {
                // The button price is looked up with isAssemble as in showArmyData, so both
                // sell-table lookups use the same key.
                this.btnValue=GameData.Instance.controller.getArmySellModule(armyModule.star, armyModule.isAssemble).price;
                valueLabel.text = this.btnValue.ToString();
            }
            else if (itemInfoType == ItemInfoType.Type_兑换物品)
            {
            // The bullet cost is looked up by itemId, so this depends on the content step in
            // initUI having already set itemId.
            this.btnValue=GameData.Instance.controller.getBulletExchangeModule(itemId).price;
            exchangeMoneyLabel.text = this.btnValue.ToString();
            }
        }
        private void exchangeBtnState()
        {
            if (itemInfoType == ItemInfoType.Type_兑换物品)
            {
                // The button stays clickable when grayed out, because onExchangeBtnClick repeats
                // the check. For example, with 80 bullets and a price of 100, alpha becomes 0.5
                // and the label reads "[ff0000]100[-]" in NGUI color markup.
                if (GameData.Instance.playerInfo.bullet < this.btnValue)
                {
                    exchangeBtnSprite.alpha = 0.5f;
                    exchangeMoneyLabel.text = "[ff0000]"+this.btnValue+"[-]";
                }
                else {
                    exchangeBtnSprite.alpha = 1;
                    exchangeMoneyLabel.text = "[FFF04D]"+this.btnValue+"[-]";
                }
            }
        }
        /// <summary>
        /// 显示军队的详细揭露信息
        /// </summary>
        private void showArmyDetailPanel()
        {
            ArmyDetailPanel panel= itemArmySprite.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
            // The sell and info modes pass the owned armyInfoModule for refine data and skills.
            // The assembly mode loads with a null instance and shows skills only when
            // armyInfoModule is set.
            if (itemInfoType == ItemInfoType.Type_卖出装甲 || itemInfoType == ItemInfoType.Type_物品信息)
            {
                panel.loadData(ArmyDetailType.Type_信息, this.armyModule, this.armyInfoModule);
                panel.showRefineData(this.armyInfoModule);
                panel.showSkills(this.armyInfoModule);
            }
            else if (itemInfoType == ItemInfoType.Type_组装新军动画) {
                panel.loadData(ArmyDetailType.Type_组装动画, this.armyModule, null);
                if (this.armyInfoModule == null)
                {
                    panel.showRefineData(null);
                }
                else {
                    panel.showRefineData(this.armyInfoModule);
                    panel.showSkills(armyInfoModule);
                }
               
            }
        }
        /// <summary>
        /// Only acts in sell mode. It sends the sell request by instance id, shows the success
        /// alert and closes without waiting for a response.
        /// </summary>
        public void onBtnClick() 
        {
            if (itemInfoType == ItemInfoType.Type_卖出装甲)
            {
                ServiceManager.Instance().sellService.playerSellRequest(this.armyInfoModule.id);
                GameTools.alert("出售成功");
                this.onCloseBtnClick();
            }
        }
        private void onExchangeBtnClick()
        {
            // Stops before any request when bullets are short; this is the same comparison
            // exchangeBtnState uses for the gray state.
            if (GameData.Instance.playerInfo.bullet < this.btnValue) {
                GameTools.alert("子弹不足！");
                return;
            }
           
            // Records the bought item's data type before the request, because the success handler
            // reads lastBuyItemType to decide on the alert.
            GameData.Instance.lastBuyItemType =(GameData.DataType)GameData.Instance.controller.getItemDataType(itemId);
            ServiceManager.Instance().exchangeService.playerExchangeRequest(itemId);
            
            
        }
        private void onExchangeSuccessEventResponce(params object[] datas)
        {
            // Reads the exchanged item id from content["1"] and broadcasts it as
            // exchangeSuccessEvent.
            LitJson.JsonData message = datas[0] as LitJson.JsonData;
            int itemId=(int)message["content"]["1"];
            MessageManger.sendMessage("exchangeSuccessEvent", itemId);
            // The alert appears only when no market is pending and either the item is not an army
            // or armyBagModuleList is below armyBagCapacity. For example, 20 entries against a
            // capacity of 20 while buying an army shows no alert.
            if (this.currentSelectMarketId <= 0) {
                if(GameData.Instance.armyBagModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity||GameData.Instance.lastBuyItemType!=GameData.DataType.Type_军队)
                GameTools.alert("兑换成功");
            }
            
            
            // The view closes before any market step, so the registration request or the alert
            // comes after the popup has exited.
            this.onCloseBtnClick();
            if (this.currentSelectMarketId > 0) {
                BlackMarketInfoModule tmpM = GameData.Instance.controller.getBlackMarketInfoModule(this.currentSelectMarketId);
                // A register request is sent only when the market's status equals 2; any other
                // status shows an alert instead.
                if (tmpM.status == 2)
                {
                    ServiceManager.Instance().blackMarketService.onBlackMarketRegisterRequest(this.currentSelectMarketId);
                }
                else
                {
                    GameTools.alert("黑市报名已结束！");
                }
                // Cleared so a later exchange in this view does not register again.
                this.currentSelectMarketId = 0;
            }
        }
        public void onCloseBtnClick()
        {
            // Exits this prefab by its path and broadcasts itemInfoViewClose for listeners.
            SceneManger.Instance.exit("prefabs/itemInfo/ItemInfoViewPrefab");
            MessageManger.sendMessage("itemInfoViewClose");

        }
    }
}
