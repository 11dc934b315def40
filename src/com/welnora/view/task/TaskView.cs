/*
 * Daily task window that lists the player's tasks in progress and fills the empty rows, up to
 * three, with buttons that buy a new task. It also shows today's finished count against the VIP
 * limit. Start looks up the widgets, draws the list and then subscribes to task messages. initUI
 * is the single redraw path; it runs again after every finish, reset, open or list notify
 * response, while the counter notify only refreshes the count label. Rows call back into
 * showDetailItemPanel, and OnDestroy removes every listener that initEvent added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.welnora;
using com.welnora.module.user;
using com.welnora.module.task;
using com.welnora.module.vip;

namespace com.welnora.view.task
{
    /// <summary>
    /// 日常任务
    /// </summary>
    public class TaskView : Base
    {
		public const int buyGold = 1000;  // 购买一个任务
		/// <summary>
		/// Gold price of a reset. TaskItemDetailPanel reads it both for its label and for its
		/// affordability check.
		/// </summary>
		public const int resetGold = 500;
		public const int finishDiamond = 100;  // 完成一个任务

		private UIPanel panel;
		private UISprite itemSprite;
		private UISprite openBtnSprite;
		private UILabel openMoneyLabel;
		private UILabel countLabel;

		private TaskItemSprite currentItemSprite;
		private TaskItemDetailPanel itemDetailPanel;

		private int currentType;

		private TaskModule dateTaskModule;
		private PlayerInfo playerInfo;
		private VipLevelModule vipLevelModule;
		private TaskInfoModule taskInfoModule;

		private List<GameObject> itemSpriteList;

		private int taskDoneCount; //今日已完成任务数

		// Use this for initialization
		
		void Start () {
			
			initData() ;
			
			initUI() ;
			
			initEvent();
		}

		void initData()
		{
			playerInfo = GameData.Instance.playerInfo;
			taskInfoModule = playerInfo.taskInfoMoudle;
			// Looked up once at Start from the current VIP level. Its taskTimes caps the number of
			// finished plus open tasks per day.
			vipLevelModule = GameData.Instance.controller.getVipLevelModule(playerInfo.vipLevel);


			UISprite back = transform.Find("Sprite").GetComponent<UISprite>();
			panel = back.transform.Find("Panel").GetComponent<UIPanel>();
			itemSprite = panel.transform.Find("itemSprite").GetComponent<UISprite>();
			openBtnSprite = panel.transform.Find("openBtnSprite").GetComponent<UISprite>();
			openMoneyLabel = openBtnSprite.transform.Find("Label").GetComponent<UILabel>();
			countLabel = panel.transform.Find("detailSprite").Find("countLabel").GetComponent<UILabel>();

			itemDetailPanel = transform.Find("itemDetailPanel").GetComponent<TaskItemDetailPanel>();
		}

		void initUI()
		{
			taskDoneCount = getTaskDoneCount();
			
			countLabel.text = taskDoneCount+"/"+vipLevelModule.taskTimes;
			openMoneyLabel.text = buyGold+"" ;
			itemDetailPanel.gameObject.SetActive(false);

			showItems();
		}

		void initEvent()
		{
			MessageManger.addMessage("task_finish_response" , new CallFun(onTaskFinishResponse) , gameObject , GameData.high_priority);
			MessageManger.addMessage("task_reset_response" , new CallFun(onTaskResetResponse) , gameObject , GameData.high_priority);
			MessageManger.addMessage("task_open_response" , new CallFun(onTaskOpenResponse) , gameObject , GameData.high_priority);
			
			MessageManger.addMessage("task_doing_list_notify_response" , new CallFun(onTaskDoingListNotifyResponse) , gameObject , GameData.high_priority);
			MessageManger.addMessage("player_counter_check_notify_response" , new CallFun(onPlayerCounterCheckNotifyResponse) , gameObject , GameData.high_priority);

		}
		
		void OnDestroy(){
			
			MessageManger.remove("task_finish_response" , gameObject , GameData.high_priority);
			MessageManger.remove("task_reset_response" , gameObject , GameData.high_priority);
			MessageManger.remove("task_open_response" , gameObject , GameData.high_priority);
			
			MessageManger.remove("task_doing_list_notify_response" , gameObject , GameData.high_priority);
			MessageManger.remove("player_counter_check_notify_response" , gameObject , GameData.high_priority);
			
		}

		void showItems()
		{
			// cleanList destroys the previous rows and starts a fresh list, so each redraw begins
			// from an empty panel.
			cleanList();

			List<int> items = taskInfoModule.doingTasks;

			for(int i = 0; i < items.Count; i++)
			{
				TaskModule module = GameData.Instance.controller.getTaskModule(items[i]);
				
				// Rows are clones of the itemSprite template, added under panel and activated
				// explicitly. They step down 87 units from y 64, so task 0 sits at 64 and task 1
				// at -23.
				GameObject item = NGUITools.AddChild(panel.gameObject , itemSprite.gameObject) ;
				item.gameObject.SetActive(true);

				item.transform.localPosition = new Vector3(-22 , -87 * i + 64 , 0) ;

				TaskItemSprite parentType = item.transform.GetComponent<TaskItemSprite>() ;
				parentType.parentTaskView = this;
				parentType.loadData(module , taskInfoModule);

				itemSpriteList.Add(item);
			}

			int unOpenCount = items.Count;
			// Buy buttons fill the remaining slots up to three. With one task in progress, two
			// buttons go to y -11 and -86; with none, three go to 76, 1 and -74. Three or more
			// tasks add no buttons.
			int countNumber = 3 - items.Count;
			if (countNumber > 0)
			{
				for (int i = 0; i < countNumber; i++)
				{
					GameObject item = NGUITools.AddChild(panel.gameObject , openBtnSprite.gameObject);
					item.gameObject.SetActive(true);
					item.transform.localPosition = new Vector3(-22 , -87 * (unOpenCount - 1) + -75 * (i + 1) + 64 , 0);

					itemSpriteList.Add(item);
				}
			}
		}

		int getTaskDoneCount()
		{
			PeriodCounterItemInfoModule counter = GameData.Instance.controller.getPeriodCounterItemInfoModule("$tskfntms");
			// A missing counter means nothing was finished today, so the count is 0.
			return counter == null ? 0 : counter.numOfDay;
		}

		private void onTaskFinishResponse(object[] obj)
		{
			initUI();
		}
		
		void onTaskResetResponse(object[] obj)
		{
			initUI();
		}

		private void onTaskOpenResponse(object[] obj)
		{
			initUI();
		}
		
		private void onTaskDoingListNotifyResponse(object[] obj)
		{
			initUI();
		}

		void onPlayerCounterCheckNotifyResponse(object[] datas)
		{
			taskDoneCount = getTaskDoneCount();
			countLabel.text = taskDoneCount+"/"+vipLevelModule.taskTimes;
		}

		public void showDetailItemPanel(TaskModule module , TaskInfoModule infoModule)
		{
			itemDetailPanel.gameObject.SetActive(true);
			itemDetailPanel.loadData(module, infoModule);
		}

		void cleanList()
		{
			if (itemSpriteList != null)
			{
				foreach (GameObject item in itemSpriteList)
				{
					NGUITools.Destroy(item);
				}
				itemSpriteList = null;
			}
			itemSpriteList = new List<GameObject>();
		}

		public void onOpenBtnClick()
		{
			// Finished plus in-progress tasks must stay below taskTimes; for example, with
			// taskTimes 5, three done and two open give 5, and the purchase is refused. Gold is
			// then checked against buyGold (1000). The success alert shows right after the request
			// is sent, before task_open_response redraws the list.
			if ((taskDoneCount + taskInfoModule.doingTasks.Count) >= vipLevelModule.taskTimes)
			{
				GameTools.alert("已达到每日完成次数上限，请升级VIP！");
			}
			else if (GameData.Instance.playerInfo.gold < buyGold)
			{
				GameTools.alert("金币不足！");
			}
			else
			{
				ServiceManager.Instance().taskService.taskOpenRequest();
				GameTools.alert("成功开启新任务");
			}
		}

		public void onCloseBtnClick()
		{
			Singleton<SceneManger>.Instance.exit("prefabs/task/TaskViewPrefab");
		}
		
		//--------------------------------< 获取更多 >
		public void onAddBtnClick()
		{
			GameObject s = Singleton<SceneManger>.Instance.enter("prefabs/vip/VipViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
			welnora.view.vip.VipView vo = s.transform.GetComponent<welnora.view.vip.VipView>();
			vo.loadData(true);
		}
    }
}
