/*
 * Offers one expansion of the army bag. loadData looks up the child widgets, picks the
 * ArmyBagModule for the next expansion, and shows its price on either the gold or the diamond
 * button, along with the current capacity and the amount added. onBtnClick refuses when capacity
 * has reached the cap or the player cannot pay; otherwise it sends the open request and asks the
 * parent window to close.
 */
using System.Collections.Generic;
using com.welnora.module.army;
using com.welnora.module.user;
using UnityEngine;

namespace com.welnora.view.army.armyRefine
{
	public class ArmyExpansionBagPanel : MonoBehaviour
	{
		private UILabel numLabel;

		private UILabel moneryLabel;

		private UISprite goldBtnSprite;

		private UISprite diamondBtnSprite;

		private UILabel goldMoneyLabel;

		private UILabel diamondMoneyLabel;

		private PlayerInfo playerInfo;

		private ArmyBagModule armyBagModule;

		/// <summary>
		/// Set by ArmyRefinePanel.showArmyExpPanel and used to close the window after a request.
		/// </summary>
		public ArmyRefinePanel parent;

		public void loadData()
		{
			initData();
			initUI();
		}

		public void onBtnClick()
		{
			// The cap is five per bag entry plus fifteen; for example four entries give 35, so a
			// capacity of 35 or more is refused.
			var armyBagCountAdd = GameData.Instance.armyBagModuleList.Count * 5 + 15;
			if (GameData.Instance.playerInfo.armyBagCapacity >= armyBagCountAdd)
			{
				GameTools.alert("装甲栏位已达上限！");
				return;
			}
			// Type 114 is priced in diamonds and shown with the diamond button; type 115 in gold.
			if (armyBagModule.type == 114)
			{
				if (GameData.Instance.playerInfo.diamond < armyBagModule.price)
				{
					GameTools.alert("钻石不足！");
					return;
				}
			}
			else if (armyBagModule.type == 115 && GameData.Instance.playerInfo.gold < armyBagModule.price)
			{
				GameTools.alert("金币不足！");
				return;
			}
			// Capacity and open times are not changed here; the parent is closed right after
			// sending.
			ServiceManager.Instance().armyService.armyBagOpenRequest();
			if (parent != null)
			{
				parent.onClosePenelClick();
			}
		}

		private void initData()
		{
			numLabel = transform.transform.Find("numLabel").GetComponent<UILabel>();
			goldBtnSprite = transform.transform.Find("goldBtnSprite").GetComponent<UISprite>();
			goldMoneyLabel = goldBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
			diamondBtnSprite = transform.transform.Find("diamondBtnSprite").GetComponent<UISprite>();
			diamondMoneyLabel = diamondBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
			goldMoneyLabel = goldBtnSprite.transform.Find("moneyLabel").GetComponent<UILabel>();
			playerInfo = GameData.Instance.playerInfo;
			List<ArmyBagModule> list = GameData.Instance.armyBagModuleList;
			int type = 0;
			// The next entry is openTimes + 1, clamped to the list size; with three entries, one
			// past open gives 2, and three or more gives 3, so the last entry repeats.
			type = ((playerInfo.armyBagOpenTimes < list.Count) ? (playerInfo.armyBagOpenTimes + 1) : list.Count);
			armyBagModule = GameData.Instance.controller.getArmyBagModule(type);
		}

		private void initUI()
		{
			// A type other than 114 or 115 leaves both buttons as they were and sets no price
			// text.
			if (armyBagModule.type == 114)
			{
				goldBtnSprite.gameObject.SetActive(false);
				diamondBtnSprite.gameObject.SetActive(true);
				diamondMoneyLabel.text = armyBagModule.price.ToString();
			}
			else if (armyBagModule.type == 115)
			{
				goldBtnSprite.gameObject.SetActive(true);
				diamondBtnSprite.gameObject.SetActive(false);
				goldMoneyLabel.text = armyBagModule.price.ToString();
			}
			// Rendered as current capacity followed by "+count", each wrapped in NGUI colour tags.
			numLabel.text = "[b][C5E7B0]" + playerInfo.armyBagCapacity + "[-] [45FE45]+" + armyBagModule.count + "[-][/b]";
		}

		private void initEvent()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
