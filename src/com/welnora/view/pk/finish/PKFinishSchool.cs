/*
 * Fills one panel of the PK result screen for a school battle. loadData stores the result,
 * initData resolves the commander records from GameData and the child widgets, initCommonUI draws
 * the portrait, level and experience, and initWinUI lays out stars, gold and reward items. The
 * experience bar is animated by a repeating Invoke that raises oldFillAmount toward fillAmount. A
 * full bar runs showExpBarFlash, which writes the new level to gameState.pkCommanderLevel, swaps
 * the level labels and restarts the bar for that level. gameState.pkCommanderLevel and
 * pkCommanderExp are read as the starting level and exp, and the commander's record is compared
 * against them to detect a level-up.
 */
using com.welnora.module.battle;
using com.welnora.module.activity;
using com.welnora.module.item;
using com.welnora.module.pk.finish;
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.view.pk.finish
{
    /// <summary>
    /// One instance per result sprite. loadData is the only entry point and all widgets are looked
    /// up inside it, so the fields stay null until it runs.
    /// </summary>
    public class PKFinishSchool:MonoBehaviour
    {
		UISprite commanderSprite;

		UISprite detailSprite;

		UILabel cmdLevelLabel;

		UILabel cmdExpLabel;

		UISprite cmdExpBarSprite;

		/// <summary>
		/// Overlay on the experience bar, kept hidden except during the 1.5 second flash after a
		/// full bar.
		/// </summary>
		UIPanel cmdExpBarMaskPanel;

		/// <summary>
		/// Shows the new level after a level-up. It stays hidden until showExpBarFlash, which then
		/// hides cmdLevelLabel.
		/// </summary>
		UILabel upgradeCmdLevelLabel;

		UISprite starSprite;

		/// <summary>
		/// Gold overlays for star1 to star3; initWinUI hides those above the earned star count.
		/// </summary>
		UISprite goldStar1;

		UISprite goldStar2;

		UISprite goldStar3;

		UILabel goldLabel;

		UISprite awardSprite;

		UIGrid awardGrid;

		/// <summary>
		/// Template for one reward cell, kept inactive and cloned into awardGrid once per reward
		/// item.
		/// </summary>
		UISprite itemSprite;

		UISprite shareBtn;


		PKSchoolFinishInfoModule schoolFinishInfoModule;

        com.welnora.module.commander.CommanderModule commanderModule;

        com.welnora.module.commander.CommanderInfoModule commanderInfoModule;

        /// <summary>
        /// Level record for the commander's current level. Its exp is the requirement shown as the
        /// denominator, and a value of 0 makes the label show MAX.
        /// </summary>
        com.welnora.module.commander.CommanderLvExpModule currentCommanderLvExpModule;

        /// <summary>
        /// Record for level - 1, whose exp is the denominator used when the level went up.
        /// </summary>
        com.welnora.module.commander.CommanderLvExpModule upCommanderLvExpModule;

        //进度条的百分比
        private float fillAmount;

        //当前的值
        private float oldFillAmount;

        void Start()
        {

        }

        /// <summary>
        /// Order matters: initData must run first because initCommonUI and initWinUI write to the
        /// widgets it finds. Only the win branch does further layout, since initLoseUI is empty.
        /// </summary>
        public void loadData(PKSchoolFinishInfoModule schoolFinishInfoModule)
        {
            this.schoolFinishInfoModule = schoolFinishInfoModule;
            
            this.initData();

            this.initCommonUI();

			if (schoolFinishInfoModule.isWin == true)
            {
                this.initWinUI();
            }
            else
            {
                this.initLoseUI();
            }
        }

        private void initData()
        {
            // Commander record for the player's current officer id; its level and exp drive every
            // later comparison.
            this.commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(GameData.Instance.playerInfo.currentOfficerId);

            this.commanderModule = GameData.Instance.controller.getCommanderModule(commanderInfoModule.id);

            if (commanderInfoModule == null)
            {
                // Without a commander record, both level records fall back to level 1.
                this.currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);

                this.upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);
            }
            else
            {
                this.currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level);

                //因为指挥官的等级最低为1级 所以得-1 判定得大于1
                this.upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level - 1);

            }

            // Children are found by fixed names; if a name is missing, Find returns null and
            // GetComponent throws here.
            this.commanderSprite = this.transform.Find("commanderSprite").GetComponent<UISprite>();

            this.detailSprite = this.transform.Find("detailSprite").GetComponent<UISprite>();

            this.cmdExpLabel = this.detailSprite.transform.Find("expLabel").GetComponent<UILabel>();

            this.cmdLevelLabel = this.detailSprite.transform.Find("levelLabel").GetComponent<UILabel>();

            this.cmdExpBarSprite = this.detailSprite.transform.Find("expBarSprite").Find("forgroundSprite").GetComponent<UISprite>();

            this.cmdExpBarMaskPanel = this.detailSprite.transform.Find("expBarSprite").Find("maskPanel").GetComponent<UIPanel>();

            // The flash overlay starts hidden; showExpBarFlash shows it only after the bar has
            // filled to 1.
            this.cmdExpBarMaskPanel.gameObject.SetActive(false);

            // Win and lose panels share the level label and bar, but only the win panel has stars,
            // gold, awards and a share button.
            if (schoolFinishInfoModule.isWin == true)
            {
                this.initWinData();
            }
            else
            {
                this.initLoseData();
            }
        }

        private void initWinData()
        {
            this.upgradeCmdLevelLabel = this.detailSprite.transform.Find("upgradeLevelLabel").GetComponent<UILabel>();

            this.upgradeCmdLevelLabel.gameObject.SetActive(false);

            this.starSprite = this.transform.Find("starSprite").GetComponent<UISprite>();

            UIGrid starGrid = this.starSprite.transform.Find("Grid").GetComponent<UIGrid>();

            this.goldStar1 = starGrid.transform.Find("star1").Find("goldStar").GetComponent<UISprite>();

            this.goldStar2 = starGrid.transform.Find("star2").Find("goldStar").GetComponent<UISprite>();

            this.goldStar3 = starGrid.transform.Find("star3").Find("goldStar").GetComponent<UISprite>();

            this.goldLabel = this.detailSprite.transform.Find("goldLabel").GetComponent<UILabel>();

            this.awardSprite = this.transform.Find("awardSprite").GetComponent<UISprite>();

            this.awardGrid = this.awardSprite.transform.Find("Grid").GetComponent<UIGrid>();

            // The template must stay inactive itself; each clone is switched on separately in
            // initWinUI.
            this.itemSprite = awardSprite.transform.Find("itemSprite").GetComponent<UISprite>();

            this.itemSprite.gameObject.SetActive(false);

            this.shareBtn = this.transform.Find("shareBtn").GetComponent<UISprite>();

			if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD)   //uc和百度渠道屏蔽
			{
				this.shareBtn.gameObject.SetActive(false);
			}
			else 
			{
				// On every platform not excluded above, a click shares a screenshot through
				// onShareBtnClick.
				UIEventListener.Get(this.shareBtn.gameObject).onClick = onShareBtnClick;
			}
            
        }

        private void initLoseData()
        {
            this.upgradeCmdLevelLabel = this.detailSprite.transform.Find("upgradeLevelLabel").GetComponent<UILabel>();

            this.upgradeCmdLevelLabel.gameObject.SetActive(false);
        }

        private void initCommonUI()
        {
            // Atlas and sprite name are both looked up by commander id with the same "a" argument,
            // so the sprite name matches its atlas.
            this.commanderSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, this.commanderModule.id, "a");

            this.commanderSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", this.commanderModule.id);

            // Shows the starting level from game state, not the commander's current level; after a
            // level-up showExpBarFlash switches to upgradeCmdLevelLabel.
            this.cmdLevelLabel.text = "Lv." + GameData.Instance.gameState.pkCommanderLevel;

            this.showExpLabel();

            if (commanderInfoModule == null)
            {
                this.fillAmount = 0;
            }
            else
            {
                // Target fill is current exp over the current level's requirement, e.g. 50 of 200
                // gives 0.25; showExpBarEffect raises it to 1 when the level went up.
                this.fillAmount = getCommanderExp(commanderInfoModule.exp, currentCommanderLvExpModule.exp);
            }
        
            // The bar always animates from empty; on this first run oldFillAmount is still at its
            // default of 0.
            this.cmdExpBarSprite.fillAmount = 0;

            this.showExpBarEffect();


        }

        /// <summary>
        /// Builds NGUI-markup text "old +gained/required", where [b] is bold, [rrggbb] sets a
        /// colour and [-] closes it. With isUpgade it shows 0 as the old exp and the whole current
        /// exp as the gain, against the new level's requirement. If the level rose, it shows the
        /// gain up to the previous level's requirement; otherwise it shows the gain within the same
        /// level. For example, starting exp 30, current exp 50 and requirement 100 give "30
        /// +20/100".
        /// </summary>
        private void showExpLabel(bool isUpgade = false)
        {
            if (isUpgade == true)
            {
                int expValue = commanderInfoModule.exp;

                cmdExpLabel.text = "[b][c3ff4a]0[-] +" + expValue + "/[ab9a9a]" + this.currentCommanderLvExpModule.exp + "[-][/b]";
                
            }
            else if (commanderInfoModule.level > GameData.Instance.gameState.pkCommanderLevel)
            {
                // Gain up to the end of the previous level: that level's requirement minus the
                // starting exp.
                int expValue = upCommanderLvExpModule.exp - GameData.Instance.gameState.pkCommanderExp;

                cmdExpLabel.text = "[b][c3ff4a]" + GameData.Instance.gameState.pkCommanderExp + "[-] +" + expValue + "/[ab9a9a]" + upCommanderLvExpModule.exp + "[-][/b]";
            }
            else
            {
                int expValue = commanderInfoModule.exp - GameData.Instance.gameState.pkCommanderExp;

                cmdExpLabel.text = "[b][c3ff4a]" + GameData.Instance.gameState.pkCommanderExp + "[-] +" + expValue + "/[ab9a9a]" + currentCommanderLvExpModule.exp + "[-][/b]";
            }

            // A zero requirement replaces any text set above with a red MAX.
            if (currentCommanderLvExpModule.exp == 0)
            {
                cmdExpLabel.text = "[b][ff0000]MAX[-][/b]";
            }
        }

        /// <summary>
        /// A level-up forces the target to a full bar so that the flash follows. Ticks start after
        /// 0.5 s and repeat every 0.01 s, each adding 0.008, so a full bar takes 125 ticks.
        /// </summary>
        private void showExpBarEffect()
        {
            
            if (commanderInfoModule.level > GameData.Instance.gameState.pkCommanderLevel)
            {
                fillAmount = 1;
            }

            this.InvokeRepeating("expBarFillAmountEffect", 0.5f, 0.01f);
        }

        /// <summary>
        /// The bar can overshoot the target by up to one step. For example, a target of 0.25 stops
        /// at 0.256 after 32 ticks, and a target of 0 still runs one tick and ends at 0.008.
        /// </summary>
        private void expBarFillAmountEffect()
        {
            oldFillAmount += 0.008f;
            this.cmdExpBarSprite.fillAmount = this.oldFillAmount;//图片显示进度增加  
            if (oldFillAmount >= fillAmount)//检测是否达到总进度  
            {
                CancelInvoke("expBarFillAmountEffect");

                // Any target of exactly 1 starts the flash, whether it comes from a level-up or
                // from getCommanderExp returning 1.
                if (fillAmount == 1)
                {
                    this.StartCoroutine(showExpBarFlash());
                }
            }
        }

        /// <summary>
        /// Shows the overlay for 1.5 seconds, then commits the new level and redraws the label and
        /// bar for it.
        /// </summary>
        private System.Collections.IEnumerator showExpBarFlash()
        {
            this.cmdExpBarMaskPanel.gameObject.SetActive(true);

            yield return new WaitForSeconds(1.5f);

            this.cmdExpBarMaskPanel.gameObject.SetActive(false);

            //重新赋值指挥官等级
            GameData.Instance.gameState.pkCommanderLevel = commanderInfoModule.level;

            // From here on, upgradeCmdLevelLabel shows the level in place of cmdLevelLabel.
            this.upgradeCmdLevelLabel.text = "Lv." + commanderInfoModule.level;

            this.upgradeCmdLevelLabel.gameObject.SetActive(true);

            this.cmdLevelLabel.gameObject.SetActive(false);

            this.showExpLabel(true);


            // At a level whose requirement is 0, the label already reads MAX and the bar stays
            // full. Otherwise the bar restarts from 0, and oldFillAmount must be reset as well, or
            // the first tick would already pass the new target.
            if (this.currentCommanderLvExpModule.exp != 0)
            {
                this.cmdExpBarSprite.fillAmount = 0;

                this.oldFillAmount = 0;

                this.fillAmount = getCommanderExp(commanderInfoModule.exp, currentCommanderLvExpModule.exp);

                showExpBarEffect();

            }


        }

        /// <summary>
        /// Ratio of exp to the level's requirement, e.g. 150 of 300 gives 0.5; a zero requirement
        /// gives 1, a full bar. The result is not clamped, so exp above the requirement yields more
        /// than 1.
        /// </summary>
        private float getCommanderExp(int currentExp, int maxExp)
        {
            float value = 0;
            if (maxExp == 0)
            {
                value = 1;
            }
            else
            {
                value = (float)currentExp / (float)maxExp;
            }

            return value;
        }

        private void initWinUI()
        {
            this.goldLabel.text = schoolFinishInfoModule.gold.ToString();

            // Stars are hidden from the top down: star 2 hides only goldStar3, star 0 hides all
            // three, and 3 or more keeps all three.
            if (schoolFinishInfoModule.star < 3)
            {
                this.goldStar3.gameObject.SetActive(false);
            }

            if (schoolFinishInfoModule.star < 2)
            {
                this.goldStar2.gameObject.SetActive(false);
            }

            if (schoolFinishInfoModule.star < 1)
            {
                this.goldStar1.gameObject.SetActive(false);
            }

            // A null list leaves the award section untouched.
            List<ItemInfoModule> itemList = schoolFinishInfoModule.items;

            if (itemList != null)
            {
                //生成子物品
                for (int i = 0; i < itemList.Count; i++)
                {
                    ItemInfoModule itemInfoModule = itemList[i];

                    // Each reward is a clone of the hidden template under awardGrid, and dataType
                    // picks which child of the clone is switched on and filled. A dataType that
                    // matches no branch leaves the clone active with none of these children
                    // switched on.
                    GameObject itemChildSprite = NGUITools.AddChild(this.awardGrid.gameObject, this.itemSprite.gameObject);

                    itemChildSprite.gameObject.SetActive(true);

                    if (itemInfoModule.dataType == 107)
                    {
                        UISprite elementSprite = itemChildSprite.transform.Find("elementSprite").GetComponent<UISprite>();

                        elementSprite.gameObject.SetActive(true);

                        com.welnora.module.army.ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule(itemInfoModule.itemId);

                        this.showElementData(elementSprite, armyElementModule, itemInfoModule.count);
                    }
                    else if (itemInfoModule.dataType == 118)
                    {
                        UISprite propSprite = itemChildSprite.transform.Find("propSprite").GetComponent<UISprite>();

                        propSprite.gameObject.SetActive(true);

                        com.welnora.module.prop.PropModule propModule = GameData.Instance.controller.getPropModule(itemInfoModule.itemId);

                        // Prop rewards choose a filler by subType; 100 and 110 share showPropData,
                        // and any other subType leaves propSprite shown but unfilled.
                        if (propModule.subType == 100)
                        {
                            showPropData(propSprite, propModule, itemInfoModule.count);
                        }
                        else if (propModule.subType == 101)
                        {
                            showSkillPropData(propSprite, propModule, itemInfoModule.count);
                        }
						else if (propModule.subType == 110)
						{
							showPropData(propSprite, propModule, itemInfoModule.count);
						}
                    }
                    else if (itemInfoModule.dataType == 114)
                    {
                        UISprite diamondSprite = itemChildSprite.transform.Find("diamondSprite").GetComponent<UISprite>();

                        diamondSprite.gameObject.SetActive(true);

                        this.showGoldData(diamondSprite, itemInfoModule.count);
                    }
                    else if (itemInfoModule.dataType == 115)
                    {
                        UISprite goldSprite = itemChildSprite.transform.Find("goldSprite").GetComponent<UISprite>();

                        goldSprite.gameObject.SetActive(true);

                        this.showDiamondData(goldSprite, itemInfoModule.count);
                    }

                }
                
                // Reposition runs once, after all clones are added, to lay them out. The award
                // section is only ever activated here, and only when at least one clone exists.
                this.awardGrid.Reposition();

                if (this.awardGrid.GetChildList().Count > 0)
                {
                    this.awardSprite.gameObject.SetActive(true);
                }
                
            }


		}

        private void initLoseUI()
        {

        }

        /// <summary>
        /// Sets the icon "icon_" + prop id from the prop atlas. The count label stays empty for a
        /// single item and reads "x3" for 3.
        /// </summary>
        private void showPropData(UISprite propSprite, com.welnora.module.prop.PropModule propModule, int count)
        {
            UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();

            UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();

            UILabel valueLabel = propSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            UIAtlas atlas = AtlasManager.getPropAtlas();

            logoSprite.atlas = atlas;

            logoSprite.spriteName = "icon_" + propModule.id;

            valueLabel.text = count == 1 ? string.Empty : "x" + count;
        }

        /// <summary>
        /// Same layout as showPropData, but the icon comes from the skill prop atlas for this id
        /// and the sprite is named by the bare id.
        /// </summary>
        private void showSkillPropData(UISprite propSprite, com.welnora.module.prop.PropModule propModule, int count)
        {
            UISprite logoSprite = propSprite.transform.Find("logoSprite").GetComponent<UISprite>();

            UILabel nameLabel = propSprite.transform.Find("nameLabel").GetComponent<UILabel>();

            UILabel valueLabel = propSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            UIAtlas atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.skillProp, propModule.id);

            logoSprite.atlas = atlas;

            logoSprite.spriteName = propModule.id.ToString();

            valueLabel.text = count == 1 ? string.Empty : "x" + count;
        }


        /// <summary>
        /// Besides the icon and count, this also sets elementSprite's own background by the
        /// element's quality.
        /// </summary>
        private void showElementData(UISprite elementSprite,com.welnora.module.army.ArmyElementModule armyElementModule,int count)
        {
            UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();

            UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();

            UILabel valueLabel = elementSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            UIAtlas atlas = AtlasManager.getElementAtlas(armyElementModule.id);

            logoSprite.atlas = atlas;

            elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;

            logoSprite.spriteName = "icon_" + armyElementModule.id;

            valueLabel.text = count == 1 ? string.Empty : "x" + count;
        }

        /// <summary>
        /// Writes the raw count with no "x" prefix, unlike the item fillers.
        /// </summary>
        private void showGoldData(UISprite goldSprite,int count)
        {
            UILabel valueLabel = goldSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            valueLabel.text = count.ToString();
        }

        private void showDiamondData(UISprite diamondSprite,int count)
        {
            UILabel valueLabel = diamondSprite.transform.Find("valueLabel").GetComponent<UILabel>();

            valueLabel.text = count.ToString();
        }
			
		/// <summary>
		/// Shares a screenshot with fixed title and message text and GameData.shareUrl; the clicked
		/// object is not read.
		/// </summary>
		private void onShareBtnClick(GameObject obj)                    
		{
			Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！",GameData.shareUrl);
		}
    }
}
