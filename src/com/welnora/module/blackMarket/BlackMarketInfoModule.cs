/*
 * Market state with id, count and expiry. The status field holds a Status_Type value; only the
 * first member is numbered explicitly, as 1, so the later members are 2, 3 and 4.
 */
namespace com.welnora.module.blackMarket
{
    /// <summary>
    /// 黑市状态信息
    /// </summary>
    public class BlackMarketInfoModule
    {
        public enum Status_Type
        {
            Type_关闭 = 1,
            Type_开启,
            Type_选择,
            Type_交易中

        }

        public int marketId;
        public int status;
        public int currCount;
        public int expireTime;
    }
}
