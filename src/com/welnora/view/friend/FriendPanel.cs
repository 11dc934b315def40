/*
 * Shows either the player's friend list or friend search results, switched by isSearch. Start
 * caches widgets, registers three message handlers and the search button click, then fills the
 * current mode. Friend data comes from GameData, or from a service request whose reply arrives as
 * a message; search results arrive as a message that carries the list. showItems builds rows by
 * cloning a template into the grid for the active mode. cleanGrid empties both grids, so rows from
 * one mode never remain in the other.
 */
using UnityEngine;
using com.welnora.module;
using com.welnora.module.friend;
using System.Collections.Generic;

namespace com.welnora.view.friend
{
    public class FriendPanel : MonoBehaviour
    {
        private UISprite itemSprite;

        private UILabel nameLabel;
        private UILabel levelLabel;
        private UISprite levelLogoSprite;


        private UIScrollView itemScrollView;
        private UIGrid itemGrid;

        private UIScrollView searchScrollView;
        private UIGrid searchGrid;
        private UISprite searchItemSprite;

        private UISprite searchBarSprite;
        private UISprite barBtnSprite;

        private UILabel searchNameLabel;

        private UISprite resultSprite;
        private UILabel countLabel;
        private UILabel friendCountLabel;


        private UISprite btnLogoSprite;


        /// <summary>
        /// Source of the rows currently built; it points either at GameData's friend list or at the
        /// last search result.
        /// </summary>
        private List<FriendInfoModule> friendInfoModuleList;
        private List<FriendItem> friendItemList;
        private List<FriendSearchItem> friendSearchItemList;

        private Transform searchBtnSprite;


        /// <summary>
        /// Mode flag; onSearchTypeBtnClick flips it and rebuilds.
        /// </summary>
        private bool isSearch = false;


        /// <summary>
        /// initData must run first, because initUI may build rows straight away and needs every
        /// cached widget.
        /// </summary>
        void Start()
        {

            initData();
            initEvent();
            initUI();
        }

        private void initData()
        {

            itemSprite = transform.Find("itemSprite").GetComponent<UISprite>();
            nameLabel = itemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            levelLabel = itemSprite.transform.Find("levelLabel").GetComponent<UILabel>();
            levelLogoSprite = itemSprite.transform.Find("levelLogoSprite").GetComponent<UISprite>();

           

            itemScrollView = transform.Find("itemScrollView").GetComponent<UIScrollView>();
            itemGrid = itemScrollView.transform.Find("UIGrid").GetComponent<UIGrid>();

            searchScrollView = transform.Find("searchScrollView").GetComponent<UIScrollView>();
            searchGrid = searchScrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            searchBarSprite = transform.Find("searchBarSprite").GetComponent<UISprite>();
            searchBtnSprite = searchBarSprite.transform.Find("searchBtnSprite");
            searchNameLabel = searchBarSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            resultSprite = searchBarSprite.transform.Find("resultSprite").GetComponent<UISprite>();
            countLabel = resultSprite.transform.Find("countLabel").GetComponent<UILabel>();

            searchItemSprite = transform.Find("searchItemSprite").GetComponent<UISprite>();

            barBtnSprite = transform.Find("barSprite").Find("btnSprite").GetComponent<UISprite>();
            friendCountLabel = transform.Find("barSprite").Find("friendCountLabel").GetComponent<UILabel>();
            btnLogoSprite = barBtnSprite.transform.Find("logoSprite").GetComponent<UISprite>();

        }

        private void initEvent()
        {
            MessageManger.addMessage("friend_list_notify_response", onFriendInfoListNotifyResponse, this.gameObject);
            MessageManger.addMessage(GameMessage.FRIEND_SEARCH_LIST_RESPONSE, onFriendSearchListNotifyResponse, this.gameObject);
            MessageManger.addMessage(GameMessage.FRIEND_INVITE_LIST_NOTIFY_RESPONSE,onFriendInviteListNotifyResponse,this.gameObject);
            
            // The search button click goes through the same path as onSubmit.
            UIEventListener.Get(searchBtnSprite.gameObject).onClick = delegate(GameObject go)
               {
                   onSearchBtnClick();
               };
        }

        private void initUI()
        {
            if (!isSearch)
            {
                // An empty cache sends a request, and the rows are built in
                // onFriendInfoListNotifyResponse when the reply arrives.
                if (GameData.Instance.friendInfoModuleList.Count == 0)
                {
                    ServiceManager.Instance().friendService.friendListRequest();
                }
                else
                {
                    friendInfoModuleList = GameData.Instance.friendInfoModuleList;
                    showItems();
                }
             


                searchBarSprite.gameObject.SetActive(false);
              
            }
            else
            {
           
                // Search mode starts with no results: the result box is hidden and the count reads
                // 0.
                searchBarSprite.gameObject.SetActive(true);
                resultSprite.gameObject.SetActive(false);
                countLabel.text = "[b]0[/b]";
            }
        }

