/*
 * Runs the trade hall's buy list. Awake caches the child widgets and wires the page buttons.
 * loadData then registers the message handlers, requests the first page and shows the army count.
 * Each "trace_list_response" rebuilds one TradeSellItemSprite per entry of
 * GameData.Instance.tradeInfoList under the grid. The tab buttons set showAll and showDataType,
 * which decide both the next request and the type each item shows; unsell and resell replies edit
 * the cached lists in place and rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.welnora.module.army;
using com.welnora.module.prop;
using com.welnora.module.trade;

namespace com.welnora.view.trade
{
    public class TradeBuyPanel : MonoBehaviour
    {
        private UIToggle btn2;
        private UIToggle btn3;
        private UIToggle btn4;
        private UIToggle btn5;   
		private UIPanel scrollPanel;
		private UIScrollView scrollView;
		private UIGrid grid;
		private UISprite itemSprite;
		private UISprite remainSprite;
		private UILabel remainValueLabel;
		private UIButton rightButton;
		private UIButton leftButton;

		public TradeView parentTradeView;
		//分页
        private int currentPage = 1;

		/// <summary>
		/// Same list object as GameData.Instance.armyInfoModuleList once initUI has run, so
		/// showArmyRemain always reads its current Count.
		/// </summary>
		List<ArmyInfoModule> armyInfoList;
		List<TradeInfoModule> tradeInfoList;

		List<TradeSellItemSprite> sellItemSpriteList;
		/// <summary>
		/// Set by every handler that rebuilds the list so that showScrollItems also scrolls back to
		/// the top; cleared after each build.
		/// </summary>
		private bool isRefresh = false;
        /// <summary>
        /// Only read while showAll is false; the initial true showAll makes the first request cover
        /// every category.
        /// </summary>
        private GameData.DataType showDataType = GameData.DataType.Type_组件;
		private bool showAll = true;


		void Awake()
		{
			initData();
		}
       
        /// <summary>
        /// Must run after Awake, since initUI writes to remainValueLabel found there; calling it
        /// again re-requests data without adding duplicate handlers.
        /// </summary>
        public void loadData()
        {
			initEvent();
			initUI();
        }
		private void initData()
		{
			//left
			UIPanel typeBtnPanel = this.transform.Find("typeBtnPanel").GetComponent<UIPanel>();
			UISprite typeBtnSprite = typeBtnPanel.transform.Find("Sprite").GetComponent<UISprite>();
			btn2 = typeBtnSprite.transform.Find("btn2").GetComponent<UIToggle>();
			btn3 = typeBtnSprite.transform.Find("btn3").GetComponent<UIToggle>();
			btn4 = typeBtnSprite.transform.Find("btn4").GetComponent<UIToggle>();
			btn5 = typeBtnSprite.transform.Find("btn5").GetComponent<UIToggle>();
			
			//left
			scrollPanel = transform.Find("scrollPanel").GetComponent<UIPanel>();
			scrollView = scrollPanel.transform.Find("Scroll View").GetComponent<UIScrollView>();
			grid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
			itemSprite = scrollPanel.transform.Find("itemSprite").GetComponent<UISprite>();
			//right
			remainSprite = transform.Find("remainSprite").GetComponent<UISprite>();
			remainValueLabel = remainSprite.transform.Find("valueLabel").GetComponent<UILabel>();
			rightButton = transform.Find("buttonPanel/rightButtonSprite").GetComponent<UIButton>();
			leftButton = transform.Find("buttonPanel/leftButtonSprite").GetComponent<UIButton>();

			// Wired once here rather than in loadData so that repeated loadData calls do not stack
			// click handlers.
			UIEventListener.Get(rightButton.gameObject).onClick = onRightButtonClick;
			UIEventListener.Get(leftButton.gameObject).onClick = onLeftButtonClick;
		}
		/// <summary>
		/// 初始界面数据
		/// </summary>
		private void initUI()
		{
            armyInfoList = GameData.Instance.armyInfoModuleList;
            requestDatas();
			showArmyRemain();
		}
		/// <summary>
		/// 显示军队数量
		/// </summary>
		private void showArmyRemain()
		{
			remainValueLabel.text = armyInfoList.Count + "/" + GameData.Instance.playerInfo.armyBagCapacity;
		}
		/// <summary>
		/// 下载兑换大厅数据
		/// </summary>
		private void requestDatas()
		{
			// The combined category is the only filtered tab sent with its own fixed arguments;
			// every request from here asks for page 1.
			if (( showDataType == GameData.DataType.Type_综合 && !showAll))
			{
				ServiceManager.Instance().tradeService.tradeListRequest(1, 118, 0, 101);
			}
			else if (showAll)
			{
				ServiceManager.Instance().tradeService.tradeListRequest(1, 0, 0, 0);
			}
			else
			{
				ServiceManager.Instance().tradeService.tradeListRequest(1, (int)showDataType, 0, 0);
			}
		}
		private void initEvent()
		{
			// Only the first key is checked, so all six handlers are registered together or not at
			// all; OnDestroy removes the same six by gameObject.
			if (!MessageManger.hasMessage("trace_list_response"))
			{
				MessageManger.addMessage("trace_list_response", onTradeListResponse, gameObject);
				MessageManger.addMessage("army_bag_open_response", onArmyBagOpenResponse, gameObject);
				MessageManger.addMessage("army_list_notify_response", onArmyListNotifyResponse, gameObject);
				MessageManger.addMessage("trade_buy_success", onTradeBuySuccess, gameObject);
				MessageManger.addMessage("trace_unsell_response", onTradeUnsellResponse, gameObject);
				MessageManger.addMessage("trace_resell_response",onResellResponse, gameObject);
			}
		}
		
		void OnDestroy()
		{
			MessageManger.remove("trace_list_response", gameObject);
			MessageManger.remove("army_bag_open_response", gameObject);
			MessageManger.remove("army_list_notify_response", gameObject);
			MessageManger.remove("trade_buy_success", gameObject);
			MessageManger.remove("trace_unsell_response", gameObject);
			MessageManger.remove("trace_resell_response", gameObject);
		}
		/// <summary>
		/// 显示交易物品
		/// </summary>
		private void showScrollItems()
		{
			// An inactive panel skips the build and keeps its old items until the next response or
			// refresh.
			if (!this.gameObject.activeSelf) return;
			// 先清空item.
			if (sellItemSpriteList != null)
			{
				cleanItems();
			}
			
			sellItemSpriteList = new List<TradeSellItemSprite>();
			TradeInfoModule tradeInfoModule = null;
			for (int i = 0; i < tradeInfoList.Count; i++)
			{
				tradeInfoModule = tradeInfoList[i];
				// itemSprite is a hidden template under scrollPanel; each clone is activated and
				// parented to the grid.
				GameObject temp = NGUITools.AddChild(grid.gameObject, itemSprite.gameObject);
				temp.SetActive(true);
				TradeSellItemSprite tradeSellItemSprite = temp.GetComponent<TradeSellItemSprite>();
				// In the all-categories view each item takes its type from its own entry; in a
				// filtered view every item uses the tab's type.
				if (!showAll)
				{
					tradeSellItemSprite.showDataType = showDataType;
				}
				else
				{
					tradeSellItemSprite.showDataType = (GameData.DataType)tradeInfoModule.dataType;
				}
				tradeSellItemSprite.parentTradeView = parentTradeView;
				tradeSellItemSprite.loadData(tradeInfoModule);
				sellItemSpriteList.Add(tradeSellItemSprite);
			}
			// Reposition lays out the newly added children; ResetPosition then returns the scroll
			// view to its start only for refreshes.
			grid.Reposition();
			if (isRefresh)
			{
				scrollView.ResetPosition();
			}
			isRefresh = false;
		}
		/// <summary>
		/// 显示交易信息
		/// </summary>
		/// <param name="datas"></param>
		private void onTradeListResponse(object[] datas)
		{	
			tradeInfoList = GameData.Instance.tradeInfoList;
			if (!showAll)
			{
				// A filtered view drops a list whose first entry is of another type; an empty list
				// is still shown.
				if (tradeInfoList.Count > 0 && tradeInfoList[0].dataType != (int)showDataType) return;
			}
            isRefresh = true;
			// Invoked by name after 0.2 seconds, so renaming showScrollItems breaks this call
			// without a compile error.
			Invoke("showScrollItems", 0.2f);
		}
		/// <summary>
		/// 清除出售列表
		/// </summary>
		private void cleanItems()
		{
			TradeSellItemSprite tradeSellItemSprite = null;
			for (int i = 0; i < sellItemSpriteList.Count; i++)
			{
				tradeSellItemSprite = sellItemSpriteList[i];
				NGUITools.Destroy(tradeSellItemSprite.gameObject);
			}
			sellItemSpriteList = null;
		}
		/// <summary>
		/// Tab按钮事件
		/// </summary>
		public void onTabBtnClick()
		{
			showAll = false;
			GameObject go = UICamera.currentTouch.current;
			// The pressed toggle is found by matching the touched object's name against the four
			// cached toggles; a name matching none keeps the old showDataType but leaves showAll
			// false.
			if (go.name == btn2.name)
			{
				showDataType = GameData.DataType.Type_军队;
				remainSprite.gameObject.SetActive(false);
			}
			else if (go.name == btn3.name)
			{
				showDataType = GameData.DataType.Type_组件;
				remainSprite.gameObject.SetActive(false);
			}
			else if (go.name == btn4.name)
			{
				showDataType = GameData.DataType.Type_综合;
				remainSprite.gameObject.SetActive(false);
			}
			else if (go.name == btn5.name)
			{
				showAll = true;
				remainSprite.gameObject.SetActive(false);
			}
			
			requestDatas();
		}
		private void onArmyListNotifyResponse(object[] datas)
		{
			showArmyRemain();
		}
		public void showAddBagPanel()
		{
			// Limit grows by 5 per army bag module on a base of 15, e.g. 2 modules give 25, and a
			// capacity of 25 or more shows the limit alert.
			int count = GameData.Instance.armyBagModuleList.Count * 5 + 15;
			if (GameData.Instance.playerInfo.armyBagCapacity >= count)
			{
				GameTools.alert("装甲栏位已达上限！");
				return;
			}
			Singleton<SceneManger>.Instance.enter("prefabs/army/ArmyAddBagPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
		}
		/// <summary>
		/// 兑换返回，刷新军队数量,防止在兑换时，刚好军队数量变化。
		/// </summary>
		/// <param name="datas"></param>
		private void onArmyBagOpenResponse(object[] datas)
		{
			showArmyRemain();
		}
		/// <summary>
		/// 购买成功
		/// </summary>
		/// <param name="datas"></param>
		private void onTradeBuySuccess(object[] datas)
		{
			//防止拿到的itemModule，是上一个items列表中的itemModule
			GameData.Instance.lastBuyItemType = (GameData.DataType)(GameData.Instance.controller.getItemDataType(-1));
			// The success alert is skipped only when the bought item is an army and the army bag
			// module count has reached capacity.
			if (GameData.Instance.armyBagModuleList.Count < GameData.Instance.playerInfo.armyBagCapacity || GameData.Instance.lastBuyItemType != GameData.DataType.Type_军队)
			{
				GameTools.alert("恭喜您购买成功！");
			}
		}
		/// <summary>
		/// 取消出售成功
		/// </summary>
		/// <param name="datas"></param>
		private void onTradeUnsellResponse(object[] datas)
		{
			string tradeId = datas[0].ToString();
			TradeSellItemSprite tradeSellItemSprite = null;
			// Removing by the same index from both lists relies on showScrollItems having built
			// sellItemSpriteList in tradeInfoList's order.
			for (int i = 0; i < sellItemSpriteList.Count; i++)
			{
				tradeSellItemSprite = sellItemSpriteList[i];
				if (tradeSellItemSprite.tradeInfoModule.tradeId == tradeId)
				{
					tradeInfoList.RemoveAt(i);
					sellItemSpriteList.RemoveAt(i);
					NGUITools.Destroy(tradeSellItemSprite.gameObject);
				}
			}	
			isRefresh = true;
			// Rebuilds at once, without the 0.2 second delay used for list responses.
			showScrollItems();
		}
		/// <summary>
		/// 重新出售
		/// </summary>
		/// <param name="datas"></param>
		private void onResellResponse(object[] datas)
		{
			// Only price and expiry are copied onto the cached entry with the same tradeId; other
			// fields keep their old values.
			TradeInfoModule tradeInfoModule = datas[0] as TradeInfoModule;
			TradeInfoModule tempTradeInfoModule = null;
			for (int i = 0; i < tradeInfoList.Count; i++)
			{
				tempTradeInfoModule = tradeInfoList[i];
				if (tempTradeInfoModule.tradeId == tradeInfoModule.tradeId)
				{
					tempTradeInfoModule.diamond = tradeInfoModule.diamond;
					tempTradeInfoModule.expireTime = tradeInfoModule.expireTime;
					break;
				}
			}	
			isRefresh = true;
			showScrollItems();
		}
		private void onRightButtonClick(GameObject go)
		{
			TradeDataInfo tradeDataInfo = GameData.Instance.tradeDataInfo;
			currentPage++;
			// Past the last page the counter is clamped back and no request is sent, e.g.
			// totalPage 3 and currentPage 3 gives 4, reset to 3.
			if (currentPage > tradeDataInfo.totalPage)
			{
				currentPage = tradeDataInfo.totalPage;
				return;
			}
			//右边按钮处理
			if(currentPage == tradeDataInfo.totalPage)
			{
				leftButton.gameObject.SetActive(true);
				rightButton.gameObject.SetActive(false);
			}
			else if(currentPage > 1 && currentPage < tradeDataInfo.totalPage)
			{
				leftButton.gameObject.SetActive(true);
				rightButton.gameObject.SetActive(true);
			}
			// A single-page result hides both buttons whatever the branches above chose.
			if (tradeDataInfo.totalPage <= 1)
			{
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);
			}
			// Both the all-categories view and a single category send currentPage.
			if (showAll)
			{
				ServiceManager.Instance().tradeService.tradeListRequest(currentPage, 0, 0, 0);
			}
			else
			{
				ServiceManager.Instance().tradeService.tradeListRequest(currentPage, (int)showDataType, 0, 0);
			}
		}
		private void onLeftButtonClick(GameObject go)
		{
			currentPage--;
			// Going below page 1 resets to 1, hides both buttons and sends nothing.
			if (currentPage <= 0)
			{
				currentPage = 1;
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(false);
				return;
			}
			//左边按钮处理
			if (currentPage > 1)
			{
				leftButton.gameObject.SetActive(true);
				rightButton.gameObject.SetActive(true);
			}
			else
			{
				leftButton.gameObject.SetActive(false);
				rightButton.gameObject.SetActive(true);
			}
			if (showAll)
			{
				ServiceManager.Instance().tradeService.tradeListRequest(currentPage, 0, 0, 0);
			}
			else
			{
				ServiceManager.Instance().tradeService.tradeListRequest(currentPage, (int)showDataType, 0, 0);
			}
		}
	}
}
