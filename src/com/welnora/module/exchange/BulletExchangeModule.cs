/*
 * One bullet exchange entry with item id, star level, war-or-peace type and price.
 */
namespace com.welnora.module.exchange {
    public class BulletExchangeModule {
        //道具的Id，相当于其它地方的CommanderId,armyId等
        public int itemId = 0;
        //道具的星级
        public int star = 0;
        //道具的类型，1为战争 2为和平
        public int type = 0;
        //道具的价格
        public int price = 0;
    }
}
