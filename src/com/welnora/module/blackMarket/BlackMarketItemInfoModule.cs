/*
 * One market slot's item: id, currency, price, position, data type and a bought flag.
 */
namespace com.welnora.module.blackMarket
{
    public class BlackMarketItemInfoModule
    {
        public int itemId;
        public int currency;
        public int price;
        public bool isBuyed;
        public int dataType;
        public int position;
    }
}
