/*
 * Hosts the four one-time activity tabs and loads one activity prefab under itself for the
 * selected tab. Every OnEnable resets to the first tab and hides the tabs. It then schedules
 * showTabsAnimation for 0.28 seconds later to reveal and slide them in, loads the first tab's
 * prefab with a slide-in, and sets each tab's tip logo from getAwardSubType. Clicking a tab
 * destroys the current prefab and loads the one matching the clicked object's name. Only the first
 * load after enabling is animated, because showPrefabAnimation clears isFirstIn.
 */
using System;
using com.welnora.module.activity;
using LitJson;
using UnityEngine;

namespace com.welnora.view.activity
{
    public class ActivityOncePanel : MonoBehaviour
    {
        private UISprite toggleSprite1;
        private UIToggle toggle1;
        private UIToggle toggle2;
        private UIToggle toggle3;
        private UIToggle toggle4;

        private UISprite tipLogoSprite1;
        private UISprite tipLogoSprite2;
        private UISprite tipLogoSprite3;
        private UISprite tipLogoSprite4;

        /// <summary>
        /// Toggle object whose name selects the prefab path in showPrefab; set to toggle1 on enable
        /// and to the touched object on tab clicks.
        /// </summary>
        private GameObject currentToggleObj;
        /// <summary>
        /// Instance created by showPrefab; replaced on every tab change and cleared by
        /// destroyPrefab.
        /// </summary>
        private GameObject currentPrefab;
        /// <summary>
        /// Resources path of the last loaded prefab; if the current toggle matches none of the four
        /// names, it keeps its old value and that prefab is loaded again.
        /// </summary>
        private string currentPtah;
        /// <summary>
        /// True until the first prefab slide-in has run; initData sets it back to true on each
        /// enable.
        /// </summary>
        private bool isFirstIn = true;

        /// <summary>
        /// Runs on every enable, not just once, so the panel restarts from the first tab each time
        /// it is shown.
        /// </summary>
        private void OnEnable()
        {
            this.initData();
            this.initUI();
        }

        private void initData()
        {
            this.toggleSprite1 = transform.Find("toggleSprite1").GetComponent<UISprite>();
            // toggle1 sits under toggleSprite1 while the other toggles are direct children, so
            // hiding or showing toggleSprite1 hides or shows toggle1 as well.
            this.toggle1 = this.toggleSprite1.transform.Find("toggle1").GetComponent<UIToggle>();
            this.toggle2 = transform.Find("toggle2").GetComponent<UIToggle>();
            this.toggle3 = transform.Find("toggle3").GetComponent<UIToggle>();
            this.toggle4 = transform.Find("toggle4").GetComponent<UIToggle>();

            this.tipLogoSprite1 = this.toggle1.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            this.tipLogoSprite2 = this.toggle2.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            this.tipLogoSprite3 = this.toggle3.transform.Find("tipLogoSprite").GetComponent<UISprite>();
            this.tipLogoSprite4 = this.toggle4.transform.Find("tipLogoSprite").GetComponent<UISprite>();

            // Starts with only the first tab selected, matching currentToggleObj set just below.
            this.toggle1.value = true;
            this.toggle2.value = false;
            this.toggle3.value = false;
            this.toggle4.value = false;
            this.isFirstIn = true;

            this.currentToggleObj = this.toggle1.gameObject;
            // Hidden here and shown again by showTabsAnimation, which Invoke calls 0.28 seconds
            // later by its name as a string, so renaming that method requires changing the string.
            this.toggleSprite1.gameObject.SetActive(false);
            this.toggle2.gameObject.SetActive(false);
            this.toggle3.gameObject.SetActive(false);
            this.toggle4.gameObject.SetActive(false);
            this.Invoke("showTabsAnimation", 0.28f);
        }

