/*
 * Shows one selected army in a slide-in panel. loadData stores the detail type and army, fills the
 * icon, star, name and level widgets, passes the same data to ArmyDetailPanel and dims myArmyPanel
 * behind it. Widgets are found and handlers registered on the first loadData, detected by
 * armyDetailPanel still being null. isClose records whether the panel counts as closed: the four
 * position tweens play forward only when it does, and refresh messages reload the stored army only
 * when it does not. The change button asks the army service to put this army into the selected
 * slot.
 */
using com.welnora.module.army;
using System.Collections.Generic;
using com.welnora.service;
using UnityEngine;
using com.welnora.view.army.armyDetail;
using com.welnora.module;

namespace com.welnora.view.army {
    public class SelectArmyPanel : MonoBehaviour {

        public UIPanel myArmyPanel;

        public UISprite groupTypeLogoSprite;

        ArmyModule armyModule;

        ArmyInfoModule armyInfoModule;

        ArmyDetailType type;

        ArmyDetailPanel armyDetailPanel;

        TweenPosition selectItemSpriteTP;

        TweenPosition armyDetailPanelTP;

        TweenPosition chanageSpriteBtnTP;

        TweenPosition cannelSpriteBtnTP;
        UISprite logoSprite;

        UISprite starSprite;

        UILabel nameLabel;

        UILabel levelLabel;

        GameObject equEfctObj;

        SelectArmyPanel selectArmyPanel;

        /// <summary>
        /// Starts true so the first loadData plays the slide-in tweens.
        /// </summary>
        bool isClose = true;

        public void loadData() {
            // Runs on the first call only; initData also registers the message handlers, so they
            // are added once per panel object.
            if (armyDetailPanel == null) {
                initData();
            }
            initUI();
            if (isClose) {
                playEfct();
            }
        }

        /// <summary>
        /// Stores the arguments so the refresh handlers can reload the same army later.
        /// </summary>
        public void loadData(ArmyDetailType type, ArmyModule armyModule, ArmyInfoModule armyInfoModule) {
            this.type = type;
            this.armyModule = armyModule;
            this.armyInfoModule = armyInfoModule;
            loadData();
        }

        /// <summary>
        /// Resets before playing so each opening starts from the tweens' begin positions. Clearing
        /// isClose stops later loadData calls from replaying the tweens while the panel is open.
        /// </summary>
        void playEfct() {
            selectItemSpriteTP.ResetToBeginning();
            armyDetailPanelTP.ResetToBeginning();
            chanageSpriteBtnTP.ResetToBeginning();
            cannelSpriteBtnTP.ResetToBeginning();
            selectItemSpriteTP.PlayForward();
            armyDetailPanelTP.PlayForward();
            chanageSpriteBtnTP.PlayForward();
            cannelSpriteBtnTP.PlayForward();
            isClose = false;
        }

        /// <summary>
        /// Hides the panel at once and restores myArmyPanel, without playing reverse tweens.
        /// </summary>
        public void close() {
            showMyArmyMask(false);
        }

        /// <summary>
        /// Rejects an army whose armyId matches any fighting army's; slots with no armyModule are
        /// skipped. Otherwise it sends the instance id with GameData.selectArmyNum to the army
        /// service.
        /// </summary>
        public void onChanageClick() {
            isClose = true;
            List<FightingArmyModule> myFightingArmyList = GameData.Instance.myFightingArmyList;
            FightingArmyModule tmpFightingArmyModule = null;
            for (int i = 0; i < myFightingArmyList.Count; i++) {
                tmpFightingArmyModule = myFightingArmyList[i];
                if (tmpFightingArmyModule.armyModule != null && tmpFightingArmyModule.armyModule.armyId == armyInfoModule.armyId) {
                    GameTools.alert("不能派遣同样的装甲出战!");
                    return;
                }
            }
            ServiceManager.Instance().armyService.useArmyRequest(armyInfoModule.id, GameData.Instance.selectArmyNum);
        }

        public void onCannelClick() {
            isClose = true;
            showMyArmyMask(false);
            selectItemSpriteTP.PlayReverse();
            armyDetailPanelTP.PlayReverse();
            chanageSpriteBtnTP.PlayReverse();
            cannelSpriteBtnTP.PlayReverse();
        }

