/*
 * A single clickable tile of the fight floor. loadData stores its name, position and type, then
 * resolves parts, styles the tile and subscribes to the auto-fight toggle under an id taken from
 * its position. A click passes turn and round checks, then broadcasts the tile choice and hides
 * the attack logos. The auto-fight toggle turns its collider on or off.
 */
using UnityEngine;
using System;
using com.welnora.module.pk;

namespace com.welnora.view.pk
{
		public class PKFloorItem:MonoBehaviour
		{
				public enum FloorType{
						Type_Road = 0,
						Type_Building = 1
				}

				/* 图片 */
				private UISprite
						itemSprite;
				/* 触发点击事件 */
				private BoxCollider
						itemBoxCollider;
				/* 父节点 */
				private PKFloorPanel
						parentPanel;
				/* pkView */
				private PKView
						pkView;
				/* itemName */
				private String
						itemName;
				/* 坐标位置 */
				private Vector3
						pos;
				/* 类别*/
				public FloorType
						type;
				/* gameobje id */
				private int
						gameObjId;

				void Start(){}
				
				/**
	 * 初始化数据
	 */
				public void loadData(String itemName,Vector3 pos,FloorType type){
						this.itemName = itemName;
						this.pos = pos;
						this.type = type;
						initData();
						initUI();
						initEvent();
				}

				private void initData(){
						// Id is the rounded-up x, then "00", then the rounded-up y, e.g. position
						// (150.2, 300) gives "151" + "00" + "300" = 15100300.
						gameObjId = int.Parse(Mathf.Ceil(pos.x) + "00" + Mathf.Ceil(pos.y));
						itemSprite = transform.GetComponent<UISprite>();
						parentPanel = gameObject.GetComponentInParent<PKFloorPanel>();
						pkView = parentPanel.parentPKView;
						UIEventListener.Get(gameObject).onClick = onBtnClick;
						itemBoxCollider = transform.GetComponent<BoxCollider>();
				}
		
				private void initUI(){
						if (type == FloorType.Type_Building) {
								itemSprite.spriteName = "core_map_jungle_zhedang3";
								itemSprite.alpha = 1;
								// Building tiles get a fixed sprite, full opacity and depth 5000
								// so they draw above the road.
								itemSprite.depth = 5000;
						}
				}
				
				private void initEvent(){
						MessageManger.addMessage ("pkAutoPkChangeEvent", onAutoPkChangeEvent, null, gameObjId);
				}

				void OnDestroy () {
						MessageManger.remove ("pkAutoPkChangeEvent", null, gameObjId);
				}
				
				private void onBtnClick(GameObject obj){
						if(pkView.isPlayingCommanderSkill){
								return;
						}

						if(pkView.pkTopBarPanel.currentPlayerName != GameData.Instance.playerInfo.playerName){
								return;
						}
						if(pkView.pkTopBarPanel.roundNum != GameData.Instance.fightInfoModule.currentRound){
								return;
						}
						// While armies are still moving, only one tile click per round is allowed;
						// the panel keeps the round of the last accepted click.
						if (pkView.pkArmysPanel.isMoveFinish != 0 && parentPanel.floorItemClickRount >= pkView.pkTopBarPanel.roundNum) {
								return;
						}

						// With no army selected, a click does nothing.
						if (pkView.pkArmysPanel.currentSelectArmyItem != null) {
								parentPanel.floorItemClickRount = pkView.pkTopBarPanel.roundNum;

								MessageManger.sendMessage ("pkFloorItemClickEvent", this);
								MessageManger.sendMessage ("pkArmyItemHideAttackLogoEvent", this);
						}
				}

				/**
		 * 自动托管开关事件处理
		 */
				private void onAutoPkChangeEvent(params object[] datas){
			
					FightTeamInfoModule teamInfo = null;
						// Uses the team named after the local player, or team 2 otherwise.
						if(GameData.Instance.fightInfoModule.teamInfo1.name == GameData.Instance.playerInfo.playerName){
							teamInfo = GameData.Instance.fightInfoModule.teamInfo1;
						}else{
							teamInfo = GameData.Instance.fightInfoModule.teamInfo2;
						}
				
						if (teamInfo.isPlayer) {
								updateBoxColliderState(true);
						} else {
								updateBoxColliderState(false);
						}
				}
		
				private void updateBoxColliderState(bool isCollider){
						if(isCollider){
								itemBoxCollider.enabled = true;
						}else{
								itemBoxCollider.enabled = false;
						}
				}
		}
}