        private void initUI()
        {
            // currentToggleObj is already toggle1 from initData, so this loads the first tab's
            // prefab.
            this.showPrefab();

            // Each flag decides whether the matching tab's tip logo is shown, in tab order from
            // toggle1 to toggle4.
            bool isShowBJJZ = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_并肩作战);
            bool isShowFXDR = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_分享达人);
            bool isShowSYYX = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_手有余香);
            bool isShowSCDJ = GameData.Instance.controller.getAwardSubType(ActivityModule.SubType.Type_首充大奖);

            this.showHideTipLogo(this.tipLogoSprite1, isShowBJJZ);
            this.showHideTipLogo(this.tipLogoSprite2, isShowFXDR);
            this.showHideTipLogo(this.tipLogoSprite3, isShowSYYX);
            this.showHideTipLogo(this.tipLogoSprite4, isShowSCDJ);
        }

        void OnDestroy()
        {
        }

        private void showPrefab()
        {
            // Removes the previous instance before loading the next one, so only one activity
            // prefab is kept under the panel.
            NGUITools.Destroy(this.currentPrefab);
            // Matches by object name, so the touched object must carry the same name as one of the
            // four toggles.
            if (this.currentToggleObj.name == this.toggle1.name)
            {
                this.currentPtah = "prefabs/activity/ActivityOnceBJJZPrefab";
            }
            else if (this.currentToggleObj.name == this.toggle2.name)
            {
                this.currentPtah = "prefabs/activity/ActivityOnceFXDRPrefab";
            }
            else if (this.currentToggleObj.name == this.toggle3.name)
            {
                this.currentPtah = "prefabs/activity/ActivityOnceSYYXPrefab";
            }
            else if (this.currentToggleObj.name == this.toggle4.name)
            {
                this.currentPtah = "prefabs/activity/ActivityOnceSCDJPrefab";
            }

            // Loaded from Resources, attached with NGUITools.AddChild and placed at (-100, -100),
            // the same point showPrefabAnimation tweens to.
            UnityEngine.Object obj = Resources.Load(this.currentPtah) as GameObject;
            this.currentPrefab = NGUITools.AddChild(this.gameObject, obj as GameObject);
            this.currentPrefab.transform.localPosition = new Vector3(-100f, -100f, 0);

            if (this.isFirstIn)
            {
                this.showPrefabAnimation();
            }
        }

        public void onTabBtnClick()
        {
            // Takes the object under the current touch, so this handler has to be called from a
            // tab's click event.
            this.currentToggleObj = UICamera.currentTouch.current;
            this.showPrefab();
        }

        public void destroyPrefab()
        {
            // Uses Unity's object truthiness, so a call when nothing is loaded, or a second call,
            // does nothing.
            if (this.currentPrefab)
            {
                NGUITools.Destroy(this.currentPrefab);
                this.currentPrefab = null;
            }
        }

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

        /* ---------------------动画效果--------------------- */

        private void showPrefabAnimation()
        {
            // Starts 900 units left of the resting x of -100 and slides right to (-100, -100) over
            // 0.2 seconds after a 0.1 second delay, easing out.
            this.currentPrefab.transform.localPosition = new Vector3(-1000f, -100f, 0);
            TweenPosition twJoinPosition = TweenPosition.Begin(this.currentPrefab.gameObject, 0.2f,
                new Vector3(-1000f, -100f, 0));
            twJoinPosition.delay = 0.1f;
            twJoinPosition.to = new Vector3(-100f, -100f, 0); //设置tween目标值
            twJoinPosition.method = UITweener.Method.EaseOut;

            // Cleared so later tab switches place the prefab without animation until the next
            // enable.
            this.isFirstIn = false;
        }

        private void showTabsAnimation()
        {
            this.toggleSprite1.gameObject.SetActive(true);
            this.toggle2.gameObject.SetActive(true);
            this.toggle3.gameObject.SetActive(true);
            this.toggle4.gameObject.SetActive(true);

            // Expects at least two TweenRotation components on toggleSprite1 and plays the first
            // two forward.
            TweenRotation[] twRotationToggleSprite1 =
                this.toggleSprite1.transform.gameObject.GetComponents<TweenRotation>();
            twRotationToggleSprite1[0].PlayForward();
            twRotationToggleSprite1[1].PlayForward();

            // Each remaining tab is put at its start point and slides right over 0.3 seconds;
            // toggle2 moves 167 units, from x 230 to 397, while toggle3 and toggle4 move 165.
            this.toggle2.transform.localPosition = new Vector3(230f, -43f, 0);
            TweenPosition twFirstPosition2 =
                TweenPosition.Begin(this.toggle2.gameObject, 0.3f, new Vector3(230f, -43f, 0));
            twFirstPosition2.delay = 0f;
            twFirstPosition2.to = new Vector3(230f + 167f, -43f, 0); //设置tween目标值
            twFirstPosition2.method = UITweener.Method.EaseOut;

            this.toggle3.transform.localPosition = new Vector3(248f, -116f, 0);
            TweenPosition twFirstPosition3 =
                TweenPosition.Begin(this.toggle3.gameObject, 0.3f, new Vector3(248f, -116f, 0));
            twFirstPosition3.delay = 0f;
            twFirstPosition3.to = new Vector3(248f + 165f, -116f, 0); //设置tween目标值
            twFirstPosition3.method = UITweener.Method.EaseOut;

            this.toggle4.transform.localPosition = new Vector3(240f, -193f, 0);
            TweenPosition twFirstPosition4 =
                TweenPosition.Begin(this.toggle4.gameObject, 0.3f, new Vector3(240f, -193f, 0));
            twFirstPosition4.delay = 0f;
            twFirstPosition4.to = new Vector3(240f + 165f, -193f, 0); //设置tween目标值
            twFirstPosition4.method = UITweener.Method.EaseOut;
        }
    }
}
