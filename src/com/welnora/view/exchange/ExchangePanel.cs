/*
 * Lists exchange offers for one category at a time and shows how many of each offered thing the
 * player already holds. loadData caches the shared GameData lists and child widgets, hides the
 * bag-capacity box, hooks inventory notifications and builds the rows after a short delay. Each
 * rebuild filters the offers by showType, and also by showSubType for Type_技能道具. It sorts them by
 * price, clones a row template into the grid and refreshes the counts through onItemDataNotify.
 * showType and showSubType are the state that filtering, row setup and count refresh all read, and
 * the tab clicks change them before a rebuild.
 */
using System;
using System.Collections.Generic;
using com.welnora.module.exchange;
using UnityEngine;
using com.welnora.module.prop;
using com.welnora.module;
using com.welnora.module.army;

namespace com.welnora.view.exchange
{
    public class ExchangePanel : Base
    {
        /// <summary>
        /// Each value is compared as an int with BulletExchangeModule.type, so an offer appears
        /// only under the tab whose value equals its type exactly.
        /// </summary>
        public enum ShowType{
            Type_技能道具 = 1,
            Type_军队 = 2,
            Type_组件 = 4,
            Type_综合 = 8
        }

        /// <summary>
        /// Current category; every filter, row setup and count update reads it.
        /// </summary>
        private ShowType showType = ShowType.Type_综合;
        /// <summary>
        /// Consulted only when showType is Type_技能道具; btn2 and btn3 leave it unchanged.
        /// </summary>
        private PropModule.SubType showSubType = PropModule.SubType.Type_综合;  

        private UIToggle btn1;
        private UIToggle btn2;
        private UIToggle btn3;
        private UIToggle btn4;
        private UIPanel scrollPanel;
        private UIScrollView scrollView;
        private UIGrid grid;
        /// <summary>
        /// Row template; each row is a clone of this object parented to grid.
        /// </summary>
        private UISprite itemSprite;
        /// <summary>
        /// Bag-capacity box, shown only on the Type_军队 tab.
        /// </summary>
        private UISprite remainSprite;
        private UILabel remainValueLabel;

        private List<BulletExchangeModule> bulletExchangeModuleList;
        private List<PropModule> propModuleList;
        private List<ArmyModule> armyModuleList;
        private List<ArmyElementModule> elementModuleList;
        private List<ArmyInfoModule> armyInfoList;

        /// <summary>
        /// Rows currently in the grid, in sorted offer order; null before the first build and right
        /// after cleanItems.
        /// </summary>
        private List<ExchangeItem> exchangeItemList;
        private ExchangeView exchangeView;

        void Start()
        {

        }

        /// <summary>
        /// Called by ExchangeView each time this panel's tab is shown; the order matters because
        /// initUI and the handlers use what initData caches.
        /// </summary>
        public void loadData()
        {
            initData();
            initUI();
            initEvent();
        }

        private void initData()
        {
            // Requires this panel to sit directly under the ExchangeView object; every row
            // receives this reference.
            exchangeView = transform.parent.GetComponent<ExchangeView>();
            armyInfoList = GameData.Instance.armyInfoModuleList;

            bulletExchangeModuleList = GameData.Instance.bulletExchangeModuleList;
            propModuleList = GameData.Instance.propModuleList;
            armyModuleList = GameData.Instance.armyModuleList;
            elementModuleList = GameData.Instance.armyElementModuleList;

            // Child paths are fixed names; a renamed child makes Find return null and the
            // GetComponent call then throws.
            UIPanel typeBtnPanel = transform.Find("typeBtnPanel").GetComponent<UIPanel>();
            UISprite sprite = typeBtnPanel.transform.Find("Sprite").GetComponent<UISprite>();
            btn1 = sprite.transform.Find("btn1").GetComponent<UIToggle>();
            btn2 = sprite.transform.Find("btn2").GetComponent<UIToggle>();
            btn3 = sprite.transform.Find("btn3").GetComponent<UIToggle>();
            btn4 = sprite.transform.Find("btn4").GetComponent<UIToggle>();

            scrollPanel = transform.Find("scrollPanel").GetComponent<UIPanel>();
            scrollView = scrollPanel.transform.Find("Scroll View").GetComponent<UIScrollView>();
            grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            itemSprite = scrollPanel.transform.Find("itemSprite").GetComponent<UISprite>();
            remainSprite = transform.Find("remainSprite").GetComponent<UISprite>();
            remainValueLabel = remainSprite.transform.Find("valueLabel").GetComponent<UILabel>();
        }

