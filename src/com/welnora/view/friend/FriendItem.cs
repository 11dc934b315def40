/*
 * Shows one friend row with name, rank name, rank icon and an online or offline background, and
 * opens that player's info view on click. Child widgets are cached in Awake, so loadData works
 * only after the object has been activated.
 */
using UnityEngine;
using com.welnora.module.friend;
using com.welnora.module.battle;
using com.welnora.view.player;


namespace com.welnora.view.friend
{
    public class FriendItem : MonoBehaviour
    {
        private UISprite thisSprite;

        private UILabel nameLabel;
        private UILabel levelLabel;
        private UISprite levelLogoSprite;

        private FriendInfoModule friendInfoModule;
        private BattleMilitaryRankModule battleMilitaryRankModule;

        void Awake()
        {
            initData();
        }

        private void initData()
        {
            thisSprite = transform.GetComponent<UISprite>();

            nameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
            levelLabel = transform.Find("levelLabel").GetComponent<UILabel>();
            levelLogoSprite = transform.Find("levelLogoSprite").GetComponent<UISprite>();
     
        }

        public void loadData(FriendInfoModule module)
        {
            this.friendInfoModule = module;
            this.battleMilitaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule(friendInfoModule.militaryRank);
            initUI();
        }

        private void initUI()
        {
            // The background sprite name depends on isOnline.
            thisSprite.spriteName = friendInfoModule.isOnline ? "social_friends_bga" : "social_friends_bgb";
            nameLabel.text = friendInfoModule.friendName;

            levelLabel.text = battleMilitaryRankModule.name + string.Empty;
            // Rank 3 gives the sprite name icon_militaryranks_3.
            levelLogoSprite.spriteName = "icon_militaryranks_" + friendInfoModule.militaryRank;

        }

        public void onItemClick()
        {
            // The friend id is passed in after the view is created.
            GameObject go = Singleton<SceneManger>.Instance.enter("prefabs/player/PlayerInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null);
            PlayerInfoView view = go.GetComponent<PlayerInfoView>();
            view.loadData(friendInfoModule.friendId);
        }
    }
}
