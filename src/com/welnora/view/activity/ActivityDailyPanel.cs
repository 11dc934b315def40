/*
 * Drives a five-tab daily-activity panel that shows one content prefab at a time. Each OnEnable
 * looks up the tab objects, resets selection to the first tab and hides the tabs. It then loads
 * the first tab's prefab and sets each tab's badge from the controller's award check for that
 * tab's subtype. The tabs are revealed and tweened in 0.28 seconds later. A tab click replaces the
 * current prefab with the clicked tab's prefab, and only the first prefab after each enable slides
 * in.
 */
using UnityEngine;
using com.welnora.module.activity;
using com.welnora.view.activity;
using LitJson;
using com.welnora.module.user;

namespace com.welnora.view.activity
{
	public class ActivityDailyPanel : MonoBehaviour
	{
		private UISprite toggleSprite1;
		private UIToggle toggle1;
		private UIToggle toggle2;
		private UIToggle toggle3;
		private UIToggle toggle4;
		private UIToggle toggle5;
		private UISprite tipLogoSprite1;
		private UISprite tipLogoSprite2;
		private UISprite tipLogoSprite3;
		private UISprite tipLogoSprite4;
		private UISprite tipLogoSprite5;
		private GameObject currentToggleObj;
		private GameObject currentPrefab;
		private string currentPtah;
		/// <summary>
		/// True until showPrefabAnimation runs, so only the first prefab loaded after an enable is
		/// animated.
		/// </summary>
		private bool isFirstIn = true;
		
		void OnEnable()
		{
			// initData must run first, because initUI relies on the toggle and badge references it
			// looks up and on currentToggleObj, which it sets.
			initData();
			initUI();
		}
		
		private void initData()
		{
			toggleSprite1 = this.transform.Find("toggleSprite1").GetComponent<UISprite>();
			toggle1 = toggleSprite1.transform.Find("toggle1").GetComponent<UIToggle>();
			toggle2 = this.transform.Find("toggle2").GetComponent<UIToggle>();
			toggle3 = this.transform.Find("toggle3").GetComponent<UIToggle>();
			toggle4 = this.transform.Find("toggle4").GetComponent<UIToggle>();
			toggle5 = this.transform.Find("toggle5").GetComponent<UIToggle>();
			tipLogoSprite1 = toggle1.transform.Find("tipLogoSprite").GetComponent<UISprite>();
			tipLogoSprite2 = toggle2.transform.Find("tipLogoSprite").GetComponent<UISprite>();
			tipLogoSprite3 = toggle3.transform.Find("tipLogoSprite").GetComponent<UISprite>();
			tipLogoSprite4 = toggle4.transform.Find("tipLogoSprite").GetComponent<UISprite>();
			tipLogoSprite5 = toggle5.transform.Find("tipLogoSprite").GetComponent<UISprite>();

			// Every enable starts back on the first tab, whichever tab was open before.
			toggle1.value = true;
			toggle2.value = false;
			toggle3.value = false;
			toggle4.value = false;
			toggle5.value = false;
			isFirstIn = true;
			currentToggleObj = toggle1.gameObject;

			toggleSprite1.gameObject.SetActive(false);
			toggle2.gameObject.SetActive(false);
			toggle3.gameObject.SetActive(false);
			toggle4.gameObject.SetActive(false);
			toggle5.gameObject.SetActive(false);

			// The tabs stay hidden until this delayed call re-activates and animates them.
			Invoke("showTabsAnimation", 0.28f);

		}
		
		private void initUI()
		{
			showPrefab();

			// Each flag decides whether the badge on the matching tab is visible, in tab order 1
			// to 5.
			bool boolVarEQ1 = GameData.Instance.controller.getAwardSubType (ActivityModule.SubType.Type_BOSS出没);
			bool boolVarEQ2 = GameData.Instance.controller.getAwardSubType (ActivityModule.SubType.Type_金牌卖家);
			bool boolVarEQ3 = GameData.Instance.controller.getAwardSubType (ActivityModule.SubType.Type_任务达人);
			bool boolVarEQ4 = GameData.Instance.controller.getAwardSubType (ActivityModule.SubType.Type_黑市宝藏);
			bool boolVarEQ5 = GameData.Instance.controller.getAwardSubType (ActivityModule.SubType.Type_黄金装甲);

			showHideTipLogo (tipLogoSprite1, boolVarEQ1);
			showHideTipLogo (tipLogoSprite2, boolVarEQ2);
			showHideTipLogo (tipLogoSprite3, boolVarEQ3);
			showHideTipLogo (tipLogoSprite4, boolVarEQ4);
			showHideTipLogo (tipLogoSprite5, boolVarEQ5);
		}
		
		void OnDestroy()
		{
		}

