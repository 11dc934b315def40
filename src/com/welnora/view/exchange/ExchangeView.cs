/*
 * Hosts the exchange screen with two tabs, one showing the new-shop panel and one showing
 * ExchangePanel, plus a bullet balance label, a buy panel and a draw-result panel. loadData finds
 * the children, picks the starting tab from showType and shows that panel. It then fills the
 * bullet label and registers the message handlers. A tab click sets currentToggle, and showPanel
 * switches the child panels and reloads the shown one; showTips reads the same toggle.
 */
using UnityEngine;
using com.welnora.module;

namespace com.welnora.view.exchange
{
    public class ExchangeView : Base
    {
        /// <summary>
        /// 购买子弹
        /// </summary>
        public const int Type_购买子弹 = 1;
        /// <summary>
        /// 兑换军物
        /// </summary>
        public const int Type_兑换军物 = 2;

        private UIToggle toggle1;
        private UIToggle toggle2;
        private UILabel tipsLabel;
        private UISprite detailSprite;

        private ExchangePanel exchangePanel;
        private UILabel bulletCountLabel;
        public ExchangeBuyPanel exchangeBuyPanel;
        private ExchangeNewShopPanel exchangeNewShopPanel;
        private ExchangeGetGoodsItemPanel goodsPanel;

        private GameObject currentToggle;

        /// <summary>
        /// Starting tab, read only in initData, so it must be set before loadData; the expected
        /// values are Type_购买子弹 and Type_兑换军物.
        /// </summary>
        public int showType = 1;

        void Start()
        {

        }

        public void loadData()
        {
            initData();
            initUI();
            initEvent();
        }

        /// <summary>
        /// Child panels are found by fixed names directly under this object; ExchangePanel reads
        /// this view back through its own parent.
        /// </summary>
        private void initData()
        {
            goodsPanel = transform.Find("getGoodsPanel").GetComponent<ExchangeGetGoodsItemPanel>();
            toggle1 = transform.Find("btnBar").Find("toggle1").GetComponent<UIToggle>();
            toggle2 = transform.Find("btnBar").Find("toggle2").GetComponent<UIToggle>();

            tipsLabel = transform.Find("tipsSprite").Find("Label").GetComponent<UILabel>();

            detailSprite = transform.Find("detailSprite").GetComponent<UISprite>();
            bulletCountLabel = detailSprite.transform.Find("bulletCountLabel").GetComponent<UILabel>();

            exchangePanel = transform.Find("exchangePanel").GetComponent<ExchangePanel>();
            exchangeBuyPanel = transform.Find("buyPanel").GetComponent<ExchangeBuyPanel>();
            exchangeBuyPanel.exchangeView = this;

            exchangeNewShopPanel = transform.Find("newShopPanel").GetComponent<ExchangeNewShopPanel>();

            // startsActive only sets the toggles' initial state; currentToggle decides which panel
            // showPanel opens.
            if (showType == Type_购买子弹)
            {
                currentToggle = toggle1.gameObject;
                toggle1.startsActive = true;
                toggle2.startsActive = false;
            }
            else if (showType == Type_兑换军物)
            {
                currentToggle = toggle2.gameObject;
                toggle1.startsActive = false;
                toggle2.startsActive = true;
            }

            // Runs inside initData, so the chosen panel is loaded before initUI.
            showPanel();

            goodsPanel.init();
        }

        public void addBullet()
        {
            bulletCountLabel.text = GameData.Instance.playerInfo.bullet.ToString();
        }

        private void initUI()
        {
            addBullet();
            exchangeNewShopPanel.loadData();
            showTips();
        }

        private void initEvent()
        {
            // Keeps repeated loadData calls from adding the three handlers again once the
            // bullet-change handler exists.
            if (!MessageManger.hasMessage("player_bullet_change_notify_response"))
            {
                MessageManger.addMessage("player_bullet_change_notify_response", onPlayerBullteChangeNotify, this.gameObject);
                MessageManger.addMessage(GameMessage.PLAYER_DRAW_RESPONSE, onPlayerDrawResponse, this.gameObject);

                MessageManger.addMessage("playr_draw_bullet_num", onAddBullet, this.gameObject);

              
            }
        }


        private void onPlayerDrawResponse(object[] datas)
        {
            goodsPanel.loadData(datas);
        }

        /// <summary>
        /// Updates the balance label, then broadcasts PLAYER_DRAW_BULLET_SUCCEED to other
        /// listeners.
        /// </summary>
        private void onAddBullet(object[] go)
        {
            Debug.Log("----------购买子弹服务器反馈消息--------onAddBullet-----------------");
            addBullet();
            MessageManger.sendMessage(GameMessage.PLAYER_DRAW_BULLET_SUCCEED);
        }



        private void OnDestroy()
        {
            MessageManger.remove("player_bullet_change_notify_response", this.gameObject);
            MessageManger.remove(GameMessage.PLAYER_DRAW_RESPONSE, this.gameObject);
            MessageManger.remove("playr_draw_bullet_num", this.gameObject);
            MessageManger.remove(GameMessage.PLAYER_DRAW_BULLET_SUCCEED, this.gameObject);
        }

        public void onTabClick()
        {
            // Tabs are told apart only by name, so toggle1 and toggle2 need distinct names.
            currentToggle = UICamera.currentTouch.current;
            showPanel();
        }

        /// <summary>
        /// Activates the panel that matches the current toggle, deactivates the other and calls
        /// loadData on the shown one, so every tab switch rebuilds its content.
        /// </summary>
        private void showPanel()
        {
            if (currentToggle.name == toggle1.name)
            {
                exchangeNewShopPanel.gameObject.SetActive(true);
                exchangePanel.gameObject.SetActive(false);
                exchangeNewShopPanel.loadData();
            }
            else if (currentToggle.name == toggle2.name)
            {
                exchangeNewShopPanel.gameObject.SetActive(false);
                exchangePanel.gameObject.SetActive(true);
                exchangePanel.loadData();
            }


            showTips();
        }

        /// <summary>
        /// Opens the main view before leaving this prefab.
        /// </summary>
        public void onReturnBtnClick()
        {
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null);
            Singleton<SceneManger>.Instance.exit("prefabs/exchange/ExchangeViewPrefab");
        }

        /// <summary>
        /// Reloads the buy panel's data before making it visible.
        /// </summary>
        public void showBuyPanel()
        {
            exchangeBuyPanel .loadData ();
            exchangeBuyPanel.gameObject.SetActive(true);
        }

        public void hideBuyPanel()
        {
            exchangeBuyPanel.gameObject.SetActive(false);
        }

        private void onPlayerBullteChangeNotify(object[] data)
        {
            // Adding string.Empty turns the bullet count into the label text.
            bulletCountLabel.text = GameData.Instance.playerInfo.bullet + string.Empty;
        }

        private void showTips()
        {
            if (currentToggle.name == toggle1.name)
            {
                tipsLabel.text = "使用黄金子弹可以在兑换中心兑换道具";
            }
            else if (currentToggle.name == toggle2.name)
            {
                tipsLabel.text = "使用黄金子弹可以在兑换中心兑换道具";
            }
            
        }

    }
}
