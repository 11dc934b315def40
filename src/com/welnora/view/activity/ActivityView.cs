/*
 * Runs the activity screen: three category tabs on a button bar, each backed by one controller
 * list, plus an ActivityToggleGroup that shows that category's activities on one of three panels.
 * loadData records the requested type and subtype, finds the UI pieces and subscribes to messages.
 * It then either requests the activity list or builds the tabs at once from cached data. showPanel
 * decides which tabs are visible, picks the current tab and reloads the group; the list reply
 * feeds back into showPanel, and update messages into the group's updateUI. The button bar widens
 * step by step until it fits the visible tabs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.welnora.view.activity
{
    public class ActivityView : MonoBehaviour
    {
        UISprite barBgSprite;
        UIToggle toggle1;
        UIToggle toggle2;
        UIToggle toggle3;
        UISprite tipLogoSprite1;
        UISprite tipLogoSprite2;
        UISprite tipLogoSprite3;
        UISprite stateSprite;
        UISprite returnBtn;
        /// <summary>
        /// Number of visible category tabs; showBtnBarAnimation widens the bar to 102 + 100 per
        /// tab.
        /// </summary>
        int toggleCount = 3;
        Transform dailyPanel;
        Transform oncePanel;
        Transform newPanel;
        /// <summary>
        /// Tab chosen last; showPanel compares its name with the three toggles' names, so those
        /// names must differ.
        /// </summary>
        GameObject currentToggle;
        Transform currentPanel;
        bool isFirstIn = true;
        bool isOpen = false;//防止退出界面时重新打开，重新打开时调用start方法。
        /// <summary>
        /// Set once a tab is clicked here or inside the toggle group. After that, showPanel keeps
        /// currentToggle and loads the group without a preferred subtype.
        /// </summary>
        bool isTabClicked = false;
        com.welnora.module.activity.ActivityModule.SubType activitySubType;
        com.welnora.module.activity.ActivityModule.ActivityType activityType;
	
        #region Start
        // ================================================================================
        void Start () 
        {
            // Skips the default load when loadData already ran before Start, such as when the
            // caller loads right after creating the prefab.
            if (!isOpen)
            {
                loadData(com.welnora.module.activity.ActivityModule.ActivityType.Type_日常活动, com.welnora.module.activity.ActivityModule.SubType.Type_黄金装甲);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void loadData(com.welnora.module.activity.ActivityModule.ActivityType activityType = com.welnora.module.activity.ActivityModule.ActivityType.Type_日常活动, com.welnora.module.activity.ActivityModule.SubType activitySubType = com.welnora.module.activity.ActivityModule.SubType.Type_黄金装甲)
        {
            isOpen = true;
            // Each load starts with no click, so the requested subtype chooses the tab.
            isTabClicked = false;
            this.activitySubType = activitySubType;
            this.activityType = activityType;
            initData();
            initEvent();
            initUI();
        }

        private void initData()
        {
            UIPanel panel = transform.Find("Panel").GetComponent<UIPanel>();

            UISprite btnBar = panel.transform.Find("btnBar").GetComponent<UISprite>();

            barBgSprite = btnBar.transform.Find("barBgSprite").GetComponent<UISprite>();
            toggle1 = btnBar.transform.Find("toggle1").GetComponent<UIToggle>();
            toggle2 = btnBar.transform.Find("toggle2").GetComponent<UIToggle>();
            toggle3 = btnBar.transform.Find("toggle3").GetComponent<UIToggle>();

            tipLogoSprite1 = toggle1.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite2 = toggle2.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite3 = toggle3.transform.Find("tipLogoSprite").GetComponent<UISprite>();

            stateSprite = btnBar.transform.Find("stateSprite").GetComponent<UISprite>();
            returnBtn = btnBar.transform.Find("returnBtn").GetComponent<UISprite>();

            dailyPanel = panel.transform.Find("dailyPanel");
            oncePanel = panel.transform.Find("oncePanel");
            newPanel = panel.transform.Find("newPanel");
            activityToggleGroup = panel.transform.Find("toggleGroup").GetComponent<ActivityToggleGroup>();
            // toggle3 is the starting tab; showPanel replaces it unless a tab has been clicked.
            currentToggle = toggle3.gameObject;
        }
        private void initUI()
        {
            stateSprite.gameObject.SetActive(false);

            // With no cached activities, it only sends a request; onActivityListNotifyResponse
            // builds the tabs when the reply arrives.
            if (GameData.Instance.activityModuleList.Count == 0)
            {
                ServiceManager.Instance().activityService.activityListRequest();
            }
            else
            {
                showPanel();
                showHideTipLogo();
            }
            // Every 0.025 s the bar grows by 30 until showBtnBarAnimation cancels the repeat.
            InvokeRepeating("showBtnBarAnimation", 0.025f, 0.025f);
        }
        private void initEvent()
        {
            // Only the list message is checked; if it is already registered, none of the three
            // handlers is added again.
            if (!MessageManger.hasMessage("activity_list_notify_response"))
            {
                MessageManger.addMessage("activity_list_notify_response", this.onActivityListNotifyResponse, this.gameObject,100000);
                MessageManger.addMessage("activity_update_response", this.onActivityUpdateResponse, this.gameObject,100000);
                MessageManger.addMessage("activityToggleClickedEvent", this.onActivityToggleClicked, this.gameObject, 100000);
            }
        }
        private void OnDestroy()
        {
            // Removes the registrations made for this gameObject, using the same number that was
            // passed when adding.
            MessageManger.remove("activity_list_notify_response", this.gameObject, 100000);
            MessageManger.remove("activity_update_response", this.gameObject, 100000);
            MessageManger.remove("activityToggleClickedEvent", this.gameObject, 100000);
        }
        #endregion

        #region Event Handle
        // ================================================================================
        private void onPlayerDynamicChangeNotify(object[] senders)
        {
            activityToggleGroup.updateUI();
        }
        private void onActivityUpdateResponse(object[] senders)
        {
            // Refreshes the group's tabs in place and keeps the shown activity, without re-running
            // showPanel.
            activityToggleGroup.updateUI();
        }
        private void onActivityListNotifyResponse(object[] datas)
        {
            showPanel();
            showHideTipLogo();
        }
        private void onActivityToggleClicked(params object[] senders)
        {
            
            // After a click inside the group, later showPanel runs keep the current category tab
            // and drop the preferred subtype.
            isTabClicked = true;
        }
        #endregion

        #region private
        // ================================================================================
        ActivityToggleGroup activityToggleGroup;

        private void showPanel()
        {
            // Lists are fetched by numeric type: 1 decides the first tab's visibility, 3 the
            // second and 2 the third.
            List<com.welnora.module.activity.ActivityModule> dailyModules = GameData.Instance.controller.getActivitys(1);
            List<com.welnora.module.activity.ActivityModule> oncewModules = GameData.Instance.controller.getActivitys(3);
            List<com.welnora.module.activity.ActivityModule> newModules = GameData.Instance.controller.getActivitys(2);
            // Starts with all three tabs visible, then hides each one whose list is null, empty or
            // has no usable module. For example, if only list 2 qualifies, toggleCount ends at 1.
            toggleCount = 3;
            toggle1.gameObject.SetActive(true);
            toggle2.gameObject.SetActive(true);
            toggle3.gameObject.SetActive(true);
            if (dailyModules == null || dailyModules.Count == 0 || !checkActivitys(dailyModules))
            {
                toggle1.gameObject.SetActive(false);
                toggleCount--;
            }
			
            if (oncewModules == null || oncewModules.Count == 0||!checkActivitys(oncewModules))
            {
                toggleCount--;
                toggle2.gameObject.SetActive(false);
            }
			
            if (newModules == null || newModules.Count == 0||!checkActivitys(newModules))
            {
                toggleCount--;
                toggle3.gameObject.SetActive(false);
            }
            if (!toggle1.gameObject.activeSelf && !toggle2.gameObject.activeSelf && !toggle3.gameObject.activeSelf)
            {
                Debug.Log("-------------------当前时刻无可用的活动！-------------------------------");

            }
            // Without a click, the tab follows the type of the requested subtype's module, or type
            // 1 when no such module is found.
            if (!isTabClicked)
            {
                com.welnora.module.activity.ActivityModule activityModule = GameData.Instance.controller.getActivityModule((int)activitySubType);

                com.welnora.module.activity.ActivityModule.ActivityType ac = (com.welnora.module.activity.ActivityModule.ActivityType)(activityModule == null ? 1 : activityModule.type);
            
                switch (ac)
                {
                    case com.welnora.module.activity.ActivityModule.ActivityType.Type_新服活动:
                        currentToggle = toggle1.gameObject;
                        break;
                    case com.welnora.module.activity.ActivityModule.ActivityType.Type_一次性活动:
                        currentToggle = toggle2.gameObject;
                        break;
                    case com.welnora.module.activity.ActivityModule.ActivityType.Type_日常活动:
                        currentToggle = toggle3.gameObject;
                        break;
                }
            }
            // Without a click, the chosen tab's list is fetched again and passed with the subtype
            // so the group can preselect it. After a click, the list fetched above is passed and
            // the group falls back to its first tab.
            if (currentToggle.name == toggle1.name)
            {
                if (!isTabClicked)
                {
                    activityToggleGroup.loadData(GameData.Instance.controller.getActivitys(1), activitySubType, newPanel.transform);
                }
                else
                {
                    activityToggleGroup.loadData(dailyModules, newPanel.transform);
                }
                
                currentPanel = newPanel;
            }
            else if (currentToggle.name == toggle2.name)
            {
                if (!isTabClicked)
                {
                    activityToggleGroup.loadData(GameData.Instance.controller.getActivitys(3), activitySubType, oncePanel.transform);
                }
                else
                {
                    activityToggleGroup.loadData(oncewModules, oncePanel.transform);
                }

                currentPanel = oncePanel;
            }
            else if (currentToggle.name == toggle3.name)
            {
                if (!isTabClicked)
                {
                    activityToggleGroup.loadData(GameData.Instance.controller.getActivitys(2), activitySubType, dailyPanel.transform);
                }
                else
                {
                    activityToggleGroup.loadData(newModules, dailyPanel.transform);         
                }
                currentPanel = dailyPanel;
            }
            // Moves the highlight sprite onto the current tab.
            showStateSprite();
        }
        /// <summary>
        /// 检查activityModules中是否存在一个有效的活动
        /// </summary>
        /// <param name="activityModules"></param>
        /// <returns></returns>
        private bool checkActivitys(List<com.welnora.module.activity.ActivityModule> activityModules)
        {
            bool jil = false;
            
            // Applies the same two filters as ActivityToggleGroup.initUI and stops at the first
            // usable module; an empty list returns false.
            for(int i = 0;i<activityModules.Count;i++)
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
                jil = true;
                break;
            }

            return jil;
        }
        private void showStateSprite()
        {
            stateSprite.transform.localPosition = currentToggle.transform.localPosition;
        }


        public void onTabClick()
        {
            // Takes the clicked object from UICamera's current touch, so it expects to be called
            // from an NGUI click on one of the tab objects.
            GameObject go = UICamera.currentTouch.current;
            isTabClicked = true;
            //当选中的departActivity不为当前departActivity时
            if (currentToggle.name != go.name)
            {       
                currentToggle = go;
                showPanel();
            }
        }
       
        public void onCloseBtnClick()
        {
            // Leaves this prefab and opens the main view on the map layer.
            Singleton<SceneManger>.Instance.exit("prefabs/activity/ActivityViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode());
        }
        private void showHideTipLogo()
        {
            // All three logos start hidden. Each award module then lights the logo of the tab
            // whose list has its type: 1 for the first, 3 for the second and 2 for the third.
            tipLogoSprite1.gameObject.SetActive(false);
            tipLogoSprite2.gameObject.SetActive(false);
            tipLogoSprite3.gameObject.SetActive(false);
            List<com.welnora.module.activity.ActivityModule> activityModules = GameData.Instance.awardActivityModuleList;
			
            foreach (com.welnora.module.activity.ActivityModule activityModule in activityModules)
            {
                if (activityModule.type == 1)
                {
                    tipLogoSprite1.gameObject.SetActive(true);
                }
                else if (activityModule.type == 3)
                {
                    tipLogoSprite2.gameObject.SetActive(true);
                }
                else if (activityModule.type == 2)
                {
                    tipLogoSprite3.gameObject.SetActive(true);
                }
            }
		
        }
        private void showBtnBarAnimation()
        {
            // While the list request is pending, toggleCount keeps its previous value (3 at
            // first), so the bar grows toward 402. The final width can overshoot the target by up
            // to 29.
            barBgSprite.width += 30;
            // IsInvoking() with no arguments is true while any invoke is pending on this
            // behaviour. Once the target is reached, the highlight appears and CancelInvoke ends
            // the repeat.
            if (IsInvoking() && barBgSprite.width >= 102 + toggleCount * 100)
            {
                stateSprite.gameObject.SetActive(true);
                showStateSprite();
                CancelInvoke();
            }
        }
        #endregion
    }
}
