using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.friend;
using com.welnora.module.message;

namespace com.welnora.view.chat
{
	/// <summary>
	/// The private chat screen: a row for each friend, marked while its latest message is unread.
	/// Tapping a row shows that friend's messages and marks them read; the text field's line goes to
	/// that friend (scope 1).
	/// </summary>
	public class ChatView : MonoBehaviour
	{
		private ChatFriendItem friendItem;
		private UIGrid friendGrid;
		private UILabel msgLabel;
		private UIInput msgInput;

		private List<ChatFriendItem> chatFriendItemList = new List<ChatFriendItem>();
		private ChatFriendItem selectedFriend;

		void Start()
		{
			friendItem = transform.Find("friendItemSprite").GetComponent<ChatFriendItem>();
			friendGrid = transform.Find("friendScrollView").Find("UIGrid").GetComponent<UIGrid>();
			msgLabel = transform.Find("msgLabel").GetComponent<UILabel>();
			msgInput = transform.Find("msgInput").GetComponent<UIInput>();
			MessageManger.addMessage("chat_private_msg_notify_response", onChatPrivateMsgNotifyResponse, gameObject);

			foreach (FriendInfoModule module in GameData.Instance.friendInfoModuleList)
			{
				GameObject row = NGUITools.AddChild(friendGrid.gameObject, friendItem.gameObject);
				row.SetActive(true);
				ChatFriendItem item = row.GetComponent<ChatFriendItem>();
				item.parentChatView = this;
				item.loadData(module);
				chatFriendItemList.Add(item);
			}
			friendGrid.Reposition();
			// The private chat badge shows only while this view is closed, so it is asked again now.
			MessageManger.sendMessage("tipLogoPrivateChatCall", null);
		}

		void OnDestroy()
		{
			MessageManger.remove("chat_private_msg_notify_response", gameObject);
		}

		/// <summary>
		/// Marks the tapped friend as the one chatted with.
		/// </summary>
		public void selectFriendFunc(ChatFriendItem item)
		{
			if (selectedFriend != null)
				selectedFriend.showSelectSprite(false);
			selectedFriend = item;
			item.showSelectSprite(true);
			showMessages();
		}

		private void showMessages()
		{
			msgLabel.text = string.Empty;
			List<MessageModule> messages;
			if (GameData.Instance.privateChatMessageList.TryGetValue(selectedFriend.friendInfoModule.friendName, out messages))
			{
				foreach (MessageModule module in messages)
				{
					msgLabel.text += module.content + "\n";
					module.isRead = true;
				}
			}
			selectedFriend.showNewMsgSprite();
		}

		private void onChatPrivateMsgNotifyResponse(object[] datas)
		{
			foreach (ChatFriendItem item in chatFriendItemList)
				item.showNewMsgSprite();
			if (selectedFriend != null)
				showMessages();
		}

		public void onSendBtnClick()
		{
			if (selectedFriend == null || msgInput.value.Length == 0)
				return;
			ServiceManager.Instance().messageService.playerSendMsgRequest(1, msgInput.value, selectedFriend.friendInfoModule.friendId);
			msgInput.value = string.Empty;
		}

		public void onCloseBtnClick()
		{
			Singleton<SceneManger>.Instance.exit("prefabs/chat/ChatViewPrefab");
		}
	}
}
