/*
 * Shows an army offered for sale: its detail panel, portrait, star sprite, name with any refine
 * suffix, and value. loadData stores the data, looks up the child widgets on the first call only,
 * and then redraws. It never activates its own GameObject; ArmyRefinePanel does that before
 * showing it.
 */
using com.welnora.module.army;
using com.welnora.view.army.armyDetail;
using UnityEngine;

namespace com.welnora.view.army.armyRefine
{
	public class ArmySellPanel : MonoBehaviour
	{
		private ArmyModule armyModule;

		private ArmyInfoModule armyInfoModule;

		private ArmyDetailType type;

		private ArmyDetailPanel armyDetailPanel;

		private UISprite armySprite;

		private UISprite starSprite;

		private UILabel nameLabel;

		private UILabel valueLabel;

		public void onSell()
		{
		}

		public void loadData(ArmyDetailType type, ArmyModule armyModule, ArmyInfoModule armyInfoModule)
		{
			this.type = type;
			this.armyModule = armyModule;
			this.armyInfoModule = armyInfoModule;
			// armyDetailPanel is null only before the first initData, so lookups run once per
			// instance.
			if (armyDetailPanel == null)
			{
				initData();
			}
			initUI();
		}

		private void initData()
		{
			armyDetailPanel = base.transform.Find("armyDetailPanel").GetComponent<ArmyDetailPanel>();
			UISprite component = base.transform.Find("armyConSprite").GetComponent<UISprite>();
			armySprite = component.transform.Find("armySprite").GetComponent<UISprite>();
			starSprite = component.transform.Find("starSprite").GetComponent<UISprite>();
			nameLabel = component.transform.Find("nameLabel").GetComponent<UILabel>();
			valueLabel = component.transform.Find("valueLabel").GetComponent<UILabel>();
		}

		private void initUI()
		{
			armyDetailPanel.loadData(type, armyModule, armyInfoModule);
			armySprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			// For example a name "X" at refine level 2 becomes "X[FFC90D] +2[-]", with the suffix
			// in an NGUI colour tag; level 0 shows the bare name.
			if (armyInfoModule.refineLevel > 0)
			{
				nameLabel.text = armyModule.name + "[FFC90D] +" + armyInfoModule.refineLevel + "[-]";
			}
			else
			{
				nameLabel.text = armyModule.name;
			}
			// The label shows armyModule.gold.
			valueLabel.text = armyModule.gold.ToString();
		}

		private void initEvent()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
