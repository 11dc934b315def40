using LitJson;
using UnityEngine;

/// <summary>
/// The first scene's script. It reads the settings (Resources config/settings), makes the scene's
/// objects (the main camera with the channel adapter and ShareSDK, the services with their socket,
/// the logo) and answers the start-up messages: the logo's end opens the login view,
/// socket_connect connects to the login server, the game server's connect sends the session login
/// for the server chosen, a time-out alerts, the channel's init lets the login view sign in, and
/// a new account starts the newbie guide, and a returning player's session opens the guide manager
/// for the tutorials not yet done. Leaving the game (the settings' logout, the channel's
/// logout or account switch) goes back to a new login view; the login music plays there until
/// musicLoginCtrl stops it.
/// </summary>
public class GameStart : MonoBehaviour
{
	private bool connectingLoginServer;
	/// <summary>
	/// Set by connect_success, which GameSocket sends from its Update; Update acts on it.
	/// </summary>
	private volatile bool connectDone;
	private GameObject mainCamera;

	void Awake()
	{
		readSettings();
		mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(PlateformController), typeof(ShareSDKInit));
		mainCamera.tag = "MainCamera";
		ServiceManager.Instance();
		MessageManger.addMessage("enterGame", onEnterGame, gameObject);
		MessageManger.addMessage("socket_connect", onSocketConnect, gameObject);
		MessageManger.addMessage("connect_success", onConnectSuccess, gameObject);
		MessageManger.addMessage("SocketTimeOut", onSocketTimeOut, gameObject);
		MessageManger.addMessage("platformSdkInitState", onPlatformSdkInitState, gameObject);
		MessageManger.addMessage("start_guide_event", onStartGuideEvent, gameObject);
		MessageManger.addMessage("start_game_event", onStartGameEvent, gameObject);
		MessageManger.addMessage("backToLoginView", onBackToLoginView, gameObject);
		MessageManger.addMessage("logoutEvent", onBackToLoginView, gameObject);
		MessageManger.addMessage("platformSdkChangeAccountSuccess", onBackToLoginView, gameObject);
		MessageManger.addMessage("musicLoginCtrl", onMusicLoginCtrl, gameObject);
		MessageManger.addMessage("mainCameraCtrl", onMainCameraCtrl, gameObject);
		Singleton<SceneManger>.Instance.enter("prefabs/logo/LogoPrefab", (int)GameLayer.MAPLAYER);
	}

	private void readSettings()
	{
		JsonData settings = JsonMapper.ToObject(Resources.Load<TextAsset>("config/settings").text);
		GameData.serverList = (string)settings["serverList"];
		GameData.loginIp = (string)settings["loginIp"];
		GameData.loginPort = (int)settings["loginPort"];
		GameData.openCharge = (bool)settings["openCharge"];
		GameData.shareUrl = (string)settings["shareUrl"];
		GameData.Instance.partnerPlatform = (string)settings["partnerPlatform"];
		GameData.Instance.platId = (string)settings["platId"];
		GameData.newApkVersion = (string)settings["newApkVersion"];
		GameData.downloadApkUrl = (string)settings["downloadApkUrl"];
		YingYongBaoPlatform.yybBalance = (string)settings["yybBalance"];
		YingYongBaoPlatform.yybPay = (string)settings["yybPay"];
		// SettingView keeps 1 for on and 2 for off.
		GameData.Instance.gameSetting.isMusic = PlayerPrefs.GetInt("isMusic") != 2;
		GameData.Instance.gameSetting.isSound = PlayerPrefs.GetInt("isSound") != 2;
	}

	void Update()
	{
		if (!connectDone)
			return;
		connectDone = false;
		if (connectingLoginServer)
			connectingLoginServer = false;
		else if (SocketManager.Instance.connected)
			ServiceManager.Instance().loginService.loginSession(GameData.Instance.gameSetting.sessionId, GameData.Instance.serverId);
	}

	private void onEnterGame(object[] args)
	{
		Singleton<SceneManger>.Instance.enter("prefabs/login/LoginPrefab", (int)GameLayer.MAPLAYER);
		onMusicLoginCtrl(true);
	}

	private void onBackToLoginView(object[] args)
	{
		ServiceManager.Instance().loginService.socketClose();
		Singleton<SceneManger>.Instance.exitAllScene();
		Singleton<SceneManger>.Instance.enter("prefabs/login/LoginPrefab", (int)GameLayer.MAPLAYER, false, null, true);
		onMusicLoginCtrl(true);
	}

	private void onMusicLoginCtrl(params object[] args)
	{
		if ((bool)args[0])
			SoundManager.instance().playSound(SoundData.MUSIC_LOGIN, gameObject, true, true);
		else
			SoundManager.instance().stopSound(SoundData.MUSIC_LOGIN);
	}

	private void onMainCameraCtrl(object[] args)
	{
		mainCamera.GetComponent<Camera>().enabled = (bool)args[0];
	}

	private void onSocketConnect(object[] args)
	{
		connectingLoginServer = true;
		ServiceManager.Instance().loginService.socketConnect(GameData.loginIp, GameData.loginPort);
	}

	private void onConnectSuccess(object[] args)
	{
		connectDone = true;
	}

	private void onSocketTimeOut(object[] args)
	{
		connectingLoginServer = false;
		MessageManger.sendMessage("alert_confirm_message");
	}

	private void onPlatformSdkInitState(object[] args)
	{
		GameData.Instance.isPlatformSdkInited = (bool)args[0];
	}

	/// <summary>
	/// A new account (session login 7): the guide manager opens and starts the new player's guide.
	/// </summary>
	private void onStartGuideEvent(object[] args)
	{
		onStartGameEvent(args);
		MessageManger.sendMessage("guide_start");
	}

	/// <summary>
	/// A player's session (session login 0): the guide manager opens for the tutorials not yet done.
	/// </summary>
	private void onStartGameEvent(object[] args)
	{
		Singleton<SceneManger>.Instance.enter(GamePrefabPath.GuideManagerViewPrefab(), (int)GameLayer.MAPLAYER).GetComponent<GuideManagerView>().loadData();
	}
}
