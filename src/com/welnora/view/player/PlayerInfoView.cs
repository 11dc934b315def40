/*
 * Shows another player's profile card: rank icon and title, name, ranked win count and rate,
 * commander portrait and level, fight armies, and friend or chat buttons. loadData is the entry
 * point: it subscribes to the view response, caches the widgets and then sends the view request
 * for playerId. The response handler resolves the rank definition before filling the card. Army
 * cells are cloned from a template sprite into the grid, and each cell opens the item info view
 * for its army. The public button handlers close the card, send friend requests or switch to the
 * chat view.
 */
using System.Collections.Generic;  
using UnityEngine;  
using com.welnora.module.player;
using com.welnora.module.battle;
using com.welnora.module.commander;
using com.welnora.module.army;
using com.welnora.view.itemInfo;

namespace com.welnora.view.player
{
	public class PlayerInfoView : MonoBehaviour
	{
		// Panel
		private UIPanel panel;
		// 等级
		private UISprite levelIconSprite;
		// 职位
		private UILabel levelNameLabel;
		// 玩家名字
		private UILabel nameLabel;
		// 胜场
		private UILabel winNumLabel;
		// 胜率
		private UILabel winRateLabel;
		// 军排列grid
		private UIGrid grid;
		// 元件军头像
		private UISprite itemArmySprite;
		// 主公头像
		private UISprite commanderSprite;
		// 主公等级
		private UILabel commanderLevelLabel;
		// 加好友按钮
		private UISprite addFriendBtn;
		// 删除好友按钮
		private UISprite removeFriendBtn;
		// 聊天按钮
		private UISprite chatBtn;
		// 已经添加了按钮
		private UISprite hasAddBtn;

		// 当前查看的id
		private string playerId;
		// 玩家info面板的仓库
		private PlayerViewInfoModule playerViewInfoModule;
		// 玩家军衔的仓库
		private BattleMilitaryRankModule militaryRankModule;
		// 主公模块
		private CommanderModule commanderModule;

		void Start() {}

		public void loadData( string playerId )
		{
			this.playerId = playerId;
			// Order matters here: the listener is registered and the widgets are cached before the
			// request goes out, because the response handler writes straight into those widgets.
			initEvent();
			initData();
			initUI();
		}

		private void initData()
		{
			panel = transform.Find("Panel").GetComponent<UIPanel> ();
			levelIconSprite = panel.transform.Find("levelIconSprite").GetComponent<UISprite> ();
			levelNameLabel = panel.transform.Find("levelNameLabel").GetComponent<UILabel> ();
			nameLabel = panel.transform.Find("nameLabel").GetComponent<UILabel> ();
			winNumLabel = panel.transform.Find("winNumLabel").GetComponent<UILabel> ();
			winRateLabel = panel.transform.Find("winRateLabel").GetComponent<UILabel> ();
			grid = panel.transform.Find("Grid").GetComponent<UIGrid> ();
			itemArmySprite = panel.transform.Find ("itemArmySprite").GetComponent<UISprite> ();
			commanderSprite = panel.transform.Find("commanderSprite").GetComponent<UISprite> ();
			commanderLevelLabel = commanderSprite.transform.Find("commanderLevelLabel").GetComponent<UILabel> ();
			addFriendBtn = panel.transform.Find("addFriendBtn").GetComponent<UISprite> ();
			removeFriendBtn = panel.transform.Find ("removeFriendBtn").GetComponent<UISprite> ();
			chatBtn = panel.transform.Find ("chatBtn").GetComponent<UISprite> ();
			hasAddBtn = panel.transform.Find ("hasAddBtn").GetComponent<UISprite> ();
		}

		private void initUI()
		{
			// 发送查看玩家信息请求
			ServiceManager.Instance().playerService.playerInfoViewRequest( playerId );
		}

		/// <summary>
		/// 初始化事件
		/// </summary>
		private void initEvent()
		{
			// The listener is only added when no handler for this message name exists yet;
			// OnDestroy removes this object's subscription with the same arguments.
			if (MessageManger.hasMessage ("player_info_view_response") == false) {
				// 玩家信息查看响应
				MessageManger.addMessage ("player_info_view_response", onPlayerInfoViewResponse, gameObject, 100000);
			}
		}
		
		private void OnDestroy()
		{
			MessageManger.remove ("player_info_view_response", gameObject, 100000);
		}

