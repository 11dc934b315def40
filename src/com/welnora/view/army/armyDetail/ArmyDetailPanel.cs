/*
 * Fills a reusable army detail panel from an ArmyModule (base stats) and an optional
 * ArmyInfoModule (level, refine level, skills), with the layout chosen by ArmyDetailType. loadData
 * makes sure exactly one child prefab instance sits under the panel, binds its widgets once
 * through initData, and then runs initUI. initUI derives stat sets by copying the base module and
 * applying the controller's refine percentage plus the summed bonuses of an upgrade table entry.
 * It compares a baseline set (finalArmyModule) with compareArmyModule, then writes the labels,
 * arrow icons, level and refine widgets and the skill button. The level and refine buttons only
 * post messages and do not change the data; onArmyRefineFinishEvent reruns initUI.
 */
using com.welnora.module;
using com.welnora.module.army;
using com.welnora.module.atlas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace com.welnora.view.army.armyDetail
{
    /// <summary>
    /// Every widget is found by a fixed child name inside the loaded prefab, so renaming a node in
    /// that prefab makes the matching Find return null and initData fail.
    /// </summary>
    public class ArmyDetailPanel : MonoBehaviour
    {
        private UISprite lifeSprite;//生命Icon
        private UISprite attSprite;//攻击Icon
        private UISprite guaSprite;//物甲回报
        private UISprite rangeSprite;//攻击范围
        private UISprite guaSprite2;//法甲回报
        private UISprite moveSprite;//移动距离
        private UISprite baojiSprite;//暴击
        private UISprite fangbaoSprite;//防暴
        private UISprite shanbiSprite;//闪避
        private UILabel liftLabel;//生命Label
        private UILabel attLabel; //攻击Label
        private UILabel guaLabel;//物甲回报
        private UILabel rangeLabel; //攻击范围
        private UILabel guaLabel2;//法甲回报
        private UILabel moveLabel;//移动距离
        private UILabel baojiLabel; //暴击
        private UILabel fangboLabel;//防暴
        private UILabel shanbiLabel;//闪避
        private UISprite lifeUpDownSprite;//生命上升下降标识
        private UISprite attUpDownSprite;//攻击上升下降标识
        private UISprite guaUpDownSprite;//物甲回报上升下降标识
        private UISprite rangeUpDownSprite;//攻击距离上升下降标识
        private UISprite guaUpDownSprite2;//法甲回报上升下降标识
        private UISprite moveUpDownSprite;//移动距离上升下降标识
        private UISprite baojiUpDownSprite;//暴击上升下降标识
        private UISprite fangbaoUpDownSprite;//防暴上升下降标识
        private UISprite shanbiUpDownSprite;//闪避上升下降标识
        private UIButton upLeveSpriteBtn;//上升按钮
        private UIButton equSpriteBtn;//改装技能按钮
        private UILabel levelLabel;//等级Label
        private UILabel nextLevelLabel;//下一级等级Label
        private UILabel equValueLabel;//武器评级
        private UIButton skillBtn;
        private ArmyModule armyModule;//军队基础数据
        /// <summary>
        /// Preview side of the comparison: the next level for Type_升级, the next refine level for
        /// Type_改装, the shown army for Type_选择, and otherwise the raw armyModule.
        /// </summary>
        private ArmyModule compareArmyModule;//用于比较的军队数据
        /// <summary>
        /// Baseline side of the comparison, created once in initData. It is overwritten with a copy
        /// of the loaded module on each load, or replaced by the selected main army's computed
        /// stats for Type_选择.
        /// </summary>
        private ArmyModule finalArmyModule;//用于比较的军队数据
        /// <summary>
        /// Current level and refine stats computed by getOriginalArmy; loadData resets it to null
        /// so a load without info does not show the previous army.
        /// </summary>
        private ArmyModule originalArmyModule;//军队初始数据
        private ArmyInfoModule armyInfoModule;//军队个性化数据
        private ArmyDetailType armyDetailType;//详细界面类型

        private UILabel levelMaxLabel;//最大等级
        private UILabel equMaxLabel;//最大改装等级
        private UILabel equNextLevel;//下一改装等级

        /// <summary>
        /// The single ArmyDetailPanelChildPrefab instance under this panel; every widget field
        /// points into it.
        /// </summary>
        private Transform childPrefab;

        UISprite upLeveToRightSprite;

        UISprite equToRightSprite;

        /// <summary>
        /// Last module handed to showItemInfo, exposed through getCurrentShowingArmyModule; it
        /// stays null until a load with a non-null armyModule.
        /// </summary>
        private ArmyModule currentShowingArmyModule;

        //加载信息面板显示内容
        public void loadData()
        {
            // Runs on every load, even with a null armyModule, so the child prefab exists before
            // any widget lookup.
            checkArmyDetailPanelChildPrefab();
            originalArmyModule = null;
            if (armyModule != null)
            {
                // lifeSprite is set only by initData, so a null value means the widgets have not
                // been bound yet. The type-specific setup in initData therefore runs only for the
                // armyDetailType of the first load with a module.
                if (lifeSprite == null)
                {
                    initData();
                }
                initUI();
            }
        }

        /// <summary>
        /// Stores the type and modules before calling loadData(), because initData and initUI read
        /// these fields rather than taking parameters. armyInfoModule may be null; stats then fall
        /// back to the raw module and the level to 1.
        /// </summary>
        public void loadData(ArmyDetailType armyDetailType, ArmyModule armyModule, ArmyInfoModule armyInfoModule = null)
        {
            this.armyDetailType = armyDetailType;
            this.armyModule = armyModule;
            this.armyInfoModule = armyInfoModule;
            loadData();
        }

        /**
         * 检测prefab的子类 只能是ArmyDetailPanelChildPrefab 只能存在一个 确保可以多用使用
         * */
        void checkArmyDetailPanelChildPrefab()
        {
            // Anything beyond one child is reported with the panel's full hierarchy path, but it
            // is not removed.
            if (transform.childCount > 1)
            {
                print("---------------Not Delete Children Under ArmyDetailPanel Instand Of ArmyDetailPanel_Child Prefab!--------------"
                    + getParentsPath(transform));
            }
            // Instantiate names the copy "<prefab>(Clone)". Looking up that name finds an instance
            // created by an earlier load, so repeated loads reuse it instead of stacking copies.
            childPrefab = transform.FindChild("ArmyDetailPanelChildPrefab(Clone)");
            if (!childPrefab)
            {
                GameObject childPrefabGameObject = Resources.Load("prefabs/army/ArmyDetailPanelChildPrefab") as GameObject;
                childPrefab = (GameObject.Instantiate(childPrefabGameObject) as GameObject).transform;
                // The loaded prefab asset is no longer needed once instantiated, so unused assets
                // are released right away.
                Resources.UnloadUnusedAssets();
                // After reparenting, scale and position are reset so the child sits at the panel's
                // origin at unit size.
                childPrefab.parent = transform;
                childPrefab.localScale = Vector3.one;
                childPrefab.localPosition = Vector3.zero;
                childPrefab.gameObject.SetActive(true);
            }
        }


        /**
         * 获取物体的父级路径.
         **/
        string getParentsPath(Transform transform, StringBuilder str = null)
        {
            if (str == null)
            {
                str = new StringBuilder();
            }
            str.Insert(0, transform.name + "/");
            if (transform.parent)
            {
                getParentsPath(transform.parent, str);
            }
            return str.ToString();
        }

        void initData()
        {
            // finalArmyModule must exist before loadCompareData copies into it, so loadCompareData
            // depends on initData having run.
            finalArmyModule = new ArmyModule();
            var gridGameObject = childPrefab.Find("Grid").gameObject;

            lifeSprite = gridGameObject.transform.Find("lifeSprite").GetComponent<UISprite>();
            attSprite = gridGameObject.transform.Find("attSprite").GetComponent<UISprite>();
            guaSprite = gridGameObject.transform.Find("guaSprite").GetComponent<UISprite>();
            rangeSprite = gridGameObject.transform.Find("rangeSprite").GetComponent<UISprite>();
            guaSprite2 = gridGameObject.transform.Find("guaSprite2").GetComponent<UISprite>();
            moveSprite = gridGameObject.transform.Find("moveSprite").GetComponent<UISprite>();
            baojiSprite = gridGameObject.transform.Find("baojiSprite").GetComponent<UISprite>();
            fangbaoSprite = gridGameObject.transform.Find("fangbaoSprite").GetComponent<UISprite>();
            shanbiSprite = gridGameObject.transform.Find("shanbiSprite").GetComponent<UISprite>();

            // Each stat sprite under Grid carries a "valueLabel" child for its number and a
            // "stateSprite" child for its up/down arrow.
            liftLabel = lifeSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            attLabel = attSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            guaLabel = guaSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            rangeLabel = rangeSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            guaLabel2 = guaSprite2.transform.Find("valueLabel").GetComponent<UILabel>();
            moveLabel = moveSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            baojiLabel = baojiSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            fangboLabel = fangbaoSprite.transform.Find("valueLabel").GetComponent<UILabel>();
            shanbiLabel = shanbiSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            lifeUpDownSprite = lifeSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            attUpDownSprite = attSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            guaUpDownSprite = guaSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            rangeUpDownSprite = rangeSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            guaUpDownSprite2 = guaSprite2.transform.Find("stateSprite").GetComponent<UISprite>();
            moveUpDownSprite = moveSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            baojiUpDownSprite = baojiSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            fangbaoUpDownSprite = fangbaoSprite.transform.Find("stateSprite").GetComponent<UISprite>();
            shanbiUpDownSprite = shanbiSprite.transform.Find("stateSprite").GetComponent<UISprite>();

            upLeveSpriteBtn = childPrefab.Find("upLeveSpriteBtn").GetComponent<UIButton>();
            levelLabel = upLeveSpriteBtn.transform.Find("levelLabel").GetComponent<UILabel>();
            nextLevelLabel = upLeveSpriteBtn.transform.Find("nextLeveLabel").GetComponent<UILabel>();
            levelMaxLabel = upLeveSpriteBtn.transform.Find("levelMaxLabel").GetComponent<UILabel>();
            upLeveToRightSprite = upLeveSpriteBtn.transform.Find("toRightSprite").GetComponent<UISprite>();

            equSpriteBtn = childPrefab.Find("equSpriteBtn").GetComponent<UIButton>();
            equValueLabel = equSpriteBtn.transform.Find("equValueLabel").GetComponent<UILabel>();
            equNextLevel = equSpriteBtn.transform.Find("equNextValueLabel").GetComponent<UILabel>();
            equMaxLabel = equSpriteBtn.transform.Find("equMaxLabel").GetComponent<UILabel>();
            equToRightSprite = equSpriteBtn.transform.Find("toRightSprite").GetComponent<UISprite>();

            skillBtn = childPrefab.FindChild("skillSprite3").GetComponent<UIButton>();

            print("--------------------" + armyDetailType);
            if (armyDetailType == ArmyDetailType.Type_默认)
            {
                // For the default layout the button transforms are registered in GameData's
                // maskPosDic under fixed keys, so other code can locate these buttons.
                GameData.Instance.maskPosDic[10201] = upLeveSpriteBtn.transform;
                GameData.Instance.maskPosDic[10208] = equSpriteBtn.transform;
                //技能引导
                GameData.Instance.maskPosDic[10401] = skillBtn.transform;
            }
            
            // Upgrade and refine previews turn the two buttons into plain info boxes. Clearing the
            // atlas hides the button art, destroying the colliders stops clicks, and the arrow and
            // next-value widgets are switched on.
            if (armyDetailType == ArmyDetailType.Type_升级 || armyDetailType == ArmyDetailType.Type_改装)
            {
                upLeveSpriteBtn.GetComponent<UISprite>().atlas = null;
                equSpriteBtn.GetComponent<UISprite>().atlas = null;
                // Destroy is deferred to the end of the frame, but the colliders are not looked up
                // again here, so the delay does not matter.
                Destroy(upLeveSpriteBtn.GetComponent<Collider>());
                Destroy(equSpriteBtn.GetComponent<Collider>());
                upLeveToRightSprite.gameObject.SetActive(true);
                nextLevelLabel.gameObject.SetActive(true);

                equToRightSprite.gameObject.SetActive(true);
                equNextLevel.gameObject.SetActive(true);
            }
            initEvent();
        }

        void initUI()
        {
            // loadCompareData already ends in showArmyLevelInfo through updateCompareState; the
            // second call here repeats the same level output.
            loadCompareData(armyModule, armyInfoModule);

            showArmyLevelInfo(armyInfoModule);
            showArmySkillInfo();
            // Hiding comes after showArmyLevelInfo, which may have re-enabled the refine button,
            // so every type other than Type_默认 and Type_选择 ends with both buttons hidden.
            if (armyDetailType == ArmyDetailType.Type_升级)
            {
                hideEquBtn();
                hideUpLevelBtn();
            }
            else if (armyDetailType == ArmyDetailType.Type_改装)
            {
                hideEquBtn();
                hideUpLevelBtn();
            }
            else if (armyDetailType == ArmyDetailType.Type_默认 || armyDetailType == ArmyDetailType.Type_选择)
            {
            }
            else
            {
                hideEquBtn();
                hideUpLevelBtn();
            }
        }
        void initEvent()
        {
            // Bound once from initData; the skill button keeps this handler across later loads.
            UIEventListener.Get(skillBtn.gameObject).onClick = onClick_skillBtn;
        }


        void Destory()
        {
        }

        /// <summary>
        /// Recomputes stats, level widgets and the skill icon from the current fields, so those
        /// fields must already hold the updated modules.
        /// </summary>
        private void onArmyRefineFinishEvent(params object[] senders)
        {
            initUI();
        }

        /// <summary>
        /// 显示技能 
        /// </summary>
        private void showArmySkillInfo()
        {
            // Also returns before touching skillBtn, so it is safe to call before the widgets are
            // bound only when no module is loaded.
            if (armyModule == null)
                return;
            ArmySkillItemData data = null;
            //获得所有士兵技能
            List<ArmySkillModule> ams = GameData.Instance.controller.getArmySkillModuleItems(armyModule.armyId, 1);
            UISprite skillIcon = skillBtn.transform.FindChild("skillIcon").GetComponent<UISprite>();


            UIButton skillBtn_1 = null;
            string skillIconName = string.Empty;
            for (int i = 0; i < ams.Count; i++)
            {
                // Every pass writes to the same ArmySkillItemData on the single skill button, so
                // with several skills the last pass decides what is shown. A button without that
                // component leaves the icon untouched.
                data = skillBtn.GetComponent<ArmySkillItemData>();
                if (data == null)
                    continue;
                data.armyId = armyModule.armyId;   //编号
                data.type = armyDetailType;

                if (armyInfoModule != null && armyInfoModule.skills != null)
                {
                    // The skills entries hold skillId keys and level values, both stored as
                    // objects and parsed through ToString, so a non-numeric entry throws
                    // FormatException.
                    foreach (DictionaryEntry obj in armyInfoModule.skills)
                    {
                        int key = int.Parse(obj.Key.ToString());
                        int value = int.Parse(obj.Value.ToString());

                        // A stored level of 0 means the skill is not learned yet; it is looked up
                        // as level 1 so a skill entry still exists to display.
                        List<ArmySkillModule> ams1 = GameData.Instance.controller.getArmySkillModuleItems(armyModule.armyId, value == 0 ? 1 : value);

                        data.armySkillModule = ams1.Count > 0 ? ams1[0] : null;
                        data.id = key.ToString();
                        if (data.armySkillModule.skillId == key)
                        {
                            data.level = value;    //技能等级
                            // Unlearned skills are drawn at half opacity, and learned ones at full
                            // opacity.
                            if (value == 0)
                                skillIcon.alpha = 0.5f;
                            else
                                skillIcon.alpha = 1f;
                            if (value == 0)
                                value = 1;
                            // The icon name combines the skill id and its level, with 0 raised to
                            // 1. For example, skill 305 at level 2 gives "118_305_2", and at level
                            // 0 gives "118_305_1" drawn at half alpha.
                            skillIconName = "118_" + ams[i].skillId + "_" + value;
                            skillIcon.atlas = AtlasManager.getAtlasById(AtlasType.Skill, ams[i].skillId);

                            skillIcon.spriteName = skillIconName;
                            data.skillIconName = skillIconName;
                            break;
                        }
                    }
                }
                else
                {
                    //士兵表有个默认技能用来显示
                    List<ArmySkillModule> ams2 = GameData.Instance.controller.getArmySkillModuleItems(armyModule.armyId, armyModule.star);
                    data.armySkillModule = ams2[0];
                    int key = ams2[0].skillId;

                    int value = 0;
                    data.id = key.ToString();
                    skillIcon.alpha = 0.5f;
                    data.level = value;
                    if (value == 0)
                        value = 1;
                    skillIconName = "118_" + ams[i].skillId + "_" + value;
                    skillIcon.atlas = AtlasManager.getAtlasById(AtlasType.Skill, ams[i].skillId);
                    skillIcon.spriteName = skillIconName;
                    data.skillIconName = skillIconName;
                }
            }
        }

        void onClick_skillBtn(GameObject go)
        {
            ArmySkillItemData itemdata = skillBtn.GetComponent<ArmySkillItemData>();
            // In the default and selection layouts, a skill below level 4 opens the upgrade view
            // and returns. At level 4 or in any other layout, the skill description appears as a
            // tooltip anchored to the clicked object.
            if (armyDetailType == ArmyDetailType.Type_选择 || armyDetailType == ArmyDetailType.Type_默认)
            {
                if(itemdata.level < 4)
                {
                    // The upgrade view is entered on the map layer and given the current modules
                    // plus the skill module stored on the button by showArmySkillInfo.
                    GameObject armySkillView = Singleton<SceneManger>.Instance.enter("prefabs/army/ArmySkillUpgradeViewPrefab",GameLayer.MAPLAYER.GetHashCode());
                    armySkillView.transform.GetComponent<ArmySkillUpgradeView>().loadData(armyModule, armyInfoModule, itemdata.armySkillModule);
                    MessageManger.sendMessage("guideUpdate");
                    return;
                }
            }
            // The tooltip reuses the icon name and skill id stored by showArmySkillInfo; the id is
            // parsed back to an int to pick the skill atlas.
            GameTools.alertTip(itemdata.skillIconName, itemdata.armySkillModule.remark, go, 3, AtlasManager.getAtlasById(AtlasType.Skill, int.Parse(itemdata.id)));

            MessageManger.sendMessage("guideUpdate");
        }

        /// <summary>
        /// 显示item的基础属性 
        /// </summary>
        /// <param name="module"></param>
        private void showItemInfo(ArmyModule module)
        {
            // Writes bold plain numbers, which replaces the colored text updateCompareState put
            // into these labels; only the arrow icons keep the comparison result.
            liftLabel.text = "[b]" + module.life + "[/b]";
            attLabel.text = "[b]" + module.attValue + "[/b]";
            guaLabel.text = "[b]" + module.guaValue + "[/b]";
            rangeLabel.text = "[b]" + module.range + "[/b]";
            guaLabel2.text = "[b]" + module.mgcGuaValue + "[/b]";
            moveLabel.text = "[b]" + module.move + "[/b]";
            baojiLabel.text = "[b]" + module.boJiValue + "[/b]";
            fangboLabel.text = "[b]" + module.tough + "[/b]";
            shanbiLabel.text = "[b]" + module.dodgeValue + "[/b]";
            currentShowingArmyModule = module;
        }

        /// <summary>
        /// 显示item的强化和升级属性 
        /// </summary>
        private void showArmyLevelInfo(ArmyInfoModule infoModule)
        {
            // Without personal data the panel treats the army as level 1.
            int level = infoModule == null ? 1 : infoModule.level;
            if (armyDetailType == ArmyDetailType.Type_改装 || armyDetailType == ArmyDetailType.Type_升级)
            {
                // In the preview layouts the label reads level over a cap of (refineLevel + 1) *
                // 10. For example, level 25 at refine 2 shows "25/30", and a null info module
                // shows "1/20".
                levelLabel.text = level + "/" + ((infoModule == null ? 1 : infoModule.refineLevel) + 1) * 10;
                nextLevelLabel.text = "Lv." + (level + 1);

                // The next-level arrow appears only in the upgrade layout and only below the level
                // cap of 60.
                if (level < 60 && armyDetailType == ArmyDetailType.Type_升级)
                {
                    nextLevelLabel.gameObject.SetActive(true);
                    upLeveToRightSprite.gameObject.SetActive(true);
                }
                else
                {
                    upLeveToRightSprite.gameObject.SetActive(false);
                    nextLevelLabel.gameObject.SetActive(false);
                }

                // This defaults to 1 when info is missing, while the refine level below defaults
                // to 0. With null info the refine preview widgets can therefore still show in
                // Type_改装.
                int times = infoModule == null ? 1 : infoModule.refineLevel;
                if (times < 5 && armyDetailType == ArmyDetailType.Type_改装)
                {
                    equMaxLabel.gameObject.SetActive(true);
                    equNextLevel.gameObject.SetActive(true);
                    equToRightSprite.gameObject.SetActive(true);
                }
                else
                {
                    equMaxLabel.gameObject.SetActive(false);
                    equNextLevel.gameObject.SetActive(false);
                    equToRightSprite.gameObject.SetActive(false);
                }

                nextLevelLabel.text = "Lv." + (level + 1);
            }
            else
            {
                levelLabel.text = "Lv." + level;
                // Outside the preview layouts, the upgrade button is live below level 60; at 60 it
                // is hidden and the max-level label takes its place.
                if (level < 60)
                {
                    showUpLevelBtn();
                    levelMaxLabel.gameObject.SetActive(false);
                }
                else
                {
                    hideUpLevelBtn();
                    levelMaxLabel.gameObject.SetActive(true);
                }
            }


            // Refine levels run from 0 to 5. Level 0 leaves the value label empty, and for example
            // refine 3 shows "+3" with "Lv.4" as the next step.
            int refineLevel = infoModule == null ? 0 : infoModule.refineLevel;
            equValueLabel.text = refineLevel == 0 ? string.Empty : "+" + refineLevel;
            if (refineLevel < 5)
            {
                equNextLevel.text = "Lv." + (refineLevel + 1);
                equMaxLabel.gameObject.SetActive(false);
            }
            // At refine 5 the refine button is hidden and the max label is shown; below that, the
            // button is shown again, even in preview layouts, which initUI hides afterwards.
            if (refineLevel >= 5)
            {
                hideEquBtn();
                equMaxLabel.gameObject.SetActive(true);
            }
            else
            {
                showEquBtn();
            }
        }
        /// <summary>
        /// 显示升级btn
        /// </summary>
        void showUpLevelBtn()
        {
            upLeveSpriteBtn.normalSprite = "army_info_btn_lvup";
            upLeveSpriteBtn.GetComponent<UISprite>().spriteName = "army_info_btn_lvup";
            // UIEventListener.Get adds a listener component when none exists, so the handler is
            // registered again after hideUpLevelBtn destroyed the old one.
            UIEventListener.Get(upLeveSpriteBtn.gameObject).onClick = onClickUpLevel;
        }
        /// <summary>
        /// 隐藏升级btn
        /// </summary>
        void hideUpLevelBtn()
        {
            upLeveSpriteBtn.normalSprite = string.Empty;
            upLeveSpriteBtn.GetComponent<UISprite>().spriteName = string.Empty;
            // Destroying the listener component drops all of its handlers at once.
            // DestroyImmediate makes sure a Get in the same frame creates a fresh component
            // instead of returning the one about to be removed.
            DestroyImmediate(UIEventListener.Get(upLeveSpriteBtn.gameObject));
        }
        /// <summary>
        /// 显示闪光btn
        /// </summary>
        void showEquBtn()
        {
            equSpriteBtn.normalSprite = "army_info_btn_qianghua";
            equSpriteBtn.GetComponent<UISprite>().spriteName = "army_info_btn_qianghua";
            UIEventListener.Get(equSpriteBtn.gameObject).onClick = onClickEquLevel;
        }
        /// <summary>
        /// 隐藏改装btn
        /// </summary>
        void hideEquBtn()
        {
            equSpriteBtn.normalSprite = string.Empty;
            equSpriteBtn.GetComponent<UISprite>().spriteName = string.Empty;
            // The handler is cleared before the component is destroyed, so no click reaches
            // onClickEquLevel even in the same call.
            UIEventListener.Get(equSpriteBtn.gameObject).onClick = null;
            DestroyImmediate(UIEventListener.Get(equSpriteBtn.gameObject));
        }

        /// <summary>
        /// 求出原始数据
        /// </summary>
        /// <param name="module"></param>
        /// <param name="infoModule"></param>
        /// <returns></returns>
        private ArmyModule getOriginalArmy(ArmyModule module, ArmyInfoModule infoModule)
        {
            ArmyModule armyModule = new ArmyModule();
            ObjectUtil.copyObjectToObject(module, armyModule);
            ArmyUpgradeModule upgradeModule = GameData.Instance.controller.getArmyUpgradeModule(infoModule.level, module.star);
            // When no table entry exists for this level and star, an empty ArmyUpgradeModule is
            // used, so the refine scaling still applies.
            if (upgradeModule == null)
                upgradeModule = new ArmyUpgradeModule();
            changedModuleData(armyModule, upgradeModule, infoModule.refineLevel);
            return armyModule;
        }

        /// <summary>
        /// 求出最终数据
        /// </summary>
        /// <param name="module"></param>
        /// <param name="infoModule"></param>
        /// <returns></returns>
        private ArmyModule getFinalArmy(ArmyModule module, ArmyInfoModule infoModule)
        {
            ArmyModule armyModule = new ArmyModule();
            ObjectUtil.copyObjectToObject(module, armyModule);
            ArmyUpgradeModule upgradeModule = GameData.Instance.controller.getArmyUpgradeModule(infoModule.level, module.star);
            if (upgradeModule == null)
                upgradeModule = new ArmyUpgradeModule();
            changedModuleData(armyModule, upgradeModule, infoModule.refineLevel + 1);
            return armyModule;
        }

        /// <summary>
        /// 计算数据
        /// </summary>
        /// <param name="newArmyModule"></param>
        /// <param name="armyUpgradeModule"></param>
        private void changedModuleData(ArmyModule newArmyModule, ArmyUpgradeModule armyUpgradeModule, int refineLevel = 0)
        {
            // For each scaled stat the formula is value * p + value + sum. For example, life 1000
            // with p 0.1 and sumHp 200 becomes 1000 * 0.1 + 1000 + 200 = 1300.
            float improvePercentage = GameData.Instance.controller.getArmyRefineAttr(refineLevel);
            //改装是 改装表里的数据*浮动比+浮动数据在改装表里 + 升级/改装财富
            newArmyModule.life = getIntValue(newArmyModule.life, improvePercentage, armyUpgradeModule.sumHp);
            // Range and move are assigned to themselves, so upgrades and refines never change
            // them.
            newArmyModule.range = newArmyModule.range;
            newArmyModule.move = newArmyModule.move;
            newArmyModule.boJiValue = getIntValue(newArmyModule.boJiValue, improvePercentage, armyUpgradeModule.sumCrit);
            newArmyModule.dodgeValue = getIntValue(newArmyModule.dodgeValue, improvePercentage, armyUpgradeModule.sumDodge);
            newArmyModule.tough = getIntValue(newArmyModule.tough, improvePercentage, armyUpgradeModule.sumTough);
            // Attack and physical armor are floats and go through getFloatValue, which floors the
            // result; the other stats are ints rounded by NumBerUtil.FloatToInt.
            newArmyModule.attValue = getFloatValue(newArmyModule.attValue, improvePercentage, armyUpgradeModule.sumAttack);
            newArmyModule.guaValue = getFloatValue(newArmyModule.guaValue, improvePercentage, armyUpgradeModule.sumFireDefense);
            newArmyModule.mgcGuaValue = getIntValue(newArmyModule.mgcGuaValue, improvePercentage, armyUpgradeModule.sumMagicDefense);
        }

        /**
        *获取下一等级信息
        */
        ArmyModule getUpgradeArmy(ArmyModule module, ArmyInfoModule infoModule)
        {
            ArmyModule armyModule = new ArmyModule();
            ObjectUtil.copyObjectToObject(module, armyModule);
            // The next level is clamped to 2..60, so at level 60 the preview uses the level-60
            // entry again. Level 0 maps to 2.
            int nextLv = infoModule.level + 1;
            nextLv = Mathf.Clamp(nextLv, 2, 60);
            ArmyUpgradeModule upgradeModule = GameData.Instance.controller.getArmyUpgradeModule(nextLv, module.star);
            // When the table has no entry, the copy is returned without even the refine scaling,
            // unlike getOriginalArmy and getFinalArmy.
            if (upgradeModule != null)
            {
                changedModuleData(armyModule, upgradeModule, infoModule.refineLevel);
            }
            return armyModule;
        }


        float getFloatValue(float v, float p, int q)
        {
            // For example, v 55.5, p 0.2 and q 10 give 11.1 + 55.5 + 10 = 76.6, floored to 76.
            float tempValue = v * p + v + q;
            return Mathf.Floor(tempValue);
        }

        int getIntValue(int v, float p, int q)
        {
            float tempValue = v * p + v + q;
            return NumBerUtil.FloatToInt(tempValue);
        }

        string getStringValue(string v, float p)
        {
            // Takes a value such as "3" or a "low-high" pair such as "3-5" and scales each part by
            // p, adding the rounded increase back to the part. A single value returns one number,
            // and a pair is returned joined with "-".
            char[] chars = { '-' };
            string[] values = v.Split(chars);
            // int.Parse throws on an empty or non-numeric part.
            int tempV1 = int.Parse(values[0]);
            int tempValue1 = NumBerUtil.FloatToInt(tempV1 * p) + tempV1;

            if (values.Length > 1)
            {
                int tempV2 = int.Parse(values[1]);
                int tempValue2 = NumBerUtil.FloatToInt(tempV2 * p) + tempV2;
                return (tempValue1) + "-" + (tempValue2);
            }
            else
            {
                return (tempValue1).ToString();
            }

        }

        /// <summary>
        /// Public with an optional argument, so it can be called without a click. The handlers
        /// listening for the message receive both the base and the personal module.
        /// </summary>
        public void onClickUpLevel(GameObject go = null)
        {
            // The click is ignored without armyInfoModule or at the level cap of 60.
            if (armyInfoModule != null && armyInfoModule.level < 60)
            {
                MessageManger.sendMessage("army_up_grade_click", armyModule, armyInfoModule);
                MessageManger.sendMessage("guideUpdate");
            }
        }

        /// <summary>
        /// The refine request is ignored without personal data or at refine level 5, matching the
        /// refine cap in showArmyLevelInfo.
        /// </summary>
        public void onClickEquLevel(GameObject go = null)
        {
            if (armyInfoModule != null && armyInfoModule.refineLevel < 5)
            {
                MessageManger.sendMessage("army_up_EQU_click", armyModule, armyInfoModule);
                MessageManger.sendMessage("guideUpdate");
            }
        }

        /// <summary>
        /// 载入比较数据
        /// </summary>
        public void loadCompareData(ArmyModule module, ArmyInfoModule infoModule)
        {
            // Needs finalArmyModule from initData. The copy is made before the type branches so
            // the baseline defaults to the raw module.
            if (module == null)
                return;
            ObjectUtil.copyObjectToObject(module, finalArmyModule);
            // The check reads the armyInfoModule field, while the computations use the infoModule
            // parameter; initUI passes the same object for both.
            if (armyInfoModule != null)
            {
                originalArmyModule = getOriginalArmy(armyModule, infoModule);
                if (armyDetailType == ArmyDetailType.Type_升级)
                {
                    compareArmyModule = getUpgradeArmy(armyModule, infoModule);
                }
                else if (armyDetailType == ArmyDetailType.Type_改装)
                {
                    compareArmyModule = getFinalArmy(armyModule, infoModule);
                }
                else if (armyDetailType == ArmyDetailType.Type_选择)
                {
                    // In the selection layout the baseline becomes the main army at
                    // GameData.Instance.selectArmyNum, at its current level and refine, and the
                    // candidate's raw stats are the comparison side.
                    ArmyInfoModule mainArmyInfoModule = GameData.Instance.controller.getMainArmyInfoModule(GameData.Instance.selectArmyNum);
                    ArmyModule mainArmyModule = GameData.Instance.controller.getArmyModuleItem(mainArmyInfoModule.armyId);
                    finalArmyModule = getOriginalArmy(mainArmyModule, mainArmyInfoModule);
                    compareArmyModule = armyModule;
                }
            }

            //老将领比较用本身
            if (armyInfoModule == null || compareArmyModule == null)
            {
                compareArmyModule = armyModule;
            }
            updateCompareState();

            // Preview layouts show the upgraded or refined stats; the others show the computed
            // current stats, falling back to the raw module when no info was given.
            if (armyDetailType == ArmyDetailType.Type_改装 || armyDetailType == ArmyDetailType.Type_升级)
            {
                showItemInfo(compareArmyModule);
            }
            else
            {
                if (originalArmyModule != null)
                {
                    showItemInfo(originalArmyModule);
                }
                else
                {
                    showItemInfo(armyModule);
                }
            }
        }



        /// <summary>
        /// 更新比较后的状态
        /// </summary>
        void updateCompareState()
        {
            if (armyDetailType == ArmyDetailType.Type_升级 || armyDetailType == ArmyDetailType.Type_改装
                || armyDetailType == ArmyDetailType.Type_选择)
            {
                // Range is stored as text, either a single number or "min-max". Only the upper
                // bound is compared: "2-4" gives 4, and "3" gives 3.
                string[] rangeMaxV = finalArmyModule.range.Split('-');
                string[] rangeMinV = compareArmyModule.range.Split('-');

                float rangeMax = rangeMaxV.Length > 1 ? float.Parse(rangeMaxV[1]) : float.Parse(rangeMaxV[0]);
                float rangeMin = rangeMinV.Length > 1 ? float.Parse(rangeMinV[1]) : float.Parse(rangeMinV[0]);

                // Each label shows the baseline value, tagged with a color that depends on how it
                // compares with the preview.
                liftLabel.text = getFontColor(finalArmyModule.life, compareArmyModule.life);
                attLabel.text = getFontColor(finalArmyModule.attValue, compareArmyModule.attValue);
                guaLabel.text = getFontColor(finalArmyModule.guaValue, compareArmyModule.guaValue);
                guaLabel2.text = getFontColor(finalArmyModule.mgcGuaValue, compareArmyModule.mgcGuaValue);
                moveLabel.text = getFontColor(finalArmyModule.move, compareArmyModule.move);
                baojiLabel.text = getFontColor(finalArmyModule.boJiValue, compareArmyModule.boJiValue);
                fangboLabel.text = getFontColor(finalArmyModule.tough, compareArmyModule.tough);
                shanbiLabel.text = getFontColor(finalArmyModule.dodgeValue, compareArmyModule.dodgeValue);
                rangeLabel.text = getFontColor(rangeMax, rangeMin);

                lifeUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.life, compareArmyModule.life);
                attUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.attValue, compareArmyModule.attValue);
                guaUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.guaValue, compareArmyModule.guaValue);
                guaUpDownSprite2.spriteName = getUpDownStateName(finalArmyModule.mgcGuaValue, compareArmyModule.mgcGuaValue);
                moveUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.move, compareArmyModule.move);
                baojiUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.boJiValue, compareArmyModule.boJiValue);
                fangbaoUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.tough, compareArmyModule.tough);
                shanbiUpDownSprite.spriteName = getUpDownStateName(finalArmyModule.dodgeValue, compareArmyModule.dodgeValue);
                rangeUpDownSprite.spriteName = getUpDownStateName(rangeMax, rangeMin);

                // The range arrow is not part of either enable list, so its enabled state stays as
                // the prefab sets it.
                guaUpDownSprite2.enabled = guaUpDownSprite.enabled
                = attUpDownSprite.enabled
                = lifeUpDownSprite.enabled = true;
                shanbiUpDownSprite.enabled = fangbaoUpDownSprite.enabled
                = baojiUpDownSprite.enabled = moveUpDownSprite.enabled = true;


            }
            else
            {
                lifeUpDownSprite.enabled = guaUpDownSprite.enabled = guaUpDownSprite2.enabled = attUpDownSprite.enabled = moveUpDownSprite.enabled
                = shanbiUpDownSprite.enabled = fangbaoUpDownSprite.enabled = baojiUpDownSprite.enabled = false;

            }
            // Ends with showArmyLevelInfo, so level and refine widgets are refreshed whenever the
            // comparison is.
            showArmyLevelInfo(armyInfoModule);
        }

        /// <summary>
        /// Wraps the value in NGUI bold and color tags, with [-] closing the color. One tag is used
        /// when the value is below the comparison value, another when it is above, and a third when
        /// they are equal.
        /// </summary>
        string getFontColor(float value, float compareValue)
        {
            string fontColor = string.Empty;
            if (value < compareValue)
            {
                fontColor = "69E827";
            }
            else if (value > compareValue)
            {
                fontColor = "FF4D50";
            }
            else
            {
                fontColor = "FED045";
            }
            return "[b][" + fontColor + "]" + value + "[-][/b]";
        }

        /// <summary>
        /// The up icon is used when the comparison value is larger, and the down icon when it is
        /// smaller. Equal values get an empty sprite name, which leaves the arrow blank.
        /// </summary>
        string getUpDownStateName(float value, float compareValue)
        {
            string upDownStateName = string.Empty;
            if (value < compareValue)
            {
                upDownStateName = "army_info_tiao_up_icon";
            }
            else if (value > compareValue)
            {
                upDownStateName = "army_info_tiao_down_icon";
            }
            else
            {
                upDownStateName = string.Empty;
            }
            return upDownStateName;
        }

        /// <summary>
        /// 显示强化数据 
        /// </summary>
        /// <param name="armyInfoModule"></param>
        public void showRefineData(ArmyInfoModule armyInfoModule)
        {
        }

        /// <summary>
        /// Refine 0 always returns a tagged "0". Any other value returns "+n", with a different
        /// color tag only for the next level in the refine layout.
        /// </summary>
        string getRefineLevel(int refineTimes, bool isNextLevel = false)
        {
            string level = string.Empty;
            if (refineTimes == 0)
            {
                return "[A8B6B9]" + 0 + "[-]";
            }
            else if (armyDetailType == ArmyDetailType.Type_改装 && isNextLevel)
            {
                level = "[69E827]+" + refineTimes + "[-]";
            }
            else if (armyDetailType == ArmyDetailType.Type_改装 && !isNextLevel)
            {
                level = "[FED045]+" + refineTimes + "[-]";
            }
            else
            {
                level = "[FED045]+" + refineTimes + "[-]";
            }

            return level;
        }

        /// <summary>
        /// 显示技能 
        /// </summary>
        public void showSkills(ArmyInfoModule armyInfoModule)
        {
            // Only fetches the skill list for this army at the base module's star and logs how
            // many were found; armyModule must be loaded as well, since its star is read.
            if (armyInfoModule == null)
                return;
            ArmySkillModule skillModule = null;
            UISprite skillSprite = null;
            UIButton skillButton = null;
            string s = string.Empty;
            ArmySkillItemData data = null;
            //获得所有士兵技能
            List<ArmySkillModule> ams = GameData.Instance.controller.getArmySkillModuleItems(armyInfoModule.armyId, armyModule.star);
            print("----------找到的技能数量" + ams.Count + "-----------");
        }
        /// <summary>
        /// Returns the module whose stats are currently written to the labels, which can differ
        /// from the loaded armyModule in the preview and comparison layouts.
        /// </summary>
        public ArmyModule getCurrentShowingArmyModule()
        {
            return currentShowingArmyModule;
        }
    }
}
