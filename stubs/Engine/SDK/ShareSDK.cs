// Stand-in for ShareSDK (namespace cn.sharesdk.unity3d) and its MiniJSON class: the settings are
// kept and logged, and the share menu answers Cancel on a later frame, as there is no share
// service here.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum PlatformType
	{
		SinaWeibo,
		TencentWeibo,
		QZone,
		QQ,
		WeChat,
		WeChatMoments,
		WeChatFavorites
	}

	public enum ResponseState
	{
		Success,
		Fail,
		Cancel
	}

	public enum ContentType
	{
		Image
	}

	public enum MenuArrowDirection
	{
		Up
	}

	public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public static class ShareSDK
	{
		private static string callbackObjectName;
		private static string appKey;
		private static readonly Dictionary<PlatformType, Hashtable> platformConfigs = new Dictionary<PlatformType, Hashtable>();

		public static void setCallbackObjectName(string name)
		{
			callbackObjectName = name;
			SdkCallbacks.Log("ShareSDK", "callback object " + name);
		}

		public static void open(string key)
		{
			appKey = key;
			SdkCallbacks.Log("ShareSDK", "open " + key);
		}

		public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
		{
			platformConfigs[type] = configInfo;
			SdkCallbacks.Log("ShareSDK", "config " + type + " " + MiniJSON.jsonEncode(configInfo));
		}

		/// <summary>Answers the handler with Cancel on a later frame: no share service here.</summary>
		public static void showShareMenu(PlatformType[] platforms, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
		{
			SdkCallbacks.Log("ShareSDK", "share menu " + MiniJSON.jsonEncode(content) + ": no share service here, cancelled");
			if (resultHandler != null) SdkCallbacks.Later(() => resultHandler(ResponseState.Cancel, platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.SinaWeibo, new Hashtable(), new Hashtable(), true));
		}
	}

	public static class MiniJSON
	{
		/// <summary>The JSON text of a Hashtable, list, string, number, bool or null.</summary>
		public static string jsonEncode(object json)
		{
			return SdkJson.Encode(json);
		}
	}
}
