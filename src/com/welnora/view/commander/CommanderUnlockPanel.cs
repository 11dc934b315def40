/*
 * Shows the unlock dialog for one commander and asks the server to unlock it. loadData stores the
 * commander definition, and initData then looks up the player's record for it, finds the child
 * widgets and binds the OK button. initUI fills the texts and works out isFinish. onOkBtnClick
 * relies on that isFinish and on the current gold, sends the unlock request and hides the dialog.
 * The reply is handled by the view that listens for the unlock response.
 */
using UnityEngine;
using com.welnora.module.commander;
using com.welnora.module.player;
using LitJson;


namespace com.welnora.view.commander
{
	public class CommanderUnlockPanel : MonoBehaviour
	{

		//解锁相关界面元素
		private UISprite logoSprite;
		private UISprite statusSprite;
		private UILabel nameLabel;
		private UILabel enNameLabel;
		private UILabel descLabel;
		private UIButton okBtnSprite;
		private UILabel moneyLabel;
		private CommanderInfoModule commanderInfoModule;

		private CommanderState state = CommanderState.Type_解锁;
		private CommanderModule commanderModule;
		public PlayerDynamicVarModule dynamicVar;
		private bool isFinish;
		private int intValue;

		// Use this for initialization
		void Start()
		{

		}

		public void loadData(CommanderModule commanderModule)
		{
			this.commanderModule = commanderModule;
			initData();
			initUI();
		}

		private void initData()
		{
			commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(commanderModule.id);
			dynamicVar = GameData.Instance.playerInfo.dynamicVar;

			UISprite bgSprite = transform.Find("bgSprite").GetComponent<UISprite>();
			logoSprite = bgSprite.transform.Find("logoSprite").GetComponent<UISprite>();
			statusSprite = bgSprite.transform.Find("statusSprite").GetComponent<UISprite>();
			nameLabel = bgSprite.transform.Find("nameLabel").GetComponent<UILabel>();
			enNameLabel = bgSprite.transform.Find("enNameLabel").GetComponent<UILabel>();
			descLabel = bgSprite.transform.Find("descLabel").GetComponent<UILabel>();
			okBtnSprite = bgSprite.transform.Find("okBtnSprite").GetComponent<UIButton>();

			moneyLabel = okBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();

			// Assigning with = replaces the button's previous handler, so reloading the dialog for
			// another commander does not stack clicks.
			UIEventListener.Get(okBtnSprite.gameObject).onClick = (go) =>
			{
				onOkBtnClick();
			};
		}

		private void initUI()
		{
			//名字
			nameLabel.text = commanderModule.name;
			//英文名字
			enNameLabel.text = commanderModule.englishName + " " + commanderModule.firstName;
			//花费金币
			moneyLabel.text = commanderModule.unlockGold + "";
			//头像
			logoSprite.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, commanderModule.id, "e");
			logoSprite.spriteName = GameData.Instance.controller.getCommanderLogoName("e", commanderModule.id);

			JsonData conData = commanderModule.unlockCon;
			isFinish = GameData.Instance.controller.isUnlockConFinished(commanderModule);
			// With no unlock conditions, the status icon and the description are fixed. isFinish
			// still comes from isUnlockConFinished, so the OK button follows that result either
			// way.
			if (conData.Count > 0)
			{
				if (isFinish)
				{
					this.statusSprite.spriteName = "co_unclock_icon01";
				}
				else
				{
					this.statusSprite.spriteName = "co_unclock_icon02";
				}

				this.descLabel.text = commanderModule.unlockConDis;
			}
			else
			{
				statusSprite.spriteName = "co_unclock_icon01";
				descLabel.text = "完成全部挑战";
			}

			showBtnState();

		}

		//显示按钮的状态
		private void showBtnState()
		{
			okBtnSprite.normalSprite = "co_btn_jiesuo";
		}

		public void onOkBtnClick()
		{
			if(isFinish)
			{
				// Gold is only compared here, not deducted, and the dialog closes as soon as the
				// request is sent, before any reply arrives.
				if (GameData.Instance.playerInfo.gold >= commanderModule.unlockGold)
				{
					ServiceManager.Instance().commanderService.commanderUnlockRequest(commanderModule.id);
					this.gameObject.SetActive(false);
				}
				else
				{
					GameTools.alert("金币不足！");
				}
			}
			else
			{
				GameTools.alert("解锁条件未达成！");
			}
		}

		public void onCloseBtnClick()
		{
			this.gameObject.SetActive(false);
		}
	}
}
