/*
 * Adapter between the game and the YYBSDK/Msdk login and payment layer, implementing
 * IPlatformAdapter as a MonoBehaviour. init reports success on its own right after YYBSDK.init,
 * while login hands control to the SDK, which delivers its results as JSON strings to the
 * On...Notify methods. OnLoginNotify is the main path: it parses Msdk.LoginRet into ret and picks
 * out the tokens for the login platform. It then stores the account in GameData and posts
 * platformSdkLoginSuccess or relogin events. Payment and balance calls are coroutines that build
 * GET requests against the static yybPay and yybBalance addresses from ret, openkey and the zone
 * id, so they depend on an earlier successful login. Most other notifications only record a
 * summary in message.
 */
using UnityEngine;
using System.Collections;

public class YingYongBaoPlatform : MonoBehaviour ,IPlatformAdapter
{
	private bool _hasInited;
	private bool _hasLogined;
	/// <summary>
	/// This is 1 while a first Escape press waits for a second one. exitCDFun returns it to 0 after
	/// two seconds.
	/// </summary>
	private int exitCD;
	private bool isExit = false;
	
	/// <summary>
	/// Base addresses for the pay and balance requests, set from outside. requestPay and getBalance
	/// append the query string after "?".
	/// </summary>
	public static string yybPay;
	public static string yybBalance;
	
	private string uid;
	
	/// <summary>
	/// message, showView and loginState are only written in this class, as text status by the
	/// notify handlers.
	/// </summary>
	private string message;
	private string showView;
	
	private string loginState;
	
	/// <summary>
	/// The last parsed login result. requestPay and getBalance read open_id, pf and pf_key from it,
	/// so they need OnLoginNotify to have stored a parsable result first.
	/// </summary>
	private Msdk.LoginRet ret = null;

	/// <summary>
	/// Set on login to the access token of the active platform and sent as openkey by both the pay
	/// and balance requests.
	/// </summary>
	private string openkey;
	private string qqAccessToken = null;
	private string qqPayToken = null;
	private string wxAccessToken = null;
	private string wxRefreshToken = null;
	
	/// <summary>
	/// The Msdk platform of the last OnLoginNotify. It decides which tokens are read and which
	/// session parameters are appended.
	/// </summary>
	private int platform;

	void Start()
	{
		loginState = "未登陆";
		message = "";
		showView = "Main";
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
			init();
	}

	public void init(System.Object data = null)
	{
		Debug.Log("=====unity platform=init()=========");

		if (_hasInited) return;
		_hasInited = true;
		YYBSDK.Instance.init();
		// Nothing waits for an SDK callback. The success code is passed straight to initCallback,
		// so platformSdkInitState true is sent as soon as init runs.
		initCallback(112501 +"");
	}

	public void login()
	{
		if (!_hasInited || _hasLogined)
		 	return;

		YYBSDK.Instance.login();
		
		// The flag is set on request. OnLoginNotify clears it when the login fails.
		_hasLogined = true;
	}

