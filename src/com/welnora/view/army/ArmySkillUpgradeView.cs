/*
 * Drives the skill panel for one army. loadData stores the army and skill records, then binds the
 * child widgets, hooks up the buttons and messages, and fills the view. The level is read from the
 * army info's skill table: level 0 shows activation, and higher levels show the upgrade costs from
 * the next level's record. Both buttons check gold and the held item count before sending the
 * upgrade request, and slots for items the player lacks open a panel for getting the item. An
 * activation success message closes the view, and an assemble success message refreshes it.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.atlas;
using com.welnora.module.assemble;

namespace com.welnora.view.army {

	public class ArmySkillUpgradeView : MonoBehaviour {

	
		private ArmyModule armyModule;
		private ArmyInfoModule armyInfoModule;
		private ArmySkillModule armySkillModule;
		private PropInfoModule needItemInfoModule;
		private PropModule needItemModule;


		private UIButton closeBtn;
		private UISprite skillBgSprite;
		private UILabel skillContentLabel;
		private UISprite skillIconSprite;
	

		private Transform activateBgSprite;
		private Transform activateSkillPropBtn;
		private UISprite activatePropIcon;
		private UIButton activateBtn;
		private UILabel activateGoldLabel;
		private UILabel activateNameLabel;

		private Transform upgradeBgSprite;
    	private Transform[] skillUpgradePropBtns = new Transform[4];
		private UIButton updateBtn;
		private UILabel updateGoldLabel;
		private UILabel skillLevelLabel;

		private int skillLevel;
		private int playerHavingCount;
		private ArmySkillModule nextArmySkillModule;
	
		public ArmySkillUpgradeView() {
		
		}
	
		/// <summary>
		/// Order matters: initData must bind the widgets before initUI writes to them, and
		/// initEvent registers the listeners that OnDestroy later removes.
		/// </summary>
		public void loadData(ArmyModule armyModule,ArmyInfoModule armyInfoModule,ArmySkillModule armySkillModule) {
			this.armyModule = armyModule;
			this.armyInfoModule = armyInfoModule;
			this.armySkillModule = armySkillModule;
			initData();
			initEvent();
			initUI();
		}
	
		private void initData() {
			Transform panel = base.transform.FindChild("Panel");
			closeBtn = panel.FindChild("closebtnSprite").GetComponent<UIButton>();
			skillBgSprite = panel.FindChild("skillBgSprite").GetComponent<UISprite>();
			skillContentLabel = skillBgSprite.transform.FindChild("contentLabel").GetComponent<UILabel>();
			skillIconSprite = skillContentLabel.transform.FindChild("bgSprite").FindChild("iconSprite").GetComponent<UISprite>();
			skillLevelLabel = skillIconSprite.transform.FindChild("levelLabel").GetComponent<UILabel>();

			activateBgSprite = panel.FindChild("activateBgSprite");
			activateSkillPropBtn = activateBgSprite.FindChild("skillPropBtn");
			activatePropIcon = activateSkillPropBtn.FindChild("skillIcon").GetComponent<UISprite>();
			activateNameLabel = activateSkillPropBtn.FindChild("nameLabel").GetComponent<UILabel>();

			activateBtn = activateBgSprite.FindChild("activateBtn").GetComponent<UIButton>();
			activateGoldLabel = activateBtn.transform.FindChild("goldLabel").GetComponent<UILabel>();

			upgradeBgSprite = panel.FindChild("upgradeBgSprite");
			skillUpgradePropBtns[0] = upgradeBgSprite.FindChild("skillPropBtn0");
			skillUpgradePropBtns[1] = upgradeBgSprite.FindChild("skillPropBtn1");
			skillUpgradePropBtns[2] = upgradeBgSprite.FindChild("skillPropBtn2");
			skillUpgradePropBtns[3] = upgradeBgSprite.FindChild("skillPropBtn3");

			updateBtn = upgradeBgSprite.FindChild("updateBtn").GetComponent<UIButton>();
			updateGoldLabel = updateBtn.transform.FindChild("goldLabel").GetComponent<UILabel>();

			// Publishes the activate button's transform in GameData's maskPosDic under a fixed
			// key, where other code can look it up.
			GameData.Instance.maskPosDic[10402] = activateBtn.transform; //技能界面［激活］
		}
	
		private void initEvent() {
			UIEventListener.Get(closeBtn.gameObject).onClick = onClick_CloseBtn;
			UIEventListener.Get(activateBtn.gameObject).onClick = onClick_ActivateBtn;
			UIEventListener.Get(updateBtn.gameObject).onClick = onClick_UpdateBtn;
			// Both handlers are registered against this game object with the same value 100000
			// that OnDestroy passes when removing them.
			MessageManger.addMessage ("army_skill_activate_succeed", onArmySkillActivitySucceedEvent, base.gameObject, 100000);
			MessageManger.addMessage ("propAssembleSucceedEvent", onPropAssembleSuccedEvent, base.gameObject, 100000);
		}
	
		private void OnDestroy() {
			MessageManger.remove ("army_skill_activate_succeed",base.gameObject, 100000);	
			MessageManger.remove ("propAssembleSucceedEvent",base.gameObject, 100000);
		}

		/// <summary>
		/// Also rerun after a prop assemble, so each call rereads the level and refetches both
		/// records.
		/// </summary>
		private void initUI() {
			this.skillLevel = this.getSkillLevel();
			// Replaces the stored record with the one for the current level, clamped to 1, so a
			// level-0 skill shows level 1's icon, text and costs. For example, level 0 fetches
			// level 1 here and level 1 again as the next record.
			armySkillModule = GameData.Instance.controller.getArmySkillModule(armySkillModule.skillId,armyModule.armyId, skillLevel==0 ? 1 : skillLevel);
			nextArmySkillModule = GameData.Instance.controller.getArmySkillModule(armySkillModule.skillId,armyModule.armyId, skillLevel+1);
			skillIconSprite.atlas = AtlasManager.getAtlasById(AtlasType.Skill,armySkillModule.skillId);
			skillIconSprite.spriteName = getSkillIconName(armySkillModule.skillId, skillLevel==0 ? 1 : skillLevel);
			skillContentLabel.text = armySkillModule.remark;	
			skillLevelLabel.text = "Lv."+(skillLevel == 0 ? 1 : skillLevel);

			// nextArmySkillModule is null for a skill already at its top level with no next record.
			print ("------nextArmySkillModule-----------------------------" + (this.nextArmySkillModule == null ? "" : this.nextArmySkillModule.skillName));

			// Level 0 shows only the activate panel and level 1 or more shows only the upgrade
			// panel, which stays hidden at the top level. The two states never show together.
			if(this.skillLevel == 0) {
				activateBgSprite.gameObject.SetActive(true);
				upgradeBgSprite.gameObject.SetActive(false);
				this.initActiviteUI();
			} else {
				activateBgSprite.gameObject.SetActive(false);
				upgradeBgSprite.gameObject.SetActive(nextArmySkillModule != null);
				if(nextArmySkillModule != null) {
					this.initUpgradeUI();
				}
			}
		}
	
		private void initActiviteUI() {
			// Activation costs come from armySkillModule, which initUI has set to level 1's record
			// when the level is 0.
			activatePropIcon.atlas = AtlasManager.getPropItemAtlas(armySkillModule.needItem1);
			activatePropIcon.spriteName = AtlasManager.getPropItemName(armySkillModule.needItem1);
			activateGoldLabel.text = armySkillModule.needGold.ToString();
			needItemInfoModule = GameData.Instance.controller.getPropInfoModule( armySkillModule.needItem1);
			// A missing inventory record counts as zero held items.
			this.playerHavingCount = needItemInfoModule == null ? 0 : needItemInfoModule.count;
			needItemModule = GameData.Instance.controller.getPropModule( armySkillModule.needItem1);
			activateNameLabel.text = needItemModule.name;
			
			// With none held, the slot is dimmed and a click leads to getting the item; otherwise
			// the click handler does nothing.
			if(this.playerHavingCount == 0) {
				activatePropIcon.alpha = 0.35f;
				activateNameLabel.alpha = 0.35f;
				UIEventListener.Get(activateSkillPropBtn.gameObject).onClick = onClick_skillUpgradePropFalseBtn;
			} else {
				activatePropIcon.alpha = 1;
				activateNameLabel.alpha = 1;
				UIEventListener.Get(activateSkillPropBtn.gameObject).onClick = onClick_skillUpgradePropTrueBtn;
			}
		}
	
		private void initUpgradeUI() {
			UIAtlas atlas = AtlasManager.getPropItemAtlas(nextArmySkillModule.needItem1);
			string propName = AtlasManager.getPropItemName(nextArmySkillModule.needItem1);
			needItemInfoModule = GameData.Instance.controller.getPropInfoModule( nextArmySkillModule.needItem1);
			needItemModule = GameData.Instance.controller.getPropModule( nextArmySkillModule.needItem1);
			string propNameLable = needItemModule.name;
			// Upgrade cost items, the gold label and the click checks below all come from the
			// next level's record.
			for (int i=0; i<4; i++) {
				UISprite skillPropIcon = skillUpgradePropBtns[i].transform.FindChild("skillIcon").GetComponent<UISprite>();
				UILabel skillPropNameLabel = skillUpgradePropBtns[i].transform.FindChild("nameLabel").GetComponent<UILabel>();
				skillPropIcon.atlas = atlas;
				skillPropIcon.spriteName = propName;
				skillPropNameLabel.text = propNameLable;
			}
			this.updateGoldLabel.text = nextArmySkillModule.needGold.ToString();
			
			this.playerHavingCount = needItemInfoModule == null ? 0 : needItemInfoModule.count;
			// Slot i is lit only when more than i items are held. Holding 2 lights slots 0 and 1
			// and dims slots 2 and 3, whose clicks lead to getting the item. Any count of 4 or
			// more lights all four.
			for (int i=0; i<4; i++) {
				UISprite skillPropIcon = skillUpgradePropBtns[i].transform.FindChild("skillIcon").GetComponent<UISprite>();
				UILabel skillPropNameLabel = skillUpgradePropBtns[i].transform.FindChild("nameLabel").GetComponent<UILabel>();
				if(playerHavingCount > i) {
					skillPropIcon.alpha = 1;
					skillPropNameLabel.alpha = 1;
					UIEventListener.Get(skillUpgradePropBtns[i].gameObject).onClick = onClick_skillUpgradePropTrueBtn;
				} else {
					skillPropIcon.alpha = 0.35f;
					skillPropNameLabel.alpha = 0.35f;
					UIEventListener.Get(skillUpgradePropBtns[i].gameObject).onClick = onClick_skillUpgradePropFalseBtn;
				}
			}
		}
	
		private void onClick_CloseBtn(GameObject go) {
			Singleton<SceneManger>.Instance.exit("prefabs/army/ArmySkillUpgradeViewPrefab");
		}
	
		private void onClick_ActivateBtn(GameObject go) {
			// Gold is checked before items, so only the first shortfall is alerted. The guide
			// message is sent whatever the outcome.
			if( GameData.Instance.playerInfo.gold < armySkillModule.needGold) {
				GameTools.alert("金币不足！");
			}
			else if(playerHavingCount < armySkillModule.itemCount1){
				GameTools.alert("材料不足！");
			}
			else {
				ServiceManager.Instance().armyService.armySkillUpgradeRequest(armyInfoModule.id,armySkillModule.skillId);
			}
			MessageManger.sendMessage ("guideUpdate");
		}
	
		private void onClick_UpdateBtn(GameObject go) {
			// Compares against the next level's costs, matching what initUpgradeUI displayed,
			// while the request carries the same army id and skill id as activation.
			if( GameData.Instance.playerInfo.gold < nextArmySkillModule.needGold) {
				GameTools.alert("金币不足！");
			}
			else if(playerHavingCount < nextArmySkillModule.itemCount1){
				GameTools.alert("材料不足！");
			}
			else {
				ServiceManager.Instance().armyService.armySkillUpgradeRequest(armyInfoModule.id,armySkillModule.skillId);
			}
			MessageManger.sendMessage ("guideUpdate");
		}
	
		private void onArmySkillActivitySucceedEvent(object[] senders) {
			// Activation success closes the view through the close button's handler.
			this.onClick_CloseBtn(null);
		}
	
		private void onClick_skillUpgradePropTrueBtn(GameObject go) {
		}
	
		private void onClick_skillUpgradePropFalseBtn(GameObject go) {
			// Items with an assemble rule open the assemble view. Items without one open the
			// get-prop panel, which is told the count nextArmySkillModule.itemCount1 (level 1's at
			// level 0).
			AssembleRuleModule rule = GameData.Instance.controller.getAssembleRuleModule(this.needItemModule.id);
			if(rule == null) {
				GameObject parentObj = Singleton<SceneManger>.Instance.enter("prefabs/components/GetPropPanelPrefab", GameLayer.MAPLAYER.GetHashCode());
				parentObj.GetComponent<GetPropView>().loadData(needItemModule,nextArmySkillModule.itemCount1);
			}else {
				GameObject go1 = Singleton<SceneManger>.Instance.enter("prefabs/components/PropAssembleViewPrefab", GameLayer.MAPLAYER.GetHashCode());
				go1.GetComponent<PropAssembleView>().loadData (needItemModule);
			}
		}
	
		private void onPropAssembleSuccedEvent(object[] senders) {
			// While any assemble view is still on the stack the refresh waits, so only an assemble
			// that finds the stack empty triggers initUI.
			if(GameData.Instance.propAssembleViewStack.Count > 0)
			{
				return;
			}
			this.initUI();
		}
	
		/// <summary>
		/// Returns the value of the first entry the skill table enumerates, parsed as an integer,
		/// whatever its key. An absent or empty table gives 0.
		/// </summary>
		private int getSkillLevel() {
			if(armyInfoModule.skills == null || armyInfoModule.skills.Count == 0) {
				return 0;
			}
			else {
				foreach(System.Collections.DictionaryEntry de in  armyInfoModule.skills) {
					return int.Parse(de.Value.ToString());
				}
			}
			return 0;
		}
		/// <summary>
		/// Writes the level as a string under the skill id's string key, the form getSkillLevel
		/// parses back. Nothing is written without a skill record.
		/// </summary>
		private void setSkillLevel(int value){
			if(armySkillModule != null) {
				armyInfoModule.skills[armySkillModule.skillId.ToString()] = value.ToString();
			}
		}
	
		private string getSkillIconName(int skillId, int skillLevel) {
			// For skill 5 at level 2 this gives "118_5_2".
			return "118_" + skillId + "_" + skillLevel;
		}
	}
}