        void initData() {
            armyDetailPanel = transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
            armyDetailPanelTP = armyDetailPanel.GetComponent<TweenPosition>();
            UISprite selectItemSprite = transform.Find("selectItemSprite").GetComponent<UISprite>();
            selectItemSpriteTP = selectItemSprite.GetComponent<TweenPosition>();
            logoSprite = selectItemSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            starSprite = selectItemSprite.transform.Find("starSprite").GetComponent<UISprite>();
            nameLabel = selectItemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            levelLabel = selectItemSprite.transform.Find("levelLabel").GetComponent<UILabel>();
            chanageSpriteBtnTP = transform.Find("chanageSpriteBtn").GetComponent<TweenPosition>();
            cannelSpriteBtnTP = transform.Find("cannelSpriteBtn").GetComponent<TweenPosition>();
            initEvent();
        }

        void initUI() {
            // Activated first, because the panel may be hidden from an earlier close.
            gameObject.SetActive(true);
            armyDetailPanel.loadData(type, armyModule, armyInfoModule);
            // Sprite names are built from the data; for example, armyId 7 and star 3 give "103_7"
            // and "army_star3".
            logoSprite.spriteName = "103_" + armyModule.armyId;
            starSprite.spriteName = "army_star" + armyModule.star;

            // The refine level shows as a colored suffix in NGUI markup; for example, level 2
            // appends "[FFC90D] +2[-]" after the name.
            if(armyInfoModule.refineLevel > 0) {
                nameLabel.text = armyModule.name + "[FFC90D] +" + armyInfoModule.refineLevel + "[-]";
            } else {
                nameLabel.text = armyModule.name;
            }

            levelLabel.text = "Lv." + armyInfoModule.level.ToString();
            if(!this.gameObject.activeSelf) {
                playerEft();
            }
            showMyArmyMask(true);
        }

        void initEvent() {
            MessageManger.addMessage("armyRefineFinishEvent", onArmyRefineFinishEvent, this.gameObject);
            MessageManger.addMessage("army_skill_activate_succeed", onSkillActivateSucceed, this.gameObject);
        }
        void OnDestroy() {
            MessageManger.remove("armyRefineFinishEvent", this.gameObject);
            MessageManger.remove("army_skill_activate_succeed", this.gameObject);
        }

        /// <summary>
        /// Acts only while the panel is open: it reloads the stored army and refreshes the detail
        /// panel. isClose is false here, so no tween replays.
        /// </summary>
        void onSkillActivateSucceed(object[] senders) {
            if (!isClose) {
                loadData(type, armyModule, armyInfoModule);
                armyDetailPanel.loadData();
            }
        }

        /// <summary>
        /// Same refresh as onSkillActivateSucceed, triggered when refining finishes.
        /// </summary>
        void onArmyRefineFinishEvent(object[] datas) {
            if (!isClose) {
                loadData(type, armyModule, armyInfoModule);
                armyDetailPanel.loadData();
            }
        }

        void playerEft() {
            selectItemSpriteTP.ResetToBeginning();
            selectItemSpriteTP.PlayForward();
            armyDetailPanelTP.ResetToBeginning();
            armyDetailPanelTP.PlayForward();
            chanageSpriteBtnTP.ResetToBeginning();
            chanageSpriteBtnTP.PlayForward();
            cannelSpriteBtnTP.ResetToBeginning();
            cannelSpriteBtnTP.PlayForward();
        }

        /// <summary>
        /// With v true the panel shows, myArmyPanel draws at half alpha and the group type logo
        /// hides; false reverses all three. Without myArmyPanel, only this panel's visibility
        /// changes.
        /// </summary>
        void showMyArmyMask(bool v) {
            this.gameObject.SetActive(v);
            if (myArmyPanel == null)
                return;
            if (v) {
                myArmyPanel.alpha = 0.5f;
                groupTypeLogoSprite.gameObject.SetActive(false);
            } else {
                myArmyPanel.alpha = 1f;
                groupTypeLogoSprite.gameObject.SetActive(true);
            }
        }

    }
}
