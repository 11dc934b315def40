/*
 * Tabbed social window that hosts three child panels and shows one at a time, swapping the visible
 * tab buttons and rotating a direction indicator to match. A caller may choose the starting tab
 * with loadData before Unity's own Start runs; the isStarted flag makes setup run once, whichever
 * call comes first. While the view exists it listens for two messages. A mail item click opens a
 * separate mail content panel, and a private chat notice toggles a tip icon from shared game
 * state. OnDestroy removes both listeners.
 */
using UnityEngine;
using com.welnora;
using com.welnora.module;
using com.welnora.module.user;
using com.welnora.module.prop;
using com.welnora.view.mail;
using com.welnora.view.friend;
using com.welnora.view.chat;

namespace com.welnora.view.social{
public class SocialView : BaseMonoBehaviour {
	
	
	/// <summary>
	/// Values start at 1, so Type_好友 is 2 and Type_聊天 is 3.
	/// </summary>
	public enum PanelType{
		Type_邮件=1,
		Type_好友,
		Type_聊天,
	}
	
	PanelType currentPanelType = PanelType.Type_邮件;
	
	private MailPanel mailPanel;
	private MailContentPanel mailContentPanel;
	private FriendPanel friendPanel;
	private ChatWorldPanel chatWorldPanel;
	
	private UISprite directionSprite;
	
	private UISprite btnMail;
	private UISprite btnFriend;
	private UISprite btnChat;
	
	private UISprite friendNewTipLogo;
	
	
	Quaternion quaternion;
	/// <summary>
	/// Set after the first Start call so that a second call, from loadData or from Unity, skips
	/// setup. Once it is set, loadData only stores the type, and the shown tab stays as it is until
	/// showPanel runs again.
	/// </summary>
	bool isStarted;
	
	
	void Start () {
		
		if(!isStarted){
			
			initData();
			
			initUI();
			
			initEvent();
			
		}
		
		isStarted = true;
		
	}
	
	public void loadData(PanelType panelType){
		currentPanelType = panelType;
		
		Start ();
	}
	
	void initData(){
		
		UISprite sprite_obj = transform.Find("Sprite").GetComponent<UISprite>();
		
		mailPanel = sprite_obj.transform.Find("mailPanel").GetComponent<MailPanel>() ;
		
		// Found on the root rather than under Sprite, and showPanel never touches it, so switching
		// tabs does not hide it.
		mailContentPanel = transform.Find("mailContentPanel").GetComponent<MailContentPanel>() ;
		
		friendPanel = sprite_obj.transform.Find ("friendPanel").GetComponent<FriendPanel>() ;
		
		chatWorldPanel = sprite_obj.transform.Find ("chatWorldPanel").GetComponent<ChatWorldPanel>();
		
		UIPanel panel = sprite_obj.transform.Find("Panel").GetComponent<UIPanel>() ;
		
		directionSprite = panel.transform.Find ("directionSprite").GetComponent<UISprite>();
		
		btnMail = panel.transform.Find("btnMail").GetComponent<UISprite>() ;
		btnFriend = panel.transform.Find ("btnFriend").GetComponent<UISprite>() ;
		btnChat = panel.transform.Find ("btnChat").GetComponent<UISprite>() ;
		
		friendNewTipLogo = panel.transform.Find ("friendNewTipLogo").GetComponent<UISprite>() ;
		
		// A copy of the indicator's starting rotation. showPanel replaces it through eulerAngles
		// before applying it, so the starting x and y tilt gives way to a pure z rotation.
		quaternion = directionSprite.transform.localRotation ;
		
	}
	
	void initUI(){
		showPanel () ;
		// Passing null works here because the handler ignores its argument and reads only the
		// shared flag.
		onChatPrivateNotice(null);
	}
	
	void initEvent(){
		
		MessageManger.addMessage ("mail_item_click", new CallFun (msgMailItemClick) , this.gameObject , GameData.high_priority );
		
		//好友
		MessageManger.addMessage("tipLogoPrivateChatNotice",new CallFun(onChatPrivateNotice),this.gameObject,GameData.high_priority) ;
		
	}
	
	void OnDestroy(){
		
		MessageManger.remove ("mail_item_click" , this.gameObject , GameData.high_priority);
		
		//好友
		MessageManger.remove("tipLogoPrivateChatNotice",this.gameObject,GameData.high_priority) ;
		
	}

	/// <summary>
	/// Each branch shows its own panel and hides its own tab button while showing the other two. It
	/// also sets the indicator's z angle: -65 degrees for Type_邮件, 0 for Type_好友 and 65 for
	/// Type_聊天.
	/// </summary>
	void showPanel(){
		
		if(currentPanelType == PanelType.Type_邮件){
			mailPanel.gameObject.SetActive(true);
			
			friendPanel.gameObject.SetActive(false);
			chatWorldPanel.gameObject.SetActive(false);
			
			btnMail.gameObject.SetActive(false);
			btnFriend.gameObject.SetActive(true);
			btnChat.gameObject.SetActive(true);
			
			quaternion.eulerAngles = new Vector3(0,0,-65) ;
			
			
		}else if (currentPanelType == PanelType.Type_好友){
			mailPanel.gameObject.SetActive(false);
			
			friendPanel.gameObject.SetActive(true);
			chatWorldPanel.gameObject.SetActive(false);
			
			btnMail.gameObject.SetActive(true);
			btnFriend.gameObject.SetActive(false);
			btnChat.gameObject.SetActive(true);
			
			quaternion.eulerAngles = new Vector3(0,0,0) ;
			
		}else if (currentPanelType == PanelType.Type_聊天){
			mailPanel.gameObject.SetActive(false);
			friendPanel.gameObject.SetActive(false);
			
			chatWorldPanel.gameObject.SetActive(true);
			
			
			btnMail.gameObject.SetActive(true);
			btnFriend.gameObject.SetActive(true);
			btnChat.gameObject.SetActive(false);
			
			
			quaternion.eulerAngles = new Vector3(0,0,65) ;
			
		}
		
		
		directionSprite.transform.localRotation = quaternion;
	}
	
	public void onTabBtnClick(){
		GameObject obj = UICamera.currentTouch.current ;
		// The touched object is matched by button name. A touch on anything else keeps the current
		// type and only redraws it.
		if(obj.name == btnMail.name ){
			currentPanelType = PanelType.Type_邮件;
		}else if( obj.name == btnFriend.name ){
			currentPanelType = PanelType.Type_好友;
		}else if( obj.name == btnChat.name){
			currentPanelType = PanelType.Type_聊天;
		}
		
		showPanel();
	}
	
	private void msgMailItemClick(object[] obj){
		
		// The first element of the message payload carries the selected mail as a MailModule.
		com.welnora.module.mail.MailModule mailModule = obj[0] as com.welnora.module.mail.MailModule ; 
		
		mailContentPanel.loadData(mailModule);
		
		mailContentPanel.gameObject.SetActive(true);
		
	}
		
	 private void onChatPrivateNotice(object[] obj){
		
		 if(GameData.Instance.gameState.isFriendNewTipLogoShow){
		 	friendNewTipLogo.gameObject.SetActive(true);
		 }else{
		 	friendNewTipLogo.gameObject.SetActive(false);
		 }
			
		}

	public void onCloseBtnClick(){
		
		Singleton<SceneManger>.Instance.exit ("prefabs/social/SocialViewPrefab");
	}
	
}

}
