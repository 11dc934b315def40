/*
 * One entry in the chat friend list. Awake resolves the child widgets. loadData stores the friend
 * record, then draws the online background, name, rank label and rank icon, and finally checks for
 * unread messages. The unread dot depends only on the last message stored under the friend's name
 * in the shared private-chat dictionary. A click hands this entry to parentChatView, which must be
 * set before any click.
 */
using UnityEngine;
using System.Collections.Generic;
using com.welnora.module.message;

namespace com.welnora.view.chat {
public	class ChatFriendItem:MonoBehaviour
	{
		private UISprite thisSprite;
		//绑定ui
		private UILabel nameLabel;
		private UILabel levelLabel;
		private UISprite levelLogoSprite;
		private UISprite selectSprite;
        private UISprite newMsgSprite;

        //数据
        private Dictionary<string, List<MessageModule>> privateChatMessageList { get { return GameData.Instance.privateChatMessageList; } }
		public ChatView parentChatView;
		public	com.welnora.module.friend.FriendInfoModule  friendInfoModule;

		void Awake ()
		{
			initData();
		}

		private void initData()
		{
            thisSprite = transform.GetComponent<UISprite>();
            nameLabel= transform.Find("nameLabel").GetComponent<UILabel>();
			levelLabel= transform.Find("levelLabel").GetComponent<UILabel>();
			levelLogoSprite= transform.Find("levelLogoSprite").GetComponent<UISprite>();
			selectSprite= transform.Find("selectSprite").GetComponent<UISprite>();
            newMsgSprite = transform.Find("newMsgSprite").GetComponent<UISprite>();
        }
		public		void	loadData (com.welnora.module.friend.FriendInfoModule module )
		{
			this.friendInfoModule=module;
			initUI();
		}

		private		void	initUI()
		{
            // Online friends get one background sprite and offline friends get the other.
            thisSprite.spriteName = friendInfoModule.isOnline ? "social_friends_bgc" : "social_friends_bge";
            nameLabel.text=friendInfoModule.friendName;
            levelLabel.text=friendInfoModule.militaryRank+"";
            // The rank number is appended to the icon name; for example, rank 5 uses
            // icon_militaryranks_5.
            levelLogoSprite.spriteName="icon_militaryranks_"+friendInfoModule.militaryRank;
            // The dot is hidden first because showNewMsgSprite changes it only when the friend has
            // a key in the dictionary.
            newMsgSprite.gameObject.SetActive(false);

            showNewMsgSprite();
        }

        /// <summary>
        /// Only the most recent message decides: if it is non-null and unread the dot is shown,
        /// otherwise it is hidden. For a friend with no key, the dot keeps its current state.
        /// </summary>
        public void showNewMsgSprite() {
            if (privateChatMessageList.ContainsKey(friendInfoModule.friendName)) {
                List<MessageModule> privateChatMessages = privateChatMessageList[friendInfoModule.friendName];
                MessageModule msgModule = privateChatMessages[privateChatMessages.Count-1];
                if (msgModule != null && (msgModule.isRead == false))
                {
                    newMsgSprite.gameObject.SetActive(true); 
                }
                else {
                    newMsgSprite.gameObject.SetActive(false); 
                }
            }
        }

        public void onItemClick()
		{
			parentChatView. selectFriendFunc(this);
		}

		public	void	showSelectSprite(bool isShow)
		{
			if(isShow)
			{
				selectSprite.gameObject.SetActive(true);
			}
			else
			{
				selectSprite.gameObject.SetActive(false);
			}
		}
	}
}
