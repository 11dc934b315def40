/*
 * Hosts the activity screen's five tabs and loads one content prefab at a time as a child of this
 * object. On each OnEnable it re-caches the toggles, selects the first tab and hides the tab row.
 * It then schedules showTabsAnimation after 0.28 seconds, and initUI loads the first tab's prefab
 * and shows each tab's tip marker from the controller's getAwardSubType. A tab click stores the
 * clicked object in currentToggleObj and reloads through showPrefab, which destroys the previous
 * instance first. isFirstIn makes only the first prefab loaded after enabling slide in; later tab
 * switches place it directly.
 */
using UnityEngine;
using com.welnora.module.activity;

namespace com.welnora.view.activity
{
    public class ActivityNewPanel : MonoBehaviour
    {
        /// <summary>
        /// tab
        /// </summary>
        private UISprite toggleSprite1;
        /// <summary>
        /// toggles
        /// </summary>
        private UIToggle toggle1;
        private UIToggle toggle2;
        private UIToggle toggle3;
        private UIToggle toggle4;
        private UIToggle toggle5;
        /// <summary>
        /// tiplogo
        /// </summary>
        private UISprite tipLogoSprite1;
        private UISprite tipLogoSprite2;
        private UISprite tipLogoSprite3;
        private UISprite tipLogoSprite4;
        private UISprite tipLogoSprite5;

        //------------------------------
        /// <summary>
        /// 当前prefab
        /// </summary>
        private GameObject currentPrefab;
        /// <summary>
        /// The tab whose prefab is loaded. showPrefab picks the path by comparing this object's
        /// name with the toggles' names.
        /// </summary>
        private GameObject currentToggleObj;
        private string currentPtah;
        /// <summary>
        /// Set to true in initData on each enable, and cleared by showPrefabAnimation after the
        /// first slide-in.
        /// </summary>
        private bool isFirstIn = true;
        void OnEnable()
        {
            initData();
            initUI();
        }

