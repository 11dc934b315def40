namespace com.welnora.module.draw {
    /// <summary>
    /// Describes one draw option, where amount is 1 for a single draw or 10 for ten draws.
    /// </summary>
    public class DrawModule {
        //抽奖的Id
        public int id = 0;
        //抽奖类型 1 Gold抽奖 2 免费抽奖 3 Diamond抽奖 4 其它现金抽奖
        public int buyType = 0;
        //抽奖的货币 1 Gold 2 免费抽奖 3 Diamond 4 其它现金抽奖
        public int currency = 0;
        //抽中的数量，等于1时表示抽一次，等于10时表示抽十次
        public int amount = 0;
        //抽奖金额
        public int price;
        //抽奖次数
        public int drawTimes;
    }
}
