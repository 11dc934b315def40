/*
 * Shows one talent slot of a commander's talent page and sends the request that spends a point on
 * it. loadData stores the commander, the talent definition and the slot number. initData then
 * finds the child widgets and initUI fills them, so the widgets exist before they are written.
 * initUI also works out the commander's free points, which onClickAddPoint checks, so loadData
 * must run before any click.
 */
using UnityEngine;
using System.Collections;
using com.welnora.module.commander;
using com.welnora.module.item;
using com.welnora.module.army;

namespace com.welnora.view.commander
{
    public class CommanderTalentArmyItem : Base
    {

		public CommanderItemsPanel commanderItemsPanel;

		public CommanderInfoModule commanderInfoModule;
		private CommanderTalentModule talentModule;
		public ArmyModule armyModule;
		public int armyId;

		private UILabel talentLeveLabel;
		private UILabel itemTypeDocLabel;
		private UILabel itemAttDocLabel;
		private UISprite itemBgSprite;
		private UISprite addPointTipSprite;

		/// <summary>
		/// Despite its name, after initUI this holds the commander's level minus the points already
		/// spent, that is, the points still free to assign.
		/// </summary>
		private int usedTalentPoints;
		/// <summary>
		/// Points already put into this slot, read from learnedTalents; it stays 0 when the slot
		/// has no entry.
		/// </summary>
		private int currentTalentPoint;
		public int itemNum;

		private UISprite itemInfoSprite;

		private UIAtlas talentAtlas;

		// Use this for initialization
		void Start()
		{
			initEvent();
		}

		/// <summary>
		/// Only one of the three point arguments is set to 1: slot 1 fills the first, slot 2 the
		/// second, and any other number the third. With no free points an alert is shown and no
		/// request is sent.
		/// </summary>
		public void onClickAddPoint()
		{

			if (usedTalentPoints > 0)
			{
				int point1 = 0;
				int point2 = 0;
				int point3 = 0;

				if (itemNum == 1)
				{
					point1 = 1;
				}
				else if (itemNum == 2)
				{
					point2 = 1;
				}
				else
				{
					point3 = 1;
				}
				ServiceManager.Instance().commanderService.commanderAddPointRequest(commanderInfoModule.id, 0, point1, point2, point3);
			}
			else
			{
				GameTools.alert("请升级指挥官!");
			}
		}

		public void loadData(CommanderInfoModule infoModule, CommanderTalentModule talentModule, int itemNum)
		{
			commanderInfoModule = infoModule;
			this.talentModule = talentModule;
			this.itemNum = itemNum;
			talentAtlas = AtlasManager.getCommanderTalentAtlas();
			initData();
			initUI();
		}

		private void initEvent()
		{
			
			
		}

		private void OnDestroy()
		{
			
		}

		private void initData()
		{
			itemInfoSprite = transform.Find("itemInfoSprite").GetComponent<UISprite>();

			talentLeveLabel = itemInfoSprite.transform.Find("talentLeveLabel").GetComponent<UILabel>();
			itemTypeDocLabel = transform.Find("itemTypeDocLabel").GetComponent<UILabel>();
			itemAttDocLabel = transform.Find("itemAttDocLabel").GetComponent<UILabel>();
			itemBgSprite = transform.Find("itemBgSprite").GetComponent<UISprite>();
			addPointTipSprite = transform.Find("addPointTipSprite").GetComponent<UISprite>();
		}

		private void initUI()
		{

			itemInfoSprite.atlas = talentAtlas;
			itemInfoSprite.spriteName = AtlasManager.getCommanderTalentIconName(talentModule.talentId);

			if (commanderInfoModule != null)
			{
				// Example: level 10 with 7 points spent gives 3 free points, which turns on the
				// add-point tip.
				usedTalentPoints = GameData.Instance.controller.getUsedTalentPoints(commanderInfoModule);
				usedTalentPoints = commanderInfoModule.level - usedTalentPoints;
				foreach (DictionaryEntry de in commanderInfoModule.learnedTalents)
				{
					// Keys and values are parsed from their string forms, so a non-numeric entry
					// throws FormatException.
					int talentInfoModuleId = int.Parse(de.Key.ToString());
					int talentInfoModuleValue = int.Parse(de.Value.ToString());
					if (itemNum == talentInfoModuleId)
					{
						talentLeveLabel.text = talentInfoModuleValue.ToString();
						currentTalentPoint = talentInfoModuleValue;
					}
				}
			}

			itemTypeDocLabel.text = getTypeStr(talentModule.armyGroupType);
			// The bonus is the per-point rate times the points in this slot, e.g. rate 2 with 3
			// points shows +6.
			itemAttDocLabel.text = getAttrTypeStr(talentModule.attType) + '+' + talentModule.attrRate * currentTalentPoint;

			bool isActive = false;

			if (usedTalentPoints > 0)
			{
				isActive = true;
				addPointTipSprite.gameObject.SetActive(isActive);
			}

			itemBgSprite.gameObject.SetActive(isActive);
		}

		private string getTypeStr(int type)
		{
			if (type == 1) return "坦克";
			if (type == 2) return "战机";
			return "机甲";
		}

		private string getAttrTypeStr(int type)
		{
			switch (type)
			{
				case 1:
					return "攻击";
				case 2:
					return "生命";
				case 3:
					return "火炮防御";
				case 4:
					return "脉冲防御";
				case 5:
					return "暴击";
				case 6:
					return "防暴";
				case 7:
					return "闪避";
				default:
					return string.Empty;
			}
		}
    }
}
