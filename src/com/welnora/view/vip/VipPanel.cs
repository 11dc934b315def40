/*
 * Builds a paged carousel of VIP level cards and keeps the page buttons in step with the centred
 * card. Start runs initData, which looks up child widgets by path and reads the level list and
 * player from GameData, then initUI, which clones one card per level into the grid. Centring
 * happens a moment later, through showItemPosition. Both the page buttons and the end of a drag
 * change currentItemNum, and showHideBtns then hides whichever button would step past either end.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.user;
using com.welnora.module.vip;

namespace com.welnora.view.vip
{
    public class VipPanel : MonoBehaviour
    {
        private UISprite leftBtn;
        private UISprite rightBtn;
        private UISprite itemSprite;
        private UIScrollView scrollView;
        private UIGrid grid;
        private UICenterOnChild centerOnChild;
        
        private List<VipLevelModule> vipLevelModuleList;
        private List<GameObject> itemObjectList;
        private PlayerInfo playeInfo;
        /// <summary>
        /// Zero-based index of the centred item; initData sets it to vipLevel - 1, not below 0.
        /// </summary>
        private int currentItemNum = 3;

        void Start()
        {
            initData();
            initUI();
           
        }

        void initData()
        {
            UIPanel btnPanel = this.transform.Find("btnPanel").GetComponent<UIPanel>();
            leftBtn = btnPanel.transform.Find("leftBtn").GetComponent<UISprite>();
            rightBtn = btnPanel.transform.Find("rightBtn").GetComponent<UISprite>();

            itemSprite = this.transform.Find("itemSprite").GetComponent<UISprite>();
            scrollView = this.transform.Find("Scroll View").GetComponent<UIScrollView>();
            grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            centerOnChild = grid.GetComponent<UICenterOnChild>();

            vipLevelModuleList = GameData.Instance.vipLevelModuleList;
            itemObjectList = new List<GameObject>();
            playeInfo = GameData.Instance.playerInfo;
            // Example: vipLevel 3 gives index 2, the third card, and vipLevel 0 gives 0 rather
            // than -1.
            currentItemNum = Mathf.Max(playeInfo.vipLevel - 1, 0);

            // When a drag stops, OnDragFinished reads the new index back from the card the view
            // has centred.
            scrollView.onStoppedMoving += OnDragFinished;
        }

        void initUI()
        {
            GameObject itemObject = null;
            for (int i = 0; i < vipLevelModuleList.Count; i++)
            {
                VipLevelModule vipLevelModule = vipLevelModuleList[i];
                // Each card is a clone of the template itemSprite placed under the grid, and it is
                // activated because a clone copies the template's active state.
                itemObject = NGUITools.AddChild(grid.gameObject, itemSprite.gameObject);
                itemObject.gameObject.SetActive(true);
                VipItemSprite vipItemSprite = itemObject.transform.GetComponent<VipItemSprite>();
                // Here i is the card's position in itemObjectList, and OnDragFinished later uses
                // the card's num as that same index.
                vipItemSprite.loadData(vipLevelModule, i);

                itemObjectList.Add(itemObject);
                
            }
            // The new children are laid out and the scroll position reset before centring.
            // showItemPosition is called by name through Invoke 0.1 seconds later, so renaming
            // that method breaks this call.
            grid.Reposition();
            scrollView.ResetPosition();
            this.Invoke("showItemPosition", 0.1f);
        }

        void showItemPosition()
        {
            // This indexes itemObjectList directly, so currentItemNum must lie between 0 and Count
            // - 1.
            Transform itemTransform = itemObjectList[currentItemNum].transform;
            centerOnChild.CenterOn(itemTransform);
            showHideBtns();
        }

        public void onPageBtnClick()
        {
            // The clicked object is matched against the two buttons by name, so their names must
            // differ. Any other object only re-centres on the current card.
            GameObject go = UICamera.currentTouch.current;
            if (go.name == leftBtn.name)
            {
                 // Steps back one card and stops at 0: from either 1 or 0 the result is 0.
                 currentItemNum = currentItemNum - 1 <= 0 ? 0 : currentItemNum - 1;
            }
            else if (go.name == rightBtn.name)
            {
                // Steps forward one card and stops at the last index: with 5 cards, from 3 it goes
                // to 4, and from 4 it stays at 4.
                currentItemNum = currentItemNum >= itemObjectList.Count - 1 ? itemObjectList.Count - 1 : currentItemNum + 1;
            }
            showItemPosition();
        }


        void OnDragFinished()
        {
            // The index is taken from the card the view snapped to, not worked out from the drag
            // distance.
            currentItemNum = centerOnChild.centeredObject.transform.GetComponent<VipItemSprite>().num;
            showHideBtns();
        }

         /// <summary>
         /// The left button hides on the first card and the right button on the last. With a single
         /// card both hide, because currentItemNum is 0 and also equals Count - 1.
         /// </summary>
         void showHideBtns()
         {
             // Only one branch runs per call, and each branch sets both buttons so neither keeps
             // a stale state.
             if (currentItemNum == 0)
             {
                 leftBtn.gameObject.SetActive(false);
                 rightBtn.gameObject.SetActive(currentItemNum != itemObjectList.Count - 1);
             }
             else if (currentItemNum == itemObjectList.Count - 1)
             {
                 leftBtn.gameObject.SetActive(true);
                 rightBtn.gameObject.SetActive(false);
             }else
             {
                 leftBtn.gameObject.SetActive(true);
                 rightBtn.gameObject.SetActive(true);
             }
         }
    }
}
