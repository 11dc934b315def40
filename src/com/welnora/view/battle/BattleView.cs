/*
 * Runs the battle screen's mode switching. On Start it finds the tab bar and content panel, marks
 * the tab matching the saved gameState.battleType as starting active, and loads that mode's prefab
 * 0.1 s later. Each tab click records the touched tab; showPrefab then replaces the current child
 * of "Panel" with that tab's prefab and calls the new panel's loadData. Tabs are told apart by
 * GameObject name, so the four toggle objects need distinct names. The return button switches to
 * the main view and clears the battle-related gameState fields.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.battle;

namespace com.welnora.view.battle
{
    /// <summary>
    /// Hosts the battle screen. Four tab toggles pick which mode panel prefab sits under "Panel".
    /// The chosen mode of the first three is also written to gameState.battleType, so reopening
    /// the screen restores the last tab.
    /// </summary>
    public class BattleView : MonoBehaviour {

        private UIPanel panel;
        private UISprite btnBar;
        private UIToggle toggle1;
        private UIToggle toggle2;
        public UIToggle toggle3;
        private UIToggle toggle4;

        private UISprite loadingSprite;

        private GameObject currentToggleObj;
        private GameObject currentPrefab;

        private string currentPtah;
        // Use this for initialization
        void Start () {

            initData();
            // The first load is deferred through Invoke by method name, so initUI must keep this
            // exact name; by then showBattleType has already set currentToggleObj.
            Invoke("initUI", 0.1f);
        
        }

        private void initData()
        {
            panel = transform.Find("Panel").GetComponent<UIPanel>();
            btnBar = transform.Find("btnBar").GetComponent<UISprite>();
            toggle1 = btnBar.transform.Find("toggle1Sprite").Find("toggle1").GetComponent<UIToggle>();
            toggle2 = btnBar.transform.Find("toggle2").GetComponent<UIToggle>();
            toggle3 = btnBar.transform.Find("toggle3").GetComponent<UIToggle>();
            toggle4 = btnBar.transform.Find("toggle4").GetComponent<UIToggle>();
            loadingSprite = transform.Find("loading").GetComponent<UISprite>();
            showBattleType();
        }

        private void initUI()
        {
            StartCoroutine(showPrefab());
        }

        private void showBattleType()
        {
            // Only the first three tabs can be restored: toggle4 has no case here, and choosing it
            // leaves battleType unchanged.
            BattleConfigModule.BattleType battleType = GameData.Instance.gameState.battleType;
            switch(battleType)
            {
                case BattleConfigModule.BattleType.Type_教官学堂:
                    toggle1.startsActive = true;
                    toggle2.startsActive = false;
                    toggle3.startsActive = false;
                    currentToggleObj = toggle1.gameObject;
                    break;
                case BattleConfigModule.BattleType.Type_军事演习:
                    toggle1.startsActive = false;
                    toggle2.startsActive = true;
                    toggle3.startsActive = false;
                    currentToggleObj = toggle2.gameObject;
                    break;
                case BattleConfigModule.BattleType.Type_军衔战场:
                    toggle1.startsActive = false;
                    toggle2.startsActive = false;
                    toggle3.startsActive = true;
                    currentToggleObj = toggle3.gameObject;
                    break;
                // Any other saved type opens the first tab, the same as Type_教官学堂.
                default:
                    toggle1.startsActive = true;
                    toggle2.startsActive = false;
                    toggle3.startsActive = false;
                    currentToggleObj = toggle1.gameObject;
                    break;
            }
        }

        private IEnumerator showPrefab()
        {
            // Removes the mode panel shown so far before the next one is loaded.
            NGUITools.Destroy(currentPrefab);
            // If the current tab matches none of the four names, currentPtah keeps the path from
            // the previous call.
            if(currentToggleObj.name == toggle1.name)
            {
                currentPtah = "prefabs/battle/BattleSchoolPrefab";
            }
            else if(currentToggleObj.name == toggle2.name)
            {
                currentPtah = "prefabs/battle/BattleExercisePrefab";
            }
            else if (currentToggleObj.name == toggle3.name)
            {
                currentPtah = "prefabs/battle/BattleMilitaryrankPrefab";
            }
            else if (currentToggleObj.name == toggle4.name)
            {
                currentPtah = "prefabs/battle/BattleGoldPrefab";
            }
            // Resources.Load is synchronous; yielding the loaded object only waits one frame, so
            // the loading sprite stays visible for about a frame.
            GameObject asset = Resources.Load(currentPtah) as GameObject;
            loadingSprite.gameObject.SetActive(true);
            yield return asset;
            loadingSprite.gameObject.SetActive(false);
            // AddChild parents a copy of the prefab under Panel, and its position is then reset to
            // the panel's origin.
            currentPrefab = NGUITools.AddChild(panel.gameObject, asset);
            currentPrefab.transform.localPosition = new Vector3(0, 0, 0);

            // Each mode prefab carries its own panel component, and loadData is called right after
            // instantiation, before that component's Start runs.
            if(currentToggleObj.name == toggle1.name)
            {
                school.BattleSchoolPanel schoolPanel = currentPrefab.transform.GetComponent<school.BattleSchoolPanel>();
                schoolPanel.loadData();
            }
            else if (currentToggleObj.name == toggle2.name)
            {
                exercise.BattleExercisePanel exercisePanel = currentPrefab.transform.GetComponent<exercise.BattleExercisePanel>();
                exercisePanel.loadData();
            }
            else if (currentToggleObj.name == toggle3.name)
            {
                militaryrank.BattleMilitaryrankPanel militaryrankPanel = currentPrefab.transform.GetComponent<militaryrank.BattleMilitaryrankPanel>();
                militaryrankPanel.loadData();
            }
            else if (currentToggleObj.name == toggle4.name)
            {
                gold.BattleGoldPanel goldPanel = currentPrefab.transform.GetComponent<gold.BattleGoldPanel>();
                goldPanel.loadData();
            }

            
        }

        public void onTabBtnClick()
        {
            // The tab is identified by comparing the touched object's name with the cached
            // toggles' names.
            GameObject curObj = UICamera.currentTouch.current;
            if(curObj.name == toggle1.name)
            {
                currentToggleObj = toggle1.gameObject;
                GameData.Instance.gameState.battleType = BattleConfigModule.BattleType.Type_教官学堂;
            }
            else if(curObj.name == toggle2.name)
            {
                currentToggleObj = toggle2.gameObject;
                GameData.Instance.gameState.battleType = BattleConfigModule.BattleType.Type_军事演习;
            }
            else if (curObj.name == toggle3.name)
            {
                currentToggleObj = toggle3.gameObject;
                GameData.Instance.gameState.battleType = BattleConfigModule.BattleType.Type_军衔战场;
            }
            else if (curObj.name == toggle4.name)
            {
                currentToggleObj = toggle4.gameObject;
            }
            
            // The prefab is reloaded even when the clicked tab is already showing.
            StartCoroutine(showPrefab());
        }

        public void onReturnBtnClick()
        {
            // Leaves this screen and reopens the main view on the map layer.
            Singleton<SceneManger>.Instance.exit("prefabs/battle/BattleViewPrefab");
            Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
            // Clears the selected battle and school ids and both return flags, so the next entry
            // starts with no selection.
            GameData.Instance.gameState.currentBattleId = 0;
            GameData.Instance.gameState.currentBattleSchoolId = 0;
            GameData.Instance.gameState.currentBattleSchoolLevelId = 0;

            GameData.Instance.gameState.pkFromScarletWorld = false;
            GameData.Instance.gameState.isFightingReturn = false;


        }
    }
}
