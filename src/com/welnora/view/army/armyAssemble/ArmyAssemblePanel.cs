/*
 * Drives the army assembly screen: a bar of armies to choose from, the chosen army's details, up
 * to four required element slots and a buy button. loadData finds the widgets, registers three
 * message handlers, slides the widgets in and fills the army bar. The bar's selection callback
 * fills the detail view and sets isOk, which is left true only when every shown element is owned
 * in the needed count. A buy click checks isOk and gold, then sends an assemble request. The
 * response slides the widgets out and, 0.2s later, opens the assembly animation with the returned
 * army; that prefab's finish message slides them back in.
 */
using System;
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.atlas;
using System.Collections;
using System.Collections.Generic;
using com.welnora.view.army.armyDetail;

//description:   组装军队

namespace com.welnora.view.army.armyAssemble
{
    /// <summary>
    /// 军队组装主面板
    /// </summary>
    public class ArmyAssemblePanel : MonoBehaviour
    {
        //选中军队精灵
        private UISprite selectItemSprite;
        //军队logo精灵
        private UISprite selectItemLogoSprite;
        //军队详细信息面板
        private ArmyDetailPanel armyDetailPanel;
        //星星精灵
        private UISprite starSprite;
        //军队名称标签
        private UILabel nameLabel;
        //组装军队所需金币值
        private UILabel goldLabel;

        //军队组装元素精灵容器
        private UISprite elementsSprite;
        /// <summary>
        /// The four element slots, taken in child order from elementsSprite by initData; getElement
        /// maps slot numbers 1 to 4 onto them.
        /// </summary>
        private UISprite element1;
        private UISprite element2;
        private UISprite element3;
        private UISprite element4;

        //购买按钮精灵
        private UISprite buyBtnSprite;
        //无组装军队精灵
        private UISprite noSprite;

        //军队选择条面板
        public ArmyItemsBarPanel armyItemsBarPanel;

        //动画播放
        private TweenPosition selectItemSpriteTP;
        /// <summary>
        /// Each widget's TweenPosition is played forward by showEffect and in reverse by
        /// hideEffect, so the four widgets slide together.
        /// </summary>
        private TweenPosition armyDetailPanelTP;
        private TweenPosition elementsSpriteTP;
        private TweenPosition buyBtnSpriteTP;

        /// <summary>
        /// 军队模型列表
        /// </summary>
        private List<ArmyModule> armyModuleList;
        /// <summary>
        /// 当前选中滑动条单元
        /// </summary>
        private ArmyScrollItem currentSelectItem;
        /// <summary>
        /// 军队
        /// </summary>
        private ArmyModule armyModule;

        //////////////////////////// 加载和销毁 //////////////////////////////////

        /// <summary>
        /// 加载组装界面
        /// </summary>
        private void Start()
        {
        }

        //////////////////////////// 被调用方法们 //////////////////////////////////

        /// <summary>
        /// 显示组装军队界面
        /// </summary>
        public void loadData()
        {
            // initEvent and initUI rely on the fields that initData fills, so this order is fixed.
            // armyItemsBarPanel is not looked up in initData and must already be set.
            initData();
            initEvent();
            initUI();
        }

        //////////////////////////// 数据和事件和UI初始化 //////////////////////////////////

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            //选中兵种精灵
            selectItemSprite = transform.Find("selectItemSprite").GetComponent<UISprite>();
            //兵种logo精灵
            selectItemLogoSprite = selectItemSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            //军队详细信息面板
            armyDetailPanel = transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
            //兵种星级
            starSprite = selectItemSprite.transform.Find("starSprite").GetComponent<UISprite>();
            //兵种名称
            nameLabel = selectItemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            //组装兵种按钮
            buyBtnSprite = transform.Find("buyBtnSprite").GetComponent<UISprite>();
            //购买军队按钮金币
            goldLabel = buyBtnSprite.transform.Find("goldLabel").GetComponent<UILabel>();
            //元素精灵容器
            elementsSprite = transform.Find("elementsSprite").GetComponent<UISprite>();
            // Children past the fourth are counted but not stored. With fewer than four children,
            // the remaining slots stay null.
            int idx = 0;
            foreach (Transform item in elementsSprite.transform)
            {
                if (idx == 0)
                {
                    element1 = item.GetComponent<UISprite>();
                }
                else if (idx == 1)
                {
                    element2 = item.GetComponent<UISprite>();
                }
                else if (idx == 2)
                {
                    element3 = item.GetComponent<UISprite>();
                }
                else if (idx == 3)
                {
                    element4 = item.GetComponent<UISprite>();
                }
                idx++;
            }
            //无组装军队精灵
            noSprite = selectItemSprite.transform.Find("noSprite").GetComponent<UISprite>();

