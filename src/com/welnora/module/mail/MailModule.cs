/*
 * One mail message, with id, send time, body, type, expiry, read and fetch flags, diamond and gold
 * amounts, and attached items.
 */
using System;
using System.Collections.Generic;
using com.welnora.module.item;

namespace com.welnora.module.mail {
    public class MailModule {
        public String mailId;
        public int sendTime;
        public String content;
        //种类 1普通邮件 2好友邮件 3奖励邮件
        public int mailType;
        /// <summary>
        /// The title defaults to the system-message text.
        /// </summary>
        public String title = "系统消息";
        //截止时间
        public int expireTime;
        //是否已读
        public bool isRead;
        public int diamond;
		public int gold;
        //如果截止日期到了，这些值还是false，则截止日期必须要到了才能点领取按钮
        public bool isFetch;

        public List<ItemInfoModule> itemList;

        //邮件类别
        public enum MailType{
            /// <summary>
            /// The numbers match what the mailType field stores as a plain int.
            /// </summary>
            Type_普通邮件 = 1,
            Type_好友邮件 = 2,
            Type_奖励邮件 = 3,
        }
    }
}
