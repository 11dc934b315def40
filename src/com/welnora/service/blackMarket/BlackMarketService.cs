/*
 * Handles the market's network traffic. Request methods send codes for register, enter, leave,
 * choose, buy and abstain, and onReceiveData parses the code as an int and routes each reply or
 * notification. Notification handlers refresh the item, market info, choose and buy lists on
 * GameData.Instance, plus the player's own market id, status and order. A flag in content key "1"
 * decides whether a list is replaced or merged. Notify codes are broadcast with their raw data
 * after the handler returns, the register reply is broadcast with its status, and the other
 * replies send nothing.
 */
namespace com.welnora.service.blackMarket
{
	using System.Collections.Generic;
	using UnityEngine;
	using LitJson;
	using core.utils;
	using com.welnora.module.blackMarket;
	using com.welnora.module.user;
	using com.welnora.service;
	
	public class BlackMarketService : BaseService {
		
		/// <summary>
		/// Registers eleven slots, indexes 0 to 10.
		/// </summary>
		public BlackMarketService() {
			codes.SetValue(1530, 0);	//进入黑市
			codes.SetValue(1510, 1);
			codes.SetValue(1520, 2);
			codes.SetValue(1507, 3);
			codes.SetValue(1532, 4);	//退出黑市
			// Code 1510 is registered at both index 1 and index 6.
			codes.SetValue(1542, 5);		//商城类型描述信息
			codes.SetValue(1510, 6);
			codes.SetValue(1512, 7);
			codes.SetValue(1522, 8);
			codes.SetValue(1500, 9);
			codes.SetValue(1543, 10);
		}
		
		/// <summary>
		/// 服务器返回处理
		/// </summary>
		/// <param name="data">返回数据</param>
		public override void onReceiveData(LitJson.JsonData data) {
			// int.Parse throws on a non-numeric code before any branch is tried.
			int code = int.Parse(data["code"].ToString());
			if (code == 1530) {
				onBlackMarketEnterResponse(data);
			}
			else if (code == 1532) {
				onBlackMarketLeaveResponse(data);
			}
			else if (code == 1510) {
				onBlackMarketChooseResponse(data);
			}
			else if (code == 1520) {
				onBlackMarketBuyResponse(data);
			}
			else if (code == 1507) {
				onBlackMarketRefreshItemsNotify(data);
				MessageManger.sendMessage("black_market_refresh_items_notify_response", data);
			}
			else if (code == 1542) {
				onBlackMarketInfoNotify(data);
				MessageManger.sendMessage("black_market_info_notify_response", data);
			}
			else if (code == 1512) {
				onBlackMarketChooseNotify(data);
				MessageManger.sendMessage("black_market_choose_notify_response", data);
			}
			else if (code == 1522) {
				onBlackMarketBuyNotify(data);
				MessageManger.sendMessage("black_market_buy_notify_response", data);
			}
			else if (code == 1500) {
				// The register reply is reduced to its status number, which is all
				// black_market_register_response carries.
				int aaa = onBlackMarketRegisterResponse(data);
				MessageManger.sendMessage("black_market_register_response", aaa);
			}
			else if (code == 1543) {
				onBlackMarketMyInfoNotify(data);
				MessageManger.sendMessage("black_market_my_info_notify_response", data);
			}
		}
		
		/// <summary>
    		/// 报名请求
    		/// </summary>
		public void onBlackMarketRegisterRequest(int marketId) {
			RequestData requestData = new RequestData();
			requestData.param.Add("marketId", marketId);
			requestData.code = 1500.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 进入请求
		/// </summary>
		public void blackMarketEnterRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 1530.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 退出请求
		/// </summary>
		public void blackMarketLeaveRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 1532.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 抽取请求
		/// </summary>
		public void blackMarketChooseRequest(int position) {
			RequestData requestData = new RequestData();
			requestData.param.Add("position", position);
			requestData.code = 1510.ToString();
			sendData(requestData);
		}
		
		/// <summary>
		/// 购买请求
		/// </summary>
		public void blackMarketBuyRequest(int position) {
			RequestData requestData = new RequestData();
			requestData.param.Add("position", position);
			requestData.code = 1520.ToString();
			sendData(requestData);
		}

		/// <summary>
		/// 放弃请求
		/// </summary>
		public void blackMarketAbstainRequest() {
			RequestData requestData = new RequestData();
			requestData.code = 1550.ToString();
			sendData(requestData);
		}
		
		private void onBlackMarketEnterResponse(LitJson.JsonData data) {
		}
		
		private void onBlackMarketLeaveResponse(LitJson.JsonData data) {
		}
		
		private int onBlackMarketRegisterResponse(LitJson.JsonData data) {
			// Only the status field is read; the content is ignored.
			int status = int.Parse(data["status"].ToString());
			return status;   
		}
		
		private void onBlackMarketChooseResponse(LitJson.JsonData data) {
		}
		
		private void onBlackMarketBuyResponse(LitJson.JsonData data) {
		}

		private void onBlackMarketRefreshItemsNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			
			// The type in key "1" must be numeric text. The item list in key "2" then replaces the
			// stored list outright.
			int type = int.Parse(jsonContent["1"].ToString());
			JsonData jsonContent2 = jsonContent["2"];
			
			GameData.Instance.blackMarketItemInfoList = GameData.Instance.moduleFactory.createBlackMarketItemInfoModuleList(jsonContent2);
			// Logs the new item count to the Unity console.
			MonoBehaviour.print ("SSSSSSSSSSSSS  " +  GameData.Instance.blackMarketItemInfoList.Count + "  SSSSSSSSSSSSSSSSSSSSSss");
		}

