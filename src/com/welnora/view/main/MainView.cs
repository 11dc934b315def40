/*
 * Builds and runs the main screen. On Start it looks up every widget and tween under the prefab,
 * subscribes to game messages, and then fills in player, commander and army-slot data from
 * GameData.Instance. The five army slots animate in a chain: background position tweens run first,
 * then the logo tweens start from the first slot's finish handler, while the label tweens and the
 * per-slot weapon effects start from showArmyLabelSprites. Timers drive the fight-button flash,
 * the activity-button check and random replays of the attached effects. Click handlers open other
 * prefabs through SceneManger, and some of them exit this view first.
 */
namespace com.welnora.view.main
{

    using UnityEngine;
    using com.welnora.module.army;
    using com.welnora.module.user;
    using System.Collections.Generic;
    using com.welnora.module.commander;
    using SingleInstance;
    using com.welnora.view.social;
    using com.welnora.module.activity;
    using com.welnora.module.battle;
    using com.welnora.module.atlas;
    using com.welnora.module.task;
    using com.welnora.view.activity;

    /// <summary>
    /// Component whose Start runs the whole setup in one go. initData must run before initEvent and
    /// initUI, because the message handlers and initUI read the fields it fills.
    /// </summary>
    public class MainView : Base
    {
        /// <summary>
        /// Cached from GameData.Instance in initData. It supplies the name, military rank, current
        /// officer, mail count and dynamic variables shown here.
        /// </summary>
        private PlayerInfo playerInfo;
        private UISprite mainSprite;
        private UISprite officerBtn;
        private UISprite officerBtnSprite;
        private UISprite fightingBtn;
        private UISprite fightingBtnSprite;
        private UISprite fightingBtnSprite2;
        private UISprite armyBtnBg1;
        private UISprite armyBtnBg2;
        private UISprite armyBtnBg3;
        private UISprite armyBtnBg4;
        private UISprite armyBtnBg5;
        private UISprite armyBtn1;
        private UISprite armyBtn2;
        private UISprite armyBtn3;
        private UISprite armyBtn4;
        private UISprite armyBtn5;
        private UISprite armyBtnLabelSprite1;
        private UISprite armyBtnLabelSprite2;
        private UISprite armyBtnLabelSprite3;
        private UISprite armyBtnLabelSprite4;
        private UISprite armyBtnLabelSprite5;
        private UISprite settingBtn;
        private UISprite playerStateBar;
        private UISprite socialBtn;
        private UISprite taskBtn;
        private UILabel nameLabel;
        private UILabel rankNameLabel;
        private UISprite iconRankSprite;
        private UISprite socialTipLogoSprite;
        private UISprite commanderTipLogoSprite;
        private UISprite activityTipLogoSprite;
        /// <summary>
        /// Set by showCommanderData only when the one-shot commander-animation flag is on;
        /// cleanOfficerAnimation tests it before exiting the prefab.
        /// </summary>
        private GameObject officerAnimation;

        /// <summary>
        /// Position tweens on the five slot backgrounds, started together by showArmyEffect.
        /// </summary>
        private TweenPosition btnBgTween1;
        private TweenPosition btnBgTween2;
        private TweenPosition btnBgTween3;
        private TweenPosition btnBgTween4;
        private TweenPosition btnBgTween5;


        /// <summary>
        /// Position tweens on the five slot logos, started by showArmy.
        /// </summary>
        private TweenPosition btnLogoTween1;
        private TweenPosition btnLogoTween2;
        private TweenPosition btnLogoTween3;
        private TweenPosition btnLogoTween4;
        private TweenPosition btnLogoTween5;

        /// <summary>
        /// Alpha tweens on the same logos, also started by showArmy after showArmyEffect has set
        /// the logo alphas to 0.
        /// </summary>
        private TweenAlpha btnLogoTweenAlpha1;
        private TweenAlpha btnLogoTweenAlpha2;
        private TweenAlpha btnLogoTweenAlpha3;
        private TweenAlpha btnLogoTweenAlpha4;
        private TweenAlpha btnLogoTweenAlpha5;

        /// <summary>
        /// Replayed on every flash step of showFightBtnEfect.
        /// </summary>
        private TweenAlpha fightBtnTweenAlpha;

        /// <summary>
        /// Position tweens on the five label plates, started by showArmyLabelSprites together with
        /// the alpha tweens below.
        /// </summary>
        private TweenPosition armyBtnLabelSpriteTP1;
        private TweenPosition armyBtnLabelSpriteTP2;
        private TweenPosition armyBtnLabelSpriteTP3;
        private TweenPosition armyBtnLabelSpriteTP4;
        private TweenPosition armyBtnLabelSpriteTP5;

        private TweenAlpha armyBtnLabelSpriteTA1;
        private TweenAlpha armyBtnLabelSpriteTA2;
        private TweenAlpha armyBtnLabelSpriteTA3;
        private TweenAlpha armyBtnLabelSpriteTA4;
        private TweenAlpha armyBtnLabelSpriteTA5;


        //手持武器类型
        private GameObject attBtnAnimation1;
        private GameObject attBtnAnimation2;
        private GameObject attBtnAnimation3;

        private GameObject attBtnAnimation4;

        private GameObject attBtnAnimation5;

        /// <summary>
        /// Effect clones placed under the slot logos by showArmyAnimations; this is the pool that
        /// repeatArmyAnimation picks from. It stays null until initArmyAnimationDatas runs.
        /// </summary>
        private List<GameObject> armyAnimationList;

        /// <summary>
        /// Indices of armyAnimationList already replayed in the current round. It is cleared once
        /// every index has been used, so each clone replays once per round.
        /// </summary>
        private Dictionary<int, int> armyAnimationRandomDic = new Dictionary<int, int>();

