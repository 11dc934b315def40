/*
 * Drives one team's commander base on the fight board: it draws the base, tracks its hp and exp,
 * plays hit effects, fires the commander skill and starts the finish sequence. loadData stores the
 * team, coordinate and team number, then resolves child widgets and paints the UI. Start
 * subscribes to fight messages keyed by gameObjId, so loadData must run before Start or the key is
 * 0. Hp changes aimed at this base, matched by itemId "base1" or "base2", are queued and played
 * one per second through Invoke. After the last one, the armies panel is told to continue.
 */
using UnityEngine;
using System;
using com.welnora.module.item;
using com.welnora.module.pk;
using System.Collections.Generic;
using com.welnora.module.commander;
using com.welnora.module.pk.finish;
using com.welnora.module.atlas;

namespace com.welnora.view.pk
{
		/// <summary>
		/// Sprite names, team colours and the skill request all depend on isMe and teamInfo set in
		/// loadData.
		/// </summary>
		public class PKCommanderItem:PKBaseItem
		{
				/* 背景 */
				private UISprite
						bodySprite;
				/* 选中 */
				private UISprite
						selectSprite;
				/* 数据 */
				private UISprite
						dataSprite;
				/* 队长背景 */
				private  UISprite
						bgSprite;
				/* 队长logo */
				private  UISprite
						commanderLogoSprite;
				/* 经验 */
				private  UISprite
						expBarSprite;
				/// <summary>
				/// Shown by showXpEffect while exp is full, and hidden again when the skill is used
				/// in onItemClick.
				/// </summary>
				private  UIPanel
						maskExpPanel;
				/* 队长名称 */
				private  UILabel
						teamNameLabel;
				/* 队长血量值 */
				private  UILabel
						hpLabel;
				/* 攻击logo */
				private UISprite
						attackLogoSprite;
				/* 血条背景 */
				private  UISprite
						bloodBgSprite;
				/* 血条 */
				private  UISprite
						bloodSprite;
				/* 血量变化值 */
				private  UILabel
						hpChangeLabel;
				/* 触发点击事件 */
				private BoxCollider
						itemBoxCollider;
				/* logo collider */
				private BoxCollider
						attackLogoBoxCollider;
				/* 父节点panle */
				private PKArmysPanel
						parentArmysPanel;
				/* pk center view */
				private PKView
						pkView;
				/* 是否为我方 */
				private bool isMe;
				/* 战斗信息类 */
				private FightInfoModule
						fightInfoModule;
				/* 队长信息 */
				private CommanderInfoModule
						commanderInfoModule;
				/* 战队信息 */
				public FightTeamInfoModule
						teamInfo;
				/* 战斗生命信息 */
				private FightHpChangeModule
						fightHpChangeModule;
				/// <summary>
				/// First-in, first-out queue of hp changes aimed at this base;
				/// onCommanderHpChangeNotifyResponse appends, beAttackBloodChangeEffect takes from
				/// index 0.
				/// </summary>
				private List<FightHpChangeModule>
						fightHpChangeModuleList;
				/// <summary>
				/// Message subscription key: "1" for our side or "2" for the opponent, followed by
				/// commanderId, e.g. commanderId 305 on our side gives 1305, so both sides can
				/// register even with the same commander.
				/// </summary>
				private int
						gameObjId;
				/* 经验特效 gameobj */
				private GameObject xpEffectObj;
				/* 经验特效 */
				private GameObject xpEffect;
				/// <summary>
				/// One-shot latch: the full-exp effect and sound play once, until a skill use sets
				/// it back to true.
				/// </summary>
				private bool
						canShowXpEffect = true;
				/* 技能特效 gameobj */
				private GameObject skillEffectObj;
				/* 技能特效 */
				private GameObject skillEffect;
				/* 结算 */
				private int
						finishGoldGift;
				/// <summary>
				/// Name as displayed; onItemClick also compares it with the top bar's current
				/// player.
				/// </summary>
				private String
						showTeamName;
				/// <summary>
				/// Makes showCommanderBeKillEffect run once, though both showBloodValue and
				/// finishEffect can call it.
				/// </summary>
				private bool hasShowKillEffect;


