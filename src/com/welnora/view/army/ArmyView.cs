/*
 * Runs the army screen. Start caches child widgets and panels, registers message handlers and
 * click listeners, then fills the capacity label and sets the starting tab. Two tabs switch
 * between the army list (myArmyPanel) and assembly (armyAssemblePanel). armyRefinePanel is reused
 * as a popup whose mode depends on which message arrived. Sell mode lives in the static isSell:
 * its setter flips the clear and cancel-sell buttons on the current instance, and the mode is
 * broadcast as "army_sell_click". Handlers cast their object[] message payloads by position.
 */
using com.welnora.module;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.user;
using com.welnora.service;
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.view.army {
    public class ArmyView : MonoBehaviour {
        private UIToggle toggle1Btn1;
        private UIToggle toggle1Btn2;
        private UISprite returnBtn;
        private UISprite newTipLogo2;
        private UILabel tipsLabel;
        private GameObject selectedToggle;
        private UILabel remainValueLabel;

        private UISprite addBagBtn;
        private UISprite clearSpriteBtn;

        private UISprite cancelSellSpriteBtn;

        public UIPanel armyBgPanel;

        private UISprite remainSprite;

        private SelectArmyPanel selectArmyPanel;

        private myArmy.MyArmyPanel myArmyPanel;

        private armyAssemble.ArmyAssemblePanel armyAssemblePanel;

        private armyRefine.ArmyRefinePanel armyRefinePanel;

        private ArmyItemsBarPanel armyItemsBarPanel;

        /// <summary>
        /// Holds GameData's list reference, so each refresh of the count label reads the current
        /// Count of that same list object.
        /// </summary>
        List<ArmyInfoModule> armyInfoList;

        List<ArmyBagModule> armyBagModuleList;

        private UISprite maskTopTbleSprite;

        private ArmyInfoModule selectMainArmy;

        /// <summary>
        /// Static, so it outlives a single ArmyView; onReturnBtnClick resets it so the next screen
        /// does not open in sell mode.
        /// </summary>
        private static bool _isSell = false;
        /// <summary>
        /// Assignment goes through instance, so setting isSell before any ArmyView has run Start
        /// dereferences a null instance.
        /// </summary>
        public static bool isSell {
            set {
                _isSell = value;
                instance.updateSellBtn();
            }
            get {
                return _isSell;
            }
        }

        /// <summary>
        /// Set in Start to the latest ArmyView; the static isSell setter reaches the buttons
        /// through it.
        /// </summary>
        static private ArmyView instance;

        /// <summary>
        /// initData must run first, because initEvent attaches click handlers to the widgets it
        /// finds and initUI writes to its labels.
        /// </summary>
        void Start() {
            instance = this;
            initData();
            initEvent();
            initUI();
        }

        void initData() {
            UISprite tableBarSprite = transform.Find("topPanel").Find("btnBar").GetComponent<UISprite>();
            toggle1Btn1 = tableBarSprite.transform.Find("toggle1").GetComponent<UIToggle>();
            toggle1Btn2 = tableBarSprite.transform.Find("toggle2").GetComponent<UIToggle>();
            tipsLabel = transform.Find("tipsSprite").Find("Label").GetComponent<UILabel>();
            newTipLogo2 = tableBarSprite.transform.Find("newTipLogo2").GetComponent<UISprite>();
            UIPanel topPanel = transform.Find("topPanel").GetComponent<UIPanel>();
            armyAssemblePanel = transform.Find("armyAssemblePanel").GetComponent<armyAssemble.ArmyAssemblePanel>();
            myArmyPanel = transform.Find("myArmyPanel").GetComponent<myArmy.MyArmyPanel>();
            armyRefinePanel = transform.Find("armyRefinePanel").GetComponent<armyRefine.ArmyRefinePanel>();
            armyItemsBarPanel = transform.Find("armyItemsBarPanel").GetComponent<ArmyItemsBarPanel>();
            remainSprite = topPanel.transform.Find("remainSprite").GetComponent<UISprite>();
            addBagBtn = remainSprite.transform.Find("addBagBtn").GetComponent<UISprite>();
            remainValueLabel = remainSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            selectArmyPanel = transform.Find("selectArmyPanel").GetComponent<SelectArmyPanel>();
            armyBgPanel = transform.Find("armyBgPanel").GetComponent<UIPanel>();
            maskTopTbleSprite = transform.Find("mask").transform.Find("maskClicKTableObj").GetComponent<UISprite>();
            clearSpriteBtn = transform.Find("mask").transform.Find("clearSpriteBtn").GetComponent<UISprite>();
            cancelSellSpriteBtn = transform.Find("mask").transform.Find("cancelSellSpriteBtn").GetComponent<UISprite>();
            cancelSellSpriteBtn.gameObject.SetActive(false);
            // Both content panels share the one bar panel, and the bar gets a back reference to
            // this view.
            armyAssemblePanel.armyItemsBarPanel = armyItemsBarPanel;
            myArmyPanel.armyItemsBarPanel = armyItemsBarPanel;
            armyItemsBarPanel.parentArmyView = this;
            armyInfoList = GameData.Instance.armyInfoModuleList;
            armyBagModuleList = GameData.Instance.armyBagModuleList;
        }

        void initUI() {
            maskTopTbleSprite.gameObject.SetActive(false);
            // Shows the army count over the capacity; for example, 12 armies with capacity 20 give
            // "12/20". The two response handlers below rebuild the same text.
            remainValueLabel.text = armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;
            showTips(toggle1Btn1);
            showArmyAssembleTipLogo(null);
            showArmyRefineTipLogo(null);
            // When no main army is found for GameData.selectArmyNum, myArmyPanel's auto init is
            // turned off and the assemble tab is opened 0.05 s later.
            selectMainArmy = GameData.Instance.controller.getMainArmyInfoModule(GameData.Instance.selectArmyNum);
            if (selectMainArmy == null) {
                myArmyPanel.isAutoInit = false;
                // Invoke looks the method up by its name string, so renaming ClickToogle1Btn2
                // silently stops this switch.
                Invoke("ClickToogle1Btn2",0.05f);
            }
        }

        /// <summary>
        /// Sets the toggle state, then runs the same path as a real click. onTabClick is bound to
        /// the click listener, so Set alone would not switch panels.
        /// </summary>
        void ClickToogle1Btn2() {
            toggle1Btn2.Set(true);
            onTabClick(toggle1Btn2.gameObject);
        }

        void initEvent() {
            // Guard against registering twice: hasMessage tells whether an ArmyView already
            // listens to "army_bag_open_response".
            if (!MessageManger.hasMessage("army_bag_open_response")) {
                MessageManger.addMessage("army_bag_open_response", onArmyBagOpenResponse, this.gameObject);
                MessageManger.addMessage("army_list_notify_response", onArmyListNotifyResponse, this.gameObject);
                MessageManger.addMessage("tipLogoArmyAssembleNotice", showArmyAssembleTipLogo, this.gameObject);
                MessageManger.addMessage("tipLogoArmyRefineNotice", showArmyRefineTipLogo, this.gameObject);
                MessageManger.addMessage("army_up_grade_click", onClickArmyUpGrade, this.gameObject);
                MessageManger.addMessage("army_up_grade_succeed", onUpgradeSucceed, this.gameObject);
                MessageManger.addMessage("army_up_EQU_click", onClickArmyUpEqu, this.gameObject);
                MessageManger.addMessage("army_equ_succeed", onArmyUpEquSucceed, this.gameObject);
                MessageManger.addMessage("army_sell_open", onSellArmyOpen, this.gameObject);
                MessageManger.addMessage("open_Army_Actvate_skill_open", onSkillActivateOpen, this.gameObject);
                MessageManger.addMessage("army_skill_activate_succeed", onSkillActivateSucceed, this.gameObject);
                MessageManger.addMessage("prop_assemble_open", onPropAssembleOpen, this.gameObject);
                MessageManger.addMessage("prop_assemble_succeed", onPropAssembleSucceed, this.gameObject);

                // Clicking the mask and clicking the cancel button both leave sell mode the same
                // way.
                UIEventListener.Get(maskTopTbleSprite.gameObject).onClick = onClickMask;
                UIEventListener.Get(clearSpriteBtn.gameObject).onClick = onClick_clearSpriteBtn;
                UIEventListener.Get(cancelSellSpriteBtn.gameObject).onClick = onClick_cancelSellSpriteBtn;
                UIEventListener.Get(toggle1Btn1.gameObject).onClick = onTabClick;
                UIEventListener.Get(toggle1Btn2.gameObject).onClick = onTabClick;
            }
        }

        /// <summary>
        /// Remembers the clicked object; tabClick compares its name with the two toggles, so any
        /// other object changes nothing.
        /// </summary>
        void onTabClick(GameObject go) {
            selectedToggle = go;
            tabClick();
        }

        /// <summary>
        /// Enters sell mode: it shows the cancel button in place of clear, then sets isSell and
        /// broadcasts it.
        /// </summary>
        void onClick_clearSpriteBtn(GameObject go) {
            changeClearBtnToSellBtn();
            clearArmyBagPanel();
        }

        void onClick_cancelSellSpriteBtn(GameObject go) {
            cancelSell(maskTopTbleSprite.gameObject);
        }

        /// <summary>
        /// The isSell setter updates the buttons, and the message then broadcasts false on
        /// "army_sell_click".
        /// </summary>
        void cancelSell(GameObject go) {
            changeSellBtnToClearBtn();
            isSell = false;
            MessageManger.sendMessage("army_sell_click", isSell);
        }

        void changeClearBtnToSellBtn() {
            clearSpriteBtn.gameObject.SetActive(false);
            cancelSellSpriteBtn.gameObject.SetActive(true);
        }

        void changeSellBtnToClearBtn() {
            clearSpriteBtn.gameObject.SetActive(true);
            cancelSellSpriteBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// The one place that derives the button pair from isSell: clear shows when not selling,
        /// and cancel-sell shows when selling.
        /// </summary>
        void updateSellBtn() {
            clearSpriteBtn.gameObject.SetActive(!isSell);
            cancelSellSpriteBtn.gameObject.SetActive(isSell);
        }

        /// <summary>
        /// Unregisters the handlers added in initEvent.
        /// </summary>
        void OnDestroy() {
            MessageManger.remove("army_bag_open_response", this.gameObject);
            MessageManger.remove("army_sell_open", this.gameObject);
            MessageManger.remove("army_list_notify_response", this.gameObject);
            MessageManger.remove("tipLogoArmyAssembleNotice", this.gameObject);
            MessageManger.remove("tipLogoArmyRefineNotice", this.gameObject);
            MessageManger.remove("army_up_grade_click", this.gameObject);
            MessageManger.remove("army_up_grade_succeed", this.gameObject);
            MessageManger.remove("army_up_EQU_click", this.gameObject);
            MessageManger.remove("army_equ_succeed", this.gameObject);
            MessageManger.remove("open_Army_Actvate_skill_open", this.gameObject);
            MessageManger.remove("army_skill_activate_succeed", this.gameObject);
            MessageManger.remove("prop_assemble_open", this.gameObject);
            MessageManger.remove("prop_assemble_succeed", this.gameObject);
        }

        /// <summary>
        /// A null selectedToggle, meaning no tab has been clicked yet, returns without changes.
        /// </summary>
        void tabClick() {
            if (selectedToggle == null) {
                return;
            }
            // Tabs are told apart by GameObject name, so the two toggles need distinct names.
            if (selectedToggle.name == toggle1Btn1.name) {
                remainSprite.gameObject.SetActive(true);
                myArmyPanel.gameObject.SetActive(true);
                armyAssemblePanel.gameObject.SetActive(false);
                armyRefinePanel.gameObject.SetActive(false);
                armyBgPanel.gameObject.SetActive(true);
                myArmyPanel.loadData();
                showTips(toggle1Btn1);
                // Returning to the list tab shows the button that matches isSell.
                updateSellBtn();
            } else if (selectedToggle.name == toggle1Btn2.name) {
                // The assemble tab closes the select panel and hides the capacity strip, the
                // background and both sell buttons; isSell itself keeps its value.
                selectArmyPanel.close();
                remainSprite.gameObject.SetActive(false);
                myArmyPanel.gameObject.SetActive(false);
                armyAssemblePanel.gameObject.SetActive(true);
                armyRefinePanel.gameObject.SetActive(false);
                armyBgPanel.gameObject.SetActive(false);
                armyAssemblePanel.loadData();
                showTips(toggle1Btn2);
                clearSpriteBtn.gameObject.SetActive(false);
                cancelSellSpriteBtn.gameObject.SetActive(false);

            }

        }
        void onClickMask(GameObject go) {
            cancelSell(maskTopTbleSprite.gameObject);
        }
        /// <summary>
        /// Only the two tab toggles set text; any other toggle leaves the label as it was.
        /// </summary>
        void showTips(UIToggle toggle) {
            if (toggle == toggle1Btn1) {
                tipsLabel.text = "点击选择需要出战的战争兵器，查看详细信息";
            } else if (toggle == toggle1Btn2) {
                tipsLabel.text = "组装更多战争兵器，增强战队实力";
            }
        }

        void onArmyBagOpenResponse(object[] datas) {
            remainValueLabel.text = armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;

        }

        /// <summary>
        /// Turns sell mode on, broadcasts true on "army_sell_click" and closes myArmyPanel's select
        /// panel.
        /// </summary>
        public void clearArmyBagPanel() {
            isSell = true;
            MessageManger.sendMessage("army_sell_click", isSell);
            myArmyPanel.closeSelectPanel();
        }

        /// <summary>
        /// Ignored in sell mode. The limit is 15 plus 5 per entry of armyBagModuleList; with 3
        /// entries it is 30, so a capacity of 30 or more alerts and stops. Below the limit, the
        /// refine panel opens in Type_军械库 mode with no army.
        /// </summary>
        public void showAddBagPanel() {
            if (isSell) {
                return;
            }
            int capacity = armyBagModuleList.Count * 5 + 15;
            if (GameData.Instance.playerInfo.armyBagCapacity >= capacity) {
                GameTools.alert("装甲栏位已达上限！");
                return;
            }
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_军械库, null, null);
        }

        /// <summary>
        /// params lets initUI call it with null and lets the message manager call it with a
        /// payload. The payload is ignored, and the badge follows
        /// gameState.isArmyAssembleTipLogoShow.
        /// </summary>
        void showArmyAssembleTipLogo(params object[] datas) {
            if (GameData.Instance.gameState.isArmyAssembleTipLogoShow) {
                newTipLogo2.gameObject.SetActive(true);
            } else {
                newTipLogo2.gameObject.SetActive(false);
            }
        }

        void showArmyRefineTipLogo(params object[] datas) {
            if (GameData.Instance.gameState.isArmyRefineTipLogoShow) {

            } else {

            }
        }

        /// <summary>
        /// The payload is [ArmyModule, ArmyInfoModule]; the refine panel opens in Type_升级 mode for
        /// that army.
        /// </summary>
        void onClickArmyUpGrade(object[] go) {
            ArmyModule armyModule = go[0] as ArmyModule;
            ArmyInfoModule armyInfoModule = go[1] as ArmyInfoModule;
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_升级, armyModule, armyInfoModule);
        }

        /// <summary>
        /// The payload holds only the ArmyInfoModule, so the ArmyModule is looked up by armyId
        /// before the refine panel reloads. The list then reloads so it reflects the change.
        /// </summary>
        void onUpgradeSucceed(object[] go) {
            ArmyInfoModule armyInfoModule = go[0] as ArmyInfoModule;
            ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(armyInfoModule.armyId);
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_升级, armyModule, armyInfoModule);
            myArmyPanel.loadData();
            GameTools.alert("升级成功!");
        }

        /// <summary>
        /// Same payload layout as onClickArmyUpGrade, but opens Type_改装 mode.
        /// </summary>
        void onClickArmyUpEqu(object[] go) {
            ArmyModule armyModule = go[0] as ArmyModule;
            ArmyInfoModule armyInfoModule = go[1] as ArmyInfoModule;
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_改装, armyModule, armyInfoModule);
        }

        /// <summary>
        /// Reloads the refine panel and the list like onUpgradeSucceed, but shows no alert.
        /// </summary>
        void onArmyUpEquSucceed(object[] go) {
            ArmyInfoModule armyInfoModule = go[0] as ArmyInfoModule;
            ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem(armyInfoModule.armyId);
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_改装, armyModule, armyInfoModule);
            myArmyPanel.loadData();
        }

        /// <summary>
        /// Same payload layout as onClickArmyUpGrade, but opens Type_出售 mode.
        /// </summary>
        void onSellArmyOpen(object[] go) {
            ArmyModule armyModule = go[0] as ArmyModule;
            ArmyInfoModule armyInfoModule = go[1] as ArmyInfoModule;
            armyRefinePanel.loadData(armyDetail.ArmyDetailType.Type_出售, armyModule, armyInfoModule);

        }

        /// <summary>
        /// go[1] must be a boxed bool, or the cast throws InvalidCastException; true opens skill
        /// activation and false opens skill upgrade.
        /// </summary>
        void onSkillActivateOpen(object[] go) {
            ArmySkillItemData armySkillItemData = go[0] as ArmySkillItemData;
            bool isActivate = (bool)go[1];
            if (isActivate) {
                armyRefinePanel.loadSkillData(armyDetail.ArmyDetailType.Type_技能激活, armySkillItemData);
            } else {
                armyRefinePanel.loadSkillData(armyDetail.ArmyDetailType.Type_技能升级, armySkillItemData);
            }
        }

        /// <summary>
        /// A resulting level above 1 means an existing skill was raised, while level 1 means a
        /// first activation. The refine popup then closes and the list reloads. SelectArmyPanel
        /// also registers for this message to refresh its own view.
        /// </summary>
        void onSkillActivateSucceed(object[] go) {
            int skillId = (int)go[0];
            int level = (int)go[1];
            if (level > 1) {
                GameTools.alert("技能升级成功!");
            } else {
                GameTools.alert("技能激活成功!");
            }
            armyRefinePanel.onClosePenelClick();
            myArmyPanel.loadData();
        }

        /// <summary>
        /// Closes whatever the refine panel shows before loading the Type_技能合成 material view.
        /// </summary>
        void onPropAssembleOpen(object[] go) {
            PropItemData propItemData = go[0] as PropItemData;
            armyRefinePanel.onClosePenelClick();
            armyRefinePanel.loadPropAssemble(armyDetail.ArmyDetailType.Type_技能合成, propItemData);
        }

        /// <summary>
        /// go[0] must be a boxed int; it is passed on to the refine panel.
        /// </summary>
        void onPropAssembleSucceed(object[] go) {
            int propNum = (int)go[0];
            armyRefinePanel.propAssembleSucceed(propNum);
            GameTools.alert("材料合成成功!");
        }

        private void onArmyListNotifyResponse(object[] datas) {
            remainValueLabel.text = armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;
        }

        /// <summary>
        /// Clears sell mode while this instance still exists for the setter to use. It then removes
        /// this prefab and enters the main view prefab on the map layer.
        /// </summary>
        public void onReturnBtnClick() {
            isSell = false;
            Singleton<SceneManger>.Instance.exitImmediate("prefabs/army/ArmyViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false,null,true);
        }
    }
}
