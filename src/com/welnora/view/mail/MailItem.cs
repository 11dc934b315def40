/*
 * One row of the mail list. Awake caches its widgets, and loadData fills the title, content,
 * remaining time and type icon from a MailModule. Clicking an unread row sends a view request,
 * lowers the player's new-mail count and broadcasts mail_state_message. Every click switches the
 * row to the read background and broadcasts mail_item_click with the mail.
 */
using UnityEngine;
using com.welnora.module.mail;
namespace com.welnora.view.mail
{
	public class MailItem : MonoBehaviour
	{
		private UIButton thisSprite;
		private UISprite stateLogoSprite;
		private UILabel  titleLabel;
		private UILabel detailLabel;
		private UILabel timeLabel;

		public MailModule  mailModule;

		void Awake ()
		{
			initData ();

		}

		private void initData ()
		{
			thisSprite = transform.GetComponent<UIButton>();
			stateLogoSprite = transform.Find("stateLogoSprite").GetComponent<UISprite>();
			titleLabel = transform.Find("titleLabel").GetComponent<UILabel>();
			detailLabel = transform.Find("detailLabel").GetComponent<UILabel>();
			timeLabel = transform.Find("timeLabel").GetComponent<UILabel>();
		}

		public void loadData (MailModule module)
		{
			mailModule = module;
			initUI ();
		}

		private void initUI ()
		{

			// Read mail gets the read background; unread rows keep the prefab's default sprite.
			if (mailModule.isRead) {
				thisSprite.normalSprite = "social_mail_bgb";
			}

			titleLabel.text = mailModule.title;
			detailLabel.text=mailModule.content;
			TimerUtil timerUtil = new TimerUtil ();

			// Same expiry rule as the detail panel: 0 means expired, and fewer than 86400 seconds
			// left turns the text red.
			if (mailModule.expireTime == 0) {
				timeLabel.text = "[FF0000]已过期[-]";
			} else {
				int time = mailModule.expireTime - GameData.Instance.serverIime;
				timeLabel.text = "剩余" + timerUtil.getRemainTime (time);

				if (time < 86400) {
					timeLabel.text = "[FF0000]" + timeLabel.text + "[-]";
				}
			}

			// Type 1 shows no icon, while types 2 and 3 each get their own icon; other types leave
			// the icon as the prefab set it.
			if (mailModule.mailType == 1) {
			
				stateLogoSprite.gameObject.SetActive (false);
			
			}else if(mailModule.mailType ==2){
				stateLogoSprite.gameObject.SetActive (true);

				stateLogoSprite.spriteName="social_icon_haoyou";
			}else if(mailModule.mailType ==3){

				stateLogoSprite.gameObject.SetActive (true);

				stateLogoSprite.spriteName="social_icon_liwu";
			}


		}

		public void onItemClick ()
		{
			// Only unread mail sends the view request and lowers newMailCount.
			if (!mailModule.isRead) {
				
				ServiceManager.Instance().mailService.mailViewRequest(mailModule.mailId);
				GameData.Instance.playerInfo.newMailCount --;
				MessageManger.sendMessage("mail_state_message", null);
			}
			
			thisSprite.normalSprite = "social_mail_bgb";
			MessageManger.sendMessage ("mail_item_click", new object[]{mailModule});
		}
	}

}
