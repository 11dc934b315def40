/*
 * Level-up screen for one army. loadData copies the army info at one level higher (capped at 60),
 * fetches the ArmyUpgradeModule for that level and the army's star, looks up the widgets once, and
 * redraws. onUpLevel briefly disables the button and checks gold. It then sends the upgrade
 * request only while the current level is below the cap set by the refine level; otherwise it
 * alerts either that the level is full or which refit raises the cap.
 */
using System.Collections;
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;
using UnityEngine;

namespace com.welnora.view.army.armyRefine
{
	public class ArmyUpLevelPanel : MonoBehaviour
	{
		private ArmyModule armyModule;

		private ArmyInfoModule armyInfoModule;

		private ArmyInfoModule nextArmyInfoModule;

		private ArmyUpgradeModule upgradeModule;

		private ArmyDetailPanel armyDetailPanel;

		private ArmyDetailType type;

		private UISprite armySprite;

		private UISprite starSprite;

		private UILabel nameLabel;

		private UILabel levelLabel;

		private UILabel moneryLabel;

		private Transform upLevelSpriteBtn;

		public void loadData(ArmyDetailType type, ArmyModule armyModule, ArmyInfoModule armyInfoModule)
		{
			this.type = type;
			this.armyModule = armyModule;
			this.armyInfoModule = armyInfoModule;
			nextArmyInfoModule = new ArmyInfoModule();
			ObjectUtil.copyObjectToObject(armyInfoModule, nextArmyInfoModule);
			nextArmyInfoModule.level++;
			// At level 60 the lookup uses level 60 again rather than 61.
			if (nextArmyInfoModule.level > 60)
			{
				nextArmyInfoModule.level = 60;
			}
			upgradeModule = GameData.Instance.controller.getArmyUpgradeModule(nextArmyInfoModule.level, armyModule.star);
			if (armyDetailPanel == null)
			{
				initData();
			}
			initUI();
		}

		public void onUpLevel()
		{
			MessageManger.sendMessage("guideUpdate");
			// The button is disabled for 0.2 seconds on every click, including refused ones; the
			// coroutine needs this GameObject to be active to run.
			upLevelSpriteBtn.GetComponent<UIButton>().enabled = false;
			StartCoroutine(setUpLevelBtnEnable(0.2f));
			// This status is 9 while GameData reports the mask view open and 1 otherwise, and it
			// is passed unchanged to the upgrade request.
			int newbieGuideStatus = 1;
			if (GameData.Instance.isMaskViewOpened)
			{
				newbieGuideStatus = 9;
			}
			if (GameData.Instance.playerInfo.gold < upgradeModule.needGold)
			{
				GameTools.alert("金币不足！");
				return;
			}
			// The cap is (refineLevel + 1) * 10 via integer division; at refine 1, level 19 passes
			// (1 < 2) but level 20 is blocked (2 < 2 fails) and the hint asks for +2.
			if (armyInfoModule.level / 10 < armyInfoModule.refineLevel + 1)
			{
				ServiceManager.Instance().armyService.armyUpgradeRequest(armyInfoModule.id, newbieGuideStatus);
				return;
			}
			// Level 60 reaches this point because 60 / 10 is 6, and the check above needs
			// refineLevel + 1 greater than 6, which requires a refine level above 5.
			if (armyInfoModule.level == 60)
			{
				GameTools.alert("军队等级已满!");
			}
			else
			{
				GameTools.alert(string.Format("改装至+{0}可以提升等级上限!", armyInfoModule.refineLevel + 1));
			}
		}

		private IEnumerator setUpLevelBtnEnable(float time)
		{
			yield return new WaitForSeconds(time);
			upLevelSpriteBtn.GetComponent<UIButton>().enabled = true;
		}

		private void initData()
		{
			armyDetailPanel = base.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
			UISprite component = base.transform.Find("armyConSprite").GetComponent<UISprite>();
			armySprite = component.transform.Find("armySprite").GetComponent<UISprite>();
			starSprite = component.transform.Find("starSprite").GetComponent<UISprite>();
			nameLabel = component.transform.Find("nameLabel").GetComponent<UILabel>();
			levelLabel = component.transform.Find("gradeLabel").GetComponent<UILabel>();
			upLevelSpriteBtn = base.transform.Find("upLevelSpriteBtn");
			moneryLabel = upLevelSpriteBtn.Find("moneryLabel").GetComponent<UILabel>();
			// ArmyEquPanel writes the same key, so whichever panel ran initData last owns it.
			GameData.Instance.maskPosDic[10202] = upLevelSpriteBtn.transform;
		}

		private void initUI()
		{
			base.gameObject.SetActive(true);
			armyDetailPanel.loadData(type, armyModule, armyInfoModule);
			armyDetailPanel.loadCompareData(armyModule, armyInfoModule);
			armySprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			if (armyInfoModule.refineLevel > 0)
			{
				nameLabel.text = armyModule.name + "[FFC90D] +" + armyInfoModule.refineLevel + "[-]";
			}
			else
			{
				nameLabel.text = armyModule.name;
			}
			levelLabel.text = "Lv." + armyInfoModule.level;
			moneryLabel.text = upgradeModule.needGold.ToString();
			// The colour only signals affordability; onUpLevel does the real gold check.
			if (GameData.Instance.playerInfo.gold >= upgradeModule.needGold)
			{
				moneryLabel.color = GameData.Instance.gameColor.btnEnableColor;
			}
			else
			{
				moneryLabel.color = GameData.Instance.gameColor.btnDisableColor;
			}
		}

		private void initEvent()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
