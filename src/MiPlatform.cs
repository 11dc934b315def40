/*
 * Bridges the game to the MISDK native SDK through IPlatformAdapter. Requests pass this
 * GameObject's name and a reply method name, and the SDK's string replies arrive later in the
 * methods of that name. The _hasInited and _hasLogined flags gate init and login and are cleared
 * by failure replies. Escape uses two presses: the first asks the SDK to exit and opens a
 * two-second window held in exitCD, and a second press inside that window quits directly.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;

public class MiPlatform : MonoBehaviour ,IPlatformAdapter {
	static public string payBackUrl = null;
	
	private bool _hasInited;
	private bool _hasLogined;
    private Boolean isExit = false;
    private string uid;

    /// <summary>
    /// Holds 1 while the two-second window after a first Escape press is open and 0 otherwise;
    /// exitCDFun counts it back down.
    /// </summary>
    private int exitCD = 0;//启动退出的cd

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
        
        MISDK.Instance.init(this.gameObject.name, "initCallback");
	}
	
	public void login () {
		if(!_hasInited || _hasLogined)
			return;
        MISDK.Instance.login(this.gameObject.name, "userCallback");
        _hasLogined = true;
	}

    public void exitSDK()
    {
        MISDK.Instance.exit(this.gameObject.name, "exitCallback");
    }

    public void logout()
    {
        MessageManger.sendMessage("backToLoginView");
        MISDK.Instance.logout("logout");
    }
    //商品价格，单位 分
	//点数
	//角色帐户,服务器id+角色id
	//游戏订单号，唯一标识，必填
	//角色id
    //商品名称(透传参数)
    //商品描述(背包Title)
	//回调地址，选填
	public void pay (float money, float diamond, string serverId, string orderId, string roleId = null,string pid = null,string title = "") {
        // Money becomes fen by multiplying by 100 and truncating, e.g. 12.5 gives 1250; only
        // serverId identifies the account, and title fills both the name and the description.
        MISDK.Instance.pay(this.gameObject.name, "payCallback", (int)(money*100), title, (int)diamond, title, serverId, payBackUrl);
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
        //账号UID
        string accountId = uid + "";
        //角色昵称
        string roleName = data["name"].ToString();
        //角色等级
        int roleLv = int.Parse(data["level"].ToString());
        int sss = 0;
        try
        {
            string sidd = data["sId"].ToString();
            // Any S or s drops the first character, so "s15" gives 15; a failed parse leaves sss
            // at 0.
            if (sidd.Contains("S")|| sidd.Contains("s"))
            {
                sidd = sidd.Substring(1);
            }
            sss = int.Parse(sidd);
        }catch(Exception e){

        }
        
        //区服ID
        int serverId = sss;
        //区服名称
        string serverName = data["sName"].ToString();
        //玩家环服内余额
        int coinBalance = int.Parse(data["diamond"].ToString()); 
        //玩家VIP等级
        int vipLv = int.Parse(data["vip"].ToString());
        //角色性别
        string roleGender = "无帮派";
        MISDK.Instance.setExtData(roleId, accountId, roleName, roleLv, serverId, serverName, coinBalance, vipLv, roleGender);
	}

    public void doPlatformFunc(string key, object data)
    {
    }

    public void balance()
    {
    }


    public void initCallback(string result)
    {
        Debug.Log("initCallback result:" + result);

        // The reply must be a bare integer or int.Parse throws; anything but 112501 clears
        // _hasInited so init can be retried.
        int resultCode = int.Parse(result);
        Debug.Log("initCallback result22222:" + resultCode);

        if (resultCode == 112501)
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

    private void userCallback(string result)
    {
        Debug.Log("userCallback result:" + result);

        // Expects "code|uid|session"; e.g. "112501|u1|sess1" gives platInfo
        // "uid=u1&session=sess1", with u1 as both the account id and the name.
        string[] resultArr = result.Split('|');
        int resultCode = int.Parse(resultArr[0]);
        
        if (resultCode == 112501)
        {
            string uid = resultArr[1];//登录成功获取的uid
            string SessionId = resultArr[2];//登录成功获取的session

            string accountId = uid;
            string userName = uid;
            this.uid = uid;
            GameData.Instance.accountId = uid + "";
            GameData.Instance.accountName = userName + "";

            string platInfo = "uid=" + uid + "&session=" + SessionId;
            MessageManger.sendMessage("platformSdkLoginSuccess", platInfo);
        }
        else if (resultCode == 112500)
        {
            // 112500 requests login again at once; 160105 clears the flag and sends logoutEvent;
            // any other code leaves the flag set.
            _hasLogined = false;
            login();
        }
        else if (resultCode == 160105)
        {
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

    private void exitCallback(string result)
    {
        Debug.Log("exitCallback result:" + result);

        // 112107 and 112108 both release the SDK and quit; any other code leaves the game running.
        int resultCode = int.Parse(result);
        if (resultCode == 112107)
        {
            Debug.Log("MISDK.CHANNEL_EXIT");
            onGameExit();
        }
        else if (resultCode == 112108)
        {
            Debug.Log("MISDK.CHANNEL_EXIT");
            onChannelExit();
        }
    }

    private void onGameExit()//退出方法
    {
        Debug.Log("onGameExit");
        MISDK.Instance.releaseResource();
        Application.Quit();
    }

    private void onChannelExit()
    {
        Debug.Log("onDestroy");
        MISDK.Instance.releaseResource();
        Application.Quit();
    }

    private void Update()
    {
        if (!isExit&&Input.GetKeyDown(KeyCode.Escape))//按下Back键，执行退出方法
        {
            // On the first press the code asks the SDK to exit, passing a fixed string as the
            // second argument, and opens the window; exitCDFun runs once after two seconds and
            // drops exitCD back to 0.
            if (exitCD == 0)
            {
                MISDK.Instance.exit(this.gameObject.name, "再按一次退出BT战争");
                exitCD = 1;

                Invoke("exitCDFun", 2);
            }
            else
            {
                // On a second press inside the window the code cancels the pending timer, resets
                // the count and quits directly without waiting on the SDK.
                CancelInvoke("exitCDFun");
                exitCD = 0;
                isExit = true;
                onChannelExit();
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            isExit = false;
        }
    }

    private void exitCDFun()
    {
        // Going from 1 to 0 closes the window, so the next Escape press counts as a first press
        // again.
        exitCD--;
        Debug.Log("--exitCDFun---------"+ exitCD);

        if (exitCD <= 0)
        {
            CancelInvoke("exitCDFun");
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
