/*
 * Shows and changes the main army for the fighting slot in GameData.Instance.selectArmyNum. Start,
 * or loadData if it runs first, caches child widgets in initData and subscribes to army messages
 * in initEvent. initUI then fills the detail panel, the item bar, the slot strip and the main army
 * display from GameData. Picking a bar item opens selectArmyPanel. The confirm button checks for
 * duplicates and sends a use request; its response replaces the main army, redraws the panel and
 * switches to the main view. Update counter-rotates the two logo backgrounds every frame once
 * initData has run.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;
using DG.Tweening;



namespace com.welnora.view.army.myArmy {
	public class MyArmyPanel : Base {
		private ArmyDetailPanel armyDetailPanel;
		private ArmyDetailPanel selectArmyDetailPanel2;
		private UISprite okBtnSprite;
		/// <summary>
		/// Scaled to zero by onCloseBtnClick and to one by showEffect, so its visible state follows
		/// those two tweens.
		/// </summary>
		private UIPanel selectArmyDetailPanel;
		private UISprite groupTypeLogoSprite;
		private UISprite detailSprite;
		private UISprite bgSprite1;
		private UISprite bgSprite2;
		private UISprite arrow1;
		private UISprite arrow2;
		private UISprite arrow3;
		private UISprite sprite1;
		private UISprite sprite2;
		private UISprite sprite3;
		public ArmyItemsBarPanel armyItemsBarPanel;
		/// <summary>
		/// Set only by selectItemCallFun; onOkBtnClick reads it, so an item must be picked before
		/// confirming.
		/// </summary>
		private ArmyScrollItem currentSelectItem;
		/// <summary>
		/// Owned-army record whose position equals the selected slot; it supplies level,
		/// refineLevel and the id sent in use requests.
		/// </summary>
		private ArmyInfoModule mainArmyInfoModule;
		/// <summary>
		/// Static army data looked up by mainArmyInfoModule.armyId; getArmyUseResponse replaces
		/// both fields together.
		/// </summary>
		private ArmyModule mainSelectArmyModule;
		private ArmyView armyView;
		private UIPanel armyBgPanel;
		private UISprite armyBg2;
		private UISprite selectLogoSprite;
		private UISprite selectStarSprite;
		private UILabel selectNameLabel;
		private UILabel selectLevelLabel;
		private UISprite armySprite;
		private UISprite starSprite;
		private UISprite logSprite;
		private UILabel lifeLabel;
		private Transform redTipSprite;
		private SelectArmyPanel selectArmyPanel;

		/// <summary>
		/// Angle in degrees, raised by 0.5 every frame in showGroupTypeLogoEffect.
		/// </summary>
		private float rotationValue = 1;
		private UISprite armyAnimationSprite;
		private UISprite armyHeadSprite;

		/// <summary>
		/// When false, Start caches references and subscribes but draws nothing; the caller then
		/// uses loadData to fill the UI.
		/// </summary>
		public bool isAutoInit = true;



		// Use this for initialization
		void Start () {
			// initData must come before initUI, because initUI uses every reference it caches.
			initData ();
			initEvent ();
			if (!isAutoInit)
				return;
			initUI();
		}



		// Update is called once per frame
		void Update () {
			// armyView is only set by initData, so this keeps Update from touching bgSprite1 and
			// bgSprite2 before they are cached.
			if (armyView != null)
				showGroupTypeLogoEffect ();
		}

		/// <summary>
		/// A null armyView means initData has not run, so the first call also caches and
		/// subscribes; later calls only redraw, which avoids registering the message handlers
		/// twice.
		/// </summary>
		public void loadData () {
			if (armyView == null) {
				initData ();
				initEvent ();
			}
			initUI ();
		}

		public void closeSelectPanel () {
			if (selectArmyPanel != null)
				selectArmyPanel.close();
		}


		void initEvent () {
			// Each handler is keyed by message name and this gameObject, matching the removals in
			// OnDestroy.
			MessageManger.addMessage ("army_use_response",new CallFun (getArmyUseResponse),gameObject);
			MessageManger.addMessage ("armyRefineFinishEvent",onArmyRefineFinishEvent ,gameObject);
			MessageManger.addMessage ("army_skill_activate_succeed",onSkillActivateSucceed,gameObject);
		}

		void OnDestroy () {
			MessageManger.remove ("army_use_response",gameObject);
			MessageManger.remove ("armyRefineFinishEvent",gameObject);
			MessageManger.remove ("army_skill_activate_succeed",gameObject);

		}

		/// <summary>
		/// Redraws through loadData; once armyView is set this skips initData, so the two main-army
		/// fields keep their current objects.
		/// </summary>
		private void onArmyRefineFinishEvent(object[] senders) {
			loadData ();
		}

		private void onSkillActivateSucceed (object[] senders) {
			loadData ();
		}

		void initData () {
			// Every path below must exist in the prefab: Find returns null for a missing child,
			// and the chained GetComponent call then throws.
			armyView = transform.parent.GetComponent<ArmyView>();
			armyBgPanel = armyView.transform.Find ("armyBgPanel").GetComponent<UIPanel>();
			armyBg2 = armyBgPanel.transform.Find ("armyBg2").GetComponent<UISprite> ();

			selectArmyPanel = transform.parent.transform.Find ("selectArmyPanel").GetComponent<SelectArmyPanel> ();
			armyDetailPanel = transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel> ();
			selectArmyDetailPanel = transform.Find ("selectArmyDetailPanel").GetComponent<UIPanel> ();
			// This is the ArmyDetailPanel nested inside the selectArmyDetailPanel child found
			// above.
			selectArmyDetailPanel2 = transform.Find ("selectArmyDetailPanel").Find ("armyDetailPanel").GetComponent<ArmyDetailPanel> ();
			okBtnSprite = selectArmyDetailPanel.transform.Find ("okBtnSprite").GetComponent<UISprite> ();
			groupTypeLogoSprite = transform.Find ("groupTypeLogoSprite").GetComponent<UISprite>();
			armySprite = groupTypeLogoSprite.transform.Find ("armySprite").GetComponent<UISprite>();
			armyAnimationSprite = armySprite.transform.Find ("armyAnimationSprite").GetComponent<UISprite>();
			armyHeadSprite = armySprite.transform.Find ("armyHeadSprite").GetComponent<UISprite>();
			UISprite armyInfoConSprite = groupTypeLogoSprite.transform.Find ("armyInfoConSprite").GetComponent<UISprite>();
			starSprite = armyInfoConSprite.transform.Find ("starSprite").GetComponent<UISprite>();
			logSprite = armyInfoConSprite.transform.Find ("logSprite").GetComponent<UISprite>();
			lifeLabel = armyInfoConSprite.transform.Find ("lifeLabel").GetComponent<UILabel>();

			detailSprite = transform.Find ("detailSprite").GetComponent<UISprite>();
			bgSprite1 = groupTypeLogoSprite.transform.Find ("bgSprite1").GetComponent<UISprite>();
			bgSprite2 = groupTypeLogoSprite.transform.Find ("bgSprite2").GetComponent<UISprite>();
			UISprite selectArmySprite = transform.Find ("armySprite").GetComponent<UISprite>();
			selectLogoSprite = selectArmySprite.transform.Find ("logoSprite").GetComponent<UISprite>();
			selectStarSprite = selectArmySprite.transform.Find ("starSprite").GetComponent<UISprite>();
			selectNameLabel = selectArmySprite.transform.Find ("nameLabel").GetComponent<UILabel>();
			selectLevelLabel = selectArmySprite.transform.Find ("levelLabel").GetComponent<UILabel>();

			// Adds the particle component at runtime to the effect object under the ok button.
			GameObject okBtnSprite_tx = okBtnSprite.transform.Find ("zhujiemian10_genghuan").gameObject;
			okBtnSprite_tx.AddComponent<UIParticleAllChildren>();


			// Gives selectArmyPanel this panel and the logo sprite.
			selectArmyPanel.myArmyPanel = transform.GetComponent<UIPanel>();
			selectArmyPanel.groupTypeLogoSprite = groupTypeLogoSprite;
			//获取主力部队信息
			mainArmyInfoModule = getMainArmyInfoModule ();

			// If no record matches the slot, mainSelectArmyModule keeps its old value (null on
			// first run), and showMainSelectItem then draws nothing.
			if(mainArmyInfoModule!=null)
				mainSelectArmyModule = GameData.Instance.controller.getArmyModuleItem (mainArmyInfoModule.armyId);

		}

		void initUI () {
			// The detail panel is loaded before showMainSelectItem, because showMyArmyToInfo reads
			// life from armyDetailPanel.getCurrentShowingArmyModule.
			armyDetailPanel.loadData (ArmyDetailType.Type_参战,mainSelectArmyModule,mainArmyInfoModule);
			armyItemsBarPanel.isShowFirstOne = false;
			// Clearing isSell lets selectItemCallFun react to picks.
			ArmyView.isSell = false;
			armyItemsBarPanel.loadData (ArmyItemsBarPanel.ArmyToggleType.Type_My,selectItemCallFun);
			showMyOwerArmyInfos ();
			// Puts the tweened widgets in their closed layout on every redraw.
			onCloseBtnClick ();
			showMainSelectItem ();
			showMainArmyLogoStar ();

		}

		//显示我的部队
		void showMyOwerArmyInfos () {
			// Each slot maps to child "armySprite"+num under detailSprite. With selectNum 2,
			// armySprite2 gets an empty sprite name and every other slot gets "tongyong_tiao_bg2".
			// A group type of 3 yields "army_group_type_3_a". Slots without an armyModule keep
			// their previous type icon.
			List<FightingArmyModule> fightingArmyList = GameData.Instance.myFightingArmyList;

			UISprite armyTypeSprite = null;
			UISprite armySprite = null;
			int selectNum = GameData.Instance.selectArmyNum;

			for (int i=0; i<fightingArmyList.Count; i++) {
				
				armySprite = detailSprite.transform.Find ("armySprite"+fightingArmyList[i].num).GetComponent<UISprite>();
				armySprite.spriteName = (fightingArmyList[i].num == selectNum) ? string.Empty : "tongyong_tiao_bg2";
				armyTypeSprite = armySprite.transform.Find("armyTypeSprite").GetComponent<UISprite>();
				ArmyModule armyModule = fightingArmyList[i].armyModule;
				if (armyTypeSprite == null || armyModule == null)
					continue;
				armyTypeSprite.spriteName = "army_group_type_"+armyModule.armyGroupType+"_a";
			}
		}

		//获取主力部队信息
		private ArmyInfoModule getMainArmyInfoModule () {
			// Returns the first record whose position equals the selected slot, or null for an
			// empty list or no match.
			List<ArmyInfoModule> armyInfoModuleList = GameData.Instance.armyInfoModuleList;
			foreach (ArmyInfoModule module in armyInfoModuleList) {
				if (module.position == GameData.Instance.selectArmyNum)
					return module;
			}
			return null;
		}

		//选择子物体回掉
		void selectItemCallFun(params object[] obj) {
			// While isSell is set, picks are ignored.
			bool isSelect = ArmyView.isSell;
			if (!isSelect) {
				// obj[0] must be an ArmyScrollItem: the as cast gives null otherwise, and the next
				// line throws.
				currentSelectItem = obj[0] as ArmyScrollItem;
				selectArmyPanel.loadData (ArmyDetailType.Type_选择,currentSelectItem.armyModule,currentSelectItem.armyInfoModule);

			}
		}

		//箭头数据初始化
		void initArrowSpriteData (UISprite arrowSprite,bool hasThreeArrow) {
			// Fills the arrow and sprite fields that showArrowEffect and showGroupLogoEffect
			// tween; call it first, with the same hasThreeArrow flag.
			arrow1 = arrowSprite.transform.Find ("arrow1").GetComponent<UISprite>();
			sprite1 = arrowSprite.transform.Find ("Sprite1").Find ("Sprite").GetComponent<UISprite>();
			sprite2 = arrowSprite.transform.Find ("Sprite2").Find ("Sprite").GetComponent<UISprite>();
			if (hasThreeArrow) {
				arrow2 = arrowSprite.transform.Find ("arrow2").GetComponent<UISprite>();
				arrow3 = arrowSprite.transform.Find ("arrow3").GetComponent<UISprite>();
				sprite3 = arrowSprite.transform.Find ("Sprite3").Find ("Sprite").GetComponent<UISprite>();
			}

		}

		void showMainArmyLogoStar () {
			List<FightingArmyModule> fightingArmyList = GameData.Instance.myFightingArmyList;
			FightingArmyModule fightingArmyModule = null;

			for (int i=0; i<fightingArmyList.Count;i++) {
				fightingArmyModule = fightingArmyList [i];
				// Skips fighting slots with a null armyModule, like showMyOwerArmyInfos.
				if (fightingArmyModule.armyModule == null)
					continue;
				string armyIconName = "icon_armytype_" + fightingArmyModule.armyModule.armyType;
				switch (i+1) {
				case 1:
					break;
				case 2:
                    break;
				case 3:
					break;
				case 4:
					break;
				case 5:
					break;
				}
			}
		}

		//显示主力部队
		void showMainSelectItem () {
			// Nothing is drawn until a main army is known.
			if (mainSelectArmyModule == null)
				return;
			// Army id 1001 gives the logo "103_1001"; star 3 gives "army_star3".
			selectLogoSprite.spriteName = "103_"+mainSelectArmyModule.armyId;
			selectStarSprite.spriteName = "army_star"+mainSelectArmyModule.star;

			//主力部队{refineLevel}精炼
			if (mainArmyInfoModule.refineLevel > 0)
				selectNameLabel.text = mainSelectArmyModule.name+"[FFC90D] +"+ mainArmyInfoModule.refineLevel+"[-]";
			else
				selectNameLabel.text = mainSelectArmyModule.name;
			// mainArmyInfoModule is dereferenced here without a check, so it is read whenever
			// mainSelectArmyModule is set.
			selectLevelLabel.text = "Lv."+mainArmyInfoModule.level.ToString();
			string mainArmyBgSpriteName = "main_tankbg_c0";
			// Group type 2 gives "main_tankbg_c02".
			armyBg2.spriteName = mainArmyBgSpriteName+mainSelectArmyModule.armyGroupType;

			showMyArmyToInfo ();
		}

		//将信息显示到我的部队项目
		private void showMyArmyToInfo () {

			// The main sprite and the animation sprite share the PK atlas, so animation frames
			// resolve in the same atlas as the static image.
			UISprite anisn = armyAnimationSprite;
			UIAtlas pk_atlas = AtlasManager.getPkArmyAtlas();
			armySprite.atlas = pk_atlas;
			anisn.atlas = pk_atlas;
			armySprite.spriteName = AtlasManager.getPkArmySpriteName(mainSelectArmyModule.armyId);

			 // The dictionary indexer throws KeyNotFoundException when the army id has no entry,
			 // even though only the non-type-1 branch uses the result.
			 var actModule = GameData.Instance.armyActionModuleDict[mainSelectArmyModule.armyId];

			//武将兵种图片念
			if (mainSelectArmyModule.armyGroupType == 1) {
				// Group type 1 shows a static head sprite in place of the animation.
				armyAnimationSprite.gameObject.SetActive(false);
				armyHeadSprite.gameObject.SetActive(true);
				armyHeadSprite.atlas = AtlasManager.getPkArmyAtlas();
				armyHeadSprite.spriteName = AtlasManager.getPkArmyHeadSpriteName (mainSelectArmyModule.armyId);
			}else {
				// A positive animation value plays frames named "103_<armyId>_a_..." at 30 fps;
				// for army 1001 the prefix is "103_1001_a_".
				if (actModule.animation > 0) {

					var us = armyAnimationSprite.GetComponent<UISpriteAnimation>();
					armyAnimationSprite.gameObject.SetActive(true);
					us.namePrefix = "103_"+mainSelectArmyModule.armyId+"_a_";
					us.framesPerSecond=30;
				}else {
					armyAnimationSprite.gameObject.SetActive(false);
				}
			}

			starSprite.spriteName = "army_star"+mainSelectArmyModule.star;
			logSprite.spriteName = "army_group_type_" + mainSelectArmyModule.armyGroupType + "_a";
			// Life comes from the detail panel's current module, which is why initUI loads that
			// panel first.
			lifeLabel.text = armyDetailPanel.getCurrentShowingArmyModule ().life.ToString();

		}


		//确认按钮回调
		public void onOkBtnClick() {
			// Rejects an army that already fills any slot, unless it is the current main army.
			// Example: slot 1 fields army 1001, the main army is 1002, and the user picks 1001, so
			// the alert shows and nothing is sent.
			List<FightingArmyModule> fightingArmyList = GameData.Instance.myFightingArmyList;
			FightingArmyModule fightingArmyModule = null;
			for (int i=0; i<fightingArmyList.Count;i++) {
				fightingArmyModule = fightingArmyList [i];
				if (fightingArmyModule.armyModule != null
					&& fightingArmyModule.armyModule.armyId == currentSelectItem.armyModule.armyId
					&& (mainArmyInfoModule == null || currentSelectItem.armyModule.armyId != mainArmyInfoModule.armyId)) {
					GameTools.alert ("不能派遣同样的装甲出战!");
					return;
				}
					
			}
			// Sends the owned record id and the slot number; the result arrives as
			// "army_use_response".
			ServiceManager.Instance().armyService.useArmyRequest(currentSelectItem.armyInfoModule.id,GameData.Instance.selectArmyNum);
		}

		/// <summary>
		/// go[0] is the new ArmyModule and go[1] its ArmyInfoModule. Both are set before loadData,
		/// because loadData no longer reruns initData to look them up.
		/// </summary>
		private void getArmyUseResponse (object[] go) {
			mainSelectArmyModule = go [0]as ArmyModule;
			mainArmyInfoModule = go [1] as ArmyInfoModule;
			loadData ();
			GameTools.alert ("更换成功!");

			// Closes the army view at once and opens the main view on the map layer.
			Singleton<SceneManger>.Instance.exitImmediate ("prefabs/army/ArmyViewPrefab");
			Singleton<SceneManger>.Instance.enter ("prefabs/main/MainViewPrefab",GameLayer.MAPLAYER.GetHashCode(),false,null,true);
		}



		/// <summary>
		/// Opened layout: the detail card moves to x -265, the select panel scales to 1 and is
		/// activated, the logo shrinks to 0 and the background moves to -274. All tweens take 0.2 s
		/// and keep each y. onCloseBtnClick reverses this with x 11, 0, 1 and 0.
		/// </summary>
		void showEffect () {
			//卡片往左移动
			Vector3 armyDetailPanelVector3 = new Vector3 (-265,armyDetailPanel.transform.localPosition.y,0f);
			TweenPosition.Begin (armyDetailPanel.gameObject,0.2f,armyDetailPanelVector3);

			Vector3 localScaleVector3 = new Vector3 (1.0f,1.0f,1.0f);
			TweenScale.Begin (selectArmyDetailPanel.gameObject,0.2f,localScaleVector3);
			selectArmyDetailPanel.gameObject.SetActive (true);
			Vector3 vector3 = new Vector3 (0f , 0f , 0f);
			TweenScale.Begin (groupTypeLogoSprite.gameObject,0.2f,vector3);

			Vector3 armyBgPanelVector3 = new Vector3 (-274f , armyBgPanel.transform.localPosition.y,0f);
			TweenPosition.Begin (armyBgPanel.gameObject,0.2f,armyBgPanelVector3);

		}

		public void onCloseBtnClick() {
			Vector3 armyDetailPanelVector3 = new Vector3 (11f,armyDetailPanel.transform.localPosition.y,0f);
			TweenPosition.Begin (armyDetailPanel.gameObject,0.2f,armyDetailPanelVector3);

			Vector3 vector3 = new Vector3 (0f , 0f , 0f);
			TweenScale.Begin (selectArmyDetailPanel.gameObject,0.2f,vector3);

			Vector3 localScaleVector3 = new Vector3 (1.0f,1.0f,1.0f);
			TweenScale.Begin (groupTypeLogoSprite.gameObject,0.2f,localScaleVector3);

			Vector3 armyBgPanelVector3 = new Vector3 (0f ,armyBgPanel.transform.localPosition.y , 0f);
			TweenPosition.Begin (armyBgPanel.gameObject,0.2f,armyBgPanelVector3);



		}





		/// <summary>
		/// The angle grows per frame, not per second, so the spin speed follows the frame rate. The
		/// Quaternion is a struct copy, so it must be assigned back to localRotation.
		/// </summary>
		private void showGroupTypeLogoEffect () {
			rotationValue += 0.5f;
			Quaternion b1Q = bgSprite1.transform.localRotation;
			b1Q.eulerAngles = new Vector3 (0, 0, rotationValue);
			bgSprite1.transform.localRotation = b1Q;

			Quaternion b2Q = bgSprite2.transform.localRotation;
			b2Q.eulerAngles = new Vector3 (0, 0, -rotationValue);
			bgSprite2.transform.localRotation = b2Q;

		}

		/// <summary>
		/// PingPong tweens loop between from and the target. The three-arrow layout uses 0.5 s
		/// tweens, and arrow3 keeps its current y; the single-arrow layout bobs arrow1 over 1 s.
		/// </summary>
		private void showArrowEffect (bool hasThreeArrow) {
			if (hasThreeArrow) {
				Vector3 vector3_1 = new Vector3 (-35.0f , 1.0f , 0f);
				TweenPosition tw1 = TweenPosition.Begin (arrow1.gameObject,0.5f, vector3_1);
				tw1.from = new Vector3(-42.0f,-13.0f , 0f);
				tw1.style = UITweener.Style.PingPong;


				Vector3 vector3_2 = new Vector3 (22.0f , 19.0f , 0.0f);
				TweenPosition tw2= TweenPosition.Begin (arrow2.gameObject, 0.5f, vector3_2);
				tw2.from = new Vector3 (18.0f, 27.0f, 0);
				tw2.style = UITweener.Style.PingPong;

				Vector3 vector3_3 = new Vector3 (6.0f , arrow3.transform.localPosition.y , 0.0f);
				TweenPosition tw3 = TweenPosition.Begin (arrow3.gameObject, 0.5f, vector3_3);
				tw3.from = new Vector3(16.0f,arrow3.transform.localPosition.y , 0);
				tw3.style = UITweener.Style.PingPong;

			} else {
				Vector3 vector3_1 = new Vector3 (3.0f , -6.0f , 0f);
				TweenPosition tw = TweenPosition.Begin (arrow1.gameObject,1f, vector3_1);
				tw.from = new Vector3(3.0f,10.0f , 0f);
				tw.style = UITweener.Style.PingPong;
			
			}
		}

		/// <summary>
		/// Each sprite pulses between scale 1.0 and 0.8 every second; sprite3 only in the
		/// three-arrow layout.
		/// </summary>
		private void showGroupLogoEffect (bool hasThreeArrow) {

			Vector3 vector3_1 = new Vector3 (0.8f,0.8f , 0f);
			TweenScale tw1 = TweenScale.Begin (sprite1.gameObject,1, vector3_1);
			tw1.from = new Vector3(1.0f,1.0f , 0);
			tw1.style = UITweener.Style.PingPong;


			Vector3 vector3_2 = new Vector3 (0.8f , 0.8f , 0f);
			TweenScale tw2 = TweenScale.Begin (sprite2.gameObject, 1f, vector3_2);
			tw2.from = new Vector3 (1.0f, 1.0f, 0);
			tw2.style = UITweener.Style.PingPong;

			if (hasThreeArrow) {
				Vector3 vector3_3 = new Vector3 (0.8f , 0.8f , 0f);
				TweenScale tw3 = TweenScale.Begin (sprite3.gameObject, 1f, vector3_3);
				tw3.from = new Vector3(1.0f,1.0f , 0);
				tw3.style = UITweener.Style.PingPong;
			}
		}



	}
}
