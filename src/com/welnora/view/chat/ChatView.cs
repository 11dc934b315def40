using UnityEngine;

namespace com.welnora.view.chat
{
	/// <summary>
	/// The chat screen: its friend rows call selectFriendFunc when tapped.
	/// </summary>
	public class ChatView : MonoBehaviour
	{
		private ChatFriendItem selectedFriend;

		/// <summary>
		/// Marks the tapped friend as the one chatted with.
		/// </summary>
		public void selectFriendFunc(ChatFriendItem item)
		{
			if (selectedFriend != null)
				selectedFriend.showSelectSprite(false);
			selectedFriend = item;
			item.showSelectSprite(true);
		}
	}
}