        /// <summary>
        /// Fighting armies from GameData; each entry's num is the slot, 1 to 5, that it occupies.
        /// </summary>
        private List<FightingArmyModule> myFightingArmyModuleList;

        /// <summary>
        /// Rank data for playerInfo.militaryRank. Its name fills rankNameLabel and its id gates the
        /// black market.
        /// </summary>
        private BattleMilitaryRankModule battleMilitaryRankModule;

        /// <summary>
        /// Shown or hidden by updateFirstRmbBtn, which also toggles its tipLogoSprite child.
        /// </summary>
        private Transform firstRmbBtn;

        /// <summary>
        /// Slot backgrounds in slot order, so index i holds slot i+1.
        /// </summary>
        private UISprite[] armyBtnBgs;

        /// <summary>
        /// Number of flash steps done in the current fight-button burst; it runs from 0 up to 6 and
        /// then resets.
        /// </summary>
        private int count = 0;

        /// <summary>
        /// Toggled by checkActivitys; its tipLogoSprite child is cached as activityTipLogoSprite.
        /// </summary>
        private Transform activityBtn;

        /// <summary>
        /// Child of the fight button, registered in maskPosDic under four keys.
        /// </summary>
        private Transform guideAnchor;

        // Use this for initialization
        void Start()
        {
            loaderAtlas();
            //stop login music
            MessageManger.sendMessage("musicLoginCtrl", false);
        }

        private void loaderAtlas()
        {
            // Order matters: initData fills every field that the subscribed handlers and initUI
            // read.
            initData();
            initEvent();
            initUI();
        }