				void Start ()
				{
						initEvent ();
				}

				/**
	 * 初始化数据
	 */
				public void loadData (bool isMe, FightTeamInfoModule teamInfo, string coordinate, int teamNum)
				{
						this.isMe = isMe;
						this.teamInfo = teamInfo;
						this.coordinate = coordinate;
						this.teamNum = teamNum;
						// initData must come first, because initUI uses the widgets and
						// commanderInfoModule it resolves.
						initData ();
						initUI ();
				}

				/** 初始化 数据  */
				private void initData ()
				{
						// A new list on each load, so hp changes still queued from an earlier load
						// are dropped.
						fightHpChangeModuleList = new List<FightHpChangeModule> ();

						bodySprite = transform.Find ("bodyPanel").Find ("bodySprite").GetComponent<UISprite> ();
						selectSprite = transform.Find ("selectSprite").GetComponent<UISprite> ();
						dataSprite = transform.Find ("dataPanel").Find ("dataSprite").GetComponent<UISprite> ();
						bgSprite = dataSprite.transform.Find ("bgSprite").GetComponent<UISprite> ();
						commanderLogoSprite = dataSprite.transform.Find ("commanderLogoSprite").GetComponent<UISprite> ();
						expBarSprite = dataSprite.transform.Find ("expBgSprite").Find ("expBarSprite").GetComponent<UISprite> ();
						maskExpPanel = dataSprite.transform.Find ("maskExpPanel").GetComponent<UIPanel> ();
						teamNameLabel = dataSprite.transform.Find ("teamNameLabel").GetComponent<UILabel> ();
						hpLabel = dataSprite.transform.Find ("hpLabel").GetComponent<UILabel> ();
						attackLogoSprite = transform.Find ("attackLogoSprite").GetComponent<UISprite> ();
						bloodBgSprite = dataSprite.transform.Find ("bloodBgSprite").GetComponent<UISprite> ();
						bloodSprite = bloodBgSprite.transform.Find ("bloodSprite").GetComponent<UISprite> ();
						hpChangeLabel = transform.Find ("bodyPanel").Find ("hpChangeLabel").GetComponent<UILabel> ();
						
						// Both start hidden; showAttackLogo and showXpEffect reveal them later.
						attackLogoSprite.gameObject.SetActive (false);
						maskExpPanel.gameObject.SetActive (false);
						
						fightInfoModule = GameData.Instance.fightInfoModule;
						gameObjId = isMe ? int.Parse ("1" + teamInfo.commanderId) : int.Parse ("2" + teamInfo.commanderId);
						// The item must sit under a PKArmysPanel; its PKView is reached through
						// that panel.
						parentArmysPanel = transform.GetComponentInParent<PKArmysPanel> (); 
						pkView = parentArmysPanel.parentPKView;
		
						// itemId is what targetId in hp change messages is matched against; a team
						// name matching neither team leaves itemId unchanged, and no hp changes
						// are then accepted.
						if (teamInfo.name == fightInfoModule.teamInfo1.name) {
								itemId = "base1";
						} else if (teamInfo.name == fightInfoModule.teamInfo2.name) {
								itemId = "base2";
						}
		
						commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule (teamInfo.commanderId);
						itemType = ITEM_TYPE_COMMANDER;
		
						UIEventListener.Get (this.gameObject).onClick = onItemClick;
						UIEventListener.Get (attackLogoSprite.gameObject).onClick = onAttackLogoClick;

						itemBoxCollider = transform.GetComponent<BoxCollider> ();
						attackLogoBoxCollider = attackLogoSprite.transform.GetComponent<BoxCollider> ();
				}


