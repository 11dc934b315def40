/*
 * Shows a timed refine progress bar for one army. loadData binds the widgets, sets the army logo,
 * scales the item in and starts the countdown. Update then fills the bar from elapsed time, and
 * when it is full the view alerts, broadcasts a finish message and exits its own prefab.
 */
using UnityEngine;
using com.welnora.module.army;

namespace com.welnora.view.army.animation {
	public class ArmyRefineAnimation : MonoBehaviour {
		private const int cdTotalTime = 3;

		private UISprite itemSprite;
		private UISprite armyLogoSprite;
		private UISprite gunSprite1;
		private UISprite gunSprite2;
		private UISprite barSprite;
		private UISprite progressBarSprite;
		private UILabel progressValueLabel;

		private ArmyModule armyModule;

		private bool beginCD = false;
		private float beginCDTime = 0.0f;
		private float currentCDTime = 0.0f;

		void Start() {

		}

		void Update() {
			if(beginCD) {
				// The first Update after loadData records the start time, since beginCDTime starts
				// at 0.
				if(beginCDTime == 0)
					beginCDTime = Time.time;

				currentCDTime = Time.time;
				showCDSprite();
			}
		}

		public void loadData(ArmyModule module) {
			this.armyModule = module;
			initData();
			initUI();
		}

		private void initData() {
			UIPanel panel = transform.Find("Panel").GetComponent<UIPanel>();

			itemSprite = panel.transform.Find("itemSprite").GetComponent<UISprite>();
			armyLogoSprite = itemSprite.transform.Find("armyLogoSprite").GetComponent<UISprite>();
			gunSprite1 = panel.transform.Find("gunSprite1").GetComponent<UISprite>();
			gunSprite2 = panel.transform.Find("gunSprite2").GetComponent<UISprite>();
			barSprite = panel.transform.Find("barSprite").GetComponent<UISprite>();
			progressBarSprite = barSprite.transform.Find("progressBarSprite").GetComponent<UISprite>();
			progressValueLabel = barSprite.transform.Find("progressValueLabel").GetComponent<UILabel>();
		}

		private void initUI() {
			beginCD = true;
			armyLogoSprite.spriteName = "103_" + armyModule.armyId;

			showPosChangeEffect();
			// Scales the item back down to zero after cdTotalTime seconds.
			this.Invoke("showPosReturnEffect", cdTotalTime);
		}

		private void showPosChangeEffect() {
			Vector3 vec = new Vector3(1, 1, 1);
			TweenScale.Begin(itemSprite.gameObject, 0.2f, vec);
		}

		public void showPosReturnEffect() {
			Vector3 vec = new Vector3(0, 0, 0);
			TweenScale.Begin(itemSprite.gameObject, 0.2f, vec);
		}

		public void onClick() {
			Singleton<SceneManger>.Instance.exit("prefabs/army/animation/refine/ArmyRefineAnimationPrefab");
		}

		private void showCDSprite() {
			// The bar fills over cdTotalTime minus 1.5, which is 1.5 seconds. After 0.75 s the
			// value is 0.5 and the label shows 50.
			float progressValue = (currentCDTime - beginCDTime) / (cdTotalTime - 1.5f);
			if(progressValue >= 1) {
				// Clearing beginCD first keeps Update from finishing a second time; the bar still
				// receives this frame's value, which may exceed 1.
				beginCD = false;
				animationFinish();
			}

			progressBarSprite.fillAmount = progressValue;
			progressValueLabel.text = "强化中 " + ((int)(progressValue * 100));
		}

		private void animationFinish() {
			GameTools.alert("强化成功");

			MessageManger.sendMessage("armyRefineAnimationFinishEvent", null);

			onClick();
		}
	}
}
