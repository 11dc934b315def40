/*
 * Keeps the mailbox in GameData.mailModuleList in step with the server. mailListRequest sends code
 * 1800, and the list arrives as a 1801 notice that either replaces the list or extends it. The
 * replies to mailViewRequest (1810) and mailFetchRequest (1820) mark the matching mail as read or
 * as fetched. Mails added by a partial notice also increase the new-mail counter and raise tip
 * messages.
 */
using System;
using com.welnora.service;
using LitJson;
using System.Collections.Generic;
using com.welnora.module;
using com.welnora.module.mail;

namespace com.welnora.service.mail
{
    public class MailService : BaseService
    {
        public MailService()
        {
            //玩家预览邮件响应
            codes[0] = 1810;
            //玩家领取邮件奖励响应
            codes[1] = 1820;
            //玩家邮件列表通知
            codes[2] = 1801;
            codes[3] = 1800;
        }
        public override void onReceiveData(JsonData data)
        {
            int code = int.Parse(data["code"].ToString());
            // A view reply sets isRead on the matching mails but broadcasts nothing.
            if (code == 1810)
            {
                //玩家预览邮件响应
                onMailViewResponse(data);
            }
            else if (code == 1820)
            {
                //玩家领取邮件奖励响应
                MailModule _ret = onMailFetchResponse(data);
                // Listeners receive the mail module on which isFetch was just set.
                MessageManger.sendMessage("mail_fetch_response", _ret);
            }
            else if (code == 1801)
            {
                //玩家邮件列表通知
                onMailListNotify(data);
                MessageManger.sendMessage("mail_list_notify_response", data);
            }
            else if (code == 1800)
            {
            }
        }

        /// <summary>
        /// 玩家邮件列表请求
        /// </summary>
        public void mailListRequest()
        {
            RequestData requestData = new RequestData();
            requestData.code = 1800.ToString();
            sendData(requestData);
        }

        /// <summary>
        /// 玩家预览邮件请求
        /// </summary>
        public void mailViewRequest(string mailId)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("mailId", mailId);
            requestData.code = 1810.ToString();
            sendData(requestData);
        }


        /// <summary>
        /// 玩家领取邮件奖励请求
        /// </summary>
        /// <param name="mailId">邮件id</param>
        /// <param name="intValue">领取的索引</param>
        public void mailFetchRequest(string mailId, string intValue)
        {
            RequestData requestData = new RequestData();
            requestData.param.Add("mailId", mailId);
            // intValue is sent as a string, exactly as the caller passes it.
            requestData.param.Add("intValue", intValue);
            requestData.code = 1820.ToString();
            sendData(requestData);
        }


        /// <summary>
        /// 预览邮件响应
        /// </summary>
        private String onMailViewResponse(JsonData data)
        {
            JsonData _content = data["content"];
            JsonData _data = _content["1"];
            List<MailModule> _mailModuleList = GameData.Instance.mailModuleList;
            MailModule _mailModule = null;
            // Every mail whose mailId equals the id text in content "1" is marked read; the loop
            // does not stop at the first match.
            for (int i = 0; i < _mailModuleList.Count; i++)
            {
                _mailModule = _mailModuleList[i];
                if (_mailModule.mailId == _data.ToString())
                {
                    _mailModule.isRead = true;
                }
            }
            return _data.ToString();
        }

        /// <summary>
        /// 领取邮件奖励响应
        /// </summary>
        private MailModule onMailFetchResponse(JsonData data)
        {
            JsonData _content = data["content"];
            JsonData _data = _content["1"];
            MailModule _mailModule = GameData.Instance.controller.getMailModule(_data.ToString());
            _mailModule.isFetch = true;
            return _mailModule;
        }

        /// <summary>
        /// 玩家邮件列表通知
        /// </summary>
        private void onMailListNotify(JsonData data)
        {
            JsonData _content = data["content"];
            // Key "1" chooses between replacing the whole mail list and appending to it.
            bool _isNew = ((bool)_content["1"]);
            JsonData _data = _content["2"];
            List<MailModule> _ret = GameData.Instance.moduleFactory.createMailModuleList(_data);
            if (_isNew)
            {
                GameData.Instance.mailModuleList = _ret;
            }
            else
            {
                // Each appended mail adds one to playerInfo.newMailCount and sends its own
                // tipLogoMailNotice. A partial notice with three mails therefore adds 3 to the
                // count and sends three notices; a full replacement changes neither.
                for (int i = 0; i < _ret.Count; i++)
                {
                    MailModule _mailModule = _ret[i];
                    GameData.Instance.mailModuleList.Add(_mailModule);
                    GameData.Instance.playerInfo.newMailCount++;
                    MessageManger.sendMessage("tipLogoMailNotice", null);
                    // A mail whose content contains this phrase also triggers
                    // mail_army_bag_not_enough, once for each such mail.
                    if (_mailModule.content.Contains("装甲位置不足"))
                    {
                        MessageManger.sendMessage("mail_army_bag_not_enough", null);
                    }
                }
            }
        }
    }
}