        private void initData()
        {
            playerInfo = GameData.Instance.playerInfo;
            myFightingArmyModuleList = GameData.Instance.myFightingArmyList;
            // These paths are fixed child names in the prefab. If a child is missing, Find returns
            // null and the GetComponent call that follows throws.
            mainSprite = transform.Find("mainSprite").GetComponent<UISprite>();
            officerBtn = transform.Find("officerBtn").GetComponent<UISprite>();
            officerBtnSprite = officerBtn.transform.Find("Sprite").GetComponent<UISprite>();
            fightingBtn = transform.Find("fightingBtn").GetComponent<UISprite>();
            fightingBtnSprite = fightingBtn.transform.Find("Sprite").GetComponent<UISprite>();
            fightingBtnSprite2 = fightingBtn.transform.Find("Sprite2").GetComponent<UISprite>();
            fightBtnTweenAlpha = fightingBtnSprite2.GetComponent<TweenAlpha>();

            armyBtnBg1 = mainSprite.transform.Find("armyBtn1").GetComponent<UISprite>();
            armyBtnBg2 = mainSprite.transform.Find("armyBtn2").GetComponent<UISprite>();
            armyBtnBg3 = mainSprite.transform.Find("armyBtn3").GetComponent<UISprite>();
            armyBtnBg4 = mainSprite.transform.Find("armyBtn4").GetComponent<UISprite>();
            armyBtnBg5 = mainSprite.transform.Find("armyBtn5").GetComponent<UISprite>();

            // Kept in slot order so that showArmyBtn can index it by loop counter.
            armyBtnBgs = new UISprite[]{ armyBtnBg1, armyBtnBg2, armyBtnBg3, armyBtnBg4, armyBtnBg5};

            armyBtn1 = armyBtnBg1.transform.Find("armyLogo").GetComponent<UISprite>();
            armyBtn2 = armyBtnBg2.transform.Find("armyLogo").GetComponent<UISprite>();
            armyBtn3 = armyBtnBg3.transform.Find("armyLogo").GetComponent<UISprite>();
            armyBtn4 = armyBtnBg4.transform.Find("armyLogo").GetComponent<UISprite>();
            armyBtn5 = armyBtnBg5.transform.Find("armyLogo").GetComponent<UISprite>();

            armyBtnLabelSprite1 = armyBtnBg1.transform.Find("Sprite").GetComponent<UISprite>();
            armyBtnLabelSprite2 = armyBtnBg2.transform.Find("Sprite").GetComponent<UISprite>();
            armyBtnLabelSprite3 = armyBtnBg3.transform.Find("Sprite").GetComponent<UISprite>();
            armyBtnLabelSprite4 = armyBtnBg4.transform.Find("Sprite").GetComponent<UISprite>();
            armyBtnLabelSprite5 = armyBtnBg5.transform.Find("Sprite").GetComponent<UISprite>();

            settingBtn = transform.Find("settingBtn").GetComponent<UISprite>();
            playerStateBar = transform.Find("playerStateBar").Find("Sprite").GetComponent<UISprite>();
            nameLabel = playerStateBar.transform.Find("nameLabel").GetComponent<UILabel>();
            rankNameLabel = playerStateBar.transform.Find("Sprite").Find("rankNameLabel").GetComponent<UILabel>();
            iconRankSprite = playerStateBar.transform.Find("iconRankSprite").GetComponent<UISprite>();

            socialTipLogoSprite = this.transform.Find("rightBtnSprite").Find("socialBtn").Find("tipLogoSprite")
                .GetComponent<UISprite>();

            activityBtn = this.transform.Find("rightBtnSprite").Find("activityBtn");
            
            activityTipLogoSprite = activityBtn.Find("tipLogoSprite")
                .GetComponent<UISprite>();

            commanderTipLogoSprite = officerBtnSprite.transform.Find("tipLogoSprite").GetComponent<UISprite>();

            firstRmbBtn = this.transform.Find("rightBtnSprite").Find("firstRmbBtn");

            btnBgTween1 = armyBtnBg1.transform.GetComponent<TweenPosition>();
            btnBgTween2 = armyBtnBg2.transform.GetComponent<TweenPosition>();
            btnBgTween3 = armyBtnBg3.transform.GetComponent<TweenPosition>();
            btnBgTween4 = armyBtnBg4.transform.GetComponent<TweenPosition>();
            btnBgTween5 = armyBtnBg5.transform.GetComponent<TweenPosition>();

            btnLogoTween1 = armyBtn1.transform.GetComponent<TweenPosition>();
            btnLogoTween2 = armyBtn2.transform.GetComponent<TweenPosition>();
            btnLogoTween3 = armyBtn3.transform.GetComponent<TweenPosition>();
            btnLogoTween4 = armyBtn4.transform.GetComponent<TweenPosition>();
            btnLogoTween5 = armyBtn5.transform.GetComponent<TweenPosition>();

            btnLogoTweenAlpha1 = armyBtn1.transform.GetComponent<TweenAlpha>();
            btnLogoTweenAlpha2 = armyBtn2.transform.GetComponent<TweenAlpha>();
            btnLogoTweenAlpha3 = armyBtn3.transform.GetComponent<TweenAlpha>();
            btnLogoTweenAlpha4 = armyBtn4.transform.GetComponent<TweenAlpha>();
            btnLogoTweenAlpha5 = armyBtn5.transform.GetComponent<TweenAlpha>();

            armyBtnLabelSpriteTP1 = armyBtnLabelSprite1.transform.GetComponent<TweenPosition>();
            armyBtnLabelSpriteTP2 = armyBtnLabelSprite2.transform.GetComponent<TweenPosition>();
            armyBtnLabelSpriteTP3 = armyBtnLabelSprite3.transform.GetComponent<TweenPosition>();
            armyBtnLabelSpriteTP4 = armyBtnLabelSprite4.transform.GetComponent<TweenPosition>();
            armyBtnLabelSpriteTP5 = armyBtnLabelSprite5.transform.GetComponent<TweenPosition>();

            armyBtnLabelSpriteTA1 = armyBtnLabelSprite1.transform.GetComponent<TweenAlpha>();
            armyBtnLabelSpriteTA2 = armyBtnLabelSprite2.transform.GetComponent<TweenAlpha>();
            armyBtnLabelSpriteTA3 = armyBtnLabelSprite3.transform.GetComponent<TweenAlpha>();
            armyBtnLabelSpriteTA4 = armyBtnLabelSprite4.transform.GetComponent<TweenAlpha>();
            armyBtnLabelSpriteTA5 = armyBtnLabelSprite5.transform.GetComponent<TweenAlpha>();

            // Template effects chosen by weapon type, assembly state and star count.
            // getArmyAnimations hands them to showArmyAnimations, which clones them under the slot
            // logos.
            GameObject animationContent = transform.Find("animation").gameObject;
            attBtnAnimation1 = animationContent.transform.Find("animationDian").gameObject;
            attBtnAnimation2 = animationContent.transform.Find("animationHuo").gameObject;
            attBtnAnimation3 = animationContent.transform.Find("animationGuang").gameObject;
            attBtnAnimation4 = animationContent.transform.Find("animation4").gameObject;
            attBtnAnimation5 = animationContent.transform.Find("animationJin").gameObject;

            // Added to each template before any cloning, so the copies made later by
            // NGUITools.AddChild carry the component too.
            attBtnAnimation1.AddComponent<UIParticleAllChildren>();
            attBtnAnimation2.AddComponent<UIParticleAllChildren>();
            attBtnAnimation3.AddComponent<UIParticleAllChildren>();
            attBtnAnimation4.AddComponent<UIParticleAllChildren>();
            attBtnAnimation5.AddComponent<UIParticleAllChildren>();

            guideAnchor = fightingBtn.transform.Find("guideAnchor");
            // Publishes three slot logos, guideAnchor and the officer button under fixed keys in
            // GameData.Instance.maskPosDic, overwriting any earlier entries. Four keys share the
            // same guideAnchor transform.
            GameData.Instance.maskPosDic[10200] = armyBtn4.transform;
            GameData.Instance.maskPosDic[10100] = armyBtn3.transform;
            GameData.Instance.maskPosDic[10400] = armyBtn2.transform;
            GameData.Instance.maskPosDic[10103] = guideAnchor.transform;
            GameData.Instance.maskPosDic[10207] = guideAnchor.transform;
            GameData.Instance.maskPosDic[10305] = guideAnchor.transform;
            GameData.Instance.maskPosDic[10404] = guideAnchor.transform;
            GameData.Instance.maskPosDic[10300] = officerBtn.transform;
            MessageManger.sendMessage("tipLogoActivityCall", null);
        }

        /// <summary>
        /// Decides whether firstRmbBtn and its tip logo are visible from the player's dynamic
        /// variables. Runs at startup and again on every player_dynamic_change_notify_response.
        /// </summary>
        private void updateFirstRmbBtn()
        {
            if (GameData.Instance.controller.getActivityModule(3004) == null)
            {
                firstRmbBtn.gameObject.SetActive(false);
            }

            // Once the actFstcgfcd flag exists and is true, the button is hidden and nothing below
            // runs.
            if (playerInfo.dynamicVar.boolVars.ContainsKey("actFstcgfcd") &&
                playerInfo.dynamicVar.boolVars["actFstcgfcd"])
            {
                firstRmbBtn.gameObject.SetActive(false);
                return;
            }
            // With actFstcgtms at 1 or more, the button shows with its tip logo; if the key is
            // absent or below 1, it shows without the tip. Example: actFstcgtms = 0 gives the
            // button on and the tip off; a value of 2 with the flag false gives both on.
            if (playerInfo.dynamicVar.intVars.ContainsKey("actFstcgtms") &&
                playerInfo.dynamicVar.intVars["actFstcgtms"] >= 1)
            {
                if (playerInfo.dynamicVar.boolVars.ContainsKey("actFstcgfcd") &&
                    playerInfo.dynamicVar.boolVars["actFstcgfcd"])
                {
                    firstRmbBtn.gameObject.SetActive(false);
                }
                else
                {
                    firstRmbBtn.gameObject.SetActive(true);
                    firstRmbBtn.Find("tipLogoSprite").gameObject.SetActive(true);
                }
            }
            else
            {
                firstRmbBtn.gameObject.SetActive(true);
                firstRmbBtn.Find("tipLogoSprite").gameObject.SetActive(false);
            }
        }

