/*
 * Computes and draws the movement and attack-range markers for the selected army unit on a grid
 * board whose cells are keyed by "x_y" strings. When a unit-click message arrives, the previous
 * markers are cleared, cells inside the unit's move box are filtered by its group type's movement
 * rule, and cells whose A* path is longer than the allowance are dropped. Move markers (type 1)
 * are then spawned, and from each one the attack cells are found, spawned as type 2 markers where
 * none exist, cross-linked, and passed to the armies panel for attack logos. Clicking a marker
 * runs A* over the spawned markers, broadcasts the path and highlights it. The marker dictionary,
 * marker list, filtered cell list, currentMove and the selected unit are shared state between
 * these steps, and floor clicks, finished moves, round ends and commander skills all reset them
 * through cleanItems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SingleInstance;
using com.welnora.module.pk;
using com.welnora.module.army;

namespace com.welnora.view.pk
{
    /// <summary>
    /// 区域标示面板
    /// </summary>
    public class PKAreaPanel : MonoBehaviour
    {
        //容器
        private UISprite containerSprite;
        //模板item
        private UISprite tempItemSprite;
        //地板数组表-用于常规计算的全局数组
        private int[,] floorArray;
        //地板数组表-用于动画坐标的全局数组
        public Dictionary<string, Vector3> posDict;
        /// <summary>
        /// One marker per "x_y" cell; because Dictionary.Add throws on a repeated key, every spawn
        /// path either checks ContainsKey first or relies on cleanItems having emptied it.
        /// cleanItems swaps in a new instance, so outside code holding an older reference keeps a
        /// stale dictionary.
        /// </summary>
        public Dictionary<string, PKAreaItem> pkAreaItemDict;
        /// <summary>
        /// Shared with the floor panel; the lookups by "x_y" here use the indexer, so every probed
        /// cell must have an entry.
        /// </summary>
        private Dictionary<string, PKFloorItem> pkFloorItemDict;
        /// <summary>
        /// Holds markers in creation order: move markers first, then range markers appended while
        /// showRangeArea walks this same list.
        /// </summary>
        private List<PKAreaItem> pkAreaItemList;
        /// <summary>
        /// The A*-filtered move cells of the latest selection; isFixRangeArea reruns A* over this
        /// list for group type 2.
        /// </summary>
        private List<PKAreaItemModule> pkAreaItemModuleList;
        //常规PKview界面
        public PKView parentPKView;
        /// <summary>
        /// Taken from the parent view; used for unit and commander lookups by coordinate and to
        /// show attack logos.
        /// </summary>
        private PKArmysPanel pkArmysPanel;
        //选中兵种
        public PKArmyItem selectArmyItem;
        //选中兵种的数据
        public ArmyModule selectArmyModule;
        /// <summary>
        /// Read by isEnemyArmy to work out which team belongs to the current player.
        /// </summary>
        private FightInfoModule fightInfoModule;
        //移动距离
        private int currentMove;

        /// <summary>
        /// initData must run before initEvent so that every field a message handler touches is
        /// already assigned.
        /// </summary>
        void Start()
        {
            initData();
            initUI();
            initEvent();
        }

        void initData()
        {
            // Both children are looked up by name; the item sprite is a template that gets cloned
            // for each marker and is not placed on the board itself.
            containerSprite = transform.Find("containerSprite").GetComponent<UISprite>();
            tempItemSprite = transform.Find("itemSprite").GetComponent<UISprite>();
            // Adding the component to the template means every clone made by NGUITools.AddChild
            // carries a PKAreaItem, which the GetComponent<PKAreaItem> calls on clones depend on.
            tempItemSprite.gameObject.AddComponent<PKAreaItem>();
            pkAreaItemDict = new Dictionary<string, PKAreaItem>();
            pkAreaItemList = new List<PKAreaItem>();
            pkAreaItemModuleList = new List<PKAreaItemModule>();
            // GetComponentInParent searches this object and its ancestors, so the panel must sit
            // under a PKView; the fields below are all borrowed from it.
            parentPKView = transform.GetComponentInParent<PKView>();
            pkArmysPanel = parentPKView.pkArmysPanel;
            // Only the array's dimensions are read: GetLength(0) bounds x and GetLength(1) bounds
            // y in every box clamp.
            floorArray = parentPKView.posArray;
            // Maps each "x_y" cell to the local position used when placing a marker.
            posDict = parentPKView.posDict;
            pkFloorItemDict = parentPKView.pkFloorPanel.pkFloorItemDict;
            fightInfoModule = GameData.Instance.fightInfoModule;
        }

        void initUI()
        {

        }

        void initEvent()
        {
            // Each handler is registered under this game object; OnDestroy removes the same names
            // with the same arguments.
            MessageManger.addMessage("pkArmyItemClickEvent", new CallFun(pkArmyItemClickEvent), this.gameObject, 100000);
            MessageManger.addMessage("pkAreaMoveItemClickEvent", new CallFun(pkAreaMoveItemClickEvent), this.gameObject, 100000);
            // An attack-move message goes to the same handler as a marker click, so both expect a
            // PKAreaItem as their first argument.
            MessageManger.addMessage("pkArmyAttackMoveEvent", new CallFun(pkAreaMoveItemClickEvent), this.gameObject, 100000);
            MessageManger.addMessage("pkFloorItemClickEvent", new CallFun(pkFloorItemCLickEvent), this.gameObject, 100000);
            MessageManger.addMessage("pkArmyMoveFinishEvent", new CallFun(onMoveFinishEvent), this.gameObject, 100000);
            MessageManger.addMessage("pkCurrentRoundOverEvent", new CallFun(onCurrentRoundOverEvent), this.gameObject, 100000);
            MessageManger.addMessage("pkCommanderSkillStartEvent", new CallFun(onCommanderSkillStartEvent), this.gameObject, 100000);
        }

        void OnDestroy()
        {
            // Keep this list matched to initEvent; a name registered there but not removed here
            // stays bound to this object.
            MessageManger.remove("pkArmyItemClickEvent", this.gameObject, 100000);
            MessageManger.remove("pkAreaMoveItemClickEvent", this.gameObject, 100000);
            MessageManger.remove("pkArmyAttackMoveEvent", this.gameObject, 100000);
            MessageManger.remove("pkFloorItemClickEvent", this.gameObject, 100000);
            MessageManger.remove("pkArmyMoveFinishEvent", this.gameObject, 100000);
            MessageManger.remove("pkCurrentRoundOverEvent", this.gameObject, 100000);
            MessageManger.remove("pkCommanderSkillStartEvent", this.gameObject, 100000);
        }

        /// <summary>
        /// 兵种点击
        /// </summary>
        /// <param name="datas"></param>
        private void pkArmyItemClickEvent(params object[] datas)
        {
            // The message's first argument must be the clicked PKArmyItem; its armyModule becomes
            // the source of range data for showRangeArea.
            selectArmyItem = datas[0] as PKArmyItem;
            selectArmyModule = selectArmyItem.armyModule;

            // Clearing first matters because showMoveArea adds to pkAreaItemDict, and a key left
            // over from an earlier selection would make Add throw.
            cleanItems();
            // The first pass keeps cells that satisfy the group type's geometric rule; the second
            // keeps only those whose A* path over that set fits the allowance.
            List<PKAreaItemModule> moveList = getMoveAreaData(selectArmyItem);
            List<PKAreaItemModule> astarList = checkIsFixAStar(moveList, selectArmyItem);

            // Stored so that isFixRangeArea can rerun A* over exactly the cells that passed.
            pkAreaItemModuleList = astarList;
            //显示移动范围
            showMoveArea(astarList);
            //显示攻击范围
            showRangeArea();
        }

        /// <summary>
        /// Scans the move box around the unit and returns type 1 modules for the unit's own cell
        /// plus every cell that isFixMoveArea accepts. It also sets currentMove as a side effect,
        /// and checkIsFixAStar relies on that.
        /// </summary>
        public List<PKAreaItemModule> getMoveAreaData(PKArmyItem currentItem)
        {
            List<PKAreaItemModule> moveList = new List<PKAreaItemModule>();
            // Coordinates are "x_y" strings; int.Parse throws if either part is not a number.
            string[] coordinateItems = currentItem.coordinate.Split('_');
            int coordinateX = int.Parse(coordinateItems[0]);
            int coordinateY = int.Parse(coordinateItems[1]);

            int move = currentItem.armyModule.move;

            //锁住 大招释放维持一段时间也行
            if (currentItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMove || currentItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMoveAndAttack || currentItem.memberInfoModule.isCopy)
            {
                // A no-move or no-move-and-attack skill, or a copied member, zeroes the allowance,
                // so the box collapses to the unit's own cell.
                move = 0;
            }
            //移动增加
            if (currentItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_AddMove1)
            {
                // The additions are applied after the zeroing, so a copied member with a
                // move-boosting skill still ends up with an allowance of 1 or 2.
                move += 1;
            }
            else if (currentItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_AddMove2)
            {
                move += 2;
            }
            // Recorded here so that later path checks in this class use the same allowance.
            currentMove = move;
            // Clamps the square box to the board. Example: x = 1, move = 3 on a board 8 wide gives
            // minX 0 and maxX 4.
            int minX = coordinateX - move < 0 ? 0 : coordinateX - move;
            int maxX = coordinateX + move > floorArray.GetLength(0) - 1 ? floorArray.GetLength(0) - 1 : coordinateX + move;
            int minY = coordinateY - move < 0 ? 0 : coordinateY - move;
            int maxY = coordinateY + move > floorArray.GetLength(1) - 1 ? floorArray.GetLength(1) - 1 : coordinateY + move;

            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    //检查是否符合移动范围
                    string coordinate = x + "_" + y;
                    // The unit's own cell is kept regardless of the rules so that the A* pass
                    // later has a start node to build from.
                    if ((coordinateX != x || coordinateY != y) && !isFixMoveArea(move, currentItem, coordinateX, coordinateY, x, y))
                    {
                        continue;
                    }
                    PKAreaItemModule pkAreaItemModule = new PKAreaItemModule();
                    // Type 1 marks a move cell; type 2 is used for attack-range cells.
                    pkAreaItemModule.areaItemType = 1;
                    pkAreaItemModule.coordinate = coordinate;
                    moveList.Add(pkAreaItemModule);
                }
            }
            return moveList;
        }

        /// <summary>
        /// 检查符合A*的移动数据
        /// </summary>
        /// <param name="areaItemlist"></param>
        /// <param name="selectArmy"></param>
        /// <returns></returns>
        public List<PKAreaItemModule> checkIsFixAStar(List<PKAreaItemModule> areaItemlist, PKArmyItem selectArmy)
        {
            // Runs one A* search from the unit to each candidate cell, with the candidate set as
            // the graph, and keeps the cells that are reachable within currentMove.
            List<PKAreaItemModule> newList = new List<PKAreaItemModule>();
            // Group type 3 may take one step more than its move value, once per selection.
            if (selectArmy.armyModule.armyGroupType == 3)
            {
                currentMove++;
            }
            for (int i = 0; i < areaItemlist.Count; i++)
            {
                PKAreaItemModule areaItemModule = areaItemlist[i];
                List<AstarNode> astarList = getFixAStarNodes(areaItemlist, areaItemModule.coordinate, selectArmy);
                // The unit's cell is always kept. Any other cell is dropped when no path is
                // returned or when the list's Count minus one exceeds currentMove: with
                // currentMove 2, a 3-node result passes and a 4-node result does not.
                if (selectArmy.coordinate != areaItemModule.coordinate && (astarList == null || astarList.Count == 0 || astarList.Count - 1 > currentMove))
                {
                    continue;
                }
                newList.Add(areaItemModule);
            }

            return newList;
        }

        /// <summary>
        /// 获取当前通过A*来检查需要显示的节点
        /// </summary>
        /// <param name="areaItemModulelist"></param>
        /// <param name="endAreaItemCoordinate"></param>
        /// <param name="selectArmy"></param>
        /// <returns></returns>
        private List<AstarNode> getFixAStarNodes(List<PKAreaItemModule> areaItemModulelist, string endAreaItemCoordinate, PKArmyItem selectArmy)
        {
            // Turns a list of area modules into A* nodes, marks the unit's cell as start and the
            // given coordinate as end, and returns whatever AStar.loadData produces for them.
            AstarNode startNode = null;
            AstarNode endNode = null;
            AstarNode tempAstarNode = null;
            List<AstarNode> areaItemAstarNodelist = new List<AstarNode>();
            for (int i = 0; i < areaItemModulelist.Count; i++)
            {
                PKAreaItemModule areaItemModule = areaItemModulelist[i];
                tempAstarNode = new AstarNode();
                tempAstarNode.coordinate = areaItemModule.coordinate;

                string[] coordinateArray = tempAstarNode.coordinate.Split('_');
                int coordinateX = int.Parse(coordinateArray[0]);
                int coordinateY = int.Parse(coordinateArray[1]);

                PKFloorItem pkFloorItem = pkFloorItemDict[tempAstarNode.coordinate];
                // Only type 1 cells without an enemy are given node type 0; range cells and
                // enemy-occupied cells get type 1.
                if (areaItemModule.areaItemType == 1 && !isEnemyArmy(coordinateX, coordinateY))
                {
                    tempAstarNode.nodeType = 0;
                }
                else
                {
                    tempAstarNode.nodeType = 1;
                }
                // The target type is 1 for the start and 2 for the end. If the unit's own cell is
                // the end, the later assignment leaves it at 2.
                tempAstarNode.targetType = 0;
                if (selectArmy.coordinate == tempAstarNode.coordinate)
                {
                    startNode = tempAstarNode;
                    tempAstarNode.targetType = 1;
                }
                if (endAreaItemCoordinate == tempAstarNode.coordinate)
                {
                    endNode = tempAstarNode;
                    tempAstarNode.targetType = 2;
                }
                areaItemAstarNodelist.Add(tempAstarNode);
            }
            AStar aStar = new AStar();
            // startNode or endNode stays null when its coordinate is not in the list; they are
            // passed on as they are.
            List<AstarNode> list = aStar.loadData(areaItemAstarNodelist, startNode, endNode);
            return list;
        }

        /// <summary>
        /// 显示区域
        /// </summary>
        private void showMoveArea(List<PKAreaItemModule> moveDatas)
        {
            // An empty list spawns nothing; in practice the list still contains the unit's own
            // cell, because checkIsFixAStar always keeps it.
            if (moveDatas.Count == 0)
            {
                return;
            }
            int len = moveDatas.Count;
            for (int i = 0; i < moveDatas.Count; i++)
            {
                PKAreaItemModule module = moveDatas[i];
                // Only move cells are drawn here; showRangeArea creates the range markers.
                if (module.areaItemType != 1)
                {
                    continue;
                }
                // Each marker is a clone of the template under the container; it is activated
                // explicitly on the next lines.
                GameObject item = NGUITools.AddChild(containerSprite.gameObject, tempItemSprite.gameObject);
                PKAreaItem areaItem = item.gameObject.GetComponent<PKAreaItem>();
                item.gameObject.SetActive(true);
                areaItem.loadData(1, module.coordinate);
                item.transform.localPosition = posDict[module.coordinate];
                // Add throws on a duplicate coordinate, so this depends on cleanItems having run
                // and on the input containing each cell at most once.
                pkAreaItemDict.Add(module.coordinate, areaItem);
                pkAreaItemList.Add(areaItem);
            }

        }

        /// <summary>
        /// 检查处理范围
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PKAreaItemModule> getRangeAreaData(PKArmyItem currentItem, List<PKAreaItemModule> list)
        {
            // The range is "min-max" or a single "max". Example: "2-3" gives 2 and 3, while "2"
            // gives 0 and 2. This public variant works on data modules and creates no markers.
            string[] ranges = currentItem.armyModule.range.Split('-');
            int minRange = 0;
            int maxRange = 0;
            if (ranges.Length > 1)
            {
                minRange = int.Parse(ranges[0].ToString());
                maxRange = int.Parse(ranges[1].ToString());
            }
            else
            {
                minRange = 0;
                maxRange = int.Parse(ranges[0].ToString());
            }
            // The same lockout as movement: a no-move-and-attack skill or a copied member can only
            // target its own cell.
            if (currentItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMoveAndAttack || currentItem.memberInfoModule.isCopy)
            {
                minRange = 0;
                maxRange = 0;
            }


            // The list grows while it is being walked; Count is read again on each pass, so the
            // appended type 2 entries are visited too and are skipped by the next check.
            for (int i = 0; i < list.Count; i++)
            {
                PKAreaItemModule module = list[i];
                if (module.areaItemType == 2)
                {
                    continue;
                }
                PKArmyItem areaArmyItem = pkArmysPanel.getPKArmyItemByCoordinate(module.coordinate);
                // A cell held by a friendly unit other than the attacker is no place to attack
                // from, so no range is projected from it.
                if (module.coordinate != currentItem.coordinate && areaArmyItem != null && areaArmyItem.teamNum == currentItem.teamNum)
                {
                    continue;
                }
                string[] moveCoordinateArray = module.coordinate.Split('_');
                int moveX = int.Parse(moveCoordinateArray[0]);
                int moveY = int.Parse(moveCoordinateArray[1]);
                int minX = moveX - maxRange < 0 ? 0 : moveX - maxRange;
                int maxX = moveX + maxRange > floorArray.GetLength(0) - 1 ? floorArray.GetLength(0) - 1 : moveX + maxRange;
                int minY = moveY - maxRange < 0 ? 0 : moveY - maxRange;
                int maxY = moveY + maxRange > floorArray.GetLength(1) - 1 ? floorArray.GetLength(1) - 1 : moveY + maxRange;

                for (int x = minX; x <= maxX; x++)
                {
                    for (int y = minY; y <= maxY; y++)
                    {
                        //检查是否符合攻击范围
                        string coordinate = x + "_" + y;
                        if (!isFixRangeArea(currentItem, minRange, maxRange, moveX, moveY, x, y))
                        {
                            continue;
                        }
                        PKAreaItemModule pkAreaItemModule = new PKAreaItemModule();
                        pkAreaItemModule.areaItemType = 2;
                        pkAreaItemModule.coordinate = coordinate;
                        // Records which move cell this attack cell was reached from. The same
                        // attack cell can be added once for each move cell that reaches it.
                        pkAreaItemModule.moveCoordinate = module.coordinate;
                        list.Add(pkAreaItemModule);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 显示攻击范围
        /// </summary>
        private void showRangeArea()
        {
            // Works like getRangeAreaData but on the spawned markers, creating a type 2 marker for
            // any in-range cell that has none and linking markers in both directions.
            string[] ranges = selectArmyModule.range.Split('-');
            int minRange = 0;
            int maxRange = 0;
            if (ranges.Length > 1)
            {
                minRange = int.Parse(ranges[0].ToString());
                maxRange = int.Parse(ranges[1].ToString());
            }
            else
            {
                minRange = 0;
                maxRange = int.Parse(ranges[0].ToString());
            }
            if (selectArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_NoMoveAndAttack || selectArmyItem.memberInfoModule.isCopy)
            {
                minRange = 0;
                maxRange = 0;
            }


            // The list grows while it is walked, because new range markers are appended below;
            // Count is read again on each pass and those markers are skipped by the type check.
            for (int i = 0; i < pkAreaItemList.Count; i++)
            {
                PKAreaItem pkAreaItem = pkAreaItemList[i];
                if (pkAreaItem.areaItemType == 2)
                {
                    continue;
                }
                PKArmyItem areaArmyItem = pkArmysPanel.getPKArmyItemByCoordinate(pkAreaItem.coordinate);
                if (pkAreaItem.coordinate != selectArmyItem.coordinate && areaArmyItem != null && areaArmyItem.teamNum == selectArmyItem.teamNum)
                {
                    continue;
                }
                string[] moveCoordinateArray = pkAreaItem.coordinate.Split('_');
                int moveX = int.Parse(moveCoordinateArray[0]);
                int moveY = int.Parse(moveCoordinateArray[1]);
                int minX = moveX - maxRange < 0 ? 0 : moveX - maxRange;
                int maxX = moveX + maxRange > floorArray.GetLength(0) - 1 ? floorArray.GetLength(0) - 1 : moveX + maxRange;
                int minY = moveY - maxRange < 0 ? 0 : moveY - maxRange;
                int maxY = moveY + maxRange > floorArray.GetLength(1) - 1 ? floorArray.GetLength(1) - 1 : moveY + maxRange;
                // Collects, for this move cell only, the markers of visible enemies it can attack.
                List<PKAreaItem> areaItemList = new List<PKAreaItem>();
                for (int x = minX; x <= maxX; x++)
                {
                    for (int y = minY; y <= maxY; y++)
                    {
                        //检查是否符合攻击范围
                        string coordinate = x + "_" + y;
                        if (!isFixRangeArea(selectArmyItem, minRange, maxRange, moveX, moveY, x, y))
                        {
                            continue;
                        }
                        // A cell that already has a marker, whether a move cell or a range cell
                        // created from an earlier move cell, is reused. It keeps its type and
                        // gains another link.
                        if (pkAreaItemDict.ContainsKey(coordinate))
                        {
                            PKAreaItem rangeAreaItem = pkAreaItemDict[coordinate];
                            pkAreaItem.addRangeAreaItem(rangeAreaItem);
                            rangeAreaItem.addMoveAreaItem(pkAreaItem);

                            if (isRangeArmy(x, y))
                            {
                                PKArmyItem tempEnemyArmyItem = pkArmysPanel.getPKArmyItemByCoordinate(x + "_" + y);
                                // An enemy with the hide skill still gets a linked marker but is
                                // left out of the attack-logo list.
                                if (tempEnemyArmyItem != null && tempEnemyArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide) { continue; }
                                areaItemList.Add(rangeAreaItem);
                            }
                        }
                        else
                        {
                            GameObject item = NGUITools.AddChild(containerSprite.gameObject, tempItemSprite.gameObject);
                            PKAreaItem rangeAreaItem = item.gameObject.GetComponent<PKAreaItem>();

                            item.gameObject.SetActive(true);
                            rangeAreaItem.loadData(2, coordinate);
                            item.transform.localPosition = posDict[coordinate];
                            // The ContainsKey branch above guarantees that this key is new, so Add
                            // cannot throw here.
                            pkAreaItemDict.Add(coordinate, rangeAreaItem);
                            pkAreaItemList.Add(rangeAreaItem);
                            pkAreaItem.addRangeAreaItem(rangeAreaItem);
                            rangeAreaItem.addMoveAreaItem(pkAreaItem);

                            if (isRangeArmy(x, y))
                            {
                                PKArmyItem tempEnemyArmyItem = pkArmysPanel.getPKArmyItemByCoordinate(x + "_" + y);
                                if (tempEnemyArmyItem != null && tempEnemyArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide) { continue; }
                                areaItemList.Add(rangeAreaItem);
                            }
                        }
                    }
                }
                // Both calls sit inside the loop over move cells, so the armies panel receives one
                // attack list per move cell, one after another.
                pkArmysPanel.currentSelectArmyItem = selectArmyItem;
                pkArmysPanel.showIteamAttackLogos(areaItemList);
            }

        }

        /// <summary>
        /// 大招显示攻击范围
        /// </summary>
        public int showAreaItemRanges(string coordinate)
        {
            // Finds the visible enemies that already have a marker and lie in attack range of the
            // given cell, shows their attack logos, and returns how many there are (0 if none). No
            // markers are created.
            string[] ranges = selectArmyModule.range.Split('-');
            int minRange = 0;
            int maxRange = 0;
            if (ranges.Length > 1)
            {
                minRange = int.Parse(ranges[0].ToString());
                maxRange = int.Parse(ranges[1].ToString());
            }
            else
            {
                minRange = 0;
                maxRange = int.Parse(ranges[0].ToString());
            }
            string[] moveCoordinateArray = coordinate.Split('_');
            int moveX = int.Parse(moveCoordinateArray[0]);
            int moveY = int.Parse(moveCoordinateArray[1]);
            int minX = moveX - maxRange < 0 ? 0 : moveX - maxRange;
            int maxX = moveX + maxRange > floorArray.GetLength(0) - 1 ? floorArray.GetLength(0) - 1 : moveX + maxRange;
            int minY = moveY - maxRange < 0 ? 0 : moveY - maxRange;
            int maxY = moveY + maxRange > floorArray.GetLength(1) - 1 ? floorArray.GetLength(1) - 1 : moveY + maxRange;
            List<PKAreaItem> areaItemList = new List<PKAreaItem>();
            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    //检查是否符合攻击范围
                    if (!isFixRangeArea(selectArmyItem, minRange, maxRange, moveX, moveY, x, y))
                    {
                        continue;
                    }
                    // Group type 2 is further limited to the straight line in front of the unit,
                    // chosen from the body sprite's z rotation rounded to whole degrees.
                    if (selectArmyItem.armyModule.armyGroupType == 2)
                    {
                        string[] selectCoordinateArray = selectArmyItem.coordinate.Split('_');
                        int selectX = int.Parse(selectCoordinateArray[0]);
                        int selectY = int.Parse(selectCoordinateArray[1]);
                        Quaternion qua = selectArmyItem.bodySprite.transform.localRotation;
                        Vector3 temp = qua.eulerAngles;
                        int num = Mathf.RoundToInt(temp.z);
                        if (num == 0)
                        {
                            // At 0 degrees only cells in the same column with a larger y count. At
                            // 180 only smaller y counts; at 90 only smaller x in the same row; at
                            // 270 only larger x. Any other angle applies no facing filter.
                            if (x != selectX || y <= selectY) { continue; }
                        }
                        else if (num == 180)
                        {
                            if (x != selectX || y >= selectY) { continue; }
                        }
                        else if (num == 90)
                        {
                            if (x >= selectX || y != selectY) { continue; }
                        }
                        else if (num == 270)
                        {
                            if (x <= selectX || y != selectY) { continue; }
                        }

                    }
                    // Only cells that already have a marker and hold an enemy are counted.
                    if (isRangeArmy(x, y) && pkAreaItemDict.ContainsKey(x + "_" + y))
                    {
                        PKArmyItem tempEnemyArmyItem = pkArmysPanel.getPKArmyItemByCoordinate(x + "_" + y);
                        if (tempEnemyArmyItem != null && tempEnemyArmyItem.skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide) { continue; }
                        Debug.Log(x + "===isRangeArmy=========" + y);
                        PKAreaItem rangeAreaItem = pkAreaItemDict[x + "_" + y];
                        areaItemList.Add(rangeAreaItem);
                    }
                }
            }
            pkArmysPanel.showIteamAttackLogos(areaItemList);
            return areaItemList.Count;
        }

        /// <summary>
        /// 是否符合移动规则
        /// </summary>
        /// <param name="move"></param>
        /// <param name="currentItem"></param>
        /// <param name="coordinateX"></param>
        /// <param name="coordinateY"></param>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        private bool isFixMoveArea(int move, PKArmyItem currentItem, int coordinateX, int coordinateY, int checkX, int checkY)
        {
            // x and y are absolute distances; xAdd and yAdd are origin minus target, so a positive
            // value means the target lies toward smaller coordinates.
            int x = Mathf.Abs(coordinateX - checkX);
            int y = Mathf.Abs(coordinateY - checkY);
            int xAdd = coordinateX - checkX;
            int yAdd = coordinateY - checkY;
            // Group type 1 moves in straight lines with every cell on the way checked; type 3 and
            // type 2 test only the target cell. Any other group type accepts every cell in the
            // box.
            int groupType = currentItem.armyModule.armyGroupType;
            if (groupType == 1)
            {
                //斜线移动
                if (coordinateX != checkX && coordinateY != checkY)
                {
                    return false;
                }
                if (coordinateX == checkX && x > move)
                {
                    return false;
                }
                if (coordinateY == checkY && y > move)
                {
                    return false;
                }
                // Each loop starts at the origin itself and goes up to and including the target.
                // Example: from (3,3) to (3,1), yAdd is 2 and cells y = 3, 2 and 1 are checked for
                // blocks.
                if (xAdd == 0 && yAdd > 0)
                {
                    for (int i = coordinateY; i >= checkY; i--)
                    {
                        if (isMoveBlock(currentItem, coordinateX, i))
                        {
                            return false;
                        }
                    }
                }
                else if (xAdd == 0 && yAdd < 0)
                {
                    for (int i = coordinateY; i <= checkY; i++)
                    {
                        if (isMoveBlock(currentItem, coordinateX, i))
                        {
                            return false;
                        }
                    }
                }
                else if (yAdd == 0 && xAdd > 0)
                {
                    for (int i = coordinateX; i >= checkX; i--)
                    {
                        if (isMoveBlock(currentItem, i, coordinateY))
                        {
                            return false;
                        }
                    }
                }
                else if (yAdd == 0 && xAdd < 0)
                {
                    for (int i = coordinateX; i <= checkX; i++)
                    {
                        if (isMoveBlock(currentItem, i, coordinateY))
                        {
                            return false;
                        }
                    }
                }
            }
            else if (groupType == 3)
            {
                // Inside the box from getMoveAreaData both distances are at most move, so there
                // the square is limited by path length in checkIsFixAStar rather than by this
                // test.
                if (x > move && y > move)
                {
                    return false;
                }
                if (isMoveBlock(currentItem, checkX, checkY))
                {
                    return false;
                }
            }
            else if (groupType == 2)
            {
                //曼哈顿距离
                if (x + y > move)
                {
                    return false;
                }
                if (isMoveBlock(currentItem, checkX, checkY))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 是否符合攻击规则
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="minRange"></param>
        /// <param name="maxRange"></param>
        /// <param name="coordinateX"></param>
        /// <param name="coordinateY"></param>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        private bool isFixRangeArea(PKArmyItem currentItem, int minRange, int maxRange, int coordinateX, int coordinateY, int checkX, int checkY)
        {
            // Distances are measured from the move cell given in coordinateX and coordinateY, not
            // from the unit, except for the adjacency shortcut for group type 2.
            int x = Mathf.Abs(coordinateX - checkX);
            int y = Mathf.Abs(coordinateY - checkY);
            int groupType = currentItem.armyModule.armyGroupType;
            if (groupType == 1)
            {
                if (coordinateX != checkX && coordinateY != checkY)
                {
                    return false;
                }
                // Straight lines only, within maxRange. Example: min 2, max 3 rejects distance 1
                // and the origin itself, and accepts 2 and 3.
                if (x > maxRange || y > maxRange)
                {
                    return false;
                }
                if (minRange > 0 && x < minRange && y < minRange)
                {
                    return false;
                }
            }
            else if (groupType == 3)
            {
                // Square (Chebyshev) range: a cell is rejected below minRange only when both
                // distances are under it.
                if (x > maxRange && y > maxRange)
                {
                    return false;
                }
                if (minRange > 0 && x < minRange && y < minRange)
                {
                    return false;
                }
            }
            else if (groupType == 2)
            {
                //曼哈顿距离
                if (x + y > maxRange)
                {
                    return false;
                }
                // Keeps Manhattan distances from minRange to maxRange. A cell right next to the
                // unit's actual position is then accepted at once.
                if (minRange > 0 && (x + y) < minRange)
                {
                    return false;
                }
                string[] selfInfoArray = currentItem.coordinate.Split('_');
                int tempX = Mathf.Abs(int.Parse(selfInfoArray[0]) - checkX);
                int tempY = Mathf.Abs(int.Parse(selfInfoArray[1]) - checkY);
                if (tempX + tempY == 1)
                {
                    return true;
                }
                // x1 and y1 name the cell one step behind the move cell, on the far side from the
                // target. If the target shares neither row nor column, both stay 0 and the cell
                // "0_0" is tested.
                int x1 = 0;
                int y1 = 0;
                if (coordinateY == checkY)
                {
                    if (coordinateX > checkX)
                    {
                        x1 = coordinateX + 1;
                    }
                    else
                    {
                        x1 = coordinateX - 1;
                    }
                    y1 = coordinateY;
                }
                else if (coordinateX == checkX)
                {
                    if (coordinateY > checkY)
                    {
                        y1 = coordinateY + 1;
                    }
                    else
                    {
                        y1 = coordinateY - 1;
                    }
                    x1 = coordinateX;
                }
                // That cell must already be a move marker (type 1), which requires pkAreaItemDict
                // to be filled before this runs.
                if (!pkAreaItemDict.ContainsKey(x1 + "_" + y1) || pkAreaItemDict.ContainsKey(x1 + "_" + y1) && pkAreaItemDict[x1 + "_" + y1].areaItemType != 1)
                {
                    return false;
                }
                //使用A*移动判断
                List<AstarNode> chechData = getFixAStarNodes(pkAreaItemModuleList, x1 + "_" + y1, selectArmyItem);
                // Count - 1 + 1 reduces to Count: with currentMove 2, a 2-node path passes and a
                // 3-node path fails.
                if (chechData.Count - 1 + 1 > currentMove)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 移动有的阻碍
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        /// <returns></returns>
        private bool isMoveBlock(PKArmyItem currentItem, int checkX, int checkY)
        {
            // Buildings block every group type except type 2; enemy units and commanders block all
            // of them.
            if (currentItem.armyModule.armyGroupType != 2)
            {
                //检查是否存在建筑
                PKFloorItem pkFloorItem = pkFloorItemDict[checkX + "_" + checkY];
                if (pkFloorItem.type == PKFloorItem.FloorType.Type_Building)
                {
                    return true;
                }
            }
            if (isEnemyArmy(checkX, checkY))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是敌方单位-可以显示攻击标示
        /// </summary>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        /// <returns></returns>
        private bool isRangeArmy(int checkX, int checkY)
        {
            if (isEnemyArmy(checkX, checkY))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查是否敌方兵
        /// </summary>
        /// <param name="checkX"></param>
        /// <param name="checkY"></param>
        /// <returns></returns>
        private bool isEnemyArmy(int checkX, int checkY)
        {
            // The enemy team is team 2 when team 1's name matches the current player's name, and
            // team 1 otherwise.
            int teamNum = 0;
            if (pkArmysPanel.teamInfoModule1.name == fightInfoModule.currentPlayerName)
            {
                teamNum = 2;
            }
            else
            {
                teamNum = 1;
            }
            // A cell counts as enemy-held if it holds either an enemy army unit or an enemy
            // commander.
            PKArmyItem tempArmyItem = pkArmysPanel.getPKArmyItem(teamNum, checkX + "_" + checkY);
            if (tempArmyItem != null)
            {
                return true;
            }
            PKCommanderItem pkCommanderItem = pkArmysPanel.getPKCommanderItem(teamNum, checkX + "_" + checkY);
            if (pkCommanderItem != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 清理
        /// </summary>
        private void cleanItems()
        {
            // Destroys every spawned marker object, then starts empty collections so the next
            // selection can Add its coordinates again.
            for (int i = 0; i < pkAreaItemList.Count; i++)
            {
                PKAreaItem pkAreaItem = pkAreaItemList[i];
                NGUITools.Destroy(pkAreaItem.gameObject);
            }
            pkAreaItemList = null;
            pkAreaItemDict = null;
            pkAreaItemModuleList = null;

            pkAreaItemList = new List<PKAreaItem>();
            pkAreaItemDict = new Dictionary<string, PKAreaItem>();
            pkAreaItemModuleList = new List<PKAreaItemModule>();
        }

        /// <summary>
        /// 区域item点击
        /// </summary>
        /// <param name="datas"></param>
        private void pkAreaMoveItemClickEvent(params object[] datas)
        {
            // Assumes a unit has already been selected: selectArmyItem is read right away. The
            // first argument must be the target PKAreaItem.
            PKAreaItem pkAreaItem = datas[0] as PKAreaItem;
            List<AstarNode> astarList = null;
            //非直线行走的攻击区对应的寻找路径修改
            string[] moveCoordinateArray = pkAreaItem.coordinate.Split('_');
            string[] selectCoordinateArray = selectArmyItem.coordinate.Split('_');

            int moveX = int.Parse(moveCoordinateArray[0]);
            int moveY = int.Parse(moveCoordinateArray[1]);
            int selectX = int.Parse(selectCoordinateArray[0]);
            int selectY = int.Parse(selectCoordinateArray[1]);
            // For group type 2, a path is tried directly only when the clicked cell shares a row
            // or column with the unit.
            if (selectArmyItem.armyModule.armyGroupType == 2)
            {
                if (moveX == selectX || moveY == selectY)
                {
                    astarList = getAstarList(pkAreaItem);
                }
            }

            // When an attack target is set and no direct path fits the allowance, group type 2
            // approaches through a neighbouring move marker and then steps onto the clicked cell.
            if (pkArmysPanel.beAttackItem != null)
            {
                // This test allows Count - 1 up to currentMove, while the neighbour tests below
                // allow Count up to currentMove, one node fewer.
                if (astarList == null || astarList.Count - 1 > currentMove)
                {
                    if (selectArmyItem.armyModule.armyGroupType == 2)
                    {
                        string[] beAttackitemCoordinateArray = pkArmysPanel.beAttackItem.coordinate.Split('_');
                        int beAttackX = int.Parse(beAttackitemCoordinateArray[0].ToString());
                        int beAttackY = int.Parse(beAttackitemCoordinateArray[1].ToString());
                        PKAreaItem tempPKAreaItem = null;

                        // The neighbours are tried in order: y + 1 and y - 1 when the clicked cell
                        // shares the target's column, then x - 1 and x + 1 when it shares its row.
                        // A later try runs only if no path fits yet.
                        if (moveX == beAttackX && pkAreaItemDict.ContainsKey(moveX + "_" + (moveY + 1)))
                        {
                            tempPKAreaItem = pkAreaItemDict[moveX + "_" + (moveY + 1)];
                            if (tempPKAreaItem.areaItemType == 1)
                            {
                                astarList = getAstarList(tempPKAreaItem);
                            }
                        }
                        if (moveX == beAttackX)
                        {
                            if (astarList == null || astarList.Count > currentMove)
                            {
                                if (pkAreaItemDict.ContainsKey(moveX + "_" + (moveY - 1)))
                                {
                                    tempPKAreaItem = pkAreaItemDict[moveX + "_" + (moveY - 1)];
                                    if (tempPKAreaItem.areaItemType == 1)
                                    {
                                        astarList = getAstarList(tempPKAreaItem);
                                    }
                                }
                            }
                        }
                        if (moveY == beAttackY)
                        {
                            if (astarList == null || astarList.Count > currentMove)
                            {
                                if (pkAreaItemDict.ContainsKey(moveX - 1 + "_" + moveY))
                                {
                                    tempPKAreaItem = pkAreaItemDict[moveX - 1 + "_" + moveY];
                                    if (tempPKAreaItem.areaItemType == 1)
                                    {
                                        astarList = getAstarList(tempPKAreaItem);
                                    }
                                }
                            }
                        }
                        if (moveY == beAttackY)
                        {
                            if (astarList == null || astarList.Count > currentMove)
                            {
                                if (pkAreaItemDict.ContainsKey(moveX + 1 + "_" + moveY))
                                {
                                    tempPKAreaItem = pkAreaItemDict[moveX + 1 + "_" + moveY];
                                    if (tempPKAreaItem.areaItemType == 1)
                                    {
                                        astarList = getAstarList(tempPKAreaItem);
                                    }
                                }
                            }
                        }
                        if (astarList != null && astarList.Count != 0)
                        {
                            AstarNode pkAreaItemOne = astarList[astarList.Count - 1];
                            // If the path ends at the neighbour, that node loses its end mark and
                            // a new end node for the clicked cell is appended, so the unit walks
                            // through the neighbour to the clicked cell.
                            if (pkAreaItemOne.targetType == 2)
                            {
                                pkAreaItemOne.targetType = 0;
                                AstarNode newPkAreaItemOne = new AstarNode();

                                newPkAreaItemOne.coordinate = pkAreaItem.coordinate;
                                newPkAreaItemOne.nodeType = 0;
                                newPkAreaItemOne.targetType = 2;
                                astarList.Add(newPkAreaItemOne);
                            }
                        }
                    }
                    else
                    {
                        astarList = getAstarList(pkAreaItem);
                    }
                }
                else
                {
                    // A direct path that already fits is computed again the same way and used.
                    astarList = getAstarList(pkAreaItem);
                }
            }
            else
            {
                astarList = getAstarList(pkAreaItem);
            }

            //A*没有路
            if (astarList == null || astarList.Count == 0)
            {
                // When no path is found, nothing is broadcast or highlighted.
                Debug.Log("=========A*没有路，过不去了！！！===========");
                return;
            }
            // The path is broadcast before it is drawn; showMoveWay then marks each step.
            MessageManger.sendMessage("pkAreaMoveWayEvent", astarList);
            showMoveWay(astarList);
        }

        /// <summary>
        /// 获取A*
        /// </summary>
        /// <param name="areaItem"></param>
        private List<AstarNode> getAstarList(PKAreaItem areaItem)
        {
            // Same node building as getFixAStarNodes, but over the spawned markers, so range
            // markers become node type 1; the clicked marker is the end.
            AstarNode startNode = null;
            AstarNode endNode = null;
            AstarNode tempAstarNode = null;
            List<AstarNode> areaItemAstarNodelist = new List<AstarNode>();
            for (int i = 0; i < pkAreaItemList.Count; i++)
            {
                PKAreaItem pkAreaItem = pkAreaItemList[i];
                tempAstarNode = new AstarNode();
                tempAstarNode.coordinate = pkAreaItem.coordinate;

                string[] coordinateArray = tempAstarNode.coordinate.Split('_');
                int coordinateX = int.Parse(coordinateArray[0]);
                int coordinateY = int.Parse(coordinateArray[1]);

                PKFloorItem pkFloorItem = pkFloorItemDict[tempAstarNode.coordinate];
                if (pkAreaItem.areaItemType == 1 && !isEnemyArmy(coordinateX, coordinateY))
                {
                    tempAstarNode.nodeType = 0;
                }
                else
                {
                    tempAstarNode.nodeType = 1;
                }
                tempAstarNode.targetType = 0;
                if (selectArmyItem.coordinate == tempAstarNode.coordinate)
                {
                    startNode = tempAstarNode;
                    tempAstarNode.targetType = 1;
                }
                if (areaItem.coordinate == tempAstarNode.coordinate)
                {
                    endNode = tempAstarNode;
                    tempAstarNode.targetType = 2;
                }
                areaItemAstarNodelist.Add(tempAstarNode);
            }
            AStar aStar = new AStar();
            List<AstarNode> list = aStar.loadData(areaItemAstarNodelist, startNode, endNode);
            return list;
        }

        /// <summary>
        /// 展示一步步走到那点的标记
        /// </summary>
        /// <param name="astarList"></param>
        private void showMoveWay(List<AstarNode> astarList)
        {
            // Every node's coordinate must have a marker in pkAreaItemDict; the node appended in
            // pkAreaMoveItemClickEvent uses the clicked marker's own coordinate, so it has one.
            for (int i = 0; i < astarList.Count; i++)
            {
                AstarNode astarNode = astarList[i];
                PKAreaItem pkAreaItem = pkAreaItemDict[astarNode.coordinate];
                // State 3 shows the cell as a step of the chosen path.
                pkAreaItem.setState(3);
            }
        }

        /// <summary>
        /// 空白区域点击事件
        /// </summary>
        /// <param name="datas"></param>
        private void pkFloorItemCLickEvent(params object[] datas)
        {
            // A click on an empty floor cell drops the current selection's markers.
            cleanItems();
        }

        /// <summary>
        /// 移动完成
        /// </summary>
        /// <param name="datas"></param>
        private void onMoveFinishEvent(params object[] datas)
        {
            // After a move the markers no longer match the unit's position, so all of them are
            // removed.
            cleanItems();
        }

        /// <summary>
        /// 回合结束
        /// </summary>
        /// <param name="datas"></param>
        private void onCurrentRoundOverEvent(params object[] datas)
        {
            // Markers from the finished round are removed.
            cleanItems();
        }

        /// <summary>
        /// 主将技能开始
        /// </summary>
        /// <param name="datas"></param>
        private void onCommanderSkillStartEvent(params object[] datas)
        {
            // Markers are removed so they do not overlap the commander skill.
            cleanItems();
        }

        /// <summary>
        /// 是否主将或者兵种其中一个
        /// </summary>
        /// <param name="coordinate"></param>
        /// <returns></returns>
        public bool isArmyOrCommanderHere(string coordinate)
        {
            // Checks army units of any team first, then the commanders of team 1 and team 2; true
            // as soon as any of them is found.
            if (parentPKView.pkArmysPanel.getPKArmyItemByCoordinate(coordinate) != null)
            {
                return true;
            }

            if (parentPKView.pkArmysPanel.getPKCommanderItem(1, coordinate) != null)
            {
                return true;
            }
            if (parentPKView.pkArmysPanel.getPKCommanderItem(2, coordinate) != null)
            {
                return true;
            }
            return false;
        }
    }
}
