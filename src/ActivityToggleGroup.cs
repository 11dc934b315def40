/*
 * Fills up to five tab buttons with the enabled, uncompleted activity modules from a list, opens
 * the activity UI of one chosen tab under a given parent, and marks tabs whose subtype has an
 * award waiting. A caller uses one of the loadData overloads, which record the list, the parent
 * and a preferred tab (by index or by subtype) and then run initData, initEvent and initUI in that
 * order. initUI rebuilds the tabs, opens one activity and plays the entry animation on the first
 * display after a load. A tab click destroys the current activity UI, opens the clicked one and
 * broadcasts a message. updateUI re-runs initUI and tries to keep the subtype that was last shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityToggleGroup : BaseMonoBehaviour
{
    /// <summary>
    /// Caller's modules in display order; initUI skips disabled or completed ones, so a module's
    /// tab position depends on how many usable modules come before it.
    /// </summary>
    List<com.welnora.module.activity.ActivityModule> activityModules;
    Transform toggleSprite1;
    /// <summary>
    /// The five tab buttons in fixed order; slots 0..showCount-1 hold the shown modules and the
    /// remaining slots are hidden.
    /// </summary>
    UIButton[] toggles;
    UIButton toggle1;
    UIButton toggle2;
    UIButton toggle3;
    UIButton toggle4;
    UIButton toggle5;
    /// <summary>
    /// Index of the tab to select; showActivity falls back to 0 when it is outside 0..showCount-1.
    /// </summary>
    int showAt = 0;
    int showCount = 0;
    Transform activityUiParent;
    UISprite typeSprite;
    /// <summary>
    /// Activity UI opened by the last show call; clearCurrent destroys it before another is opened,
    /// so only one exists under the parent.
    /// </summary>
    GameObject currentActivityUi;
    /// <summary>
    /// Set by each loadData and cleared by showPrefabAnimation, so the entry animation plays once
    /// per load.
    /// </summary>
    bool isFirstIn = false;
    /// <summary>
    /// Preferred subtype; the enum's default value means "no preference".
    /// </summary>
    com.welnora.module.activity.ActivityModule.SubType at;
    /// <summary>
    /// Subtype of the module shown last; getCurrentShowAt uses it to find that module's tab again.
    /// </summary>
    int currentActivitySubType = 0;
	
    #region Start
    // ================================================================================

    public void loadData(List<com.welnora.module.activity.ActivityModule> activityModules, Transform activityUiParent, int showAt = 0)
    {
        isFirstIn = true;
        this.activityModules = activityModules;
        this.activityUiParent = activityUiParent;
        this.showAt = showAt;
        // Resets any subtype from an earlier load so it cannot override the showAt index passed
        // here.
        at = default(com.welnora.module.activity.ActivityModule.SubType);
        // initData must come first because initEvent and initUI use the toggle references it
        // finds.
        initData();
        initEvent();
        initUI();
    }

    /// <summary>
    /// 根据活动类型取得对应的活动列表与子类型
    /// </summary>
    /// <param name="activityModules"></param>
    /// <param name="activityUiParent"></param>
    /// <param name="at"></param>
    public void loadData(List<com.welnora.module.activity.ActivityModule> activityModules,com.welnora.module.activity.ActivityModule.SubType at, Transform activityUiParent)
    {
        isFirstIn = true;
        this.activityModules = activityModules;
        this.activityUiParent = activityUiParent;
        // showAt keeps its value from earlier calls; initUI replaces it only when a shown module
        // matches at.
        this.at = at;
        initData();
        initEvent();
        initUI();
    }
    private void initData()
    {
        toggleSprite1 = transform.Find("toggleSprite1");
        // toggle1 sits under toggleSprite1, whose TweenRotation components animate it; the other
        // toggles are direct children.
        toggle1 = toggleSprite1.Find("toggle1").GetComponent<UIButton>();
        toggle2 = transform.Find("toggle2").GetComponent<UIButton>();
        toggle3 = transform.Find("toggle3").GetComponent<UIButton>();
        toggle4 = transform.Find("toggle4").GetComponent<UIButton>();
        toggle5 = transform.Find("toggle5").GetComponent<UIButton>();

        toggles = new UIButton[] { toggle1, toggle2, toggle3, toggle4, toggle5 };

        typeSprite = transform.Find("typeSprite").GetComponent<UISprite>();
    }

    private void initEvent()
    {
        // Assigning with = replaces any earlier handler, so repeated loads do not stack click
        // handlers.
        UIEventListener.Get(toggle1.gameObject).onClick = onToggleBtnClick;
        UIEventListener.Get(toggle2.gameObject).onClick = onToggleBtnClick;
        UIEventListener.Get(toggle3.gameObject).onClick = onToggleBtnClick;
        UIEventListener.Get(toggle4.gameObject).onClick = onToggleBtnClick;
        UIEventListener.Get(toggle5.gameObject).onClick = onToggleBtnClick;
    }
    private void checkActivityCompleted()
    {
        com.welnora.module.user.PlayerInfo playerInfo = GameData.Instance.playerInfo;

        // The key is checked before it is read, so a player without the flag leaves the module
        // untouched.
        if (playerInfo.dynamicVar.boolVars.ContainsKey("actFstcgfcd") && playerInfo.dynamicVar.boolVars["actFstcgfcd"])
        {
            // Once module 3004 is marked completed, initUI skips it when building tabs.
            com.welnora.module.activity.ActivityModule activityModule = GameData.Instance.controller.getActivityModule(3004);

            activityModule.isCompleted = true;
        }
    }
    public void updateUI()
    {
        print("###############showAt:" + showAt);
        // Looks up the tab index from the tabs as they were last filled, before initUI rebuilds
        // them.
        showAt = getCurrentShowAt();
        print("#####找到的##########showAt:" + showAt);
        initUI();
    }

    private int getCurrentShowAt()
    {
        // Scans all five toggles, hidden ones included, and returns the first whose ActivityItem
        // subtype matches, or 0 when none does.
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].GetComponent<ActivityItem>().activityModule.subType == currentActivitySubType)
            {
                return i;
            }
        }
        return 0;
    }

    private void initUI()
    {
        // Runs first so the completion flag is set before the loop filters out completed modules.
        checkActivityCompleted();
        clearCurrent();
        setTypeSprite();
        showCount = 0;
        // at counts as set only when it differs from the enum's default.
        bool isAt = at != default(com.welnora.module.activity.ActivityModule.SubType);
        for (int i = 0; i < activityModules.Count; i++)
        {
            com.welnora.module.activity.ActivityModule activityModule = activityModules[i];
            if (activityModule.isDisabled)
            {
                continue;
            }
            if (activityModule.isCompleted)
            {
                continue;
            }
            // Checked after the filters, so at most five usable modules get tabs and later ones
            // are ignored.
            if (showCount >= 5)
            {
                break;
            }
            toggles[showCount].gameObject.SetActive(true);
            UILabel[] labels = toggles[showCount].GetComponentsInChildren<UILabel>();
            foreach (var label in labels)
            {
                label.text = activityModule.activityName;
            }

            // Background sprite and button normal sprite both come from the module type; a type
            // outside the three known cases gives an empty sprite name.
            toggles[showCount].transform.Find("background").GetComponent<UISprite>().spriteName = getBgSpriteName(activityModule.type);
            toggles[showCount].GetComponent<UIButton>().normalSprite =getBgSpriteName (activityModule.type);
            toggles[showCount].GetComponent<ActivityItem>().activityModule = activityModule;
            // Every shown tab starts unchecked; showActivity checks the one it opens.
            toggles[showCount].GetComponent<UIToggle>().Set(false);
            if (isAt)
            {
                // A matching preferred subtype overrides showAt. Example: with modules [disabled,
                // B, C] and C's subtype equal to at, C lands in slot 1, so showAt becomes 1. With
                // several matches, the last one wins.
                if (activityModule.subType == (int)at)
                {
                    print(showAt + " showAt-------at:" + at + "-----isAt " + isAt);
                    showAt = showCount;
                }
            }
            
            showCount++;
        }

        // Hides unused slots; for example, three shown modules leave toggles[3] and toggles[4]
        // hidden.
        for (int i = showCount; i < toggles.Length; i++)
        {
            toggles[i].gameObject.SetActive(false);
        }
        print(showAt + " showAt------------");
        showActivity(showAt);
        // Runs after the loop because it reads showCount and each tab's ActivityItem module.
        updateTogglesTipLogos();
        checkAndShowAwards();
    }
    /// <summary>
    /// 活动完成后显示奖励
    /// </summary>
    private void checkAndShowAwards()
    {
        if (GameData.Instance.OnlineGiftGivingModuleList.Count > 0)
        {
            GameObject go = Singleton<SceneManger>.Instance.enter("prefabs/awardItem/GoodsPanelPrefab", GameLayer.MAPLAYER.GetHashCode());
            // With worldPositionStays false, the local position set next is relative to the UI
            // root.
            go.transform.SetParent(transform.root, false);
            go.transform.localPosition = Vector3.zero;
            
            com.welnora.view.awardItem.GoodsPanelPrefab goodsPanelPrefab = go.GetComponent<com.welnora.view.awardItem.GoodsPanelPrefab>();
            goodsPanelPrefab.init();
            goodsPanelPrefab.showGoodsWindow();
        }
    }

    /// <summary>
    /// Shows the reward hint on each shown tab whose module subtype appears in the award list.
    /// </summary>
    private void updateTogglesTipLogos()
    {
        List<com.welnora.module.activity.ActivityModule> activityModules = GameData.Instance.awardActivityModuleList;
        // Collects distinct subtypes from the award list; the Contains check keeps each subtype
        // once.
        List<int> subTypes = new List<int>(16);
        
        foreach(com.welnora.module.activity.ActivityModule activityModule in activityModules)
        {
            if(!subTypes.Contains(activityModule.subType))
            {
                subTypes.Add(activityModule.subType);
            }
        }
        // Only shown tabs are updated; hidden ones keep their old logo state.
        for (int i = 0; i < showCount; i++)
        {
            com.welnora.module.activity.ActivityModule activityModule = toggles[i].GetComponent<ActivityItem>().activityModule;

            toggles[i].transform.Find("tipLogoSprite").gameObject.SetActive(subTypes.Contains(activityModule.subType));
        }
    }
    #endregion

    #region Event Handle
    // ================================================================================

    private void onToggleBtnClick(GameObject go)
    {
        // ActivityView listens for this message and sets its isTabClicked flag.
        MessageManger.sendMessage("activityToggleClickedEvent");
        clearCurrent();
        // Clears the preferred subtype and index, so a later updateUI is steered only by
        // currentActivitySubType.
        at = default(com.welnora.module.activity.ActivityModule.SubType);
        showAt = 0;
        // No entry animation plays on a click, because isFirstIn is not consulted here.
        currentActivityUi = go.GetComponent<ActivityItem>().show(activityUiParent);
        currentActivitySubType = go.GetComponent<ActivityItem>().activityModule.subType;       
    }
    #endregion

    #region Private Methods
    // ================================================================================
    private void clearCurrent()
    {
        if (currentActivityUi != null)
        {
            // DestroyImmediate removes the old UI before the caller creates the next one. The
            // field is not reset, but Unity's null check treats a destroyed object as null, so a
            // second call does nothing.
            DestroyImmediate(currentActivityUi);
            Resources.UnloadUnusedAssets();
        }
    }
    /// <summary>
    /// 显示第showAt个活动
    /// </summary>
    /// <param name="showAt"></param>
    private void showActivity(int showAt)
    {

        // An out-of-range index falls back to the first tab; for example, showAt 4 with three tabs
        // becomes 0.
        if (showAt >= showCount || showAt < 0)
        {
            showAt = 0;
        }
        // With no tab shown, nothing opens and no animation runs, so isFirstIn stays set.
        if (showCount == 0)
        {
            return;
        }
        toggles[showAt].GetComponent<UIToggle>().Set(true);
        currentActivityUi = toggles[showAt].GetComponent<ActivityItem>().show(activityUiParent);
        currentActivitySubType = toggles[showAt].GetComponent<ActivityItem>().activityModule.subType;
        // Only the first display after a load animates.
        if (isFirstIn)
        {
            showPrefabAnimation();
        }
    }

    private string getBgSpriteName(int type)
    {
        // Casts the numeric module type to the enum; any value outside the three cases yields an
        // empty string.
        switch ((com.welnora.module.activity.ActivityModule.ActivityType)type)
        {
            case com.welnora.module.activity.ActivityModule.ActivityType.Type_日常活动:
                return "events_title_btn_b";
            case com.welnora.module.activity.ActivityModule.ActivityType.Type_新服活动:
                return "events_title_btn_a2";
            case com.welnora.module.activity.ActivityModule.ActivityType.Type_一次性活动:
                return "events_title_btn_b2";
            default:
                return string.Empty;
        }
    }
    private void setTypeSprite()
    {
        // Uses the first module's type for the whole group, even if that module is disabled or
        // completed. An empty list or an unmatched type leaves the sprite unchanged.
        if (activityModules.Count > 0)
        {
            switch ((com.welnora.module.activity.ActivityModule.ActivityType)activityModules[0].type)
            {
                case com.welnora.module.activity.ActivityModule.ActivityType.Type_日常活动:
                    typeSprite.spriteName = "events_name_richang";
                    break;
                case com.welnora.module.activity.ActivityModule.ActivityType.Type_新服活动:
                    typeSprite.spriteName = "events_name_xinfu";
                    break;
                case com.welnora.module.activity.ActivityModule.ActivityType.Type_一次性活动:
                    typeSprite.spriteName = "events_name_yici";
                    break;
            }
        }
    }
    /// <summary>
    /// 首次进入显示动画
    /// </summary>
    private void showPrefabAnimation()
    {
        // Hides the shown tabs while the activity UI slides in; showTabsAnimation shows them
        // again.
        for (int i = 0; i < showCount; i++)
        {
            toggles[i].gameObject.SetActive(false);
        }
        // Sets the start position before Begin so the first frame already starts at x -1000. The
        // tween then eases to x -100 over 0.2 s after a 0.1 s delay.
        currentActivityUi.transform.localPosition = new Vector3(-1000, -100, 0);
        TweenPosition tweenPosition = TweenPosition.Begin(currentActivityUi.gameObject, 0.2f, new Vector3(-1000, -100, 0));
        tweenPosition.delay = 0.1f;
        tweenPosition.to = new Vector3(-100, -100, 0);
        tweenPosition.method = UITweener.Method.EaseOut;
        // Brings the tabs back at 0.28 s, just before the slide ends at 0.3 s. Invoke looks the
        // method up by name, so its name must match.
        Invoke("showTabsAnimation", 0.28f);
        isFirstIn = false;
    }
    /// <summary>
    /// 显示标签动画
    /// </summary>
    private void showTabsAnimation()
    {
        // Re-shows the first showCount tabs that showPrefabAnimation hid.
        for (int i = 0; i < showCount; i++)
        {
            toggles[i].gameObject.SetActive(true);
        }
        // Expects at least two TweenRotation components on toggleSprite1; both restart from their
        // first frame.
        TweenRotation[] tweenRotations = toggleSprite1.transform.GetComponents<TweenRotation>();
        tweenRotations[0].ResetToBeginning();
        tweenRotations[0].PlayForward();
        tweenRotations[1].ResetToBeginning();
        tweenRotations[1].PlayForward();

        // Each of toggles 2 to 5 is snapped to its start point and eased about 165 px to the right
        // in 0.3 s (toggle2 goes from x 230 to 397). These tweens also run on tabs that stay
        // hidden.
        toggle2.transform.localPosition = new Vector3(230, 21, 0);
        TweenPosition tweenPosition2 = TweenPosition.Begin(toggle2.gameObject, 0.3f,new Vector3(230, 21, 0));
        tweenPosition2.delay = 0;
        tweenPosition2.to = new Vector3(397, 21, 0);
        tweenPosition2.method = UITweener.Method.EaseOut;
        toggle3.transform.localPosition = new Vector3(248, -52, 0);
        TweenPosition tweenPosition3 = TweenPosition.Begin(toggle3.gameObject, 0.3f, new Vector3(248, -52, 0));
        tweenPosition3.delay = 0;
        tweenPosition3.to = new Vector3(413, -52, 0);
        tweenPosition3.method = UITweener.Method.EaseOut;
        toggle4.transform.localPosition = new Vector3(240, -129, 0);
        TweenPosition tweenPosition4 = TweenPosition.Begin(toggle4.gameObject, 0.3f, new Vector3(240, -129, 0));
        tweenPosition4.delay = 0;
        tweenPosition4.to = new Vector3(405, -129, 0);
        tweenPosition4.method = UITweener.Method.EaseOut;
        toggle5.transform.localPosition = new Vector3(180, -209, 0);
        TweenPosition tweenPosition5 = TweenPosition.Begin(toggle5.gameObject, 0.3f, new Vector3(180, -209, 0));
        tweenPosition5.delay = 0;
        tweenPosition5.to = new Vector3(345, -209, 0);
        tweenPosition5.method = UITweener.Method.EaseOut;
    }
    #endregion
}
