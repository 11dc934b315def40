/*
 * Draws one cell in the black-market goods grid and opens the buy pop-up when the cell is clicked.
 * loadData stores the item info and the owning goods panel, caches the three layout sprites and
 * the sold marker, and then shows only the layout that matches the item's data type. Each layout
 * shows the item's icon, name and price, coloured by currency. The sold marker is hidden on load
 * and only appears when updataBuyState is called.
 */
namespace com.welnora.view.blackMarket
{
	using com.welnora;
	using com.welnora.module.army;
	using com.welnora.module.blackMarket;
	using com.welnora.module.prop;
	using UnityEngine;

	public class BlackMarketGoodsItem : MonoBehaviour
	{
		private void Start()
		{
		}

		/// <summary>
		/// The parent panel reference is needed later by onClick to reach the shared buy pop-up.
		/// </summary>
		public void loadData(BlackMarketItemInfoModule module, BlackMarketGoodsPanel parentPanel)
		{
			this.itemInfoModule = module;
			this.blackMarketGoodsPanel = parentPanel;
			this.initData();
			this.initUI();
		}

		private void initData()
		{
			this.propSprite = base.transform.Find("propSprite").GetComponent<UISprite>();
			this.elementSprite = base.transform.Find("elementSprite").GetComponent<UISprite>();
			this.armySprite = base.transform.Find("armySprite").GetComponent<UISprite>();
			this.soldedSprite = base.transform.Find("soldedSprite").GetComponent<UISprite>();
		}

		private void initUI()
		{
			// Clears any sold marker, so reloading a cell always starts it as unsold.
			this.soldedSprite.gameObject.SetActive(false);
			// Type 103 uses the army layout, 107 the element layout, and 118 or 0 the prop layout.
			// Any other type changes no layout.
			if (this.itemInfoModule.dataType == 103)
			{
				this.armySprite.gameObject.SetActive(true);
				this.elementSprite.gameObject.SetActive(false);
				this.propSprite.gameObject.SetActive(false);
				this.armyModule = GameData.Instance.controller.getArmyModuleItem(this.itemInfoModule.itemId);
				this.showArmyData();
			}
			else if (this.itemInfoModule.dataType == 107)
			{
				this.armySprite.gameObject.SetActive(false);
				this.elementSprite.gameObject.SetActive(true);
				this.propSprite.gameObject.SetActive(false);
				this.armyElementModule = GameData.Instance.controller.getArmyElementModule(this.itemInfoModule.itemId);
				this.showElementData();
			}
			else if (this.itemInfoModule.dataType == 118 || this.itemInfoModule.dataType == 0)
			{
				this.armySprite.gameObject.SetActive(false);
				this.elementSprite.gameObject.SetActive(false);
				this.propSprite.gameObject.SetActive(true);
				this.propModule = GameData.Instance.controller.getPropModule(this.itemInfoModule.itemId);
				this.showPropData();
			}
		}

		private void showPropData()
		{
			UISprite component = this.propSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite component2 = this.propSprite.transform.Find("iconSprite").GetComponent<UISprite>();
			UILabel component3 = this.propSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel component4 = this.propSprite.transform.Find("priceLabel").GetComponent<UILabel>();
			component.atlas = AtlasManager.getPropItemAtlas(this.propModule.id);
			component.spriteName = AtlasManager.getPropItemName(this.propModule.id);
			// Currency 1 gets "icon_zuanshi" and every other value gets "icon_jinbi".
			component2.spriteName = this.getIconName(this.itemInfoModule.currency);
			component3.text = this.propModule.name;
			// The price is wrapped in an NGUI colour tag: one colour for currency 1 and another
			// for everything else, ending with "[-]".
			if (this.itemInfoModule.currency == 1)
			{
				component4.text = "[F9BDFF]" + this.itemInfoModule.price + "[-]";
			}
			else
			{
				component4.text = "[FFF04D]" + this.itemInfoModule.price + "[-]";
			}
		}

		private void showElementData()
		{
			UISprite component = this.elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite component2 = this.elementSprite.transform.Find("iconSprite").GetComponent<UISprite>();
			UILabel component3 = this.elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel component4 = this.elementSprite.transform.Find("priceLabel").GetComponent<UILabel>();
			// If no element was found for the item id, the method returns after the child lookups,
			// leaving the layout's text and sprites as they were.
			if (this.armyElementModule == null)
			{
				return;
			}
			this.elementSprite.spriteName = "exchange_icon_bg02_" + this.armyElementModule.quality;
			component.atlas = AtlasManager.getElementAtlas(this.armyElementModule.id);
			component.spriteName = AtlasManager.getElementIconName(this.armyElementModule.id);
			component2.spriteName = this.getIconName(this.itemInfoModule.currency);
			component3.text = this.armyElementModule.name;
			if (this.itemInfoModule.currency == 1)
			{
				component4.text = "[F9BDFF]" + this.itemInfoModule.price + "[-]";
			}
			else
			{
				component4.text = "[FFF04D]" + this.itemInfoModule.price + "[-]";
			}
		}

		private void showArmyData()
		{
			UISprite component = this.armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite component2 = this.armySprite.transform.Find("iconSprite").GetComponent<UISprite>();
			UISprite component3 = this.armySprite.transform.Find("starSprite").GetComponent<UISprite>();
			UISprite component4 = this.armySprite.transform.Find("countrySprite").GetComponent<UISprite>();
			UILabel component5 = this.armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			UILabel component6 = this.armySprite.transform.Find("priceLabel").GetComponent<UILabel>();
			// The army icon sprite name is "103_" plus the army id, so army id 12 becomes
			// "103_12".
			component.spriteName = "103_" + this.armyModule.armyId;
			component3.spriteName = "army_star" + this.armyModule.star;
			component2.spriteName = this.getIconName(this.itemInfoModule.currency);
			component5.text = this.armyModule.name;
			if (this.itemInfoModule.currency == 1)
			{
				component6.text = "[F9BDFF]" + this.itemInfoModule.price + "[-]";
			}
			else
			{
				component6.text = "[FFF04D]" + this.itemInfoModule.price + "[-]";
			}
		}

		/// <summary>
		/// Any value other than 1 falls through to the second name, including 0 and unknown
		/// currencies.
		/// </summary>
		private string getIconName(int type)
		{
			string result = "icon_zuanshi";
			if (type == 1)
			{
				result = "icon_zuanshi";
			}
			else
			{
				result = "icon_jinbi";
			}
			return result;
		}

		public void onClick()
		{
			// One shared BuyPanel instance under the parent's buyTipPanel is reloaded with this
			// cell's item before it is shown.
			BlackMarketGoodsBuyPanel component = this.blackMarketGoodsPanel.buyTipPanel.transform.GetComponent<BlackMarketGoodsBuyPanel>();
			component.loadData(this.itemInfoModule);
			component.gameObject.SetActive(true);
		}

		/// <summary>
		/// This is the only shown code that turns the sold marker on after initUI has hidden it.
		/// </summary>
		public void updataBuyState()
		{
			this.soldedSprite.gameObject.SetActive(true);
		}

		private UISprite propSprite;

		private UISprite elementSprite;

		private UISprite armySprite;

		private UISprite soldedSprite;

		private PropModule propModule;

		private ArmyModule armyModule;

		private ArmyElementModule armyElementModule;

		private int showType;

		public BlackMarketItemInfoModule itemInfoModule;

		private BlackMarketGoodsPanel blackMarketGoodsPanel;
	}
}
