/*
 * Opens and closes the game socket and sends the login and session requests. The reply to login
 * (1001) is forwarded unchanged as service_login. loginSession sends code 1010 with a session id
 * and a server id. onLoginSession reads the status in content "2" of that reply and acts on it: it
 * starts the guide, shows a server-full or failure alert, or builds the player record and starts
 * the game.
 */
using com.welnora.service;
using LitJson;
using UnityEngine;
using com.welnora.module;

namespace com.welnora.service.login
{
    public class LoginSerice : BaseService
    {
        public LoginSerice()
        {
            //登录响应
            codes[0] = 1001;
            //登录会话响应
            codes[1] = 1010;
        }
        public override void onReceiveData(JsonData data)
        {
            if (data["code"].ToString() == 1001.ToString())
            {
                MessageManger.sendMessage("service_login", data);
            }
            else if (data["code"].ToString() == 1010.ToString())
            {
                onLoginSession(data);
            }
        }
        /// <summary>
        /// 连接socket
        /// </summary>
        public void socketConnect(string ip, int port)
        {
            // onTimeOut is handed to socketManager as a callback; it broadcasts SocketTimeOut with
            // no payload.
            socketManager.init(ip, port, onTimeOut);
        }
        private void onTimeOut()
        {
            MessageManger.sendMessage("SocketTimeOut");
        }
        /// <summary>
        /// 关闭  socket
        /// </summary>
        public void socketClose()
        {
            socketManager.closeSocket();
        }
        /// <summary>
        /// 普通登陆
        /// </summary>
        public void login(string id, string pwd, string platId = null, string platInfo = null, string loginCode = "")
        {

            RequestData requestData = new RequestData();
            requestData.code = 1001.ToString();

            // The platform fields are added only when they are given, so a plain account login
            // sends only user, password and loginCode. loginCode defaults to an empty string and
            // is always sent.
            if (platId != null)
            {
                requestData.param.Add("platId", platId);
            }

            if (platInfo != null)
            {
                requestData.param.Add("platInfo", platInfo);
            }

            requestData.param.Add("user", id);
            requestData.param.Add("password", pwd);
            requestData.param.Add("loginCode", loginCode);
            sendData(requestData);
        }

        /// <summary>
        /// 登录会话
        /// </summary>
        public void loginSession(string sessionId, string serverId)
        {
            RequestData requestData = new RequestData();
            requestData.code = 1010.ToString();
            requestData.param.Add("sessionId", sessionId);
            requestData.param.Add("serverId", serverId);
            sendData(requestData);
        }

        /// <summary>
        /// 登录会话响应
        /// </summary>
        /// <param name="data"></param>
        private void onLoginSession(JsonData data)
        {

            // Status 0 is the success path. Status 7 starts the guide, 6 raises the server-full
            // alert, and any other non-zero value raises the general confirm alert.
            int result = NumBerUtil.StringToInt(data["content"]["2"].ToString());
            if (result != 0)
            {
                if (result == 7)
                {
                    MonoBehaviour.print("开始新手引导。。。");
                    MessageManger.sendMessage("start_guide_event");
                }
                else if (result == 6)
                {
                    MessageManger.sendMessage("alert_server_fulled_message");
                    MonoBehaviour.print("服务器繁忙，请稍后再登陆！");
                }
                else
                {
                    MessageManger.sendMessage("alert_confirm_message");
                    MonoBehaviour.print("服务器连接失败！");
                }
            }
            else
            {
                JsonData _serverData = data["content"]["1"];
                // playerInfo is rebuilt from content "1" before the start and session messages go
                // out, so their listeners already see the new record.
                GameData.Instance.playerInfo = GameData.Instance.moduleFactory.createPlayerInfoModule(_serverData);
                MessageManger.sendMessage("start_game_event");
                MessageManger.sendMessage("service_login_session", data);
            }
        }
    }
}