        private bool isShowFightEffect
        {
            get { return true; }
        }

        /// <summary>
        /// Fills the player panel and slots, then schedules the timers: the entrance animation
        /// after 0.1 s, the fight-button flash at once and every 8 s after, and the activity check
        /// after 1 s and every 5 s after.
        /// </summary>
        private void initUI()
        {
            Resources.UnloadUnusedAssets();
            // The lookup must return a module, because its name is read a few lines below without
            // a check.
            battleMilitaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(playerInfo.militaryRank);
            //show army btn effect
            Invoke("showArmyEffect", 0.1f);
            InvokeRepeating("showFightBtnEfect", 0, 8f);

            nameLabel.text = playerInfo.playerName;
            rankNameLabel.text = battleMilitaryRankModule.name;
            // Example: militaryRank 5 selects the sprite icon_militaryranks_5.
            iconRankSprite.spriteName = "icon_militaryranks_" + playerInfo.militaryRank;
            showCommanderData();
            showArmyBtn();
            // The tip-logo methods share the message-callback signature and ignore their argument,
            // so null is passed here.
            showSocialTipLogo(null);
            showCommanderTipLogo(null);
            showActivityTipLogo(null);
            // Defers hid_player_buy_sp(true) to the end of the frame; OnDestroy sends the matching
            // false.
            StartCoroutine(showMainPlayerSpCoroutine());
            InvokeRepeating("checkActivitys", 1,5);
            updateFirstRmbBtn();
            MessageManger.sendMessage("mainViewOpened");
            MessageManger.sendMessage("guideUpdate");
        }

        private System.Collections.IEnumerator showMainPlayerSpCoroutine()
        {
            yield return new WaitForEndOfFrame();
            MessageManger.sendMessage("hid_player_buy_sp", true);
        }

        /// <summary>
        /// Each handler is registered with this gameObject as owner, and OnDestroy removes the same
        /// eight names. Any new subscription needs a matching remove there.
        /// </summary>
        private void initEvent()
        {
            // Both mail messages go to the same handler, which only refreshes the social tip logo.
            MessageManger.addMessage("mail_list_notify_response", onMailListNotifyResponse, gameObject);
            MessageManger.addMessage("mail_state_message", onMailListNotifyResponse, gameObject);
            MessageManger.addMessage("commander_info_notify_response", onCommanderInfoNotify, gameObject);
            MessageManger.addMessage("player_dynamic_change_notify_response", onPlayerDynamicChangeNotify, gameObject);
            MessageManger.addMessage("battle_militaryrank_info_response", onBattleMilitaryRankInfoResponse, gameObject);

            MessageManger.addMessage("tipLogoPrivateChatNotice", showSocialTipLogo, gameObject);

            MessageManger.addMessage("tipLogoCommanderNotice", showCommanderTipLogo, gameObject);

            MessageManger.addMessage("tipLogoActivityNotice", showActivityTipLogo, gameObject);
        }

        /// <summary>
        /// Removes every initEvent registration by name and owner, so no handler runs against a
        /// destroyed view.
        /// </summary>
        void OnDestroy()
        {
            MessageManger.sendMessage("hid_player_buy_sp",false);
            MessageManger.remove("mail_list_notify_response", gameObject);
            MessageManger.remove("mail_state_message", gameObject);
            MessageManger.remove("commander_info_notify_response", gameObject);
            MessageManger.remove("player_dynamic_change_notify_response", gameObject);
            MessageManger.remove("battle_militaryrank_info_response", gameObject);
            MessageManger.remove("tipLogoPrivateChatNotice", gameObject);
            MessageManger.remove("tipLogoCommanderNotice", gameObject);
            MessageManger.remove("tipLogoActivityNotice", gameObject);
        }

        /// <summary>
        /// Polled by InvokeRepeating every 5 s. It hides the activity button while
        /// activityModuleList is empty and shows it again as soon as any entry exists.
        /// </summary>
        private void checkActivitys()
        {
            if (GameData.Instance.activityModuleList.Count == 0)
            {
               
                this.activityBtn.gameObject.SetActive(false);
               
            }
            else
            {
                this.activityBtn.gameObject.SetActive(true);
                
            }
            
        }

        /// <summary>
        /// Fills the officer button with the current commander's level, portrait and country logo.
        /// onCommanderInfoNotify runs it too, so it may execute many times.
        /// </summary>
        private void showCommanderData()
        {
            CommanderModule module = GameData.Instance.controller.getCommanderModule(playerInfo.currentOfficerId);
            UILabel titleLabel = officerBtnSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UISprite countrySprite = officerBtnSprite.transform.Find("countrySprite").GetComponent<UISprite>();
            UISprite logoSprite = officerBtnSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            // Both commander lookups for currentOfficerId must succeed, because module.id and the
            // info level are read without checks.
            titleLabel.text = "Lv." + GameData.Instance.controller.getCommanderInfoModule(module.id).level;
            logoSprite.atlas = AtlasManager.getAtlasById(AtlasType.Commander, playerInfo.currentOfficerId, "d");
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("d", playerInfo.currentOfficerId);
            countrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(module.country);

            // One-shot flag: it is cleared before spawning, so later refreshes skip the animation
            // until something sets the flag again. cleanOfficerAnimation removes the prefab one
            // second later.
            if (GameData.Instance.gameState.isShowCommanderAnimation)
            {
                GameData.Instance.gameState.isShowCommanderAnimation = false;
                officerAnimation =
                    Singleton<SceneManger>.Instance.enter("prefabs/main/animation/OfficerAnimationPrefab",
						GameLayer.MAPLAYER.GetHashCode(), false);
                Invoke("cleanOfficerAnimation", 1f);
            }
        }

