/*
 * Renders one of the player's own items as a tile in TradeMyItemsPanel and, when tapped, hands it
 * to the price-setting panel. TradeMyItemsPanel sets showType, parentPanel and one of
 * armyInfoModule, elementInfoModule or propModule, then calls loadData. initData looks up the army
 * or element definition from the info it holds, and initUI shows the sub-sprite for the type.
 * onClick hides the item panel, copies every module field to the sell-set-money panel and loads it
 * with isReset cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.prop;

namespace com.welnora.view.trade{
	public class TradeSellMyItemSprite : MonoBehaviour {

		/// <summary>
		/// Reached through parentPanel.parentTradeView in initData, so parentPanel and its
		/// TradeView must be set before loadData.
		/// </summary>
		private TradeSellSetMoneyPanel tradeSellSetMoneyPanel;

		//组件
		private UISprite elementSprite;
		//军队
		private UISprite armySprite;
		//技能
		private UISprite skillSprite;
		
		public TradeMyItemsPanel parentPanel;

		private ArmySkillModule skillModule;

		public ArmyModule armyModule;
        public ArmyElementModule armyElementModule;

		/// <summary>
		/// The player's own entry. The army or element definition is looked up from its id in
		/// initData.
		/// </summary>
		public ArmyInfoModule armyInfoModule;
        public ArmyElementInfoModule elementInfoModule;
        /// <summary>
        /// For props the module is passed in directly, so initData does no lookup for Type_综合.
        /// </summary>
        public PropModule propModule;
		
		public GameData.DataType showType;
		
		void Start () {
		
		}
		
		public void loadData(){
			initData();
			initUI();
		}

		private void initData(){
			elementSprite = transform.Find("elementSprite").GetComponent<UISprite>();
			armySprite = transform.Find("armySprite").GetComponent<UISprite>();
			skillSprite = transform.Find("skillSprite").GetComponent<UISprite>();

			tradeSellSetMoneyPanel = parentPanel.parentTradeView.sellSetMoneyPanel;
			
			if(showType == GameData.DataType.Type_军队){
				armyModule = GameData.Instance.controller.getArmyModuleItem(armyInfoModule.armyId);
			}else if(showType == GameData.DataType.Type_组件){
				armyElementModule = GameData.Instance.controller.getArmyElementModule(elementInfoModule.elementId);
			}
		}
		
		private void initUI(){
			if(showType == GameData.DataType.Type_军队){
				armySprite.gameObject.SetActive(true);
				elementSprite.gameObject.SetActive(false);
				skillSprite.gameObject.SetActive(false);
				showArmyData();
			}
			else if(showType == GameData.DataType.Type_组件){
				armySprite.gameObject.SetActive(false);
				elementSprite.gameObject.SetActive(true);
				skillSprite.gameObject.SetActive(false);
				showElementData();
			}
			else if(showType == GameData.DataType.Type_综合)
            {
                armySprite.gameObject.SetActive(false);
				elementSprite.gameObject.SetActive(false);
				skillSprite.gameObject.SetActive(true);
				showSkillData();
			}
		}
		
		/// <summary>
		/// A prop tile shows only the icon; its name label is cleared.
		/// </summary>
		private void showSkillData(){
			UISprite logoSprite = skillSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UILabel nameLabel = skillSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			logoSprite.atlas = AtlasManager.getPropItemAtlas(propModule.id);
			logoSprite.spriteName = AtlasManager.getPropItemName(propModule.id);
			nameLabel.text = string.Empty;
		}

        private void showElementData()
        {
            UISprite logoSprite = elementSprite.transform.Find("logoSprite").GetComponent<UISprite>();
            UILabel nameLabel = elementSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            UILabel countLabel = elementSprite.transform.Find("countLabel").GetComponent<UILabel>();

            elementSprite.spriteName = "exchange_icon_bg02_" + armyElementModule.quality;
            logoSprite.atlas = AtlasManager.getElementAtlas(armyElementModule.id);
            logoSprite.spriteName = AtlasManager.getElementIconName(armyElementModule.id);

            nameLabel.text = armyElementModule.name;
            // The count is shown in bold markup, so a count of 4 gives [b]x4[/b].
            countLabel.text = "[b]x" + getElementCount(armyElementModule.id) + "[/b]";
        }
		
		private void showArmyData(){
			UISprite logoSprite = armySprite.transform.Find("logoSprite").GetComponent<UISprite>();
			UISprite starSprite = armySprite.transform.Find("starSprite").GetComponent<UISprite>();
			UILabel nameLabel = armySprite.transform.Find("nameLabel").GetComponent<UILabel>();
			
			logoSprite.atlas = AtlasManager.getArmyAtlas();
			logoSprite.spriteName = AtlasManager.getArmySpriteName(armyModule.armyId);
			starSprite.spriteName = "army_star"+armyModule.star;
			nameLabel.text = armyModule.name;
		}
        
        /// <summary>
        /// Returns the count of the first entry in GameData's element list with this id, or 0 if
        /// none matches. It reads the global list, not elementInfoModule.
        /// </summary>
        private int getElementCount(int elementId)
        {
            List<ArmyElementInfoModule> elementInfoList = GameData.Instance.armyElementInfoModuleList;
            ArmyElementInfoModule module;
            int count = 0;
            for (int i = 0; i < elementInfoList.Count; i++)
            {
                module = elementInfoList[i];
                if (module.elementId == elementId)
                {
                    count = module.count;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Same lookup over the prop info list: the count of the first entry with a matching
        /// propId, otherwise 0.
        /// </summary>
        private int getPropCount(int propId)
        {
            List<PropInfoModule> list = GameData.Instance.propInfoModuleList;
            PropInfoModule module;
            int count = 0;
            for (int i = 0; i < list.Count; i++)
            {
                module = list[i];
                if (module.propId == propId)
                {
                    count = module.count;
                    break;
                }
            }
            return count;
        }

		public void onClick(){
			// The item list is hidden before the money panel opens, so only one of the two is
			// shown.
			parentPanel.gameObject.SetActive(false);
			tradeSellSetMoneyPanel.gameObject.SetActive(true);
			// Every module field is copied, including null ones for the other types, so values
			// left by a previous tile are overwritten.
			tradeSellSetMoneyPanel.armyModule = armyModule;
            tradeSellSetMoneyPanel.armyElementModule = armyElementModule;
			tradeSellSetMoneyPanel.armyInfoModule = armyInfoModule;
            tradeSellSetMoneyPanel.elementInfoModule = elementInfoModule;
			tradeSellSetMoneyPanel.showDataType = showType;
            tradeSellSetMoneyPanel.propModule = propModule;
            // isReset is cleared before loadData so the panel loads in its non-reset mode.
            tradeSellSetMoneyPanel.isReset = false;
            tradeSellSetMoneyPanel.loadData();
		}
	}
}