        private void OnDestroy()
        {
            MessageManger.remove("friend_list_notify_response", this.gameObject);
            MessageManger.remove(GameMessage.FRIEND_SEARCH_LIST_RESPONSE, this.gameObject);
            MessageManger.remove(GameMessage.FRIEND_INVITE_LIST_NOTIFY_RESPONSE, this.gameObject);
        }

        /// <summary>
        /// Rebuilds the active grid from friendInfoModuleList, clearing both grids first. Both item
        /// lists are recreated, so the list for the other mode ends up empty rather than null.
        /// </summary>
        private void showItems()
        {
            cleanGrid();
            friendItemList = new List<FriendItem>();
            friendSearchItemList = new List<FriendSearchItem>();

            UISprite itemSprite = null;
            UIGrid grid = null;
            if(isSearch){
                itemSprite = searchItemSprite;
                grid = searchGrid;

                resultSprite.gameObject.SetActive(true);
                // NGUI bold markup around the count; 4 results show as [b]4[/b].
                countLabel.text = "[b]" + friendInfoModuleList.Count + "[/b]";
            }else{
                itemSprite = this.itemSprite;
                grid = itemGrid;

                friendCountLabel.text = friendInfoModuleList.Count + string.Empty;
            }

            FriendInfoModule module;

            for (int i = 0; i < friendInfoModuleList.Count; i++)
            {

                module = friendInfoModuleList[i];
                GameObject itemObj = NGUITools.AddChild(grid.gameObject, itemSprite.gameObject);
                // After SetActive(true) the row's Awake has run, so its widgets are cached before
                // loadData.
                itemObj.SetActive(true);
                if(isSearch){
                    FriendSearchItem item = itemObj.transform.GetComponent<FriendSearchItem>();
                    item.loadData(module);
                    friendSearchItemList.Add(item);
                }else{
                    FriendItem item = itemObj.transform.GetComponent<FriendItem>();
                    item.loadData(module);
                    friendItemList.Add(item);
                }
            
             
            }


            if (isSearch)
            {
                searchGrid.Reposition();
                searchScrollView.ResetPosition();
            }
            else
            {
                itemGrid.Reposition();
                itemScrollView.ResetPosition();
            }
        }

        /// <summary>
        /// Ignored while the panel is inactive; otherwise the list is read from GameData again
        /// before rebuilding.
        /// </summary>
        private void onFriendInfoListNotifyResponse(object[] datas)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            friendInfoModuleList = GameData.Instance.friendInfoModuleList;
            showItems();
        }

        private void onFriendSearchListNotifyResponse(object[] datas)
        {
            // The first payload element is taken as the result list and replaces the row source.
            friendInfoModuleList = datas[0] as List<FriendInfoModule>;
            showItems();
        }

        /// <summary>
        /// Refreshes each search row's buttons after the invite list changes; there is nothing to
        /// do before any build or right after cleanGrid.
        /// </summary>
        private void onFriendInviteListNotifyResponse(object[] datas)
        {
            if (friendSearchItemList == null)
            {
                return;
            }
            FriendSearchItem item;
            for (int i = 0; i < friendSearchItemList.Count; i++)
            {
                item = friendSearchItemList[i];
                item.showBtnsState();
            }
        }
        /// <summary>
        /// Toggles the mode and turns the logo to 45 degrees in search mode, back to 0 otherwise.
        /// It then clears the rows and reapplies initUI for the new mode.
        /// </summary>
        public void onSearchTypeBtnClick()
        {
           
            Quaternion quaternion = btnLogoSprite.transform.localRotation;
            if (!isSearch)
            {
                isSearch = true;
                quaternion.eulerAngles = new Vector3(0,0,45);
               
            }
            else
            {
                isSearch = false;
                quaternion.eulerAngles = new Vector3(0, 0, 0);
               
            }

            btnLogoSprite.transform.localRotation = quaternion;

            cleanGrid();
            initUI();
        }

        /// <summary>
        /// When the label still equals the literal checked here, an alert is shown and no request
        /// is sent. The result box stays hidden until the reply rebuilds the rows.
        /// </summary>
        public void onSearchBtnClick()
        {
         
            if (searchNameLabel.text == "请输入...")
            {
                GameTools.alert("尚未输入玩家昵称或代号！");
                return;
            }

            resultSprite.gameObject.SetActive(false);
            ServiceManager.Instance().friendService.friendSearchRequest(searchNameLabel.text);
           
        }

        public void onSubmit()
        {
            onSearchBtnClick();
        }

        /// <summary>
        /// Destroys every child of both grids, walking each child list from its end, and drops both
        /// item lists.
        /// </summary>
        private void cleanGrid()
        {
            List<Transform> children = itemGrid.GetChildList(); 
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Transform item = children[i];
                NGUITools.Destroy(item.gameObject);
            }

            children = searchGrid.GetChildList();
            for (int i = children.Count - 1; i >= 0; i--)
            {
                Transform item = children[i];
                NGUITools.Destroy(item.gameObject);
            }

            friendItemList = null;
            friendSearchItemList = null;
        }
    }
}
