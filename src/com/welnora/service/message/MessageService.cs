/*
 * Sends chat and shield requests and files incoming chat messages by scope. A 2701 notice is
 * turned into a MessageModule and stored in GameData. Scopes 0 and 2 go to the world chat list,
 * and scope 1 goes to a private list for each sender, keyed by formName. Scopes 0 and 3 also go to
 * the radio list, and each of these stores is followed by a broadcast. Replies to 2700 and 2705
 * change nothing here.
 */
using System.Collections.Generic;
using com.welnora.service;
using com.welnora.module.message;
using LitJson;

namespace com.welnora.service.message
{
	public class MessageService : BaseService
	{
		public MessageService ()
		{
			//玩家发送消息响应
			codes[0] = 2700;
			//玩家接收消息通知
			codes[1] = 2701;
			//玩家屏蔽消息响应
			codes[2] = 2705;
			
		}
		
		public override void onReceiveData (JsonData data)
		{
			int code = int.Parse (data ["code"].ToString ());
			if (code == 2700) {
				//发送消息响应
			} else if (code == 2701) {
				onPlayerReceiveMsgNotify (data);
			} else if (code == 2705) {
				
			}
			
		}
		
		
		/// <summary>
		/// 玩家发送消息请求
		/// </summary>
		public void playerSendMsgRequest (int scope, string content, string toRoleId)
		{
			RequestData requestData = new RequestData ();
			requestData.param.Add ("scope", scope);
			requestData.param.Add ("content", content);
			requestData.param.Add ("toRoleId", toRoleId);
			requestData.code = 2700.ToString ();
			sendData (requestData);
		}
		
		/// <summary>
		/// 玩家屏蔽消息请求
		/// </summary>
		public void playerShieldMsgRequest (bool shieldMsg)
		{
			RequestData requestData = new RequestData ();
			requestData.param.Add ("shieldMsg", shieldMsg);
			requestData.code = 2705.ToString ();
			sendData (requestData);
		}
		
		
		/// <summary>
		/// 玩家接收消息通知
		/// </summary>
		private void onPlayerReceiveMsgNotify (JsonData data)
		{
			JsonData _content = data ["content"];
			
			
			MessageModule _messageModule = GameData.Instance.moduleFactory.createMessageModule (_content);
			// A scope-0 message passes both this test and the later radio test. It lands in the
			// world chat list and in the radio list and triggers both broadcasts. Scope 3 reaches
			// only the radio list, and any other scope value is stored nowhere.
			if (_messageModule.scope == 0 || _messageModule.scope == 2) {
				//世界/战斗聊天广播
				GameData.Instance.worldChatMessageModuleList.Add (_messageModule);
				MessageManger.sendMessage ("chat_world_msg_notify_response", null);
			} else if (_messageModule.scope == 1) {
				//私聊聊天广播
				Dictionary<string, List<MessageModule>> _messageModuleDir = GameData.Instance.privateChatMessageList;
				List<MessageModule> _privateChatMessageModuleList = null;
				// The sender's list is created on their first private message; later messages are
				// appended to it in arrival order.
				if (_messageModuleDir.ContainsKey (_messageModule.formName)) {
					_privateChatMessageModuleList = _messageModuleDir [_messageModule.formName];
					_privateChatMessageModuleList.Add (_messageModule);
				} else {
					_privateChatMessageModuleList = new List<MessageModule> ();
					_privateChatMessageModuleList.Add (_messageModule);
					_messageModuleDir.Add (_messageModule.formName, _privateChatMessageModuleList);
				}
				// Private broadcasts carry the message itself, while the world and radio
				// broadcasts send null.
				MessageManger.sendMessage ("chat_private_msg_notify_response", _messageModule);
				MessageManger.sendMessage("tipLogoPrivateChatCall", _messageModule);
			}
			if (_messageModule.scope == 0 || _messageModule.scope == 3) {
				//世界/战斗喇叭广播
				GameData.Instance.worldRadioMessageModuleList.Add (_messageModule);
				MessageManger.sendMessage ("radio_world_msg_notify_response", null);
			}
		}
		
		
	}
}
