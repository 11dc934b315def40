/*
 * Sets up ShareSDK when the object starts. It names the object that receives callbacks, opens the
 * SDK with the app key, and then registers a config table for each social platform. open is called
 * before any platform config is registered.
 */
using UnityEngine;

using System.Collections;
using cn.sharesdk.unity3d;

public class ShareSDKInit : MonoBehaviour
{
		void Start()
		{
				ShareSDK.setCallbackObjectName ("Main Camera"); // 不可改变！！！所有回调必须返回到Main Camera中
				
				ShareSDK.open ("YOUR_SHARESDK_APP_KEY");
				
				//新浪微博客户端
				Hashtable sinaConf = new Hashtable ();
				sinaConf.Add ("app_key", "YOUR_SINA_WEIBO_APP_KEY");
				sinaConf.Add ("app_secret", "YOUR_SINA_WEIBO_APP_SECRET");
				sinaConf.Add ("redirect_uri", "http://www.sharesdk.cn");
				// Each platform gets its own Hashtable of keys, and it is passed in only after it
				// is filled.
				ShareSDK.setPlatformConfig (PlatformType.SinaWeibo, sinaConf);
				
				//腾讯微博
				Hashtable tencentWeiboConf = new Hashtable ();
				tencentWeiboConf.Add ("app_key", "YOUR_TENCENT_WEIBO_APP_KEY");
				tencentWeiboConf.Add ("app_secret", "YOUR_TENCENT_WEIBO_APP_SECRET");
				tencentWeiboConf.Add ("redirect_uri", "http://www.sharesdk.cn");
				ShareSDK.setPlatformConfig (PlatformType.TencentWeibo, tencentWeiboConf);
				
				//QZone
				Hashtable qzoneConf = new Hashtable ();
				qzoneConf.Add ("app_id", "YOUR_QQ_APP_ID");
				qzoneConf.Add ("app_key", "YOUR_QQ_APP_KEY");
				ShareSDK.setPlatformConfig (PlatformType.QZone, qzoneConf);
				
				//QQ客户端使用QZone配置中的 app_id
				Hashtable qqConf = new Hashtable ();
				qqConf.Add ("app_id", "YOUR_QQ_APP_ID");
				// QQ reuses the same app_id value that was given to QZone.
				ShareSDK.setPlatformConfig (PlatformType.QQ, qqConf);
				
				//微信好友及朋友圈的配置参数
				Hashtable WxConf = new Hashtable ();
				WxConf.Add ("app_id", "YOUR_WECHAT_APP_ID");
				// The single WxConf table serves all three WeChat targets.
				ShareSDK.setPlatformConfig (PlatformType.WeChat, WxConf);
				ShareSDK.setPlatformConfig (PlatformType.WeChatMoments, WxConf);
				ShareSDK.setPlatformConfig (PlatformType.WeChatFavorites, WxConf); // 微信收藏
}
}
