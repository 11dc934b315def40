/*
 * Keeps the client's copy of the server time. serverTimeRequest sends code 2401, and a 2400 notice
 * stores content "1" in GameData.Instance.serverIime without broadcasting any message.
 */
using com.welnora.service;
using LitJson;
using com.welnora.module.friend;
using com.welnora.module.exchange;

namespace com.welnora.service.gameData
{
	using console=UnityEngine.Debug;

	public class GameDataService : BaseService
	{
		
		/// <summary>
		/// 游戏数据服务
		/// </summary>
		public GameDataService ()
		{
			//服务器时间通知
			codes[0] = 2400;
			//服务器时间请求
			codes[1] = 2401;

			
		}
		
		public override void onReceiveData (JsonData data)
		{
			int code = int.Parse (data ["code"].ToString ());
			// Code 2401 is listed in codes but has no branch here, so a reply with that code does
			// nothing.
			if (code == 2400) {
				onServerTimeNotifyResponse (data);
			}
		}
		
		/// <summary>
		/// 请求服务器时间
		/// </summary>
		public void serverTimeRequest ()
		{
			RequestData requestData = new RequestData ();
			requestData.code = 2401.ToString ();
			sendData (requestData);
		}

		/// <summary>
		/// 服务器时间通知
		/// </summary>
		private void onServerTimeNotifyResponse (JsonData data)
		{
			JsonData _content = data ["content"];
			// int.Parse throws on non-numeric text and on values outside the 32-bit range.
			int _time = int.Parse (_content ["1"].ToString ());
			GameData.Instance.serverIime = _time;

			
		}
	}
}
