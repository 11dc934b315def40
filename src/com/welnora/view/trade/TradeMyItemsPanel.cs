/*
 * Lists the player's own armies, army elements or props as sellable tiles in a scrollable NGUI
 * grid, one category at a time. loadData must be called first: initData caches the child
 * transforms and takes the lists from GameData, then initUI sets the first tab's look and fills
 * the grid with army tiles. onTabBtnClick picks a category from the clicked object's name, flips
 * the three background/checkmark pairs and rebuilds the grid. Each rebuild destroys the old
 * children, clones the itemSprite template once per entry, links each clone back to this panel and
 * pads the grid with empty slots.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.army;
using com.welnora.module.prop;

namespace com.welnora.view.trade{
	public class TradeMyItemsPanel : MonoBehaviour {
	 
		/// <summary>
		/// Template cloned for each tile. Its GameObject goes to NGUITools.AddChild, and each clone
		/// is then activated.
		/// </summary>
		private TradeSellMyItemSprite itemSprite;
		/// <summary>
		/// Template for the filler slots that showEmptyItemSprite adds.
		/// </summary>
		private UISprite emptyItemSprite;
		private UIScrollView itemScrollView;
		private UIGrid itemGrid;

		/// <summary>
		/// Set from outside. Each tile reads parentTradeView.sellSetMoneyPanel through parentPanel,
		/// so this must be assigned before a grid is built.
		/// </summary>
		public TradeView parentTradeView;
	 
        private List<ArmyInfoModule> armyInfoList;
        private List<ArmyElementInfoModule> armyElementInfoList;
        private List<PropModule> propList;

		/// <summary>
		/// Copied onto every tile so the tile knows which of its module fields to read.
		/// </summary>
		private GameData.DataType showType;
		private int showBtnType;

		private Transform toggle1;
		private Transform toggle2;
		private Transform toggle3;

		private Transform background1;
		private Transform checkmark1;
		
		private Transform background2;
		private Transform checkmark2;
		
		private Transform background3;
		private Transform checkmark3;

		void Start () {
		
		}

		/// <summary>
		/// Puts the tabs in the toggle1-selected look: the selected tab shows its background and
		/// hides its checkmark, and the other two do the reverse. The transforms must already have
		/// been found by initData.
		/// </summary>
		private void resetToggle(params System.Object[] senders){
		 
			background1.gameObject.SetActive(true);
			checkmark1.gameObject.SetActive(false);
			
			background2.gameObject.SetActive(false);
			checkmark2.gameObject.SetActive(true);
			
			background3.gameObject.SetActive(false);
			checkmark3.gameObject.SetActive(true);
		}
		
		public void loadData(){
			initData();
			initUI();
		}
		
		private void initData(){
			// These are references to GameData's lists, so later changes to those lists show on
			// the next rebuild without running initData again.
			armyInfoList = GameData.Instance.armyInfoModuleList;
            armyElementInfoList = GameData.Instance.armyElementInfoModuleList;
		 
			background1 = transform.Find("toggle1/background");
			background2 = transform.Find("toggle2/background");
			background3 = transform.Find("toggle3/background");
			checkmark1 = transform.Find("toggle1/checkmark");
			checkmark2 = transform.Find("toggle2/checkmark");
			checkmark3 = transform.Find("toggle3/checkmark");

			itemSprite = transform.Find("itemSprite").GetComponent<TradeSellMyItemSprite>();
			emptyItemSprite = transform.Find("emptyItemSprite").GetComponent<UISprite>();
			itemScrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
			itemGrid = itemScrollView.transform.Find("UIGrid").GetComponent<UIGrid>();

			// The default tab is the army category, which matches the tiles that initUI builds.
			showType = GameData.DataType.Type_军队;

            //道具
            propList = new List<PropModule>();
            List<PropModule> propModuleList = GameData.Instance.propModuleList;
            List<PropInfoModule> propInfoList = GameData.Instance.propInfoModuleList;
            // Only props that getPropModule resolves are kept, so propList can be shorter than
            // propInfoList.
            for (int i = 0; i < propInfoList.Count; i++)
            {
                PropModule module = GameData.Instance.controller.getPropModule(propInfoList[i].propId);
                if (module != null)
                {
                    propList.Add(module);
                }
            }
		}
		
		private void initUI(){
			resetToggle();
			showArmyItems();
		}
	
		public void onTabBtnClick(){
			// The clicked object comes from NGUI's current touch, so this handler must be bound to
			// the toggle objects named toggle1 to toggle3. Any other name does nothing.
			UnityEngine.GameObject btnObj = UICamera.currentTouch.current;
			if(btnObj.name == "toggle1"){
				// showType is set before the rebuild because each tile copies it while it is being
				// created.
				showType = GameData.DataType.Type_军队;

				background1.gameObject.SetActive(true);
				checkmark1.gameObject.SetActive(false);

				background2.gameObject.SetActive(false);
				checkmark2.gameObject.SetActive(true);

				background3.gameObject.SetActive(false);
				checkmark3.gameObject.SetActive(true);
				showArmyItems();
			}else if(btnObj.name == "toggle2"){
				showType = GameData.DataType.Type_组件;
				background1.gameObject.SetActive(false);
				checkmark1.gameObject.SetActive(true);

				background2.gameObject.SetActive(true);
				checkmark2.gameObject.SetActive(false);

				background3.gameObject.SetActive(false);
				checkmark3.gameObject.SetActive(true);
				showElementItems();
			}else if(btnObj.name == "toggle3"){
				showType = GameData.DataType.Type_综合;
				background1.gameObject.SetActive(false);
				checkmark1.gameObject.SetActive(true);

				background2.gameObject.SetActive(false);
				checkmark2.gameObject.SetActive(true);

				background3.gameObject.SetActive(true);
				checkmark3.gameObject.SetActive(false);
				showSkillItems();
			}
		}
		
		private void showArmyItems(){
			cleanGridChilds(itemGrid);
			// Entries with a nonzero position are skipped. As the comment above notes, only armies
			// that are not in a team can be sold.
			for(int i = 0;i<armyInfoList.Count;i++){
				ArmyInfoModule module = armyInfoList[i];
				//只能卖 不在队伍里面的军队
				if(module.position != 0){
					continue;
				}
				// AddChild clones the template under the grid, and SetActive(true) makes the clone
				// visible whatever state the template is in.
				GameObject item = NGUITools.AddChild(itemGrid.gameObject,itemSprite.gameObject);
				item.SetActive(true);
				TradeSellMyItemSprite itemScript = item.GetComponent<TradeSellMyItemSprite>();
				itemScript.armyInfoModule = module;
				itemScript.showType = showType;
				itemScript.parentPanel = this;
				// The tile's loadData must come last, after armyInfoModule, showType and
				// parentPanel are set, because its initData reads all three.
				itemScript.loadData();
			}
			// Filler slots are added before Reposition so they are laid out together with the real
			// tiles.
			showEmptyItemSprite();
			if (itemGrid != null) {
				itemGrid.Reposition();
				// ResetPosition scrolls the view back to its start after every rebuild.
				itemScrollView.ResetPosition();
			}
		}

		/// <summary>
		/// Same flow as showArmyItems, except that every element entry is listed without a filter.
		/// </summary>
		private void showElementItems(){
			cleanGridChilds(itemGrid);
			for(int i = 0;i<armyElementInfoList.Count;i++){
				ArmyElementInfoModule module = armyElementInfoList[i];
				
				GameObject item = NGUITools.AddChild(itemGrid.gameObject,itemSprite.gameObject);
				item.SetActive(true);
				TradeSellMyItemSprite itemScript = item.GetComponent<TradeSellMyItemSprite>();
				itemScript.elementInfoModule = module;
				itemScript.showType = showType;
				itemScript.parentPanel = this;
				itemScript.loadData();
			}
			showEmptyItemSprite();
			if (itemGrid != null) {
				itemGrid.Reposition();
				itemScrollView.ResetPosition();
			}
		}

        /// <summary>
        /// The props tab is built from propList, which is filled once in initData and so stays the
        /// same until loadData runs again.
        /// </summary>
        private void showSkillItems()
        {
            cleanGridChilds(itemGrid);
            for (int i = 0; i < propList.Count; i++)
            {
                GameObject item = NGUITools.AddChild(itemGrid.gameObject, itemSprite.gameObject);
                item.SetActive(true);
                TradeSellMyItemSprite itemScript = item.GetComponent<TradeSellMyItemSprite>();
                itemScript.propModule = propList[i];
                itemScript.showType = showType;
                itemScript.parentPanel = this;
                itemScript.loadData();
            }
            showEmptyItemSprite();
            if (itemGrid != null)
            {
                itemGrid.Reposition();
                itemScrollView.ResetPosition();
            }
        }
		
		private void showEmptyItemSprite(){
			// Pads the grid to eight slots. With 3 tiles, 8 - 3 = 5 empty slots are added; with 8
			// or more tiles, none are added.
			int count = 8 - itemGrid.GetChildList().Count;
			if(count <= 0){
				return;
			}
			for(int i = 0;i<count;i++){
				GameObject item = NGUITools.AddChild(itemGrid.gameObject,emptyItemSprite.gameObject);
				item.SetActive(true);
			}
		}
		
		/// <summary>
		/// Destroys every current child of the grid, real tiles and filler slots alike.
		/// </summary>
		private void cleanGridChilds(UIGrid grid){
			List<Transform> childs = grid.GetChildList();
			Transform child = null;
			for(int i =0;i<childs.Count;i++){
				child = childs[i];
				NGUITools.Destroy(child.gameObject);
			}
		}
		
		private string getArmyGroupTypeName(int typeId){
			string name = string.Empty;
			switch(typeId){
			case 0:
				name = "全部类型";
				break;
			}
			return name;
		}

		private string getElementTypeName(int typeId){
			string name = string.Empty;
			switch(typeId){
			case 0:
				name = "全部类型";
				break;
			}
			return name;
		}
		
		public void onCloseBtnClick(){
			// Only hides the panel. The lists and tiles stay until the next loadData or rebuild.
			gameObject.SetActive(false);
		}
	}
}
