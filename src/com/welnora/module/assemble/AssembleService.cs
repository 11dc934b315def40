/*
 * Sends a fragment-assembly request under code 3100. When a reply with that code arrives, it reads
 * the assembled item code from content key "1" and broadcasts it as prop_assemble_succeed. Replies
 * with any other code reaching onReceiveData are ignored.
 */
namespace com.welnora.module.assemble
{
	using UnityEngine;
	using core.utils;
	using com.welnora.module.prop;
	using com.welnora.service;
	
	public class AssembleService : BaseService {
		
		public AssembleService() {
			codes.SetValue(3100, 0); //组装
		}
		
		/// <summary>
		/// 服务器返回处理
		/// </summary>
		/// <param name="data">返回数据</param>
		public override void onReceiveData(LitJson.JsonData data) {
			// The code field is parsed from its text, so a non-numeric code throws here before any
			// dispatch happens.
			int code = int.Parse(data["code"].ToString());
			switch (code) {
				case 3100 :
					assembleResponse(data);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
    		/// 碎片组装请求
    		/// </summary>
		public void assembleRequest(int itemCode) {
			RequestData requestData = new RequestData();
			requestData.code = 3100.ToString();
			requestData.param.Add("itemCode", itemCode);
			sendData(requestData);
		}
		
	    	/// <summary>
    		///  碎片组装响应
    		/// </summary>
    		private void assembleResponse(LitJson.JsonData data) {
			//1.解析返回数据
			LitJson.JsonData jsonContent = data["content"];
			int itemCode = int.Parse(jsonContent["1"].ToString());
			
			//2.处理返回结果
			MessageManger.sendMessage("prop_assemble_succeed", itemCode);
		}
	}
}