		private void onBlackMarketInfoNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			bool isAdd = (bool)jsonContent["1"];
			JsonData jsonContent2 = jsonContent["2"];
			
			List<BlackMarketInfoModule> unionList = GameData.Instance.moduleFactory.createBlackMarketInfoModuleList(jsonContent2);
			// Replace mode takes the whole list. Merge mode uses only the first entry, so a merge
			// whose list is empty throws on unionList[0].
			if(isAdd) {
				GameData.Instance.blackMarketModuleInfoList = unionList;
			}else {
				BlackMarketInfoModule unionInfo1 = unionList[0];
				
				List<BlackMarketInfoModule> elementList = GameData.Instance.blackMarketModuleInfoList;
				
				// The stored market with the same marketId takes currCount, expireTime and status.
				// If none matches, the list is unchanged, but the player check below still runs.
				for (int i = 0;i < elementList.Count;i++) {
					BlackMarketInfoModule element = elementList[i];
					if(element.marketId == unionInfo1.marketId) {
						element.currCount = unionInfo1.currCount;
						element.expireTime = unionInfo1.expireTime;
						element.status = unionInfo1.status;
						break;
					}
				}

				PlayerInfo player = GameData.Instance.playerInfo;
				// Keeps the player's status in step when the changed market is their own, for
				// example blackMarketId 4 receiving an update for market 4.
				if(player.blackMarketId == unionInfo1.marketId) {
					player.blackMarketStatus = unionInfo1.status;
				}
			}
		}

		private void onBlackMarketChooseOrderNotify(LitJson.JsonData data) {
		}
		
		private void onBlackMarketChooseNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			bool isAdd = (bool)jsonContent["1"];
			JsonData jsonContent2 = jsonContent["2"];
			
			List<BlackMarketChooseInfoModule> unionList = GameData.Instance.moduleFactory.createBlackMarketChooseInfoModuleList(jsonContent2);
			if(isAdd) {
				GameData.Instance.blackMarketChooseInfoList = unionList;
			}else {
				// A merge appends every incoming choice without checking for duplicates.
				for (int i = 0;i < unionList.Count;i++) {
					BlackMarketChooseInfoModule element = unionList[i];
					GameData.Instance.blackMarketChooseInfoList.Add(element);
				}
			}
		}

		private void onBlackMarketBuyNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			bool isAdd = (bool)jsonContent["1"];
			JsonData jsonContent2 = jsonContent["2"];

			List<BlackMarketBuyInfoModule> unionList = GameData.Instance.moduleFactory.createBlackMarketBuyInfoModuleList(jsonContent2);
			if(isAdd) {
				GameData.Instance.blackMarketBuyInfoList = unionList;
			}else {
				// A merge appends only the first incoming buy record. Any further entries are
				// ignored, and an empty list throws.
				GameData.Instance.blackMarketBuyInfoList.Add(unionList[0]);
			}
		}
		
		private void onBlackMarketMyInfoNotify(LitJson.JsonData data) {
			JsonData jsonContent = data["content"];
			
			PlayerInfo playerInfo = GameData.Instance.playerInfo;
			// Keys "1" to "3" map to market id, status and order, and each must be numeric text.
			playerInfo.blackMarketId = int.Parse(jsonContent["1"].ToString());
			playerInfo.blackMarketStatus = int.Parse(jsonContent["2"].ToString());
			playerInfo.blackMarketMyOrder = int.Parse(jsonContent["3"].ToString());
		}
	}
}
