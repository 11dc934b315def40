/*
 * Drives the tutorial guides for new and returning players through message handlers. loadData
 * fills GameData with the guide mask and speech tables and subscribes to guide, notify and view
 * messages. When the loaded files have no player info, it runs the new-player battle guide, then
 * the naming screen. For existing players, notify messages run checkAllGuideCondition, which
 * starts at most one guide at a time. Running guides live in guideDic, which tryGuideNext,
 * tryGuideCurrent and reportGuide share. Closing a mask or speech view advances the guide. When
 * all three completion flags are set and nothing is running or shown, the view exits its own
 * prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.commander;
using Assets.scripts.guide;
using Assets.scripts;
using BelneTor;
using LitJson;

public class GuideManagerView : BaseMonoBehaviour
{

    private bool isLoaded = false;
    private GameData gameData;
    /// <summary>
    /// Running guides keyed by "_" plus the guide's type name, the same key startGuide builds and
    /// that "oneGuideComplete" carries in senders[0].
    /// </summary>
    private Dictionary<string, GuideListBase> guideDic = new Dictionary<string, GuideListBase>();
    /// <summary>
    /// With lastTime, throttles tryGuideNext. A call at Time.time 5.005 after an advance at 5.000
    /// is ignored, because 0.005 &lt; 0.01.
    /// </summary>
    private float timeMaxInterval = 0.01f;

    private float lastTime = 0;

    /// <summary>
    /// Non-null while a tryGuide coroutine is pending, so onGuideUpdate keeps at most one running
    /// and drops updates that come in meanwhile.
    /// </summary>
    private Coroutine tryGuideCoroutine;

    private AudioSource bgAudio;

    /// <summary>
    /// 是否一个完成
    /// </summary>
    private bool isOneGuideComplete = false;



    void Start()
    {
        // Guards against initializing twice when loadData has already been called from outside
        // before Start.
        if (!isLoaded)
        {
            loadData();
        }
    }

	public void loadData(){
		initData ();
		isLoaded = true;
		initEvent ();
		initUI ();
	}

    void test()
    {
        Debug.Log("++++++++++2次背包+++++++++");
        // Requests go out only for a player who already has info.
        if (checkPlayerInfoExist())
        {
            StartCoroutine(buyBug(2));
        }
    }

    IEnumerator buyBug(int count)
    {
        // Sends one bag-open request per pass, 0.1s apart. Because count drops after the send,
        // count 2 sends two requests, and 0 or less still sends one.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // 领兵背包展开
            ServiceManager.Instance().armyService.armyBagOpenRequest();
            count--;
            if (count <= 0)
            {
                break;
            }
        }
    }

    private void initData()
    {
        gameData = GameData.Instance;
        ResourceManger.Instance.loadFile("data/guide/guideMask", null, onGuideFileLoaded);
        // Both loads share one callback, which tells the tables apart by the path in param[1].
        ResourceManger.Instance.loadFile("data/guide/guideSpeak", null, onGuideFileLoaded);
    }

    /// <summary>
    /// The guides' mask and speech tables, which every guide reads its steps from.
    /// </summary>
    private void onGuideFileLoaded(params object[] param)
    {
        JsonData table = core.utils.JsonUtil.ToObject(param[0].ToString());
        // Any path other than the mask table is taken as the speech table.
        if ((string)param[1] == "data/guide/guideMask")
        {
            gameData.guideMaskModuleList = gameData.moduleFactory.createGuideMaskModuleList(table);
        }
        else
        {
            gameData.guideSpeakModuleList = gameData.moduleFactory.createGuideSpeakModuleList(table);
        }
    }


    private void initEvent()
    {
        // Several notify messages below lead to checkAllGuideCondition, so guides are re-evaluated
        // whenever army, prop or commander data changes.
        addMessage("guide_start", new CallFun(guideStart), this.gameObject);
        addMessage("commander_info_notify_response", new CallFun(onCommanderInfoNotify), this.gameObject);

        addMessage(GameEvent.ARMY_ELEMENT_NOTIFY, new CallFun(onArmyElementNotify), this.gameObject);
        addMessage("player_prop_notify_response", new CallFun(onArmyElementNotify), this.gameObject);
        addMessage("commander_info_notify_response", new CallFun(onArmyElementNotify), this.gameObject);
        addMessage("guideSPeakCloseEvent", new CallFun(onGuideSpeakClose), this.gameObject);
        addMessage("requestGuideMaskCloseEvent", new CallFun(onRequestCloseMask), this.gameObject);
        addMessage("guideUpdate", new CallFun(onGuideUpdate), this.gameObject);
        addMessage("guideHide", new CallFun(onGuideHide),this.gameObject);
        addMessage("pkOutEvent", new CallFun(onPkOut), this.gameObject);
        addMessage("oneGuideComplete", new CallFun(onOneGuideComplete), this.gameObject);
        addMessage("guideNewPlayerButtleBgButtonClick", new CallFun(onNewPlayerButtleBgBtnClick), this.gameObject);
        addMessage("guideNewPlayerButtleTimeEvent", new CallFun(onNewPlayerButtleTimeEvent), this.gameObject);
        addMessage("guideNewPlayerButtleAnimationComplete", new CallFun(onNewPlayerButtleAnimComplete), this.gameObject);
        addMessage("guideInputNameViewOpened", new CallFun(onInputNameViewOpened), this.gameObject);
        addMessage("mainViewOpened", new CallFun(onMainViewOpened), this.gameObject);
        addMessage("guideStoryLineViewClosed", new CallFun(onStoryLineViewClosed), this.gameObject);
        addMessage("loadFileCompleteEvent", new CallFun(onLoadFilesComplete), this.gameObject);
    }


    private void onStoryLineViewClosed(params object[] senders)
    {
        SceneManger.Instance.exit(GamePrefabPath.LoginPrefab());
        SceneManger.Instance.exitAllButThese(GamePrefabPath.GuideManagerViewPrefab()
            , GamePrefabPath.LoginLoaderPrefab());
        // Same path as onLoadFilesComplete, except that the login loader is not hidden first.
        if (!checkPlayerInfoExist())
        {
            startNewPlayerButtleGuide();
        }
    }

    private void onMainViewOpened(params object[] senders)
    {
        checkAndTryDestroySelf();
    }

    private void onInputNameViewOpened(params object[] senders)
    {
        SceneManger.Instance.exit(GamePrefabPath.NewPlayerButtleBgBtnGuideViewPrefab());
        // Only the guide component is destroyed; its key is left in guideDic.
        if (guideDic.ContainsKey("_" + typeof(NewPlayerButtleGuide).Name))
        {
            Destroy(guideDic["_" + typeof(NewPlayerButtleGuide).Name]);
        }
    }

    private void onNewPlayerButtleAnimComplete(params object[] senders)
    {
        gotoGettingName();
    }

    private void onNewPlayerButtleTimeEvent(params object[] senders)
    {
        tryGuideNext();
    }

    private void onNewPlayerButtleBgBtnClick(params object[] senders)
    {
        tryGuideNext();
        // Advances the guide first, then tells the battle animation to continue.
        MessageManger.sendMessage("guideNewPlayerButtleAnimatorContinue");
    }
    //.._end_新手战争引导
	
    private void onCommanderInfoNotify(params object[] senders)
    {
        checkAllGuideCondition(senders);
    }

    private void onOneGuideComplete(params object[] senders)
    {
        string key = senders[0] as string;
        // Reports before removing the key, so reportGuide still finds the finished guide and sends
        // its ids.
        reportGuide();
        if (guideDic.ContainsKey(key))
        {
            guideDic.Remove(key);
        }
        // Stays true until startGuide clears it. The next "guideUpdate" then tries to exit this
        // view.
        isOneGuideComplete = true;
    }

    private void onPkOut(params object[] senders)
    {
        // Leaves the battle for the main view only when one of the three reported guides was
        // running; otherwise nothing happens here.
        if (reportGuide())
        {
            StartCoroutine(jumpToMainView(senders));
        }
    }

    /// <summary>
    /// Reports the running guide to the guide service, when it ends and on the way out of a
    /// battle; false when none of these three guides runs.
    /// </summary>
    private bool reportGuide()
    {
        // Only the first guide found is completed. Each branch reports fixed guide ids to the
        // guide service (1 and 2, then 4, then 3).
        string key = "_" + typeof(ArmyUpgradeRefineGuide).Name;

        if (guideDic.ContainsKey(key) && guideDic[key] != null)
        {
            ServiceManager.Instance().guideService.oneGuideComplete(1);
            ServiceManager.Instance().guideService.oneGuideComplete(2);
            return true;
        }
        key = "_" + typeof(CommanderSkillUpgradeGuide).Name;
        if (guideDic.ContainsKey(key) && guideDic[key] != null)
        {
            ServiceManager.Instance().guideService.oneGuideComplete(4);
            return true;
        }
        key = "_" + typeof(ArmySkillActivityGuide).Name;
        if (guideDic.ContainsKey(key) && guideDic[key] != null)
        {
            ServiceManager.Instance().guideService.oneGuideComplete(3);
            return true;
        }
        return false;
    }

    IEnumerator jumpToMainView(params object[] senders)
    {
        // The short wait defers the scene switch to a later frame, out of the handler that
        // received the message.
        yield return new WaitForSeconds(0.001f);
        SceneManger.Instance.exitAllButThese(GamePrefabPath.GuideManagerViewPrefab(), GamePrefabPath.MainBackViewPrefab());
        SceneManger.Instance.enter(GamePrefabPath.MainViewPrefab(), GameLayer.MAPLAYER.GetHashCode(), false);
        // Advances the running guide so it continues once the main view is shown.
        tryGuideNext();
    }
	
    private void onGuideHide(params object[] senders)
    {
        clearGuide();
    }

    IEnumerator tryGuide(params object[] senders)
    {
        yield return new WaitForSeconds(0.001f);
        // A first sender of int 0 re-shows the current step, and any other value does nothing.
        // With no senders, conditions are re-checked and the guide advances.
        if (senders.Length > 0)
        {
            int type = (int)senders[0];
            if (type == 0)
            {
                tryGuideCurrent();
            }
        }
        else
        {
            onArmyElementNotify(senders);
            tryGuideNext();
        }
        // Cleared at the end so that the next onGuideUpdate can start a new pass.
        tryGuideCoroutine = null;
    }

    /// <summary>
    /// 引导更新（向前）
    /// </summary>
    /// <param name="senders"></param>
    private void onGuideUpdate(params object[] senders)
    {
        // The self-exit check runs first, but the update is still scheduled afterwards.
        if (isOneGuideComplete)
        {
            checkAndTryDestroySelf();
        }
        if (tryGuideCoroutine == null)
        {
            tryGuideCoroutine = StartCoroutine(tryGuide(senders));
        }
    }

    private void tryGuideCurrent()
    {
        // Old mask and speech views are removed before each guide re-shows its current step.
        clearGuide();
        foreach (KeyValuePair<string, GuideListBase> item in guideDic)
        {
            GuideListBase guide = item.Value;
            if (guide != null)
            {
                guide.tryShowCurrent();
            }
        }
    }



    private void onRequestCloseMask(params object[] senders)
    {
        SceneManger.Instance.exit(GamePrefabPath.MaskViewPrefab());
        tryGuideNext();
    }

    private void onGuideSpeakClose(params object[] senders)
    {
        tryGuideNext();
    }

    private void tryGuideNext()
    {
        // Throttle: see timeMaxInterval.
        if ((Time.time - lastTime) < timeMaxInterval)
        {
            return;
        }
        // Only the first non-null entry in enumeration order is checked; the method returns after
        // it whether or not it advanced.
        foreach (KeyValuePair<string, GuideListBase> item in guideDic)
        {
            GuideListBase guide = item.Value;
            if (guide != null)
            {
                // Updated even when checkNext refuses, so any attempt restarts the throttle
                // window.
                lastTime = Time.time;
                if (guide.checkNext())
                {
                    // Views are cleared before next() so the new step opens its own mask and
                    // speech views.
                    clearGuide();
                    guide.next();
                }
                return;
            }
        }

    }

    /// <summary>
    /// 清除引导界面 和对话框
    /// </summary>
    private void clearGuide()
    {
        // Each exit is guarded by hasScene, so the method can be called when neither view is open.
        if (SceneManger.Instance.hasScene(GamePrefabPath.MaskViewPrefab()))
        {
            SceneManger.Instance.exit(GamePrefabPath.MaskViewPrefab());
        }
        if (SceneManger.Instance.hasScene(GamePrefabPath.SpeakViewPrefab()))
        {
            SceneManger.Instance.exit(GamePrefabPath.SpeakViewPrefab());
        }
    }


    private void onArmyElementNotify(params object[] senders)
    {
        checkAllGuideCondition(senders);
    }

    /// <summary>
    /// 检查所有引导条件
    /// </summary>
    private void checkAllGuideCondition(params object[] senders)
    {
        // Does nothing for a player without info or while any guide is registered. Otherwise it
        // starts at most one guide, in priority order: assemble when exactly 4 fighting armies
        // exist (later guides are then not checked in this call), then refine, army skill and
        // commander skill, each skipped once its boolVars flag exists. With none to start, it
        // tries to exit.
        if (!checkPlayerInfoExist())
        {
            return;
        }
        if (guideDic.Count > 0)
        {
            return;
        }
        if (gameData.myFightingArmyList.Count == 4)
        {
            StartCoroutine(checkArmyAssembleItemsCoroutine(senders));   //当战队中有4只军队时才触发这个引导
            return;
        }
        else if (!gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_amrfn") && checkArmyUpdateAndRefineItems())  //首先检查是否进行军队强化锻造引导
        {
            startArmyUpdateAndRefineGuide();
            return;
        }
        else if (!gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_amsklup") && checkArmySkillUpgradeCondition())   //其次检查是否进行军队升级技能的引导
        {
            startArmySkillUpgradeGuide();   //军队升级技能引导
            return;
        }
        else if (!gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_cmdsklup") && checkCommanderSkillCondition())   //最后检查是否进行军官升级技能的引导
        {
            startCommanderSkillGuide();     //军官升级技能引导
            return;
        }
        checkAndTryDestroySelf();

    }

    private void checkAndTryDestroySelf()
    {
        // The assemble guide has no flag of its own here, so only the three flagged guides decide
        // whether this view exits.
        if (
            gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_amrfn")
                   && gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_cmdsklup")
                   && gameData.playerInfo.dynamicVar.boolVars.ContainsKey("$guide_amsklup")
                   && guideDic.Count == 0
                   && !SceneManger.Instance.hasScene(GamePrefabPath.MaskViewPrefab())
                   && !SceneManger.Instance.hasScene(GamePrefabPath.SpeakViewPrefab()))
        {
            SceneManger.Instance.exit(GamePrefabPath.GuideManagerViewPrefab());
        }
    }

    private void startArmySkillUpgradeGuide()
    {
        startGuide<ArmySkillActivityGuide>();
    }
	
    private void startNewPlayerButtleGuide()
    {
        SceneManger.Instance.enter(GamePrefabPath.StandAloneMusicPrefab(), GameLayer.MAPLAYER.GetHashCode(), false);
        GameObject sacene = SceneManger.Instance.enter(GamePrefabPath.NewPlayerButtleBgBtnGuideViewPrefab(), GameLayer.MAPLAYER.GetHashCode(), false);

        // The animation view is reused when present, so entering this guide again does not create
        // a second copy.
        sacene.GetComponent<NewPlayerButtleBgBtnGuideView>().initial();

        if (SceneManger.Instance.hasScene(GamePrefabPath.GuideViewPrefab01()))
        {
            sacene = SceneManger.Instance.getScene(GamePrefabPath.GuideViewPrefab01());
        }
        else 
        {
           sacene = SceneManger.Instance.enter(GamePrefabPath.GuideViewPrefab01(), GameLayer.MAPLAYER.GetHashCode(), false);
        }
        sacene.GetSafeComponent<GuideAnimationCtrl>().loadData(true);
        startGuide<NewPlayerButtleGuide>();
    }

    private void startArmyAssembleGuide()
    {
        // When the army bag is full, test() sends two bag-open requests before the guide starts.
        if (GameData.Instance.playerInfo.armyBagCapacity <= GameData.Instance.armyInfoModuleList.Count)   //如果背包容量为最大值，则延长背包容量
        {
            test();
        }
        startGuide<ArmyAssembleGuide>();
    }

    private void startArmyUpdateAndRefineGuide()
    {
        startGuide<ArmyUpgradeRefineGuide>();
    }

    private void startCommanderSkillGuide()
    {
        startGuide<CommanderSkillUpgradeGuide>();
    }

    private void startGuide<T>() where T : GuideListBase
    {
        // Clearing this lets onGuideUpdate stop treating the guide as finished.
        isOneGuideComplete = false;
        string key = "_" + typeof(T).Name;
        if (!guideDic.ContainsKey(key))
        {
            // An existing component of this type in the scene is reused; otherwise a new
            // GameObject named with the key holds it.
            T guiders = GameObject.FindObjectOfType<T>();
            if (guiders != null)
            {
                guideDic[key] = guiders;
            }
            else
            {
                guiders = new GameObject(key).AddComponent<T>();
                guideDic[key] = guiders;
            }
            guiders.initial();
            guiders.tryNext();
        }
        else
        {
            // For a guide that is already registered, this advances the first non-null guide in
            // guideDic, which need not be T.
            tryGuideNext();
        }

    }

    private bool checkArmySkillUpgradeCondition()
    {
        // True only when prop 9248 is held and the army in main slot 2 has id 1109.
        PropInfoModule propInfo = gameData.controller.getPropInfoModule(9248);
        if (propInfo == null)   //如果玩家背包没有10级升12级技能书
            return false;
        ArmyInfoModule mainArmyInfo = gameData.controller.getMainArmyInfoModule(2);
        if (mainArmyInfo == null)
            return false;
        if (mainArmyInfo.armyId != 1109)    //如果2号位置不是神盾战机
        {
            Debug.Log("--------------2位置不是神盾战机--------------");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查是否进行强化引导 
    /// </summary>
    /// <returns></returns>
    private bool checkArmyUpdateAndRefineItems()
    {
        // True only when slot 4 holds army 1110 and all four elements 5005, 5021, 5033 and 5041
        // exist.
        ArmyInfoModule mainArmyInfo = gameData.controller.getMainArmyInfoModule(4);
        if (mainArmyInfo == null)
            return false;
        if (mainArmyInfo.armyId != 1110)    //如果4号位置不是马尼托克
            return false;
        ArmyElementInfoModule armyCircuitBoard = gameData.controller.getArmyElementInfoModule(5005);   //检查军配
        if (armyCircuitBoard == null)   //如果军配不存在
            return false;

        ArmyElementInfoModule armyMilitaryOhmmeter = gameData.controller.getArmyElementInfoModule(5021);    //检查雄师
        if (armyMilitaryOhmmeter == null)   //如果雄师不存在
            return false;

        ArmyElementInfoModule armyGuideControl = gameData.controller.getArmyElementInfoModule(5033);    //检查升级模块
        if (armyGuideControl == null)   //如果升级模块不存在
            return false;

        ArmyElementInfoModule armyVizierDvice = gameData.controller.getArmyElementInfoModule(5041);    //检查收集模块
        if (armyVizierDvice == null)   //如果收集模块不存在
            return false;
        return true;
    }

    /// <summary>
    /// 检查指挥官是否需要引导升级技能
    /// </summary>
    /// <returns></returns>
    private bool checkCommanderSkillCondition()
    {
        // True only at level 10 or above with at most one learned skill and enough gold for skill
        // 2. For example, level 12 with one skill, 500 gold and a cost of 800 logs an error and
        // returns false.
        CommanderInfoModule comInfo = gameData.controller.getCommanderInfoModule(gameData.playerInfo.currentOfficerId);
        if (comInfo.level >= 10)    //检查当前指挥官等级是否大于或等于10级
        {
            if (comInfo.learnedSkills.Count <= 1)  //检查当前解锁技能数量是否不大于1
            {
                CommanderSkillModule secondSkill = gameData.controller.getCommanderSkillModule(comInfo.id, 2);
                if (gameData.playerInfo.gold < secondSkill.costGold)  //如果玩家当前拥有的金币小于第二技能升级所需要的金币
                {
                    Debug.LogError("检测到当前指挥官的等级大于10级，但升级技能所需金币不足!");
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    private IEnumerator checkArmyAssembleItemsCoroutine(params object[] senders)
    {
        // With no fighting armies yet, it polls again every 0.1s by starting a new coroutine.
        // Otherwise it checks once, and if the items are insufficient, no guide starts.
        if (gameData.myFightingArmyList.Count == 0)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(checkArmyAssembleItemsCoroutine(senders));
        }
        else
        {
            if (checkArmyAssembleItems())    //检查领兵资源是否足够
            {
                startArmyAssembleGuide();   //领兵引导
                yield break;
            }
        }
    }

    private bool checkArmyAssembleItems()
    {
        ArmyInfoModule mainArmyInfo = gameData.controller.getMainArmyInfoModule(3);
        bool isNull1 = mainArmyInfo == null;
        // Needs main slot 3 empty and fewer than 5 fighting armies, plus all four elements. Four
        // armies, an empty slot 3 and every element present give true.
        if (isNull1 && gameData.myFightingArmyList.Count < 5)    //只有在数据真正准备好 列表数为小于5的情况下才执行
        {
            ArmyElementInfoModule elementInfo = null;   //检查军配是否充足
            elementInfo = gameData.controller.getArmyElementInfoModule(5002);
            if (elementInfo == null)
                return false;

            elementInfo = gameData.controller.getArmyElementInfoModule(5014);
            if (elementInfo == null)
                return false;

            elementInfo = gameData.controller.getArmyElementInfoModule(5026);
            if (elementInfo == null)
                return false;

            elementInfo = gameData.controller.getArmyElementInfoModule(5038);
            if (elementInfo == null)
                return false;

            return true;
        }
        return false;
    }


    private void onLoadFilesComplete(params object[] senders)
    {
        SceneManger.Instance.exit(GamePrefabPath.LoginPrefab());
        SceneManger.Instance.exitAllButThese(GamePrefabPath.GuideManagerViewPrefab()
            , GamePrefabPath.LoginLoaderPrefab());
        if (!checkPlayerInfoExist())
        {
            //新手操作
            if (SceneManger.Instance.hasScene(GamePrefabPath.LoginLoaderPrefab()))
            {
                // Hidden, not exited, so InputNameView can reactivate the loader after the role is
                // created.
                SceneManger.Instance.getScene(GamePrefabPath.LoginLoaderPrefab()).SetActive(false);
            }

            startNewPlayerButtleGuide();
        }

    }


    private bool checkPlayerInfoExist()
    {
        // A non-null playerInfo with an empty id also counts as no player, which sends the flow to
        // the new-player guide.
        return !(gameData.playerInfo == null || string.IsNullOrEmpty(gameData.playerInfo.id));
    }

    private void gotoGettingName()
    {
        // Keeps the manager, loader, animation view and music alive across the switch to the
        // naming screen.
        SceneManger.Instance.exitAllButThese(GamePrefabPath.GuideManagerViewPrefab()
            , GamePrefabPath.LoginLoaderPrefab()
            , GamePrefabPath.GuideViewPrefab01()
            , GamePrefabPath.StandAloneMusicPrefab());
        SceneManger.Instance.enter(GamePrefabPath.InputNameViewPrefab(), GameLayer.MAPLAYER.GetHashCode(), false);
    }

    //---.....新手引导
    private void guideStart(params object[] senders)
    {
        // Enters the story line view on the map layer.
        GameObject sacene = SceneManger.Instance.enter(GamePrefabPath.StoryLinePrefab(), GameLayer.MAPLAYER.GetHashCode(), false);
 
    }

    void initUI()
    {
        // Only logs the army skill condition, which itself logs when slot 2 holds a different
        // army.
        Debug.Log("checkArmySkillUpgradeCondition()-------------" + checkArmySkillUpgradeCondition());
    }
}
