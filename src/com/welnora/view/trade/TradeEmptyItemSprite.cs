/*
 * Handles clicks on an empty trade slot: below VIP level 3 it shows an alert, otherwise
 * parentTradeView opens the player's own items panel.
 */
using UnityEngine;
using com.welnora.module.trade;
using com.welnora.module.army;

namespace com.welnora.view.trade
{
	public class TradeEmptyItemSprite : MonoBehaviour
	{
		public TradeView parentTradeView;
		// Use this for initialization
		void Start()
		{
		}
		public void onItemClick()
		{
			if (GameData.Instance.playerInfo.vipLevel < 3)
			{
				GameTools.alert("达到VIP3可以参与交易");
				return;
			}
			parentTradeView.showTradeMyItemsPanel();
		}
	}
}
