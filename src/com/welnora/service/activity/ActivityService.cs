/*
 * Network service for activities. It registers codes 2800, 2801 and 2805 for BaseService's lookup,
 * sends list (2800) and operate (2805) requests, and handles replies by code. A 2801 reply
 * rebuilds GameData.activityModuleList and a 2805 reply rebuilds OnlineGiftGivingModuleList. Each
 * posts tipLogoActivityCall before its matching response message, and 2800 replies are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using com.welnora.module.activity;

namespace com.welnora.service.activity{
public class ActivityService : BaseService
{
    public ActivityService() : base()
    {
        codes.SetValue(2800, 0);
		codes.SetValue(2801, 1);
        codes.SetValue(2805, 2);
    }

    public override void onReceiveData(JsonData data)
    {
        // Codes are compared as strings, so the reply's code must print exactly as "2801" or
        // "2805".
        string code = data["code"].ToString();
		if(code == 2800.ToString()){
        }else if(code == 2801.ToString()){
            onActivityListNotify(data);
			MessageManger.sendMessage("activity_list_notify_response", null);
		}else if (code == 2805.ToString()) {
			onActivityUpdateResponse (data);
			MessageManger.sendMessage("activity_update_response", data);
		}
    }

    public void activityListRequest()
    {
        RequestData requestData = new RequestData();
        requestData.code = 2800.ToString();
        sendData(requestData);
    }

    /// <summary>
    /// All seven parameters are always sent, with defaults filling any the caller leaves out.
    /// </summary>
    public void activityOperateRequest(int activityCode, int index=0, int subIndex=0, int value1=0, int value2=0, string str1="", string str2="")
	{
		RequestData data = new RequestData ();
		data.code = 2805.ToString();
		data.param.Add ("activityCode", activityCode);
		data.param.Add ("index", index);
		data.param.Add ("subIndex", subIndex);
		data.param.Add ("value1", value1);
		data.param.Add ("value2", value2);
		data.param.Add ("str1", str1);
		data.param.Add ("str2", str2);
		sendData (data);

	}

    private void onActivityListNotify(JsonData data)
    {       
        JsonData jd1 = data["content"]["1"];
        // The new list replaces the stored one rather than being merged with it.
        List<ActivityModule> list = GameData.Instance.moduleFactory.createActivityModuleList(jd1);
        GameData.Instance.activityModuleList = list;
		MessageManger.sendMessage("tipLogoActivityCall", null);
    }
        
	private void onActivityUpdateResponse(JsonData data){		
		JsonData jd1 = data["content"]["1"];
		List<OnlineGiftGivingModule> list = GameData.Instance.moduleFactory.createOnlineGiftGivingModuleList(jd1);
		GameData.Instance.OnlineGiftGivingModuleList = list;
		MessageManger.sendMessage("tipLogoActivityCall", null);
	}
}

}