	public void exitSDK()
	{
		
	}
	public void logout()
	{
		MessageManger.sendMessage("backToLoginView");
		_hasLogined = false;
		YYBSDK.Instance.logout();
	}
	public void pay(float money,float diamond,string serverId,string orderId,string roleId = null,string pid = null,string title = "")
	{
		// The amount is multiplied by 100 and truncated, so money 6.5 is sent as 650. diamond is
		// truncated, and title fills two parameters.
		YYBSDK.Instance.pay(gameObject.name, "payCallback",(int)(money*100),title,(int)diamond,title,"1","");
	}
	public void showCenter()
	{
	}
	public void setRoleData(LitJson.JsonData data)
	{
	}
	public void doPlatformFunc(string key, System.Object data)
	{
	}
	public void initCallback(string result)
	{
		Debug.Log("unityPlatform initCallback(): " + result);
		int code = int.Parse (result);
		Debug.Log("nityPlatform initCallback()222: " + code);
		if (112501 == code) {
			Debug.Log ("init success");
			MessageManger.sendMessage ("platformSdkInitState", true);
		}else{
			Debug.Log ("init fail");
			_hasInited = false;
			MessageManger.sendMessage ("platformSdkInitState", false);
		}
	}
	
/////// 以下是腾讯接入相关				
		public void OnLoginNotify(string jsonRet)
		{
			Debug.Log ("OnLoginNotifyfuu");

			string toastStr = "";
			string message = "";
			// The result is kept in the field, so later pay and balance requests use whatever was
			// parsed last.
			ret = Msdk.LoginRet.ParseJson(jsonRet);

			bool isLogin = false;
	
			// On a failed parse the method returns before the relogin checks, so no event is sent
			// and _hasLogined stays set.
			if (null == ret) {
	        		 toastStr = "登陆失败";
		           	 return;
	       		}
			else {
				// Flag 2005 shares the success branch with 0. Flag -2 only records the
				// description. Flags 2000, 2001, 2002, 2004 and any other value take the default
				// branch, which also logs out of the SDK.
				switch (ret.flag) {
					case 2005:
								case 0:
           							platform = ret.platform;
									Debug.Log ("========platform====="+"::="+platform);
									toastStr = "QQ登陆成功";
									if(platform == Msdk.ePlatform.WX){
										 toastStr = "微信登陆成功";
									}else if(platform == Msdk.ePlatform.QQ){
										 toastStr = "QQ登陆成功";
									}else if(platform == 3){
										 toastStr = "大厅登陆成功";
									}
									isLogin = true;
									message = ret.ToString();
									break;

								case -2:
									toastStr = "自动登陆失败" ;

									message = ret.desc;
									break;
				case 2000:
				case 2001:
				case 2002:
				case 2004:

						default:
								toastStr = "登陆失败";
								isLogin = false;
								message = ret.desc;
								YYBSDK.Instance.logout();
								break;
						}
 			}

			Debug.Log (toastStr + ";message:" + message);
			// Both account id and account name are set to user_id.
			if(isLogin){
				string uidTmp = ret.user_id.ToString();
				string name = uidTmp;
				uid = uidTmp;
				GameData.Instance.accountId =uid+"";
				GameData.Instance.accountName = name+"";
				System.Collections.Generic.List<Msdk.TokenRet> tokens = ret.token;
				Msdk.TokenRet accessToken = null;
				
				string token = "";
				// For WX, the access token becomes openkey but the refresh token goes into the
				// login string. For QQ, the access token is used for both, and the pay token is
				// kept for requestPay. On any other platform, token stays empty and
				// platformSdkLoginSuccess is still sent.
				if(platform==Msdk.ePlatform.WX){
					foreach(Msdk.TokenRet tokenTmp in tokens){
						if(tokenTmp.type == Msdk.Coder.eCode_WX_AccessToken){
							accessToken = tokenTmp;
							wxAccessToken = tokenTmp.value;
						}else if(tokenTmp.type == Msdk.Coder.eCode_WX_RefreshToken){
							wxRefreshToken = tokenTmp.value;
						}
					}
					openkey = wxAccessToken;
					token = "openid=" + ret.open_id + "&openkey=" + wxRefreshToken;
				}else if(platform==Msdk.ePlatform.QQ){
					foreach(Msdk.TokenRet tokenTmp in tokens){
						if(tokenTmp.type == Msdk.Coder.eCode_QQ_AccessToken){
							accessToken = tokenTmp;
							qqAccessToken = tokenTmp.value;
						}else if(tokenTmp.type == Msdk.Coder.eCode_QQ_PayToken){
							qqPayToken = tokenTmp.value;
						}
					}
					openkey = qqAccessToken;
					token = "openid=" + ret.open_id + "&openkey=" + qqAccessToken;
				}
			
				MessageManger.sendMessage ("platformSdkLoginSuccess", token);
			}else if(!isLogin){
				// Clearing the flag lets login() pass its guard again.
				_hasLogined = false;
			}

			// The not-installed and cancel codes raise an alert and a relogin event; any other
			// failed flag except -2 raises only the relogin event.
			if (ret.flag == Msdk.Coder.eCode_WX_NotInstall) {
				GameTools.alert("未安装微信");
			MessageManger.sendMessage ("relogin_event");
			}else if (ret.flag == Msdk.Coder.eCode_QQ_NotInstall) {
				GameTools.alert("未安装QQ");
			MessageManger.sendMessage ("relogin_event");
			}else if (ret.flag == Msdk.Coder.eCode_WX_UserCancel) {
				GameTools.alert("微信取消登陆");
			MessageManger.sendMessage ("relogin_event");
			}else if (ret.flag == Msdk.Coder.eCode_QQ_UserCancel) {
				GameTools.alert("QQ取消登陆");
			MessageManger.sendMessage ("relogin_event");
			}else if(ret.flag != -2 && !isLogin){
				MessageManger.sendMessage ("relogin_event");
			}                   
		}

