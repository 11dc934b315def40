/*
 * Shows one level tile inside a battle-school chapter. loadData receives the parent chapter item,
 * the level's config module and the level's progress module, which may be null. It caches the
 * child sprites and fetches the progress of the level named by prevId. From those two progress
 * records it decides whether the tile is locked and how many stars to show. The public isLock
 * holds that decision for callers. Clicks go back to the parent's onLevelItemClick with this tile.
 */
using UnityEngine;
using com.welnora.module.battle;

namespace com.welnora.view.battle.school {
	/// <summary>
	/// 战斗学校的单个章节中的每个关卡显示
	/// </summary>
	public class BattleSchoolLevelItem : MonoBehaviour {
	
		/// <summary>
		/// Public, but initData overwrites it from the child named "levelIconSprite" whenever
		/// loadData runs.
		/// </summary>
		public UISprite levelIconSprite;
		private UILabel nameLabel;
		private UISprite lockIconSprite;
		private UISprite star1;
		private UISprite star2;
		private UISprite star3;

		private BattleSchoolItem parentBattleSchoolItem;

		public BattleSchoolModule battleSchoolModule;
		/// <summary>
		/// Null means no progress is recorded for this level. initUI and showStars both branch on
		/// that.
		/// </summary>
		public BattleSchoolInfoModule battleSchoolInfoModule;
		/// <summary>
		/// Progress of the level whose id is battleSchoolModule.prevId. It is null when the
		/// controller finds no record for that id.
		/// </summary>
		private BattleSchoolInfoModule fontSchoolInfoModule;

		public bool isLock = false;

		/// <summary>
		/// 当前关卡id
		/// </summary>
		public int getLevelId () {
				// Reads battleSchoolModule, which loadData normally assigns, so the tile must be
				// loaded first.
				return battleSchoolModule.id;
		}

		void Start () {
		
		}

		/// <summary>
		/// 载入对应关卡的数据
		/// </summary>
		public void loadData (BattleSchoolItem battleSchoolItem, BattleSchoolModule module, BattleSchoolInfoModule infoModule) {
				this.parentBattleSchoolItem = battleSchoolItem;
				this.battleSchoolModule = module;
				this.battleSchoolInfoModule = infoModule;
				// initData must come first, because initUI reads the sprites and
				// fontSchoolInfoModule that it fills.
				this.initData ();
				this.initUI ();
		}

		private void initData () {
				this.levelIconSprite = this.transform.Find("levelIconSprite").GetComponent<UISprite>();
				this.lockIconSprite = this.transform.Find("lockIconSprite").GetComponent<UISprite>();
				this.nameLabel = this.transform.Find("nameLabel").GetComponent<UILabel>();
				this.star1 = this.levelIconSprite.transform.Find("star1").GetComponent<UISprite>();
				this.star2 = this.levelIconSprite.transform.Find("star2").GetComponent<UISprite>();
				this.star3 = this.levelIconSprite.transform.Find("star3").GetComponent<UISprite>();
				// Must run after battleSchoolModule is assigned, since the lookup key is its
				// prevId.
				this.fontSchoolInfoModule = GameData.Instance.controller.getBattleSchoolInfoModule(this.battleSchoolModule.prevId);
				UIEventListener.Get(this.gameObject).onClick = this.onItemClick;
		}

		private void initUI () {
				this.nameLabel.text = this.battleSchoolModule.name;
				/*
				 * 1、比赛学校中该关和上一关的battleSchoolInfoModule都为空，同时，battleSchoolModule的前一关id不为0时，显示上锁图片
				 * 2、比赛学校中该关的上一关的battleSchoolInfoModule不为空，同时star==0的时候，显示上锁图片
				 * 3、其他情况显示为解锁
				 */
				if (this.battleSchoolInfoModule == null && this.fontSchoolInfoModule == null && this.battleSchoolModule.prevId != 0) {
						// Locked because neither this level nor its predecessor has progress, and
						// a predecessor exists (prevId is not 0).
						this.lockIconSprite.gameObject.SetActive(true);
						this.levelIconSprite.gameObject.SetActive(false);
						this.isLock = true;
				} else if (this.fontSchoolInfoModule != null && this.fontSchoolInfoModule.star == 0) {
						// Locked because the predecessor has a record but earned 0 stars, even if
						// this level has its own record.
						this.lockIconSprite.gameObject.SetActive(true);
						this.levelIconSprite.gameObject.SetActive(false);
						this.isLock = true;
				} else {
						// Unlocked. This covers, for example, a level with prevId 0 whose
						// predecessor lookup is null, or any level whose predecessor has at least
						// one star.
						this.lockIconSprite.gameObject.SetActive(false);
						this.levelIconSprite.gameObject.SetActive(true);
						this.showStars();
						this.isLock = false;
				}
		}

		/// <summary>
		/// 显示战斗结果中的星星数
		/// </summary>
		private void showStars () {
				// Stars are only switched off here, never on, so visible stars depend on their
				// active state in the prefab. For example, star 2 hides only star3, and star 0
				// hides all three.
				if (this.battleSchoolInfoModule == null) {
						this.star1.gameObject.SetActive(false);
						this.star2.gameObject.SetActive(false);
						this.star3.gameObject.SetActive(false);
						return;
				}
				if (this.battleSchoolInfoModule.star < 3) {
						this.star3.gameObject.SetActive(false);
				}
				if (this.battleSchoolInfoModule.star < 2) {
						this.star2.gameObject.SetActive(false);
				}
				if (this.battleSchoolInfoModule.star < 1) {
						this.star1.gameObject.SetActive(false);
				}
		}

		private void onItemClick (GameObject obj) {
				// The parent decides what a click does, including for locked tiles.
				this.parentBattleSchoolItem.onLevelItemClick(this);
		}
	}
}
