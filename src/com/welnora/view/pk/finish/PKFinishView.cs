/*
 * Hosts the PK result screen. A load method picks the school or military result, and initData
 * attaches PKFinishSchool to the win and lose sprites and PKFinishMilitary to the military sprite;
 * only the matching one is loaded and shown, along with its sound. Clicking the black background
 * leaves the screen. A pending gift first opens the goods panel, whose goodsShowFinishEvent
 * re-enters the same click handler. After that, a school result may open an unlock tip; otherwise
 * the PK prefabs close and the battle view opens.
 */
using com.welnora.module.battle;
using com.welnora.module.pk.finish;
using UnityEngine;

using com.welnora.module.activity;
using com.welnora.view.awardItem;

namespace com.welnora.view.pk.finish
{
    public class PKFinishView : MonoBehaviour
    {
		UISprite blackBgSprite;

        UISprite schoolWinSprite;

        UISprite schoolLoseSprite;

        UISprite militarySprite;

        PKFinishSchool schoolWin;

        PKFinishSchool schoolLose;

        PKFinishMilitary militaryWin;
        
        PKSchoolFinishInfoModule schoolFinishInfoModule;

        PKMilitaryFinishInfoModule militaryFinishInfoModule;

		/// <summary>
		/// While non-null, a click shows the goods panel instead of leaving the screen.
		/// </summary>
		public OnlineGiftGivingModule giftGivingModule;

        void Start()
        {
			this.initEvent();
        }

		/// <summary>
		/// The listener is registered against this gameObject and removed by the same key in
		/// OnDestroy.
		/// </summary>
		private void initEvent()
		{
			MessageManger.addMessage ("goodsShowFinishEvent", onGoodsShowFinishEvent, this.gameObject);
		}

		private void OnDestroy()                   
		{
			MessageManger.remove ("goodsShowFinishEvent", this.gameObject);
		}

        public void loadSchoolFinishData(PKSchoolFinishInfoModule schoolFinishInfoModule)
        {
            this.schoolFinishInfoModule = schoolFinishInfoModule;

            this.initData();

            this.initSchoolFinishUI();
        }

