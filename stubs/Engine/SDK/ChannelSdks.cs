// Stand-ins for the Android channel SDKs that the platform adapters call: BDSDK, MISDK, QHSDK,
// UCSDK, LJSDK and YYBSDK. Sign-in, billing and the channels' services are not rebuilt: init
// succeeds, login signs in SdkSettings.account, pay always answers failed (no payment can
// succeed), and the rest is logged. Answers arrive on a later frame as a message by method name
// to the GameObject that the adapter named, in the shape that its adapter parses.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Answers "code" for init, "code|token|account" for login, "160105" to the login callback on logout, JSON {"resultCode"} for pay.</summary>
public sealed class BDSDK
{
	private static BDSDK instance;
	private string userObject;
	private string userMethod;

	public static BDSDK Instance
	{
		get { return instance ?? (instance = new BDSDK()); }
	}

	public void init(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("BDSDK", "init");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success);
	}

	public void login(string callbackObject, string callbackMethod)
	{
		string account = SdkSettings.account;
		SdkCallbacks.Log("BDSDK", "login " + account);
		userObject = callbackObject;
		userMethod = callbackMethod;
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success + "|" + account + "|" + account);
	}

	public void logout(string tag)
	{
		SdkCallbacks.Log("BDSDK", "logout");
		if (userObject != null) SdkCallbacks.Send(userObject, userMethod, SdkCallbacks.LoggedOut);
	}

	/// <summary>The exit dialog answers that the player leaves the game.</summary>
	public void exit(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("BDSDK", "exit");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.ExitGame);
	}

	public void pay(string callbackObject, string callbackMethod, int amountInCents, string productName, int points, string productDescription, string roleAccount, string notifyUrl)
	{
		SdkCallbacks.Log("BDSDK", "pay " + amountInCents + " for " + roleAccount + ": no payment service here, failed");
		SdkCallbacks.Send(callbackObject, callbackMethod, PayAnswer.Json(false));
	}

	public void setExtData(string roleId, string accountId, string roleName, int roleLevel, int serverId, string serverName, int balance, int vipLevel, string party)
	{
		SdkCallbacks.Log("BDSDK", "setExtData role " + roleId + " " + roleName + " level " + roleLevel + " server " + serverId + " " + serverName + " account " + accountId);
	}

	public void releaseResource()
	{
		SdkCallbacks.Log("BDSDK", "releaseResource");
	}

	public void updateApk(string url, string callbackObject, string callbackMethod, string oldVersion, string newVersion)
	{
		SdkCallbacks.Log("BDSDK", "updateApk " + oldVersion + " -> " + newVersion + " from " + url);
	}
}

/// <summary>As BDSDK, but login answers "code|uid|session"; exit only shows its text as a toast.</summary>
public sealed class MISDK
{
	private static MISDK instance;
	private string userObject;
	private string userMethod;

	public static MISDK Instance
	{
		get { return instance ?? (instance = new MISDK()); }
	}

	public void init(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("MISDK", "init");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success);
	}

	public void login(string callbackObject, string callbackMethod)
	{
		string account = SdkSettings.account;
		SdkCallbacks.Log("MISDK", "login " + account);
		userObject = callbackObject;
		userMethod = callbackMethod;
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success + "|" + account + "|" + account);
	}

	public void logout(string tag)
	{
		SdkCallbacks.Log("MISDK", "logout");
		if (userObject != null) SdkCallbacks.Send(userObject, userMethod, SdkCallbacks.LoggedOut);
	}

	/// <summary>The adapter passes the toast text ("press again to quit") and quits on its own.</summary>
	public void exit(string callbackObject, string toast)
	{
		SdkCallbacks.Log("MISDK", "toast: " + toast);
	}

	public void pay(string callbackObject, string callbackMethod, int amountInCents, string productName, int points, string productDescription, string roleAccount, string notifyUrl)
	{
		SdkCallbacks.Log("MISDK", "pay " + amountInCents + " for " + roleAccount + ": no payment service here, failed");
		SdkCallbacks.Send(callbackObject, callbackMethod, PayAnswer.Json(false));
	}

	public void setExtData(string roleId, string accountId, string roleName, int roleLevel, int serverId, string serverName, int balance, int vipLevel, string party)
	{
		SdkCallbacks.Log("MISDK", "setExtData role " + roleId + " " + roleName + " level " + roleLevel + " server " + serverId + " " + serverName + " account " + accountId);
	}

	public void releaseResource()
	{
		SdkCallbacks.Log("MISDK", "releaseResource");
	}

	public void updateApk(string url, string callbackObject, string callbackMethod, string oldVersion, string newVersion)
	{
		SdkCallbacks.Log("MISDK", "updateApk " + oldVersion + " -> " + newVersion + " from " + url);
	}
}