        /// <summary>
        /// data
        /// </summary>
        private void initData()
        {
            //--------------------
            toggleSprite1 = transform.Find("toggleSprite1").GetComponent<UISprite>();
            // toggle1 is nested under toggleSprite1 while the others are direct children, so
            // hiding or showing toggleSprite1 also hides or shows tab 1.
            toggle1 = toggleSprite1.transform.Find("toggle1").GetComponent<UIToggle>();
            toggle2 = transform.Find("toggle2").GetComponent<UIToggle>();
            toggle3 = transform.Find("toggle3").GetComponent<UIToggle>();
            toggle4 = transform.Find("toggle4").GetComponent<UIToggle>();
            toggle5 = transform.Find("toggle5").GetComponent<UIToggle>();
            //-------------------
            tipLogoSprite1 = toggle1.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite2 = toggle2.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite3 = toggle3.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite4 = toggle4.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            tipLogoSprite5 = toggle5.transform.Find("tipLogoSprite").GetComponent<UISprite>();

            // The selection is reset on every enable, so reopening the panel always starts on the
            // first tab.
            toggle1.value = true;
            toggle2.value = false;
            toggle3.value = false;
            toggle4.value = false;
            toggle5.value = false;
            currentToggleObj = toggle1.gameObject;
            //showAllOff-------------------------
	        isFirstIn = true;
            // The tabs start hidden and only appear when showTabsAnimation runs.
            toggleSprite1.gameObject.SetActive(false);
            toggle2.gameObject.SetActive(false);
            toggle3.gameObject.SetActive(false);
            toggle4.gameObject.SetActive(false);
            toggle5.gameObject.SetActive(false);
            // Invoke calls the method by its name after 0.28 seconds, so renaming
            // showTabsAnimation requires changing this string too.
            Invoke("showTabsAnimation",0.28f);
        }
        /// <summary>
        /// ui
        /// </summary>
        private void initUI()
        {
            // The prefab is loaded before the tip markers are updated.
            showPrefab();
            //showTipLogo
            bool b1 = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_在线送礼);
            bool b2 = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_军备竞赛);
            bool b3 = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_风暴来袭);
            bool b4 = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_超级装甲);
            bool b5 = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_军衔飙升);

            showHideTipLogo(tipLogoSprite1, b1);
            showHideTipLogo(tipLogoSprite2, b2);
            showHideTipLogo(tipLogoSprite3, b3);
            showHideTipLogo(tipLogoSprite4, b4);
            showHideTipLogo(tipLogoSprite5, b5);
        }
        /// <summary>
        /// ondestroy
        /// </summary>
        void OnDestroy()
        {
        }

        /// <summary>
        /// showpre
        /// </summary>
        private void showPrefab()
        {
           // The previous content is destroyed on every call, so only one tab prefab exists at a
           // time.
           NGUITools.Destroy(currentPrefab);
            
           // If the current object's name matches no toggle, currentPtah keeps its previous value
           // and the same prefab is reloaded.
           if (currentToggleObj.name == toggle1.name)
           {
               currentPtah = "prefabs/activity/ActivityNewZXSLPrefab";
           }
           else if (currentToggleObj.name == toggle2.name)
           {
               currentPtah = "prefabs/activity/ActivityNewJBJSPrefab";
           }
           else if (currentToggleObj.name == toggle3.name)
           {
               currentPtah = "prefabs/activity/ActivityNewFBLXPrefab";
           }
           else if (currentToggleObj.name == toggle4.name)
           {
               currentPtah = "prefabs/activity/ActivityNewCJZJPrefab";
           }
           else if (currentToggleObj.name == toggle5.name)
           {
               currentPtah = "prefabs/activity/ActivityNewJXBSPrefab";
           }
           GameObject perfabGb = Resources.Load(currentPtah) as GameObject;
           // The instance is parented to this panel and placed at (-100, -100, 0), which is also
           // the target of the slide-in tween.
           currentPrefab = NGUITools.AddChild(gameObject, perfabGb);
           currentPrefab.transform.localPosition = new Vector3(-100, -100, 0);
            if (isFirstIn)
            {
                showPrefabAnimation();
            }
	       
        }
        /// <summary>
        /// 开始按钮事件
        /// </summary>
        public void onTabBtnClick()
        {
            // NGUI's current touch object is the clicked tab, so this handler must be attached to
            // the toggle objects.
            currentToggleObj = UICamera.currentTouch.current;
            showPrefab();
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void destroyPrefab()
        {
            // Uses Unity's object truthiness and then clears the field, so repeated calls do
            // nothing.
            if (currentPrefab)
            {
                NGUITools.Destroy(currentPrefab);
                currentPrefab = null;
            }
        }
        /// <summary>
        /// 显示隐藏tiplogo
        /// </summary>
        /// <param name="tipLogo"></param>
        /// <param name="isShow"></param>
        private void showHideTipLogo(UISprite tipLogo, bool isShow)
        {
            if (isShow)
            {
                tipLogo.gameObject.SetActive(true);
            }
            else
            {
                tipLogo.gameObject.SetActive(false);
            } 
        }
        /// <summary>
        /// 开始play动画
        /// </summary>
        private void showPrefabAnimation()
        {
            // The prefab starts off to the left at x -1000 and tweens to x -100 over 0.2 seconds
            // after a 0.1 second delay, using EaseOut.
            currentPrefab.transform.localPosition = new Vector3(-1000, -100, 0);
            TweenPosition tp1 = TweenPosition.Begin(currentPrefab.gameObject, 0.2f, new Vector3(-1000,-100,0));
            tp1.delay = 0.1f;
            tp1.to = new Vector3(-100, -100, 0);
            tp1.method = UITweener.Method.EaseOut;
	        isFirstIn = false;
        }
        /// <summary>
        /// 开始play动画
        /// </summary>
        private void showTabsAnimation()
        {
            toggleSprite1.gameObject.SetActive(true);
            toggle2.gameObject.SetActive(true);
            toggle3.gameObject.SetActive(true);
            toggle4.gameObject.SetActive(true);
            toggle5.gameObject.SetActive(true);

            // toggleSprite1 must carry at least two TweenRotation components; both are played
            // together.
            TweenRotation[] trList = toggleSprite1.transform.GetComponents<TweenRotation>();
            trList[0].Play();
            trList[1].Play();
            // Each tab is snapped to a start point and then tweens about 165 units to the right
            // over 0.3 seconds; for example, tab 2 moves from x 230 to x 397.
            toggle2.transform.localPosition = new Vector3(230, -43, 0);
            TweenPosition tp2 = TweenPosition.Begin(toggle2.gameObject, 0.3f, new Vector3(230, -43, 0));
            tp2.delay = 0.0f;
            tp2.to = new Vector3(397,-43,0);
            tp2.method = UITweener.Method.EaseOut;
            toggle3.transform.localPosition = new Vector3(248,-116,0);
            TweenPosition tp3 = TweenPosition.Begin(toggle3.gameObject, 0.3f, new Vector3(248, -116, 0));
            tp3.delay = 0.0f;
            tp3.to = new Vector3(413,-116,0);
            tp3.method = UITweener.Method.EaseOut;
            toggle4.transform.localPosition = new Vector3(240,-193,0);
            TweenPosition tp4 = TweenPosition.Begin(toggle4.gameObject, 0.3f, new Vector3(240, -193, 0));
            tp4.delay = 0.0f;
            tp4.to = new Vector3(405,-193,0);
            tp4.method = UITweener.Method.EaseOut;
            toggle5.transform.localPosition = new Vector3(180,-273,0);
            TweenPosition tp5 = TweenPosition.Begin(toggle5.gameObject, 0.3f, new Vector3(180, -273, 0));
            tp5.delay = 0.0f;
            tp5.to = new Vector3(345,-273,0);
            tp5.method = UITweener.Method.EaseOut;
        }
        
    }
}
