/*
 * Runs one army unit on the PK battle board. loadData finds its sprites and army data, and Start
 * subscribes it to battle and server messages keyed by gameObjId; gameObjId is only set by
 * loadData, so loadData has to run first. Player clicks turn an A* path or a chosen target into
 * move or attack requests through the pk service. Server notifications for move, HP change and
 * position replay the result on screen. A move is split into straight segments in moveWayList, and
 * each segment rotates the head and body, then tweens the position; moveFinish runs when the list
 * is empty. Much state is shared with the parent PKArmysPanel, mainly isMoveFinish, autoRangeItem,
 * beAttackItem, currentSelectArmyItem and beKillCoordinate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module;
using com.welnora.module.pk;
using com.welnora.module.mail;
using com.welnora.module.buff;
using com.welnora.module.army;
using com.welnora.module.commander;
using LitJson;

namespace com.welnora.view.pk
{
	/// <summary>
	/// initData sets the inherited itemId to the member id and itemType to 1, so other items and
	/// the panel can find and target this unit by id.
	/// </summary>
	public class PKArmyItem : PKBaseItem
	{

		/// <summary>
		/// The root sprite; its TweenPosition becomes armyBeAttackTP, the shake played by
		/// beginBeAttackTween.
		/// </summary>
		private UISprite armySprite;				//本体
		public UISprite bodySprite;				//本体
		private UISprite headSprite;				//本体

        /// <summary>
        /// Use the same images as the body and head, and are shown or hidden by showMaskPanel
        /// depending on whose turn it is.
        /// </summary>
        private UISprite maskBodySprite;				//产生一定效果的正常Sprite
        private UISprite maskHeadSprite;				//产生一定效果的正常Sprite

		private UISprite bodyChildSprite;				//本体
		private UISprite headChildSprite;				//本体

		/// <summary>
		/// Only one of the three logos is shown at a time; showAttackLogo picks it from the
		/// restraint check between the selected attacker and this unit.
		/// </summary>
		private UISprite attackLogoSprite;			//可攻击标志
		private UISprite dangerLogoSprite;			//危险标志
		private UISprite restraintLogoSprite;		//攻击不受克制标志
		
		private UISprite selectSprite;			//被选中

		private UIPanel dataPanel; 				//兵的数据面板
		private UISprite dataSprite;				//兵的数据
		private UISprite groupTypeSprite;		//兵的类型
		private UISprite groupTypeIconSprite;	//兵的类型 图标
		private UISprite starSprite;				//兵的等级
		private UISprite bloodBgSprite;			//血条背景
		private UISprite bloodSprite;			//血条
		private UILabel bloodValueLabel;			//血量值
		/// <summary>
		/// Floating HP change text; showBoodChangeEffect resets its scale, text and tweens on each
		/// change.
		/// </summary>
		private UILabel hpChangeLabel;				//教行伤血掉血

		/// <summary>
		/// The four colliders are always switched on or off together by updateBoxColliderState.
		/// </summary>
		private BoxCollider bodyBoxCollider;
		private BoxCollider attackLogoBoxCollider;
		private BoxCollider dangerLogoBoxCollider;
		private BoxCollider restraintLogoBoxCollider;

		
		/// <summary>
		/// Created in initUI only when armyActionModule.animation is greater than zero; otherwise
		/// it stays null.
		/// </summary>
		private UISpriteAnimation animationSprite;										//装甲兵移动动画
		/// <summary>
		/// Both frame animations are created lazily: the attack one on the first type 3 attack, the
		/// stop one when that attack first finishes a round.
		/// </summary>
		private ExpUISpriteAnimation attackAnimationSprite;								//装甲开炮动画
		private ExpUISpriteAnimation stopAttackAnimationSprite;							//装甲开炮动画

		/// <summary>
		/// Created in initUI only for armyGroupType 3 (penHuo) and 2 (planePenHuo); they are
		/// switched on by showMoveStep and off by moveFinish.
		/// </summary>
		private UISpriteAnimation penHuoAnimationSprite;				//喷火兵运行动画
		private UISpriteAnimation planePenHuoAnimationSprite;			//飞机火炎攻击动画
		
		private TweenPosition armyBeAttackTP;									//部队受攻击
		private TweenPosition tankBodyTP;										//坦克受攻击
		private TweenPosition tankHeadTP;										//坦克受攻击

		/// <summary>
		/// The z value is the facing angle that every rotation tween starts from; only rotations of
		/// bodySprite update it.
		/// </summary>
		private Vector3 armyBodyRotationVec3 = new Vector3();					//记录部队body的旋转值
		private Vector3 armyHeadRotationVec3 = new Vector3();					//记录部队head的旋转值

		/// <summary>
		/// Set only for armyGroupType 3; showMoveStep swaps the body to movePicName and the end of
		/// each segment restores commonPicName.
		/// </summary>
		private string commonPicName = string.Empty;								//兵的平时状态图片 喷火兵用的到
		private string movePicName = string.Empty;									//兵的平时状态图片 喷火兵用的到

		private PKArmysPanel parentPanel; 
		private PKView pkView;
		private List<UISprite> bloodList;	
		
		private FightInfoModule fightInfoModule;
		private FightTeamInfoModule teamInfo;
		
		public FightMemberInfoModule memberInfoModule; 
		
		public ArmyModule armyModule;											//部队基本数据
		public ArmyActionModule armyActionModule;								//部队inclient数据
		/// <summary>
		/// Queue of straight move segments; index 0 is the segment in progress, removed when its
		/// position tween finishes.
		/// </summary>
		private List<PKWayModule> moveWayList;									//坐标数据

		/// <summary>
		/// Set by the shoot event or by an HP change in which this unit is the attacker; cleared on
		/// every round-over event.
		/// </summary>
		private PKBaseItem targetArmyItem;											//进攻目标

		/// <summary>
		/// Key under which all fifteen message handlers are registered and later removed; it stays
		/// 0 until initData computes it.
		/// </summary>
		private int gameObjId;
		/// <summary>
		/// Read by initUI, showBloods and checkIsMyRound, so it has to be set before loadData for
		/// the blue or red colors to match the side.
		/// </summary>
		public bool isMe = false;
		/// <summary>
		/// Gates the route and shoot messages, so only the selected unit or a unit replaying a
		/// server move reacts to them.
		/// </summary>
		private bool isMoveArmy = false;
		public GameObject attackEffect;
		public GameObject attackEffect2; 
		/// <summary>
		/// Rounds left for the current buff visuals; onCurrentRoundOverEvent counts it down and
		/// clears the visuals when it reaches zero.
		/// </summary>
		private int buffRemainCount = 0;    
		/// <summary>
		/// Type_Hide stops showAttackLogo from showing any logo on this unit; it is reset to
		/// Type_Null when the buff ends.
		/// </summary>
		public ArmySkillClientConfigModule.ShowType skillShowType;

		/// <summary>
		/// Tick counter for the crit text flashing; it is never reset, so the colour phase of a new
		/// crit carries on from the last one.
		/// </summary>
		private int baojiColorTime = 0;
		private int baojiValue = 0;

		/// <summary>
		/// Effect objects kept so they can be destroyed later: lszcEffect after two seconds,
		/// hdEffect when the buff ends or is replaced.
		/// </summary>
		private GameObject lszcEffect;
		private GameObject hdEffect;

		/// <summary>
		/// Runs before the first frame. Registration uses gameObjId, so loadData must already have
		/// been called by then.
		/// </summary>
		private void Start() {
			initEvent();
		}

		/// <summary>
		/// coordinate and teamNum are stored first because initData uses teamNum for gameObjId and
		/// teamInfo, and initUI needs the components that initData looks up.
		/// </summary>
		public void loadData(FightMemberInfoModule memberInfoModule, string coordinate, int teamNum) {
			this.memberInfoModule = memberInfoModule;
			this.coordinate = coordinate;
			this.teamNum = teamNum;
			initData();
			initUI();
		}
		
		/// <summary>
		/// Linear search by member id. Returns the first match, or null when there is no match or
		/// the list is empty.
		/// </summary>
		private FightMemberInfoModule getFightMemberInfoModule(string targetId, List<FightMemberInfoModule> armys) {
			for (int i=0; i<armys.Count; i++) {
				FightMemberInfoModule info = armys[i];
				if (targetId == info.id) {
					return info;
				}
			}
			return null;
		}
		

		private void initData () {
			// Each lookup follows a fixed child path of the prefab; if a child is missing, Find
			// returns null and the GetComponent call throws NullReferenceException.
			armySprite = this.transform.Find("armySprite").GetComponent<UISprite>();	
			bodySprite = armySprite.transform.Find("bodySprite").GetComponent<UISprite>();	
			headSprite = armySprite.transform.Find("headSprite").GetComponent<UISprite>();	
            
			bodyChildSprite = bodySprite.transform.Find("Sprite").GetComponent<UISprite>();	
			headChildSprite = headSprite.transform.Find("Sprite").GetComponent<UISprite>();
            
			maskBodySprite = bodySprite.transform.Find("maskBodySprite").GetComponent<UISprite>();	
			maskHeadSprite = headSprite.transform.Find("maskHeadSprite").GetComponent<UISprite>();	
			
			dataPanel = this.transform.Find("dataPanel").GetComponent<UIPanel>();	
			attackLogoSprite = dataPanel.transform.Find("attackLogoSprite").GetComponent<UISprite>();
			dangerLogoSprite = dataPanel.transform.Find("dangerLogoSprite").GetComponent<UISprite>();
			restraintLogoSprite = dataPanel.transform.Find("restraintLogoSprite").GetComponent<UISprite>();
			selectSprite = this.transform.Find("selectSprite").GetComponent<UISprite>();
			dataSprite = dataPanel.transform.Find("dataSprite").GetComponent<UISprite>();	
			groupTypeSprite = dataSprite.transform.Find("groupTypeSprite").GetComponent<UISprite>();
			groupTypeIconSprite = groupTypeSprite.transform.Find("Sprite").GetComponent<UISprite>();	
			starSprite = dataSprite.transform.Find("starSprite").GetComponent<UISprite>();
			bloodBgSprite = dataSprite.transform.Find("bloodBgSprite").GetComponent<UISprite>();
			bloodSprite = bloodBgSprite.transform.Find("bloodSprite").GetComponent<UISprite>();
			bloodValueLabel = bloodBgSprite.transform.Find("bloodValueLabel").GetComponent<UILabel>();
			hpChangeLabel = this.transform.Find("hpPanel").Find("hpChangeLabel").GetComponent<UILabel>();

			bloodList = new List<UISprite>();
			// armyModule comes from the controller by the member's armyId, and the client action
			// data is then keyed by that module's armyId.
			armyModule = GameData.Instance.controller.getArmyModuleItem(memberInfoModule.armyId);
			armyActionModule = GameData.Instance.armyActionModuleDict[armyModule.armyId];

			parentPanel = this.gameObject.GetComponentInParent<PKArmysPanel>();
			pkView = parentPanel.parentPKView;
			// Digits are joined as text and then parsed. For example, teamNum 1, armyId 1004 and
			// random 37 give "1100437", so 1100437. Random.Range(0, 500) yields 0 to 499. The
			// joined digits must fit in an int, or int.Parse throws OverflowException.
			gameObjId = int.Parse(teamNum + armyModule.armyId.ToString() + Random.Range(0, 500));
			fightInfoModule = GameData.Instance.fightInfoModule;
			
			// Team 1 uses teamInfo1; any other teamNum falls to teamInfo2.
			teamInfo = teamNum == 1 ? fightInfoModule.teamInfo1 : fightInfoModule.teamInfo2;
			
			itemId = memberInfoModule.id;
			itemType = 1;
			
			// The selection ring and all three attack logos start hidden; selection and
			// showAttackLogo turn them on later.
			this.selectSprite.gameObject.SetActive(false);
			this.attackLogoSprite.gameObject.SetActive(false);
			this.dangerLogoSprite.gameObject.SetActive(false);
			this.restraintLogoSprite.gameObject.SetActive(false);
			
			// These tweens are taken from the prefab, not created, so the body, head child and
			// root sprites must carry a TweenPosition.
			armyBeAttackTP = armySprite.GetComponent<TweenPosition>(); 
			tankBodyTP = bodyChildSprite.GetComponent<TweenPosition>(); 
			tankHeadTP = headChildSprite.GetComponent<TweenPosition>(); 
			
			// Clicking the body selects the unit; all three logos lead to the same attack handler,
			// since the logo type only changes the icon.
			UIEventListener.Get(bodySprite.gameObject).onClick = onItemClick;					//普通攻击
			UIEventListener.Get(attackLogoSprite.gameObject).onClick = onAttackLogoClick;		//点击箭头
			UIEventListener.Get(dangerLogoSprite.gameObject).onClick = onAttackLogoClick;		//点击逆向		
			UIEventListener.Get(restraintLogoSprite.gameObject).onClick = onAttackLogoClick;	//点击被克制		

			// Colliders are cached here so onAutoPkChangeEvent can toggle input without new
			// lookups.
			bodyBoxCollider = bodySprite.transform.GetComponent<BoxCollider>();
			attackLogoBoxCollider = attackLogoSprite.transform.GetComponent<BoxCollider>();
			dangerLogoBoxCollider = dangerLogoSprite.transform.GetComponent<BoxCollider>();
			restraintLogoBoxCollider = restraintLogoSprite.transform.GetComponent<BoxCollider>();
		}

		/**
		 * 根据当前allinfo, 初始化界面
		 */
		private void initUI () {
			//创建喷火兵仔
			if (armyModule.armyGroupType == 2) {
				// The null checks keep a repeated initUI from adding a second flame child under
				// the body.
				if(planePenHuoAnimationSprite == null) {
					createPlanePenHuoAnimation();
				}
			}
			else if (armyModule.armyGroupType == 3) {
				if(penHuoAnimationSprite == null) {
					createPenHuoAnimation();
				}
			}

			// Team 1 faces z = -90 and team 2 faces z = 90, which is the angle showRotationTween
			// returns for moving right and left. Any other teamNum keeps the prefab rotation, and
			// armyBodyRotationVec3 stays zero.
			Vector3 headRotation = headSprite.transform.localEulerAngles; 
			Vector3 bodyRotation = bodySprite.transform.localEulerAngles; 
			if (teamNum == 1) {
				headSprite.gameObject.transform.localEulerAngles = new Vector3(headRotation.x, headRotation.y, -90);
				bodySprite.gameObject.transform.localEulerAngles = new Vector3(bodyRotation.x, bodyRotation.y, -90); 
				armyBodyRotationVec3 = new Vector3(headRotation.x, headRotation.y, -90);
			} else if(teamNum == 2) {
				headSprite.gameObject.transform.localEulerAngles = new Vector3(headRotation.x, headRotation.y, 90);
				bodySprite.gameObject.transform.localEulerAngles = new Vector3(bodyRotation.x, bodyRotation.y, 90); 
				armyBodyRotationVec3 = new Vector3(headRotation.x, headRotation.y, 90);
			}

			// Sprite names are built from armyId; for armyId 1004 the body is "103_1004_0" and the
			// head "103_1004_1", and the masks reuse the same images.
			this.bodyChildSprite.spriteName = "103_" + armyModule.armyId + "_0";
			this.headChildSprite.spriteName = "103_" + armyModule.armyId + "_1";

			this.maskBodySprite.spriteName = "103_" + armyModule.armyId + "_0";
			this.maskHeadSprite.spriteName = "103_" + armyModule.armyId + "_1";
			
            // For type 3 the idle ("_0") and moving ("_a") body images are remembered for swapping
            // during movement.
            if (armyModule.armyGroupType == 3) {
				commonPicName = "103_" + armyModule.armyId + "_0";
				movePicName = "103_" + armyModule.armyId + "_a";
            }

			// The star sprite follows the army's star value; isMe then picks the blue set for own
			// units and the red set otherwise.
			starSprite.spriteName = "army_star" + armyModule.star;
			if (isMe) {
				groupTypeSprite.spriteName = "core_ui_hp_iconbg_blue";
				groupTypeIconSprite.spriteName = "army_group_type_" + armyModule.armyGroupType + "_a";
				bloodSprite.spriteName = "core_ui_hp_a_blue";
			} else {
				groupTypeSprite.spriteName = "core_ui_hp_iconbg_red";
				groupTypeIconSprite.spriteName = "army_group_type_" + armyModule.armyGroupType + "_b";
				bloodSprite.spriteName = "core_ui_hp_a_red";
			}

			// Clones the panel's template under the body, points it at the head sprite's atlas,
			// and cycles frames named "103_<armyId>_a_N" at 30 fps.
			if (armyActionModule.animation > 0) {
				GameObject childObj = NGUITools.AddChild(bodySprite.gameObject, parentPanel.tempArmyAnimationSprite.gameObject);
				UISprite tempSprite = childObj.transform.GetComponent<UISprite>(); 
				tempSprite.atlas = headChildSprite.atlas;
				tempSprite.spriteName = "103_" + armyModule.armyId + "_a_1";
				
				animationSprite = childObj.transform.GetComponent<UISpriteAnimation>();
				animationSprite.gameObject.SetActive(true);
				animationSprite.namePrefix = "103_" + armyModule.armyId + "_a_";
				animationSprite.framesPerSecond = 30;
				
			}
			//部队特殊开炮动画
			if (armyActionModule.attackPath != null && armyActionModule.attackPath != string.Empty) {				//开炮特效路径
				
				// With "02_02" in the path, layer one loads the path with "02_01" swapped in and
				// layer two loads the path as given. Otherwise only layer one exists, and
				// attackEffect2 stays null. For example, "fx/02_02" gives attackEffect from
				// "fx/02_01" and attackEffect2 from "fx/02_02".
				string sortingOrderPath = string.Empty;												//前
				string beforeSortingOrderPath = string.Empty;										//后
				
				if (armyActionModule.attackPath.Contains("02_02")) {									//0001,0004的绘制层级
					sortingOrderPath = armyActionModule.attackPath.Replace("02_02", "02_01");
					beforeSortingOrderPath = armyActionModule.attackPath;
				} else {
					sortingOrderPath = armyActionModule.attackPath;
				}
				
				// Both layers hang under the head so they turn with it. They are rotated -90
				// relative to it, start hidden, and get the prefab's own scale copied back.
				GameObject attackEffectObj = (GameObject)Resources.Load(sortingOrderPath);								//第一层
				attackEffect = NGUITools.AddChild(headSprite.gameObject, attackEffectObj);
				attackEffect.gameObject.transform.localEulerAngles = new Vector3(0, 0, -90);
				attackEffect.gameObject.SetActive(false);
				attackEffect.transform.localScale = attackEffectObj.transform.localScale;
				
				//第二层
				if (beforeSortingOrderPath != string.Empty) {											//武器枪口的绘制层级
					attackEffectObj = (GameObject)Resources.Load(beforeSortingOrderPath);					
					attackEffect2 = NGUITools.AddChild(headSprite.gameObject, attackEffectObj);
					attackEffect2.gameObject.transform.localEulerAngles = new Vector3(0, 0, -90);
					attackEffect2.gameObject.SetActive(false);
					attackEffect2.transform.localScale = attackEffectObj.transform.localScale;
				}
			}
			
			// Copies on the player's own side are drawn at half alpha; destroyHideEffect later
			// sets alpha back to 1 for any unit.
			if (memberInfoModule.isCopy && isMe) {
				headSprite.alpha = 0.5f;
				bodySprite.alpha = 0.5f;
			}
			showBloods();
		}
		
		
		// 事件监听
		private void initEvent () {
			// Every registration passes gameObjId so that OnDestroy can remove exactly this
			// instance's handlers; the two lists must stay in step.
			MessageManger.addMessage("pkAreaMoveWayEvent", pkAreaMoveWayEvent, null, gameObjId);							//移动路线消息
			MessageManger.addMessage("pkArmyItemClickEvent", pkArmyItemClickEvent, null, gameObjId);						//部队精灵点击事件
			MessageManger.addMessage("pkFloorItemClickEvent", pkFloorItemClickEvent, null, gameObjId);						//地板点击事件
			MessageManger.addMessage("pkArmyItemHideAttackLogoEvent", hideAttackLogoEvent, null, gameObjId);  				//隐藏攻击图标
			MessageManger.addMessage("pkCurrentRoundOverEvent", onCurrentRoundOverEvent, null, gameObjId);   					//当前回合结束
			MessageManger.addMessage("pkShootArmyAttackEvent", onShootArmyTargetEvent, null, gameObjId);					//射击（攻击目标）提示事件
			MessageManger.addMessage("pkSkillBeginEvent", onSkillBeginEvent, null, gameObjId);								//技能的特效表现
			MessageManger.addMessage("pkBuffBeginEvent", onBuffBeginEvent, null, gameObjId);								//buff特效
			MessageManger.addMessage("pkSkillInfluenceBeginEvent", onSkillInfluenceBeginEvent, null, gameObjId);			//技能的影响	

			MessageManger.addMessage("fight_move_notify_response", onMoveNotifyResponse, null, gameObjId);					//移动通知响应		
			MessageManger.addMessage("fight_hp_change_notify_response", onHpChangeNotifyResponse, null, gameObjId);			//血量变化通知响应
			MessageManger.addMessage("fight_position_notify_response", onPositionNotifyResponse, null, gameObjId);			//坐标变化通知响应		
			MessageManger.addMessage("pkWordsStartRoundEvent", onGoNextRoundEvent, null, gameObjId);						//下一回合开始消息
			MessageManger.addMessage("pkAutoPkChangeEvent", onAutoPkChangeEvent, null, gameObjId);							//托管状态改变
			MessageManger.addMessage("pkCommanderSkillStartEvent", onCommanderSkillStartEvent, null, gameObjId);			//指挥官技能开始
		}
		
		/// <summary>
		/// Removes the same fifteen message names that initEvent registered, all under this
		/// instance's gameObjId.
		/// </summary>
		void OnDestroy () {
			
			MessageManger.remove("pkAreaMoveWayEvent", null, gameObjId);
			MessageManger.remove("pkArmyItemClickEvent", null, gameObjId);
			MessageManger.remove("pkFloorItemClickEvent", null, gameObjId);
			MessageManger.remove("pkArmyItemHideAttackLogoEvent", null, gameObjId);
			MessageManger.remove("pkCurrentRoundOverEvent", null, gameObjId);
			MessageManger.remove("pkShootArmyAttackEvent", null, gameObjId);
			MessageManger.remove("pkSkillBeginEvent", null, gameObjId);
			MessageManger.remove("pkBuffBeginEvent", null, gameObjId);
			MessageManger.remove("pkSkillInfluenceBeginEvent", null, gameObjId);					
			
			MessageManger.remove("fight_move_notify_response", null, gameObjId);	
			MessageManger.remove("fight_hp_change_notify_response", null, gameObjId);
			MessageManger.remove("fight_position_notify_response", null, gameObjId);
			MessageManger.remove("pkWordsStartRoundEvent", null, gameObjId);
			MessageManger.remove("pkAutoPkChangeEvent", null, gameObjId);
			MessageManger.remove("pkCommanderSkillStartEvent", null, gameObjId);
		}
		
		// 创建喷火兵的移动动画，默认不显示
		private void createPenHuoAnimation() {
			// Cloned from the panel's template, placed 50 units left of the body's centre, and
			// cycles "robot_penhuo_N" frames at 30 fps.
			GameObject penHouObj = NGUITools.AddChild(bodySprite.gameObject, parentPanel.tempArmyPenHuoAnimationSprite.gameObject);
			penHouObj.transform.localPosition = new Vector3(-50, 0, 0); 

			UISprite tempSprite = penHouObj.transform.GetComponent<UISprite>();
			tempSprite.spriteName = "robot_penhuo_1";
			
			penHuoAnimationSprite = penHouObj.transform.GetComponent<UISpriteAnimation>();
			penHuoAnimationSprite.namePrefix = "robot_penhuo_";
			penHuoAnimationSprite.framesPerSecond = 30; 
			
		}

		// 创建飞机攻击动画，默认不显示
		private void createPlanePenHuoAnimation() {
			// Same build as the type 3 flame, but from the plane template, 70 units left, with
			// "plane_huoyan_N" frames.
			GameObject penHouObj = NGUITools.AddChild(bodySprite.gameObject, parentPanel.armyPlaneHuoYanAnimationSprite.gameObject);
			penHouObj.transform.localPosition = new Vector3(-70, 0, 0); 

			UISprite tempSprite = penHouObj.transform.GetComponent<UISprite>();
			tempSprite.spriteName = "plane_huoyan_1";
			
			planePenHuoAnimationSprite = penHouObj.transform.GetComponent<UISpriteAnimation>();
			planePenHuoAnimationSprite.namePrefix = "plane_huoyan_";
			planePenHuoAnimationSprite.framesPerSecond = 30; 
		}

		
		// 显示血量
		private void showBloods () {
			// The fill is the HP ratio; for example 300 of 1200 gives 0.25. Float division means a
			// maxHp of 0 gives a non-finite fill instead of an exception.
			bloodSprite.fillAmount = (float)memberInfoModule.currentHp / (float)memberInfoModule.maxHp;
			// NGUI colour tags wrap the number, and "[-]" closes the colour; the colour depends
			// only on isMe.
			if (isMe) {
				bloodValueLabel.text = "[45efff]" + memberInfoModule.currentHp.ToString() + "[-]";
			} else {
				bloodValueLabel.text = "[ff9494]" + memberInfoModule.currentHp.ToString() + "[-]";
			}
			
		}

		//生命变化表现文字动画
		private void showBoodChangeEffect(FightHpChangeModule hpChangeModule) {
			// The scale is reset to 1 on each call, because miss, rebirth and crit texts enlarge
			// it to 1.8.
			hpChangeLabel.transform.localScale = new Vector3(1, 1, 1);
			
			int hpChanged = hpChangeModule.hpChanged;
			// Order matters: a zero dodge shows MISS, rebirth shows its heal whatever the value,
			// any other zero shows MISS, positive values heal, and negative values are damage,
			// with crits flashing.
			if(hpChanged == 0 && hpChangeModule.special == FightHpChangeModule.DODGE){
				hpChangeLabel.transform.localScale = new Vector3(1.8f, 1.8f, 1);
				hpChangeLabel.text = "[63f800]MISS[-]";
			}else if(hpChangeModule.special == FightHpChangeModule.REBIRTH){
				hpChangeLabel.transform.localScale = new Vector3(1.8f, 1.8f, 1);
				hpChangeLabel.text = "[63f800]【复活】生命 +"+ hpChanged + "[-]";
			}else if(hpChanged == 0){
				hpChangeLabel.transform.localScale = new Vector3(1.8f, 1.8f, 1);
				hpChangeLabel.text = "[63f800]MISS[-]";
			}else if (hpChanged > 0) {
				hpChangeLabel.text = "[63f800]生命 +"+ hpChanged + "[-]";
			} else if (hpChanged < 0) {
				if(hpChangeModule.special == FightHpChangeModule.CRIT){
					print("========暴击了                          =======");
					hpChangeLabel.text = "[ea43e6]【暴击】生命 "+ hpChanged + "[-]";
					hpChangeLabel.transform.localScale = new Vector3(1.8f, 1.8f, 1);
					baojiValue = hpChanged;
					// Repeats every 0.2 s starting at once, toggling the crit number between two
					// colours until onHpChangeLabelTPFinish cancels it when the position tween
					// ends. After the first tick the label shows only the number.
					InvokeRepeating("showBaoJiColor", 0f, 0.2f);
				}else{
					hpChangeLabel.text = "[ea43e6]生命 "+ hpChanged + "[-]";
				}
			}
			
			print(hpChangeModule.targetId + "========血量改变动画========="+  hpChangeModule.hpChanged);
			
			TweenPosition hpChangeTP = hpChangeLabel.gameObject.GetComponent<TweenPosition>(); 
			TweenAlpha hpChangeTA = hpChangeLabel.gameObject.GetComponent<TweenAlpha>(); 
			// Both tweens are rewound before playing so that a second hit replays the float-up and
			// fade from the start.
			hpChangeTP.ResetToBeginning();
			hpChangeTA.ResetToBeginning();
			
			hpChangeTP.Play();
			hpChangeTA.Play();     
			
			EventDelegate.Add(hpChangeTP.onFinished, onHpChangeLabelTPFinish);
		}
		
		//暴击文字颜色切换
		private void showBaoJiColor (){
			// The first tick makes the counter odd and shows the pink colour; later ticks
			// alternate white and pink.
			baojiColorTime++;
			if(baojiColorTime % 2 == 0){
				hpChangeLabel.text = "[ffffff]"+baojiValue + "[-]";
			}else{
				hpChangeLabel.text = "[ea43e6]"+baojiValue + "[-]";
			}

		}

		void onHpChangeLabelTPFinish() {
			CancelInvoke("showBaoJiColor");
		}
		
		//判断是死了吗
		private void checkIsLife () {
			// Reached through Invoke after an HP change or skill effect. At zero or below, it
			// records the coordinate on the panel, plays the kill effect and removes the item by
			// member id.
			print(memberInfoModule.id + "======真的爆炸了======" + memberInfoModule.currentHp);
			if (memberInfoModule.currentHp <= 0) {
				print("name:" + armyModule.name + "==memberInfoModule:" + memberInfoModule.id + "=========checkIsLife()====爆炸了==============" + coordinate);
				parentPanel.beKillCoordinate = coordinate; 
				parentPanel.showArmyBeKillEffect(this);
				
				parentPanel.deletePkArmyItem(memberInfoModule.id);
			}
			
			// Runs whether or not the unit died, so a gift tied to this member is announced either
			// way.
			showGift();
		}
		
		//请求获得礼物
		private void showGift() {
			PKGiftItemModule giftInfoModule = GameData.Instance.pkGiftItemInfoModule;
			// Acts only when the pending gift belongs to this member. It marks this team on the
			// panel, then rebroadcasts the items under the server message name.
			if (giftInfoModule != null && giftInfoModule.targetId == memberInfoModule.id) {
				parentPanel.fallGiftTeamNum = teamNum;
				MessageManger.sendMessage("fight_items_notify_response", new object[]{giftInfoModule.items});
			}
		}
		
		
		private void isShowSelectSprite(bool isShow) {	
			if (isShow) {
				selectSprite.gameObject.SetActive(true);
			} else {
				selectSprite.gameObject.SetActive(false);
			}
		}

		//是否显示地板的来临后雾气
		private void showMaskPanel(){
			// Masks are hidden when the current player's name equals this unit's team name, and
			// shown over the unit otherwise; this runs on each new round.
			if(maskBodySprite == null){
				return;
			}
			//若播放的是自己的hp改变动作，则坦克显示，其它遮盖
			if(fightInfoModule.currentPlayerName == teamInfo.name){
				maskBodySprite.gameObject.SetActive(false);
				maskHeadSprite.gameObject.SetActive(false);
			}else{
				maskBodySprite.gameObject.SetActive(true);
				maskHeadSprite.gameObject.SetActive(true);
			}

		}

		private void pkArmyItemClickEvent(params object[] datas) {
			// The clicked item also receives this broadcast; it keeps its selection because the
			// ids match, while every other unit deselects.
			PKArmyItem item = datas[0] as PKArmyItem;
			if (item.memberInfoModule.id != memberInfoModule.id) {
				isMoveArmy = false;
				isShowSelectSprite(false);
			} 
		}
		
		/**
		 * 地板点击事件
		 */
		private void pkFloorItemClickEvent(params object[] datas) {
			// A floor click always deselects, so the next route message is ignored until a unit is
			// chosen again.
			isMoveArmy = false;
			isShowSelectSprite(false);
		}
		
		// 选中部队----------------------------clickEvent-----------------------------------
		public void onItemClick(GameObject obj) {
			// Checks run in order: round ownership, no commander skill playing, panel isMoveFinish
			// equal to 0 (showRotationStep sets 1 and moveFinish sets 2), this team being the
			// current player's, and the top bar round matching the fight round.
			if(!checkIsMyRound(obj, false)) {
				return;
			}
			
			if(pkView.isPlayingCommanderSkill){		//战斗过程中释放技能	
				return;
			}

			if (parentPanel.isMoveFinish != 0) {
				return;
			}		
			if (teamNum == 1 && fightInfoModule.currentPlayerName != fightInfoModule.teamInfo1.name) {
				return;
			}		
			if (teamNum == 2 && fightInfoModule.currentPlayerName != fightInfoModule.teamInfo2.name) {
				return;
			}	
			if (pkView.pkTopBarPanel.roundNum != GameData.Instance.fightInfoModule.currentRound) {
				return;
			}

			// The select sound plays only when the current team belongs to the local player, not
			// during the opponent's or the AI's turn.
			if(fightInfoModule.currentTeamInfo.name == GameData.Instance.playerInfo.playerName){
				SoundManager.instance().playSound(SoundData.SOUND_PK_ARMY_SELECT, parentPanel.gameObject);
			}

			// All logos are hidden before the selection broadcast, so the targets shown afterwards
			// belong only to the new selection.
			MessageManger.sendMessage("pkArmyItemHideAttackLogoEvent", new object[]{this});
			
			MessageManger.sendMessage("pkArmyItemClickEvent", new object[]{this});
			MessageManger.sendMessage("pkWordsChooseArmyEvent", new object[]{this});
			

			// Set after the broadcasts; from now on route and shoot messages are handled by this
			// unit.
			isMoveArmy = true;
			isShowSelectSprite(true);
		}
		
		// 选中可攻击图标
		public void onAttackLogoClick (GameObject obj) {
			// Runs on the target unit, not on the attacker; the attacker is read from
			// parentPanel.currentSelectArmyItem.
			if(pkView.isPlayingCommanderSkill){		//战斗过程中释放技能	
				return;
			}
			
			if (!checkIsMyRound(obj, true)) {
				return;
			}
			// Only value 1 blocks here, so a click after the move has finished (value 2) can still
			// attack.
			if(pkView.pkArmysPanel.isMoveFinish == 1){		//精灵移动过程中
				return;
			}
			
			PKAreaItem attackAearItem = null;
			// Looks up the target's area cell and asks it for the cell matching the attacker's
			// coordinate; a null answer sends the attack through the move-then-shoot path.
			if(pkView.pkAreaPanel.pkAreaItemDict.ContainsKey(coordinate)){
				attackAearItem = pkView.pkAreaPanel.pkAreaItemDict[coordinate];
			}

			PKAreaItem autoAearItem = null;
			if(attackAearItem != null){
				autoAearItem = attackAearItem.getMoveAreaItem(parentPanel.currentSelectArmyItem.coordinate);
			}

			// beAttackItem is set before either path because beginAttackAnimation later reads its
			// coordinate to pick the effect layer.
			parentPanel.setBeAttackItem(this);
			
			//攻击攻击处理方式
			if (attackAearItem != null && autoAearItem == null) {		//攻击，对象patch的位置有空位		需要移动过去再攻击
				
				// autoRangeItem holds this target so that moveFinish fires the shot after the
				// attacker arrives; the first cell without an army or commander is chosen. If
				// every cell is taken, no move message is sent.
				parentPanel.autoRangeItem = this;
				for (int i=0; i<attackAearItem.moveAreaItems.Count; i++) {
					if(!pkView.pkAreaPanel.isArmyOrCommanderHere(attackAearItem.moveAreaItems[i].coordinate)){
						MessageManger.sendMessage("pkArmyAttackMoveEvent", new object[]{attackAearItem.moveAreaItems[i]});
						break;			
					}
				}
				
			}else{ 
				// Only the unit whose isMoveArmy is true handles the shoot event, which means the
				// selected attacker.
				MessageManger.sendMessage("pkShootArmyAttackEvent", new object[]{this});				
			}
			
			showAttackLogo(false);		
		}		
		
		// 更改行进路线的位置信息
		private void pkAreaMoveWayEvent(params object[] datas) {
			// Ignored unless this unit is selected and no cooldown request is pending.
			if (!isMoveArmy) {
				return;
			}
			if (pkView.hasCooldownRequest) { 
				return;
			}
			
			// Index 0 of the path is the unit's own cell, which fightMoveRequest skips. coordinate
			// moves to the last node before the request is sent.
			List<AstarNode> astarNodeList = datas[0] as List<AstarNode>;
			coordinate = astarNodeList[astarNodeList.Count-1].coordinate;
			fightMoveRequest(astarNodeList);
			
			moveWayList = null;
			moveWayList = new List<PKWayModule>();
			// A position with x = -100 marks "no start yet", which assumes no board cell sits at x
			// = -100.
			Vector3 lineStartPos = new Vector3( -100, -100, 0);
			Vector3 lineEndPos = new Vector3( -100, -100, 0);
			PKWayModule lineWay = new PKWayModule();
			AstarNode lastAstarNode = null;
			AstarNode nextAstarNode = null;
			int moveCount = 0;
			
			// Splits the path into straight runs. For 1_1,1_2,1_3,2_3: nodes 1_1 to 1_3 share x,
			// so the first run is 1_1 to 1_3 with moveCount 2. At 1_3 the stored corner 1_1 and
			// the next node 2_3 differ in both x and y, so the run closes. The last node then
			// closes the run 1_3 to 2_3 with moveCount 1.
			for (int i=0, count=astarNodeList.Count; i<count; i++) {
				AstarNode node = astarNodeList[i];
				if (i+1 < count) {
					nextAstarNode = astarNodeList[i+1];
				}
				if (lineStartPos.x == -100) {
					lastAstarNode = node;
					lineStartPos = pkView.posDict[node.coordinate];
				} else {
					lineEndPos = pkView.posDict[node.coordinate];
					moveCount++;
				}
				
				string[] lastCoordinate = lastAstarNode.coordinate.Split('_');
				int lastX = int.Parse(lastCoordinate[0]);
				int lastY = int.Parse(lastCoordinate[1]);
				
				string[] nextCoordinate = null;
				int nextX = -1;
				int nextY = -1;
				if (nextAstarNode != null) {
					nextCoordinate = nextAstarNode.coordinate.Split('_');
					nextX = int.Parse(nextCoordinate[0]);
					nextY = int.Parse(nextCoordinate[1]);
				}
				
				// A run closes at the last node, or when the run's first node and the next node
				// differ in both axes; the new run then starts at the current end.
				if (i+1 == count || (lastX != nextX && lastY != nextY)) {
					
					lineWay.startPos = lineStartPos;
					lineWay.endPos = lineEndPos;
					lineWay.moveCount = moveCount;
					lineWay.type = PKWayModule.WayType.Type_Line;
					moveWayList.Add(lineWay);
					if (i+1 < count) {
						lineStartPos = lineEndPos;
						lineEndPos = new Vector3( -100, -100, 0);
						moveCount = 0;
						lastAstarNode = node;
						lineWay = new PKWayModule();
					} else {
						coordinate = node.coordinate;
					}
				}
				
			}
			
			// Starts the rotate-then-move chain and tells the word panel that this unit is moving.
			showSteps();
			MessageManger.sendMessage("pkWordsArmyMoveEvent", new object[]{this});
		}
		
		/*
		 * 	精灵的tween 行进方式，会创建出TweenPosition或TweenRotation
		 * 		多个TweenPosition是，不会再销毁
		 */
		private void showSteps () {
			// Removes TweenPosition and TweenRotation components left on this object by earlier
			// segments before the chain starts again.
			Component[] tweenPositionArray = this.GetComponents<TweenPosition>();
			for (int i=0; i<tweenPositionArray.Length; i++) {
				NGUITools.Destroy(tweenPositionArray[i]);
			}
			Component[] tweenRotationArray = this.GetComponents<TweenRotation>();
			for (int i=0; i<tweenRotationArray.Length; i++) {
				NGUITools.Destroy(tweenRotationArray[i]);
			}
			showRotationStep();
		}
		
		/**
		 * 旋转动画
		 */
		private void showRotationStep () {
			// Each call handles the head segment: it marks the panel as moving (1) and records the
			// moving team, then rotates the head and body. The body's rotation end calls
			// showMoveStep, and the position tween's end returns here after removing the segment.
			if (moveWayList.Count > 0) {
				parentPanel.isMoveFinish = 1;
				parentPanel.currentMoveTeamName = fightInfoModule.currentTeamInfo.name;
				
				print("=============================移动moving！！！！！！！！！！！！！====111=========="+ parentPanel.isMoveFinish);
				
				PKWayModule pkWayModule = moveWayList[0];		
				showRotationTween(headSprite.gameObject, pkWayModule.startPos, pkWayModule.endPos);
				showRotationTween(bodySprite.gameObject, pkWayModule.startPos, pkWayModule.endPos);
			}else {
				print("==========moveFinish(           )======================");
				
				moveFinish();
			}
		}
		
		/// <summary>
		/// Turns on the group-specific move visuals and tweens along segment 0; showRotationTween
		/// calls it for the body sprite only.
		/// </summary>
		private void showMoveStep () {
			if (moveWayList.Count > 0) {
				if (armyModule.armyGroupType == 2) {
					planePenHuoAnimationSprite.gameObject.SetActive(true); 
				} else if (armyModule.armyGroupType == 3) {
					bodyChildSprite.spriteName = movePicName;
					penHuoAnimationSprite.gameObject.SetActive(true); 
				}
				
				showRunAnimation(moveWayList[0]);
			}
		}
		/**
		 * 表现为直线，一个item到另一个item直线移动
		 */
		private void showRunAnimation (PKWayModule wayModule) {
			// Takes 0.2 s per cell at a linear rate; for example a 3-cell run takes 0.6 s.
			float moveTime = 0.2f;
			TweenPosition objTP = this.gameObject.AddComponent<TweenPosition>();
			objTP.from = wayModule.startPos;
			objTP.to = wayModule.endPos; 
			objTP.duration = moveTime * wayModule.moveCount;
			objTP.method = UITweener.Method.Linear;
			EventDelegate.Add(objTP.onFinished, () => {
				print(objTP.from + "====走完了========" + objTP.to);
				
				// Popping the segment before calling showRotationStep moves the chain on; an empty
				// list ends in moveFinish.
				moveWayList.RemoveAt(0);
				showRotationStep();
				if (armyModule.armyGroupType == 3) {
					bodyChildSprite.spriteName = commonPicName;
				}
			});
		}
		
		private void moveFinish () {
			// Scans attack range from the new coordinate and returns how many targets can be hit.
			int rangeCount = pkView.pkAreaPanel.showAreaItemRanges(coordinate);								//扫描攻击范围
			print(rangeCount + "==========可攻击目标数量============="+ coordinate);

			print("=============================移动结束了！！！！！！！！！！！！！====222=========="+ parentPanel.isMoveFinish);
			
			//移动完成的防止同时移动一个，步调一致
			if(parentPanel.currentMoveTeamName == fightInfoModule.currentTeamInfo.name){		//当前移动玩家切换
				// 2 is set only if the team that started the move is still the current team, which
				// blocks further selection this turn.
				parentPanel.isMoveFinish = 2;
			}
			
			// A pending auto target from onAttackLogoClick is shot now that the unit stands next
			// to it.
			if(parentPanel.autoRangeItem != null){
				print("=============================autoRangeItem=========="+ parentPanel.autoRangeItem.coordinate);
				MessageManger.sendMessage("pkShootArmyAttackEvent", new object[]{parentPanel.autoRangeItem});
			}
			
			//结束运动测移动动画
			if (armyModule.armyGroupType == 2) {
				planePenHuoAnimationSprite.gameObject.SetActive(false); 
			} else if (armyModule.armyGroupType == 3) {
				penHuoAnimationSprite.gameObject.SetActive(false); 
			}
			
			//对方移动完的处理：如果不是当前玩家则不操作
			if(parentPanel.currentMoveTeamName == fightInfoModule.currentTeamInfo.name ){
				//结束操作时的攻击范围验证处理
				if (rangeCount == 0 && parentPanel.autoRangeItem == null) {		//无攻击目标
					print("request cool down 11111111111111111");
					pkView.fightCoolDownRequest();
				} else if(rangeCount > 0 && GameData.Instance.gameState.isAINotAttack) {	//ai模式下移动到范围后直接冷却
					print("isAINotAttack  @@@@@@@@@@@@@@@@@@@@   isAINotAttack");			
					pkView.fightCoolDownRequest();											
				} else if (pkView.isMovingStopCoolDownRequest) {	//强制冷却
					print("request cool down 22222222222");
					pkView.fightCoolDownRequest();
				}
			}
			
			//复位标示位
			pkView.isMovingStopCoolDownRequest = false;
			rangeCount = 0;
		}

		//旋转
		private void showRotationTween (GameObject obj, Vector3 startPos, Vector3 endPos, bool isAttack = false) {
			// Both sprites start from the body's stored angle. The body call overwrites it, so
			// callers rotate the head first and then the body.
			float oldRotation = armyBodyRotationVec3.z;
			// Atan gives -90 to 90 degrees and is shifted by 90 by horizontal direction: moving
			// right gives -90, moving left 90. Straight up or down divides by zero and gives 0 or
			// 180. Identical start and end give 0/0, a NaN angle.
			float atan = Mathf.Rad2Deg * Mathf.Atan((startPos.y - endPos.y) / (startPos.x - endPos.x));		//角度
			if (startPos.x - endPos.x < 0) {																// 1， 2象限
				atan = atan - 90;
			} else {
				atan = atan + 90;
			}
			
			// Builds the same old angle on the other side of the circle: 90 becomes -270, and -90
			// becomes 270. The one nearer the target is chosen. For example, from 90 to -180 it
			// starts at -270 and turns 90 degrees instead of 270.
			float tempOldRotation = 360 - Mathf.Abs(oldRotation);
			float endRotation = 0;
			float middleRotation = 0;
			float rotationTime = 0;
			if (oldRotation > 0) {
				tempOldRotation = -tempOldRotation;
			}
			if (Mathf.Abs(tempOldRotation - atan) < Mathf.Abs(oldRotation - atan)) {
				endRotation = tempOldRotation;
			} else {
				endRotation = oldRotation;
			}
			if (obj.name == "bodySprite") {
				armyBodyRotationVec3  = new Vector3(armyBodyRotationVec3.x, armyBodyRotationVec3.y, atan);
			}
			
			// rotationTime is the turn in degrees; the duration is 0.1 s per 45 degrees, so a
			// 90-degree turn takes 0.2 s.
			rotationTime = Mathf.Abs(endRotation - atan);
			print(obj.name + "========旋转时间   =================="+ rotationTime);
			// With no turn, the head does nothing and the body goes straight on to the move step;
			// an attack rotation just stops.
			if (rotationTime == 0) {
				if (obj.name == "headSprite") {
					return;
				}
				if (isAttack) {
					print("========攻击旋转2222=========");
				} else {
					print("======攻击旋转==44444=========");
					showMoveStep();
				}
				print("======攻击旋转==5555=========");
				return;
			}
			
			TweenRotation headTR = obj.gameObject.AddComponent<TweenRotation>();
			headTR.from = new Vector3(0, 0, endRotation);
			headTR.to = new Vector3(0, 0, atan);
			headTR.duration = 0.1f * Mathf.Abs(rotationTime / 45) ;
			// The body's rotation waits 0.1 s, so the head turns first.
			if (obj.name == "bodySprite") {
				headTR.delay = 0.1f;
			}
			
			headTR.Play();
			
			// Only the body's rotation end goes on, so each segment's move starts once per segment
			// and not twice.
			EventDelegate.Add(headTR.onFinished, () => {
				if (obj.name == "headSprite") {
					return;
				}
				if (isAttack) {
					print("========攻击旋转1111=========");
				} else {
					showMoveStep();
				}
				
			});
		}
		
		/**
		 * 响应move
		 */
		private void onMoveNotifyResponse(params object[] datas) {	
			// Key "1" is the member id, and key "2" is a flat array of x,y pairs for the path, not
			// counting the starting cell.
			JsonData jsonData = datas[0] as JsonData;
			
			string targetId = jsonData["1"].ToString();
			if (targetId != memberInfoModule.id) {
				return;
			}
			
			// Marks this unit as selected on the area panel and sets isMoveArmy, so a following
			// shoot event reaches it.
			pkView.pkAreaPanel.selectArmyItem = this;
			pkView.pkAreaPanel.selectArmyModule = armyModule;
			
			isMoveArmy = true;
			
			moveWayList = null;
			moveWayList = new List<PKWayModule>();
			
			JsonData wayData = jsonData["2"];
			PKWayModule lineWay = new PKWayModule();
			Vector3 lineStartPos = new Vector3( -100, -100, 0);
			Vector3 lineEndPos = new Vector3( -100, -100, 0);
			
			// The run starts at the current cell, so the first pair already adds one step;
			// pointCount = Count / 2 drops an unpaired trailing value.
			lineStartPos = pkView.posDict[coordinate];
			int moveCount = 0;
			int pointCount = wayData.Count / 2;
			for (int i=0; i<pointCount; i++) {
				int x = int.Parse(wayData[i * 2].ToString());
				int y = int.Parse(wayData[i * 2 + 1].ToString());
				
				if (lineStartPos.x == -100) {
					lineStartPos = pkView.posDict[x + "_" + y];
				} else {
					lineEndPos = pkView.posDict[x + "_" + y];
					moveCount++;
				}
				
				int nextX = -1;
				int nextY = -1;
				if (i+1 < pointCount) {
					nextX = int.Parse(wayData[i * 2 + 2].ToString());
					nextY = int.Parse(wayData[i * 2 + 3].ToString());
				}
				
				if (i+1 == pointCount || (lineStartPos.x != nextX && lineStartPos.y != nextY)) {
					
					lineWay.startPos = lineStartPos;
					lineWay.endPos = lineEndPos;
					lineWay.moveCount = moveCount;
					lineWay.type = PKWayModule.WayType.Type_Line;
					moveWayList.Add(lineWay);
					if (i+1 < pointCount) {
						lineStartPos = lineEndPos;
						lineEndPos = new Vector3( -100, -100, 0);
						moveCount = 0;
						lineWay = new PKWayModule();
					} else {
						// The last pair becomes the unit's new coordinate once the final run is
						// stored.
						coordinate = x + "_" + y;
					}
				}
			}
			
			showSteps();
			
			MessageManger.sendMessage("pkWordsArmyMoveEvent", new object[]{this});
		}
		
		
		/**
		 * 将一步步的移动转换为路线式的走法
		 */
		private void fightMoveRequest (List<AstarNode> astarNodeList) {
			// Builds "[x,y,x,y]" from every node after the first; for example 3_4,3_5,4_5 gives
			// "[3,5,4,5]". With a single node, Substring removes the "[" and the result is "]".
			string moveWayString = "[";								//所有移动的坐标点
			for (int i=1; i<astarNodeList.Count; i++) {
				AstarNode node = astarNodeList[i];
				string[] coordinateSplit = node.coordinate.Split('_');
				moveWayString += coordinateSplit[0] + ",";
				moveWayString += coordinateSplit[1] + ",";
			}
			moveWayString = moveWayString.Substring(0, moveWayString.Length - 1);
			moveWayString += "]";

			//这里发送请求
			if (pkView.hasCooldownRequest) { 
				return;
			}
			ServiceManager.Instance().pkService.fightMoveRequest(memberInfoModule.id, moveWayString);
		}
		
		// 显示攻击的图标
		public void showAttackLogo (bool isShow) {	
			// The Type_Hide check comes first, so a hidden unit shows no logo even when it can be
			// attacked.
			if (isShow) {
				//若技能类型是隐藏，不显示攻击标志 移动类的技能由技能类型区分attackLogoSprite
				if(skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide){		//若技能类型是隐藏，不显示攻击标志 移动类的技能由技能类型区分attackLogoSprite
					return;
				}
				
				// If the selected attacker restrains this unit, the restraint logo shows; if this
				// unit restrains the attacker, the danger logo shows; otherwise the plain logo
				// shows. currentSelectArmyItem must be set.
				if (ArmyModule.isRestraint(parentPanel.currentSelectArmyItem.armyModule.armyGroupType, armyModule.armyGroupType)) {
					restraintLogoSprite.gameObject.SetActive(true);
				} else if (ArmyModule.isRestraint(armyModule.armyGroupType, parentPanel.currentSelectArmyItem.armyModule.armyGroupType)) {
					dangerLogoSprite.gameObject.SetActive(true);
				} else {
					attackLogoSprite.gameObject.SetActive(true);
				}
				
			} else {
				attackLogoSprite.gameObject.SetActive(false);
				dangerLogoSprite.gameObject.SetActive(false);
				restraintLogoSprite.gameObject.SetActive(false);
			}
		}
		
		private void hideAttackLogoEvent(params object[] datas) {
			showAttackLogo(false);
		}
		
		//当前回合切换时，改变
		private void onCurrentRoundOverEvent(params object[] datas) {
			// Runs on every unit at the end of a round, clearing selection, target and logos.
			isMoveArmy = false;

			targetArmyItem = null;
			print("--------targetArmyItem ===== NULL --------------------");

			isShowSelectSprite(false);
			showAttackLogo(false);

			// For example, buffRemainCount 2 removes the buff visuals after the second round-over;
			// a value of 0 is left as it is.
			if(buffRemainCount > 0){
				buffRemainCount--;
				if(buffRemainCount == 0){
					destroyBuffEffect();
				}
			}
		}
		
		private void destroyBuffEffect(){
			// Undoes the tint, show type, shield and half alpha; any alpha other than 1, including
			// a copy's 0.5, is reset to 1.
			stopArmyBuffTweenColor();
			
			skillShowType = ArmySkillClientConfigModule.ShowType.Type_Null;
			if(hdEffect != null){
				destroyHDEffect();
			}
			
			if(this.headSprite.alpha != 1){
				destroyHideEffect();
			}
		}
		
		//射击
		private void onShootArmyTargetEvent (params object[] datas) {
			// Only the unit with isMoveArmy set handles the shoot; the turn toward the target is
			// played later, when the HP notification arrives.
			if (!isMoveArmy) {
				return;
			}

			targetArmyItem = datas[0] as PKBaseItem;
			print("=========攻击对象 ==targetArmyItem ok=========="+targetArmyItem.coordinate);

			attackRotationFinish();
		}
		
		//攻击旋转
		private void showAttack () {
			// Uses local positions of this unit and its target; the head is rotated before the
			// body, as showRotationTween requires.
			Vector3 startPos = this.transform.localPosition; 
			Vector3 endPos = targetArmyItem.transform.localPosition; 
			showRotationTween(headSprite.gameObject, startPos, endPos, true);
			showRotationTween(bodySprite.gameObject, startPos, endPos, true);
		}
		
		//攻击旋转结束后请求
		private void attackRotationFinish () {
			// Nothing is sent while a cooldown request is pending.
			if (pkView.hasCooldownRequest) {
				return;
			}
			string attackerId = "";											//攻击者ID 
			string targetId = "";											//目标对象ID
			// A pending auto target makes this unit the attacker and is cleared once used.
			// Otherwise the attacker is the panel's selected army and the target is
			// targetArmyItem. In both cases the target's coordinate becomes beKillCoordinate.
			if (parentPanel.autoRangeItem != null) {
				attackerId = memberInfoModule.id;
				targetId = parentPanel.autoRangeItem.itemId;
				
				parentPanel.beKillCoordinate = parentPanel.autoRangeItem.coordinate;
				
				parentPanel.autoRangeItem = null;
				
				print(armyModule.name  + "^^^^^targetId^^^1111^^^^^^^^^^^^^^^" + parentPanel.beKillCoordinate);
			} else {
				print(armyModule.name  + "^^^^^targetId^^^333333^^^^^^" + parentPanel.currentSelectArmyItem + "^^^^^^^^^" + targetArmyItem);
				
				attackerId = parentPanel.currentSelectArmyItem.memberInfoModule.id;
				targetId = targetArmyItem.itemId;
				parentPanel.beKillCoordinate = targetArmyItem.coordinate;
				print("^^^^^targetId^^^2222^^^^^^^^^^^^^^^"+parentPanel.beKillCoordinate);
			}
			// The countdown stops and hasArrackRequest is set before the request goes out.
			pkView.pkTopBarPanel.stopCountDown();
			pkView.hasArrackRequest = true;
			ServiceManager.Instance().pkService.fightAttackRequest(attackerId, targetId);
			
			//发送攻击移动完成事件
			MessageManger.sendMessage("pkArmyMoveFinishEvent", null);
			
			//攻击移动完成发送的消息
			MessageManger.sendMessage("pkArmyItemHideAttackLogoEvent", new object[]{this});
			// Round-over resets isMoveArmy and targetArmyItem on every unit, this one included, so
			// nothing after this point may rely on them.
			MessageManger.sendMessage("pkCurrentRoundOverEvent", new object[]{this});
		}
		
		//血量变化
		private void onHpChangeNotifyResponse(params object[] datas) {
			FightHpChangeModule data = datas[0] as FightHpChangeModule; 

			// As attacker of a normal hit (skillId 0), this unit resolves its target: "base1" and
			// "base2" are the commander items, and anything else is found by id. It turns toward
			// the target and fires beginAttack 0.2 s later. It goes on only if it is also the
			// target.
			if (data.attackId == memberInfoModule.id && data.skillId == 0) {
				print ("======HP====1111======");
				
				if (data.targetId == "base1") {
					targetArmyItem = parentPanel.leftCommanderItem;
				} else if (data.targetId == "base2") {
					targetArmyItem = parentPanel.rightCommanderItem;
				} else {
					targetArmyItem = parentPanel.getPKArmyItemById(data.targetId);
				}
				
				showAttack(); 
				Invoke("beginAttack", 0.2f); 
				if (data.targetId != memberInfoModule.id) {
					return;
				}
			} else if (data.targetId != memberInfoModule.id) {
				return;
			}

			
			//是技能，并且是触发方，并且死亡
			if(GameData.Instance.fightTriggerSkillInfoList.Count > 0 && GameData.Instance.fightTriggerSkillInfoList[0].selfId == memberInfoModule.id 
				&& memberInfoModule.currentHp <= 0 && data.attackId != string.Empty){
				FightHpChangeModule hpChangeModule = new FightHpChangeModule();
				hpChangeModule.targetId = data.targetId;
				hpChangeModule.isBoom = true;
				hpChangeModule.skillId = data.skillId;
				//当前队伍的数据有可能到下一队伍了，在这里置为0开始一下循环时再上下跳动
				hpChangeModule.hpChanged = 0;
				GameData.Instance.fightHpChangeModuleList.Insert(1, hpChangeModule);
				GameData.Instance.fightRoundDataList.Insert(2, GameData.Instance.fightRoundDataList[0]);
				print("技能触发后才死得！！！！");

				showBloods();
				showBoodChangeEffect(data);		
			}else if(data.skillId != 0 && data.targetId == memberInfoModule.id ){		//被技能消灭	
				print ("怎么死1111111111技能杀死");

				showBloods();
				//移动时会死亡，要是中途放技能死亡就不destroy模型了
				checkIsLife();
			}else {		//怎么死的
				// Ordinary hit: floating text, death check after 1.2 s, and the next round after 3
				// s if a gift falls from this member, otherwise 2 s.
				print("怎么死22222222222222222被攻击死");

				showBloods();
				showBoodChangeEffect(data);		
				Invoke("checkIsLife", 1.2f);

				PKGiftItemModule giftInfoModule = GameData.Instance.pkGiftItemInfoModule;
				if(giftInfoModule != null && giftInfoModule.targetId == memberInfoModule.id){
					delayNextRound(3);
				}else{
					delayNextRound(2);
				}
				sendBottomWordsHpChange(data);
				// Returns early because delayNextRound has already removed the round data and
				// scheduled the next step.
				return;
			}

			// The first two branches move on to the next round data at once instead of after a
			// delay.
			parentPanel.removeFightRoundData(1);
			parentPanel.effectController();
			print("====showBloods%%%%%%%%%%%%%=============");
			
		}
		
		/// <summary>
		/// Removes one round data entry, then asks the panel to run the next effect after
		/// delaySeconds.
		/// </summary>
		private void delayNextRound(int delaySeconds){
			parentPanel.removeFightRoundData(1);
			parentPanel.delayEffectController(delaySeconds);
		}
		
		//下传底部文字消息
		private void sendBottomWordsHpChange (FightHpChangeModule hpChangeModule) {	
		
			// Kill or non-kill text depends on currentHp at the time of the call, not on the
			// change value.
			if(memberInfoModule.currentHp > 0){
				MessageManger.sendMessage("pkWordsAttackArmyNotKillEvent", new object[]{hpChangeModule});	
			}else{
				MessageManger.sendMessage("pkWordsAttackArmyKillEvent", new object[]{hpChangeModule});	
			}
		}
		
		/// <summary>
		/// Invoked 0.2 s after the turn toward the target. Type 1 plays recoil, the muzzle effect
		/// and the hit; type 2 plays the effect and the hit; type 3 plays a frame animation whose
		/// callbacks fire the effect and the hit.
		/// </summary>
		private void beginAttack () {
			print("======开炮了===============");
			//坦克
			if (armyModule.armyGroupType == 1) {
				beginTankAttackTween();
				
				//开炮动画
				beginAttackAnimation();
				
				parentPanel.showBeAttackEffect();
			}
			//飞机
			else if (armyModule.armyGroupType == 2) {
				beginAttackAnimation();
				
				parentPanel.showBeAttackEffect();
			} else if (armyModule.armyGroupType == 3) {
				//机器人有1-3个特殊的攻击方式
				showAttackAnimationSprite();
			}
			
			playerAttackSound();
		}
		
		private void playerAttackSound(){
			// Type 2 picks its sound by substring of attackPath. When none of the three substrings
			// match, an empty path is passed to playSound.
			string soundPath = string.Empty;
			if(armyModule.armyGroupType == 1){
				soundPath = SoundData.SOUND_PK_ATT_TANK;
			}else if(armyModule.armyGroupType == 2){
				if(armyActionModule.attackPath.Contains("jiguang")){
					soundPath = SoundData.SOUND_PK_ATT_PLANE_JG;
				}else if(armyActionModule.attackPath.Contains("huoyan")){
					soundPath = SoundData.SOUND_PK_ATT_PLANE_HY;
				}else if(armyActionModule.attackPath.Contains("shandian")){
					soundPath = SoundData.SOUND_PK_ATT_PLANE_SD;
				}
			}else if(armyModule.armyGroupType == 3){
				soundPath = SoundData.SOUND_PK_ATT_ROBOT;
			}
			SoundManager.instance().playSound(soundPath, parentPanel.gameObject);
		}
		
		//开炮特殊动画
		private void showAttackAnimationSprite () {
			//第一次需要动态创建ExpUISpriteAnimation 
			if (attackAnimationSprite == null) {
				// Scaled by attackScale and cycled at 40 fps with the head's atlas.
				// attackAnimation 1 uses the single name "103_<id>_b"; larger values use numbered
				// frames "103_<id>_b_N", starting at 1.
				GameObject nguiGameObject = NGUITools.AddChild(headSprite.gameObject, parentPanel.tempArmyAttackAnimationSprite.gameObject);
				nguiGameObject.transform.localScale = new Vector3(armyActionModule.attackScale, armyActionModule.attackScale, 1);
				attackAnimationSprite = nguiGameObject.transform.GetComponent<ExpUISpriteAnimation>();
				attackAnimationSprite.framesPerSecond = 40;
				UISprite tempSprite = nguiGameObject.transform.GetComponent<UISprite>();
				tempSprite.atlas = headChildSprite.atlas;
				print("===================headChildSprite.atlas        ============================" + tempSprite.atlas);
				if (armyActionModule.attackAnimation == 1) {
					attackAnimationSprite.namePrefix = "103_" + armyModule.armyId + "_b";
					tempSprite.spriteName = "103_" + armyModule.armyId + "_b";
				} else if (armyActionModule.attackAnimation > 1) {
					attackAnimationSprite.namePrefix = "103_" + armyModule.armyId + "_b_";
					tempSprite.spriteName = "103_" + armyModule.armyId + "_b_1";
				}
			}
			
			// The callbacks are set on every play: frame 4 fires the muzzle effect, and the end of
			// the round switches to the stop animation. The body stays hidden until
			// hideAttackAnimationSprite.
			attackAnimationSprite.frameCallFunNum = 4;
			attackAnimationSprite.onframeCallFun = onFrameCallFun; 
			attackAnimationSprite.onRoundFinishCallFun = onRoundFinishCallFun;
			attackAnimationSprite.gameObject.SetActive(true);
			attackAnimationSprite.ResetToBeginning();
			attackAnimationSprite.Play();
			bodySprite.gameObject.SetActive(false);
		}
		
		//停止攻击帧
		private void showStopAttackAnimationSprite () {
			//第一次需要动态创建ExpUISpriteAnimation 
			if (stopAttackAnimationSprite == null) {
				// Same template at 15 fps with "103_<id>_c_N" frames. frameCallFunNum is -1 and
				// only a round-finish callback is set, so the round end hides it.
				GameObject nguiGameObject = NGUITools.AddChild(headSprite.gameObject, parentPanel.tempArmyAttackAnimationSprite.gameObject);
				nguiGameObject.transform.localScale = new Vector3(armyActionModule.attackScale, armyActionModule.attackScale, 1);
				stopAttackAnimationSprite = nguiGameObject.transform.GetComponent<ExpUISpriteAnimation>();
				stopAttackAnimationSprite.framesPerSecond = 15;
				UISprite tempSprite = nguiGameObject.transform.GetComponent<UISprite>();
				tempSprite.atlas = headChildSprite.atlas;
				stopAttackAnimationSprite.namePrefix = "103_" + armyModule.armyId + "_c_";
				tempSprite.spriteName = "103_" + armyModule.armyId + "_c_1";
			}
			
			// The attack animation is hidden before the stop animation shows, so only one of them
			// is visible.
			attackAnimationSprite.gameObject.SetActive(false);
			stopAttackAnimationSprite.frameCallFunNum = -1;
			stopAttackAnimationSprite.onRoundFinishCallFun = onStopRoundFinishCallFun;
			stopAttackAnimationSprite.gameObject.SetActive(true);
			stopAttackAnimationSprite.ResetToBeginning();
			stopAttackAnimationSprite.Play();
			bodySprite.gameObject.SetActive(false);
		}
		
		//开炮帧回调，开始开火动画		queue方式，1秒飞弹同时播放时，不显示
		private void onFrameCallFun (params object[] datas) {
			print("-------onFrameCallFun------"+ armyActionModule.attackPath);
			// Fires the muzzle effect only when initUI created one from attackPath.
			if (attackEffect != null) {
				//开火
				beginAttackAnimation();
			}
		}
		
		private void onRoundFinishCallFun (params object[] datas) {
			print("-------onRoundFinishCallFun========------");
			//子弹从开始点帧中找一帧射出，如果开始点之前的动画播完了却没有子弹，则到这里再显示一次
			parentPanel.showBeAttackEffect();
			
			showStopAttackAnimationSprite();
		}
		
		/// <summary>
		/// Ends the stop animation by hiding it and showing the body again.
		/// </summary>
		private void onStopRoundFinishCallFun (params object[] datas) {
			hideAttackAnimationSprite();
		}
		
		//隐藏各种特殊的动画
		private void hideAttackAnimationSprite () {
			// The body is hidden only while a type 3 attack animation plays, so this does nothing
			// otherwise.
			if (!bodySprite.gameObject.activeSelf) {
				stopAttackAnimationSprite.gameObject.SetActive(false);
				bodySprite.gameObject.SetActive(true);
			}
		}
		
		private void beginTankAttackTween () {
			// Rewinds before playing so a second shot replays the recoil on the body and head
			// children.
			tankBodyTP.ResetToBeginning();
			tankHeadTP.ResetToBeginning();
			
			tankBodyTP.Play();
			tankHeadTP.Play();
		}
		
		//飞机和坦克被攻击的抖动晃动效果
		public void beginBeAttackTween (int rotation) {
			// Maps a direction in degrees to a 35-unit offset; for example 90 gives (-35, 0). Any
			// other value leaves the offset at zero, so the shake has no movement.
			Vector3 tempVec3 = new Vector3( 0, 0, 0); 
			switch (rotation) {
			case 0:
				tempVec3.y = 35f;
				break;
			case 45:
				tempVec3.x = -35f;
				tempVec3.y = 35f;
				break;
			case 90:
				tempVec3.x = -35f;
				break;
			case 135:
				tempVec3.y = -35f;
				tempVec3.x = -35f;
				break;
			case 180:
				tempVec3.y = -35f;
				break;
			case -45:
				tempVec3.y = 35f;
				tempVec3.x = 35f;
				break;
			case -90:
				tempVec3.x = 35f;
				break;
			case -135:
				tempVec3.y = -35f;
				tempVec3.x = 35f;
				break;
			case -180:
				tempVec3.y = -35f;
				break;
			}
			armyBeAttackTP.to = tempVec3;
			
			armyBeAttackTP.ResetToBeginning();
			armyBeAttackTP.Play();
			print(rotation + "===========被打了，，我要动一动=========="+ tempVec3);
		}		
		
		
		private void beginAttackAnimation () {
			// Reads both coordinates as "x_y". A gap of exactly 2 on either axis fires the second
			// effect layer, and any other gap fires the first. For example, 3_4 to 5_4 uses
			// attackEffect2, and 3_4 to 4_4 uses attackEffect.
			string[] startAttackArray = coordinate.Split('_');											//移动中
			print("---------beginAttackAnimation()---------------" + parentPanel.beAttackItem);
			string[] endAttackArray = parentPanel.beAttackItem.coordinate.Split('_');					//移动过来后方向目的地

			int startX = int.Parse(startAttackArray[0]);
			int startY = int.Parse(startAttackArray[1]);
			int endX = int.Parse(endAttackArray[0]);
			int endY = int.Parse(endAttackArray[1]);
			
			//15_06间隔两个字符的时候，显示的特殊的攻击
			if (Mathf.Abs(startX - endX) == 2 || Mathf.Abs(startY - endY) == 2) {
				if (attackEffect2 != null) {
					// Turning the effect off and on again re-enables it, so it replays even if it
					// was still active from the last shot.
					attackEffect2.SetActive(false);
					attackEffect2.SetActive(true);
				}
			} else {
				if (attackEffect != null) {
					attackEffect.SetActive(false);
					attackEffect.SetActive(true);
				}
			}
		}
		
		//释放技能
		private void onSkillBeginEvent(params object[] datas) {
			// Only the casting unit plays the skill effect, through the panel.
			FightTriggerSkillInfoModule sfInfoModule = datas[0] as FightTriggerSkillInfoModule;
			
			if(sfInfoModule.selfId == memberInfoModule.id){
				//动画播放
				beginArmySkillAnimation (sfInfoModule.skillId);
			}
		}
		
		//buff的动画播放
		private void beginArmySkillAnimation (int skillId) {
			parentPanel.showArmySkillEffect(this, skillId);
		}
		
		//技能buff
		private void onBuffBeginEvent(params object[] datas) {
			// datas[1] is a delay count and datas[2] the skill id. The delay becomes 0.3 s per
			// step, so 2 waits 0.6 s. Buff ids 2083 to 2088 use the debuff object and sound, and
			// all others the buff ones.
			BuffChangeInfoModule bfInfoModule = datas[0] as BuffChangeInfoModule;
			if(bfInfoModule.targetId == memberInfoModule.id){
				int buffId = bfInfoModule.buffId;
				int skillId = int.Parse(datas[2].ToString());
				int delay = int.Parse(datas[1].ToString());
				
				BuffConfigModule buffModule = GameData.Instance.controller.getBuffConfigModule(buffId);
				bool isBuff = checkIsSpecialBuff(buffModule.buffId);
				bool isBuffBool = true;
				GameObject effectObj = null;
				if(isBuff){
					effectObj = parentPanel.armyBuffEffectObj;
				}else{
					effectObj = parentPanel.armyDeBuffEffectObj;
					isBuffBool = false;
				}
				StartCoroutine(beginArmyBuffAnimation (effectObj, buffId, skillId, isBuffBool, 0.3f * delay));
			}

		}
		
		//2083特殊处理
		private bool checkIsSpecialBuff(int buffId){
			// Returns false only for the six listed ids, which sends them down the debuff path.
			switch (buffId) {
			case 2083:
			case 2084:
			case 2085:
			case 2086:
			case 2087:
			case 2088:
				return false;
			
			default:
				return true;
			}
		}
		
		//技能效果 显示及解释
		private IEnumerator beginArmyBuffAnimation (GameObject effectObj, int buffId, int skillId, bool isBuff, float delayTime) {
			// Waits out the stagger given by onBuffBeginEvent before any sound or visual.
			yield return new WaitForSeconds(delayTime);
			
			string soundPath = string.Empty;
			if(isBuff){
				soundPath = SoundData.SOUND_PK_BUFF;
			}else{
				soundPath = SoundData.SOUND_PK_DEBUFF;
			}
			SoundManager.instance().playSound(soundPath, parentPanel.gameObject);
			
			BuffConfigModule buffConfigModule = GameData.Instance.controller.getBuffConfigModule(buffId);
			// For durations above 1, any shield and half alpha from an earlier buff are removed
			// first. Then the tint starts, durationInSec is copied into buffRemainCount as a round
			// count, and the skill's show type may add a shield or half alpha.
			if(buffConfigModule.durationInSec > 1){
				if(hdEffect != null){
					destroyHDEffect();
				}
				
				if(headSprite.alpha != 1){
					destroyHideEffect();
				}
				
				beginArmyBuffTweenColor(buffConfigModule);
				buffRemainCount = buffConfigModule.durationInSec;
				ArmySkillClientConfigModule skillModule = GameData.Instance.controller.getArmySkillClientConfigModule(skillId);
				skillShowType = skillModule == null ? ArmySkillClientConfigModule.ShowType.Type_Null : (ArmySkillClientConfigModule.ShowType)skillModule.showType;
				if(skillShowType == ArmySkillClientConfigModule.ShowType.Type_HD){
					showHDEffect();
				}
				if(skillShowType == ArmySkillClientConfigModule.ShowType.Type_Hide){
					showHideEffect();
				}
			}

			//临时解决弹字问题
			string specialSkillWord = getSpecialSkillWord(buffConfigModule.buffId);
			if(specialSkillWord != string.Empty){
				StartCoroutine(showBuffEffectWords(effectObj, specialSkillWord, 0));
			}else{
				string resultAttr = buffConfigModule.resultAttr;
				string rebirth = string.Empty;
				if(resultAttr == null || resultAttr == string.Empty){
					rebirth = buffConfigModule.rebirth;
				}
				object[] objects = {resultAttr, false, rebirth};
				string resWords = getBuffEffectWords(objects);
				resWords = getBuffStatus(buffConfigModule.status, resWords);
				StartCoroutine(showBuffEffectWords(effectObj, resWords, 0));
			}
			
		}
		
		//获得buff状态	重写getBuffEffectWords，此方法先判断的条件
		private string getBuffStatus(int status, string buffWords){
			// Three status values add a fixed prefix and any other adds none; only the first
			// prefix ends with a line break.
			string resBuffWords = string.Empty;
			switch (status){
			case 512:
				resBuffWords = "无视克制效果，\n";				//状态
				break;
			case 2048:
				resBuffWords = "免疫火炮攻击";				//状态
				break;
			case 16384:
				resBuffWords = "反弹攻击";				//状态
				break;
			default:
				break;
			}
			return resBuffWords + buffWords;
		}
		
		//技能影响效果 显示及解释
		private void onSkillInfluenceBeginEvent (params object[] datas) {
			// datas[1] is a delay count and datas[2] an index into targetIds; only the unit at
			// that index reacts. Ids above 6000 are army skills, ids below are commander round
			// skills, and exactly 6000 does nothing.
			string words = string.Empty;
			
			SkillInfluenceModule sfInfoModule = datas[0] as SkillInfluenceModule;
			int delay = int.Parse(datas[1].ToString());
			int idsIndex = int.Parse(datas[2].ToString());
			
			if (sfInfoModule.targetIds[idsIndex] == memberInfoModule.id) {
				if(sfInfoModule.skillId > 6000){					//部队技能
				
					//获取skill的基本影响数据
					int skillId = 0;
					int skillLv = 0; 
					
					
					// Scans the caster's skills for this id to get its level. If it is absent,
					// skillId and skillLv keep the last entry visited.
					PKArmyItem skillPKArmyItem = parentPanel.getPKArmyItemById(sfInfoModule.selfId);
					foreach (DictionaryEntry de in skillPKArmyItem.memberInfoModule.skills) { 
						skillId = int.Parse(de.Key.ToString());
						skillLv = int.Parse(de.Value.ToString());
						if (sfInfoModule.skillId == skillId) {
							break;
						}
					}
					ArmySkillModule skillModule = GameData.Instance.controller.getArmySkillModule(skillId, skillPKArmyItem.memberInfoModule.armyId, skillLv);
					
					// targetResult1 is the text, with nextAttResult1 used when it is empty.
					string resWords = skillModule.targetResult1;
					
					if(resWords == string.Empty){
						resWords = skillModule.nextAttResult1;
					}

					//解释未替换
					string specialResult = parentPanel.getSpecialResultStr(skillModule.specialResult);

					//有特殊技能文字，替换为特殊技能文字
					string specialSkillWord = getSpecialSkillWord(sfInfoModule.skillId);
					
					//对比效果后解释 FightHpChangeModule 血量变化
					FightTriggerSkillInfoModule  currentHpChangeModule = null;
					// The first triggered skill entry is searched for this member's HP change;
					// when one is found it replaces specialResult with a life plus or minus text.
					if(GameData.Instance.fightTriggerSkillInfoList.Count > 0){
						currentHpChangeModule = GameData.Instance.fightTriggerSkillInfoList[0]; 
					}
					
					FightHpChangeModule targetHpChangeModule = null;
					if(currentHpChangeModule != null){
						if(currentHpChangeModule.fightHpChanges.Count > 0){
							FightHpChangeModule hpChangeModule = null;
							for(int k=0; k<currentHpChangeModule.fightHpChanges.Count; k++){
								hpChangeModule = currentHpChangeModule.fightHpChanges[k];
								if(hpChangeModule.targetId == memberInfoModule.id){
									targetHpChangeModule = hpChangeModule;
									break;
								}
							}
						}
					}
					
					GameObject effectObj = null;
					//buff，进行加减生命（0017取消）text.4=生命 +300、生命 -300 
					if(skillModule.isDebuff == 1){
						effectObj = parentPanel.armyBuffEffectObj; 
						if(targetHpChangeModule != null){
							specialResult = "生命 +"+targetHpChangeModule.hpChanged;
						}
					}else if(skillModule.isDebuff == 2){
						effectObj = parentPanel.armyDeBuffEffectObj; 
						if(targetHpChangeModule != null){
							specialResult = "生命 "+targetHpChangeModule.hpChanged;
						}
					}

					//显示血量加减
					showBloods();					
					//有生命变化，移动过来打没死的卡片出现1级的等级		加1秒过来的延迟，这样文字的变化也不会提前发生
					if(GameData.Instance.fightHpChangeModuleList.Count > 0 && GameData.Instance.fightHpChangeModuleList[0].targetId == memberInfoModule.id) {
						
					}else{
						Invoke("checkIsLife", 1f);
					}
					
					// Text priority: special skill word, then formatted resWords (marked next-turn
					// when nextAttResult1 is set), then specialResult.
					if(specialSkillWord != string.Empty){		//替换技能
						StartCoroutine(showBuffEffectWords(effectObj, specialSkillWord, 0.3f * delay));						
					}else if(resWords != string.Empty){
						bool isNext = false;
						if(skillModule.nextAttResult1 != string.Empty){
							isNext = true;
						}
						object[] objects = {resWords, isNext, null};
						string resWord = getBuffEffectWords(objects);
						StartCoroutine(showBuffEffectWords(effectObj, resWord, 0.3f * delay));
					}else{
						StartCoroutine(showBuffEffectWords(effectObj, specialResult, 0.3f * delay));
					}

				}else if(sfInfoModule.skillId < 6000){				//回合技能
					
					// Skill 1007 is skipped entirely for the target unit.
					if(sfInfoModule.skillId == 1007){					//机器人作用过来的要返回
						return;
					}
					
					// The commander skill comes from the current player's team, not from this
					// unit's team.
					FightTeamInfoModule teamInfo = null;
					if (fightInfoModule.currentPlayerName == fightInfoModule.teamInfo1.name) {
						teamInfo = fightInfoModule.teamInfo1;
					} else {
						teamInfo = fightInfoModule.teamInfo2;
					}
					
					//获取skill的基本影响数据 FightHpChangeModule 血量变化
					FightTriggerSkillInfoModule  cmdHpChangeModule = null;
					if(GameData.Instance.fightTriggerSkillInfoList.Count > 0){
						cmdHpChangeModule = GameData.Instance.fightTriggerSkillInfoList[0]; 
					}
					
					FightHpChangeModule targetHpChangeModule = null;
					if(cmdHpChangeModule != null){
						if(cmdHpChangeModule.fightHpChanges.Count > 0){
							FightHpChangeModule hpChangeModule = null;
							for(int k=0; k<cmdHpChangeModule.fightHpChanges.Count; k++){
								hpChangeModule = cmdHpChangeModule.fightHpChanges[k];
								if(hpChangeModule.targetId == memberInfoModule.id){
									targetHpChangeModule = hpChangeModule;
									break;
								}
							}
						}
					}
					
					CommanderSkillModule skillModule = GameData.Instance.controller.getCommanderSkillModule(teamInfo.commanderId, teamInfo.cmdSkillLv);
					GameObject effectObj = null;
					//buff，进行加减生命（0017取消）text.4=生命 +300、生命 -300 
					if(skillModule.isDebuff == 1){
						effectObj = parentPanel.armyBuffEffectObj;
						if(targetHpChangeModule != null){
							words = "生命 +" + targetHpChangeModule.hpChanged;
						}
					}else if(skillModule.isDebuff == 2){
						effectObj = parentPanel.armyDeBuffEffectObj;
						if(targetHpChangeModule != null){
							words = "生命 " + targetHpChangeModule.hpChanged;
						}
					}
					//血量进行了变化，levelLabel.SetActive(false) 但如果没有改变则显示level的文字label=0
					showBloods();
					//有生命变化，移动过来打没死的卡片出现1级的等级		加1秒过来的延迟，这样文字的变化也不会提前发生
					Invoke("checkIsLife", 1f);

					//搜寻战术卡 替换原始文字
					ArmySkillClientConfigModule armySkillClientConfigModule = GameData.Instance.controller.getArmySkillClientConfigModule(sfInfoModule.skillId);
					// Skills whose show type is Type_LSZC add the timed effect from
					// showLSZCEffect.
					if(armySkillClientConfigModule != null && armySkillClientConfigModule.showType == (int)ArmySkillClientConfigModule.ShowType.Type_LSZC){
						showLSZCEffect();
					}
					
					string specialResult = skillModule.specialResult;
					// The life text wins over the panel's specialResult string, and a special
					// skill word overrides both.
					words = words == string.Empty ? parentPanel.getSpecialResultStr(specialResult) : words;

					//有特殊技能文字，替换为特殊技能文字
					string specialSkillWord = getSpecialSkillWord(sfInfoModule.skillId);
					if(specialSkillWord != string.Empty){
						words = specialSkillWord;
					}
					

					StartCoroutine(showBuffEffectWords(effectObj, words, 0.3f * delay));
				}
				
			}
		}

		
		//buff中描述信息转换 fields状态或数值，nextTurn回合下，rebirth复活
		private string getBuffEffectWords (params object[] datas) {
			// datas[0] is "id:value,..." attribute text, datas[1] the next-turn flag, and datas[2]
			// rebirth text as "name:value,...". Rebirth text is used only when the attribute text
			// is empty, and then each entry is named by string and "addHp" is skipped.
			string fields = datas[0] == null ? string.Empty : datas[0].ToString();
			bool nextTurn = datas[1] == null ? false : bool.Parse(datas[1].ToString());
			string rebirth = datas[2] == null ? string.Empty : datas[2].ToString();
			
			string resultString = string.Empty;
			
			if (fields != string.Empty || rebirth != string.Empty) {
				if (fields == string.Empty && rebirth != string.Empty){
					fields = rebirth;
				}
				string[] resultAttrsString = fields.Split(',');
				for (int i=0; i<resultAttrsString.Length; i++) {
					string[] resultAttrArray = resultAttrsString[i].Split(':');
					float addValue = float.Parse(resultAttrArray[1].ToString());
				
					int buffAttrId = 0;
					string changeText = string.Empty;
					if(rebirth != string.Empty){
						string fieldName = resultAttrArray[0].ToString();
						print("=================rebirth    rebirth======================"+ fieldName);
						if(fieldName == "addHp"){	//加生命不显示
							continue;
						}
						changeText = ArmySkillAttribute.getAttributeNameByString(fieldName);
					}else{
						buffAttrId = int.Parse(resultAttrArray[0].ToString());
						if(buffAttrId == 140 || buffAttrId == 141){
							// Ids 140 and 141 get a "-" put in front, so a positive value turns
							// negative.
							addValue = float.Parse("-" + addValue);
						}
						changeText = ArmySkillAttribute.getAttributeName(buffAttrId);
					}

					string specialBuffAttrWord = getSpecialBuffAttrWord(buffAttrId, addValue);	//特殊替换
			
					// Formats in order: "{per}" shows the value times 100 as a percent (0.5 gives
					// "+50%"), "{%}" shows an absolute amount from getAttributeValue, then a
					// special replacement, and otherwise the signed raw value, where "-10000" is
					// shown as "=0".
					if (changeText.Contains("{per}")) {		
						string addPer = addValue > 0 ? "+" + addValue * 100: string.Empty + addValue * 100;   
						resultString += changeText.Replace("{per}", addPer) + "%\n";
					}else if (changeText.Contains("{%}")) {	
						changeText = changeText.Replace("{%}", string.Empty);
						string attrValue = getAttributeValue(buffAttrId, addValue, memberInfoModule);
						resultString += changeText + " " + attrValue + "\n"; 
					} else if(specialBuffAttrWord != string.Empty){									//特殊替换解释
						resultString += specialBuffAttrWord+ "\n";
					}else{
						string addValueString = addValue > 0 ? "+" + addValue : string.Empty + addValue;
						if (addValueString == "-10000") {
							addValueString = "=0";
						}
						resultString += changeText + " " + addValueString + "\n";
					}
				}
			}
			
			if (nextTurn) {		//是否是下回合产生的影响
				resultString += "\n【下回合】";
			}
			
			return resultString;
		}
		
		//节点时间结束后，生成label与时间表现文字
		private IEnumerator showBuffEffectWords (GameObject effectObj, string words, float delayTime) {
			// A null text becomes empty. After the delay the effect is cloned under this unit, and
			// its Panel/skillNameLabel child gets the text.
			words = words == null ? string.Empty : words;
			yield return new WaitForSeconds(delayTime);
			
			GameObject effect = NGUITools.AddChild(this.gameObject, effectObj);
			effect.gameObject.SetActive(true);
			effect.transform.localScale = effect.transform.localScale;
			UILabel skillNameLabel = effect.transform.Find("Panel").Find("skillNameLabel").GetComponent<UILabel>();
			skillNameLabel.text = words;
			
			// Two seconds later the effect created by this call is destroyed.
			yield return new WaitForSeconds(2);
			NGUITools.Destroy(effect);
		}
		
		//根据属性，返回替换后的属性值最终属性 牵涉到卡牌的等级
		private string getAttributeValue (int attrId, float value, FightMemberInfoModule infModule) {
			// Multiplies the unit's base stat for the id and floors it; attValue 250 with 0.3
			// gives 75, shown as "+75". An unlisted id yields an empty value, and a positive value
			// then gives just "+".
			string attrValue = string.Empty;
			switch (attrId) {
			case 11:
				attrValue = Mathf.FloorToInt(armyModule.life * value).ToString();
				break;
			case 21:
				attrValue = Mathf.FloorToInt(armyModule.attValue * value).ToString();
				break;
			case 23:
				attrValue = Mathf.FloorToInt(armyModule.attValue * value).ToString();
				break;
			case 25:
				attrValue = Mathf.FloorToInt(armyModule.attValue * value).ToString();
				break;
			case 31:
				attrValue = Mathf.FloorToInt(armyModule.guaValue * value).ToString();
				break;
			case 36:
				attrValue = Mathf.FloorToInt(armyModule.mgcGuaValue * value).ToString();
				break;
			case 61:
				attrValue = Mathf.FloorToInt(armyModule.boJiValue * value).ToString();
				break;
			case 103:
				attrValue = Mathf.FloorToInt(armyModule.dodgeValue * value).ToString();
				break;
			case 111:
				attrValue = Mathf.FloorToInt(armyModule.life * value).ToString();
				break;
			case 131:
				attrValue = Mathf.FloorToInt(armyModule.tough * value).ToString();
				break;
			case 141:
				attrValue = Mathf.FloorToInt(armyModule.life * value).ToString();
				break;				
			default:
				break;
			}
			
			if (value > 0){
				attrValue = "+" + attrValue;
			}
			return attrValue;
		}
		
		//获得特殊的技能，技能名称
		private string getSpecialSkillWord(int skillId){
			// Maps listed skill ids to fixed texts; an empty result tells callers there is no
			// override.
			string resultString = string.Empty;
			switch(skillId)
			{
			case 6051:
				resultString = "忽视防御【下回合】";
				break;
			case 2076:
			case 2077:
			case 2078:
			case 2079:
			case 2080:
			case 2081:
			case 2082:
				resultString = "自爆";
				break;
			case 2039:
				resultString = "全属性+10%";
				break;
			default:
				break;	
			}	
			return resultString;
		}
		
		//针对buff属性ID的特殊替换
		private string getSpecialBuffAttrWord(int buffAttrId, float value){
			// Only id 125 with value 1 or 2 gives a replacement. The rebirth path passes id 0, so
			// it never matches there.
			string resultString = string.Empty;
			switch(buffAttrId)
			{
			case 125:							//属性变化
			{
				if(value == 1){						//装甲车
					resultString = "攻击变为 物理攻击";
				}else if(value == 2){					//飞机
					resultString = "攻击变为 脉冲攻击";
				}
				
				
				break;
			}
			default:
				break;	
			}	
			return resultString;
		}
		
		//雷神之锤效果
		private void showLSZCEffect () {
			print("雷神之锤========================");
			
			// Loaded from Resources, cloned under this unit and toggled to start it;
			// destroyLSZCEffect removes it two seconds later.
			GameObject sfEffectObj = (GameObject)Resources.Load("effect/pk/skill/Buff04/Buff04");
			lszcEffect = NGUITools.AddChild(this.gameObject, sfEffectObj);
			lszcEffect.gameObject.SetActive(false);
			lszcEffect.gameObject.SetActive(true);
			lszcEffect.transform.localScale = sfEffectObj.transform.localScale;
			Invoke("destroyLSZCEffect", 2);
		}

		//destroy雷神之锤效果
		private void destroyLSZCEffect () {			
			NGUITools.Destroy(lszcEffect);
			lszcEffect = null;
		}		
		
		//护盾
		private void showHDEffect () {
			print("护盾========================");
			
			
			// Stays until destroyHDEffect, which runs when the buff ends or when a new buff with a
			// duration above 1 arrives.
			GameObject sfEffectObj = (GameObject)Resources.Load("effect/pk/buff/Buff05/Buff05");
			hdEffect = NGUITools.AddChild(this.gameObject, sfEffectObj);
			hdEffect.gameObject.SetActive(true);
			hdEffect.transform.localScale = sfEffectObj.transform.localScale;
		}
		
		//destroy护盾
		private void destroyHDEffect () {			
			NGUITools.Destroy(hdEffect);
			hdEffect = null;
		}
		
		
		//隐藏
		private void showHideEffect () {
			print("隐身========================");
			
			// Alpha other than 1 is the marker that destroyBuffEffect and beginArmyBuffAnimation
			// test to undo this.
			headSprite.alpha = 0.5f;
			bodySprite.alpha = 0.5f;
		}
		
		//destroy隐藏
		private void destroyHideEffect () {			
			headSprite.alpha = 1f;
			bodySprite.alpha = 1f;
		}
		
		//开启恢复彩色tween
		private void beginArmyBuffTweenColor (BuffConfigModule buffConfigModule) {
			// isDebuff 1 tints green and 2 purple; any other value leaves new Color(), all
			// components zero.
			Color startTweenColor = new Color();
			if (buffConfigModule.isDebuff == 1) {
				startTweenColor = new Color(43f / 255f, 1f, 152f / 255f);
			} else if (buffConfigModule.isDebuff == 2) {
				startTweenColor = new Color(201f / 255f, 74f / 255f, 181f / 255f);
			}
			// Begin starts a 0.5 s tween on each child, then from and to are replaced so it
			// ping-pongs linearly between white and the tint until stopArmyBuffTweenColor.
			TweenColor headTC = TweenColor.Begin(headChildSprite.gameObject, 0.5f, new Color(1, 1, 1));
			TweenColor bodyTC = TweenColor.Begin(bodyChildSprite.gameObject, 0.5f, new Color(1, 1, 1));
			
			headTC.method = UITweener.Method.Linear ;
			bodyTC.method = UITweener.Method.Linear ;
			
			headTC.style = UITweener.Style.PingPong;
			bodyTC.style = UITweener.Style.PingPong; 
			
			headTC.from = new Color(1, 1, 1);
			bodyTC.from = new Color(1, 1, 1);
			
			headTC.to = startTweenColor;
			bodyTC.to = startTweenColor;
		}
		
		private void stopArmyBuffTweenColor () {
			// The colour is reset to white before the tweens are destroyed, so the sprites do not
			// keep a mid-tween tint.
			headChildSprite.color = new Color(1, 1, 1);
			bodyChildSprite.color = new Color(1, 1, 1);
			
			TweenColor headTC = headChildSprite.gameObject.GetComponent<TweenColor>();
			TweenColor bodyTC = bodyChildSprite.gameObject.GetComponent<TweenColor>();
			
			Destroy(headTC); 
			Destroy(bodyTC); 
		}
			
		private void onGoNextRoundEvent (params object[] datas) {
			showMaskPanel();
		}
		
		//必须在自己回合 攻击图标checkIsMyRound(obj, true)
		private bool checkIsMyRound (GameObject obj,  bool isAttackLogo = false) {
			//机器人点击直接通过
			if (obj != null && obj.name == "{Robot}$") {
				return true;
			}

			if(fightInfoModule.currentPlayerName != GameData.Instance.playerInfo.playerName){
				return false;
			}
			//非攻击图标时只能操作自己的部队
			if(!isAttackLogo && !isMe ){
				return false;
			}

			//其它状况卡住，防止以上统一拦截，影响攻击判断的时候
			if(isAttackLogo && !isMe ){
				return true;
			}
			
			return true;
		}

		//自动战斗
		private void onAutoPkChangeEvent (params object[] datas) {
			// Only team 1 units react: their colliders are on when teamInfo1 is a player and off
			// otherwise. Team 2 colliders are never changed here.
			if(teamNum == 1){
				if(fightInfoModule.teamInfo1.isPlayer){
					updateBoxColliderState(true);
				}else{
					updateBoxColliderState(false);
				}
			}
		}

		//碰撞器状态
		private void updateBoxColliderState(bool isCollider){
			if(isCollider){
				bodyBoxCollider.enabled = true;
				attackLogoBoxCollider.enabled = true;
				dangerLogoBoxCollider.enabled = true;
				restraintLogoBoxCollider.enabled = true;
			}else{
				bodyBoxCollider.enabled = false;
				attackLogoBoxCollider.enabled = false;
				dangerLogoBoxCollider.enabled = false;
				restraintLogoBoxCollider.enabled = false;
			}

		}
		
		//战斗过程中释放技能
		private void onCommanderSkillStartEvent(params object[] datas) {
			isShowSelectSprite(false);
			showAttackLogo(false);
		}

		//队伍变化，第二回合上场
		private void onPositionNotifyResponse(params object[] datas) {
			// Key "1" is the member id, and keys "2" and "3" are x and y. The unit jumps to the
			// cell without a tween, using the panel's position table.
			JsonData jsonData = datas[0] as JsonData;
			
			string targetId = jsonData["1"].ToString();
			if (targetId != memberInfoModule.id) {
				return;
			}
			
			int x =  int.Parse(jsonData["2"].ToString());
			int y =  int.Parse(jsonData["3"].ToString());

			coordinate = x + "_" + y;

            this.transform.localPosition = parentPanel.posDict[coordinate];

			
		}
		
		
    }
}