		#region 接受消息事件

		private void onPlayerInfoViewResponse( params object[] datas )
		{
			// datas[0] is expected to be a PlayerViewInfoModule, and its militaryRank selects the
			// rank definition whose name showDatas displays.
			playerViewInfoModule = datas [0] as PlayerViewInfoModule;
			militaryRankModule = GameData.Instance.controller.getBattleMilitaryRankModule (playerViewInfoModule.militaryRank);
			commanderModule = GameData.Instance.controller.getCommanderModule (playerViewInfoModule.commanderId);

			showDatas ();
		}

		#endregion

		/// <summary>
		/// 显示数据
		/// </summary>
		private void showDatas()
		{
			levelIconSprite.spriteName = "icon_militaryranks_" + playerViewInfoModule.militaryRank;
			nameLabel.text = "[b]" + playerViewInfoModule.name + "[/b]";
			levelNameLabel.text = militaryRankModule.name;
			// Shows wins over total ranked games, with the two parts in different colour tags; for
			// example, 7 wins and 3 losses give 7/10.
			winNumLabel.text = "[b][FF4B33]" + playerViewInfoModule.rankWinTimes + "[-][054364]/" + (playerViewInfoModule.rankWinTimes + playerViewInfoModule.rankFailTimes) + "[-][/b]";

			commanderLevelLabel.text = "Lv." + playerViewInfoModule.commanderLevel;
			commanderSprite.spriteName = GameData.Instance.controller.getCommanderLogoName ("d", playerViewInfoModule.commanderId);

			// With no ranked games the rate is written as 0%, which avoids dividing by zero.
			// Otherwise integer division truncates the result; for example, 2 wins and 1 loss give
			// 200 / 3 = 66%.
			if (playerViewInfoModule.rankWinTimes + playerViewInfoModule.rankFailTimes  == 0) {
				winRateLabel.text = "[b][FF4B33]" + "0%" + "[-][/b]";
			} else {
				winRateLabel.text = "[b][FF4B33]" + playerViewInfoModule.rankWinTimes * 100 / (playerViewInfoModule.rankWinTimes + playerViewInfoModule.rankFailTimes) + "%" + "[-][/b]";
			}

			// 是否已添加了好友
			bool hasAdd = false;
			// If the viewed player's id is found in friendInviteList, the buttons switch to the
			// already-added state.
			List<string> friendRequestList = GameData.Instance.friendInviteList;
			for (int i = 0; i < friendRequestList.Count; i++) {
				if (playerViewInfoModule.playerId == friendRequestList [i]) {
					hasAdd = true;
					break;
				}
			}

			// 如果是自己
			if (playerViewInfoModule.playerId == GameData.Instance.playerInfo.id) {
				addFriendBtn.gameObject.SetActive (false);
				hasAddBtn.gameObject.SetActive (false);
				removeFriendBtn.gameObject.SetActive (false);
				chatBtn.gameObject.SetActive (false);
			} else if (playerViewInfoModule.isFriend == true) {
				// 是否是好友
				addFriendBtn.gameObject.SetActive (false);
				hasAddBtn.gameObject.SetActive (false);
				removeFriendBtn.gameObject.SetActive (true);
				chatBtn.gameObject.SetActive (true);
			} else {
				// 如果已添加了好友申请
				if (hasAdd == true) {
					addFriendBtn.gameObject.SetActive (false);
					hasAddBtn.gameObject.SetActive (true);
					removeFriendBtn.gameObject.SetActive (false);
					chatBtn.gameObject.SetActive (false);
				} else {
					addFriendBtn.gameObject.SetActive (true);
					hasAddBtn.gameObject.SetActive (false);
					removeFriendBtn.gameObject.SetActive (false);
					chatBtn.gameObject.SetActive (false);
				}
			}

			showArmyItems ();
		}

