using UnityEngine;
using com.welnora.module.message;

namespace com.welnora.view.chat
{
	/// <summary>
	/// The world chat tab of the social screen; SocialView shows and hides it. Each world message
	/// is a row cloned from the hidden label template, redrawn when a world message arrives.
	/// </summary>
	public class ChatWorldPanel : MonoBehaviour
	{
		private UILabel itemLabel;
		private UIScrollView scrollView;
		private UIGrid uiGrid;

		void Start()
		{
			itemLabel = transform.Find("itemLabel").GetComponent<UILabel>();
			scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
			uiGrid = scrollView.transform.Find("UIGrid").GetComponent<UIGrid>();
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