        private void onPlayerDynamicChangeNotify(object[] senders)
        {
            updateFirstRmbBtn();
        }

        /// <summary>
        /// Refreshes only the rank name; the rank icon keeps the sprite set in initUI.
        /// </summary>
        private void onBattleMilitaryRankInfoResponse(object[] senders)
        {
            battleMilitaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(playerInfo.militaryRank);
            rankNameLabel.text = battleMilitaryRankModule.name;
        }

        private void cleanOfficerAnimation()
        {
            // Unity's bool test on the object is false if it was never set or has already been
            // destroyed, so exit runs only while the spawned prefab is alive.
            if (officerAnimation)
            {
                Singleton<SceneManger>.Instance.exit("prefabs/main/animation/OfficerAnimationPrefab");
            }
        }

        /// <summary>
        /// Fills the five slots in order. For slot i+1 it scans the whole fighting list for the
        /// entry whose num matches, and a later duplicate wins. It then sets the background, stars,
        /// logo, name and type. Empty slots keep their background sprite and get blank texts and no
        /// stars.
        /// </summary>
        private void showArmyBtn()
        {
            //순차적으로 armyBtnBgX의 스프라이트 이름 세팅
            UISprite armyBtnBg = null;
            for (int i = 0; i < 5; i++)
            {
                //i갑에 1을 더해 인벤토리 순서 보정
                FightingArmyModule myArmy = null;
                ArmyModule armyModule = null;
                for (int j = 0; j < myFightingArmyModuleList.Count; j++)
                {
                    if (myFightingArmyModuleList[j].num == i + 1)
                    {
                        myArmy = myFightingArmyModuleList[j];
                        armyModule = myArmy.armyModule;
                    }
                }
                // Defaults to the slot's own background; the num branches below pick that same
                // object and add only the lettered sprite name.
                armyBtnBg = armyBtnBgs[i];
                if (myArmy != null)
                {

                    if (myArmy.num == 1)
                    {
                        armyBtnBg = armyBtnBg1;
                        // Example: slot 1 with armyGroupType 3 gives main_tankbg_a03; slots 2 to 5
                        // use the letters b to e.
                        armyBtnBg.spriteName = "main_tankbg_a0" + armyModule.armyGroupType;
                    }
                    else if (myArmy.num == 2)
                    {
                        armyBtnBg = armyBtnBg2;
                        armyBtnBg.spriteName = "main_tankbg_b0" + armyModule.armyGroupType;
                    }
                    else if (myArmy.num == 3)
                    {
                        armyBtnBg = armyBtnBg3;
                        armyBtnBg.spriteName = "main_tankbg_c0" + armyModule.armyGroupType;
                    }
                    else if (myArmy.num == 4)
                    {
                        armyBtnBg = armyBtnBg4;
                        armyBtnBg.spriteName = "main_tankbg_d0" + armyModule.armyGroupType;
                    }
                    else if (myArmy.num == 5)
                    {
                        armyBtnBg = armyBtnBg5;
                        armyBtnBg.spriteName = "main_tankbg_e0" + armyModule.armyGroupType;
                    }
                }
                // Star counts 1 to 4 each have their own child sprite, and only the one equal to
                // the army's star count is shown. A count of 0, a count above 4 or an empty slot
                // shows none.
                for (int j = 1; j < 5; j++)
                {
                    bool isShow = armyModule == null ? false : armyModule.star == j;
                    UISprite starSprite = armyBtnBg.transform.Find("starSprite" + j).GetComponent<UISprite>();
                    starSprite.gameObject.SetActive(isShow);

                }

                // These children are looked up again by path on every pass instead of using the
                // cached fields.
                UISprite logoSprite = armyBtnBg.transform.Find("armyLogo").GetComponent<UISprite>();
                UISprite labelSprite = armyBtnBg.transform.Find("Sprite").GetComponent<UISprite>();
                UILabel nameLabel = labelSprite.transform.Find("nameLabel").GetComponent<UILabel>();
                UILabel typeLabel = labelSprite.transform.Find("typeLabel").GetComponent<UILabel>();
                if (myArmy != null)
                {
                    // Example: armyId 27 selects the logo sprite 103_27.
                    logoSprite.spriteName = "103_" + armyModule.armyId;
                    nameLabel.text = "[b]" + armyModule.name + "[/b]";
                    string colorstr = string.Empty;

                    // The star count picks the hex color code wrapped around the type label, with
                    // stars 1 to 4 each mapped to their own color.
                    switch (armyModule.star)
                    {
                        case 1:
                            colorstr = "D3E0EE";
                            break;
                        case 2:
                            colorstr = "8AB69A";
                            break;
                        case 3:
                            colorstr = "DCAAE6";
                            break;
                        case 4:
                            colorstr = "EECF07";
                            break;
                        default:
                            break;
                    }
                    // armyTypeEnglish must contain at least one '|', since both the first and
                    // second parts are read. For example, "A|B" shows A above B in the star color.
                    string[] typeNames = armyModule.armyTypeEnglish.Split('|');
					typeLabel.text = "[b][" + colorstr + "]" + typeNames[0] + "\n" + typeNames[1] + "[-][/b]";
                }
                else
                {
                    // An empty slot shows no logo, name or type.
                    logoSprite.spriteName = string.Empty;
                    nameLabel.text = string.Empty;
                    typeLabel.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// One flash burst. Each call flips fightingBtnSprite2 between btn_start and
        /// btn_start_down, replays its alpha tween, and reschedules itself after 0.2 s until count
        /// reaches 6. At that point it resets count and leaves btn_start showing. Six calls span
        /// about 1 s, well inside the 8 s repeat set in initUI.
        /// </summary>
        private void showFightBtnEfect()
        {
            fightingBtnSprite2.spriteName = fightingBtnSprite2.spriteName == "btn_start" ? "btn_start_down" : "btn_start";
            fightBtnTweenAlpha.ResetToBeginning();
            fightBtnTweenAlpha.PlayForward();

            count++;
            if (count < 6)
            {
                Invoke("showFightBtnEfect", 0.2f);
            }
            else
            {
                count = 0;
                fightingBtnSprite2.spriteName = "btn_start";
            }
        }

        /// <summary>
        /// Starts the entrance animation. It clears the isLoginArmyEffect flag, sets every
        /// background, logo and label plate to alpha 0, and plays only the background position
        /// tweens. Logos and plates stay invisible until their own tweens run.
        /// </summary>
        private void showArmyEffect()
        {
            GameData.Instance.gameState.isLoginArmyEffect = false;
            armyBtnBg1.alpha = 0f;
            armyBtnBg2.alpha = 0f;
            armyBtnBg3.alpha = 0f;
            armyBtnBg4.alpha = 0f;
            armyBtnBg5.alpha = 0f;

            btnBgTween1.PlayForward();
            btnBgTween2.PlayForward();
            btnBgTween3.PlayForward();
            btnBgTween4.PlayForward();
            btnBgTween5.PlayForward();

            armyBtn1.alpha = 0f;
            armyBtn2.alpha = 0f;
            armyBtn3.alpha = 0f;
            armyBtn4.alpha = 0f;
            armyBtn5.alpha = 0f;

            armyBtnLabelSprite1.alpha = 0f;
            armyBtnLabelSprite2.alpha = 0f;
            armyBtnLabelSprite3.alpha = 0f;
            armyBtnLabelSprite4.alpha = 0f;
            armyBtnLabelSprite5.alpha = 0f;
        }

        /// <summary>
        /// Public per-slot finish handlers that set each background's color with alpha 1. Only slot
        /// 1's handler also calls showArmy, so the logo tweens start once, when the first
        /// background finishes.
        /// </summary>
        public void onArmyBgTweenFinish1()
        {
            armyBtnBg1.color = new Color(255, 255, 255, 1);
			showArmy();
        }

        public void onArmyBgTweenFinish2()
        {
			armyBtnBg2.color = new Color(255, 255, 255, 1);
        }

        public void onArmyBgTweenFinish3()
        {
			armyBtnBg3.color = new Color(255, 255, 255, 1);
        }

        public void onArmyBgTweenFinish4()
        {
			armyBtnBg4.color = new Color(255, 255, 255, 1);
        }

        public void onArmyBgTweenFinish5()
        {
			armyBtnBg5.color = new Color(255, 255, 255, 1);
        }

        /// <summary>
        /// Plays the alpha and position tweens for all five logos together, whether or not a slot
        /// holds an army.
        /// </summary>
        private void showArmy()
        {
            btnLogoTweenAlpha1.PlayForward();
            btnLogoTweenAlpha2.PlayForward();
            btnLogoTweenAlpha3.PlayForward();
            btnLogoTweenAlpha4.PlayForward();
            btnLogoTweenAlpha5.PlayForward();

            btnLogoTween1.PlayForward();
            btnLogoTween2.PlayForward();
            btnLogoTween3.PlayForward();
            btnLogoTween4.PlayForward();
            btnLogoTween5.PlayForward();

        }

        /// <summary>
        /// Public entry point. It plays the label-plate position and alpha tweens, then attaches
        /// weapon and star effects to the logos and starts their replay timer through
        /// initArmyAnimationDatas.
        /// </summary>
        public void showArmyLabelSprites()
        {
            armyBtnLabelSpriteTP1.PlayForward();
            armyBtnLabelSpriteTP2.PlayForward();
            armyBtnLabelSpriteTP3.PlayForward();
            armyBtnLabelSpriteTP4.PlayForward();
            armyBtnLabelSpriteTP5.PlayForward();

            armyBtnLabelSpriteTA1.PlayForward();
            armyBtnLabelSpriteTA2.PlayForward();
            armyBtnLabelSpriteTA3.PlayForward();
            armyBtnLabelSpriteTA4.PlayForward();
            armyBtnLabelSpriteTA5.PlayForward();

            initArmyAnimationDatas();
        }

        /// <summary>
        /// Maps a star count to a color with zero alpha. Star 1 gives green plus blue; every other
        /// value, including out-of-range ones, gives red plus green.
        /// </summary>
        private Color getBgTargetColor(int star)
        {
            Color c;


            switch (star)
            {
                case 1:
                    c = new Color(0, 1, 1, 0);
                    break;
                case 2:
                    c = new Color(1, 1, 0, 0);
                    break;
                case 3:
                    c = new Color(1, 1, 0, 0);
                    break;
                case 4:
                    c = new Color(1, 1, 0, 0);
                    break;
                default:
                    c = new Color(1, 1, 0, 0);
                    break;
            }

            return c;
        }

        /// <summary>
        /// Looks up each slot's army, picks its effect templates, clones them under the matching
        /// logo, and then starts randomArmyAnimationSecond after 3 s and every 5 s after.
        /// armyAnimationList is replaced with a new list on each run.
        /// </summary>
        private void initArmyAnimationDatas()
        {
            armyAnimationList = new List<GameObject>();
            ArmyModule module1 = getFightingArmyModule(1);
            ArmyModule module2 = getFightingArmyModule(2);
            ArmyModule module3 = getFightingArmyModule(3);
            ArmyModule module4 = getFightingArmyModule(4);
            ArmyModule module5 = getFightingArmyModule(5);


            List<GameObject> list1 = getArmyAnimations(module1);
            List<GameObject> list2 = getArmyAnimations(module2);
            List<GameObject> list3 = getArmyAnimations(module3);
            List<GameObject> list4 = getArmyAnimations(module4);
            List<GameObject> list5 = getArmyAnimations(module5);

            showArmyAnimations(armyBtn1.gameObject, list1, 1);
            showArmyAnimations(armyBtn2.gameObject, list2, 2);
            showArmyAnimations(armyBtn3.gameObject, list3, 3);
            showArmyAnimations(armyBtn4.gameObject, list4, 4);
            showArmyAnimations(armyBtn5.gameObject, list5, 5);

            InvokeRepeating("randomArmyAnimationSecond", 3, 5);

        }


        /// <summary>
        /// Returns the ArmyModule of the fighting entry whose num equals pos, or null when the slot
        /// is empty. If several entries match, the last one wins.
        /// </summary>
        private ArmyModule getFightingArmyModule(int pos)
        {
            ArmyModule module = null;

            for (int i = 0; i < myFightingArmyModuleList.Count; i++)
            {
                FightingArmyModule fightingArmy = myFightingArmyModuleList[i];
                if (fightingArmy.num == pos)
                {
                    module = fightingArmy.armyModule;
                }
            }

            return module;
        }

        /// <summary>
        /// Clones each template under btn with NGUITools.AddChild, activates the clone and scales
        /// it by slot: 100 for slot 5, 135 for slot 4, and 160 for slots 1 to 3. Every clone joins
        /// armyAnimationList, and an empty template list adds nothing.
        /// </summary>
        private void showArmyAnimations(GameObject btn, List<GameObject> animations, int pos)
        {
            if (animations.Count == 0)
            {
                return;
            }
            GameObject animation;
            for (int i = 0; i < animations.Count; i++)
            {
                animation = animations[i];
                GameObject gameObj = NGUITools.AddChild(btn, animation);
                gameObj.SetActive(true);
                if (pos == 5)
                {
                    gameObj.transform.localScale = new Vector3(100, 100, 100);
                }
                else if (pos == 4)
                {
                    gameObj.transform.localScale = new Vector3(135, 135, 135);
                }
                else
                {
                    gameObj.transform.localScale = new Vector3(160, 160, 160);
                }


                armyAnimationList.Add(gameObj);
            }
        }

        /// <summary>
        /// Every 5 s, waits a random 1 or 2 s before replaying one clone; Random.Range with ints
        /// excludes the upper bound. It does nothing while no clones exist.
        /// </summary>
        private void randomArmyAnimationSecond()
        {
            if (armyAnimationList == null || armyAnimationList.Count == 0)
            {
                return;
            }
            int r =  Random.Range(1,3);
         
            Invoke("repeatArmyAnimation", r);

        }
        /// <summary>
        /// Picks a random clone not yet replayed this round and restarts it by turning it off and
        /// on. Example with 3 clones and indices {0, 2} used: a draw of 2 recurses, and a draw of 1
        /// is recorded and played. The next call sees 3 recorded entries and clears the round
        /// first.
        /// </summary>
        private void repeatArmyAnimation() {
            int random = Random.Range(0, armyAnimationList.Count);
            if (armyAnimationRandomDic.Count >= armyAnimationList.Count)
            {
                armyAnimationRandomDic.Clear();
            }
            if (armyAnimationRandomDic.ContainsKey(random))
            {
                repeatArmyAnimation();

            }
            else {
                armyAnimationRandomDic.Add(random, random);
                // This local variable hides the component's own gameObject property within the
                // else block.
                GameObject gameObject = armyAnimationList[random];
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Maps an army to at most two effect templates. weaponType 2, 3 and 4 pick
        /// attBtnAnimation2, 1 and 3, and other types add none. Then isAssemble 0 adds
        /// attBtnAnimation5; otherwise a 4-star army adds attBtnAnimation4. A null module yields an
        /// empty list. Example: weaponType 3, isAssemble 1 and star 4 give attBtnAnimation1 then
        /// attBtnAnimation4.
        /// </summary>
        private List<GameObject> getArmyAnimations(ArmyModule module)
        {
            List<GameObject> results = new List<GameObject>();

            if (module == null)
            {
                return results;
            }

            if (module.weaponType == 2)
            {
                results.Add(attBtnAnimation2);
            }
            else if (module.weaponType == 3)
            {
                results.Add(attBtnAnimation1);
            }
            else if (module.weaponType == 4)
            {
                results.Add(attBtnAnimation3);
            }

            if (module.isAssemble == 0)
            {
                results.Add(attBtnAnimation5);
            }
            else if (module.star == 4)
            {
                results.Add(attBtnAnimation4);
            }

            return results;
        }

        /// <summary>
        /// Shows the social tip while newMailCount is above 0; otherwise it follows
        /// gameState.isFriendNewTipLogoShow. The message payload is ignored.
        /// </summary>
        private void showSocialTipLogo(object[] obj)
        {
            if (playerInfo.newMailCount > 0)
            {
                socialTipLogoSprite.gameObject.SetActive(true);
                return;
            }
            socialTipLogoSprite.gameObject.SetActive(false);

            if (GameData.Instance.gameState.isFriendNewTipLogoShow)
            {
                socialTipLogoSprite.gameObject.SetActive(true);
            }
            else
            {
                socialTipLogoSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Mirrors gameState.isCommanderTipLogoShow; runs at init and on tipLogoCommanderNotice.
        /// </summary>
        private void showCommanderTipLogo(object[] obj)
        {
            if (GameData.Instance.gameState.isCommanderTipLogoShow)
            {
                commanderTipLogoSprite.gameObject.SetActive(true);
            }
            else
            {
                commanderTipLogoSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Mirrors gameState.isActivityTipLogoShow; runs at init and on tipLogoActivityNotice.
        /// </summary>
        private void showActivityTipLogo(object[] obj)
        {
            if (GameData.Instance.gameState.isActivityTipLogoShow)
            {
                activityTipLogoSprite.gameObject.SetActive(true);
            }
            else
            {
                activityTipLogoSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shared click handler, where UICamera.currentTouch.current is the object NGUI reports as
        /// touched. The officer and fight buttons are matched by name and the army logos by
        /// reference. Any other sender, the logos included, opens the army view. Every path then
        /// exits this view's prefab and sends requestGuideMaskCloseEvent.
        /// </summary>
        public void onClick()
        {
            GameObject curButton = UICamera.currentTouch.current;
            if (curButton.name.Equals(officerBtn.name))
            {
                Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
            }
            else if (curButton.name.Equals(fightingBtn.name))
            {
                GameData.Instance.moduleName = "prefabs/battle/BattleViewPrefab";
                GameData.Instance.gameState.battleType = BattleConfigModule.BattleType.Type_教官学堂;
                Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
            }
            else
            {
                // If the sender is none of the five logos, selectArmyNum keeps whatever value
                // GameData already held.
                if (curButton == armyBtn1.gameObject)
                {
                    GameData.Instance.selectArmyNum = 1;
                }
                else if (curButton == armyBtn2.gameObject)
                {
                    GameData.Instance.selectArmyNum = 2;
                }
                else if (curButton == armyBtn3.gameObject)
                {
                    GameData.Instance.selectArmyNum = 3;
                }
                else if (curButton == armyBtn4.gameObject)
                {
                    GameData.Instance.selectArmyNum = 4;
                }
                else if (curButton == armyBtn5.gameObject)
                {
                    GameData.Instance.selectArmyNum = 5;
                }
                Singleton<SceneManger>.Instance.enter("prefabs/army/ArmyViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
            }
            Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
            MessageManger.sendMessage("requestGuideMaskCloseEvent");
        }

        private void onMailListNotifyResponse(object[] datas)
        {
            showSocialTipLogo(null);
        }

        private void onCommanderInfoNotify(object[] datas)
        {
            showCommanderData();
        }

        /// <summary>
        /// Enters the settings prefab while this view stays open; the returned object is not used
        /// further.
        /// </summary>
        public void onSettingBtnClick()
        {
            GameObject settingViewObj =
                Singleton<SceneManger>.Instance.enter("prefabs/setting/SettingViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
        }

        /// <summary>
        /// Exits this view before entering the exchange view, then calls loadData on its
        /// ExchangeView. The entered object must carry that component.
        /// </summary>
        public void onExchangeBtnClick()
        {
            Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
            GameObject exchangeViewObj =
                Singleton<SceneManger>.Instance.enter("prefabs/exchange/ExchangeViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
            com.welnora.view.exchange.ExchangeView control = exchangeViewObj.GetComponent<com.welnora.view.exchange.ExchangeView>();
            control.loadData();
        }

        /// <summary>
        /// Opens the VIP prefab without exiting this view and calls loadData(true) on its VipView
        /// component.
        /// </summary>
        public void onVipBtnClick()
        {
            GameObject vipViewObj = Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab",
				GameLayer.MAPLAYER.GetHashCode(), false);
            com.welnora.view.vip.VipView vipViewControl = vipViewObj.transform.GetComponent<com.welnora.view.vip.VipView>();
            vipViewControl.loadData(true);
        }

        /// <summary>
        /// A rank id below 4 shows an alert and keeps this view open. Example: id 3 is refused,
        /// while id 4 exits this view and opens the black market.
        /// </summary>
        public void onBlackMarketBtnClick()
        {
            if (battleMilitaryRankModule.id < 4)
            {
                GameTools.alert("黑市对下士以上军衔开放");
                return;
            }
            Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/blackmarket/BlackMarketViewPrefab",
				GameLayer.MAPLAYER.GetHashCode(), false);
        }

        /// <summary>
        /// Exits this view before entering the trade prefab.
        /// </summary>
        public void onTradeBtnClick()
        {
            Singleton<SceneManger>.Instance.exit("prefabs/main/MainViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/trade/TradeViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
        }

        /// <summary>
        /// Unlike onFirstRmbBtnClick, this opens the activity view without calling loadData.
        /// </summary>
        public void onActivityBtnClick()
        {
            Singleton<SceneManger>.Instance.enter("prefabs/activity/ActivityViewPrefab",
				GameLayer.MAPLAYER.GetHashCode(), false);
        }

        public void onTaskBtnClick()
        {
            Singleton<SceneManger>.Instance.enter("prefabs/task/TaskViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
        }

        public void onSocialBtnClick()
        {
            Singleton<SceneManger>.Instance.enter("prefabs/social/SocialViewPrefab",
				GameLayer.MAPLAYER.GetHashCode(), false);
        }

        /// <summary>
        /// Opens the activity view, leaves this view in place, and loads one specific activity type
        /// and subtype through ActivityView.loadData.
        /// </summary>
        public void onFirstRmbBtnClick()
        {
            GameObject activityViewObj =
                Singleton<SceneManger>.Instance.enter("prefabs/activity/ActivityViewPrefab",
					GameLayer.MAPLAYER.GetHashCode(), false);
            ActivityView activityViewController = activityViewObj.GetComponent<ActivityView>();
            activityViewController.loadData(ActivityModule.ActivityType.Type_一次性活动, ActivityModule.SubType.Type_首充大奖);
        }
    }
}