        private void initUI()
        {
            remainSprite.gameObject.SetActive(false);
            // Invoke calls by method name after 0.1 s, so renaming showScrollItems breaks this
            // without a compile error; rows and exchangeItemList do not exist until it runs.
            Invoke("showScrollItems",0.1f);
        }

        private void initEvent()
        {
            // loadData can run many times; once a PLAYER_PROP_NOTIFY_RESPONSE handler exists, none
            // of the four are added again. The three inventory notifications share
            // onItemDataNotify, which refreshes counts for the current tab.
            if (!MessageManger.hasMessage(GameMessage.PLAYER_PROP_NOTIFY_RESPONSE))
            {
                MessageManger.addMessage(GameMessage.PLAYER_PROP_NOTIFY_RESPONSE, onItemDataNotify, this.gameObject);
                MessageManger.addMessage(GameMessage.ARMY_ELEMENT_NOTIFY_RESPONSE, onItemDataNotify, this.gameObject);
                MessageManger.addMessage("army_list_notify_response", onItemDataNotify, this.gameObject);
                MessageManger.addMessage(GameMessage.ARMY_BAG_OPEN_RESPONSE, onArmyBagOpenResponse, this.gameObject);
            }
        }

        /// <summary>
        /// Removes the handlers bound to this GameObject so the message manager stops calling into
        /// a destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            MessageManger.remove(GameMessage.PLAYER_PROP_NOTIFY_RESPONSE, this.gameObject);
            MessageManger.remove(GameMessage.ARMY_ELEMENT_NOTIFY_RESPONSE, this.gameObject);
            MessageManger.remove("army_list_notify_response", this.gameObject);
            MessageManger.remove(GameMessage.ARMY_BAG_OPEN_RESPONSE,this.gameObject);

        }

        /// <summary>
        /// Rebuilds the grid for the current showType: it drops the old rows, takes the filtered
        /// and price-sorted offers, and creates one row per offer.
        /// </summary>
        private void showScrollItems()
        {
            // Null only before the first build, when there is nothing to destroy.
            if (null != exchangeItemList)
            {
                cleanItems();
            }

            List<BulletExchangeModule> bulletExchangeList = getBulletExchangeModuleList();
            exchangeItemList = new List<ExchangeItem>();

            BulletExchangeModule exchangeModule = null;

            for (int i = 0; i < bulletExchangeList.Count; i++)
            {
                exchangeModule = bulletExchangeList[i];
                if(exchangeModule.type != (int)showType){
                    continue;
                }


                // SetActive(true) makes the clone visible whatever the template's own active state
                // is.
                GameObject itemObj = NGUITools.AddChild(grid.gameObject,itemSprite.gameObject);
                itemObj.SetActive(true);
                ExchangeItem item = itemObj.GetComponent<ExchangeItem>();

               

                // Which module field gets filled depends on the tab, and the matching update*Count
                // method reads that same field, so both places must change together. Type_综合 and
                // Type_技能道具 both resolve itemId as a prop.
                if (showType == ShowType.Type_综合)
                {
                    item.propModule = GameData.Instance.controller.getPropModule(exchangeModule.itemId);
                }
                else if (showType == ShowType.Type_组件)
                {
                    item.armyElementModule = GameData.Instance.controller.getArmyElementModule(exchangeModule.itemId);
                }
                else if (showType == ShowType.Type_军队)
                {
                    item.armyModule = GameData.Instance.controller.getArmyModuleItem(exchangeModule.itemId);
                }
                else if (showType == ShowType.Type_技能道具)
                {
                    item.propModule = GameData.Instance.controller.getPropModule(exchangeModule.itemId);
                }

                // The row reads these in its loadData, so they are set first.
                item.exchangeView = exchangeView;
                item.bulletExchangeModule = exchangeModule;
                item.showType = showType;
                item.loadData();
             

                exchangeItemList.Add(item);
            }

             // Fills every new row's count label for the current tab; the handler ignores its
             // argument.
             onItemDataNotify(null);

            // Reposition lays out the new children, and ResetPosition then scrolls back to the
            // start of the content.
            if (grid)
            {
                grid.Reposition();
                scrollView.ResetPosition();
            }
        }

