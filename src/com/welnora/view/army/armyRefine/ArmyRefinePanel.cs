/*
 * Container window for several army actions (selling, bag expansion, refit, level-up and prop
 * combining), each held in a child panel under conSprite. Each of the three load methods stores
 * its data and the ArmyDetailType and then calls initData and initUI. initData re-finds the
 * children and registers the animation-finished listener. initUI plays the opening scale tween on
 * the first showing and dispatches to the child for the type. onClosePenelClick hides the window
 * and every child, resets the tween flag, and broadcasts the refine-finished and guide messages.
 * playEffect clones an effect object onto the window and plays it through the level-up or refit
 * child's ArmyEffect.
 */
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.view.army.armyDetail;
using UnityEngine;

namespace com.welnora.view.army.armyRefine
{
	public class ArmyRefinePanel : MonoBehaviour
	{
		private ArmyModule armyModule;

		private ArmyInfoModule armyInfoModule;

		private ArmySkillItemData skillModule;

		private PropItemData propData;

		private ArmyEquPanel armyEquPanel;

		private ArmyExpansionBagPanel armyExpPanel;

		private ArmySellPanel armySellPanel;

		private ArmyUpLevelPanel armyUpLevelPanel;

		private PropCompoundPanel armyPropAssemblePanel;

		public ArmyDetailType armyDetailType;

		private UILabel tileLabel;

		private TweenScale playScale;

		private TweenAlpha playAlpha;

		/// <summary>
		/// Assigned only in playEffect for level-up or refit; for any other type the value last
		/// stored is used.
		/// </summary>
		private ArmyEffect armyEffect;

		/// <summary>
		/// True while the window is showing, so initUI replays the opening tween only on the first
		/// load after a close.
		/// </summary>
		private bool init;

		private SelectArmyPanel selectArmyPanel;

		private Transform closeSpriteBtn;

		public void playEffect(ArmyDetailType type, CallFun callBack)
		{
			if (type == ArmyDetailType.Type_升级)
			{
				armyEffect = armyUpLevelPanel.GetComponent<ArmyEffect>();
			}
			else if (type == ArmyDetailType.Type_改装)
			{
				armyEffect = armyEquPanel.GetComponent<ArmyEffect>();
			}
			GameObject gameObject = base.transform.Find("jundui03_gaizhuangdonghua").gameObject;
			// AddChild instantiates a copy of the template under this window, so the template
			// child stays available for later effects.
			gameObject = NGUITools.AddChild(base.gameObject, gameObject);
			armyEffect.playArmyEffect(gameObject, callBack);
		}

		public void loadData(ArmyDetailType type, ArmyModule armyModule, ArmyInfoModule armyInfoModule)
		{
			this.armyModule = armyModule;
			this.armyInfoModule = armyInfoModule;
			armyDetailType = type;
			initData();
			initUI();
		}

		public void loadSkillData(ArmyDetailType type, ArmySkillItemData skillModule)
		{
			armyDetailType = type;
			this.skillModule = skillModule;
			initData();
			initUI();
		}

		public void loadPropAssemble(ArmyDetailType type, PropItemData propData)
		{
			armyDetailType = type;
			this.propData = propData;
			initData();
			initUI();
		}

		public void propAssembleSucceed(int itemCode)
		{
		}

		public void onClosePenelClick()
		{
			init = false;
			playAlpha = null;
			// armyEquPanel is null only if initData never ran, in which case there are no children
			// to hide and nothing is announced.
			if (armyEquPanel == null)
			{
				return;
			}
			base.gameObject.SetActive(false);
			armyEquPanel.gameObject.SetActive(false);
			armyExpPanel.gameObject.SetActive(false);
			armySellPanel.gameObject.SetActive(false);
			armyUpLevelPanel.gameObject.SetActive(false);
			armyPropAssemblePanel.gameObject.SetActive(false);
			// armyInfoModule is not cleared on close, so after any army load the finish message
			// carries the id of the last army loaded.
			if (armyInfoModule != null)
			{
				MessageManger.sendMessage("armyRefineFinishEvent", armyInfoModule.id);
			}
			MessageManger.sendMessage("guideUpdate");
		}

