/*
 * Shows a prop-combining screen: four slots for one ingredient prop, dimmed beyond the number the
 * player holds, next to the resulting prop. loadData is the entry point. It stores the type and
 * PropItemData, looks up the child widgets on the first call only, then redraws. onClickAssemble
 * sends an assemble request only when at least four ingredients are held and the player's gold
 * covers the price read from goldLabel. onClickPorp shows a tip for whichever sprite was touched.
 * propAssembleSucceed only runs the supplied callback.
 */
using com.welnora.module.prop;
using com.welnora.view.army.armyDetail;
using UnityEngine;

namespace com.welnora.view.army
{
	public class PropCompoundPanel : MonoBehaviour
	{
		/// <summary>
		/// Set by initUI to the module of the ingredient prop (needItem1); onClickPorp reads its
		/// remark for slot tips.
		/// </summary>
		public PropModule propItemModule = null;

		private UILabel goldLabel;

		private UISprite compoundSprite;

		private UISprite elementSprite;

		private PropItemData propData;

		private ArmyDetailType type;

		private int propId = 0;

		/// <summary>
		/// Number of the ingredient prop the player holds, refreshed by initUI and compared against
		/// four in onClickAssemble.
		/// </summary>
		private int count = 0;

		public void onClickAssemble()
		{
			// Four matches the four ingredient slots drawn by initUI.
			if (count < 4)
			{
				GameTools.alert("材料不足!");
			}
			else
			{
				// The price comes from whatever text the label holds, not from prop data, so the
				// label must contain a plain integer for int.Parse.
				int num = int.Parse(goldLabel.text);
				if (GameData.Instance.playerInfo.gold < num)
				{
					GameTools.alert("金币不足!");
				}
				else
				{
					// The request carries the item code of the recipe's needPropModule; no reply
					// is handled in this method.
					ServiceManager.Instance().assembleService.assembleRequest(propData.needPropModule.itemCode);
				}
			}
		}

		public void onClickPorp()
		{
			UISprite component = UICamera.currentTouch.current.GetComponent<UISprite>();
			// Ingredient slots are named itemSprite1 to itemSprite4, so any name containing
			// "itemSprite" gets the ingredient's tip and every other sprite gets the result prop's
			// tip.
			if (component.name.IndexOf("itemSprite") >= 0)
			{
				GameTools.alertTip("", propItemModule.remark, component.gameObject, 3, AtlasManager.getPropItemAtlas(propItemModule.id));
			}
			else
			{
				GameTools.alertTip("", propData.propModule.remark, component.gameObject, 3, AtlasManager.getPropItemAtlas(propData.propModule.id));
			}
		}

		public void loadData(ArmyDetailType type, PropItemData propData)
		{
			this.type = type;
			this.propData = propData;
			// goldLabel is null only until initData first runs, so widget lookups happen once per
			// instance.
			if (goldLabel == null)
			{
				initData();
			}
			initUI();
		}

		public void propAssembleSucceed(int itemCode, CallFun complete)
		{
			if (complete != null)
			{
				complete();
			}
		}

		private void initData()
		{
			goldLabel = base.transform.Find("activateSpriteBtn").transform.Find("goldLabel").GetComponent<UILabel>();
			compoundSprite = base.transform.Find("compoundSprite").GetComponent<UISprite>();
			elementSprite = compoundSprite.transform.Find("elementSprite").GetComponent<UISprite>();
		}

		private void initUI()
		{
			base.gameObject.SetActive(true);
			// Only needItem1 is read, so all four slots show this same prop.
			propId = propData.needPropModule.needItem1;
			propItemModule = GameData.Instance.controller.getPropModule(propId);
			PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(propId);
			UISprite uISprite = null;
			count = 0;
			if (propInfoModule != null)
			{
				// count stays at zero when the player holds none.
				count = propInfoModule.count;
			}
			for (int i = 1; i < 5; ++i)
			{
				uISprite = base.transform.Find("itemSprite" + i).GetComponent<UISprite>();
				UISprite component = uISprite.transform.Find("elementSprite").GetComponent<UISprite>();
				uISprite.spriteName = "exchange_icon_bg02_" + propItemModule.star;
				component.spriteName = "icon_" + propId;
				// Slots above count are half transparent; for example count 2 gives slots 1 and 2
				// alpha 1 and slots 3 and 4 alpha 0.5.
				uISprite.alpha = (i > count) ? 0.5f : 1f;
			}
			compoundSprite.spriteName = "exchange_icon_bg02_" + propData.propModule.star;
			elementSprite.spriteName = "icon_" + propData.propModule.id;
		}

		private void initEvent()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