        /// <summary>
        /// Destroys each row's GameObject and drops the list; showScrollItems creates a fresh list
        /// right after.
        /// </summary>
        private void cleanItems()
        {

            ExchangeItem item = null;
            for (int i = 0; i < exchangeItemList.Count; i++)
            {
                item = exchangeItemList[i];
                NGUITools.Destroy(item.gameObject);
            }

            exchangeItemList = null;

        }

        /// <summary>
        /// Hooked to all four tab buttons. The touched object is matched by name, so the buttons
        /// need distinct names. For example, btn4 sets showType and showSubType to Type_技能道具, so
        /// only props of that sub type are listed. A touch that matches none of the buttons still
        /// rebuilds with the previous settings.
        /// </summary>
        public void  onBtnClick()
        {
            GameObject obj = UICamera.currentTouch.current;
            if (obj.name == (btn1.name))
            {
                showType = ShowType.Type_综合;
                showSubType = PropModule.SubType.Type_综合;
                remainSprite.gameObject.SetActive(false);
            }
            else if (obj.name == (btn2.name))
            {
                showType = ShowType.Type_组件;
                remainSprite.gameObject.SetActive(false);
            }
            else if (obj.name == (btn3.name))
            {
                showType = ShowType.Type_军队;
                // Only the army tab shows the bag-capacity box, whose label updateArmyCount fills.
                remainSprite.gameObject.SetActive(true);
            }
            else if (obj.name == (btn4.name))
            {
                showType = ShowType.Type_技能道具;
                showSubType = PropModule.SubType.Type_技能道具;
                remainSprite.gameObject.SetActive(false);
            }
      

            showScrollItems();
        }

