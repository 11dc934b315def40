/*
 * Sends commander requests to the server and applies the server's commander replies to GameData.
 * Each public request method puts parameters and a numeric code into a RequestData and passes it
 * to sendData. onReceiveData compares the reply's "code" field with the same numbers and calls a
 * private handler. That handler reads positional keys ("1", "2", "3") from "content" and updates
 * GameData.Instance. onReceiveData then broadcasts a named message through MessageManger, carrying
 * either the handler's result or the raw reply. Codes 1310 and 1202 have no request method in this
 * class.
 */
using System.Collections.Generic;
using com.welnora.service;
using LitJson;
using com.welnora.module.commander;
using System.Collections;

namespace com.welnora.service.commander
{
    public class CommanderService : BaseService
    {
        /// <summary>
        /// Fills slots 0 to 6 of the inherited codes array with the seven values that onReceiveData
        /// tests for.
        /// </summary>
        public CommanderService()
        {
            //玩家主将信息变更通知
            codes[0] = 1310;
            //解锁主将响应
            codes[1] = 1300;
            //使用主将响应
            codes[2] = 1302;
            //主将强化响应
            codes[3] = 1304;
            //主将天赋清点响应
            codes[4] = 1306;
			//主将天赋投点响应
            codes[5] = 1308;
            //玩家天赋点变更通知
            codes[6] = 1202;
        }

        public override void onReceiveData(JsonData data)
        {
            // The code is compared as text, so a JSON number 1310 and the string "1310" both
            // match. A code that none of the branches lists falls through, and no message is sent.
            if (data["code"].ToString() == 1310.ToString())
            {
                //主将信息变更通知
                CommanderInfoModule commanderInfo = onCommanderInfoNotifyResponse(data);
                // Listeners receive the module that was stored by a partial update, or null when
                // the notice replaced the whole list.
                MessageManger.sendMessage("commander_info_notify_response", commanderInfo);
            }
            else if (data["code"].ToString() == 1300.ToString())
            {
                //解锁主将响应
                int commanderId = onCommanderUnlockResponse(data);
                MessageManger.sendMessage("commander_unlock_response", commanderId);
            }
            else if (data["code"].ToString() == 1302.ToString())
            {
                //使用主将响应
                onCommanderUseResponse(data);
                // This branch forwards the raw reply instead of a value from the handler; the new
                // id is already in playerInfo.currentOfficerId by the time listeners run.
                MessageManger.sendMessage("commander_use_response", data);
            }
            else if (data["code"].ToString() == 1304.ToString())
            {
                //主将强化响应
                int commanderId = onCommanderUpgradeSkillResponse(data);
                MessageManger.sendMessage("commander_upgrade_skill_response", commanderId);
            }
            else if (data["code"].ToString() == 1308.ToString())
            {
                //主将天赋投点响应
                int commanderId = onCommanderAddPointResponse(data);
                MessageManger.sendMessage("commander_add_point_response", commanderId);
            }
            else if (data["code"].ToString() == 1306.ToString())
            {
                //主将天赋清点响应
                int commanderId = onCommanderClearPointResponse(data);
                MessageManger.sendMessage("commander_clear_point_response", commanderId);
            }
            else if (data["code"].ToString() == 1202.ToString())
            {
                //玩家天赋点变更通知
                onPlayerTalentPointChangeResponse(data);
                MessageManger.sendMessage("player_talent_point_change_notify_response", data);
            }

        }