        public void loadMilitaryFinishData(PKMilitaryFinishInfoModule militaryFinishInfoModule)
        {
            this.militaryFinishInfoModule = militaryFinishInfoModule;

            this.initData();

            this.initMilitaryFinishUI();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initData()
        {
            // Both load methods call this, and each call adds new result components before
            // fetching them with GetComponent, so each instance expects a single load call.
            UIPanel panel = this.transform.Find("Panel").GetComponent<UIPanel>();

			this.blackBgSprite = panel.transform.Find("blackBgSprite").GetComponent<UISprite>();

            this.schoolWinSprite = panel.transform.Find("schoolWinSprite").GetComponent<UISprite>();

            this.schoolLoseSprite = panel.transform.Find("schoolLoseSprite").GetComponent<UISprite>();

            this.militarySprite = panel.transform.Find("militarySprite").GetComponent<UISprite>();

            // The components are added at runtime, and their loadData runs right after within the
            // same call, before their own Start.
            this.schoolWinSprite.gameObject.AddComponent<PKFinishSchool>();

            this.schoolLoseSprite.gameObject.AddComponent<PKFinishSchool>();

            this.militarySprite.gameObject.AddComponent<PKFinishMilitary>();

            this.schoolWin = this.schoolWinSprite.GetComponent<PKFinishSchool>();

            this.schoolLose = this.schoolLoseSprite.GetComponent<PKFinishSchool>();

            this.militaryWin = this.militarySprite.GetComponent<PKFinishMilitary>();

			// Any click on the black background runs onClick.
			UIEventListener.Get(this.blackBgSprite.gameObject).onClick = onClick;

        }

        private void playSound(bool isWin)
        {
            string path = string.Empty;

            if (isWin == true)
            {
                path = SoundData.SOUND_PK_WIN;
            }
            else
            {
                path = SoundData.SOUND_PK_FAIL;
            }

            SoundManager.instance().playSound(path, this.gameObject, false, false, 128, 0.4f);
        }

        /// <summary>
        /// 初始化学院结果数据
        /// </summary>
        private void initSchoolFinishUI()
        {
            // Only the sprite for this result is loaded and shown; the other school component
            // stays unloaded and hidden.
            this.militarySprite.gameObject.SetActive(false);

            if (schoolFinishInfoModule.isWin == true)
            {
                this.schoolWin.loadData(schoolFinishInfoModule);

                this.schoolWinSprite.gameObject.SetActive(true);

                this.schoolLoseSprite.gameObject.SetActive(false);
            }
            else
            {
                this.schoolLose.loadData(schoolFinishInfoModule);

                this.schoolLoseSprite.gameObject.SetActive(true);

                this.schoolWinSprite.gameObject.SetActive(false);
            }

            this.playSound(schoolFinishInfoModule.isWin);
        }

        /// <summary>
        /// 初始化军演结果数据
        /// </summary>
        private void initMilitaryFinishUI()
        {
            // Military results always use the single military sprite, whether won or lost.
            this.playSound(this.militaryFinishInfoModule.isWin);

            this.militaryWin.loadData(militaryFinishInfoModule);

            this.militarySprite.gameObject.SetActive(true);

            this.schoolWinSprite.gameObject.SetActive(false);

            this.schoolLoseSprite.gameObject.SetActive(false);
        }
			
        /// <summary>
        /// obj is not read, so onGoodsShowFinishEvent can call this with null.
        /// </summary>
        private void onClick(GameObject obj)
        {
			if (this.giftGivingModule != null) 
			{
				this.showGoodsPanel();

				// The view is hidden here rather than exited; onGoodsShowFinishEvent later clears
				// the gift and runs the rest of this method.
				this.gameObject.SetActive (false);
				return;
			}

            BattleSchoolInfoModule battleSchoolInfoModule107 = GameData.Instance.controller.getBattleSchoolInfoModule(107);

            // Unlock tips need a school result with at least one star. schoolFinishInfoModule
            // stays null when only a military result was loaded, which skips all three checks.
            if (GameData.Instance.gameState.currentBattleSchoolId == 106 && schoolFinishInfoModule != null && schoolFinishInfoModule.star > 0)
            {
                // The next school counts as locked when it has no record or no stars yet. Each tip
                // branch closes only the result prefab, unlike the default path below.
                if (battleSchoolInfoModule107 == null || (battleSchoolInfoModule107 != null && battleSchoolInfoModule107.star == 0))
                {
                    GameObject battleSchoolUnlockSuccessPrefab = Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleSchoolUnlockSuccessPrefab", GameLayer.POPLAYER.GetHashCode());
                    battleSchoolUnlockSuccessPrefab.GetComponent<BattleSchoolUnlockSuccessView>().loadData(BattleSchoolUnlockSuccessView.ShowType.TipUnlockMilitaryBattle);


                    Singleton<SceneManger>.Instance.exit("prefabs/pk/finish/PKFinishViewPrefab");

                    return;
                }
            }



            BattleSchoolInfoModule battleSchoolInfoModule111 = GameData.Instance.controller.getBattleSchoolInfoModule(111);

            if (GameData.Instance.gameState.currentBattleSchoolId == 110 && schoolFinishInfoModule != null && schoolFinishInfoModule.star > 0)
            {
                if (battleSchoolInfoModule111 == null || (battleSchoolInfoModule111 != null && battleSchoolInfoModule111.star == 0))
                {
                    GameObject battleSchoolUnlockSuccessPrefab = Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleSchoolUnlockSuccessPrefab", GameLayer.POPLAYER.GetHashCode());
                    battleSchoolUnlockSuccessPrefab.GetComponent<BattleSchoolUnlockSuccessView>().loadData(  BattleSchoolUnlockSuccessView.ShowType.TipUnlockDefficultSchool);


                    Singleton<SceneManger>.Instance.exit("prefabs/pk/finish/PKFinishViewPrefab");

                    return;
                }
            }

            // General case: a nonzero current id that is a multiple of 10, e.g. 20, checks record
            // 21. For 110, the branch above has already returned unless 111 has stars, in which
            // case this check finds the same starred record and falls through.
            BattleSchoolInfoModule battleSchoolInfoModule = GameData.Instance.controller.getBattleSchoolInfoModule(GameData.Instance.gameState.currentBattleSchoolId + 1);

            if (GameData.Instance.gameState.currentBattleSchoolId != 0 && GameData.Instance.gameState.currentBattleSchoolId % 10 == 0
                && schoolFinishInfoModule != null && schoolFinishInfoModule.star > 0)
            {
                if (battleSchoolInfoModule == null || (battleSchoolInfoModule != null && battleSchoolInfoModule.star == 0))
                {
                    GameObject battleSchoolUnlockSuccessPrefab = Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleSchoolUnlockSuccessPrefab", GameLayer.POPLAYER.GetHashCode());
                    battleSchoolUnlockSuccessPrefab.GetComponent<BattleSchoolUnlockSuccessView>().loadData(BattleSchoolUnlockSuccessView.ShowType.LastSmallSchool);


                    Singleton<SceneManger>.Instance.exit("prefabs/pk/finish/PKFinishViewPrefab");

                    return;
                }
            }

            // Default exit: set the return flag, close the result, PK and opening animation
            // prefabs, open the battle view on the map layer, and broadcast pkOutEvent.
            GameData.Instance.gameState.isFightingReturn = true;

            Singleton<SceneManger>.Instance.exit("prefabs/pk/finish/PKFinishViewPrefab");

            Singleton<SceneManger>.Instance.exit("prefabs/pk/PKViewPrefab");

            Singleton<SceneManger>.Instance.exit("prefabs/pk/animation/PKOpenAnimationPrefab");

            Singleton<SceneManger>.Instance.enter("prefabs/battle/BattleViewPrefab", GameLayer.MAPLAYER.GetHashCode());

			MessageManger.sendMessage ("pkOutEvent");
        }

		private void showGoodsPanel()
		{
			// The gift is added to the shared list before the panel opens. The panel is then
			// reparented under this view's root, centred, and initialised before showGoodsWindow.
			GameData.Instance.OnlineGiftGivingModuleList.Add (this.giftGivingModule);
			GameObject goodsPanelPrefab = Singleton<SceneManger>.Instance.enter("prefabs/awardItem/GoodsPanelPrefab", GameLayer.POPLAYER.GetHashCode(), true);
			goodsPanelPrefab.transform.SetParent (this.transform.root, false);
			goodsPanelPrefab.transform.localPosition = Vector3.zero;
			GoodsPanelPrefab goods = goodsPanelPrefab.GetComponent<GoodsPanelPrefab>();
			goods.init ();
			goods.showGoodsWindow ();
		}

		private void onGoodsShowFinishEvent(object[] datas)
		{
			// The gift must be cleared first; otherwise onClick would open the goods panel again
			// instead of leaving.
			this.giftGivingModule = null;
			this.onClick (null);
		}
    }
}
