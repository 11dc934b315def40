/*
 * Shows the player's active listings from GameData.myTradeInfoList as rows, followed by empty
 * slots, plus a prop count and a summary line. Start registers the message handlers. Listing
 * notifications and unsell/resell responses rebuild the grid and keep the scroll position, while
 * prop notifications only refresh the labels. OnDestroy removes the same registrations. loadData
 * must run before any notification arrives, because the handlers use the cached transforms and the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using com.welnora.module.trade;
using com.welnora.module.army;
using com.welnora.module.prop;

namespace com.welnora.view.trade{
	public class TradeSellPanel : Base {


		private Transform scrollPanel;
		private UIScrollView scrollView;
		private UIGrid grid;
		private UISprite itemSprite;

		private TradeEmptyItemSprite emptyItemSprite;

		public TradeView parentTradeView;
		
		private UILabel secTipLabel;
		private UILabel propCountLabel;

		/// <summary>
		/// A reference to GameData's list, so each rebuild shows its current contents.
		/// </summary>
		private List<TradeInfoModule> myTradeInfoList;
		/// <summary>
		/// Null until the first build, which tells showScrollItems whether old rows need
		/// destroying.
		/// </summary>
		private List<TradeSellItemSprite> sellItemSpriteList;
		
		/// <summary>
		/// Set by onNotify so the next rebuild keeps the scroll position, and cleared after every
		/// build.
		/// </summary>
		private bool isRefresh;

		void Start () {

			initEvent();
		}
		
		public void loadData(){
			initData();
			initUI();
		}
		
		private void initData(){
			
			scrollPanel = this.transform.Find("scrollPanel");
			scrollView = scrollPanel.Find("Scroll View").GetComponent<UIScrollView>();
			itemSprite = scrollPanel.Find("itemSprite").GetComponent<UISprite>();
			emptyItemSprite = scrollPanel.Find("emptyItemSprite").GetComponent<TradeEmptyItemSprite>();
			grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
			secTipLabel = this.transform.Find("showGirlPanel").transform.Find("showGirlSprite").Find("tipSprite").Find("secTipLabel").GetComponent<UILabel>();
			propCountLabel = this.transform.Find("detailSprite").Find("countLabel").GetComponent<UILabel>();

			myTradeInfoList = GameData.Instance.myTradeInfoList;
		}
		
		private void initUI(){
			showScrollItems();
		}
	
		private void initEvent() {
			// The three trade messages share onNotify. Each registration is matched by a remove in
			// OnDestroy with the same name, object and number.
			MessageManger.addMessage("trace_my_list_notify_response", new CallFun(onNotify), gameObject, 100000);
			MessageManger.addMessage("trace_unsell_response", new CallFun(onNotify), gameObject, 100000);
			MessageManger.addMessage("trace_resell_response", new CallFun(onNotify), gameObject, 100000);

			MessageManger.addMessage("player_prop_notify_response", new CallFun(onPlayerPropNotify), gameObject, 100000);
		}

        private void OnDestroy()
        {
			MessageManger.remove("trace_my_list_notify_response", gameObject, 100000);
			MessageManger.remove("trace_unsell_response", gameObject, 100000);
			MessageManger.remove("trace_resell_response", gameObject, 100000);

			MessageManger.remove("player_prop_notify_response", gameObject, 100000);
        }

		private void showScrollItems(){
			// There is nothing to clear on the first build.
			if(sellItemSpriteList != null){
				cleanGridChilds();
			}

			sellItemSpriteList = new List<TradeSellItemSprite>();
			
			TradeInfoModule module = null;
			for(int i = 0;i<myTradeInfoList.Count;i++){
				module = myTradeInfoList[i];
				GameObject item = NGUITools.AddChild(grid.gameObject,itemSprite.gameObject);
				item.SetActive(true);
				TradeSellItemSprite itemScript = item.GetComponent<TradeSellItemSprite>();
				itemScript.parentTradeView = parentTradeView;
				// The row type comes from the listing's dataType code through getShowDataType and
				// must be set before loadData.
				itemScript.showDataType = getShowDataType(module);
				itemScript.loadData(module);

				sellItemSpriteList.Add(itemScript);
			}

			// Empty slots number 5 minus the listing count, but at least one. For example, 2
			// listings give 3 slots, and 5 or more listings give 1.
			int emptyCount = myTradeInfoList.Count >= 5 ? 1: 5 - myTradeInfoList.Count;
			for(int i = 0;i<emptyCount;i++){
				GameObject item = NGUITools.AddChild(grid.gameObject,emptyItemSprite.gameObject);
				TradeEmptyItemSprite itemScript = item.GetComponent<TradeEmptyItemSprite>();
				itemScript.parentTradeView = parentTradeView;
				item.SetActive(true);
			}

			grid.Reposition();

			if(!isRefresh){
				scrollView.ResetPosition();
			}

			isRefresh = false;

			showDatas();
		}
	
		private void showDatas(){
			

			// The count label shows the player's holding of prop 9001, or 0 when there is no entry
			// for it.
			PropInfoModule propInfoModule = GameData.Instance.controller.getPropInfoModule(9001);
			propCountLabel.text = propInfoModule == null ? "0" : propInfoModule.count +"";
			
			secTipLabel.text = "当前您共有共"+myTradeInfoList.Count+"个物品正在挂牌出售，点击空余按钮选择需要出售的物品";
		}

		/// <summary>
		/// Maps dataType 103, 107 and 118 to the three types; any other code falls back to Type_军队.
		/// </summary>
		private GameData.DataType getShowDataType(TradeInfoModule module){
			if(module.dataType == 103){
				return GameData.DataType.Type_军队;
			}else if(module.dataType == 107){
				return GameData.DataType.Type_组件;
			}else if(module.dataType == 118){
				return GameData.DataType.Type_综合;
			}
			return GameData.DataType.Type_军队;
		}

		private void cleanGridChilds(){
			List<Transform> childs = grid.GetChildList();
			Transform child = null;
			for(int i =0;i<childs.Count;i++){
				child = childs[i];
				NGUITools.Destroy(child.gameObject);
			}
		}

		/**显示重新出售或下架界面**/
		public void showResetTipPanel(TradeInfoModule tradeInfoModule){
			// Looks up the child panel on every call, activates it and loads the listing, which
			// sends its view request.
			TradeSellResetTipPanel resetTipPanel = transform.Find("resetTipPanel").GetComponent<TradeSellResetTipPanel>();
			resetTipPanel.gameObject.SetActive(true);
			resetTipPanel.loadData(tradeInfoModule);
		}

		private void onNotify(object[] datas){
			isRefresh = true;
			showScrollItems();
		}

		private void onPlayerPropNotify(object[] datas){
			showDatas();
		}
	}
}
