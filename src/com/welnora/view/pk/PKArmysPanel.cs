/*
 * Builds and runs the battle board of a PK fight. On Start it reads both teams from the shared
 * fight info in GameData and places one cloned sprite per army unit, plus the two commanders, at
 * positions taken from the parent PKView's posDict; it also preloads the hit, explosion and skill
 * effects. Each round's server results are then replayed as a queue. effectController looks at the
 * head of GameData.fightRoundDataList and, by its code, forwards the head of either the HP-change
 * list or the triggered-skill list as a message. Head entries stay queued until
 * removeFightRoundData drops them, and the skill chain in this class calls effectController again
 * to reach the next entry. Message handlers also add and remove unit sprites and fly dropped loot
 * from a killed unit's spot toward a commander.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module;
using DG.Tweening;
using com.welnora.module.pk;
using com.welnora.module.item;
using com.welnora.module.buff;
using LitJson;

namespace com.welnora.view.pk{
    //=========================================================
    //军队面板
    public class PKArmysPanel : MonoBehaviour {
        /// <summary>
        /// Team numbers: teamInfo1 is drawn on the left as LEFT_TEAM and teamInfo2 on the right as
        /// RIGHT_TEAM. giftItemFly compares against the literal values 1 and 2.
        /// </summary>
        public const int LEFT_TEAM = 1;
        public const int RIGHT_TEAM = 2;
        public const int MOVE_TYPE_NO = 0;
        public const int MOVE_TYPE_MOVING = 1;
        public const int MOVE_TYPE_FINISH = 2;
        /// <summary>
        /// Set from the attacker's beAttackPath in showBeAttackEffect, then consumed and reset to
        /// empty by getBeAttackEffect. Only "dian", "guang" and "huo" select an extra effect on top
        /// of the common one.
        /// </summary>
        public string beAttackEffectType = string.Empty;
        public string currentMoveTeamName = string.Empty;   //主动出击的玩家队伍名称

        /// <summary>
        /// Must be a key of posDict when onItemsNotifyResponse runs, because the loot bundle is
        /// placed at posDict[beKillCoordinate] and an unknown key throws.
        /// </summary>
        public string beKillCoordinate = string.Empty;    //被杀死的军队坐标
        /// <summary>
        /// Holds "x_y" strings in the same format as the posDict keys: index 0 is the left
        /// commander and index 1 the right one.
        /// </summary>
        private List<string> commanderPos;   //双方指挥官的位置
        /// <summary>
        /// Filled by initArmysPos in the same order as teamInfoModule1.armys, so entry i is the
        /// start coordinate of army i.
        /// </summary>
        private List<string> teamPos1;   //队伍1的士兵位置 
        private List<string> teamPos2;   //队伍2的士兵位置 

        private UISprite containerSprite;
        /// <summary>
        /// Hidden template. showArmy clones it once for each unit, and the clone inherits the
        /// PKArmyItem added in initData.
        /// </summary>
        private UISprite tempArmySprite;
        private UISprite tempNPCArmySprite;
        public UISprite tempArmyAnimationSprite;
        public UISprite tempArmyAttackAnimationSprite;
        public UISprite tempArmyPenHuoAnimationSprite;

		public UISprite armyPlaneHuoYanAnimationSprite;
        private UISprite commanderLeftSprite;
        private UISprite commanderRightSprite;
        /// <summary>
        /// Components are added to the commander sprites in initData and fetched back right after,
        /// so these fields are set once Start has run.
        /// </summary>
        public PKCommanderItem leftCommanderItem;
        public PKCommanderItem rightCommanderItem;
        private UISprite giftItemsSprite;
        private UISprite giftItemSprite;
        private UIGrid giftGrid;
		/// <summary>
		/// Same object as GameData.Instance.fightInfoModule. teamInfoModule1/2 point at its
		/// teamInfo1/2, so edits to their armys lists (as in onMemberChangeRemoveNotifyResponse)
		/// are seen through every reference.
		/// </summary>
		private FightInfoModule fightInfoModule;   //战斗中的所有信息
        public FightTeamInfoModule teamInfoModule1;  //队伍1 
        public FightTeamInfoModule teamInfoModule2;  //队伍2
		/// <summary>
		/// Shared reference to parentPKView.posDict, mapping "x_y" coordinate strings to local
		/// positions inside containerSprite.
		/// </summary>
		public Dictionary<string,Vector3> posDict; //各个type对应的坐标
        public PKView parentPKView;
        /// <summary>
        /// Every unit item created by showArmy. All getPKArmyItem* lookups scan it linearly and
        /// return the first match, and deletePkArmyItem removes from it.
        /// </summary>
        public List<PKArmyItem> armyItemList;

        /// <summary>
        /// Serves as the attacker in showBeAttackEffect. It is set by a click, by effectController
        /// for plain attacks (skillId 0), and cleared to null when a commander skill starts.
        /// </summary>
        public PKArmyItem currentSelectArmyItem;      //当前已选中的队伍
        public PKBaseItem autoRangeItem;   //范围技能可施放的目标队伍
        /// <summary>
        /// Set together with beAttackItemPositon in setBeAttackItem; the position is a snapshot
        /// taken then, so effects play where the target stood at that moment.
        /// </summary>
        public PKBaseItem beAttackItem;    //被攻击的对象
        public Vector3 beAttackItemPositon;   //被攻击对象的位置
        public int isMoveFinish;    //是否完成出击标识位
        /// <summary>
        /// FIFO of loot bundles in flight. clearGiftItems always destroys and removes index 0.
        /// </summary>
        private List<UISprite> giftSpriteList = new List<UISprite>();
        /// <summary>
        /// Picks the flight target in giftItemFly: 2 flies to the left commander and 1 to the
        /// right. Any other value leaves the tween's existing "to".
        /// </summary>
        public int fallGiftTeamNum;   //掉落物品的队伍


        private GameObject commonEffect;
        private GameObject guangEffect;
        private GameObject dianEffect;
        private GameObject huoEffect;
        private GameObject armyBeKillEffect;
        private GameObject commanderBeKillEffect;
        private GameObject armySkillEffect;
        /// <summary>
        /// These two prefabs are only loaded here, never instantiated by this class.
        /// </summary>
        public GameObject armyBuffEffectObj;
        public GameObject armyDeBuffEffectObj;
        /// <summary>
        /// Set in sendSkillBuffFinishEvent when the finished skill is a commander skill. At the end
        /// of the round it suppresses pkGoNextRoundEvent once and is then reset.
        /// </summary>
        private bool isCommanderSkill;
        /// <summary>
        /// Kept because Invoke cannot pass arguments to delayShowArmySkillEffect.
        /// </summary>
        private PKBaseItem skillItem;
        
        /// <summary>
        /// Head of fightTriggerSkillInfoList, captured in beginSkillEffect and read by
        /// onSkillFinishEvent and doBuffs until the round entry is removed.
        /// </summary>
        public FightTriggerSkillInfoModule currentTriggerSkillInfoModule;

        private static Dictionary<string,int> fj;



        //=======================================================
        void Start(){
            // Order matters: initUI needs the templates, team lists and positions that initData
            // fills, and initEvent comes last so no message can reach the handlers before those
            // exist.
            initData();
            initUI();
            initEvent();
        }

        private void initData() {
            // The child names must match the prefab hierarchy: a missing child makes
            // transform.Find return null, and the GetComponent call then throws.
            containerSprite=transform.Find("containerSprite").GetComponent<UISprite>();
            tempArmySprite = transform.Find("armySprite").GetComponent<UISprite>();
            tempNPCArmySprite = transform.Find("npcArmySprite").GetComponent<UISprite>();
            tempArmyAnimationSprite = transform.Find("armyAnimationSprite").GetComponent<UISprite>();
            tempArmyAttackAnimationSprite = transform.Find("armyAttackAnimationSprite").GetComponent<UISprite>();
            tempArmyPenHuoAnimationSprite = transform.Find("armyPenHuoAnimationSprite").GetComponent<UISprite>();
			armyPlaneHuoYanAnimationSprite = transform.Find("armyPlaneHuoYanAnimationSprite").GetComponent<UISprite>();
            commanderLeftSprite = containerSprite.transform.Find("commanderLeftSprite").GetComponent<UISprite>();
            commanderRightSprite = containerSprite.transform.Find("commanderRightSprite").GetComponent<UISprite>();
            giftItemsSprite = containerSprite.transform.Find("giftItemsSprite").GetComponent<UISprite>();
            giftItemSprite = giftItemsSprite.transform.Find("itemSprite").GetComponent<UISprite>();
            giftGrid = giftItemsSprite.transform.Find("Grid").GetComponent<UIGrid>();

            // Adding the components to the templates before any cloning means every
            // NGUITools.AddChild copy already carries a PKArmyItem.
            tempArmySprite.gameObject.AddComponent<PKArmyItem>();
            tempNPCArmySprite.gameObject.AddComponent<PKArmyItem>();

            commanderLeftSprite.gameObject.AddComponent<PKCommanderItem>();
            commanderRightSprite.gameObject.AddComponent<PKCommanderItem>();
            giftItemSprite.gameObject.AddComponent<PKArmyGiftItem>();
            leftCommanderItem = commanderLeftSprite.transform.GetComponent<PKCommanderItem>();
            rightCommanderItem = commanderRightSprite.transform.GetComponent<PKCommanderItem>();
            // Templates stay hidden; showArmy activates each clone it makes.
            tempArmySprite.gameObject.SetActive(false);
            tempNPCArmySprite.gameObject.SetActive(false);
            commanderPos = new List<string>();
            commanderPos.Add("0_2");
            commanderPos.Add("8_2");
            // GameData.Instance.fightInfoModule must already hold both teams when Start runs,
            // since everything below reads from it.
            fightInfoModule=GameData.Instance.fightInfoModule;
            teamInfoModule1 = fightInfoModule.teamInfo1;
            teamInfoModule2 = fightInfoModule.teamInfo2;
            // A PKView must sit on this object or an ancestor; its posDict is used for every
            // placement.
            parentPKView = transform.GetComponentInParent<PKView>();
            posDict = parentPKView.posDict;
            armyItemList = new List<PKArmyItem>();

            teamPos1 = new List<string>();
            teamPos2 = new List<string>();
            // Built before initUI so that showFightTeamInfo can pair teamPos[i] with armys[i].
            initArmysPos(teamInfoModule1.armys, teamPos1);
            initArmysPos(teamInfoModule2.armys, teamPos2);
            initEffect();
            
        }


        private void initUI() {
            showCommanders();
            showFightTeamInfos();
        }

        //初始化显示的监听事件
        private void initEvent() {
            // Each listener is tied to this gameObject with the value 100000, and OnDestroy
            // removes each with the same pair, so both lists must be kept in step when a message
            // is added.
            MessageManger.addMessage("pkArmyItemClickEvent", onPKArmyItemClickEvent, this.gameObject,100000);
            MessageManger.addMessage("pkSkillFinishEvent", onSkillFinishEvent, this.gameObject, 100000);
            MessageManger.addMessage("pkBeginRoundEffectEvent", onBeginRoundEffectEvent, this.gameObject, 100000);
            MessageManger.addMessage("fight_items_notify_response", onItemsNotifyResponse, this.gameObject, 100000);
            MessageManger.addMessage("fight_triggle_skill_notify_response", onTriggleSkillNotifyResponse, this.gameObject, 100000);
            MessageManger.addMessage("fight_member_change_add_notify_response", onMemberChangeAddNotifyResponse, this.gameObject, 100000);
            MessageManger.addMessage("fight_member_change_remove_notify_response", onMemberChangeRemoveNotifyResponse, this.gameObject, 100000);
            MessageManger.addMessage("pkCommanderSkillStartEvent", onCommanderSkillStartEvent, this.gameObject, 100000);
        }
         void OnDestroy() {
            MessageManger.remove("pkArmyItemClickEvent", this.gameObject, 100000);
            MessageManger.remove("pkSkillFinishEvent", this.gameObject, 100000);
            MessageManger.remove("pkBeginRoundEffectEvent", this.gameObject, 100000);
            MessageManger.remove("fight_items_notify_response", this.gameObject, 100000);
            MessageManger.remove("fight_triggle_skill_notify_response", this.gameObject, 100000);
            MessageManger.remove("fight_member_change_add_notify_response", this.gameObject, 100000);
            MessageManger.remove("fight_member_change_remove_notify_response", this.gameObject, 100000);
            MessageManger.remove("pkCommanderSkillStartEvent", this.gameObject, 100000);
        
        }

        //队伍1的士兵和队伍2的士兵
        private void initArmysPos(List<FightMemberInfoModule> armys,List<string> teamPos) {
            FightMemberInfoModule memberInfoModule;
            // A member with initX 3 and initY 1 yields "3_1", matching the posDict key format.
            int cnt = armys.Count;
            for (int i = 0; i < cnt; i++) {
                memberInfoModule = armys[i];
                teamPos.Add(memberInfoModule.initX + "_" + memberInfoModule.initY);
            }
        }

        //初始化特效
        private void initEffect() {
            // Each effect below follows the same steps: load the prefab from Resources,
            // instantiate it under containerSprite, hide it, and copy the prefab's scale back onto
            // the instance, since NGUITools.AddChild resets the local scale.
            GameObject commonPrefabEffect = (GameObject)Resources.Load("effect/pk/beAttack/xiao/xiao");
            commonEffect = NGUITools.AddChild(containerSprite.gameObject, commonPrefabEffect);
            commonEffect.gameObject.SetActive(false);
            commonEffect.transform.localScale = commonPrefabEffect.transform.localScale;

            GameObject huoEffectPrefab = (GameObject)Resources.Load("effect/pk/beAttack/huo/huo");
            huoEffect = NGUITools.AddChild(containerSprite.gameObject, huoEffectPrefab);
            huoEffect.gameObject.SetActive(false);
            huoEffect.transform.localScale = huoEffectPrefab.transform.localScale;

            GameObject guangEffectPrefab = (GameObject)Resources.Load("effect/pk/beAttack/guang/guang");
            guangEffect = NGUITools.AddChild(containerSprite.gameObject, guangEffectPrefab);
            guangEffect.gameObject.SetActive(false);
            guangEffect.transform.localScale = guangEffectPrefab.transform.localScale;

            GameObject dianEffectPrefab = (GameObject)Resources.Load("effect/pk/beAttack/dian/dian");
            dianEffect = NGUITools.AddChild(containerSprite.gameObject, dianEffectPrefab);
            dianEffect.gameObject.SetActive(false);
            dianEffect.transform.localScale = dianEffectPrefab.transform.localScale;

            GameObject armyboomPrefab = (GameObject)Resources.Load("effect/pk/beAttack/Explosion01/Explosion02");
            armyBeKillEffect = NGUITools.AddChild(containerSprite.gameObject, armyboomPrefab);
            armyBeKillEffect.gameObject.SetActive(false);
            armyBeKillEffect.transform.localScale = armyboomPrefab.transform.localScale;

            GameObject commanderBoomPrefab = (GameObject)Resources.Load("effect/pk/beAttack/Explosion01/Explosion01");
            commanderBeKillEffect = NGUITools.AddChild(containerSprite.gameObject, commanderBoomPrefab);
            commanderBeKillEffect.gameObject.SetActive(false);
            commanderBeKillEffect.transform.localScale = commanderBoomPrefab.transform.localScale;

            GameObject skillEffectPrefab = (GameObject)Resources.Load("effect/pk/skill/Buff03/Army_Buff");
            armySkillEffect = NGUITools.AddChild(containerSprite.gameObject, skillEffectPrefab);
            armySkillEffect.gameObject.SetActive(false);
            armySkillEffect.transform.localScale = skillEffectPrefab.transform.localScale;

            armyBuffEffectObj = (GameObject)Resources.Load("effect/pk/buff/Buff01/Buff01");
            armyDeBuffEffectObj = (GameObject)Resources.Load("effect/pk/buff/Buff02/DeBuff01");
        }

        //显示双方指挥官
        void showCommanders(){
            // The first argument to loadData is true only for the side whose team name equals the
            // local player's name.
            if(teamInfoModule1.name==GameData.Instance.playerInfo.playerName){
                leftCommanderItem.loadData(true, teamInfoModule1, commanderPos[0], LEFT_TEAM);
                rightCommanderItem.loadData(false, teamInfoModule2, commanderPos[1], RIGHT_TEAM);
            }else{
                leftCommanderItem.loadData(false, teamInfoModule1, commanderPos[0], LEFT_TEAM);
                rightCommanderItem.loadData(true,teamInfoModule2, commanderPos[1], RIGHT_TEAM);
            }
        }

        //显示双方队伍信息
        void showFightTeamInfos(){
            showFightTeamInfo(teamInfoModule1,teamPos1,LEFT_TEAM);
            showFightTeamInfo(teamInfoModule2, teamPos2, RIGHT_TEAM);
        }

        //显示一个队伍信息
        void showFightTeamInfo(FightTeamInfoModule teamInfoModule, List<string> teamPos, int teamNum) {
            List<FightMemberInfoModule> troops = teamInfoModule.armys;
            FightMemberInfoModule memberInfoModule;
            // Relies on teamPos having been built from this same armys list, so teamPos[i] is army
            // i's coordinate.
            for (int i = 0; i < troops.Count; i++) {
                memberInfoModule = troops[i];
                showArmy(memberInfoModule, teamPos[i], teamNum,teamInfoModule.name);
            }
        }

        //显示士兵
        void showArmy(FightMemberInfoModule memberInfoModule,string coordinate,int teamNum, string playerName) {
            GameObject prefabObj = null;
            // In fights of type 2 the right team is cloned from the NPC template; every other case
            // uses the normal army template.
            if (teamNum == RIGHT_TEAM && fightInfoModule.fightType == 2) {
                prefabObj = NGUITools.AddChild(containerSprite.gameObject, tempNPCArmySprite.gameObject);
            }else{
                prefabObj = NGUITools.AddChild(containerSprite.gameObject, tempArmySprite.gameObject);
            }
            prefabObj.gameObject.SetActive(true);
            PKArmyItem item = prefabObj.gameObject.GetComponent<PKArmyItem>();
            // isMe is only set here, when the team's player name equals the local player's;
            // otherwise the clone keeps whatever value it copied from the template.
            if(playerName==GameData.Instance.playerInfo.playerName){
                item.isMe = true;
            }
            item.loadData(memberInfoModule, coordinate, teamNum);
            // Throws if coordinate is not a posDict key.
            prefabObj.transform.localPosition = posDict[coordinate];
            armyItemList.Add(item);
        }


        /// <summary>
        /// Needs both the team and the coordinate to match, so two sides can hold the same
        /// coordinate string without clashing.
        /// </summary>
        public PKArmyItem getPKArmyItem(int teamNum, string coordinate) {
            int cnt = armyItemList.Count;
            PKArmyItem item;
            for (int i = 0; i < cnt; i++) {
                item = armyItemList[i];
                if (item.teamNum == teamNum && item.coordinate == coordinate) {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Ignores the team and returns the first unit on that coordinate from either side.
        /// </summary>
        public PKArmyItem getPKArmyItemByCoordinate(string coordinate) {
            int cnt = armyItemList.Count;
            PKArmyItem item;
            for (int i = 0; i < cnt; i++) {
                item = armyItemList[i];
                if (item.coordinate == coordinate) {
                    return item;
                }
            }
            return null;
        }

        public PKArmyItem getPKArmyItemById(string id) {
            int cnt = armyItemList.Count;
            PKArmyItem item;
            for (int i = 0; i < cnt; i++) {
                item = armyItemList[i];
                if (item.memberInfoModule.id == id) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a commander only when both its side and its stored coordinate match; otherwise
        /// returns null.
        /// </summary>
        public PKCommanderItem getPKCommanderItem(int teamNum, string coordinate) {
            if (teamNum == LEFT_TEAM && leftCommanderItem.coordinate == coordinate) {
                return leftCommanderItem;
            }

            if (teamNum == RIGHT_TEAM && rightCommanderItem.coordinate == coordinate) {
                return rightCommanderItem;
            }
            return null;
        }

        /// <summary>
        /// The loop stops right after RemoveAt, so the shifted indices are never visited. Only the
        /// first unit with that id is removed.
        /// </summary>
        public void deletePkArmyItem(string id) {
            int cnt = armyItemList.Count;
            PKArmyItem item;
            for (int i = 0; i < cnt; i++) {
                item = armyItemList[i];
                if (item.memberInfoModule.id == id) {
                    armyItemList.RemoveAt(i);
                    NGUITools.Destroy(item.gameObject);
                    break;
                }
            }
        }

        //显示攻击角标
        public void showIteamAttackLogos(List<PKAreaItem> items) {
            PKAreaItem item;
            PKArmyItem armyItem;
            PKCommanderItem commanderItem;
            for (int i = 0; i < items.Count; i++) {
                item=items[i];
                int teamNum = 0;
                if (teamInfoModule1.name == fightInfoModule.currentPlayerName) {
                    teamNum = RIGHT_TEAM;
                }else {
                    teamNum = LEFT_TEAM;
                }
                armyItem = getPKArmyItem(teamNum, item.coordinate);
                if (armyItem != null) {
                    armyItem.showAttackLogo(true);
                }

                commanderItem = getPKCommanderItem(teamNum, item.coordinate);
                if (commanderItem != null) {
                    commanderItem.showAttackLogo(true);
                }

            }
        }


        //点击军队
        private void onPKArmyItemClickEvent(object[] datas) {
            currentSelectArmyItem = datas[0] as PKArmyItem;
        }

        //收到物品更新消息
        private void onItemsNotifyResponse(object[] datas) {
            // Each notification clones the original giftItemsSprite bundle as a sibling. The
            // giftItemSprite and giftGrid fields are then re-pointed to that clone's children, so
            // the items fill the new bundle.
            List<ItemInfoModule> items = datas[0] as List<ItemInfoModule>;

            UISprite tempSprite=NGUITools.AddChild(giftItemsSprite.parent.gameObject, giftItemsSprite.gameObject).transform.GetComponent<UISprite>();
            giftSpriteList.Add(tempSprite);
            giftItemSprite = tempSprite.transform.Find("itemSprite").GetComponent<UISprite>();
            giftGrid = tempSprite.transform.Find("Grid").GetComponent<UIGrid>();

            ItemInfoModule item = null;
            for (int i = 0; i < items.Count; i++) {
                item = items[i];
                // Item rows are cloned from the new bundle's own itemSprite, activated, and filled
                // from the list; Reposition then lays them out in the grid.
                GameObject obj=NGUITools.AddChild(giftGrid.gameObject, giftItemSprite.gameObject);
                obj.gameObject.SetActive(true);
                PKArmyGiftItem armyGiftItem = obj.GetComponent<PKArmyGiftItem>();
                armyGiftItem.loadData(item);
            }
            giftGrid.Reposition();
            // The bundle starts at the killed unit's coordinate and flies from there.
            tempSprite.transform.localPosition=posDict[beKillCoordinate];
            giftItemFly(tempSprite.gameObject);
        }

        //掉落道具飞出
        private void giftItemFly(GameObject itemObj) {
            // The bundle must carry a TweenPosition. Because each bundle is a fresh clone, the
            // finish delegate added below is attached only to that clone's tween.
            TweenPosition objTP = itemObj.gameObject.GetComponent<TweenPosition>();
            objTP.from = itemObj.transform.localPosition;
            if (fallGiftTeamNum == 2) {
                objTP.to = leftCommanderItem.transform.localPosition;
            } else if (fallGiftTeamNum == 1) {
                objTP.to = rightCommanderItem.transform.localPosition;
            }
            EventDelegate.Add(objTP.onFinished, delegate() {
                print(objTP.from + "====掉落物品飞完了========" + objTP.to);
                // clearGiftItems removes the oldest bundle in giftSpriteList, which matches the
                // finished one as long as flights end in the order they started.
                clearGiftItems();
            });
            // Resetting first makes Play start from the new "from" position instead of where a
            // previous run stopped.
            objTP.ResetToBeginning();
            objTP.Play();
        }

        //清除物品
        private void clearGiftItems() {
            NGUITools.Destroy(giftSpriteList[0].gameObject);
            giftSpriteList.RemoveAt(0);
            GameData.Instance.pkGiftItemInfoModule = null;
        }
        

        //=================================================
        //攻击特效播放 

        //设置被攻击者
        public void setBeAttackItem(PKBaseItem baseItem) {
            beAttackItem = baseItem;
            // Snapshot of the target's position, used by getBeAttackEffect and the rotation in
            // showBeAttackEffect.
            beAttackItemPositon = baseItem.transform.localPosition;
        }
        private void onCommanderSkillStartEvent(params object[] datas) {
            currentSelectArmyItem = null;
            print("===========取消选中军队状态============");
        }

        //特效播放开始事件
        private void onBeginRoundEffectEvent(params object[] datas) {
            print("====￥￥￥￥￥￥￥￥￥￥￥ 1=====这一回合有多少特效==="+GameData.Instance.fightRoundDataList.Count);
            print("====￥￥￥￥￥￥￥￥￥￥￥ 2=====这一回合有多少攻击特效==="+ GameData.Instance.fightHpChangeModuleList.Count);
            print("====￥￥￥￥￥￥￥￥￥￥￥ 3=====这一回合有多少技能特效==="+ GameData.Instance.fightTriggerSkillInfoList.Count);

            effectController();
        }

        //为了准确的延迟执行下一轮的特效：回合与回合之间的延迟时间不一样
        public void delayEffectController(int delaySeconds) {
            // Invoke takes the method name as a string, so renaming effectController breaks this
            // delay without any compile error.
            Invoke("effectController", delaySeconds);
        }

        //特效控制
        public void effectController() {
            print("=====11====还有多少特效===" + GameData.Instance.fightRoundDataList.Count);
            print("=====22====还有多少攻击特效===" + GameData.Instance.fightHpChangeModuleList.Count);
            print("=====33====还有多少技能特效===" + GameData.Instance.fightTriggerSkillInfoList.Count);

            //==========================================
            JsonData data;
            // Each round entry is JSON with a "code", and its matching details sit at the head of
            // either fightHpChangeModuleList or fightTriggerSkillInfoList, consumed in the same
            // order.
            if (GameData.Instance.fightRoundDataList.Count > 0) {     //如果fightRoundDataList不为空，
                data = GameData.Instance.fightRoundDataList[0];
            } else {
                print("=========该回合特效结束===");
                print("---end1----" + GameData.Instance.fightHpChangeModuleList.Count);
                print("---end2----" + GameData.Instance.fightTriggerSkillInfoList.Count);

                print ("--------------isCommanderSkill---------------------:"+isCommanderSkill);
                // An empty round list ends the round: pkGoNextRoundEvent is sent unless the last
                // skill was a commander skill, and that flag is cleared either way.
                if(!isCommanderSkill){
                    MessageManger.sendMessage("pkGoNextRoundEvent", null);
                }
                isCommanderSkill = false;
                return;
            }
            // 5012 means an HP change and 5030 a triggered skill. For any other code nothing is
            // removed or sent, so the replay does not advance from here.
            int code=int.Parse(data["code"].ToString());
            print("=========next=code==" + code);
            if (code == 5012) {  //如果是血量变化效果
                FightHpChangeModule hpChangeModule = GameData.Instance.fightHpChangeModuleList[0];
                print("----生命 触发-----" + hpChangeModule.targetId);
                PKBaseItem baseItem = null;
                // The ids "base1" and "base2" stand for the left and right commanders; any other
                // id is looked up among the army units.
                if (hpChangeModule.targetId == "base1") {
                    baseItem = leftCommanderItem;
                } else if (hpChangeModule.targetId == "base2") {
                    baseItem = rightCommanderItem;
                } else {
                    //-----根据被攻击id来获取被攻击的键值对象，把相应的特效目标传进PKSkillEffect中
                    baseItem = getPKArmyItemById(hpChangeModule.targetId);
                }
                print(baseItem + "===========hpChangeModule.targetId===========" + hpChangeModule.targetId);
                // When the target no longer exists, the HP entry and its round entry are dropped
                // with dataType 1, and the next entry is processed right away by recursion.
                if (baseItem == null) {     //若被攻击对象不存在，则移除这一轮的攻击特效
                    print("==============================该对象早就被杀死了。。。。。。。。。。。。。。。" );
                    removeFightRoundData(1);
                    effectController();
                    return;
                }

                // skillId 0 marks a plain attack: the unit found by attackId becomes the attacker
                // (null if not found) and the target is recorded. HP changes caused by skills
                // leave both selections untouched.
                if (hpChangeModule.skillId == 0){
                    //-----先根据攻击id，拿到相应进攻的对象
                    if (hpChangeModule.attackId != string.Empty) {
                        PKArmyItem armyItem = getPKArmyItemById(hpChangeModule.attackId);
                            currentSelectArmyItem = armyItem;
                        print(hpChangeModule.attackId+"========currentSelectArmyItem=====2222222==========="+currentSelectArmyItem);
                    }
                    setBeAttackItem(baseItem);
                }

                // The HP entry stays at the head of the list here; it is only dropped when
                // removeFightRoundData(1) is called.
                MessageManger.sendMessage("fight_hp_change_notify_response", GameData.Instance.fightHpChangeModuleList[0]);
                
            } else if (code == 5030) {  //如果是技能效果
                print("-----技能-触发----"+GameData.Instance.fightTriggerSkillInfoList[0]);
                MessageManger.sendMessage("fight_triggle_skill_notify_response", GameData.Instance.fightTriggerSkillInfoList[0]);
                
            } else {
                print("--没有方法了。。。。。。。。。。--");
            }
        }


        //显示士兵被杀死之后的爆炸效果
        public void showArmyBeKillEffect(PKBaseItem killItem=null) {
            print(killItem+"=================军队被杀后爆炸效果======================" + beAttackItem);
            // With no argument the current beAttackItem is used, so setBeAttackItem must have run
            // first.
            PKBaseItem tempItem = killItem == null ? beAttackItem : killItem;
            armyBeKillEffect.transform.localPosition = tempItem.transform.localPosition;
            // Turning the effect off and on restarts it through OnEnable even if it was still
            // active from an earlier kill.
            armyBeKillEffect.gameObject.SetActive(false);
            armyBeKillEffect.gameObject.SetActive(true);
            SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_BOOM,this.gameObject,false);
        }

        //显示指挥官被杀死之后的爆炸效果
        public void showCommanderBeKillEffect(PKBaseItem killItem=null) {
            print(killItem + "=================指挥官被杀后爆炸效果======================" + beAttackItem);
            PKBaseItem tempItem = killItem == null ? beAttackItem : killItem;
            commanderBeKillEffect.transform.localPosition = tempItem.transform.localPosition;
            commanderBeKillEffect.gameObject.SetActive(false);
            commanderBeKillEffect.gameObject.SetActive(true);
            SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_BOOM, this.gameObject, false);
        }


        //显示士兵释放技能的特效
        public void showArmySkillEffect(PKBaseItem skillItem,int skillId) {
            // The skill panel is shown at once, and the sound and effect follow 0.2 s later
            // through Invoke.
            this.skillItem=skillItem;
            parentPKView.showArmySkillPanel(skillItem,skillId);
            Invoke("delayShowArmySkillEffect",0.2f);
        }

        private void delayShowArmySkillEffect() {
            SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_SKILL, this.gameObject, false);
            armySkillEffect.transform.localPosition = skillItem.transform.localPosition;
            armySkillEffect.gameObject.SetActive(false);
            armySkillEffect.gameObject.SetActive(true);
        }

        //移除已经攻击过的队列数据
        public void removeFightRoundData(int dataType) {
            // dataType 1 pops the HP list and dataType 2 the skill list. If the chosen list is
            // empty the method returns before touching the round list; for any other dataType only
            // the round head is removed.
            if (dataType == 1) { //FIGHT_HP_CHANGE(1),
                if (GameData.Instance.fightHpChangeModuleList.Count == 0) {
                    return;
                }
                GameData.Instance.fightHpChangeModuleList.RemoveAt(0);
            } else if (dataType == 2) { //FIGHT_TRIGGER_SKILL(2),
                if (GameData.Instance.fightTriggerSkillInfoList.Count == 0) {
                    return;
                }
                GameData.Instance.fightTriggerSkillInfoList.RemoveAt(0);
            }
            print(GameData.Instance.fightRoundDataList.Count+"===删除数据前===removeFightRoundData========" + dataType);
            GameData.Instance.fightRoundDataList.RemoveAt(0);
            print(GameData.Instance.fightRoundDataList.Count+ "===删除数据后===removeFightRoundData========" + dataType);
        }

        //显示被攻击效果，闪红效果
        public void showBeAttackEffect() {
            // Needs currentSelectArmyItem to be set, because the attacker's beAttackPath chooses
            // the extra hit effect.
            beAttackEffectType = currentSelectArmyItem.armyActionModule.beAttackPath;
            getBeAttackEffect();
            // itemType 1 is an army unit, which turns toward the attacker, and itemType 2 is a
            // commander, which plays its own hit animation.
            if (beAttackItem.itemType==1) {
                if (beAttackItem == null) {
                    return;
                }
                print("=======被打了===================");
                // The angle runs from the attacker's position to the snapshotted target position,
                // and is truncated to an int.
                int targetRotation=(int)getRotation(currentSelectArmyItem.transform.localPosition,beAttackItemPositon);
				(beAttackItem as PKArmyItem).beginBeAttackTween(targetRotation);

            } else if (beAttackItem.itemType == 2) {
                PKCommanderItem commanderItem = beAttackItem as PKCommanderItem;
                commanderItem.showBeAttackAnimator();
            }

            print("=======显示被攻击效果===============");
        }
        
        /// <summary>
        /// Works in degrees from the atan of dy/dx, shifted by -90 when the target is to the right
        /// and by +90 otherwise. From (0,0) to (10,10): atan(1)=45, dx=-10 so the result is -45.
        /// From (10,0) to (0,0): 0+90=90. A vertical pair gives dx=0, which float division turns
        /// into ±Infinity rather than an exception, so atan returns ±90 before the shift.
        /// </summary>
        public float getRotation(Vector3 startPos, Vector3 endPos) {
            if (startPos == endPos) {
                return 0;
            }
            float targetRotation = Mathf.Rad2Deg * Mathf.Atan((startPos.y - endPos.y) / (startPos.x - endPos.x));
            if(startPos.x-endPos.x<0){
                targetRotation -= 90;
            }else{
                targetRotation += 90;
            }
            return targetRotation;
        }

		private void beginSkillEffect() {
            // Reads the head of the skill list without removing it; onAllBuffFinishEvent removes
            // it later through removeFightRoundData(2).
            currentTriggerSkillInfoModule = GameData.Instance.fightTriggerSkillInfoList[0];
            MessageManger.sendMessage("pkSkillBeginEvent",currentTriggerSkillInfoModule);
        }

        private void getBeAttackEffect() {
            // With no type set, no effect plays at all, not even the common one.
            if (beAttackEffectType == null || beAttackEffectType == string.Empty) {
                return;
            }

            GameObject tempPrefabObj = null;
            switch (beAttackEffectType) {
                case "dian":
                    tempPrefabObj = dianEffect.gameObject;
                    break;
                case "guang":
                    tempPrefabObj = guangEffect.gameObject;
                    break;
                case "huo":
                    tempPrefabObj = huoEffect.gameObject;
                    break;
            }
            print(commonEffect+"==============getBeAttackEffect==========="+beAttackItem);
            // The common effect plays for every non-empty type, and one of the three extra effects
            // only for "dian", "guang" or "huo".
            commonEffect.transform.localPosition = beAttackItemPositon;
            commonEffect.gameObject.SetActive(false);
            commonEffect.gameObject.SetActive(true);
            if (tempPrefabObj != null) {
                tempPrefabObj.transform.localPosition = beAttackItemPositon;
                tempPrefabObj.gameObject.SetActive(false);
                tempPrefabObj.gameObject.SetActive(true);
            }
            // Cleared so that a later call with no new type set plays nothing.
            beAttackEffectType = string.Empty;
        }

        //收到技能响应事件
        private void onTriggleSkillNotifyResponse(params object[] datas) {
            // This panel handles the same message that effectController sends for code 5030, which
            // starts the skill by broadcasting pkSkillBeginEvent.
            beginSkillEffect();
        }

        //技能释放完毕后事件
        private void onSkillFinishEvent(params object[] datas) {
            // 技能BUff效果展示

            if (currentTriggerSkillInfoModule.buffChangeInfos.Count == 0 && currentTriggerSkillInfoModule.skillInfluenceModule==null) {
                onAllBuffFinishEvent();
            } else {
                doBuffs();
            }

        }

        //依次执行buff，并延迟一定时间执行下一个技能效果
        private void doBuffs() {
            // position counts on through the buffs and then through the influence targets; with 2
            // buffs and 3 targets the buffs get 1 and 2 and the targets 3, 4 and 5.
            List<BuffChangeInfoModule> buffs = currentTriggerSkillInfoModule.buffChangeInfos;
            int position = 0;
            BuffChangeInfoModule buffInfoModule;
            for (int i = 0; i < buffs.Count; i++) {
                position++;
                buffInfoModule = buffs[i];
                MessageManger.sendMessage("pkBuffBeginEvent", buffInfoModule,position,currentTriggerSkillInfoModule.skillId);
                // The finish timer is started after the last buff only when there is no influence
                // to follow; otherwise the last influence target starts it.
                if (position == buffs.Count&&currentTriggerSkillInfoModule.skillInfluenceModule==null) {
                    Invoke("sendSkillBuffFinishEvent", 1.5f);
                }
            }
            SkillInfluenceModule skillInfluenceModule = currentTriggerSkillInfoModule.skillInfluenceModule;
            if (skillInfluenceModule == null) {
                return;
            }
            List<string> farmerIds = skillInfluenceModule.targetIds;
            for (int i = 0; i < farmerIds.Count; i++) {
                position++;
                print("==============PK_SKILL_INFLUENCE_BEGIN_EVENT========");
                // Sends the influence, its running position and the target index i, once for each
                // target id.
                MessageManger.sendMessage("pkSkillInfluenceBeginEvent", skillInfluenceModule, position, i);
                if (i + 1 == farmerIds.Count) {
                    Invoke("sendSkillBuffFinishEvent", 1.5f);
                }
            }
        }
        //发送技能展示完毕的消息
        private void sendSkillBuffFinishEvent() {
            print("===========技能buff播放完毕===");
            // Checked before the skill entry is removed, so it looks at the skill that just
            // finished; a commander-type skill sets the flag that holds back pkGoNextRoundEvent.
            if (GameData.Instance.fightTriggerSkillInfoList.Count>0 && GameData.Instance.fightTriggerSkillInfoList[0].dataType==GameData.DataType.Type_指挥官) {
                isCommanderSkill=true;
            }
            onAllBuffFinishEvent();
        }
        //本回合所有特效完成
        private void onAllBuffFinishEvent() {
            // Drops the finished skill entry together with its round entry, then moves on to the
            // next round entry.
            removeFightRoundData(2);
            effectController();
        }

        //==================================================================

        //解析服务器返回来的特殊字符串 变成用户易懂的提示语 目前要处理以下字符串 { dmg: 40, kill: 1, addHp: 100, attp: 2 }
        public string getSpecialResultStr(string specialResult) {
            // Splits on commas and checks each piece for the exact substrings "dmg:", "addHp:",
            // "attp:1" and "attp:2". Each match overwrites the result, so the last matching piece
            // wins: "dmg:40,attp:2" yields the attack-type text, not the damage line. A damage or
            // heal number must parse once its prefix is removed.
            string resultStr = string.Empty;
            string[] splitStrs = specialResult.Split(',');
            string tempStr = string.Empty;
            for (int i = 0; i < splitStrs.Length; i++) {
                tempStr = splitStrs[i];
                if (tempStr.Contains("dmg:")) {
                    resultStr = "生命 -" + int.Parse(tempStr.Replace("dmg:", string.Empty));
                } else if (tempStr.Contains("addHp:")) {
                    resultStr = "生命 +" + int.Parse(tempStr.Replace("addHp:", string.Empty));
                } else if (tempStr.Contains("attp:1")) {
                    resultStr = "火炮攻击";
                } else if (tempStr.Contains("attp:2")) {
                    resultStr = "脉冲攻击";
                }
            }
            return resultStr;
        }


        //玩家部队增加
        private void onMemberChangeAddNotifyResponse(params object[] datas) {
            // datas[0] is the player name: a name equal to teamInfo1's goes to the left team, any
            // other name to the right.
            string playerName = datas [0].ToString ();
            int teamNum=playerName==teamInfoModule1.name?LEFT_TEAM:RIGHT_TEAM;
            FightMemberInfoModule memberInfoModule = datas [1] as FightMemberInfoModule;
            FightTeamInfoModule fightTeamInfoModule = null;
            if (teamNum == LEFT_TEAM) {
                fightTeamInfoModule = fightInfoModule.teamInfo1;
            } else {
                fightTeamInfoModule = fightInfoModule.teamInfo2;
            }

            // The sprite is built from the module already held in that team's armys list (found by
            // the incoming id), while the coordinate comes from the incoming message.
            FightMemberInfoModule tempModule=getFightMemberInfoModule(memberInfoModule.id,fightTeamInfoModule.armys);
            string coordinate = memberInfoModule.initX + "_" + memberInfoModule.initY;
            showArmy (tempModule,coordinate,teamNum,playerName);
        }

        //获取一个军队，用于增加军队
        private FightMemberInfoModule getFightMemberInfoModule(string targetId, List<FightMemberInfoModule> armys) {
            for (int i = 0; i < armys.Count; i++) {
                FightMemberInfoModule tempArmyInfoModule = armys [i];
                if (targetId == tempArmyInfoModule.id) {
                    return tempArmyInfoModule;
                }
            }
            return null;
        }


        //部队移除
        private void onMemberChangeRemoveNotifyResponse(params object[] datas) {
            // The first army with the target id is removed from the team's model list, and then
            // its sprite is destroyed through deletePkArmyItem.
            string playerName = datas [0].ToString ();
            string targetId = datas [1].ToString ();
            FightTeamInfoModule teamInfoModule;
            if (fightInfoModule.teamInfo1.name == playerName) {
                teamInfoModule = fightInfoModule.teamInfo1;
            } else {
                teamInfoModule = fightInfoModule.teamInfo2;
            }
            for (int i = 0; i < teamInfoModule.armys.Count; i++) {
                if (teamInfoModule.armys [i].id == targetId) {
                    teamInfoModule.armys.RemoveAt (i);
                    break;
                }
            }
            deletePkArmyItem (targetId);
        }
    }
}
