/*
 * Builds the exercise lobby: a scrolling grid of 40 room tables, a quick-join card for the
 * player's current commander, a daily-use counter and page buttons. Start finds the UI and fills
 * the commander card. Then, 0.2 s later, it clones the template table 40 times, keyed by room id
 * in tableDict, before subscribing to the room-list notification and sending the enter and list
 * requests. Each list notification pushes the rooms held in GameData into the matching tables.
 * Disabling or destroying the panel sends a leave request.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.battle;
using com.welnora.module.user;
using com.welnora.module.commander;

namespace com.welnora.view.battle.exercise
{
    public class BattleExercisePanel : MonoBehaviour {
        private const int TABLE_COUNT = 40;
        private UIScrollView scrollView;
        private UIGrid grid;
        private UIScrollBar scrollBar;

        private BattleExerciseTable tempTableSprite;

        private UISprite quickJoinSprite;
        private UISprite logoSprite;
        private UILabel commanderLevelLabel;
        private UISprite commanderCountrySprite;

        private UILabel remainLabel;

        private UISprite leftBtn;
        private UISprite rightBtn;

        private CommanderInfoModule commanderInfoModule;
        private CommanderModule commanderModule;

        private Dictionary<int, BattleExerciseTable> tableDict;

        private List<BattleExerciseRoomInfoModule> roomInfoList;

        private int totalPage;

        private int currentPage = 1;

        private int type;

        private float cellWidth;
        private float gridWidth;

        private bool initTableFinish = false;
        // Use this for initialization
        void Start () {
            initData();
            initUI();
            // Kept on so the lobby keeps running while the app is unfocused; OnDestroy turns it
            // back off.
            Application.runInBackground = true;
            

        }

        /// <summary>
        /// Empty: all setup happens from Start, so the call from BattleView does nothing here.
        /// </summary>
        public void loadData()
        {
            
        }

        private void initData()
        {
            
            commanderModule = GameData.Instance.controller.getCommanderModule(GameData.Instance.playerInfo.currentOfficerId);
            commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(GameData.Instance.playerInfo.currentOfficerId);
            tableDict = new Dictionary<int, BattleExerciseTable>();
            remainLabel = transform.Find("detailSprite").Find("remainLabel").GetComponent<UILabel>();
            scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
            grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
            scrollBar = transform.Find("Scroll Bar").GetComponent<UIScrollBar>();
            tempTableSprite = transform.Find("tableSprite").GetComponent<BattleExerciseTable>();

            quickJoinSprite = transform.Find("quickJoinSprite").GetComponent<UISprite>();
            logoSprite = quickJoinSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            commanderLevelLabel = quickJoinSprite.transform.Find("levelLabel").GetComponent<UILabel>();
            commanderCountrySprite = quickJoinSprite.transform.Find("countrySprite").GetComponent<UISprite>();

            leftBtn = transform.Find("leftBtnPanel").Find("leftBtn").GetComponent<UISprite>();
            rightBtn = transform.Find("rightBtnPanel").Find("rightBtn").GetComponent<UISprite>();
            cellWidth = grid.cellWidth;
            // gridWidth is a fixed 20 steps used by the page buttons, not a measured width.
            gridWidth = 20;
            



        }

        private void initUI()
        {
            cleanGrid();
            commanderLevelLabel.text = "Lv." + commanderInfoModule.level;
            commanderCountrySprite.spriteName = GameData.Instance.controller.getSmallCountryLogoName(commanderModule.country);
            PeriodCounterItemInfoModule periodInfoModule = GameData.Instance.controller.getPeriodCounterItemInfoModule("$exgdtms");
            // Shows today's count from the "$exgdtms" counter over a fixed 3, e.g. "2/3"; with no
            // record it shows "0/3".
            remainLabel.text = (periodInfoModule == null ? "0" : (periodInfoModule.numOfDay + string.Empty)) + "/" + 3;
            logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, commanderInfoModule.id, "d");
            logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("d", commanderInfoModule.id);
            scrollBar.value = 0.5f;
            // Tables are built 0.2 s later through a name-based Invoke, after cleanGrid has
            // emptied the grid.
            Invoke("initTables", 0.2f);
            
        }

        private void initTables()
        {
            showTables(1);
            showTables(2);
            initEvent();
        }

        private void initEvent()
        {
            // The list handler is only added if no handler for this message is registered yet.
            if (!MessageManger.hasMessage("battle_exercise_list_notify_response"))
            {
                MessageManger.addMessage("battle_exercise_list_notify_response", onExerciseListNotifyResponse, gameObject, 100000);
            }

            ServiceManager.Instance().battleService.battleExerciseEnterRequest();
            // Requests page currentPage, which starts at 1, with type at its default 0; rooms
            // arrive through the notification handler.
            ServiceManager.Instance().battleService.battleExerciseListRequest(currentPage, type);
        }

        private void onExerciseListNotifyResponse(object[] datas)
        {
            // Takes nothing from the message arguments; it reads the room list that GameData holds
            // when the message fires.
            roomInfoList = GameData.Instance.battleExerciseRoomInfoList;
            showTablesData();
        }

        private void OnDestroy()
        {
            Application.runInBackground = false;
            MessageManger.remove("battle_exercise_list_notify_response", gameObject, 100000);
            ServiceManager.Instance().battleService.battleExerciseLeaveRequest();
        }

        private void OnDisable()
        {
            ServiceManager.Instance().battleService.battleExerciseLeaveRequest();
        }

        /// <summary>
        /// Adds tables in two passes. lineNum 1 adds odd room ids 1, 3, ..., 39 and lineNum 2 adds
        /// even ids 2, 4, ..., 40, so the grid's children come in that order. Each table starts
        /// from a blank room module carrying only its id. Each id can be added to tableDict once,
        /// since Dictionary.Add throws on a repeated key.
        /// </summary>
        private void showTables(int lineNum)
        {
            BattleExerciseRoomInfoModule module = null;
            int index = 0;
            for (int i = 0; i < TABLE_COUNT; i++)
            {
                 index = i + 1;
                if (lineNum == 1 && index % 2 == 0)
                {
                    continue;
                }
                if (lineNum == 2 && index % 2 != 0)
                {
                    continue;
                }
                
                GameObject go = NGUITools.AddChild(grid.gameObject, tempTableSprite.gameObject);
                go.SetActive(true);

                BattleExerciseTable table = go.GetComponent<BattleExerciseTable>();
                module = new BattleExerciseRoomInfoModule();
                module.roomId = index;
                table.loadData(module);
               tableDict.Add(index, table);
            }
            // Lays out the new children and moves the scroll view back to its start.
            grid.Reposition();
            scrollView.ResetPosition();

            initTableFinish = true;

        }

        private void showTablesData()
        {
            BattleExerciseTable table;
            BattleExerciseRoomInfoModule roomInfoModule;
            // Each room is placed by its roomId; an id outside 1 to 40 has no table, and the
            // dictionary lookup throws KeyNotFoundException.
            for (int i = 0; i < roomInfoList.Count; i++)
            {
                roomInfoModule = roomInfoList[i];
                table = tableDict[roomInfoModule.roomId];
                table.setTableData(roomInfoModule);
            }
        }

        public void onFastEnterBtnClick(){
            // Quick join passes true as the first argument and no specific room (0) or side.
            ServiceManager.Instance().battleService.battleExerciseJohnRequest(true, 0, false);
        }

        

        //清除图标的克隆节点信息
        private void cleanGrid()
        {
            // Destroys every child currently under the grid before new tables are cloned into it.
            List<Transform> itemSpriteList = grid.GetChildList();

            foreach(Transform child in itemSpriteList){
                NGUITools.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Converts the scrollbar value to a cell index with gridWidth 20, steps it by one, and
        /// converts back. Each click moves the value by 1 / 20; 0.5 becomes 0.55 or 0.45.
        /// </summary>
        public void onPageBtnClick()
        {
            GameObject curObj = UICamera.currentTouch.current;
            float value = scrollBar.value;
            float gridIndex = value * gridWidth;
            // The pressed button is identified by comparing the touched object's name with the two
            // buttons' names.
            if (curObj.name == leftBtn.name)
            {
                scrollBar.value = (gridIndex - 1) / gridWidth;
            }
            else if (curObj.name == rightBtn.name)
            {
                scrollBar.value = (gridIndex + 1) / gridWidth;
            }
            
        }
    }
}
