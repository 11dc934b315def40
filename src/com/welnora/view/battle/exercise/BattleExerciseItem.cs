/*
 * Displays one seat of an exercise room and acts on taps on it. The owning table calls loadData
 * once with the seat's player, or null for an empty seat, and the room id. It then calls
 * updateData whenever the room info changes. showData switches the slot between a join prompt and
 * the occupant's name, level and commander logo. onClick sends a join request for an empty seat or
 * a cancel request for the player's own seat; for anyone else's seat it opens that player's info
 * view.
 */
using UnityEngine;
using com.welnora.module.player;
using com.welnora.view.player;
using com.welnora.module.commander;

namespace com.welnora.view.battle.exercise
{
    public class BattleExerciseItem : MonoBehaviour {
        private UILabel playerNameLabel;
        private UILabel lvLabel;
        private UISprite friendLogoSprite;

        private UISprite addBtn;
        private UISprite logoSprite;
        private UISprite friendSprite;

        private PlayerSimpleInfoModule playerSimpleInfoModule;
        private bool isMe;

        /// <summary>
        /// Set by the owning table before loadData so that join requests name this seat's side of
        /// the room.
        /// </summary>
        public bool isLeft = true;
        public int roomId;
        // Use this for initialization
        void Start () {
            
        }
        public void loadData(PlayerSimpleInfoModule module, int roomId)
        {
            playerSimpleInfoModule = module;
            this.roomId = roomId;
            initData();
            initUI();
        }

        private void initData()
        {
            playerNameLabel = transform.Find("nameLabel").GetComponent<UILabel>();
            lvLabel = transform.Find("levelLabel").GetComponent<UILabel>();
            addBtn = transform.Find("addBtn").GetComponent<UISprite>();
            logoSprite = transform.Find("logoSprite").GetComponent<UISprite>();
            friendSprite = transform.Find("friendSprite").GetComponent<UISprite>();
        }

        private void initUI()
        {
            showData();
        }

        public void updateData(PlayerSimpleInfoModule module)
        {
            playerSimpleInfoModule = module;
            showData();
        }

        private void showData()
        {
            // Null means an empty seat: only the add button shows, and the slot cannot be the
            // player's own.
            if (playerSimpleInfoModule == null)
            {
                playerNameLabel.text = "[FFFFFF]点击加入[-]";
                lvLabel.text = string.Empty;
                addBtn.gameObject.SetActive(true);
                logoSprite.gameObject.SetActive(false);
                friendSprite.gameObject.SetActive(false);
                isMe = false;
            }
            else
            {
                playerNameLabel.text = "[BCBCBC]" + playerSimpleInfoModule.name + "[-]";
                lvLabel.text = "Lv." + playerSimpleInfoModule.commanderLevel;
                addBtn.gameObject.SetActive(false);
                logoSprite.gameObject.SetActive(true);
                friendSprite.gameObject.SetActive(false);

                logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, playerSimpleInfoModule.commanderId, "b");
                logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("b", playerSimpleInfoModule.commanderId);

                // The seat counts as the player's own when the occupant's name equals the player's
                // name; isMe then selects the cancel path in onClick.
                if(playerSimpleInfoModule.name == GameData.Instance.playerInfo.playerName)
                {
                    isMe = true;
                }
                else
                {
                    isMe = false;
                }
            }

            
        }

        public void onClick()
        {
            if(playerSimpleInfoModule == null)
            {
                // Joins this specific seat: the first argument is false here and true from the
                // panel's quick-join button, followed by this room id and side.
                ServiceManager.Instance().battleService.battleExerciseJohnRequest(false, roomId, isLeft);
            }
            else
            {
                if (isMe)
                {
                    ServiceManager.Instance().battleService.battleExerciseCancelRequest();
                }
                else
                {
                    // Opens the player info view on the map layer and loads it with the tapped
                    // player's id.
                    GameObject go = Singleton<SceneManger>.Instance.enter("prefabs/player/PlayerInfoViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
                    PlayerInfoView playerInfoView = go.GetComponent<PlayerInfoView>();
                    playerInfoView.loadData(playerSimpleInfoModule.playerId);
                }
            }
        }
    }
}