				/* 初始化 ui */
				private void initUI ()
				{
						if (isMe) {
							bodySprite.spriteName = "core_co_home_blue";
							selectSprite.spriteName = "core_co_home_blue_quan";
							bgSprite.spriteName = "core_co_bg_blue";
							bloodSprite.spriteName = "core_ui_hp_a_blue";
							// Only our side copies the commander's level and exp into the shared
							// game state.
							GameData.Instance.gameState.pkCommanderLevel = commanderInfoModule.level;
							GameData.Instance.gameState.pkCommanderExp = commanderInfoModule.exp;
						}
						else {
							bodySprite.spriteName = "core_co_home_red";
							selectSprite.spriteName = "core_co_home_red_quan";
							bgSprite.spriteName = "core_co_bg_red";
							bloodSprite.spriteName = "core_ui_hp_a_red";
						}
						commanderLogoSprite.atlas = AtlasManager.getAtlasById (AtlasType.Commander, teamInfo.commanderId, "b");
						commanderLogoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName ("b", teamInfo.commanderId);

						showTeamName = pkView.getPlayerName(teamInfo);

						teamNameLabel.text = showTeamName;
		
						showExpValue ();
						showBloodValue ();
		
						dataSprite.gameObject.SetActive (true);

						// The selection ring shows only when it is this team's turn and its hp is
						// above zero.
						if (fightInfoModule.currentPlayerName == teamInfo.name && teamInfo.currentHp > 0) {
							isShowSelectSprite (true);
						} else {
							isShowSelectSprite (false);
								
						}
				}
		
		
				/* 初始化事件 */
				private void initEvent ()
				{
						// Each subscription carries gameObjId, and OnDestroy removes them by the
						// same id.
						MessageManger.addMessage ("fight_xp_change_notify_response", onXpChangeNotifyResponse, null, gameObjId);
						MessageManger.addMessage ("pkCommanderHpChangeEvent", onCommanderHpChangeNotifyResponse, null, gameObjId);
						MessageManger.addMessage ("pkArmyItemHideAttackLogoEvent", onHideAttackLogoEvent, null, gameObjId);
						MessageManger.addMessage ("pkCurrentRoundOverEvent", onCurrentRoundOverEvent, null, gameObjId);
						MessageManger.addMessage ("pkFinishEvent", onPkFinishEvent, null, gameObjId);
						MessageManger.addMessage ("pkGoNextRoundEvent", onGoNextRoundEvent, null, gameObjId);
						MessageManger.addMessage ("pkAutoPkChangeEvent", onAutoPkChangeEvent, null, gameObjId);
				}

				void OnDestroy ()
				{
						MessageManger.remove ("fight_xp_change_notify_response", null, gameObjId);
						MessageManger.remove ("fight_hp_change_notify_response", null, gameObjId);
						MessageManger.remove ("pkCommanderHpChangeEvent", null, gameObjId);
					MessageManger.remove ("pkArmyItemHideAttackLogoEvent", null, gameObjId);
						MessageManger.remove ("pkCurrentRoundOverEvent", null, gameObjId);
						MessageManger.remove ("pkFinishEvent", null, gameObjId);
						MessageManger.remove ("pkGoNextRoundEvent", null, gameObjId);
						MessageManger.remove ("pkAutoPkChangeEvent", null, gameObjId);
				}
		
				/* 显示经验值 */
				private void showExpValue ()
				{
						int maxXp = teamInfo.maxXp;
						int currentXp = teamInfo.currentXp;
						// Float division, so 50 of 200 exp fills the bar to 0.25.
						expBarSprite.fillAmount = (float)currentXp / (float)maxXp;
				}
		
				/* 显示经验满值 */
				private void showXpEffect ()
				{
						int maxXp = teamInfo.maxXp;
						int currentXp = teamInfo.currentXp;
						// Full means currentXp at or above a nonzero maxXp, e.g. 200 of 200.
						if (maxXp != 0 && currentXp >= maxXp) {
								maskExpPanel.gameObject.SetActive (true);
								if (xpEffectObj == null) {
										// The prefab is loaded on first need and kept for later
										// uses.
										xpEffectObj = (GameObject)Resources.Load ("effect/pk/skill/Bao02/Bao02");
								}
								if (canShowXpEffect) {
										xpEffect = NGUITools.AddChild (gameObject, xpEffectObj);
										xpEffect.gameObject.SetActive (false);
										// Turning the object off and on makes Unity run OnEnable
										// on it again.
										xpEffect.gameObject.SetActive (true);
										xpEffect.transform.localScale = xpEffectObj.transform.localScale;
										// Removed after 3 seconds; xpEffect holds only the newest
										// instance.
										Invoke ("deleteXpEffect", 3f);
										canShowXpEffect = false;

										SoundManager.instance ().playSound (SoundData.SOUND_PK_COMMANDER_XP_FULL, parentArmysPanel.gameObject, false, false, 128, 0.4f);
								}
						} else {
								maskExpPanel.gameObject.SetActive (false);
						}
				}
		
