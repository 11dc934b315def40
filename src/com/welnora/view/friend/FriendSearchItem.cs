/*
 * Displays one row of a friend search result. Awake caches the row's child widgets by name, and
 * loadData stores the friend record, looks up its military rank, fills in the labels and sprites,
 * and then calls showBtnsState. showBtnsState chooses which one of three marks is shown, or none:
 * the friend logo, the add button or the request-sent mark. It does this by checking the record
 * against the player's own id, the controller's friend table and GameData.friendInviteList.
 * Clicking add changes the marks at once and sends a friend request. Clicking the row opens the
 * player info view for this friend id.
 */
using UnityEngine;
using com.welnora.module.friend;
using com.welnora.module.battle;
using com.welnora.view.player;
using System.Collections.Generic;

namespace com.welnora.view.friend
{
    public class FriendSearchItem:MonoBehaviour
    {
        /// <summary>
        /// Widget references filled by initData from children whose names match the fields; a
        /// missing child makes Transform.Find return null, and the GetComponent call then throws.
        /// </summary>
        private UISprite thisSprite;
        private UILabel nameLabel;
        private UILabel levelLabel;
        private UISprite levelLogoSprite;
        private UISprite friendLogoSprite;
        private UISprite addBtnSprite;
        private UISprite hasAddSprite;

        private FriendInfoModule friendInfoModule;
        private BattleMilitaryRankModule battleMilitaryRankModule;

        public FriendSearchItem()
        {
        }
        /// <summary>
        /// Caching runs in Awake so the widget fields are set before loadData or showBtnsState use
        /// them.
        /// </summary>
        private void Awake()
        {
            initData();
        }
        private void initData()
        {
            thisSprite = this.transform.GetComponent<UISprite>();
            nameLabel = this.transform.Find("nameLabel").GetComponent<UILabel>();
            levelLabel = this.transform.Find("levelLabel").GetComponent<UILabel>();
            levelLogoSprite = this.transform.Find("levelLogoSprite").GetComponent<UISprite>();
            friendLogoSprite = this.transform.Find("friendLogoSprite").GetComponent<UISprite>();
            addBtnSprite = this.transform.Find("addBtnSprite").GetComponent<UISprite>();
            hasAddSprite = this.transform.Find("hasAddSprite").GetComponent<UISprite>();
        }
        public void loadData(FriendInfoModule module)
        {
            this.friendInfoModule = module;
            // initUI reads this record's name for levelLabel, so the friend's rank must exist in
            // the controller's rank table.
            this.battleMilitaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(this.friendInfoModule.militaryRank);
            this.initUI();
        }
        private void initUI()
        {
            // Online state picks both the row background and the add-button sprite, so offline
            // rows look different in both places.
            thisSprite.spriteName = this.friendInfoModule.isOnline?"social_friends_bgc":"social_friends_bge";
            addBtnSprite.spriteName = this.friendInfoModule.isOnline ? "social_friends_bgd" : "social_friends_bgf";
            nameLabel.text = this.friendInfoModule.friendName;
            levelLabel.text = this.battleMilitaryRankModule.name;
            // The rank number goes straight into the sprite name, for example rank 3 gives
            // "icon_militaryranks_3".
            levelLogoSprite.spriteName = "icon_militaryranks_" + this.friendInfoModule.militaryRank;
           

            this.showBtnsState();
        }
        /// <summary>
        /// Public so it can be called again to refresh the row. The player's own row hides all
        /// three marks. Otherwise an existing friend shows the friend logo, a pending invite shows
        /// the sent mark, and anyone else shows the add button.
        /// </summary>
        public void showBtnsState()
        {
            FriendInfoModule tmp = GameData.Instance.controller.getFriendInfoModule(friendInfoModule.friendId);
            bool isAdd = false;
            List<string> friendInviteList = GameData.Instance.friendInviteList;
            // Linear scan comparing string ids; a match means a request to this person is already
            // pending.
            for (int i = 0; i < friendInviteList.Count; i++)
            {
                if (this.friendInfoModule.friendId == friendInviteList[i])
                {
                    isAdd = true;
                    break;
                }
            }
            // The own-id test comes first, so the player's own row shows no mark even if the id is
            // also in the friend table or the invite list.
            if (friendInfoModule.friendId == GameData.Instance.playerInfo.id)
            {
                friendLogoSprite.gameObject.SetActive(false);
                addBtnSprite.gameObject.SetActive(false);
                hasAddSprite.gameObject.SetActive(false);
            }
            else
            {
                // A non-null result from the controller's friend table takes priority over the
                // invite list.
                if (tmp != null)
                {
                    friendLogoSprite.gameObject.SetActive(true);
                    addBtnSprite.gameObject.SetActive(false);
                    hasAddSprite.gameObject.SetActive(false);
                }
                else
                {
                    if (!isAdd)
                    {
                        friendLogoSprite.gameObject.SetActive(false);
                        addBtnSprite.gameObject.SetActive(true);
                        hasAddSprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        friendLogoSprite.gameObject.SetActive(false);
                        addBtnSprite.gameObject.SetActive(false);
                        hasAddSprite.gameObject.SetActive(true);
                    }
                }
            }


        }
       

        /// <summary>
        /// The marks switch before any server reply. friendInviteList is not changed here, so
        /// calling showBtnsState again brings the add button back unless that list gains this id.
        /// </summary>
        public void onAddBtnClick()
        {
            this.addBtnSprite.gameObject.SetActive(false);
            this.hasAddSprite.gameObject.SetActive(true);

            ServiceManager.Instance().friendService.addFriendRequest(this.friendInfoModule.friendId);
            GameTools.alert("好友请求已发送");
          



        }
        public void onItemClick()
        {

            // Opens the player info prefab on the map layer and passes it only the friend id; the
            // view loads the rest itself.
            GameObject go = SceneManger.Instance.enter("prefabs/player/PlayerInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            PlayerInfoView view = go.GetComponent<PlayerInfoView>();
            view.loadData(this.friendInfoModule.friendId);
        }
    }
     
}