		private void initData()
		{
			base.gameObject.SetActive(true);
			UIPanel component = base.transform.Find("conSprite").GetComponent<UIPanel>();
			closeSpriteBtn = component.transform.Find("closeSpriteBtn");
			armyEquPanel = component.transform.Find("equConSprite").GetComponent<ArmyEquPanel>();
			armyExpPanel = component.transform.Find("expansionSprite").GetComponent<ArmyExpansionBagPanel>();
			armySellPanel = component.transform.Find("sellConSprite").GetComponent<ArmySellPanel>();
			armyUpLevelPanel = component.transform.Find("upLevelArmySprite").GetComponent<ArmyUpLevelPanel>();
			armyPropAssemblePanel = component.transform.Find("compoundConSprite").GetComponent<PropCompoundPanel>();
			tileLabel = component.transform.Find("tileBgSprite").transform.Find("tileLabel").GetComponent<UILabel>();
			playScale = component.GetComponent<TweenScale>();
			GameData.Instance.maskPosDic[10203] = closeSpriteBtn.transform;
			GameData.Instance.maskPosDic[10205] = closeSpriteBtn.transform;
			// Runs on every load, so the listener is registered again each time the window is
			// loaded.
			initEvent();
		}

		private void initUI()
		{
			if (!init)
			{
				playScale.ResetToBeginning();
				playScale.PlayForward();
			}
			init = true;
			// Types without a case here show only the tween and leave all child panels as they
			// were.
			switch (armyDetailType)
			{
			case ArmyDetailType.Type_出售:
				showArmySellPanel();
				break;
			case ArmyDetailType.Type_军械库:
				showArmyExpPanel();
				break;
			case ArmyDetailType.Type_改装:
				showArmyEquPanel();
				break;
			case ArmyDetailType.Type_升级:
				showArmyUpLevelPanel();
				break;
			case ArmyDetailType.Type_技能激活:
				showActivateSkillPanel();
				break;
			case ArmyDetailType.Type_技能升级:
				showUpGradeSkillPanel();
				break;
			case ArmyDetailType.Type_技能合成:
				showAssembleSkillPanel();
				break;
			}
		}

		private void initEvent()
		{
			// Closes the window when the refine animation reports completion; OnDestroy removes
			// the listener using the same object and number.
			MessageManger.addMessage("armyRefineAnimationFinishEvent", onArmyRefineAnimationFinishEvent, base.gameObject, 100000);
		}

		private void OnDestroy()
		{
			MessageManger.remove("armyRefineAnimationFinishEvent", base.gameObject, 100000);
		}

		private void onArmyRefineAnimationFinishEvent(params object[] senders)
		{
			onClosePenelClick();
		}

		private void showArmySellPanel()
		{
			tileLabel.text = "卖出军队";
			armySellPanel.gameObject.SetActive(true);
		}

		private void showArmyExpPanel()
		{
			tileLabel.text = "扩充军械库";
			// The parent link is set once so the expansion panel can close this window after
			// buying.
			if (armyExpPanel.parent == null)
			{
				armyExpPanel.parent = this;
			}
			armyExpPanel.gameObject.SetActive(true);
			armyExpPanel.loadData();
		}

		private void showArmyEquPanel()
		{
			tileLabel.text = "改装强化";
			armyEquPanel.gameObject.SetActive(true);
			armyEquPanel.loadData(armyDetailType, armyModule, armyInfoModule);
		}

		private void showArmyUpLevelPanel()
		{
			tileLabel.text = "升级军队";
			// The level-up panel activates itself in its own initUI, so no SetActive call is
			// needed here.
			armyUpLevelPanel.loadData(armyDetailType, armyModule, armyInfoModule);
		}

		private void showActivateSkillPanel()
		{
			tileLabel.text = "军队技能";
		}

		private void showUpGradeSkillPanel()
		{
			tileLabel.text = "军队技能";
		}

		private void showAssembleSkillPanel()
		{
			tileLabel.text = "道具合成";
			// The compound panel also activates its own GameObject in initUI.
			armyPropAssemblePanel.loadData(armyDetailType, propData);
		}
	}
}