				/* 删除经验特效 */
				private void deleteXpEffect ()
				{
						NGUITools.Destroy (xpEffect);
				}


				/**
	 * 是否先还是队长选中
	 */
				private void isShowSelectSprite (bool isShow)
				{
						if (isShow) {
								selectSprite.gameObject.SetActive (true);
						} else {
								selectSprite.gameObject.SetActive (false);
						}
				}
		
				/**
	 * 是否显示攻击logo
	 */
				public void showAttackLogo (bool isShow)
				{
						if (isShow) {
								attackLogoSprite.gameObject.SetActive (true);
						} else {
								attackLogoSprite.gameObject.SetActive (false);
						}
				}
		
				/**
	 * 显示被攻击的动画图片
	 */
				public void showBeAttackAnimator ()
				{
						commanderLogoSprite.gameObject.SetActive (false);
						// Toggling the logo off and on runs OnEnable on it and its components
						// again.
						commanderLogoSprite.gameObject.SetActive (true);
						// Order matters: the bar shows the new hp, then the next queued change
						// pops and sets fightHpChangeModule, and the bottom text then reports that
						// change. With an empty queue it reports the change played before.
						showBloodValue ();
						beAttackBloodChangeEffect (false);
						sendBottomWordsHpChange(fightHpChangeModule);
				}
				
				/* 被攻击血量变化 */
				private void beAttackBloodChangeEffect (bool isSystemKill = false)
				{
						if (fightHpChangeModuleList.Count > 0) {
								fightHpChangeModule = fightHpChangeModuleList [0];
						} else {
								// Nothing is queued, so any pending chained call is cancelled.
								if (IsInvoking ("goNextBeAttackBloodChangeEffect")) {
										CancelInvoke ("goNextBeAttackBloodChangeEffect");
								}
								return;
						}
						showBoodChangeEffect (fightHpChangeModule.hpChanged);
						fightHpChangeModuleList.RemoveAt (0);
						// With three queued changes the first plays now, the second after 1 s, the
						// third after 2 s, and delayNextRound follows 1.5 s after the third.
						if (fightHpChangeModuleList.Count > 0) {
								Invoke ("goNextBeAttackBloodChangeEffect", 1f);
						} else if (!isSystemKill) {
								Invoke ("delayNextRound", 1.5f);
						}
				}
		
				/// <summary>
				/// Called by name through Invoke, so renaming it breaks the chain.
				/// </summary>
				private void goNextBeAttackBloodChangeEffect ()
				{
						beAttackBloodChangeEffect (false);
				}
		
				/* 延时下一回合操作 */
				private void delayNextRound ()
				{
					// Hands control back to the armies panel, which goes on to the next effect.
					pkView.pkArmysPanel.removeFightRoundData (1);
						nextEffectController ();
				}

				private void nextEffectController ()
				{
						pkView.pkArmysPanel.effectController ();

				}



				/* 显示血量信息  */
				private void showBloodValue ()
				{
						// Fill is the hp ratio, e.g. 30 of 120 gives 0.25.
						bloodSprite.fillAmount = (float)teamInfo.currentHp / (float)teamInfo.maxHp;

						if (isMe) {
								// The text uses NGUI colour markup, with a different colour for
								// each side.
								hpLabel.text = "[45efff]" + teamInfo.currentHp.ToString () + "[-]";
						} else {
								hpLabel.text = "[ff9494]" + teamInfo.currentHp.ToString () + "[-]";
						}

						// Hp at or below zero starts the kill effect, which hasShowKillEffect
						// limits to once.
						if (teamInfo.currentHp <= 0) {
								showCommanderBeKillEffect ();
						}
				}


