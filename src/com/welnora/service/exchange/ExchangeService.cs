/*
 * Handles prop exchange, draws and two player-state notices. playerExchangeRequest sends code 1402
 * and playerDrawResponse sends code 1400. Their replies and the 1203 and 1405 notices come back
 * through onReceiveData. For 1203 and 1405, onReceiveData first updates GameData (the bullet
 * balance or the prop inventory) and then broadcasts the raw reply. The prop notice either
 * replaces the whole prop list or merges counts into it by propId.
 */
using System.Collections.Generic;
using com.welnora.service;
using LitJson;
using com.welnora.module.exchange;
using com.welnora.module.prop;

namespace com.welnora.service.exchange
{
    public class ExchangeService : BaseService
    {

        /// <summary>
        /// 兑换服务
        /// </summary>
        public ExchangeService ()
        {
            //玩家道具兑换成功通知
            codes[0] = 1402;
            //玩家演武币变更通知
            codes[1] = 1203;
            //玩家新增道具通知
            codes[2] = 1405;
            //抽届响应
            codes[3] = 1400;

        }

        public override void onReceiveData (JsonData data)
        {
            if (data ["code"].ToString () == 1402.ToString ()) {
                MessageManger.sendMessage ("commander_info_notify_response", data);
				MessageManger.sendMessage ("exchange_success_notify_response", data);
            } else if (data ["code"].ToString () == 1203.ToString ()) {
                onPlayerBullteChangeNotify (data);
                MessageManger.sendMessage ("player_bullet_change_notify_response", data);
            } else if (data ["code"].ToString () == 1405.ToString ()) {
                onPlayerPropNotify (data);
                MessageManger.sendMessage ("player_prop_notify_response", data);
            } else if (data ["code"].ToString () == 1400.ToString ()) {
                // A draw reply changes no local state here; listeners receive the raw reply.
                MessageManger.sendMessage ("player_draw_response", data);
            }
        }

        /// <summary>
        /// 抽奖请求
        /// </summary>
        /// <param name="drawId">抽奖id</param>
        public void playerDrawResponse (int drawId)
        {
            RequestData requestData = new RequestData ();
            // The draw result returns as a 1400 reply and is forwarded as player_draw_response.
            requestData.param.Add ("drawId", drawId);
            requestData.code = 1400.ToString ();
            sendData (requestData);
        }

        /// <summary>
        /// 道具兑换请求
        /// </summary>
        /// <param name="itemId">商品id</param>
        public void playerExchangeRequest (int itemId)
        {
            RequestData requestData = new RequestData ();
            requestData.param.Add ("itemId", itemId);
            // Each exchange asks for exactly one item, because itemCount is fixed at 1.
            requestData.param.Add ("itemCount", 1);
            requestData.code = 1402.ToString ();
            sendData (requestData);
        }

        ///<summary>
        /// 玩家演武币变更通知
        ///</summary>
        private void onPlayerBullteChangeNotify (JsonData data)
        {
            JsonData _data = data ["content"];
            // Only content key "2" is read. It becomes the new bullet total, replacing the old
            // value rather than adding to it.
            GameData.Instance.playerInfo.bullet = int.Parse (_data ["2"].ToString ());
        }

        ///<summary>
        /// 玩家新增道具通知
        ///</summary>
        private void onPlayerPropNotify (JsonData data)
        {
            // Key "1" chooses between a full replacement of the prop list and a merge; the bool
            // cast throws if it is not a JSON boolean.
            bool _isNew = ((bool)data ["content"] ["1"]);
            JsonData _serverData = data ["content"] ["2"];
            List<PropInfoModule> _newPropInfoModuleList = GameData.Instance.moduleFactory.createPropInfoModuleList (_serverData);
            if (_isNew) {
                GameData.Instance.propInfoModuleList = _newPropInfoModuleList;
            } else {
                //合并道具
                List<PropInfoModule> _currPropInfoModuleList = GameData.Instance.propInfoModuleList;
                for (int i = 0; i < _newPropInfoModuleList.Count; i++) {
                    PropInfoModule _newPropInfoModule = _newPropInfoModuleList [i];
                    // This is reset for each incoming prop. After the scan it holds the matching
                    // entry only when isMergey is true.
                    PropInfoModule _currPropInfoModule = null;
                    bool isMergey = false;
                    for (int j = 0; j < _currPropInfoModuleList.Count; j++) {
                        _currPropInfoModule = _currPropInfoModuleList [j];
                        if (_currPropInfoModule.propId == _newPropInfoModule.propId) {
                            isMergey = true;
                            break;
                        }
                    }
                    if (isMergey) {
                        // The server's count overwrites the stored count: a stored count of 3 and
                        // an incoming count of 5 gives 5, not 8.
                        _currPropInfoModule.count = _newPropInfoModule.count;
                    } else {
                        // Appending here grows the same list that the inner loop scans. If one
                        // notice holds the same propId twice, the second entry overwrites the
                        // count of the first.
                        GameData.Instance.propInfoModuleList.Add (_newPropInfoModule);
                    }
                }
            }
        }
    }
}
