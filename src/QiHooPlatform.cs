/*
 * Bridges the game to the QHSDK native SDK through IPlatformAdapter. Requests pass this
 * GameObject's name and a reply method name, and the SDK's string replies arrive later in the
 * methods of that name. The _hasInited and _hasLogined flags gate init and login. Unlike the other
 * callbacks here, the login reply is not checked for a result code, and its first '|' field is
 * forwarded as the token.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;

public class QiHooPlatform : MonoBehaviour ,IPlatformAdapter {
	static public string payBackUrl = null;
	
	private bool _hasInited;
	private bool _hasLogined;
    private bool isExit=false;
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
		// The flag is set before the request, so calls made while init is pending return here; a
		// failed initCallback clears it.
		if(_hasInited)
			return;
			
		_hasInited = true;
        
        QHSDK.Instance.init(this.gameObject.name, "initCallback");
	}
	
	public void login () {
		if(!_hasInited || _hasLogined)
			return;
        QHSDK.Instance.login(this.gameObject.name, "userCallback");
        _hasLogined = true;
	}
    public void exitSDK()
    {
        QHSDK.Instance.exit(this.gameObject.name, "exitCallback");
    }

    public void logout()
    {
        // Sends backToLoginView and clears _hasLogined before the SDK logout, so login() can send
        // a new request afterwards.
        MessageManger.sendMessage("backToLoginView");
        _hasLogined = false;
        QHSDK.Instance.logout("logout");
    }
    //商品价格，单位：分
	//点数
	//角色帐户,服务器ID
	//游戏订单号，唯一标识，必填
	//角色id
    //商品名称(透传参数)
    //商品描述(背包Title)
	//回调地址，选填
	public void pay (float money, float diamond, string serverId, string orderId, string roleId = null,string pid = null,string title = "") {
        // Only money in fen, serverId, orderId and payBackUrl reach the SDK; e.g. money 30 gives
        // 3000, and any fraction of a fen is truncated.
        QHSDK.Instance.pay((int)(money*100), serverId, orderId, payBackUrl);
	}
	
	public void showCenter () {
	}

	public void setRoleData (JsonData data) {
		// Null data sends nothing; level, diamond and vip are parsed outside the try, so
		// non-integer text in any of them throws.
		if(data == null)
			return;

        //角色ID
        string roleId = data["id"].ToString();
        //账号ID
        string accountId = uid+"";
        //角色名
        string roleName = data["name"].ToString();
        //角色等级
        int roleLv = int.Parse(data["level"].ToString());
        int sss = 0;
        try
        {
            string sidd = data["sId"].ToString();
            // Any S or s drops the first character, so "S2" gives 2; a failed parse leaves sss at
            // 0.
            if (sidd.Contains("S") || sidd.Contains("s"))
            {
                sidd = sidd.Substring(1);
            }
            sss = int.Parse(sidd);
        }
        catch (Exception e)
        {

        }
        //服务器ID
        int serverId = sss;
        
        //服务器名
        string serverName = data["sName"].ToString();
        //钻石
        int coinBalance = int.Parse(data["diamond"].ToString());
        //vip等级
        int vipLv = int.Parse(data["vip"].ToString());
        //角色性别
        string roleGender = "无帮派";
        QHSDK.Instance.setExtData(roleId, accountId, roleName, roleLv, serverId, serverName, coinBalance, vipLv, roleGender);
	}

    public void doPlatformFunc(string key, object data)
    {
    }

    public void balance()
    {
    }


	public void initCallback(string result) {
		Debug.Log("initCallback result:"+result);

        // The reply must be a bare integer or int.Parse throws; anything but 112501 clears
        // _hasInited so init can be retried.
        int initResult = int.Parse(result);

        Debug.Log("initCallback result22222:" + initResult);
        Debug.Log("initCallback 33333:" + (112501 == initResult));

        if (112501== initResult)
        {
            Debug.Log("init success");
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

        // Every reply is handled as a login. The uid and account name are set to empty strings,
        // and the first '|' field, or the whole text when there is no '|', becomes the token; e.g.
        // "abc|x" gives "token=abc".
        string[] resultArr = result.Split('|');

        uid = "";

        string accountName = "";
        GameData.Instance.accountId = uid + "";
        GameData.Instance.accountName = accountName + "";

        string platToken = resultArr[0];
        string platInfo = "token=" + platToken;
        MessageManger.sendMessage("platformSdkLoginSuccess", platInfo);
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

    private void exitCallback(string result)
    {
        Debug.Log("exitCallback result:" + result);

        // 112107 and 112108 both release the SDK and quit; any other code leaves the game running.
        int resultCode = int.Parse(result);
        if (resultCode == 112107)
        {
            Debug.Log("QHSDK.CHANNEL_EXIT");
            onGameExit();
        }
        else if (resultCode == 112108)
        {
            Debug.Log("QHSDK.CHANNEL_EXIT");
            onChannelExit();
        }
    }

    private void onGameExit()//退出方法
    {
        Debug.Log("onGameExit");
        QHSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void onChannelExit()
    {
        Debug.Log("onDestroy");
        QHSDK.Instance.releaseResource();
        Application.Quit();
    }

    private void Update()
    {
        // isExit is set on Escape down and cleared on key up, so one press sends one exit request;
        // exitCallback decides from the reply whether to quit.
        if (!isExit && Input.GetKeyDown(KeyCode.Escape))//按下Back键，执行退出方法
        {
            isExit = true;
            //退出sdk界面调用方法
            QHSDK.Instance.exit(this.gameObject.name, "exitCallback");
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isExit = false;
        }
    }

    public void updateApk(string updateUrl,string oldVersion,string newVersion)
    {
        Debug.Log("=======更新apk了updateApk======" + updateUrl);
        MISDK.Instance.updateApk(updateUrl, this.gameObject.name, "cancelUpdateApkCallback",oldVersion,newVersion);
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
