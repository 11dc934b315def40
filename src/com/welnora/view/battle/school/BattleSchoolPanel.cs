/*
 * Shows the battle-school chapters as a centered, scrollable carousel with left/right buttons and
 * an SP counter. Awake caches the children and starts polling wait, which hides the loading marker
 * once every grid child is tracked in schoolItemList. Start registers for progress and SP
 * messages, then runs the progress handler once. That handler builds the chapters through
 * showItems, or switches to difficulty 2 when coming from the scarlet world. showItems clones one
 * chapter per unlocked slot, picks centerNum, centers on it and places the focus marker. centerNum
 * is the shared cursor that the arrow buttons, drag end, centering callback and button visibility
 * all read and write.
 */
using UnityEngine;
using com.welnora.module.battle;
using System.Collections.Generic;

namespace com.welnora.view.battle.school {
    /// <summary>
    /// 战斗学校图鉴界面
    /// </summary>
    public class BattleSchoolPanel : MonoBehaviour {

        /// <summary>
        /// Template object cloned once per chapter by showItems.
        /// </summary>
        private UISprite itemSprite;
        private UIScrollView scrollView;
        public UIGrid grid;
        private UICenterOnChild centerOnChild;
        private UISprite leftBtn;
        private UISprite rightBtn;
        private UILabel spCountLabel;

        /// <summary>
        /// 1 is normal and 2 is hard. It decides whether chapter numbers run 1–10 or 11–20.
        /// </summary>
        private int currentDifficult = 1;
        private List<BattleSchoolModule> schoolModuleList;
        /// <summary>
        /// Kept in step with the grid's children. showItems appends to it, and cleanGridChild
        /// removes from the front as it destroys children.
        /// </summary>
        private List<BattleSchoolItem> schoolItemList;
        private List<BattleSchoolInfoModule> schoolInfoModuleList;
        /// <summary>
        /// 1-based chapter position used to pick the centered item. Values of 11–20 from the hard
        /// chapters are reduced with (centerNum - 1) % 10 where the scarlet-world path indexes the
        /// list.
        /// </summary>
        private int centerNum = 1;

        /// <summary>
        /// Lets showItems reset the scroll position only on its first run, so later rebuilds keep
        /// the current scroll.
        /// </summary>
        private bool isInit = true;
        private bool isStarted = true;

        private Transform loading;

        void Awake() {
            // First check after 1 second, then every 40 seconds until wait cancels itself.
            InvokeRepeating("wait", 1.0f, 40.0f);
            this.itemSprite = this.transform.Find("itemSprite").GetComponent<UISprite>();
            this.scrollView = this.transform.Find("Scroll View").GetComponent<UIScrollView>();
            this.grid = this.scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            this.centerOnChild = grid.GetComponent<UICenterOnChild>();
            this.leftBtn = this.transform.Find("leftBtnPanel").Find("leftBtn").GetComponent<UISprite>();
            this.rightBtn = this.transform.Find("rightBtnPanel").Find("rightBtn").GetComponent<UISprite>();
            this.spCountLabel = this.transform.Find("spDetailSprite").Find("countLabel").GetComponent<UILabel>();
            this.loading = this.transform.Find("loading");
        }

        void Start() {
            this.initEvent();
        }

