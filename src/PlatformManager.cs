/*
 * Static front for platform calls: each method fetches the current IPlatformAdapter and forwards
 * the call to it. When no adapter is available the method returns without effect, which is always
 * the case in the editor.
 */
using UnityEngine;
using LitJson;

public class PlatformManager {
	private static IPlatformAdapter adapter = null;

	/// <summary>
	/// The first non-null lookup is cached for all later calls; a null result is not cached, so the
	/// lookup runs again next time. Camera.main returns null when no camera is tagged MainCamera,
	/// and calling GetComponent on it would then throw.
	/// </summary>
	public static IPlatformAdapter getPlatformAdapter(){
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor){
			return null;
		}
		
		if(adapter == null){
            string platform_name = GameData.Instance.partnerPlatform;
			// dl and wdj both resolve to LengJingPlatform; any other name leaves adapter null.
			if(platform_name == PlatformInfo.PLATFORM_DL){
                adapter = Camera.main.GetComponent<LengJingPlatform>();            
			}else if(platform_name == PlatformInfo.PLATFORM_WDJ){
                adapter = Camera.main.GetComponent<LengJingPlatform>();            
            }else if(platform_name == PlatformInfo.PLATFORM_QH){
                adapter = Camera.main.GetComponent<QiHooPlatform>();
            }else if(platform_name == PlatformInfo.PLATFORM_BD){
                adapter = Camera.main.GetComponent<BaiduPlatform>();
            }else if(platform_name == PlatformInfo.PLATFORM_UC){
                adapter = Camera.main.GetComponent<UCPlayform>();
            }
            else if (platform_name == PlatformInfo.PLATFORM_MI)
            {
                adapter = Camera.main.GetComponent<MiPlatform>();
            }
            else if (platform_name == PlatformInfo.PLATFORM_YYB)
            {
                adapter = Camera.main.GetComponent<YingYongBaoPlatform>();
            }
		}
		
		return adapter;
	}
		
	public static void login(){
        // Each forwarder calls getPlatformAdapter twice; after the null check, the second call
        // returns the cached adapter.
        if(getPlatformAdapter() == null)
            return;
		
		getPlatformAdapter().login();
    }
	
	/// <summary>
	/// Arguments pass through unchanged; each adapter decides which of them reach its SDK and how
	/// money is converted.
	/// </summary>
	public static void pay(float money,float diamond,string serverId,string orderId, string roleId = null, string pid = null, string title = ""){
        if(getPlatformAdapter() == null)
            return;
		
		getPlatformAdapter().pay(money,diamond,serverId,orderId,roleId,pid,title);
    }
	
	public static void showCenter(){
        if(getPlatformAdapter() == null)
            return;
		
		getPlatformAdapter().showCenter();
    }
    
	public static void logout(){
        if(getPlatformAdapter() == null)
            return;
		
		getPlatformAdapter().logout();
	}
	
	public static void setRoleData(JsonData data){
        if(getPlatformAdapter() == null)
            return;
		
		getPlatformAdapter().setRoleData(data);
    }

    public static void doPlatformFunc(string key, object data)
    {
        if (getPlatformAdapter() == null)
            return;

        getPlatformAdapter().doPlatformFunc(key, data);
    }

    public static void balance()
    {

        if (getPlatformAdapter() == null)
            return;

        getPlatformAdapter().balance();
    }

    public static void updateApk(string updateUrl,string oldVersion,string newVersion)
    {

        if (getPlatformAdapter() == null)
            return;

        getPlatformAdapter().updateApk(updateUrl,oldVersion,newVersion);
    }
}