/// <summary>Login answers the bare token (the account); pay, which names no callback, answers payCallback on the object given at init or login; logout answers nothing (any login answer counts as success to the adapter).</summary>
public sealed class QHSDK
{
	private static QHSDK instance;
	private string callbackObject;

	public static QHSDK Instance
	{
		get { return instance ?? (instance = new QHSDK()); }
	}

	public void init(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("QHSDK", "init");
		this.callbackObject = callbackObject;
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success);
	}

	public void login(string callbackObject, string callbackMethod)
	{
		string account = SdkSettings.account;
		SdkCallbacks.Log("QHSDK", "login " + account);
		this.callbackObject = callbackObject;
		SdkCallbacks.Send(callbackObject, callbackMethod, account);
	}

	public void logout(string tag)
	{
		SdkCallbacks.Log("QHSDK", "logout");
	}

	public void exit(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("QHSDK", "exit");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.ExitGame);
	}

	public void pay(int amountInCents, string roleAccount, string orderId, string notifyUrl)
	{
		SdkCallbacks.Log("QHSDK", "pay " + amountInCents + " order " + orderId + ": no payment service here, failed");
		if (callbackObject != null) SdkCallbacks.Send(callbackObject, "payCallback", PayAnswer.Json(false));
	}

	public void setExtData(string roleId, string accountId, string roleName, int roleLevel, int serverId, string serverName, int balance, int vipLevel, string party)
	{
		SdkCallbacks.Log("QHSDK", "setExtData role " + roleId + " " + roleName + " level " + roleLevel + " server " + serverId + " " + serverName + " account " + accountId);
	}

	public void releaseResource()
	{
		SdkCallbacks.Log("QHSDK", "releaseResource");
	}
}

/// <summary>As BDSDK, but login answers "code|sid".</summary>
public sealed class UCSDK
{
	private static UCSDK instance;
	private string userObject;
	private string userMethod;

	public static UCSDK Instance
	{
		get { return instance ?? (instance = new UCSDK()); }
	}

	public void init(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("UCSDK", "init");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success);
	}

	public void login(string callbackObject, string callbackMethod)
	{
		string account = SdkSettings.account;
		SdkCallbacks.Log("UCSDK", "login " + account);
		userObject = callbackObject;
		userMethod = callbackMethod;
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.Success + "|" + account);
	}

	public void logout(string tag)
	{
		SdkCallbacks.Log("UCSDK", "logout");
		if (userObject != null) SdkCallbacks.Send(userObject, userMethod, SdkCallbacks.LoggedOut);
	}

	public void exit(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("UCSDK", "exit");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.ExitGame);
	}

	public void pay(string callbackObject, string callbackMethod, int amount, string productName, int points, string productDescription, string serverId, string roleId, string notifyUrl)
	{
		SdkCallbacks.Log("UCSDK", "pay " + amount + " for role " + roleId + ": no payment service here, failed");
		SdkCallbacks.Send(callbackObject, callbackMethod, PayAnswer.Json(false));
	}

	public void setExtData(string roleId, string accountId, string roleName, int roleLevel, int serverId, string serverName, int balance, int vipLevel, string party, int serverTime, int roleCreateTime)
	{
		SdkCallbacks.Log("UCSDK", "setExtData role " + roleId + " " + roleName + " level " + roleLevel + " server " + serverId + " " + serverName + " account " + accountId);
	}

	public void releaseResource()
	{
		SdkCallbacks.Log("UCSDK", "releaseResource");
	}

	public void updateApk(string url, string callbackObject, string callbackMethod, string oldVersion, string newVersion)
	{
		SdkCallbacks.Log("UCSDK", "updateApk " + oldVersion + " -> " + newVersion + " from " + url);
	}
}

/// <summary>Answers JSON {"resultCode", "data"}: login and logout go to the user callback set with setUserCallback.</summary>
public sealed class LJSDK
{
	private static LJSDK instance;
	private string userObject;
	private string userMethod;

	public static LJSDK Instance
	{
		get { return instance ?? (instance = new LJSDK()); }
	}

	public void init(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("LJSDK", "init");
		SdkCallbacks.Send(callbackObject, callbackMethod, Answer(SdkCallbacks.Success, null));
	}

	public void setUserCallback(string callbackObject, string callbackMethod)
	{
		userObject = callbackObject;
		userMethod = callbackMethod;
	}

