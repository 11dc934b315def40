/*
 * Bridges the game to the LJSDK native SDK through IPlatformAdapter, and serves both the dl and
 * wdj platform keys. Requests pass this GameObject's name and a reply method name, and the replies
 * come back as JSON with a resultCode field. Login results only arrive after a successful init,
 * because initCallback is where userCallback is registered with the SDK. The _hasInited and
 * _hasLogined flags gate init and login and are cleared by failure replies. Results reach the game
 * through MessageManger events and GameData.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;

public class LengJingPlatform : MonoBehaviour ,IPlatformAdapter {
	static public string payBackUrl = null;
	
	private bool _hasInited;
	private bool _hasLogined;
    private bool isExit = false;
    private string uid;

	void Start ()
	{
		if(Application.platform!= RuntimePlatform.WindowsEditor&&Application.platform!= RuntimePlatform.OSXEditor){
			init();
		}
	}

	// 初始化
	public void init (object data=null) {
		// The flag is set before the request, so repeated calls made while init is pending return
		// here; a failed initCallback clears it.
		if(_hasInited)
			return;
			
		_hasInited = true;
        

        LJSDK.Instance.init(this.gameObject.name, "initCallback");
	}
	
	public void login () {
		if(!_hasInited || _hasLogined)
			return;

        // No reply method is named here; the answer goes to userCallback, which initCallback
        // registered.
        LJSDK.Instance.login("login");
        _hasLogined = true;
	}

    public void exitSDK()
    {
        LJSDK.Instance.exit(this.gameObject.name, "exitCallback");
    }

    public void logout()
    {
        LJSDK.Instance.logout("logout");
    }
    //商品价格，单位分
	//点数
	//角色帐户,服务器id+角色id
	//游戏订单号，唯一标识，必填
	//角色id
    //商品名称(透传参数)
    //商品描述(背包Title)
	//回调地址，选填
	public void pay (float money, float diamond, string serverId, string orderId, string roleId = null,string pid = null,string title = "") {
        // The account argument joins the server and role ids with '_': serverId "3" and roleId
        // "1001" give "3_1001", and a null roleId gives "3_". Money becomes fen by multiplying by
        // 100 and truncating.
        LJSDK.Instance.pay(this.gameObject.name, "payCallback", (int)(money*100), title, (int)diamond, title, serverId+"_"+ roleId, payBackUrl);
	}
	
	public void showCenter () {
	}

	public void setRoleData (JsonData data) {
		// Null data sends nothing; level, diamond and vip are parsed outside the try, so
		// non-integer text in any of them throws.
		if(data == null)
			return;
        //角色id
        string roleId = data["id"].ToString();
        //账号id
        string accountId = uid + "";
        //角色名
        string roleName = data["name"].ToString();
        //角色等级
        int roleLv = int.Parse(data["level"].ToString());
        int sss = 0;
        try
        {
            string sidd = data["sId"].ToString();
            // Any S or s drops the first character, so "S7" gives 7; a failed parse leaves sss at
            // 0 through the empty catch.
            if (sidd.Contains("S") || sidd.Contains("s"))
            {
                sidd = sidd.Substring(1);
            }
            sss = int.Parse(sidd);
        }
        catch (Exception e)
        {

        }
        //服务器id
        int serverId = sss;

        //服务器名字
        string serverName = data["sName"].ToString();
        //钻石
        int coinBalance = int.Parse(data["diamond"].ToString());
        //vip等级
        int vipLv = int.Parse(data["vip"].ToString());
        //角色性别
        string roleGender = "无帮派";
        LJSDK.Instance.setExtData(roleId, accountId, roleName, roleLv, serverId, serverName, coinBalance, vipLv, roleGender);
	}

    public void doPlatformFunc(string key, object data)
    {
    }

	private void initCallback(string result) {
		Debug.Log("initCallback result:"+result);

        JsonData resultData = JsonMapper.ToObject(result);
        // The cast expects resultCode to be a JSON integer. 112501 registers userCallback and
        // reports success; any other code clears _hasInited so init can be retried.
        int resultCode = (int)resultData["resultCode"];
        if (resultCode == 112501)
        {
            Debug.Log("init success");
            LJSDK.Instance.setUserCallback(this.gameObject.name, "userCallback");
            MessageManger.sendMessage("platformSdkInitState", true);
        }
        else
        {
            Debug.Log("init fail");
            _hasInited = false;
            MessageManger.sendMessage("platformSdkInitState", false);
        }
	}

	private void userCallback(string result) {
		Debug.Log("userCallback result:"+result);

        JsonData resultData = JsonMapper.ToObject(result);
        int resultCode = (int)resultData["resultCode"];
        // This is read before the code is checked, so every reply is expected to carry a data
        // object.
        JsonData userData = resultData["data"];
        if (resultCode == 112501)
        { 
            Debug.Log("onLoginSuccess:" + JsonMapper.ToJson(userData));
            string userName = (string)userData["userName"];
            uid = (string)userData["uid"];
            string channelCode = (string)userData["channelCode"];
            string productCode = (string)userData["productCode"];
            string token = (string)userData["token"];
            string channelUid = (string)userData["channelUid"];
            string customParams = (string)userData["customParams"];
            string channelLabel = (string)userData["channelLabel"];
            GameData.Instance.accountId = uid + "";
            GameData.Instance.accountName = userName + "";

            // Values are joined without escaping; e.g. uid u1, channel c1, token t1, product p1
            // and label l1 give "userId=u1&channel=c1&token=t1&productCode=p1&channelLabel=l1".
            string platInfo = "userId=" + uid + "&channel=" + channelCode + "&token=" + token + "&productCode=" + productCode + "&channelLabel=" + channelLabel;
            MessageManger.sendMessage("platformSdkLoginSuccess", platInfo);
        }
        else if (resultCode == 112500)
        {
            Debug.Log("onLoginFailed:" + JsonMapper.ToJson(userData));
            string detail = (string)userData["detail"];
            string customParams = (string)userData["customParams"];

            // A failed login clears the flag and requests login again at once.
            _hasLogined = false;
            login();
        }
        else if (resultCode == 160105)
        {
            Debug.Log("onLogout result:" + JsonMapper.ToJson(userData));

            // 160105 clears the flag and sends logoutEvent; any other code leaves _hasLogined set.
            _hasLogined = false;
            MessageManger.sendMessage("logoutEvent");
        }
	}

    private void payCallback(string result)
    {
        Debug.Log("payCallback result:" + result);

        JsonData resultData = JsonMapper.ToObject(result);
        // Both branches only log, so no pay result reaches the rest of the game.
        int resultCode = (int)resultData["resultCode"];
        if (resultCode == 112501)
        {
            Debug.Log("pay success");
        }
        else
        {
            Debug.Log("pay fail");
        }
    }
    public void balance()
    {
    }

    private void exitCallback(string result)
    {
        Debug.Log("exitCallback result:" + result);

        JsonData resultData = JsonMapper.ToObject(result);
        int resultCode = (int)resultData["resultCode"];
        JsonData exitData = resultData["data"];
        // 112107 and 112108 both release the SDK and quit; any other code leaves the game running.
        if (resultCode == 112107)
        {
            Debug.Log("LJSDK.CHANNEL_EXIT");
            onGameExit();
        }
        else if (resultCode == 112108)
        {
            Debug.Log("LJSDK.CHANNEL_EXIT");
            onChannelExit();
        }
    }

    private void onGameExit()//退出方法
    {
        Debug.Log("onGameExit");
        LJSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void onChannelExit()
    {
        Debug.Log("onChannelExit");
        LJSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void Update()
    {
        // Escape sends one exit request per press, because isExit is set on key down and cleared
        // on key up; exitCallback then decides whether to quit.
        if (!isExit && Input.GetKeyDown(KeyCode.Escape))//按下Back键，执行退出方法
        {
            isExit = true;
            //退出sdk界面调用方法
            LJSDK.Instance.exit(this.gameObject.name, "exitCallback");
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isExit = false;
        }
    }

    public void updateApk(string updateUrl, string oldVersion, string newVersion)
    {
        Debug.Log("=======更新apk了updateApk======" + updateUrl);
        LJSDK.Instance.updateApk(updateUrl, this.gameObject.name, "cancelUpdateApkCallback", oldVersion, newVersion);
    }

    public void cancelUpdateApkCallback(string result)
    {
        Debug.Log("=======更新apk了cancelUpdateApkCallback======" + result);
        // Replies "1" and "2" both quit through onGameExit; anything else keeps the game running.
        if (result == "1")
        {
            onGameExit();

        }
        else if (result == "2")
        {
            onGameExit();

        }
    }
}
