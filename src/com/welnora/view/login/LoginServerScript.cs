/*
 * Drives the server-selection panel at login. Start caches the child widgets, shows the stored
 * user name, and fetches the server list over HTTP from GameData.serverList. The JSON list is
 * parsed into ServerModule entries and reversed. The current server is then taken from the
 * "serverId" saved in PlayerPrefs, falling back to the first entry. Each server gets a cloned grid
 * item whose click makes it current, redraws the header and hides the list. updateCurrentServer
 * writes the choice back to PlayerPrefs. onBtnClick connects the login socket to the current
 * server's host and port unless none is set or its status is 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using com.welnora.module.game;
using core.utils;
namespace com.welnora.view.login
{

	public class LoginServerScript : MonoBehaviour
	{
		//account
		private UISprite nameSprite;
		private UILabel nameLabel;

		//servers
		private UIButton serverSprite;
		private UILabel serverNameLabel;
		private UILabel serverNumLabel;
		private UILabel serverStatusLabel;
		private UISprite startBtnSprite;

		private UIScrollView scrollView;
		private UIGrid grid;
		private UISprite changeBtnSprite;//切换账号

		private UIButton itemSprite;//服务器logo

		private UISprite serversTipSprite;

		private TweenPosition nameSpriteTP;
		private TweenPosition serverSpriteTP;
		private TweenPosition serversTipSpriteTP;

		private List<ServerModule> serverModuleList;
		private ServerModule currentServerModule = null;

		public LoginScript loginScript = null;
		/// <summary>
		/// isShow records whether the list was last asked to show. onHideFinish deactivates the
		/// list only while it is false, so a show requested before a hide finishes keeps the list
		/// visible.
		/// </summary>
		bool isShow;

		void Start ()
		{
			initData ();
			initUI ();
		}

		private void initData ()
		{
			UIPanel panel = this.transform.Find ("Panel").GetComponent<UIPanel> ();

			nameSprite = panel.transform.Find ("nameSprite").GetComponent<UISprite> ();
			nameLabel = nameSprite.transform.Find ("nameLabel").GetComponent<UILabel> ();
			changeBtnSprite = nameSprite.transform.Find ("changeBtnSprite").GetComponent<UISprite> ();


			serverSprite = panel.transform.Find ("serverSprite").GetComponent<UIButton> ();
			serverNameLabel = serverSprite.transform.Find ("serverNameLabel").GetComponent<UILabel> ();
			serverNumLabel = serverSprite.transform.Find ("numLabel").GetComponent<UILabel> ();
			serverStatusLabel = serverSprite.transform.Find ("statusLabel").GetComponent<UILabel> ();
			startBtnSprite = panel.transform.Find ("startBtnSprite").GetComponent<UISprite> ();
		
			serversTipSprite = panel.transform.Find ("serversTipSprite").GetComponent<UISprite> ();
			scrollView = serversTipSprite.transform.Find ("itemScrollView").GetComponent<UIScrollView> ();
			grid = scrollView.transform.Find ("UIGrid").GetComponent<UIGrid> ();
			itemSprite = serversTipSprite.transform.Find ("itemSprite").GetComponent<UIButton> ();


			//动画－－－－－－－－－－
			nameSpriteTP = nameSprite.transform.GetComponent<TweenPosition> ();
			serverSpriteTP = serverSprite.transform.GetComponent<TweenPosition> ();
			serversTipSpriteTP = serversTipSprite.transform.GetComponent<TweenPosition> ();
		
			serverModuleList = new List<ServerModule> ();

		}

		private void initUI ()
		{
			itemSprite.gameObject.SetActive (false);
			// The stored name is URL-escaped, so it is decoded before display; for example, "%20"
			// becomes a space.
			nameLabel.text = WWW.UnEscapeURL (PlayerPrefs.GetString ("userName"));

			StartCoroutine (getWebData ());

		}

		private IEnumerator getWebData ()
		{

			WWW www = new WWW (GameData.serverList);
			yield return www;
			// On a network error nothing is built, so currentServerModule stays null and
			// onBtnClick only alerts.
			if (www.isDone && 
				www.error == null) {
				Debug.Log ("Server List : " + www.text);

				JsonData datas = JsonUtil.ToObject (www.text);
				initServerData (datas);
			
				showServers ();
				updateCurrentServer ();
			}

		}

		private void initServerData (JsonData datas)
		{
			for (int i = 0; i < datas.Count; i++) {

				JsonData obj = datas [i];
				ServerModule serverModule = new ServerModule ();
				serverModule.host = obj ["host"].ToString ();
				// A non-numeric port or status makes int.Parse throw, which ends the coroutine
				// before any server is shown.
				serverModule.port = int.Parse (obj ["port"].ToString ());
				serverModule.name = obj ["name"].ToString ();
				serverModule.serverid = obj ["serverid"].ToString ();
				serverModule.status = int.Parse (obj ["status"].ToString ());
			
				serverModuleList.Add (serverModule);
			}
			// Reversing makes the last server in the JSON index 0, which is the default pick and
			// the item given num 1. For example, [s1, s2, s3] becomes [s3, s2, s1].
			serverModuleList.Reverse ();
		
			getCurrentServer ();

		}


		private void showServers ()
		{
			for (int i = 0; i < serverModuleList.Count; i++) {

				ServerModule serverModule = serverModuleList [i];
				GameObject go = NGUITools.AddChild (grid.gameObject, itemSprite.gameObject);
				UISprite objSprite = go.transform.GetComponent<UISprite> ();

				// The item's name holds its list index as text, which the click handler parses to
				// find its module.
				objSprite.name = i + string.Empty;


				go.gameObject.SetActive (true);
				// num is 1-based, so only the first item qualifies for the "new" badge in
				// showServerData.
				showServerData (objSprite, serverModule, i + 1);

				UIEventListener.Get (objSprite.gameObject).onClick = 
					delegate(GameObject target) {

					// The module is read from the list by the item's name index rather than the
					// captured loop variable.
					serverModule = serverModuleList [int.Parse (objSprite.name)];
					currentServerModule = serverModule;
					updateCurrentServer ();
				
					hideServersTipSprite ();
				};

			}
			grid.Reposition ();
			scrollView.ResetPosition ();
		}

		private void getCurrentServer ()
		{

			string serverId = PlayerPrefs.GetString ("serverId");

			if (serverId == null || serverId == string.Empty) {
				// With no saved id, the first entry after reversal becomes current.
				currentServerModule = serverModuleList [0];
			} else {

				for (int i = 0; i < serverModuleList.Count; i++) {

					ServerModule serverModule = serverModuleList [i];
					// The loop does not break, so if several servers share the saved id, the last
					// match in list order wins.
					if (serverModule.serverid == serverId) {

						currentServerModule = serverModule;
					}


				}

				// A saved id that matches no server falls back to the first entry, provided the
				// list is not empty.
				if (currentServerModule == null && serverModuleList.Count > 0) {
					currentServerModule = serverModuleList [0];
				}

			}

		}

		private void showServerData (UISprite obj, ServerModule serverModule, int num)
		{

			UILabel numLabel = obj.transform.Find ("numLabel").GetComponent<UILabel> ();
			UILabel nameLabel = obj.transform.Find ("nameLabel").GetComponent<UILabel> ();
			UILabel statusLabel = obj.transform.Find ("statusLabel").GetComponent<UILabel> ();
			UISprite statusLogoSprite = obj.transform.Find ("statusLogoSprite").GetComponent<UISprite> ();
			numLabel.text = serverModule.serverid;
			nameLabel.text = serverModule.name;
			statusLabel.text = getStatus (serverModule.status);

			// NGUI markup "[b][rrggbb]...[-][/b]" bolds and tints the text. Status 2 uses c8c8c8,
			// status 7 uses ffe639, and every other status uses ccdc7c, each with its own item
			// sprite.
			if (serverModule.status == 2) {
				obj.spriteName = "login_btn_qu_3"; 
				nameLabel.text = "[b][c8c8c8]" + nameLabel.text + "[-][/b]";
				statusLabel.text = "[b][c8c8c8]" + statusLabel.text + "[-][/b]";
			} else if (serverModule.status == 7) {
				obj.spriteName = "login_btn_qu_1"; 
				nameLabel.text = "[b][ffe639]" + nameLabel.text + "[-][/b]";
				statusLabel.text = "[b][ffe639]" + statusLabel.text + "[-][/b]";
			} else {
				obj.spriteName = "login_btn_qu_2"; 
				nameLabel.text = "[b][ccdc7c]" + nameLabel.text + "[-][/b]";
				statusLabel.text = "[b][ccdc7c]" + statusLabel.text + "[-][/b]";
			}

			// Badge precedence: the saved server gets the "zuijin" badge, then status 7 gets
			// "hot", then the first item gets "new". Any other item hides its badge, and since
			// each item is a fresh clone, no badge is reset elsewhere.
			string serverMid = PlayerPrefs.GetString ("serverId");
			if (serverModule.serverid == serverMid) {
				statusLogoSprite.spriteName = "login_btn_qu_1_zuijin";

			} else if (serverModule.status == 7) {
				statusLogoSprite.spriteName = "login_btn_qu_1_hot";
			} else if (num == 1) {
				statusLogoSprite.spriteName = "login_btn_qu_1_new";
			} else {
				statusLogoSprite.gameObject.SetActive (false);
			}
			statusLogoSprite.MakePixelPerfect ();
		}

		/// <summary>
		/// Maps status codes 1 through 7 to display text, with 1 and 5 giving the same text. Any
		/// other code returns an empty string.
		/// </summary>
		private string getStatus (int status)
		{

			string result = string.Empty;

			switch (status) {
			case 1:
				result = "流畅";
				break;
			
			case 2:
				result = "维护";
				break;
			case 3:
				result = "测试";
				break;
			case 4:
				result = "关闭";
				break;
			case 5:    
				result = "流畅";
				break;
			case 6: 
				result = "正常";
				break;
			case 7: 
				result = "爆满";
				break;
			}

			return result;

		}

		/// <summary>
		/// Uses the same colour rule as the list items but with the "b"-suffixed header sprites.
		/// Saving serverId here is what preselects this server next time and gives it the recent
		/// badge.
		/// </summary>
		private void updateCurrentServer ()
		{

			serverNameLabel.text = currentServerModule.name;
			serverNumLabel.text = currentServerModule.serverid;
			serverStatusLabel.text = getStatus (currentServerModule.status);

			if (currentServerModule.status == 2) {
		
				serverSprite.normalSprite = "login_btn_qu_3b"; 
				serverNameLabel.text = "[b][c8c8c8]" + serverNameLabel.text + "[-][/b]";
				serverStatusLabel.text = "[b][c8c8c8]" + serverStatusLabel.text + "[-][/b]";
			} else if (currentServerModule.status == 7) {
				serverSprite.normalSprite = "login_btn_qu_1b"; 
				serverNameLabel.text = "[b][ffe639]" + serverNameLabel.text + "[-][/b]";
				serverStatusLabel.text = "[b][ffe639]" + serverStatusLabel.text + "[-][/b]";
			} else {
				serverSprite.normalSprite = "login_btn_qu_2b"; 
				serverNameLabel.text = "[b][ccdc7c]" + serverNameLabel.text + "[-][/b]";
				serverStatusLabel.text = "[b][ccdc7c]" + serverStatusLabel.text + "[-][/b]";
			}
		
			PlayerPrefs.SetString ("serverId", currentServerModule.serverid);
		}

		public void onBtnClick ()
		{

			// Status 2 blocks connecting with an alert; a null currentServerModule means no server
			// is loaded yet, so an alert asks for one and nothing is connected.
			if (currentServerModule == null) {
				GameTools.alert ("请选择服务器！");
				return;
			}
			if (currentServerModule != null && currentServerModule.status == 2) {
				GameTools.alert ("服务器正在维护中。。。");
				return;
			}

			ServiceManager.Instance ().loginService.socketConnect (currentServerModule.host, currentServerModule.port);
		}

		public void showServersTipSprite ()
		{
			serversTipSprite.gameObject.SetActive (true);
			isShow = true;
			// The panel is activated before the tween plays so the slide-in is visible.
			serversTipSpriteTP.Play ();
		}

		public void hideServersTipSprite ()
		{
			isShow = false;
			// Only the reverse tween plays here; deactivation is left to onHideFinish, which
			// checks isShow first.
			serversTipSpriteTP.PlayReverse ();

		}

		public void onHideFinish ()
		{
			
			if (isShow) {
				return;
			}
		
			serversTipSprite.gameObject.SetActive (false);
		}

		public void onChangeBtnClick ()
		{
			nameSpriteTP.PlayReverse ();
			serverSpriteTP.PlayReverse ();
			// Reverses both slide tweens, then exits this prefab 0.8 seconds later through Invoke
			// by method name.
			Invoke ("onChangeBtnFinish", 0.8F);
		}

		private void onChangeBtnFinish ()
		{
		
			Singleton<SceneManger>.Instance.exit ("prefabs/loginServer/LoginServerPrefab");
		}

	}

}
