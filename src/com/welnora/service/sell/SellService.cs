/*
 * Sends an item sell request (code 2500 with itemId) and reads the value in content "1" of the
 * 2500 reply as a string.
 */
using UnityEngine;

namespace com.welnora.service.sell{
	public class SellService : BaseService {

		public SellService() : base() 
		{
			codes[0] = 2500;
		}

		#region implemented abstract members of BaseService

		/// <summary>
		/// The code is parsed as an int, so a non-numeric code throws FormatException.
		/// </summary>
		public override void onReceiveData (LitJson.JsonData data)
		{
			int code = int.Parse( data["code"].ToString());

			if(code == 2500){
				onPlayerSellResponse( data);
			}
		}
		#endregion
		
		//装备卖出请求
		public void playerSellRequest(string itemId) {
			RequestData requestData = new RequestData();
			requestData.param.Add("itemId",itemId); 
			
			
			requestData.code = (2500).ToString(); ;
			sendData(requestData);
		}

		//装备卖出响应
		private string onPlayerSellResponse(LitJson.JsonData data) {
			LitJson.JsonData jd = data["content"]["1"];
			return jd.ToString();
		}
	}
}