		private void showPrefab()
		{
			// The old prefab is destroyed before the new one is added, so only one content prefab
			// exists at a time.
			NGUITools.Destroy (currentPrefab);
			// The tab is matched by object name. If the touched object matches no tab, currentPtah
			// keeps its previous value and the same prefab is loaded again.
			if (currentToggleObj.name == toggle1.name) {
				currentPtah = "prefabs/activity/ActivityDailyBSCMPrefab";
			}else if (currentToggleObj.name == toggle2.name) {
				currentPtah = "prefabs/activity/ActivityDailyJPMJPrefab";
			}else if (currentToggleObj.name == toggle3.name) {
				currentPtah = "prefabs/activity/ActivityDailyRWDRPrefab";
			}else if (currentToggleObj.name == toggle4.name) {
				currentPtah = "prefabs/activity/ActivityDailyHSBZPrefab";
			}else if (currentToggleObj.name == toggle5.name) {
				currentPtah = "prefabs/activity/ActivityDailyHJZJPrefab";
			}
			
			GameObject prefab = Resources.Load(currentPtah) as GameObject;
			currentPrefab = NGUITools.AddChild (this.gameObject,prefab);
			currentPrefab.transform.localPosition = new Vector3(-100f, -100f, 0f);

			// After the first load this is false, so prefabs opened from later tab clicks appear
			// directly at (-100, -100).
			if (isFirstIn) {
				showPrefabAnimation();
			}
		}
		
		public void onTabBtnClick()
		{
			// The object under the current touch is taken as the selected tab, so this handler
			// expects to be wired to the tab objects.
			currentToggleObj = UICamera.currentTouch.current;
			showPrefab();
			
		}
		
		public void destroyPrefab()
		{
			// Clearing the reference lets repeated calls do nothing.
			if (currentPrefab)
			{
				NGUITools.Destroy(currentPrefab);
				currentPrefab = null;
			}
		}

		private void showHideTipLogo(UISprite tipLogo,bool isShow)
		{
			if (isShow) {
				tipLogo.gameObject.SetActive (true);
			}else {
				tipLogo.gameObject.SetActive (false);
			}
		}
		
		private void showPrefabAnimation()
		{
			// The prefab starts 900 units left of its resting x and eases back to -100 over 0.2
			// seconds, after a 0.1 second delay.
			currentPrefab.transform.localPosition = new Vector3 (-1000f, -100f, 0f);

			TweenPosition tweenPosition = TweenPosition.Begin(currentPrefab.gameObject, 0.2f, new Vector3(-1000f, -100f, 0f));
			tweenPosition.delay = 0.1f;
			tweenPosition.to = new Vector3(-100f, -100f, 0f);
			tweenPosition.method = UITweener.Method.EaseOut;
			isFirstIn = false;
		}

		private void showTabsAnimation()
		{
			toggleSprite1.gameObject.SetActive(true);
			toggle2.gameObject.SetActive(true);
			toggle3.gameObject.SetActive(true);
			toggle4.gameObject.SetActive(true);
			toggle5.gameObject.SetActive(true);

			// At least two TweenRotation components are expected on toggleSprite1. Both are played
			// together.
			TweenRotation[] tweenRotations = toggleSprite1.transform.GetComponents<TweenRotation>();
			tweenRotations[0].Play();
			tweenRotations[1].Play();

			// Each tab is placed at its start offset before tweening, so the slide restarts the
			// same way on every enable. It then moves right by 165 units in 0.3 seconds (167 for
			// toggle2, 230 to 397).
			toggle2.transform.localPosition = new Vector3(230f,-43f,0f);
			TweenPosition tweenPosition2 = TweenPosition.Begin(toggle2.gameObject, 0.3f, new Vector3(230f,-43f,0f));
			tweenPosition2.delay = 0f;
			tweenPosition2.to = new Vector3(397f,-43f,0f);
			tweenPosition2.method = UITweener.Method.EaseOut;

			toggle3.transform.localPosition = new Vector3(248f,-116f,0f);
			TweenPosition tweenPosition3 = TweenPosition.Begin(toggle3.gameObject, 0.3f, new Vector3(248f,-116f,0f));
			tweenPosition3.delay = 0f;
			tweenPosition3.to = new Vector3(413f,-116f,0f);
			tweenPosition3.method = UITweener.Method.EaseOut;

			toggle4.transform.localPosition = new Vector3(240f,-193f,0f);
			TweenPosition tweenPosition4 = TweenPosition.Begin(toggle4.gameObject, 0.3f, new Vector3(240f,-193f,0f));
			tweenPosition4.delay = 0f;
			tweenPosition4.to = new Vector3(405f,-193f,0f);
			tweenPosition4.method = UITweener.Method.EaseOut;

			toggle5.transform.localPosition = new Vector3(180f,-273f,0f);
			TweenPosition tweenPosition5 = TweenPosition.Begin(toggle5.gameObject, 0.3f, new Vector3(180f,-273f,0f));
			tweenPosition5.delay = 0f;
			tweenPosition5.to = new Vector3(345f,-273f,0f);
			tweenPosition5.method = UITweener.Method.EaseOut;
		}
	}
}
