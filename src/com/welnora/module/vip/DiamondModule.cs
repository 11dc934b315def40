/*
 * A diamond purchase option, with id, price, diamonds given, and first and later gift amounts.
 */
using com.welnora.module.player;

namespace com.welnora.module.vip {
    public class DiamondModule {
        public int id;
        public int price;
        public int diamond;
        public int firstGift;
        public int otherGift;
    }
}
