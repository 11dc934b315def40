/*
 * Represents one exercise room in the lobby grid, holding a left and a right seat item. The panel
 * calls loadData right after cloning; it finds the child items and hands each one its player and
 * the room id. From Start on, the table listens for room info notifications and applies only those
 * whose roomId matches its own. setTableData is called both from that handler and from the panel's
 * list update, and refreshes both seats and the background.
 */
using UnityEngine;
using com.welnora.module.battle;
using com.welnora.module.player;
using com.welnora.view.player;

namespace com.welnora.view.battle.exercise
{
    public class BattleExerciseTable : MonoBehaviour {

        private UISprite backgroundSprite;
        private UILabel roomIdLabel;
        private BattleExerciseItem leftItemSprite;
        private BattleExerciseItem rightItemSprite;

        private BattleExerciseRoomInfoModule roomInfoModule;
        // Use this for initialization
        void Start () {
            // Every table registers its own handler for the same message name, tied to its own
            // gameObject, and OnDestroy removes it again.
            initEvent();
        }

        public void loadData(BattleExerciseRoomInfoModule module)
        {
            roomInfoModule = module;
            initData();
            initUI();
        }
        private void initData()
        {
            backgroundSprite = transform.Find("background").GetComponent<UISprite>();
            roomIdLabel = transform.Find("roomIdLabel").GetComponent<UILabel>();
            leftItemSprite = transform.Find("leftItemSprite").GetComponent<BattleExerciseItem>();
            rightItemSprite = transform.Find("rightItemSprite").GetComponent<BattleExerciseItem>();
            

        }

        private void initUI()
        {
            roomIdLabel.text = roomInfoModule.roomId + string.Empty;
            leftItemSprite.isLeft = true;
            leftItemSprite.loadData(roomInfoModule.player1, roomInfoModule.roomId);
            rightItemSprite.isLeft = false;
            rightItemSprite.loadData(roomInfoModule.player2, roomInfoModule.roomId);
        }

        private void initEvent()
        {
            MessageManger.addMessage("battle_exercise_info_notify_response", onExerciseInfoNotifyResponse, gameObject, 100000);
        }

        private void OnDestroy()
        {
            MessageManger.remove("battle_exercise_info_notify_response", gameObject, 100000);
        }

        public void setTableData(BattleExerciseRoomInfoModule roomInfoModule)
        {
            this.roomInfoModule = roomInfoModule;
            leftItemSprite.updateData(roomInfoModule.player1);
            rightItemSprite.updateData(roomInfoModule.player2);

            
            
            // Background b marks a room with both seats empty; one or two players switch it to a.
            if(roomInfoModule.player1 == null && roomInfoModule.player2 == null)
            {
                backgroundSprite.spriteName = "pvp_rehearsal_bg_b";
            }
            else
            {
                backgroundSprite.spriteName = "pvp_rehearsal_bg_a";
            }
        }

        private void onExerciseInfoNotifyResponse(object[] datas)
        {
            BattleExerciseRoomInfoModule module = datas[0] as BattleExerciseRoomInfoModule;
            // Every table receives every room update, and only the table whose id matches applies
            // it.
            if (module.roomId != roomInfoModule.roomId) return;
            setTableData(module);
        }
  }
}
