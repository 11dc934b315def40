namespace com.welnora.module.blackMarket
{
    /// <summary>
    /// 交易信息 k: 1-10 (itemPos), v:playerName (玩家名字）
    /// </summary>
    public class BlackMarketBuyInfoModule
    {
        public string player;
        /// <summary>
        /// Per the class note, positions run from 1 to 10, and 0 is the default.
        /// </summary>
        public int itemPos = 0;
        public int nextOrder = 0;
        public string nextPlayer;
        public int leftTimes = 0; //剩余交易次数
    }
}
