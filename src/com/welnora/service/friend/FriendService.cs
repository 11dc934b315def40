/*
 * Manages the friend list, friend search results and pending friend invites. Requests go out under
 * codes 2600, 2605, 2610 and 2615. onReceiveData parses the reply code to an int and dispatches on
 * it. The list notice (2601) and the invite notice (2608) either replace or extend lists in
 * GameData. The search reply is turned into FriendInfoModule objects and sent to listeners without
 * being stored.
 */
using System.Collections.Generic;
using com.welnora.service;
using LitJson;
using com.welnora.module.friend;

namespace com.welnora.service.friend
{
    public class FriendService : BaseService
    {

        /// <summary>
        /// 好友服务
        /// </summary>
        public FriendService ()
        {
            codes[0] = 1810;
            //增加好友响应
            codes[1] = 2605;
            //删除好友响应
            codes[2] = 2610;
            //好友列表通知
            codes[3] = 2601;
            //搜索好友响应
            codes[4] = 2615;
            //好友邀请列表通知
            codes[5] = 2608;
            // 2600 is the list request code; its reply is accepted and ignored, and the list
            // itself arrives as 2601.
            codes[6] = 2600;

        }

        override public void onReceiveData (JsonData data)
        {
            // int.Parse throws FormatException if the code is not numeric text.
            int code = int.Parse (data ["code"].ToString ());
            if (code == 2600) {
            } else if (code == 2605) {
                onAddFriendResponse (data);
            } else if (code == 2610) {
                onRemovedFriendResponse (data);
            } else if (code == 2601) {
                onFriendListNotify (data);
                MessageManger.sendMessage ("friend_list_notify_response", data);
            } else if (code == 2615) {
                List<FriendInfoModule> friendSearchList = onFriendSearchResponse (data);
                // Listeners receive the parsed list itself rather than the raw reply, and the
                // result is not stored in GameData.
                MessageManger.sendMessage ("friend_search_list_response", friendSearchList);
            } else if (code == 2608) {
                onFriendInviteListNotyfy (data);
                MessageManger.sendMessage ("friend_invite_list_notify_response", data);
            }
         
        }

        /// <summary>
        /// 好友列表请求
        /// </summary>
        public void friendListRequest ()
        {
            RequestData requestData = new RequestData ();
            requestData.code = 2600.ToString ();
            sendData (requestData);
        }

        /// <summary>
        /// 增加好友请求
        /// </summary>
        public void addFriendRequest (string name)
        {
            RequestData requestData = new RequestData ();
            // The friend is identified by name in this request, and by friendId in
            // removeFriendRequest.
            requestData.param.Add ("name", name);
            requestData.code = 2605.ToString ();
            sendData (requestData);
        }

        /// <summary>
        /// 删除好友请求
        /// </summary>
        public void removeFriendRequest (string friendId)
        {
            RequestData requestData = new RequestData ();
            requestData.param.Add ("friendId ", friendId);
            requestData.code = 2610.ToString ();
            sendData (requestData);
        }


        /// <summary>
        /// 搜索好友请求
        /// </summary>
        public void friendSearchRequest (string name)
        {
            RequestData requestData = new RequestData ();
            requestData.param.Add ("name", name);
            requestData.code = 2615.ToString ();
            sendData (requestData);
        }

        /// <summary>
        /// 玩家增加好友响应
        /// </summary>
        private void onAddFriendResponse (JsonData data)
        {

        }

        /// <summary>
        /// 玩家删除好友响应
        /// </summary>
        private void onRemovedFriendResponse (JsonData data)
        {

        }

        /// <summary>
        /// 搜索玩家好友结果
        /// </summary>
        private List<FriendInfoModule> onFriendSearchResponse (JsonData data)
        {
            JsonData _content = data ["content"];
            JsonData _data = _content ["1"];
            // Search results come from content "1". There is no full-or-partial flag here, unlike
            // the list notices.
            List<FriendInfoModule> _ret = GameData.Instance.moduleFactory.createFriendInfoModuleList (_data);
            return _ret;
        }

        /// <summary>
        /// 玩家好友列表
        /// </summary>
        private void onFriendListNotify (JsonData data)
        {
            JsonData _content = data ["content"];
            // Key "1" decides whether key "2" replaces the stored friend list or is appended to
            // it.
            bool _isNew = ((bool)_content ["1"]);
            JsonData _data = _content ["2"];
            List<FriendInfoModule> _ret = GameData.Instance.moduleFactory.createFriendInfoModuleList (_data);
            if (_isNew) {
                GameData.Instance.friendInfoModuleList = _ret;
            } else {
                // A partial notice appends every friend as received, without looking for an entry
                // that is already stored.
                for (int i = 0; i < _ret.Count; i++) {
                    FriendInfoModule _friendInfoModule = _ret [i];
                    GameData.Instance.friendInfoModuleList.Add (_friendInfoModule);
                }
            }
        }

        /// <summary>
        /// 好友邀请列表
        /// </summary>
        private void onFriendInviteListNotyfy (JsonData data)
        {
            JsonData _content = data ["content"];
            bool _isNew = ((bool)_content ["1"]);
            // getJsonData is used for key "2" and its result is null-checked below. On a full
            // notice, a null value leaves the stored invite list unchanged.
            JsonData _data = core.utils.JsonUtil.getJsonData (_content, "2");
            if (_isNew) {
                if (_data != null) {
                    List<string> _ret = new List<string> ();
                    for (int i = 0; i < _data.Count; i++) {
                        // Invites are stored as plain strings, one for each array element.
                        _ret.Add (_data [i].ToString ());
                    }
                    GameData.Instance.friendInviteList = _ret;
                }
            } else {
                // A partial notice takes only element 0, so one inviter id is added per notice and
                // any further elements are ignored.
                string _friendId = _data [0].ToString ();
                GameData.Instance.friendInviteList.Add (_friendId);
            }
        }

    }
}
