/*
 * Drives the match-result panel for a ranked PK battle, as a component placed under a parent
 * finish view. loadData must supply the result before Unity calls Start, because init and
 * everything it calls read that result. initData finds the child widgets and looks up rank and
 * commander data. initCommonUI animates the commander experience bar through timed callbacks and a
 * coroutine. A second coroutine plays the old-to-new rank change and its stars. Two values are
 * written back into the shared game state: the stored commander level once the level-up flash
 * ends, and the stored rank on an ordinary promotion.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.pk.finish;
using com.welnora.module.commander;
using com.welnora.module.battle;
using com.welnora.module.atlas;
using com.welnora.module.activity;
using System.Collections.Generic;

namespace com.welnora.view.pk.finish
{
    /// <summary>
    /// PK监视视图
    /// </summary>
    public class PKFinishMilitary : MonoBehaviour
    {
        //面板对象
        private UISprite thisSprite;
        private UISprite commanderSprite;
        private UISprite detailSprite;
        private UILabel cmdLevelLabel;
        private UILabel cmdExpLabel;
        private UISprite cmdExpBarSprite;
        private UIPanel cmdExpBarMaskPanel;
        private UILabel upgradeCmdLevelLabel;
        private UISprite rankSprite;
        private UISprite iconRankSprite;
        private UISprite backIconRankSprite;
        private UILabel rankNameLabel;
        private UISprite star1;
        private UISprite star2;
        private UISprite star3;
        private UISprite star4;
        private UISprite star5;
        private UISprite awardSprite;
        private UIGrid awardGrid;
        private UISprite goldV1;
        private UISprite goldV2;
        private UISprite goldV3;
        private UILabel winCountLabel;
        private UILabel goldLabel;
        private UILabel winLabel;
        private UILabel loseLabel;
        private UISprite yuanLogoSprite;
        private UISprite yuanRankSprite;
        private UISprite yuanIconRankSprite;
        private UILabel yuanRankNameLabel;
        private UILabel yuanRankLabel;
        private UISprite upDownSprite;
        private UISprite shareBtn;

        //数据模型
        private PKMilitaryFinishInfoModule militaryFinishInfoModule;
        private CommanderModule commanderModule;
        private CommanderInfoModule commanderInfoModule;
        /// <summary>
        /// Experience table entry for the commander's current level. It is the denominator for the
        /// bar ratio and the label. An exp of 0 marks the top level and shows MAX.
        /// </summary>
        private CommanderLvExpModule currentCommanderLvExpModule;
        /// <summary>
        /// Experience table entry for the level below the current one. Used only when the commander
        /// levelled up during this match, to show the old level being filled to its cap.
        /// </summary>
        private CommanderLvExpModule upCommanderLvExpModule;
        private BattleMilitaryRankModule militaryRankModule;
        private BattleMilitaryRankModule oldMilitaryRankModule;

        /// <summary>
        /// Receives the gift module built in initCommonUI after three or more wins today.
        /// </summary>
        private PKFinishView parentFinishView;//父视图componment

        /// <summary>
        /// True when the result rank's id reaches the number of entries in the rank list. This
        /// selects the alternate background and the yuan rank panel.
        /// </summary>
        private bool isYuanShai;
        /// <summary>
        /// Target bar fill for the current animation pass, from 0 to 1. It is forced to 1 when a
        /// level-up must first fill the old level's bar.
        /// </summary>
        private float fillAmount;
        /// <summary>
        /// Animated fill value that climbs toward fillAmount. It starts at 0 and is reset to 0
        /// before the post-level-up pass.
        /// </summary>
        private float oldFillAmount;

        /// <summary>
        /// Unity巨套函数
        /// </summary>
        void Start()
        {
            init();
        }

        /// <summary>
        /// Must be called before Start runs. init dereferences this module without a null check.
        /// </summary>
        public void loadData(PKMilitaryFinishInfoModule militaryFinishInfoModule)
        {
            this.militaryFinishInfoModule = militaryFinishInfoModule;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            // Activates the object before the widgets are configured and the coroutines are
            // started. StartCoroutine needs an active GameObject.
            this.gameObject.SetActive(true);
            initData();
            initCommonUI();
            if (militaryFinishInfoModule.isWin)
            {
                initWinUI();
            }
            else
            {
                initLoseUI();
            }
            //是否渊搥
            if (isYuanShai && GameData.Instance.gameState.pkMilitaryRank == militaryFinishInfoModule.militaryRank)
            {
                initYuanShaiData();
                initYuanShuaiUI();
                rankSprite.gameObject.SetActive(false);
                yuanRankSprite.gameObject.SetActive(true);
                // Shows the yuan panel at full size right away, without the scale tween that
                // showYuanShuaiEffect plays after a promotion.
                yuanRankSprite.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            parentFinishView = GetComponentInParent<PKFinishView>();

            // The info module carries the commander's post-match level and exp. The game state
            // still holds the pre-match level and exp, and the label and bar compare the two.
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(GameData.Instance.playerInfo.currentOfficerId);
            commanderModule = GameData.Instance.controller.getCommanderModule(commanderInfoModule.id);
            militaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(militaryFinishInfoModule.militaryRank);
            // The rank stored in the game state is the one held before this match. It becomes the
            // "old" rank shown first.
            oldMilitaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(GameData.Instance.gameState.pkMilitaryRank);
            if (commanderInfoModule == null)
            {//对方无将领模式
                currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);
                upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(1);
            }
            else
            {//对方有将领模式
                currentCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level);
                // For example, at level 5 this loads the table entry for level 4. That entry caps
                // the bar segment that was completed during the match.
                upCommanderLvExpModule = GameData.Instance.controller.getCommanderLvExpModule(commanderInfoModule.level - 1);
            }
            //找到游戏对象
            thisSprite = transform.GetComponent<UISprite>();
            commanderSprite = transform.Find("commanderSprite").GetComponent<UISprite>();
            detailSprite = transform.Find("detailSprite").GetComponent<UISprite>();
            cmdExpLabel = detailSprite.transform.Find("expLabel").GetComponent<UILabel>();
            cmdLevelLabel = detailSprite.transform.Find("levelLabel").GetComponent<UILabel>();
            cmdExpBarSprite = detailSprite.transform.Find("expBarSprite").Find("forgroundSprite").GetComponent<UISprite>();
            cmdExpBarMaskPanel = detailSprite.transform.Find("expBarSprite").Find("maskPanel").GetComponent<UIPanel>();
            cmdExpBarMaskPanel.gameObject.SetActive(false);
            rankSprite = transform.Find("rankSprite").GetComponent<UISprite>();
            iconRankSprite = rankSprite.transform.Find("iconRankSprite").GetComponent<UISprite>();
            backIconRankSprite = rankSprite.transform.Find("backIconRankSprite").GetComponent<UISprite>();
            rankNameLabel = rankSprite.transform.Find("rankNameLabel").GetComponent<UILabel>();
            UIGrid grid = rankSprite.transform.Find("Grid").GetComponent<UIGrid>();
            star1 = grid.transform.Find("star1").GetComponent<UISprite>();
            star2 = grid.transform.Find("star2").GetComponent<UISprite>();
            star3 = grid.transform.Find("star3").GetComponent<UISprite>();
            star4 = grid.transform.Find("star4").GetComponent<UISprite>();
            star5 = grid.transform.Find("star5").GetComponent<UISprite>();
            awardSprite = transform.Find("awardSprite").GetComponent<UISprite>();
            awardGrid = awardSprite.transform.Find("Grid").GetComponent<UIGrid>();
            goldV1 = awardGrid.transform.Find("v1").Find("goldV").GetComponent<UISprite>();
            goldV2 = awardGrid.transform.Find("v2").Find("goldV").GetComponent<UISprite>();
            goldV3 = awardGrid.transform.Find("v3").Find("goldV").GetComponent<UISprite>();
            winCountLabel = awardSprite.transform.Find("winCountLabel").GetComponent<UILabel>();
            goldLabel = awardSprite.transform.Find("goldLabel").GetComponent<UILabel>();
            loseLabel = transform.Find("loseLabel").GetComponent<UILabel>();
            winLabel = transform.Find("winLabel").GetComponent<UILabel>();
            upgradeCmdLevelLabel = detailSprite.transform.Find("upgradeLevelLabel").GetComponent<UILabel>();
            upgradeCmdLevelLabel.gameObject.SetActive(false);

            shareBtn = transform.Find("shareBtn").GetComponent<UISprite>();
            //UC和BD平台无分享
            if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_UC || GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_BD)
            {
                shareBtn.gameObject.SetActive(false);
            }
            else
            {
                UIEventListener.Get(shareBtn.gameObject).onClick = onShareBtnClick;
            }

            // Example: with 10 rank entries, a result rank id of 10 or above sets isYuanShai.
            int lastRank = GameData.Instance.battleMilitaryRankModuleList.Count;

            if (militaryRankModule.id >= lastRank)
            {
                isYuanShai = true;
            }

            // Runs after isYuanShai is known, because initWinData picks its background from that
            // flag.
            if (militaryFinishInfoModule.isWin)
            {
                initWinData();
            }
            else
            {
                initLoseData();
            }
        }

        private void initWinData()
        {
            // A win turns the share button on and a loss turns it off. Either call comes after the
            // platform check above.
            shareBtn.gameObject.SetActive(true);
            if (isYuanShai)
            {
                thisSprite.spriteName = "core_over_bg_win_pvp2";
            }
            else
            {
                thisSprite.spriteName = "core_over_bg_win_pvp1";
            }
        }

        private void initLoseData()
        {
            shareBtn.gameObject.SetActive(false);
            thisSprite.spriteName = "core_over_bg_lose";
        }

        private void initYuanShaiData()
        {
            // These widgets are looked up only when the yuan panel is actually shown. That happens
            // either from init or after the promotion wait in showCurrentMilitary.
            yuanLogoSprite = transform.Find("yuanLogoSprite").GetComponent<UISprite>();
            yuanRankSprite = transform.Find("yuanRankSprite").GetComponent<UISprite>();
            yuanIconRankSprite = yuanRankSprite.transform.Find("iconRankSprite").GetComponent<UISprite>();
            yuanRankNameLabel = yuanRankSprite.transform.Find("rankNameLabel").GetComponent<UILabel>();
            yuanRankLabel = yuanRankSprite.transform.Find("rankLabel").GetComponent<UILabel>();
            upDownSprite = yuanRankSprite.transform.Find("upDownSprite").GetComponent<UISprite>();
        }

        private void initCommonUI() {
            //将领头像
            commanderSprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, commanderModule.id, "a");
            commanderSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("a", commanderModule.id);

            //设置经验
            cmdLevelLabel.text = "Lv." + GameData.Instance.gameState.pkCommanderLevel;

            showExpLabel();

            if (commanderInfoModule == null)
            {
                fillAmount = 0f;
            }
            else
            {
                // Example: exp 30 of a 120 cap gives a target of 0.25.
                fillAmount = getCommanderExp(commanderInfoModule.exp, currentCommanderLvExpModule.exp);
            }
            // The bar always starts empty and grows toward fillAmount through
            // expBarFillAmountEffect.
            cmdExpBarSprite.fillAmount = 0f;
            showExpBarEffect();

            //初始化军衔
            showInitMilitary();

            //设置战果
            winCountLabel.text = "[b]" + militaryFinishInfoModule.winTimesToday.ToString() + "[/b]";
            goldLabel.text = "1000";
            // Each gold mark stays visible only if enough wins happened today. For example, 2 wins
            // hide v3 and keep v1 and v2; 0 wins hide all three.
            if (militaryFinishInfoModule.winTimesToday < 3)
            {
                goldV3.gameObject.SetActive(false);
            }
            if (militaryFinishInfoModule.winTimesToday < 2)
            {
                goldV2.gameObject.SetActive(false);
            }
            if (militaryFinishInfoModule.winTimesToday < 1)
            {
                goldV1.gameObject.SetActive(false);
            }
            //礼包赠送信息
            if (militaryFinishInfoModule.winTimesToday >= 3)
            {
                // Hands a gift description to the parent view instead of granting anything here.
                // The parent decides what to do with giftGivingModule.
                OnlineGiftGivingModule onlineGiftGiivingModule = new OnlineGiftGivingModule();
                onlineGiftGiivingModule.goodsId = "115";
                onlineGiftGiivingModule.num = 1000;
                parentFinishView.giftGivingModule = onlineGiftGiivingModule;
            }
        }

        /// <summary>
        /// Builds the exp label using inline bold and colour markup. Pass true only after the
        /// level-up flash has run, to show the new level's exp counted from 0.
        /// </summary>
        private void showExpLabel(bool isUpgade = false)
        {
            if (isUpgade)
            {
                int exp = commanderInfoModule.exp;
                cmdExpLabel.text = "[b][c3ff4a]0[-] +" + exp + "/[ab9a9a]" + currentCommanderLvExpModule.exp + "[-][/b]";
            }
            else if (commanderInfoModule.level > GameData.Instance.gameState.pkCommanderLevel)
            {
                int addExp = upCommanderLvExpModule.exp - GameData.Instance.gameState.pkCommanderExp;
                cmdExpLabel.text = "[b][c3ff4a]" + GameData.Instance.gameState.pkCommanderExp + "[-] +" + addExp + "/[ab9a9a]" + upCommanderLvExpModule.exp + "[-][/b]";
            }
            else
            {
                // No level change, so the gain is simply the new exp minus the old exp, shown
                // against the current level's cap.
                int addExp = commanderInfoModule.exp - GameData.Instance.gameState.pkCommanderExp;
                cmdExpLabel.text = "[b][c3ff4a]" + GameData.Instance.gameState.pkCommanderExp + "[-] +" + addExp + "/[ab9a9a]" + currentCommanderLvExpModule.exp + "[-][/b]";
            }

            // A cap of 0 replaces whatever was built above with the MAX text.
            if (currentCommanderLvExpModule.exp == 0)
            {
                cmdExpLabel.text = "[b][ff0000]MAX[-][/b]";
            }
        }
        /// <summary>
        /// 显示经验条闪烁效果
        /// </summary>
        private void showExpBarEffect()
        {
            // A pending level-up first fills the bar completely. The ratio from initCommonUI is
            // ignored for this pass.
            if (commanderInfoModule.level > GameData.Instance.gameState.pkCommanderLevel)
            {
                fillAmount = 1;
            }
            // Starts calling expBarFillAmountEffect every 0.01 seconds after a 0.5 second delay.
            // It keeps running until that method cancels itself.
            InvokeRepeating("expBarFillAmountEffect", 0.5f, 0.01f);
        }

        /// <summary>
        /// 设置经验条
        /// </summary>
        private void expBarFillAmountEffect()
        {
            // Adds 0.008 per tick, so a target of 0.4 takes about 50 ticks. The last tick can
            // overshoot the target slightly, because the check runs after the increment.
            oldFillAmount += 0.008f;
            cmdExpBarSprite.fillAmount = oldFillAmount;
            if (oldFillAmount >= fillAmount)
            {
                CancelInvoke("expBarFillAmountEffect");
                // An exact 1 is reached either by a forced level-up or by getCommanderExp
                // returning 1 for a cap of 0. Either case starts the flash.
                if (fillAmount == 1)
                {
                    StartCoroutine(showExpBarFlash());
                }
            }
        }

        /// <summary>
        /// 展开遮罩
        /// </summary>
        /// <returns></returns>
        IEnumerator showExpBarFlash()
        {
            cmdExpBarMaskPanel.gameObject.SetActive(true);
            // The mask stays visible for 1.5 seconds before the level change is committed.
            yield return new WaitForSeconds(1.5f);
            cmdExpBarMaskPanel.gameObject.SetActive(false);
            // Writing the new level to the game state has to happen before showExpBarEffect is
            // called below. Otherwise that method would see a level-up again and force the bar
            // back to 1.
            GameData.Instance.gameState.pkCommanderLevel = commanderInfoModule.level;
            print("==============commanderInfoModule=======" + commanderInfoModule);
            upgradeCmdLevelLabel.text = "Lv." + commanderInfoModule.level;
            upgradeCmdLevelLabel.gameObject.SetActive(true);
            cmdLevelLabel.gameObject.SetActive(false);
            showExpLabel(true);

            // At the top level the cap is 0, so the bar stays full and no second pass runs.
            if (currentCommanderLvExpModule.exp != 0)
            {//满级后不在遮罩
                cmdExpBarSprite.fillAmount = 0f;
                oldFillAmount = 0f;
                // Second pass: the bar refills from 0 to the new level's ratio.
                fillAmount = getCommanderExp(commanderInfoModule.exp, currentCommanderLvExpModule.exp);
                showExpBarEffect();
            }
        }

        /// <summary>
        /// Returns currentExp / maxExp as a fraction. A maxExp of 0 returns 1, a full bar, and this
        /// also avoids dividing by zero. Example: 45 and 150 return 0.3.
        /// </summary>
        private float getCommanderExp(int currentExp, int maxExp)
        {
            float ret = 0.0f;
            if (maxExp == 0)
            {
                ret = 1f;
            }
            else
            {
                ret = (float)currentExp / maxExp;
            }
            return ret;
        }

        private void initWinUI()
        {
            winLabel.gameObject.SetActive(true);
            //隐藏陷败面板
            loseLabel.gameObject.SetActive(false);
        }

        private void initLoseUI()
        {
            winLabel.gameObject.SetActive(false);
            loseLabel.gameObject.SetActive(true);
        }

        /// <summary>
        /// 初始化军衔
        /// </summary>
        void showInitMilitary()
        {
            // The old rank and its star slots are drawn first. showCurrentMilitary then decides
            // whether to animate a promotion or only light the earned stars.
            showMilitaryData(oldMilitaryRankModule);
            showStarsBG(oldMilitaryRankModule.needStar);
            StartCoroutine(showCurrentMilitary());
        }

        /// <summary>
        /// 设置军衔数据
        /// </summary>
        void showMilitaryData(BattleMilitaryRankModule militaryRankModule)
        {
            iconRankSprite.spriteName = "icon_militaryranks_" + (militaryRankModule.id);
            rankNameLabel.text = "[b]" + militaryRankModule.name + "[/b]";
        }

        /// <summary>
        /// 在显示当前星
        /// </summary>
        /// <returns></returns>
		private IEnumerator showCurrentMilitary()
        {
            // Promotion branch. It shows the old rank with all its stars lit, waits 1.5 seconds,
            // and then switches. A rank that stays the same or falls takes the else branch.
            if (GameData.Instance.gameState.pkMilitaryRank < militaryFinishInfoModule.militaryRank)
            {//军衔升级
                //先显示原来的军衔
                iconRankSprite.spriteName = "icon_militaryranks_" + (oldMilitaryRankModule.id);
                rankNameLabel.text = "[b]" + oldMilitaryRankModule.name + "[/b]";
                showStart(oldMilitaryRankModule.needStar);
                yield return new WaitForSeconds(1.5f);
                if (isYuanShai)
                {
                    initYuanShaiData();
                    initYuanShuaiUI();
                    showYuanShuaiEffect();
                }
                else
                {
                    // Storing the new rank before restarting this coroutine sends the nested call
                    // into the else branch. That call then lights the stars earned in the new
                    // rank.
                    GameData.Instance.gameState.pkMilitaryRank = militaryFinishInfoModule.militaryRank;
                    showStarsBG(militaryRankModule.needStar);
                    showMilitaryData(militaryRankModule);
                    StartCoroutine(showCurrentMilitary());
                    // Flips the rank icon over 0.1 seconds, showing the back icon while the front
                    // icon takes the new rank's sprite.
                    RotationTool rotationTool = new RotationTool();
                    rotationTool.duration = 0.1f;
                    rotationTool.showEffact(iconRankSprite.gameObject, backIconRankSprite.gameObject);
                    iconRankSprite.spriteName = "icon_militaryranks_" + (militaryRankModule.id);
                    backIconRankSprite.gameObject.SetActive(true);
                    rotationTool.PlayPositive();
                }
            }
            else
            {//军衔未升级
                // A zero-second wait still returns control to Unity for one frame before the stars
                // are lit.
                yield return new WaitForSeconds(0f);
                showStart(militaryFinishInfoModule.star);
            }
        }

        /// <summary>
        /// 显示渊淌UI
        /// </summary>
        /// <returns></returns>
        private void initYuanShuaiUI()
        {
            // The icon uses the result rank number directly, while the name comes from the
            // looked-up rank module.
            yuanIconRankSprite.spriteName = "icon_militaryranks_" + (militaryFinishInfoModule.militaryRank);
            yuanRankNameLabel.text = militaryRankModule.name;
            // Shows the player's position number from the match result.
            yuanRankLabel.text = militaryFinishInfoModule.myRank.ToString();
            // The arrow points up after a win and down after a loss.
            if (militaryFinishInfoModule.isWin)
            {
                upDownSprite.spriteName = "army_info_tiao_up_icon";
            }
            else
            {
                upDownSprite.spriteName = "army_info_tiao_down_icon";
            }
        }

        /// <summary>
        /// 显示渊淌动画
        /// </summary>
        private void showYuanShuaiEffect()
        {
            TweenPosition tweenPosition = rankSprite.transform.GetComponent<TweenPosition>();
            TweenAlpha tweenAlpha = rankSprite.transform.GetComponent<TweenAlpha>();
            // All tweens are reset to their start values before playing. This lets the move-out,
            // fade and scale-in replay from a known state each time.
            tweenPosition.ResetToBeginning();
            tweenAlpha.ResetToBeginning();

            tweenPosition.Play();
            tweenAlpha.Play();

            yuanRankSprite.gameObject.SetActive(true);
            TweenScale tweenScale = yuanRankSprite.GetComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenScale.Play();
        }

        /// <summary>
        /// 显示绿色星场景
        /// </summary>
        /// <param name="needStar"></param>
        private void showStarsBG(int needStar)
        {
            // Only hides slots: 3 hides slots four and five, and 4 hides slot five. Any other
            // value leaves the slots as they are, and no path here re-enables a hidden slot.
            if (needStar == 3)
            {//铜奖杯
                star4.gameObject.SetActive(false);
                star5.gameObject.SetActive(false);
            }
            else if (needStar == 4)
            {//银奖杯
                star5.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示星允
        /// </summary>
        /// <param name="stars"></param>
        private void showStart(int stars)
        {
            // Clears all five gold overlays first, so a smaller count drawn after a larger one
            // leaves no stale stars. Values outside 1 to 5 leave every overlay hidden.
            hideGoldStar(star1);
            hideGoldStar(star2);
            hideGoldStar(star3);
            hideGoldStar(star4);
            hideGoldStar(star5);

            if (stars == 1)
            {
                showGoldStar(star1);
            }
            else if (stars == 2)
            {
                showGoldStar(star1);
                showGoldStar(star2);
            }
            else if (stars == 3)
            {
                showGoldStar(star1);
                showGoldStar(star2);
                showGoldStar(star3);
            }
            else if (stars == 4)
            {
                showGoldStar(star1);
                showGoldStar(star2);
                showGoldStar(star3);
                showGoldStar(star4);
            }
            else if (stars == 5)
            {
                showGoldStar(star1);
                showGoldStar(star2);
                showGoldStar(star3);
                showGoldStar(star4);
                showGoldStar(star5);
            }
        }

        void hideGoldStar(UISprite star)
        {
            UISprite goldStart = star.transform.Find("goldStar").GetComponent<UISprite>();
            // Sets alpha to 0 and a stretched scale, so the overlay stays invisible until
            // showGoldStar replays its tweens from their start values.
            goldStart.alpha = 0;
            goldStart.transform.localScale = new Vector3(3, 1, 0);
        }

        void showGoldStar(UISprite star)
        {
            UISprite goldStart = star.transform.Find("goldStar").GetComponent<UISprite>();
            TweenScale tweenScale = goldStart.transform.GetComponent<TweenScale>();
            TweenAlpha tweenAlpha = goldStart.transform.GetComponent<TweenAlpha>();
            // Resetting before Play makes the scale and fade tweens run from their beginning even
            // if they played before.
            tweenScale.ResetToBeginning();
            tweenAlpha.ResetToBeginning();

            tweenScale.Play();
            tweenAlpha.Play();
        }

        private void onShareBtnClick(GameObject obj)
        {
            // Shares a JPG screenshot with fixed title and message text and the shared link. This
            // handler is attached only when the platform check in initData allows sharing.
            Singleton<ShareManager>.Instance.shareScreenShotJPG("BT战争", "我加入了经典战棋游戏《BT战争》，快来一起玩吧！", GameData.shareUrl);
        }
    }
}
