/*
 * A trade row for display, with trade id, price, count or remaining life, and the army and army
 * element info.
 */
using com.welnora.module.army;
using com.welnora.module.commander;

namespace com.welnora.module.trade {
    public class TradeViewItemModule {
        //交易的唯一ID
        public string tradeId;
        //交易的价格
        public int price;
        //交易道具的数量，如果是周期型的兵器，则该数量表示该兵器的剩余生命值
        public int numType;
        public ArmyInfoModule armyInfoModule;
        public ArmyElementInfoModule armyElementInfoModule;
    }
}