        void OnDisable() {
            // Drops the drag-start and centering handlers that initUI added. A later loadData adds
            // them again.
            this.scrollView.onDragStarted -= dragStartedFunc;
            grid.GetComponent<UICenterOnChild>().onCenter -= onCenterFunc;
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        public void loadData() {
            this.initData();
            this.initUI();
        }

        private void initData() {
            //关卡列表
            this.schoolModuleList = GameData.Instance.battleSchoolModuleList;
            // Created only once, so later loads reuse the same list.
            if (this.schoolItemList == null) {
                this.schoolItemList = new List<BattleSchoolItem>();
            }
        }

        private void initUI() {
            // Shown until wait sees every grid child tracked in schoolItemList.
            this.loading.gameObject.SetActive(true);
            this.spCountLabel.text = GameData.Instance.playerInfo.sp.ToString();
            this.scrollView.onDragStarted += dragStartedFunc;
            grid.GetComponent<UICenterOnChild>().onCenter += onCenterFunc;
            this.scrollView.onStoppedMoving += this.OnDragFinished;

            // Tells listeners to hide the buy-SP control. OnDestroy sends false to undo this.
            MessageManger.sendMessage("hid_player_buy_sp", true);
        }

        private void initEvent() {
            MessageManger.addMessage("battle_school_info_notify_response", this.onSchoolInfoNotifyRsponse,
                                     this.gameObject, 100000);

            MessageManger.addMessage("chanage_player_sp", onChangePlayerSpValue, this.gameObject, 100000);
            // Runs the handler immediately so chapters appear without waiting for a server
            // notification.
            this.onSchoolInfoNotifyRsponse(null);
        }

        void OnDestroy() {

            MessageManger.remove("battle_school_info_notify_response", this.gameObject, 100000);
            MessageManger.remove("chanage_player_sp", this.gameObject, 100000);
            this.cleanGridChild();

            MessageManger.sendMessage("hid_player_buy_sp", false);

        }

        private void onSchoolInfoNotifyRsponse(params object[] datas) {
            this.schoolInfoModuleList = GameData.Instance.battleSchoolInfoList;
            // onTabBtnClick rebuilds through showItems, but it returns early when difficulty 2 is
            // already selected, so nothing is rebuilt in that case.
            if (GameData.Instance.gameState.pkFromScarletWorld) {
                this.onTabBtnClick(2);
            } else {
                this.showItems();
            }
        }

        /// <summary>
        /// 显示所有关卡主数据，关卡主数据中包含关卡标题，以及小关卡
        /// </summary>
        private void showItems() {

            this.cleanGridChild();
            int num = 0;
            // Builds at most 10 chapters. num is i + 1 on normal and i + 11 on hard, so i = 3
            // gives chapter 4 or 14. The first locked chapter is destroyed and ends the loop, so
            // only the chapters before it remain.
            for (int i = 0; i < 10; i++) {

                GameObject go = NGUITools.AddChild(this.grid.gameObject, this.itemSprite.gameObject);
                go.SetActive(true);
                BattleSchoolItem script = go.GetComponent<BattleSchoolItem>();
                if (this.currentDifficult == 1) {
                    //普通难度
                    num = i + 1;
                } else if (this.currentDifficult == 2) {
                    num = i + 11;
                }
                script.loadData(num, this.currentDifficult, this);
                if (!script.isUnclock) {
                    NGUITools.Destroy(go);
                    go = null;
                    break;
                } else {
                    this.schoolItemList.Add(script);
                }
            }
            // Re-lays out the grid now that the locked clone is gone.
            this.grid.Reposition();
            if (this.isInit) {
                this.scrollView.ResetPosition();
                this.isInit = false;
            }

            //重新进入
            if (GameData.Instance.gameState.isFightingReturn && GameData.Instance.gameState.currentBattleSchoolId % 10 != 0) {
                // Returning from a fight whose currentBattleSchoolId does not end in 0 centers on
                // currentBattleId. For example, id 23 gives 23 % 10 = 3, so this branch applies.
                // Id 30 gives 0, so the view falls through to center on the last built chapter.
                this.centerNum = GameData.Instance.gameState.currentBattleId;
            } else if (this.grid.transform.childCount > 0) {
                //如果当前章节全部通关的情况下的处理
                this.centerNum = this.grid.transform.childCount;

            }

            // Both branches below leave early when there is nothing to center on. That also skips
            // the delayed re-center, the focus update and the toggle3 update.
            Transform centerPos = null;
            BattleSchoolItem schoolItem = null;
            if (GameData.Instance.gameState.pkFromScarletWorld) {

                // On the difficulty 2 path centerNum may be 11–20, so (centerNum - 1) % 10 maps it
                // to a list index. For example, 13 → index 2 and 20 → index 9.
                if (this.schoolItemList == null || this.centerNum <= 0 ||
                    this.schoolItemList.Count <= 0) {
                    return;
                }
                schoolItem = this.schoolItemList[(this.centerNum - 1) % 10];
                centerPos = schoolItem.transform;
            } else {
                if (this.schoolItemList == null || this.centerNum <= 0 || this.schoolItemList.Count <= 0) {
                    return;
                }
                // Indexes directly, so centerNum 3 selects the third built chapter (index 2).
                schoolItem = this.schoolItemList[this.centerNum - 1];
                centerPos = schoolItem.transform;

            }

            // Centers now and again 0.1 seconds later through showItemPosition, which also
            // refreshes the arrow buttons.
            this.centerOnChild.CenterOn(centerPos);

            Invoke("showItemPosition", 0.1f);

            showOnlyOnefocuseSprite();

            // Level 106's progress decides whether toggle3 on the grandparent BattleView is shown.
            // Any star above 0 shows it.
            BattleSchoolInfoModule infoModule = GameData.Instance.controller.getBattleSchoolInfoModule(106);
            //获取106通过情况
            BattleView view = this.transform.parent.parent.GetComponent<BattleView>();
            if (infoModule != null && infoModule.star > 0) {
                view.toggle3.gameObject.SetActive(true);
            } else {
                view.toggle3.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 让focuseSprite只显示一个
        /// </summary>
        private void showOnlyOnefocuseSprite() {
            // Away from a fight return, only the chapter whose number equals the list count,
            // meaning the last built chapter, gets the focus marker. On the scarlet-world path,
            // hard numbers are first reduced to 1–10; for example, 4 hard chapters map 14 to 4,
            // which matches the count.
            bool flag = false;
            BattleSchoolItem item = null;
            int child_num = this.schoolItemList.Count;
            int num = 0;
            for (int i = 0; i < child_num; i++) {
                item = this.schoolItemList[i];
                if (GameData.Instance.gameState.pkFromScarletWorld) {
                    num = (item.num - 1) % 10 + 1;
                } else {
                    num = item.num;
                }
                if (!GameData.Instance.gameState.isFightingReturn) {
                    if (num != child_num) {
                        item.focuseSprite.gameObject.SetActive(false);
                    } else {
                        item.focuseSprite.gameObject.SetActive(true);
                    }
                } else {
                    // After a fight return, the first chapter that contains the current level gets
                    // the marker, moved onto that level. flag then hides the marker in every later
                    // chapter.
                    if (!flag) {
                        for (int j = 0; j < item.schoolLevelItemList.Count; j++) {
                            if (item.schoolLevelItemList[j].battleSchoolModule.id
                                == GameData.Instance.gameState.currentBattleSchoolLevelId) {
                                //获取item的子关卡位置进行赋值
                                item.focuseSprite.transform.localPosition = item.schoolLevelItemList[j].transform.localPosition;
                                item.focuseSprite.gameObject.SetActive(true);
                                flag = true;
                                break;
                            }
                        }
                    } else {
                        item.focuseSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 让点击的focuseSprite只显示一个
        /// </summary>
        public void showOnlyOneSelectfocuseSprite(int bigId, Vector3 pos) {
            // Shows the marker only on the chapter numbered bigId and moves it to pos. It stops
            // early at a null item, or when the matching chapter has no level list, leaving the
            // remaining items unchanged.
            BattleSchoolItem item = null;
            int child_num = this.schoolItemList.Count;
            for (int i = 0; i < child_num; i++) {
                item = this.schoolItemList[i];
                if (item == null) {
                    return;
                }
                if (item.num != bigId) {
                    item.focuseSprite.gameObject.SetActive(false);
                } else {
                    if (item.schoolLevelItemList == null) {
                        return;
                    }
                    item.focuseSprite.gameObject.SetActive(true);
                    item.focuseSprite.transform.localPosition = pos;
                }
            }
        }

        private void dragStartedFunc() {

        }

        private void onCenterFunc(GameObject obj) {

            // Broadcasts centerNum as last set by showItems, the arrow buttons or the end of a
            // drag.
            MessageManger.sendMessage("battleSchoolCenterItemFocusEvent", centerNum);
            this.showHideBtns();
        }

        private void cleanGridChildren() {
            List<Transform> list = this.grid.GetChildList();
            Transform tf = null;
            for (int i = 0; i < list.Count; i++) {
                tf = list[i];
                NGUITools.Destroy(tf.gameObject);
                tf = null;
            }
        }

        private void showItemPosition() {
            Transform centerPos = null;
            if (GameData.Instance.gameState.pkFromScarletWorld) {
                // Uses the same index mapping as showItems without its guards. It runs only after
                // showItems has passed those guards and scheduled it.
                centerPos = this.schoolItemList[(this.centerNum - 1) % 10].transform;
            } else {
                centerPos = this.schoolItemList[this.centerNum - 1].transform;
            }
            this.centerOnChild.CenterOn(centerPos);
            this.showHideBtns();
        }

        /// <summary>
        /// 左右按钮点击
        /// </summary>
        public void onPageBtnClick() {
            // Identifies the tapped button by comparing its GameObject name with the left and
            // right button names.
            GameObject fatherName = UICamera.currentTouch.current;
            if (fatherName.name == this.leftBtn.name) {
                // Targets one chapter to the left, clamped at index 0. centerNum 3 gives index 1,
                // the second chapter, before centerNum drops to 2.
                int num = this.centerNum - 2 <= 0 ? 0 : this.centerNum - 2;
                this.centerNum--;
                Transform centerPos = null;
                if (GameData.Instance.gameState.pkFromScarletWorld) {
                    // On the scarlet-world path, index 9 hides the left button and returns without
                    // centering. centerNum has already been decremented at this point.
                    if (num == 9) {
                        this.leftBtn.gameObject.SetActive(false);
                        return;
                    } else {
                        centerPos = this.schoolItemList[num % 10].transform;
                    }
                } else {
                    centerPos = this.schoolItemList[num].transform;
                }
                this.centerOnChild.CenterOn(centerPos);
            } else if (fatherName.name == this.rightBtn.name) {
                // Targets one chapter to the right, clamped to the last index. With 4 chapters and
                // centerNum 2, this gives index 2, the third chapter, and centerNum becomes 3.
                int num = this.centerNum >= this.schoolItemList.Count - 1 ?
                    this.schoolItemList.Count - 1 : this.centerNum;
                this.centerNum++;
                Transform centerPos = this.schoolItemList[num].transform;
                this.centerOnChild.CenterOn(centerPos);
            }
            this.showHideBtns();
        }

        private void OnDragFinished() {
            // Takes the chapter number of the centered item, which is 11–20 on hard chapters.
            this.centerNum = this.centerOnChild.centeredObject.transform.GetComponent<BattleSchoolItem>().num;
            this.showHideBtns();
        }

        /// <summary>
        /// 显示隐藏左右按钮
        /// </summary>
        private void showHideBtns() {
            // One chapter hides both arrows. Position 1 hides only the left arrow. A centerNum
            // equal to the item count hides only the right arrow. For example, with 4 chapters and
            // centerNum 4, only the left arrow is shown.
            if (this.grid.GetChildList().Count == 1) {
                this.leftBtn.gameObject.SetActive(false);
                this.rightBtn.gameObject.SetActive(false);
            } else if (this.centerNum == 1) {
                this.leftBtn.gameObject.SetActive(false);
                this.rightBtn.gameObject.SetActive(true);
            } else if (this.centerNum == this.schoolItemList.Count) {
                this.rightBtn.gameObject.SetActive(false);
                this.leftBtn.gameObject.SetActive(true);
            } else {
                this.leftBtn.gameObject.SetActive(true);
                this.rightBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 切换难度
        /// </summary>
        /// <param name="difficult">1 普通 2 难</param>
        public void onTabBtnClick(int difficult) {
            // Selecting the current difficulty does nothing, so the grid is not rebuilt.
            if (this.currentDifficult == difficult) {
                return;
            }
            this.currentDifficult = difficult;

            this.showItems();
        }

        private void cleanGridChild() {
            List<Transform> itemList = this.grid.GetChildList();
            // Destroys the first child and drops index 0 from both lists on each pass, keeping the
            // grid and schoolItemList in step.
            while (itemList.Count > 0) {
                NGUITools.Destroy(itemList[0].gameObject);
                itemList.RemoveAt(0);
                this.schoolItemList.RemoveAt(0);
            }
        }

        private void onChangePlayerSpValue(params object[] senders) {
            // Re-reads SP from playerInfo instead of using the message arguments.
            this.spCountLabel.text = GameData.Instance.playerInfo.sp.ToString();
        }


        #region 监控NGUI bug
        private void wait() {
            // Stops polling and hides the loading marker once the grid's child count matches the
            // tracked items.
            if (this.grid.transform.childCount == this.schoolItemList.Count) {
                CancelInvoke("wait");
                this.loading.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
