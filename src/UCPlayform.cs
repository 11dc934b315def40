/*
 * Adapter between the game and the UCSDK wrapper, implementing IPlatformAdapter as a
 * MonoBehaviour. Requests are passed to UCSDK with this GameObject's name and a callback method
 * name. The SDK replies by calling initCallback, userCallback, payCallback, exitCallback or
 * cancelUpdateApkCallback with a string result, and these turn the result into MessageManger
 * messages such as platformSdkInitState and platformSdkLoginSuccess. _hasInited and _hasLogined
 * gate init and login: login runs only after init, and a failed init or some login results reset
 * the flags so the call can be repeated.
 */
using UnityEngine;
using LitJson;

public class UCPlayform : MonoBehaviour, IPlatformAdapter
{
	private bool _hasInited;
	private bool _hasLogined;
	private bool isExit = false;

	public static string payBackUrl;

	private string uid;

	void Start()
	{
		// In the Windows and OSX editors the SDK is not started automatically.
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
			init();
	}

	public void init(System.Object data = null)
	{
		Debug.Log("======initinitinit=========");
		if (_hasInited) return;
		_hasInited = true;
		UCSDK.Instance.init(gameObject.name, "initCallback");
	}

	public void login()
	{
		if (!_hasInited || _hasLogined)
		 	return;

		UCSDK.Instance.login(gameObject.name, "userCallback");
		
		// The flag is set as soon as the request is sent, not when userCallback reports success.
		// userCallback clears it for its retry and logout codes.
		_hasLogined = true;
	}
	public void exitSDK()
	{
		UCSDK.Instance.exit(gameObject.name, "exitCallback");
	}
	public void logout()
	{
		MessageManger.sendMessage("backToLoginView");
		UCSDK.Instance.logout("logout");
	}
	/// <summary>
	/// money and diamond are truncated to int, so 6.9 is sent as 6. title fills two parameters, and
	/// orderId and pid are not forwarded.
	/// </summary>
	public void pay(float money,float diamond,string serverId,string orderId,string roleId = null,string pid = null,string title = "")
	{
		UCSDK.Instance.pay(gameObject.name, "payCallback", (int)money,title,(int)diamond,title,serverId,roleId,payBackUrl);
	}
	public void showCenter()
	{
	}
	public void setRoleData(JsonData data)
	{
		if (data == null) return;
		string id = data["id"].ToString();
		// uid is set by userCallback. Before any login it is null, and uid+"" gives an empty
		// string.
		string uid_tmp = uid+"";
		string name = data["name"].ToString();
		int level = int.Parse(data["level"].ToString());
		int sid = 0;
		// A server id such as "S12" or "s12" loses its first character and parses as 12. A missing
		// key or a non-numeric remainder is swallowed and leaves sid at 0, so the rest of the role
		// data is still sent.
		try
		{
		string sidTmp = data["sId"].ToString();
		if (sidTmp.Contains("S") || sidTmp.Contains("s"))
			sidTmp = sidTmp.Substring(1);
		sid = int.Parse(sidTmp);
		}
		catch (System.Exception xx)
		{
		}
		string serverName = data["sName"].ToString();
		int money = int.Parse(data["diamond"].ToString());
		int vip = int.Parse(data["vip"].ToString());
		int crTime = int.Parse(data["createTime"].ToString());
		string union = "无帮派";
		int crServerTime = GameData.Instance.serverIime;
		UCSDK.Instance.setExtData(id, uid_tmp, name, level, sid, serverName,money , vip, union, crServerTime, crTime);
	}

	public void doPlatformFunc(string key, System.Object data)
	{

	}

	public void balance()
	{
		
	}
	
	public void initCallback(string result)
	{
		Debug.Log ("initCallback result:"+result);
		int code = int.Parse (result);
		Debug.Log("initCallback result22222:"+code);
		Debug.Log ("initCallback 33333:"+(112501 == code));

		// Only 112501 takes the success path. Any other code clears _hasInited so init can run
		// again.
		if (112501 == code) {
			Debug.Log ("init success");
			MessageManger.sendMessage ("platformSdkInitState", true);
		}else{
			Debug.Log ("init fail");
			_hasInited = false;
			MessageManger.sendMessage ("platformSdkInitState", false);
		}
	}
	
	void userCallback(string result)
	{
		Debug.Log ("userCallback result:"+result);

		string[] ss = result.Split('|');
		int code = int.Parse(ss[0]);

		// The result has the form code|value. On 112501 the second field becomes both account id
		// and account name and is sent on as "sid=<value>".
		if (112501 == code) {
			
			string sid = ss[1];
			string name = ss[1];
			uid = sid;
			GameData.Instance.accountId =uid+"";
			GameData.Instance.accountName = name+"";
			string str = "sid="+sid;
			MessageManger.sendMessage ("platformSdkLoginSuccess", str);
		}
		else if (112500 == code) {
			
			// Clearing the flag lets login() pass its guard and reissue the request at once.
			_hasLogined = false;
			login();
		}
		else if (160105 == code) {
			// Resetting here lets a later login() go through after the logout event.
			_hasLogined = false;
			MessageManger.sendMessage("logoutEvent");
		}
	}
	
	void payCallback(string result)
	{
		Debug.Log ("payCallback result:"+result);

		JsonData jsonData = JsonMapper.ToObject(result);
		// Unlike the other callbacks, the pay result arrives as JSON with a resultCode field. The
		// outcome is only logged.
		int code = (int)jsonData["resultCode"];

		if (code == 112501) {
			Debug.Log ("pay success");
		}else{
			Debug.Log ("pay fail");
		}
	}
	
	public void updateApk(string updateUrl,string oldVersion,string newVersion) {
		Debug.Log("=======更新apk了updateApk======" + updateUrl);
		UCSDK.Instance.updateApk(updateUrl,gameObject.name, "cancelUpdateApkCallback",oldVersion,newVersion);
	}
	
	public void cancelUpdateApkCallback(string result) {
		Debug.Log("=======更新apk了cancelUpdateApkCallback======" + result);
		
		// Both "1" and "2" quit the game; any other result leaves it running.
		if (result == "1") {
	            onGameExit();
	        } else if (result == "2") {
	            // 退出游戏
	            onGameExit();
	        }
	}
	
	void exitCallback(string result)
	{
		Debug.Log ("exitCallback result:" + result);

		int code = int.Parse (result);
		// 112107 and 112108 both release SDK resources and quit; other codes are ignored.
		if (code == 112107) {
			Debug.Log ("UCSDK.CHANNEL_EXIT");
			onGameExit();
		} else if (code == 112108) {
			Debug.Log ("UCSDK.CHANNEL_EXIT");
			onChannelExit ();
		}
	}

	void onGameExit()
	{
		Debug.Log ("onGameExit");
		UCSDK.Instance.releaseResource();
		Application.Quit();
	}

	void onChannelExit()
	{
		Debug.Log ("onDestroy");
		UCSDK.Instance.releaseResource();
		Application.Quit();
	}

	/// <summary>
	/// One Escape press sends one exit request. isExit stays set until the key is released, so
	/// holding the key does not resend it.
	/// </summary>
	void Update()
	{
		if (!isExit) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				isExit = true;
				UCSDK.Instance.exit(gameObject.name, "exitCallback");
			}
		} else {
			if (Input.GetKeyUp(KeyCode.Escape))
				isExit = false;
		}
	}
}