		/// <summary>
		/// 显示军item
		/// </summary>
		private void showArmyItems()
		{
			List<ArmyInfoModule> fightArmys = playerViewInfoModule.fightArmys;
			ArmyInfoModule armyInfoModule = null;
			ArmyModule armyModule = null;
			UIEventListener.VoidDelegate del;
			for (int i = 0; i < fightArmys.Count; i++) {
				armyInfoModule = fightArmys [i];
				armyModule = GameData.Instance.controller.getArmyModuleItem (armyInfoModule.armyId);

				// Each cell is a clone of the itemArmySprite template. It is named after the army
				// instance id so the click handler can find its entry again, scaled to 0.9 and
				// then activated.
				GameObject prefab_child = NGUITools.AddChild(grid.gameObject, itemArmySprite.gameObject);
				prefab_child.name = armyInfoModule.id.ToString ();
				prefab_child.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
				UISprite logoSprite = prefab_child.transform.Find("logoSprite").GetComponent<UISprite> ();
				UISprite starSprite = prefab_child.transform.Find("starSprite").GetComponent<UISprite> ();
				UISprite countrySprite = prefab_child.transform.Find("countrySprite").GetComponent<UISprite> ();
				UISprite armyTypeSprite = prefab_child.transform.Find("armyTypeSprite").GetComponent<UISprite> ();
				UILabel nameLabel = prefab_child.transform.Find("nameLabel").GetComponent<UILabel> ();

				logoSprite.spriteName = "103_" + armyModule.armyId;
				starSprite.spriteName = "army_star" + armyModule.star;
				armyTypeSprite.spriteName = "icon_armytype_" + armyModule.armyType;
				nameLabel.text = armyModule.name;

				prefab_child.SetActive (true);

				// 点击时间
				del = ( GameObject go ) => {
					// The handler finds the clicked cell's entry by comparing each army id with
					// the cell's name, then resolves that entry's army definition and opens the
					// info view.
					ArmyInfoModule tempModule = null;
					for (int j = 0; j < fightArmys.Count; j++) {
						tempModule = fightArmys [j];
						if( tempModule.id == go.name ){
							break;
						}
					}
					ArmyModule tempArmyModule = GameData.Instance.controller.getArmyModuleItem( tempModule.armyId );
					onArmyClick( tempArmyModule, tempModule );
				};
				UIEventListener.Get (prefab_child.gameObject).onClick = del;
			}

			// Reposition lays out the newly added cells in the grid.
			grid.Reposition ();
		}

		/// <summary>
		/// 军头像点击
		/// </summary>
		/// <param name="armyModule">Army module.</param>
		/// <param name="armyInfoModule">Army info module.</param>
		private void onArmyClick( ArmyModule armyModule, ArmyInfoModule armyInfoModule )
		{
			// 显示信息界面
			GameObject instObj = SceneManger.Instance.enter( "prefabs/itemInfo/ItemInfoViewPrefab",
				(int)GameLayer.MAPLAYER, false,null,true);
			// Both models are set before loadData, and the select value label and sprite are
			// hidden after it.
			ItemInfoView itemInfoView = instObj.GetComponent<ItemInfoView>();
			itemInfoView.armyModule = armyModule;
			itemInfoView.armyInfoModule = armyInfoModule;
			itemInfoView.loadData(GameData.DataType.Type_军队, ItemInfoView.ItemInfoType.Type_物品信息);
			itemInfoView.selectItemValueLabel.gameObject.SetActive( false );
			itemInfoView.selectItemValueSprite.gameObject.SetActive( false );
		}
		/// <summary>
		/// 关闭按钮点击
		/// </summary>
		public void onCloseBtnClick()
		{
			SceneManger.Instance.exit( "prefabs/player/PlayerInfoViewPrefab" );
		}

		/// <summary>
		/// 加好友按钮点击
		/// </summary>
		public void onAddFriendBtnClick()
		{
			// 发送加好友请求
			ServiceManager.Instance().friendService.addFriendRequest( playerViewInfoModule.playerId );
			// The buttons switch to the already-added state at once, without waiting for a reply
			// to the request.
			addFriendBtn.gameObject.SetActive (false);
			hasAddBtn.gameObject.SetActive (true);
		}

		/// <summary>
		/// 删除好友按钮点击
		/// </summary>
		public void onRemoveFriendBtnClick()
		{
			// 发送删除好友请求
			ServiceManager.Instance().friendService.removeFriendRequest( playerViewInfoModule.playerId );
		}

		/// <summary>
		/// 聊天按钮点击
		/// </summary>
		public void onChatBtnClick()
		{
			// The profile card is closed before the chat view is entered.
			SceneManger.Instance.exit( "prefabs/player/PlayerInfoViewPrefab" );
			// 显示聊天界面
			SceneManger.Instance.enter( "prefabs/chat/ChatViewPrefab",
				(int)GameLayer.MAPLAYER, false,null,true);
		}
	}
}