            //动画播放
            selectItemSpriteTP = selectItemSprite.transform.GetComponent<TweenPosition>();
            armyDetailPanelTP = armyDetailPanel.transform.GetComponent<TweenPosition>();
            elementsSpriteTP = elementsSprite.transform.GetComponent<TweenPosition>();
            buyBtnSpriteTP = buyBtnSprite.transform.GetComponent<TweenPosition>();

            //军队列表
            armyModuleList = GameData.Instance.armyModuleList;
            //设置引导位置
            GameData.Instance.maskPosDic[10101] = buyBtnSprite.transform;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        private void initUI()
        {
            showEffect();
            //让军队列表选定第一个
            armyItemsBarPanel.isShowFirstOne = true;
            //初始化军队列表
            armyItemsBarPanel.loadData(ArmyItemsBarPanel.ArmyToggleType.Type_Assemble, selectItemCallFun);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void initEvent()
        {
            // All three handlers are registered only when the first is not yet present, which
            // keeps repeated loadData calls from adding duplicates. OnDestroy removes all three by
            // their owner object.
            if (!MessageManger.hasMessage("itemInfoViewClose"))
            {
                MessageManger.addMessage("itemInfoViewClose", onItemInfoViewClose, this.gameObject);
                MessageManger.addMessage("armyAssembleAnimationFinishEvent", onArmyAssembleAnimationFinishEvent, this.gameObject);
                MessageManger.addMessage("army_assemble_response", onArmyAssembleResponse, this.gameObject);
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        private void OnDestroy()
        {
            MessageManger.remove("itemInfoViewClose", this.gameObject);
            MessageManger.remove("armyAssembleAnimationFinishEvent", this.gameObject);
            MessageManger.remove("army_assemble_response", this.gameObject);
        }

        //////////////////////////// 页面组件事件 //////////////////////////////////

        /// <summary>
        /// 显示选中选中军队信息
        /// </summary>
        private void showSelectItem()
        {
            // isOk starts true for each selection and is cleared by any element that is below its
            // needed count in the loop below.
            isOk = true;
            //选中军队模型
            armyModule = currentSelectItem.armyModule;
            //选定军队logo
            selectItemLogoSprite.spriteName = "103_" + armyModule.armyId;
            //军队星级
            starSprite.spriteName = "army_star" + armyModule.star;
            //军队名称
            nameLabel.text = armyModule.name;
            //军队价格
            goldLabel.text = armyModule.gold + string.Empty;
            // The price colour shows whether the army is affordable. For example, a price of 500
            // with 600 gold uses the enable colour, and with 300 gold the disable colour;
            // onBuyBtnClick repeats this check.
            if (GameData.Instance.playerInfo.gold >= armyModule.gold)
            {
                goldLabel.color = GameData.Instance.gameColor.btnEnableColor;
            }
            else
            {
                goldLabel.color = GameData.Instance.gameColor.btnDisableColor;
            }

            //军队详情赋值
            armyDetailPanel.loadData(ArmyDetailType.Type_组装, armyModule, null);

            //判断军队是否拥有
            int num = GameData.Instance.controller.getArmyInfoModuleCountByArmyId(armyModule.armyId);
            // noSprite is shown only when the player owns none of this army.
            if (num == 0)
            {
                noSprite.gameObject.SetActive(true);
            }
            else
            {
                noSprite.gameObject.SetActive(false);
            }

            // Each Hashtable entry maps an element id to its needed count, and both are parsed
            // from their string forms. Hashtable enumeration order is not defined, so which slot
            // an element lands in does not follow key order.
            Hashtable elements = armyModule.elements;
            int idx = 1;
            foreach (DictionaryEntry item in elements)
            {
                //设置icon
                UISprite element = getElement(idx);
                //设置该条数量
                UILabel countLabel = element.transform.Find("valueLabel").GetComponent<UILabel>();
                //设置背景图片
                UISprite bgSprite = element.transform.Find("bgSprite").GetComponent<UISprite>();

                //设置图集
                element.atlas = AtlasManager.getAtlasById(AtlasType.Element, int.Parse(item.Key.ToString()), null);
                element.spriteName = "icon_" + item.Key.ToString();

                ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(int.Parse(item.Key.ToString()));
                // An id with no element data skips the rest of this entry: no background, count
                // label, click handler or name is set, and idx does not advance.
                if (armyElementModule == null)
                {
                    continue;
                }
                bgSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;

                ArmyElementInfoModule armyElementInfoModule = GameData.Instance.controller.getArmyElementInfoModule(int.Parse(item.Key.ToString()));
                int count = 0;
                if (armyElementInfoModule != null)
                {
                    count = armyElementInfoModule.count;
                }

                string numString = string.Empty;
                // Worked example: 3 owned against 5 needed shows 3/5 in the shortfall colour tag,
                // clears isOk, and makes a click open the get-prop panel. With 5 or more owned,
                // the first colour tag is used and a click shows a tip.
                int needCount = int.Parse(item.Value.ToString());
                if (count >= needCount)
                {
                    numString = "[b][69E827]" + count + "/" + needCount + "[-][/b]";
                    UIEventListener.Get(element.gameObject).onClick = onElementTrueBtnClick;
                }
                else
                {
                    isOk = false;
                    numString = "[b][ff4d50]" + count + "/" + needCount + "[-][/b]";
                    UIEventListener.Get(element.gameObject).onClick = onElementFalseBtnClick;
                }
                 
                //存储元素id
                element.name = armyElementModule.id + string.Empty;
                //数值
                countLabel.text = numString;

                idx++;
            }
        }

        /// <summary>
        /// 军队元素点击
        /// </summary>
        /// <param name="go"></param>
        private void onElementTrueBtnClick(GameObject go)
        {
            // showSelectItem set the slot's name to the element id, so parsing the name recovers
            // the id.
            int id = int.Parse(go.name);
            ArmyElementModule module = GameData.Instance.controller.getArmyElementModule(id);
            // Regex.Unescape converts escape sequences in the text into characters; the element
            // name is wrapped in NGUI colour tags for the tip.
            string description = System.Text.RegularExpressions.Regex.Unescape("[ffff00]" + module.name + "[-]\n组装、改装军队必须品");
            GameTools.alertTip(AtlasManager.getElementIconName(id), description, go, 1, AtlasManager.getElementAtlas(id));
        }

        /// <summary>
        /// 军队元素不足点击
        /// </summary>
        /// <param name="go"></param>
        private void onElementFalseBtnClick(GameObject go)
        {
            // Opens the get-prop panel on the map layer and passes it the element and how many the
            // selected army needs.
            GameObject panel = SceneManger.Instance.enter("prefabs/components/GetPropPanelPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
            ArmyElementModule module = GameData.Instance.controller.getArmyElementModule(int.Parse(go.name));
            panel.GetComponent<GetPropView>().loadData(module, getNeedCountFromElementes(module.id));
        }

        /// <summary>
        /// 从组装列表里找指定元素所需之个数
        /// </summary>
        /// <param name="elementId"></param>
        /// <returns></returns>
        private int getNeedCountFromElementes(int elementId)
        {
            
            // Scans the selected army's element table. A key or value that fails to parse is
            // logged and skipped, and 0 is returned when no key matches. For example, table {7:4}
            // with elementId 7 gives 4, and with 9 gives 0.
            foreach (DictionaryEntry item in armyModule.elements)
            {
                try
                {
                    if (int.Parse(item.Key.ToString()) == elementId)
                    {
                        return int.Parse(item.Value.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }
            }

            return 0;
        }

        /// <summary>
        /// 购买军队点击
        /// </summary>
        public void onBuyBtnClick()
        {
            // isOk reflects the most recent showSelectItem. The materials check comes before the
            // gold check, so a player short on both sees only the materials alert.
            if (!isOk)
            {
                GameTools.alert("组装材料不足！");
                return;
            }
            if (armyModule.gold > GameData.Instance.playerInfo.gold)
            {
                GameTools.alert("金币不足！");
                return;
            }

            //发送组装军队
            ServiceManager.Instance().armyService.armyAssembleRequest(currentSelectItem.armyModule.armyId);
        }
        /// <summary>
        /// The army instance returned with the assemble response, held until
        /// showArmyAssembleAnimation hands it to the animation.
        /// </summary>
        ArmyInfoModule assembleArmyInfoModule;
        /// <summary>
        /// 军队组装返回
        /// </summary>
        /// <param name="datas"></param>
        private void onArmyAssembleResponse(params object[] datas)
        {
            // The widgets start sliding out at once, and the animation prefab opens 0.2s later.
            assembleArmyInfoModule = datas[0] as ArmyInfoModule;
            hideEffect();
            Invoke("showArmyAssembleAnimation", 0.2f);
        }

        /// <summary>
        /// 播放组装军队动画
        /// </summary>
        private void showArmyAssembleAnimation()
        {
            GameObject panel = SceneManger.Instance.enter("prefabs/army/animation/assemble/ArmyAssembleAnimationPrefab1", GameLayer.MAPLAYER.GetHashCode(), false);
            com.welnora.view.army.animation.ArmyAssembleAnimation1 animation3 = panel.GetComponent<com.welnora.view.army.animation.ArmyAssembleAnimation1>();
            {
                // Reads currentSelectItem when the delayed call runs, not when the request was
                // sent.
                animation3.loadData(currentSelectItem.armyModule, assembleArmyInfoModule);
            }
        }

        /// <summary>
        /// 军队组装动画播放完毕事件
        /// </summary>
        /// <param name="datas"></param>
        private void onArmyAssembleAnimationFinishEvent(params object[] datas)
        {
            // ArmyAssembleAnimation1.onClose sends this message; the widgets slide back in.
            showEffect();
        }

        //////////////////////////// 其他事件////////////////////////////////////

        /// <summary>
        /// 组装列表选择某个兵种后回调方法
        /// </summary>
        /// <param name="obj"></param>
        private void selectItemCallFun(params object[] obj)
        {
            //军队
            currentSelectItem = obj[0] as ArmyScrollItem;
            // The bar passes the chosen ArmyScrollItem as the first argument; showSelectItem reads
            // its armyModule.
            showSelectItem();
        }

        /// <summary>
        /// 通过id获取精灵容器内的UISprite
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private UISprite getElement(int id)
        {
            UISprite element = null;
            // Any id outside 1 to 4 returns null.
            switch (id)
            {
                case 1:
                    element = element1;
                    break;
                case 2:
                    element = element2;
                    break;
                case 3:
                    element = element3;
                    break;
                case 4:
                    element = element4;
                    break;
            }
            return element;
        }


        //////////////////////////// 效果 //////////////////////////////////
        /// <summary>
        /// 显示效果
        /// </summary>
        private void showEffect()
        {
            // Play runs each tween forward, the direction that hideEffect reverses.
            selectItemSpriteTP.Play();
            armyDetailPanelTP.Play();
            elementsSpriteTP.Play();
            buyBtnSpriteTP.Play();
        }

        /// <summary>
        /// 隐藏效果
        /// </summary>
        private void hideEffect()
        {
            selectItemSpriteTP.PlayReverse();
            armyDetailPanelTP.PlayReverse();
            elementsSpriteTP.PlayReverse();
            buyBtnSpriteTP.PlayReverse();
        }

        //////////////////////////// 其他事件 //////////////////////////////////

        private void onItemInfoViewClose(params object[] datas)
        {
            // Slides the widgets back in when the item info view closes.
            showEffect();
        }

        //////////////////////////// 变量 //////////////////////////////////
        /// <summary>
        /// 判断军队碎片状况
        /// </summary>
        private Boolean isOk = true;
    }
}
