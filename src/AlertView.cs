/*
 * Listens for alert, error, confirm, guide and tip messages through MessageManger and shows each
 * as a popup cloned from a template panel under this object. Start runs three steps in order: find
 * the templates, hide them, then register the handlers. Alerts, errors and tips get a new clone
 * per message, so several can be on screen at once, and each clone destroys itself after a tween
 * or a click. Only one confirm dialog can be open at a time, guarded by currentConfirm. Guide
 * prompts queue in guideList and show one at a time; destroyGuide drops the head and shows the
 * next.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertView : MonoBehaviour 
{
	/// <summary>
	/// Template panels found by child name in initData. They are only cloned through
	/// NGUITools.AddChild; each clone is activated after it is created.
	/// </summary>
	private UIPanel alertPanel;
	private UIPanel errorPanel;
	private UIPanel confirmPanel;
	private UIPanel guidePanel;
	private UIPanel tipPanel;
	private UIPanel iconTipPanel;
	
	/// <summary>
	/// Open confirm clone. While it is non-null, showConfirm returns early; closeConfirmPanel
	/// clears it.
	/// </summary>
	private GameObject currentConfirm;
	/// <summary>
	/// Clone showing guideList[0], or null when no guide is shown.
	/// </summary>
	private GameObject currentGuide;
	
	/// <summary>
	/// Callback taken from guideList[0][1] and run by guideBtnClick.
	/// </summary>
	private CallFun guideCallFun;
	/// <summary>
	/// Queue of guide message arrays; the head is the prompt on screen.
	/// </summary>
	private List<object[]> guideList;
	private UILabel confirmLabel;
	private int countIndex;
	private float time;
	private Transform bgSprite;
	
	/// <summary>
	/// Compared with the integer in datas[3] of a tip message. The first member is 1 and the rest
	/// follow as 2, 3 and 4.
	/// </summary>
	public enum TipDirection
	{
		Tip_左=1,
		Tip_右,
		Tip_上,
		Tip_下		
	}
	
	
	/// <summary>
	/// fromVec3 is where an error clone starts its slide; toVec3 is where alerts sit and where
	/// errors end up.
	/// </summary>
	private Vector3 fromVec3 = new Vector3(0, -390, 0);
	private Vector3 toVec3 = new Vector3(0,0,0);
	private string[] msges = {"服", "务", "器", "链", "接", "中", ".", ".",  "."};
	private int maxCount = 3;
	
	// Use this for initialization
	void Start () 
	{
		// initUI and initEvent use the panels that initData finds, so initData must run first.
		initData();		
		initUI();
		initEvent();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	private void initData()
	{
		// A template missing under its exact child name makes Find return null, and the
		// GetComponent call then throws.
		alertPanel = transform.Find("alertPanel").GetComponent<UIPanel>();
		errorPanel = transform.Find("errorPanel").GetComponent<UIPanel>();
		confirmPanel = transform.Find("confirmPanel").GetComponent<UIPanel>();
		guidePanel = transform.Find("guidePanel").GetComponent<UIPanel>();
		tipPanel = transform.Find("tipPanel").GetComponent<UIPanel>();
		iconTipPanel = transform.Find("iconTipPanel").GetComponent<UIPanel>();
		
		guideList = new List<object[]>();
		
		// Added to the guide template once, so every guide clone instantiated from it carries the
		// component too.
		GameObject effect = guidePanel.transform.Find("zhujiemian14_tanchuang").gameObject;
		effect.AddComponent<UIParticleAllChildren>();
	}
	
	private void initUI()
	{
		alertPanel.gameObject.SetActive(false);
		errorPanel.gameObject.SetActive(false);
		confirmPanel.gameObject.SetActive(false);
		guidePanel.gameObject.SetActive(false);
		tipPanel.gameObject.SetActive(false);
	}
	
	private void initEvent()
	{
		// Each handler is registered with this gameObject and 100000, and OnDestroy passes the
		// same pair to remove it.
		MessageManger.addMessage("alert_alert_message", new CallFun(showAlert), gameObject, 100000);
		MessageManger.addMessage("alert_error_message", new CallFun(showError), gameObject, 100000);
		MessageManger.addMessage("alert_confirm_message", new CallFun(showConfirm), gameObject, 100000);
		MessageManger.addMessage("alert_server_fulled_message", new CallFun(showServerFulled), gameObject, 100000);
		MessageManger.addMessage("alert_guide_message", new CallFun(showGuide), gameObject, 100000);
		MessageManger.addMessage("alert_tip_message", new CallFun(showTip), gameObject, 100000);
		MessageManger.addMessage("alert_iconTip_message", new CallFun(showIconTip), gameObject, 100000);
	}
	
	private void OnDestroy()
	{
		MessageManger.remove("alert_alert_message", gameObject, 100000);
		MessageManger.remove("alert_error_message", gameObject, 100000);
		MessageManger.remove("alert_confirm_message", gameObject, 100000);
		MessageManger.remove("alert_guide_message", gameObject, 100000);
		MessageManger.remove("alert_tip_message", gameObject, 100000);
		MessageManger.remove("alert_iconTip_message", gameObject, 100000);
	}
	
	private void showServerFulled(object[] senders)
	{
		showAlert(new string[1]{"服务器繁忙，请稍后再登陆！"});
	}
	
	/// <summary>
	/// datas[0] is the text. The clone stays fully visible for 1 s, fades out over the next 1 s and
	/// is then destroyed, so it lasts about 2 s.
	/// </summary>
	private void showAlert(object[] datas)
	{
		string msg = datas[0].ToString();
		
		GameObject currentPanel = NGUITools.AddChild(gameObject, alertPanel.gameObject);
		currentPanel.SetActive(true);
		currentPanel.transform.localPosition = toVec3;
		
		UILabel contentLabel = currentPanel.transform.Find("contentLabel").GetComponent<UILabel>();
		contentLabel.text = msg;

		// Begin starts a 1 s tween to alpha 1; setting delay and to afterwards turns it into a
		// fade to 0 after a 1 s wait.
		TweenAlpha ta = TweenAlpha.Begin(currentPanel, 1, 1);
		ta.delay = 1;
		ta.to = 0;
		ta.method = UITweener.Method.Linear;
		ta.style = UITweener.Style.Once;
		EventDelegate.Add(ta.onFinished, () =>
		{ 
			ta = null;
			NGUITools.Destroy(currentPanel);
		});
	}
	
	/// <summary>
	/// The clone slides from y -390 to 0 in 0.2 s, waits 0.5 s, fades over 1 s and is destroyed,
	/// about 1.7 s in total.
	/// </summary>
	private void showError(object[] datas)
	{
		string msg = datas[0].ToString();
		
		GameObject currentPanel = NGUITools.AddChild(gameObject, errorPanel.gameObject);
		currentPanel.SetActive(true);
		currentPanel.transform.localPosition = fromVec3;
		
		UILabel contentLabel = currentPanel.transform.Find("contentLabel").GetComponent<UILabel>();
		contentLabel.text = msg;
		
		TweenPosition tp = TweenPosition.Begin(currentPanel, 0.2f, fromVec3);
		tp.to = toVec3;
		tp.method = UITweener.Method.Linear;
		tp.style = UITweener.Style.Once;
		EventDelegate.Add(tp.onFinished, () =>
		{ 
			tp = null;
				TweenAlpha ta = TweenAlpha.Begin(currentPanel, 1, 1);
				ta.delay = 0.5f;
				ta.to = 0;
				ta.method = UITweener.Method.Linear;
				ta.style = UITweener.Style.Once;
				EventDelegate.Add(ta.onFinished, () =>
				{ 
					ta = null;
					NGUITools.Destroy(currentPanel);
					
				});
		});
	}
	
	private void showConfirm(object[] datas)
	{
		if(currentConfirm != null)
		{
			return;
		}
				
		
		currentConfirm = NGUITools.AddChild(gameObject, confirmPanel.gameObject);		
		bgSprite = currentConfirm.transform.Find("bgSprite");
		UIEventListener.Get(bgSprite.gameObject).onClick = onConfirmBgClick;
		
		confirmLabel = currentConfirm.transform.Find("msg").GetComponent<UILabel>();
		
		currentConfirm.SetActive(true);		
		
		time = 1.5f / msges.Length;
		maxCount = 3;
		
		confirmLabel.text = string.Empty;
		
		// Resets the shared session connect counter each time the dialog opens.
		GameData.Instance.gameSetting.sessionConnectCount = 0;
		
        confirmLabel.text = "服务器连接失败！";
	}
	
	/// <summary>
	/// If the login scene is loaded, this closes the dialog and sends relogin_event. Otherwise it
	/// leaves every scene and enters the login scene without calling closeConfirmPanel.
	/// </summary>
	private void onConfirmBgClick(GameObject go)
	{
		if(Singleton<SceneManger>.Instance.hasScene("prefabs/login/LoginPrefab"))
		{
			closeConfirmPanel();
			MessageManger.sendMessage("relogin_event");
			
			return;
		}
				
		Singleton<SceneManger>.Instance.exitAllScene();
		Singleton<SceneManger>.Instance.enter("prefabs/login/LoginPrefab", (int)GameLayer.MAPLAYER, false, null, true);		
	}
	
	/// <summary>
	/// Destroys the clone and sets currentConfirm to null, so a later confirm message can open a
	/// new dialog.
	/// </summary>
	private void closeConfirmPanel()
	{
		CancelInvoke("showConfirmLabel");
        NGUITools.Destroy(confirmLabel);
		NGUITools.Destroy(currentConfirm);
		NGUITools.Destroy(currentConfirm.gameObject);
		currentConfirm = null;
	}
	
	public void confirmBtn1Click()
	{	
		Application.Quit();
	}
	
	/// <summary>
	/// Returns to the login scene, resets the connect counter and sends socket_connect.
	/// </summary>
	public void confirmBtn2Click()
	{	
		Singleton<SceneManger>.Instance.exitAllScene();
		Singleton<SceneManger>.Instance.enter("prefabs/login/LoginPrefab", (int)GameLayer.MAPLAYER, false, null, true);
		
		GameData.Instance.gameSetting.sessionConnectCount = 0;
		
		MessageManger.sendMessage("socket_connect");		
	}
	
	public void confirmClose()
	{		
		NGUITools.Destroy(currentConfirm);
	}
	
	private void showGuide(object[] datas)
	{
		// datas holds [0] the text and [1] the CallFun of the confirm; null shows the next queued
		// prompt. A prompt that comes while another is shown waits in guideList.
		if(datas != null)
		{
			// Example: messages A then B arrive. A is shown and B waits. A click runs A's
			// callback, and destroyGuide removes A and calls showGuide(null), which shows B.
			guideList.Add(datas);
		}
		
		if(currentGuide != null || guideList.Count == 0)
		{
			return;
		}
		
		currentGuide = NGUITools.AddChild(gameObject, guidePanel.gameObject);
		currentGuide.SetActive(true);
		// Element [0] is used as the text and [1] as the callback; a non-CallFun value at [1]
		// gives a null callback.
		currentGuide.transform.Find("contentLabel").GetComponent<UILabel>().text = guideList[0][0].ToString();
		guideCallFun = guideList[0][1] as CallFun;
	}
	
	public void guideBtnClick()
	{
		// The prompt is destroyed even when it has no callback.
		if(guideCallFun != null)
		{
			guideCallFun();
		}
		
		destroyGuide();
	}
	
	
	public void destroyGuide()
	{
		// Does nothing when no prompt is shown, so the queue head is removed only after its prompt
		// has been displayed.
		if(currentGuide)
		{
			NGUITools.Destroy(currentGuide.gameObject);
			currentGuide = null;
			guideCallFun = null;
			
			guideList.RemoveAt(0);
			
			showGuide(null);
		}
	}
	
	public void dropGuides()
	{
		if(currentGuide)
		{
			// Keeps only the shown head so that destroyGuide removes it and leaves the queue
			// empty. Example: with 3 queued, RemoveRange(1, 2) leaves 1, and destroyGuide removes
			// it.
			guideList.RemoveRange(1, guideList.Count - 1);
		}
		
		destroyGuide();
	}
	
	private void showTip(object[] datas)
	{
		// Layout: [0] sprite name, [1] text, [2] anchor GameObject, [3] direction as an integer
		// string, [4] UIAtlas or null.
		string icon = datas[0].ToString();
		string msg = datas[1].ToString();
		GameObject parentGo = datas[2] as GameObject;
		int direction = int.Parse(datas[3].ToString());		
		UIAtlas uiAtlas_icon = (UIAtlas)datas[4];
		
		Vector3 pos = parentGo.transform.localPosition;
		Transform boxGo = parentGo.transform.parent;
		int count = 0;
		// Adds the x and y of the local positions of the anchor and every ancestor, ignoring scale
		// and rotation. Example: anchor (10,20) under parent (100,-50) under a root at (0,0) gives
		// (110,-30).
		while(boxGo)       
		{
			count++;
			pos.x = pos.x + boxGo.transform.localPosition.x;
			pos.y = pos.y + boxGo.transform.localPosition.y;
			
			boxGo = boxGo.parent;
			
		}
		
		GameObject currentPanel = NGUITools.AddChild(gameObject, tipPanel.gameObject);		
		currentPanel.SetActive(true);
		
		UISprite blackBgSprite = currentPanel.transform.Find("blackBgSprite").GetComponent<UISprite>();
		UISprite tipSprite = currentPanel.transform.Find("tipSprite").GetComponent<UISprite>();
		UISprite bgSprite = tipSprite.transform.Find("bgSprite").GetComponent<UISprite>();
		UISprite iconSprite = bgSprite.transform.Find("iconSprite").GetComponent<UISprite>();
		UILabel contentLabel = bgSprite.transform.Find("contentLabel").GetComponent<UILabel>();
		UISprite logoSprite = tipSprite.transform.Find("logoSprite").GetComponent<UISprite>();
		
		logoSprite.transform.localScale = new Vector3(0, 0, 0);
		TweenScale.Begin(logoSprite.gameObject, 0.3f, new Vector3(1, 1, 1));
		
		if(uiAtlas_icon != null)
		{
			iconSprite.atlas = uiAtlas_icon;
		}
		
		// The label height is read before the text is set, so the background grows by the label's
		// change. Example: label 30 to 90, background 200 to 260.
		int current_height = contentLabel.height;		
		int full_height = bgSprite.height;
		
		tipSprite.transform.localPosition = pos;
		
		
		iconSprite.spriteName = icon;
		contentLabel.text = msg;
		bgSprite.height = bgSprite.height + contentLabel.height - current_height;
		
		// Directions 2, 4 and 3 each move the background to a fixed offset; 1 or any other value
		// keeps the template's position.
		if(direction == (int)TipDirection.Tip_右)
		{
			bgSprite.transform.localPosition = new Vector3(297, 0, 0);
		}
		else if(direction == (int)TipDirection.Tip_下)
		{
			bgSprite.transform.localPosition = new Vector3(-151, -122, 0);
		}
		else if(direction == (int)TipDirection.Tip_上)
		{
		   bgSprite.transform.localPosition = new Vector3(0, 121, 0);
		}
		
		// Tips have no timer; a click on the dark backdrop fades the clone to alpha 0 in 0.5 s and
		// then destroys it.
		UIEventListener.Get(blackBgSprite.gameObject).onClick = delegate(GameObject go) 
		{			
			TweenAlpha ta = TweenAlpha.Begin(currentPanel, 0.5f, 0);			
			ta.SetOnFinished(new EventDelegate.Callback(
			() => 
			{
				NGUITools.Destroy(currentPanel);
			}));
		};
	}
	
	private void showIconTip(object[] senders)
	{
		// Layout: [0] atlas or null, [1] sprite name, [2] text, and an optional [3] level text;
		// the `as` casts give null for values of the wrong type.
		UIAtlas atlas = senders[0] as UIAtlas;
		string icon = senders[1] as string;
		string tipMsg = senders[2] as string;
		
		string levelTxt = string.Empty;
		
		if(senders.Length > 3)
		{
			levelTxt = senders[3] as string;
		}
		
		GameObject currentPanel = NGUITools.AddChild(gameObject, iconTipPanel.gameObject);		
		currentPanel.SetActive(true);
		
		UISprite blackBgSprite = currentPanel.transform.Find("blackBgSprite").GetComponent<UISprite>();
		UISprite tipSprite = currentPanel.transform.Find("tipSprite").GetComponent<UISprite>();
		
		UILabel tipLabel = tipSprite.transform.Find("contentLabel").GetComponent<UILabel>();
		UISprite iconBgSprite = tipLabel.transform.Find("bgSprite").GetComponent<UISprite>();
		UISprite iconSprite = iconBgSprite.transform.Find("iconSprite").GetComponent<UISprite>();
		UILabel levelSprite = iconSprite.transform.FindChild("levelLabel").GetComponent<UILabel>();
		UISprite logoSprite = tipSprite.transform.Find("logoSprite").GetComponent<UISprite>();
		
		logoSprite.transform.localScale = new Vector3(0, 0, 0);
		TweenScale.Begin(logoSprite.gameObject, 0.3f, new Vector3(1, 1, 1));
		
		if(atlas != null)
			iconSprite.atlas = atlas;
		
		iconSprite.spriteName = icon;
		tipLabel.text = tipMsg;
		
		// Without a fourth element, the level label keeps the text it had in the template.
		if(senders.Length > 3)
			levelSprite.text = levelTxt;
		
		// Dismissed the same way as a tip: a backdrop click fades the clone and then destroys it.
		UIEventListener.Get(blackBgSprite.gameObject).onClick = delegate(GameObject go) 
		{			
			TweenAlpha ta = TweenAlpha.Begin(currentPanel, 0.5f, 0);			
			ta.SetOnFinished(new EventDelegate.Callback(
			() => 
			{
				NGUITools.Destroy(currentPanel);
			}));
		};
	}
}
