/*
 * Lets the player set a sell or resell price for an army, element or prop, then sends the trade
 * request. loadData finds the child widgets and shows the item. It also requests the average trade
 * price, whose reply fills diamondLabel. The price itself lives on eight digit wheels: initValue
 * scrolls them from sellMoney, and getTradePrice reads them back. Typed digits are copied into
 * sellMoney and pushed onto the wheels. Before sending, sell checks the minimum price, the VIP
 * level, free trade slots and a held item with id 9001, and it runs again when an exchange-success
 * message arrives. numSprite must be assigned by loadData before Start runs.
 */
using System;
using UnityEngine;
using LitJson;
using static GameData;
using com.welnora.module.trade;
using com.welnora.module.prop;
using com.welnora.module.army;
using com.welnora.module.user;

namespace com.welnora.view.trade
{
    public class TradeSellSetMoneyPanel : Base
    {
        /**
         * 出售物品的默认售价
         * */
        private const int INIT_SELL_MONEY = 50;
        private UISprite itemSprite, armySprite, elementSprite, skillPropSprite, propSprite;
        private UILabel diamondLabel,nameLabel;
        private UIInput inputPriceLabel;
        /// <summary>
        /// These are the eight digit wheels, and wheel 1 holds the most significant digit. Each
        /// wheel centers one child, and that child's index and name both stand for the digit.
        /// </summary>
        private UICenterOnChild centerOnChild1, centerOnChild2, centerOnChild3, centerOnChild4, centerOnChild5, centerOnChild6, centerOnChild7, centerOnChild8;
        /**道具模块**/
        public PropModule propModule;
        /**军队模块**/
        public ArmyModule armyModule;
        /**组件模块**/
        public ArmyElementModule armyElementModule;
        /**道具信息模块**/
        public PropInfoModule propInfoModule;
        /**军队信息模块**/
        public ArmyInfoModule armyInfoModule;
        /**组件信息模块**/
        public ArmyElementInfoModule elementInfoModule;
        /**重新出售模块**/
        public TradeInfoModule resetTradeInfoModule;
        /**展示数据类别**/
        public DataType showDataType;
        /**
         * 出售的价格
         * **/
        public int sellMoney;
        /**是否重新出售**/
        public bool isReset;
        /// <summary>
        /// Parent of the eight wheels. initEvent gives each collider under it the onNumberClick
        /// handler.
        /// </summary>
        private UISprite numSprite;

        /// <summary>
        /// Only event registration happens here. Widget lookup waits for loadData.
        /// </summary>
        void Start() {
            initEvent();
        }


        /**初始化数据**/
        public void loadData() {
            // initData must come first, because initUI uses the sprites it finds.
            initData();
            initUI();
        }

        #region 初始化操作

        /// <summary>
        /// Every lookup uses a fixed child path. A renamed or missing child makes the chained
        /// GetComponent call fail with a null reference.
        /// </summary>
        private void initData() {
            itemSprite = transform.Find("itemSprite").GetComponent<UISprite>();
            armySprite = itemSprite.transform.Find("armySprite").GetComponent<UISprite>();
            elementSprite = itemSprite.transform.Find("elementSprite").GetComponent<UISprite>();
            propSprite = itemSprite.transform.Find("propSprite").GetComponent<UISprite>();
            skillPropSprite = itemSprite.transform.Find("skillPropSprite").GetComponent<UISprite>();
            diamondLabel = transform.Find("diamondLabel").GetComponent<UILabel>();
            nameLabel=transform.Find("nameLabel").GetComponent<UILabel>();
            inputPriceLabel=transform.Find("inputPriceLabel").GetComponent<UIInput>();
            numSprite = transform.Find("numSprite").GetComponent<UISprite>();
            centerOnChild1 = numSprite.transform.Find("num1").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild2 = numSprite.transform.Find("num2").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild3 = numSprite.transform.Find("num3").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild4 = numSprite.transform.Find("num4").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild5 = numSprite.transform.Find("num5").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild6 = numSprite.transform.Find("num6").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild7 = numSprite.transform.Find("num7").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            centerOnChild8 = numSprite.transform.Find("num8").Find("Scroll View").Find("UIWrap Content").GetComponent<UICenterOnChild>();
            // Sets the on-screen keyboard type for the price field. Digits are still enforced
            // separately by onChanageLabel.
            inputPriceLabel.keyboardType = UIInput.KeyboardType.NamePhonePad;
        }

