/*
 * Shows one gift entry of a PK army reward as a prefab cell. loadData stores an ItemInfoModule and
 * then fills the UI through showItem. showItem branches on the entry's dataType, turns on the
 * matching child sprite and a shared backdrop, looks the item up through
 * GameData.Instance.controller, and passes the sprite to one of the show*Data helpers, which set
 * the atlas, sprite name and name label on that sprite's own children. Currency types instead
 * reveal a count label wrapped in a colour tag.
 */
using UnityEngine;
using com.welnora.module.item;
using com.welnora.module.army;
using com.welnora.module.atlas;
using com.welnora.module.prop;

namespace com.welnora.view.pk
{
	public class PKArmyGiftItem : MonoBehaviour
	{
		/// <summary>
		/// Set only by loadData and read by showItem, so loadData must run before anything is
		/// displayed.
		/// </summary>
		private ItemInfoModule infoModule;
		

		public PKArmyGiftItem ()
		{
		}
		
		private void Start ()
		{
		}
		
		/// <summary>
		/// Entry point for filling the cell: it stores the module first because initData and initUI
		/// both depend on it.
		/// </summary>
		public void loadData (ItemInfoModule infoModule)
		{
			this.infoModule = infoModule;
			initData ();
			initUI ();
		}
		
		private void initData ()
		{
			
		}


		
		private void initUI ()
		{
			showItem ();
		}
		
		private void showItem ()
		{
			// Children are found by name, so a missing child makes GetComponent throw. The label
			// always gets the count as text, so count 250 becomes "250", but it stays hidden
			// unless a currency branch below turns it back on.
			UILabel valueLabel = transform.Find ("valueLabel").GetComponent<UILabel> ();
			valueLabel.text = infoModule.count + string.Empty;
			valueLabel.gameObject.SetActive (false);
			
			// A dataType that matches none of the branches leaves every optional child untouched
			// and the label hidden.
			if (infoModule.dataType == 103) {

				UISprite armySprite = transform.Find ("armySprite").GetComponent<UISprite> ();
				UISprite whiteSprite = transform.Find ("whiteSprite").GetComponent<UISprite> ();
				armySprite.gameObject.SetActive (true);
				whiteSprite.gameObject.SetActive (true);
				// Shrinks the card to 30% in x and y, and the z scale of 0 flattens it.
				armySprite.transform.localScale = new Vector3 (0.3f, 0.3f, 0);
				ArmyModule armyModule = GameData.Instance.controller.getArmyModuleItem (infoModule.itemId);
				showArmyData (armySprite, armyModule);
				
			} else if (infoModule.dataType == 107) {
				
				UISprite elementSprite = transform.Find ("elementSprite").GetComponent<UISprite> ();
				UISprite whiteSprite = transform.Find ("whiteSprite").GetComponent<UISprite> ();
				elementSprite.gameObject.SetActive (true);
				whiteSprite.gameObject.SetActive (true);
				elementSprite.transform.localScale = new Vector3 (0.3f, 0.3f, 0);
				
				ArmyElementModule armyElementModule = GameData.Instance.controller.getArmyElementModule (infoModule.itemId);
				showElementData (elementSprite, armyElementModule);
			} else if (infoModule.dataType == 118) {
				
				UISprite propSprite = transform.Find ("propSprite").GetComponent<UISprite> ();
				UISprite whiteSprite = transform.Find ("whiteSprite").GetComponent<UISprite> ();
				propSprite.gameObject.SetActive (true);
				whiteSprite.gameObject.SetActive (true);
				propSprite.transform.localScale = new Vector3 (0.3f, 0.3f, 0);
				
				PropModule propModule = GameData.Instance.controller.getPropModule (infoModule.itemId);
				//道具
				if (propModule.subType == 100) {
					showPropData (propSprite, propModule);
				} else if (propModule.subType == 101) {
					showSkillPropData (propSprite, propModule);
				} else if (propModule.subType == 110) {

					showPropData (propSprite, propModule);
				}
				
			} else if (infoModule.dataType == 114) {
				
				UISprite diamondSprite = transform.Find ("diamondSprite").GetComponent<UISprite> ();
				UIPanel diamondMaskPanel = transform.Find ("diamondMaskPanel").GetComponent<UIPanel> ();
				diamondSprite.gameObject.SetActive (true);
				diamondMaskPanel.gameObject.SetActive (true);
				valueLabel.gameObject.SetActive (true);
				// Wraps the count in an NGUI colour tag, so 250 becomes "[F9BDFF]250[-]". The gold
				// branch below does the same with its own colour.
				valueLabel.text = "[F9BDFF]" + valueLabel.text + "[-]";
				
			} else if (infoModule.dataType == 115) {
				
				UISprite goldSprite = transform.Find ("goldSprite").GetComponent<UISprite> ();
				UIPanel goldMaskPanel = transform.Find ("goldMaskPanel").GetComponent<UIPanel> ();
				goldSprite.gameObject.SetActive (true);
				goldMaskPanel.gameObject.SetActive (true);
				valueLabel.gameObject.SetActive (true);
				valueLabel.text = "[FFF04D]" + valueLabel.text + "[-]";
				
			}
		}

		/// <summary>
		/// Plain props use the shared prop atlas and a sprite name with an "icon_" prefix, so id 42
		/// gives "icon_42".
		/// </summary>
		private void showPropData (UISprite propSprite, PropModule propModule)
		{
			UISprite logoSprite = propSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = propSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			UIAtlas propAtlas = AtlasManager.getPropAtlas ();
			logoSprite.atlas = propAtlas;
			logoSprite.spriteName = "icon_" + propModule.id;
			nameLabel.text = propModule.name;
		}

		/// <summary>
		/// Unlike showPropData, this picks the atlas for each id through getAtlasById and uses the
		/// bare id as the sprite name.
		/// </summary>
		private void showSkillPropData (UISprite propSprite, PropModule propModule)
		{
			UISprite logoSprite = propSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = propSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			UIAtlas propAtlas = AtlasManager.getAtlasById (AtlasType.skillProp, propModule.id, null);
			logoSprite.atlas = propAtlas;
			logoSprite.spriteName = propModule.id.ToString();
			nameLabel.text = propModule.name;
		}
		
		
		
		private void showElementData (UISprite elementSprite, ArmyElementModule armyElementModule)
		{
			UISprite logoSprite = elementSprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UILabel nameLabel = elementSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			UIAtlas propAtlas = AtlasManager.getElementAtlas (armyElementModule.id);
			logoSprite.atlas = propAtlas;
			// The card background itself changes with quality, so quality 3 selects
			// "exchange_icon_bg02_3", while the logo child shows the element icon.
			elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
			logoSprite.spriteName = "icon_" + armyElementModule.id;
			nameLabel.text = armyElementModule.name;
		}

		private void showArmyData (UISprite armySprite, ArmyModule armyModule)
		{
			UISprite logoSprite = armySprite.transform.Find ("logoSprite").GetComponent<UISprite> ();
			UISprite starSprite = armySprite.transform.Find ("starSprite").GetComponent<UISprite> ();
			UISprite countrySprite = armySprite.transform.Find ("countrySprite").GetComponent<UISprite> ();
			UILabel nameLabel = armySprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			
			UIAtlas propAtlas = AtlasManager.getArmyAtlas ();
			logoSprite.atlas = propAtlas;
			// Logos are named "103_" plus armyId and stars "army_star" plus the star count, so
			// star 4 gives "army_star4".
			logoSprite.spriteName = "103_" + armyModule.armyId;
			starSprite.spriteName = "army_star" + armyModule.star;
			nameLabel.text = armyModule.name;
		}
	}
}
