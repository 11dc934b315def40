/*
 * Bridges the game to the BDSDK native SDK through IPlatformAdapter. Each request passes this
 * GameObject's name and a method name, and the SDK's string replies arrive later in the methods of
 * that name. The _hasInited and _hasLogined flags gate init and login, and failure replies clear
 * them so a retry can go through. Results reach the game through MessageManger events and
 * GameData.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;

public class BaiduPlatform : MonoBehaviour ,IPlatformAdapter {
	static public string payBackUrl = null;
	
	/// <summary>
	/// Set before the SDK request is made, so calls made while init is still pending also return
	/// early; only a failed initCallback clears it.
	/// </summary>
	private bool _hasInited;
	/// <summary>
	/// Set when a login request is sent; userCallback clears it on its retry and logout codes.
	/// </summary>
	private bool _hasLogined;
    /// <summary>
    /// Set on Escape down and cleared on key up, so holding the key sends one exit request.
    /// </summary>
    private bool isExit = false;
    /// <summary>
    /// Filled from the third '|' field of a successful login; until then it is null, and uid + ""
    /// in setRoleData gives an empty string.
    /// </summary>
    private string uid;

	void Start ()
	{
		if(Application.platform!= RuntimePlatform.WindowsEditor&&Application.platform!= RuntimePlatform.OSXEditor){
			init();
		}
	}

	// 初始化
	public void init (object data=null) {
        Debug.Log("======initinitinit=========");
		if(_hasInited)
			return;

		_hasInited = true;
        
        BDSDK.Instance.init(this.gameObject.name, "initCallback");
	}
	
	public void login () {
		if(!_hasInited || _hasLogined)
			return;
        BDSDK.Instance.login(this.gameObject.name, "userCallback");
        _hasLogined = true;
	}

    public void exitSDK()
    {
        BDSDK.Instance.exit(this.gameObject.name, "exitCallback");
    }

    public void logout()
    {
        MessageManger.sendMessage("backToLoginView");
        BDSDK.Instance.logout("logout");
    }
    //商品价格，单位分
	//点数
	//角色帐户,S+服务器ID(数字形式),必填
	//游戏订单号，唯一标识，必填
	//角色id
    //商品名称(透传参数)
    //商品描述(背包Title)
	//回调地址，选填
	public void pay (float money, float diamond, string serverId, string orderId, string roleId = null,string pid = null,string title = "") {
		// Money becomes fen by multiplying by 100 and truncating, e.g. 6 gives 600 and 0.555 gives
		// 55; title fills both the name and the description arguments.
		BDSDK.Instance.pay(this.gameObject.name, "payCallback", (int)(money*100), title, (int)diamond, title, serverId, payBackUrl);
	}
	
	public void showCenter () {
	}

	public void setRoleData (JsonData data) {
		// Null data sends nothing; level, diamond and vip are parsed outside the try, so
		// non-integer text in any of them throws and nothing is sent.
		if(data == null)
			return;

        //角色id
	    string roleId=data["id"].ToString();
	    //账号id
	    string accountId=uid+"";
	    //角色名
	    string roleName= data["name"].ToString();
	    //角色等级
	    int roleLv=int.Parse(data["level"].ToString());
        // Stays 0 when sId is missing or cannot be parsed, because the empty catch keeps this
        // default.
        int sss = 0;
        try
        {
            string sidd = data["sId"].ToString();
            // Any S or s drops the first character: "S12" gives 12, but "1s" leaves "s", which
            // fails to parse and leaves 0.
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
	    int coinBalance=int.Parse (data["diamond"].ToString());
	    //vip等级
	    int vipLv=int.Parse (data["vip"].ToString());
	    //角色性别
	    string roleGender="无帮派";
		BDSDK.Instance.setExtData(roleId, accountId, roleName, roleLv, serverId, serverName, coinBalance, vipLv, roleGender);
	}

    public void doPlatformFunc(string key, object data)
    {
    }

	public void initCallback(string result) {
		Debug.Log("initCallback result:"+result);

        // The reply must be a bare integer or int.Parse throws. 112501 takes the success branch;
        // any other code clears _hasInited so init can run again.
        int initResult = int.Parse(result);
       
        Debug.Log("initCallback result22222:" + initResult);
        Debug.Log("initCallback 33333:" + (112501==initResult));

		if(112501==initResult) {
			Debug.Log("init success");
			MessageManger.sendMessage("platformSdkInitState", true);
		}else{
			Debug.Log("init fail");
			_hasInited = false;
			MessageManger.sendMessage("platformSdkInitState", false);
		}
	}

	private void userCallback(string result) {
		Debug.Log("userCallback result:"+result);
        // Expects "code|token|name"; e.g. "112501|abc|u1" gives platInfo "token=abc", and "u1"
        // becomes both uid and the account name.
        string[] resultArr = result.Split('|');
        int resultCode = int.Parse(resultArr[0]);
        if (resultCode == 112501)
        {
            string platToken = resultArr[1];
            string accountName = resultArr[2];
            this.uid = resultArr[2];
            GameData.Instance.accountId = uid+"";
            GameData.Instance.accountName = accountName + "";

            string platInfo = "token=" + platToken;
            MessageManger.sendMessage("platformSdkLoginSuccess", platInfo);
        }
        else if (resultCode == 112500)
        {
            // 112500 requests login again at once; 160105 clears the flag and sends logoutEvent;
            // any other code leaves the flag set.
            _hasLogined = false;
            login();
        }
        else if(resultCode == 160105)
        {
            _hasLogined = false;
            MessageManger.sendMessage("logoutEvent");
        }
	}

    private void payCallback(string result)
    {
        Debug.Log("payCallback result:" + result);

        // Both branches only log, so no pay result reaches the rest of the game.
        JsonData resultData = JsonMapper.ToObject(result);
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


    /// <summary>
    /// Uses the same code|token|name layout as userCallback, but code 1 means success and 2 does
    /// nothing. platInfo is also kept on GameData so it outlives the event.
    /// </summary>
    public void changeAccount(string result)
    {
        Debug.Log("切换账号changeAccount============" + result);
        string[] resultArr = result.Split('|');
        int resultCode = int.Parse(resultArr[0]);
        if (resultCode == 1)
        {
            Debug.Log("切换成功============" + result);
            string platToken = resultArr[1];
            string accountName = resultArr[2];
            this.uid = resultArr[2];
            GameData.Instance.accountId = uid + "";
            GameData.Instance.accountName = accountName + "";

            string platInfo = "token=" + platToken;
            GameData.Instance.platformChangeAccountSuccessPlatInfo = platInfo;
            //当前这个事件，在切换账号成功后，会顶掉登录界面，平台切换回复切换账号通知，提示切换成功。强制刷新登录界面
            MessageManger.sendMessage("platformSdkChangeAccountSuccess", platInfo);
        }
        else if (resultCode == 2)
        {
        }
    }

    private void exitCallback(string result)
    {
        Debug.Log("exitCallback result:" + result);

        // 112107 and 112108 both release the SDK and quit; any other code leaves the game running.
        int resultCode = int.Parse(result);
        if (resultCode == 112107)
        {
            Debug.Log("BDSDK.CHANNEL_EXIT");
            onGameExit();
        }
        else if (resultCode == 112108)
        {
            Debug.Log("BDSDK.CHANNEL_EXIT");
            onChannelExit();
        }
    }

    private void onGameExit()//退出方法
    {
        Debug.Log("onGameExit");
        BDSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void onChannelExit()
    {
        Debug.Log("onDestroy");
        BDSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void Update()
    {
        if (!isExit && Input.GetKeyDown(KeyCode.Escape))//按下Back键，执行退出方法
        {
            isExit = true;
            Debug.Log("==isExit====");

            //退出sdk界面调用方法
            BDSDK.Instance.exit(this.gameObject.name, "exitCallback");
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isExit = false;
        }
    }

    public void updateApk(string updateUrl,string oldVersion,string newVersion)
    {
        Debug.Log("=======更新apk了updateApk======" + updateUrl);
        BDSDK.Instance.updateApk(updateUrl, this.gameObject.name, "cancelUpdateApkCallback",oldVersion,newVersion);
    }

    public void cancelUpdateApkCallback(string result)
    {
        Debug.Log("=======更新apk了cancelUpdateApkCallback======" + result);
        // Replies "1" and "2" both quit through onGameExit; anything else keeps the game running.
        if (result=="1")
        {
            onGameExit();

        }else if (result == "2")
        {
            onGameExit();

        }
    }
}