		public void OnWakeupNotify(string jsonRet)
		{
			Debug.Log("OnWakeupNotify=" + jsonRet);
			Msdk.WakeupRet ret = Msdk.WakeupRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}


			// Flags Succ, 3002 and 3004 count as logged in and only update loginState and
			// showView. 3003 prompts a choice between two accounts, and any other flag asks for a
			// new login. In every parsed case message is overwritten with ret.ToString() at the
			// end.
			if (ret.flag == Msdk.eFlag.Succ|| ret.flag == 3002
				|| ret.flag == 3004) {
				Debug.Log("login success flag:" + ret.flag);

				// This local shadows the field, so a wakeup does not change the platform used by
				// pay and balance requests.
				int platform = ret.platform;

				if(Msdk.ePlatform.WX == platform ){	
					loginState = "微信登陆成功";	
					showView = "WX";			
				}else if(Msdk.ePlatform.QQ == platform){		
					loginState = "QQ登陆成功";	
					showView = "QQ";
				}else if(4 == platform){		//大厅
					loginState = "大厅登陆成功";	
					showView = "QQ";
				}
			} else if (ret.flag == 3003) {
				//异账号
				Debug.Log("diff account");
				showView = "DiffLogin";
				message = "异账号提示:你当前拉起的账号与你本地的账号不一致，请选择使用哪个账号登陆：";
               } else if (ret.flag == Msdk.eFlag.NeedLogin) {
				Debug.Log("need login");
				loginState = "登录失败";
				showView = "Main";
				message = "请重新登录";
			} else {
				Debug.Log("need login");
				loginState = "登录失败";
				showView = "Main";
				message = "请重新登录";
			}
					
		
			Debug.Log("==========OnWakeupNotify=============="+ret.ToString());
			message = ret.ToString();
		}
        
		public void OnRelationNotify(string jsonRet)
		{
			Debug.Log("OnRelationNotify=" + jsonRet);
			Msdk.RelationRet ret = Msdk.RelationRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}

			message = ret.ToString();
		}
        
		public void OnLocationNotify(string jsonRet)
		{
			Debug.Log("OnLocationNotify=" + jsonRet);
			Msdk.RelationRet ret = Msdk.RelationRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}

			message = ret.ToString();
		}

		public void OnLocationGotNotify(string jsonRet)
		{
			Debug.Log("OnLocationGotNotify=" + jsonRet);
			Msdk.LocationRet ret = Msdk.LocationRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}

			message = ret.ToString();
		}
        
		public void OnFeedbackNotify(string jsonRet)
		{
			Debug.Log("OnFeedbackNotify=" + jsonRet);
			// The input has the form flag|desc, so "0|ok" gives "flag=0 desc=ok". A missing '|' or
			// a non-numeric flag throws here, because there is no catch.
			int flag = int.Parse(jsonRet.Split('|')[0]);
			string desc = jsonRet.Split('|')[1];
			
			message = "flag=" + flag + " desc=" + desc;
		}
        
		public void OnADNotify(string jsonRet)
		{
			Debug.Log("OnADNotify=" + jsonRet);
			Msdk.ADRet ret = Msdk.ADRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}
			
			message = ret.ToString() + ret.scene;
		}
        
		public void OnADBackPressedNotify(string jsonRet)
		{
			Debug.Log("OnADBackPressedNotify=" + jsonRet);
			Msdk.ADRet ret = Msdk.ADRet.ParseJson(jsonRet);
			if(null == ret){
				message = "解析json失败，具体请看log日志";
				return;
			}
			
			message = ret.ToString();
	}
        
		public void OnCheckNeedUpdateInfo(string jsonRet)
		{
			Debug.Log("OnCheckNeedUpdateInfo=" + jsonRet);
			try
			{
				// Backslashes are stripped so that an escaped JSON string parses. A parse error or
				// a missing or mistyped field ends in the catch.
				jsonRet = jsonRet.Replace("\\","");
				LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonRet);
				int newApkSize = (int)jsonData["newApkSize"];;
				string newFeature = (string)jsonData["newFeature"];;
				int patchSize = (int)jsonData["patchSize"];;
				int status = (int)jsonData["status"];;
				string updateDownloadUrl = (string)jsonData["updateDownloadUrl"];;
				int updateMethod = (int)jsonData["updateMethod"];
				// With status 0, updateMethod 0, 1 or 2 sets message. Any other method leaves
				// message unchanged.
				if(status == 0) {
					if(updateMethod == 0) {
						message = "无更新包";
					}
					else if(updateMethod == 1) {
						message = "可进行全量更新, url=" + updateDownloadUrl + ", newApkSize=" + newApkSize + ", patchSize=" + patchSize;
					}
					else if(updateMethod == 2) {
						message = "可进行增量更新, url=" + updateDownloadUrl + ", newApkSize=" + newApkSize + ", patchSize=" + patchSize;
					}
				}
				else {
					message = status + " : 查询失败";
				}
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}

		public void OnDownloadAppStateChanged(string jsonRet)
		{
			Debug.Log("OnDownloadAppStateChanged=" + jsonRet);
			try
			{
				jsonRet = jsonRet.Replace("\\","");
				LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonRet);
				int state =  (int)jsonData["state"];
				int errorCode = (int)jsonData["errorCode"];
				string errorMsg = (string)jsonData["errorMsg"];

				// Success needs errorCode 0 together with state 0 or 4.
				if(errorCode == 0 && (state == 0 || state == 4)) {
					message = "下载完成";
				}
				else {
					message = "下载失败";
				}
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		public void OnDownloadAppProgressChanged(string jsonRet)
		{
			Debug.Log("OnDownloadAppProgressChanged=" + jsonRet);
			try
			{
				jsonRet = jsonRet.Replace("\\","");
				LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonRet);
				int receiveDataLen =  (int)jsonData["receiveDataLen"];
				int totalDataLen = (int)jsonData["totalDataLen"];

				// For example, 512 of 2048 bytes gives 51200 / 2048 = 25. Integer division
				// truncates, and a totalDataLen of 0 throws into the catch.
				long progress = receiveDataLen*100 / totalDataLen;
				message = "下载中，已完成 " + progress + "%";
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		public void OnDownloadYYBStateChanged(string jsonRet)
		{
			Debug.Log("OnDownloadYYBStateChanged=" + jsonRet);
			try
			{
				jsonRet = jsonRet.Replace("\\","");
				LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonRet);
				string url = (string)jsonData["url"];
				int state =  (int)jsonData["state"];
				int errorCode = (int)jsonData["errorCode"];
				string errorMsg = (string)jsonData["errorMsg"];
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}

		public void OnDownloadYYBProgressChanged(string jsonRet)
		{
			Debug.Log("OnDownloadYYBProgressChanged=" + jsonRet);
			try
			{
				jsonRet = jsonRet.Replace("\\","");
				LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(jsonRet);
				string url = (string)jsonData["url"];
				int receiveDataLen =  (int)jsonData["receiveDataLen"];
				int totalDataLen = (int)jsonData["totalDataLen"];
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		/// <summary>
		/// The group handlers share one shape: parse GroupRet and record its text, or record the
		/// parse-failure message if it is null or throws.
		/// </summary>
		public void OnQueryGroupInfoNotify(string jsonRet)
		{
			Debug.Log("OnQueryGroupInfoNotify=" + jsonRet);
			try
			{
				Msdk.GroupRet ret = Msdk.GroupRet.ParseJson(jsonRet);
				if(null == ret){
					message = "解析json失败，具体请看log日志";
					return;
				}
				
				message = ret.ToString();
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		public void OnBindGroupNotify(string jsonRet)
		{
			Debug.Log("OnBindGroupNotify=" + jsonRet);
			try
			{
				Msdk.GroupRet ret = Msdk.GroupRet.ParseJson(jsonRet);
				if(null == ret){
					message = "解析json失败，具体请看log日志";
					return;
				}
				
				message = ret.ToString();
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		public void OnUnbindGroupNotify(string jsonRet)
		{
			Debug.Log("OnUnbindGroupNotify=" + jsonRet);
			try
			{
				Msdk.GroupRet ret = Msdk.GroupRet.ParseJson(jsonRet);
				if(null == ret){
					message = "解析json失败，具体请看log日志";
					return;
				}
				
				message = ret.ToString();
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}
        
		public void OnQueryQQGroupKeyNotify(string jsonRet)
		{
			Debug.Log("OnQueryQQGroupKeyNotify=" + jsonRet);
			try
			{
				Msdk.GroupRet ret = Msdk.GroupRet.ParseJson(jsonRet);
				if(null == ret){
					message = "解析json失败，具体请看log日志";
					return;
				}
				
				message = ret.ToString();
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}

		}

		public void OnAddWXCardNotify(string jsonRet)
		{
			Debug.Log("OnQueryQQGroupKeyNotify=" + jsonRet);
			try
			{
				Msdk.GroupRet ret = Msdk.GroupRet.ParseJson(jsonRet);
				if(null == ret){
					message = "解析json失败，具体请看log日志";
					return;
				}
				
				message = ret.ToString();
			}
			catch
			{
				message = "解析json失败，具体请看log日志";
			}
		}

////////支付
	
	public void payCallback(string result)
	{
		Debug.Log ("payCallback result:" + result);

		// The result has the form code|amount. On 112501 the amount is passed to requestPay, so
		// "112501|650" starts requestPay(650). A missing second field throws.
		string[] ss = result.Split('|');
		int code = int.Parse(ss[0]);
		
		if (112501 == code) {			
			int payMoney = int.Parse(ss[1]);
			Debug.Log ("pay success:::::"+payMoney);
			StartCoroutine(requestPay(payMoney));
		}else{
			Debug.Log ("pay fail");
		}
	}
	
	IEnumerator requestPay (int payMoney)
	{
        	// The query is built from the stored login result, with amt set to the given amount.
        	// platform picks the session parameters, and QQ also adds the pay token.
        	string param = "openid=" + ret.open_id + "&openkey=" + openkey + "&pf=" + ret.pf + "&pfkey=" + ret.pf_key + "&zoneid=" + getZoneId()+ "&amt=" + payMoney;
		
		if(platform==Msdk.ePlatform.WX){
			param += "&session_id=hy_gameid&session_type=wc_actoken";
		}else if(platform==Msdk.ePlatform.QQ){
			param += "&pay_token=" + qqPayToken +"&session_id=openid&session_type=kp_actoken";
		}
		string reqUrl = yybPay + "?" + param;
        	Debug.Log ("=====requestPay request=============="+yybPay);

      		WWW requestData = new WWW(reqUrl);
       		// Waits for the WWW request to finish. The response is only logged.
       		yield return requestData;

        	Debug.Log ("=====requestPay=response===:"+requestData.text);
	}
	
	public void balance()
	{
		StartCoroutine(getBalance());
	}
	
	IEnumerator getBalance ()
	{
        	string param = "openid=" + ret.open_id + "&openkey=" + openkey + "&pf=" + ret.pf + "&pfkey=" + ret.pf_key + "&zoneid=" + getZoneId();
        	if(null !=qqPayToken && qqPayToken!= "")
            		param+= "&pay_token=" + qqPayToken;
		
		if(platform==Msdk.ePlatform.WX){
			param +="&session_id=hy_gameid&session_type=wc_actoken";
		}else if(platform==Msdk.ePlatform.QQ){
			param+= "&pay_token=" + qqPayToken +"&session_id=openid&session_type=kp_actoken";
		}
        	string reqUrl = yybBalance + "?" + param;
        	Debug.Log ("=====getBalance request=============="+yybBalance);

      		WWW requestData = new WWW(reqUrl);
       		yield return requestData;

        	Debug.Log ("=====getBalance==response==:"+requestData.text);
		
		// The response body must be a plain integer, and a non-numeric body throws. A positive
		// value starts requestPay with that amount; zero or less does nothing.
		int resMoney = int.Parse(requestData.text);
		if(resMoney>0){
			StartCoroutine(requestPay(resMoney));
		}
	}
	
	private string getZoneId ()
	{
		// Removes every uppercase S, so "S12" becomes "12". A lowercase s is kept.
		string zoneId = GameData.Instance.serverId.Replace("S","");
		return zoneId;
	}
	
	/// <summary>
	/// Logs out of the SDK before quitting, unlike the UC adapter, which releases resources.
	/// </summary>
	void onChannelExit()
	{
		Debug.Log ("onDestroy");
		YYBSDK.Instance.logout();
		Application.Quit();
	}

	/// <summary>
	/// The first Escape press shows the SDK exit prompt and opens a two-second window through
	/// exitCD. A second press inside that window cancels the timer and quits through onChannelExit.
	/// isExit then ignores Escape until the key is released.
	/// </summary>
	void Update()
	{
		if (!isExit) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if(exitCD == 0){
					YYBSDK.Instance.exit(gameObject.name, "再按一次退出BT战争");
					exitCD = 1;
					Invoke("exitCDFun",2f);
				}else{
					CancelInvoke("exitCDFun");
					exitCD = 0;
					isExit = true;
					onChannelExit();
				}
			}
		} else {
			if (Input.GetKeyUp(KeyCode.Escape))
				isExit = false;
		}

	}

	/// <summary>
	/// Counts exitCD down from 1 to 0, which closes the double-press window.
	/// </summary>
	void exitCDFun(){
		exitCD--;
		Debug.Log("--exitCDFun---------"+exitCD);
		if(exitCD<=0){
			CancelInvoke("exitCDFun");
		}
	}
	
	public void updateApk(string updateUrl,string oldVersion,string newVersion) {
		Debug.Log("=======更新apk了updateApk======" + updateUrl);
		// The update prompt goes through MISDK rather than YYBSDK, with cancelUpdateApkCallback
		// named as its callback.
		MISDK.Instance.updateApk(updateUrl,gameObject.name, "cancelUpdateApkCallback",oldVersion,newVersion);
	}
	
	public void cancelUpdateApkCallback(string result) {
		Debug.Log("=======更新apk了cancelUpdateApkCallback======" + result);
		
		// Both "1" and "2" quit through onChannelExit; any other result leaves the game running.
		if (result == "1") {
	            onChannelExit();
	        } else if (result == "2") {
	            // 退出游戏
	            onChannelExit();
	        }
	}
	
}