				/* 显示队长死亡图片 */
				private void showCommanderBeKillEffect ()
				{
						if (hasShowKillEffect) {
							return;
						}

							hasShowKillEffect = true;

						// The parent panel is notified before every widget of this base is hidden.
						parentArmysPanel.showCommanderBeKillEffect (this);

						bodySprite.gameObject.SetActive (false);
						selectSprite.gameObject.SetActive (false);
						dataSprite.gameObject.SetActive (false);
						attackLogoSprite.gameObject.SetActive (false);
						hpChangeLabel.gameObject.SetActive (false);
						// The view shakes now and again 0.5 s later.
						showBombShake ();
						Invoke ("showBombShake", 0.5f);
				}
		
				private void showBombShake ()
				{
						pkView.beginShake ();
				}

				/* 显示血量变化 */
				private void showBoodChangeEffect (int changeHp)
				{
						// A change of 0 shows no text and does not restart the animation.
						if (changeHp == 0) {
								return;
						}
						
						if (changeHp > 0) {
								hpChangeLabel.text = "[63f800]生命 +" + changeHp.ToString () + "[-]";
						} else if (changeHp < 0) {
								// A negative value carries its own minus sign, e.g. -35 shows as
								// "生命 -35".
								hpChangeLabel.text = "[ea43e6]生命 " + changeHp.ToString () + "[-]";
						}
						TweenPosition tweenPos = hpChangeLabel.GetComponent<TweenPosition> ();
						TweenAlpha tweenAlpha = hpChangeLabel.GetComponent<TweenAlpha> ();
		
						// Resetting before Play makes a quick second change restart the rise and
						// fade from the beginning.
						tweenPos.ResetToBeginning ();
						tweenAlpha.ResetToBeginning ();
						
						tweenPos.Play ();
						tweenAlpha.Play ();
				}


				/* 底部文字信息 */
				private void sendBottomWordsHpChange (FightHpChangeModule hpChangeModule)
				{
						// The event is chosen by the hp left after the change.
						if (teamInfo.currentHp > 0) {
								MessageManger.sendMessage ("pkWordsAttackCommanderNotKillEvent",new object[]{ hpChangeModule });
						} else {
								MessageManger.sendMessage ("pkWordsAttackCommanderKillEvent",new object[]{ hpChangeModule });
						}
				}

				/* 隐藏攻击logo事件 */
				private void onHideAttackLogoEvent (params object[] datas)
				{
						showAttackLogo (false);
				}


				/* 当前回合结束事件 */
				private void onCurrentRoundOverEvent (params object[] datas)
				{
						showAttackLogo (false);
				}
		
				/**
	 * 经验值变化消息反馈
	 */
				private void onXpChangeNotifyResponse (params object[] datas)
				{
						showExpValue ();
				}

				/* 进入下一回合 */
				private void onGoNextRoundEvent (params object[] datas)
				{
						showXpEffect ();

						// A queued change with no attackId is played at once with isSystemKill
						// true, so it schedules no next round.
						if (fightHpChangeModuleList.Count > 0 && fightHpChangeModuleList [0].attackId == null) {
								showBloodValue ();
								beAttackBloodChangeEffect (true);
						}
		
						// Unlike initUI, the ring also stays hidden during auto fight.
						if (fightInfoModule.currentTeamInfo.name == teamInfo.name && teamInfo.currentHp > 0 && fightInfoModule.fightState != FightInfoModule.FightState.Autofight) {
								isShowSelectSprite (true);
						} else {
								isShowSelectSprite (false);
						}
				}

