using UnityEngine;
using com.welnora.module.message;

namespace com.welnora.view.chat
{
	/// <summary>
	/// The world chat tab of the social screen; SocialView shows and hides it. Each world message
	/// is a row cloned from the hidden label template, redrawn when a world message arrives. The
	/// text field's line goes to the world (scope 0); the switch shields world chat.
	/// </summary>
	public class ChatWorldPanel : MonoBehaviour
	{
		private UILabel itemLabel;
		private UIScrollView scrollView;
		private UIGrid uiGrid;
		private UIInput msgInput;
		private UIToggle shieldToggle;

		void Start()
		{
			itemLabel = transform.Find("itemLabel").GetComponent<UILabel>();
			scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
			uiGrid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
			msgInput = transform.Find("msgInput").GetComponent<UIInput>();
			shieldToggle = transform.Find("shieldToggle").GetComponent<UIToggle>();
			shieldToggle.value = GameData.Instance.playerInfo.shieldMsg;
			EventDelegate.Add(shieldToggle.onChange, onShieldChange);
			MessageManger.addMessage("chat_world_msg_notify_response", onChatWorldMsgNotifyResponse, gameObject);
			showItems();
		}

		void OnDestroy()
		{
			MessageManger.remove("chat_world_msg_notify_response", gameObject);
		}

		private void onChatWorldMsgNotifyResponse(object[] datas)
		{
			showItems();
		}

		public void onSendBtnClick()
		{
			if (msgInput.value.Length == 0)
				return;
			ServiceManager.Instance().messageService.playerSendMsgRequest(0, msgInput.value, null);
			msgInput.value = string.Empty;
		}

		private void onShieldChange()
		{
			GameData.Instance.playerInfo.shieldMsg = shieldToggle.value;
			ServiceManager.Instance().messageService.playerShieldMsgRequest(shieldToggle.value);
		}

		private void showItems()
		{
			while (uiGrid.transform.childCount > 0)
				NGUITools.Destroy(uiGrid.transform.GetChild(0).gameObject);
			foreach (MessageModule module in GameData.Instance.worldChatMessageModuleList)
			{
				GameObject row = NGUITools.AddChild(uiGrid.gameObject, itemLabel.gameObject);
				row.SetActive(true);
				row.GetComponent<UILabel>().text = "[b][91EE75]" + module.formName + "[-]：" + module.content + "[/b]";
			}
			uiGrid.Reposition();
			scrollView.ResetPosition();
		}
	}
}
