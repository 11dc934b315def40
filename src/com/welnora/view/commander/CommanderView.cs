/*
 * Top-level commander screen that switches between the card list, the item panel and the unlock
 * dialog, and reacts to server replies. Start finds the three child panels, gives the card and
 * item panels a back reference, shows the cards and then registers the message handlers. An unlock
 * reply opens the success screen, and a use reply leaves for the main view. Both of these handlers
 * are removed in OnDestroy.
 */
using UnityEngine;
using com.welnora.module.commander;

namespace com.welnora.view.commander
{
//指挥官界面继承
	public class CommanderView : Base
	{
		//中间的
		private CommanderCardsPanel commanderCardsPanel;
		//右边的（被替换出来的）
		private CommanderItemsPanel commanderItemsPanel;
		//解锁界面
		private CommanderUnlockPanel commanderUnlockPanel;


		// Use this for initialization
		void Start()
		{
			initData();
			initUI();
			initEvent();
		}

		private void initData()
		{

			commanderCardsPanel = transform.Find("commanderCardsPanel").GetComponent<CommanderCardsPanel>();
			commanderItemsPanel = transform.Find("commanderItemsPanel").GetComponent<CommanderItemsPanel>();
			commanderUnlockPanel = transform.Find("commanderUnlockPanel").GetComponent<CommanderUnlockPanel>();

			// The unlock dialog starts hidden and is only shown through showCommanderUnlockPanel.
			commanderUnlockPanel.gameObject.SetActive(false);

			commanderCardsPanel.parentCommanderView = this;
			commanderItemsPanel.parentCommanderView = this;
		}

		private void initUI()
		{
			  commanderCardsPanel.gameObject.SetActive(true);
			  commanderItemsPanel.gameObject.SetActive(false);
		}

		private void initEvent()
		{
            // Both reply handlers are registered only when no unlock handler exists yet. A view
            // created while an earlier one is still registered therefore skips both. Removal uses
            // the same object and trailing value.
            if (!MessageManger.hasMessage("commander_unlock_response"))
            {
                MessageManger.addMessage("commander_unlock_response", new CallFun(onCommanderUnlockResponse), this.gameObject, 100000);
                MessageManger.addMessage("commander_use_response", new CallFun(onCommanderUseResponse), this.gameObject, 100000);
            }
            MessageManger.addMessage("initMaxCommanderInfo", new CallFun(onInitMaxCommanderInfo), this.gameObject, 100000);

		}

		private void onInitMaxCommanderInfo(object[] go)
		{
            CommanderModule commanderModule = (CommanderModule)go[0];
            // Removing itself on the first call makes this handler run at most once per
            // registration.
            MessageManger.remove("initMaxCommanderInfo", this.gameObject, 100000);
            CommanderInfoModule commanderInfoModule = (CommanderInfoModule)go[1];
		}



		 private void OnDestroy()
		 {
            MessageManger.remove("commander_unlock_response", this.gameObject, 100000);
            MessageManger.remove("commander_use_response", this.gameObject, 100000);
		 }

		//返回首页
		public void onReturnBtnClick()
		{
			// With the item panel open, Return goes back to the cards instead of leaving. In both
			// cases guideUpdate is sent afterwards.
			if (commanderItemsPanel.gameObject.activeSelf)
			{
				commanderItemsPanel.gameObject.SetActive(false);
				commanderCardsPanel.gameObject.SetActive(true);
				commanderCardsPanel.resetCardPosition();
			}
			else
			{
				Singleton<SceneManger>.Instance.exit("prefabs/commander/CommanderViewPrefab");
				Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
			}
            MessageManger.sendMessage("guideUpdate");
		}

		//显示解锁界面
		public void showCommanderUnlockPanel(CommanderModule module)
		{
			commanderUnlockPanel.gameObject.SetActive(true);
			commanderUnlockPanel.loadData(module);
		}

		//显示装备道具界面
		public void showCommanderItemsPanel(int num)
		{
			commanderCardsPanel.gameObject.SetActive(false);
			commanderItemsPanel.gameObject.SetActive(true);
			commanderItemsPanel.loadData(num);
		}

		//解锁协议返回
		private void onCommanderUnlockResponse(object[] datas)
		{
            int commanderId = int.Parse(datas[0].ToString());
            // An id of 0 means no commander was unlocked, so no success screen is opened.
            if (commanderId != 0)
            {
                CommanderModule module = GameData.Instance.controller.getCommanderModule(commanderId);
                GameObject go = Singleton<SceneManger>.Instance.enter("prefabs/commander/CommanderUnlockSuccessPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);       //显示解锁成功动画
                CommanderUnlockSuccessView sucessView = go.transform.GetComponent<CommanderUnlockSuccessView>();
                sucessView.loadData(module);
            }
		}

		private void onCommanderUseResponse(object[] datas)
		{
			Singleton<SceneManger>.Instance.exit("prefabs/commander/CommanderViewPrefab");
			Singleton<SceneManger>.Instance.enter("prefabs/main/MainViewPrefab", GameLayer.MAPLAYER.GetHashCode(), false, null, true);
		}
	}
}