				/* 队长血量改变消息事件 */
				private void onCommanderHpChangeNotifyResponse (params object[] datas)
				{
						FightHpChangeModule hpChangeModule = datas [0] as FightHpChangeModule;
						// Messages for the other base are ignored.
						if (hpChangeModule.targetId != itemId) {
								return;
						}
						fightHpChangeModuleList.Add (hpChangeModule);
						
						// When the change hits this base during its own team's turn, it is played
						// at once through onGoNextRoundEvent. Otherwise it waits for
						// showBeAttackAnimator or the next round event.
						if (hpChangeModule.targetId == "base1" && teamNum == 1 && fightInfoModule.currentTeamInfo.name == teamInfo.name) {
								onGoNextRoundEvent (null);
						} else if (hpChangeModule.targetId == "base2" && teamNum == 2 && fightInfoModule.currentTeamInfo.name == teamInfo.name) {
								onGoNextRoundEvent (null);
						}
				}
		
				private void onPkFinishEvent (params object[] datas)
				{
					// If neither finish info has arrived yet, reading waits 0.8 s; it is not
					// checked again after the wait.
					if (pkView.schoolFinishInfoModule == null && pkView.militaryFinishInfoModule == null) {
							Invoke ("onPkFinish", 0.8f);
						} else {
							onPkFinish();
						}
				}
		
				private void onPkFinish ()
				{
						// Fight types 2 and 4 read the school finish info and 3 the military one;
						// any other type schedules nothing.
						if (fightInfoModule.fightType == 2 || fightInfoModule.fightType == 4) {
								PKSchoolFinishInfoModule infoModule = pkView.schoolFinishInfoModule;
								finishGoldGift = infoModule.gold;
								// With gold, the gift shows at 0.5 s and the finish panel 2 s
								// later, at 2.5 s. Without gold, the panel is requested at 1.5 s.
								if (finishGoldGift > 0) {
										Invoke ("showGift", 0.5f);
								} else {
										Invoke ("delayShowFinishPanle", 1.5f);
								}
								finishEffect (infoModule.isWin);
								
						} else if (fightInfoModule.fightType == 3) {
								PKMilitaryFinishInfoModule infoModule = pkView.militaryFinishInfoModule;
								finishGoldGift = infoModule.gold;
								if (finishGoldGift > 0) {
										Invoke ("showGift", 0.5f);
								} else {
										Invoke ("delayShowFinishPanle", 1.5f);
								}

								finishEffect (infoModule.isWin);
						}
				}
		
				private void finishEffect (bool isWin)
				{
						// The losing side's base gets the kill effect: the enemy item when we win,
						// our own item when we lose.
						if (isMe == false && isWin) {
								pkView.pkArmysPanel.setBeAttackItem (this);
								showCommanderBeKillEffect ();
								pkView.pkArmysPanel.beKillCoordinate = coordinate;
						} else if (isMe && isWin == false) {
								pkView.pkArmysPanel.setBeAttackItem (this);
								showCommanderBeKillEffect ();
								pkView.pkArmysPanel.beKillCoordinate = coordinate;
						}
				}
		
				private void showGift ()
				{
						List<ItemInfoModule> giftList = new List<ItemInfoModule> ();
						// A single gift entry whose count is the finish gold.
						ItemInfoModule itemInfoModule = new ItemInfoModule ();
						itemInfoModule.dataType = 115;
						itemInfoModule.count = finishGoldGift;
						giftList.Add (itemInfoModule);
						
						MessageManger.sendMessage ("fight_items_notify_response",new object[]{ giftList });
						Invoke ("delayShowFinishPanle", 2f);
				}
		
				private void delayShowFinishPanle ()
				{
						// Only the item whose team name equals the local player requests the
						// panel, so the other item does not send it too.
						if (teamInfo.name != GameData.Instance.playerInfo.playerName) {
								return;
						}
						MessageManger.sendMessage ("pkShowFinishPanelEvent", null);
				}


