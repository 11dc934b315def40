/*
 * Paging state of a trade list, with the current page and total pages.
 */
namespace com.welnora.module.trade {
    public class TradeDataInfo {
        //当前页
        public int page;
        //总页数
        public int totalPage;
    }
}
