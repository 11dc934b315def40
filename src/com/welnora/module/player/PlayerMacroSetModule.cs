/*
 * Rewards applied to a player: an int-to-int item map, gold, diamonds, a paid-diamond amount and
 * its remark.
 */
using System;
using System.Collections.Generic;

namespace com.welnora.module.player {
    public class PlayerMacroSetModule {
        public Dictionary<int, int> receiveItems;
        public int addGold;
        public int addDiamond;
        //标识spend时不计投资的花费
        public int addDiamondPay;
        //付钻石的备注
        public String diamondRemark;
    }
}