        /// <summary>
        /// 解锁主将请求
        /// </summary>
        public void commanderUnlockRequest(int commanderId)
        {
            RequestData requestData = new RequestData();
            // The commander id always travels under the key "id"; the 1300 reply returns the
            // unlocked id in content "1".
            requestData.param.Add("id", commanderId);
            requestData.code = 1300.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 使用主将请求
        /// </summary>
        public void commanderUseRequest(int commanderId)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("id", commanderId);
            requestData.code = 1302.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 主将强化请求
        /// </summary>
        public void commanderUpgradeSkillRequest(int commanderId, int skillId)
        {
            RequestData requestData = new RequestData();
            // The reply, read by onCommanderUpgradeSkillResponse, carries the commander id, the
            // skill id and the new skill level in content keys 1 to 3.
            requestData.param.Add("id", commanderId);
            requestData.param.Add("skillId", skillId);
            requestData.code = 1304.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 主将天赋清点请求
        /// </summary>
        public void commanderClearPointRequest(int commanderId)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("id", commanderId);
            requestData.code = 1306.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 主将天赋投点请求
        /// </summary>
        public void commanderAddPointRequest(int commanderId, int ArmyId, int point1, int point2, int point3)
        {
            RequestData requestData = new RequestData();
            // The point amounts for the three talent slots are sent as point1 to point3, together
            // with the army id. The reply returns the commander id and army talent data, which
            // updateCommanderInfoTalent applies.
            requestData.param.Add("id", commanderId);
            requestData.param.Add("armyId", ArmyId);
            requestData.param.Add("point1", point1);
            requestData.param.Add("point2", point2);
            requestData.param.Add("point3", point3);
            requestData.code = 1308.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 玩家主将列表响应
        /// </summary>
        private CommanderInfoModule onCommanderInfoNotifyResponse(JsonData data)
        {
            // Key "1" tells whether key "2" holds the full list or a partial update. The explicit
            // bool cast throws if the value is not a JSON boolean.
            bool _isNew = (bool)data["content"]["1"];
            JsonData _serverData = data["content"]["2"];
            List<CommanderInfoModule> _commanderInfoModuleList = GameData.Instance.moduleFactory.createCommanderInfoModuleList(_serverData);
            if (_isNew)
            {
                // A full list replaces the stored list outright, and the method then returns null.
                GameData.Instance.commanderInfoModuleList = _commanderInfoModuleList;
            }
            else
            {
                for (int i = 0; i < _commanderInfoModuleList.Count; i++)
                {
                    CommanderInfoModule _newCommanderInfoModule = _commanderInfoModuleList[i];
                    // If a module with the same id is already stored, it is removed before the new
                    // one is added, so each id appears once. The replacement goes to the end of
                    // the list, not to the old position.
                    CommanderInfoModule _commanderInfoModule = GameData.Instance.controller.getCommanderInfoModule(_newCommanderInfoModule.id);
                    if (_commanderInfoModule != null)
                    {
                        GameData.Instance.commanderInfoModuleList.Remove(_commanderInfoModule);
                    }
                    GameData.Instance.commanderInfoModuleList.Add(_newCommanderInfoModule);
                    return _newCommanderInfoModule;
                }
            }
            return null;
        }

        /// <summary>
        /// 解锁主将响应
        /// </summary>
        private int onCommanderUnlockResponse(JsonData data)
        {
            int _id = core.utils.JsonUtil.getInt(data["content"], "1");
            return _id;
        }

        /// <summary>
        /// 使用主将响应
        /// </summary>
        private void onCommanderUseResponse(JsonData data)
        {
            JsonData _id = data["content"]["1"];
            // Parsing the text of the value accepts the id whether it comes as a number or as a
            // numeric string; int.Parse throws on anything else.
            GameData.Instance.playerInfo.currentOfficerId = int.Parse(_id.ToString());
        }

        /// <summary>
        /// 主将强化响应
        /// </summary>
        private int onCommanderUpgradeSkillResponse(JsonData data)
        {
            JsonData _data = data["content"];
            int _id = int.Parse(_data["1"].ToString());
            int _skillId = int.Parse(_data["2"].ToString());
            int _skillLevel = int.Parse(_data["3"].ToString());
            // The server sends the resulting skill level, so the controller sets that level rather
            // than adding to the old one.
            GameData.Instance.controller.updateCommanderSkillLevel(_id, _skillId, _skillLevel);
            return _id;
        }

        /// <summary>
        /// 主将天赋投点响应
        /// </summary>
        private int onCommanderAddPointResponse(JsonData data)
        {
            JsonData _data = data["content"];
            int _id = int.Parse(_data["1"].ToString());
            JsonData _army = _data["2"];
            // The army talent data from content "2" is passed through unparsed;
            // updateCommanderInfoTalent decides how to apply it to the commander with this id.
            GameData.Instance.controller.updateCommanderInfoTalent(_army, _id);
            return _id;
        }

        /// <summary>
        /// 主将天赋清点响应
        /// </summary>
        private int onCommanderClearPointResponse(JsonData data)
        {
            JsonData _data = data["content"];
            int _id = int.Parse(_data["1"].ToString());
            CommanderInfoModule _commanderModule = GameData.Instance.controller.getCommanderInfoModule(_id);
            // Clearing points empties the learned talents locally by assigning a new Hashtable; no
            // fresh talent data is read from the reply.
            _commanderModule.learnedTalents = new Hashtable();
            return _id;
        }

        /// <summary>
        /// 玩家天赋点变更通知
        /// </summary>
        private void onPlayerTalentPointChangeResponse(JsonData data)
        {
            JsonData _data = data["content"];
        }
    }


}