				/* logo点击事件处理 */
				public void onItemClick (GameObject obj)
				{
						// A click passes a non-null obj; a call with null skips these two turn
						// checks.
						if (obj != null && showTeamName != pkView.pkTopBarPanel.currentPlayerName) {
								print ("=====该回合非我方进攻=======" + pkView.pkTopBarPanel.currentPlayerName);
								return;
						}
		
						if (obj != null && GameData.Instance.playerInfo.playerName != pkView.pkTopBarPanel.currentPlayerName) {
								print ("=====非玩家自己操作=======");
								return;
						}
		
						// Any nonzero isMoveFinish blocks skill use.
						if (pkView.pkArmysPanel.isMoveFinish != 0) {
								return;
						}
		
						int maxXp = teamInfo.maxXp;
						int currentXp = teamInfo.currentXp;
						// The skill fires only at full exp; a base with maxXp 0 has no skill.
						if (maxXp == 0 || currentXp < maxXp) {
								print (currentXp + "=====技能未满=======" + maxXp);
								return;
						}
						SoundManager.instance().playSound(SoundData.SOUND_PK_COMMANDER_SKILL, parentArmysPanel.gameObject, false, false, 128, 0.4f);

						if (skillEffectObj == null) {
								skillEffectObj = (GameObject)Resources.Load ("effect/pk/skill/Buff03/Buff03");
						}

						skillEffect = NGUITools.AddChild (gameObject, skillEffectObj);
						skillEffect.gameObject.SetActive (true);
						skillEffect.transform.localScale = skillEffectObj.transform.localScale;
						Invoke ("deleteSkillEffect", 2f);

						// Using the skill re-arms the full-exp effect and hides the mask; exp
						// itself is not changed here.
						canShowXpEffect = true;
						maskExpPanel.gameObject.SetActive (false);
						
						// A team named "电脑" is sent with an empty name; any other team sends its
						// own name.
						String teamName = String.Empty;
						if(teamInfo.name != "电脑"){
								teamName = teamInfo.name;
						}

						CommanderSkillModule skillModule = GameData.Instance.controller.getCommanderSkillModule(teamInfo.commanderId, teamInfo.cmdSkillLv);
						ServiceManager.Instance().pkService.commanderSkillUseRequest(teamName, skillModule.skillId);

				}


				/* 删除技能释放特效  */
				private void deleteSkillEffect ()
				{
						NGUITools.Destroy (skillEffect);
				}

		
				/* AttackLogo 点击时间处理器 */
				public void onAttackLogoClick (GameObject obj)
				{
						print ("=========攻击logo点击触发事件========11111========");
		
						PKAreaItem selectAreaItem = null;
						// The board cell at this base's coordinate, if the area panel has one.
						if (pkView.pkAreaPanel.pkAreaItemDict.ContainsKey (coordinate)) {
								selectAreaItem = pkView.pkAreaPanel.pkAreaItemDict [coordinate];
						}
		
						PKAreaItem areaItem = null;
						if (selectAreaItem != null) {
								// Asks whether the selected army can reach this cell from its
								// coordinate.
								areaItem = selectAreaItem.getMoveAreaItem (parentArmysPanel.currentSelectArmyItem.coordinate);
						}
		
						// If the cell exists but gives no result, the army first moves to the
						// cell's first move area, and autoRangeItem remembers this base. Otherwise
						// a ranged attack is sent.
						if (selectAreaItem != null && areaItem == null) {
								parentArmysPanel.autoRangeItem = this;
								MessageManger.sendMessage ("pkArmyAttackMoveEvent",selectAreaItem.moveAreaItems [0]);
						} else {
								print ("=========攻击logo点击触发事件========11111========");
								MessageManger.sendMessage ("pkShootArmyAttackEvent", this);
						}

						// Both branches record this base as the attacked item.
						parentArmysPanel.setBeAttackItem (this);
				}

				/**
		 * 自动托管开关事件处理
		 */
				private void onAutoPkChangeEvent(params object[] datas){
						// Only the team 1 item reacts: its click colliders are on while team 1 is
						// player-controlled.
						if(teamNum == 1){
								if (fightInfoModule.teamInfo1.isPlayer) {
										updateBoxColliderState(true);
								} else {
										updateBoxColliderState(false);
								}
						}
				}

				private void updateBoxColliderState (bool isCollider)
				{
						if (isCollider) {
								itemBoxCollider.enabled = true;
								attackLogoBoxCollider.enabled = true;
						} else {
								itemBoxCollider.enabled = false;
								attackLogoBoxCollider.enabled = false;
						}
				}
		}
}
