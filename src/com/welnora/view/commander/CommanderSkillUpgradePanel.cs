/*
 * Shows a commander skill's current and next level side by side, and colours the gold cost and
 * level requirement by whether the player meets them. When both are met, it sends the upgrade
 * request. loadData takes the skill row, looks up the next level and the commander's record, then
 * locates the widgets and fills them. The cost checked is the current row's costGold, while the
 * level requirement is the next row's needLevel.
 */
using com.welnora.module.commander;
using UnityEngine;

namespace com.welnora.view.commander
{
    /// <summary>
    /// 指挥官技能升级的面板
    /// </summary>
    public class CommanderSkillUpgradePanel : MonoBehaviour
    {
        /****************************变量********************************/

        //当前描述
        private UILabel currentLevelDescLabel;
        //当前等级
        private UILabel currentLevelLabel;
        //下一等级
        private UILabel nextLevelLabel;
        //下一等级描述
        private UILabel nextLevelDescLabel;
        //说明
        private UILabel detailLabel;
        //说明背景图
        private UISprite detailBgSprite;

        //升级按钮上的金币显示
        private UILabel moneyLabel;
        //升级按钮
        private UISprite upgradeBtnSprite;
        //指挥官技能模型
        private CommanderSkillModule commanderSkillModule;
        //下一等级指挥官技能模型
        private CommanderSkillModule nextSkillModule;
        //指挥官信息模型
        private CommanderInfoModule commanderInfoModule;


        /****************************变量********************************/
        public CommanderSkillUpgradePanel()
        {
        }

        void Start ()
        {
        }

        public void loadData(CommanderSkillModule module)
        {
            commanderSkillModule = module;
            // A null result means there is no higher level; initUI then fills only the
            // current-level labels, and the upgrade click sends nothing.
            nextSkillModule = GameData.Instance.controller.getCommanderSkillModule(commanderSkillModule.commanderId,commanderSkillModule.level+1);
            // The record is read for its level in initUI and onUpgradeBtnClick; CommanderItem
            // opens this panel only for an unlocked commander.
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderSkillModule.commanderId);
            initData();
            initUI();
        }

        private void initData()
        {
            //获取变量
            UISprite bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
            currentLevelDescLabel = bgSprite.transform.Find("currentLevelDescLabel").GetComponent<UILabel>();
            currentLevelLabel = bgSprite.transform.Find("currentLevelLabel").GetComponent<UILabel>();
            nextLevelLabel = bgSprite.transform.Find("nextLevelLabel").GetComponent<UILabel>();
            nextLevelDescLabel = bgSprite.transform.Find("nextLevelDescLabel").GetComponent<UILabel>();
            detailLabel = bgSprite.transform.Find("detailLabel").GetComponent<UILabel>();
            detailBgSprite = bgSprite.transform.Find("detailBgSprite").GetComponent<UISprite>();
            
            upgradeBtnSprite = bgSprite.transform.Find("upgradeBtnSprite").GetComponent<UISprite>();
            moneyLabel = upgradeBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
            //滤镜
            GameObject particleObj0 = upgradeBtnSprite.transform.Find("zhujiemian06_shengji01").gameObject;
            particleObj0.AddComponent<UIParticleAllChildren>();
            //滤镜
            GameObject particleObj1 = upgradeBtnSprite.transform.Find("zhujiemian06_shengji02").gameObject;
            particleObj1.AddComponent<UIParticleAllChildren>();
            // Registers the upgrade button under key 10303 in the shared mask position table each
            // time the panel is loaded.
            GameData.Instance.maskPosDic[10303] = upgradeBtnSprite.transform;
        }

        private void initUI()
        {
            currentLevelDescLabel.text = commanderSkillModule.result;
            currentLevelLabel.text = "Lv."+commanderSkillModule.level;
            if (nextSkillModule != null)
            {
                nextLevelDescLabel.text = nextSkillModule.result;
                nextLevelLabel.text = "Lv."+nextSkillModule.level;
                // The cost is drawn red when gold falls short and yellow otherwise; for example,
                // 200 gold against a cost of 300 shows red.
                if (GameData.Instance.playerInfo.gold < commanderSkillModule.costGold)
                {
                    moneyLabel.text = "[ff0000]"+commanderSkillModule.costGold+"[-]";
                }
                else
                {
                    moneyLabel.text = "[FFF04D]" + commanderSkillModule.costGold + "[-]";
                }
                // The requirement text and background switch on whether the commander level
                // reaches the next row's needLevel; for example, level 8 against 10 shows the
                // shortfall version.
                if (commanderInfoModule.level >= nextSkillModule.needLevel)
                {
                    detailLabel.text = "[ffffff]需要指挥官等级达到" + nextSkillModule.needLevel + "级（等级条件达成）[-]";
                    detailBgSprite.spriteName = "co_co_bg_skill_shuoming_a";
                }
                else
                {
                    detailLabel.text = "[FF3C00]需要指挥官等级达到" + nextSkillModule.needLevel + "级（等级不足）[-]";
                    detailBgSprite.spriteName = "co_co_bg_skill_shuoming_b";
                }
            }
        }

        /// <summary>
        /// 升级按钮被点击
        /// </summary>
        public void onUpgradeBtnClick()
        {
            // With no next level, the click only sends guideUpdate; the two failed checks return
            // before reaching it.
            if (nextSkillModule != null)
            {
                // The same two checks the labels show, gold first and then level, each stopping
                // with an alert before any request is sent.
                if (GameData.Instance.playerInfo.gold < commanderSkillModule.costGold)
                {
                    GameTools.alert("金币不足！");
                    return;
                }
                if (commanderInfoModule.level < nextSkillModule.needLevel)
                {
                    GameTools.alert("指挥官等级不足，请尽快升级指挥官！");
                    return;
                }

                // The request names the commander and skill ids, and the panel hides at once; the
                // new level appears when CommanderItem handles the upgrade response.
                ServiceManager.Instance().commanderService.commanderUpgradeSkillRequest(commanderSkillModule.commanderId, commanderSkillModule.skillId);
                onReturnBtnClick();
            }
            //检查UI点击的引导
            MessageManger.sendMessage("guideUpdate");
        }

        public void onReturnBtnClick()
        {
            this.gameObject.SetActive(false);
        }
    }
}