	public void login(string tag)
	{
		string account = SdkSettings.account;
		SdkCallbacks.Log("LJSDK", "login " + account);
		if (userObject == null)
		{
			Debug.LogWarning("[LJSDK] login: no user callback set, nowhere to answer");
			return;
		}
		Dictionary<string, object> user = new Dictionary<string, object>();
		user["userName"] = account;
		user["uid"] = account;
		user["channelCode"] = "";
		user["productCode"] = "";
		user["token"] = account;
		user["channelUid"] = account;
		user["customParams"] = "";
		user["channelLabel"] = "";
		SdkCallbacks.Send(userObject, userMethod, Answer(SdkCallbacks.Success, user));
	}

	public void logout(string tag)
	{
		SdkCallbacks.Log("LJSDK", "logout");
		if (userObject != null) SdkCallbacks.Send(userObject, userMethod, Answer(SdkCallbacks.LoggedOut, null));
	}

	public void exit(string callbackObject, string callbackMethod)
	{
		SdkCallbacks.Log("LJSDK", "exit");
		SdkCallbacks.Send(callbackObject, callbackMethod, Answer(SdkCallbacks.ExitGame, null));
	}

	public void pay(string callbackObject, string callbackMethod, int amountInCents, string productName, int points, string productDescription, string roleAccount, string notifyUrl)
	{
		SdkCallbacks.Log("LJSDK", "pay " + amountInCents + " for " + roleAccount + ": no payment service here, failed");
		SdkCallbacks.Send(callbackObject, callbackMethod, PayAnswer.Json(true));
	}

	public void setExtData(string roleId, string accountId, string roleName, int roleLevel, int serverId, string serverName, int balance, int vipLevel, string party)
	{
		SdkCallbacks.Log("LJSDK", "setExtData role " + roleId + " " + roleName + " level " + roleLevel + " server " + serverId + " " + serverName + " account " + accountId);
	}

	public void releaseResource()
	{
		SdkCallbacks.Log("LJSDK", "releaseResource");
	}

	public void updateApk(string url, string callbackObject, string callbackMethod, string oldVersion, string newVersion)
	{
		SdkCallbacks.Log("LJSDK", "updateApk " + oldVersion + " -> " + newVersion + " from " + url);
	}

	private static string Answer(string code, Dictionary<string, object> data)
	{
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["resultCode"] = int.Parse(code);
		answer["data"] = data ?? new Dictionary<string, object>();
		return SdkJson.Encode(answer);
	}
}

/// <summary>The adapter reports init itself; login answers a Msdk.LoginRet JSON (QQ or WX) to the object whose behaviour has OnLoginNotify; pay answers "code" to the named callback; exit shows its text as a toast.</summary>
public sealed class YYBSDK
{
	private static YYBSDK instance;

	public static YYBSDK Instance
	{
		get { return instance ?? (instance = new YYBSDK()); }
	}

	public void init()
	{
		SdkCallbacks.Log("YYBSDK", "init");
	}

	public void login()
	{
		string account = SdkSettings.account;
		// login() names no platform: the one asked for is the game's platId, which the QQ or WX
		// button of the login view sets just before ("wx" for WeChat).
		object game = System.Type.GetType("GameData, Game").GetProperty("Instance").GetValue(null);
		bool wx = (string)game.GetType().GetField("platId").GetValue(game) == "wx";
		SdkCallbacks.Log("YYBSDK", "login " + account + (wx ? " (WX)" : " (QQ)"));
		SdkCallbacks.SendToReceiver("OnLoginNotify", Msdk.LoginRet.SignedIn(account, wx ? Msdk.ePlatform.WX : Msdk.ePlatform.QQ));
	}

	public void logout()
	{
		SdkCallbacks.Log("YYBSDK", "logout");
	}

	public void exit(string callbackObject, string toast)
	{
		SdkCallbacks.Log("YYBSDK", "toast: " + toast);
	}

	public void pay(string callbackObject, string callbackMethod, int amountInCents, string productName, int points, string productDescription, string zoneId, string extra)
	{
		SdkCallbacks.Log("YYBSDK", "pay " + amountInCents + ": no payment service here, failed");
		SdkCallbacks.Send(callbackObject, callbackMethod, SdkCallbacks.PayFailed.ToString());
	}
}

internal static class PayAnswer
{
	/// <summary>The failed pay answer: JSON {"resultCode":-1}, with an empty "data" where the adapter reads it.</summary>
	internal static string Json(bool withData)
	{
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["resultCode"] = SdkCallbacks.PayFailed;
		answer["resultMsg"] = "no payment service here";
		if (withData) answer["data"] = new Dictionary<string, object>();
		return SdkJson.Encode(answer);
	}
}