        /// <summary>
        /// Builds a new list from the GameData offers, so the sort does not reorder the shared
        /// list. For Type_技能道具, each offer's prop is looked up so its subType can be compared with
        /// showSubType.
        /// </summary>
        private List<BulletExchangeModule> getBulletExchangeModuleList(){

            List<BulletExchangeModule> list = new List<BulletExchangeModule>();
            BulletExchangeModule module = null;
            for (int i = 0; i < bulletExchangeModuleList.Count; i++)
            {
                module = bulletExchangeModuleList[i];
                if (module.type != (int)showType)
                {
                    continue;
                }

                if (showType == ShowType.Type_技能道具)
                {
                    int subType = GameData.Instance.controller.getPropModule(module.itemId).subType;
                    if (subType == (int)showSubType)
                    {
                        list.Add(module);
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    list.Add(module);
                }
            }


            // Example: offers priced 30, 10 and 20 come back as 10, 20, 30.
            scrollArmyListByStar(list);
            return list;
        }
        /// <summary>
        /// Orders offers by ascending price in place; List.Sort is not stable, so offers with equal
        /// prices can come out in any order.
        /// </summary>
        private void scrollArmyListByStar(List<BulletExchangeModule> list)
        {
            list.Sort(delegate(BulletExchangeModule left, BulletExchangeModule right)
            {
                if (left.price > right.price)
                {
                    return 1;

                }
                else if (left.price == right.price)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            );
        }

        /// <summary>
        /// Shared by the three inventory notifications and by the refresh after each build; it
        /// picks the counter for the current tab.
        /// </summary>
        private void onItemDataNotify(object[] data)
        {
            if (showType == ShowType.Type_综合)
            {
                updataPropCount();
            }
            else if (showType == ShowType.Type_组件)
            {
                updateElementCount();
            }
            else if (showType == ShowType.Type_军队)
            {
                updateArmyCount();
            }
            else if (showType == ShowType.Type_技能道具)
            {
                updateSkillItemCount();
            }
        }


        /// <summary>
        /// Writes each row's held quantity, using the same lookup on the row's propModule as
        /// updataPropCount.
        /// </summary>
        private void updateSkillItemCount()
        {
            ExchangeItem item;
            int count = 0;
            for (int i = 0; i < exchangeItemList.Count; i++)
            {
                item = exchangeItemList[i];

                PropInfoModule infoModule = getPropCount(item.propModule.id);
                // A prop with no entry for the player shows 0.
                count = (infoModule == null) ? 0 : infoModule.count;
                item.showNumLabel(count);
            }
        }

        private void updataPropCount(){
            ExchangeItem item;
            int count = 0;
			for (int i = 0; i < exchangeItemList.Count; i++) {
                item = exchangeItemList[i];

                PropInfoModule infoModule = getPropCount(item.propModule.id);
                count = (infoModule == null) ? 0 : infoModule.count;
                item.showNumLabel(count);
			}
        }

        /// <summary>
        /// Linear search for the first entry whose propId matches; returns null when none does.
        /// </summary>
        private PropInfoModule getPropCount(int propId)
        {
            List<PropInfoModule> data =  GameData.Instance.propInfoModuleList;
            for (int i = 0; i < data.Count; i++)
            {
                PropInfoModule module = data[i];
                if (module.propId == propId)
                {
                    return module;
                }
            }

            return null;
        }

        private void updateElementCount()
        {
            ExchangeItem item;
            int count = 0;
            for (int i = 0; i < exchangeItemList.Count; i++)
            {
                item = exchangeItemList[i];

                // Rows on this tab hold armyElementModule, which showScrollItems sets for Type_组件.
                ArmyElementInfoModule infoModule = getElementCount(item.armyElementModule.id);
                count = (infoModule == null)?0: infoModule.count;
                item.showNumLabel(count);
            }
        }

        /// <summary>
        /// Returns the first entry whose elementId equals the argument, or null.
        /// </summary>
        private ArmyElementInfoModule getElementCount(int propId)
        {
            List<ArmyElementInfoModule> data = GameData.Instance.armyElementInfoModuleList;
            for (int i = 0; i < data.Count; i++)
            {
                ArmyElementInfoModule module = data[i];
                if (module.elementId == propId)
                {
                    return module;
                }
            }

            return null;
        }

        /// <summary>
        /// Each row shows how many owned armies share its armyId. The label then shows the owned
        /// total over bag capacity: 12 armies and a capacity of 20 give 12/20.
        /// </summary>
        private void updateArmyCount()
        {
            ExchangeItem item;
            int count = 0;
            for (int i = 0; i < exchangeItemList.Count; i++)
            {
                item = exchangeItemList[i];

                 count = getArmyCount(item.armyModule.armyId);
                 item.showNumLabel(count);
            }

            remainValueLabel.text =   armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;
        }

        /// <summary>
        /// Counts every match instead of stopping at the first, because one armyId can appear in
        /// several entries; two entries with armyId 5 give 2.
        /// </summary>
        private int getArmyCount(int armyId)
        {
            List<ArmyInfoModule> data = GameData.Instance.armyInfoModuleList;
            int count = 0;
            for (int i = 0; i < data.Count; i++)
            {
                ArmyInfoModule module = data[i];
                if (module.armyId == armyId)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Only the capacity ratio is refreshed here; the row counts are left as they are.
        /// </summary>
        private void onArmyBagOpenResponse(object[] datas)
        {
           remainValueLabel.text =   armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;   
        }

        /// <summary>
        /// The limit is five per entry in armyBagModuleList plus 15. With 3 entries the limit is
        /// 30, so a capacity of 30 or more shows the alert and anything lower opens the add-bag
        /// prefab.
        /// </summary>
        public void showAddBagPanel()
        {
            int maxNum = GameData.Instance.armyBagModuleList.Count * 5 + 15;


            if (GameData.Instance.playerInfo.armyBagCapacity >= maxNum)
            {
                GameTools.alert("装甲栏位已达上限！");
            }
            else
            {
                Singleton<SceneManger>.Instance.enter("prefabs/army/ArmyAddBagPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null);
            }
        }
    }
}
