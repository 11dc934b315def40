/*
 * One trade listing, with id, player name, item code, deposit, status, expiry, data type and the
 * traded item.
 */
using System;
using com.welnora.module.item;
using com.welnora.module.army;
using com.welnora.module.commander;

namespace com.welnora.module.trade {
    public class TradeInfoModule {
        //交易电报编号(流水号)
        public String tradeId; 
        //交易玩家名字
        public String playerName;
        //交易道具的Id
        public int itemCode; 
        //该道具挂牌交易的定金
        public int diamond;
        //交易的状态, 0：交易成功，1：挂牌交易中，2: 购买者待支付钻石，3：出售者待收钻石
        public int status;
        //交易的截止时间(距离1970的毫秒数)
        public int expireTime;
        //交易的数据类型, 1: armyInfo, 2: CommanderInfo
        public int dataType;

        /// <summary>
        /// This holds the traded item's full details, alongside the plain itemCode.
        /// </summary>
        public ItemInfoModule itemInfoModule;
    }
}