        /// <summary>
        /// Copies the typed text into sellMoney one character at a time. At the first non-digit,
        /// the field is cut back to the digits before it and an alert is shown; sellMoney and the
        /// wheels then stay unchanged. Example: "12a" leaves "12" in the field and keeps the old
        /// price. "120" sets sellMoney to 120 and turns the wheels to 00000120.
        /// </summary>
        public void onChanageLabel()
        {
            // Returns early when the visible label is empty, so there is nothing to parse.
            if (inputPriceLabel.label.text == string.Empty || inputPriceLabel.label.text == null) return;
           
            String text = inputPriceLabel.value;
            String modify ="";
            for (int i=0;i<text.Length;i++) {
                if (!checkstring(text[i].ToString()))
                {
                    inputPriceLabel.value = modify;
                    GameTools.alert("输入不和法!");
                    return;
                }
                else {
                    modify += text[i];
                }
            }
            sellMoney = int.Parse(modify);
            // The wheels move to the new value right away, without the delay initUI uses.
            initValue();
        }

        /// <summary>
        /// It is called with one character at a time, so the pattern \d{1,} matches exactly when
        /// that character is a digit.
        /// </summary>
        bool checkstring(string a)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\d{1,}");   //正则表达式
            if (regex.IsMatch(a)){
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the field every frame while it is not focused, so typed text lasts only during
        /// editing. The price itself stays on the wheels and in sellMoney.
        /// </summary>
        void Update() {
            if (inputPriceLabel!=null && !inputPriceLabel.isSelected) {
                inputPriceLabel.value = string.Empty;
            }
        }

        /// <summary>
        /// A fresh sale resets the price to the default. A resell keeps whatever sellMoney the
        /// caller set before loadData.
        /// </summary>
        private void initUI() {
            if (!isReset) {
                sellMoney = INIT_SELL_MONEY;
            }
            // Hides all four item sprites, then shows only the one that matches showDataType.
            // propSprite is never shown here, because Type_综合 uses skillPropSprite.
            armySprite.gameObject.SetActive(false);
            elementSprite.gameObject.SetActive(false);
            skillPropSprite.gameObject.SetActive(false);
            propSprite.gameObject.SetActive(false);
          
            if (showDataType == DataType.Type_军队){
                // The average-price reply arrives later as trace_average_price_response.
                // onTradeAveragePriceResponse matches it against this id.
                ServiceManager.Instance().tradeService.tradeAveragePriceRequest(armyModule.armyId);
                nameLabel.text = armyModule.name;
                armySprite.gameObject.SetActive(true);
                showArmyData(armySprite, armyModule);
            } else if (showDataType == DataType.Type_组件) {
                ServiceManager.Instance().tradeService.tradeAveragePriceRequest(armyElementModule.id);
                nameLabel.text = armyElementModule.name;
                elementSprite.gameObject.SetActive(true);
                showElementData(elementSprite, armyElementModule);
            } else if (showDataType == DataType.Type_综合) {
                ServiceManager.Instance().tradeService.tradeAveragePriceRequest(propModule.id);
                nameLabel.text = propModule.name;
                skillPropSprite.gameObject.SetActive(true);
                showPropData(skillPropSprite, propModule);
            }
            // Positions the wheels 0.4 s later instead of in this frame.
            Invoke("initValue",0.4f);
        }

        /// <summary>
        /// Left-pads sellMoney with zeros to eight digits, then centers each wheel on the child
        /// whose index equals its digit. Example: 50 becomes "00000050", so wheel 7 centers child 5
        /// and every other wheel centers child 0.
        /// </summary>
        private void initValue() {
            String showDiamondValue = sellMoney.ToString();
            int leastZeroNum = 8 - showDiamondValue.Length;
            for (int i = 0; i < leastZeroNum; i++)
            {
                showDiamondValue = "0" + showDiamondValue;
            }
            char[] ss = showDiamondValue.ToCharArray();
            // Child index d is taken as digit d, and getTradePrice reads the child's name back.
            // The price therefore round-trips only if each child is named by its own index.
            Transform tt1 = centerOnChild1.transform.GetChild(int.Parse(ss[0].ToString()));
            Transform tt2 = centerOnChild2.transform.GetChild(int.Parse(ss[1].ToString()));
            Transform tt3 = centerOnChild3.transform.GetChild(int.Parse(ss[2].ToString()));
            Transform tt4 = centerOnChild4.transform.GetChild(int.Parse(ss[3].ToString()));
            Transform tt5 = centerOnChild5.transform.GetChild(int.Parse(ss[4].ToString()));
            Transform tt6 = centerOnChild6.transform.GetChild(int.Parse(ss[5].ToString()));
            Transform tt7 = centerOnChild7.transform.GetChild(int.Parse(ss[6].ToString()));
            Transform tt8 = centerOnChild8.transform.GetChild(int.Parse(ss[7].ToString()));
            centerOnChild1.CenterOn(tt1);
            centerOnChild2.CenterOn(tt2);
            centerOnChild3.CenterOn(tt3);
            centerOnChild4.CenterOn(tt4);
            centerOnChild5.CenterOn(tt5);
            centerOnChild6.CenterOn(tt6);
            centerOnChild7.CenterOn(tt7);
            centerOnChild8.CenterOn(tt8);
        }


        /// <summary>
        /// OnDestroy removes both handlers, using the same message name, object and 100000 value.
        /// After an exchange-success notification, onCancelBtnClick runs sell again.
        /// </summary>
        private void initEvent() {
            MessageManger.addMessage("trace_average_price_response", new CallFun(onTradeAveragePriceResponse), gameObject, 100000);
            MessageManger.addMessage("exchange_success_notify_response", new CallFun(onCancelBtnClick), gameObject, 100000);

            // Passing true includes colliders on inactive children, so every wheel entry routes
            // its clicks to onNumberClick.
            BoxCollider[] cc = numSprite.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider t in cc) {
                UIEventListener.Get(t.gameObject).onClick = onNumberClick;
            }
        }

