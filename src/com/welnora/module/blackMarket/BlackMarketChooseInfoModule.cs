/*
 * One player's pick in the market: player name, chosen position and order number.
 */
namespace com.welnora.module.blackMarket
{
    /// <summary>
    /// 玩家选择信息
    /// </summary>
    public class BlackMarketChooseInfoModule
    {
        public string playerName;
        public int position;
        public int order;
    }
}
