/*
 * Shows a tip screen after a battle-school unlock and sends the player back to the battle view
 * when they tap the background. loadData is the entry point. It stores the requested ShowType,
 * finds the labels and the background under Panel/Panel2, wires the click, and then switches the
 * labels on or off. On a tap, the handler closes this prefab, the PK view and the PK opening
 * animation. It then enters the battle view on the map layer and broadcasts "pkOutEvent".
 */
using UnityEngine;

/// <summary>
/// 战斗学校解锁成功界面
/// </summary>
public class BattleSchoolUnlockSuccessView : BaseMonoBehaviour {

		private Transform blackBgSprite;

		private string oneLine;
		private string twoLine;
		private string threeLine;

		private UILabel oneLineLabel;
		private UILabel twoLineLabel;
		private UILabel threeLineLabel;
	
		/// <summary>
		/// Set only by loadData and read once by initUI to choose which labels stay visible.
		/// </summary>
		private BattleSchoolUnlockSuccessView.ShowType showType;

		/// <summary>
		/// 困难战斗书院下
		/// </summary>
		private UILabel defficuteButtleTipLabel;

		/// <summary>
		/// 军事西塔下
		/// </summary>
		private UILabel militaryButtleTipLabel;
		/// <summary>
		/// LastSmallSchool shows the three line labels. Each of the other two values shows only its
		/// own tip label.
		/// </summary>
		public enum ShowType {
				/**
				 *根据类型的选取，显示不同的信息
				 *1）第二关解锁困难战斗书院提示
				 *2）战斗家最后一个小关通关的时候的提示解锁军事戏塔
				 * 
				 */
				LastSmallSchool,
				TipUnlockDefficultSchool,
				TipUnlockMilitaryBattle
		}

		/// <summary>
		/// The order matters because initEvent and initUI both dereference fields that initData
		/// fills. Running either of them first would hit null references.
		/// </summary>
		public void loadData (ShowType showType) {
				this.showType = showType;
				this.initData();
				this.initEvent();
				this.initUI();
		}

		private void initData () {
				// The Find paths must match the prefab's hierarchy, or GetComponent is called on a
				// null transform.
				Transform t = this.transform.Find("Panel");
				Transform t1 = t.Find("Panel2");
				this.oneLineLabel = t1.Find("oneLineLabel").GetComponent<UILabel>();
				this.twoLineLabel = t1.Find("twoLineLabel").GetComponent<UILabel>();
				this.threeLineLabel = t1.Find("threeLineLabel").GetComponent<UILabel>();
				this.defficuteButtleTipLabel = t1.Find("defficuteButtleTipLabel").GetComponent<UILabel>();
				this.militaryButtleTipLabel = t1.Find("militaryButtleTipLabel").GetComponent<UILabel>();
				this.blackBgSprite = t.Find("blackBgSprite");
		}

		private void initEvent () {
				// Assigning onClick rather than adding to it replaces any earlier handler, so a
				// second loadData does not stack duplicate exits.
				UIEventListener.Get(this.blackBgSprite.gameObject).onClick = this.onBgClick;
		}

		private void onBgClick (GameObject go) {
				// Closes this tip first, then the PK screens under it, before entering the battle
				// view. The view is entered without a parent callback (null) and with the final
				// flag set to true.
				Singleton<SceneManger>.Instance.exit("prefabs/battle/BattleSchoolUnlockSuccessPrefab");
				Singleton<SceneManger>.Instance.exit("prefabs/pk/PKViewPrefab");
				Singleton<SceneManger>.Instance.exit("prefabs/pk/animation/PKOpenAnimationPrefab");
				Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
				// 回到战斗界面
				MessageManger.sendMessage("pkOutEvent", new object[]{});
		}

		/// <summary>
		/// Every case sets all five labels explicitly, so the result does not depend on their state
		/// in the prefab. The default hides all of them for any value outside the three named ones.
		/// </summary>
		private void initUI () {
				switch (this.showType) {
				case ShowType.LastSmallSchool:
						this.oneLineLabel.gameObject.SetActive(true);
						this.twoLineLabel.gameObject.SetActive(true);
						this.threeLineLabel.gameObject.SetActive(true);
						this.defficuteButtleTipLabel.gameObject.SetActive(false);
						this.militaryButtleTipLabel.gameObject.SetActive(false);
						break;

				case ShowType.TipUnlockMilitaryBattle:
						this.oneLineLabel.gameObject.SetActive(false);
						this.twoLineLabel.gameObject.SetActive(false);
						this.threeLineLabel.gameObject.SetActive(false);
						this.defficuteButtleTipLabel.gameObject.SetActive(false);
						this.militaryButtleTipLabel.gameObject.SetActive(true);
						break;
				case ShowType.TipUnlockDefficultSchool:
						this.oneLineLabel.gameObject.SetActive(false);
						this.twoLineLabel.gameObject.SetActive(false);
						this.threeLineLabel.gameObject.SetActive(false);
						this.defficuteButtleTipLabel.gameObject.SetActive(true);
						this.militaryButtleTipLabel.gameObject.SetActive(false);
						break;
				default:
						this.oneLineLabel.gameObject.SetActive(false);
						this.twoLineLabel.gameObject.SetActive(false);
						this.threeLineLabel.gameObject.SetActive(false);
						this.defficuteButtleTipLabel.gameObject.SetActive(false);
						this.militaryButtleTipLabel.gameObject.SetActive(false);
						break;
				}
		}
}