        private void onNumberClick(GameObject go)
        {
            // A tap on any wheel entry moves focus to the price input, so Update stops clearing it
            // while the player types.
            UICamera.selectedObject = inputPriceLabel.gameObject;
        }

        private void onClickInputLabel(GameObject go) {
            // Has the same focus effect as onNumberClick, but sets it directly on the input.
            inputPriceLabel.isSelected = true;
        }

        void OnDestroy() {
            MessageManger.remove("trace_average_price_response", gameObject, 100000);
            MessageManger.remove("exchange_success_notify_response", gameObject, 100000);
        }

        #endregion


        /**显示点击取消**/
        public void onCancelClick() {
            // Only hides the panel. The fields keep their values until the next loadData.
            gameObject.SetActive(false);
        }

        /**点击出售按钮**/
        public void onSellBtnClick() {
            sell();
        }

        /**出售物品**/
        private void sell() {

            // The price sent is read back from the wheel positions and overwrites sellMoney, so
            // whatever the wheels show is what gets submitted.
            sellMoney = getTradePrice();

            // Zero means every wheel sits on 0.
            if (sellMoney ==0) {
                GameTools.alert("请设置出售价格！");
                return;
            }
            // INIT_SELL_MONEY is both the default price and the floor: 49 is refused and 50
            // passes.
            if(sellMoney< INIT_SELL_MONEY){
                GameTools.alert("最低售价"+INIT_SELL_MONEY+"钻！");
                return;
            }
            //用户vip等级是否可以交易
            int vipLevel = GameData.Instance.playerInfo.vipLevel;
           
            // Below VIP 3, the player is alerted and offered a guide. The guide returns to the
            // main view and then opens the VIP view.
            if (GameData.Instance.playerInfo.vipLevel < 3)
            {
                GameTools.alert("VIP等级未达到3级！");
                GameTools.alertGuide("VIP等级达到3级即可出售物品",delegate(object[] senders) {
                    Singleton<SceneManger>.Instance.exitAllBugMainBack();
                    Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                    Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                });
                
                return;
            }
            //是否有最大出售数
            int maxSellNum = GameData.Instance.controller.getVipLevelModule(vipLevel).tradeTimes;
            // The tradeTimes value for the player's VIP level caps how many listings
            // myTradeInfoList may hold at once. An equal count already counts as full: with a
            // limit of 3 and 3 listings, the sale is refused.
            if (maxSellNum <= GameData.Instance.myTradeInfoList.Count)
            {
                GameTools.alert("提升VIP等级获取更多出售栏位！");
                GameTools.alertGuide("开启更高等级VIP可交易出售更多物品", delegate(object[] senders) {
                    Singleton<SceneManger>.Instance.exitAllBugMainBack();
                    Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                    Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                });
                return;
            }
            //出售物品是否有扩展条
            PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(9001);
            // Without at least one item 9001 in hand, the item info view opens on that prop in
            // exchange mode and the sale stops. A later exchange-success message calls sell again
            // through onCancelBtnClick.
            if (propInfoModule == null || propInfoModule.count<1)
            {
                PropModule tradeProp = GameData.Instance.controller.getPropModule(9001);
                GameObject obj = Singleton<SceneManger>.Instance.enter("prefabs/itemInfo/ItemInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
                itemInfo.ItemInfoView infoView = obj.GetComponent<itemInfo.ItemInfoView>();
                infoView.propModule = tradeProp;
                infoView.loadData(DataType.Type_综合, itemInfo.ItemInfoView.ItemInfoType.Type_兑换物品);
                return;
            }
            // A resell sends only the existing trade id and the new price. A new sale sends ids
            // chosen by data type, with "0" or an empty string in the first slot for elements and
            // props.
            if (isReset)
            {
                ServiceManager.Instance().tradeService.tradeResellRequest(resetTradeInfoModule.tradeId, sellMoney);
            }
            else
            {
                if (showDataType == DataType.Type_军队)
                {
                    ServiceManager.Instance().tradeService.tradeSellRequest(armyInfoModule.id, armyInfoModule.armyId, sellMoney);
                }
                else if (showDataType == DataType.Type_组件)
                {
                    ServiceManager.Instance().tradeService.tradeSellRequest("0", armyElementModule.id, sellMoney);
                }
                else if (showDataType == DataType.Type_综合)
                {
                    ServiceManager.Instance().tradeService.tradeSellRequest(string.Empty, propModule.id, sellMoney);
                }
            }

            // The panel closes as soon as the request is sent, without waiting for a reply.
            onCancelClick();
        }

        /**交易平均价格返回**/
        private void onTradeAveragePriceResponse(object[] datas)
        {
            // content["1"] holds the item id and content["2"] the server price. For armies and
            // elements, the shown value is replaced by the local config price, looked up by star
            // and assembled state or by element id. Replies whose id differs from the current item
            // are dropped, so a reply meant for an item shown earlier does not overwrite the
            // label.
            JsonData responseDatas = datas[0] as JsonData;
            JsonData content = responseDatas["content"];
            int id = int.Parse(content["1"].ToString());
            int diamond = int.Parse(content["2"].ToString());
            int checkId = 0;
            if (showDataType==DataType.Type_军队){
                checkId = armyModule.armyId;
                diamond = GameData.Instance.controller.getArmySellModule(armyModule.star, armyModule.isAssemble).price;
            }else if (showDataType == DataType.Type_组件){
                checkId = armyElementModule.id;
                diamond = GameData.Instance.controller.getBulletExchangeModule(checkId).price;
            }
            if (id != checkId)
            {
                return;
            }
            diamondLabel.text = diamond.ToString();
        }

        /**取得交易价格**/
        private int getTradePrice() {          
            // Joins the names of the eight centered wheel entries and parses the result. Example:
            // centered names 0,0,0,0,0,1,2,0 give "00000120", which parses to 120; the leading
            // zeros vanish.
            String value1 = centerOnChild1.centeredObject.name;
            String value2 = centerOnChild2.centeredObject.name;
            String value3 = centerOnChild3.centeredObject.name;
            String value4 = centerOnChild4.centeredObject.name;
            String value5 = centerOnChild5.centeredObject.name;
            String value6 = centerOnChild6.centeredObject.name;
            String value7 = centerOnChild7.centeredObject.name;
            String value8 = centerOnChild8.centeredObject.name;
            int sum = int.Parse(value1+value2 + value3 + value4 + value5 + value6+value7+value8);
            return sum;
        }



        /**显示道具数据**/
        private void showPropData(UISprite skillSprite, PropModule propModule) {
            // The icon comes from the prop id. The inner name label is blanked, because initUI
            // writes the name to the panel-level nameLabel.
            UISprite iconSprite = skillSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = skillSprite.transform.Find("nameLabel").GetComponent<UILabel>();           
            iconSprite.atlas = AtlasManager.getPropItemAtlas(propModule.id);
            iconSprite.spriteName = AtlasManager.getPropItemName(propModule.id);
            nameLabel.text = string.Empty;
        }

        /**显示组件数据**/
        private void showElementData(UISprite elementSprite, ArmyElementModule armyElementModule) {
            UISprite iconSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();            
            // The background sprite name carries the quality, so quality 3 gives
            // exchange_icon_bg02_3.
            elementSprite.spriteName = "exchange_icon_bg02_"+armyElementModule.quality;
            iconSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
            iconSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);
            nameLabel.text = string.Empty;                 
        }

        /**显示兵团数据**/
        private void showArmyData(UISprite armySprite, ArmyModule armyModule) {
            UISprite iconSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UISprite levelSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
            UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();            
            // All armies share one atlas, and armyId picks the sprite within it. The star sprite
            // follows the star count, so star 5 gives army_star5.
            iconSprite.atlas = AtlasManager.getArmyAtlas();
            iconSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);

            levelSprite.spriteName = "army_star" + armyModule.star;
            nameLabel.text = string.Empty;                  
        }

        /**兑换成功回调**/
        void onCancelBtnClick(object[] senders) {
            // Registered for exchange_success_notify_response. Once the required item has been
            // exchanged, the sale is retried with the wheels' current price and goes through every
            // check again.
            sell();
        }
    }
}
